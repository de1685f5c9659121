/*
 * Draws a rectangular tile grid over an area in gold 1-pixel lines, spaced by m_Size.
 */
using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for RectangularTiling.
	/// </summary>
	public class RectangularTiling : ITiling
	{
		public Size m_Size;

		public RectangularTiling()
		{
			m_Size.Width = 1;
			m_Size.Height = 1;
		}

		public RectangularTiling(int w, int h) 
		{
			m_Size.Width = w;
			m_Size.Height = h;
		}

		public void DrawTiles(Graphics gr, Rectangle rect)
		{
			int BW = rect.Width;
			int BH = rect.Height;
			Pen p = new Pen(Color.Gold, 1f);
			// Lines start at the left and top edges: a width of 10 with a step of 4 draws lines at
			// offsets 0, 4 and 8. Steps must be positive for the loops to end.
			for(int i = 0; i < BW; i += m_Size.Width)
			{
				gr.DrawLine(p, rect.Left + i, rect.Top,
					rect.Left + i, rect.Bottom);
			}
			for(int i = 0; i < BH; i += m_Size.Height)
			{
				gr.DrawLine(p, rect.Left, rect.Top + i,
					rect.Right, rect.Top + i);
			}
			p.Dispose();
		}
	}
}
