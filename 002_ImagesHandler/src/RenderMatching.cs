/*
 * Builds the output mosaic. It walks the source image's block grid in row-major order, and for
 * each block it fetches the matched link's bitmap at the output block size. It then blends that
 * bitmap with the source block's colour grid, draws the result onto the output, and records the
 * rectangle and image info in InfoList. m_MatchingList and m_SourceBlockList must both follow the
 * order that BlockTransform.MakeBlocks produces, because a single counter indexes both.
 * GetStatistics counts how many distinct database images were used and the highest use count of
 * any single image.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace ImagesHandler
{
	public class RenderMatching
	{

		private ArrayList m_ImageLinkDataBase;
		private ArrayList m_MatchingList;
		private ArrayList m_SourceBlockList;
		private Size m_SourceImageSize;
		private AlgorithmParameters m_params;

		public ArrayList InfoList;

		public RenderMatching(Size p_SourceImageSize,ArrayList p_ImageLinkDataBase,ArrayList p_MatchingList,ArrayList p_SourceBlockList,AlgorithmParameters p_params)
		{
			m_ImageLinkDataBase=p_ImageLinkDataBase;
			m_SourceImageSize=p_SourceImageSize;
			m_MatchingList=p_MatchingList;
			m_SourceBlockList=p_SourceBlockList;
			m_params=p_params;
		}
		
		public string GetStatistics()
		{
			// usage is indexed by MemoryId, so each matched link's MemoryId must be below the
			// database count.
			int[] usage=new int[m_ImageLinkDataBase.Count];

			for (int i=0;i<m_MatchingList.Count;i++)
			{
				ImageLink iL=(ImageLink)m_MatchingList[i];
				usage[iL.MemoryId]++;

			}
			int used=0;
			int maxused=0;
			for (int i=0;i<m_ImageLinkDataBase.Count;i++)
			{
				if (usage[i]>maxused) maxused=usage[i];
				if (usage[i]>0) used++;
			}

			string statistics=	"Number of used images="+used.ToString()+Environment.NewLine+
				"An image has been used "+maxused.ToString()+" times"+Environment.NewLine;

			return statistics;
		}
		

		public Bitmap DoRender()
		{
			Bitmap outImage= new Bitmap(m_params.OutputSize.Width,m_params.OutputSize.Height,PixelFormat.Format24bppRgb);

			InfoList=new ArrayList();
			// Scale factors from source to output size; each source block maps onto an output
			// block of the scaled size, truncated to whole pixels, and the last one in a row or
			// column reaches to the output edge.
			double Rx=(double)(m_params.OutputSize.Width)/(double)(m_SourceImageSize.Width);
			double Ry=(double)(m_params.OutputSize.Height)/(double)(m_SourceImageSize.Height);

			Size BlockSize;
			// For example, a 400-pixel-wide source rendered at 1200 pixels gives Rx=3, so a
			// 16-pixel source block becomes 48 output pixels.
			BlockSize= new Size((int)(Rx*m_params.SourceBlockSize.Width),(int)(Ry*m_params.SourceBlockSize.Height));

			Graphics gr=Graphics.FromImage(outImage);
			SetGraphicsProperties(gr);
						
			int j;
			int jj;
			int i;
			int ii;
		
			// k advances once per block and selects both the match and the source descriptor for
			// that block.
			int k = 0;
			
			// The loop conditions test source coordinates (jj, ii), which keeps the block count
			// equal to the source grid no matter how output sizes are rounded.
			for (jj=0,j=0;jj<m_SourceImageSize.Height;j+=BlockSize.Height,jj+=m_params.SourceBlockSize.Height)
			{
				for(ii=0,i=0;ii<m_SourceImageSize.Width;i+=BlockSize.Width,ii+=m_params.SourceBlockSize.Width,k++)
				{
					int bsx=BlockSize.Width;
					int bsy=BlockSize.Height;
					// The last output block in a row or column ends at the output edge.
					if (ii+m_params.SourceBlockSize.Width>=m_SourceImageSize.Width)
						bsx=outImage.Width-i;
					if (jj+m_params.SourceBlockSize.Height>=m_SourceImageSize.Height)
						bsy=outImage.Height-j;

					Bitmap B=((ImageLink)m_MatchingList[k]).GetLinkedBitmap(bsx,bsy);
					InfoList.Add(new AreaInfo(new Rectangle(i,j,bsx,bsy),((ImageLink)m_MatchingList[k]).GetImageInfo()));
					ImageBlockInfoEx infoTarm=(ImageBlockInfoEx)m_SourceBlockList[k];
					BitmapFill(B,gr,i,j,bsx,bsy,infoTarm);

					if (PMWorkClass.WorkStep!=null)
						PMWorkClass.WorkStep();
					PMWorkClass.WorkCurrent++;

				}
				GC.Collect();

			}
			gr.Dispose();

			return outImage;

		}

	
		public static void SetGraphicsProperties(Graphics gr)
		{
			gr.PixelOffsetMode=PixelOffsetMode.HighQuality;
			gr.InterpolationMode=InterpolationMode.Bicubic;
			gr.SmoothingMode=SmoothingMode.HighQuality;
			gr.CompositingQuality=CompositingQuality.HighQuality;
			// SourceCopy replaces the destination pixels instead of alpha-blending over them.
			gr.CompositingMode=CompositingMode.SourceCopy;
		}



		// draw over the canvas bitmap the matching block adding the interpolated colors of the target block
		//
		private void BitmapFill(Bitmap MatchedBlock,Graphics gr, int x, int y, int lx,int ly, ImageBlockInfoEx Target) 
		{

			// The last entry holds the finest colour grid. The list is empty when the block was
			// narrower or shorter than 2 pixels, and then the block's mean colour is used.
			int FreqMaxRank=Target.Frequencies.Count-1;

			int sx=0;
			int sy=0;
			if (FreqMaxRank>=0)
			{
				sx=((Color[,])Target.Frequencies[FreqMaxRank]).GetLength(0);
				sy=((Color[,])Target.Frequencies[FreqMaxRank]).GetLength(1);
			}
			Bitmap B=new Bitmap(MatchedBlock.Width,MatchedBlock.Height,PixelFormat.Format24bppRgb);

			double fx,fy;
			int px,py;
			for (int i=0;i<B.Width;i++)
			{
				// Maps the output column onto the colour grid. With sx=4 and a width of 48, column
				// 30 gives fx=2.5, so px=2 with a fraction of 0.5 toward the next cell.
				fx=((double)sx*(double)i)/B.Width;
				px=(int)fx;
				for(int j=0; j<B.Height;j++)
				{
					fy=((double)sy*(double)j)/B.Height;
					py=(int)fy;
					Color color;
					if (FreqMaxRank>=0)
					{
						Color precC=((Color[,])Target.Frequencies[FreqMaxRank])[px,py];
						Color postCx=precC;
						Color postCy=precC;
						Color postCxCy=precC;

						// The neighbours to the right, below and diagonal feed a bilinear blend.
						// In the last grid column or row, the missing neighbours fall back to the
						// cell itself.
						if (px<sx-1)
							postCx=(((Color[,])Target.Frequencies[FreqMaxRank])[px+1,py]);
						if (py<sy-1)
							postCy=(((Color[,])Target.Frequencies[FreqMaxRank])[px,py+1]);
						if ((px<sx-1)&&(py<sy-1))
							postCxCy=(((Color[,])Target.Frequencies[FreqMaxRank])[px+1,py+1]);
						color=ColorTransform.ConvexCombination(precC,postCx,postCy,postCxCy,fx-(float)(px),fy-(float)(py));
					}
					else
						color=Target.Mean;
					// Each output pixel mixes the matched image's pixel with the interpolated
					// target colour, using m_params.ColorCorrection as the weight.
					B.SetPixel(i,j,ColorTransform.ConvexCombination(MatchedBlock.GetPixel(i,j),color,m_params.ColorCorrection));
				}
			}
			// Clipping to the block rectangle keeps the draw inside this block's area.
			gr.SetClip(new Rectangle(x,y,B.Width,B.Height));
				gr.DrawImageUnscaled(B,x,y);
			B.Dispose();
		}

	}
}
