// Stands in for the phone's renderer and touch screen (DESIGN.md §2 "The device"): it starts a MauiApp on a
// single main thread, prints what is shown and taps, types and goes back as a member would.
namespace Microsoft.Maui
{
    public sealed partial class TextDevice
    {
        static readonly List<string> _printed = new();
        static TextDevice? _running;

        /// <summary>Prints a line through the running device (other stand-ins use it: "[browser] URL", "[sms] ...").</summary>
        public static void Print(string line)
        {
            lock (_printed) _printed.Add(line);
            var d = _running;
            if (d?._output != null) lock (d._output) d._output.WriteLine(line);
        }

        /// <summary>The lines printed through the device since the last call.</summary>
        public static IReadOnlyList<string> TakePrinted()
        {
            lock (_printed) { var r = _printed.ToList(); _printed.Clear(); return r; }
        }

        TextWriter? _output;
    }
}
