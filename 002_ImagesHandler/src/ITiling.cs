using System.Drawing;
using System.Drawing.Imaging;

namespace ImagesHandler
{
	/// <summary>
	/// Tile generator interface.
	/// </summary>
	public interface ITiling
	{
		/// <summary>
		/// Draws tiles into rect on the given Graphics.
		/// </summary>
		void DrawTiles(Graphics gr, Rectangle rect);
	}
}
