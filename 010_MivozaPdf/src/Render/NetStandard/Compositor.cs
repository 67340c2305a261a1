/*
 * Blends one rendering surface onto another over the overlap of their bounds, one row at a time.
 * The entry methods intersect bounds, then turn absolute coordinates into each surface's local
 * ones by subtracting its X and Y. Each row goes to a helper chosen by channel count, and at times
 * by opacity or blend mode. Helpers either read a destination span into a scratch array, change it
 * in place and write it back with SetSpan, or work one pixel at a time through GetPixel and
 * SetPixel. The per-channel arithmetic on 0..255 values goes through TransparencyMath, with alpha,
 * coverage and opacity first turned into weights.
 */
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
	/// <summary>
	/// Row compositing helpers for rendering surfaces. Pixels are interleaved bytes with
	/// ChannelCount channels, alpha in the last channel when present; spans are read with
	/// GetSpan, modified in place and written back with SetSpan.
	/// </summary>
	internal class Compositor
	{
		#region Methods

		/// <summary>
		/// Composites the whole overlap of the two surfaces from source onto destination, one
		/// row at a time, with the given opacity (0..255).
		/// </summary>
		internal static void CompositeAll(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, byte[] buffer)
		{
			int x, y, width, height;
			// Bounds share one coordinate space, so x and y below are absolute; each surface's own
			// X and Y are subtracted only when a span is read or written.
			BoundingBox bounds = BoundingBox.Intersect(destination.Bounds, source.Bounds);
			x = bounds.X1;
			y = bounds.Y1;
			width = bounds.X2 - bounds.X1;
			height = bounds.Y2 - bounds.Y1;

			if ((width | height) == 0)
			{
				return;
			}

			// One source row is allocated per call and reused for every row; it holds width pixels
			// at the source's channel count.
			byte[] sourceRow = new byte[width * source.ChannelCount];

			while (height-- > 0)
			{
				// x - source.X turns the absolute column into the source's local column; for
				// example source.X = 40 and x = 50 reads from local column 10.
				source.GetSpan(x - source.X, y - source.Y, width, sourceRow, 0);

				// The channel count comes from the destination, and the row helpers step through
				// sourceRow with it, so both surfaces are expected to share a channel count here.
				// buffer must hold width times that count for the span-based helpers.
				CompositeRow(destination, x, y, sourceRow, 0, destination.ChannelCount, width, opacity, buffer);

				y++;
			}

		}

		/// <summary>
		/// Draws source onto destination shifted by (offsetX, offsetY). With a
		/// colour space on the destination the source is treated as a coverage mask that is filled
		/// with the colour in color; otherwise it is composited at full opacity.
		/// </summary>
		internal static void CompositeAt(PdfRenderingSurface destination, PdfRenderingSurface source, int offsetX, int offsetY, byte[] color)
		{
			int x, y, width, height;
			// Copying keeps source.Bounds itself unchanged while the copy is moved into
			// destination space.
			BoundingBox vs = new BoundingBox(source.Bounds);
			vs.X1 += offsetX;
			vs.Y1 += offsetY;
			vs.X2 += offsetX;
			vs.Y2 += offsetY;
			// After clipping, x and y are destination-space coordinates; the span read below
			// subtracts the offset again to map them back into the source.
			vs = BoundingBox.Intersect(vs, destination.Bounds);
			x = vs.X1;
			y = vs.Y1;
			width = vs.X2 - vs.X1;
			height = vs.Y2 - vs.Y1;

			if (width == 0 || height == 0)
			{
				return;
			}

			byte[] propValues = new byte[width * source.ChannelCount];

			while (height-- > 0)
			{
				// Example: source.X = 10, offsetX = 5 and x = 15 read the source's local column 0.
				source.GetSpan(x - source.X - offsetX, y - source.Y - offsetY, width, propValues, 0);
				if (destination.ColorSpace != null)
				{
					// FillRow reads one coverage byte per pixel, so the source is expected to have
					// a single channel on this path.
					FillRow(destination, x, y, propValues, 0, destination.ChannelCount, width, color);
				}
				else
				{
					// On this path color takes the role of the scratch buffer, so it must be large
					// enough for a destination row.
					CompositeRow(destination, x, y, propValues, 0, destination.ChannelCount, width, 255, color);
				}
				y++;
			}

		}

		/// <summary>
		/// Composites source onto destination only inside box, clipped to both
		/// surfaces, with the given opacity.
		/// </summary>
		internal static void CompositeInBox(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, BoundingBox box, byte[] buffer)
		{
			// Both calls write their result back into box, so afterwards it lies inside both
			// surfaces.
			BoundingBox.Intersect(box, destination.Bounds, ref box);
			BoundingBox.Intersect(box, source.Bounds, ref box);

			int x, y, width, height;

			x = box.X1;
			y = box.Y1;

			width = box.X2 - box.X1;

			height = box.Y2 - box.Y1;

			if (width == 0 || height == 0)
			{
				return;
			}

			byte[] propValues = new byte[width * source.ChannelCount];

			while (height-- > 0)
			{
				source.GetSpan(x - source.X, y - source.Y, width, propValues, 0);

				// The destination's channel count is again used for stepping through the source
				// row, and buffer must hold a destination row.
				CompositeRow(destination, x, y, propValues, 0, destination.ChannelCount, width, opacity, buffer);

				y++;
			}
		}

		/// <summary>
		/// Only two- and four-channel destinations are handled; any other count throws, and
		/// CompositeAt reaches this when its destination has a colour space.
		/// </summary>
		internal static void FillRow(PdfRenderingSurface destination, int left, int top, byte[] coverage, int offset, int channels, int width, byte[] color)
		{
			if (channels == 4)
			{
				FillRow4(destination, left, top, coverage, offset, width, color);
			}
			else if (channels == 2)
			{
				FillRow2(destination, left, top, coverage, offset, width, color);
			}
			else
			{
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// Two-channel solid fill: color[0] is the colour value and color[1] its
		/// opacity. The destination alpha is pushed toward 255 by the same factor.
		/// </summary>
		internal static void FillRow2(PdfRenderingSurface destination, int left, int top, byte[] coverage, int offset, int width, byte[] color)
		{
			int x;

			// a + (a >> 7) maps 0..255 onto 0..256 so that full opacity becomes an exact shift by
			// 8: 255 gives 256, 128 gives 129, 127 stays 127.
			x = color[1] + (color[1] >> 7);
			int f1 = (color[0]);
			int f2 = 0;

			byte[] destinationRow = new byte[width * 2];
			destination.GetSpan(left - destination.X, top - destination.Y, width, destinationRow, 0);

			for (int i = 0; i < width; i++)
			{
				f2 = coverage[offset++];
				// Coverage is stretched the same way and multiplied by the opacity weight:
				// coverage 255 at opacity 255 gives (256 * 256) >> 8 = 256, and coverage 128 at
				// opacity 255 gives 129.
				f2 = ((f2 + (f2 >> 7)) * x) >> 8;
				// A zero weight leaves the pixel as read, and it is written back unchanged.
				if (f2 > 0)
				{
					if (f2 != 256)
					{
						// Computes d + (f1 - d) * f2 / 256, which stays within 0..255 because it
						// equals (d * (256 - f2) + f1 * f2) / 256; for example d = 0, f1 = 200 and
						// f2 = 129 give 25800 >> 8 = 100.
						destinationRow[2 * i] = (byte)(((f1 - destinationRow[2 * i]) * f2 + (destinationRow[2 * i] << 8)) >> 8);
						// Alpha is interpolated toward 255 with the same weight, so it never
						// decreases.
						destinationRow[2 * i + 1] = (byte)(((255 - destinationRow[2 * i + 1]) * f2 + (destinationRow[2 * i + 1] << 8)) >> 8);
					}
					else
					{
						// A weight of 256 means full coverage at full opacity, so the colour and
						// an opaque alpha are stored directly.
						destinationRow[2 * i] = (byte)f1;
						destinationRow[2 * i + 1] = 255;
					}
				}
			}

			destination.SetSpan(left - destination.X, top - destination.Y, width, destinationRow, 0);
		}

		/// <summary>
		/// Four-channel solid fill: color holds three colour channels followed by opacity;
		/// the fourth destination channel is treated as alpha and blended toward 255.
		/// </summary>
		internal static void FillRow4(PdfRenderingSurface destination, int left, int top, byte[] coverage, int offset, int width, byte[] color)
		{
			// The same 0..256 stretch as in FillRow2, applied to the opacity in the fourth byte of
			// color.
			int x = color[3] + (color[3] >> 7);
			int f1 = (color[0]);
			int f2 = (color[1]);
			int f3 = (color[2]);
			int f4 = 0;

			byte[] destinationRow = new byte[width * 4];
			destination.GetSpan(left - destination.X, top - destination.Y, width, destinationRow, 0);

			for (int i = 0; i < width; i++)
			{
				f4 = coverage[offset++];
				f4 = ((f4 + (f4 >> 7)) * x) >> 8;
				if (f4 > 0)
				{
					// Only 256 reaches the else branch, since the largest possible weight is (256
					// * 256) >> 8 = 256.
					if (f4 < 256)
					{
						destinationRow[4 * i] = (byte)(((f1 - destinationRow[4 * i]) * f4 + (destinationRow[4 * i] << 8)) >> 8);
						destinationRow[4 * i + 1] = (byte)(((f2 - destinationRow[4 * i + 1]) * f4 + (destinationRow[4 * i + 1] << 8)) >> 8);
						destinationRow[4 * i + 2] = (byte)(((f3 - destinationRow[4 * i + 2]) * f4 + (destinationRow[4 * i + 2] << 8)) >> 8);
						// The fourth destination channel is pushed toward 255 with the same weight
						// as the colour channels.
						destinationRow[4 * i + 3] = (byte)(((255 - destinationRow[4 * i + 3]) * f4 + (destinationRow[4 * i + 3] << 8)) >> 8);
					}
					else
					{
						destinationRow[4 * i] = color[0];
						destinationRow[4 * i + 1] = color[1];
						destinationRow[4 * i + 2] = color[2];
						destinationRow[4 * i + 3] = 255;
					}
				}
			}

			// The whole row, including pixels with zero weight, is written back in one call.
			destination.SetSpan(left - destination.X, top - destination.Y, width, destinationRow, 0);

		}

		internal static void CompositeRow(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int channels, int width, int opacity, byte[] buffer)
		{
			// Opacity 255 takes the paths that add the source unscaled; 1..254 and any larger
			// value use the opacity variants, and zero or negative opacity writes nothing.
			if (opacity == 255)
			{
				if (channels == 1)
				{
					// A one-channel variant exists only at full opacity; one channel with partial
					// opacity falls through to CompositeRowNWithOpacity.
					CompositeRow1(destination, x, y, source, offset, width, buffer);
				}
				else if (channels == 2)
				{
					CompositeRow2(destination, x, y, source, offset, width, buffer);
				}
				else if (channels == 4)
				{
					CompositeRow4(destination, x, y, source, offset, width, buffer);
				}
				else
				{
					CompositeRowN(destination, x, y, source, offset, channels, width, buffer);
				}
			}
			else if (opacity > 0)
			{
				if (channels == 2)
				{
					CompositeRow2WithOpacity(destination, x, y, source, offset, width, opacity, buffer);
				}
				else if (channels == 4)
				{
					CompositeRow4WithOpacity(destination, x, y, source, offset, width, opacity, buffer);
				}
				else
				{
					// Handles one channel and any count other than two or four.
					CompositeRowNWithOpacity(destination, x, y, source, offset, channels, width, opacity, buffer);
				}
			}
		}

		/// <summary>
		/// One-channel composite. The scratch buffer buffer receives the destination row
		/// and is overwritten in place before writing back.
		/// </summary>
		internal static void CompositeRow1(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int width, byte[] buffer)
		{
			int f = 0;
			int i = 0;

			// buffer receives the destination span at offset 0, so it must hold width bytes here;
			// the two- and four-channel variants need 2 * width and 4 * width.
			destination.GetSpan(x - destination.X, y - destination.Y, width, buffer, 0);

			while (i < width)
			{
				// The single channel is its own alpha and gives the inverse weight.
				f = TransparencyMath.AlphaTo256(255 - source[offset]);
				// The source is added unscaled while the destination is scaled by the weight from
				// 255 minus the source value. This is the source-over form for values already
				// multiplied by their alpha.
				buffer[i] = (byte)(source[offset++] + TransparencyMath.ScaleByAlpha(buffer[i], f));
				++i;
			}

			destination.SetSpan(x - destination.X, y - destination.Y, width, buffer, 0);
		}

		internal static void CompositeRow2(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int width, byte[] buffer)
		{
			int f = 0;
			int i = 0;

			destination.GetSpan(x - destination.X, y - destination.Y, width, buffer, 0);

			while (i < width)
			{
				// Alpha is the second byte of each source pixel; offset + 1 is read before offset
				// advances past the pixel.
				f = TransparencyMath.AlphaTo256(255 - source[offset + 1]);
				buffer[2 * i] = (byte)(source[offset++] + TransparencyMath.ScaleByAlpha(buffer[2 * i], f));
				// The alpha byte is combined with the same formula, which gives the result alpha.
				buffer[2 * i + 1] = (byte)(source[offset++] + TransparencyMath.ScaleByAlpha(buffer[2 * i + 1], f));
				++i;
			}

			destination.SetSpan(x - destination.X, y - destination.Y, width, buffer, 0);
		}

		internal static void CompositeRow4(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int width, byte[] buffer)
		{
			int f = 0;
			int i = 0;

			destination.GetSpan(x - destination.X, y - destination.Y, width, buffer, 0);

			while (i < width)
			{
				// The offset +3 is taken before offset moves, so it always addresses the
				// alpha of the current pixel.
				f = TransparencyMath.AlphaTo256(255 - source[offset + 3]);

				buffer[4 * i] = (byte)(source[offset++] + TransparencyMath.ScaleByAlpha(buffer[4 * i], f));
				buffer[4 * i + 1] = (byte)(source[offset++] + TransparencyMath.ScaleByAlpha(buffer[4 * i + 1], f));
				buffer[4 * i + 2] = (byte)(source[offset++] + TransparencyMath.ScaleByAlpha(buffer[4 * i + 2], f));
				// The fourth byte is composited with the same weight and becomes the result alpha.
				buffer[4 * i + 3] = (byte)(source[offset++] + TransparencyMath.ScaleByAlpha(buffer[4 * i + 3], f));
				++i;
			}

			destination.SetSpan(x - destination.X, y - destination.Y, width, buffer, 0);
		}

		/// <summary>
		/// Generic source-over for any channel count, one pixel at a time. buffer must
		/// hold at least 128 + channels bytes: the destination pixel is read at offset 128 and
		/// the result built at offset 0 so the two never overlap.
		/// </summary>
		internal static void CompositeRowN(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int channels, int width, byte[] buffer)
		{
			int f = 0;
			int i;

			while (width-- > 0)
			{
				// The last byte of each source pixel is its alpha, read before the inner loop
				// moves offset past the pixel.
				f = TransparencyMath.AlphaTo256(255 - source[offset + channels - 1]);
				i = 0;
				// As in the span paths, coordinates are made relative to the surface origin.
				destination.GetPixel(x - destination.X, y - destination.Y, buffer, 128);
				while (i < channels)
				{
					buffer[i] = (byte)(source[offset++] + TransparencyMath.ScaleByAlpha(buffer[128 + i], f));
					++i;
				}
				// The finished pixel is written from offset 0. x advances by one per pixel while
				// width counts down.
				destination.SetPixel(x - destination.X, y - destination.Y, buffer, 0);
				x++;
			}
		}

		/// <summary>
		/// Two-channel composite with the source scaled by the opacity first.
		/// </summary>
		internal static void CompositeRow2WithOpacity(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int width, int opacity, byte[] buffer)
		{
			// Opacity is converted once to the weight form used by ScaleByAlpha and Interpolate
			// below.
			opacity = TransparencyMath.AlphaTo256(opacity);

			int f = 0;
			while (width-- > 0)
			{
				// The weight is the source alpha reduced by opacity, so a half-transparent source
				// at half opacity contributes less than either alone.
				f = TransparencyMath.ScaleByAlpha(source[offset + 1], opacity);
				int value = destination.GetPixel(x - destination.X, y - destination.Y, buffer, 0);
				// Each channel, alpha included, is interpolated between source and destination by
				// f. buffer[c] is read before it is overwritten, so the destination pixel and the
				// result can share offset 0, and buffer needs only two bytes.
				buffer[0] = (byte)TransparencyMath.Interpolate(source[offset++], buffer[0], f);
				buffer[1] = (byte)TransparencyMath.Interpolate(source[offset++], buffer[1], f);
				destination.SetPixel(x - destination.X, y - destination.Y, buffer, 0);
				x++;
			}

		}

		/// <summary>
		/// Same scheme as the two-channel version, with alpha in the fourth source byte and a
		/// four-byte buffer.
		/// </summary>
		internal static void CompositeRow4WithOpacity(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int width, int opacity, byte[] buffer)
		{
			opacity = TransparencyMath.AlphaTo256(opacity);

			int f = 0;
			while (width-- > 0)
			{
				f = TransparencyMath.ScaleByAlpha(source[offset + 3], opacity);
				int value = destination.GetPixel(x - destination.X, y - destination.Y, buffer, 0);
				buffer[0] = (byte)TransparencyMath.Interpolate(source[offset++], buffer[0], f);
				buffer[1] = (byte)TransparencyMath.Interpolate(source[offset++], buffer[1], f);
				buffer[2] = (byte)TransparencyMath.Interpolate(source[offset++], buffer[2], f);
				buffer[3] = (byte)TransparencyMath.Interpolate(source[offset++], buffer[3], f);
				destination.SetPixel(x - destination.X, y - destination.Y, buffer, 0);
				x++;
			}

		}

		/// <summary>
		/// Generic channel count with opacity; buffer needs 128 + channels bytes, the
		/// destination pixel being read into offset 128 and the result built at offset 0.
		/// </summary>
		internal static void CompositeRowNWithOpacity(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int channels, int width, int opacity, byte[] buffer)
		{
			int channel = 0;

			opacity = TransparencyMath.AlphaTo256(opacity);

			int sourceAlpha = 0;

			while (width-- > 0)
			{
				// Alpha is the last channel of the source pixel, reduced by the opacity weight.
				sourceAlpha = TransparencyMath.ScaleByAlpha(source[offset + channels - 1], opacity);
				channel = 0;
				int value = destination.GetPixel(x - destination.X, y - destination.Y, buffer, 128);
				while (channel < channels)
				{
					// Reading from offset 128 and writing from offset 0 keeps each destination
					// channel intact until it has been used.
					buffer[channel] = (byte)TransparencyMath.Interpolate(source[offset++], buffer[128 + channel], sourceAlpha);
					++channel;
				}
				destination.SetPixel(x - destination.X, y - destination.Y, buffer, 0);
				x++;
			}
		}

		/// <summary>
		/// Composites source onto destination through the single-channel mask mask,
		/// over the intersection of all three surfaces.
		/// </summary>
		internal static void CompositeMasked(PdfRenderingSurface destination, PdfRenderingSurface source, PdfRenderingSurface mask)
		{
			BoundingBox boundsSet = BoundingBox.Intersect(destination.Bounds, source.Bounds);
			// The second intersection clips to the mask, so only pixels covered by all three
			// surfaces are touched.
			boundsSet = BoundingBox.Intersect(boundsSet, mask.Bounds);
			int x = boundsSet.X1;
			int y = boundsSet.Y1;
			int width = boundsSet.X2 - boundsSet.X1;
			int height = boundsSet.Y2 - boundsSet.Y1;

			if (width == 0 || height == 0)
			{
				return;
			}

			// The source's channel count chooses the row helper.
			int sourceChannels = source.ChannelCount;

			while (height-- > 0)
			{
				CompositeMaskedRow(destination, source, mask, x, y, sourceChannels, width);
				y++;
			}
		}

		internal static void CompositeMaskedRow(PdfRenderingSurface destination, PdfRenderingSurface source, PdfRenderingSurface mask, int x, int y, int channels, int width)
		{
			// Sources with one, three or more than four channels use the generic per-pixel path.
			if (channels == 2)
			{
				CompositeMaskedRow2(destination, source, mask, x, y, width);
			}
			else if (channels == 4)
			{
				CompositeMaskedRow4(destination, source, mask, x, y, width);
			}
			else
			{
				CompositeMaskedRowN(destination, source, mask, x, y, channels, width);
			}
		}

		internal static void CompositeMaskedRow2(PdfRenderingSurface destination, PdfRenderingSurface source, PdfRenderingSurface mask, int x, int y, int width)
		{
			// Pixel arrays are allocated for each row call and reused across its pixels.
			byte[] sourcePixel = new byte[2];
			byte[] destinationPixel = new byte[2];
			byte[] maskValue = new byte[1];

			while (width-- > 0)
			{
				source.GetPixel(x - source.X, y - source.Y, sourcePixel, 0);
				int destinationChannels = destination.GetPixel(x - destination.X, y - destination.Y, destinationPixel, 0);
				int ixxSet = mask.GetPixel(x - mask.X, y - mask.Y, maskValue, 0);

				int idxSet1 = maskValue[0];
				// The mask byte becomes a weight that scales both the source alpha and the source
				// channels.
				idxSet1 = TransparencyMath.AlphaTo256(idxSet1);

				int idxSet2 = TransparencyMath.ScaleByAlpha(sourcePixel[1], idxSet1);
				idxSet2 = 255 - idxSet2;
				// The destination weight is built from 255 minus the masked source alpha, so a
				// stronger mask or a more opaque source leaves less of the destination.
				idxSet2 = TransparencyMath.AlphaTo256(idxSet2);

				// Alpha and colour are combined the same way: the source weighted by the mask plus
				// the destination weighted by what remains.
				destinationPixel[1] = (byte)TransparencyMath.AddScaled(sourcePixel[1], idxSet1, destinationPixel[1], idxSet2);
				destinationPixel[0] = (byte)TransparencyMath.AddScaled(sourcePixel[0], idxSet1, destinationPixel[0], idxSet2);

				destination.SetPixel(x - destination.X, y - destination.Y, destinationPixel, 0);

				x++;
			}

		}

		internal static void CompositeMaskedRow4(PdfRenderingSurface destination, PdfRenderingSurface source, PdfRenderingSurface mask, int x, int y, int width)
		{
			int f1, f2;

			// destinationRow is sized by the destination's channel count but indexed in steps of
			// four, so the destination is expected to have four channels as well.
			byte[] sourceRow = new byte[width * source.ChannelCount];
			byte[] destinationRow = new byte[width * destination.ChannelCount];
			byte[] maskRow = new byte[width];

			source.GetSpan(x - source.X, y - source.Y, width, sourceRow, 0);

			int h = 0;
			destination.GetSpan(x - destination.X, y - destination.Y, width, destinationRow, 0);

			int j = 0;
			mask.GetSpan(x - mask.X, y - mask.Y, width, maskRow, 0);
			// This index walks maskRow one byte per pixel while h and j step four bytes per pixel.
			int Lc1CountSet = 0;

			int i = width;

			while (i-- > 0)
			{
				f1 = maskRow[Lc1CountSet];

				// A zero mask byte leaves the pixel as read, and SetSpan writes it back unchanged.
				if (f1 > 0)
				{
					// When both the mask and the source alpha are 255 the source pixel replaces
					// the destination, skipping the weight arithmetic.
					if (f1 == 255 && sourceRow[h + 3] == 255)
					{
						destinationRow[j + 3] = sourceRow[h + 3];
						destinationRow[j] = sourceRow[h];
						destinationRow[j + 1] = sourceRow[h + 1];
						destinationRow[j + 2] = sourceRow[h + 2];
					}
					else
					{
						f1 = TransparencyMath.AlphaTo256(f1);
						f2 = TransparencyMath.ScaleByAlpha(sourceRow[h + 3], f1);
						f2 = 255 - f2;
						f2 = TransparencyMath.AlphaTo256(f2);

						// The alpha byte is written first, but each AddScaled call reads only its
						// own channel, so the order does not change the colour results.
						destinationRow[j + 3] = (byte)TransparencyMath.AddScaled(sourceRow[h + 3], f1, destinationRow[j + 3], f2);
						destinationRow[j] = (byte)TransparencyMath.AddScaled(sourceRow[h], f1, destinationRow[j], f2);
						destinationRow[j + 1] = (byte)TransparencyMath.AddScaled(sourceRow[h + 1], f1, destinationRow[j + 1], f2);
						destinationRow[j + 2] = (byte)TransparencyMath.AddScaled(sourceRow[h + 2], f1, destinationRow[j + 2], f2);
					}
				}
				Lc1CountSet++;
				h = h + 4;
				j = j + 4;
			}

			destination.SetSpan(x - destination.X, y - destination.Y, width, destinationRow, 0);
		}

		internal static void CompositeMaskedRowN(PdfRenderingSurface destination, PdfRenderingSurface source, PdfRenderingSurface mask, int x, int y, int channels, int width)
		{
			int f1, f2;

			// Each array is sized by its own surface's channel count, while the inner loop covers
			// channels entries, the source's count.
			byte[] sourcePixel = new byte[source.ChannelCount];
			byte[] destinationPixel = new byte[destination.ChannelCount];
			byte[] maskValue = new byte[1];

			int k = 0;

			while (width-- > 0)
			{
				k = 0;
				// Coordinates are made relative to each surface's origin.
				source.GetPixel(x - source.X, y - source.Y, sourcePixel, 0);
				int jxsGet = destination.GetPixel(x - destination.X, y - destination.Y, destinationPixel, 0);
				int jxxGet = mask.GetPixel(x - mask.X, y - mask.Y, maskValue, 0);
				f1 = maskValue[0];
				f1 = TransparencyMath.AlphaTo256(f1);
				// The source alpha is taken from the last element of sourcePixel, that is, the
				// source's last channel.
				f2 = TransparencyMath.ScaleByAlpha(sourcePixel[(sourcePixel).Length - 1], f1);
				f2 = 255 - f2;
				f2 = TransparencyMath.AlphaTo256(f2);
				while (k < channels)
				{
					destinationPixel[k] = (byte)TransparencyMath.AddScaled(sourcePixel[k], f1, destinationPixel[k], f2);
					++k;
				}
				destination.SetPixel(x - destination.X, y - destination.Y, destinationPixel, 0);
				x++;
			}
		}

		/// <summary>
		/// Composites source onto destination with a blend mode. The non-separable modes (Hue
		/// and later) need three colour channels plus alpha, so they are used only for 4-channel
		/// sources; otherwise the separable path runs.
		/// </summary>
		internal static void CompositeBlended(PdfRenderingSurface destination, PdfRenderingSurface source, int opacity, byte[] buffer, Mivoza.Pdf.Graphics.PdfBlendMode blendMode)
		{
			int x, y, width, height;
			BoundingBox bounds = BoundingBox.Intersect(destination.Bounds, source.Bounds);
			x = bounds.X1;
			y = bounds.Y1;
			width = bounds.X2 - bounds.X1;
			height = bounds.Y2 - bounds.Y1;

			if ((width | height) == 0)
			{
				return;
			}

			byte[] sourceRow = new byte[width * source.ChannelCount];

			// The non-separable path needs four source channels and a mode at or after Hue in the
			// enum's order. Any other combination, including those modes on sources with another
			// channel count, uses the separable row.
			if (source.ChannelCount == 4 && blendMode >= Mivoza.Pdf.Graphics.PdfBlendMode.Hue)
			{
				while (height-- > 0)
				{
					source.GetSpan(x - source.X, y - source.Y, width, sourceRow, 0);
					BlendNonSeparableRow(destination, x, y, sourceRow, 0, width, blendMode, buffer);
					y++;
				}
			}
			else
			{
				while (height-- > 0)
				{
					source.GetSpan(x - source.X, y - source.Y, width, sourceRow, 0);
					BlendSeparableRow(destination, x, y, sourceRow, 0, width, blendMode, buffer);
					y++;
				}
			}
		}

		internal static void BlendSeparableRow(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int width, Mivoza.Pdf.Graphics.PdfBlendMode blendMode, byte[] buffer)
		{
			// The stride and the alpha position come from the destination's channel count and are
			// applied to the source row as well.
			int sDepthSet = destination.ChannelCount;
			destination.GetSpan(x - destination.X, y - destination.Y, width, buffer, 0);

			int bottomRight = 0;
			int f;
			int alphaShape = sDepthSet - 1;

			int i = width;
			while (i-- > 0)
			{
				int fAlpha = source[offset + alphaShape];
				int oAlpha = buffer[bottomRight + alphaShape];
				int cAlpha = TransparencyMath.Multiply(fAlpha, oAlpha);
				// 0xFF00 / alpha is a fixed-point reciprocal used to divide a colour by its alpha.
				// Alpha 128 gives 510, so a stored 64 becomes (64 * 510) >> 8 = 127, and zero
				// alpha gives 0 instead of a division by zero.
				int sAlpha = fAlpha != 0 ? 0xFF00 / fAlpha : 0;
				int dAlpha = oAlpha != 0 ? 0xFF00 / oAlpha : 0;

				for (f = 0; f < alphaShape; f++)
				{
					int fc = (source[offset + f] * sAlpha) >> 8;
					int oc = (buffer[bottomRight + f] * dAlpha) >> 8;
					// Modes not listed in the switch leave cc at 255.
					int cc = 255;
					switch (blendMode)
					{
						case Mivoza.Pdf.Graphics.PdfBlendMode.None:
							cc = fc;
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.Multiply:
							cc = TransparencyMath.Multiply(oc, fc);
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.Screen:
							cc = TransparencyMath.Screen(oc, fc);
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.Overlay:
							// Overlay reuses HardLight with the source and backdrop arguments
							// swapped.
							cc = TransparencyMath.HardLight(fc, oc);
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.Darken:
							cc = oc < fc ? oc : fc;
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.Lighten:
							cc = oc > fc ? oc : fc;
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.ColorDodge:
							cc = TransparencyMath.ColorDodge(oc, fc);
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.ColorBurn:
							cc = TransparencyMath.ColorBurn(oc, fc);
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.HardLight:
							cc = TransparencyMath.HardLight(oc, fc);
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.SoftLight:
							cc = TransparencyMath.SoftLight(oc, fc);
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.Difference:
							cc = System.Math.Abs(oc - fc);
							break;
						case Mivoza.Pdf.Graphics.PdfBlendMode.Exclusion:
							// Exclusion is computed as oc + fc - 2 * Multiply(oc, fc).
							cc = (oc + fc - ((TransparencyMath.Multiply(oc, fc)) << 1));
							break;
					}
					// The stored colour has three terms: the destination where the source is
					// absent, the source where the destination is absent, and the blended value cc
					// where both overlap.
					buffer[bottomRight + f] = (byte)(TransparencyMath.Multiply(255 - fAlpha, buffer[bottomRight + f])
							+ TransparencyMath.Multiply(255 - oAlpha, source[offset + f])
							+ TransparencyMath.Multiply(cAlpha, cc));
				}

				// When the channel loop ends, f equals alphaShape, so this writes the alpha
				// channel as the union oAlpha + fAlpha - cAlpha.
				buffer[bottomRight + f] = (byte)(oAlpha + fAlpha - cAlpha);

				offset += sDepthSet;
				bottomRight += sDepthSet;
			}

			destination.SetSpan(x - destination.X, y - destination.Y, width, buffer, 0);
		}

		internal static void BlendNonSeparableRow(PdfRenderingSurface destination, int x, int y, byte[] source, int offset, int width, Mivoza.Pdf.Graphics.PdfBlendMode blendMode, byte[] buffer)
		{
			// buffer receives four bytes per pixel here and must hold 4 * width.
			destination.GetSpan(x - destination.X, y - destination.Y, width, buffer, 0);

			int k = 0;
			int rc, gc, bc;
			// These start values are replaced by the out parameters of whichever helper runs.
			rc = gc = bc = 255;

			int i = width;
			while (i-- > 0)
			{
				int f = source[offset + 3];
				int o = buffer[k + 3];
				int c = TransparencyMath.Multiply(f, o);
				int s = f != 0 ? 0xFF00 / f : 0;
				int d = o != 0 ? 0xFF00 / o : 0;

				// Byte 2 is treated as red and byte 0 as blue, both in the source and in the
				// destination.
				int fr = (source[offset + 2] * s) >> 8;
				int fg = (source[offset + 1] * s) >> 8;
				int fb = (source[offset + 0] * s) >> 8;
				int or = (buffer[k + 2] * d) >> 8;
				int og = (buffer[k + 1] * d) >> 8;
				int ob = (buffer[k + 0] * d) >> 8;

				switch (blendMode)
				{
					case Mivoza.Pdf.Graphics.PdfBlendMode.Saturation:
						TransparencyMath.SetSaturation(or, og, ob, fr, fg, fb, out rc, out gc, out bc);
						break;
					case Mivoza.Pdf.Graphics.PdfBlendMode.Color:
						TransparencyMath.ApplyLuminosity(or, og, ob, fr, fg, fb, out rc, out gc, out bc);
						break;
					case Mivoza.Pdf.Graphics.PdfBlendMode.Luminosity:
						TransparencyMath.SetLuminosity(or, og, ob, fr, fg, fb, out rc, out gc, out bc);
						break;
					case Mivoza.Pdf.Graphics.PdfBlendMode.Hue:
					default:
						// Hue and any mode not listed share this default branch.
						TransparencyMath.ApplyLuminosityAndSaturation(or, og, ob, fr, fg, fb, out rc, out gc, out bc);
						break;
				}
				buffer[k + 2] = (byte)(TransparencyMath.Multiply(255 - f, buffer[k + 2])
						+ TransparencyMath.Multiply(255 - o, source[offset + 2])
						+ TransparencyMath.Multiply(c, rc));
				buffer[k + 1] = (byte)(TransparencyMath.Multiply(255 - f, buffer[k + 1])
						+ TransparencyMath.Multiply(255 - o, source[offset + 1])
						+ TransparencyMath.Multiply(c, gc));
				buffer[k + 0] = (byte)(TransparencyMath.Multiply(255 - f, buffer[k + 0])
						+ TransparencyMath.Multiply(255 - o, source[offset + 0])
						+ TransparencyMath.Multiply(c, bc));
				// Alpha uses the same union formula as the separable path, written after the
				// colour channels have used the old o and f.
				buffer[k + 3] = (byte)(o + f - c);

				offset = offset + 4;
				k = k + 4;
			}

			destination.SetSpan(x - destination.X, y - destination.Y, width, buffer, 0);
		}

		#endregion Methods
	}
}
