/*
 * Implements the shared ILog interface by forwarding each call, with its format string and
 * arguments, unchanged to MvvmCross's MvxTrace. Debug calls go to MvxTrace.Trace.
 */
using Privenex.Common.Abstractions;
using Cirrious.CrossCore.Platform;

namespace Privenex.Mvx.Common
{
    public class MvxTraceAdapter : ILog
    {
        public void Error(string message, params object[] args)
        {
            MvxTrace.Error(message, args);
        }

        public void Debug(string message, params object[] args)
        {
            MvxTrace.Trace(message, args);
        }

        public void Warning(string message, params object[] args)
        {
            MvxTrace.Warning(message, args);
        }
    }
}
