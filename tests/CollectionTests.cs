/*
 * Checks that a collection saved to a file opens with the same names and colour statistics. It
 * also checks that unreadable, foreign or missing files open as null or as an empty collection.
 * Finally, personal settings written to XML must read back with their source image and collection.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using ImagesHandler;
using PhotoMosaicTest;
using Xunit;

namespace PhotoMosaic.Tests
{
	public class CollectionTests
	{
		[Fact]
		public void SavedCollectionOpensWithTheSameImages()
		{
			string dir = TestImages.NewFolder();
			ArrayList made = TestImages.Collection(dir, 5);
			string fdb = Path.Combine(dir, "tiles.fdb");
			TestImages.Save(made, fdb);

			ArrayList opened = (ArrayList)FileDB.FromFile(fdb);

			Assert.Equal(5, opened.Count);
			for (int i = 0; i < made.Count; i++)
			{
				ImageFileLink a = (ImageFileLink)made[i];
				ImageFileLink b = (ImageFileLink)opened[i];
				Assert.Equal(a.FileName, b.FileName);
				Assert.Equal(a.m_info.Mean, b.m_info.Mean);
				Assert.Equal(a.m_info.CIELabMean, b.m_info.CIELabMean);
			}
			Assert.Equal(5, new ImageCollectionsSettings().LoadCollection(fdb).Count);
			// With no size asked for, the picture comes at its own size.
			Assert.Equal(new Size(32, 24), ((ImageFileLink)opened[0]).GetLinkedBitmap().Size);

			// A name kept relative to the collection file is found from another folder.
			string cwd = Directory.GetCurrentDirectory();
			// The listed name is relative, so it resolves only while the collection folder is
			// current. The directory is restored before saving, so the later read must find
			// tile1.png without the working directory.
			Directory.SetCurrentDirectory(dir);
			ArrayList relative = ImageFileLink.FromFileList(new string[] { "tile1.png" }, 4);
			Directory.SetCurrentDirectory(cwd);
			TestImages.Save(relative, fdb);
			ImageFileLink link = (ImageFileLink)((ArrayList)FileDB.FromFile(fdb))[0];
			// Asking for 16x12 rescales the 32x24 tile to half its size.
			Assert.Equal(new Size(16, 12), link.GetLinkedBitmap(16, 12).Size);
		}

		[Fact]
		public void FileThatIsNotACollectionOpensAsNothing()
		{
			string dir = TestImages.NewFolder();
			string text = Path.Combine(dir, "text.fdb");
			File.WriteAllText(text, "not a collection");
			// A well-formed file holding a type the collection binder does not allow.
			string foreign = Path.Combine(dir, "foreign.fdb");
			TestImages.Save(new ArrayList { new Version(1, 2) }, foreign);

			// The missing file is in the list to show that a file that is absent gives the same
			// null as one with bad content.
			foreach (string f in new string[] { text, foreign, Path.Combine(dir, "missing.fdb") })
			{
				Assert.Null(FileDB.FromFile(f));
				Assert.Empty(new ImageCollectionsSettings().LoadCollection(f));
			}
		}

		[Fact]
		public void SettingsSurviveARestart()
		{
			string dir = TestImages.NewFolder();
			string fdb = Path.Combine(dir, "tiles.fdb");
			ImSettings saved = TestImages.Settings(dir, "source.jpg", 3);
			string xml = Path.Combine(dir, "IMPersonalSettings.xml");

			Assert.True(saved.SaveSettings(xml));
			ImSettings read = ImSettings.ReadSettings(xml);

			Assert.Equal(saved.LastSourceImage, read.LastSourceImage);
			// The entry was saved with imagecount 0; the assertions below expect LoadCollections
			// to set it to the 3 images it found.
			Assert.Equal(3, read.LastCollectionSet.LoadCollections().Count);
			ImageFileDBInfo info = (ImageFileDBInfo)read.LastCollectionSet.LocalCollections[0];
			Assert.Equal(fdb, info.filename);
			Assert.Equal(3, info.imagecount);
			Assert.Null(ImSettings.ReadSettings(Path.Combine(dir, "missing.xml")));
		}
	}
}
