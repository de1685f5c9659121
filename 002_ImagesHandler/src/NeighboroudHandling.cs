/*
 * Marks tile images unusable around a grid position for a time, keeping images placed near it out
 * of use. The neighboroud grid holds, for each block, the index of the image placed there, or -1.
 * TagAdicacentBlocks clears usable on images placed within a distance and remembers them.
 * UntagAdicacentBlocks must follow it to restore each one at random.
 */
using System;
using System.Collections;
using System.Drawing;

namespace ImagesHandler
{
	public class NeighboroudHandling
	{
		public int[,] neighboroud;
		private int[] tagged;
		private Random R;

		public NeighboroudHandling(ArrayList sourceBlocks)
		{
			Size sz = BlockTransform.GetBlockMatrixSize(sourceBlocks);
			neighboroud = new int[sz.Width,sz.Height];
			for(int i=0; i<sz.Width;i++)
				for(int j=0; j<sz.Height; j++)
				{
					neighboroud[i,j]=-1;
				}
			R=new Random();
		}

		public void TagAdicacentBlocks(ArrayList pImageLink, int x, int y, double distance)
		{
			tagged = GetAdiacentBlocks(x, y, distance);
			for(int i=0; i<tagged.Length; i++)
				if (tagged[i]!=-1)
					((ImageLink)pImageLink[tagged[i]]).usable = false;
		}

		public void UntagAdicacentBlocks(ArrayList pImageLink, double probability)
		{
			for(int i=0; i<tagged.Length; i++)
				if (tagged[i]!=-1)
				{
					bool taggable = false;
					// Each remembered image becomes usable again with the given probability and
					// stays unusable otherwise; probability 1 restores all of them.
					if (R.NextDouble() <= probability)
						taggable = true;
					((ImageLink)pImageLink[tagged[i]]).usable = taggable;
				}
		}

		protected int[] GetAdiacentBlocks(int x, int y, double distance)
		{
			int left = (int)(Math.Max(0, x - distance));
			int up = (int)(Math.Max(0, y - distance));
			int right = (int)(Math.Min(neighboroud.GetLength(0) - 1, x + distance));
			int bottom = (int)(Math.Min(neighboroud.GetLength(1) - 1, y + distance));
			int[] adiacent = new int[(right - left + 1) * (bottom - up + 1)];
			int k = 0;
			double maxdist = distance * distance;
			for(int i = left; i <= right; i++)
			{
				for(int j = up; j <= bottom; j++)
				{
					// The bounding box is clamped to the grid, and then only cells inside the
					// circle are kept: at (5,5) with distance 1 the 3×3 box yields 5 cells, and
					// the other 4 slots are padded with -1.
					if ((x - i) * (x - i) + (y - j) * (y - j) <= maxdist)
					{
						adiacent[k] = neighboroud[i, j];
						k++;
					}
				}
			}
			for(int i = k; i < adiacent.Length; i++)
			{
				adiacent[i] = -1;
			}
			return adiacent;
		}
	}
}
