using System;
using System.IO;
using System.Text;

namespace Util
{
    /// <summary>
    /// Appends one line with the time to a log file for each call. Several threads write to it
    /// (the beep thread among them), so each line is written whole under a lock.
    /// </summary>
    public class Log
    {
        private readonly object lockObject = new object();
        private StreamWriter writer;

        public Log(String fileName)
        {
            writer = new StreamWriter(fileName, true, Encoding.UTF8);
            writer.AutoFlush = true;
        }

        public void WriteLine(String text)
        {
            lock (lockObject)
            {
                //閉じた後に届いた行は書かない
                if (writer == null) return;
                writer.WriteLine(DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff") + " " + text);
            }
        }

        public void WriteLine(String format, object arg)
        {
            WriteLine(String.Format(format, arg));
        }

        public void Close()
        {
            lock (lockObject)
            {
                if (writer == null) return;
                writer.Close();
                writer = null;
            }
        }
    }
}
