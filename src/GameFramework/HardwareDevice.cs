/*
 * Wraps a device id held as a ulong and converts implicitly both ways; since the constructor is
 * private, instances come from converting a ulong, and the default id is kInvalidHardwareDevice.
 */
namespace GameFramework
{

	/*
	 *  Basically a copy of Sce::PlayStation::Core::Transform::HardwareDevicec
	 * 
	 */

	public class HardwareDevice
	{
		public const ulong kInvalidHardwareDevice = 0xffffffffFFFFFFFF; // -1

		private ulong _hardwareDeviceId;
		private HardwareDevice(ulong id = kInvalidHardwareDevice) { _hardwareDeviceId = id; }

		public static implicit operator ulong(HardwareDevice device) { return device._hardwareDeviceId; }
		public static implicit operator HardwareDevice(ulong device) { return new HardwareDevice(device); }

		/// <summary>
		/// Two nulls compare equal and one null unequal; otherwise the ids decide, so two
		/// conversions of the same ulong are equal.
		/// </summary>
		public static bool operator ==( HardwareDevice a, HardwareDevice b ) { if ( ReferenceEquals( a, null ) || ReferenceEquals( b, null ) ) return ReferenceEquals( a, b ); return a._hardwareDeviceId == b._hardwareDeviceId; }
		public static bool operator !=( HardwareDevice a, HardwareDevice b ) { if ( ReferenceEquals( a, null ) || ReferenceEquals( b, null ) ) return !ReferenceEquals( a, b ); return a._hardwareDeviceId != b._hardwareDeviceId; }

	}

}
