using System;

namespace DRAVEVIO.Robotics.AW.Diagnostics
{
    /// <summary>
    /// Writes the app's error and info lines through System.Diagnostics.Trace.
    /// </summary>
    public static class Debug
    {
        /// <summary />
        public static void WriteLine(Exception ex, object sender, string method)
        {
            WriteLine(ex, sender, method, null);
        }

        /// <summary>
        /// One line with the sender's type, the method, the info and the exception's message; ex may
        /// be null.
        /// </summary>
        public static void WriteLine(Exception ex, object sender, string method, string info)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("{0}.{1}: {2} {3}",
                sender == null ? "" : sender.GetType().FullName, method, info, ex == null ? "" : ex.Message));
        }
    }
}
