/*
 * Declares the full contract for a record drawn on the canvas. It builds on ISCBaseDrawRec for
 * drawing and hit testing, on ISCBaseRecord, and on INotifyPropertyChanged so that observers can
 * see property changes. Its members cover lifecycle steps (init, creation from a template, save
 * preparation, deletion), per-view state keyed by ViewType, property and picker lookup by name,
 * and geometry queries such as size, paths and inverse points. Many queries take a nullable
 * ViewType that defaults to null, which leaves the choice of view to the implementation.
 */
using MhEntityFramework;
using PDF.Parser.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using MDPlattformAdapter;
using SketchChim.Interfaces.IPlatformAdapters;

namespace SketchChim.Records
{
	public interface ISCDrawRecord : ISCBaseDrawRec, INotifyPropertyChanged, ISCBaseRecord
	{
		bool InBearbeitung { get; set; }
		bool GotRestored { get; set; }
		bool GetsDragged { get; set; }
		bool Drawn { get; }
		Rectangle BoundingBox { get; set; }
		/// <summary>
		/// Both parent links are set-only. The parent is read back through GetParent with a
		/// ViewType.
		/// </summary>
		ISCDrawRecord ParentAufriss { set; }
		ISCDrawRecord ParentGrundriss { set; }
		ViewProperty GrundrissVP { get; }
		ViewProperty AufrissVP { get; }

		void InitRecord ();
		void ViewChanged (ViewType type, Zoom zoom);


		void CreateFromTemplate(SCPoint skp, ISCDrawRecord reference, ISCPaintedViewData pvd,
									List<SCProperty> templateProps);

		void AddToLokalTranslation(SCPoint toadd, ViewType? vt = null);
		void AddDrawable(ISCDrawable d, ViewType vt);
		void PrepareSave();
		void RefreshProperties();
		void RefreshReferenceProperties();
		void SetInitialized();
		void RefreshBeforeDraw(ISCVisibleMenu selectedMenu);
		void ForceRedraw();
		void SetInView(ViewType vt, bool invisible, bool withSubRecords = true);
		void OnDeletion();
		void AfterDeletion();
		void SetNotNew();
		void OnImageArrival(Interfaces.ISCDrawables.ISCSkiaImage skiaimage);
		void OnDeselect();
		Object InterpretToDB(Object val, SCProperty from);
		Boolean ValidatePickerValue(SCPicker myPicker, SCValueDescriptor newChosen);
		void OnDrop(SCPoint point);
		bool GetDragAndDrop(ViewType? vt = null);
		bool IsParentDrawn();

		/// <summary>
		/// This overload places the descriptor at a given index. The overload below has no index,
		/// and its replace parameter defaults to true.
		/// </summary>
		bool AddProperty(SCPropertyDescriptor propDescriptor, bool replace, int index);
		bool AddProperty(SCPropertyDescriptor propDescriptor, bool replace = true);
		bool IsInvisible(ViewType vp);
		bool ButtonFunction(SCProperty dataContext);
		bool Overlap(ISCDrawRecord otherRecord);
		bool Move(SCPoint movedPoint);
		bool MouseMoveWithActiveMenu(SCPoint movedPoint);
		bool IsOnUI (ViewType? vt = null);

		int? GetId();
		String GetDummyName ();
		String GetMeaningfulName();
		String GetMeaningfulArtikel();
		List<ISCDrawRecord> GetChildren ();
		ViewProperty CurrentViewProperty();
		SKMatrix GetFinalMatrix();

		SCDrawables.SCCClickmarker AddClickMarkerContainer (ViewType vt);
		StaticPropInfo GetDummyPropInfoType();
		StaticPropInfo GetPropInfoType();
		SCSize GetSize (ViewType vp);
		/// <summary>
		/// Defaults to MATRIXTYPE.FINAL, the only member that enum declares.
		/// </summary>
		SCPoint GetInversePoint(SCPoint pin, ViewType? vt = null, MATRIXTYPE type = MATRIXTYPE.FINAL);
		List<SCPoint> GetPath(ViewType vp, out SCDrawables.Paths.ISCPathTraceable drawable);
		/// <summary>
		/// The generic form returns the traced drawable already typed as T, which must implement
		/// ISCPathTraceable.
		/// </summary>
		List<SCPoint> GetPath<T>(ViewType vp, out T ipath) where T : SCDrawables.Paths.ISCPathTraceable;

		Transformations.ISCTransformation GetTransformation(ViewType? vt = null);

		List<T> FindDrawables<T>(ViewType? vt = null);
		SCBaseRecord GetDBOwner();
		ISCDrawRecord GetParent (ViewType vt = ViewType.None);
		SCProperty GetProperty (String name);
		SCPicker GetPicker (String name);
		List<SCProperty> PropertyList();
		List<T> GetDrawables<T>(ViewType? vt);

	}
}
