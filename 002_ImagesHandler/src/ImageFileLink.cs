/*
 * Links a collection entry to an image file on disk and supplies scaled bitmaps of it. FromFile
 * and the FromFileList overloads build entries by loading each image and computing its block info
 * at a given rank. Bitmaps come from a static table shared by all instances, with one DoubleBitmap
 * per file holding a reduced copy and the last stretched copy. A request larger than the cached
 * copy reloads the file.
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
	/// <summary>
	/// Summary description for ImageFileLink.
	/// </summary>
	[Serializable]
	public class ImageFileLink : ImageLink
	{
		/// <summary>
		/// Keyed by the hash code of the resolved file name.
		/// </summary>
		[NonSerialized]
		static Hashtable Table;

		[NonSerialized]
		public static Delegate Progress;

		protected string m_FileName;
		protected string db_path = "";
		public string DB_Path
		{
			get { return db_path; }
			set { db_path = value; }
		}

		static ImageFileLink()
		{
			Table = new Hashtable(139);
			Progress = null;
		}

		public override string GetImageInfo()
		{
			return m_FileName;
		}

		public ImageFileLink()
		{
		}

		//Returns the name of the mapped file
		public string FileName
		{
			get
			{
				// A name that exists as stored is used directly. Otherwise it is joined to the
				// folder of the collection file in DB_Path, so entries can keep names relative to
				// that file.
				FileInfo fi = new FileInfo(m_FileName);
				if (fi.Exists == true) return m_FileName;
				FileInfo fidb = new FileInfo(DB_Path);
				return fidb.DirectoryName + Path.DirectorySeparatorChar + m_FileName;
			}
		}
		//________________________

		protected DoubleBitmap GetDoubleBitmap(int lx, int ly)
		{
			// FileName resolves a name kept relative to the collection file.
			string fileName = FileName;
			DoubleBitmap b = (DoubleBitmap)Table[fileName.GetHashCode()];
			if (b == null || b.CacheSufficient(lx, ly) == false)
			{
				b = new DoubleBitmap();
				Bitmap bm_original = (Bitmap)System.Drawing.Image.FromFile(fileName);
				b.OriginalSize = bm_original.Size;
				// When both requested sides are under about a quarter of the original, only a copy
				// at twice the request is kept and the full image is released: 800×600 asked at
				// 100×75 gives a 200×150 copy. A later request for 250×180 then fails
				// CacheSufficient, and the full 800×600 image is reloaded and kept.
				if (lx < (1 + b.OriginalSize.Width / 4) &&
					ly < (1 + b.OriginalSize.Height / 4)) // then reduce size to 2 times size
				{
					int k = 2;
					if (DoubleBitmap.UseFastRendering)
					{
						b.Original = new Bitmap(bm_original, k * lx, k * ly);
					}
					else
					{
						b.Original = new Bitmap(k * lx, k * ly);
						Graphics gr = Graphics.FromImage(b.Original);
						RenderMatching.SetGraphicsProperties(gr);
						gr.DrawImage(bm_original, 0, 0, b.Original.Width, b.Original.Height);
						gr.Dispose();
					}
					bm_original.Dispose();
				}
				else
				{
					b.Original = bm_original;
				}
				// A reload for a larger size replaces the cached entry.
				Table[fileName.GetHashCode()] = b;
			}
			return b;
		}

		public override Bitmap GetLinkedBitmap()
		{
			// With no size asked for, the image is kept at its own size.
			DoubleBitmap b = GetDoubleBitmap(ImageSize.Width, ImageSize.Height);
			m_Bitmap = b.Original;
			return m_Bitmap;
		}

		public override Bitmap GetLinkedBitmap(int lx, int ly)
		{
			DoubleBitmap b = GetDoubleBitmap(lx, ly);
			// Only one stretched size is kept per file; asking for a new size replaces it.
			if (b.Stretched != null && lx == b.Stretched.Width && ly == b.Stretched.Height)
				return b.Stretched;
			if (DoubleBitmap.UseFastRendering)
			{
				b.Stretched = new Bitmap(b.Original, lx, ly);
			}
			else
			{
				b.Stretched = new Bitmap(lx, ly);
				Graphics gr = Graphics.FromImage(b.Stretched);
				gr.CompositingQuality = CompositingQuality.AssumeLinear;
				// SourceCopy writes the scaled pixels instead of blending them onto the new
				// bitmap.
				gr.CompositingMode = CompositingMode.SourceCopy;
				gr.DrawImage(b.Original, 0, 0, lx, ly);
				gr.Dispose();
			}
			return b.Stretched;
		}

		public static ImageFileLink FromFile(string fileName, int Rank)
		{
			ImageFileLink fl = null;
			try
			{
				// Any failure to open the file is swallowed, and the result stays null.
				Bitmap b = (Bitmap)System.Drawing.Image.FromFile(fileName);
				if (b != null)
				{
					fl = new ImageFileLink();
					fl.m_FileName = fileName;
					Transform t = new Transform(b);
					fl.m_info = t.Calculate(Rank);
					// Width over height: 800×600 gives about 1.33.
					fl.ImageAspectRatio = (float)b.Width / b.Height;
					fl.ImageSize = b.Size;
					b.Dispose();
				}
			}
			catch	{}
			return fl;
		}

		public static ArrayList FromFileList(ArrayList Files, int Rank)
		{
			ArrayList l = new ArrayList();

			for (int i = 0; i < Files.Count; i++)
			{
				// Progress goes through ImageLink's static WorkStep handler as "Processing name (i
				// of n)" with a 1-based index. Files must hold FileInfo objects.
				if (ImageFileLink.WorkStep != null)
				{
					string stmp = "Processing " + ((FileInfo)Files[i]).Name +
						" (" + (i + 1) + " of " + Files.Count + ")"; ;
					PMEventArgs e = new PMEventArgs(stmp);
					ImageFileLink.WorkStep(null, e);
				}

				ImageFileLink fl = FromFile(((FileInfo)Files[i]).FullName, Rank);
				// Files that fail to load are skipped, so the result can be shorter than the
				// input.
				if (fl != null)
				{
					l.Add(fl);
					GC.Collect();
				}
			}
			return l;
		}

		public static ArrayList FromFileList(FileInfo[] Files, int Rank)
		{
			ArrayList l = new ArrayList();

			// Works like the ArrayList overload but sends no progress reports.
			for (int i = 0; i < Files.Length; i++)
			{

				ImageFileLink fl = FromFile(Files[i].FullName, Rank);
				if (fl != null)
				{
					l.Add(fl);
					GC.Collect();
				}
			}
			return l;
		}

		public static ArrayList FromFileList(string[] Files, int Rank)
		{
			ArrayList l = new ArrayList();

			for (int i = 0; i < Files.Length; i++)
			{
				if (ImageFileLink.WorkStep != null)
				{
					// The message shows the path as given.
					string stmp = "Processing " + Files[i] +
						" (" + (i + 1) + " of " + Files.Length + ")"; ;
					PMEventArgs e = new PMEventArgs(stmp);
					ImageFileLink.WorkStep(null, e);
				}

				ImageFileLink fl = FromFile(Files[i], Rank);
				if (fl != null)
				{
					l.Add(fl);
					GC.Collect();
				}
			}
			return l;
		}

	}
}
