/*
 * Registers a window for Windows device-change messages about one device interface class, and
 * later unregisters it. The static constructor loads the class GUID string and flag values first.
 * EnableNotifications builds a DevBroadcastDeviceInterface filter from them and returns the handle
 * from RegisterDeviceNotification. The caller passes that handle back to DisableNotifications. The
 * message and event constants let a window procedure recognize device arrivals and completed
 * removals.
 */
using BrimeTor.Token;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using eIQAJ3BrGWBNhiB9AM;
using e5d1OZESgxkHKTAiuF;
namespace BrimeTor.Token;

public class USBNotification
{
	public const uint WM_DEVICECHANGE = 537u;

	public const uint DBT_DEVICEARRIVAL = 32768u;

	public const uint DBT_DEVICEREMOVECOMPLETE = 32772u;

	private static string deviceInterfaceGuid;

	private static string guidString2;

	private static string guidString3;

	private static string guidString4;

	private static uint deviceTypeDeviceInterface;

	private static uint notifyWindowHandle;

	private static uint notifyServiceHandle;

	private static uint notifyAllInterfaceClasses;

	[DllImport("User32.dll", EntryPoint = "RegisterDeviceNotification")]
	private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, DevBroadcastDeviceInterface notificationFilter, uint flags);

	[DllImport("User32.dll", EntryPoint = "UnregisterDeviceNotification")]
	private static extern uint UnregisterDeviceNotification(IntPtr handle);

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static IntPtr EnableNotifications(IntPtr hHandle)
	{
		try
		{
			IntPtr result = IntPtr.Zero;
			// The Guid constructor throws on a malformed string; the catch turns that into
			// IntPtr.Zero, the same value a failed registration returns, so callers test one
			// value.
			Guid guid = new Guid(deviceInterfaceGuid);
			DevBroadcastDeviceInterface filter = new DevBroadcastDeviceInterface();
			// Size must hold the marshalled byte size of the whole filter, including the two
			// trailing name bytes.
			filter.Size = Marshal.SizeOf(filter);
			filter.Reserved = 0;
			filter.ClassGuid = guid;
			filter.DeviceType = (int)deviceTypeDeviceInterface;
			// A flag of 0 marks hHandle as a window handle, so events arrive as WM_DEVICECHANGE
			// messages to that window.
			IntPtr intPtr = RegisterDeviceNotification(hHandle, filter, notifyWindowHandle);
			return intPtr;
		}
		catch (Exception ex)
		{
			_ = ex.Message;
			return IntPtr.Zero;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static uint DisableNotifications(IntPtr hHandle)
	{
		// Takes the handle EnableNotifications returned, not the window handle; a nonzero result
		// means success.
		return UnregisterDeviceNotification(hHandle);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public USBNotification()
	{
		eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	static USBNotification()
	{
		eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
		deviceInterfaceGuid = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30004);
		guidString2 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30080);
		guidString3 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30156);
		guidString4 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30232);
		deviceTypeDeviceInterface = 5u;
		notifyWindowHandle = 0u;
		notifyServiceHandle = 1u;
		notifyAllInterfaceClasses = 4u;
	}

	/// <summary>
	/// Sequential layout keeps the field order of the native header, and as a class it is passed to
	/// the native call by reference.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	private class DevBroadcastDeviceInterface
	{
		public int Size;

		public int DeviceType;

		public int Reserved;

		public Guid ClassGuid;

		public byte NameByte1;

		public byte NameByte2;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DevBroadcastDeviceInterface()
		{
			eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
		}
	}
}
