/*
 * Main lets only one copy of the program run, using a named mutex that it creates already owned.
 * It starts a log file next to the program and shows a Windows Forms splash. If the setting asks
 * for it, it then asks the user to confirm. Finally it hands the splash, the confirm flag, the
 * mutex and the log to Window1 and runs the WPF application.
 */
using System;
using System.Threading;
using System.Windows;
using Util;

namespace ApplicationWpf1
{
    public delegate void DeleSplshClose();

    /// <summary>
    /// プログラムの開始。１つだけ起動し、スプラッシュを出してWindow1を動かす
    /// </summary>
    public class App : Application
    {
        private const String プログラム名 = "お昼";

        /// <summary>
        /// Both the WPF application and the Windows Forms splash run on this thread, and both need
        /// a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            //二重起動はすぐに終わる。MutexはUIスレッドが持ち、Window_Closingで解放する
            Boolean createdNew;
            // createdNew is false when another process already made a mutex with this name, so the
            // second copy returns before it shows or logs anything.
            Mutex objMutex = new Mutex(true, プログラム名, out createdNew);
            if (!createdNew) return;

            // The log path is the assembly path with its extension swapped, so a program at
            // C:\x\App.exe logs to C:\x\App.log.
            Log log = new Log(System.IO.Path.ChangeExtension(typeof(App).Assembly.Location, ".log"));
            log.WriteLine("start");

            //Window1がInvokeで閉じるのでハンドルを持つように表示しておく
            System.Windows.Forms.Form splsh = new System.Windows.Forms.Form();
            splsh.Text = プログラム名;
            splsh.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            splsh.Controls.Add(new System.Windows.Forms.Label() { Text = プログラム名, AutoSize = true });
            splsh.Show();

            //起動時の確認。Window1は確認しない場合だけスプラッシュを閉じる
            Boolean confirmOn = Util.構成値.getBool("起動時の確認");
            if (confirmOn)
            {
                if (MessageBox.Show("お昼の始めの操作（画面ロック・スリープ）を続けますか？", プログラム名,
                        MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    // The answer rides to Window1 in the splash's Tag, because the splash is
                    // closed whichever button was pressed.
                    splsh.Tag = "キャンセル";
                }
                splsh.Close();
            }

            App app = new App();
            // Run blocks until the WPF application shuts down, so Main ends only after Window1 has
            // finished.
            app.Run(new Window1(splsh, confirmOn, objMutex, log));
        }
    }
}
