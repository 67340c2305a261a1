/*
 * Builds the normal appearance stream of a form text box widget and resolves its text alignment.
 * Align reads the Q entry from the widget or the nearest Parent that has one, and setting it
 * rebuilds the appearance. CreateAppearance sizes the appearance box to the annotation rectangle,
 * draws background, border and clip, picks and registers a font, auto-sizes text when the font
 * size is zero, and lays the text out as lines or comb cells. The text is written as relative
 * Td/Tj operators inside a /Tx marked-content block.
 */
namespace Mivoza.Pdf.Forms
{
  using System;
  using System.Collections.Generic;
  using Mivoza.Pdf.Annotations;
  using Mivoza.Pdf.Core;
  using Mivoza.Pdf.Core.Cos;
  using Mivoza.Pdf.Graphics;
  using Mivoza.Pdf.NetStandard;
  #region PdfTextBoxWidget

  /// <summary>
  /// Represents a text box widget.
  /// </summary>
  public class PdfTextBoxWidget : PdfFieldWidget
  {
    #region Constructors

    /// <summary>
    /// Initializes new instance of the PdfTextBoxWidget.
    /// </summary>
    public PdfTextBoxWidget()
    {
    }

    internal PdfTextBoxWidget(PdfCosDictionary dictionary): 
      base(dictionary)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// The as cast yields null when the underlying field is not a PdfTextBoxField.
    /// </summary>
    internal PdfTextBoxField TextBoxField
    {
      get
      {
        return this.Field as PdfTextBoxField;
      }
    }

    /// <summary>
    /// Gets or sets the alignment of text content inside the form text box widget.
    /// </summary>
    public PdfStringHorizontalAlign Align
    {
      // Q is looked up with a default of -1 on the widget, then on each Parent in turn until one
      // has it; with none found the result is 0. Example: widget lacks Q and its parent has Q 2,
      // so the result is 2.
      get
      {
        PdfCosDictionary test = this.AnnotationDictionary[PdfNames.Parent] as PdfCosDictionary;
        int result = this.AnnotationDictionary.EditMenu(PdfNames.Q, -1);
        while (result == -1 && test != null)
        {
          result = test.EditMenu(PdfNames.Q, -1);

          test = test[PdfNames.Parent] as PdfCosDictionary;
        }

        if (result == -1)
        {
          result = 0;
        }

        return (PdfStringHorizontalAlign)result;
      }

      set
      {
        // The comparison uses the effective value, including an inherited one, so assigning the
        // inherited alignment writes no local Q and skips the rebuild.
        if (value != this.Align)
        {
          this.AnnotationDictionary[PdfNames.Q] = new PdfCosNumber((int)value);
          this.CreateAppearance();
        }
      }
    }

    #endregion

    #region Methods

