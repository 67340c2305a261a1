/*
 * Extends EVwLeistung with two sub-records, Brst and Erschw. Each getter creates an empty record
 * and registers it under its key on first access. The RegisterSubRecord override captures records
 * registered by the base code under those keys into the fields. The setters assign the field only
 * and do not register.
 */
using System;
using QuaneNo.Base;

namespace PDF.Records.EntityEnhanced
{
    /// <summary>
    /// Klasse mit der Bekanntmachungen von Leistungen
    /// </summary>
    public class PLeistung : EVwLeistung
    {
        EBrennstoff brst;
        EErschwernis erschw;

        public EBrennstoff Brst
        {
            get
            {
                if (brst != null)
                {
                    return brst;
                }

                // Registering the new record makes the base class aware of it. The override below
                // then stores the same instance in brst again.
                brst = new EBrennstoff();
                RegisterSubRecord("BRENNSTOFF", brst);
                return brst;
            }

            set
            {
                brst = value;
            }
        }

        public EErschwernis Erschw
        {
            get
            {
                if (erschw != null)
                {
                    return erschw;
                }

                erschw = new EErschwernis();
                RegisterSubRecord("ERSCHWERNIS", erschw);
                return erschw;
            }

            set
            {
                erschw = value;
            }
        }

        protected override void RegisterSubRecord(string name, MeldaVex.DBConnection.IRecBase subRec)
        {
            base.RegisterSubRecord(name, subRec);
            // Both the record type and the exact key must match, so an EBrennstoff registered
            // under any other name is not captured.
            if (subRec is EBrennstoff && name.Equals("BRENNSTOFF"))
            {
                brst = subRec as EBrennstoff;
            }

            if (subRec is EErschwernis && name.Equals("ERSCHWERNIS"))
            {
                erschw = subRec as EErschwernis;
            }
        }
    }
}
