using System;
using System.Collections;

namespace ImagesHandler
{
	//
	// version using an associative memory
	//
	public class MosaicAM : Mosaic
	{
		protected IAssociativeMemory m_AssMemory;

		public MosaicAM(ArrayList p_DataBase) : base(p_DataBase)
		{
			// The bucket index must use the same color space as the distance metric so the
			// candidates are the near colors.
			if (ImageBlockInfo.UseCIELABMetrics)
				m_AssMemory=new AssociativeMemory3D(20);

			else
				m_AssMemory=new ColorAssociativeMemory(20);
			
			for (int i=0;i<m_DataBase.Count;i++)
				m_AssMemory.Add((ImageLink)m_DataBase[i]);
		}

		public override ImageLink MatchBlock(ImageBlockInfo pBlock) 
		{
			/*
			 * Optimization using an associative memory 
			 * for candidates to match the given block
			 */

			ArrayList candidates=null;
			// Aims for at least 15 usable candidates, fewer when the memory holds fewer tiles.
			int minCandidateLen=Math.Min(m_AssMemory.Count,15);
			int usableCount=0;
			double radius=8;
			int unusableCount=0;

			do
			{
				if (ImageBlockInfo.UseCIELABMetrics)
					candidates=m_AssMemory.N1RangeQuery(pBlock.CIELabMean,radius);
				else
					candidates=m_AssMemory.N1RangeQuery(pBlock.Mean,radius);

				// Each pass doubles the search radius, 8, 16, 32 and so on, until enough usable
				// candidates are found.
				radius*=2;
				if (AvoidUsingNearEqualTiles)
				{
					usableCount=0;
					unusableCount=0;
					for (int i=0;i<candidates.Count;i++)
						if (((ImageLink)candidates[i]).usable)
							usableCount++;
						else
							unusableCount++;
				}
				else
					usableCount=candidates.Count;
				// Once the query returns every tile, widening cannot help; when near-equal tiles
				// are avoided, about one candidate in ten is picked at random to be usable, and
				// the loop stops.
				if (usableCount+unusableCount==m_AssMemory.Count)

				{
					if (AvoidUsingNearEqualTiles)
						for (int i=0;i<candidates.Count;i++)
						{
							bool isUsable=false;
							if (R.NextDouble()<=0.1)
								isUsable=true;
							((ImageLink)candidates[i]).usable=isUsable;
						}

					break;
				}

			}
			while (usableCount<minCandidateLen);
			return MatchBlock(pBlock,candidates);

		}


	
	}
}
