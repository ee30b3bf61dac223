/*
 * Runs a lunch-break countdown window. Settings load from Util.構成値, 開始時の時刻ｾｯﾄと表示 derives the
 * start, end and notice times, and the one-second timer1 shows the remaining time until the end,
 * then runs the end actions once: mail, sound and an optional exit. While the break is paused for
 * work, each tick pushes the end and notice times one second later. With sleep checked, the main
 * timer starts only after 復帰通知 is delivered and 復帰通知２ fires four seconds later. Time boxes are
 * checked after a two-second wait, slogans pop up on a timer, and closing saves settings and
 * releases the caller's mutex.
 */
using System;
using System.Collections.Generic; 
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices; 
using System.Text; 
using System.Threading; 
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Util;
using BeepMaker;
using MediaControl;
using MusicCompose;

namespace ApplicationWpf1
{
    /// <summary>
    /// Window1.xaml の相互作用ロジック
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Lets 発音後program終了 call itself again through Dispatcher.Invoke when it is reached from a
        /// thread other than the window's own.
        /// </summary>
        private delegate void Dele発音後program終了();
        /// <summary>
        /// Matches the signature of 復帰通知 so 復帰通知invoke can marshal the resume message and time onto
        /// the UI thread.
        /// </summary>
        private delegate void Dele復帰通知(String msg, DateTime t);

        #region "定数関連"

        /// <summary>
        /// These captions are also used as state. tb現状況 and txtOfbtnポーズ are compared against them
        /// to pick a branch in timer1_Tick and btnポーズ_Click, so changing a caption's text changes
        /// behaviour too.
        /// </summary>
        private const String 測り直す文言 = "最初からカウントし直す";
        private const String ちょっと仕事文言 = "お昼を中断して仕事する";
        private const String 休みに戻る文言 = "仕事を終えてお昼に戻る";
        private const String 終了ボタン表示 = "お昼を終了する";
        private const String 終了ボタン表示_更新付き = "お昼を終了する（変更値は引き継がれます）";
        /// <summary>
        /// While tb現状況 shows exactly this text, timer1_Tick treats the break as paused and shifts
        /// the end time instead of counting down.
        /// </summary>
        private const String 仕事中文言 = "カウントを停止してちょっと仕事中";
        private const String 昼休み中文言 = "お昼の残り時間をカウント中";
        private const String 到達文言 = "お昼休みが終わりました";
        private const String NW有効でない文言 = "ネットワークが有効ではありません";
        private const String NW接続した文言 = "ネットワークがつながりました";
        private const String NW切れた文言 = "ネットワークが切れました";
        /// <summary>
        /// btn変更_Click switches on the button content, and this constant is its case label, so it
        /// must stay a compile-time constant equal to the button's initial caption.
        /// </summary>
        private const String 終了時刻変更ボタン表示 = "終了時刻を一時的に変更";

        #endregion

        /// <summary>
        /// Locks the Windows session; called only when the 画面ロック box is checked.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int LockWorkStation();

        [DllImport("user32.dll", SetLastError = true)]
        static extern IntPtr SendMessage(IntPtr hWnd, Int32 msg, IntPtr wp, IntPtr lp);
        [DllImport("user32.dll")]
        static extern IntPtr PostMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        /// <summary>
        /// Wraps the splash form's Close so Window_Loaded can run it through the form's Invoke on
        /// the thread that owns the splash.
        /// </summary>
        private DeleSplshClose deleClose;
        private System.Windows.Forms.Form _splsh; 
        /// <summary>
        /// When false, Window_Loaded closes the splash itself; when true the splash is left open.
        /// </summary>
        private bool _confirmOn;
        /// <summary>
        /// Mutex handed in by the caller and released in Window_Closing; ReleaseMutex throws unless
        /// it is called on the thread that owns the mutex.
        /// </summary>
        private Mutex _objMutex;
        private Log _log;
        /// <summary>
        /// Characters accepted by 数字チェック共通_PreviewTextInput for the numeric boxes.
        /// </summary>
        private Char[] allowchar = new Char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' }; 
        /// <summary>
        /// Start, end and notice times are set together by 開始時の時刻ｾｯﾄと表示; 連絡時刻 is recalculated as
        /// 終了時刻 minus 連絡秒数 whenever the end time is set directly.
        /// </summary>
        private DateTime 開始時刻;
        private DateTime 終了時刻;
        private DateTime 連絡時刻;
        /// <summary>
        /// Set before the first send attempt so each reset produces at most one round of mail;
        /// btnReset_Click clears it.
        /// </summary>
        private Boolean 連絡済み = false;
        /// <summary>
        /// Melody texts filled once from configuration, passed to MediaControl1.play as strings,
        /// and written back in プロパティセーブ.
        /// </summary>
        StringBuilder Beepメロディ=new StringBuilder();
        StringBuilder syntheメロディ=new StringBuilder();  
        private DispatcherTimer timer2; 
        /// <summary>
        /// Hold the message and time from 復帰通知 until timer3 fires 復帰通知２.
        /// </summary>
        private String msg1;
        private DateTime t1;  
        private sleepWindow sleepWindow;
        /// <summary>
        /// The main countdown timer; startMainTimerAndPop replaces it with a fresh instance each
        /// time it runs.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer1;
        /// <summary>
        /// True from reset until the first tick at or after the end time, so the end actions in
        /// timer1_Tick run once per reset.
        /// </summary>
        private Boolean first_times;
        /// <summary>
        /// Guards the lazy creation of the debounce timer for the break-length box so only one
        /// timer and one Tick handler ever exist.
        /// </summary>
        private Boolean checkthreadOn = false;
        /// <summary>
        /// Break length in whole seconds, used as the denominator of the progress bar.
        /// </summary>
        private long totalSec; 
        private RoutedEventArgs dummyRoutedEvent; 
        private DispatcherTimer t;
        /// <summary>
        /// Two-second wait shared by both time boxes before their input is checked.
        /// </summary>
        private TimeSpan keyinWait;
        /// <summary>
        /// Minimum seconds a sleep request may last, read from the key that matches the OS version;
        /// the sleep time is never shorter than this.
        /// </summary>
        private int sleepAndResumeTime ;
        /// <summary>
        /// True while プロパティロード fills the controls, so change handlers that check it return early
        /// instead of reacting to loaded values.
        /// </summary>
        private Boolean whenPropertyLoad;
        /// <summary>
        /// Counts main-timer ticks; its value modulo 3 spreads the display updates over the ticks.
        /// </summary>
        private int timingCount;
        private System.Windows.Threading.DispatcherTimer t2;
        private Boolean checkthreadOn2 = false;
        /// <summary>
        /// Either "秒" or "分"; the three seconds properties read and write the text boxes in this
        /// unit.
        /// </summary>
        private string 単位;
        private Boolean checkthreadOn3 = false;
        private DispatcherTimer timer3;
        private Boolean keyined; 
        /// <summary>
        /// Mouse position inside the window when the left button went down, used as the anchor for
        /// dragging.
        /// </summary>
        private Point startDrag;
        /// <summary>
        /// Non-blank slogans collected each time popDisplayWithDelay starts the popup.
        /// </summary>
        List<String> listPopString = new List<String>();
        /// <summary>
        /// Stored as ボリュームオフを一時解除, passed to MediaControl1.play and to the synth editor, which can
        /// change it through editCompletedMethod.
        /// </summary>
        private Boolean muteOff;
        MusicComposer composerWin;  
        private DispatcherTimer t4;
        private TimeSpan keyinWait4;
        private Boolean checkthreadOn4 = false;
        /// <summary>
        /// Gates popDisplayWithDelay; cleared when the end time is reached and set again by reset
        /// and load.
        /// </summary>
        private Boolean popAllow;  
        /// <summary>
        /// False until popInitialize has created the storyboard and timer; the popup helpers check
        /// it before touching them.
        /// </summary>
        private Boolean popInitialized = false;
        private Storyboard popStoryBoard;  
        /// <summary>
        /// Zero means the next popup tick is the first since the popup was scheduled, which starts
        /// the storyboard and brings the grid forward.
        /// </summary>
        private int tickCount = 0;
        private DispatcherTimer popStartTimer;
        /// <summary>
        /// Z-index that popGrid had before the popup raised it to 99; popPause restores it.
        /// </summary>
        private int savedZindex;
        /// <summary>
        /// Element that had keyboard focus before the popup took it; popPause gives focus back to
        /// it.
        /// </summary>
        private IInputElement savedFocus;
        /// <summary>
        /// Length of the longest slogan, used to pad every slogan to the same width.
        /// </summary>
        private int maxPopLength;
        /// <summary>
        /// Index of the slogan that popStringChange shows next.
        /// </summary>
        private int dial;
        
