using Newtonsoft.Json;
using SketchChim.Menus;
using SketchChim.Menus.RecordMenus.Grundriss;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Containers;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCProperties;
using SketchChim.Transformations;
using System.Collections.Generic;
using SkiaSharp;

namespace SketchChim.SCViewData
{
    /// <summary>
    /// RotatesWithView == true means that the view rotates around the point view.origin.
    /// 
    /// DragAndDrop = true means that the view can be moved around like a part on the screen.
    /// In case the view is a child of a part the recordpart it is child of just transforms the view to a new position and globa offset that remains constant.
    /// In case it is a root view (child of a record) it will be translated and rotated in accordance with the user input.
    /// 
    /// FixedInX && FixedInY refer to the view position of the UI. They are only needed for root views
    /// 
    /// </summary>
    public class ViewProperty
    {
        [JsonProperty] // protected is really important as otherwise the json provider will ignore it or even throw an exception
        protected ICBase Container { get; set; }
        public ViewType VType { get; set; }
        public bool RotatesWithView { get; set; }
        public bool DragAndDrop { get; set; }
        public bool FixedInX { get; set; }
        public bool FixedInY { get; set; }
        public bool BelongsToUI { get; set; }
        public bool Invisible { get; set; }
        public bool IsOnPermProperties { get; set; }
        public bool ReconstructRequested { get; set; }
        /// <summary>
        /// If a view is not top level and a menu should be raised of the the view can take over taking infos from it.
        /// 
        /// </summary>
        public StaticPropInfo RecordMenu { get; set; }
        /// <summary>
        /// Built by InitMenu and kept once set. The copy constructor does not copy it.
        /// </summary>
        protected ISCActionMenu menu { get; set; }

        public ISCActionMenu GetMenu()
        {
            return menu;
        }

