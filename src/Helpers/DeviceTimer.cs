using System;
using Xamarin.Forms;

[assembly: Dependency(typeof(iPartnerApp.Helpers.DeviceTimer))]

namespace iPartnerApp.Helpers
{
    /// <summary>
    /// Raises Tick every Interval milliseconds on the UI thread, from the moment Interval is set
    /// until StopTimer.
    /// </summary>
    public class DeviceTimer : ITimer
    {
        private bool _started;
        private bool _stopped;
        private int _interval;

        public event EventHandler Tick;

        public int Interval
        {
            get => _interval;
            set
            {
                _interval = value;
                if (_started)
                    return;
                _started = true;
                Device.StartTimer(TimeSpan.FromMilliseconds(value), () =>
                {
                    if (!_stopped)
                        Tick?.Invoke(this, EventArgs.Empty);
                    return !_stopped;
                });
            }
        }

        public void StopTimer() => _stopped = true;
    }
}
