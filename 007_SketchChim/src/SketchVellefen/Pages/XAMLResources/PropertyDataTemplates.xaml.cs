/*
 * A resource dictionary of property-editor templates and the handlers that push edited values onto
 * the selected drawable. Each template loader builds a labelled editor row and binds it two-way to
 * a property item view model. Its lookups resolve through the owning dictionary's
 * `FindTemplateResource`. When an Entry finishes editing, the edit handler checks for duplicate
 * names and clamps numeric values. It then turns the edit into either a prop-page or colour-picker
 * command or a `ChangeDrawableCommand` run against the shared `shapeDrawable`. Check boxes take
 * the same change-command route without clamping.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Cryptography;
using System.Windows.Input;
using Amporis.Xamarin.Forms.ColorPicker;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace SketchVellefen.Pages.XAMLResources
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PropertyDataTemplates : ResourceDictionary
    {
        public PropertyDataTemplates()
        {
            InitializeComponent();

            // The `colorPicker` field is assigned by `InitializeComponent`, so the subscription
            // must come after that call or it would dereference null.
            colorPicker.Closed += ColorPicker_Closed;
        }

        /// <summary>
        /// Looks the key up in this dictionary first, then in the application's resources, so a
        /// local entry shadows an app-wide one. Returns null when neither holds the key, and
        /// callers cast that straight to `Style` or `IValueConverter`.
        /// </summary>
        private object FindTemplateResource(string key)
        {
            if (TryGetValue(key, out var value))
                return value;

            object appValue = null;
            // When there is no current application or it has no resources, the conditional call is
            // skipped and `appValue` stays null.
            Application.Current?.Resources?.TryGetValue(key, out appValue);
            return appValue;
        }

        private sealed partial class SliderTemplateLoader
        {
            /// <summary>
            /// Builds one slider row: a `StackLayout` holding a title label bound to `PropTitle`
            /// and a slider bound to the item's range and value. It relies on `root` to resolve
            /// styles and the converter and to supply the unfocus handler.
            /// </summary>
            internal object LoadDataTemplate()
            {
                INameScope nameScope = new NameScope();

                var sl = new StackLayout
                {
                    StyleId = "sl"
                };
                // Attaching a fresh name scope to the row and registering each named child lets
                // name lookups inside this template instance find "sl" and "slider" without
                // clashing with other rows.
                NameScope.SetNameScope(sl, nameScope);
                nameScope.RegisterName("sl", sl);

                var slider = new Slider
                {
                    StyleId = "slider"
                };
                nameScope.RegisterName("slider", slider);

                sl.Style = (Style) root.FindTemplateResource("LayoutPropStyle");

                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("PropTitle"));
                label.Style = (Style) root.FindTemplateResource("LabelPropStyle");
                sl.Children.Add(label);

                // Maximum is bound before Minimum and Value. A Xamarin.Forms slider rejects a
                // Minimum that is not below its current Maximum and clamps Value into the range,
                // so binding in another order could throw or cut the value.
                slider.SetBinding(Slider.MaximumProperty, new Binding("Maximum", BindingMode.TwoWay)
                {
                    FallbackValue = "1000000",
                    UpdateSourceEventName = "PropertyChanged"
                });
                slider.SetBinding(Slider.MinimumProperty, new Binding("Minimum", BindingMode.TwoWay)
                {
                    UpdateSourceEventName = "PropertyChanged"
                });
                // Only the value goes through `SliderConverter`; the range bindings pass through
                // unchanged.
                slider.SetBinding(Slider.ValueProperty, new Binding("Value", BindingMode.TwoWay,
                    (IValueConverter) root.FindTemplateResource("SliderConverter"))
                {
                    UpdateSourceEventName = "PropertyChanged"
                });
                slider.HorizontalOptions = LayoutOptions.FillAndExpand;
                slider.VerticalOptions = LayoutOptions.FillAndExpand;
                // The shared unfocus handler acts only when the sender is an Entry.
                slider.Unfocused += root.VisualElement_OnUnfocused;
                sl.Children.Add(slider);

                return sl;
            }
        }

        private sealed class StepperTemplateLoader
        {
            /// <summary>
            /// `root` must be set before `LoadDataTemplate` runs, because style lookup and the
            /// unfocus subscription both dereference it.
            /// </summary>
            internal object[] parentValues;
            internal PropertyDataTemplates root;

            /// <summary>
            /// Same row layout as the slider loader, but with a Stepper, no value converter and no
            /// fallback on Maximum.
            /// </summary>
            internal object LoadDataTemplate()
            {
                INameScope nameScope = new NameScope();

                var sl = new StackLayout
                {
                    StyleId = "sl"
                };
                NameScope.SetNameScope(sl, nameScope);
                nameScope.RegisterName("sl", sl);

                var numericUpDown = new Stepper
                {
                    StyleId = "numericUpDown"
                };
                nameScope.RegisterName("numericUpDown", numericUpDown);

                sl.Style = (Style) root.FindTemplateResource("LayoutPropStyle");

                var label = new Label();
                label.SetBinding(Label.TextProperty, new Binding("PropTitle"));
                label.Style = (Style) root.FindTemplateResource("LabelPropStyle");
                sl.Children.Add(label);

                // Maximum again comes first, so the stepper's range check and value clamping see
                // the new upper bound before Minimum and Value arrive.
                numericUpDown.SetBinding(Stepper.MaximumProperty, new Binding("Maximum", BindingMode.TwoWay)
                {
                    UpdateSourceEventName = "PropertyChanged"
                });
                numericUpDown.SetBinding(Stepper.MinimumProperty, new Binding("Minimum", BindingMode.TwoWay)
                {
                    UpdateSourceEventName = "PropertyChanged"
                });
                numericUpDown.SetBinding(Stepper.ValueProperty, new Binding("Value", BindingMode.TwoWay)
                {
                    UpdateSourceEventName = "PropertyChanged"
                });
                numericUpDown.HorizontalOptions = LayoutOptions.FillAndExpand;
                numericUpDown.VerticalOptions = LayoutOptions.FillAndExpand;
                numericUpDown.Unfocused += root.VisualElement_OnUnfocused;
                sl.Children.Add(numericUpDown);

                return sl;
            }
        }

        private sealed partial class PropertyTemplateLoader
        {
            internal object[] parentValues;
            internal PropertyDataTemplates root;
        }

        /// <summary>
        /// Treats losing focus as finishing an edit, but only for Entries bound to a property item.
        /// It passes null event args, which the edit handler forwards to the keyboard-size
        /// adjustment.
        /// </summary>
        private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (sender is Entry entry)
            {
                if (entry.BindingContext is PropertyItemViewModel)
                    VisualElement_OnEditCompleted(sender, null);
            }
        }

        /// <summary>
        /// Commits an edited Entry value. With a selection present, it validates the name and
        /// clamps numeric ranges before issuing change commands. With no selection but a current
        /// property item, it applies the change to that item. Most paths end by resetting keyboard
        /// sizing and clearing the focused entry. The early returns skip that cleanup.
        /// </summary>
        private void VisualElement_OnEditCompleted(object sender, EventArgs e)
        {
            if (sender is Entry entry)
            {
                // A hard cast: an Entry whose binding context is not a `PropertyItemViewModel`
                // throws here.
                var propItem = (PropertyItemViewModel) entry.BindingContext;
                // Work happens only when the Entry's grandparent is a `StackLayout`. Otherwise the
                // handler goes straight to the keyboard cleanup at the end.
                if (entry.Parent.Parent is StackLayout sl)
                {
                    if (CurrentDrawList?.DrawableSelectionGroup.SelectedListIDs.Count > 0)
                    {
                        // A texture change in progress, or a name that fails the duplicate check,
                        // aborts the edit before any value is touched.
                        if (shapeDrawable.IsChangingTexture) return;
                        if (!CheckForDuplicateName(entry)) return;

                        if (sender is Entry entr)
                        {
                            var tType = Util.GetTypeFromName(propItem.PropName);

                            // Gathers every property item of the same property type across the
                            // current draw list. A count above one means several selected
                            // drawables share this property.
                            var samePropItems =
                                propItem.PropertyCategoryViewModel.GetPropertyGroupItemsViewModel.GetPropertyItemByType(
                                    tType, CurrentDrawList);

                            if (samePropItems.Count > 1)
                            {
                                var commandName = Util.GetCommandFromName((PropertyName) tType);
                                // A non-empty command name without "Dimension" goes through the
                                // prop-page or colour-picker command and returns, skipping both
                                // clamping and keyboard cleanup.
                                var isUndoablePropChange = commandName != "" && !commandName.Contains("Dimension");

                                if (isUndoablePropChange)
                                {
                                    ExecuteChangePropCommand(commandName, propItem);
                                    return;
                                }

                                // The name tests are case-sensitive substring matches. Any name
                                // with a capital V or H gets the -1..1 rule unless it also
                                // contains Width or Height. For example, "Height" contains "H" but
                                // takes the at-least-1 branch.
                                foreach (var item in samePropItems)
                                {
                                    // Properties whose names contain Start, End, V, H, CenterX or
                                    // CenterY are limited to -1..1. Width and Height must be at least 1.
                                    if (propItem.PropName.Contains("Start") || propItem.PropName.Contains("End") ||
                                        propItem.PropName.Contains("V") ||
                                        propItem.PropName.Contains("H") ||
                                        propItem.PropName.Contains("Width") || propItem.PropName.Contains("Height") ||
                                        propItem.PropName.Contains("CenterX") || propItem.PropName.Contains("CenterY"))
                                    {
                                        if (!propItem.PropName.Contains("Width") && !propItem.PropName.Contains("Height"))
                                        {
                                            // Example: if an item holds "3" or unparseable text,
                                            // it is reset to "0". If the Entry text is "2.5", the
                                            // edited item takes the item's formatted value instead
                                            // of 2.5.
                                            if (!double.TryParse(Convert.ToString(item.PropValue), out var cur) ||
                                                cur > 1 ||
                                                cur < -1)
                                                item.PropValue = "0";
                                            if (double.TryParse(entr.Text, out var res))
                                                if (res > 1 || res < -1)
                                                    ((PropertyItemViewModel) entry.BindingContext).PropValue =
                                                        GetPropValue(item);
                                        }
                                        else
                                        {
                                            if (!double.TryParse(Convert.ToString(item.PropValue), out var cur) || cur < 1)
                                                item.PropValue = "1";
                                            // Text that does not parse as a double leaves the
                                            // edited value alone; only a parsed value below 1 is
                                            // replaced.
                                            if (double.TryParse(entr.Text, out var res1))
                                                if (res1 < 1)
                                                    ((PropertyItemViewModel) entry.BindingContext).PropValue =
                                                        GetPropValue(item);
                                        }
                                    }

                                    // Every matching item is reformatted through `GetPropValue`
                                    // whether or not it was clamped.
                                    item.PropValue = GetPropValue(item);
                                }

                                // A single change command follows the loop, built from the edited
                                // item only.
                                PropChangedCommand(propItem);
                            }
                            else
                            {
                                // Single-item case with the same clamping. CenterX and CenterY are
                                // not listed and match none of these substrings, so such a
                                // property is not range-checked here.
                                if (propItem.PropName.Contains("Start") || propItem.PropName.Contains("End") || propItem.PropName.Contains("V") ||
                                    propItem.PropName.Contains("H") ||
                                    propItem.PropName.Contains("Width") || propItem.PropName.Contains("Height"))
                                {
                                    if (!propItem.PropName.Contains("Width") && !propItem.PropName.Contains("Height"))
                                    {
                                        if (!double.TryParse(Convert.ToString(propItem.PropValue), out var cur) || cur > 1 || cur <
                                            -1)
                                            propItem.PropValue = "0";
                                        if (double.TryParse(entr.Text, out var res))
                                            if (res > 1 || res < -1)
                                                ((PropertyItemViewModel) entry.BindingContext).PropValue =
                                                    GetPropValue(propItem);
                                    }
                                    else
                                    {
                                         
                                        if (!double.TryParse(Convert.ToString(propItem.PropValue), out var cur) || cur < 1)
                                            propItem.PropValue =  "1";
                                        if (double.TryParse(entr.Text, out var res1))
                                            if (res1 < 1)
                                                ((PropertyItemViewModel) entry.BindingContext).PropValue =
                                                    GetPropValue(propItem);

                                    }
                                }
                                // The final value is reformatted before being sent as a command.
                                propItem.PropValue = GetPropValue(propItem);
                                PropChangedCommand(propItem);
                            }
                        }
                        else
                        {
                            PropChangedCommand(propItem);
                        }
                    }
                    else if (CurrentPropertyItemViewModel != null)
                    {
                        // With no selection, the duplicate-name check still gates the change. The
                        // item's own `PropertyChanged` handler is attached only after the command
                        // has run.
                        if (!CheckForDuplicateName(entry)) return;
                        PropChangedCommand(propItem);
                        CurrentPropertyItemViewModel.PropertyChanged +=
                            CurrentPropertyItemViewModel.OnPropertyChanged;
                    }
                }

                // Receives the original event args, which are null when reached from the unfocus
                // handler.
                AdjustSizeRequestOnKeyboardCompleted(sender, e);
                EditorKeyboard.SetFocusedEntryToNull();
            }
        }

        /// <summary>
        /// Runs a prop-page or colour-picker command for a property shared by several drawables. It
        /// collects value, type and text lists from the group view model and calls the command with
        /// the property name and current value.
        /// </summary>
        private static void ExecuteChangePropCommand(string commandName, PropertyItemViewModel propItemVm)
        {
            Command<object[]> command;
            OpenPropPageCmd openPropCmd;
            OpenColorPickerCmd openColorPickerCmd;
            var propValList = Util.GetPropValueListFromItemsVM(propItemVm.PropertyCategoryViewModel
                .GetPropertyGroupItemsViewModel, CurrentDrawList);
            var propTypeList = Util.GetPropTypeListFromItemsVM(propItemVm.PropertyCategoryViewModel
                .GetPropertyGroupItemsViewModel);
            var textList = Util.GetTextListFromItemsVM(propItemVm.PropertyCategoryViewModel
                .GetPropertyGroupItemsViewModel);

            // Only these two command names are handled; any other name throws. Callers must
            // therefore filter what they pass in.
            switch (commandName)
            {
                case "OpenPropPageCmd":
                    command = new Command<object[]>(shapeDrawable.ChangePropBoolean);
                    openPropCmd = new OpenPropPageCmd(command, textList, propValList, propTypeList);
                    openPropCmd.Execute(new object[] {propItemVm.PropName, propItemVm.PropValue});
                    break;
                case "OpenColorPickerCmd":
                    command = new Command<object[]>(shapeDrawable.ChangePropBrush);
                    openColorPickerCmd = new OpenColorPickerCmd(command, textList, propValList, propTypeList);
                    openColorPickerCmd.Execute(new object[] {propItemVm.PropName, propItemVm.PropValue});
                    break;
                default:
                    throw new Exception($@"Unsupported command {commandName}");
            }
        }

        /// <summary>
        /// Maps the property's type to a `Drawable` member name through `GetChangePropCommand`.
        /// When `Drawable` has no such public property, the change goes to "HandleImageChange"
        /// instead. The value is passed as a string, and a null value becomes an empty string
        /// through `Convert.ToString`.
        /// </summary>
        private static void PropChangedCommand(PropertyItemViewModel propItemVm)
        {
            ICommand undoableCommand;
            var tType = Util.GetTypeFromName(propItemVm.PropName);
            var propName = PropertyViewModel.GetChangePropCommand(tType);
            var property = typeof(Drawable).GetProperty(propName);
            var propVal = Convert.ToString(propItemVm.PropValue);
            if (property == null)
                undoableCommand = new ChangeDrawableCommand(shapeDrawable, "HandleImageChange", propVal);
            else
                undoableCommand = new ChangeDrawableCommand(shapeDrawable, propName, propVal);

            undoableCommand.Execute(null);

            // A rotation change on a shape also recalculates the selection group's rotation
            // centre, so later rotation uses the new angle.
            if (shapeDrawable is ShapeDrawable)
            {
                if (CurrentDrawList != null && propName == "RotationAngle")
                {
                    CurrentDrawList?.GetDrawableSelectionGroup.SetShapeRotationCenter();
                }
            }
        }


        // Handle tap event from any drawable in the sketch.
        private void VisualElement_OnTouch(object sender, TouchActionEventArgs e)
        {
            // A touch reported exactly at the origin is ignored, and the previous `currentDrawLoc`
            // is kept.
            if (e.Location != Point.Zero)
                currentDrawLoc = new PointF((float)e.Location.X, (float)e.Location.Y);
        }

        private void ColorPicker_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Applies a check-box toggle through the same type-to-member lookup and
        /// `HandleImageChange` fallback as `PropChangedCommand`. It reads the value from the bound
        /// view model rather than from the event args, and does nothing while a texture change is
        /// in progress.
        /// </summary>
        private void CheckBox_OnCheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (sender is CheckBox chkBox)
            {
                if (shapeDrawable.IsChangingTexture) return;
                var propItem = (PropertyItemViewModel) chkBox.BindingContext;
                var tType = Util.GetTypeFromName(propItem.PropName);
                var propName = PropertyViewModel.GetChangePropCommand(tType);
                var property = typeof(Drawable).GetProperty(propName);
                var propVal = Convert.ToString(propItem.PropValue);
                ICommand undoableCommand;
                if (property == null)
                    undoableCommand = new ChangeDrawableCommand(shapeDrawable, "HandleImageChange", propVal);
                else
                    undoableCommand = new ChangeDrawableCommand(shapeDrawable, propName, propVal);

                undoableCommand.Execute(null);
                EditorKeyboard.SetFocusedEntryToNull();
            }
        }
    }
}
