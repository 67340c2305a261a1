using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Cos
{
    #region Array

    /// <summary>
    /// Represents an array of PDF objects.
    /// </summary>
    public class PdfCosArray : PdfCosObject, System.Collections.IEnumerable
    {
        /// <summary>
        /// The array counts as modified until SetDirty or the IsDirty setter clears this
        /// flag. Every constructor starts the array as dirty.
        /// </summary>
        private bool m_isDirty = false;
        /// <summary>
        /// This list is held by reference. The internal constructor adopts the caller's list
        /// without copying it, so later changes to that list show up in this array.
        /// </summary>
        private List<PdfCosObject> m_containerItems = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosArray"/> class.
        /// </summary>
        public PdfCosArray() : this(new List<PdfCosObject>()) { }



        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosArray"/> class.
        /// </summary>
        /// <param name="items">The items of the array.</param>
        internal PdfCosArray(List<PdfCosObject> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException("Items cannot be null");
            }

            // The list is stored rather than copied, so the caller and this array share one list
            // from here on.
            m_containerItems = items;
            m_isDirty = true;
            objectType = PdfCosObjectType.Array;
        }



        /// <summary>
        /// The parameterless constructor runs first and creates the empty list that the loop below
        /// appends to.
        /// </summary>
        internal PdfCosArray(params double[] items) : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException("Items cannot be null");
            }

            for (int i = 0; i < items.Length; i++)
            {
                m_containerItems.Add(new PdfCosNumber(items[i]));
            }
        }



        internal PdfCosArray(int[] items) : this()
        {
            if (items == null)
            {
                throw new ArgumentNullException("Items cannot be null");
            }

            for (int i = 0; i < items.Length; i++)
            {
                m_containerItems.Add(new PdfCosNumber(items[i]));
            }
        }

        #region IPdfCosContainer Members

        /// <summary>
        /// Despite its name, this returns true when the array or any nested dictionary or array is
        /// dirty. The setter changes only this array's own flag and leaves the children alone.
        /// </summary>
        internal bool IsDirty
        {
            get
            {
                // whether this object or any child has been modified (dirty).

                if (m_isDirty)
                {
                    return m_isDirty;
                }

                // check if any child is modified (dirty).
                for (int i = 0; i < m_containerItems.Count; i++)
                {
                    //ensure the dictionary is not a DictionaryContainer instance = in that case it's a new dictionary.
                    PdfCosDictionary currentDictionary = m_containerItems[i] as PdfCosDictionary;

                    // Only plain dictionaries are searched. A PdfCosDictionaryContainer has a
                    // different Type, so it is skipped and its own changes never make this array
                    // dirty.
                    if (currentDictionary != null && currentDictionary.Type == PdfCosObjectType.Dictionary)
                    {
                        if (currentDictionary.IsDirty)
                        {
                            return currentDictionary.IsDirty;
                        }
                    }
                    else
                    {
                        //check if child array is dirty.
                        PdfCosArray array = m_containerItems[i] as PdfCosArray;

                        if (array != null)
                        {
                            if (array.IsDirty)
                            {
                                return array.IsDirty;
                            }
                        }
                    }
                }

                return false;
            }
            set
            {
                m_isDirty = value;
            }
        }



        /// <summary>
        /// This sets the dirty flag on the array and on every dictionary and array beneath it.
        /// Unlike IsDirty, it also descends into containers.
        /// </summary>
        internal void SetDirty(bool value)
        {
            m_isDirty = value;

            for (int i = 0; i < m_containerItems.Count; i++)
            {
                PdfCosDictionary dictionary = m_containerItems[i] as PdfCosDictionary;

                if (dictionary != null)
                {
                    dictionary.SetDirty(value);
                    // A dictionary cannot also be an array, so after handling one there is nothing
                    // else to check for this item.
                    continue;
                }

                PdfCosArray array = m_containerItems[i] as PdfCosArray;

                if (array != null)
                {
                    array.SetDirty(value);
                }
            }
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Gets the array length.
        /// </summary>
        public Int32 Length { get { return m_containerItems.Count; } }



        /// <summary>
        /// Gets the value of the specified element.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Returns the value of the specified element.</returns>
        public PdfCosObject this[Int32 index]
        {
            get
            {
                if (index < 0 || index >= m_containerItems.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                return m_containerItems[index];
            }
            set
            {
                if (index < 0 || index >= m_containerItems.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                // The setter accepts null, unlike Add and Insert. A null element would make
                // ToString, Save and IsLogicalMatch throw later.
                m_containerItems[index] = value;

                //mark as modified (dirty).
                this.m_isDirty = true;
            }
        }



        /// <summary>
        /// Appends an object to the array.
        /// </summary>
        /// <param name="item">Item to append.</param>
        public void Add(PdfCosObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "item cannot be null.");
            }

            m_containerItems.Add(item);

            //mark as modified (dirty).
            this.m_isDirty = true;
        }



        /// <summary>
        /// Inserts the specified item at a specified index in the <see cref="PdfCosArray"/> object.
        /// </summary>
        /// <param name="index">Insertion index.</param>
        /// <param name="item">Item to insert.</param>
        public void Insert(int index, PdfCosObject item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item", "item cannot be null.");
            }

            // An index outside 0..Length throws ArgumentOutOfRangeException from List.Insert
            // before the dirty flag is set.
            m_containerItems.Insert(index, item);

            //mark as modified (dirty).
            this.m_isDirty = true;
        }



        /// <summary>
        /// Removes all item from the <see cref="PdfCosArray"/> object.
        /// </summary>
        public void Clear()
        {
            // Clearing the array sets the dirty flag, so a saved array that is only
            // cleared reports itself modified.
            m_containerItems.Clear();

            //mark as modified (dirty).
            this.m_isDirty = true;
        }



        /// <summary>
        /// Remove item from the <see cref="PdfCosArray"/> object.
        /// </summary>
        /// <param name="index">Index to remove.</param>
        public void RemoveAt(int index)
        {
            if (index < 0 || index >= m_containerItems.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            m_containerItems.RemoveAt(index);

            //mark as modified (dirty).
            this.m_isDirty = true;
        }



        /// <summary>
        /// Remove item from the <see cref="PdfCosArray"/> object.
        /// </summary>
        /// <param name="obj">Item to remove.</param>
        public void Remove(PdfCosObject obj)
        {
            // The array is marked dirty even when obj was not found and nothing was removed.
            bool removed = m_containerItems.Remove(obj);

            //mark as modified (dirty).
            this.m_isDirty = true;
        }



        /// <summary>
        /// Gets the zero-based index of the specified item.
        /// </summary>
        /// <param name="obj">Item to find in the array</param>
        public int IndexOf(PdfCosObject obj)
        {
            return m_containerItems.IndexOf(obj);
        }



        /// <summary>
        /// Gets the value of the specified element.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Returns the value of the specified element.</returns>
        internal PdfCosObject GetElement(int index)
        {
            if (index < 0 || index >= m_containerItems.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            return m_containerItems[index];
        }



        /// <summary>
        /// Gets the PDF element value as <see cref="double"/>.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Returns the PDF element value as <see cref="double"/>.</returns>
        public double GetElementAsNumber(int index)
        {
            PdfCosNumber number = GetElement(index) as PdfCosNumber;

            if (number == null)
            {
                // A missing value and a non-number both come back as 0, so a caller cannot tell
                // them apart from a real zero.
                return 0;
            }

            return number.Value;
        }



        internal int GetElementAsInt(int index)
        {
            PdfCosNumber number = GetElement(index) as PdfCosNumber;

            if (number == null)
            {
                return 0;
            }

            // The cast truncates toward zero, for example 2.9 becomes 2 and -2.9 becomes -2.
            return (int)number.Value;
        }



        /// <summary>
        /// Gets the PDF element value as <see cref="String"/>.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Returns the PDF element value as string.</returns>
        public string GetElementAsString(int index)
        {
            PdfCosObject obj = GetElement(index);

            if (obj != null)
            {
                return obj.ToString();
            }

            return null;
        }



        /// <summary>
        /// Gets the PDF element value as <see cref="bool"/>.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>Returns the PDF element value as <see cref="bool"/>.</returns>
        public bool GetElementAsBool(int index)
        {
            PdfCosBoolean boolean = GetElement(index) as PdfCosBoolean;

            if (boolean == null)
            {
                return false;
            }

            return boolean.Value;
        }



        #region internal methods

        /// <summary>
        /// Every element must be a PdfCosNumber. Any other element gives a null cast and throws
        /// NullReferenceException.
        /// </summary>
        // Names under which the callers read the same elements.
        internal PdfCosObject ReduceTemplate(int index) { return GetElement(index); }
        internal PdfCosObject GetItem(int index) { return GetElement(index); }
        internal int CopyBookmark(int index) { return GetElementAsInt(index); }
        internal int GetIntValue(int index) { return GetElementAsInt(index); }
        internal double[] CheckImage() { return ToDoubleArray(); }
        internal int[] ChangeImage() { return ToIntArray(); }

        /// <summary>
        /// Enumerates the elements (this also lets an array be filled by a collection initializer).
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_containerItems.GetEnumerator();
        }

        internal int[] ToIntArray()
        {
            int[] vector = new Int32[this.m_containerItems.Count];

            for (int i = 0; i < vector.Length; i++)
            {
                PdfCosNumber number = m_containerItems[i] as PdfCosNumber;
                // The cast truncates toward zero, for example 3.7 becomes 3.
                vector[i] = (int)number.Value;
            }

            return vector;
        }



        internal double[] ToDoubleArray()
        {
            double[] vector = new double[this.m_containerItems.Count];

            for (int i = 0; i < vector.Length; i++)
            {
                PdfCosNumber number = m_containerItems[i] as PdfCosNumber;

                if (number != null)
                {
                    // Elements that are not numbers stay 0 here instead of throwing, which is the
                    // opposite of ToIntArray.
                    vector[i] = number.Value;
                }
            }

            return vector;
        }



        /// <summary>
        /// Containers are written as indirect references, for example "12 0 R ", with generation 0
        /// always. Any other element is written inline. Each item is followed by a space.
        /// </summary>
        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            PdfTokenWriter.WriteString(saveContext.Stream, "[");

            for (int i = 0; i < m_containerItems.Count; i++)
            {
                PdfCosDictionaryContainer container = m_containerItems[i] as PdfCosDictionaryContainer;

                if (container != null)
                {
                    // Uses the number assigned during numbering (DisconnectPage). It must be set
                    // before Save, otherwise the reference points at object 0.
                    PdfTokenWriter.WriteInteger(saveContext.Stream, container.DisconnectPage);
                    PdfTokenWriter.WriteString(saveContext.Stream, "0 R ");
                }
                else
                {
                    m_containerItems[i].Save(saveContext, objectNumber);
                    PdfTokenWriter.WriteString(saveContext.Stream, " ");
                }
            }

            PdfTokenWriter.WriteString(saveContext.Stream, "]");
        }



        internal override void Release()
        {
            for (int i = 0; i < m_containerItems.Count; i++)
            {
                m_containerItems[i].Release();
            }

            // Releases the children first and then empties this array, so the array cannot be used
            // for saving afterwards.
            m_containerItems.Clear();
        }



        internal override PdfCosObject Copy()
        {
            PdfCosArray newArray = new PdfCosArray();

            for (int i = 0; i < m_containerItems.Count; i++)
            {
                // This is a deep copy through each child's Copy. The copy goes through
                // Add, so it is dirty, and a null element would throw.
                newArray.Add(m_containerItems[i].Copy());
            }

            return newArray;
        }



        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosArray arrayToMatch = objectToMatch as PdfCosArray;

            if (arrayToMatch == null)
            {
                return false;
            }

            if (arrayToMatch.Length != this.Length)
            {
                return false;
            }

            for (int i = 0; i < this.Length; i++)
            {
                PdfCosObject item = arrayToMatch.GetElement(i);

                // Elements are compared in order at matching positions, so [1 2] does not match [2
                // 1].
                if (!this.GetElement(i).IsLogicalMatch(item))
                {
                    return false;
                }
            }

            return true;
        }



        public override string ToString()
        {
            StringBuilder arrayValue = new StringBuilder();
            arrayValue.Append("[");

            for (int i = 0; i < this.m_containerItems.Count; i++)
            {
                PdfCosDictionaryContainer container = this.m_containerItems[i] as PdfCosDictionaryContainer;

                if (container != null)
                {
                    // If no new number has been assigned yet (0), the number held in DeletePackage
                    // is shown instead.
                    arrayValue.AppendFormat(CultureInfo.InvariantCulture,
                        "{0} 0 R ",
                        container.DisconnectPage == 0L ? container.DeletePackage : container.DisconnectPage);
                    continue;
                }

                arrayValue.AppendFormat(CultureInfo.InvariantCulture, "{0} ", m_containerItems[i].ToString());
            }

            arrayValue.Append("]");
            return arrayValue.ToString();
        }

        #endregion

        #endregion
    }

    #endregion Array

    #region BinaryString

    /// <summary>
    /// Represents a binary string (hexadecimal value enclosed by angle brackets) PDF object.
    /// </summary>
    public class PdfCosBinaryString : PdfCosObject
    {
        /// <summary>
        /// A null value is allowed. ToString shows it as "&lt;&gt;".
        /// </summary>
        private byte[] m_value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosBinaryString"/> class.
        /// </summary>
        public PdfCosBinaryString()
        {
            objectType = PdfCosObjectType.String;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosBinaryString"/> class.
        /// </summary>
        public PdfCosBinaryString(byte[] value) : this()
        {
            m_value = value;
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public byte[] Value { get { return m_value; } set { m_value = value; } }



        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            StringBuilder stringValue = new StringBuilder();

            if (m_value != null)
            {
                for (int i = 0; i < m_value.Length; i++)
                {
                    // Two uppercase hex digits per byte, for example 0x0A becomes "0A".
                    stringValue.AppendFormat("{0:X02}", m_value[i]);
                }
            }

            return "<" + stringValue.ToString() + ">";
        }



        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            string digits = "0123456789ABCDEF";

            int shiftedByte = 0;
            // The bytes are passed through the save context's transform, keyed by the owning
            // object number and generation 0, before hex encoding. The result may differ from
            // m_value.
            byte[] encryptedStringCopy = saveContext.SecurityHandler.EncryptData(m_value, (int)objectNumber, 0);

            saveContext.Stream.WriteByte((byte)'<');

            // this string was empty
            if (encryptedStringCopy == null)
            {
                saveContext.Stream.WriteByte((byte)'>');
                return;
            }

            // Each byte becomes two hex characters, high nibble first, so 0x3F is written as "3F".
            for (int i = 0; i < encryptedStringCopy.Length; i++)
            {
                shiftedByte = (encryptedStringCopy[i] >> 4) & 0xF; // extract the 4 most significan bits.
                saveContext.Stream.WriteByte((byte)digits[shiftedByte]);
                shiftedByte = encryptedStringCopy[i] & 0xF; // extract the 4 least significant bits.
                saveContext.Stream.WriteByte((byte)digits[shiftedByte]);
            }

            saveContext.Stream.WriteByte((byte)'>');
        }



        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            //binary string can't be logically match.
            return false;
        }



        /// <summary>
        /// The copy shares the same byte array instance; only the wrapper object is new.
        /// </summary>
        internal override PdfCosObject Copy()
        {
            return new PdfCosBinaryString(m_value);
        }
    }

    #endregion BinaryString

    #region Boolean

    /// <summary>
    /// Represents true or false PDF object.
    /// </summary>
    public class PdfCosBoolean : PdfCosObject
    {
        private bool m_value;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosBoolean"/> class.
        /// </summary>
        public PdfCosBoolean()
        {
            objectType = PdfCosObjectType.Bool;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosBoolean"/> class.
        /// </summary>
        public PdfCosBoolean(bool value) : this()
        {
            m_value = value;
        }

        /// <summary>
        /// These are shared instances whose Value has a public setter. Changing one changes every
        /// place that uses True or False.
        /// </summary>
        private static PdfCosBoolean m_true = new PdfCosBoolean(true);
        private static PdfCosBoolean m_false = new PdfCosBoolean(false);

        /// <summary>
        /// Gets the PDF boolean true value.
        /// </summary>
        public static PdfCosBoolean True { get { if (m_true == null) { m_true = new PdfCosBoolean(true); } return m_true; } }

        /// <summary>
        /// Gets the PDF boolean false value.
        /// </summary>
        public static PdfCosBoolean False { get { if (m_false == null) { m_false = new PdfCosBoolean(false); } return m_false; } }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public bool Value { get { return m_value; } set { m_value = value; } }



        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return this.m_value == false ? "false" : "true";
        }



        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            PdfTokenWriter.WriteString(saveContext.Stream, this.m_value == false ? "false" : "true");
        }



        protected internal override bool IsLogicalMatch(PdfCosObject objectToMatch)
        {
            PdfCosBoolean boolean = objectToMatch as PdfCosBoolean;

            if (boolean == null)
            {
                return false;
            }

            return boolean.Value == this.Value;
        }



        internal override PdfCosObject Copy()
        {
            return new PdfCosBoolean(m_value);
        }
    }

    #endregion Boolean
}
