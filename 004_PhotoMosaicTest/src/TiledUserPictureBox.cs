/*
 * Paints an image at its own size at a movable offset over a background colour, with an optional
 * tiling drawn over the image's rectangle. Mouse down starts a drag that moves the offset with the
 * pointer until mouse up. Otherwise, pointer moves look up the Info area under the pointer and
 * show its text as a tooltip. Each property setter invalidates, so the next paint uses the new
 * value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ImagesHandler;

namespace CustomControls
{
	/// <summary>
	/// Shows a picture at its own size, moved by dragging with the mouse, with an optional tile
	/// grid over it and the Info of the area under the pointer as a tooltip.
	/// </summary>
	public class TiledUserPictureBox : System.Windows.Forms.UserControl
	{
		private Image m_Image;
		private Color m_NotImageColor = Color.Black;
		private int m_OffsetX;
		private int m_OffsetY;
		private ITiling m_Tiling;
		private ArrayList m_Info;
		private Point m_DragStart;
		private bool m_Dragging = false;
		private ToolTip toolTipInfo = new ToolTip();
		private string m_ShownInfo = "";

		public TiledUserPictureBox()
		{
			DoubleBuffered = true;
		}

		public Image Image
		{
			get { return m_Image; }
			set { m_Image = value; Invalidate(); }
		}

		public Color NotImageColor
		{
			get { return m_NotImageColor; }
			set { m_NotImageColor = value; Invalidate(); }
		}

		public int OffsetX
		{
			get { return m_OffsetX; }
			set { m_OffsetX = value; Invalidate(); }
		}

		public int OffsetY
		{
			get { return m_OffsetY; }
			set { m_OffsetY = value; Invalidate(); }
		}

		public ITiling Tiling
		{
			get { return m_Tiling; }
			set { m_Tiling = value; Invalidate(); }
		}

		/// <summary>
		/// AreaInfo list, with rectangles in picture coordinates.
		/// </summary>
		public ArrayList Info
		{
			get { return m_Info; }
			set { m_Info = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics gr = e.Graphics;
			gr.Clear(m_NotImageColor);
			if(m_Image != null)
			{
				Rectangle rect = new Rectangle(m_OffsetX, m_OffsetY, m_Image.Width, m_Image.Height);
				gr.DrawImage(m_Image, rect);
				if(m_Tiling != null)
					m_Tiling.DrawTiles(gr, rect);
			}
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_Dragging = true;
			// Stores the press point relative to the offset, so dragging keeps the same image
			// point under the pointer. Pressing at (50,40) with offset (10,10) stores (40,30), and
			// moving to (60,45) then sets the offset to (20,15).
			m_DragStart = new Point(e.X - m_OffsetX, e.Y - m_OffsetY);
			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			m_Dragging = false;
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(m_Dragging)
			{
				m_OffsetX = e.X - m_DragStart.X;
				m_OffsetY = e.Y - m_DragStart.Y;
				Invalidate();
			}
			else
			{
				string text = "";
				if(m_Info != null)
				{
					// Turns the pointer position into picture coordinates, which the Info
					// rectangles use; the first area containing the point wins.
					Point p = new Point(e.X - m_OffsetX, e.Y - m_OffsetY);
					foreach(AreaInfo area in m_Info)
					{
						if(area.Area.Contains(p))
						{
							text = area.Info;
							break;
						}
					}
				}
				// The tooltip is touched only when the text changes, so moving inside one area
				// does not reshow it.
				if(text != m_ShownInfo)
				{
					m_ShownInfo = text;
					if(text == "")
						toolTipInfo.Hide(this);
					else
						toolTipInfo.Show(text, this, e.X, e.Y + 20);
				}
			}
			base.OnMouseMove(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			m_ShownInfo = "";
			toolTipInfo.Hide(this);
			base.OnMouseLeave(e);
		}
	}
}
