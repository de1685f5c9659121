using System;
using System.Collections;
using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Compute a frequency descriptor for a bitmap.
	/// </summary>
	public class Transform
	{
		private Color[,] m_Bitmap;
		// Size of the bitmap
		private int m_X, m_Y;

		public Transform(Bitmap p_Bitmap)
		{
			m_Bitmap=ImagesHandler.BitmapConvert.ToBidimensionalArray(p_Bitmap);
			m_X=p_Bitmap.Width;
			m_Y=p_Bitmap.Height;
		}

		public Transform(Color[,] p_Bitmap)
		{
			m_Bitmap=p_Bitmap;
			m_X=p_Bitmap.GetLength(0);
			m_Y=p_Bitmap.GetLength(1);
		}

		public ImageBlockInfo Calculate(int Rank)
		{
			ArrayList resultColors=new ArrayList();
			// Grids go from 2x2 up to Rank x Rank and stop at the first size larger than the area,
			// so small blocks get fewer grids.
			for(int r=2;r<=Rank;r++)
			{
				if ((m_X<r)||(m_Y<r))
					break;
				resultColors.Add(CalculateMatrix(r));
			}
			return new ImageBlockInfoEx(MeanColor(),resultColors);
		}

		
		public ImageBlockInfo Calculate(int Rank,Rectangle rect)
		{
			ArrayList resultColors=new ArrayList();
			for(int r=2;r<=Rank;r++)
			{
				if ((rect.Width<r)||(rect.Height<r))
					break;
				resultColors.Add(CalculateMatrix(r,rect));
			}
			return new ImageBlockInfoEx(MeanColor(rect),resultColors);
		}


		protected Color MeanColor(Rectangle rect)
		{
			return MeanColor(new Point(rect.X,rect.Y),new Point(rect.X+rect.Width,rect.Y+rect.Height));

		}

		// compute the mean color of a part of the bitmap
		// UL is the Upper Left and DL is the Down Right point defining the area		
		protected  Color MeanColor(Point UL,Point DR)
		{
			Color color;
			// DR is exclusive, so the area holds width*height pixels; an empty area makes the
			// average a division by zero.
			int width=DR.X-UL.X;  // width and height of the area
			int height=DR.Y-UL.Y;
			long red=0,green=0,blue=0;
			// for each pixel of the area sum red, green and blue 
			// components of the pixel
			for(int i=UL.X;i<DR.X;i++)
				for(int j=UL.Y;j<DR.Y;j++)
				{
					color=m_Bitmap[i,j];
					red+=color.R;
					green+=color.G;
					blue+=color.B;
				}
// result is the mean value of the components
			int Totalpixels=width*height;
			// Alpha is forced opaque and each channel is rounded to the nearest integer.
			color=Color.FromArgb(255,
				(int)(Math.Round(((double)red)/((double)Totalpixels))),
				(int)(Math.Round(((double)green)/((double)Totalpixels))),
				(int)(Math.Round(((double)blue)/((double)Totalpixels))));
			return color;
		}


		protected Color MeanColor()
		{
			return MeanColor(new Point(0,0),new Point(m_X,m_Y));
		}
		// this call is to allow backward compatibility
		public Color[,] CalculateMatrix(int Rank)
		{
			CalculateMatrix(Rank,new Rectangle(0,0,m_X,m_Y));
			return CalculateMatrix(Rank,new Rectangle(0,0,m_X,m_Y));
		}

			
		protected Color[,] CalculateMatrix(int Rank,Rectangle rect)
		{
			Color[,] Result=new Color[Rank,Rank];

			/*
			 * the bitmap rect is subdivided in a grid of Rank rows x Rank columns
			 * for each area of the grid the mean color of the corresponding
			 * bitmap area is computed.
			 **/

			double dx=(double)rect.Width/(double)Rank;
			double dy=(double)rect.Height/(double)Rank;

			// ppp to util which points of the grid divide the Rank x Rank areas
			double ppp;
			int Xarea,Yarea;
			double Yppp;
			ppp=rect.Location.X;
			for (Xarea=0;Xarea<Rank;Xarea++)
			{
				Yppp=rect.Location.Y;
				for (Yarea=0;Yarea<Rank;Yarea++)
				{
					Result[Xarea,Yarea]=MeanColor(
						new Point((int)ppp,(int)Yppp),
						new Point((int)(ppp+dx),(int)(Yppp+dy)));
						Yppp+=dy;
				}
				ppp+=dx;
			}

			return Result;
		}
	}
}
