using System;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    /// <summary>
    /// Represents a collection of nodes that specify how optional content groups should be displayed.
    /// </summary>
    public class PdfOptionalContentDisplayTree
    {
        #region Fields

        private PdfOptionalContentDisplayTreeNodeCollection m_nodes;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTree class.
        /// </summary>
        public PdfOptionalContentDisplayTree()
        {
            m_nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Builds the tree from a /Order array, whose items are group dictionaries, string labels
        /// or nested arrays. A nested array that does not start with a label becomes the children
        /// of the node read just before it; items that are none of these are skipped.
        /// </summary>
        internal PdfOptionalContentDisplayTree(PdfCosArray a_cosOrderArray, PdfOptionalContentGroupList a_groupList)
            : this()
        {
            PdfOptionalContentDisplayTreeNode lastNode = null;

            for (int i = 0; i < a_cosOrderArray.Length; i++)
            {
                PdfCosDictionaryContainer cosOC = a_cosOrderArray[i] as PdfCosDictionaryContainer;

                if (cosOC != null)
                {
					// OC Group
                    PdfOptionalContentGroup group = a_groupList.GetOptionalContentGroupForCosObject(cosOC);

                    if (group != null)
                    {
                        lastNode = new PdfOptionalContentDisplayTreeNode(group);

                        m_nodes.Add(lastNode);
                    }
                }

                PdfCosString cosLabel = a_cosOrderArray[i] as PdfCosString;

                if (cosLabel != null)
                {
                    // A bare string at the top level becomes a label node of its own, and it can
                    // also take a following nested array as its children.
                    lastNode = new PdfOptionalContentDisplayTreeNode(cosLabel.Value);

                    m_nodes.Add(lastNode);
                }

                PdfCosArray cosOrderLine = a_cosOrderArray[i] as PdfCosArray;

                if (cosOrderLine != null)
                {
                    if (lastNode != null && !(cosOrderLine.Length > 0 && cosOrderLine[0] is PdfCosString))
                    {
                        // A later nested array after the same node replaces the children set by an
                        // earlier one instead of merging with them.
                        lastNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosOrderLine, a_groupList);
                    }
                    else
                    {
                        // A nested array with no node before it, or one that starts with a label,
                        // is parsed as a collection, and
                        // only its first node is kept at the top level; any other nodes in it are
                        // discarded.
                        PdfOptionalContentDisplayTreeNodeCollection newCollection = new PdfOptionalContentDisplayTreeNodeCollection(cosOrderLine, a_groupList);

                        if (newCollection.Count > 0)
                        {
                            m_nodes.Add(newCollection[0]);
                        }
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the collection of PdfOptionalContentDisplayTreeNode objects which specify how optional content groups should be displayed.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return m_nodes;
            }
        }

        #endregion

        /// <summary>
        /// Flattens the top-level nodes into one order array, the inverse of the parsing
        /// constructor.
        /// </summary>
        internal PdfCosArray ToOrderArray()
        {
            return m_nodes.ToOrderArray();
        }
    }

    /// <summary>
    /// Represents a node that specifies how an optional content group should be displayed.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNode
    {
        #region Fields

        private string m_label;
        private PdfOptionalContentGroup m_group;
        private PdfOptionalContentDisplayTreeNodeCollection m_nodes;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of PdfOptionalContentDisplayTreeNode class.
        /// </summary>
        /// <param name="group">Optional content that should be displayed.</param>
        public PdfOptionalContentDisplayTreeNode(PdfOptionalContentGroup group)
        {
            // Goes through the Group setter, so a null group throws here just as it would after
            // construction.
            Group = group;
            m_label = null;
            m_nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        /// <summary>
        /// Initializes a new instance of PdfOptionalContentDisplayTreeNode class.
        /// </summary>
        /// <param name="label">UI label of the displayed optional content group.</param>
        public PdfOptionalContentDisplayTreeNode(string label)
        {
            // Goes through the Label setter, so a null label throws ArgumentNullException.
            Label = label;
            m_group = null;
            m_nodes = new PdfOptionalContentDisplayTreeNodeCollection();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets an UI label which should be displayed instead of actual content name.
        /// </summary>
        public string Label
        {
            get
            {
                return m_label;
            }
            set
            {
                // Label and Group exclude each other: setting one clears the other, so a node is
                // always either a group node or a label node.
                if (value == null)
                {
                    throw new ArgumentNullException("Label");
                }

                m_label = value;
                m_group = null;
            }
        }

        /// <summary>
        /// Gets or sets a group which should be displayed.
        /// </summary>
        public PdfOptionalContentGroup Group
        {
            get
            {
                return m_group;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Group");
                }

                m_group = value;
                m_label = null;
            }
        }

        /// <summary>
        /// Gets a collection of child nodes that specify how group belonging to this node and child nodes should be displayed.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection Nodes
        {
            get
            {
                return m_nodes;
            }
            // Only the parser replaces the whole collection; public callers edit the collection
            // returned by the getter.
            internal set
            {
                m_nodes = value;
            }
        }

        #endregion

        /// <summary>
        /// Returns the items this node contributes to its parent's order array. For a group with
        /// children it gives [groupDict, [children...]]. For a label with children it gives one
        /// nested array [label, child...], with the label first. For a bare label it gives just the
        /// string.
        /// </summary>
        internal PdfCosArray GetOrderItems()
        {
            PdfCosArray retValue = new PdfCosArray();

            if (m_group != null)
            {
                retValue.Add(m_group.CosDictionary);

                // Without children no empty array is written, so a childless group adds exactly
                // one item.
                if (m_nodes.Count > 0)
                {
                    retValue.Add(m_nodes.ToOrderArray());
                }
            }
            else if (m_nodes.Count > 0)
            {
                // With children, the label is put inside the nested array as its first element,
                // which is the form the collection parser reads back when it finds a string at
                // index 0.
                PdfCosArray labelArray = new PdfCosArray();
                labelArray.Add(new PdfCosString(m_label));

                PdfCosArray childGroupOrderLine = m_nodes.ToOrderArray();

                for (int i = 0; i < childGroupOrderLine.Length; i++)
                {
                    labelArray.Add(childGroupOrderLine[i]);
                }

                retValue.Add(labelArray);
            }
            else
            {
                retValue.Add(new PdfCosString(m_label));
            }

            return retValue;
        }
    }


    /// <summary>
    /// Represents a collection of PdfOptionalContentDisplayTreeNode objects.
    /// </summary>
    public class PdfOptionalContentDisplayTreeNodeCollection : Collection<PdfOptionalContentDisplayTreeNode>
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentDisplayTreeNodeCollection class.
        /// </summary>
        public PdfOptionalContentDisplayTreeNodeCollection()
            : base()
        {
        }

        /// <summary>
        /// Parses a nested order array. When a string comes first (i == 0), it is read as the label
        /// of the array, and everything after it becomes that label's children. For example,
        /// ["Layers", g1, g2] gives one "Layers" node that holds g1 and g2.
        /// </summary>
        internal PdfOptionalContentDisplayTreeNodeCollection(PdfCosArray a_cosOrderArray, PdfOptionalContentGroupList a_groupList)
            : this()
        {
            PdfOptionalContentDisplayTreeNodeCollection parentCollection = this;
            PdfOptionalContentDisplayTreeNode lastNode = null;

            for (int i = 0; i < a_cosOrderArray.Length; i++)
            {
                PdfCosDictionaryContainer cosOC = a_cosOrderArray[i] as PdfCosDictionaryContainer;

                if (cosOC != null)
                {
                    PdfOptionalContentGroup group = a_groupList.GetOptionalContentGroupForCosObject(cosOC);

                    if (group != null)
                    {
                        lastNode = new PdfOptionalContentDisplayTreeNode(group);

                        parentCollection.Add(lastNode);
                    }
                }

                PdfCosString cosLabel = a_cosOrderArray[i] as PdfCosString;

                if (cosLabel != null)
                {
                    lastNode = new PdfOptionalContentDisplayTreeNode(cosLabel.Value);

                    parentCollection.Add(lastNode);

                    if (i == 0)
                    {
                        // From here on, items go under the label node instead of this collection;
                        // a nested array still replaces the children of the last node read.
                        parentCollection = lastNode.Nodes;
                    }
                }

                PdfCosArray cosOrderLine = a_cosOrderArray[i] as PdfCosArray;

                if (cosOrderLine != null && lastNode != null && !(cosOrderLine.Length > 0 && cosOrderLine[0] is PdfCosString))
                {
                    lastNode.Nodes = new PdfOptionalContentDisplayTreeNodeCollection(cosOrderLine, a_groupList);
                }
                else if (cosOrderLine != null && cosOrderLine.Length > 0 && cosOrderLine[0] is PdfCosString)
                {
                    PdfOptionalContentDisplayTreeNodeCollection labelCollection = new PdfOptionalContentDisplayTreeNodeCollection(cosOrderLine, a_groupList);

                    if (labelCollection.Count > 0)
                    {
                        parentCollection.Add(labelCollection[0]);
                    }
                }
            }
        }

        #endregion

        #region PdfOptionalContentDisplayTreeNodeCollection implementation

        /// <summary>
        /// Inserts a PdfOptionalContentDisplayTreeNode into the Collection at the specified index.  This is protected method which overrides Collection.InsertItem.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Item to insert.</param>
        protected override void InsertItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            // Adding a node that is already in the collection does nothing, so the same node
            // instance appears in it at most once.
            if (this.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.  This is protected method which overrides Collection.SetItem.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Item to replace the item on specified index.</param>
        protected override void SetItem(int index, PdfOptionalContentDisplayTreeNode newItem)
        {
            base.SetItem(index, newItem);
        }

        /// <summary>
        /// Removes item at specified index. This is protected method which overrides Collection.RemoveItem.
        /// </summary>
        /// <param name="index">Index</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }

        /// <summary>
        /// Removes all items in collection. This is protected method which overrides Collection.ClearItems.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
        }

        #endregion

        /// <summary>
        /// Joins what each node returns from GetOrderItems, in collection order, into one flat
        /// array; an empty collection gives an empty array.
        /// </summary>
        internal PdfCosArray ToOrderArray()
        {
            PdfCosArray retValue = new PdfCosArray();

            for (int i = 0; i < Count; i++)
            {
                PdfCosArray itemOrderLine = this[i].GetOrderItems();

                for (int i1 = 0; i1 < itemOrderLine.Length; i1++)
                {
                    retValue.Add(itemOrderLine[i1]);
                }
            }

            return retValue;
        }
    }

    /// <summary>
    /// Represents a PDF optional content group.
    /// </summary>
    public class PdfOptionalContentGroup
    {
        #region Fields

        private PdfCosDictionary m_cosDictionary;
        private string m_resourceName;
        private PdfOptionalContentGroupDefaultState m_defaultState;
        private bool m_locked;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentGroup class.
        /// </summary>
        public PdfOptionalContentGroup()
        {
            // This gives each new group a distinct resource name, in the form "/OCG_" followed by
            // 32 hex digits.
            m_resourceName = "/OCG_" + Guid.NewGuid().ToString("N");
            m_cosDictionary = new PdfCosDictionaryContainer();
            m_cosDictionary[PdfNames.Type] = PdfNames.OCG;
            m_defaultState = PdfOptionalContentGroupDefaultState.On;
            m_locked = false;
        }

        /// <summary>
        /// A group read from a file keeps the existing dictionary and has no resource name. Its
        /// state starts as None until the properties parser finds it in /ON or /OFF.
        /// </summary>
        internal PdfOptionalContentGroup(PdfCosDictionary a_cosDictionary)
        {
            m_cosDictionary = a_cosDictionary;
            m_defaultState = PdfOptionalContentGroupDefaultState.None;
        }

        #endregion

        #region Properties

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
            set
            {
                m_cosDictionary = value;
            }
        }

        internal string ResourceName
        {
            get
            {
                return m_resourceName;
            }
            set
            {
                m_resourceName = value;
            }
        }

        /// <summary>
        /// Gets or sets a string representing a customer-supplied name that can be presented to the consumer for use in a user interface.
        /// </summary>
        public string Name
        {
            get
            {
                return m_cosDictionary.CleanPath("/Name", null);
            }
            set
            {
                // An empty string is rejected as well as null, and both throw
                // ArgumentNullException.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name");
                }

                m_cosDictionary[PdfNames.Name] = new PdfCosString(value);
            }
        }

        /// <summary>
        /// Gets ot sets value which indicates whether content that belongs to this group is visible or not by default.
        /// </summary>
        public PdfOptionalContentGroupDefaultState DefaultState
        {
            get
            {
                return m_defaultState;
            }
            set
            {
                m_defaultState = value;
            }
        }

        /// <summary>
        /// Gets or sets value which indicates if the state of the group can be changed by user interface.
        /// </summary>
        /// <seealso cref="DefaultState"/>
        public bool Locked
        {
            get
            {
                return m_locked;
            }
            set
            {
                m_locked = value;
            }
        }

        /// <summary>
        /// Gets or sets value which indicates the visibility setting of the group when the document is viewed.
        /// </summary>
        public PdfOptionalContentGroupVisibilityState VisibilityState
        {
            // With no /Usage /View /ViewState, the result is VisibleWhenOn; any value other than
            // /ON or /OFF is read the same way.
            get
            {
                PdfOptionalContentGroupVisibilityState retValue = PdfOptionalContentGroupVisibilityState.VisibleWhenOn;

                PdfCosDictionary cosUsage = m_cosDictionary[PdfNames.Usage] as PdfCosDictionary;

                if (cosUsage != null)
                {
                    PdfCosDictionary cosView = cosUsage[PdfNames.View] as PdfCosDictionary;

                    if (cosView != null)
                    {
                        string viewState = cosView.CleanPath("/ViewState", string.Empty);

                        if (viewState == "/ON")
                        {
                            retValue = PdfOptionalContentGroupVisibilityState.AlwaysVisible;
                        }
                        else if (viewState == "/OFF")
                        {
                            retValue = PdfOptionalContentGroupVisibilityState.NeverVisible;
                        }
                    }
                }

                return retValue;
            }
            set
            {
                // The value is compared with the one read from the dictionary, so setting the
                // current value does not change the dictionary.
                if (value != this.VisibilityState)
                {
                    PdfCosDictionary cosUsage = m_cosDictionary[PdfNames.Usage] as PdfCosDictionary;

                    // /Usage is created only for the AlwaysVisible and NeverVisible values.
                    // Reaching VisibleWhenOn with no /Usage needs a stored /ViewState that is
                    // neither /ON nor /OFF, and that path runs on with cosUsage still null.
                    if (cosUsage == null)
                    {
                        if (value == PdfOptionalContentGroupVisibilityState.AlwaysVisible || value == PdfOptionalContentGroupVisibilityState.NeverVisible)
                        {
                            cosUsage = new PdfCosDictionary();

                            m_cosDictionary[PdfNames.Usage] = cosUsage;
                        }
                    }

                    if (value == PdfOptionalContentGroupVisibilityState.VisibleWhenOn)
                    {
                        // A null entry is used to remove /View, so the default value is shown by
                        // /View being absent.
                        cosUsage[PdfNames.View] = null;
                    }
                    else
                    {
                        PdfCosDictionary cosView = cosUsage[PdfNames.View] as PdfCosDictionary;

                        if (cosView == null)
                        {
                            cosView = new PdfCosDictionary();

                            cosUsage[PdfNames.View] = cosView;
                        }

                        cosView[PdfNames.ViewState] = value == PdfOptionalContentGroupVisibilityState.AlwaysVisible ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets value which indicates the print setting of the group when the document is printed.
        /// </summary>
        public PdfOptionalContentGroupPrintState PrintState
        {
            // Works like VisibilityState, but reads /Usage /Print /PrintState; the default is
            // PrintWhenVisible.
            get
            {
                PdfOptionalContentGroupPrintState retValue = PdfOptionalContentGroupPrintState.PrintWhenVisible;

                PdfCosDictionary cosUsage = m_cosDictionary[PdfNames.Usage] as PdfCosDictionary;

                if (cosUsage != null)
                {
                    PdfCosDictionary cosView = cosUsage[PdfNames.Print] as PdfCosDictionary;

                    if (cosView != null)
                    {
                        string viewState = cosView.CleanPath("/PrintState", string.Empty);

                        if (viewState == "/ON")
                        {
                            retValue = PdfOptionalContentGroupPrintState.AlwaysPrint;
                        }
                        else if (viewState == "/OFF")
                        {
                            retValue = PdfOptionalContentGroupPrintState.NeverPrint;
                        }
                    }
                }

                return retValue;
            }
            set
            {
                if (value != this.PrintState)
                {
                    PdfCosDictionary cosUsage = m_cosDictionary[PdfNames.Usage] as PdfCosDictionary;

                    if (cosUsage == null)
                    {
                        if (value == PdfOptionalContentGroupPrintState.AlwaysPrint || value == PdfOptionalContentGroupPrintState.NeverPrint)
                        {
                            cosUsage = new PdfCosDictionary();

                            m_cosDictionary[PdfNames.Usage] = cosUsage;
                        }
                    }

                    if (value == PdfOptionalContentGroupPrintState.PrintWhenVisible)
                    {
                        cosUsage[PdfNames.Print] = null;
                    }
                    else
                    {
                        PdfCosDictionary cosView = cosUsage[PdfNames.Print] as PdfCosDictionary;

                        if (cosView == null)
                        {
                            cosView = new PdfCosDictionary();

                            cosUsage[PdfNames.Print] = cosView;
                        }

                        cosView[PdfNames.PrintState] = value == PdfOptionalContentGroupPrintState.AlwaysPrint ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets value which indicates the export setting of the group when the document is exported.
        /// </summary>
        public PdfOptionalContentGroupExportState ExportState
        {
            // Works like VisibilityState, but reads /Usage /Export /ExportState; the default is
            // ExportWhenVisible.
            get
            {
                PdfOptionalContentGroupExportState retValue = PdfOptionalContentGroupExportState.ExportWhenVisible;

                PdfCosDictionary cosUsage = m_cosDictionary[PdfNames.Usage] as PdfCosDictionary;

                if (cosUsage != null)
                {
                    PdfCosDictionary cosView = cosUsage[PdfNames.Export] as PdfCosDictionary;

                    if (cosView != null)
                    {
                        string viewState = cosView.CleanPath("/ExportState", string.Empty);

                        if (viewState == "/ON")
                        {
                            retValue = PdfOptionalContentGroupExportState.AlwaysExport;
                        }
                        else if (viewState == "/OFF")
                        {
                            retValue = PdfOptionalContentGroupExportState.NeverExport;
                        }
                    }
                }

                return retValue;
            }
            set
            {
                if (value != this.ExportState)
                {
                    PdfCosDictionary cosUsage = m_cosDictionary[PdfNames.Usage] as PdfCosDictionary;

                    if (cosUsage == null)
                    {
                        if (value == PdfOptionalContentGroupExportState.AlwaysExport || value == PdfOptionalContentGroupExportState.NeverExport)
                        {
                            cosUsage = new PdfCosDictionary();

                            m_cosDictionary[PdfNames.Usage] = cosUsage;
                        }
                    }

                    if (value == PdfOptionalContentGroupExportState.ExportWhenVisible)
                    {
                        cosUsage[PdfNames.Export] = null;
                    }
                    else
                    {
                        PdfCosDictionary cosView = cosUsage[PdfNames.Export] as PdfCosDictionary;

                        if (cosView == null)
                        {
                            cosView = new PdfCosDictionary();

                            cosUsage[PdfNames.Export] = cosView;
                        }

                        cosView[PdfNames.ExportState] = value == PdfOptionalContentGroupExportState.AlwaysExport ? PdfNames.ON : PdfNames.OFF;
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Represents a collection of PdfOptionalContentGroup objects that are available to the viewer application.
    /// </summary>
    public class PdfOptionalContentGroupCollection : Collection<PdfOptionalContentGroup>
    {
        #region Fields

        /// <summary>
        /// While this is false, the collection is read-only for inserts and sets; removals and
        /// Clear always throw, whatever its value.
        /// </summary>
        private bool m_allowChanges;

        #endregion

        #region Constructors

        internal PdfOptionalContentGroupCollection()
        {
            m_allowChanges = false;
        }

        #endregion

        #region Properties

        internal bool AllowChanges
        {
            get
            {
                return m_allowChanges;
            }
            set
            {
                m_allowChanges = value;
            }
        }

        #endregion

        #region PdfOptionalContentGroupCollection implementation

        /// <summary>
        /// Inserts an PdfOptionalContentGroup into the Collection at the specified index.  This is protected method which overrides Collection.InsertItem.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="item">Item to insert.</param>
        protected override void InsertItem(int index, PdfOptionalContentGroup item)
        {
            if (m_allowChanges == true)
            {
                base.InsertItem(index, item);
            }
            else
            {
                throw new NotSupportedException("Optional content groups cannot be inserted in the collection.");
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.  This is protected method which overrides Collection.SetItem.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="item">Item to replace the item on specified index.</param>
        protected override void SetItem(int index, PdfOptionalContentGroup item)
        {
            if (m_allowChanges == true)
            {
                base.SetItem(index, item);
            }
            else
            {
                throw new NotSupportedException("Optional content groups cannot be inserted in the collection.");
            }
        }

        /// <summary>
        /// Removes all items in collection. This is protected method which overrides Collection.ClearItems.
        /// </summary>
        protected override void ClearItems()
        {
            throw new NotSupportedException("Optional content groups cannot be removed.");
        }

        /// <summary>
        /// Removes item at specified index. This is protected method which overrides Collection.RemoveItem.
        /// </summary>
        /// <param name="index">Index</param>
        protected override void RemoveItem(int index)
        {
            throw new NotSupportedException("Optional content groups cannot be removed.");
        }

        #endregion
    }

    /// <summary>
    /// A list of groups kept in step with a COS array (cosOCGArray), where each group's dictionary
    /// sits at the same index as the group. Name lookups and the /ON, /OFF and /Locked arrays all
    /// rely on this match.
    /// </summary>
    internal class PdfOptionalContentGroupList : Collection<PdfOptionalContentGroup>
    {
        #region Fields

        private PdfCosArray cosOCGArray;

        #endregion

        #region Constructors

        internal PdfOptionalContentGroupList()
        {
            cosOCGArray = new PdfCosArray();
        }

        /// <summary>
        /// Wraps the /OCGs array of an /OCProperties dictionary, and creates an empty one if it is
        /// missing. Items that are not dictionaries are skipped, so the indexes of the two lists
        /// can drift apart.
        /// </summary>
        internal PdfOptionalContentGroupList(PdfCosDictionary cosOCPropertiesDictionary)
        {
            cosOCGArray = cosOCPropertiesDictionary[PdfNames.OCGs] as PdfCosArray;

            if (cosOCGArray == null)
            {
                cosOCGArray = new PdfCosArray();

                cosOCPropertiesDictionary[PdfNames.OCGs] = cosOCGArray;
            }

            for (int i = 0; i < cosOCGArray.Length; i++)
            {
                PdfCosDictionary cosOCGDictionary = cosOCGArray[i] as PdfCosDictionary;

                if (cosOCGDictionary != null)
                {
                    PdfOptionalContentGroup group = new PdfOptionalContentGroup(cosOCGDictionary);

                    // Calls base.InsertItem on purpose, to skip the override: the dictionaries are
                    // already in cosOCGArray and must not be added a second time.
                    base.InsertItem(Count, group);
                }
            }
        }

        #endregion

        #region Properties

        internal PdfCosArray CosOCGArray
        {
            get
            {
                return cosOCGArray;
            }
            set
            {
                cosOCGArray = value;
            }
        }

        #endregion

        #region PdfOptionalContentGroupList implementation

        /// <summary>
        /// Inserts an PdfOptionalContentGroup into the Collection at the specified index.  This is protected method which overrides Collection.InsertItem.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Item to insert.</param>
        protected override void InsertItem(int index, PdfOptionalContentGroup newItem)
        {
            // A group already in the list is not added again, but its dictionary may still be
            // added to the COS array if it is missing there.
            if (base.IndexOf(newItem) == -1)
            {
                base.InsertItem(index, newItem);
            }

            if (cosOCGArray.IndexOf(newItem.CosDictionary) == -1)
            {
                // An index past the end of the COS array falls back to appending, since the two
                // arrays can differ in length.
                if (index > cosOCGArray.Length)
                {
                    cosOCGArray.Add(newItem.CosDictionary);
                }
                else
                {
                    cosOCGArray.Insert(index, newItem.CosDictionary);
                }
            }
        }

        /// <summary>
        /// Replaces the element at the specified index.  This is protected method which overrides Collection.SetItem.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="newItem">Item to replace the item on specified index.</param>
        protected override void SetItem(int index, PdfOptionalContentGroup newItem)
        {
            base.SetItem(index, newItem);

            cosOCGArray[index] = newItem.CosDictionary;
        }

        /// <summary>
        /// Removes item at specified index. This is protected method which overrides Collection.RemoveItem.
        /// </summary>
        /// <param name="index">Index</param>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            cosOCGArray.RemoveAt(index);
        }

        /// <summary>
        /// Removes all items in collection. This is protected method which overrides Collection.ClearItems.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();

            cosOCGArray.Clear();
        }

        #endregion

        /// <summary>
        /// Finds the group whose dictionary sits at the same index in cosOCGArray. Returns null if
        /// the object is not in the array.
        /// </summary>
        internal PdfOptionalContentGroup GetOptionalContentGroupForCosObject(PdfCosObject cosOCG)
        {
            PdfOptionalContentGroup retValue = null;

            int index = cosOCGArray.IndexOf(cosOCG);

            if (index != -1)
            {
                retValue = this[index];
            }

            return retValue;
        }
    }

    /// <summary>
    /// Represents properties associated with all optional content groups in PDF document.
    /// </summary>
    public class PdfOptionalContentProperties
    {
        #region Fields

        private PdfCosDictionary m_cosDictionary;
        private PdfOptionalContentGroupList m_groups;
        private PdfOptionalContentGroupList m_onGroups;
        private PdfOptionalContentGroupList m_offGroups;
        private PdfOptionalContentGroupList m_lockedGroups;
        private PdfOptionalContentDisplayTree m_displayTree;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the PdfOptionalContentProperties class.
        /// </summary>
        public PdfOptionalContentProperties()
        {
            // A new document gets /OCGs, and a /D default configuration whose /ON, /OFF and
            // /Locked arrays are the same array objects held by the lists, so changes made through
            // the lists show up in the dictionary directly.
            m_cosDictionary = new PdfCosDictionaryContainer();
            m_groups = new PdfOptionalContentGroupList();
            m_cosDictionary[PdfNames.OCGs] = m_groups.CosOCGArray;

            PdfCosDictionary cosDefaultOCPropDictionary = new PdfCosDictionary();
            cosDefaultOCPropDictionary[PdfNames.Name] = new PdfCosString("MIVOZA.PDF:OptionalContent");

            m_onGroups = new PdfOptionalContentGroupList();
            cosDefaultOCPropDictionary[PdfNames.ON] = m_onGroups.CosOCGArray;

            m_offGroups = new PdfOptionalContentGroupList();
            cosDefaultOCPropDictionary[PdfNames.OFF] = m_offGroups.CosOCGArray;

            m_lockedGroups = new PdfOptionalContentGroupList();
            cosDefaultOCPropDictionary[PdfNames.Locked] = m_lockedGroups.CosOCGArray;

            m_cosDictionary[PdfNames.D] = cosDefaultOCPropDictionary;

            m_displayTree = new PdfOptionalContentDisplayTree();
        }

        /// <summary>
        /// The optional content groups of the document.
        /// </summary>
        internal PdfOptionalContentGroupList OptionalContentGroups
        {
            get { return m_groups; }
        }

        internal PdfOptionalContentProperties(PdfCosDictionary a_cosDictionary)
        {
            m_cosDictionary = a_cosDictionary;

            m_groups = new PdfOptionalContentGroupList(a_cosDictionary);

            PdfCosDictionary cosDefaultOCPropDictionary = a_cosDictionary[PdfNames.D] as PdfCosDictionary;

            if (cosDefaultOCPropDictionary == null)
            {
                cosDefaultOCPropDictionary = new PdfCosDictionary();
                a_cosDictionary[PdfNames.D] = cosDefaultOCPropDictionary;
            }

            // This is set when /D has no /ON array. Every group is then treated as on by default,
            // and a group listed in /OFF is then set to Off in the same pass.
            bool firstTimeParsing = false;

            PdfCosArray onArray = cosDefaultOCPropDictionary[PdfNames.ON] as PdfCosArray;

            if (onArray == null)
            {
                onArray = new PdfCosArray();
                cosDefaultOCPropDictionary[PdfNames.ON] = onArray;
                firstTimeParsing = true;
            }

            // The lists start empty and take over the existing arrays. The Add calls below skip
            // entries whose dictionary is already in the array, so existing entries are not
            // duplicated.
            m_onGroups = new PdfOptionalContentGroupList();
            m_onGroups.CosOCGArray = onArray;

            PdfCosArray offArray = cosDefaultOCPropDictionary[PdfNames.OFF] as PdfCosArray;

            if (offArray == null)
            {
                offArray = new PdfCosArray();
                cosDefaultOCPropDictionary[PdfNames.OFF] = offArray;
            }

            m_offGroups = new PdfOptionalContentGroupList();
            m_offGroups.CosOCGArray = offArray;

            PdfCosArray lockArray = cosDefaultOCPropDictionary[PdfNames.Locked] as PdfCosArray;

            if (lockArray == null)
            {
                lockArray = new PdfCosArray();
                cosDefaultOCPropDictionary[PdfNames.Locked] = lockArray;
            }

            m_lockedGroups = new PdfOptionalContentGroupList();
            m_lockedGroups.CosOCGArray = lockArray;

            for (int i = 0; i < m_groups.Count; i++)
            {
                // /OFF is checked after /ON, so a group listed in both ends up with DefaultState
                // Off, although it stays in the ON list.
                if (onArray.IndexOf(m_groups[i].CosDictionary) != -1 || firstTimeParsing == true)
                {
                    m_groups[i].DefaultState = PdfOptionalContentGroupDefaultState.On;

                    m_onGroups.Add(m_groups[i]);
                }

                if (offArray.IndexOf(m_groups[i].CosDictionary) != -1)
                {
                    m_groups[i].DefaultState = PdfOptionalContentGroupDefaultState.Off;

                    m_offGroups.Add(m_groups[i]);
                }

                if (lockArray.IndexOf(m_groups[i].CosDictionary) != -1)
                {
                    m_groups[i].Locked = true;

                    m_lockedGroups.Add(m_groups[i]);
                }
            }

            // A missing /Order is created empty, which gives an empty display tree, and that array
            // is written back into /D.
            PdfCosArray orderCosArray = cosDefaultOCPropDictionary[PdfNames.Order] as PdfCosArray;

            if (orderCosArray == null)
            {
                orderCosArray = new PdfCosArray();
                cosDefaultOCPropDictionary[PdfNames.Order] = orderCosArray;
            }

            m_displayTree = new PdfOptionalContentDisplayTree(orderCosArray, m_groups);
        }

        #endregion

        #region Properties

        internal PdfCosDictionary CosDictionary
        {
            get
            {
                return m_cosDictionary;
            }
            set
            {
                m_cosDictionary = value;
            }
        }

        internal PdfOptionalContentGroupList Groups
        {
            get
            {
                return m_groups;
            }
        }

        internal PdfOptionalContentGroupList OnGroups
        {
            get
            {
                return m_onGroups;
            }
        }

        internal PdfOptionalContentGroupList OffGroups
        {
            get
            {
                return m_offGroups;
            }
        }

        internal PdfOptionalContentGroupList LockedGroups
        {
            get
            {
                return m_lockedGroups;
            }
        }

        /// <summary>
        /// Gets the display tree of optional content groups.
        /// </summary>
        public PdfOptionalContentDisplayTree DisplayTree
        {
            get
            {
                return m_displayTree;
            }
        }

        #endregion
    }
}
