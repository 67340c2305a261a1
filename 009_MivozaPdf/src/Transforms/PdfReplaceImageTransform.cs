using System;
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Imaging;

namespace Mivoza.Pdf.Transforms
{

  /// <summary>
  /// Represents a transform that can be used to replace images in a page.
  /// </summary>
  public class PdfReplaceImageTransform : PdfPageTransform
  {
    public PdfReplaceImageTransform()
    {
      decodeOldImage = false;
    }

    private EventHandler<PdfReplaceImageEventArgs> replaceImageHandler;

    /// <summary>
    /// Called when a new image was transformed.
    /// </summary>
    public event EventHandler<PdfReplaceImageEventArgs> ReplaceImage
    {
      add
      {
        // Lock-free add: retry the combine until no other thread changed the handler between the
        // read and the swap, so no subscription is lost.
        EventHandler<PdfReplaceImageEventArgs> replaceImage = replaceImageHandler;
        EventHandler<PdfReplaceImageEventArgs> comparand;
        do
        {
          comparand = replaceImage;
          EventHandler<PdfReplaceImageEventArgs> handler2 = (EventHandler<PdfReplaceImageEventArgs>)Delegate.Combine(comparand, value);
          replaceImage = System.Threading.Interlocked.CompareExchange<EventHandler<PdfReplaceImageEventArgs>>(ref replaceImageHandler, handler2, comparand);
        }
        while ((object)replaceImage != comparand);
      }

      remove
      {
        // Same compare-and-swap loop as add; a concurrent add or remove makes the exchange fail
        // and the removal is recomputed from the fresh value.
        EventHandler<PdfReplaceImageEventArgs> replaceImage = replaceImageHandler;
        EventHandler<PdfReplaceImageEventArgs> comparand;
        do
        {
          comparand = replaceImage;
          EventHandler<PdfReplaceImageEventArgs> handler2 = (EventHandler<PdfReplaceImageEventArgs>)Delegate.Remove(comparand, value);
          replaceImage = System.Threading.Interlocked.CompareExchange<EventHandler<PdfReplaceImageEventArgs>>(ref replaceImageHandler, handler2, comparand);
        }
        while ((object)replaceImage != comparand);
      }
    }

    private bool decodeOldImage;

    /// <summary>
    /// Gets or sets a value indicating whether images should be decodated (converted in memory) before passing to ReplaceImage event handler.
    /// </summary>
    /// <remarks>
    /// DecodeImage when image filters such as CCITTFax can't be transformed back to Image.
    /// Decodation may produce images larger than the original size.
    /// </remarks>
    public bool DecodeOldImage
    {
      get
      {
        return decodeOldImage;
      }

      set
      {
        decodeOldImage = value;
      }
    }

    /// <summary>
    /// Transforms a single content stream operator.
    /// </summary>
    /// <param name="input">Input content stream operator.</param>
    /// <param name="output">Collection of output content stream operators.</param>
    protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
    {
      PdfDisplayImageXObjectOperator displayImageOperator = input as PdfDisplayImageXObjectOperator;

      if (displayImageOperator != null)
      {
        PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

        if (resources != null)
        {
          PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;

          if (xObjects != null)
          {
            PdfCosStream imageXObject = xObjects[displayImageOperator.ImageID] as PdfCosStream;
            // The old image is decoded only when DecodeOldImage is set; handlers receive null as
            // the source image when the XObject is not a stream.
            PdfVisualImage sourceImage = imageXObject != null ? PdfImageDecoder.Decode(imageXObject, decodeOldImage) : null;
            if (replaceImageHandler != null)
            {
              PdfReplaceImageEventArgs eventArgs = new PdfReplaceImageEventArgs(sourceImage, displayImageOperator.ImageID);

              replaceImageHandler(this, eventArgs);

              // Without IsChanged the operator passes through unchanged, even after handlers
              // ran.
              if (eventArgs.IsChanged)
              {
                if (eventArgs.NewImage != null)
                {
                  // The new image is stored under NewImageID and the operator is rebuilt to draw
                  // it; the old entry stays in the XObject dictionary.
                  xObjects[eventArgs.NewImageID] = eventArgs.NewImage.CosStream;
                  input = new PdfDisplayImageXObjectOperator(eventArgs.NewImageID);
                }
                else
                {
                  // A null NewImage drops the draw operator and clears the resource entry,
                  // removing the image from the page.
                  input = null;
                  xObjects[displayImageOperator.ImageID] = null;
                }
              }
            }
          }
        }
      }

      // A null input means the operator was removed and nothing is written to output.
      if (input != null)
      {
        output.Add(input);
      }
    }
  }
}
