/*
 * Wraps one outline item dictionary and exposes its title, color, style, open state, parent and
 * target. The constructor turns an existing /A entry into a PdfAction and a /Dest entry into one
 * of three destination kinds, and keeps them in fields. Action and Destination exclude each other:
 * setting either to a non-null value clears the other in both the field and the dictionary. The
 * Items collection of children is created with this item as its parent, while Parent is set by the
 * collection that holds this item.
 */
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Represents an outline item.
    /// </summary>
    public class PdfOutlineItem
    {
        private PdfCosDictionary dictionary;
        private PdfOutlineItem parent;
        private PdfOutlineItemCollection items;
        private PdfAction action;
        private PdfDestination destination;

        /// <summary>
        /// Initializes a new instance of the PdfOutlineItem class.
        /// </summary>
        public PdfOutlineItem() : this(new PdfCosDictionaryContainer())
        {
            // A new item starts with /Count 0, which Expanded reads as expanded.
            dictionary[PdfNames.Count] = new PdfCosNumber(0);
        }

        internal PdfOutlineItem(PdfCosDictionary dictionary)
        {
            // The children collection is created first and never reassigned, so Items is never
            // null, even for an item read from an existing dictionary.
            items = new PdfOutlineItemCollection(this);

            this.dictionary = dictionary;

            if (dictionary[PdfNames.A] != null)
            {
                action = PdfAction.CreateAction(dictionary[PdfNames.A] as PdfCosDictionary);
            }

            if (dictionary[PdfNames.Dest] != null)
            {
                PdfCosArray destinationArray = dictionary[PdfNames.Dest] as PdfCosArray;

                if (destinationArray != null)
                {
                    // An explicit destination array is told apart by its first element: a number
                    // selects PdfPageNumberDestination, and anything else selects
                    // PdfPageDirectDestination.
                    if (destinationArray[0] is PdfCosNumber)
                    {
                        destination = new PdfPageNumberDestination(destinationArray);
                    }
                    else
                    {
                        destination = new PdfPageDirectDestination(destinationArray);
                    }
                }
                else
                {
                    // A string /Dest is a named destination. A name object is also accepted, and
                    // its value is copied into a new string so that CosName is always a
                    // PdfCosString. Any other /Dest type leaves destination null.
                    PdfCosString nameDestination = dictionary[PdfNames.Dest] as PdfCosString;

                    if (nameDestination != null)
                    {
                        destination = new PdfNamedDestination();
                        (destination as PdfNamedDestination).CosName = nameDestination;
                    }
                    else
                    {
                        PdfCosName nameDestinationN = dictionary[PdfNames.Dest] as PdfCosName;
                        if (nameDestinationN != null)
                        {
                            destination = new PdfNamedDestination();
                            (destination as PdfNamedDestination).CosName = new PdfCosString(nameDestinationN.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets Cos stream used as PDF document outline item.
        /// </summary>
        internal PdfCosDictionary Dictionary
        {
            get
            {
                return dictionary;
            }
            // Replacing the dictionary doesn't re-read /A or /Dest, so action and destination keep
            // the values parsed at construction.
            set
            {
                dictionary = value;
            }
        }

        /// <summary>
        /// Gets Cos stream used as PDF document outline item.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return dictionary;
            }
        }

        /// <summary>
        /// Gets or sets title of outline item.
        /// </summary>
        public string Title
        {
            get
            {
                return dictionary.CleanPath("/Title", null);
            }
            set
            {
                if (value == null)
                {
                    dictionary[PdfNames.Title] = null;
                }
                else
                {
                    dictionary[PdfNames.Title] = new PdfCosString(value);
                }
            }
        }

        /// <summary>
        /// Gets parent outline item.
        /// </summary>
        public PdfOutlineItem Parent
        {
            get
            {
                return parent;
            }
            internal set
            {
                if (value != parent)
                {
                    parent = value;

                    if (parent != null)
                    {
                        // /Parent is touched only when the parent changes. It then receives the
                        // parent's own dictionary, or null when the parent is cleared.
                        dictionary[PdfNames.Parent] = parent.Dictionary;
                    }
                    else
                    {
                        dictionary[PdfNames.Parent] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets outline items for this item.
        /// </summary>
        public PdfOutlineItemCollection Items
        {
            get
            {
                return items;
            }
        }

        /// <summary>
        /// Gets or sets the text color of outline item.
        /// </summary>
        public PdfRgbColor Color
        {
            get
            {
                // /C is used only when it holds exactly three components. Each value is scaled to
                // a byte with rounding, so 0.5 gives 255*0.5+0.5 = 128. Any other /C, or none at
                // all, yields black.
                PdfCosArray c = dictionary[PdfNames.C] as PdfCosArray;
                if (c != null)
                {
                    if (c.Length == 3)
                    {
                        double[] vals = c.CheckImage();
                        return new PdfRgbColor((byte)(255 * vals[0] + 0.5), (byte)(255 * vals[1] + 0.5), (byte)(255 * vals[2] + 0.5));
                    }
                }
                return new PdfRgbColor(0, 0, 0);
            }
            set
            {
                if (value != null)
                {
                    dictionary[PdfNames.C] = new PdfCosArray(value.Components);
                }
                else
                {
                    dictionary[PdfNames.C] = null;
                }
            }
        }

        /// <summary>
        /// Gets or sets the visual style of outline item.
        /// </summary>
        public PdfOutlineItemVisualStyle VisualStyle
        {
            get
            {
                // Values above 3 read from /F fall back to 0, the same value the setter uses for
                // out-of-range styles.
                int f = dictionary.EditMenu("/F", 0);
                if (f > 3)
                {
                    f = 0;
                }
                return (PdfOutlineItemVisualStyle)f;
            }
            set
            {
                // Nothing is written when the style is unchanged, so an item without /F that is
                // set to the style read as 0 keeps /F absent.
                if (value != VisualStyle)
                {
                    int val = (int)value;
                    if (val < 0 || val > 3)
                    {
                        val = 0;
                    }
                    dictionary[PdfNames.F] = new PdfCosNumber(val);
                }
            }
        }

        /// <summary>
        /// Gets or sets the action associated with the outline item.
        /// </summary>
        public PdfAction Action
        {
            get
            {
                return action;
            }
            set
            {
                // Assigning the same action again writes nothing. The action's CosAction
                // dictionary is what /A is set to.
                if (action != value)
                {
                    action = value;

                    if (action == null)
                    {
                        dictionary[PdfNames.A] = null;
                    }
                    else
                    {
                        dictionary[PdfNames.A] = action.CosAction;
                        dictionary[PdfNames.Dest] = null;
                        destination = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets destination associated with the outline item.
        /// </summary>
        public PdfDestination Destination
        {
            get
            {
                return destination;
            }
            set
            {
                if (destination != value)
                {
                    destination = value;

                    if (destination == null)
                    {
                        dictionary[PdfNames.Dest] = null;
                    }
                    else
                    {
                        // A named destination is stored as its name string; any other destination
                        // is stored as its DestinationArray.
                        PdfNamedDestination namedDestination = value as PdfNamedDestination;
                        if (namedDestination != null)
                        {
                            dictionary[PdfNames.Dest] = namedDestination.CosName;
                        }
                        else
                        {
                            dictionary[PdfNames.Dest] = destination.DestinationArray;
                        }
                        dictionary[PdfNames.A] = null;
                        action = null;
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether outline item is expanded.
        /// </summary>
        public bool Expanded
        {
            get
            {
                // The sign of /Count carries the open state: zero or positive reads as expanded,
                // and negative reads as collapsed.
                return Count >= 0;
            }
            set
            {
                // Toggling negates Count, so 3 becomes -3 (collapsed) and back again. With Count 0
                // the negation gives 0 again, so such an item stays expanded.
                if (value != Expanded)
                {
                    Count = -Count;
                }
            }
        }

        internal int Count
        {
            get
            {
                // Reads /Count through EditMenu with 0 as the second argument. The setter writes a
                // new number only when the value differs.
                return dictionary.EditMenu("/Count", 0);
            }
            set
            {
                if (value != Count)
                {
                    dictionary[PdfNames.Count] = new PdfCosNumber(value);
                }
            }
        }

        /// <summary>
        /// Returns the string that represents this outline item.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return Title;
        }
    }
}
