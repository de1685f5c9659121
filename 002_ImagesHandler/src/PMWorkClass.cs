/*
 * Builds a mosaic of collection images through static state shared by all callers. SetUp must come
 * first: it stores the collection and parameters and converts the source bitmap to a color grid.
 * DoMatching splits that grid into blocks, matches each block to a collection image through a
 * Mosaic, renders the result, and publishes OutputImage, OutputInfo and phase timings. Its
 * progress fields are volatile, so another thread can poll them. Release drops the references
 * afterwards. The extension helpers choose the format and encoder for SaveImage.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

namespace ImagesHandler
{
	public class PMWorkClass
	{
		private static ArrayList m_DB;
		public static Color[,] SourceImage = null;
		private static Size SourceImageSize;
		private static AlgorithmParameters m_Param = null;
		public static Bitmap OutputImage = null;
		public static ArrayList OutputInfo = null;
		public static EventHandler WorkFinished = null;
		public static volatile int WorkCurrent = 0;
		public static volatile int WorkTotal = 0;
		public static volatile bool WorkIsFinished = false;
		public static PMWorkDelegate WorkStep = null;
		public static PMSetupDelegate WorkSetup = null;
		public static RenderMatching rm = null;
		
		public static TimeSpan PreprocessingTime;
		public static TimeSpan SearchTime;
		public static TimeSpan RenderingTime;
		
		public static ArrayList DB { get { return m_DB; } }
		public static void SetUp(ArrayList p_DB, Bitmap p_SourceImage, AlgorithmParameters p_Param)
		{
			m_DB = p_DB;
			SourceImage = BitmapConvert.ToBidimensionalArray(p_SourceImage);
			SourceImageSize = p_SourceImage.Size;
			m_Param = p_Param;
		}

		public static void Release()
		{
			m_DB = null;
			SourceImage = null;
			m_Param = null;
			OutputImage = null;
		}

		public static void DoMatching()
		{
			DoMatching(null);
		}

		public static void DoMatching(Mosaic p_mosaic)
		{
			DateTime Start = DateTime.Now;

			WorkCurrent = 0;
			WorkIsFinished = false;

			ArrayList SourceBlocks = null;
			
			BlockTransform bt;
			// Locking on the shared grid keeps other code that locks it from working on it while
			// blocks are made. SetUp must have run first, because a lock on null throws.
			lock(SourceImage)
			{
				bt = new BlockTransform(SourceImage, m_Param.SourceBlockSize);
				SourceBlocks = bt.MakeBlocks(m_Param.rank);
			}

			// Progress is measured against twice the block count.
			WorkTotal = 2 * SourceBlocks.Count;

			DateTime PreprocessingEndTime = DateTime.Now;
			// Preprocessing covers only block creation; mosaic setup and matching count as search
			// time.
			PreprocessingTime = PreprocessingEndTime - Start;
			
			Mosaic pmosaic = null;
			// A mosaic passed in by the caller is used as is. Otherwise UseAssociativeMemory picks
			// MosaicAM over Mosaic, and both are built on the collection.
			if (p_mosaic != null) { pmosaic = p_mosaic; }
			else
			{
				if (m_Param.UseAssociativeMemory)
				{
					pmosaic = new MosaicAM(m_DB);
				}
				else
				{
					pmosaic = new Mosaic(m_DB);
				}
			}
			pmosaic.MinTileDistance = m_Param.MinTileDistance;
			// Near-equal tiles are avoided only in the BlockWithDistance usage mode.
			pmosaic.AvoidUsingNearEqualTiles = m_Param.db_images_usage == EDbImageUsage.BlockWithDistance;
			ArrayList OutputList = pmosaic.MatchBlockList(SourceBlocks);
			
			DateTime SearchEndTime = DateTime.Now;
			SearchTime = SearchEndTime - PreprocessingEndTime;

			rm = new RenderMatching(SourceImageSize, m_DB, OutputList, SourceBlocks, m_Param);
			OutputImage = rm.DoRender();
			OutputInfo = rm.InfoList;

			DateTime RenderingEndTime = DateTime.Now;
			RenderingTime = RenderingEndTime - SearchEndTime;

			// Set only when every phase returns; an exception leaves it false.
			WorkIsFinished = true;
		}

		public static System.Drawing.Imaging.ImageFormat GetImageFormatFromExtension(string extension)
		{
			// The extension includes the dot and is matched case-insensitively; any extension not
			// listed falls back to JPEG.
			string ext = extension.ToLower();
			switch(ext)
			{
				case ".jpg":
					return System.Drawing.Imaging.ImageFormat.Jpeg;
				case ".jpeg":
					return System.Drawing.Imaging.ImageFormat.Jpeg;
				case ".bmp":
					return System.Drawing.Imaging.ImageFormat.Bmp;
				case ".png":
					return System.Drawing.Imaging.ImageFormat.Png;
				case ".gif":
					return System.Drawing.Imaging.ImageFormat.Gif;
				case ".tif":
					return System.Drawing.Imaging.ImageFormat.Tiff;
				case ".tiff":
					return System.Drawing.Imaging.ImageFormat.Tiff;
				default:
					return System.Drawing.Imaging.ImageFormat.Jpeg;
			}
		}

		public static String GetMimeTypeFromExtension(string extension)
		{
			string ext = extension.ToLower();
			switch(ext)
			{
				case ".jpg":
					return "image/jpeg";
				case ".jpeg":
					return "image/jpeg";
				case ".bmp":
					return "image/bmp";
				case ".png":
					return "image/png";
				case ".gif":
					return "image/gif";
				case ".tif":
					return "image/tiff";
				case ".tiff":
					return "image/tiff";
				default:
					return "image/jpeg";
			}
		}

		public static void SaveImage(Image img, string filename, int quality)
		{
			FileInfo fi = new FileInfo (filename);
			EncoderParameters Enc;
			Enc = new EncoderParameters (1);
			// Quality goes to the encoder as a long. The encoder is picked by the MIME type of the
			// file's extension, so out.PNG is saved with the PNG encoder.
			Enc.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
			string mt = GetMimeTypeFromExtension(fi.Extension);
			img.Save(filename, GetEncoderInfo(mt), Enc);
		}

		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; ++j)
			{
				if (encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			// Null when no installed encoder has that MIME type.
			return null;
		}
	}
}
