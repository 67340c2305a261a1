/*
 * Record holder for the main drawing. It ties the holder to a SimpleSCObjekt, writes that object's
 * id into the document properties, and supplies SCGrundrissViewData, SCAufrissViewData and
 * SCPDFViewData when no views exist.
 */
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using System.Collections.Generic;
using System.IO;

namespace SketchChim.SCEngine
{
    public class RecordHolderMainView : RecordHolderBase
    {
        /// <summary>
        /// The object is stored in any case. The /ID, /OBJEKTID and /DATAMODUL properties are
        /// written only when its Id is not null, with /ID and /OBJEKTID both receiving that Id.
        /// </summary>
        public override void SetObjekt(MhEntityFramework.SimpleSCObjekt sscobjekt)
        {
            base.objekt = sscobjekt;
            if (objekt?.Id != null)
            {

                Document?.Properties?.Add("/ID", objekt?.Id.ToString());
                Document?.Properties?.Add("/OBJEKTID", objekt?.Id.ToString());
                Document?.Properties?.Add("/DATAMODUL", "ParserDataSC");

            }
        }

        public RecordHolderMainView() : base(null, null)
        {
        }
        public RecordHolderMainView(MhEntityFramework.SimpleSCObjekt objekt) : base(null, null)
        {
            if (objekt != null)
                SetObjekt(objekt);
        }

        /// <summary>
        /// The file name is the object's Nummer plus ".sc", so "A12" gives "A12.sc". The base
        /// constructor creates the document from it.
        /// </summary>
        public RecordHolderMainView(string standardPath, SCRecords.EntityEnhanced.SCObjekt objekt) : base(standardPath, objekt == null ? null : new FileInfo(objekt.Nummer + ".sc"))
        {
            if (objekt != null)
                SetObjekt(new MhEntityFramework.SimpleSCObjekt(objekt));

        }
        public override List<ISCMainViewData> ViewDatas
        {
            get
            {
                if (views == null || views.Count == 0)
                {
                    views = new List<ISCMainViewData>()
                    {
                        new SCGrundrissViewData(false),
                        new SCAufrissViewData(false),
                        new SCPDFViewData()
                    };

                }
                return views;
            }
            set => views = value;

        }
    }
}
