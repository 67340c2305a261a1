/*
 * Parses a PDF content stream and records whether it selects the DeviceRGB, DeviceCMYK or
 * DeviceGray color models, either by naming them as a color space or through the RGB, CMYK and
 * gray color operators. When a Form XObject is drawn, a child monitor parses the form's decoded
 * stream with the form as its context, and the child's flags are OR-ed into this one. Parent and
 * child share one list of forms being parsed, so a form that is already open higher up the chain
 * is skipped instead of recursing forever.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Operators;

namespace Mivoza.Pdf.NetStandard
{
  class ColorModelMonitor : PdfContentParser
  {
    private bool hasRgb;
    private bool hasCmyk;
    private bool hasGray;
    /// <summary>
    /// Stack of forms currently being parsed on this chain; every nested monitor receives this same
    /// list instance.
    /// </summary>
    private List<PdfCosStream> openForms = new List<PdfCosStream>();

    internal ColorModelMonitor()
    {
    }

    /// <summary>
    /// Matches by reference, so two distinct streams with equal contents are both parsed.
    /// </summary>
    private bool IsOpenForm(PdfCosStream form)
    {
      foreach (PdfCosStream openForm in openForms)
      {
        if (ReferenceEquals(openForm, form))
        {
          return true;
        }
      }

      return false;
    }


    /// <summary>
    /// Gets bool value indicating whether parsed content stream contains rgb color operations.
    /// </summary>
    internal bool HasRgb
    {
      get
      {
        return hasRgb;
      }
    }

    /// <summary>
    /// Gets bool value indicating whether parsed content stream contains cmyk color operations.
    /// </summary>
    internal bool HasCmyk
    {
      get
      {
        return hasCmyk;
      }
    }

    /// <summary>
    /// Gets bool value indicating whether parsed content stream contains gray color operations.
    /// </summary>
    internal bool HasGray
    {
      get
      {
        return hasGray;
      }
    }


    public override void HandleOperator(PdfContentStreamOperatorType op, double[] doubleOperands, List<PdfCosObject> objectOperands)
    {
      if (op == PdfContentStreamOperatorType.DisplayXObject)
      {
        PdfCosName xObjectName = objectOperands[0] as PdfCosName;
        PdfCosStream xObjectContent = FindXObjectInResources(context as PdfCosDictionary, xObjectName);

        if (xObjectContent != null && xObjectContent.CleanPath("/Subtype", "") == "/Form" && !IsOpenForm(xObjectContent))
        {
          ColorModelMonitor editor = new ColorModelMonitor();
          // The child gets this list itself, not a copy, so it sees every ancestor form. The form
          // is pushed after sharing and popped in finally, which keeps the stack balanced if
          // parsing throws.
          editor.openForms = openForms;
          openForms.Add(xObjectContent);
          try
          {
            // The form's Parent entry points at the current context only while its content is
            // being parsed.
            xObjectContent[PdfNames.Parent] = context as PdfCosDictionary;
            editor.Context = xObjectContent;
            editor.ParseContent(xObjectContent.DecodedStream, false, true);
            xObjectContent[PdfNames.Parent] = null;
          }
          finally
          {
            openForms.RemoveAt(openForms.Count - 1);
          }

          // Flags are OR-ed, so a color model found anywhere in the tree stays set.
          hasRgb = hasRgb || editor.HasRgb;
          hasCmyk = hasCmyk || editor.HasCmyk;
          hasGray = hasGray || editor.HasGray;
        }

        return;
      }

      if (op == PdfContentStreamOperatorType.BeginImage)
      {
        // Reads the inline image dictionary, then consumes one end-of-line after it: a CR, or a CR
        // followed by LF.
        PdfCosDictionary dictionary = reasonHandle.ReadDictionary(workBuffer, 0L, 0);
        int val = reasonHandle.Stream.ReadByte();
        if (val == 13)
        {
          if (reasonHandle.Stream.Peek() == 10)
          {
            val = reasonHandle.Stream.ReadByte();
          }
        }

        int prevValue = 0;
        while (val != -1)
        {
          // EI ends the data only when whitespace follows it and whitespace, '>' or '~' precedes
          // it. For example, " EI " ends the image, but "xEI " inside the data does not.
          if (val == 'E')
          {
            val = reasonHandle.Stream.ReadByte();
            if (val == 'I' && PdfSyntax.IsWhiteSpace(reasonHandle.Stream.Peek()))
            {
              if (PdfSyntax.IsWhiteSpace(prevValue) || prevValue == '>' || prevValue == '~')
              {
                return;
              }
            }
          }

          prevValue = val;
          val = reasonHandle.Stream.ReadByte();
        }

        // If the stream ends before a valid EI, the data is skipped silently.
        return;
      }

      // scn and SCN are not filled in
      if (op == PdfContentStreamOperatorType.SetStrokeColorSpace)
      {
        PdfCosName colorSpace = objectOperands[0] as PdfCosName;

        // Only the device color space names count, so a named resource such as /CS0 sets no flag.
        hasRgb = hasRgb || colorSpace.Value == "/DeviceRGB";
        hasCmyk = hasCmyk || colorSpace.Value == "/DeviceCMYK";
        hasGray = hasGray || colorSpace.Value == "/DeviceGray";
        return;
      }

      if (op == PdfContentStreamOperatorType.SetFillColorSpace)
      {
        PdfCosName colorSpace = objectOperands[0] as PdfCosName;

        hasRgb = hasRgb || colorSpace.Value == "/DeviceRGB";
        hasCmyk = hasCmyk || colorSpace.Value == "/DeviceCMYK";
        hasGray = hasGray || colorSpace.Value == "/DeviceGray";
        return;
      }

      // Only the operator's presence matters; its operand values are ignored.
      if (op == PdfContentStreamOperatorType.SetRgbStroke || op == PdfContentStreamOperatorType.SetRgbFill)
      {
        hasRgb = true;
        return;
      }

      if (op == PdfContentStreamOperatorType.SetCmykStroke || op == PdfContentStreamOperatorType.SetCmykFill)
      {
        hasCmyk = true;
        return;
      }

      if (op == PdfContentStreamOperatorType.SetGrayStroke || op == PdfContentStreamOperatorType.SetGrayFill)
      {
        hasGray = true;
        return;
      }
    }
  }
}
