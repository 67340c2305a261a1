/*
 * Wraps PDF action dictionaries in typed objects whose properties read and write entries of the
 * wrapped dictionary, so edits land in the document's object tree. CreateAction picks a subclass
 * from the /S value. The base constructor wraps an array under /Next in a PdfActionCollection,
 * which calls CreateAction again for each entry, so chains load recursively. The collection keeps
 * its list of wrappers and the backing array in step on insert, replace, remove and clear. Public
 * subclass constructors set /S themselves, while loading constructors leave the dictionary as
 * found.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Annotations;

namespace Mivoza.Pdf.Actions
{
    public abstract class PdfAction
    {
        private PdfCosDictionary cosDictionary;
        private PdfActionCollection nextActions;

        protected PdfAction()
            : this(new PdfCosDictionary())
        {
        }

        /// <summary>
        /// Chained actions are wrapped only when /Next holds an array. Any other value there, such
        /// as a single dictionary, leaves Actions null while the entry stays in the dictionary.
        /// </summary>
        protected PdfAction(PdfCosDictionary cosAction)
        {
            this.cosDictionary = cosAction;
            PdfCosArray nextArray = cosAction[PdfNames.Next] as PdfCosArray;
            if (nextArray != null)
            {
                this.nextActions = new PdfActionCollection(nextArray);
            }
        }

        public PdfCosDictionary CosAction
        {
            get { return cosDictionary; }
        }

        public PdfActionCollection Actions
        {
            get { return nextActions; }
            // Assigning a collection stores its array under /Next, so later edits to that
            // collection show in the dictionary; null stores null under /Next.
            set
            {
                this.nextActions = value;
                if (value != null)
                {
                    this.cosDictionary[PdfNames.Next] = value.CosArray;
                }
                else
                {
                    this.cosDictionary[PdfNames.Next] = null;
                }
            }
        }

        /// <summary>
        /// Returns null both for a null dictionary and for any /S value not listed below, so
        /// callers must check the result. The string CleanPath gives for /S is compared exactly
        /// with these literals, leading slash included, so "/goto" is not matched.
        /// </summary>
        public static PdfAction CreateAction(PdfCosDictionary cosAction)
        {
            PdfAction action = null;

            if (cosAction != null)
            {
                string actionType = cosAction.CleanPath("/S", "");
                switch (actionType)
                {
                    case "/GoTo":
                        action = new PdfGoToAction(cosAction);
                        break;
                    case "/GoToR":
                        action = new PdfRemoteGoToAction(cosAction);
                        break;
                    case "/Launch":
                        action = new PdfLaunchAction(cosAction);
                        break;
                    case "/URI":
                        action = new PdfUriAction(cosAction);
                        break;
                    case "/JavaScript":
                        action = new PdfJavaScriptAction(cosAction);
                        break;
                    case "/SubmitForm":
                        action = new PdfSubmitFormAction(cosAction);
                        break;
                    case "/ResetForm":
                        action = new PdfResetFormAction(cosAction);
                        break;
                    case "/Hide":
                        action = new PdfHideAction(cosAction);
                        break;
                    case "/Named":
                        action = new PdfNamedAction(cosAction);
                        break;
                    case "/GoTo3DView":
                        action = new PdfGoTo3DViewAction(cosAction);
                        break;
                }
            }

            return action;
        }
    }

    public class PdfActionCollection : Collection<PdfAction>
    {
        private PdfCosArray cosArray;

        public PdfActionCollection()
        {
            this.cosArray = new PdfCosArray();
        }

        /// <summary>
        /// Keeps the given array as the backing store. It calls base.InsertItem directly so loading
        /// fills only the list and leaves the array as read. Skipped entries stay in the array, so
        /// it can be longer than the list: an array of a GoTo dictionary, a number and a URI
        /// dictionary gives two items, with the URI action at list index 1 but array index 2.
        /// </summary>
        internal PdfActionCollection(PdfCosArray cosArray)
        {
            this.cosArray = cosArray;
            for (int i = 0; i < cosArray.Length; i++)
            {
                PdfCosDictionary actionDictionary = cosArray[i] as PdfCosDictionary;
                if (actionDictionary != null)
                {
                    PdfAction action = PdfAction.CreateAction(actionDictionary);
                    // Entries that are not dictionaries are skipped, and so are dictionaries whose
                    // type CreateAction does not recognise.
                    if (action != null)
                    {
                        base.InsertItem(Count, action);
                    }
                }
            }
        }

        internal PdfCosArray CosArray
        {
            get { return cosArray; }
        }

        /// <summary>
        /// The list is updated first, and the dictionary joins the array at the same index only if
        /// the array does not already hold it. Adding one action twice therefore gives two list
        /// items but one array entry.
        /// </summary>
        protected override void InsertItem(int index, PdfAction newAction)
        {
            base.InsertItem(index, newAction);
            if (cosArray.IndexOf(newAction.CosAction) == -1)
            {
                cosArray.Insert(index, newAction.CosAction);
            }
        }

        /// <summary>
        /// Finds the old dictionary's array position, removes it and inserts the new one there, so
        /// order is kept. If the old dictionary is not in the array, only the list changes.
        /// </summary>
        protected override void SetItem(int index, PdfAction action)
        {
            PdfAction oldAction = this[index];
            base.SetItem(index, action);
            int arrayIndex = cosArray.IndexOf(oldAction.CosAction);
            if (arrayIndex != -1)
            {
                cosArray.Remove(oldAction.CosAction);
                cosArray.Insert(arrayIndex, action.CosAction);
            }
        }

        /// <summary>
        /// The item is fetched before base.RemoveItem because the index no longer refers to it
        /// afterwards. It is then removed from the array by its dictionary rather than by index,
        /// since list and array positions can differ.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            PdfAction removedAction = this[index];
            base.RemoveItem(index);
            if (removedAction != null)
            {
                cosArray.Remove(removedAction.CosAction);
            }
        }

        /// <summary>
        /// Also empties entries the loading constructor skipped.
        /// </summary>
        protected override void ClearItems()
        {
            base.ClearItems();
            cosArray.Clear();
        }
    }

    /// <summary>
    /// View, ViewIndex and ViewName all write the one /V entry, so whichever is assigned last
    /// decides what /V holds.
    /// </summary>
    public class PdfGoTo3DViewAction : PdfAction
    {
        private Pdf3DView view;
        private Pdf3DAnnotation targetAnnotation;

        public PdfGoTo3DViewAction()
        {
            this.CosAction[PdfNames.S] = PdfNames.GoTo3DView;
        }

        /// <summary>
        /// View and TargetAnnotation stay null on a loaded action even when /V or /TA exist,
        /// whereas ViewIndex and ViewName read the dictionary directly.
        /// </summary>
        internal PdfGoTo3DViewAction(PdfCosDictionary cosAction) : base(cosAction)
        {
        }


        public Pdf3DView View
        {
            get { return view; }
            set
            {
                this.view = value;
                if (value != null)
                {
                    this.CosAction[PdfNames.V] = value.CosDictionary;
                }
                else
                {
                    this.CosAction[PdfNames.V] = null;
                }
            }
        }

        public int ViewIndex
        {
            get { return CosAction.EditMenu("/V", -1); }
            set
            {
                // ViewIndex = 2 stores the number 2, while ViewIndex = -1 stores null under /V.
                if (value >= 0)
                {
                    CosAction[PdfNames.V] = new PdfCosNumber(value);
                }
                else
                {
                    CosAction[PdfNames.V] = null;
                }
            }
        }

        public string ViewName
        {
            get { return CosAction.CleanPath("/V", ""); }
            set
            {
                if (value != null)
                {
                    // These five values are stored as PDF names and any other string as a string
                    // object, so "/N" becomes a name and "Front" a string.
                    if (value == "/F" || value == "/L" || value == "/N" || value == "/P" || value == "/D")
                    {
                        CosAction[PdfNames.V] = new PdfCosName(value);
                    }
                    else
                    {
                        CosAction[PdfNames.V] = new PdfCosString(value);
                    }

                }
                else
                {
                    CosAction[PdfNames.V] = null;
                }
            }
        }

        public Pdf3DAnnotation TargetAnnotation
        {
            get { return targetAnnotation; }
            set
            {
                this.targetAnnotation = value;
                if (targetAnnotation != null)
                {
                    this.CosAction[PdfNames.TA] = targetAnnotation.AnnotationDictionary;
                }
                else
                {
                    this.CosAction[PdfNames.TA] = null;
                }
            }
        }
    }

    public class PdfGoToAction : PdfAction
    {
        private PdfDestination destination;

        public PdfGoToAction()
        {
            this.CosAction[PdfNames.S] = PdfNames.GoTo;
        }

        /// <summary>
        /// A /D array whose first element is a number becomes a page-number destination, any other
        /// array a direct-page destination, and a string a named destination. Any other /D value,
        /// such as a name object, leaves Destination null.
        /// </summary>
        internal PdfGoToAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
            PdfCosArray destinationArray = cosAction[PdfNames.D] as PdfCosArray;

            if (destinationArray != null)
            {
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

                PdfCosString destinationName = cosAction[PdfNames.D] as PdfCosString;
                if (destinationName != null)
                {
                    destination = new PdfNamedDestination();
                    (destination as PdfNamedDestination).CosName = destinationName;
                }
            }
        }

        public PdfDestination Destination
        {
            get { return destination; }
            set
            {
                // Assigning the instance already held does nothing, so /D is not rewritten. A
                // named destination is stored as its name string, and every other kind as its
                // destination array.
                if (!Object.ReferenceEquals(destination, value))
                {
                    destination = value;

                    if (destination == null)
                    {
                        CosAction[PdfNames.D] = null;
                    }
                    else
                    {
                        PdfNamedDestination namedDestination = destination as PdfNamedDestination;
                        if (namedDestination != null)
                        {
                            CosAction[PdfNames.D] = namedDestination.CosName;
                        }
                        else
                        {
                            CosAction[PdfNames.D] = destination.DestinationArray;
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// Targets a field through /T and carries a flag in /H. The public constructor sets only /S.
    /// </summary>
    public class PdfHideAction : PdfAction
    {
        public PdfHideAction()
        {
            this.CosAction[PdfNames.S] = PdfNames.Hide;
        }

        internal PdfHideAction(PdfCosDictionary cosAction)
            : base(cosAction)
        {
        }

        public string FieldName
        {
            get { return this.CosAction.CleanPath("/T",""); }
            set { CosAction[PdfNames.T] = new PdfCosString(value); }
        }

        public bool Hide
        {
            get { return CosAction.InsertDisk("/H", true); }
            set { CosAction[PdfNames.H] = new PdfCosBoolean(value); }
        }
    }
}
