/*
 * Lets the user browse and add property configurations from the settings view model reached
 * through the DataContext's VMsettings. A record-type combo box narrows SettingsList to the
 * configurations whose record reference matches the chosen one. Tapping or adding a descriptor
 * stores it as the selected descriptor in VMpropsettings, then asks the controller to handle the
 * PROPERTY view. Show places the page in its host ISubWindow, and Close pops the page from the
 * controller. The init flag keeps selection events raised while the XAML loads from filtering the
 * list.
 */
using SketchChim.Pages;
using SketchChim.SCViewModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using LorleVel;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using BraneRa;

namespace SketchChim.Wpf.Windows
{
	/// <summary>
	/// Interaction logic for SettingsPage.xaml
	/// </summary>
	public partial class SettingsPage : Page, ISCViewBase, ISCMainWindow
	{
        private ControllerSketchChim ctrl;
        /// <summary>
        /// Stays false until InitializeComponent returns, so Record_SelectionChanged ignores
        /// selection events raised while the XAML is being built.
        /// </summary>
        private bool init = false;

        /// <summary>
        /// Yields null when DataContext is null; the cast throws InvalidCastException if
        /// DataContext holds any other type.
        /// </summary>
        private VMSettings vm
        {
            get
            {
                return ((SketchDataObjekt)DataContext)?.VMsettings;
            }
        }

        public static readonly List<MType> MTypes = StaticPropInfos.MTYPES;


        public ISubWindow mWindow { get; set; }


        public SettingsPage(ControllerSketchChim controller, ISubWindow mWindow)
		{
            ctrl = controller;
            this.mWindow = mWindow;
            InitializeComponent();

            init = true;
        }


        private async void Handle_ItemTapped(object sender, SelectionChangedEventArgs e)
        {
            // Only the first added item is used, and a change that only removes items does
            // nothing.
            if(e.AddedItems != null && e.AddedItems.Count > 0 && e.AddedItems[0] != null)
            {
                ((SketchDataObjekt)DataContext).VMpropsettings.SelectedPropertyDescriptor = (SCPropertyDescriptor)e.AddedItems[0];
                ((ControllerBase)ctrl).HandleAction(ConstSCViewType.PROPERTY, null);
                await Task.CompletedTask;
            }
        }

        public void AddProperty(object sender, EventArgs e)
        {
            // The new descriptor takes the selected record type's reference, or null when no
            // record type is selected, and starts with an empty name.
            var descr = new SCPropertyDescriptor(vm.SCPropConf, ((RecType)RecordTypes.SelectedItem)?.Reference, "", null, null);
            // Goes into the full, unfiltered collection before being made the selected descriptor
            // for the property view.
            vm.SCPropConf.Configurations.Add(descr);
            ((SketchDataObjekt)DataContext).VMpropsettings.SelectedPropertyDescriptor = descr;
            ((ControllerBase)ctrl).HandleAction(ConstSCViewType.PROPERTY, null);
        }


        public void SetDefaultSettings(object sender, EventArgs e)
        {
            vm.SetDefaultSettings();
            // Clearing the combo box does not reset the list, because Record_SelectionChanged
            // returns early on a null selection, so the next line does it.
            RecordTypes.SelectedItem = null;
            SettingsList.ItemsSource = vm.SCPropConf.Configurations;
        }


        private void Record_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if(!(sender is ComboBox) || ((ComboBox)sender).SelectedItem == null || !init)
                {
                    return;
                }
                // A record type whose Reference is null shows the unfiltered list.
                StaticPropInfo? search = ((RecType)((ComboBox)sender).SelectedItem)?.Reference;
                if(search == null)
                {
                    SettingsList.ItemsSource = vm.SCPropConf.Configurations;
                }
                else
                {
                    // Selection and source are cleared before the filtered sequence is assigned,
                    // so no earlier selection is carried over.
                    SettingsList.SelectedItem = null;
                    SettingsList.ItemsSource = null;
                    // Entries with no record or no reference are dropped. The Where query is
                    // deferred and is re-run whenever the list enumerates it.
                    SettingsList.ItemsSource = vm.SCPropConf.Configurations.Where(x => x.Record != null && x.Record.Reference.HasValue && x.Record.Reference.Equals(search));
                }
            } catch (Exception ex)
            {
                // Errors are logged instead of leaving the event handler.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
        }


        #region ISCViewBase-Implementation

        string ISCViewBase.Title => Title;


        public void ChangeTitle(string title)
        {
            
        }

        public void ChangeSize(SCSize size)
        {
            
        }

        public void Show()
        {
            mWindow.ShowSubSurface(this);
        }

        public bool ShowDlg()
        {
            return false;
        }

        public void ShowForResult(object context, int request)
        {
            
        }

        public void Close()
        {
            // Closing pops this page from the controller's page stack rather than closing a
            // window.
            ctrl.PopPage(-1);
        }

        #endregion

        public void Dispose()
        {
            
        }
    }
}
