using System.Collections;
using System.Drawing;

namespace ImagesHandler
{
	/// <summary>
	/// Definition of the type of image usage
	/// </summary>
	public enum EDbImageUsage
	{NoRestriction,BlockWithDistance,AllowOnlyOnce } ;

	/// <summary>
	/// Defines an associative memory specific for a database of images
	/// </summary>
	public interface IAssociativeMemory
	{
		void Add(ImageLink newObject);
		/// <summary>
		/// Returns every stored tile in the cells near the center, so results can lie a little past
		/// the radius.
		/// </summary>
		System.Collections.ArrayList N1RangeQuery(Color Center,double Radius);
		System.Collections.ArrayList N1RangeQuery(float[] Center,double Radius);
		int Count
		{get;}
	}
}
