/*
 * Wraps one page dictionary and keeps its typed view in step with that dictionary. It reads the
 * page boxes and rejects a malformed MediaBox or CropBox. On a read page it brackets the existing
 * content streams between a context drawn underneath and one drawn on top. It builds the
 * annotation, field and optional content group collections and flattens widgets into a content
 * layer. It writes the page's objects through the document's writer in a numbering pass followed
 * by a writing pass, then shrinks the dictionary to /Parent, /Resources and /Type. Every box,
 * rotation and size setter writes the matching dictionary entry and gives each live graphics
 * context the visible box, which is CropBox when present and MediaBox otherwise.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.OptionalContent;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Spatial;

namespace Mivoza.Pdf {
	/// <summary>
	/// Represents single page of the Pdf document.
	/// </summary>
	public class PdfPage : PdfContentStreamContainer {
		bool _isClone;
		PdfFixedDocument _document;
		PdfAnnotationCollection _annotations;
		PdfFieldCollection _fields;
		/// <summary>
		/// Context returned by Graphics; it always points at either _graphicsOverContent or
		/// _imageDrawingContext.
		/// </summary>
		PdfPageGraphics _drawingContext;
		/// <summary>
		/// Created only by ReadPageContent; its streams come before the page's own content, so what
		/// is drawn here ends up beneath it.
		/// </summary>
		PdfPageGraphics _imageDrawingContext;
		/// <summary>
		/// Its streams come after the page's content, so drawing here lands on top.
		/// </summary>
		PdfPageGraphics _graphicsOverContent;
		/// <summary>
		/// Non-null once construction finishes, because GetBoxes and the public constructor both
		/// fall back to a 612 by 792 box.
		/// </summary>
		PdfStandardRectangle _mediaBox;
		/// <summary>
		/// Null when the page has no CropBox; code then uses _mediaBox as the visible area.
		/// </summary>
		PdfStandardRectangle _cropBox;
		PdfStandardRectangle _artBox;
		PdfStandardRectangle _trimBox;
		PdfStandardRectangle _bleedBox;
		/// <summary>
		/// Stays null unless the dictionary holds a /VP array or the Viewports setter assigns a
		/// value.
		/// </summary>
		PdfViewportCollection _viewports;
		PdfOptionalContentGroupCollection _optionalContentGroups;

		/// <summary>
		/// The annotations collection is only created here; GetAnnotations must be called
		/// afterwards to fill it, and it needs _fields too when any annotation is a widget.
		/// </summary>
		internal PdfPage(PdfCosDictionaryContainer pageDictionary, bool readContent, bool hasAnnotations, bool hasFields) : base(pageDictionary) {
			// Must run before ReadPageContent, which passes _cropBox or _mediaBox to SetPageBox on
			// both new contexts.
			GetBoxes(ContentStreamContainer);

			if (readContent == true) {
				ReadPageContent();
			}

			if (hasAnnotations == true) {
				_annotations = new PdfAnnotationCollection(this);
			}

			if (hasFields == true) {
				_fields = new PdfFieldCollection(null);
				_fields.PdfPage = this;
			}

			PdfCosArray viewports = pageDictionary[PdfNames.VP] as PdfCosArray;

			if (viewports != null) {
				_viewports = new PdfViewportCollection(viewports);
			}

			// Created empty; GetOptionalContentGroupUsage fills it from the page resources.
			_optionalContentGroups = new PdfOptionalContentGroupCollection();
		}

		/// <summary>
		/// Initialize <see cref="PdfPage"/>.
		/// </summary>
		public PdfPage() : base(new PdfCosDictionaryContainer()) {
			// A new page gets only the over-content context, so SetGraphicsPosition has no effect
			// on it and Graphics always draws into these three streams.
			_graphicsOverContent = new PdfPageGraphics(this);
			ContentStreamContainer[PdfNames.Type] = PdfNames.Page;
			ContentStreamContainer[PdfNames.Resources] = new PdfCosDictionary();
			ContentStreamContainer[PdfNames.Contents] = new PdfCosArray();

			((PdfCosArray)ContentStreamContainer[PdfNames.Contents]).Add(_graphicsOverContent.Begin);
			((PdfCosArray)ContentStreamContainer[PdfNames.Contents]).Add(_graphicsOverContent.Start);
			((PdfCosArray)ContentStreamContainer[PdfNames.Contents]).Add(_graphicsOverContent.End);
			// 612 by 792 points is 8.5 by 11 inches at 72 points per inch; going through the
			// property also writes /MediaBox into the dictionary.
			MediaBox = new PdfStandardRectangle(0, 0, 612, 792);
			_graphicsOverContent.SetPageBox(_cropBox != null ? _cropBox : _mediaBox);
			_drawingContext = _graphicsOverContent;
			_annotations = new PdfAnnotationCollection(this);
			_fields = new PdfFieldCollection(null);
			_fields.PdfPage = this;
			_optionalContentGroups = new PdfOptionalContentGroupCollection();
		}

		internal bool IsClone {
			get {
				return _isClone;
			}
			set {
				_isClone = value;
			}
		}

		/// <summary>
		/// Each box comes from PdfPageHelper.GetInheritedAttribute. A MediaBox or CropBox whose
		/// array does not hold exactly four numbers throws PdfInvalidDataException. ArtBox, TrimBox
		/// and BleedBox with any other length are silently left null.
		/// </summary>
		void GetBoxes(PdfCosDictionaryContainer pageDictionary) {
			PdfCosArray mediaBox = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.MediaBox) as PdfCosArray;

			if (mediaBox != null) {
				if (mediaBox.Length == 4) {
					_mediaBox = new PdfStandardRectangle(mediaBox);
				} else {
					throw new PdfInvalidDataException("Invalid page definition. MediaBox array has not 4 elements.");
				}
			} else {
				// At this point in the internal constructor no graphics context exists yet, so the
				// setter only stores the box and writes the /MediaBox entry.
				MediaBox = new PdfStandardRectangle(0, 0, 612, 792);
			}

			// A missing CropBox leaves _cropBox null, so the media box becomes the visible area.
			PdfCosArray cropBox = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.CropBox) as PdfCosArray;

			if (cropBox != null) {
				if (cropBox.Length == 4) {
					_cropBox = new PdfStandardRectangle(cropBox);
				} else {
					throw new PdfInvalidDataException("Invalid page definition. CropBox array has not 4 elements.");
				}
			}

			PdfCosArray artBox = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.ArtBox) as PdfCosArray;

			if (artBox != null && artBox.Length == 4) {
				_artBox = new PdfStandardRectangle(artBox);
			}

			PdfCosArray trimBox = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.TrimBox) as PdfCosArray;

			if (trimBox != null) {
				if (trimBox.Length == 4) {
					_trimBox = new PdfStandardRectangle(trimBox);
				}
			}

			PdfCosArray bleedBox = PdfPageHelper.GetInheritedAttribute(pageDictionary, PdfNames.BleedBox) as PdfCosArray;

			if (bleedBox != null) {
				if (bleedBox.Length == 4) {
					_bleedBox = new PdfStandardRectangle(bleedBox);
				}
			}
		}

		/// <summary>
		/// The argument is a dictionary holding the default configuration under /D. An absent ON
		/// array makes every group On. A present ON array turns on only the groups it lists; the
		/// others keep the state the group was created with. OFF is applied after ON, so it wins:
		/// with ON=[A] and OFF=[A,B], both A and B end up Off. A group listed in the Locked array
		/// is marked Locked.
		/// </summary>
		internal void GetOptionalContentGroupUsage(PdfCosDictionary pageDictionary) {
			PdfCosArray on = null;
			PdfCosArray off = null;
			PdfCosArray lockedOptionalContentGroups = null;

			if (pageDictionary != null) {
				PdfCosDictionary oc = pageDictionary[PdfNames.D] as PdfCosDictionary;

				if (oc != null) {
					on = oc[PdfNames.ON] as PdfCosArray;
					off = oc[PdfNames.OFF] as PdfCosArray;
					lockedOptionalContentGroups = oc[PdfNames.Locked] as PdfCosArray;
				}
			}

			PdfCosDictionary resources = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resources != null) {
				PdfCosDictionary properties = resources[PdfNames.Properties] as PdfCosDictionary;

				if (properties != null) {
					// The collection accepts additions only while AllowChanges is true, and it is
					// set back to false after the loop, so callers get a collection they cannot
					// change.
					_optionalContentGroups.AllowChanges = true;

					foreach (string key in properties.Keys) {
						PdfCosDictionaryContainer container = properties[key] as PdfCosDictionaryContainer;

						if (container != null) {
							// The type is compared with its leading slash, so only /OCG entries
							// become groups and other property entries are skipped.
							if (container.GetKeyValueAsString(PdfNames.Type, "") == "/OCG") {
								PdfOptionalContentGroup ocg = new PdfOptionalContentGroup(container);
								_optionalContentGroups.Add(ocg);

								if (on != null) {
									for (int i = 0; i < on.Length; i++) {
										if (RefersTo(on[i], container)) {
											ocg.DefaultState = PdfOptionalContentGroupDefaultState.On;
										}
									}
								} else {
									ocg.DefaultState = PdfOptionalContentGroupDefaultState.On;
								}

								if (off != null) {
									for (int i = 0; i < off.Length; i++) {
										if (RefersTo(off[i], container)) {
											ocg.DefaultState = PdfOptionalContentGroupDefaultState.Off;
										}
									}
								}

								if (lockedOptionalContentGroups != null) {
									for (int i = 0; i < lockedOptionalContentGroups.Length; i++) {
										if (RefersTo(lockedOptionalContentGroups[i], container)) {
											ocg.Locked = true;
										}
									}
								}
							}
						}
					}

					_optionalContentGroups.AllowChanges = false;
				}
			}
		}

		/// <summary>
		/// Whether an entry of an optional content configuration names the group: the group
		/// itself in a document read whole, or a reference to its object number.
		/// </summary>
		static bool RefersTo(PdfCosObject item, PdfCosDictionaryContainer container) {
			PdfCosReference reference = item as PdfCosReference;
			// Only the object number is compared; a reference's generation number plays no part in
			// the match.
			return item == container || (reference != null && reference.ObjectNumber == container.OriginalObjectNumber);
		}

		/// <summary>
		/// Brings /Contents into array form. A missing entry becomes an empty array; a single
		/// stream or reference is wrapped in a one-item array. Any other value is replaced by an
		/// empty array.
		/// </summary>
		internal void ReadPageContent() {
			PdfCosArray contents = null;

			if (ContentStreamContainer[PdfNames.Contents] == null) {
				contents = new PdfCosArray();
				ContentStreamContainer[PdfNames.Contents] = contents;
			} else {
				contents = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;
			}

			if (contents == null) {
				contents = new PdfCosArray();
				PdfCosStream contentItemetStream = ContentStreamContainer[PdfNames.Contents] as PdfCosStream;

				if (contentItemetStream != null) {
					contents.Add(contentItemetStream);
				} else {
					PdfCosReference reference = ContentStreamContainer[PdfNames.Contents] as PdfCosReference;

					if (reference != null) {
						contents.Add(reference);
					}
				}

				ContentStreamContainer[PdfNames.Contents] = contents;
			}

			_imageDrawingContext = new PdfPageGraphics(this);
			_graphicsOverContent = new PdfPageGraphics(this);

			_graphicsOverContent.GraphicsState.StrokeColorSpace = null;
			_graphicsOverContent.GraphicsState.FillColorSpace = null;

			// The page's content is bracketed by q and Q, so any state it leaves behind
			// (transform, clipping, colours) is restored before the over-content streams run.
			PdfCosStream beginStream = new PdfCosStream();
			beginStream["/MIVOZA.Pdf:Type"] = new PdfCosName("/PageEnvelope");
			beginStream.InternalStream = new PdfBlockStream();
			beginStream.ToggleDrive = true;
			FileWriter.WriteString(beginStream.InternalStream, " q\n");
			contents.Insert(0, beginStream);
			PdfCosStream endStream = new PdfCosStream();
			endStream.InternalStream = new PdfBlockStream();
			endStream.ToggleDrive = true;
			FileWriter.WriteString(endStream.InternalStream, " Q\n");
			contents.Add(endStream);

			// Final order in /Contents: image Begin, Start and End, then q, then the original
			// streams, then Q, then over-content Begin, Start and End.
			contents.Insert(0, _imageDrawingContext.Begin);
			contents.Insert(1, _imageDrawingContext.Start);
			contents.Insert(2, _imageDrawingContext.End);
			contents.Add(_graphicsOverContent.Begin);
			contents.Add(_graphicsOverContent.Start);
			contents.Add(_graphicsOverContent.End);
			_imageDrawingContext.SetPageBox(_cropBox != null ? _cropBox : _mediaBox);
			_graphicsOverContent.SetPageBox(_cropBox != null ? _cropBox : _mediaBox);

			// A read page starts by drawing over its existing content; SetGraphicsPosition can
			// switch to the underlying context.
			_drawingContext = _graphicsOverContent;
		}

		/// <summary>
		/// Only entries that are dictionaries are handled; any other item in /Annots is skipped.
		/// </summary>
		internal void GetAnnotations() {
			PdfCosArray annots = ContentStreamContainer[PdfNames.Annots] as PdfCosArray;

			if (annots == null) {
				return;
			}

			for (int i = 0; i < annots.Length; i++) {
				PdfAnnotation annotation = null;
				PdfCosDictionary annotationDictionary = annots[i] as PdfCosDictionary;

				if (annotationDictionary != null) {
					// Every annotation's /P is pointed at this page dictionary.
					annotationDictionary[PdfNames.P] = ContentStreamContainer;
					string subType = annotationDictionary.GetNameValue("/Subtype", "");

					// A widget is first looked up in the fields collection, so the annotation and
					// the field widget can be one object; when none is found, a generic annotation
					// is created from the dictionary.
					if (subType == "/Widget") {
						annotation = _fields.GetWidget(annotationDictionary);
					}

					if (annotation == null) {
						annotation = PdfAnnotation.CreateFromDictionary(annotationDictionary);
					}

					_annotations.Add(annotation);
					// Clears the dirty flag set by the /P write above, so loading alone leaves the
					// dictionary unmarked.
					annotationDictionary.IsDirty = false;
				}
			}
		}

		/// <summary>
		/// Each widget annotation is resolved to its field dictionary and turned into a field. The
		/// annotation slot is then replaced by the field's first widget, so the annotation list and
		/// the field collection share that widget.
		/// </summary>
		internal void UpdateFields() {
			for (int i = 0; i < _annotations.Count; i++) {
				if (_annotations[i].AnnotationDictionary.GetNameValue("/Subtype", "") == "/Widget") {
					PdfCosDictionary annotationDictionary = FormFieldHelper.ResolveInherited(_annotations[i].AnnotationDictionary);

					if (annotationDictionary != null) {
						PdfField field = FormFieldHelper.CreateField(annotationDictionary, true);
						_annotations[i] = (PdfAnnotation)field.Widgets[0];
						_fields.Add(field);
					}
				}
			}
		}

		/// <summary>
		/// Expects /Contents to be an array, which ReadPageContent and the public constructor both
		/// guarantee. A stream marked /FormFieldsLayer is reused; if several are present, the last
		/// one wins.
		/// </summary>
		internal void FlattenFields() {
			PdfCosStream contentStream = null;
			bool newContentArray = true;

			if (ContentStreamContainer != null) {
				PdfCosArray contentArray = ContentStreamContainer[PdfNames.Contents] as PdfCosArray;

				for (int i = 0; i < contentArray.Length; i++) {
					PdfCosStream content = contentArray[i] as PdfCosStream;

					if (content != null && content.GetNameValue("/XFPdf:Type", "") == "/FormFieldsLayer") {
						contentStream = content;
						newContentArray = false;
					}
				}

				if (contentStream == null) {
					contentStream = new PdfCosStream();
					contentStream["/XFPdf:Type"] = new PdfCosName("/FormFieldsLayer");
					contentStream.InternalStream = new PdfBlockStream();
				}

				bool addFieldIteration = false;

				// j is not advanced after a removal, because Remove shifts the next item into slot
				// j.
				for (int j = 0; j < _annotations.Count;) {
					PdfFieldWidget widget = _annotations[j] as PdfFieldWidget;

					if (widget != null) {
						// Only visible widgets are drawn into the fields layer; every widget is
						// removed from the annotations whether drawn or not.
						if (widget.Visibility == PdfFieldWidgetVisibility.Visible) {
							widget.WriteAppearance(contentStream.InternalStream);
							addFieldIteration = true;
						}

						_annotations.Remove(widget);
					} else {
						j++;
					}
				}

				// Every widget has been taken out of the annotations, so the field collection is
				// emptied to match.
				_fields.Clear();

				// A new layer is added only if at least one widget was drawn; an existing layer is
				// already in the array.
				if (addFieldIteration && newContentArray == true) {
					contentArray.Add(contentStream);
				}
			}
		}

		/// <summary>
		/// Font subsets in the page resources are finished first; then every annotation has its
		/// appearance created.
		/// </summary>
		internal void DeActivateAnnotations() {
			PdfCosDictionary resourceDictionary = ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (resourceDictionary != null) {
				PdfPageHelper.FinishSubsetFonts(resourceDictionary);
			}

			if (_annotations != null) {
				for (int i = 0; i < _annotations.Count; i++) {
					_annotations[i].CreateAppearance();
				}
			}
		}

		internal override void ResetPdfCoordinateSystem() {
			// Works on whichever context _drawingContext points to at the time of the call, so
			// switching with SetGraphicsPosition between Reset and Restore changes a different
			// Start stream.
			PageVisualTransforms.RemoveData(_drawingContext.Start.InternalStream);
		}

		internal override void RestoreVisualCoordinateSystem() {
			PageVisualTransforms.AddData(_drawingContext.Start.InternalStream);
			PdfStandardRectangle box = _cropBox != null ? _cropBox : _mediaBox;
			// The visible box and the normalised rotation are passed along with the transform
			// data.
			PageVisualTransforms.SetPageData(_drawingContext.Start.InternalStream, box.LLX, box.LLY, box.URX, box.URY, Rotation);
		}

		/// <summary>
		/// Clears image XObject entries and recurses into the /Resources of every XObject stream.
		/// For example, images used by a form XObject that the page draws are cleared too.
		/// </summary>
		void RemoveImages(PdfCosDictionary resources) {
			if (resources != null) {
				PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

				if (xObjects != null) {
					foreach (string key in xObjects.Keys) {
						PdfCosStream content = xObjects[key] as PdfCosStream;

						if (content != null) {
							if (content.GetKeyValueAsString(PdfNames.Subtype, "") == "/Image") {
								xObjects[key] = null;
							}

							PdfCosDictionary form = content[PdfNames.Resources] as PdfCosDictionary;

							if (form != null) {
								RemoveImages(form);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the page definition as content stream container.
		/// </summary>
		public PdfCosDictionary CosDictionary => contentStreamContainer;

		/// <summary>
		/// Gets or sets the document which includes the page.
		/// </summary>
		public PdfFixedDocument Document {
			get {
				return _document;
			}
			internal set {
				_document = value;
			}
		}

		/// <summary>
		/// Gets collection of page annotations.
		/// </summary>
		public PdfAnnotationCollection Annotations => _annotations;

		/// <summary>
		/// Gets collection of page interactive form fields.
		/// </summary>
		public PdfFieldCollection Fields => _fields;

		/// <summary>
		/// Gets drawing context of the page.
		/// </summary>
		public PdfPageGraphics Graphics {
			// Returns null-free as long as the page was constructed; the internal setter below
			// only ever drops the underlying image context.
			get {
				return _drawingContext;
			}
			internal set {
				// Only a null assignment while the image context is active has any effect: drawing
				// moves to the over-content context, and from then on SetGraphicsPosition does
				// nothing. Every other assignment is ignored.
				if (_drawingContext == _imageDrawingContext && value == null) {
					_drawingContext = _graphicsOverContent;
					_imageDrawingContext = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets MediaBox of the page in Cartesian coordinates.
		/// </summary>
		public PdfStandardRectangle MediaBox {
			get {
				return _mediaBox;
			}
			set {
				// MediaBox can never be cleared, which keeps _mediaBox usable as the fallback
				// visible area.
				if (value == null) {
					throw new ArgumentNullException(nameof(MediaBox), "MediaBox cannot be null.");
				}

				if (_mediaBox != value) {
					_mediaBox = value;
					ContentStreamContainer[PdfNames.MediaBox] = _mediaBox.Array;
				}

				// When a crop box exists, it defines the visible area, so the contexts are left
				// unchanged.
				if (_cropBox == null) {
					if (_graphicsOverContent != null) {
						_graphicsOverContent.SetPageBox(_mediaBox);
					}

					if (_imageDrawingContext != null) {
						_imageDrawingContext.SetPageBox(_mediaBox);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets CropBox of the page in Cartesian coordinates.
		/// </summary>
		public PdfStandardRectangle CropBox {
			get {
				return _cropBox;
			}
			set {
				if (value == null) {
					// Clearing the crop box removes /CropBox, so the media box becomes the visible
					// area again.
					ContentStreamContainer.RemoveResource("/CropBox");
					_cropBox = value;
				} else if (_cropBox != value) {
					_cropBox = value;
					ContentStreamContainer[PdfNames.CropBox] = _cropBox.Array;
				}

				// The contexts are refreshed even when the value is unchanged.
				if (_graphicsOverContent != null) {
					_graphicsOverContent.SetPageBox(_cropBox != null ? _cropBox : _mediaBox);
				}

				if (_imageDrawingContext != null) {
					_imageDrawingContext.SetPageBox(_cropBox != null ? _cropBox : _mediaBox);
				}
			}
		}

		/// <summary>
		/// Gets or sets ArtBox of the page in Cartesian coordinates.
		/// </summary>
		public PdfStandardRectangle ArtBox {
			get {
				return _artBox;
			}
			set {
				// ArtBox, TrimBox and BleedBox only affect the dictionary; they never reach the
				// graphics contexts.
				if (value == null) {
					ContentStreamContainer.RemoveResource("/ArtBox");
					_artBox = value;
					return;
				}

				if (_artBox != value) {
					_artBox = value;
					ContentStreamContainer[PdfNames.ArtBox] = _artBox.Array;
				}
			}
		}

		/// <summary>
		/// Gets or sets TrimBox of the page in Cartesian coordinates.
		/// </summary>
		public PdfStandardRectangle TrimBox {
			get {
				return _trimBox;
			}
			set {
				if (value == null) {
					ContentStreamContainer.RemoveResource("/TrimBox");
					_trimBox = value;
					return;
				}

				if (_trimBox != value) {
					_trimBox = value;
					ContentStreamContainer[PdfNames.TrimBox] = _trimBox.Array;
				}
			}
		}

		/// <summary>
		/// Gets or sets BleedBox of the page in Cartesian coordinates.
		/// </summary>
		public PdfStandardRectangle BleedBox {
			get {
				return _bleedBox;
			}
			set {
				if (value == null) {
					ContentStreamContainer.RemoveResource("/BleedBox");
					_bleedBox = value;
					return;
				}

				if (_bleedBox != value) {
					_bleedBox = value;
					ContentStreamContainer[PdfNames.BleedBox] = _bleedBox.Array;
				}
			}
		}

		/// <summary>
		/// Gets or sets the visible width of the page in the rotated coordinate system with x-axis increasing direction to the right and y-axis increasing downwards.
		/// </summary>
		public double Width {
			get {
				int rotationAngle = Math.Abs(Rotation);

				PdfStandardRectangle visibleArea = CropBox;

				if (visibleArea == null) {
					visibleArea = MediaBox;
				}

				// With a rotation of 90 or 270 the box height is the visible width. For example, a
				// 612 by 792 box rotated 90 gives Width 792 and Height 612.
				switch (rotationAngle) {
					case 0:
					case 180:
						return visibleArea.Width;
				}

				return visibleArea.Height;
			}
			set {
				if (value <= 0) {
					throw new ArgumentOutOfRangeException(nameof(Width));
				}

				int rotationAngle = Math.Abs(Rotation);
				// For 90 or 270 the visible width maps onto the box height, so a Width of 500 on a
				// page rotated 270 sets the height of both boxes to 500.
				bool change = (rotationAngle == 90 || rotationAngle == 270);
				PdfStandardRectangle visibileArea = CropBox;

				if (visibileArea == null) {
					// Without a crop box a copy of the media box is used, and assigning it below
					// gives the page an explicit CropBox.
					visibileArea = new PdfStandardRectangle(_mediaBox.LLX, _mediaBox.LLY, _mediaBox.URX, _mediaBox.URY);
				}

				if (change) {
					visibileArea.Height = value;
					_mediaBox.Height = value;
				} else {
					visibileArea.Width = value;
					_mediaBox.Width = value;
				}

				// Goes through the CropBox setter, so /CropBox is written and both contexts
				// receive the new visible box.
				CropBox = visibileArea;
			}
		}

		/// <summary>
		/// Gets or sets the visible height of the page in the rotated coordinate system with x-axis increasing direction to the right and y-axis increasing downwards.
		/// </summary>
		public double Height {
			get {
				int rotationAngle = Math.Abs(Rotation);

				PdfStandardRectangle visibleArea = CropBox;

				if (visibleArea == null) {
					visibleArea = MediaBox;
				}

				switch (rotationAngle) {
					case 0:
					case 180:
						return visibleArea.Height;
				}

				return visibleArea.Width;
			}
			set {
				if (value <= 0) {
					throw new ArgumentOutOfRangeException(nameof(Height));
				}

				int rotationAngle = Math.Abs(Rotation);
				// Mirrors the Width setter: with a rotation of 90 or 270 a new Height changes the
				// width of both boxes.
				bool change = (rotationAngle == 90 || rotationAngle == 270);
				PdfStandardRectangle visibileArea = CropBox;

				if (visibileArea == null) {
					visibileArea = new PdfStandardRectangle(_mediaBox.LLX, _mediaBox.LLY, _mediaBox.URX, _mediaBox.URY);
				}

				if (change) {
					visibileArea.Width = value;
					_mediaBox.Width = value;
				} else {
					visibileArea.Height = value;
					_mediaBox.Height = value;
				}

				CropBox = visibileArea;
			}
		}

		/// <summary>
		/// Gets or sets the page rotation.
		/// </summary>
		public int Rotation {
			get {
				// Normalises /Rotate into the range 0 to 359: -90 reads as 270 and 450 reads as
				// 90.
				int rotation = ContentStreamContainer.GetKeyValueAsInteger("/Rotate", 0);

				while (rotation < 0) {
					rotation += 360;
				}
				
				while (rotation >= 360) {
					rotation -= 360;
				}

				return rotation;
			}

			set {
				// Only these four values are accepted; -90 throws here even though the getter
				// normalises a stored -90 to 270.
				if (value == 0 || value == 90 || value == 180 || value == 270) {
					// Compared with the normalised current value, so nothing is written when the
					// rotation is unchanged.
					if (Rotation != value) {
						ContentStreamContainer["/Rotate"] = new PdfCosNumber(value);

						if (_graphicsOverContent != null) {
							_graphicsOverContent.SetPageBox(_cropBox != null ? _cropBox : _mediaBox);
						}

						if (_imageDrawingContext != null) {
							_imageDrawingContext.SetPageBox(_cropBox != null ? _cropBox : _mediaBox);
						}
					}

					return;
				}

				throw new ArgumentOutOfRangeException(nameof(Rotation));
			}
		}

		/// <summary>
		/// Gets or sets a collection of page viewports.
		/// </summary>
		public PdfViewportCollection Viewports {
			get {
				return _viewports;
			}
			set {
				_viewports = value;

				// A null collection stores null under /VP instead of an array.
				if (_viewports != null) {
					CosDictionary[PdfNames.VP] = _viewports.CosArray;
				} else {
					CosDictionary[PdfNames.VP] = null;
				}
			}
		}

		/// <summary>
		/// Gets or sets Optional Content Groups within the page.
		/// </summary>
		public PdfOptionalContentGroupCollection OptionalContentGroups {
			get {
				return _optionalContentGroups;
			}
			internal set {
				_optionalContentGroups = value;
			}
		}

		/// <summary>
		/// Sets the position where the all drawings associated with this page will be printed.
		/// </summary>
		public void SetGraphicsPosition(PdfPageGraphicsPosition graphicsPosition) {
			// Only pages whose content was read have an image context; on any other page this call
			// does nothing. Any position other than OverExistingPageContent selects the context
			// drawn beneath the existing content.
			if (_imageDrawingContext != null) {
				_drawingContext = (graphicsPosition == PdfPageGraphicsPosition.OverExistingPageContent) ? _graphicsOverContent : _imageDrawingContext;
			}
		}

		/// <summary>
		/// Save the page to the underlying stream.
		/// </summary>
		public void Save() {
			// Requires the page to belong to a document and PdfDocument.BeginSave to have been
			// called.
			if (_document == null) {
				throw new InvalidOperationException("The page must be included in a document before it can be saved.");
			}

			if (_document.WriterInternal == null) {
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the page.");
			}

			// Collects the objects reachable from this page dictionary, and then uses them in two
			// passes: numbering first, then writing.
			Dictionary<IIndirectObject, bool> mem = _document.QuotePlugin.DocumentCatalog.CollectPageObjects(contentStreamContainer);

			//Assign object numbers to corresponding dictionaries and save the objects.
			long nextObjectNumber = _document.WriterInternal.NextObjectNumber;

			// When each object takes one number, starting at 10 with three objects gives them 10,
			// 11 and 12, leaves nextObjectNumber at 13, and passes 12 to StartSecondaryRun.
			foreach (KeyValuePair<IIndirectObject, bool> pair in mem) {
				nextObjectNumber = pair.Key.AssignObjectNumber(_document.WriterInternal, nextObjectNumber);
			}

			_document.WriterInternal.StartSecondaryRun(nextObjectNumber - 1);

			foreach (KeyValuePair<IIndirectObject, bool> pair in mem) {
				PdfCosDictionaryContainer dictionary = pair.Key as PdfCosDictionaryContainer;

				if (dictionary != null) {
					PdfCosName type = dictionary[PdfNames.Type] as PdfCosName;

					// Font and FontDescriptor dictionaries are numbered in the first pass but
					// skipped when writing here.
					if (type != null && (type.Value == "/FontDescriptor" || type.Value == "/Font")) {
						continue;
					}
				}

				pair.Key.Write(_document.WriterInternal, pair.Key.Number);
			}

			_document.WriterInternal.NextObjectNumber = nextObjectNumber;

			//Clear all annots and fields.
			_annotations = null;
			// After saving, Annotations and Fields return null.
			_fields = null;

			//Remove page graphics.
			_imageDrawingContext = null;
			_graphicsOverContent = null;

			//Save resources and parent dictionaries.
			PdfCosDictionary store = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
			// Taken before Clear so the page can still point to its parent and resources
			// afterwards.
			PdfCosObject parent = contentStreamContainer[PdfNames.Parent];

			//Clear the page dictionary.
			contentStreamContainer.Clear();

			//Restore resource and parent dictionaries.
			contentStreamContainer[PdfNames.Parent] = parent;
			contentStreamContainer[PdfNames.Resources] = store;
			contentStreamContainer[PdfNames.Type] = PdfNames.Page;

			//Disable the saved images.
			RemoveImages(store);
		}

		/// <summary>
		/// Save the page images to the underlying stream.
		/// </summary>
		public void SaveImages() {
			if (_document == null) {
				throw new InvalidOperationException("The page must be included in a document before images can be saved.");
			}

			if (_document.WriterInternal == null) {
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the images.");
			}

			// A list, not a dictionary: the objects reachable from every stream in the page's
			// /XObject resources are gathered, and the list is kept in that order.
			List<IIndirectObject> mem = new List<IIndirectObject>();
			PdfCosDictionary store = contentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

			if (store != null) {
				PdfCosDictionary xObjects = store[PdfNames.XObject] as PdfCosDictionary;

				if (xObjects != null) {
					foreach (string key in xObjects.Keys) {
						PdfCosStream stream = xObjects[key] as PdfCosStream;

						if (stream != null) {
							foreach (KeyValuePair<IIndirectObject, bool> pair in _document.QuotePlugin.DocumentCatalog.CollectPageObjects(stream)) {
								mem.Add(pair.Key);
							}
						}
					}
				}
			}

			//Assign object numbers to corresponding dictionaries and save the objects.
			long nextObjectNumber = _document.WriterInternal.NextObjectNumber;

			for (int j = 0; j < mem.Count; j++) {
				nextObjectNumber = mem[j].AssignObjectNumber(_document.WriterInternal, nextObjectNumber);
			}

			_document.WriterInternal.StartSecondaryRun(nextObjectNumber - 1);

			for (int j = 0; j < mem.Count; j++) {
				mem[j].Write(_document.WriterInternal, mem[j].Number);
			}

			_document.WriterInternal.NextObjectNumber = nextObjectNumber;

			// Each stream written here has its data released afterwards.
			for (int j = 0; j < mem.Count; j++) {
				PdfCosStream stream = mem[j] as PdfCosStream;
				if (stream != null) {
					stream.InternalStream = null;
				}
			}
		}

		/// <summary>
		/// Save the page graphics to the underlying stream.
		/// </summary>
		public void SaveGraphics() {
			if (_document == null) {
				throw new InvalidOperationException("The page must be included in a document before images can be saved.");
			}

			if (_document.WriterInternal == null) {
				throw new InvalidOperationException("Save procedure must be initiated using PdfDocument.BeginSave before saving the images.");
			}

			long nextObjectNumber = _document.WriterInternal.NextObjectNumber;
			// Expects /Contents to be an array; only streams with a /Filter entry are numbered and
			// written, and unfiltered streams stay in memory.
			PdfCosArray contents = contentStreamContainer[PdfNames.Contents] as PdfCosArray;

			for (int i = 0; i < contents.Length; i++) {
				PdfCosStream content = contents[i] as PdfCosStream;

				if (content != null && content[PdfNames.Filter] != null) {
					nextObjectNumber = content.AssignStreamObjectNumber(_document.WriterInternal, nextObjectNumber);
				}
			}

			_document.WriterInternal.StartSecondaryRun(nextObjectNumber - 1);

			//Save graphics data.
			for (int i = 0; i < contents.Length; i++) {
				PdfCosStream content = contents[i] as PdfCosStream;

				if (content != null) {
					if (content[PdfNames.Filter] != null) {
						content.Save(_document.WriterInternal, content.ReferenceNumber);
						// The stream's data is released once it has been written.
						content.InternalStream = null;
					}
				}
			}

			_document.WriterInternal.NextObjectNumber = nextObjectNumber;
		}

		/// <summary>
		/// Converts Visual Point to Standard Point.
		/// </summary>
		/// <param name="point">Visual Point to convert.</param>
		public PdfPoint ConvertVisualPointToStandardPoint(PdfPoint point) {
			return PdfPageHelper.ConvertVisualPointToStandard(point, this);
		}

		/// <summary>
		/// Converts Standard Point to Visual Point.
		/// </summary>
		/// <param name="point">Standard Point to convert.</param>
		public PdfPoint ConvertStandardPointToVisualPoint(PdfPoint point) {
			return PdfPageHelper.ConvertStandardPointToVisual(point, this);
		}

		/// <summary>
		/// Converts Visual Rectangle to Standard Rectangle.
		/// </summary>
		/// <param name="visualRectangle">Visual Rectangle to convert.</param>
		public PdfStandardRectangle ConvertVisualRectangleToStandardRectangle(PdfVisualRectangle visualRectangle) {
			PdfPoint p1 = ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left, visualRectangle.Top));
			PdfPoint p2 = ConvertVisualPointToStandardPoint(new PdfPoint(visualRectangle.Left + visualRectangle.Width, visualRectangle.Top + visualRectangle.Height));
			// Converts two opposite corners and takes the minimum and maximum of each axis, so the
			// result is valid even when the mapping flips an axis: corners mapped to (100,782) and
			// (300,762) give LL (100,762) and UR (300,782).
			return new PdfStandardRectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Max(p1.X, p2.X), Math.Max(p1.Y, p2.Y));
		}

		/// <summary>
		/// Converts Standard Rectangle to Visual Rectangle.
		/// </summary>
		/// <param name="standardRectangle">Standard Rectangle to convert.</param>
		public PdfVisualRectangle ConvertStandardRectangleToVisualRectangle(PdfStandardRectangle standardRectangle) {
			PdfPoint p1 = ConvertStandardPointToVisualPoint(standardRectangle.LL);
			PdfPoint p2 = ConvertStandardPointToVisualPoint(standardRectangle.UR);
			// The left and top come from the smaller converted coordinates; the width and height
			// are absolute differences, so they are never negative.
			return new PdfVisualRectangle(Math.Min(p1.X, p2.X), Math.Min(p1.Y, p2.Y), Math.Abs((p2.X - p1.X)), Math.Abs((p2.Y - p1.Y)));
		}
	}
}
