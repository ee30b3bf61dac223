/*
 * A waitable timer is set relative to now with the resume flag, and a background thread is started
 * to wait on it. Only after both are in place does the code ask Windows to sleep. When the timer
 * signals, the waiting thread tells the owning Window1 that the machine resumed, along with the
 * time. The order matters: SetSuspendState blocks the calling thread, so the timer and its waiter
 * must already exist. Dispose closes the timer handle and the window.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using Util;

namespace ApplicationWpf1
{
    /// <summary>
    /// 復帰用のwaitable timerをセットしてPCをスリープさせ、タイマーが来たらWindow1に復帰を通知する。
    /// スリープしなかった場合もタイマーで通知するので、カウントは必ず始まる
    /// </summary>
    public class sleepWindow : Window, IDisposable
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern IntPtr CreateWaitableTimer(IntPtr lpTimerAttributes, bool bManualReset, string lpTimerName);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool SetWaitableTimer(IntPtr hTimer, [In] ref long pDueTime, int lPeriod,
            IntPtr pfnCompletionRoutine, IntPtr lpArgToCompletionRoutine, bool fResume);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hObject);

        [DllImport("powrprof.dll", SetLastError = true)]
        static extern bool SetSuspendState(bool hibernate, bool forceCritical, bool disableWakeEvent);

        private const uint INFINITE = 0xFFFFFFFF;
        private Window1 _owner;
        private Log _log;
        private IntPtr timerHandle = IntPtr.Zero;

        public sleepWindow(Window1 owner, Log log)
        {
            _owner = owner;
            _log = log;
        }

        public void toSleep(int seconds)
        {
            // bManualReset true makes this a manual-reset timer, so once it is due it stays
            // signaled until reset. No name is passed, so no other process can open it.
            timerHandle = CreateWaitableTimer(IntPtr.Zero, true, null);
            //負の値は今からの相対時間（100ナノ秒単位）。fResumeでスリープから起こす
            long dueTime = -seconds * TimeSpan.TicksPerSecond;
            // A period of 0 makes the timer fire once. For seconds = 60, dueTime is -60 ×
            // 10,000,000 = -600,000,000 ticks.
            Boolean timerSet = SetWaitableTimer(timerHandle, ref dueTime, 0, IntPtr.Zero, IntPtr.Zero, true);
            _log.WriteLine("waitable timer set " + timerSet + " for " + seconds + " second");

            // The wait runs on its own thread because the calling thread stays inside
            // SetSuspendState for as long as the machine sleeps. IsBackground keeps this thread
            // from holding the process open.
            Thread waitThread = new Thread(復帰待ち);
            waitThread.IsBackground = true;
            waitThread.Name = "resumeWaitThread";
            waitThread.Start();

            //スリープ中はここで止まり、復帰すると戻る
            Boolean suspended = SetSuspendState(false, false, false);
            _log.WriteLine("SetSuspendState returned " + suspended);
        }

        private void 復帰待ち()
        {
            WaitForSingleObject(timerHandle, INFINITE);
            _log.WriteLine("waitable timer signaled");
            // This call runs on the wait thread, not on the thread that created the window.
            _owner.復帰通知invoke("スリープから復帰しました", DateTime.Now);
        }

        public void Dispose()
        {
            // The handle is set back to Zero after it is closed, so a second Dispose skips
            // CloseHandle and only logs and closes again.
            if (timerHandle != IntPtr.Zero)
            {
                CloseHandle(timerHandle);
                timerHandle = IntPtr.Zero;
            }
            _log.WriteLine("sleepWindow disposed");
            this.Close();
        }
    }
}
