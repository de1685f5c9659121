/*
 * Declares two callback signatures: one takes a step count, the other takes nothing.
 */
namespace ImagesHandler
{
	public delegate void PMSetupDelegate(int Steps);
	public delegate void PMWorkDelegate();
}