        /// <summary>
        /// InitializeComponent runs first so the named controls exist. The splash, confirm flag,
        /// mutex and log are only stored here and used later by Window_Loaded and Window_Closing.
        /// </summary>
        public Window1(System.Windows.Forms.Form splsh,Boolean confirmOn,Mutex objMutex,Log log)
        {            
                            this.InitializeComponent();

                            _splsh = splsh;
                            deleClose=new DeleSplshClose(_splsh.Close);
                            _confirmOn = confirmOn;
                            _objMutex = objMutex;  
                            _log = log;
        }
        //表示は分単位リセットは秒単位
        private int お昼秒数
        { 
                // Reads the break length in seconds, multiplying by 60 unless 単位 is "秒"; for
                // example "60" in minute mode gives 3600. Empty or non-numeric text makes
                // int.Parse throw, which is why numChk is forced to run before the reset reads
                // this value.
                get
                {
                        return 単位 == "秒"
                        //秒の読み込み
                        ? int.Parse(this.txtお昼時間.Text)
                        //分の読み込み
                        : int.Parse(this.txtお昼時間.Text) * 60;
                }
                // Writes seconds back in the current unit; in minute mode integer division
                // truncates, so 3599 is shown as "59".
                set
                {
                        this.txtお昼時間.Text = (単位 == "秒" ? value : value / 60).ToString();
                }
        }
        private int 復帰秒数
        { 
                // Same unit conversion as お昼秒数, applied to the resume-from-sleep box.
                get
                {
                        return 単位 == "秒"
                        //秒の読み込み
                        ? int.Parse(this.txt復帰時間.Text)
                        //分の読み込み
                        : int.Parse(this.txt復帰時間.Text) * 60;
                }
                set
                {
                        // Truncates like the break-length setter; for example 150 seconds is shown
                        // as "2" in minute mode.
                        this.txt復帰時間.Text = 単位 == "秒" ? value.ToString() : (value / 60).ToString();
                }
        }
        private int 連絡秒数
        {
                // How long before the end the notice is sent, in seconds; blank text counts as
                // zero, so the notice falls exactly on the end time.
                get
                {
                        //空なら０秒前（お昼終了時に連絡する）
                        if (this.txt終了前連絡からお昼終了までの時間.Text == "") return 0;
                        return 単位 == "秒"
                        //秒の読み込み
                        ? int.Parse(this.txt終了前連絡からお昼終了までの時間.Text)
                        //分の読み込み
                        : int.Parse(this.txt終了前連絡からお昼終了までの時間.Text) * 60;
                }
                // In minute mode the value is divided by 60 and truncated before it is shown.
                set
                {
                        this.txt終了前連絡からお昼終了までの時間.Text = (単位 == "秒" ? value : value / 60).ToString();
                }
        }
        /// <summary>
        /// Runs on the UI thread every second, or every half second once the end is reached. In
        /// work mode it adds one second to the end and notice times per tick, so paused time
        /// extends the break. Otherwise it shows the remaining time before the end and the overrun
        /// after it.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {  
                // Increments on every tick, including paused ones, so the modulo-3 phases below
                // continue straight through a pause.
                timingCount++;
                // Six degrees per tick turns the pause button once every 60 seconds while paused.
                if (this.tb現状況.Text == 仕事中文言)
                {
                        angleOfPauseButton.Angle = angleOfPauseButton.Angle + 6;
                        //終了時刻を歩進させる
                        終了時刻 = 終了時刻 + TimeSpan.FromSeconds(1);
                        // Moving the notice time by the same second keeps its offset from the end
                        // unchanged during a pause.
                        連絡時刻 = 連絡時刻 + TimeSpan.FromSeconds(1);
                        this.lbl終了.Content = "終了時刻：" + 終了時刻.ToString("HH:mm:ss");
                }
                // Nothing in the paused branch changes tb現状況, so at most one of these two blocks
                // runs on a given tick.
                if (this.tb現状況.Text != 仕事中文言)
                { 
                    //終了時刻を過ぎていない場合の処理)
                    if (DateTime.Now < 終了時刻)
                    {
                            //時間の表示にかかわる処理       
                            long lngSec = ((終了時刻.Ticks - DateTime.Now.Ticks) / System.TimeSpan.TicksPerSecond);
                            // Clamps a negative difference to zero; the time can pass the end
                            // between the comparison above and this subtraction.
                            if (lngSec < 0) lngSec = 0;
                            //残時間一定間隔表示
                            if (timingCount % 3 == 0)
                            { 
                                // Updated only on every third tick. For example, totalSec 3600
                                // with 2700 seconds left gives 25 percent.
                                this.progressBar1.Value = ((double)(totalSec - lngSec) / totalSec) * 100;
                            }
                            // Splits the remaining seconds; 125 gives 2 minutes and 5 seconds.
                            long lngMin = lngSec / 60;
                            long lngSec2 = lngSec % 60;
                            if (lngMin > 0) //分が０より大きいなら
                            {
                                // With minutes left, the text is refreshed only on every third
                                // tick, while under a minute it is refreshed on every tick.
                                if (timingCount % 3 == 1)
                                {
                                        Title = this.tb残時間.Text = String.Format("{0}分{1}秒残", lngMin, lngSec2);
                                }
                            }
                            else
                            {
                                // Under one minute the display drops the minutes and shows only
                                // seconds.
                                Title = this.tb残時間.Text = String.Format("{0}秒残", lngSec2);   
                            }

                            //連絡時刻を過ぎた場合の処理
                            if (System.DateTime.Now > 連絡時刻)
                            { 
                                    // Called on every tick after the notice time; 一回のみ連絡 relies on
                                    // 連絡済み to avoid sending twice.
                                    一回のみ連絡();
                            }
                            // The reset button turns 3 degrees per tick while counting down.
                            angleOfresetButton.Angle = angleOfresetButton.Angle + 3;
                    }
                    else
                    {
                            // The end actions run only on the first tick at or after the end time.
                            if (first_times == true)
                            { 
                                    angleOfresetButton.Angle = 0;
                                    _log.WriteLine("reach time is now ");
                                    first_times = false;
                                    // Halving the interval makes the overrun text below blink
                                    // faster; btnReset_Click sets it back to one second.
                                    timer1.Interval = TimeSpan.FromSeconds(0.5);
                                    Title = this.tb残時間.Text = 到達文言;
                                    this.tb現状況.Text = 到達文言; 
                                    // Needed for a zero notice offset. Then 連絡時刻 equals 終了時刻, and
                                    // "now is past the notice time" can never hold while "now is
                                    // before the end", so the notice would otherwise never be
                                    // sent.
                                    一回のみ連絡();
                                    // Sound plays only if the end is noticed within 60 seconds of
                                    // the end time; for example, the end is noticed 5 minutes late
                                    // when the main timer starts well after the end time.
                                    if (System.DateTime.Now < 終了時刻 + TimeSpan.FromSeconds(60))      
                                    MediaControl1.play(this.chkBeep.IsChecked,this.chkSound.IsChecked,Beepメロディ.ToString(),syntheメロディ.ToString(),muteOff,_log); 
                                    // Changing the end time and pausing are disabled once the end
                                    // is reached, until the next reset.
                                    btn変更.IsEnabled = false;
                                    btnポーズ.IsEnabled = false;
                                    progressBar1.Value = 100; 
                                // When exit-on-end is checked, 発音後program終了 is registered with
                                // MediaControl1 as the exit callback; it handles being called on a
                                // non-UI thread.
                                if (chkExit.IsChecked != null & chkExit.IsChecked == true)
                                {
                                       MediaControl.exitMain exitMain1 = new MediaControl.exitMain(this.発音後program終了);
                                       MediaControl.MediaControl1.regProgram終了(exitMain1);
                                }
                                // Stops popups until btnReset_Click sets popAllow again.
                                popAllow = false;
                                popPause(); 
                     

                            }
                            //終了時刻後一定間隔表示
                            if (timingCount % 3 == 0)
                            {
                                    // After the end the difference is negative, and C# integer
                                    // division truncates toward zero. So 125 seconds over gives -2
                                    // and -5, shown as 超過2分5秒 through Math.Abs.
                                    long lngSec = ((終了時刻.Ticks - DateTime.Now.Ticks) / System.TimeSpan.TicksPerSecond);
                                    long lngMin = lngSec / 60;
                                    long lngSec2 = lngSec % 60;
                                    // Under one minute over, lngMin is 0, so only the seconds are
                                    // shown.
                                    if (lngMin < 0)
                                        Title = this.tb残時間.Text = String.Format("超過{0}分{1}秒", Math.Abs(lngMin), Math.Abs(lngSec2));
                                    else
                                        Title = this.tb残時間.Text = String.Format("超過{0}秒", Math.Abs(lngSec2));  //超過時間  
                                    angleOf終了Button.Angle = angleOf終了Button.Angle + 9;
                            }
                            else
                            {
                                    // Blanks the text on two ticks out of three, so the overrun
                                    // text blinks.
                                    Title = this.tb残時間.Text = "";
                            }
                    }
                } 
        }
 

      
      /// <summary>
      /// Sends the end-of-break mail only when both the notice and mail boxes are checked and the
      /// recipient, server and port are filled in. It makes up to six attempts one second apart,
      /// and Thread.Sleep blocks the UI thread in between. The loop stops at the first attempt
      /// whose result is blank, which the code treats as success.
      /// </summary>
      private void 一回のみ連絡()
      {
	          if (this.chk連絡.IsChecked != null && this.chk連絡.IsChecked == true)
	          { 
		          if (this.chkメール.IsChecked != null && this.chkメール.IsChecked == true)  
		          {
                        if (this.txt連絡先のメールアドレス.Text != "" &&
                            this.txt送信smtpメールサーバー.Text != "" && 
                            this.txt送信メールサーバのポート番号.Text != "")  
                        { 
			                if (this.連絡済み == false)   
			                {
                                    // Starts non-blank so the loop does not stop early when the
                                    // network is unavailable and no send happens.
                                    String result = "okなら空白になる";
				                    for (int i = 0; i < 6; i++)
				                    {
					                    // One-second pause before each retry, so a full failing
					                    // round holds the window for about five seconds.
					                    if (i > 0)  System.Threading.Thread.Sleep(1000);
                                        message表示("メールを送ります");
                                        Boolean network有効 = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
					                    if (network有効)
					                    { 
						                    // Marked before sending, so later ticks skip the whole
						                    // block even if every attempt in this round fails. A
						                    // round where the network is never available leaves it
						                    // false, so the next tick tries again.
						                    this.連絡済み = true;
                                            Mail mail1 = new Mail();
                                            mail1.addToAddress(this.txt連絡先のメールアドレス.Text);
                                            mail1.fromAddress = this.txt送り元として使用するメールアドレス.Text;
                                            mail1.sendServer = this.txt送信smtpメールサーバー.Text;
                                            // The port text is parsed here; non-numeric text makes
                                            // int.Parse throw.
                                            mail1.sendPort = int.Parse(this.txt送信メールサーバのポート番号.Text);
                                            mail1.account = this.txt送信に認証が必要な場合のアカウント名.Text;
                                            mail1.password = this.txt送信に認証が必要な場合のパスワード.Password;
                                            mail1.subject = "お昼のおわり";
                                            // The body carries the start and end times plus the
                                            // upper-cased user and machine names.
                                            mail1.body =開始時刻.ToString("HH:mm:ss") + "～" + 終了時刻.ToString("HH:mm:ss") +
                                                    "\r\n username " + Environment.UserName.ToUpper() + "\r\n  computername " + Environment.MachineName.ToUpper();
                                            result = mail1.send();       
                                            mail1.Dispose();
					
                                            if (result == "")
						                    {
                                                    message表示("メールを送りました");
						                    } 
						                    else
						                    {
                                                    message表示("メール送信ＮＧ：sts");  
							                    _log.WriteLine("メール送信ＮＧ：{0}",result);
						                    }
					                    }
					                    else
					                    {
                                            message表示("ネットワークが使用不可のためメールＮＧ");
                                            _log.WriteLine("ネットワークが使用不可のためメールＮＧ");
					                    } 
                                        // A blank result means the mail went out, so no further
                                        // attempts are made.
                                        if(result=="") break;  
				                    }
			                }
		            }
		            else
		            {
                            // Because timer1_Tick calls this method every tick after the notice
                            // time, this message is rewritten every second while any required
                            // field is blank.
                            message表示("情報が不足しておりメール出来ません");
		            }
	            }
            }
      }

      /// <summary>
      /// The button caption holds the state. Any caption other than 送信テスト, such as a previous
      /// result, is reset to 送信テスト on click, and a click on 送信テスト sends one test mail
      /// synchronously.
      /// </summary>
      private void btnメールテスト_Click(object sender, RoutedEventArgs e)
      { 
            if ((string)this.btnメールテスト.Content != "送信テスト")

            {
                this.btnメールテスト.Content = "送信テスト";

            }
            else 
            {
                this.btnメールテスト.Content = "テスト中"; 

                Boolean network有効 = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
                if (network有効)
                {
                        // The using block disposes the mail object even when send throws.
                        using (Mail mail1 = new Mail())
                        {
                            mail1.addToAddress(this.txt連絡先のメールアドレス.Text);
                            mail1.fromAddress = this.txt送り元として使用するメールアドレス.Text;
                            mail1.sendServer = this.txt送信smtpメールサーバー.Text;
                            mail1.sendPort = int.Parse(this.txt送信メールサーバのポート番号.Text);
                            mail1.account = this.txt送信に認証が必要な場合のアカウント名.Text;
                            mail1.password = this.txt送信に認証が必要な場合のパスワード.Password;
                            mail1.subject = "お昼のメールテスト";
                            mail1.body = 開始時刻.ToString("HH:mm:ss") + "～" + 終了時刻.ToString("HH:mm:ss") +
                                    "\r\n username " + Environment.UserName.ToUpper() + "\r\n  computername " + Environment.MachineName.ToUpper();
                            String result = mail1.send();
                            if (result == "")
                            {
                                this.btnメールテスト.Content = "メールＯＫ";

                            }
                            else
                            {
                                // The failure text returned by send is shown in the button and
                                // written to the log.
                                this.btnメールテスト.Content = "NG(" + result + ")";
                                _log.WriteLine("メールテスト送信ＮＧ：{0}", result);
                            }
                        }
                }
                else
                {
                        this.btnメールテスト.Content = "ネットワーク使用不可";
                };

            }
      } 
      
      /// <summary>
      /// Toggling mail resets the test button so the next click runs a fresh test.
      /// </summary>
      private void chkメール_Click(object sender, RoutedEventArgs e)
        {
            this.btnメールテスト.Content = "送信テスト";
        }
      /// <summary>
      /// Restarts the countdown from now with the current break length and clears pause, end and
      /// notice state.
      /// </summary>
      private void btnReset_Click(object sender, RoutedEventArgs e)
      { 
          //入力チェック待ちで空欄のお昼時間を読まないよう、先にチェックを済ませる
          if (t != null && t.IsEnabled) numChk(t, EventArgs.Empty);
          //到達時に0.5秒にした間隔を戻す
          if (timer1 != null) timer1.Interval = System.TimeSpan.FromSeconds(1.0);

          // Rotations restart from zero so each animation begins level after a reset.
          this.angleOfresetButton.Angle = 0;
          this.angleOfPauseButton.Angle = 0;
          this.angleOf終了Button.Angle = 0;
          Title = this.tb残時間.Text = "リセット中";  
          this.txtOfbtnポーズ.Text = ちょっと仕事文言;
          this.tb現状況.Text = 昼休み中文言;
          btnポーズ.IsEnabled = true;
          btn変更.IsEnabled = true;
          // Re-arms the one-time end actions in timer1_Tick.
          first_times = true; 
          message表示("");
          // Start becomes now; the end and notice times and totalSec are rebuilt from the current
          // box values.
          開始時の時刻ｾｯﾄと表示(お昼秒数);
          progressBar1.Value = 0;

          // Allows the notice mail to be sent again in the new period.
          連絡済み = false; 

          popAllow = true; 
          // Popups come back five seconds after the reset.
          popDisplayWithDelay(5);

      }
      /// <summary>
      /// Settings are loaded first so the times are computed from the loaded box contents. After
      /// that it either shuts down on a cancelled splash or closes the splash, sets up network and
      /// sleep handling, and starts the main timer unless the machine is being put to sleep.
      /// </summary>
      private void Window_Loaded(object sender, RoutedEventArgs e)
      { 
                    プロパティロード();
                    //PropertyLoadメソッドでの計算が不正になるため
                    //textbox内容をPropertyLoadした後に計算を行う

                    //Bindingでない部分のセット
                    dummyRoutedEvent = e;

                    // Ending the Windows session closes the window, so Window_Closing still saves
                    // the settings and releases the mutex.
                    Application.Current.SessionEnding += new SessionEndingCancelEventHandler(Current_SessionEnding);

                    Assembly assembly = Assembly.GetExecutingAssembly();
                    AssemblyName name = assembly.GetName(); 
                    this.label2.Content = "version " + name.Version.ToString().Remove(name.Version.ToString().LastIndexOf('.'));
                      
                    // The null check covers a three-state box; only an explicit check keeps the
                    // window on top.
                    this.Topmost = this.chk手前に表示.IsChecked != null && (bool)(this.chk手前に表示.IsChecked);

                    this.txtOfbtnポーズ.Text = ちょっと仕事文言;
                    this.tb現状況.Text = 昼休み中文言;

                    this.txtOfbtn終了.Text = 終了ボタン表示;
                    this.txtOfbtnリセット.Text = 測り直す文言;
                    this.btn変更.Content = 終了時刻変更ボタン表示;

                    first_times = true;

                    開始時の時刻ｾｯﾄと表示(お昼秒数);


                    // A non-null Tag on the splash is treated as a cancel. The window hides and
                    // the application shuts down before any timer starts.
                    if (_splsh.Tag != null)
                    { 
                            new showMessage(700, 300, "2", "キャンセルされました");
                            this.Hide();    
                            Application.Current.Shutdown();
                            return;
                    } 
                    else
                    { 

                         // Invoke runs Close on the thread that created the splash form.
                         if (this._confirmOn == false)
                        {
                             this._splsh.Invoke(deleClose); 
                        }
                        this.Activate(); 
                          
                        // Warns at start-up when mail notice is enabled but no network is up.
                        if (this.chk連絡.IsChecked == true && this.chkメール.IsChecked == true)
                        {
                            if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable())
                            {
                                message表示(NW有効でない文言);
                                _log.WriteLine(NW有効でない文言);
                            }

                        }
                        // The handler may be called on another thread; NetworkAvailabilityChanged
                        // moves itself onto the UI thread.
                        System.Net.NetworkInformation.NetworkChange.NetworkAvailabilityChanged
                          += new System.Net.NetworkInformation.NetworkAvailabilityChangedEventHandler(this.NetworkAvailabilityChanged);


                        //復帰予約投入も設定時間否判定も一括すれば短く良いが、時間タイマー開始の作用のため下位処理内に投入しない方針
                        PCをスリープさせる等の操作();     
                         
                        // With sleep checked, the main timer is not started here; 復帰通知２ starts it
                        // after the resume notice.
                        popAllow = true; 
                        if(this.chkスリープ.IsChecked == false)
                        {
                            startMainTimerAndPop();
                        } 
                        _log.WriteLine("initial process exit on Window_Loaded");
 
                    }
                
      }


        /// <summary>
        /// Called at load and again after each resume. Each call builds a new timer and a new popup
        /// timer, so counting restarts with fresh instances.
        /// </summary>
        private void startMainTimerAndPop()
        { 
            //スリープ復帰で再び呼ばれた時は前のタイマーを止めてから作り直す
            if (this.timer1 != null) this.timer1.Stop();
            // A new instance with a single Tick handler means the stopped previous timer can no
            // longer call timer1_Tick.
            this.timer1 = new System.Windows.Threading.DispatcherTimer();
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            this.timer1.Interval = System.TimeSpan.FromSeconds(1.0);
            this.timer1.IsEnabled = true;
            // Rebuilds the popup timer and schedules the first popup six seconds later.
            popInitialize();
            this.btn終了.Focus();
        }
        private void NetworkAvailabilityChanged(object sender, System.Net.NetworkInformation.NetworkAvailabilityEventArgs e)
        {
          // このイベントはUIスレッドと違うスレッドから通知されるため、
	        if (System.Threading.Thread.CurrentThread != this.Dispatcher.Thread)
	        {
                System.Net.NetworkInformation.NetworkAvailabilityChangedEventHandler de = 
                    new System.Net.NetworkInformation.NetworkAvailabilityChangedEventHandler(this.NetworkAvailabilityChanged);
		        // Invoke blocks until the UI-thread call finishes; the return keeps this thread
		        // from handling the event a second time.
		        this.Dispatcher.Invoke(de, sender,e);
                return;
	        }
	
	        // Only a message that is itself a network status gets replaced, so unrelated results
	        // in txt結果表示 are not overwritten.
	        if (e.IsAvailable)
	        { 
		        _log.WriteLine(NW接続した文言);
                if (this.txt結果表示.Text.Contains(NW有効でない文言) || this.txt結果表示.Text.Contains(NW切れた文言))
		        { 
                    message表示(NW接続した文言);
		        }
	        }
	        else
	        {  
		        _log.WriteLine(NW切れた文言);
                // "Disconnected" is shown only over a "connected" message, not over other text.
                if (this.txt結果表示.Text.Contains(NW接続した文言))
		        { 
                    message表示(NW切れた文言);
		        }
	        }
        
        }

        /// <summary>
        /// Locks the session if asked, then, if sleep is checked, disables pause and reset and
        /// hands the sleep length to a new sleepWindow. 復帰通知 enables those buttons again.
        /// </summary>
        private void PCをスリープさせる等の操作()
        {
            
            //画面ロック処理
            if (this.chk画面ロック.IsChecked != null && (bool)this.chk画面ロック.IsChecked == true)
            {
                LockWorkStation();
            }
         
            //スリープ処理
            if (this.chkスリープ.IsChecked != null && (Boolean)this.chkスリープ.IsChecked == true)
            {
                this.btnポーズ.IsEnabled = false;
                this.btnReset.IsEnabled = false;

                //スリープからの復帰までの秒数を決める

                int 指定時間 = 復帰秒数;
                int 使用する秒数;
                // Uses the larger of the resume time and the configured sleep overhead; for
                // example, a resume time of 30 with an overhead of 120 requests 120 seconds.
                if (指定時間 < sleepAndResumeTime)
                {
                    使用する秒数 = sleepAndResumeTime;

                }
                else
                {
                    使用する秒数 = 指定時間;
                }
                _log.WriteLine("request sleep timespan are " + 使用する秒数 + "second at caling toSleep");
                // A new sleepWindow is made for each request; 復帰通知２ disposes it after the resume.
                sleepWindow初期化();
                //スリープ
                sleepWindow.toSleep(使用する秒数);
                _log.WriteLine("returned from calling toSleep");
            }
        }

     private void until画面オン処理(object sender, EventArgs e)
     { 
     }
 

     /// <summary>
     /// Public so callers on any thread can deliver the resume message; the caller waits until 復帰通知
     /// has run on the UI thread.
     /// </summary>
     public void 復帰通知invoke(String msg,DateTime t)
     {
            _log.WriteLine("復帰通知invokeする"); 
            this.Dispatcher.Invoke(new Dele復帰通知(復帰通知), msg, t);
     }
     /// <summary>
     /// Creates timer3 once, stores the message, and waits four seconds before 復帰通知２ runs. It also
     /// enables pause and reset again, since they were disabled before sleeping.
     /// </summary>
     public void 復帰通知(string msg, DateTime t)
        { 
 
            if (checkthreadOn3 == false)
            {
                timer3 = new System.Windows.Threading.DispatcherTimer();
                timer3.Tick += new System.EventHandler(this.復帰通知２);
                checkthreadOn3 = true;
            }
            msg1 = msg;
            t1 = t; 
            timer3.Interval = System.TimeSpan.FromSeconds(4.0);
            timer3.Start();
            btnReset.IsEnabled = true;
            btnポーズ.IsEnabled = true; 
            this.btn終了.Focus(); 
       }
     /// <summary>
     /// Stopping timer3 first makes it a one-shot. Then the message is shown, the main timer and
     /// popup are started, and the sleepWindow is disposed.
     /// </summary>
     private void 復帰通知２(object sender, EventArgs e)
     { 
        //タイマー停止
        timer3.Stop(); 

        //メッセージ表示
        message表示(msg1);
        _log.WriteLine("復帰通知セット完了");
         
        
        //タイマー関連の初期化
        startMainTimerAndPop();

        //sleepモードのゴミ掃除
        this.sleepWindow.Dispose();

     }
     /// <summary>
     /// Owner is set to this window, so the sleep window is tied to the main window.
     /// </summary>
     private void sleepWindow初期化()
     {
        this.sleepWindow = new sleepWindow(this,_log);
        this.sleepWindow.Owner = this;
     }
 


        /// <summary>
        /// For example, 3600 seconds from 12:00:00 gives an end of 13:00:00 and totalSec 3600. With
        /// a notice offset of 300, the notice time is 12:55:00.
        /// </summary>
        private void 開始時の時刻ｾｯﾄと表示(double seconds)
        {
            //開始時刻歩進させる
            開始時刻 = DateTime.Now; 
            this.lbl開始.Content = "開始時刻：" + 開始時刻.ToString("HH:mm:ss");

            //終了時刻歩進させる
            終了時刻 = 開始時刻.Add(System.TimeSpan.FromSeconds(seconds));
            this.lbl終了.Content = "終了時刻：" + 終了時刻.ToString("HH:mm:ss");
            // Whole seconds between start and end, which is the input seconds truncated to a whole
            // second.
            totalSec = (終了時刻 - 開始時刻).Ticks / System.TimeSpan.TicksPerSecond;





            // Reads 連絡秒数 again, so a blank notice box puts the notice on the end time.
            連絡時刻 = 終了時刻.Subtract(System.TimeSpan.FromSeconds(連絡秒数));
        }
     
     /// <summary>
     /// Close triggers Window_Closing, so settings are saved during logoff or shutdown.
     /// </summary>
     private void Current_SessionEnding(object sender, SessionEndingCancelEventArgs e)
     {
        //アプリケーション終了(終わってくれる
        Close();       
     }
        /// <summary>
        /// Closes the window when called on the UI thread; otherwise it re-enters itself through
        /// Dispatcher.Invoke so Close always runs on the dispatcher thread.
        /// </summary>
        private void 発音後program終了()
        {
            //UIスレッドを参照しているか否かを判定	

            if (System.Threading.Thread.CurrentThread == this.Dispatcher.Thread)
            {

                _log.WriteLine("メインウィンドウclosing");
                this.Close();
                return;

            }
      
            //invokeを再呼び出し
            this.Dispatcher.Invoke(new Dele発音後program終了(this.発音後program終了));
        }

      private void btn終了_Click(object sender, RoutedEventArgs e)
      {  
            Close();  
      }
 
        /// <summary>
        /// Saves settings, releases the mutex, stops the main timer and closes the log. The log is
        /// closed last, after the other steps.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            プロパティセーブ();
            _objMutex.ReleaseMutex();
            if (timer1 != null) timer1.Stop(); 
            if (_log != null)
            {
                _log.Close();
            }

        }
 
        /// <summary>
        /// The pause caption decides the direction. Going to work sets the status that timer1_Tick
        /// checks and levels the reset button; returning levels the pause button.
        /// </summary>
        private void btnポーズ_Click(object sender, RoutedEventArgs e)
        {
            if(this.txtOfbtnポーズ.Text==ちょっと仕事文言)
            { 
                angleOfresetButton.Angle = 0;
                this.tb現状況.Text =仕事中文言;
                this.txtOfbtnポーズ.Text = 休みに戻る文言;
            }
            else
            {
                angleOfPauseButton.Angle = 0;
                this.tb現状況.Text = 昼休み中文言;
                this.txtOfbtnポーズ.Text = ちょっと仕事文言;
            }
        }
        /// <summary>
        /// Fills every control from Util.構成値 with whenPropertyLoad set, so TextChanged and Checked
        /// handlers ignore the loaded values. 単位 is read first because the seconds properties used
        /// below depend on it.
        /// </summary>
        private void プロパティロード()
        {
            whenPropertyLoad = true;
            //時間単位
            単位 = Util.構成値.getString("時間単位");
            if (単位 == "分")
            {
                // Labels switch their 秒 character to 分 to match minute mode.
                lblA.Content = lblA.Content.ToString().Replace('秒', '分');
                lblB.Content = lblB.Content.ToString().Replace('秒', '分');
                lblメール.Content = lblメール.Content.ToString().Replace('秒', '分');
            } 
            // Setting the radios raises their Checked handlers, which return at once because
            // whenPropertyLoad is still true.
            radio分単位.IsChecked = 単位 == "分";
            radio秒単位.IsChecked = 単位 == "秒";
            
            //起動時の確認
            chk起動時.IsChecked = Util.構成値.getBool("起動時の確認");

            //手前に表示
            chk手前に表示.IsChecked = Util.構成値.getBool("常に手前に表示");
            //画面ロック
            chk画面ロック.IsChecked = Util.構成値.getBool("画面ロック");

            //スリープ
            chkスリープ.IsChecked = Util.構成値.getBool("スリープ");
            //お昼休みの時間
            txtお昼時間.Text = Util.構成値.getString("お昼休みの時間");
            // An empty stored break length falls back to the text 3600, read in the current unit.
            if (txtお昼時間.Text == "")
            {
                    txtお昼時間.Text = "3600";
            }

            //復帰する時間
            txt復帰時間.Text = Util.構成値.getString("復帰する時間");
            if (txt復帰時間.Text == "")
            {
                    txt復帰時間.Text = "3300";

            }
            //スリープに必要な秒数はと
            sleepAndResumeTime = 
                Util.osVersion.getOsVersion().Substring(0, 2) == "XP" 
                ? Util.構成値.getInt("スリープに要する秒数")  //XP
                : Util.構成値.getInt("ハイブリッドスリープに要する秒数");

            //復帰秒数はお昼秒数を超えないようにする
            if (お昼秒数 < 復帰秒数)
            {
                // Caps the resume time at the break length; for example, break 3600 with resume
                // 4000 becomes 3600.
                this.復帰秒数 = this.お昼秒数;
            }

            

	            //※Beep音
                chkBeep.IsChecked = Util.構成値.getBool("beep音"); 
                // The melodies are appended to the builders, which start empty; プロパティロード is called
                // only from Window_Loaded.
                Beepメロディ.Append(Util.構成値.getString("Beepメロディ"));
                syntheメロディ.Append(Util.構成値.getString("syntheメロディ"));

                //※シンセ音を使う

                chkSound.IsChecked = Util.構成値.getBool("シンセ音"); 


                muteOff = Util.構成値.getBool("ボリュームオフを一時解除");
                  


                /////////////////////////
                //最終終了処理系／プログラム終了するか／連絡するか
                chkExit.IsChecked = Util.構成値.getBool("到達時に終了");
                chk連絡.IsChecked = Util.構成値.getBool("到達時に連絡");


                //位置を復元する
                String str = Util.構成値.getString("x,y,width,height");   
                // With no stored position the window opens at 100,100.
                if (str == "")
                {  
                        this.Top = 100;
                        this.Left = 100;
                        this.Width = 439;  
                    } 
                    else
                    {
                        // The stored text is "left,top,width,height"; only the first two values
                        // are used, and the width is always set to 439.
                        this.Left = double.Parse(str.Split(new char[] { ',' })[0]);
                        this.Top = double.Parse(str.Split(new char[] { ',' })[1]);
                        this.Width = 439; 
			            //画面解像度の外に書いていないか確認する
			            System.Drawing.Rectangle bounds = this.getTotalBound(); 
			            // The window is moved to 50 if its kept-visible margin falls outside all
			            // screens. For example, with a combined width of 1920 and Left 1800,
			            // 1800+439-150 = 2089 is not below 1920, so Left becomes 50.
			            this.Top = (this.Top + this.ActualHeight - 140 < bounds.Height) ? this.Top : 50;//ウィンドウ高さは高さがわからないときはマジック
			            this.Left = (this.Left + this.Width - 150 < bounds.Width) ? this.Left : 50;//同、左に見えている部分をハードコートする  
                    }


                /////////////////////////
                //連絡先が優先使用するものの構成値

                this.txt送り元として使用するメールアドレス.Text = Util.構成値.getString("送り元として使用するメールアドレス");
                this.txt終了前連絡からお昼終了までの時間.Text = Util.構成値.getString("終了前連絡からお昼終了までの時間");



                //メール送信に必要なもの

                this.txt連絡先のメールアドレス.Text = Util.構成値.getString("連絡先のメールアドレス");

                this.txt送信smtpメールサーバー.Text = Util.構成値.getString("送信smtpメールサーバー");
                this.txt送信メールサーバのポート番号.Text = Util.構成値.getString("送信メールサーバのポート番号");
                this.txt送信に認証が必要な場合のアカウント名.Text = Util.構成値.getString("送信に認証が必要な場合のアカウント名");
                this.txt送信に認証が必要な場合のパスワード.Password = Util.構成値.getString("送信に認証が必要な場合のパスワード");
                this.txtSIPプロキシサーバ.Text = Util.構成値.getString("SIPプロキシサーバ");

                this.txt標語１.Text = Util.構成値.getString("標語１");
                this.txt標語２.Text = Util.構成値.getString("標語２");
                this.txt標語３.Text = Util.構成値.getString("標語３");

                this.chkメール.IsChecked = Util.構成値.getBool("メールで連絡する");

                // From here on, change handlers react to user edits again.
                whenPropertyLoad = false;
        }

     /// <summary>
     /// Copies every current setting into Util.構成値, choosing the sleep-overhead key by OS version
     /// as プロパティロード does. The values are persisted with save only when the carry-over box is
     /// checked.
     /// </summary>
     private void プロパティセーブ()
     {

         Util.構成値.setString("時間単位",単位); 
         

            //起動時の確認
            Util.構成値.setBool("起動時の確認",this.chk起動時.IsChecked);

            //手前に表示
            Util.構成値.setBool("常に手前に表示",this.chk手前に表示.IsChecked);
            //画面ロック
            Util.構成値.setBool("画面ロック", this.chk画面ロック.IsChecked);
            //スリープ
            Util.構成値.setBool("スリープ",this.chkスリープ.IsChecked);

            //お昼休みの時間
            Util.構成値.setString("お昼休みの時間",this.txtお昼時間.Text);
            //復帰する時間
            Util.構成値.setString("復帰する時間",this.txt復帰時間.Text);
            //スリープに必要な秒数はと
            Util.構成値.setInt(Util.osVersion.getOsVersion().Substring(0, 2) == "XP" ? "スリープに要する秒数" : "ハイブリッドスリープに要する秒数", sleepAndResumeTime);
           
            //※Beep音なら
                Util.構成値.setBool("beep音",this.chkBeep.IsChecked);

                Util.構成値.setString("Beepメロディ",Beepメロディ.ToString());

                Util.構成値.setBool("シンセ音",this.chkSound.IsChecked);
                Util.構成値.setString("syntheメロディ",syntheメロディ.ToString());

                    
               Util.構成値.setBool("ボリュームオフを一時解除",muteOff);
                 

            /////////////////////////
            //最終終了処理系／プログラム終了するか／連絡するか
            Util.構成値.setBool("到達時に終了",this.chkExit.IsChecked);
            Util.構成値.setBool("到達時に連絡",this.chk連絡.IsChecked);


            //位置を保存
            Util.構成値.setString("x,y,width,height", this.Left + "," + this.Top + ",0,0");


            /////////////////////////
            //連絡先が優先使用するものの構成値

            Util.構成値.setString("送り元として使用するメールアドレス",this.txt送り元として使用するメールアドレス.Text);
            Util.構成値.setString("終了前連絡からお昼終了までの時間",this.txt終了前連絡からお昼終了までの時間.Text); 


            //メール送信に必要なもの
            Util.構成値.setString("連絡先のメールアドレス",this.txt連絡先のメールアドレス.Text);
            Util.構成値.setString("送信smtpメールサーバー",this.txt送信smtpメールサーバー.Text);
            Util.構成値.setString("送信メールサーバのポート番号",this.txt送信メールサーバのポート番号.Text);
            Util.構成値.setString("送信に認証が必要な場合のアカウント名",this.txt送信に認証が必要な場合のアカウント名.Text);
            Util.構成値.setString("送信に認証が必要な場合のパスワード",this.txt送信に認証が必要な場合のパスワード.Password);
            Util.構成値.setString("SIPプロキシサーバ",this.txtSIPプロキシサーバ.Text);

            Util.構成値.setString("標語１",this.txt標語１.Text);
            Util.構成値.setString("標語２",this.txt標語２.Text);
            Util.構成値.setString("標語３",this.txt標語３.Text);

            Util.構成値.setBool("メールで連絡する",this.chkメール.IsChecked);
         


            // IsChecked.Value throws InvalidOperationException if the box is indeterminate.
            if (this.chk引き継ぐ.IsChecked.Value)
            {
                Util.構成値.save();
            }
        }


        /// <summary>
        /// Compares each current value with the stored one through 構成値.変化 and stops at the first
        /// difference to show the caption that says changes carry over. Booleans are compared by
        /// their ToString text. With carry-over unchecked or nothing changed, the plain caption is
        /// restored.
        /// </summary>
        private void 引き継ぎます文言要否()
        {
            if (this.chk引き継ぐ.IsChecked != null && this.chk引き継ぐ.IsChecked.Value) //水色チェック状態の場合
            {

                if (Util.構成値.変化("時間単位", 単位)){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}
                //起動時の確認
                if (Util.構成値.変化("起動時の確認", this.chk起動時.IsChecked.ToString())){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}

                //手前に表示
                if (Util.構成値.変化("常に手前に表示", this.chk手前に表示.IsChecked.ToString())){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}

                 //画面ロック
                if (Util.構成値.変化("画面ロック", this.chk画面ロック.IsChecked.ToString())) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }

                //スリープ
                if (Util.構成値.変化("スリープ", this.chkスリープ.IsChecked.ToString())){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}

                //お昼休みの時間
                if (Util.構成値.変化("お昼休みの時間", this.txtお昼時間.Text)){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}

                //復帰する時間
                if (Util.構成値.変化("復帰する時間", this.txt復帰時間.Text)){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}
               
                //※Beep音なら
                if (Util.構成値.変化("beep音", this.chkBeep.IsChecked.ToString())){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}

                if (Util.構成値.変化("Beepメロディ", Beepメロディ.ToString())) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }

                if (Util.構成値.変化("シンセ音", this.chkSound.IsChecked.ToString())) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                if (Util.構成値.変化("syntheメロディ", syntheメロディ.ToString())) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
              
                if (Util.構成値.変化("ボリュームオフを一時解除", muteOff.ToString())) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }


                /////////////////////////
                //最終終了処理系／連絡するか
                if (Util.構成値.変化("到達時に終了", chkExit.IsChecked.ToString())){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}
                if (Util.構成値.変化("到達時に連絡", chk連絡.IsChecked.ToString())){this.txtOfbtn終了.Text = 終了ボタン表示_更新付き;return;}

                
                  
                        //位置の変更処理
                        if (Util.構成値.変化("x,y,width,height", this.RestoreBounds.Left + "," + this.RestoreBounds.Top + ",0,0")) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                


                /////////////////////////
                //連絡先が優先使用するものの構成値
                if (Util.構成値.変化("送り元として使用するメールアドレス", this.txt送り元として使用するメールアドレス.Text))  { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                if (Util.構成値.変化("終了前連絡からお昼終了までの時間", this.txt終了前連絡からお昼終了までの時間.Text))  { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }

                //メール送信に必要なもの
                
                    if (Util.構成値.変化("連絡先のメールアドレス", this.txt連絡先のメールアドレス.Text)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }

                    if (Util.構成値.変化("送信smtpメールサーバー", this.txt送信smtpメールサーバー.Text)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                    if (Util.構成値.変化("送信メールサーバのポート番号", this.txt送信メールサーバのポート番号.Text)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                    if (Util.構成値.変化("送信に認証が必要な場合のアカウント名", this.txt送信に認証が必要な場合のアカウント名.Text)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                    if (Util.構成値.変化("送信に認証が必要な場合のパスワード", this.txt送信に認証が必要な場合のパスワード.Password)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                    if (Util.構成値.変化("SIPプロキシサーバ", this.txtSIPプロキシサーバ.Text)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }

                    if (Util.構成値.変化("標語１", this.txt標語１.Text)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                    if (Util.構成値.変化("標語２", this.txt標語２.Text)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                    if (Util.構成値.変化("標語３", this.txt標語３.Text)) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }

                    if (Util.構成値.変化("メールで連絡する", this.chkメール.IsChecked.ToString())) { this.txtOfbtn終了.Text = 終了ボタン表示_更新付き; return; }
                    

            }
            // Reached when carry-over is off or every value matches the stored configuration.
            this.txtOfbtn終了.Text =終了ボタン表示;
             
        }

        /// <summary>
        /// Builds the rectangle spanning all monitors. The running extremes start at 0, so the
        /// primary origin is always inside. For example, screens at (0,0,1920,1080) and
        /// (-1280,0,1280,1024) give left -1280, width 3200 and height 1080.
        /// </summary>
        public System.Drawing.Rectangle getTotalBound()
        {

            //マルチモニタ
            int top = 0;
    int right = 0;
    int left = 0;
    int bottom = 0;

    //全画面を走査します
    foreach (System.Windows.Forms.Screen s1 in System.Windows.Forms.Screen.AllScreens)
    {
        //画面の端の値を比較して最大値を取得する。

        int tmptop = s1.Bounds.Top;
        int tmpright = s1.Bounds.X + s1.Bounds.Width;
        int tmpleft = s1.Bounds.Left;
        int tmpbuttom = s1.Bounds.Y + s1.Bounds.Height; 
        if (tmptop < top) top = tmptop;
        if (tmpleft < left) left = tmpleft;
        if (right  < tmpright) right = tmpright;
        if (bottom < tmpbuttom ) bottom = tmpbuttom;

    } 
    return new System.Drawing.Rectangle(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Edits are not parsed keystroke by keystroke; the debounce timer t runs numChk after the
        /// two-second wait, so half-typed or empty text is checked later.
        /// </summary>
        private void txtお昼時間_TextChanged(object sender, TextChangedEventArgs e)
        {
                if (whenPropertyLoad == true) return;
                //ここでタイマーが起動してない場合はタイマーを初期化し、 
                if (checkthreadOn == false)
                {
                        keyinWait = new TimeSpan(0, 0, 0, 0, 2000);
                        t = new System.Windows.Threading.DispatcherTimer();
                        t.Tick += new System.EventHandler(this.numChk);
                        checkthreadOn = true;
                }
                t.Interval = keyinWait;
                //起動していなければスタート
                if (t.IsEnabled == false) t.Start(); 
                    
        }


     /// <summary>
     /// Stops the timer first so each check runs once. It then caps the resume time at the break
     /// length, or fills an empty break box from the resume time, and updates the exit caption. For
     /// example, break "30" with resume "40" sets resume to "30".
     /// </summary>
     private void numChk(object sender, EventArgs e)
     { 
        t.Stop(); 
        //休憩時間が入力されているか否か 
        if (( this.txtお昼時間.Text).Trim() != "")
        {
            if (お昼秒数 < 復帰秒数)
            {
                //休憩時間を復帰時間が上回っているなら
                this.復帰秒数 = this.お昼秒数; 
            }
        }
        else
        {
            //休憩時間の入力が無かった場合は復帰時間を埋める
            お昼秒数 = 復帰秒数;
        }

         

        // Refreshes the exit caption after any adjustment to the boxes.
        引き継ぎます文言要否(); 
     }

        /// <summary>
        /// During loading, only a checked state is ignored; an unchecked click still updates the
        /// caption.
        /// </summary>
        private void chkスリープ_Click(object sender, RoutedEventArgs e)
        {
            //PropertyLoad中なら
            if (chkスリープ.IsChecked == true && whenPropertyLoad == true) return;
            引き継ぎます文言要否();
            今実行ボタン灰色可否();

        }


        private void chk液晶画面オフ_Checked(object sender, RoutedEventArgs e)
        {
            //プロパティロード中はなにもしない
            if (whenPropertyLoad == true) return;

            引き継ぎます文言要否();
        }

        private void txtお昼時間_GotFocus(object sender, RoutedEventArgs e)
        {
            // While the break box has focus, Enter presses the reset button, which applies the new
            // length.
            this.btnReset.IsDefault = true;
        }

        private void txtお昼時間_LostFocus(object sender, RoutedEventArgs e)
        {
            // Removing IsDefault when focus leaves stops Enter in other boxes from resetting.
            this.btnReset.IsDefault = false;
        }

        private void btn試行_Click(object sender, RoutedEventArgs e)
        {
            // The click's RoutedEventArgs carries Button.ClickEvent, so raising it on btnReset
            // runs the reset handler before the lock or sleep.
            this.btnReset.RaiseEvent(e);
            PCをスリープさせる等の操作();
            message表示("");

        }

        private void chk液晶画面オフ_Click(object sender, RoutedEventArgs e)
        {
            引き継ぎます文言要否();
            今実行ボタン灰色可否();
        }
        private void 今実行ボタン灰色可否()
        {
            
        }

        private void chk画面ロック_Click_1(object sender, RoutedEventArgs e)
        {
            引き継ぎます文言要否();
            今実行ボタン灰色可否();
        }

        private void chkBeep_Click(object sender, RoutedEventArgs e)
        {
            引き継ぎます文言要否();
        }

        private void chkExit_Click(object sender, RoutedEventArgs e)
        {
            引き継ぎます文言要否();
        }

        private void chk連絡_Click(object sender, RoutedEventArgs e)
        {
            引き継ぎます文言要否();
        }

        private void chkSound_Click(object sender, RoutedEventArgs e)
        {
            引き継ぎます文言要否();
        }

        /// <summary>
        /// Marking the event handled stops the click from bubbling further.
        /// </summary>
        private void chk引き継ぐ_Click(object sender, RoutedEventArgs e)
        {
            引き継ぎます文言要否();
            e.Handled = true;
        }

        private void 数字チェック共通_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // IndexOfAny returns 0 only when the first character is a digit; for example "5"
            // passes, while "a" gives -1 and is rejected.
            if (e.Text.IndexOfAny(allowchar) != 0) e.Handled = true; 
        }

        /// <summary>
        /// Same two-second debounce as the break box, using a separate timer and numCheck2.
        /// </summary>
        private void txt復帰時間_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (whenPropertyLoad == true) return;
            if (!checkthreadOn2)
            {
                keyinWait = new TimeSpan(0, 0, 0, 0, 2000);
                t2 = new System.Windows.Threading.DispatcherTimer();
                t2.Tick += new System.EventHandler(this.numCheck2);
                checkthreadOn2 = true;
            }
            t2.Interval = keyinWait;
            if (t2.IsEnabled == false) t2.Start(); 
        }

        /// <summary>
        /// Mirrors numChk in the other direction: a resume time above the break raises the break,
        /// and an empty resume box is filled from the break. For example, break "30" with resume
        /// "40" sets the break to "40".
        /// </summary>
        private void numCheck2(object sender, EventArgs e)
        {
            t2.Stop();
            if (this.txt復帰時間.Text.Trim() != "")
            {
                if (復帰秒数 > お昼秒数)
                {
                    お昼秒数 = 復帰秒数;
                }

            }
            else
            {
                復帰秒数 = お昼秒数;
            }
            引き継ぎます文言要否(); 
        }

        /// <summary>
        /// Converts the boxes from seconds to minutes by integer division. The break is kept at
        /// least 1, so 30 seconds becomes 1, while a resume time of 30 becomes 0.
        /// </summary>
        private void radio分単位_Checked(object sender, RoutedEventArgs e)
        {
            if (whenPropertyLoad == true) return;
            単位 = "分";
            lblA.Content = lblA.Content.ToString().Replace('秒', '分');
            lblB.Content = lblB.Content.ToString().Replace('秒', '分');
            lblメール.Content = lblメール.Content.ToString().Replace('秒', '分');

            // Both sides of the conditional parse the same text; a break under 60 seconds is shown
            // as 1 minute.
            this.txtお昼時間.Text = (int.Parse(txtお昼時間.Text) / 60 == 0 ? 1 : int.Parse(txtお昼時間.Text) / 60).ToString();
            this.txt復帰時間.Text = (int.Parse(txt復帰時間.Text) / 60).ToString();
            if (txt終了前連絡からお昼終了までの時間.Text != "")
                this.txt終了前連絡からお昼終了までの時間.Text = (int.Parse(txt終了前連絡からお昼終了までの時間.Text) / 60).ToString();


        }

        /// <summary>
        /// Converts the boxes from minutes to seconds by multiplying by 60; for example, 5 becomes
        /// 300.
        /// </summary>
        private void radio秒単位_Checked(object sender, RoutedEventArgs e)
        {
            if (whenPropertyLoad == true) return;
            this.単位 = "秒";
            lblA.Content = lblA.Content.ToString().Replace('分', '秒');
            lblB.Content = lblB.Content.ToString().Replace('分', '秒');
            lblメール.Content = lblメール.Content.ToString().Replace('分', '秒');

            this.txtお昼時間.Text = (int.Parse(txtお昼時間.Text) * 60).ToString();
            this.txt復帰時間.Text = (int.Parse(txt復帰時間.Text) * 60).ToString();
            if (txt終了前連絡からお昼終了までの時間.Text != "")
                this.txt終了前連絡からお昼終了までの時間.Text = (int.Parse(txt終了前連絡からお昼終了までの時間.Text) * 60).ToString();
        }
        private void MainWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // While timer2 is running, every key press is swallowed and recorded in keyined.
            if (timer2 != null)
            {
                if (timer2.IsEnabled == true)
                {
                    keyined = true;
                    e.Handled = true;
                }
            }
        }

        private void btn実施_Click(object sender, RoutedEventArgs e)
        {
            PCをスリープさせる等の操作();
            message表示("");
        }

        private void MainWindow_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Dragging with the left button over anything except text boxes, buttons, check boxes
            // and combo boxes moves the window. For example, a press at (10,10) followed by a move
            // to (25,12) shifts it by 15 and 2.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Type t = e.Source.GetType();
                if (!(t == typeof(TextBox) ||
                      t == typeof(Button) ||
                      t == typeof(CheckBox) ||
                      t == typeof(ComboBox)))
                {
                    double x = e.GetPosition(this).X;
                    double y = e.GetPosition(this).Y;

                    this.Left += x - startDrag.X;
                    this.Top += y - startDrag.Y;
                }
            }

        }

        private void MainWindow_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                // Records the press point relative to the window as the drag anchor.
                startDrag = e.GetPosition(this);
            };

        }


        private void btnBeep_Click(object sender, RoutedEventArgs e)
        { 
            
            BeepMaker.beepMaker beepwin = BeepMaker.beepMaker.createBeepMaker();
            beepwin.Show();
            beepwin.Activate();
            // The builder is passed by ref, so the editor is able to assign a different builder to
            // Beepメロディ.
            beepwin.setBeep(ref Beepメロディ);
        }

        private void btnシンセ_Click(object sender, RoutedEventArgs e)
        {
                composerWin =MusicComposer.createMusicComposer(_log); 
                composerWin.Show();
                composerWin.Activate();
                // The editor gets the current mute flag and melody, and editCompletedMethod
                // receives its results.
                composerWin.setBeep(this.muteOff,this.syntheメロディ, this.editCompletedMethod);   
        }
        private void editCompletedMethod(Boolean muteOff,StringBuilder noteString)
        {
            // Replaces the synth melody with the editor's builder; プロパティセーブ later saves the new
            // text.
            this.muteOff = muteOff;
            syntheメロディ=noteString;

        }

        //常に手前に表示
        private void checkBox1_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked.Value throws if the box is indeterminate.
            this.Topmost = this.chk手前に表示.IsChecked.Value;
        }

        private void Expander_Expanded(object sender, RoutedEventArgs e)
        {
            this.expander1.SetValue(Expander.BorderThicknessProperty, new Thickness(1));
            this.expander1.SetValue(Expander.PaddingProperty, new Thickness(0, 0, 5, 10));
        }

        private void Expander_Collapsed(object sender, RoutedEventArgs e)
        {
            this.expander1.SetValue(Expander.BorderThicknessProperty, new Thickness(0));
            this.expander1.SetValue(Expander.PaddingProperty, new Thickness(0, 0, 5, 0));

            // After collapsing, the exit caption is refreshed and the popup is hidden, then
            // rescheduled with no delay.
            引き継ぎます文言要否();
            popPause();
            popRestart();
        }

        private void Expander_Loaded(object sender, RoutedEventArgs e)
        { 
        }

        private void btnReset_MouseEnter(object sender, MouseEventArgs e)
        {
            // Runs any pending break-length check first so empty text is not parsed, then shows
            // when a reset made now would end.
            if (t != null && t.IsEnabled) numChk(t, EventArgs.Empty);
            this.tip到達時刻.Text = DateTime.Now.AddSeconds(お昼秒数).
                ToString("リセットした場合の現在を開始時刻とした場合の到達時刻 HH:mm:ss");
        }

        private void 復帰時間_MouseEnter(object sender, MouseEventArgs e)
        {
            // The tooltip counts the resume time from the current start time, not from now.
            this.tip復帰時刻.Text = 開始時刻.AddSeconds(復帰秒数).ToString("復帰時刻 HH:mm:ss");
        }

        private void txt終了前連絡からお昼終了までの時間_MouseEnter(object sender, MouseEventArgs e)
        {
            // The tooltip shows the notice time as the current end minus the notice offset.
            this.txt終了前連絡からお昼終了までの時間.ToolTip = 
                終了時刻.Subtract(System.TimeSpan.FromSeconds(連絡秒数)).ToString("連絡時刻 HH:mm:ss");
        }

        private void chk起動時_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The caption works as a two-state switch. The first click shows hour, minute and second
        /// combos set to the current end and starts a 14-second timeout. セット parses the chosen
        /// time, sets it as the end and recalculates the notice time.
        /// </summary>
        private void btn変更_Click(object sender, RoutedEventArgs e)
        {
            switch (this.btn変更.Content.ToString())
            {
                case 終了時刻変更ボタン表示:
                    this.btn変更.Content =  "セット";

                    //最初はからっぽ
                    if (comboBox1.Items.Count == 0)
                    {
                        DateTime now = DateTime.Now;
                        // Hours are listed from the hour of the first opening to 23, and the list
                        // is built only once.
                        for (int i = now.Hour; i < 24; i++)
                        {
                            comboBox1.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = i.ToString("00") });

                        }
                        for (int i = 0; i < 60; i++)
                        {
                            comboBox2.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = i.ToString("00") });
                            comboBox3.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = i.ToString("00") });

                        }
                    } 
                    //デフォルト値は現在の終了時刻
                    this.comboBox1.Text = this.終了時刻.Hour.ToString("00");
                    this.comboBox2.Text =  this.終了時刻.Minute.ToString("00");
                    this.comboBox3.Text =  this.終了時刻.Second.ToString("00");
                    this.lbl終了.Visibility = System.Windows.Visibility.Hidden;
                    this.comboBox1.Visibility = System.Windows.Visibility.Visible;
                    this.comboBox2.Visibility = System.Windows.Visibility.Visible;
                    this.comboBox3.Visibility = System.Windows.Visibility.Visible;
                    時刻変更タイムアウト処理();

                    break;
                case "セット":

                    this.btn変更.Content = 終了時刻変更ボタン表示;
                    // A time-only string parses to today's date at that time; for example
                    // "13:05:00" means 13:05:00 today.
                    this.終了時刻 = DateTime.Parse(this.comboBox1.Text + ":" + this.comboBox2.Text + ":" + this.comboBox3.Text);
                    this.lbl終了.Content = "終了時刻：" + 終了時刻.ToString("HH:mm:ss");
                    this.comboBox1.Visibility = System.Windows.Visibility.Hidden;
                    this.comboBox2.Visibility = System.Windows.Visibility.Hidden;
                    this.comboBox3.Visibility = System.Windows.Visibility.Hidden;
                    this.lbl終了.Visibility = System.Windows.Visibility.Visible;
                    // The notice time follows the new end, so the notice offset is kept.
                    this.連絡時刻 = 終了時刻.Subtract(System.TimeSpan.FromSeconds(this.連絡秒数));

                    break;
            }
        }


        /// <summary>
        /// Creates t4 once. After 14 seconds it reverts the display to the end-time label without
        /// applying the combo values; a timer already running keeps going.
        /// </summary>
        private void 時刻変更タイムアウト処理()
        {
            if (!checkthreadOn4)
            {
                keyinWait4 = System.TimeSpan.FromMilliseconds(14000);
                t4 = new System.Windows.Threading.DispatcherTimer();
                t4.Tick +=
                    new System.EventHandler((sender, e) =>
                        {
                            t4.Stop();
                            btn変更.Content = 終了時刻変更ボタン表示;
                            this.comboBox1.Visibility = System.Windows.Visibility.Hidden;
                            this.comboBox2.Visibility = System.Windows.Visibility.Hidden;
                            this.comboBox3.Visibility = System.Windows.Visibility.Hidden;
                            this.lbl終了.Visibility = System.Windows.Visibility.Visible;
                        }
                     );
                checkthreadOn4 = true;
            }
            t4.Interval = keyinWait4;
            if (t4.IsEnabled == false) t4.Start(); 
        }



        private void combo_Click(object sender, RoutedEventArgs e)
        {
            // Clicking a combo calls the timeout setup again.
            時刻変更タイムアウト処理();
        }



        private void txt終了前連絡からお昼終了までの時間_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shows the notice offset with the current unit, for example "（5分前）".
            this.lbl何秒前に.Content = "（" + ((TextBox)e.Source).Text + 単位 + "前）";
        }

        /// <summary>
        /// Fetches the storyboard, saves popGrid's z-index and builds a new popup timer. Each tick
        /// changes the slogan unless the mouse is over the window. The first tick also starts the
        /// storyboard, raises and shows the grid, and takes focus after saving the previous focus
        /// owner.
        /// </summary>
        private void popInitialize()
        {
            popStoryBoard = (Storyboard)popGrid.Resources["popStoryBoard"];
            savedZindex = Panel.GetZIndex(popGrid);


            popGrid.Focusable = true; 

            if (popStartTimer != null) popStartTimer.Stop();
            popStartTimer = new DispatcherTimer();
            popStartTimer.Tick += new EventHandler(delegate(object sender, EventArgs e)
            {
                if (!this.IsMouseOver)
                {


                    popStringChange();


                    // Post-increment makes this true only on the first tick after
                    // popDisplayWithDelay reset the count.
                    if (tickCount++ == 0)
                    {
                        popStoryBoard.Begin();

                        //前に表示する
                        Panel.SetZIndex(popGrid, 99);
                        //有効化
                        popGrid.IsEnabled = true;
                        popGrid.Visibility = Visibility.Visible;
                        savedFocus = Keyboard.FocusedElement;
                        popGrid.Focus();


                    }
                    // After the first tick, slogans rotate every six seconds.
                    popStartTimer.Interval = TimeSpan.FromSeconds(6);
                }

            });
            popInitialized = true;

            // The first popup is scheduled six seconds after initialisation.
            popDisplayWithDelay(6);
        }

        private void window_MouseLeave(object sender, MouseEventArgs e)
        { 
            // Leaving an active window schedules the popup four seconds later, but only if popups
            // are allowed and set up.
            if (this.IsActive && popAllow && popInitialized)
                    popDisplayWithDelay(4);
        }

        private void popGrid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering over the popup hides it.
            if (popInitialized)
                popPause();
        }

        /// <summary>
        /// Stops the popup timer and storyboard, puts the grid back at its saved z-index, hides and
        /// disables it, and returns focus to the saved element.
        /// </summary>
        private void popPause()
        {
            if (popInitialized)
            {
                popStartTimer.Stop();
                //裏に表示する
                Panel.SetZIndex(popGrid, savedZindex);
                popGrid.IsEnabled = false;
                popGrid.Visibility = Visibility.Hidden;
               
                popStoryBoard.Stop();
                 
                Keyboard.Focus(savedFocus);
            } 
        }
        private void popRestart()
        {
            // A delay of zero brings the popup back at the next dispatcher opportunity.
            if (popInitialized)
                popDisplayWithDelay(0);
        }

        /// <summary>
        /// If the popup timer is idle, it rebuilds the slogan list from the three boxes, skipping
        /// blank ones, records the longest length, resets the rotation and starts the timer. If the
        /// timer is already running, only the interval changes.
        /// </summary>
        private void popDisplayWithDelay(int secOfDelay)
        { 
            if (popAllow)
            {
                popStartTimer.Interval = TimeSpan.FromSeconds(secOfDelay);
                if (!popStartTimer.IsEnabled)
                {
                    listPopString.Clear();
                    if (this.txt標語１.Text.Trim() != "") listPopString.Add(this.txt標語１.Text);
                        if (this.txt標語２.Text.Trim() != "") listPopString.Add(this.txt標語２.Text);
                        if (this.txt標語３.Text.Trim() != "") listPopString.Add(this.txt標語３.Text);

                        maxPopLength = 0;
                        foreach(String str1 in listPopString)
                        {
                            if(str1.Length>maxPopLength)
                            maxPopLength =str1.Length;
                        }  

                    dial = 0;
                    tickCount = 0;
                    popStartTimer.Start();
                }
            }
        }
        /// <summary>
        /// Pads each slogan with full-width spaces to the longest length and adds a "." so every
        /// text has the same width. For example, slogans of lengths 3 and 5 give the shorter one 2
        /// spaces. The index wraps to 0 after the last slogan.
        /// </summary>
        private void popStringChange()
        {
            if (listPopString.Count != 0)
            {
                

                this.txtPopString.Text = listPopString[dial] +
                    new string('　', maxPopLength-listPopString[dial].Length)+ "."; 

                if (dial < listPopString.Count - 1) { dial += 1; } else { dial = 0; }
            }
            else
            {
                // With no slogans the maximum length is 0, so the text is a single full-width
                // space.
                this.txtPopString.Text = new string('　', maxPopLength + 1);
            }
        }

        private void chk起動時_MouseEnter(object sender, MouseEventArgs e)
        {
            this.chk起動時.ToolTip = "プログラム開始時にスリープなどの実施可否を応答付きメッセージで確認する";
        }

        private void MainWindow_Deactivated(object sender, EventArgs e)
        { 
            // A window that is not on top hides its popup when it loses focus;
            // MainWindow_Activated brings it back immediately.
            if (!this.Topmost)
            {
                popPause();
            }
        }

        private void MainWindow_Activated(object sender, EventArgs e)
        {
            popRestart();
        }

  

        private void message表示(String m)
        {
            if (m != "")
            {
                // Prefixes the time without zero padding, for example 9:5:3; an empty argument
                // clears the display.
                this.txt結果表示.Text = String.Format("{0}:{1}:{2} {3}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, m);
            }
            else
            {
                this.txt結果表示.Text = "";
            } 
        }
    }
}
