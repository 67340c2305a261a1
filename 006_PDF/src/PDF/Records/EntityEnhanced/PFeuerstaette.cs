using QuaneNo.Records.Anlage.EntityEnhanced;

namespace PDF.Records.EntityEnhanced
{
    // PFeuerstätte ist für das EntityHandling, 
    // IsNew wird benötigt da beim automatischen anlegen 
    // der Feuerstätte nach inserted = true gefragt werden muss, 
    // beim schließenden/neu laden der Einsatzakte sinnd dann aber
    // nicht anzulegenden Feuerstätten immer InsertedS
    public class PFeuerstaette : RecordKessel, ISCIDRec
    {
        private bool isNew;

        public bool IsNew
        {
            get
            {
                return isNew;
            }
            set
            {
                isNew = SetPropValue("isNew", isNew, value);
            }
        }

        /// <summary>
        /// Plain auto-property, so changes to SCID do not go through SetPropValue.
        /// </summary>
        public int? SCID { get; set; }

        public void SetSCID(int? scid)
        {
            SCID = scid;
        }

        public int? GetSCID()
        {
            return SCID;
        }

        public bool IsInserted()
        {
            return IsNew;
        }

        /// <summary>
        /// IsNew is cleared before the base refresh, so it stays false even if the refresh returns
        /// false.
        /// </summary>
        public override bool Refresh(MeldaVex.DBConnection.IDataTransaction trans)
        {
            IsNew = false;
            return base.Refresh(trans);
        }
    }
}
