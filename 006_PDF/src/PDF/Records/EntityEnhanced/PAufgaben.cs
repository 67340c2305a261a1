using System;
using LorleVel;
using QuaneNo.Base;
using MeldaVex.DBConnection;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Task record with a list of completed appointments that is loaded on first use.
    /// </summary>
    public class PAufgaben : EAufgaben 
    {
        private ETermintypen stermintyp;
        public ETermintypen STermintyp
        {
            get
            {
                // if not null, loaded, already answerd questioned, return
                if (stermintyp != null)
                {
                    return stermintyp;
                }

                // new
                stermintyp = new ETermintypen();

                // subrecord link in field list
                RegisterSubRecord("TERMINTYP", stermintyp);

                // return
                return stermintyp;
            }
            private set
            {
                stermintyp = value;
            }
        }

        private RecordList<PTerminErledigt> terminErledigt;
        // Properties und Child Records können nicht Events überwachen!
        public RecordList<PTerminErledigt> TerminErledigt
        {
            get
            {
                // Loaded once and cached. The empty list of a deleted task, or a list without a
                // detail table, is cached as well.
                return terminErledigt ?? (terminErledigt = LoadTerminErledigt());
            }
        }

        public PTerminErledigt LetzterTerminErledigt
        {
            get
            {
                // Returns the first entry in load order. Whether that entry is the most recent
                // depends on the order the detail query returns.
                if (TerminErledigt.Count <= 0)
                {
                    return null;
                }

                return TerminErledigt[0];
            }
        }

        public override bool DoAfterPost(IWorkingDataTransaction trans)
        {
            // Posts the appointments only if they were ever loaded; a list that was never loaded
            // counts as success.
            return terminErledigt == null || terminErledigt.Post(trans, false);
        }

        // Function registers a sublist with the patronsize-field
        protected override void RegisterSubRecord(string name, IRecBase subRec)
        {
            base.RegisterSubRecord(name, subRec);

            if (subRec is ETermintypen && name.Equals("TERMINTYP"))
            {
                stermintyp = (ETermintypen)subRec;
            }
        }

        private RecordList<PTerminErledigt> LoadTerminErledigt()
        {
            // No Detailload if Deleted
            if (UpdateState == UpdateStates.Deleted)
            {
                return new RecordList<PTerminErledigt>();
            }

            // Get The Table Description of Items
            var reflist = Table.GetDetailTable("TERMINERLEDIGT");

            // Set the data object refference
            var items = new RecordList<PTerminErledigt>(RecordList.DbConn, reflist);

            // Register for 'before' events
            items.OnBeforeLoad += (sender, args) => RecordList?.DoBeforeLoad(args.RecList, args.Transaction);

            // Register for 'after' events
            items.OnRecordChanged += TerminErledigtRecordChanged;

            // No Load if detail table not defined (Maybe Detail Table is not assigned)
            // Note: Baseview etc. are independent and hold no detail informations
            if (reflist == null)
            {
                return items;
            }

            // Define the Load Filter, a join on all child entries which have this item (header of detail) as parent
            reflist.GetParameterByName("@Objekt").Value = Objekt;
            reflist.GetParameterByName("@Id").Value = Id;

            items.Load();

            // The owner is set after Load, so only the rows loaded here get it.
            foreach (var itm in items)
            {
                itm.OwnerRecord = this;
            }

            return items;
        }
        private void TerminErledigtRecordChanged(object sender, ChangedEventArgs<IRecBase> e)
        {
            // A change in any child marks an unchanged task as updated. Any other state is left as
            // it is.
            if (UpdateState == UpdateStates.None)
            {
                UpdateState = UpdateStates.Updated;
            }

            // The pattern variable hides the field of the same name within this method.
            if (!(e.Record is PTerminErledigt terminErledigt))
            {
                return;
            }

            // The entry that changed most recently sets Letztedurchfuehrung, even if its Datum is
            // older than that of other entries.
            Letztedurchfuehrung = terminErledigt.Datum;
        }
    }
}