    internal override void CreateAppearance()
    {
      // When the rectangle's IsEmpty flag is set, no appearance is generated and any existing
      // one stays.
      if (this.AnnotationRectangle.IsEmpty == true)
      {
        return;
      }

      PdfStandardRectangle rect = this.AnnotationRectangle;
      int rotation = this.Rotation;
      double width = rect.Width;
      double height = rect.Height;

      // For quarter turns the appearance box is built in unrotated space, so width and height
      // swap; the rotation matrix below turns it back.
      if (rotation == 90 || rotation == 270 || rotation == -90 || rotation == -270)
      {
        double temp = width;
        width = height;
        height = temp;
      }

      this.NormalAppearance = new PdfAnnotationAppearance(width, height);
      this.NormalAppearance.Graphics.ClearContent();
      PdfCosArray matrix = this.GetRotationMatrix();
      this.appearance.ContentStreamContainer[PdfNames.Matrix] = matrix;

      this.DrawBackground(this.appearance);
      // Entries 0 and 2 of the returned widths are taken off the width and entries 1 and 3 off the
      // height.
      double[] borderwidths = this.InsertDisk(this.appearance, false);

      // The clip is the box inset by the border widths. Example: a 100 by 20 box with all widths 1
      // clips to 1,1 sized 98 by 18.
      ContentStreamWriter.Rectangle(this.appearance.Graphics.ContentStream.InternalStream, borderwidths[0], borderwidths[1], width - borderwidths[0] - borderwidths[2], height - borderwidths[1] - borderwidths[3], 0);
      ContentStreamWriter.ClipNonZero(this.appearance.Graphics.ContentStream.InternalStream);

      double charsWidth = 0;
      if (this.TextBoxField.Comb == true)
      {
        // Each comb cell gets an equal share of the width. Example: width 100 and MaxLength 10
        // give cells of 10. This is floating-point division, so a MaxLength of 0 gives an infinite
        // width.
        charsWidth = width / this.TextBoxField.MaxLength;

        // Cell dividers are drawn only when the field dictionary has an /XFld entry and entry 0 of
        // the border widths is positive; MaxLength minus one lines fall on the inner cell
        // boundaries.
        if (this.TextBoxField.FieldDictionary["/XFld"] != null && borderwidths[0] > 0)
        {
          PdfPen pen = new PdfPen(this.BorderColor, 1);
          for (int i = 1; i < this.TextBoxField.MaxLength; i++)
          {
            this.appearance.Graphics.DrawLine(pen, i * charsWidth, 0, i * charsWidth, height);
          }
        }
      }

      // Without a font the appearance ends after background, border, clip and any dividers.
      if (this.Font == null)
      {
        return;
      }
      else
      {
        // select font
        PdfCosDictionary dr = this.AnnotationDictionary[PdfNames.DR] as PdfCosDictionary;
        if (dr == null)
        {
          dr = new PdfCosDictionary();
          this.AnnotationDictionary[PdfNames.DR] = dr;
        }

        // A fresh Font subdictionary replaces any existing one, so DR lists only this font
        // afterwards.
        PdfCosDictionary drdict = new PdfCosDictionary();
        dr[PdfNames.Font] = drdict;
        drdict[this.Font.FontName] = this.Font.FontDictionary;

        string daString = this.BuildDefaultAppearance(this.Font, this.TextColor);

        this.AnnotationDictionary[PdfNames.DA] = new PdfCosString(daString);

        // Null text is treated as empty so the length checks and layout below work.
        string text = this.TextBoxField.Text ?? "";

        // A set appearanceFont is used as is. Otherwise a TrueType Font switches to its loaded
        // font program when any character is above 255 or its encoding cannot encode the text.
        PdfFont textFont = this.appearanceFont;
        if (textFont == null)
        {
          textFont = this.Font;
          PdfTrueTypeFont ttf = textFont as PdfTrueTypeFont;
          if (ttf != null)
          {
            bool isExtended = false;
            for (int i = 0; i < text.Length; i++)
            {
              if (text[i] > 255)
              {
                isExtended = true;
                break;
              }
            }
            if (isExtended == true || (ttf.FontEncoding.CanEncode(text) == false))
            {
              textFont = ttf.LoadFontProgram();
              textFont.MarkUsedCharacters(text);
            }
          }
        }
        else
        {
          textFont.MarkUsedCharacters(text);
        }

        // The appearance resources and their Font entry are created on demand, and the chosen font
        // is registered under its FontName.
        PdfCosDictionary resources = this.appearance.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

        if (resources == null)
        {
          resources = new PdfCosDictionary();
          this.appearance.ContentStreamContainer[PdfNames.Resources] = resources;
        }

        PdfCosDictionary fontsArray = resources[PdfNames.Font] as PdfCosDictionary;

        if (fontsArray == null)
        {
          fontsArray = new PdfCosDictionary();
          resources[PdfNames.Font] = fontsArray;
        }

        fontsArray[textFont.FontName] = textFont.FontDictionary;

        PdfCosArray procset = new PdfCosArray();
        procset.Add(PdfNames.PDF);
        procset.Add(PdfNames.Text);
        procset.Add(PdfNames.ImageC);
        procset.Add(PdfNames.ImageB);
        procset.Add(PdfNames.ImageI);

        // ProcSet is overwritten on each rebuild.
        resources[PdfNames.ProcSet] = procset;

        PdfTokenWriter.WriteString(this.appearance.Graphics.ContentStream.InternalStream, "/Tx BMC\nBT\n");

        // This DA is built from the font that will actually draw the text, which may differ from
        // the one stored in the widget's DA.
        string text1 = this.BuildDefaultAppearance(textFont, this.TextColor);

        bool zeroFontSize = this.Font.Size == 0;

        // Size 0 means auto-size: start at 10, and for non-empty single-line text scale so the
        // text fits the width minus 4. Example: width 104 and text width 200 at size 10 give
        // 100/200 = 0.5, so size 5. The size is floored at 4. Multiline text stays at 10.
        if (zeroFontSize == true)
        {
          textFont.Size = 10;

          if (!(this.TextBoxField.Multiline == true))
          {
            if (text != "") // no shrink for empty text
            {
              double tw = textFont.GetTextWidth(text);

              double fsize = (width - 4) / tw;

              textFont.Size = textFont.Size * fsize;

              // minimal char size
              if (textFont.Size < 4)
              {
                textFont.Size = 4;
              }

              // If the font bounding-box height reaches the box height, the size shrinks to 80% of
              // it. Example: a 1000-unit box at size 20 gives 20, and with height 15 the size
              // becomes 20*12/20 = 12.
              double bhb = (textFont.Metrics.BoundingBox.URY - textFont.Metrics.BoundingBox.LLY) * textFont.Size / 1000;

              if (bhb >= height)
              {
                textFont.Size = textFont.Size * (0.8 * height) / bhb;
              }
            }
          }

          text1 = this.BuildDefaultAppearance(textFont, this.TextColor);
        }

        PdfTokenWriter.WriteString(this.appearance.Graphics.ContentStream.InternalStream, text1);
        PdfTokenWriter.WriteString(this.appearance.Graphics.ContentStream.InternalStream, "\n");

        // A form counts as XFA when its dictionary has an XFA entry; this changes the top margin
        // for multiline text.
        bool xfa = this.Field.Form != null && this.Field.Form.Dictionary[PdfNames.XFA] != null;

        List<string> lines = null;
        double ytext = 0;
        double linespace = 1.2f;

        if (this.TextBoxField.Multiline == true)
        {
          PdfStringLayoutOptions options = new PdfStringLayoutOptions();
          options.Width = width - 4;
          options.ForceLongWordsWrap = true;
          // Lines wrap at the width minus 4, and words longer than a line are broken.
          lines = TextLayoutHelper.SplitIntoLines(text, textFont, options);
          if (xfa == false)
          {
            // Multiline text starts one line height (1.2 times the size) below the top, with a
            // 2-unit margin; XFA forms use a 1-unit margin and the font's ScaledAscent value
            // instead.
            ytext = (height - 2) - textFont.Size * linespace;
          }
          else
          {
            ytext = (height - 1) - textFont.ScaledAscent;
          }
        }
        else
        {
          lines = new List<string>();
          lines.Add(text);
          // A single line's baseline is centered vertically using the scaled ascent.
          ytext = (height - textFont.ScaledAscent) / 2;
        }

        // A negative baseline, from a box shorter than the text, is clamped to 1.
        if (ytext < 0)
        {
          ytext = 1;
        }

        double y = ytext;
        double x = borderwidths[0] * 2;
        double tx = 0;

        if (this.TextBoxField.Comb == false)
        {
          // Td moves relative to the previous line start, so the first Td carries the absolute
          // baseline and x minus tx. Later lines move down by size times 1.2, for example -12 at
          // size 10.
          for (int i = 0; i < lines.Count; i++)
          {
            switch (this.Align)
            {
              case PdfStringHorizontalAlign.Left:
              case PdfStringHorizontalAlign.Justified:
              {
                // Left and justified text start at twice the left border width, but at least 2.
                x = Math.Max((borderwidths[0] * 2), 2);
                break;
              }
              case PdfStringHorizontalAlign.Center:
              {
                x = (width - textFont.GetTextWidth(lines[i])) / 2;
                break;
              }
              case PdfStringHorizontalAlign.Right:
              {
                // Right-aligned text ends 2 units inside the right border width.
                x = width - (borderwidths[2] + 2) - textFont.GetTextWidth(lines[i]);
                break;
              }
            }

            PdfTokenWriter.WriteNumbers(this.appearance.Graphics.ContentStream.InternalStream, new double[] { x - tx, y });
            PdfTokenWriter.WriteString(this.appearance.Graphics.ContentStream.InternalStream, "Td\n");
            // Trailing CR and LF characters left by line splitting are trimmed before encoding.
            byte[] bytes = textFont.EncodePdfString(lines[i].TrimEnd(new char[] { '\r', '\n' }));

            this.appearance.Graphics.ContentStream.InternalStream.Write(bytes, 0, bytes.Length);
            PdfTokenWriter.WriteString(this.appearance.Graphics.ContentStream.InternalStream, " Tj\n");
            tx = x;
            y = -textFont.Size * linespace;
          }
        }
        else
        {
          int tstart = 0;
          // Right alignment pushes the text into the last cells. Example: MaxLength 10 and "abc"
          // give tstart 7. Center and other values start at cell 0.
          switch (this.Align)
          {
            case PdfStringHorizontalAlign.Left:
            {
              tstart = 0;
              break;
            }
            case PdfStringHorizontalAlign.Right:
            {
              tstart = this.TextBoxField.MaxLength - text.Length;
              break;
            }
          }

          double prevCharX = 0;
          for (int i = 0; i < text.Length; i++)
          {
            string chstr = this.TextBoxField.Text.Substring(i, 1);
            double charWidth = textFont.GetTextWidth(chstr);
            // Each character is centered in its cell. Example: cell 10, tstart 7, i 0 and glyph
            // width 6 give 70 + 2 = 72. dx converts this to a move relative to the previous
            // character, and y drops to 0 after the first Td so all characters share one baseline.
            double charX = ((tstart + i) * charsWidth) + ((charsWidth - charWidth) / 2);
            double dx = (charX - prevCharX);
            PdfTokenWriter.WriteNumbers(this.appearance.Graphics.ContentStream.InternalStream, new double[] { dx, y });
            PdfTokenWriter.WriteString(this.appearance.Graphics.ContentStream.InternalStream, "Td\n");

            byte[] bytes = textFont.EncodePdfString(text.Substring(i, 1));

            this.appearance.Graphics.ContentStream.InternalStream.Write(bytes, 0, bytes.Length);
            PdfTokenWriter.WriteString(this.appearance.Graphics.ContentStream.InternalStream, " Tj\n");
            prevCharX = charX;
            y = 0;
          }
        }

        if (zeroFontSize == true)
        {
          // The size 0 is restored only when the text was drawn with the Font object itself, so
          // Font keeps its auto-size marker.
          if (this.Font == textFont)
          {
            this.Font.Size = 0;
          }
        }

        // This closes the text object and marked content opened at /Tx BMC before the stream is
        // compressed and closed.
        PdfTokenWriter.WriteString(this.appearance.Graphics.ContentStream.InternalStream, "ET\nEMC\n");
        this.appearance.Graphics.CompressAndClose();
      }
    }

    #endregion
  }

  #endregion
}
