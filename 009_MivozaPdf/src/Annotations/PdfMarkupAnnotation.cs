using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf.Annotations
{
	/// <summary>
	/// Represents a markup annotation that is used to mark up PDF documents as an aid to the collaborative process of reviewing a document.
	/// </summary>
	public class PdfMarkupAnnotation : PdfAnnotation
	{
		/// <summary>
		/// This reference is set only through InReplyTo; the dictionary constructor does not read
		/// it from /IRT.
		/// </summary>
		private PdfAnnotation m_inReplyTo;

		/// <summary>
		/// Initializes a new instance of the PdfMarkupAnnotation class.
		/// </summary>
		protected PdfMarkupAnnotation()
		{
			// New markup annotations are stamped with the current local time.
			AnnotationDictionary[PdfNames.CreationDate] = new PdfCosString(PdfStringHelper.FormatPdfDate(DateTime.Now));
			// The subject defaults to the name of the concrete runtime type.
			Subject = this.GetType().Name;
		}

		/// <summary>
		/// Initializes a new instance of the PdfMarkupAnnotation class that represents existing annotation dictionary.
		/// </summary>
		/// <param name="cosDictionary"></param>
		internal PdfMarkupAnnotation(PdfCosDictionary cosDictionary) : base(cosDictionary)
		{
		}

		/// <summary>
		/// Gets or sets the annotation's opacity value.
		/// </summary>
		virtual public double Opacity
		{
			get
			{
				// A stored /CA outside 0 to 1 is clamped on read, with 1 when missing.
				double opacity = AnnotationDictionary.AttachTemplate("/CA", 1.0);

				if (opacity > 1)
				{
					opacity = 1;
				}

				if (opacity < 0)
				{
					opacity = 0;
				}

				return opacity;
			}

			set
			{
				// The comparison uses the clamped stored value, so setting 1.5 when the stored
				// value is already 1 leaves everything unchanged.
				if (Opacity != value)
				{
					if (value > 1)
					{
						value = 1;
					}

					if (value < 0)
					{
						value = 0;
					}

					AnnotationDictionary[PdfNames.CA] = new PdfCosNumber(value);
					// The appearance is rebuilt so the new opacity shows.
					CreateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the annotation author.
		/// </summary>
		public string Author
		{
			get
			{
				return AnnotationDictionary.CleanPath("/T", "");
			}

			set
			{
				if (value != Author)
				{
					AnnotationDictionary[PdfNames.T] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets the text representing a short description of the subject being addressed by an annotation.
		/// </summary>
		public string Subject
		{
			get
			{
				return AnnotationDictionary.CleanPath("/Subj", "");
			}

			set
			{
				if (value != Subject)
				{
					AnnotationDictionary[PdfNames.Subj] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// The parent annotation, to which the current annotation will serve as the reply.
		/// </summary>
		public PdfAnnotation InReplyTo
		{
			get
			{
				return m_inReplyTo;
			}

			set
			{
				if (value != InReplyTo)
				{
					m_inReplyTo = value;
					if (m_inReplyTo == null)
					{
						AnnotationDictionary[PdfNames.IRT] = null;
						// Removing the parent also removes the reply type.
						AnnotationDictionary[PdfNames.RT] = null;
					}
					else
					{
						AnnotationDictionary[PdfNames.IRT] = value.AnnotationDictionary;
						// A reply is hidden because it is displayed through its parent.
						Hidden = true;

						// An existing reply type is kept; /R is used only when none is set.
						if (AnnotationDictionary[PdfNames.RT] == null)
						{
							AnnotationDictionary[PdfNames.RT] = PdfNames.R;
						}

						if (AnnotationDictionary[PdfNames.Rect] == null)
						{
							// A reply without its own rectangle takes the parent's rectangle
							// entry.
							AnnotationDictionary[PdfNames.Rect] = m_inReplyTo.AnnotationDictionary[PdfNames.Rect];
						}
					}
				}
			}
		}
	}
}
