/*
 * Timer mode choices, and a struct with minimum and maximum periods laid out in field order for
 * native calls.
 */
using System.Runtime.InteropServices;

//For multimedia timer
namespace Multimedia
{
    public enum TimerMode { OneShot, Periodic }
    [StructLayout(LayoutKind.Sequential)]
    public struct TimerCaps
    {
        public int periodMin;
        public int periodMax;
    }
}
