using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Cos
{
    #region Dictionary

    /// <summary>
    /// Represents a map of <see cref="PdfCosName"/> and <see cref="PdfCosObject"/> objects.
    /// </summary>
    public class PdfCosDictionary : PdfCosObject
    {
        /// <summary>
        /// A new empty dictionary starts dirty. The constructor that adopts existing items starts
        /// it clean.
        /// </summary>
        private bool m_isDirty = false;
        private bool m_changingNode = false;
        protected Dictionary<PdfCosName, PdfCosObject> items;

        #region Public Members

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosDictionary"/> class.
        /// </summary>
        public PdfCosDictionary()
        {
            items = new Dictionary<PdfCosName, PdfCosObject>();
            m_isDirty = true;
            objectType = PdfCosObjectType.Dictionary;
        }



        internal PdfCosDictionary(Dictionary<PdfCosName, PdfCosObject> items)
        {
            // The passed map is adopted without copying, so ToCosDictionary and ToCosStream share
            // their storage with this dictionary.
            this.items = items != null ? items : new Dictionary<PdfCosName, PdfCosObject>();
            m_isDirty = false;

            //PdfDictionary is not really a type, however keep some type for debugging convenience.
            objectType = PdfCosObjectType.Dictionary;
        }



        private void CheckKey(string key)
        {
            if (key == null || key.Length == 0)
            {
                throw new ArgumentNullException("Dictionary key cannot be null or empty.");
            }

            // A key must be "/" followed by at least one character, so "/" by itself is rejected.
            if (!key.StartsWith("/") || key.Length == 1)
            {
                throw new ArgumentException("Dictionary key must start with /.");
            }
        }



        /// <summary>
        /// Gets or sets PDF object value with the specified key.
        /// </summary>
        public PdfCosObject this[string key]
        {
            get
            {
                //get the appropriate name. Its a pooled instance if it's a non-extended (known) name.
                PdfCosName name = PdfNames.GetMatchingName(key);
                return this[name];
            }
            set
            {
                // The key is checked only when no value exists yet, so an existing entry can be
                // overwritten without validation.
                if (this[key] == null)
                {
                    CheckKey(key);
                }

                //get the appropriate name. Its a pooled instance if it's a non-extended (known) name.
                PdfCosName name = PdfNames.GetMatchingName(key);
                this[name] = value;
            }
        }

        #endregion

        #region Methods

        #region internal methods

        internal byte[] GetBinaryString(string key, byte[] defaultValue)
        {
            PdfCosString obj = this[key] as PdfCosString;

            if (obj != null)
            {
                return obj.BinaryValue;
            }

            return defaultValue;
        }



        internal PdfCosArray GetCosArray(string key, PdfCosArray defaultValue)
        {
            PdfCosArray obj = this[key] as PdfCosArray;

            if (obj != null)
            {
                return obj;
            }

            return defaultValue;
        }



        internal PdfCosDictionaryContainer GetCosDictionary(string key, PdfCosDictionaryContainer defaultValue)
        {
            PdfCosDictionaryContainer obj = this[key] as PdfCosDictionaryContainer;

            if (obj != null)
            {
                return obj;
            }

            return defaultValue;
        }



        internal double GetNumber(string key, double defaultValue)
        {
            PdfCosNumber obj = this[key] as PdfCosNumber;

            if (obj != null)
            {
                return obj.Value;
            }

            return defaultValue;
        }



        internal int GetInteger(string key, int defaultValue)
        {
            PdfCosNumber obj = this[key] as PdfCosNumber;

            if (obj != null)
            {
                // The cast truncates toward zero, for example 4.6 becomes 4.
                return (int)obj.Value;
            }

            return defaultValue;
        }



        internal int GetInteger(PdfCosName key, int defaultValue)
        {
            PdfCosNumber obj = this[key] as PdfCosNumber;

            if (obj != null)
            {
                return (int)obj.Value;
            }

            return defaultValue;
        }



        internal string GetString(string key, string defaultValue)
        {
            PdfCosObject obj = this[key];

            if (obj != null)
            {
                // Any object type is turned into text, so a container comes back in dictionary
                // text form rather than as a reference.
                return obj.ToString();
            }

            return defaultValue;
        }



        internal bool GetBool(string key, bool defaultValue)
        {
            PdfCosBoolean obj = this[key] as PdfCosBoolean;

            if (obj != null)
            {
                return obj.Value;
            }

            return defaultValue;
        }

        // Names under which the callers read the same entries.
        internal string CleanPath(string key, string defaultValue = "") { return GetString(key, defaultValue); }
        internal string GetStringValue(string key, string defaultValue) { return GetString(key, defaultValue); }
        internal string GetNameValue(string key, string defaultValue) { return GetString(key, defaultValue); }
        internal int EditMenu(string key, int defaultValue = 0) { return GetInteger(key, defaultValue); }
        internal int EditMenu(PdfCosName key, int defaultValue) { return GetInteger(key, defaultValue); }
        internal int GetIntValue(string key, int defaultValue) { return GetInteger(key, defaultValue); }
        internal int GetIntValue(PdfCosName key, int defaultValue) { return GetInteger(key, defaultValue); }
        internal int GetValue(string key, int defaultValue) { return GetInteger(key, defaultValue); }
        internal int GetKeyValueAsInteger(string key, int defaultValue) { return GetInteger(key, defaultValue); }
        internal int GetKeyValueAsInteger(PdfCosName key, int defaultValue) { return GetInteger(key, defaultValue); }
        internal double AttachTemplate(string key, double defaultValue) { return GetNumber(key, defaultValue); }
        internal double GetNumberValue(string key, double defaultValue) { return GetNumber(key, defaultValue); }
        internal bool InsertDisk(string key, bool defaultValue) { return GetBool(key, defaultValue); }
        internal bool GetBoolValue(string key, bool defaultValue) { return GetBool(key, defaultValue); }
        internal byte[] GetBytesValue(string key, byte[] defaultValue) { return GetBinaryString(key, defaultValue); }
        internal PdfCosArray CheckDirectory(string key, PdfCosArray defaultValue) { return GetCosArray(key, defaultValue); }
        internal void ExtractDatabase(string key) { RemoveKey(key); }
        internal void RemoveResource(string key) { RemoveKey(key); }
        internal PdfCosStream HideTreeNode() { return ToCosStream(); }
        internal PdfCosDictionaryContainer BatchBuildImage() { return ToCosDictionary(); }
        internal PdfCosDictionaryContainer OrderCondition() { return ToCosDictionary(); }
        internal Dictionary<PdfCosName, PdfCosObject> QuoteIcon { get { return Items; } }
        internal void Clear() { Release(); }

        #endregion internal methods

        #region public methods

        /// <summary>
        /// Gets the PDF number with the specified key.
        /// </summary>
        /// <param name="key">Key without leading forward slash "/"</param>
        /// <param name="defaultValue">Default value on the case that object not found or not a PDF number.</param>
        /// <returns>Returns the PDF number with the specified key.</returns>
        public double GetKeyValueAsNumber(PdfCosName key, double defaultValue)
        {
            PdfCosNumber obj = this[key] as PdfCosNumber;

            if (obj != null)
            {
                return obj.Value;
            }

            return defaultValue;
        }



        /// <summary>
        /// Gets the PDF string with the specified key. PDF strings are returned as ASCII strings.
        /// </summary>
        /// <param name="key">Key without leading forward slash "/"</param>
        /// <param name="defaultValue">Default value on the case that object not found or not a PDF string.</param>
        /// <returns>Returns the .NET string with the specified key.</returns>
        public string GetKeyValueAsString(PdfCosName key, string defaultValue)
        {
            PdfCosObject obj = this[key];

            if (obj != null)
            {
                return obj.ToString();
            }

            return defaultValue;
        }



        /// <summary>
        /// Gets the PDF boolean with the specified key.
        /// </summary>
        /// <param name="key">Key with any leading forward slash "/"</param>
        /// <param name="defaultValue">Default value on the case that object not found or not a PDF boolean.</param>
        /// <returns>Returns the PDF boolean with the specified key.</returns>
        public bool GetKeyValueAsBool(PdfCosName key, bool defaultValue)
        {
            PdfCosBoolean obj = this[key] as PdfCosBoolean;

            if (obj != null)
            {
                return obj.Value;
            }

            return defaultValue;
        }



        #endregion internal methods

        #endregion

        #region internal Methods

        internal void RemoveKey(string key)
        {
            CheckKey(key);

            //get the appropriate name. Its a pooled instance if it's a non-extended (known) name.
            PdfCosName name = PdfNames.GetMatchingName(key);

            // Assigning null removes the entry. The dirty flag is set below even when the key was
            // missing.
            this[name] = null;
            m_isDirty = true;
        }



        internal PdfCosDictionaryContainer ToCosDictionary()
        {
            // The result shares the same items map, so changes made through either object show up
            // in both.
            return new PdfCosDictionaryContainer(items);
        }



        internal PdfCosStream ToCosStream()
        {
            return new PdfCosStream(items);
        }

        #endregion internal Methods

        #region IPdfCosContainer Members

        /// <summary>
        /// Returns true when this dictionary, a nested plain dictionary, or a nested array is
        /// dirty. Containers are skipped. The setter changes only this dictionary's own flag.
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

                //check if any child is modified (dirty).
                foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in items)
                {
                    //ensure the dictionary is not a DictionaryContainer instance = in that case it's a new dictionary.
                    PdfCosDictionary currentDictionary = entry.Value as PdfCosDictionary;

                    // A PdfCosDictionaryContainer has Type Cos, so it counts as a separate
                    // indirect object and is not searched here.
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
                        PdfCosArray array = entry.Value as PdfCosArray;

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



        internal Dictionary<PdfCosName, PdfCosObject> Items
        {
            get { return items; }
        }



        /// <summary>
        /// Gets the number of key/value pairs object.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }



        /// <summary>
        /// Gets an array of Keys contained in the <see cref="PdfCosDictionary"/>.
        /// </summary>
        public string[] Keys
        {
            get
            {
                string[] keys = new string[this.Count];
                int count = 0;
                // The order follows the Dictionary enumeration, which is not guaranteed to be
                // insertion order.
                foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in items)
                {
                    keys[count] = entry.Key.Value;
                    count++;
                }
                return keys;
            }
        }



        /// <summary>
        /// Gets or sets PDF object value with the specified key.
        /// </summary>
        public PdfCosObject this[PdfCosName key]
        {
            get
            {
                if (items.ContainsKey(key))
                {
                    return items[key];
                }

                return null;
            }
            set
            {
                // Setting a key to null removes it, so a dictionary never holds a null value and
                // ToString never meets a null.
                if (value != null)
                {
                    items[key] = value;
                    this.m_isDirty = true;
                }
                else
                {
                    if (items.ContainsKey(key))
                    {
                        items.Remove(key);
                        this.m_isDirty = true;
                    }
                }
            }
        }

        #endregion

        #region Overrides object

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance. <see cref="PdfCosDictionary"/> can be represented as string.
        /// Especially useful for debugging pdf to check which object is within the dictionary.
        /// <see cref="PdfCosDictionary"/> items that are indirect reference are shown "reference: longnumber major revision".
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            StringBuilder dictionaryValue = new StringBuilder();
            dictionaryValue.Append("<<\n");

            //this implementation utilizes GetEnumerator of Dictionary<TKey, TValue>.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> kvp in items)
            {
                PdfCosDictionaryContainer dictionaryContainer = kvp.Value as PdfCosDictionaryContainer;

                if (dictionaryContainer != null)
                {
                    dictionaryValue.AppendFormat(CultureInfo.InvariantCulture,
                        "{0} {1} 0 R\n",
                        kvp.Key,
                        dictionaryContainer.DisconnectPage == 0L ? dictionaryContainer.DeletePackage : dictionaryContainer.DisconnectPage);
                    continue;
                }

                dictionaryValue.AppendFormat(CultureInfo.InvariantCulture, "{0} {1}\n", kvp.Key, kvp.Value.ToString());
            }

            dictionaryValue.Append(">>");
            return dictionaryValue.ToString();
        }

        #endregion



        #region public and internal methods

        /// <summary>
        /// This recurses into every nested dictionary, containers included, and every nested array.
        /// </summary>
        internal void SetDirty(bool value)
        {
            if (m_changingNode)
            {
                return;
            }

            m_changingNode = true;
            m_isDirty = value;

            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in items)
            {
                PdfCosDictionary dictionary = entry.Value as PdfCosDictionary;

                if (dictionary != null)
                {
                    dictionary.SetDirty(value);
                    continue;
                }

                PdfCosArray array = entry.Value as PdfCosArray;

                if (array == null)
                {
                    continue;
                }

                array.SetDirty(value);
            }

            m_changingNode = false;
        }



        #endregion public and internal methods

        #region IPdfCosObject Members

        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            SaveDictionary(saveContext, objectNumber);
        }



        /// <summary>
        /// Saves the <see cref="PdfCosDictionary"/>, indirectly-referenced dictionaries (e.g Root, Pages, Pageresources...)
        /// </summary>
        /// <param name="saveContext"></param>
        /// <param name="objectNumber">object where the dictionary will be saved.</param>
        internal void SaveDictionary(SaveContext saveContext, long objectNumber)
        {
            PdfTokenWriter.WriteString(saveContext.Stream, "<<");

            //itrates through the dictionary keys and values
            OpenPath(saveContext, objectNumber);

            PdfTokenWriter.WriteString(saveContext.Stream, ">>");
        }



        // Name under which stream objects write their dictionary.
        internal void SearchDockingPane(SaveContext saveContext, long objectNumber) { SaveDictionary(saveContext, objectNumber); }



        /// <summary>
        /// Writes the dictionary pair to the output stream, keys are written as they are (after normalization) and do not get indirect references.
        /// </summary>
        internal void OpenPath(SaveContext saveContext, long objectNumber)
        {
            //itrates through the dictionary keys and values.
            foreach (KeyValuePair<PdfCosName, PdfCosObject> entry in items)
            {
                //normalize key string: ensure special chars are normalized.
                PdfTokenWriter.WriteString(saveContext.Stream, PdfSyntax.EscapeName(entry.Key.Value, true));

                //key and value are prefixed by a blank space char (0x20)
                saveContext.Stream.WriteByte((byte)' ');

                // Values that implement IIndirectObject are written as references ("n 0 R") instead
                // of inline, and only their Number is used.
                IIndirectObject bitmapDesigner = entry.Value as IIndirectObject;

                //Dictionaries container are indirect IIndirectObject references prone to be modified by xref setup or multiple dictionaries encountered.
                if (bitmapDesigner != null)
                {
                    //save the indirect reference
                    PdfTokenWriter.WriteInteger(saveContext.Stream, bitmapDesigner.Number);
                    // The value is preceded by a space only. After "0 R" there is no separator
                    // before the next key, unlike inline values.
                    PdfTokenWriter.WriteString(saveContext.Stream, "0 R");
                    continue;
                }

                //save the value pointed by the key. Indirect references are handled.
                entry.Value.Save(saveContext, objectNumber);
            }
        }
        #endregion
    }

    #endregion Dictionary

    #region DictionaryContainer

    /// <summary>
    /// Represents a map of <see cref="PdfCosName"/> and <see cref="PdfCosObject"/> objects.
    /// </summary>
    public class PdfCosDictionaryContainer : PdfCosDictionary, IIndirectObject
    {
        #region Protected Fields
        /// <summary>
        /// m_object is the number given for this save, m_offset is DisableReference, and m_linear
        /// is the number returned by DeletePackage.
        /// </summary>
        private long m_object = 0;
        private long m_offset = 0;
        private long m_linear = 0;
        private long m_originalObjectNumber;
        protected int setObjectNumberContextID;
        protected int saveContextID;

        #endregion Protected Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCosDictionaryContainer"/> class.
        /// </summary>
        public PdfCosDictionaryContainer()
        {
            m_linear = 0;
            objectType = PdfCosObjectType.Cos;
        }



        internal PdfCosDictionaryContainer(Dictionary<PdfCosName, PdfCosObject> items) : base(items)
        {
            m_linear = 0;
            objectType = PdfCosObjectType.Cos;
        }



        /// <summary>
        /// Converts the <see cref="PdfCosDictionary"/> to <see cref="PdfCosDictionaryContainer"/>.
        /// Converting from <see cref="PdfCosDictionary"/> to <see cref="PdfCosDictionaryContainer"/>
        /// does not affect the reference to the <see cref="PdfCosDictionary"/>
        /// </summary>
        /// <param name="dictionary">The <see cref="PdfCosDictionary"/> to convert from.</param>
        public PdfCosDictionaryContainer(PdfCosDictionary dictionary)
        {
            m_linear = 0;
            objectType = PdfCosObjectType.Cos;

            // The entries are copied into a new map, but the values are shared and not cloned.
            foreach (string key in dictionary.Keys)
            {
                this[key] = dictionary[key];
            }

            // Copying the keys through the indexer marks the dictionary dirty, so the flag is
            // cleared again afterwards.
            this.IsDirty = false;
        }

        #endregion Constructors

        #region IPdfCosIndirectReference

        /// <summary>
        /// Gets the unique indirect reference.
        /// </summary>
        /// <value>The number.</value>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number { get { return this.m_object; } set { } }



        internal long DisconnectPage
        {
            get { return this.m_object; }
            set { this.m_object = value; }
        }



        internal long DisableReference { get { return this.m_offset; } set { this.m_offset = value; } }



        internal long DeletePackage
        {
            get { return this.m_linear; }
            set { this.m_linear = value; }
        }



        public long OriginalObjectNumber { get { return this.m_originalObjectNumber; } internal set { m_originalObjectNumber = value; } }

        #endregion IPdfCosIndirectReference

        #region Methods

        /// <summary>
        /// Clears the <see cref="PdfCosDictionary"/>.
        /// </summary>
        internal override void Release()
        {
            this.Items.Clear();
        }



        #endregion Methods

        #region Implementation

        /// <summary>
        /// Assigns a unique objectnumber for this <see cref="IIndirectObject"/> object..
        /// </summary>
        /// <param name="saveContext"></param>
        /// <param name="objectNumber">Current assigned objectnumber, see notes below.</param>
        /// <returns>Returns new objectnumber, container objectnumber is incremented on PdfCosDictionaryContainer only. Other IIndirectObject objects wont change objectNumber</returns>
        internal virtual long ChangeForm(SaveContext saveContext, long objectNumber)
        {
            // A number is assigned once per ContextId value, so the same container reached
            // several times keeps one number during a pass.
            if (saveContext.ContextId != setObjectNumberContextID)
            {
                this.setObjectNumberContextID = saveContext.ContextId;

                if (!saveContext.Incremental)
                {
                    //grant a new objectnumber
                    this.m_object = objectNumber;
                    // Example: called with 7, this container gets 7 and the method returns 8 for
                    // the next object.
                    objectNumber++; // incremente the objectnumber for other items
                }
                else if (this.m_linear == 0)
                {
                    //this is probably a new dictionary.
                    //it not part of the original document body.
                    this.m_object = objectNumber;
                    objectNumber++; // incremente the objectnumber for other items
                }
                else
                {
                    //grant the regular objectnumber as in original document
                    this.m_object = this.m_linear;
                }
            }

            return objectNumber;
        }

        // Names under which the writer numbers and saves the container.
        internal long AssignIndirectObjectNumber(SaveContext saveContext, long objectNumber) { return ChangeForm(saveContext, objectNumber); }
        internal long AssignStreamObjectNumber(SaveContext saveContext, long objectNumber) { return ChangeForm(saveContext, objectNumber); }
        internal long ObjectNumber { get { return m_object; } }
        internal long ReferenceNumber { get { return m_object; } }

        #endregion Implementation

        #region IIndirectObject members

        /// <summary>
        /// Assigns a unique objectnumber for this <see cref="IIndirectObject"/> object.
        /// </summary>
        /// <param name="saveContext"></param>
        /// <param name="objectNumber">Current assigned objectnumber, see notes below.</param>
        /// <returns>Returns new objectnumber, container objectnumber is incremented on PdfCosDictionaryContainer only. Other IIndirectObject objects wont change objectNumber</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return this.ChangeForm(saveContext as SaveContext, objectNumber);
        }



        internal override void Save(SaveContext saveContext, long objectNumber)
        {
            //if this container object already exist body do not save it again.
            if (!this.IsDirty && saveContext.Incremental)
            {
                return;
            }

            // A container is written at most once per ContextId value, even if it is
            // referenced from several places.
            if (saveContext.ContextId != saveContextID)
            {
                saveContextID = saveContext.ContextId;

                //asign the offset of this object in the document body.
                saveContext.Offsets[this.m_object] = saveContext.Stream.Position;

                PdfTokenWriter.WriteInteger(saveContext.Stream, m_object);
                PdfTokenWriter.WriteString(saveContext.Stream, "0 obj\n");

                // The contents are written with this container's own number, which the string
                // transform uses as its key.
                base.Save(saveContext, m_object);

                PdfTokenWriter.WriteString(saveContext.Stream, "\nendobj\r\n");
            }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            this.Save(saveContext as SaveContext, objectNumber);
        }

        #endregion IIndirectObject members
    }

    #endregion DictionaryContainer
}
