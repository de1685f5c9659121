/*
 * Exercises library parts outside the mosaic run. These are the Nelder-Mead minimiser on a bowl,
 * AMPL export of block-to-image costs and import of a 0/1 solution, and stream round trips of
 * settings objects. Also covered are XML user settings that leave out the password and a helper
 * that writes and reads byte files.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using Heuristics;
using IMHeuristics;
using ImagesHandler;
using IMTypes;
using Xunit;

namespace PhotoMosaic.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void NelderMeadFindsTheBottomOfABowl()
		{
			// The bowl's lowest value is 1 at (3, -1), which the ranges below check.
			NM nm = new NM(2, x => 1 + (x[0] - 3) * (x[0] - 3) + (x[1] + 1) * (x[1] + 1));
			double f;
			double[] min = nm.Minimize(new double[] { 0, 0 }, 1000, 1e-10, out f);

			Assert.InRange(min[0], 2.99, 3.01);
			Assert.InRange(min[1], -1.01, -0.99);
			Assert.InRange(f, 1, 1.0001);
		}

		[Fact]
		public void AmplExportWritesTheCostsAndImportReadsAnAssignment()
		{
			string dir = TestImages.NewFolder();
			ArrayList db = TestImages.Collection(dir, 3);
			ArrayList blocks = new BlockTransform(TestImages.Flat(32, 16, Color.Navy), new Size(16, 16)).MakeBlocks(4);
			IMScatterSearch search = new IMScatterSearch(new MosaicH(db), blocks);
			string dat = Path.Combine(dir, "costs.dat");

			Assert.True(search.ExportAMPLDatFile(dat));
			string[] lines = File.ReadAllLines(dat);
			Assert.Equal(new string[] { "param I:=2;", "param J:=3;", "param c:=" }, new string[] { lines[0], lines[1], lines[2] });
			Assert.Equal(10, lines.Length);
			double cost = ((ImageBlockInfo)blocks[1]).Distance(((ImageLink)db[2]).m_info, double.MaxValue);
			Assert.Equal("2\t3\t" + cost, lines[8]);
			Assert.Equal(";", lines[9]);

			// One 0/1 variable a block and image pair, block by block: block 0 takes image 2,
			// block 1 image 0.
			string sol = Path.Combine(dir, "solution.txt");
			File.WriteAllText(sol, "0 0 1 1 0 0 ");
			Assert.Equal(new int[] { 2, 0 }, search.ImportAMPLSolution(sol)._x);
		}

		[Fact]
		public void MyObjectRoundTripsThroughAStream()
		{
			ImageCollectionsSettings settings = new ImageCollectionsSettings();
			settings.LocalCollections.Add(new ImageFileDBInfo("a.fdb", 4));
			MemoryStream stream = new MemoryStream();

			Assert.True(settings.WriteToStream(stream));
			stream.Position = 0;
			ImageCollectionsSettings read = (ImageCollectionsSettings)MyObject.ReadFromStream(stream);

			Assert.Equal("a.fdb", ((ImageFileDBInfo)read.LocalCollections[0]).filename);
			// Three arbitrary bytes are not a serialized object, so reading them gives null rather
			// than throwing.
			Assert.Null(MyObject.ReadFromStream(new MemoryStream(new byte[] { 1, 2, 3 })));
		}

		[Fact]
		public void UserSettingsAreSavedWithoutThePassword()
		{
			string xml = Path.Combine(TestImages.NewFolder(), "connection.xml");
			ConnectionSettings saved = new ConnectionSettings();
			saved.login = "ann";
			saved.password = "s3cret";

			Assert.True(saved.SaveSettings(xml));
			Assert.DoesNotContain("s3cret", File.ReadAllText(xml));
			Assert.Equal("s3cret", saved.password);
			ConnectionSettings read = (ConnectionSettings)MySettings.ReadSettings(xml);
			Assert.Equal("ann", read.login);
			Assert.Null(read.password);
		}

		[Fact]
		public void FileToMemSavesAndReadsBytes()
		{
			string file = Path.Combine(TestImages.NewFolder(), "data.bin");
			FileToMem ftm = new FileToMem();
			byte[] data;

			Assert.True(ftm.SaveBinaryFile(file, new byte[] { 1, 2, 3, 4 }));
			// The second save overwrites the first, so only the two new bytes read back, with
			// nothing left from the longer first write.
			Assert.True(ftm.SaveBinaryFile(file, new byte[] { 9, 8 }));
			Assert.True(ftm.ReadBinaryFile(file, out data));
			Assert.Equal(new byte[] { 9, 8 }, data);

			Assert.False(ftm.ReadBinaryFile(file + ".missing", out data));
			Assert.Null(data);
			Assert.NotEqual("", ftm.GetLastError());
		}
	}
}
