/*
 * Growth modes for a pool when it inflates: increment or double.
 */
namespace SG
{
	public enum PoolInflationType
	{
		INCREMENT = 0,
		DOUBLE = 1
	}
}
