using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Summary description for AreaInfo.
	/// </summary>
	public class AreaInfo
	{
		/// <summary>
		/// Pairs a rectangle with free-form text that describes it.
		/// </summary>
		public Rectangle Area;
		public string Info;

		public AreaInfo(Rectangle p_Area, string p_Info)
		{
			Area = p_Area;
			Info = p_Info;
		}
	}
}
