/*
 * Runs the whole mosaic process through the static PMWorkClass on generated tiles and flat or
 * patterned sources. SetUp takes the collection, source image and parameters; DoMatching then
 * fills OutputImage and OutputInfo with one AreaInfo per source block. The tests cover output size
 * and area layout, each image-usage rule, row-by-row area order and saving the output.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using ImagesHandler;
using IMHeuristics;
using Xunit;

namespace PhotoMosaic.Tests
{
	public class MosaicTests
	{
		static AlgorithmParameters Parameters(EDbImageUsage usage, Size outputSize)
		{
			AlgorithmParameters p = new AlgorithmParameters();
			p.SourceBlockSize = new Size(16, 16);
			p.OutputSize = outputSize;
			p.rank = 4;
			p.db_images_usage = usage;
			return p;
		}

		[Theory]
		[InlineData(false, true)]	// Mosaic
		[InlineData(true, true)]	// MosaicAM over AssociativeMemory3D
		[InlineData(true, false)]	// MosaicAM over ColorAssociativeMemory
		public void ProcessMakesTheOutputSizeWithOneAreaPerBlock(bool associative, bool cielab)
		{
			// The metric switch is static, so finally sets it back to true; a failing case then
			// cannot leave it off for later tests.
			ImageBlockInfo.UseCIELABMetrics = cielab;
			try
			{
				ArrayList db = TestImages.Collection(TestImages.NewFolder(), 12);
				AlgorithmParameters p = Parameters(EDbImageUsage.BlockWithDistance, new Size(130, 98));
				p.UseAssociativeMemory = associative;
				p.MinTileDistance = 1;
				// 64x40 in 16x16 blocks: 4 columns, 3 rows with the last one clipped.
				PMWorkClass.SetUp(db, TestImages.Flat(64, 40, Color.Teal), p);
				PMWorkClass.DoMatching();

				Assert.Equal(new Size(130, 98), PMWorkClass.OutputImage.Size);
				Assert.Equal(12, PMWorkClass.OutputInfo.Count);
				// Scaled blocks are 32x39 wide; the last column and row reach the output's edges.
				Rectangle last = ((AreaInfo)PMWorkClass.OutputInfo[11]).Area;
				Assert.Equal(new Point(130, 98), new Point(last.Right, last.Bottom));
			}
			finally
			{
				ImageBlockInfo.UseCIELABMetrics = true;
			}
		}

		[Theory]
		[InlineData(64, 32)]	// 8 blocks
		[InlineData(16, 16)]	// one block
		[InlineData(64, 48)]	// as many blocks as images
		public void AllowOnlyOnceUsesEachImageOnceAndRefusesTooManyBlocks(int width, int height)
		{
			ArrayList db = TestImages.Collection(TestImages.NewFolder(), 12);
			AlgorithmParameters p = Parameters(EDbImageUsage.AllowOnlyOnce, new Size(width, height));
			Bitmap source = new Bitmap(width, height);
			for (int x = 0; x < width; x++)
				for (int y = 0; y < height; y++)
					source.SetPixel(x, y, TestImages.Palette(x / 5 + y / 7));
			// The sizes given are multiples of 16, so whole blocks are counted: 64x32 gives 4x2 =
			// 8, and 64x48 gives 4x3 = 12, equal to the collection size.
			int blocks = (width / 16) * (height / 16);
			// The scatter search is random; one run may pass by chance.
			for (int run = 0; run < 4; run++)
			{
				PMWorkClass.SetUp(db, source, p);
				PMWorkClass.DoMatching(new MosaicH(PMWorkClass.DB));

				Hashtable used = new Hashtable();
				foreach (AreaInfo area in PMWorkClass.OutputInfo)
					used[area.Info] = area;
				Assert.Equal(blocks, PMWorkClass.OutputInfo.Count);
				Assert.Equal(blocks, used.Count);
			}

			// The collection is cut to one image fewer than the blocks, which must be refused; in
			// the single-block case GetRange(0, 0) leaves it empty.
			PMWorkClass.SetUp(db.GetRange(0, blocks - 1), source, p);
			Exception e = Assert.Throws<Exception>(() => PMWorkClass.DoMatching(new MosaicH(PMWorkClass.DB)));
			Assert.Equal("The number of blocks to be assigned (" + blocks + "), is greater than  size of db (" + (blocks - 1) + ")", e.Message);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]	// 12 tiles: the associative memory query widens to all of them
		public void NoRestrictionPutsTheBestTileInEveryBlock(bool associative)
		{
			string dir = TestImages.NewFolder();
			ArrayList db = TestImages.Collection(dir, 12);
			AlgorithmParameters p = Parameters(EDbImageUsage.NoRestriction, new Size(96, 64));
			p.UseAssociativeMemory = associative;
			// Every block has palette entry 7's flat colour, which is exactly tile7's colour, so
			// with no restriction each block matches tile7.
			PMWorkClass.SetUp(db, TestImages.Flat(96, 64, TestImages.Palette(7)), p);
			PMWorkClass.DoMatching();

			Assert.Equal(24, PMWorkClass.OutputInfo.Count);
			foreach (AreaInfo area in PMWorkClass.OutputInfo)
				Assert.Equal(Path.Combine(dir, "tile7.png"), area.Info);
		}

		[Fact]
		public void UseTileDistanceRepeatsNoTileWithinTheMinTileDistance()
		{
			ArrayList db = TestImages.Collection(TestImages.NewFolder(), 30);
			AlgorithmParameters p = Parameters(EDbImageUsage.BlockWithDistance, new Size(96, 64));
			p.MinTileDistance = 2;
			PMWorkClass.SetUp(db, TestImages.Flat(96, 64, TestImages.Palette(7)), p);
			PMWorkClass.DoMatching();

			ArrayList info = PMWorkClass.OutputInfo;
			for (int k = 0; k < info.Count; k++)
				for (int l = k + 1; l < info.Count; l++)
					if (((AreaInfo)info[k]).Info == ((AreaInfo)info[l]).Info)
					{
						// 96x64 in 16x16 blocks is a 6-wide grid numbered row by row, so k % 6 and
						// k / 6 give column and row. A repeat must be more than 2 blocks apart in
						// straight-line distance, tested squared as above 4.
						int dx = k % 6 - l % 6, dy = k / 6 - l / 6;
						Assert.True(dx * dx + dy * dy > 4, "tile repeated at blocks " + k + " and " + l);
					}
		}

		[Fact]
		public void OutputAreasFollowTheSourceBlocksRowByRow()
		{
			string dir = TestImages.NewFolder();
			Color[] quadrant = { Color.Red, Color.Lime, Color.Blue, Color.Yellow };
			Color[] colors = { Color.Gray, Color.Blue, Color.Red, Color.Yellow, Color.Lime, Color.White };
			ArrayList db = TestImages.Collection(dir, colors);
			Bitmap source = new Bitmap(32, 32);
			for (int k = 0; k < 4; k++)
				using (Graphics gr = Graphics.FromImage(source))
					gr.FillRectangle(new SolidBrush(quadrant[k]), (k % 2) * 16, (k / 2) * 16, 16, 16);
			AlgorithmParameters p = Parameters(EDbImageUsage.NoRestriction, new Size(64, 64));
			// With ColorCorrection at 0, the test expects each area's centre pixel to be its
			// tile's colour exactly.
			p.ColorCorrection = 0;
			PMWorkClass.SetUp(db, source, p);
			PMWorkClass.DoMatching();

			for (int k = 0; k < 4; k++)
			{
				AreaInfo area = (AreaInfo)PMWorkClass.OutputInfo[k];
				// Scaling the 32x32 source to 64x64 turns each 16x16 block into a 32x32 area, in
				// row order: red, lime, then blue, yellow.
				Assert.Equal(new Rectangle((k % 2) * 32, (k / 2) * 32, 32, 32), area.Area);
				// Red is at index 2 in colors, so the red quadrant must get tile2.png.
				Assert.Equal(Path.Combine(dir, "tile" + Array.IndexOf(colors, quadrant[k]) + ".png"), area.Info);
				Assert.Equal(quadrant[k].ToArgb(), PMWorkClass.OutputImage.GetPixel(area.Area.X + 16, area.Area.Y + 16).ToArgb());
			}
		}

		[Theory]
		[InlineData(".png", 0)]
		[InlineData(".jpg", 8)]
		public void SavedOutputReadsBack(string extension, int tolerance)
		{
			string file = Path.Combine(TestImages.NewFolder(), "output" + extension);
			PMWorkClass.SaveImage(TestImages.Flat(40, 30, Color.FromArgb(200, 100, 50)), file, 90);

			using (Bitmap back = new Bitmap(file))
			{
				Assert.Equal(new Size(40, 30), back.Size);
				Color c = back.GetPixel(20, 15);
				Assert.InRange(c.R, 200 - tolerance, 200 + tolerance);
				Assert.InRange(c.G, 100 - tolerance, 100 + tolerance);
				Assert.InRange(c.B, 50 - tolerance, 50 + tolerance);
			}
		}
	}
}