        /// <summary>
        /// The menu is built only on the first call that finds a matching case. Later calls keep
        /// the existing menu, whatever identifier they pass. An identifier with no case for the
        /// current VType, or a VType other than Grundriss or Aufriss, leaves menu null.
        /// </summary>
        public void InitMenu(StaticPropInfo identifier, ISCDrawRecord owner)
        {
            if (menu == null)
            {
                // One identifier maps to different menu classes per view. For example,
                // MENU_GEBAEUDE gives SCMGGebaeude in Grundriss but SCMAGebaeude in Aufriss.
                if (VType == ViewType.Grundriss)
                {
                    switch(identifier) {
                        case StaticPropInfo.MENU_GEBAEUDE:
                            menu = new SCMGGebaeude(null, "GebauedeGrundrissMenu", null);
                            break;
                        case StaticPropInfo.MENU_RAUCHFANG:
                            menu = new SCMGRauchfang( null, "RauchfangGrundrissMenu", null);
                            break;
                        case StaticPropInfo.MENU_RIDGE:
                            menu = new SCMGDachfirst(null, "DachfirstGrundrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_NOTIZ:
                            menu = new SCMNotiz(null, "NotizGrundrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_ENTRY:
                            menu = new SCMABase(null, "EingangstuerGrundrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_RAUCHFANGGRUPPE:
                            menu = new SCMABase(null, "RauchfanggruppeGrundrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_STIEGE:
                            menu = new SCMABase(null, "StiegeGrundrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_DACHLUKE:
                            menu = new SCMABase(null, "DachlukeGrundrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_FOTO:
                            menu = new SCMFoto(null, "FotoGrundrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_ZEICHNUNG:
                            menu = new SCMABase(null, "ZeichnungGrundrissMenu", null, MENUACTIONID.ENTER);
                            break;
                    }

                }
                else if (VType == ViewType.Aufriss)
                {
                    switch (identifier)
                    {
                        case StaticPropInfo.MENU_GEBAEUDE:
                            menu = new SCMAGebaeude(null, "GebauedeAufrissMenu", null);
                            break;
                        case StaticPropInfo.MENU_FEUERSTAETTE:
                            menu = new SCMABase(null, "FeuerstaetteAufrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_RAUCHFANG:
                            menu = new SCMABase(null, "RauchfangAufrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_STOCKWERK:
                            menu = new SCMABase(null, "StockwerkAufrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_NOTIZ:
                            menu = new SCMNotiz(null, "NotizAufrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_FOTO:
                            menu = new SCMFoto(null, "FotoAufrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_ZEICHNUNG:
                            menu = new SCMABase(null, "ZeichnungAufrissMenu", null, MENUACTIONID.ENTER);
                            break;
                        case StaticPropInfo.MENU_KEHRTUERCHEN:
                            menu = new SCMAKehrtuerchen(null, "KehrtuerchenAufrissMenu", null);
                            break;
                        case StaticPropInfo.MENU_PUTZTUERCHEN:
                            menu = new SCMAPutztuerchen(null, "PutztuerchenAufrissMenu", null);
                            break;
                    }
                }
            }
            // Init runs on every call, even when the menu already existed, so the owner given last
            // is the one passed to it.
            if(menu != null)
                menu.Init(owner);
        }

        /// <summary>
        /// Used by Newtonsoft.Json when deserializing. The properties, including the protected
        /// Container, are filled in afterwards.
        /// </summary>
        [JsonConstructor]
        public ViewProperty()
        {
        }

        /// <summary>
        /// Fixed sets BelongsToUI, not FixedInX or FixedInY. Those, along with Invisible and
        /// ReconstructRequested, stay false.
        /// </summary>
        public ViewProperty(ViewType Vtype, bool RotatesWithView, bool DragAndDrop, bool Fixed, bool isOnPermProperties)
        {
            this.VType = Vtype;
            this.RotatesWithView = RotatesWithView;
            this.DragAndDrop = DragAndDrop;
            this.BelongsToUI = Fixed;
            this.IsOnPermProperties = isOnPermProperties;

        }

        /// <summary>
        /// Only the flags and RecordMenu are copied. Container, menu and ReconstructRequested start
        /// unset, so the copy has no drawables until SetContainer is called.
        /// </summary>
        public ViewProperty(ViewProperty tocopy)
        {
            VType = tocopy.VType;
            this.RotatesWithView = tocopy.RotatesWithView;
            this.DragAndDrop = tocopy.DragAndDrop;
            this.BelongsToUI = tocopy.BelongsToUI;
            this.Invisible = tocopy.Invisible;
            this.FixedInX = tocopy.FixedInX;
            this.FixedInY = tocopy.FixedInY;
            this.RecordMenu = tocopy.RecordMenu;
            this.IsOnPermProperties = tocopy.IsOnPermProperties;
        }

        /// <summary>
        /// Creates the combined matrix of generalview and local view transform and applies its inverse to the point.
        /// </summary>
        /// <param name="scp"></param>
        /// <returns></returns>
        public SCPoint GetInversePoint(SCPoint scp, MATRIXTYPE type = MATRIXTYPE.FINAL)
        {
            // Returns null when no container is set. The other forwarders below behave the same
            // way: getters return null rather than an empty list, and setters do nothing.
            return Container?.GetInversePoint(scp, type);
        }

        public ICBase GetContainer()
        {
            return Container;
        }

        /// <summary>
        /// Only the first container is accepted. Later calls are ignored, even with a different
        /// container or owner. A null container throws at the VType assignment. VType is copied to
        /// the container before Initialize runs.
        /// </summary>
        public void SetContainer(ICBase container, ISCDrawRecord owner)
        {
            if (Container == null)
            {
                Container = container;
                Container.VType = this.VType;
                container.Initialize(owner);
            }
        }

        public void ClearDrawables<T>()
        {
            Container?.ClearDrawables<T>();
        }

        public void AddToDrawables(ISCDrawable d, int? pos = null)
        {
            Container?.AddToDrawables(d, pos, false);
        }

        public List<T> GetDrawables<T>()
        {
            return Container?.GetDrawables<T>();
        }

        public List<T> FindDrawables<T>()
        {
            return Container?.FindDrawables<T>();
        }

        public SKMatrix? GetTransformationMatrix()
        {
            return Container?.GetTransformationMatrix();
        }

        public void ResetLokalTransformation()
        {
            Container?.ResetLokalTransformations();
        }

        public void SetTransformation(ISCTransformation trans, StaticPropInfo where)
        {
            Container?.SetTransformation(trans, where);
        }

        public void SetLokalTransformation(ISCTransformation trans, StaticPropInfo where)
        {
            Container?.SetLokalTransformation(trans, where);
        }

        /// <summary>
        /// Warning: Returns a reference to the transformation, not a copy!
        /// </summary>
        /// <returns></returns>
        public ISCTransformation GetTransformation()
        {
            return Container?.GetTransformation();
        }

        /// <summary>
        /// The out parameter is assigned on both paths. Without a container, both it and the result
        /// are null.
        /// </summary>
        public List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            if (Container == null)
            {
                drawable = null;
                return null;
            }
            return Container.GetPath(out drawable);
        }
    }
}
