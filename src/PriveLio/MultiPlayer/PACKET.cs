/*
 * Packet kinds are numbered from 1, so a zero value matches no member.
 */
namespace PriveLio.MultiPlayer
{
	public enum PACKET
	{
		READY = 1,
		PLAY = 2,
		FIN = 3,
		REQFIN = 4,
		REMATCH = 5,
	}
}
