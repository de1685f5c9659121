/*
 * Pairs an image index with a grid position; equality, hashing and ordering all look at item only,
 * so arrays sorted by image can be binary searched with a key built from the one-argument
 * constructor.
 */
using System;

namespace IMHeuristics
{
	/// <summary>
	/// Summary description for ItemPosition.
	/// </summary>
	internal class ItemPosition : IComparable
	{
		public int item;
		public int position;
		
		public override int GetHashCode()
		{
			return item;
		}

		public override bool Equals(object obj)
		{
			if (item == ((ItemPosition)obj).item)
				return true;
			else
				return false;
		}

		public ItemPosition(int p_item)
		{
			item = p_item;
		}

		public ItemPosition(int p_item,int p_position)
		{
			item = p_item;
			position = p_position;
			
		}
	
		public int CompareTo(object obj)
		{
			ItemPosition temp = (ItemPosition) obj;
		
			if (item < temp.item)
				return -1;

			if (item > temp.item)
				return 1;

			return 0;
		}

	}
}
