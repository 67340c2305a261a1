/*
 * Wraps a portfolio sort dictionary whose /S entry names the fields to sort by and whose /A entry
 * holds ascending flags. For each key the getters accept either a single value or an array, and
 * they return an array, or null when the entry is absent or of another type. The setters write
 * arrays in every case. The public constructor creates a fresh dictionary of type CollectionSort,
 * while the internal one wraps a dictionary read from the file as it is.
 */
namespace Mivoza.Pdf.Portfolios
{
    using Core;
    using Core.Cos;
    using NetStandard;
    using System;

    /// <summary>
    /// Represents Pdf portfolio sort information.
    /// </summary>
    public class PdfPortfolioSortInformation
    {
        PdfCosDictionary m_PdfCosDictionary;

        /// <summary>
        /// Creates new instance of PdfPortfolioSortInformation class.
        /// </summary>
        public PdfPortfolioSortInformation()
        {
            m_PdfCosDictionary = new PdfCosDictionary();
            m_PdfCosDictionary[PdfNames.Type] = PdfNames.CollectionSort;
        }

        internal PdfPortfolioSortInformation(PdfCosDictionary dictionary)
        {
            m_PdfCosDictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return m_PdfCosDictionary; }
        }

        /// <summary>
        /// Gets or sets portfolio items sorting order.
        /// </summary>
        public bool[] Ascending
        {
            get 
            {
                bool[] ascending = null;

                // A lone boolean under /A is wrapped in a one-element array so that both forms
                // take the same loop below.
                PdfCosArray orders = m_PdfCosDictionary[PdfNames.A] as PdfCosArray;

                if (orders == null)
                {
                    PdfCosBoolean singleOrder = m_PdfCosDictionary[PdfNames.A] as PdfCosBoolean;

                    if (singleOrder != null)
                    {
                        orders = new PdfCosArray();
                        orders.Add(singleOrder);
                    }
                }

                if (orders != null)
                {
                    ascending = new bool[orders.Length];

                    for (int i = 0; i < ascending.Length; i++)
                    {
                        PdfCosBoolean order = orders[i] as PdfCosBoolean;

                        if (order != null)
                        {
                            ascending[i] = order.Value;
                        }
                        else
                        {
                            // Elements that are not booleans count as ascending, e.g. [false 7
                            // true] reads as {false, true, true}.
                            ascending[i] = true;//default=ascending
                        }
                    }
                }

                return ascending;
            }

            set 
            {
                // Null and an empty array both clear /A, unlike SortFields, which throws on the
                // same input.
                if (value == null || value.Length == 0)
                {
                    m_PdfCosDictionary[PdfNames.A] = null;
                    return;
                }

                PdfCosArray orders = new PdfCosArray();

                for (int i = 0; i < value.Length; i++)
                {
                    // Each flag is written as an array element even when there is only one, e.g.
                    // {false} becomes [false].
                    orders.Add(new PdfCosBoolean(value[i]));
                }

                m_PdfCosDictionary[PdfNames.A] = orders;
            }
        }

        /// <summary>
        /// Gets or sets portfolio items sorting fields.
        /// </summary>
        public string[] SortFields
        {
            get 
            {
                string[] sortFields = null;

                PdfCosArray fields = m_PdfCosDictionary[PdfNames.S] as PdfCosArray;

                if (fields == null)
                {
                    PdfCosName singleField = m_PdfCosDictionary[PdfNames.S] as PdfCosName;

                    if (singleField != null)
                    {
                        fields = new PdfCosArray();
                        fields.Add(singleField);
                    }
                }

                if (fields != null)
                {
                    sortFields = new string[fields.Length];

                    for (int i = 0; i < sortFields.Length; i++)
                    {
                        string @field = fields.GetElementAsString(i);

                        // The leading slash of the name is stripped before unescaping, so callers
                        // get bare field names.
                        if (@field.StartsWith("/"))
                        {
                            @field = @field.Substring(1);
                        }

                        @field = PdfSyntax.UnescapeName(@field);

                        sortFields[i] = @field;
                    }
                }

                return sortFields;
            }

            set 
            {
                if (value == null || value.Length == 0)
                {
                    // The exception carries the property name rather than "value" as its parameter
                    // name.
                    throw new ArgumentNullException("SortFields", "SortFields property cannot be null or empty.");
                }

                PdfCosArray fields = new PdfCosArray();

                for (int i = 0; i < value.Length; i++)
                {
                    // Each field is escaped and then prefixed with a slash to form a name, the
                    // reverse of the getter's strip-then-unescape steps.
                    string key = "/" + PdfSyntax.EscapeName(value[i]);
                    fields.Add(new PdfCosName(key));
                }

                m_PdfCosDictionary[PdfNames.S] = fields;
            }
        }
    }
}
