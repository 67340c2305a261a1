/*
 * Declares a drawable container that holds child drawables and records, plus transformations keyed
 * by StaticPropInfo that are kept apart from the local ones. Transformations are read back as a
 * SortedDictionary, so they enumerate in StaticPropInfo order. They can also be read as a combined
 * SKMatrix, which is nullable and may carry no value.
 */
using System;
using System.Collections.Generic;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.Transformations;
using SkiaSharp;

namespace SketchChim.SCDrawables.Containers
{
	public interface ICBase : ISCDrawable
	{
		Boolean Centered { get; }
		ViewType VType { set; }
		SKMatrix Matrix { get; }

		void ResetTransformations(StaticPropInfo? which, bool alsoLokal = false);
		void ResetLokalTransformations();

		void SetTransformation(ISCTransformation toadd, StaticPropInfo which);
		void SetLokalTransformation(ISCTransformation toadd, StaticPropInfo which);
		void SetRotation (float val, StaticPropInfo which, bool add = false);

		/// <summary>
		/// pos and preventDoubleAdd are optional, so a plain call passes no position and false for
		/// preventDoubleAdd.
		/// </summary>
		void AddToDrawables (ISCDrawable drawable, int? pos = null, bool preventDoubleAdd = false);
		void ClearDrawables<T>();
		void ClearDrawables();

		void RemoveDrawables(List<ISCDrawable> list);
		void RemoveDrawable (ISCDrawable iscd);
		void RemoveDrawable (int iscd);
		void SetChildren (List<ISCDrawRecord> children);

		ISCBaseDrawableData GetHandler (ViewType vt = ViewType.Auto);
		SortedDictionary<StaticPropInfo, ISCTransformation> GetTransformationDictionary();
		ISCTransformation GetTransformation ();
		ISCTransformation GetLokalTransformation ();
		SKMatrix? GetTransformationMatrix ();

		List<T> GetDrawables<T>();
		List<T> FindDrawables<T>();
		List<ISCDrawable> GetDrawables();

		SCSize GetSize(ViewType vt = ViewType.Auto);
	}
}
