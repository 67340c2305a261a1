using System;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.NetStandard;


namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Push-button widget that mirrors its caption, icon, highlight mode and rollover/down
	/// appearances into the widget dictionary and redraws its normal appearance whenever one of
	/// them changes.
	/// </summary>
	public class PdfPushButtonWidget : PdfFieldWidget
	{
		private PdfAnnotationAppearance rolloverAppearance;

		private PdfAnnotationAppearance downAppearance;

		private PdfFormXObject icon;

		private PdfSize iconSize;

		/// <summary>
		/// Creates a new instance of the <see cref="PdfPushButtonWidget"/> class.
		/// </summary>
		public PdfPushButtonWidget()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="PdfPushButtonWidget"/> class from the specified <see cref="PdfCosDictionary"/>.
		/// </summary>
		/// <param name="dictionary">PdfCosDictionary that specifies the wiget annotation.</param>
		internal PdfPushButtonWidget(PdfCosDictionary dictionary)
			: base(dictionary)
		{
		}

		internal PdfPushButtonField ToggleCondition
		{
			get
			{
				return Field as PdfPushButtonField;
			}
		}

		/// <summary>
		/// Gets or sets an appearance stream to be displayed when the mouse pointer is moved
		/// into the annotation's active area.
		/// </summary>
		public PdfAnnotationAppearance RolloverAppearance
		{
			get
			{
				return rolloverAppearance;
			}
			set
			{
				if (rolloverAppearance != value)
				{
					rolloverAppearance = value;
					if (rolloverAppearance != null)
					{
						PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
						if (dictionary == null)
						{
							dictionary = new PdfCosDictionary();
							AnnotationDictionary[PdfNames.AP] = dictionary;
						}
						// The rollover look is stored under /R in the /AP dictionary, next to the
						// normal /N and down /D entries.
						dictionary[PdfNames.R] = rolloverAppearance.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary dictionary2 = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
						if (dictionary2 != null)
						{
							dictionary2[PdfNames.R] = null;
							// When the last entry is removed, the emptied /AP dictionary is
							// dropped instead of being left behind empty.
							if (dictionary2.Count == 0)
							{
								AnnotationDictionary[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets an appearance stream to be displayed when the mouse button is pressed or held down
		/// inside the annotation's active area.
		/// </summary>
		public PdfAnnotationAppearance DownAppearance
		{
			get
			{
				return downAppearance;
			}
			set
			{
				if (downAppearance != value)
				{
					downAppearance = value;
					if (downAppearance != null)
					{
						PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
						if (dictionary == null)
						{
							dictionary = new PdfCosDictionary();
							AnnotationDictionary[PdfNames.AP] = dictionary;
						}
						// The down look is stored under /D in the /AP dictionary; the
						// empty-dictionary cleanup below works the same way as for rollover.
						dictionary[PdfNames.D] = downAppearance.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary dictionary2 = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
						if (dictionary2 != null)
						{
							dictionary2[PdfNames.D] = null;
							if (dictionary2.Count == 0)
							{
								AnnotationDictionary[PdfNames.AP] = null;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="PdfPushButtonHighlightMode"/> value, specifying the visual effect to be used
		/// when the mouse button is pressed or held down inside its active area.
		/// </summary>
		public PdfPushButtonHighlightMode HighlightMode
		{
			get
			{
				PdfPushButtonHighlightMode result = PdfPushButtonHighlightMode.None;
				string highlight;
				highlight = AnnotationDictionary.CleanPath("/H", "");
				// The stored name keeps its leading slash, so the values compared here are "/I",
				// "/O" and "/P". Any other value, or a missing one, reads back as None.
				if (highlight == "/I")
				{
					result = PdfPushButtonHighlightMode.Invert;
				}
				else
				{
					if (highlight == "/O")
					{
						result = PdfPushButtonHighlightMode.Outline;
					}
					else
					{
						if (highlight == "/P")
						{
							result = PdfPushButtonHighlightMode.Push;
						}
					}
				}
				return result;
			}
			set
			{
				// Only the first letter of the enum name is written, so Invert becomes /I, Outline
				// /O and Push /P. This only round-trips if each member name starts with a
				// different letter.
				AnnotationDictionary[PdfNames.H] = new PdfCosName("/" + value.ToString().Substring(0, 1));
			}
		}

		/// <summary>
		/// Gets or sets the text with which the annotation's icon is labeled.
		/// </summary>
		public string Caption
		{
			get
			{
				string result = "";
				PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
				if (dictionary != null)
				{
					result = dictionary.CleanPath("/CA", "");
				}
				return result;
			}
			set
			{
				// A null or empty caption removes /CA instead of storing an empty string. The
				// appearance is redrawn either way.
				if (!string.IsNullOrEmpty(value))
				{
					PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (dictionary == null)
					{
						dictionary = new PdfCosDictionary();
						AnnotationDictionary[PdfNames.MK] = dictionary;
					}
					dictionary[PdfNames.CA] = new PdfCosString(value);
				}
				else
				{
					PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (dictionary != null)
					{
						dictionary[PdfNames.CA] = null;
						if (dictionary.Count == 0)
						{
							AnnotationDictionary[PdfNames.MK] = null;
						}
					}
				}
				CreateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets the icon to be displayed within the annotation rectangle.
		/// </summary>
		public PdfFormXObject Icon
		{
			get
			{
				return icon;
			}
			set
			{
				if (icon != value)
				{
					icon = value;
					if (icon != null)
					{
						// The icon's own size is taken only when no size is set yet or the set
						// size is 0 by 0, so an explicit IconSize survives an icon change.
						if (iconSize == null || (iconSize.Height == 0 && iconSize.Width == 0))
						{
							iconSize = new PdfSize(icon.Width, icon.Height);
						}
						PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
						if (dictionary == null)
						{
							dictionary = new PdfCosDictionary();
							AnnotationDictionary[PdfNames.MK] = dictionary;
						}
						dictionary[PdfNames.I] = value.ContentStreamContainer;
					}
					else
					{
						PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
						if (dictionary != null)
						{
							dictionary[PdfNames.I] = null;
							if (dictionary.Count == 0)
							{
								AnnotationDictionary[PdfNames.MK] = null;
							}
						}
					}
					CreateAppearance();
				}
			}
		}


		/// <summary>
		/// Gets or sets the size at which the icon is drawn within the annotation rectangle.
		/// If not specified, the size of the icon is used.
		/// </summary>
		public PdfSize IconSize
		{
			get
			{
				return iconSize;
			}
			set
			{
				if (iconSize != value)
				{
					iconSize = value;
					CreateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the appearance of the icon.
		/// </summary>
		public PdfPushButtonIconLayout IconLayout
		{
			get
			{
				PdfPushButtonIconLayout result = PdfPushButtonIconLayout.NoIcon;
				PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
				if (dictionary != null)
				{
					// A missing /TP entry reads as 0, and so does a missing /MK dictionary, which
					// reads as NoIcon.
					result = (PdfPushButtonIconLayout)dictionary.EditMenu("/TP", 0);
				}
				return result;
			}
			set
			{
				// The setter compares against the stored layout, so setting the current value
				// neither writes /TP nor triggers a redraw.
				if (IconLayout != value)
				{
					PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (dictionary == null)
					{
						dictionary = new PdfCosDictionary();
						AnnotationDictionary[PdfNames.MK] = dictionary;
					}
					dictionary[PdfNames.TP] = new PdfCosNumber((int)value);
					CreateAppearance();
				}
			}
		}

		/// <summary>
		/// Gets or sets the widget horizontal text alignment.
		/// </summary>
		public PdfStringHorizontalAlign Align
		{
			get
			{
				// A missing /Q entry defaults to 1.
				return (PdfStringHorizontalAlign)AnnotationDictionary.EditMenu("/Q", 1);
			}
			set
			{
				if (value != Align)
				{
					AnnotationDictionary[PdfNames.Q] = new PdfCosNumber((int)value);
					CreateAppearance();
				}
			}
		}

		/// <summary>
		/// Rebuilds the cached appearance and icon wrappers from the /AP and /MK streams of a
		/// loaded dictionary. Only stream entries are wrapped; anything else is left unset.
		/// </summary>
		internal override void LoadAppearance()
		{
			base.LoadAppearance();
			PdfCosDictionary dictionary = AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
			if (dictionary != null)
			{
				PdfCosStream v = dictionary[PdfNames.N] as PdfCosStream;
				if (v != null)
				{
					appearance = new PdfAnnotationAppearance(v);
				}
				PdfCosStream v2 = dictionary[PdfNames.R] as PdfCosStream;
				if (v2 != null)
				{
					rolloverAppearance = new PdfAnnotationAppearance(v2);
				}
				PdfCosStream v3 = dictionary[PdfNames.D] as PdfCosStream;
				if (v3 != null)
				{
					downAppearance = new PdfAnnotationAppearance(v3);
				}
			}
			PdfCosDictionary dictionary2 = AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
			if (dictionary2 != null)
			{
				PdfCosStream v = dictionary2[PdfNames.I] as PdfCosStream;
				if (v != null)
				{
					icon = new PdfFormXObject(v);
					iconSize = new PdfSize(icon.Width, icon.Height);
				}
			}
		}

		internal override void CreateAppearance()
		{
			// No appearance is generated while this flag on the rectangle is set.
			if (AnnotationRectangle.IsEmpty)
			{
				return;
			}
			PdfStandardRectangle rect = AnnotationRectangle;
			int angle = Rotation;
			double width = rect.Width;
			double height = rect.Height;
			// For quarter-turn rotations the appearance box swaps width and height, so a 100 by 20
			// field rotated 90 degrees gets a 20 by 100 appearance.
			switch (angle)
			{
			case 90:
			case 270:
			case -90:
			case -270:
			{
				double t = width;
				width = height;
				height = t;
				break;
			}
			}
			NormalAppearance = new PdfAnnotationAppearance(width, height);
			NormalAppearance.Graphics.ClearContent();
			PdfCosArray matrix = GetRotationMatrix();
			// The matrix has to be attached before drawing so the content fits the rotated box.
			appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			DrawAppearance(appearance, "/N");
		}

		private void DrawAppearance(PdfAnnotationAppearance targetAppearance, string appearanceName)
		{
			double width = targetAppearance.Width;
			double height = targetAppearance.Height;
			DrawBackground(targetAppearance);
			// Returns the border insets in the order left, bottom, right, top. The flag requests
			// the pressed (/D) variant of the border.
			double[] border = InsertDisk(targetAppearance, appearanceName == "/D");
			ContentStreamWriter.Rectangle(targetAppearance.Graphics.ContentStream.InternalStream, border[0], border[1], width - border[0] - border[2], height - border[1] - border[3], 0d);
			ContentStreamWriter.ClipNonZero(targetAppearance.Graphics.ContentStream.InternalStream);
			string text = Caption;
			// Without a font, or without both caption and icon, only the border and background are
			// drawn. Text resources, icon and Graphics.CompressAndClose are all skipped.
			if (Font != null && (!string.IsNullOrEmpty(text) || icon != null))
			{
				PdfFont fontToUse = appearanceFont ?? Font;
				fontToUse.MarkUsedCharacters(text);
				PdfCosDictionary resources = targetAppearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
				if (resources == null)
				{
					resources = new PdfCosDictionary();
					targetAppearance.ContentStreamContainer[PdfNames.Resources] = resources;
				}
				PdfCosDictionary fonts = resources[PdfNames.Font] as PdfCosDictionary;
				if (fonts == null)
				{
					fonts = new PdfCosDictionary();
					resources[PdfNames.Font] = fonts;
				}
				// The font has to be registered in the appearance's own /Resources, so that the Tf
				// operator emitted below resolves when the stream is rendered on its own.
				fonts[fontToUse.FontName] = fontToUse.FontDictionary;
				PdfCosArray procset = new PdfCosArray();
				procset.Add(PdfNames.PDF);
				procset.Add(PdfNames.Text);
				procset.Add(PdfNames.ImageC);
				procset.Add(PdfNames.ImageB);
				procset.Add(PdfNames.ImageI);
				resources[PdfNames.ProcSet] = procset;
				PdfTokenWriter.WriteString(targetAppearance.Graphics.ContentStream.InternalStream, "BT\n");
				string fontString = BuildDefaultAppearance(fontToUse, TextColor);
				// A font size of 0 means auto size. Here it is fixed at 10 and the font string is
				// rebuilt, so the stream never carries a zero size.
				if (fontToUse.Size == 0)
				{
					fontToUse.Size = 10;
					fontString = BuildDefaultAppearance(fontToUse, TextColor);
				}
				PdfTokenWriter.WriteString(targetAppearance.Graphics.ContentStream.InternalStream, fontString + "\n");
				// Vertical centring uses Font, not fontToUse. For a height of 20 and a value of 8,
				// y = 6. A negative result is clamped to 1.
				double y = (height - Font.ScaledAscent)/2;
				if (y < 0)
				{
					y = 1;
				}
				// This default x applies only when Align matches none of the cases below.
				double x = (width - (border[0] + 2) - (border[1] + 2) - Font.GetTextWidth(text))/2;
				switch (Align)
				{
				case PdfStringHorizontalAlign.Left:
				case PdfStringHorizontalAlign.Justified:
					// Left and justified text start at twice the left inset, and never less than
					// 2.
					x = Math.Max(border[0]*2, 2);
					break;
				case PdfStringHorizontalAlign.Center:
					x = (width - Font.GetTextWidth(text))/2;
					break;
				case PdfStringHorizontalAlign.Right:
					x = width - (border[2] + 2) - Font.GetTextWidth(text);
					break;
				}
				// The icon is drawn only when both dimensions of iconSize are positive. In the
				// text-and-icon layouts the text position x or y is shifted to make room for it.
				// This stream runs y up, but DrawFormXObject takes a top-down frame, so the icon is
				// placed by its top edge with a negative height to stand upright.
				if (icon != null)
				{
					if (iconSize.Width > 0)
					{
						if (iconSize.Height > 0)
						{
							switch (IconLayout)
							{
							case PdfPushButtonIconLayout.IconTop:
							{
								// Icon and text are centred as a stack. For a height of 40, text
								// height 8 and icon height 20, iconY = 6 and the text baseline
								// lands at 27, 1 above the icon.
								double iconY = (height - Font.ScaledAscent - iconSize.Height)/2;
								targetAppearance.Graphics.DrawFormXObject(icon, (targetAppearance.Width - iconSize.Width) / 2, iconY + iconSize.Height, iconSize.Width, -iconSize.Height);
								y = iconY + iconSize.Height + 1;
								break;
							}
							case PdfPushButtonIconLayout.IconBottom:
							{
								double iconY = (height - Font.ScaledAscent - iconSize.Height)/2 + Font.ScaledAscent + 1;
								targetAppearance.Graphics.DrawFormXObject(icon, (targetAppearance.Width - iconSize.Width) / 2, iconY + iconSize.Height, iconSize.Width, -iconSize.Height);
								y = iconY - Font.ScaledAscent;
								break;
							}
							case PdfPushButtonIconLayout.IconLeft:
							{
								double iconY = (height - iconSize.Height)/2;
								switch (Align)
								{
								case PdfStringHorizontalAlign.Left:
								case PdfStringHorizontalAlign.Justified:
									targetAppearance.Graphics.DrawFormXObject(icon, x, iconY + iconSize.Height, iconSize.Width, -iconSize.Height);
									x = x + iconSize.Width + 1;
									break;
								case PdfStringHorizontalAlign.Center:
									// For centred text, the icon takes half its width from the
									// text's left edge and the text moves right by the other half
									// plus 1.
									targetAppearance.Graphics.DrawFormXObject(icon, x - iconSize.Width/2, iconY + iconSize.Height, iconSize.Width, -iconSize.Height);
									x = x + iconSize.Width/2 + 1;
									break;
								case PdfStringHorizontalAlign.Right:
									targetAppearance.Graphics.DrawFormXObject(icon, x - iconSize.Width - 1, iconY + iconSize.Height, iconSize.Width, -iconSize.Height);
									break;
								}
								break;
							}
							case PdfPushButtonIconLayout.IconRight:
							{
								double iconY = (height - iconSize.Height)/2;
								switch (Align)
								{
								case PdfStringHorizontalAlign.Left:
								case PdfStringHorizontalAlign.Justified:
									targetAppearance.Graphics.DrawFormXObject(icon, x + Font.GetTextWidth(text) + 1, iconY + iconSize.Height, iconSize.Width, -iconSize.Height);
									break;
								case PdfStringHorizontalAlign.Center:
									x = x - iconSize.Width/2;
									targetAppearance.Graphics.DrawFormXObject(icon, x + Font.GetTextWidth(text) + 1, iconY + iconSize.Height, iconSize.Width, -iconSize.Height);
									break;
								case PdfStringHorizontalAlign.Right:
									x = x - iconSize.Width;
									targetAppearance.Graphics.DrawFormXObject(icon, x + Font.GetTextWidth(text) + 1, iconY + iconSize.Height, iconSize.Width, -iconSize.Height);
									break;
								}
								break;
							}
							case PdfPushButtonIconLayout.IconOnly:
							case PdfPushButtonIconLayout.IconOverlay:
							{
								targetAppearance.Graphics.DrawFormXObject(icon, (targetAppearance.Width - iconSize.Width)/2, (targetAppearance.Height + iconSize.Height)/2, iconSize.Width, -iconSize.Height);
								break;
							}
							}
						}
					}
				}
				// IconOnly suppresses the text. The ET that closes the BT written above follows in
				// every layout.
				if (IconLayout != PdfPushButtonIconLayout.IconOnly)
				{
					PdfTokenWriter.WriteNumbers(targetAppearance.Graphics.ContentStream.InternalStream, new double[2]{x, y});
					PdfTokenWriter.WriteString(targetAppearance.Graphics.ContentStream.InternalStream, "Td\n");
					byte[] selection = fontToUse.EncodePdfString(text);
					targetAppearance.Graphics.ContentStream.InternalStream.Write(selection, 0, selection.Length);
					PdfTokenWriter.WriteString(targetAppearance.Graphics.ContentStream.InternalStream, " Tj\n");
				}
				PdfTokenWriter.WriteString(targetAppearance.Graphics.ContentStream.InternalStream, "ET\n");
				targetAppearance.Graphics.CompressAndClose();
			}
		}
	}
}
