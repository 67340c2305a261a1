/*
 * Builds a cascading property editor for visualization views: picking a value in one configuration
 * entry removes the entries that followed it and adds the next entry of the chain.
 * OnPropertyChanged sends each changed value to one of the Filter, Select, Color, Size or Time
 * handlers by name prefix. Every handler edits two structures in step: the view's own Properties
 * list and the shared descriptor list in SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations,
 * whose entries are matched to this view through Record.Reference == GetPropInfoType().
 * GetRecordProperties supplies the field lists for the pickers by reflection, and
 * ColorInterpolation and ToFloat are helpers for derived classes. InitProperties and
 * LoadProperties rebuild Properties from that descriptor list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using QuaneNo.Base;
using BraneRa;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using QuaneNo.Records;
using SketchChim.SCViewData;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Reflection;

namespace SketchChim.Records
{
    /// <summary>
    /// Base for views that are drawn as visualizations. Configuration entries follow the naming
    /// scheme type + group number + "XXX" + step, such as "Filter2XXXOp". Time is the one exception
    /// and has no number. The "XXX" separator after the number keeps groups apart: "Filter1XXX" is
    /// not a prefix of "Filter10XXX".
    /// </summary>
    public abstract class SCVBaseView : SCBaseDrawRecord
    {
        /// <summary>
        /// Implemented by derived views. Running is passed by ref, so the implementation reads the
        /// caller's own variable rather than a copy; scov and maxtimes are passed through
        /// unchanged.
        /// </summary>
        public abstract Dictionary<float, SynchronizedCollection< ISCDrawRecord>> Search(ref bool Running, SCOverViewData scov, int maxtimes);
        /// <summary>
        /// Chain for the single Time group: XXXFrom (set elsewhere) → XXXName (numeric fields only)
        /// → XXXOp → four float entries (Max, Min, Intervall, Seconds). Each step removes whatever
        /// follows the changed entry before it adds its own successor.
        /// </summary>
        private void TimeSelection(SCProperty changedProperty)
        {
            string type = "Time";
            
            // Every Time entry except the root XXXFrom and except buttons and separators is a
            // candidate for removal; later steps narrow this list.
            var existing = Properties.Where(x =>
            {
                return x.Name.ToString().StartsWith(type) && !x.Name.ToString().EndsWith("From") && !(x is SCButton) && !(x is SCSeperator);
            }).ToList();

            // Position just after the changed entry's descriptor in the shared list, so new
            // entries appear directly below it. If no descriptor matches, FirstOrDefault gives
            // null, IndexOf gives -1, and the result is 0, which places the new entries at the
            // front.
            var insertIndex = SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name == changedProperty.Name && x.Record.Reference == GetPropInfoType())) + 1;

            // A new source table makes every dependent entry invalid, so the whole chain below
            // XXXFrom is dropped. The Name picker is then rebuilt from the newly chosen table's
            // fields.
            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {
                foreach (var deleted in existing)
                {
                    // The entry is removed from both the view and the shared descriptor list.
                    // First throws if the descriptor is already gone, and the catch in
                    // OnPropertyChanged then logs the error.
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

                // Only int, short, float and double fields, nullable or not, are offered, because
                // the later Min, Max and Intervall entries are numbers.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type +
                                "XXXName",
                                new ObservableCollection<Appearance>()
                                {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Feld " )
                                },
                                typeof(SCPicker), new SCPickerDummy
                                {
                                    ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Where(y => 
                                                              { return (y.PropertyType == typeof(int?) || y.PropertyType == typeof(int) || 
                                                                        y.PropertyType == typeof(short?) || y.PropertyType == typeof(short) ||
                                                                        y.PropertyType == typeof(float?) || y.PropertyType == typeof(float) ||
                                                                        y.PropertyType == typeof(double?) || y.PropertyType == typeof(double)); 
                                                              }).Select(x => new SCValueDescriptor(x.Name)).ToList())
                                },
                                0), insertIndex, true);
            }

            // XXXName is the changed entry in the next branch, so it is excluded and survives its
            // own change. Only XXXOp and the float entries below it are left for removal.
            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXName");
            }).ToList();
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

                var property = GetProperty(type + "XXXFrom");
                var selectedRecord = GetRecordProperties((string)property.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);

                // Time offers "><" in addition to the usual comparison operators; the Filter
                // chain's numeric list does not include it.
                var descriptors = new ChosenFrom()
                {
                    new SCValueDescriptor(">"),
                    new SCValueDescriptor(">="),
                    new SCValueDescriptor("<"),
                    new SCValueDescriptor("<="),
                    new SCValueDescriptor("="),
                    new SCValueDescriptor("!="),
                    new SCValueDescriptor("><")
                };

                

                // The Op picker starts at ">" through StandardInitValue, so the chain has a usable
                // operator before the user picks one.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                            SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type +
                                            "XXXOp",
                                            new ObservableCollection<Appearance>()
                                            {
                                                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Vergleichsoperator: ")
                                            },
                                            typeof(SCPicker), new SCPickerDummy(new StandardInitValue(">"))
                                            {
                                                ChosenFrom = new ChosenFrom(descriptors),
                                            }, 0), insertIndex, true);

                
                
            }
            
            // Excluding XXXOp leaves only the four float entries, which are the ones a new
            // operator replaces.
            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXOp");
            }).ToList();
            if (changedProperty.Name.ToString().EndsWith("XXXOp"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

            
                var property = GetProperty(type + "XXXFrom");
                var selectedRecord = GetRecordProperties((string)property.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);

                

                property = GetProperty(type + "XXXName");

                

                // All four float entries start at 0 and are inserted at the same insertIndex.
                // Their final order therefore depends on how AddDescriptor treats a position that
                // is already filled.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                                                                                    SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type +
                                                                                                    "XXXMax",
                                                                                                    new ObservableCollection<Appearance>()
                                                                                                    {
                             new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Max-Wert ")
                                                                                                    },
                                                                                                    typeof(float),
                                                                                                    new SCFloatPropertyDummy(0),
                                                                                                    0), insertIndex, true);


                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                                                    SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type +
                                                                    "XXXMin",
                                                                    new ObservableCollection<Appearance>()
                                                                    {
                             new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Min-Wert ")
                                                                    },
                                                                    typeof(float),
                                                                    new SCFloatPropertyDummy(0),
                                                                    0), insertIndex, true);

                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                                                    SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type +
                                                                    "XXXIntervall",
                                                                    new ObservableCollection<Appearance>()
                                                                    {
                             new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Intervall ")
                                                                    },
                                                                    typeof(float),
                                                                    new SCFloatPropertyDummy(0),
                                                                    0), insertIndex, true);

                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                                                    SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type +
                                                                    "XXXSeconds",
                                                                    new ObservableCollection<Appearance>()
                                                                    {
                             new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Zeitraffer) Sekunden ")
                                                                    },
                                                                    typeof(float),
                                                                    new SCFloatPropertyDummy(0),
                                                                    0), insertIndex, true);



            }


            // A null view id is passed after the shared list has changed; the named views are
            // refreshed only in LoadProperties.
            SCViewModel.SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }
        /// <summary>
        /// Chain for each Color group: XXXVisualDetail → XXXFrom (only when the value is
        /// "Interpolieren") → XXXName (numeric fields) → normalization bounds, a flag and the two
        /// end colors.
        /// </summary>
        private void ColorSelection(SCProperty changedProperty)
        {
            // Prepended to each label this method adds, so its entries show two leading spaces in
            // the property view.
            string prefix = "  ";
            string type = "Color";
            // The group number lies between the type and "XXX". For "Color12XXXName",
            // IndexOf("XXX") is 7, so Substring(5, 2) gives "12" and the number is 12. A name
            // without "XXX" gives a negative length, and the ArgumentOutOfRangeException is caught
            // in OnPropertyChanged.
            int index = Convert.ToInt32(changedProperty.Name.ToString().Substring(type.Length, changedProperty.Name.ToString().IndexOf("XXX") - type.Length));
            // Only this group's entries are candidates, and the root XXXVisualDetail is excluded.
            var existing = Properties.Where(x =>
            {
                return x.Name.ToString().StartsWith(type + index.ToString() + "XXX") && !x.Name.ToString().EndsWith("XXXVisualDetail") && !(x is SCButton) && !(x is SCSeperator);
            }).ToList();

            var insertIndex = SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name == changedProperty.Name && x.Record.Reference == GetPropInfoType())) + 1;

            // Any new VisualDetail value clears the whole group. Only "Interpolieren" restarts the
            // chain; any other value leaves just the root entry.
            if (changedProperty.Name.ToString().EndsWith("XXXVisualDetail"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

                if ((string)changedProperty.Value == "Interpolieren")
                {
                    // The four table names match the branches of GetRecordProperties exactly. A
                    // name outside that set would yield an empty field list.
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type + index.ToString() +
                                "XXXFrom",
                                new ObservableCollection<Appearance>()
                                {
                                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW, prefix +"(Farbe) Tabelle " + index.ToString() )
                                },
                                typeof(SCPicker), new SCPickerDummy
                                {
                                    ChosenFrom = new ChosenFrom()
                                    {
                                        new SCValueDescriptor("Objekte"),
                                        new SCValueDescriptor("Feuerstätten"),
                                        new SCValueDescriptor("Rauchfänge"),
                                        new SCValueDescriptor("Emissionen")
                                    },

                                }, 0), insertIndex , true);

                }


            }

            // From is excluded here, so when the From entry changes, its Name and everything after
            // it are replaced.
            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXFrom");
            }).ToList();
            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }



                // As in the Time chain, only int, short, float and double fields, nullable or not,
                // are listed, because the next step normalizes the field between numeric bounds.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type + index.ToString() +
                                "XXXName",
                                new ObservableCollection<Appearance>()
                                {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW, prefix +"(Farbe) Feld " + index.ToString() )
                                },
                                typeof(SCPicker), new SCPickerDummy
                                {
                                    ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Where(y =>
                                                              {
                                                                  return (y.PropertyType == typeof(int?) || y.PropertyType == typeof(int) ||
                                                                            y.PropertyType == typeof(short?) || y.PropertyType == typeof(short) ||
                                                                            y.PropertyType == typeof(float?) || y.PropertyType == typeof(float) ||
                                                                            y.PropertyType == typeof(double?) || y.PropertyType == typeof(double));
                                                              }).Select(x => new SCValueDescriptor(x.Name)).ToList())

                                }, 0), insertIndex , true);
            }

            // After this filter only the normalization and color entries remain, and a new field
            // replaces them.
            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXName");
            }).ToList();
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

                
                // The field is looked up again in the table chosen in this group's From entry; the
                // lookup result is not passed to the descriptors added below.
                var propValue = (string)GetProperty(type + index.ToString() + "XXXFrom").Value;
                var recordProperties = GetRecordProperties(propValue);
                var result = recordProperties.FirstOrDefault(x => x.Name == (string)changedProperty.Value);

                

                



                // NormalizeMax and NormalizeMin both default to 0. A derived view reads them
                // together with the two colors when it interpolates.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                            SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type + index.ToString() +
                                            "XXXNormalizeMax",
                                            new ObservableCollection<Appearance>()
                                            {
                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, prefix + "(Farbe) Max-Wert " + index.ToString() )
                                            },
                                            typeof(float),
                                            new SCFloatPropertyDummy(0),
                                            0), insertIndex, true);


                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                                                    SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type + index.ToString() +
                                                                    "XXXNormalizeMin",
                                                                    new ObservableCollection<Appearance>()
                                                                    {
                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, prefix + "(Farbe) Min-Wert " + index.ToString() )
                                                                    },
                                                                    typeof(float),
                                                                    new SCFloatPropertyDummy(0),
                                                                    0), insertIndex, true);


                // Boolean entry that defaults to false; it is stored next to the Min bound of the
                // same group.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                                                    SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type + index.ToString() +
                                                                    "XXXNormalizeAllowTooLow",
                                                                    new ObservableCollection<Appearance>()
                                                                    {
                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, prefix + "Erlaube < Min " + index.ToString() )
                                                                    },
                                                                    typeof(bool),
                                                                    new SCBoolPropertyDummy(false),
                                                                    0), insertIndex, true);

                
                // Max color defaults to "#ff0000" and min color to "#00ff00". Both pick from
                // colorDescriptors, whose values are in the "#rrggbb" form that ColorInterpolation
                // parses.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                                                    SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type + index.ToString() +
                                                                    "XXXMaxColor",
                                                                    new ObservableCollection<Appearance>()
                                                                    {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW, prefix + "(Farbe) Max-Farbe " + index.ToString())
                                                                    },
                                                                    typeof(SCPicker), new SCPickerDummy(new StandardInitValue("#ff0000"))
                                                                    {
                                                                        ChosenFrom = new ChosenFrom(colorDescriptors),
                                                                    }, 0), insertIndex , true);

                
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                                                    SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), type + index.ToString() +
                                                                    "XXXMinColor",
                                                                    new ObservableCollection<Appearance>()
                                                                    {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW, prefix + "(Farbe) Min-Farbe " + index.ToString()  )
                                                                    },
                                                                    typeof(SCPicker), new SCPickerDummy(new StandardInitValue("#00ff00"))
                                                                    {
                                                                        ChosenFrom = new ChosenFrom(colorDescriptors),
                                                                    }, 0), insertIndex, true);
            }


            // The list is refreshed once after all removals and additions instead of once after
            // each one.
            SCViewModel.SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }

        

    /// <summary>
    /// Marks every derived view as a visualization through the base record's isVisualization flag.
    /// </summary>
    public SCVBaseView(List<ViewProperty> vps) : base(vps)
        {
            isVisualization = true;
        }

        /// <summary>
        /// Chain for each Filter group: XXXFrom → XXXName (all fields) → XXXOp (operators chosen by
        /// field type) → XXXValue (picker or free text).
        /// </summary>
        private void Filtering(SCProperty changedProperty)
        {
            // The group number is parsed the same way as in ColorSelection: "Filter3XXXOp" gives
            // Substring(6, 1), which is "3".
            int index = Convert.ToInt32(changedProperty.Name.ToString().Substring("Filter".Length, changedProperty.Name.ToString().IndexOf("XXX") - "Filter".Length));
            var existing = Properties.Where(x =>
            {
                return x.Name.ToString().StartsWith("Filter" + index.ToString() + "XXX") && !x.Name.ToString().EndsWith("From") && !(x is SCButton) && !(x is SCSeperator);
            }).ToList();

            // Unlike the other handlers, this comparison uses the names' ToString results rather
            // than comparing Name directly.
            var insertIndex = SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name.ToString() == changedProperty.Name.ToString() && x.Record.Reference == GetPropInfoType())) + 1;

            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }
                
                
                // Every public field of the chosen table is offered here, not only numeric ones,
                // because the operator step below adapts to the field's type.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Filter" + index.ToString() +
                                "XXXName",
                                new ObservableCollection<Appearance>()
                                {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Filter) Feld " + index.ToString() )
                                },
                                typeof(SCPicker), new SCPickerDummy
                                {
                                    ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Select(x => new SCValueDescriptor(x.Name)).ToList())
                                }, 0), insertIndex, true);
            }

            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXName");
            }).ToList();
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

                // The table comes from the From entry. If the table name is unknown or the field
                // is missing, selectedRecord is null, reading PropertyType throws, and the catch
                // in OnPropertyChanged logs it.
                var property = GetProperty("Filter" + index.ToString() + "XXXFrom");
                var selectedRecord = GetRecordProperties((string)property.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);

                ChosenFrom descriptors;
                // Numeric fields get the six ordering and equality operators. Every other type,
                // such as string, gets a contains/except pair whose stored values are "%" and
                // "!=".
                if (selectedRecord.PropertyType == typeof(int?) ||
                    selectedRecord.PropertyType == typeof(int) ||
                    selectedRecord.PropertyType == typeof(short?) ||
                    selectedRecord.PropertyType == typeof(short) ||
                    selectedRecord.PropertyType == typeof(float?) ||
                    selectedRecord.PropertyType == typeof(float) ||
                    selectedRecord.PropertyType == typeof(double?) ||
                    selectedRecord.PropertyType == typeof(double))
                {
                    descriptors = new ChosenFrom()
                    {
                        new SCValueDescriptor(">"),
                        new SCValueDescriptor(">="),
                        new SCValueDescriptor("<"),
                        new SCValueDescriptor("<="),
                        new SCValueDescriptor("="),
                        new SCValueDescriptor("!=")
                    };
                }
                else
                {
                    descriptors = new ChosenFrom()
                    {
                        new SCValueDescriptor("Enthält", "%"),
                        new SCValueDescriptor("Außer", "!=")
                    };
                }

                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                            SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Filter" + index.ToString() +
                                            "XXXOp",
                                            new ObservableCollection<Appearance>()
                                            {
                                                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Filter) Vergleichsoperator " + index.ToString() )
                                            },
                                            typeof(SCPicker), new SCPickerDummy
                                            {
                                                ChosenFrom = new ChosenFrom(descriptors)
                                            }, 0), insertIndex, true);
            }

            // Only XXXValue and anything after it remain, and a new operator replaces them.
            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXOp");
            }).ToList();
            if (changedProperty.Name.ToString().EndsWith("XXXOp"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }


                var property = GetProperty("Filter" + index.ToString() + "XXXFrom");
                // The field name is read again below from the XXXName entry rather than taken from
                // this lookup.
                var selectedRecord = GetRecordProperties((string)property.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);


                // The field name "Brennstoffart" gets a fixed picker whose display labels map to
                // short stored codes, with "%" for "Alle". Any other field gets a free-text value
                // that starts out empty.
                if (((string)GetProperty("Filter" + index.ToString() + "XXXName").Value) == "Brennstoffart")
                {
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Filter" + index.ToString() +
                                "XXXValue",
                                new ObservableCollection<Appearance>()
                                {
                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Filter) Wert " + index.ToString() )
                                },
                                typeof(SCPicker), new SCPickerDummy
                                {
                                    ChosenFrom = new ChosenFrom()
                                    {
                                        new SCValueDescriptor("Alle", "%"),
                                        new SCValueDescriptor("Frei", "-"),
                                        new SCValueDescriptor("Fest", "F"),
                                        new SCValueDescriptor("Gas", "G"),
                                        new SCValueDescriptor("Öl", "Ö"),
                                    }
                                }, 0), insertIndex, true);
                }
                else
                {
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Filter" + index.ToString() +
                                "XXXValue",
                                new ObservableCollection<Appearance>()
                                {
                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Filter) Wert " + index.ToString() )
                                },
                                typeof(string), new SCStringPropertyDummy(""), 0), insertIndex, true);
                }
                
            }


            // A change to XXXValue itself matches no branch and only triggers this refresh.
            SCViewModel.SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }
        /// <summary>
        /// Buttons and separators share the property list but are never part of a selection chain.
        /// </summary>
        protected bool IsValidProperty(object prop)
        {
            if(prop is SCButton || prop is SCSeperator) { return false; }
            return true;
        }
        /// <summary>
        /// Entry point for every property change on this view. A chain handler runs only for a real
        /// change of "Value". The five name prefixes are distinct, so at most one handler runs per
        /// change.
        /// </summary>
        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                // The != on the values is the plain object comparison, so the handlers run only
                // when Value and GetOldValue() are not the same object.
                if (propname == "Value" && prop.Value != prop.GetOldValue())
                {
                    if (IsValidProperty(prop))
                    {
                        if (prop.Name.ToString().StartsWith("Filter"))
                        {
                            Filtering(prop);
                        }
                    }
                    if (IsValidProperty(prop))
                    {
                        if (prop.Name.ToString().StartsWith("Select"))
                        {
                            SymbolSelection(prop);
                        }
                    }
                    if (IsValidProperty(prop))
                    {
                        if (prop.Name.ToString().StartsWith("Color"))
                        {
                            ColorSelection(prop);
                        }
                    }
                    if (IsValidProperty(prop))
                    {
                        if (prop.Name.ToString().StartsWith("Size"))
                        {
                            SizeSelection(prop);
                        }
                    }
                    if (IsValidProperty(prop))
                    {
                        if (prop.Name.ToString().StartsWith("Time"))
                        {
                            TimeSelection(prop);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from a handler, such as a failed group-number parse or a missing
                // descriptor, is logged. The change then still reaches the base class.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }

            // Runs after the chain handlers, so the base class sees the updated property list.
            base.OnPropertyChanged(prop, propname);
        }
        /// <summary>
        /// Chain for each Select group: XXXFrom → XXXName (all fields) → XXXValue →
        /// XXXVisualization → XXXVisualDetail (only when the value is "Symbol"). This chain has no
        /// operator step.
        /// </summary>
        private void SymbolSelection(SCProperty changedProperty)
        {
            // "Select5XXXValue" gives Substring(6, 1), which is "5", so the group number is 5.
            int index = Convert.ToInt32(changedProperty.Name.ToString().Substring("Select".Length, changedProperty.Name.ToString().IndexOf("XXX") - "Select".Length));
            var existing = Properties.Where(x =>
            {
                return x.Name.ToString().StartsWith("Select" + index.ToString() + "XXX") && !x.Name.ToString().EndsWith("From") && !(x is SCButton) && !(x is SCSeperator);
            }).ToList();

            var insertIndex = SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.IndexOf(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.FirstOrDefault(x => x.Name == changedProperty.Name && x.Record.Reference == GetPropInfoType())) + 1;
            if (changedProperty.Name.ToString().EndsWith("XXXFrom"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

                // As in Filtering, every public field of the chosen table is listed, without a
                // type restriction.
                SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Select" + index.ToString() +
                                "XXXName",
                                new ObservableCollection<Appearance>()
                                {
                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Symbol) Feld " + index.ToString() )
                                },
                                typeof(SCPicker), new SCPickerDummy
                                {
                                    ChosenFrom = new ChosenFrom(GetRecordProperties((string)changedProperty.Value).Select(x => new SCValueDescriptor(x.Name)).ToList())
                                }, 0), insertIndex, true);
            }


            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXName");
            }).ToList();
            // A new field replaces the value and everything after it, including the visualization
            // entries.
            if (changedProperty.Name.ToString().EndsWith("XXXName"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

                var property = GetProperty("Select" + index.ToString() + "XXXFrom");
                var selectedRecord = GetRecordProperties((string)property.Value).FirstOrDefault(x => x.Name == (string)changedProperty.Value);


                // Same rule as the Filter value: "Brennstoffart" gets the coded fuel picker, and
                // any other field gets an empty string entry.
                if (((string)GetProperty("Select" + index.ToString() + "XXXName").Value) == "Brennstoffart")
                {
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Select" + index.ToString() +
                                "XXXValue",
                                new ObservableCollection<Appearance>()
                                {
                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Symbol) Wert " + index.ToString() )
                                },
                                typeof(SCPicker), new SCPickerDummy
                                {
                                    ChosenFrom = new ChosenFrom()
                                    {
                                        new SCValueDescriptor("Alle", "%"),
                                        new SCValueDescriptor("Frei", "-"),
                                        new SCValueDescriptor("Fest", "F"),
                                        new SCValueDescriptor("Gas", "G"),
                                        new SCValueDescriptor("Öl", "Ö"),
                                    }
                                }, 0), insertIndex , true);
                }
                else
                {
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Select" + index.ToString() +
                                "XXXValue",
                                new ObservableCollection<Appearance>()
                                {
                 new Appearance(AppearanceEnum.ON_PROPERTYVIEW, "(Symbol) Wert " + index.ToString() )
                                },
                                typeof(string), new SCStringPropertyDummy(""), 0), insertIndex, true);
                }

            }
            // With Name and Value excluded, the list holds XXXVisualization, XXXVisualDetail and
            // any later entries of the group.
            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXValue");
            }).ToList();
            // A changed value only removes the later entries and adds none; the Visualization
            // entry that leads on is added elsewhere.
            if (changedProperty.Name.ToString().EndsWith("XXXValue"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }
            }

            // Excluding Visualization leaves XXXVisualDetail and anything after it to be replaced.
            existing = existing.Where(x =>
            {
                return !x.Name.ToString().EndsWith("XXXVisualization");
            }).ToList();
            // Any change clears the entries after Visualization. Only "Symbol" adds a VisualDetail
            // entry, whose default is a fixed image reference and whose Appearance has no label
            // text.
            if (changedProperty.Name.ToString().EndsWith("XXXVisualization"))
            {
                foreach (var deleted in existing)
                {
                    Properties.Remove(deleted);
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.RemoveDescriptor(SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.First(x => x.Name == deleted.Name && x.Record.Reference == GetPropInfoType()));
                }

                string svgImage = "";
                if ((string)changedProperty.Value == "Symbol")
                {
                    svgImage = "https://developers.google.com/maps/documentation/javascript/examples/full/images/beachflag.png";
                    
                    SCViewModel.SketchDataObjekt.Dbrh.scpc.AddDescriptor(new SCPropertyDescriptor(
                                SCViewModel.SketchDataObjekt.Dbrh.scpc, GetPropInfoType(), "Select" + index.ToString() +
                                "XXXVisualDetail",
                                new ObservableCollection<Appearance>()
                                {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
                                },
                                typeof(string), new SCStringPropertyDummy(svgImage), 0), insertIndex, true);
                    
                }

                
            }

            // The view is refreshed even when no branch matched, such as for a change to
            // XXXVisualDetail itself.
            SCViewModel.SketchDataObjekt.Dbrh.scpc.RefreshView(null);
        }
        /// <summary>
        /// Empty here, so Size entries do not cascade unless a derived view overrides this method.
        /// </summary>
        protected virtual void SizeSelection(SCProperty changedProperty)
        {

        }
       
        /// <summary>
        /// Maps the four table names used in the From pickers to their record types and returns
        /// those types' public instance properties. Any other name, including null, gives an empty
        /// list, so pickers built from it have no choices.
        /// </summary>
        protected List<PropertyInfo> GetRecordProperties(string name)
        {
            List<PropertyInfo> properties = new List<PropertyInfo>();

            if (name == "Feuerstätten")
            {
                foreach (var tempProperty in typeof(RecordFeuer).GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    properties.Add(tempProperty);
                }
            }
            else if (name == "Rauchfänge")
            {
                foreach (var tempProperty in typeof(RecordFang).GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    properties.Add(tempProperty);
                }
            }
            else if (name == "Objekte")
            {
                foreach (var tempProperty in typeof(EObjekt).GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    properties.Add(tempProperty);
                }
            }
            else if (name == "Emissionen")
            {
                foreach (var tempProperty in typeof(EEmission).GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    properties.Add(tempProperty);
                }
            }

            // The list is sorted by name with string.Compare, which compares by the current
            // culture, so pickers show fields alphabetically rather than in reflection order.
            properties.Sort(new Comparison<PropertyInfo>(delegate (PropertyInfo x, PropertyInfo y)
            {
                return string.Compare(x.Name, y.Name);
            }));
            return properties;
        }
        
        /// <summary>
        /// Turns a boxed field value into a float for comparisons and normalization. A value that
        /// cannot be converted is logged and gives 0, so callers always get a number.
        /// </summary>
        protected float ToFloat(object input)
        {
            try
            {
                float x;
                if (input is short)
                {
                    // A short is widened to int first, and the int is then converted to float
                    // implicitly.
                    x = Convert.ToInt32(input);
                }
                else if (input is decimal || input is string)
                {
                    // Strings are parsed with the current culture's number format. Text that is
                    // not a number throws, which the catch turns into 0.
                    x = Convert.ToSingle(input);
                }
                else
                {
                    // Any boxed numeric type, such as float, int or double, is converted; null
                    // gives 0.
                    x = Convert.ToSingle(input);
                }

                return x;
            }
            catch(Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
                return 0.0f;
            }
        }
        /// <summary>
        /// Blends each channel linearly and rounds down. With hexMin "#00ff00", hexMax "#ff0000"
        /// and fraction 0.5: r = floor(255·0.5 + 0) = 127, g = floor(-255·0.5 + 255) = 127, b = 0,
        /// which gives "#7F7F00". A fraction of 0 gives the min color and a fraction of 1 gives the
        /// max color.
        /// </summary>
        protected virtual string ColorInterpolation(string hexMin, string hexMax, float fraction)
        {
            // Both colors must have the form "#rrggbb". Dropping the first character leaves six
            // hex digits, read two at a time for red, green and blue.
            hexMin = hexMin.Substring(1);
            hexMax = hexMax.Substring(1);

            int rMin = Convert.ToInt32(hexMin.Substring(0, 2), 16);
            int rMax = Convert.ToInt32(hexMax.Substring(0, 2), 16);
            int r = (int)Math.Floor((rMax - rMin) * fraction + rMin);

            int gMin = Convert.ToInt32(hexMin.Substring(2, 2), 16);
            int gMax = Convert.ToInt32(hexMax.Substring(2, 2), 16);
            int g = (int)Math.Floor((gMax - gMin) * fraction + gMin);

            int bMin = Convert.ToInt32(hexMin.Substring(4, 2), 16);
            int bMax = Convert.ToInt32(hexMax.Substring(4, 2), 16);
            int b = (int)Math.Floor((bMax - bMin) * fraction + bMin);

            // "X2" writes each channel as two upper-case hex digits, so the output is upper case
            // even for lower-case input.
            string redHexString = r.ToString("X2");
            string greenHexString = g.ToString("X2");
            string blueHexString = b.ToString("X2");

            return "#" + redHexString + greenHexString + blueHexString;
        }
        /// <summary>
        /// Colors offered by the min and max color pickers. Each display label maps to a lower-case
        /// "#rrggbb" value that ColorInterpolation can read.
        /// </summary>
        protected ChosenFrom colorDescriptors = new ChosenFrom()
        {
            new SCValueDescriptor("Rot", "#ff0000"),
            new SCValueDescriptor("Blau", "#0000ff"),
            new SCValueDescriptor("Grün", "#00ff00"),
            new SCValueDescriptor("Gelb", "#ffff00"),
            new SCValueDescriptor("Schwarz", "#000000"),
            new SCValueDescriptor("Lila", "#ff00ff"),
            new SCValueDescriptor("Weiß", "#ffffff")
        };
        /// <summary>
        /// Twenty-one size choices, from "0" to "20", available to derived views.
        /// </summary>
        protected ChosenFrom sizeDescriptors = new ChosenFrom()
        {
            new SCValueDescriptor("0"),
            new SCValueDescriptor("1"),
            new SCValueDescriptor("2"),
            new SCValueDescriptor("3"),
            new SCValueDescriptor("4"),
            new SCValueDescriptor("5"),
            new SCValueDescriptor("6"),
            new SCValueDescriptor("7"),
            new SCValueDescriptor("8"),
            new SCValueDescriptor("9"),
            new SCValueDescriptor("10"),
            new SCValueDescriptor("11"),
            new SCValueDescriptor("12"),
            new SCValueDescriptor("13"),
            new SCValueDescriptor("14"),
            new SCValueDescriptor("15"),
            new SCValueDescriptor("16"),
            new SCValueDescriptor("17"),
            new SCValueDescriptor("18"),
            new SCValueDescriptor("19"),
            new SCValueDescriptor("20"),
            
        };

        /// <summary>
        /// Builds this view's properties from the shared descriptor list and must run after that
        /// list is filled. It marks the properties as initialized only at the end.
        /// </summary>
        public void InitProperties()
        {


            // If Dbrh or its Configurations is null, the method returns before
            // PropertiesInitialized is set, so the view stays uninitialized.
            if (SCViewModel.SketchDataObjekt.Dbrh?.scpc.Configurations == null)
                return;

            // Only descriptors whose record refers to this view's type are used. ToList takes a
            // snapshot, so any change to Configurations made during AddProperty does not disturb
            // the loop.
            foreach (var descriptor in SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.Where(x => GetPropInfoType() == x.Record?.Reference).ToList())
            {
                try
                {
                    // A failing descriptor is logged and skipped, so one bad entry does not stop
                    // the others from loading.
                    AddProperty(descriptor, true);

                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
                }
            }
            
            PropertiesInitialized = true;
            RefreshProperties();
        }
        /// <summary>
        /// Whether the property belongs to group index of type: its name goes on with "XXX" or a
        /// space after the number, so group 1 does not take in groups 10 to 19.
        /// </summary>
        protected static bool IsOfGroup(SCProperty property, string type, int index) =>
            property.Name.ToString().StartsWith(type + index + "XXX") || property.Name.ToString().StartsWith(type + index + " ");

        public void LoadProperties(string file)
        {

            // Replaces only this view's entries in the configuration list with this view's
            // entries from the file, which holds the whole list as it was saved.
            SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.Where(x => x.Record?.Reference == GetPropInfoType()).ToList().ForEach(x => SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.Remove(x));
            // The file's entries are filtered by type a second time, so only this view's
            // descriptors are appended after the old ones have been removed.
            SCViewModel.SketchDataObjekt.Dbrh.LoadSettings(file, GetPropInfoType()).Where(x => x.Record?.Reference == GetPropInfoType()).ToList().ForEach(x => SCViewModel.SketchDataObjekt.Dbrh.scpc.Configurations.Add(x));
            // The properties are cleared and reloaded from the same file, which keeps the values
            // in step with the descriptors just loaded.
            Properties.Clear();
            SCViewModel.SketchDataObjekt.Dbrh.LoadFromFile(file, GetPropInfoType()).ForEach(x => Properties.Add(x));
            // Each view reloads its configuration from the updated list and is then redrawn. The
            // general view is handled first, then the permanent one.
            SCViewModel.SketchDataObjekt.Dbrh.scpc.GetPropertyView(PropViewId.PROPERTIES_GENERAL).RefreshConfiguration(SCViewModel.SketchDataObjekt.Dbrh.scpc);
            SCViewModel.SketchDataObjekt.Dbrh.scpc.RefreshView(PropViewId.PROPERTIES_GENERAL);

            SCViewModel.SketchDataObjekt.Dbrh.scpc.GetPropertyView(PropViewId.PROPERTIES_PERMANENT).RefreshConfiguration(SCViewModel.SketchDataObjekt.Dbrh.scpc);
            SCViewModel.SketchDataObjekt.Dbrh.scpc.RefreshView(PropViewId.PROPERTIES_PERMANENT);
            
        }

        
    }
}
