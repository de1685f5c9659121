/*
 * Copies a bitmap's pixels into a Color array indexed [x,y], so dimension 0 is the width and
 * dimension 1 is the height.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace ImagesHandler
{
	public class BitmapConvert
	{
		public BitmapConvert()
		{
		}

		static public Color[,] ToBidimensionalArray(Bitmap Source)
		{
			int width=Source.Width;
			int heigth=Source.Height;
			Color[,] arr=new Color[width,heigth];
			for (int x=0;x<width;x++)
			{
				for (int y=0;y<heigth;y++)
				{
					arr[x,y]=Source.GetPixel(x,y);
				}
			}
			return arr;
		}
	}
}
