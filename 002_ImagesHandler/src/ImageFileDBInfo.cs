/*
 * Pairs a collection file path with the number of images last loaded from it.
 */
using System;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for ImageFileDBInfo.
	/// </summary>
	[Serializable]
	public class ImageFileDBInfo
	{
		public string filename;
		public int imagecount;

		public ImageFileDBInfo(string p_filename, int p_imagecount)
		{
			filename = p_filename;
			imagecount = p_imagecount;
		}
	}
}
