using System;
using System.Drawing;
using System.Windows.Forms;

namespace Util
{
    /// <summary>
    /// Shows a message in a small topmost window at a screen position and returns once the given
    /// number of seconds has passed, so the message is seen before the program goes on.
    /// </summary>
    public class showMessage
    {
        public showMessage(int x, int y, String seconds, String message)
        {
            using (Form form = new Form())
            using (Timer timer = new Timer())
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Location = new Point(x, y);
                form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                form.ShowInTaskbar = false;
                form.TopMost = true;
                form.AutoSize = true;
                form.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                form.Controls.Add(new Label { Text = message, AutoSize = true, Padding = new Padding(20) });

                //指定秒数後に閉じる
                timer.Interval = int.Parse(seconds) * 1000;
                timer.Tick += (sender, e) => form.Close();
                timer.Start();
                form.ShowDialog();
            }
        }
    }
}
