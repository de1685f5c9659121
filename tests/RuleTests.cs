/*
 * Checks how a source is cut into blocks, with their order, grid position and mean colour. It also
 * checks when a block-to-image assignment counts as feasible under the once-only rule.
 */
using System.Collections;
using System.Drawing;
using IMHeuristics;
using ImagesHandler;
using Xunit;

namespace PhotoMosaic.Tests
{
	public class RuleTests
	{
		[Fact]
		public void BlocksAreCutRowByRowAndClippedAtTheEdges()
		{
			// 100x50 in 30x30 blocks: columns at 0, 30, 60 and a 10 wide one at 90; rows at 0
			// and a 20 high one at 30. Green marks x >= 90, blue y >= 30.
			Color[,] pixels = new Color[100, 50];
			for (int x = 0; x < 100; x++)
				for (int y = 0; y < 50; y++)
					pixels[x, y] = Color.FromArgb(x >= 90 ? 0 : 200, x >= 90 ? 200 : 0, y >= 30 ? 200 : 0);

			ArrayList blocks = new BlockTransform(pixels, new Size(30, 30)).MakeBlocks(4);

			// Partial blocks count, so 100/30 gives 4 columns and 50/30 gives 2 rows, 8 blocks in
			// all. The index runs along a row first, so block k sits at column k % 4 and row k /
			// 4.
			Assert.Equal(8, blocks.Count);
			Assert.Equal(new Size(4, 2), BlockTransform.GetBlockMatrixSize(blocks));
			for (int k = 0; k < 8; k++)
			{
				ImageBlockInfo b = (ImageBlockInfo)blocks[k];
				Assert.Equal(k, b.index);
				Assert.Equal(k % 4, b.x);
				Assert.Equal(k / 4, b.y);
				Color expected = Color.FromArgb(b.x == 3 ? 0 : 200, b.x == 3 ? 200 : 0, b.y == 1 ? 200 : 0);
				Assert.Equal(expected.ToArgb(), b.Mean.ToArgb());
			}
		}

		[Fact]
		public void SolutionIsFeasibleOnlyWhenNoImageRepeats()
		{
			ArrayList db = new ArrayList(new object[4]);
			IMSolution s = new IMSolution(new Size(3, 2));
			// Image 0 sits at blocks 0 and 4, and image 2 at blocks 1, 2 and 5. The repeated
			// images come back in ascending order with their block positions.
			s._x = new int[] { 0, 2, 2, 1, 0, 2 };

			Assert.False(s.IsFeasible(db));
			ItemBlocks[] repeated = s.GetUnfeasibleBlocks(db);
			Assert.Equal(2, repeated.Length);
			Assert.Equal(0, repeated[0].db_item);
			Assert.Equal(new object[] { 0, 4 }, repeated[0].positions.ToArray());
			Assert.Equal(2, repeated[1].db_item);
			Assert.Equal(new object[] { 1, 2, 5 }, repeated[1].positions.ToArray());

			s._x = new int[] { 3, 2, 0, 1 };
			Assert.True(s.IsFeasible(db));
			Assert.Empty(s.GetUnfeasibleBlocks(db));
		}
	}
}
