/*
 * Defines a draw record that shows the "TrashCan.png" resource as an SCCMuelleimer image container
 * in its Grundriss and Aufriss views, and keeps a list of nullable ids. Initialize creates a
 * container only for a view the record has, and only when that view has none yet. Draw then hands
 * painting to the base container. The overridden getters tie the record to its StaticPropInfo
 * entries and to SCDummyMuelleimer's name and menu id.
 */
using System.Collections.Generic;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCDrawables.Text;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using SketchChim.Transformations;
using Newtonsoft.Json;
using SharedChim;
using SketchChim.FileSync;
using MDPlattformAdapter;

namespace SketchChim.Records
{
    public class SCMuelleimer : SCBaseDrawRecord
    {
        private List<int?> itemSCIDs;
        /// <summary>
        /// Never returns null: a missing list, including one set to null, is replaced by a new
        /// empty list on the next read.
        /// </summary>
        public List<int?> ItemSCIDs { 
            get { 
                if(itemSCIDs == null)
                {
                    itemSCIDs = new();
                }
                return itemSCIDs; 
            } 
            set { itemSCIDs = value; }
        }

        /// <summary>
        /// Newtonsoft calls this constructor when deserializing, so no view properties reach the
        /// base from here.
        /// </summary>
        [JsonConstructor]
        public SCMuelleimer() { }

        /// <summary>
        /// Constructor for new instances, handing SCDummyMuelleimer's view properties to the base.
        /// </summary>
        public SCMuelleimer(bool x) : base(SCDummyMuelleimer.VIEWPROPERTIES)
        {
        }

        protected override void Initialize()
        {
            // Base setup runs before the view properties are checked.
            base.Initialize();
            // The null-container check keeps a container that is already set instead of replacing
            // it. The image is square, with TRASHCANSIZE on both axes.
            if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
            {
                SCImageDrawableData dataForGrundriss = new(
                    IDInRecord: Id,
                    fileInfo: new SCFileInfo(FILETYPE.FROMRESOURCES, "TrashCan.png"),
                    ySize: SCCMuelleimer.TRASHCANSIZE,
                    xSize: SCCMuelleimer.TRASHCANSIZE,
                    viewType: ViewType.Grundriss);
                GrundrissVP.SetContainer(new SCCMuelleimer(ViewType.Grundriss, dataForGrundriss), this);
            }
            if (AufrissVP != null && AufrissVP.GetContainer() == null)
            {
                SCImageDrawableData dataForAufriss = new(
                    IDInRecord: Id,
                    fileInfo: new SCFileInfo(FILETYPE.FROMRESOURCES, "TrashCan.png"),
                    ySize: SCCMuelleimer.TRASHCANSIZE,
                    xSize: SCCMuelleimer.TRASHCANSIZE,
                    viewType: ViewType.Aufriss);
                AufrissVP.SetContainer(new SCCMuelleimer(ViewType.Aufriss, dataForAufriss), this);
            }
        }

        public override void Draw(SKCanvas canvas)
        {
            BaseContainer?.Draw(canvas);
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_TRASHCAN;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_TRASHCAN;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyMuelleimer.MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyMuelleimer.MENUID;
        }
    }
}
