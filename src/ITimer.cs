/*
 * Repeating timer contract that raises Tick each Interval until StopTimer; DeviceTimer implements
 * it.
 */
using System;

namespace iPartnerApp
{
    public interface ITimer
    {
        event EventHandler Tick;

        int Interval { get; set; }

        void StopTimer();
    }
}
