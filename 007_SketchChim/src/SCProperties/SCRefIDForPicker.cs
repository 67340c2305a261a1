/*
 * A property whose Value is a record id and which keeps a sibling picker in step with it. The
 * constructors read an SCRefIDForPickerDummy from the descriptor. From it they find the picker on
 * the same owner and the name of the property to read. Whenever Value changes, the matching record
 * is looked up among the sketch's records and the named property's value is copied into the
 * picker. Lookup failures are logged, not thrown.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using BraneRa;
using SketchChim.Annotations;
using SketchChim.Records;
using SketchChim.SCEngine;
using MeldaVex.DBConnection;
using static System.Linq.Enumerable;

namespace SketchChim.SCProperties
{
    public class SCRefIDForPicker : SCProperty
    {
        /// <summary>
        /// Name of the property that is read from the referenced record.
        /// </summary>
        private string SearchName { get; set; }

        /// <summary>
        /// Sibling property on the same owner that receives the looked-up value.
        /// </summary>
        public SCPicker Picker;

        [NotifyPropertyChangedInvocator]
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            try {
                // Only changes to Value start the lookup. Other names only go through the base
                // notification, which has already run above.
                if (name == "Value") {
                    try{
                        // Finds the first record whose id equals this Value, then reads its
                        // SearchName property. If Dbrh is null or no record matches, prop stays
                        // null and the picker keeps its value.
                        var prop = (SCViewModel.SketchDataObjekt.Dbrh
                        ?.GetRecordsAsList().FirstOrDefault(x => x.GetId() == (int?)this.Value))?.GetProperty(SearchName);
                        if(prop != null)
                            Picker.Value = prop.Value;
                    }catch(Exception e) {
                        
                        SingletonProvider<MhErrorLogger>.Instance.Add(e);
                    }
                   
                    
                }

               
            }
            catch (Exception e) {
                
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
        }

        /// <summary>
        /// Leaves Picker and SearchName null.
        /// </summary>
        public SCRefIDForPicker()
        {
            
        }
        
        public SCRefIDForPicker(SCPropertyDescriptor pd, IRecId dbrec, Type type, int index,
            ISCPropertyHolder owner) : base(dbrec, pd, type, index, owner)
        {
            // The descriptor's dummy must be an SCRefIDForPickerDummy, and the owner's property
            // named DbName must be an SCPicker. Otherwise these casts throw out of the
            // constructor.
            var dummy = (SCRefIDForPickerDummy)pd.GetDummy();
            Picker = (SCPicker)owner.GetProperty(dummy.DbName);
            SearchName = dummy.SearchName;
        }

        public SCRefIDForPicker(SCPropertyDescriptor pd,string tablename, Type type, int index,
            ISCPropertyHolder owner) : base(tablename, pd, type, index, owner)
        {
            var dummy = (SCRefIDForPickerDummy)pd.GetDummy();
            Picker = (SCPicker)owner.GetProperty(dummy.DbName);
            SearchName = dummy.SearchName;
        }
    }
}
