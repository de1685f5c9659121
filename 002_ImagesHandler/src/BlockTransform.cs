/*
 * Cuts an image, held as a Color[x,y] array, into a grid of blocks and has Transform compute a
 * descriptor for each block. Each descriptor is tagged with its grid column, its row and its
 * row-major position in the list. GetBlockMatrixSize recovers the grid size from such a list.
 */
using System.Collections;
using System.Drawing;

namespace ImagesHandler
{
	public class BlockTransform
	{
		private Color [,] m_Bitmap;
		private Size m_BitmapSize,m_BlockSize;

		public BlockTransform(Bitmap p_Bitmap, Size p_BlockSize)
		{
			m_Bitmap=BitmapConvert.ToBidimensionalArray(p_Bitmap);
			m_BitmapSize=new Size(p_Bitmap.Width,p_Bitmap.Height);
			m_BlockSize=p_BlockSize;
		}

		public BlockTransform(Color [,]p_Bitmap,Size p_BlockSize)
		{
			m_Bitmap=p_Bitmap;
			m_BitmapSize=new Size(p_Bitmap.GetLength(0),p_Bitmap.GetLength(1));
			m_BlockSize=p_BlockSize;

		}

		/// <summary>
		/// compute the size of a block matrix (each x component is the number of cols of the matrix, the
		/// y component is the number of rows)
		/// </summary>
		/// <param name="blocks">Blocks</param>
		/// <returns></returns>
		static public Size GetBlockMatrixSize(ArrayList blocks)
		{
			Size matrixSize=new Size(0,0);
			for (int i=0;i<blocks.Count;i++)
			{
				ImageBlockInfo iB=(ImageBlockInfo)blocks[i];
				if (iB.x>matrixSize.Width)
					matrixSize.Width=iB.x;
				if (iB.y>matrixSize.Height)
					matrixSize.Height=iB.y;
			}
			// The largest x and y are zero-based indices, hence +1. An empty list yields 1×1.
			return new Size(matrixSize.Width+1,matrixSize.Height+1);
		}

		public ArrayList MakeBlocks(int Rank)
		{
			Transform trans=new Transform(m_Bitmap);
			ArrayList list=new ArrayList();
			int x,y,cx,cy;

			for (y=0;y<m_BitmapSize.Height;y+=m_BlockSize.Height)
			{
				for (x=0;x<m_BitmapSize.Width;x+=m_BlockSize.Width)
				{
					cx=m_BlockSize.Width;
					cy=m_BlockSize.Height;
					// Blocks at the right and bottom edges shrink to the remainder. For a width of
					// 50 and blocks of 16, the last block starts at x=48 and gets cx=2.
					if (x+cx>=m_BitmapSize.Width)
						cx=m_BitmapSize.Width-x;
					if (y+cy>=m_BitmapSize.Height)
						cy=m_BitmapSize.Height-y;

					ImageBlockInfo iBI=trans.Calculate(Rank,new Rectangle(x,y,cx,cy));
					iBI.x=x/m_BlockSize.Width;
					iBI.y=y/m_BlockSize.Height; 
					// The index equals the block's row-major position: rows are the outer loop,
					// columns the inner one.
					iBI.index=list.Count;
					list.Add(iBI);
				}
			}

			return list;
		}

	}
}
