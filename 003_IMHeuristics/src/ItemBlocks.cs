using System.Collections;

namespace IMHeuristics
{
	/// <summary>
	/// Summary description for ItemBlocks.
	/// </summary>
	public class ItemBlocks
	{
		/// <summary>
		/// Database index of the image and every block position that holds it.
		/// </summary>
		public int			db_item;
		public ArrayList	positions;

		public ItemBlocks()
		{
			positions = new ArrayList();
		}
	}
}
