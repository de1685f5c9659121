/*
 * Settings for a mosaic run as read by PMWorkClass.DoMatching: source block size (16×16 by
 * default) and rank, matcher choice and tile-reuse rules.
 */
using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for AlgorithmParameters.
	/// </summary>
	public class AlgorithmParameters
	{
		public Size SourceBlockSize;
		public bool UseAssociativeMemory;
		public int rank = 8;
		public Size OutputSize;
		public int MinTileDistance = 3;
		public EDbImageUsage db_images_usage = EDbImageUsage.BlockWithDistance;
		public double ColorCorrection = 0.6;

		public AlgorithmParameters()
		{
			SourceBlockSize = new Size(16, 16);
		}
	}
}
