using System;
using System.Globalization;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
	/// <summary>
	/// Represents check box form field widget annotation.
	/// </summary>
	public class PdfCheckWidget : PdfFieldWidget
	{
		#region Constructors

		/// <summary>
		/// Initializes new instance of the <see cref="PdfCheckWidget"/> class.
		/// </summary>
		public PdfCheckWidget()
		{
			// A new widget starts with "Yes" as its export value and no option index.
			exportValue = "Yes";
			optionIndex = -1;
		}

		/// <summary>
		/// Only the first key under /AP /N other than "/Off" is read, because every path through
		/// the loop ends in a break. That key names the on state, and its decoded text becomes the
		/// export value. If the parent has an /Opt array and the key parses as an integer below the
		/// array length, the export value is taken from /Opt at that index, and optionIndex keeps
		/// the index.
		/// </summary>
		internal PdfCheckWidget(PdfCosDictionary dictionary)
			: base(dictionary)
		{
			exportValue = "Yes";
			optionIndex = -1;

			PdfCosDictionary ap = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
			if (ap != null)
			{
				PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
				if (n != null)
				{
					foreach (string key in n.Keys)
					{
						if (key == "/Off") continue;

						this.exportValue = PdfSyntax.UnescapeName(key.Substring(1));

						PdfCosDictionary parent = this.AnnotationDictionary[PdfNames.Parent] as PdfCosDictionary;
						if (parent == null) break;

						this.options = parent[PdfNames.Opt] as PdfCosArray;
						if (this.options == null) break;

						int index = -1;
						if (!int.TryParse(this.exportValue,
							NumberStyles.Integer,
							CultureInfo.InvariantCulture,
							out index))
							break;

						if (index >= this.options.Length) break;

						this.exportValue = this.options.GetElementAsString(index);

						this.optionIndex = index;

						break;
					}
				}
			}
		}

		#endregion

		#region Properties

		#region Internal

		/// <summary>
		/// This is the checked state name. Without an option index it is "/" plus the encoded
		/// export value. With one it is "/" plus the index, so index 2 gives "/2".
		/// </summary>
		internal string CheckedStateName
		{
			get
			{
				String retVal = "";
				if (this.optionIndex == -1)
					retVal = "/" + PdfSyntax.EscapeName(this.ExportValue);
				else
					retVal = "/" + this.optionIndex;
				return retVal;
			}
		}

		/// <summary>
		/// This is the current /AS state, read as "/Off" when absent. The setter also rewrites /V,
		/// but only when the widget already carries a non-empty /V of its own.
		/// </summary>
		internal string AppearanceState
		{
			get => this.AnnotationDictionary.CleanPath("/AS", "/Off");
			set
			{
				if (value != this.AppearanceState)
				{
					this.AnnotationDictionary[PdfNames.AS] = new PdfCosName(value);

					if (this.AnnotationDictionary.CleanPath("/V", "") != "")
					{
						this.AnnotationDictionary[PdfNames.V] = new PdfCosName(value);
					}
				}
			}
		}

		#endregion

		#region Public

		/// <summary>
		/// Gets or sets check icon style for a check box widget annotation.
		/// The default value is <see cref="PdfCheckStyle.Unknown"/> meaninig that ZapfDingbats character a is used.
		/// </summary>
		public PdfCheckStyle CheckStyle
		{
			// An /MK /CA value that is missing or not in this list reads back as Unknown. Three
			// different codes all read back as Cross.
			get
			{
				PdfCheckStyle retVal = PdfCheckStyle.Unknown;
				PdfCosDictionary mk = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
				if (mk != null)
				{
					string ca = mk.CleanPath("/CA", "");
					if (ca == "4") //check
					{
						retVal = PdfCheckStyle.Check;
					}
					else if (ca == "l") //circle
					{
						retVal = PdfCheckStyle.Circle;
					}
					else if (ca == "8" || ca == "6" || ca == "7") //x
					{
						retVal = PdfCheckStyle.Cross;
					}
					else if (ca == "u") //diamond
					{
						retVal = PdfCheckStyle.Diamond;
					}
					else if (ca == "n") //square
					{
						retVal = PdfCheckStyle.Square;
					}
					else if (ca == "H") //star
					{
						retVal = PdfCheckStyle.Star;
					}
				}

				return retVal;
			}
			// Unknown removes /CA, and also drops /MK once it is empty. Both branches then
			// regenerate the appearance streams.
			set
			{
				if (value != PdfCheckStyle.Unknown)
				{
					PdfCosDictionary mk = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (mk == null)
					{
						mk = new PdfCosDictionary();
						this.AnnotationDictionary[PdfNames.MK] = mk;
					}

					// Any style not matched below keeps this first value.
					string ca = "4";
					if (value == PdfCheckStyle.Check)
					{
						ca = "4"; //check -> 4
					}
					else if (value == PdfCheckStyle.Circle)
					{
						ca = "l"; //circle -> l
					}
					else if (value == PdfCheckStyle.Cross)
					{
						ca = "8"; //x -> 8
					}
					else if (value == PdfCheckStyle.Diamond)
					{
						ca = "u"; //diamond -> u
					}
					else if (value == PdfCheckStyle.Square)
					{
						ca = "n"; //square -> n
					}
					else if (value == PdfCheckStyle.Star)
					{
						ca = "H"; //star -> H
					}

					mk[PdfNames.CA] = new PdfCosString(ca);
				}
				else
				{
					PdfCosDictionary mk = this.AnnotationDictionary[PdfNames.MK] as PdfCosDictionary;
					if (mk != null)
					{
						mk[PdfNames.CA] = null;
						if (mk.Count == 0)
						{
							this.AnnotationDictionary[PdfNames.MK] = null;
						}
					}
				}

				this.CreateAppearance();
			}
		}

		/// <summary>
		/// Gets or sets export value used with check box form field widget annotation.
		/// </summary>
		public string ExportValue
		{
			get => this.exportValue;
			set
			{
				if (this.exportValue == null || this.exportValue.Length == 0)
				{
					throw new ArgumentException("ExportValue cannot be null or an empty string for a check widget.");
				}

				// With no option index, the checked appearance under /AP /N is keyed by the
				// export value (the writer encodes it), so its entry is moved to the new key. The old key is built
				// before exportValue is overwritten, because afterwards it can no longer be
				// derived. With an option index the key is the index itself, so only the /Opt
				// entry changes.
				if (this.optionIndex == -1)
				{
					string checkedState = "/" + this.exportValue;

					this.exportValue = value;

					PdfCosDictionary ap = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
					if (ap != null)
					{
						PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
						if (n != null)
						{
							PdfCosObject cos = n[checkedState];

							n.ExtractDatabase(checkedState);
							n["/" + this.exportValue] = cos;
						}
					}
				}
				else
				{
					this.exportValue = value;
					this.options[this.optionIndex] = new PdfCosString(value);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the check box is checked. True indicates the check box is checked.
		/// </summary>
		public bool Checked
		{
			get
			{
				// The box counts as checked only when /AS equals the checked state name. That name
				// comes from the raw export value or from the option index.
				if (this.optionIndex == -1) return this.AppearanceState == "/" + this.ExportValue;
				else return this.AppearanceState == "/" + this.optionIndex;
			}
			set
			{
				// A dictionary without /T is treated as a bare widget, and its parent is used as
				// the field that holds /V.
				PdfCosDictionary parentFieldBuilder = this.Field.FieldDictionary;

				if (parentFieldBuilder.CleanPath("/T", "") == "")
					parentFieldBuilder = parentFieldBuilder[PdfNames.Parent] as PdfCosDictionary;

				if (value)
				{
					// /V is reset to Off first, so it stays Off when no widget matches.
					parentFieldBuilder[PdfNames.V] = PdfNames.Off;

					// Every widget of the field whose export value equals this one is switched on,
					// and all the others are switched off. /V ends up as the state of the last
					// matching widget. Each widget is cast to PdfCheckWidget, so the field is
					// expected to hold only check widgets.
					for (int i = 0; i < this.Field.Widgets.Count; i++)
					{
						PdfCheckWidget widget = this.Field.Widgets[i] as PdfCheckWidget;
						if (widget.ExportValue == this.ExportValue)
						{
							widget.AppearanceState = PdfSyntax.UnescapeName(widget.CheckedStateName);
							parentFieldBuilder[PdfNames.V] = new PdfCosName(widget.AppearanceState);
						}
						else
						{
							widget.AppearanceState = "/Off";
						}
					}
				}
				else
				{
					for (int i = 0; i < this.Field.Widgets.Count; i++)
					{
						PdfCheckWidget widget = this.Field.Widgets[i] as PdfCheckWidget;
						if (widget.ExportValue == this.ExportValue)
						{
							// /V is cleared only while it still names this widget's state, so an
							// on state set by another widget is left alone.
							if (parentFieldBuilder.CleanPath("/V", "") == widget.AppearanceState)
							{
								parentFieldBuilder[PdfNames.V] = (PdfNames.Off);
							}

							widget.AppearanceState = "/Off";
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the checked state normal appearance for a check box widget annotation.
		/// If set to null default appearance will be used.
		/// </summary>
		/// <returns>A checked state normal <see cref="Mivoza.Pdf.Annotations.PdfAnnotationAppearance"/> object.</returns>
		public PdfAnnotationAppearance CheckedStateNormalAppearance
		{
			get => this.appearance;
			set
			{
				if (this.appearance != value)
				{
					this.appearance = value;
					this.SetStateAppearance("/N", this.CheckedStateName, this.appearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the unchecked state normal appearance for a check box widget annotation.
		/// If set to null default appearance will be used.
		/// </summary>
		/// <returns>A unchecked state normal <see cref="Mivoza.Pdf.Annotations.PdfAnnotationAppearance"/> object.</returns>
		public PdfAnnotationAppearance UncheckedStateNormalAppearance
		{
			get => this.uncheckedStateNormalAppearance;
			set
			{
				if (this.uncheckedStateNormalAppearance != value)
				{
					this.uncheckedStateNormalAppearance = value;
					this.SetStateAppearance("/N", "/Off", this.uncheckedStateNormalAppearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the checked state rollover appearance for a check box widget annotation.
		/// If set to null default appearance will be used.
		/// </summary>
		/// <returns>A checked state rollover <see cref="Mivoza.Pdf.Annotations.PdfAnnotationAppearance"/> object.</returns>
		public PdfAnnotationAppearance CheckedStateRolloverAppearance
		{
			get => this.checkedStateRolloverAppearance;
			set
			{
				if (this.checkedStateRolloverAppearance != value)
				{
					this.checkedStateRolloverAppearance = value;
					this.SetStateAppearance("/R", this.CheckedStateName, this.checkedStateRolloverAppearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the unchecked state rollover appearance for a check box widget annotation.
		/// If set to null default appearance will be used.
		/// </summary>
		/// <returns>A unchecked state rollover <see cref="Mivoza.Pdf.Annotations.PdfAnnotationAppearance"/> object.</returns>
		public PdfAnnotationAppearance UncheckedStateRolloverAppearance
		{
			get => this.uncheckedStateRolloverAppearance;
			set
			{
				if (this.uncheckedStateRolloverAppearance != value)
				{
					this.uncheckedStateRolloverAppearance = value;
					this.SetStateAppearance("/R", "/Off", this.uncheckedStateRolloverAppearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the checked state down appearance for a check box widget annotation.
		///  If set to null default appearance will be used.
		/// </summary>
		/// <returns>A checked state down <see cref="Mivoza.Pdf.Annotations.PdfAnnotationAppearance"/> object.</returns>
		public PdfAnnotationAppearance CheckedStateDownAppearance
		{
			get => this.checkedStateDownAppearance;
			set
			{
				if (this.checkedStateDownAppearance != value)
				{
					this.checkedStateDownAppearance = value;
					this.SetStateAppearance("/D", this.CheckedStateName, this.checkedStateDownAppearance);
				}
			}
		}

		/// <summary>
		/// Gets or sets the unchecked state down appearance for a check box widget annotation.
		/// If set to null default appearance will be used.
		/// </summary>
		/// <returns>A unchecked state down <see cref="Mivoza.Pdf.Annotations.PdfAnnotationAppearance"/> object.</returns>
		public PdfAnnotationAppearance UncheckedStateDownAppearance
		{
			get => this.uncheckedStateDownAppearance;
			set
			{
				if (this.uncheckedStateDownAppearance != value)
				{
					this.uncheckedStateDownAppearance = value;
					this.SetStateAppearance("/D", "/Off", this.uncheckedStateDownAppearance);
				}
			}
		}

		#endregion

		#endregion

		#region Functions

		#region Private

		/// <summary>
		/// stateName arrives with a leading "/". The name is stripped, decoded, and prefixed again,
		/// so keys match the on state that Checked writes to /AS. A null appearance removes the state
		/// entry, and removes the whole /N, /R or /D subdictionary once it is empty.
		/// </summary>
		private void SetStateAppearance(string appearanceKey, string stateName, PdfAnnotationAppearance stateAppearance)
		{
			stateName = PdfSyntax.UnescapeName(stateName.Substring(1));
			stateName = "/" + stateName;

			if (stateAppearance != null)
			{
				PdfCosDictionary ap = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
				if (ap == null)
				{
					ap = new PdfCosDictionary();
					this.AnnotationDictionary[PdfNames.AP] = ap;
				}
				PdfCosDictionary ff = ap[appearanceKey] as PdfCosDictionary;
				if (ff == null)
				{
					ff = new PdfCosDictionary();
					ap[appearanceKey] = ff;
				}
				ff[stateName] = stateAppearance.ContentStreamContainer;
			}
			else
			{
				PdfCosDictionary ap = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
				if (ap != null)
				{
					PdfCosDictionary ff = ap[appearanceKey] as PdfCosDictionary;
					if (ff != null)
					{
						ff.ExtractDatabase(stateName);
						if (ff.Count == 0)
						{
							ap.ExtractDatabase(appearanceKey);
						}
					}
				}
			}
		}

		#endregion
		#region Internal

		/// <summary>
		/// Existing appearance streams are loaded into the state fields. Any key other than "/Off"
		/// counts as the checked state, so if several exist, the last one enumerated wins.
		/// IsDirty is set to false on each loaded stream.
		/// </summary>
		internal override void LoadAppearance()
		{
			PdfCosDictionary ap = this.AnnotationDictionary[PdfNames.AP] as PdfCosDictionary;
			if (ap != null)
			{
				PdfCosDictionary n = ap[PdfNames.N] as PdfCosDictionary;
				if (n != null)
				{
					foreach (string key in n.Keys)
					{
						if (key == "/Off")
						{
							if (n[key] is PdfCosStream cos)
							{
								this.uncheckedStateNormalAppearance = new PdfAnnotationAppearance(cos);
								this.uncheckedStateNormalAppearance.ContentStreamContainer.IsDirty = false;
							}
						}
						else
						{
							if (n[key] is PdfCosStream cos)
							{
								this.appearance = new PdfAnnotationAppearance(cos);
								this.appearance.ContentStreamContainer.IsDirty = false;
							}
						}
					}
				}

				PdfCosDictionary r = ap[PdfNames.R] as PdfCosDictionary;
				if (r != null)
				{
					foreach (string key in r.Keys)
					{
						if (key == "/Off")
						{
							if (r[key] is PdfCosStream cos)
							{
								this.uncheckedStateRolloverAppearance = new PdfAnnotationAppearance(cos);
								this.uncheckedStateRolloverAppearance.ContentStreamContainer.IsDirty = false;
							}
						}
						else
						{
							if (r[key] is PdfCosStream cos)
							{
								this.checkedStateRolloverAppearance = new PdfAnnotationAppearance(cos);
								this.checkedStateRolloverAppearance.ContentStreamContainer.IsDirty = false;
							}
						}
					}
				}
				PdfCosDictionary d = ap[PdfNames.D] as PdfCosDictionary;
				if (d != null)
				{
					foreach (string key in d.Keys)
					{
						if (key == "/Off")
						{
							if (d[key] is PdfCosStream cos)
							{
								this.uncheckedStateDownAppearance = new PdfAnnotationAppearance(cos);
								this.uncheckedStateDownAppearance.ContentStreamContainer.IsDirty = false;
							}
						}
						else
						{
							if (d[key] is PdfCosStream cos)
							{
								this.checkedStateDownAppearance = new PdfAnnotationAppearance(cos);
								this.checkedStateDownAppearance.ContentStreamContainer.IsDirty = false;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Nothing is regenerated while IsEmpty is set on the rectangle.
		/// </summary>
		internal override void CreateAppearance()
		{
			if (this.AnnotationRectangle.IsEmpty == true) return;

			PdfStandardRectangle rectangle = this.AnnotationRectangle;
			int rotation = this.Rotation;

			double a = rectangle.Width;
			double b = rectangle.Height;

			// For a quarter turn the box is drawn in rotated space, so width and height swap. A 20
			// x 10 rectangle at 90 degrees gives a 10 x 20 appearance.
			if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
			{
				double x = a;
				a = b;
				b = x;
			}

			// Assigning through the property also stores the new stream in /AP /N under the
			// checked state name before it is drawn.
			this.CheckedStateNormalAppearance = new PdfAnnotationAppearance(a, b);
			this.CheckedStateNormalAppearance.Graphics.ClearContent();

			PdfCosArray matrix = this.GetRotationMatrix();

			// Both normal appearances share the same matrix array. Only /N streams are generated
			// here, and the /R and /D streams are left as they are.
			this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			this.DrawStateAppearance(this.appearance, "/N", true);

			this.UncheckedStateNormalAppearance = new PdfAnnotationAppearance(a, b);
			this.UncheckedStateNormalAppearance.Graphics.ClearContent();

			this.uncheckedStateNormalAppearance.ContentStreamContainer[PdfNames.Matrix] = matrix;
			this.DrawStateAppearance(this.uncheckedStateNormalAppearance, "/N", false);
		}

		private void DrawStateAppearance(PdfAnnotationAppearance stateAppearance, string appearanceKey, bool isChecked)
		{
			this.DrawBackground(stateAppearance);

			// The pressed flag is passed as true only for the /D key.
			double[] borderWidths = this.InsertDisk(stateAppearance, appearanceKey == "/D");

			if (isChecked)
			{
				this.DrawCheckMark(stateAppearance, borderWidths);
			}

			stateAppearance.Graphics.CompressAndClose();
		}

		private void DrawCheckMark(PdfAnnotationAppearance stateAppearance, double[] borderWidths)
		{
			// The mark is inset 2 units inside the border widths, which are indexed as left,
			// bottom, right, top. A width of 20 with 1-unit borders gives LLX 3 and URX 17.
			PdfStandardRectangle rect = new PdfStandardRectangle(borderWidths[0] + 2,
											   borderWidths[1] + 2,
											   stateAppearance.Width - borderWidths[2] - 2,
											   stateAppearance.Height - borderWidths[3] - 2);

			PdfColor textColor = this.TextColor;
			// Without a text color no mark is drawn, so the checked stream shows only what
			// InsertDisk produced.
			if (textColor != null)
			{
				// The color components are written into doubleBuffer, and componentCount tells the
				// operators how many of them to use.
				int componentCount = textColor.GetComponents(this.doubleBuffer, 0);
				ContentStreamWriter.SetFillColorSpace(stateAppearance.Graphics.ContentStream.InternalStream, textColor.ColorSpace.ResourceName);
				ContentStreamWriter.SetFillColor(stateAppearance.Graphics.ContentStream.InternalStream, textColor.ColorSpace, this.doubleBuffer, 0, componentCount);
				ContentStreamWriter.SetStrokeColorSpace(stateAppearance.Graphics.ContentStream.InternalStream, textColor.ColorSpace.ResourceName);
				ContentStreamWriter.SetStrokeColor(stateAppearance.Graphics.ContentStream.InternalStream, textColor.ColorSpace, this.doubleBuffer, 0, componentCount);

				// Unknown and any other style fall to the default case and emit no path here.
				switch (this.CheckStyle)
				{
					// ZapfDingbats a
					default:
						return;
					case PdfCheckStyle.Check:
						// The path below uses fixed coordinates. These transforms move the origin
						// to the top-left of rect, scale the path box to rect, shift by the path's
						// own offset, and flip y. A rect 11.83 wide gives a horizontal scale of 1.
						ContentStreamWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1, 0, 0, 1, rect.LLX, rect.URY);
						ContentStreamWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, rect.Width / 11.83, 0, 0, rect.Height / 11.426, 0, 0);
						ContentStreamWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1, 0, 0, 1, -1.3007813, 1.4000387);
						ContentStreamWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1, 0, 0, -1, 0, 0);

						string checkContent = "12.867188 1.4000387 m 13.130859 1.85707 l 11.414063 3.0699606 9.8232422 4.6051168 8.3583984 6.4625387 c " +
							"6.8935547 8.3199606 5.8359375 10.139297 5.1855469 11.920547 c 4.7988281 12.175429 l " +
							"4.4648438 12.392226 4.1777344 12.609023 3.9375 12.82582 c 3.8964844 12.614882 3.7822266 12.275039 3.5947266 11.806289 c " +
							"3.3925781 11.305312 l 2.953125 10.221328 2.5825195 9.4640036 2.2807617 9.0333395 c " +
							"1.9790039 8.6026754 1.6523438 8.3697653 1.3007813 8.334609 c 1.7753906 7.9010153 2.1884766 7.6842184 2.5400391 7.6842184 c " +
							"3.0263672 7.6842184 3.5595703 8.3375387 4.1396484 9.6441793 c 4.4560547 10.347304 l " +
							"5.4931641 8.4898825 6.7456055 6.778945 8.2133789 5.2144918 c 9.6811523 3.6500387 11.232422 2.3785543 12.867188 1.4000387 c f ";
						PdfTokenWriter.WriteString(stateAppearance.Graphics.ContentStream.InternalStream, checkContent);
						break;
					case PdfCheckStyle.Circle:
						ContentStreamWriter.Ellipse(stateAppearance.Graphics.ContentStream.InternalStream, rect.LLX, rect.LLY, rect.Width, rect.Height, 0);
						ContentStreamWriter.Fill(stateAppearance.Graphics.ContentStream.InternalStream);
						break;
					case PdfCheckStyle.Cross:
						ContentStreamWriter.SetLineWidth(stateAppearance.Graphics.ContentStream.InternalStream, 1);
						// Two diagonals corner to corner are stroked with a line width of 1.
						ContentStreamWriter.Line(stateAppearance.Graphics.ContentStream.InternalStream, rect.LLX, rect.LLY, rect.URX, rect.URY);
						ContentStreamWriter.Line(stateAppearance.Graphics.ContentStream.InternalStream,
							rect.LLX, rect.URY, rect.URX, rect.LLY);
						ContentStreamWriter.Stroke(stateAppearance.Graphics.ContentStream.InternalStream);
						break;
					case PdfCheckStyle.Diamond:
						// The four vertices are the midpoints of the rect's sides, starting at the
						// left.
						ContentStreamWriter.MoveTo(stateAppearance.Graphics.ContentStream.InternalStream, rect.LLX, rect.LLY + rect.Height / 2);
						ContentStreamWriter.LineTo(stateAppearance.Graphics.ContentStream.InternalStream, rect.LLX + rect.Width / 2, rect.URY);
						ContentStreamWriter.LineTo(stateAppearance.Graphics.ContentStream.InternalStream, rect.URX, rect.LLY + rect.Height / 2);
						ContentStreamWriter.LineTo(stateAppearance.Graphics.ContentStream.InternalStream, rect.LLX + rect.Width / 2, rect.LLY);
						ContentStreamWriter.Fill(stateAppearance.Graphics.ContentStream.InternalStream);
						break;
					case PdfCheckStyle.Square:
						ContentStreamWriter.Rectangle(stateAppearance.Graphics.ContentStream.InternalStream, rect.LLX, rect.LLY, rect.Width, rect.Height, 0);
						ContentStreamWriter.Fill(stateAppearance.Graphics.ContentStream.InternalStream);
						break;
					case PdfCheckStyle.Star:
						// The star uses the same transform sequence as the check, with the scale
						// and offset of its own path box.
						ContentStreamWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1, 0, 0, 1, rect.LLX, rect.URY);
						ContentStreamWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, rect.Width / 11.9, 0, 0, rect.Height / 11.324, 0, 0);
						ContentStreamWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1, 0, 0, 1, -1.7688802, 3.052578);
						ContentStreamWriter.ConcatMatrix(stateAppearance.Graphics.ContentStream.InternalStream, 1, 0, 0, -1, 0, 0);

						string starContent = "7.71875 3.052578 m 9.1236982 7.3774481 l 13.66862 7.3774481 l 9.9954424 10.051928 l 11.400391 14.376797 l 7.71875 11.702318 l 4.0371094 14.376797 l 5.4420571 10.051928 l 1.7688802 7.3774481 l 6.3138022 7.3774481 l f";
						PdfTokenWriter.WriteString(stateAppearance.Graphics.ContentStream.InternalStream, starContent);
						break;
				}
			}
		}

		/// <summary>
		/// When no font is given, ZapfDingbats at size 0 is put in front of the base appearance
		/// string. In PDF, a size of 0 asks the viewer to fit the glyph to the box.
		/// </summary>
		internal override string BuildDefaultAppearance(PdfFont font, PdfColor color)
		{
			string value = base.BuildDefaultAppearance(font, color);

			if (font == null)
			{
				value = "/ZapfDingbats 0 Tf " + value;
			}

			return value;
		}

		#endregion

		#endregion

		#region Variables

		private int optionIndex;
		private PdfCosArray options;
		protected string exportValue;

		private PdfAnnotationAppearance uncheckedStateNormalAppearance;
		private PdfAnnotationAppearance checkedStateRolloverAppearance;
		private PdfAnnotationAppearance uncheckedStateRolloverAppearance;
		private PdfAnnotationAppearance checkedStateDownAppearance;
		private PdfAnnotationAppearance uncheckedStateDownAppearance;

		#endregion
	}
}
