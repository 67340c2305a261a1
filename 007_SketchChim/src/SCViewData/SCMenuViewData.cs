/*
 * Holds the menu template entries that the template list view shows, and switches them between a
 * view's own menus and a menu's submenus. SwitchToMenu picks the target menu from a MENUSWITCHER
 * value and passes it to InitMenu. For FIRST_FROM_VIEW it calls SwitchViewTemplates instead. Every
 * change to Templates runs inside an action handed to IViewDependency.Dispatch and under the
 * static syncLock. Each entry added gets TextEnabled from OnlyTemplateIcons and an IsExecutable
 * call, and exceptions are logged to MhErrorLogger, not thrown.
 */
using MDPlattformAdapter;
using BraneRa;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Collections;
using System.Runtime.CompilerServices;

namespace SketchChim.SCViewData
{
    public class SCMenuViewData : ISCMenuViewData
    {
        /// <summary>
        /// Static, so edits to Templates from all instances of this class are serialized against
        /// each other.
        /// </summary>
        public static object syncLock = new object();

        [JsonIgnore]
        public ISCMainViewData CurrentView;

        public IAlertReceiver AlertReceiver { get; }

        public ObservableCollection<ISCVisibleMenu> Templates { get; set; }
        
        private ITemplatesListView templatesListView = null;


        public void SetTemplatesListView(ITemplatesListView listview)
        {
            templatesListView = listview;
        }
        
        /// <summary>
        /// While true, every entry gets TextEnabled false when it is loaded.
        /// </summary>
        public bool OnlyTemplateIcons = true;

        public SCMenuViewData(IAlertReceiver iar)
        {
            Templates = new ObservableCollection<ISCVisibleMenu>();
            // Lets Xamarin.Forms reach Templates from other threads; every such access runs
            // through ObservableCollectionCallback.
            BindingBase.EnableCollectionSynchronization(Templates, null, ObservableCollectionCallback);
            
            AlertReceiver = iar;
        }

        private void ObservableCollectionCallback(IEnumerable collection, object context, Action accessMethod, bool writeAccess)
        {
            // Locks on the collection itself, so accesses made through Forms do not overlap with
            // each other.
            lock (collection)
            {
                if (accessMethod == null)
                    return;
             
                accessMethod();
            }
        }

        private void Templates_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        public void Repaint()
        {
            templatesListView?.Repaint();
        }

        private bool inRepaint { get; set; }
        public void ReloadAndRepaint()
        {
            DependencyService.Get<IViewDependency>()?.Dispatch(() =>
            {

                lock (syncLock)
                {

                    // Takes a snapshot first, because clearing and re-adding the same items makes
                    // the collection raise Reset and then Add notifications, so bound views reload
                    // every entry.
                    var oldTemplates = Templates?.ToList();
                    try
                    {
                        inRepaint=true;
                        Templates?.Clear();
                        oldTemplates?.ForEach(x => Templates.Add(x));
                        
                        oldTemplates?.ForEach(
                            x =>
                            {
                                x.TextEnabled = !OnlyTemplateIcons;
                            }
                            );

                        
                        // The return value is discarded; the call is made for each entry's own
                        // side effects.
                        oldTemplates?.ForEach(x => x.IsExecutable());
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }

                    // Runs even if the reload threw, so the list view is still repainted.
                    Repaint();
                }
            });
            inRepaint = false;

        }


        protected ISCActionMenu SwitchViewTemplates(ISCMainViewData view)
        {

            try
            {
                // The catch below only sees exceptions thrown while getting the dependency or
                // dispatching. Errors inside the action are logged there.
                DependencyService.Get<IViewDependency>()?.Dispatch(() =>
                {
                    lock (syncLock)
                    {
                        // A null view yields an empty Templates list, and CurrentView becomes
                        // null.
                        var newTemplates = view?.InnerMenus;
                        try
                        {
                            Templates.Clear();
                            if (newTemplates != null)
                            {
                                newTemplates.ForEach(x => Templates.Add(x));
                            }
                        }
                        catch (Exception ex)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                        }
                        CurrentView = view;
                        if (newTemplates != null)
                        {
                            newTemplates.ForEach(x => x.TextEnabled = !OnlyTemplateIcons);
                            newTemplates.ForEach(x => x.IsExecutable());
                        }
                    }
                });

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);

                return null;
            }


            // Returned as an ISCActionMenu, so any ISCMainViewData can stand in as a menu.
            return CurrentView;
        }

        public ISCActionMenu SwitchToMenu(MENUSWITCHER switcher, ISCActionMenu currentTemplate = null, ISCDrawRecord record = null, ISCMainViewData cView = null)
        {

            ISCActionMenu newTemplate = null;

            // SHOW_SUBMENUS keeps the current menu only if it has submenus; otherwise newTemplate
            // stays null, InitMenu does nothing and null is returned.
            if (switcher == MENUSWITCHER.SHOW_SUBMENUS)
            {
                if (currentTemplate?.InnerMenus != null)
                {
                    newTemplate = currentTemplate;
                }

            }
            else if (switcher == MENUSWITCHER.FIRST_FROM_VIEW)
            {
                if (cView == null)
                    cView = CurrentView;

                return SwitchViewTemplates(cView);
            }
            else if (switcher == MENUSWITCHER.STAY)
            {

                newTemplate = currentTemplate?.Parent;
                if (newTemplate == null)
                    newTemplate = currentTemplate;
            }

            else if (switcher == MENUSWITCHER.GO_UP)
            {
                // For a chain A, B, C with current C, this gives A. If C is the top, it gives C
                // itself.
                newTemplate = currentTemplate?.Parent?.Parent;
                if (newTemplate == null)
                    newTemplate = currentTemplate?.Parent;
                if (newTemplate == null)
                    newTemplate = currentTemplate;
            }
            else if (switcher == MENUSWITCHER.UPMOST)
            {
                newTemplate = currentTemplate;
                // Climbs parents until it reaches the menu that has none, which is the root.
                while (newTemplate.Parent != null)
                {
                    newTemplate = newTemplate.Parent;
                }
            }

            // Any switcher value not handled above leaves newTemplate null, so Templates stays
            // unchanged and null is returned.
            InitMenu(newTemplate);

            return newTemplate;
        }

        private void InitMenu(ISCActionMenu currentTemplate)
        {
            if (currentTemplate == null)
                return;
            DependencyService.Get<IViewDependency>()?.Dispatch(() =>
            {
                lock (syncLock)
                {
                    var newTemplates = currentTemplate.InnerMenus;

                    // The list view sees the old entries before they are cleared.
                    templatesListView.OnDeleteTemplate(Templates);
                    try
                    {
                        Templates.Clear();
                        if (newTemplates != null)
                        {
                             for (int i = 0; i < newTemplates.Count; i++)
                            {
                                // Each entry has its own try, so one failing entry is logged and
                                // skipped while the others still load. If InitForView throws, that
                                // entry is not added at all.
                                try
                                {
                                    // Binds the entry to this menu data before it is added and
                                    // configured.
                                    newTemplates[i].InitForView(this);
                                    Templates.Add(newTemplates[i]);
                                    newTemplates[i].TextEnabled = !OnlyTemplateIcons;
                                    newTemplates[i].IsExecutable();
                                }
                                catch (Exception ex)
                                {
                                    SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                                }
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    }

                }
            });
        }

    
    }
}
