using Cirrious.CrossCore.Platform;

namespace Taxi.Mobile.Droid.Implementation
{
    /// <summary>
    /// MvvmCross trace output, written to the trace listeners with the level as category.
    /// </summary>
    public class DebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string message)
        {
            System.Diagnostics.Trace.WriteLine(message, level.ToString());
        }
    }
}
