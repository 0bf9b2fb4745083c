/*
 * Quest progress states in order, with the values 0, 1 and 2.
 */
namespace PriveLio.Quest
{
	public enum STATE
	{
		TRACKING,
		ACHIEVED,
		REWARDED
	}
}
