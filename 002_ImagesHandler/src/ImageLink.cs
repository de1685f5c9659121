/*
 * Base entry for a tile image. Its block info, size and aspect ratio are serialized, while the
 * bitmap, MemoryId and usable flag live only in memory. Subclasses override GetLinkedBitmap to
 * fetch pixels; here both overloads return whatever SetLinkedBitmap stored.
 */
using System;
using System.Drawing;
using IMTypes;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for ImageLink.
	/// </summary>
	[Serializable]
	public class ImageLink : MyObject
	{
		[NonSerialized]
		public static EventHandler WorkStep = null;		
				
		public ImageBlockInfo m_info;
		public Size ImageSize;
		public float ImageAspectRatio;
		[NonSerialized]
		protected Bitmap m_Bitmap = null;
		[NonSerialized]
		public int MemoryId;
		/// <summary>
		/// Cleared and restored by NeighboroudHandling.
		/// </summary>
		[NonSerialized]
		public bool usable = true;

		public virtual string GetImageInfo()
		{
			return "";
		}

		public ImageLink()
		{
			ImageAspectRatio = 1;
			usable = true;
		}

		public virtual Bitmap GetLinkedBitmap()
		{
			return m_Bitmap;
		}

		public virtual Bitmap GetLinkedBitmap(int lx, int ly)
		{
			return m_Bitmap;
		}

		public virtual void SetLinkedBitmap(Bitmap p_Bitmap)
		{
			m_Bitmap = p_Bitmap;
		}
	}

	public class ImageDBLink : ImageLink
	{
		private int m_Id;
	}
}
