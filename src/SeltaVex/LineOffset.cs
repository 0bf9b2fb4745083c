/*
 * Declares three line offset choices: Centered (0), Inner and Outer.
 */
namespace SeltaVex
{
	public enum LineOffset
	{
		Centered = 0,
		Inner = 1,
		Outer = 2,
	}
}
