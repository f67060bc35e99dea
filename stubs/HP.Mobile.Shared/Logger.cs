// Stand-in for the logger of HP's shared library HP.Mobile.Shared, which can't be had:
// only the members that the program calls. Each line goes, with its level, to System.Diagnostics.Trace.
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace HP.Mobile.Shared
{
    public class Logger
    {
        public void TraceIn(string message = null, [CallerMemberName] string caller = "")
        {
            Write("TraceIn", caller + " " + message);
        }

        public void TraceOut(string format, params object[] args)
        {
            Write("TraceOut", format, args);
        }

        public void Verbose(string format, params object[] args)
        {
            Write("Verbose", format, args);
        }

        public void Information(string message)
        {
            Write("Information", message);
        }

        public void Error(string format, params object[] args)
        {
            Write("Error", format, args);
        }

        private static void Write(string level, string format, params object[] args)
        {
            Trace.WriteLine(args.Length == 0 ? format : string.Format(format, args), level);
        }
    }
}
