/*
 * A tree of transformations keyed by property identifier and sorted by the paint order of one view
 * type. Values are nested SCTransformation or SCTransRotScale instances, or null. The matrix is
 * the product of every non-null entry, taken in key order for STANDARD and in the opposite
 * direction for REVERSE. An optional Lokal key holds a nested sub-tree for local changes.
 * SetTransformation merges into an existing entry or adds a new one, and GetClone copies the whole
 * tree with one order flag.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SketchChim.Transformations
{
    public class SCTransformation : SCBaseTransformation, ISCTransformationDictionary, ISCTransformation
    {  
        /// <summary>
        /// The key order comes from the comparer given when the dictionary is created. Resort
        /// rebuilds the dictionary with the paint-order comparer for Vt.
        /// </summary>
        [JsonProperty]
        SortedDictionary<StaticPropInfo, ISCTransformation> transformations { get; set; }

        /// <summary>
        /// Sums the angles of every non-null entry, recursing into sub-trees. Entries of 30 and 15
        /// degrees give 45.
        /// </summary>
        public float GetCombinedRotation()
        {
            float rot = 0;
            foreach (KeyValuePair<StaticPropInfo, ISCTransformation> t in transformations.Where(x=>x.Value!=null))
            {              
                rot += t.Value.GetCombinedRotation();
            }
            return rot;
        }

        public ViewType? Vt { get; set; }

        [JsonConstructor]
        public SCTransformation() { }

        /// <summary>
        /// Does nothing without a dictionary or a view type. Otherwise it moves every entry into a
        /// new dictionary that uses the paint-order comparer, resorting nested dictionaries on the
        /// way. Add throws if two keys compare equal under the new comparer.
        /// </summary>
        public void Resort()
        {
            if (transformations != null && this.Vt.HasValue)
            {
                SortedDictionary<StaticPropInfo, ISCTransformation> localcopy = transformations;
                transformations = new SortedDictionary<StaticPropInfo, ISCTransformation>(new PaintOrderComparer(Vt.Value));
                foreach (KeyValuePair<StaticPropInfo, ISCTransformation> t in localcopy)
                {
                    if(t.Value is ISCTransformationDictionary icd)
                    {
                        icd.Resort();
                    }                  
                    transformations.Add(t.Key, t.Value);
                }
            }
        }

        /// <summary>
        /// Reuses the source's comparer and clones each value with the given order. Null values
        /// stay null.
        /// </summary>
        public SCTransformation(SCTransformation sct, TRANSFORMATIONORDER order) : base(order)
        {
            Vt = sct.Vt;
            Lokal = sct.Lokal;
            transformations = new SortedDictionary<StaticPropInfo, ISCTransformation>(sct?.transformations?.Comparer);
            foreach (KeyValuePair<StaticPropInfo, ISCTransformation> t in sct.transformations)
            {
                transformations.Add(t.Key, t.Value?.GetClone(order));
            }
        }

        /// <summary>
        /// Key of the nested local sub-tree, or null when this level has none.
        /// </summary>
        [JsonProperty]
        private StaticPropInfo? Lokal { get; set; }

        /// <summary>
        /// When spi is given, a fresh sub-tree is stored under it. That sub-tree is built with a
        /// null spi, so it gets no local entry of its own. Exceptions are logged, and the object
        /// may then be left half-built.
        /// </summary>
        public SCTransformation(ViewType vt, StaticPropInfo? spi, TRANSFORMATIONORDER order = TRANSFORMATIONORDER.STANDARD) : base(order)
        {
            try
            {
                Vt = vt;
                Lokal = spi;
                transformations = new SortedDictionary<StaticPropInfo, ISCTransformation>(new PaintOrderComparer(vt));
                if (Lokal != null)
                {
                    transformations[Lokal.Value] = new SCTransformation(vt,null, order);
                }

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }


        public override SKMatrix GetTransformationMatrix()
        {
            SKMatrix matrix = SKMatrix.CreateIdentity();       
            if (order == TRANSFORMATIONORDER.STANDARD)
            {
                // Iterating keys A < B < C in reverse gives M = C·B·A, so A is applied to a point
                // first and C last.
                foreach (KeyValuePair<StaticPropInfo, ISCTransformation> t in transformations.Reverse())
                {
                    if (t.Value != null)
                    {
                        SKMatrix.PreConcat(ref matrix, t.Value.GetTransformationMatrix());
                    }
                }
            }
            else if (order == TRANSFORMATIONORDER.REVERSE)
            {
                // Forward iteration gives A'·B'·C'. With REVERSE children from GetClone this is
                // (C·B·A)⁻¹.
                foreach (KeyValuePair<StaticPropInfo, ISCTransformation> t in transformations)
                {
                    if (t.Value != null)
                    {
                        SKMatrix.PreConcat(ref matrix, t.Value.GetTransformationMatrix());
                    }
                }
            }
            return matrix;
        }

        /// <summary>
        /// A null transformation is ignored. For an existing key, the transformation is merged into
        /// the current value with the same key, which lets a nested tree insert it at its own
        /// level. An existing key whose value is null or this object is left alone. A missing key
        /// gets the incoming object itself, stored by reference.
        /// </summary>
        public void SetTransformation(ISCTransformation transformation, StaticPropInfo where)
        {
            try
            {
                if (transformation == null) return;
                if (transformations.ContainsKey(where))
                {
                    if (transformations[where] != null && transformations[where] != this)
                    {
                        transformations[where].SetTransformation(transformation, where);
                    }
                }

                if (!transformations.ContainsKey(where))
                {
                    transformations[where] = transformation;
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        /// <summary>
        /// Does nothing unless the local key is set and present. Otherwise the change goes into the
        /// local sub-tree, not into this level.
        /// </summary>
        public void SetLokalTransformation(ISCTransformation transformation, StaticPropInfo where)
        {
            try
            {
                if(Lokal==null || !transformations.ContainsKey(Lokal.Value))
                {
                    return;
                }
            
                transformations[Lokal.Value].SetTransformation(transformation, where);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
        }

        public ISCTransformation GetClone(TRANSFORMATIONORDER order)
        {
            return new SCTransformation(this, order);
        }

        /// <summary>
        /// With alsoLokal, the local sub-tree is emptied first. A null which removes every key
        /// except Lokal. A given key is removed even if it is Lokal.
        /// </summary>
        public void ResetTransformations(StaticPropInfo? which, bool alsoLokal = false)
        {
            if(alsoLokal)
            {
                ResetLokalTransformations();
            }

            if (which == null)  
            {
                // Reverse() reads all keys into a buffer before yielding the first one, so
                // removing entries inside the loop does not disturb the enumeration.
                foreach (StaticPropInfo spi in transformations.Keys.Reverse())
                {
                    if (spi != Lokal)
                    {
                        transformations.Remove(spi);
                    }
                }
            }
            else 
            {
                transformations.Remove(which.Value);          
            }
        }

        public void ResetLokalTransformations()
        {
            // Replaces the sub-tree with a new empty one that has the same view type and order.
            if (Lokal != null)
                transformations[Lokal.Value] = new SCTransformation(Vt.Value, null, order);
        }

        public ISCTransformation GetLocalTransformation()
        {
            if(Lokal != null)
            {
                // If the local key has been removed, the dictionary indexer throws
                // KeyNotFoundException.
                return transformations[Lokal.Value];
            }
            return null;
        }

        public ISCTransformation GetTransformation(StaticPropInfo which)
        {
            try
            {
                if (transformations.ContainsKey(which))
                {
                    return transformations[which];
                }

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.ERROR);
            }
           
            return null;
        }

        /// <summary>
        /// Returns the live dictionary, so changes made by the caller change this tree.
        /// </summary>
        public SortedDictionary<StaticPropInfo, ISCTransformation> GetDictionary()
        {
            return transformations;
        }

        /// <summary>
        /// This level's keys come first, in key order, followed by each child's keys. For keys A
        /// and L, where L's sub-tree holds B, the result is A, L, B.
        /// </summary>
        public List<StaticPropInfo> GetTypes(bool recursive = true)
        {
            List<StaticPropInfo> ret = new List<StaticPropInfo>();
            ret.AddRange(transformations.Keys.ToList());
            if (recursive)
            {
                foreach (ISCTransformation t in transformations?.Values.Where(x => x != null))
                {
                    ret.AddRange(t.GetTypes(recursive));
                }
            }
            return ret;
        }

        /// <summary>
        /// Only passes the identifier to each child; this level's own keys stay. In the leaf
        /// SCTransRotScale objects this resets the order to STANDARD.
        /// </summary>
        public void RemoveType(StaticPropInfo spi)
        {
            foreach (ISCTransformation t in transformations?.Values)
            {
                t?.RemoveType(spi);
            }
        }
    }
}
