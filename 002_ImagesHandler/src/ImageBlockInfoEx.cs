/*
 * Extends block info with m_Frequencies, a list of square Color grids, and compares blocks grid by
 * grid. The instance Distance compares the grids at the highest index both lists share, and falls
 * back to mean color when either list is empty. The max_error overload stops once the running
 * total exceeds the limit.
 */
using System;
using System.Drawing;
using System.Collections;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for ImageBlockInfoEx.
	/// </summary>
	[Serializable]
	public class ImageBlockInfoEx : ImageBlockInfo
	{
		ArrayList m_Frequencies;
		
		//_____Properties_____
		public ArrayList Frequencies		
		{
			get { return m_Frequencies; }
		}

		public ImageBlockInfoEx()
		{
		}
		
		public ImageBlockInfoEx(Color p_Mean, ArrayList p_Frequencies)
			:base(p_Mean)
		{
			m_Frequencies = p_Frequencies;
		}

		public override double Distance(ImageBlockInfo pOther, double max_error)
		{
			// The other block must also be an ImageBlockInfoEx, or the cast throws.
			ImageBlockInfoEx other = (ImageBlockInfoEx) pOther;
			int p = Math.Min(m_Frequencies.Count, other.Frequencies.Count) - 1;
			if (p == -1)
			{
				return base.Distance(pOther, max_error);
			}
			return Distance((Color[,])m_Frequencies[p], (Color[,])other.Frequencies[p], max_error);
		}

		public static double Distance(Color[,] c1, Color[,] c2)
		{
			double v = 0;
			// Both grids are read as n×n, with n taken from c1's first dimension.
			int n = c1.GetLength(0);
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j < n; j++)
				{
					double dist = ImageBlockInfo.Distance(c1[i, j], c2[i, j]);
					v += dist;
				}
			}
			v /= n * n;
			return v;
		}

		public static double Distance(Color[,] c1, Color[,] c2, double max_error)
		{
			double v = 0;
			int n = c1.GetLength(0);
			int nn = n * n;
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j < n; j++)
				{
					double dist = ImageBlockInfo.Distance(c1[i, j], c2[i, j]);
					v += dist;
				}
				
				// Checked after each row: with n 4 and max_error 10 the cutoff is 160, and passing
				// it returns 11, above any accepted value.
				if (v > max_error * nn)
				{
					return max_error + 1;
				}
			}
			v /= n * n;
			return v;
		}

		}
}
