/*
 * Interop constants: a null platform DLL name and LPStr string marshaling.
 */
using System.Runtime.InteropServices;
public static class DllUtil
{
	public const string kPlatformDllString = null;

	public const UnmanagedType StringMarshaling = UnmanagedType.LPStr;
}
