/*
 * Scores a QR module matrix against mask penalty rules and evaluates the eight mask formulas for
 * single cells. The scorers keep no state and read only the module array and the matrix's
 * dimensions, each returning a non-negative total built from fixed weights, so a caller can add
 * them into one penalty. Run counting for rows and columns is shared through one private method,
 * and the private constructor prevents instances.
 */
using System;


namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Static penalty scoring and mask tests over a QrCodeMatrix. GetHeight()
	/// bounds the first index and GetWidth() the second, as the loops below use them.
	/// </summary>
	internal sealed class QrCodeMaskPenalty
	{
		private QrCodeMaskPenalty()
		{
		}

		internal static int RegisterGroup(QrCodeMatrix firstWindow)
		{
			// true scans rows and false scans columns; the two run totals are added.
			return QrCodeMaskPenalty.ConnectPage(firstWindow, true) + QrCodeMaskPenalty.ConnectPage(firstWindow, false);
		}

		internal static int InsertPath(QrCodeMatrix firstWindow)
		{
			int num = 0;
			sbyte[][] array = firstWindow.GetModules();
			int num2 = firstWindow.GetWidth();
			int num3 = firstWindow.GetHeight();
			// Loops stop one short of each edge because each cell is compared with its right,
			// lower and diagonal neighbours; overlapping blocks each count, so a 3x3 area of one
			// value holds 4 blocks and scores 12.
			for (int i = 0; i < num3 - 1; i++)
			{
				for (int j = 0; j < num2 - 1; j++)
				{
					int num4 = (int)array[i][j];
					if (num4 == (int)array[i][j + 1] && num4 == (int)array[i + 1][j] && num4 == (int)array[i + 1][j + 1])
					{
						num += 3;
					}
				}
			}
			return num;
		}

		internal static int InsertEditor(QrCodeMatrix firstWindow)
		{
			int num = 0;
			sbyte[][] array = firstWindow.GetModules();
			int num2 = firstWindow.GetWidth();
			int num3 = firstWindow.GetHeight();
			for (int i = 0; i < num3; i++)
			{
				for (int j = 0; j < num2; j++)
				{
					// Matches 1,0,1,1,1,0,1 from column j with four 0s right after or right
					// before; bounds checks run first so edges never index out of range, and each
					// match adds 40 once even with 0s on both sides.
					if (j + 6 < num2 && array[i][j] == 1 && array[i][j + 1] == 0 && array[i][j + 2] == 1 && array[i][j + 3] == 1 && array[i][j + 4] == 1 && array[i][j + 5] == 0 && array[i][j + 6] == 1 && ((j + 10 < num2 && array[i][j + 7] == 0 && array[i][j + 8] == 0 && array[i][j + 9] == 0 && array[i][j + 10] == 0) || (j - 4 >= 0 && array[i][j - 1] == 0 && array[i][j - 2] == 0 && array[i][j - 3] == 0 && array[i][j - 4] == 0)))
					{
						num += 40;
					}
					if (i + 6 < num3 && array[i][j] == 1 && array[i + 1][j] == 0 && array[i + 2][j] == 1 && array[i + 3][j] == 1 && array[i + 4][j] == 1 && array[i + 5][j] == 0 && array[i + 6][j] == 1 && ((i + 10 < num3 && array[i + 7][j] == 0 && array[i + 8][j] == 0 && array[i + 9][j] == 0 && array[i + 10][j] == 0) || (i - 4 >= 0 && array[i - 1][j] == 0 && array[i - 2][j] == 0 && array[i - 3][j] == 0 && array[i - 4][j] == 0)))
					{
						num += 40;
					}
				}
			}
			return num;
		}

		internal static int DeployAspect(QrCodeMatrix firstWindow)
		{
			int num = 0;
			sbyte[][] array = firstWindow.GetModules();
			int num2 = firstWindow.GetWidth();
			int num3;
			int num4;
			{
				num3 = firstWindow.GetHeight();
				int num5 = 0;
				while (num5 < num3)
				{
					for (int i = 0; i < num2; i++)
					{
						if (array[num5][i] == 1)
						{
							num++;
						}
					}
					num5++;
				}
			}
			// Example: 265 ones in 441 cells is 60.09 percent, 10.09 off half, truncated to 10,
			// two 5-point steps, scored 20.
			num4 = firstWindow.GetHeight() * firstWindow.GetWidth();
			return Math.Abs((int)((double)num / (double)num4 * 100.0 - 50.0)) / 5 * 10;
		}

		/// <summary>
		/// Returns true only when the chosen mask formula yields 0 for this cell. Mask numbers
		/// rejected by QrCodeMaskPattern.IsValid, and any outside 0-7, return false. Cases
		/// 1 and 2 each read only one coordinate.
		/// </summary>
		internal static bool ReplaceComponent(int firstWindow, int variableMap, int idInitialized)
		{
			// firstWindow is the mask number; idInitialized and variableMap are the two cell
			// coordinates the formulas combine.
			if (!QrCodeMaskPattern.IsValid(firstWindow))
			{
				return false;
			}
			int num;
			switch (firstWindow)
			{
			case 0:
				num = (idInitialized + variableMap & 1);
				break;
			case 1:
				num = (idInitialized & 1);
				break;
			case 2:
				num = variableMap % 3;
				break;
			case 3:
				num = (idInitialized + variableMap) % 3;
				break;
			case 4:
				// Addition binds before the bit test; e.g. idInitialized 2, variableMap 3 give
				// 1+1=2, low bit 0, so selected.
				num = ((idInitialized >> 1) + variableMap / 3 & 1);
				break;
			case 5:
			{
				// For non-negative coordinates num is zero only when the product is even and a
				// multiple of 3; e.g. 2 and 3 give 6.
				int num2 = idInitialized * variableMap;
				num = ((num2 & 1) + num2 % 3);
				break;
			}
			case 6:
			{
				int num2 = idInitialized * variableMap;
				num = ((num2 & 1) + num2 % 3 & 1);
				break;
			}
			case 7:
			{
				int num2 = idInitialized * variableMap;
				num = (num2 % 3 + (idInitialized + variableMap & 1) & 1);
				break;
			}
			default:
				num = 1;
				break;
			}
			return num == 0;
		}

		private static int ConnectPage(QrCodeMatrix firstWindow, bool variableMap)
		{
			int num = 0;
			int num2 = 0;
			int num3 = -1;
			// For columns the bounds swap and cells are read as array[j][i], walking each column
			// top to bottom.
			int num4 = variableMap ? firstWindow.GetHeight() : firstWindow.GetWidth();
			int num5 = variableMap ? firstWindow.GetWidth() : firstWindow.GetHeight();
			sbyte[][] array = firstWindow.GetModules();
			for (int i = 0; i < num4; i++)
			{
				for (int j = 0; j < num5; j++)
				{
					int num6 = variableMap ? ((int)array[i][j]) : ((int)array[j][i]);
					if (num6 == num3)
					{
						num2++;
						// A run reaching 5 adds 3 and each further cell adds 1, so a run of 7
						// scores 5.
						if (num2 == 5)
						{
							num += 3;
						}
						else if (num2 > 5)
						{
							num++;
						}
					}
					else
					{
						num2 = 1;
						num3 = num6;
					}
				}
				// With the count back at 0 the next line's first cell counts as a run of 1 whether
				// or not it matches, so runs never join across lines.
				num2 = 0;
			}
			return num;
		}
	}

}
