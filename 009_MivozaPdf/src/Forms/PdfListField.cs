using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// List field class.
	/// </summary>
	public abstract class PdfListField : PdfField
	{
		#region Constructors

		/// <summary>
		/// Items loaded from a document are added through PopulateField, not here.
		/// </summary>
		internal PdfListField(string name)
			: base(name)
		{
			edit = false;
			isUnlistedValue = false;
			items = new PdfListItemCollection(this);
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// -1 means nothing is selected.
		/// </summary>
		protected int selectedIndex = -1;

		/// <summary>
		/// Gets item collection.
		/// </summary>
		public PdfListItemCollection Items
		{
			get
			{
				return items;
			}
		}

		/// <summary>
		/// Gets or sets whether to sort options items when they are displayed. The was sorting is performed does not affect the underlying options array.
		/// </summary>
		public bool Sort
		{
			get
			{
				return (FieldFlags & (int)PdfFieldCharacteristics.Sort) == (int)PdfFieldCharacteristics.Sort;
			}
			set
			{
				int v = FieldFlags;
				if (value)
				{
					v |= (int)PdfFieldCharacteristics.Sort;
				}
				else
				{
					v &= ~(int)PdfFieldCharacteristics.Sort;
				}
				FieldFlags = v;
			}
		}

		/// <summary>
		/// Gets or sets whether to commit field value immediately when selection changes. Used by combo-box only.
		/// </summary>
		public bool CommitOnSelectionChange
		{
			get
			{
				return (FieldFlags & (int)PdfFieldCharacteristics.CommitOnSelChange) == (int)PdfFieldCharacteristics.CommitOnSelChange;
			}
			set
			{
				int v = FieldFlags;
				if (value)
				{
					v |= (int)PdfFieldCharacteristics.CommitOnSelChange;
				}
				else
				{
					v &= ~(int)PdfFieldCharacteristics.CommitOnSelChange;
				}
				FieldFlags = v;
			}
		}

		/// <summary>
		/// The exported value: free text when an unlisted value is held, otherwise the selected
		/// item's value, or null with no selection.
		/// </summary>
		internal string StoredValue
		{
			get
			{
				if (isUnlistedValue)
				{
					if (value == null)
					{
						return "";
					}
					else
					{
						return value.ToString();
					}
				}

				if (selectedIndex == -1)
				{
					return null;
				}

				return items[selectedIndex].Value;
			}
			set
			{
				// Read-only fields ignore assignments; ImportDataPacket lifts the flag briefly to
				// load values.
				if (!ReadOnly)
				{
					if (value == null)
					{
						// Set to no selection
						isUnlistedValue = false;
						ListSelectedIndex = -1;
						return;
					}

					// Lookup value in item list
					bool found = false;
					for (int i = 0; i < (items.Count); i++)
					{
						// Values are matched by exact ordinal string equality, and the first match
						// wins.
						if (items[i].Value == value)
						{
							SelectedIndex = i;
							found = true;
							break;
						}
					}

					if (!found)
					{
						// No match
						ListSelectedIndex = -1;

						// Text that matches no item is kept only when the field is editable;
						// otherwise the selection stays cleared.
						if (edit)
						{
							// Allow different value
							isUnlistedValue = true;
							base.SetFieldValue(value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Changing the index pushes the new value to the base field and redraws every widget;
		/// setting the same index does nothing.
		/// </summary>
		private int ListSelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				if (selectedIndex != value)
				{
					selectedIndex = value;

					var newValue = (selectedIndex != -1) ? SelectedItem.Value : null;
					base.SetFieldValue(newValue);

					int count = Widgets.Count;
					for (int i = 0; i < count; ++i)
						Widgets[i].CreateAppearance();
				}
			}
		}

		#endregion Properties

		#region Fields

		protected bool isUnlistedValue;

		protected bool edit;

		internal PdfListItemCollection items;

		#endregion Fields

		#region Public Properties

		/// <summary>
		/// Gets or sets zero-based index of selected item. This value can be -1 if there is no selection. Setting this value to -1 will clear current selected item.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return selectedIndex;
			}
			set
			{
				// Out-of-range indices throw rather than clamp; only -1 and 0 to Count-1 are
				// accepted.
				if (value < -1 || value >= items.Count)
				{
					throw new ArgumentOutOfRangeException("SelectedIndex", "SelectedIndex can not be lower than -1 or greater than or equal to Items.Count");
				}

				isUnlistedValue = false;

				ListSelectedIndex = value;

				PdfCosArray spot = null;

				if (selectedIndex >= 0)
				{
					// The /I entry records the selected index, and it is removed when the
					// selection is cleared.
					spot = new PdfCosArray(new double[] { selectedIndex });
				}

				FieldDictionary[PdfNames.I] = spot;
			}


		}

		/// <summary>
		/// Gets or sets selected item value. This value can be null if there is no selection. Setting this value to null will clear current selected item.
		/// </summary>
		public PdfListItem SelectedItem
		{
			get
			{
				if (selectedIndex == -1)
				{
					return null;
				}

				return items[selectedIndex];
			}
			set
			{
				// A null item gives index -1, which clears the selection, while an item not in the
				// collection throws.
				int index = items.IndexOf(value);
				if (index == -1 && value != null)
				{
					throw new ArgumentOutOfRangeException("SelectedItem", "The item does not exist in the field.");
				}

				isUnlistedValue = false;

				SelectedIndex = index;
			}
		}

		#endregion Public Properties

		/// <summary>
		/// Loads items from /Opt, with the collection's array mirroring switched off so loading
		/// does not write back into /Opt.
		/// </summary>
		protected internal void PopulateField()
		{
			string vs = FieldDictionary.CleanPath("/V", null);

			edit = (FieldFlags & (int)PdfFieldCharacteristics.Edit) == (int)PdfFieldCharacteristics.Edit;

			items.InsertEditor = true;

			// Items loading from PDF stream
			PdfCosArray opt = FieldDictionary[PdfNames.Opt] as PdfCosArray;
			if (opt != null)
			{
				for (int i = 0; i < opt.Length; i++)
				{
					PdfListItem listItem = null;

					PdfCosArray itemPair = opt.ReduceTemplate(i) as PdfCosArray;
					if (itemPair != null)
					{
						string name = null;
						string value = null;

						PdfCosString itemName = itemPair.ReduceTemplate(0) as PdfCosString;
						if (itemName != null)
						{
							name = itemName.Value;
						}

						PdfCosString itemValue = itemPair.ReduceTemplate(1) as PdfCosString;
						if (itemValue != null)
						{
							value = itemValue.Value;
						}

						// A pair missing one string uses the other for both label and value; a
						// pair with neither is skipped.
						if (name == null)
						{
							name = value;
						}

						if (value == null)
						{
							value = name;
						}

						if (name != null && value != null)
						{
							listItem = new PdfListItem(value, name);
						}
					}
					else
					{
						// A plain string entry is rewritten as a two-string pair, so every entry
						// in /Opt becomes a pair.
						PdfCosString item = opt.ReduceTemplate(i) as PdfCosString;

						if (item != null)
						{
							listItem = new PdfListItem(item.Value, item.Value);

							itemPair = new PdfCosArray();
							itemPair.Add(new PdfCosString(item.Value));
							itemPair.Add(new PdfCosString(item.Value));
							opt[i] = itemPair;
						}
					}


					if (listItem != null)
					{
						items.Add(listItem);

						if (listItem.Value == vs)
						{
							// Sets the backing field directly, with no widget redraw or /V write;
							// with duplicate values the last match wins.
							selectedIndex = items.Count - 1;
						}

					}


				}
			}

			items.InsertEditor = false;
		}

		protected override void SetFieldValue(object value)
		{
			if (value == null)
			{
				ListSelectedIndex = -1;
			}
			else if (value is int)
			{
				ListSelectedIndex = (int)value;
			}
			else
			{
				StoredValue = value.ToString();
			}
		}

		internal override void ImportDataPacket(XfdfField verifier)
		{
			bool ro = ReadOnly;
			ReadOnly = false;
			StoredValue = verifier.Value;
			ReadOnly = ro;
		}
	}
}
