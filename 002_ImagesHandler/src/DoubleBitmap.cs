/*
 * Cache entry for one image file, holding a possibly reduced copy, the last stretched copy and the
 * original's size.
 */
using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for DoubleBitmap.
	/// </summary>
	public class DoubleBitmap
	{
		public Bitmap Original;
		public Bitmap Stretched;
		public Size OriginalSize;
		public static bool UseFastRendering = true;

		public DoubleBitmap()
		{
			Original = null;
			Stretched = null;
		}

		public bool CacheSufficient(int lx, int ly)
		{
			if (lx <= Original.Width &&	ly <= Original.Height)
			{
				return true;
			}
			return false;
		}
	}
}
