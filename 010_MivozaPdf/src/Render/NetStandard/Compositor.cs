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
		/// Composites the whole overlap of the two surfaces from variableMap onto firstWindow, one
		/// row at a time, with opacity idInitialized (0..255).
		/// </summary>
		internal static void CompositeAll(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, int idInitialized, byte[] propStoreSet)
		{
			int x, y, width, height;
			BoundingBox bounds = BoundingBox.Intersect(firstWindow.Bounds, variableMap.Bounds);
			x = bounds.X1;
			y = bounds.Y1;
			width = bounds.X2 - bounds.X1;
			height = bounds.Y2 - bounds.Y1;

			// Returns early only when both width and height are zero; a zero-width but
			// nonzero-height overlap still runs the loop with empty rows.
			if ((width | height) == 0)
			{
				return;
			}

			// One row of source pixels, reused for every row; its size follows the source's
			// channel count, not the destination's.
			byte[] propStoreSet2 = new byte[width * variableMap.ChannelCount];

			while (height-- > 0)
			{
				variableMap.GetSpan(x - variableMap.X, y - variableMap.Y, width, propStoreSet2, 0);

				CompositeRow(firstWindow, x, y, propStoreSet2, 0, firstWindow.ChannelCount, width, idInitialized, propStoreSet);

				y++;
			}

		}

		/// <summary>
		/// Draws variableMap onto firstWindow shifted by (idInitialized, propStoreSet). With a
		/// colour space on the destination the source is treated as a coverage mask that is filled
		/// with the colour in windowDisposed; otherwise it is composited at full opacity.
		/// </summary>
		internal static void CompositeAt(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, int idInitialized, int propStoreSet, byte[] windowDisposed)
		{
			int x, y, width, height;
			// The shift is applied to a copy of the source bounds so the source surface itself is
			// not moved.
			BoundingBox vs = new BoundingBox(variableMap.Bounds);
			vs.X1 += idInitialized;
			vs.Y1 += propStoreSet;
			vs.X2 += idInitialized;
			vs.Y2 += propStoreSet;
			vs = BoundingBox.Intersect(vs, firstWindow.Bounds);
			x = vs.X1;
			y = vs.Y1;
			width = vs.X2 - vs.X1;
			height = vs.Y2 - vs.Y1;

			if (width == 0 || height == 0)
			{
				return;
			}

			byte[] propValues = new byte[width * variableMap.ChannelCount];

			while (height-- > 0)
			{
				// Subtracting the shift maps a destination coordinate back into the unshifted
				// source.
				variableMap.GetSpan(x - variableMap.X - idInitialized, y - variableMap.Y - propStoreSet, width, propValues, 0);
				if (firstWindow.ColorSpace != null)
				{
					FillRow(firstWindow, x, y, propValues, 0, firstWindow.ChannelCount, width, windowDisposed);
				}
				else
				{
					CompositeRow(firstWindow, x, y, propValues, 0, firstWindow.ChannelCount, width, 255, windowDisposed);
				}
				y++;
			}

		}

		/// <summary>
		/// Composites variableMap onto firstWindow only inside propStoreSet, clipped to both
		/// surfaces, with opacity idInitialized.
		/// </summary>
		internal static void CompositeInBox(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, int idInitialized, BoundingBox propStoreSet, byte[] windowDisposed)
		{
			BoundingBox.Intersect(propStoreSet, firstWindow.Bounds, ref propStoreSet);
			BoundingBox.Intersect(propStoreSet, variableMap.Bounds, ref propStoreSet);

			int x, y, width, height;

			x = propStoreSet.X1;
			y = propStoreSet.Y1;

			width = propStoreSet.X2 - propStoreSet.X1;

			height = propStoreSet.Y2 - propStoreSet.Y1;

			if (width == 0 || height == 0)
			{
				return;
			}

			byte[] propValues = new byte[width * variableMap.ChannelCount];

			while (height-- > 0)
			{
				variableMap.GetSpan(x - variableMap.X, y - variableMap.Y, width, propValues, 0);

				CompositeRow(firstWindow, x, y, propValues, 0, firstWindow.ChannelCount, width, idInitialized, windowDisposed);

				y++;
			}
		}

		/// <summary>
		/// Fills a row of the destination with a solid colour through 8-bit coverage values. Only
		/// 2- and 4-channel destinations are supported; any other count throws
		/// NotSupportedException.
		/// </summary>
		internal static void FillRow(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, int nameCollection, byte[] propStoreHeader)
		{
			if (sessionHeader == 4)
			{
				FillRow4(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection, propStoreHeader);
			}
			else if (sessionHeader == 2)
			{
				FillRow2(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection, propStoreHeader);
			}
			else
			{
				throw new System.NotSupportedException();
			}
		}

		/// <summary>
		/// Two-channel solid fill: nameCollection[0] is the colour value and nameCollection[1] its
		/// opacity. The destination alpha is pushed toward 255 by the same factor.
		/// </summary>
		internal static void FillRow2(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, byte[] nameCollection)
		{
			int x;

			// Maps opacity from 0..255 to 0..256 so that 255 becomes exactly 256: 255 + (255 >> 7)
			// = 256, 128 + 1 = 129, 127 + 0 = 127.
			x = nameCollection[1] + (nameCollection[1] >> 7);
			int f1 = (nameCollection[0]);
			int f2 = 0;

			// Scratch row is width * 2 bytes, matching the two destination channels.
			byte[] propStoreSet42 = new byte[sessionHeader * 2];
			firstWindow.GetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, propStoreSet42, 0);

			for (int i = 0; i < sessionHeader; i++)
			{
				f2 = propStoreSet[windowDisposed++];
				// Effective weight = coverage * opacity on a 0..256 scale; full coverage at full
				// opacity gives (256 * 256) >> 8 = 256.
				f2 = ((f2 + (f2 >> 7)) * x) >> 8;
				// A weight of zero leaves the pixel untouched.
				if (f2 > 0)
				{
					if (f2 != 256)
					{
						// Linear interpolation dst + (colour - dst) * w / 256. Example: dst 0,
						// colour 200, w 128 gives (200 * 128) >> 8 = 100.
						propStoreSet42[2 * i] = (byte)(((f1 - propStoreSet42[2 * i]) * f2 + (propStoreSet42[2 * i] << 8)) >> 8);
						propStoreSet42[2 * i + 1] = (byte)(((255 - propStoreSet42[2 * i + 1]) * f2 + (propStoreSet42[2 * i + 1] << 8)) >> 8);
					}
					else
					{
						// At weight 256 the colour is written directly, avoiding rounding in the
						// interpolation.
						propStoreSet42[2 * i] = (byte)f1;
						propStoreSet42[2 * i + 1] = 255;
					}
				}
			}

			firstWindow.SetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, propStoreSet42, 0);
		}

		/// <summary>
		/// Four-channel solid fill: nameCollection holds three colour channels followed by opacity;
		/// the fourth destination channel is treated as alpha and blended toward 255.
		/// </summary>
		internal static void FillRow4(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, byte[] nameCollection)
		{
			int x = nameCollection[3] + (nameCollection[3] >> 7);
			int f1 = (nameCollection[0]);
			int f2 = (nameCollection[1]);
			int f3 = (nameCollection[2]);
			int f4 = 0;

			byte[] propStoreSet4 = new byte[sessionHeader * 4];
			firstWindow.GetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, propStoreSet4, 0);

			for (int i = 0; i < sessionHeader; i++)
			{
				f4 = propStoreSet[windowDisposed++];
				f4 = ((f4 + (f4 >> 7)) * x) >> 8;
				if (f4 > 0)
				{
					if (f4 < 256)
					{
						propStoreSet4[4 * i] = (byte)(((f1 - propStoreSet4[4 * i]) * f4 + (propStoreSet4[4 * i] << 8)) >> 8);
						propStoreSet4[4 * i + 1] = (byte)(((f2 - propStoreSet4[4 * i + 1]) * f4 + (propStoreSet4[4 * i + 1] << 8)) >> 8);
						propStoreSet4[4 * i + 2] = (byte)(((f3 - propStoreSet4[4 * i + 2]) * f4 + (propStoreSet4[4 * i + 2] << 8)) >> 8);
						propStoreSet4[4 * i + 3] = (byte)(((255 - propStoreSet4[4 * i + 3]) * f4 + (propStoreSet4[4 * i + 3] << 8)) >> 8);
					}
					else
					{
						propStoreSet4[4 * i] = nameCollection[0];
						propStoreSet4[4 * i + 1] = nameCollection[1];
						propStoreSet4[4 * i + 2] = nameCollection[2];
						propStoreSet4[4 * i + 3] = 255;
					}
				}
			}

			firstWindow.SetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, propStoreSet4, 0);

		}

		/// <summary>
		/// Dispatches a source-over composite of a premultiplied row by channel count. Opacity 255
		/// takes the unscaled paths; opacity 0 or below writes nothing at all.
		/// </summary>
		internal static void CompositeRow(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, int nameCollection, int propStoreHeader, byte[] activeWrapper)
		{
			if (propStoreHeader == 255)
			{
				if (sessionHeader == 1)
				{
					CompositeRow1(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection, activeWrapper);
				}
				else if (sessionHeader == 2)
				{
					CompositeRow2(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection, activeWrapper);
				}
				else if (sessionHeader == 4)
				{
					CompositeRow4(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection, activeWrapper);
				}
				else
				{
					CompositeRowN(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, sessionHeader, nameCollection, activeWrapper);
				}
			}
			else if (propStoreHeader > 0)
			{
				if (sessionHeader == 2)
				{
					CompositeRow2WithOpacity(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection, propStoreHeader, activeWrapper);
				}
				else if (sessionHeader == 4)
				{
					CompositeRow4WithOpacity(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection, propStoreHeader, activeWrapper);
				}
				else
				{
					CompositeRowNWithOpacity(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, sessionHeader, nameCollection, propStoreHeader, activeWrapper);
				}
			}
		}

		/// <summary>
		/// One-channel composite. The scratch buffer nameCollection receives the destination row
		/// and is overwritten in place before writing back.
		/// </summary>
		internal static void CompositeRow1(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, byte[] nameCollection)
		{
			int f = 0;
			int i = 0;

			firstWindow.GetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, nameCollection, 0);

			while (i < sessionHeader)
			{
				// The single channel is its own alpha and gives the inverse weight.
				f = TransparencyMath.AlphaTo256(255 - propStoreSet[windowDisposed]);
				// Source-over on premultiplied values: result = src + dst * (255 - srcAlpha) /
				// 255.
				nameCollection[i] = (byte)(propStoreSet[windowDisposed++] + TransparencyMath.ScaleByAlpha(nameCollection[i], f));
				++i;
			}

			firstWindow.SetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, nameCollection, 0);
		}

		/// <summary>
		/// Two-channel source-over; the second channel of each source pixel is its alpha and both
		/// channels are scaled by the same inverse alpha.
		/// </summary>
		internal static void CompositeRow2(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, byte[] nameCollection)
		{
			int f = 0;
			int i = 0;

			firstWindow.GetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, nameCollection, 0);

			while (i < sessionHeader)
			{
				f = TransparencyMath.AlphaTo256(255 - propStoreSet[windowDisposed + 1]);
				nameCollection[2 * i] = (byte)(propStoreSet[windowDisposed++] + TransparencyMath.ScaleByAlpha(nameCollection[2 * i], f));
				nameCollection[2 * i + 1] = (byte)(propStoreSet[windowDisposed++] + TransparencyMath.ScaleByAlpha(nameCollection[2 * i + 1], f));
				++i;
			}

			firstWindow.SetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, nameCollection, 0);
		}

		/// <summary>
		/// Four-channel source-over with alpha in the fourth byte; the inverse alpha is computed
		/// once per pixel before the index advances.
		/// </summary>
		internal static void CompositeRow4(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, byte[] nameCollection)
		{
			int f = 0;
			int i = 0;

			firstWindow.GetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, nameCollection, 0);

			while (i < sessionHeader)
			{
				// The offset +3 is taken before windowDisposed moves, so it always addresses the
				// alpha of the current pixel.
				f = TransparencyMath.AlphaTo256(255 - propStoreSet[windowDisposed + 3]);

				nameCollection[4 * i] = (byte)(propStoreSet[windowDisposed++] + TransparencyMath.ScaleByAlpha(nameCollection[4 * i], f));
				nameCollection[4 * i + 1] = (byte)(propStoreSet[windowDisposed++] + TransparencyMath.ScaleByAlpha(nameCollection[4 * i + 1], f));
				nameCollection[4 * i + 2] = (byte)(propStoreSet[windowDisposed++] + TransparencyMath.ScaleByAlpha(nameCollection[4 * i + 2], f));
				nameCollection[4 * i + 3] = (byte)(propStoreSet[windowDisposed++] + TransparencyMath.ScaleByAlpha(nameCollection[4 * i + 3], f));
				++i;
			}

			firstWindow.SetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, nameCollection, 0);
		}

		/// <summary>
		/// Generic source-over for any channel count, one pixel at a time. propStoreHeader must
		/// hold at least 128 + sessionHeader bytes: the destination pixel is read at offset 128 and
		/// the result built at offset 0 so the two never overlap.
		/// </summary>
		internal static void CompositeRowN(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, int nameCollection, byte[] propStoreHeader)
		{
			int f = 0;
			int i;

			while (nameCollection-- > 0)
			{
				f = TransparencyMath.AlphaTo256(255 - propStoreSet[windowDisposed + sessionHeader - 1]);
				i = 0;
				// As in the span paths, coordinates are made relative to the surface origin.
				firstWindow.GetPixel(variableMap - firstWindow.X, idInitialized - firstWindow.Y, propStoreHeader, 128);
				while (i < sessionHeader)
				{
					propStoreHeader[i] = (byte)(propStoreSet[windowDisposed++] + TransparencyMath.ScaleByAlpha(propStoreHeader[128 + i], f));
					++i;
				}
				firstWindow.SetPixel(variableMap - firstWindow.X, idInitialized - firstWindow.Y, propStoreHeader, 0);
				variableMap++;
			}
		}

		/// <summary>
		/// Two-channel composite with the source scaled by opacity nameCollection first.
		/// </summary>
		internal static void CompositeRow2WithOpacity(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, int nameCollection, byte[] propStoreHeader)
		{
			// Opacity is converted once to the weight form used by InsertPath and ConnectPage
			// below.
			nameCollection = TransparencyMath.AlphaTo256(nameCollection);

			int f = 0;
			while (sessionHeader-- > 0)
			{
				// The scaled source alpha is derived before either channel is consumed so it
				// belongs to the current pixel.
				f = TransparencyMath.ScaleByAlpha(propStoreSet[windowDisposed + 1], nameCollection);
				int value = firstWindow.GetPixel(variableMap - firstWindow.X, idInitialized - firstWindow.Y, propStoreHeader, 0);
				propStoreHeader[0] = (byte)TransparencyMath.Interpolate(propStoreSet[windowDisposed++], propStoreHeader[0], f);
				propStoreHeader[1] = (byte)TransparencyMath.Interpolate(propStoreSet[windowDisposed++], propStoreHeader[1], f);
				firstWindow.SetPixel(variableMap - firstWindow.X, idInitialized - firstWindow.Y, propStoreHeader, 0);
				variableMap++;
			}

		}

		/// <summary>
		/// Four-channel composite with opacity, alpha in the fourth byte.
		/// </summary>
		internal static void CompositeRow4WithOpacity(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, int nameCollection, byte[] propStoreHeader)
		{
			nameCollection = TransparencyMath.AlphaTo256(nameCollection);

			int f = 0;
			while (sessionHeader-- > 0)
			{
				f = TransparencyMath.ScaleByAlpha(propStoreSet[windowDisposed + 3], nameCollection);
				int value = firstWindow.GetPixel(variableMap - firstWindow.X, idInitialized - firstWindow.Y, propStoreHeader, 0);
				propStoreHeader[0] = (byte)TransparencyMath.Interpolate(propStoreSet[windowDisposed++], propStoreHeader[0], f);
				propStoreHeader[1] = (byte)TransparencyMath.Interpolate(propStoreSet[windowDisposed++], propStoreHeader[1], f);
				propStoreHeader[2] = (byte)TransparencyMath.Interpolate(propStoreSet[windowDisposed++], propStoreHeader[2], f);
				propStoreHeader[3] = (byte)TransparencyMath.Interpolate(propStoreSet[windowDisposed++], propStoreHeader[3], f);
				firstWindow.SetPixel(variableMap - firstWindow.X, idInitialized - firstWindow.Y, propStoreHeader, 0);
				variableMap++;
			}

		}

		/// <summary>
		/// Generic channel count with opacity; activeWrapper needs 128 + sessionHeader bytes, the
		/// destination pixel being read into offset 128 and the result built at offset 0.
		/// </summary>
		internal static void CompositeRowNWithOpacity(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, int nameCollection, int propStoreHeader, byte[] activeWrapper)
		{
			int propStoreHeader7 = 0;

			propStoreHeader = TransparencyMath.AlphaTo256(propStoreHeader);

			int propStoreHeader11 = 0;

			while (nameCollection-- > 0)
			{
				propStoreHeader11 = TransparencyMath.ScaleByAlpha(propStoreSet[windowDisposed + sessionHeader - 1], propStoreHeader);
				propStoreHeader7 = 0;
				int value = firstWindow.GetPixel(variableMap - firstWindow.X, idInitialized - firstWindow.Y, activeWrapper, 128);
				while (propStoreHeader7 < sessionHeader)
				{
					activeWrapper[propStoreHeader7] = (byte)TransparencyMath.Interpolate(propStoreSet[windowDisposed++], activeWrapper[128 + propStoreHeader7], propStoreHeader11);
					++propStoreHeader7;
				}
				firstWindow.SetPixel(variableMap - firstWindow.X, idInitialized - firstWindow.Y, activeWrapper, 0);
				variableMap++;
			}
		}

		/// <summary>
		/// Composites variableMap onto firstWindow through the single-channel mask idInitialized,
		/// over the intersection of all three surfaces.
		/// </summary>
		internal static void CompositeMasked(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, PdfRenderingSurface idInitialized)
		{
			BoundingBox boundsSet = BoundingBox.Intersect(firstWindow.Bounds, variableMap.Bounds);
			boundsSet = BoundingBox.Intersect(boundsSet, idInitialized.Bounds);
			int x = boundsSet.X1;
			int y = boundsSet.Y1;
			int width = boundsSet.X2 - boundsSet.X1;
			int height = boundsSet.Y2 - boundsSet.Y1;

			if (width == 0 || height == 0)
			{
				return;
			}

			int sourceChannels = variableMap.ChannelCount;

			while (height-- > 0)
			{
				CompositeMaskedRow(firstWindow, variableMap, idInitialized, x, y, sourceChannels, width);
				y++;
			}
		}

		/// <summary>
		/// Picks the masked-composite routine for the source channel count; 2 and 4 have dedicated
		/// paths, everything else goes per pixel.
		/// </summary>
		internal static void CompositeMaskedRow(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, PdfRenderingSurface idInitialized, int propStoreSet, int windowDisposed, int sessionHeader, int nameCollection)
		{
			if (sessionHeader == 2)
			{
				CompositeMaskedRow2(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection);
			}
			else if (sessionHeader == 4)
			{
				CompositeMaskedRow4(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, nameCollection);
			}
			else
			{
				CompositeMaskedRowN(firstWindow, variableMap, idInitialized, propStoreSet, windowDisposed, sessionHeader, nameCollection);
			}
		}

		/// <summary>
		/// Two-channel masked composite: mask value scales the source, then the result is blended
		/// over the destination using the scaled source alpha.
		/// </summary>
		internal static void CompositeMaskedRow2(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, PdfRenderingSurface idInitialized, int propStoreSet, int windowDisposed, int sessionHeader)
		{
			byte[] propStoreSet2 = new byte[2];
			byte[] indexVSet = new byte[2];
			byte[] lengthVSet = new byte[1];

			while (sessionHeader-- > 0)
			{
				variableMap.GetPixel(propStoreSet - variableMap.X, windowDisposed - variableMap.Y, propStoreSet2, 0);
				int ixvSet = firstWindow.GetPixel(propStoreSet - firstWindow.X, windowDisposed - firstWindow.Y, indexVSet, 0);
				int ixxSet = idInitialized.GetPixel(propStoreSet - idInitialized.X, windowDisposed - idInitialized.Y, lengthVSet, 0);

				int idxSet1 = lengthVSet[0];
				idxSet1 = TransparencyMath.AlphaTo256(idxSet1);

				int idxSet2 = TransparencyMath.ScaleByAlpha(propStoreSet2[1], idxSet1);
				// The inverse of the masked source alpha weights the existing destination.
				idxSet2 = 255 - idxSet2;
				idxSet2 = TransparencyMath.AlphaTo256(idxSet2);

				// Alpha channel is updated before the colour channel; both use the same weights
				// computed from the unmodified source alpha.
				indexVSet[1] = (byte)TransparencyMath.AddScaled(propStoreSet2[1], idxSet1, indexVSet[1], idxSet2);
				indexVSet[0] = (byte)TransparencyMath.AddScaled(propStoreSet2[0], idxSet1, indexVSet[0], idxSet2);

				firstWindow.SetPixel(propStoreSet - firstWindow.X, windowDisposed - firstWindow.Y, indexVSet, 0);

				propStoreSet++;
			}

		}

		/// <summary>
		/// Four-channel masked composite over a span; all three rows are read once and the
		/// destination written back once.
		/// </summary>
		internal static void CompositeMaskedRow4(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, PdfRenderingSurface idInitialized, int propStoreSet, int windowDisposed, int sessionHeader)
		{
			int f1, f2;

			byte[] propStoreSet4 = new byte[sessionHeader * variableMap.ChannelCount];
			byte[] indexVSet4 = new byte[sessionHeader * firstWindow.ChannelCount];
			byte[] lengthVSet = new byte[sessionHeader];

			variableMap.GetSpan(propStoreSet - variableMap.X, windowDisposed - variableMap.Y, sessionHeader, propStoreSet4, 0);

			int h = 0;
			firstWindow.GetSpan(propStoreSet - firstWindow.X, windowDisposed - firstWindow.Y, sessionHeader, indexVSet4, 0);

			int j = 0;
			idInitialized.GetSpan(propStoreSet - idInitialized.X, windowDisposed - idInitialized.Y, sessionHeader, lengthVSet, 0);
			int Lc1CountSet = 0;

			int i = sessionHeader;

			while (i-- > 0)
			{
				f1 = lengthVSet[Lc1CountSet];

				if (f1 > 0)
				{
					// Full mask over a fully opaque source copies the source pixel unchanged,
					// skipping the arithmetic.
					if (f1 == 255 && propStoreSet4[h + 3] == 255)
					{
						indexVSet4[j + 3] = propStoreSet4[h + 3];
						indexVSet4[j] = propStoreSet4[h];
						indexVSet4[j + 1] = propStoreSet4[h + 1];
						indexVSet4[j + 2] = propStoreSet4[h + 2];
					}
					else
					{
						f1 = TransparencyMath.AlphaTo256(f1);
						f2 = TransparencyMath.ScaleByAlpha(propStoreSet4[h + 3], f1);
						f2 = 255 - f2;
						f2 = TransparencyMath.AlphaTo256(f2);

						indexVSet4[j + 3] = (byte)TransparencyMath.AddScaled(propStoreSet4[h + 3], f1, indexVSet4[j + 3], f2);
						indexVSet4[j] = (byte)TransparencyMath.AddScaled(propStoreSet4[h], f1, indexVSet4[j], f2);
						indexVSet4[j + 1] = (byte)TransparencyMath.AddScaled(propStoreSet4[h + 1], f1, indexVSet4[j + 1], f2);
						indexVSet4[j + 2] = (byte)TransparencyMath.AddScaled(propStoreSet4[h + 2], f1, indexVSet4[j + 2], f2);
					}
				}
				// The three indices advance together whether or not the mask was zero, keeping
				// them aligned per pixel.
				Lc1CountSet++;
				h = h + 4;
				j = j + 4;
			}

			firstWindow.SetSpan(propStoreSet - firstWindow.X, windowDisposed - firstWindow.Y, sessionHeader, indexVSet4, 0);
		}

		/// <summary>
		/// Generic masked composite; source alpha is the last source channel whatever the channel
		/// count.
		/// </summary>
		internal static void CompositeMaskedRowN(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, PdfRenderingSurface idInitialized, int propStoreSet, int windowDisposed, int sessionHeader, int nameCollection)
		{
			int f1, f2;

			byte[] propStoreSet4 = new byte[variableMap.ChannelCount];
			byte[] indexVSet4 = new byte[firstWindow.ChannelCount];
			byte[] lengthVSet = new byte[1];

			int k = 0;

			while (nameCollection-- > 0)
			{
				k = 0;
				// Coordinates are made relative to each surface's origin.
				variableMap.GetPixel(propStoreSet - variableMap.X, windowDisposed - variableMap.Y, propStoreSet4, 0);
				int jxsGet = firstWindow.GetPixel(propStoreSet - firstWindow.X, windowDisposed - firstWindow.Y, indexVSet4, 0);
				int jxxGet = idInitialized.GetPixel(propStoreSet - idInitialized.X, windowDisposed - idInitialized.Y, lengthVSet, 0);
				f1 = lengthVSet[0];
				f1 = TransparencyMath.AlphaTo256(f1);
				f2 = TransparencyMath.ScaleByAlpha(propStoreSet4[(propStoreSet4).Length - 1], f1);
				f2 = 255 - f2;
				f2 = TransparencyMath.AlphaTo256(f2);
				while (k < sessionHeader)
				{
					indexVSet4[k] = (byte)TransparencyMath.AddScaled(propStoreSet4[k], f1, indexVSet4[k], f2);
					++k;
				}
				firstWindow.SetPixel(propStoreSet - firstWindow.X, windowDisposed - firstWindow.Y, indexVSet4, 0);
				propStoreSet++;
			}
		}

		/// <summary>
		/// Composites variableMap onto firstWindow with a blend mode. The non-separable modes (Hue
		/// and later) need three colour channels plus alpha, so they are used only for 4-channel
		/// sources; otherwise the separable path runs.
		/// </summary>
		internal static void CompositeBlended(PdfRenderingSurface firstWindow, PdfRenderingSurface variableMap, int idInitialized, byte[] propStoreSet, Mivoza.Pdf.Graphics.PdfBlendMode windowDisposed)
		{
			int x, y, width, height;
			BoundingBox bounds = BoundingBox.Intersect(firstWindow.Bounds, variableMap.Bounds);
			x = bounds.X1;
			y = bounds.Y1;
			width = bounds.X2 - bounds.X1;
			height = bounds.Y2 - bounds.Y1;

			if ((width | height) == 0)
			{
				return;
			}

			byte[] propStoreSet2 = new byte[width * variableMap.ChannelCount];

			if (variableMap.ChannelCount == 4 && windowDisposed >= Mivoza.Pdf.Graphics.PdfBlendMode.Hue)
			{
				while (height-- > 0)
				{
					variableMap.GetSpan(x - variableMap.X, y - variableMap.Y, width, propStoreSet2, 0);
					BlendNonSeparableRow(firstWindow, x, y, propStoreSet2, 0, width, windowDisposed, propStoreSet);
					y++;
				}
			}
			else
			{
				while (height-- > 0)
				{
					variableMap.GetSpan(x - variableMap.X, y - variableMap.Y, width, propStoreSet2, 0);
					BlendSeparableRow(firstWindow, x, y, propStoreSet2, 0, width, windowDisposed, propStoreSet);
					y++;
				}
			}
		}

		/// <summary>
		/// Separable blend of one row. Colours are un-premultiplied for the blend function, then
		/// recombined as (1 - αs)·Cb + (1 - αb)·Cs + αs·αb·B(cb, cs), with result alpha αb + αs -
		/// αs·αb.
		/// </summary>
		internal static void BlendSeparableRow(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, Mivoza.Pdf.Graphics.PdfBlendMode nameCollection, byte[] propStoreHeader)
		{
			int sDepthSet = firstWindow.ChannelCount;
			firstWindow.GetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, propStoreHeader, 0);

			int bottomRight = 0;
			int f;
			int alphaShape = sDepthSet - 1;

			int i = sessionHeader;
			while (i-- > 0)
			{
				int fAlpha = propStoreSet[windowDisposed + alphaShape];
				int oAlpha = propStoreHeader[bottomRight + alphaShape];
				// cAlpha is the product of the two alphas on the 0..255 scale.
				int cAlpha = TransparencyMath.Multiply(fAlpha, oAlpha);
				// 0xFF00 / alpha is a fixed-point reciprocal: with alpha 128, 65280 / 128 = 510,
				// so a premultiplied 64 becomes (64 * 510) >> 8 = 127. Zero alpha yields zero
				// instead of dividing by zero.
				int sAlpha = fAlpha != 0 ? 0xFF00 / fAlpha : 0;
				int dAlpha = oAlpha != 0 ? 0xFF00 / oAlpha : 0;

				for (f = 0; f < alphaShape; f++)
				{
					int fc = (propStoreSet[windowDisposed + f] * sAlpha) >> 8;
					int oc = (propStoreHeader[bottomRight + f] * dAlpha) >> 8;
					// Default of 255 is kept for any mode not listed in the switch.
					int cc = 255;
					switch (nameCollection)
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
							// Overlay is HardLight with the operands swapped.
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
							// Exclusion: a + b - 2ab on the 0..255 scale.
							cc = (oc + fc - ((TransparencyMath.Multiply(oc, fc)) << 1));
							break;
					}
					propStoreHeader[bottomRight + f] = (byte)(TransparencyMath.Multiply(255 - fAlpha, propStoreHeader[bottomRight + f])
							+ TransparencyMath.Multiply(255 - oAlpha, propStoreSet[windowDisposed + f])
							+ TransparencyMath.Multiply(cAlpha, cc));
				}

				// After the loop f equals alphaShape, so this writes the alpha channel.
				propStoreHeader[bottomRight + f] = (byte)(oAlpha + fAlpha - cAlpha);

				windowDisposed += sDepthSet;
				bottomRight += sDepthSet;
			}

			firstWindow.SetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, propStoreHeader, 0);
		}

		/// <summary>
		/// Non-separable blend for four-channel pixels stored with colour bytes in reverse order
		/// (offset 2, 1, 0) and alpha at offset 3.
		/// </summary>
		internal static void BlendNonSeparableRow(PdfRenderingSurface firstWindow, int variableMap, int idInitialized, byte[] propStoreSet, int windowDisposed, int sessionHeader, Mivoza.Pdf.Graphics.PdfBlendMode nameCollection, byte[] propStoreHeader)
		{
			firstWindow.GetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, propStoreHeader, 0);

			int k = 0;
			int rc, gc, bc;
			rc = gc = bc = 255;

			int i = sessionHeader;
			while (i-- > 0)
			{
				int f = propStoreSet[windowDisposed + 3];
				int o = propStoreHeader[k + 3];
				int c = TransparencyMath.Multiply(f, o);
				int s = f != 0 ? 0xFF00 / f : 0;
				int d = o != 0 ? 0xFF00 / o : 0;

				int fr = (propStoreSet[windowDisposed + 2] * s) >> 8;
				int fg = (propStoreSet[windowDisposed + 1] * s) >> 8;
				int fb = (propStoreSet[windowDisposed + 0] * s) >> 8;
				int or = (propStoreHeader[k + 2] * d) >> 8;
				int og = (propStoreHeader[k + 1] * d) >> 8;
				int ob = (propStoreHeader[k + 0] * d) >> 8;

				switch (nameCollection)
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
					// Hue and any other mode that reaches here share the Hue computation.
					default:
						TransparencyMath.ApplyLuminosityAndSaturation(or, og, ob, fr, fg, fb, out rc, out gc, out bc);
						break;
				}
				propStoreHeader[k + 2] = (byte)(TransparencyMath.Multiply(255 - f, propStoreHeader[k + 2])
						+ TransparencyMath.Multiply(255 - o, propStoreSet[windowDisposed + 2])
						+ TransparencyMath.Multiply(c, rc));
				propStoreHeader[k + 1] = (byte)(TransparencyMath.Multiply(255 - f, propStoreHeader[k + 1])
						+ TransparencyMath.Multiply(255 - o, propStoreSet[windowDisposed + 1])
						+ TransparencyMath.Multiply(c, gc));
				propStoreHeader[k + 0] = (byte)(TransparencyMath.Multiply(255 - f, propStoreHeader[k + 0])
						+ TransparencyMath.Multiply(255 - o, propStoreSet[windowDisposed + 0])
						+ TransparencyMath.Multiply(c, bc));
				// Union of alphas: o + f - o·f.
				propStoreHeader[k + 3] = (byte)(o + f - c);

				windowDisposed = windowDisposed + 4;
				k = k + 4;
			}

			firstWindow.SetSpan(variableMap - firstWindow.X, idInitialized - firstWindow.Y, sessionHeader, propStoreHeader, 0);
		}

		#endregion Methods
	}
}
