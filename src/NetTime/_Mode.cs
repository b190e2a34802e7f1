/*
 * Six modes in declaration order, SymmetricActive 0 through Unknown 5.
 */
namespace NetTime
{
	public enum _Mode
	{
		SymmetricActive,
		SymmetricPassive,
		Client,
		Server,
		Broadcast,
		Unknown
	}
}
