/*
 * Buckets image links by the mean color of their block info in a cube of m_DimSize cells per RGB
 * channel, so a color query reads only nearby cells instead of every image. Add files each link
 * under its quantized mean. N1RangeQuery collects the contents of a clamped cube of cells around a
 * quantized center. Count reports how many links were filed.
 */
using System.Drawing;
using System.Collections;
using IMTypes;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for AssociativeMemory.
	/// </summary>
	public class ColorAssociativeMemory : IAssociativeMemory
	{
		private ArrayList[,,] m_Memory;
		private int m_DimSize;
		/// <summary>
		/// Maps a 0..255 channel to a cell index: with p_DimSize 16 the scale is 0.0625, so 255
		/// lands in cell 15 and never past the last cell.
		/// </summary>
		private double ColorScale;
		private int count = 0;

		public ColorAssociativeMemory(int p_DimSize)
		{
			m_DimSize = p_DimSize;
			m_Memory = new ArrayList[m_DimSize, m_DimSize, m_DimSize];
			int i,j,k;
			ColorScale = ((double)p_DimSize) / 256.0;
			for(i=0; i<p_DimSize; i++)
			{
				for(j=0; j<p_DimSize; j++)
				{
					for(k=0; k<p_DimSize; k++)
					{
						m_Memory[i, j, k] = new ArrayList();
					}
				}
			}
			count = 0;
		}

		public void Add(ImageLink newObject)
		{
			// Links without block info are skipped and not counted.
			if (newObject.m_info != null)
			{
				int i, j, k;

				Color t;
				t = newObject.m_info.Mean;
				i = (int)(t.R * ColorScale);
				t = newObject.m_info.Mean;
				j = (int)(t.G * ColorScale);
				k = (int)((newObject.m_info.Mean.B) * ColorScale);
				m_Memory[i, j, k].Add(newObject);
				count++;
			}
		}


		public ArrayList N1RangeQuery(Color Center, double Radius)
		{
			ArrayList tl = new ArrayList();

			int[] QueryCenter = new int[3];
			QueryCenter[0] = (int)(Center.R * ColorScale);
			QueryCenter[1] = (int)(Center.G * ColorScale);
			QueryCenter[2] = (int)(Center.B * ColorScale);

			int[] ileft = new int[3];
			int[] iright = new int[3];
			// Half-width of the searched cube in cells: with m_DimSize 16 and Radius 40 it is
			// (int)3.5 = 3, then each side is clamped to 0..m_DimSize-1.
			int iradius = (int)(1 + Radius / m_DimSize);
			int i;
			for(i=0; i<3; i++)
			{
				ileft[i] = QueryCenter[i] - iradius;
				if (ileft[i] < 0) { ileft[i] = 0; }
				iright[i] = QueryCenter[i] + iradius;
				if (iright[i] > m_DimSize - 1)
				{
					iright[i] = m_DimSize - 1;
				}
			}
			for(i=ileft[0]; i<=iright[0]; i++)
			{
				for(int j=ileft[1]; j<=iright[1]; j++)
				{
					for(int k=ileft[2]; k<=iright[2]; k++)
					{
						tl.AddRange(m_Memory[i,j,k]);
					}
				}
			}
			return tl;
		}

		public ArrayList N1RangeQuery(float[] Center, double Radius)
		{
			return null;
		}

		public int Count
		{
			get { return count; }
		}
	}
}
