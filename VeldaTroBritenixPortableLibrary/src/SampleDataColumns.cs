using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Where the serial, the key and the telephone numbers are in sample data; -1 when absent.
    /// </summary>
    public class SampleDataColumns
    {
        public int ColSerial { get; set; } = -1;

        public int ColKey { get; set; } = -1;

        public List<int> ColNumberList { get; set; } = new List<int>();
    }
}
