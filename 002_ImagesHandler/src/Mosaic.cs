using System;
using System.Collections;

namespace ImagesHandler
{
	public class Mosaic
	{
		/// <summary>
		/// generic random number generator
		/// </summary>
		protected Random R;

		protected ArrayList m_DataBase;
		public  ArrayList DataBase
		{
			get {return m_DataBase;}
		}

		/// <summary>
		/// Base exclusion radius around a block; a random 0 or 1 is added per block in
		/// MatchBlockList.
		/// </summary>
		public int MinTileDistance=3;
		public bool AvoidUsingNearEqualTiles=true;

		protected NeighboroudHandling Adiacence;

		public Mosaic(ArrayList p_DataBase)
		{
			m_DataBase=p_DataBase;
			R=new Random();
			InitializeDB();
		}

		/// <summary>
		/// Returns a link to an image in the database that is the ilmages that is more simular to the block 
		/// that has been passed as parameter
		/// </summary>
		/// <param name="pBlock">Target block</param>
		/// <returns>Matched Image</returns>
		public virtual ImageLink MatchBlock(ImageBlockInfo pBlock)
		{
			return MatchBlock(pBlock,m_DataBase);
		}

		protected virtual double CalculateDistance(ImageBlockInfo b1,ImageLink b2,double MinDistance)
		{
			return b1.Distance(b2.m_info,MinDistance);
		}
		public  ImageLink MatchBlock(ImageBlockInfo pBlock,ImageLink [] p_DataBase)
		{
			double MinDistance=double.MaxValue;
			ImageLink BestMatch=null;

			int max=p_DataBase.Length;
			for (int j=0;j<max;j++)
			{
				ImageLink iL=p_DataBase[j];
					// The current best distance is passed so the distance function can stop early
					// once it is exceeded.
					double d=CalculateDistance(pBlock,iL,MinDistance);
					if (d<MinDistance)
					{
						MinDistance=d;
						BestMatch=iL;
					}
			}
			return BestMatch;
		}


		public  ImageLink MatchBlock(ImageBlockInfo pBlock,ArrayList p_DataBase)
		{
			double MinDistance=double.MaxValue;
			ImageLink BestMatch=null;

			int max=p_DataBase.Count;
			for (int j=0;j<max;j++)
			{
				ImageLink iL=(ImageLink)p_DataBase[j];
				// Tiles without info or tagged unusable by the neighbourhood handling are skipped,
				// so the result can be null.
				if ((iL.m_info!=null)&&(iL.usable))
				{
					double d=CalculateDistance(pBlock,iL,MinDistance);
					if (d<MinDistance)
					{
						MinDistance=d;
						BestMatch=iL;
					}
				}
			}
			if (PMWorkClass.WorkStep!=null)
				PMWorkClass.WorkStep();
			PMWorkClass.WorkCurrent++;

			return BestMatch;
		}

		public void InitializeDB()
		{
			int max=m_DataBase.Count;
			for (int i=0;i<max;i++)
			{
				((ImageLink)m_DataBase[i]).usable=true;
				((ImageLink)m_DataBase[i]).MemoryId=i;
			}
		}

		/// <summary>
		/// Match each element of a list with the most simular element in the database
		/// </summary>
		/// <param name="pBlockList">List of elements to be matched</param>
		/// <returns></returns>
		public virtual ArrayList MatchBlockList(ArrayList pBlockList)
		{
			if (AvoidUsingNearEqualTiles)
				Adiacence=new NeighboroudHandling(pBlockList);
			
			// Resets every tile to usable and sets MemoryId to its list index before matching
			// starts.
			InitializeDB();
			ArrayList result=new ArrayList();
			int max=pBlockList.Count;
			for (int i=0;i<max;i++)
			{
				ImageBlockInfo bi=(ImageBlockInfo)pBlockList[i];
				if (AvoidUsingNearEqualTiles)
					Adiacence.TagAdicacentBlocks(m_DataBase,bi.x,bi.y,MinTileDistance+(int)(2.0*R.NextDouble()));

				ImageLink match=MatchBlock((ImageBlockInfo)pBlockList[i]);
				// When every candidate is blocked, untagging is retried with a doubling rate until
				// some tile becomes usable.
				if ((match==null)&&(AvoidUsingNearEqualTiles))
				{
					double MutationRate=0.1;
					do
					{
						Adiacence.UntagAdicacentBlocks(m_DataBase,MutationRate);
						match=MatchBlock((ImageBlockInfo)pBlockList[i]);
						MutationRate*=2;
					}
					while (match==null);
				}

				result.Add(match);

				if (AvoidUsingNearEqualTiles)
				{
					// Clears all tags and records the chosen tile at this block's position so
					// later blocks avoid it nearby.
					Adiacence.UntagAdicacentBlocks(m_DataBase,1);
					Adiacence.neighboroud[bi.x,bi.y]=match.MemoryId;
				}
			}
			return result;
		}
	}
}
