/*
 * Cache key for K: equality needs both image and position to match, and the hash combines the two
 * through fixed multipliers.
 */
namespace IMHeuristics
{
	//key for the distance cache.
	internal class KArgument
	{
		internal int i;
		internal int item;
		
		public KArgument(int p_item,int p_i)
		{
			i = p_i;
			item = p_item;
		}
		
		public override int GetHashCode()
		{
			int temp = 623000197 * item;
			temp += i * 11344;
			return temp;
		}
		
		public override bool Equals(object obj)
		{
			KArgument ka = (KArgument)obj;
			if (( ka.i == i) && (ka.item == item)) return true;

			return false;
		}

	}
}
