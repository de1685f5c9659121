using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using ImagesHandler;
using PhotoMosaicTest;
using Xunit;

// PMWorkClass and ImageBlockInfo.UseCIELABMetrics are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhotoMosaic.Tests
{
	/// <summary>
	/// Makes the tests' pictures in code, in a new folder under the temp path.
	/// </summary>
	static class TestImages
	{
		static readonly string Root = Path.Combine(Path.GetTempPath(), "pmtest");

		// The folders of the last run go when a new run starts.
		static TestImages()
		{
			if (Directory.Exists(Root))
				Directory.Delete(Root, true);
		}

		public static string NewFolder()
		{
			string dir = Path.Combine(Root, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static Color Palette(int i)
		{
			return Color.FromArgb((i * 67) % 256, (i * 131 + 50) % 256, (i * 199 + 100) % 256);
		}

		public static Bitmap Flat(int width, int height, Color color)
		{
			Bitmap b = new Bitmap(width, height, PixelFormat.Format24bppRgb);
			using (Graphics gr = Graphics.FromImage(b))
				gr.Clear(color);
			return b;
		}

		/// <summary>
		/// One flat 32x24 png a colour, processed as the collection editor does.
		/// </summary>
		public static ArrayList Collection(string dir, Color[] colors)
		{
			string[] files = new string[colors.Length];
			for (int i = 0; i < colors.Length; i++)
			{
				files[i] = Path.Combine(dir, "tile" + i + ".png");
				using (Bitmap b = Flat(32, 24, colors[i]))
					b.Save(files[i], ImageFormat.Png);
			}
			return ImageFileLink.FromFileList(files, 4);
		}

		public static ArrayList Collection(string dir, int count)
		{
			Color[] colors = new Color[count];
			for (int i = 0; i < count; i++)
				colors[i] = Palette(i);
			return Collection(dir, colors);
		}

		/// <summary>
		/// Settings as the program keeps them: a source image in dir and one collection of count
		/// tiles saved there as tiles.fdb; its image count is left 0 until the collections load.
		/// </summary>
		public static ImSettings Settings(string dir, string source, int count)
		{
			string fdb = Path.Combine(dir, "tiles.fdb");
			Save(Collection(dir, count), fdb);
			ImSettings settings = new ImSettings();
			settings.LastSourceImage = Path.Combine(dir, source);
			settings.LastCollectionSet = new ImageCollectionsSettings();
			settings.LastCollectionSet.LocalCollections.Add(new ImageFileDBInfo(fdb, 0));
			return settings;
		}

		/// <summary>
		/// Saves a collection the way the editor's File > Save Collection does.
		/// </summary>
		public static void Save(ArrayList collection, string fileName)
		{
			using (Stream str = File.Open(fileName, FileMode.Create))
				new BinaryFormatter().Serialize(str, collection);
		}
	}
}
