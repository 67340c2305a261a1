using System;
using System.IO;
using System.ComponentModel;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.Imaging
{
  /// <summary>
  /// Provides customized image encoding to produce output compliant with the PDF file format.
  /// </summary>
  /// <seealso cref="PdfImageDecoderContext"/>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class ImageEncoder
  {
    /// <summary>
    /// Image width in samples.
    /// </summary>
    protected int width;

    /// <summary>
    /// Image height in samples.
    /// </summary>
    protected int height;

    /// <summary>
    /// Number of bits per color component.
    /// </summary>
    protected int bitsPerComponent;

    /// <summary>
    /// The decoded image data.
    /// </summary>
    protected PdfStream input;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageEncoder"/> class.
    /// </summary>
    /// <param name="width">The image width in samples.</param>
    /// <param name="height">The image height in samples.</param>
    /// <param name="input">The input data stream to encode.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public ImageEncoder(int width, int height, PdfStream input)
    {
      // No range checks are made; width, height and input are stored as given, and
      // bitsPerComponent stays 0 until set.
      this.width = width;
      this.height = height;
      this.input = input;
    }

    /// <summary>
    /// Gets or sets the width of the image in samples.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int Width
    {
      get
      {
        return width;
      }
      set
      {
        width = value;
      }
    }

    /// <summary>
    /// Gets or sets the height of the image in samples.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int Height
    {
      get
      {
        return height;
      }
      set
      {
        height = value;
      }
    }

    /// <summary>
    /// Gets or sets the number of bits per color component.
    /// </summary>
    /// <value>The bits per component.</value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public int BitsPerComponent
    {
      get
      {
        return bitsPerComponent;
      }
      set
      {
        bitsPerComponent = value;
      }
    }

    /// <summary>
    /// Gets or sets decoded image data stream.
    /// </summary>
    /// <value>The input data stream of type <see cref="PdfStream"/> to encode.</value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfStream Input
    {
      get
      {
        return input;
      }
      set
      {
        input = value;
      }
    }

    /// <summary>
    /// Encodes the specified input and writes the encoded data to the output stream.
    /// </summary>
    /// <param name="outputStream">The output stream to write the encoded data to.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void Encode(Stream outputStream) { }
  }

  /// <summary>
  /// Represents the context used to decode an image stream.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class PdfImageDecoderContext
  {
    private byte[] buffer;
    private bool useBuffer;
    private bool decodeForRendering;
    private bool isNativeJpegSupportAvailable;


    /// <summary>
    /// Initializes a new instance of the <see cref="PdfImageDecoderContext"/> class.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public PdfImageDecoderContext()
    {
      // Starts as an empty array rather than null, so readers of Buffer get a zero-length array
      // before one is assigned.
      buffer = new byte[0];
      decodeForRendering = false;
      isNativeJpegSupportAvailable = false;
    }

    /// <summary>
    /// Gets or sets a buffer.
    /// </summary>
    /// <value>The buffer.</value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public byte[] Buffer
    {
      get
      {
        return buffer;
      }
      set
      {
        // Null is stored as given; the empty default only applies until the first assignment.
        buffer = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [use buffer].
    /// </summary>
    /// <value><c>true</c> if [use buffer]; otherwise, <c>false</c>.</value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool UseBuffer
    {
      get
      {
        return useBuffer;
      }
      set
      {
        // Defaults to false; the constructor leaves it at the field default.
        useBuffer = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [decode for rendering].
    /// </summary>
    /// <value>
    /// <c>true</c> if [decode for rendering]; otherwise, <c>false</c>.
    /// </value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool DecodeForRendering
    {
      get
      {
        return decodeForRendering;
      }
      set
      {
        decodeForRendering = value;
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [is native JPEG support available].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [is native JPEG support available]; otherwise, <c>false</c>.
    /// </value>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsNativeJpegSupportAvailable
    {
      get
      {
        return isNativeJpegSupportAvailable;
      }
      set
      {
        isNativeJpegSupportAvailable = value;
      }
    }
  }
}
