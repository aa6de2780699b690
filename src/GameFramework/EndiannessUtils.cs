/*
 * Reverses the byte order of a 32-bit int by swapping its halves, then the bytes within each half,
 * so 0x11223344 becomes 0x44332211.
 */
namespace GameFramework
{
	public static class EndiannessUtils
	{
		public static int ChangeEndianness32( int v )
		{
			int r = (v << 16) | ((v >> 16) & 0xFFFF);
			return (((r >> 8) & 0xFF00FF) | ((r & 0xFF00FF) << 8));
		}
	}
}
