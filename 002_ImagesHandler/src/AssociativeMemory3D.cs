/*
 * Buckets image links into a cube of m_DimSize × m_DimSize × m_DimSize cells keyed by their CIELab
 * mean, so a range query collects candidates from nearby cells instead of scanning every image.
 * Add translates and scales each of the three mean values into a cell index, clamped to the grid,
 * and appends the link to that cell's list. N1RangeQuery maps the center the same way and
 * concatenates the lists of every cell inside a box around it. The constructor fills every cell
 * with an empty list, which both Add and the queries rely on.
 */
using System.Collections;
using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Fixed side 3D associative memory
	/// </summary>
	public class AssociativeMemory3D : IAssociativeMemory
	{
		private ArrayList[,,] m_Memory;
		private int m_DimSize;
		private double[] DimScale;
		private double[] DimTraslate;
		private int count;


		public AssociativeMemory3D(int p_DimSize)
		{
			m_DimSize=p_DimSize;
			m_Memory=new ArrayList[m_DimSize,m_DimSize,m_DimSize];

			DimScale=new double[3];
			DimTraslate=new double[3];

			// Per-axis span. With a grid side of 20, axis 0 gets scale 20/100 = 0.2, so a value of
			// 55 lands in cell 11.
			double[] DimMax=new double[3] {100,74,90};

			DimTraslate[0]=0;
			DimTraslate[1]=50;
			DimTraslate[2]=60;

			for (int i=0;i<3;i++)
				DimScale[i]=(m_DimSize)/(DimMax[i]);
	
			for (int i=0;i<m_DimSize;i++)
				for (int j=0;j<m_DimSize;j++)
					for (int k=0;k<m_DimSize;k++)
						m_Memory[i,j,k]=new ArrayList();
			count=0;

		}

		public void Add(ImageLink newObject)
		{
			// Links with no computed info are dropped and do not raise Count.
			if (newObject.m_info==null) // only images that have been computed can be added
				return; 

			float[] CIELab= newObject.m_info.CIELabMean;
			int[] key=new int[3];
			for (int j=0;j<3;j++)
			{
				key[j]=(int)((CIELab[j]+DimTraslate[j])*DimScale[j]);
				// Values outside the translated span are clamped into the first or last cell, so
				// Add never indexes past the grid.
				if (key[j]<0) key[j]=0;
				if (key[j]>m_DimSize-1) key[j]=m_DimSize-1;
			}
			m_Memory[key[0],key[1],key[2]].Add(newObject);
			count++;
		}

		public ArrayList N1RangeQuery(Color Center,double Radius)
		{
			float[] CIELabCenter=ColorTransform.RGBToCIELab(Center);
			return N1RangeQuery(CIELabCenter,Radius);
		}

		public ArrayList N1RangeQuery(float[] Center,double Radius)
		{
			ArrayList Result=new ArrayList();
			int[] key=new int[3];
			int dim;
			// normalize data:
			for (dim=0;dim<3;dim++)
				key[dim]=(int)((Center[dim]+DimTraslate[dim])*DimScale[dim]);

			int[] minpos=new int[3];
			int[] maxpos=new int[3];
			// Half-width of the scanned box, in cells. With a radius of 8 and a side of 20 this is
			// (int)1.4 = 1, so a 3×3×3 box is scanned.
			int dradius=(int)(1+Radius/m_DimSize) ;
			for (dim=0;dim<3;dim++)
			{
				minpos[dim]=key[dim]-dradius;
				if (minpos[dim]<0) minpos[dim]=0;
				maxpos[dim]=key[dim]+dradius;
				if (maxpos[dim]>m_DimSize-1) maxpos[dim]=m_DimSize-1;
			}
			// Every link in the scanned cells is returned, with no exact distance check, so some
			// results can lie farther away than Radius.
			for (int i=minpos[0];i<=maxpos[0];i++)
				for (int j=minpos[1];j<=maxpos[1];j++) 
					for(int k=minpos[2];k<=maxpos[2];k++)
						Result.AddRange(m_Memory[i,j,k]);

			return Result;
		}

		public int Count
		{
			get { return count; }
		}
	}
}
