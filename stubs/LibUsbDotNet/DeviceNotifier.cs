// A stand-in for LibUsbDotNet's USB device notifier, which is not served here. It watches no
// devices: the notifier it opens never raises OnDeviceNotify.
using System;

namespace LibUsbDotNet.DeviceNotify
{
    /// <summary>
    /// Raised when a USB device is plugged in or removed.
    /// </summary>
    public interface IDeviceNotifier
    {
        event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify;
    }

    public class DeviceNotifyEventArgs : EventArgs
    {
    }

    public static class DeviceNotifier
    {
        public static IDeviceNotifier OpenDeviceNotifier()
        {
            return new SilentDeviceNotifier();
        }

        private class SilentDeviceNotifier : IDeviceNotifier
        {
            public event EventHandler<DeviceNotifyEventArgs> OnDeviceNotify
            {
                add { }
                remove { }
            }
        }
    }
}
