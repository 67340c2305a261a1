/*
 * Shows the property configurations kept in the settings view model and lets the user filter them
 * by record type, open one for editing, add a new one, reset them to defaults or save them. The
 * view model is read from the BindingContext on every access, so it must be a SketchDataObjekt
 * before any handler runs. Opening or adding a configuration first stores the descriptor in
 * VMpropsettings and then asks the controller to route to the property-settings page. Every
 * handler writes exceptions to the shared error logger instead of throwing them.
 */
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using BraneRa;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LorleVel;

namespace SketchChim.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage, ISCViewBase
    {
        private readonly ControllerSketchChim ctrl;
        /// <summary>
        /// Gives null while BindingContext is null, so any later vm member access throws and is
        /// caught by the surrounding try.
        /// </summary>
        private VMSettings vm => ((SketchDataObjekt) BindingContext)?.VMsettings ;

        public static readonly List<MType> MTypes = StaticPropInfos.MTYPES;

        /// <summary>
        /// The view always reports a fixed size of 800 by 600.
        /// </summary>
        public SCSize Size => new SCSize(800, 600);

        /// <summary>
        /// Wird beim Ändern des ausgewählten Objekttypen aufgerufen; mappt das ausgewählte Objket
        /// auf die passenden Einstellungen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Record_SelectionChanged(object sender, EventArgs e)
        {
            try
            {
                // Events from other senders, and an empty selection such as after
                // SetDefaultSettings, are ignored.
                if (sender is not Picker || ((Picker) sender).SelectedItem == null)
                    return;
                var search = ((RecType)((Picker) sender).SelectedItem).Reference;

                // A record type without a Reference stands for "all", so the unfiltered list is
                // shown.
                if (!search.HasValue)
                    SettingsList.ItemsSource = vm.SCPropConf.Configurations;
                else
                {
                    SettingsList.SelectedItem = null;
                    SettingsList.ItemsSource = null;
                    // Only configurations whose Record and Reference are both non-null and equal
                    // to the chosen Reference stay, so entries without a record are hidden while a
                    // filter is active. The selection and source are cleared first so no earlier
                    // descriptor stays selected.
                    SettingsList.ItemsSource = vm.SCPropConf.Configurations.Where(x => x.Record is {Reference: {}} && x.Record.Reference.Equals(search));
                }

                return;
            }
            catch (Exception e1)
            {
                SingletonProvider<MhErrorLogger>.Instance
                    .Add(e1);
            }
        }

        /// <summary>
        /// Wird nach der manuellen Auswahl einer Einstellung aus der Liste aufgerufen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SettingsList_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Clearing the list's selection raises this event with null, which must not open
                // the editor.
                if (e.SelectedItem == null) return;
                (BindingContext as SketchDataObjekt).VMpropsettings.SelectedPropertyDescriptor =
                    (SCPropertyDescriptor) e.SelectedItem;
                // The descriptor is set before routing so the property-settings page finds it when
                // it opens.
                ctrl.HandleAction((int) RequestCodes.ROUTE_PROPSETTINGS, null);
            }
            catch (Exception e1)
            {
                SingletonProvider<MhErrorLogger>.Instance
                    .Add(e1);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so only this animated pop happens.
            Navigation.PopAsync(true);
            return true;
        }

        #region Konstruktoren

        public SettingsPage(ControllerBase controller)
        {
            ctrl = (ControllerSketchChim) controller;
            // Must run before the picker and the buttons are used, because it creates them.
            InitializeComponent();
            try
            {
                vm.LoadSettings();
                btnSave.Clicked += SaveSettings;
                btnSetDefault.Clicked += SetDefaultSettings;

                // Sets the picker to its first record type.
                RecordTypes.SelectedIndex = 0;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance
                    .Add(e);
            }
        }

        #endregion

        #region Ereignismethoden für die Navigation in den Seiten

        public void Dispose()
        {
        }

        /// <summary>
        /// An den Controller zurückgeben, Navigation schließen
        /// </summary>
        public void Close()
        {
            // Hands the page back to the controller under the settings request code.
            ctrl.PopPage((int) RequestCodes.ROUTE_SETTINGS);
        }


        string ISCViewBase.Title => base.Title;

        #endregion



        public void Show()
        {
        }

        /// <summary>
        /// Always reports false.
        /// </summary>
        public bool ShowDlg()
        {
            return false;
        }

        public void ShowForResult(object context, int request)
        {
            return;
        }

        #region Methoden für die Bearbeitung der einzelnen Einstellungen

        /// <summary>
        /// Speichert die Einstellungen in den jeweiligen Eigenschaften des VMSettings
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SaveSettings(object sender, EventArgs e)
        {
            try
            {
                vm.SaveSettings();

                // After saving, the page leaves the same way as with the back button.
                OnBackButtonPressed();
            }
            catch (Exception e1)
            {
                SingletonProvider<MhErrorLogger>.Instance
                    .Add(e1);
            }
        }

        public void SetDefaultSettings(object sender, EventArgs e)
        {
            try
            {
                vm.SetDefaultSettings();

                // With no record type selected, the picker guard ignores this change, so the next
                // line sets the full list itself.
                RecordTypes.SelectedItem = null;
                SettingsList.ItemsSource = vm.SCPropConf.Configurations;
            }
            catch (Exception e1)
            {
                SingletonProvider<MhErrorLogger>.Instance
                    .Add(e1);
            }
        }

        /// <summary>
        /// Does the same as SettingsList_OnItemSelected but on a tap, so an already selected item
        /// can be opened again; awaiting a completed task lets it finish synchronously.
        /// </summary>
        public async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                (BindingContext as SketchDataObjekt).VMpropsettings.SelectedPropertyDescriptor =
                    (SCPropertyDescriptor) e.Item;
                ctrl.HandleAction((int) RequestCodes.ROUTE_PROPSETTINGS, null);
            }
            catch (Exception e1)
            {
                SingletonProvider<MhErrorLogger>.Instance
                    .Add(e1);
            }

            await System.Threading.Tasks.Task.CompletedTask;
        }

        public void AddProperty(object sender, EventArgs e)
        {
            try
            {
                // The new descriptor gets the selected record type's Reference, or null when none
                // is selected, and is added to the unfiltered list before it is opened for
                // editing.
                var newDescriptor = new SCPropertyDescriptor(vm.SCPropConf,((RecType) RecordTypes.SelectedItem)?.Reference);
                vm.SCPropConf.Configurations.Add(newDescriptor);
                (BindingContext as SketchDataObjekt).VMpropsettings.SelectedPropertyDescriptor = newDescriptor;
                ctrl.HandleAction((int)RequestCodes.ROUTE_PROPSETTINGS, null);
            }
            catch (Exception e1)
            {
                SingletonProvider<MhErrorLogger>.Instance
                    .Add(e1);
            }
        }

        #endregion


    }
}
