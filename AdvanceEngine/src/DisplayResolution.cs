using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace AdvanceEngine
{
    // ChangeDisplaySettings API
    // http://msdn.microsoft.com/en-us/library/ms812499.aspx
    // http://www.pinvoke.net/default.aspx/user32.ChangeDisplaySettings

    // Structure containing information about the current or saved state of a display device.
    // http://msdn.microsoft.com/en-us/library/ms812697.aspx
    // http://www.pinvoke.net/default.aspx/Structures.DISPLAY_DEVICE

    // EnumDisplayDevices
    // http://msdn.microsoft.com/en-us/library/dd162609.aspx
    // http://www.pinvoke.net/default.aspx/user32.EnumDisplayDevices

    class DisplayResolution
    {
        #region User32

        [LocalizableAttribute(false)]
        internal class User32
        {
            // Specifies the current resolution settings on this device.
            internal const int ENUM_CURRENT_SETTINGS = -1;

            // The settings should be saved in the registry.
            // ( In general, an application should use the CDS_UPDATEREGISTRY flag to save settings
            // for operating-system-controlled devices such as display adapters. )
            internal const int CDS_UPDATEREGISTRY = 0x00000001;

            // The system tries to set the graphics mode but does not change the registry.
            // The system restores the previous resolution when the process that made the
            // change exits, which is how a test application can determine if the graphics
            // mode is compatible with the user's monitor.
            internal const int CDS_TEST = 0x00000002;

            // The settings change was successful.
            internal const int DISP_CHANGE_SUCCESSFUL = 0;

            // The computer must be restarted for the graphics mode to work.
            internal const int DISP_CHANGE_RESTART = 1;

            // The display driver failed the specified graphics mode.
            internal const int DISP_CHANGE_FAILED = -1;

            internal const int EDD_GET_DEVICE_INTERFACE_NAME = 0x00000001;

            internal const int DISPLAY_DEVICE_PRIMARY_DEVICE = 0x00000004;

            internal const int DISPLAY_DEVICE_MIRRORING_DRIVER = 0x00000008;

            // Display device information routine.
            [DllImport("user32.dll")]
            internal static extern bool EnumDisplayDevices(
                string deviceName,
                uint monitor,
                ref DISPLAYDEVICE display,
                uint flags
                );

            // Information about the display device.
            [DllImport("user32.dll")]
            internal static extern int EnumDisplaySettings(
                string deviceName,
                int modeNum,
                ref DEVMODE devMode
                );

            [DllImport("user32.dll")]
            internal static extern int ChangeDisplaySettings(
                ref DEVMODE devMode,
                int flags
                );

            [DllImport("user32.dll")]
            internal static extern int ChangeDisplaySettingsEx(
                string deviceName,
                ref DEVMODE devMode,
                IntPtr hHWND,
                int flags,
                IntPtr lParam
                );
        }

        #endregion
        #region Display Device

        [Flags()]
        public enum DisplayDeviceStateFlags : uint {
            /// <summary>The device is part of the desktop.</summary>
            AttachedToDesktop = 0x00000001,
            MultiDriver = 0x00000002,
            /// <summary>The primary desktop is on the device.</summary>
            PrimaryDevice = 0x00000004,
            /// <summary>Represents a pseudo device used to mirror application drawing for remoting or other purposes.</summary>
            MirroringDriver = 0x00000008,
            /// <summary>The device is VGA compatible.</summary>
            VGACompatible = 0x00000010,
            /// <summary>The device is removable; it cannot be the primary display.</summary>
            Removable = 0x00000020,
            /// <summary>The device has more display modes than its output devices support.</summary>
            ModesPruned = 0x8000000,
            Remote = 0x4000000,
            Disconnect = 0x2000000
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct DEVMODE {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            internal string dmDeviceName;
            internal short dmSpecVersion;
            internal short dmDriverVersion;
            internal short dmSize;
            internal short dmDriverExtra;
            internal int dmFields;
            internal int dmPositionX;
            internal int dmPositionY;
            internal int dmDisplayOrientation;
            internal int dmDisplayFixedOutput;
            internal short dmColor;
            internal short dmDuplex;
            internal short dmYResolution;
            internal short dmTTOption;
            internal short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            internal string dmFormName;
            internal short dmLogPixels;
            internal short dmBitsPerPel;
            internal int dmPelsWidth;
            internal int dmPelsHeight;
            internal int dmDisplayFlags;
            internal int dmDisplayFrequency;
            internal int dmICMMethod;
            internal int dmICMIntent;
            internal int dmMediaType;
            internal int dmDitherType;
            internal int dmReserved1;
            internal int dmReserved2;
            internal int dmPanningWidth;
            internal int dmPanningHeight;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct DISPLAYDEVICE{
            [MarshalAs(UnmanagedType.U4)]
            internal int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            internal string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            internal string DeviceString;
            [MarshalAs(UnmanagedType.U4)]
            internal DisplayDeviceStateFlags StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            internal string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            internal string DeviceKey;
        }

        #endregion

        /// <summary>
        /// Returns the current refresh rate in Hz of the named display, or -1 when the settings
        /// cannot be read.
        /// </summary>
        internal static int devFrequency(string a_DeviceName) {
            DEVMODE dm = CreateDevMode();
            if(0 != User32.EnumDisplaySettings(a_DeviceName,
                                               User32.ENUM_CURRENT_SETTINGS,
                                               ref dm))
            {
                return dm.dmDisplayFrequency;
            } else {
                return -1;
            }
        }

        /// <summary>
        /// The API requires cb to hold the struct size before the call, or the call fails.
        /// </summary>
        private static DISPLAYDEVICE CreateDisplayDevice(){
            DISPLAYDEVICE dd = new DISPLAYDEVICE();
            dd.cb = Marshal.SizeOf(dd);
            return dd;
        }

        /// <summary>
        /// dmSize must hold the managed struct size; the API uses it to know which fields exist.
        /// </summary>
        private static DEVMODE CreateDevMode() {
            DEVMODE dm = new DEVMODE();
            dm.dmSize = (short)Marshal.SizeOf(dm);
            return dm;
        }

        internal static string GetDisplayName(string devID){
            DISPLAYDEVICE dd = CreateDisplayDevice();
            // Index 0 with the display device name returns the first monitor attached to that
            // display.
            if (User32.EnumDisplayDevices(devID,
                                          0,
                                          ref dd,
                                          0)) {
                return dd.DeviceString;
            } else {
                return String.Empty;
            }
        }

        internal static string GetDisplayManufacturerID(string devID){
            DISPLAYDEVICE dd = CreateDisplayDevice();
            if (User32.EnumDisplayDevices(devID,
                                          0,
                                          ref dd,
                                          0)) {

                // result_DeviceID should look like
                // "MONITOR\DEL402E\{...}"
                // we want the vendor id after the first backslash
                string vendorID = string.Empty;
                // For "MONITOR\DEL402E\{...}" the split gives "MONITOR", "DEL402E", ..., and the
                // first three characters "DEL" are taken.
                string[] splitA = dd.DeviceID.Split(new string[] { "\\" }, StringSplitOptions.None);
                // A DeviceID without a backslash or with a short second part yields an empty id
                // rather than an exception.
                if (splitA.Length >= 2) {
                    if (splitA[1].Length >= 3) {
                        vendorID = splitA[1].Substring(0, 3);
                    }
                }
                return vendorID;
            } else {
                return String.Empty;
            }
        }
    }
}
