using System;
using System.Collections;
using System.Drawing;

using Heuristics;
using ImagesHandler;

namespace IMHeuristics
{
	/// <summary>
	/// Image Mosaics Heuristics File
	/// </summary>
	public enum EAction
	{
		Mosaic,
		ExportAmpl,
		ImportAmpl
	}

	public class MosaicH : Mosaic
	{
		

		//Attributes
		IMScatterSearch m_scatter;

		public EAction m_Action = EAction.Mosaic;
		public string m_ampl_name;

		//Constructor
		public MosaicH(ArrayList p_DataBase):base(p_DataBase)
		{
		}


		//Abstract Functions

		//This functions return a Collection of ImageLinks for each block in the 
		//specified Block List
		public override ArrayList MatchBlockList(ArrayList pBlockList)
		{
			//********************************
			//here goes the optimization method
			//********************************
			
			if (pBlockList.Count > m_DataBase.Count)
				throw new Exception("The number of blocks to be assigned (" + pBlockList.Count + 
					"), is greater than  size of db (" + m_DataBase.Count + ")");
			

			IMSolution xxx=null;

			m_scatter = new IMScatterSearch(this,pBlockList);
			switch (m_Action)
			{
				case EAction.ImportAmpl:
					xxx = m_scatter.ImportAMPLSolution(m_ampl_name);
					break;

				// The export only writes a file and returns null, so the caller gets no image
				// list.
				case EAction.ExportAmpl:
					m_scatter.ExportAMPLDatFile(m_ampl_name);
					return null;
				
				case EAction.Mosaic:
					xxx = (IMSolution)m_scatter.Minimize();
					break;
			}

			ArrayList retorno = new ArrayList();
			// Turns the chosen database indices into the ImageLink objects, ordered by block
			// position.
			for (int i=0;i<xxx._x.Length;i++)
				retorno.Add(m_DataBase[xxx._x[i]]);

			return retorno;
		}


		//Returns the distance of image block b1 with respect to image link b2.
		protected override double CalculateDistance(ImageBlockInfo b1, ImageLink b2,double MinDistance)
		{
			return m_scatter.K(b2.MemoryId,b1.index);
		}
	}
}
