// Stand-in for the DeviceOrientation plug-in: the host turns the phone, and the change is sent
// through MessagingCenter as the plug-in does.
using Xamarin.Forms;

namespace DeviceOrientation.Forms.Plugin.Abstractions
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait
    }

    public interface IDeviceOrientation
    {
        DeviceOrientations GetOrientation();
    }

    public class DeviceOrientationChangeMessage
    {
        public static string MessageId = "DeviceOrientationChangeMessage";

        public DeviceOrientations Orientation { get; set; }
    }

    public class DeviceOrientationImplementation : IDeviceOrientation
    {
        private DeviceOrientations _orientation = DeviceOrientations.Portrait;

        public DeviceOrientations GetOrientation() => _orientation;

        public void Rotate(DeviceOrientations orientation)
        {
            _orientation = orientation;
            MessagingCenter.Send(new DeviceOrientationChangeMessage { Orientation = orientation }, DeviceOrientationChangeMessage.MessageId);
        }
    }
}
