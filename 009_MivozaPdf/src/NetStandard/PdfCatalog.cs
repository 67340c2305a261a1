/*
 * Represents the document catalog dictionary and gathers the indirect objects reachable from it.
 * CollectIndirectObjects and CollectPageObjects both walk depth-first with an explicit stack.
 * Arrays and plain dictionaries are only searched. Cos containers are recorded once and then
 * expanded. CosContainer-typed nodes are recorded but not expanded. The result dictionary also
 * serves as the visited set, and every value in it is true. CollectPageObjects refuses to enter
 * /Page or /Pages nodes, and it clears the start page's /Type during the walk so that the start
 * page itself is still expanded.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System.Collections.Generic;
namespace Mivoza.Pdf.NetStandard
{
    internal class PdfCatalog : PdfCosDictionaryContainer
    {
        internal PdfCatalog()
        {
        }

        internal PdfCatalog(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Whether the entries of a read catalog are loaded from the file when first used.
        /// </summary>
        internal bool LoadOnDemand { get; set; }

        internal Dictionary<IIndirectObject, bool> CollectIndirectObjects()
        {
            // An explicit stack keeps deep nesting from using the call stack.
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(this);
            // Only the keys matter here; every value stored is true.
            Dictionary<IIndirectObject, bool> result = new Dictionary<IIndirectObject, bool>();
            while (stack.Count > 0)
            {
                PdfCosObject pdfCosObject = stack.Pop();
                PdfCosObjectType type = pdfCosObject.Type;
                switch (type)
                {
                    // Indirect-object wrappers (such as a stream's /Length number) are recorded, not
                    // expanded; streams are Cos containers, whose dictionaries the next case expands.
                    case PdfCosObjectType.CosContainer:
                        {
                            PdfCosIndirectObject indirectObject = pdfCosObject as PdfCosIndirectObject;
                            if (!result.ContainsKey(indirectObject))
                            {
                                result[indirectObject] = true;
                            }
                            break;
                        }
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
                            // Checking before expanding is what ends cycles. For example, catalog
                            // → /Pages node → /Kids array → page → /Parent leads back to the
                            // /Pages node, which is already recorded and so is not pushed again.
                            if (!result.ContainsKey(pdfCosDictionaryContainer))
                            {
                                result[pdfCosDictionaryContainer] = true;
                                string[] keys2 = pdfCosDictionaryContainer.Keys;
                                for (int j = 0; j < keys2.Length; j++)
                                {
                                    pdfCosObject = pdfCosDictionaryContainer[keys2[j]];
                                    PdfCosObjectType type2 = pdfCosObject.Type;
                                    // Children of these three kinds are always pushed. Arrays and
                                    // plain dictionaries are never recorded, so one reached twice
                                    // is searched twice. Names, numbers, strings, nulls and
                                    // IndirectReference entries are skipped. A Cos container may
                                    // still be pushed twice before it is popped, and the check
                                    // above handles that.
                                    if (type2 == PdfCosObjectType.Array || type2 == PdfCosObjectType.CosContainer || type2 == PdfCosObjectType.Dictionary)
                                    {
                                        stack.Push(pdfCosObject);
                                    }
                                    else if (type2 == PdfCosObjectType.Cos && !result.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
                                    {
                                        stack.Push(pdfCosObject);
                                    }
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
                            // A plain dictionary is not added to the result; it is only searched
                            // for containers nested inside it.
                            string[] keys = pdfCosDictionary.Keys;
                            for (int k = 0; k < keys.Length; k++)
                            {
                                pdfCosObject = pdfCosDictionary[keys[k]];
                                PdfCosObjectType type3 = pdfCosObject.Type;
                                if (type3 == PdfCosObjectType.Array || type3 == PdfCosObjectType.CosContainer || type3 == PdfCosObjectType.Dictionary)
                                {
                                    stack.Push(pdfCosObject);
                                }
                                else if (type3 == PdfCosObjectType.Cos && !result.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
                                {
                                    stack.Push(pdfCosObject);
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
                            // Array elements follow the same rule for pushing children as
                            // dictionary entries.
                            for (int i = 0; i < pdfCosArray.Length; i++)
                            {
                                pdfCosObject = pdfCosArray[i];
                                PdfCosObjectType type4 = pdfCosObject.Type;
                                if (type4 == PdfCosObjectType.Array || type4 == PdfCosObjectType.CosContainer || type4 == PdfCosObjectType.Dictionary)
                                {
                                    stack.Push(pdfCosObject);
                                }
                                else if (type4 == PdfCosObjectType.Cos && !result.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
                                {
                                    stack.Push(pdfCosObject);
                                }
                            }
                            break;
                        }
                }
            }
            return result;
        }

        /// <summary>
        /// Same walk as CollectIndirectObjects, but starting from a page and refusing to enter other /Page or
        /// /Pages nodes, so the result holds only what this page uses rather than the whole page
        /// tree reached through /Parent.
        /// </summary>
        internal Dictionary<IIndirectObject, bool> CollectPageObjects(PdfCosDictionary page)
        {
            Stack<PdfCosObject> stack = new Stack<PdfCosObject>();
            stack.Push(page);
            // Clearing the start page's /Type through the indexer lets it pass the /Page filter
            // below; it is restored at the end.
            page[PdfNames.Type] = null;
            Dictionary<IIndirectObject, bool> result = new Dictionary<IIndirectObject, bool>();
            while (stack.Count > 0)
            {
                PdfCosObject pdfCosObject = stack.Pop();
                PdfCosObjectType type = pdfCosObject.Type;
                switch (type)
                {
                    case PdfCosObjectType.CosContainer:
                        {
                            PdfCosIndirectObject indirectObject = pdfCosObject as PdfCosIndirectObject;
                            if (!result.ContainsKey(indirectObject))
                            {
                                result[indirectObject] = true;
                            }
                            break;
                        }
                    case PdfCosObjectType.Cos:
                        {
                            PdfCosDictionaryContainer pdfCosDictionaryContainer = pdfCosObject as PdfCosDictionaryContainer;
                            string value = pdfCosDictionaryContainer.CleanPath("/Type", "");
                            // Nodes whose /Type reads /Page or /Pages are neither recorded nor
                            // expanded. This keeps the parent reached through /Parent, other pages
                            // and the rest of the tree out of the result. For example, a font
                            // reached through /Resources is recorded, while the /Pages parent is
                            // not.
                            if (!(value == "/Page") && !(value == "/Pages"))
                            {
                                if (!result.ContainsKey(pdfCosDictionaryContainer))
                                {
                                    result[pdfCosDictionaryContainer] = true;
                                    string[] keys2 = pdfCosDictionaryContainer.Keys;
                                    for (int j = 0; j < keys2.Length; j++)
                                    {
                                        pdfCosObject = pdfCosDictionaryContainer[keys2[j]];
                                        PdfCosObjectType type2 = pdfCosObject.Type;
                                        if (type2 == PdfCosObjectType.Array || type2 == PdfCosObjectType.CosContainer || type2 == PdfCosObjectType.Dictionary)
                                        {
                                            stack.Push(pdfCosObject);
                                        }
                                        else if (type2 == PdfCosObjectType.Cos && !result.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
                                        {
                                            stack.Push(pdfCosObject);
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Dictionary:
                        {
                            PdfCosDictionary pdfCosDictionary = pdfCosObject as PdfCosDictionary;
                            string[] keys = pdfCosDictionary.Keys;
                            for (int k = 0; k < keys.Length; k++)
                            {
                                pdfCosObject = pdfCosDictionary[keys[k]];
                                PdfCosObjectType type3 = pdfCosObject.Type;
                                if (type3 == PdfCosObjectType.Array || type3 == PdfCosObjectType.CosContainer || type3 == PdfCosObjectType.Dictionary)
                                {
                                    stack.Push(pdfCosObject);
                                }
                                else if (type3 == PdfCosObjectType.Cos && !result.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
                                {
                                    stack.Push(pdfCosObject);
                                }
                            }
                            break;
                        }
                    case PdfCosObjectType.Array:
                        {
                            PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
                            for (int i = 0; i < pdfCosArray.Length; i++)
                            {
                                pdfCosObject = pdfCosArray[i];
                                PdfCosObjectType type4 = pdfCosObject.Type;
                                if (type4 == PdfCosObjectType.Array || type4 == PdfCosObjectType.CosContainer || type4 == PdfCosObjectType.Dictionary)
                                {
                                    stack.Push(pdfCosObject);
                                }
                                else if (type4 == PdfCosObjectType.Cos && !result.ContainsKey(pdfCosObject as PdfCosDictionaryContainer))
                                {
                                    stack.Push(pdfCosObject);
                                }
                            }
                            break;
                        }
                }
            }
            // The entry is set to /Page whatever value it held before the call.
            page[PdfNames.Type] = PdfNames.Page;
            return result;
        }
    }
}
