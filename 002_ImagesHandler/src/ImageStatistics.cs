using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Utility class to compute similarity between two images
	/// at a pixel level
	/// </summary>
	public class ImageStatistics
	{
		public ImageStatistics()
		{
		}
		/// <summary>
		/// Resizes the first bitmap to the second's size when they differ, then returns the mean
		/// per-pixel color distance.
		/// </summary>
		public static double Distance(Bitmap b_1,Bitmap b2)
		{
			Bitmap b1=b_1;
			if ((b2.Width!=b1.Width)||(b2.Height!=b1.Height))
			{
				b1=new Bitmap(b_1,b2.Size);
			}
			double D=0;
			for (int x=0;x<b1.Width;x++)
				for (int y=0;y<b1.Height;y++)
				{
					D+=ImagesHandler.ImageBlockInfo.Distance(b1.GetPixel(x,y),b2.GetPixel(x,y));
				}
			
			D=D/(b1.Width*b1.Height);
			if (b1!=b_1)
				b1.Dispose();
			return D;
			}
	}
}
