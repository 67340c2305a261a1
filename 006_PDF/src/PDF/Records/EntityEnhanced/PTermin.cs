/*
 * Extends ETermin with a lazily created appointment-type sub-record stored under "TERMINTYP". The
 * getter creates and registers an empty one on first access. The RegisterSubRecord override
 * captures a matching registration. The setter is private, so outside code cannot replace the
 * record.
 */
using System;
using QuaneNo.Base;

namespace PDF.Records.EntityEnhanced
{
    ///<summary>
    /// Klasse mit der Bekanntmachung von Terminen
    ///</summary>
    public class PTermin : ETermin
    {
        
        ETermintypen stermintyp;

        public ETermintypen STermintyp
        {
            get
            {
                if (stermintyp != null)
                {
                    return stermintyp;
                }

                // Reading the property alone adds an empty, registered sub-record.
                stermintyp = new ETermintypen();
                RegisterSubRecord("TERMINTYP", stermintyp);
                return stermintyp;
            }

            private set
            {
                stermintyp = value;
            }
        }

        protected override void RegisterSubRecord(string name, MeldaVex.DBConnection.IRecBase subRec)
        {
            base.RegisterSubRecord(name, subRec);
            // Captured only when the type is ETermintypen and the key is exactly "TERMINTYP".
            if (subRec is ETermintypen && name.Equals("TERMINTYP"))
            {
                stermintyp = subRec as ETermintypen;
            }
        }
    }
}
