using System;
using Petzold.Midi;
using System.Threading;
using Util;

namespace MediaControl {
    public static class MediaControl1 {
        private static MidiStringPlayer player = null;
        private static bool beepInProgress = false;
        private static exitMain _callbackExitMethod = null;
        private static Log log = null;
        private static int soundCount = 0;
        private static String[] noteTable;
        private static String[] note1;
        private static bool allready = false;

        public static void play(bool? beep, bool? synthe, string beepMerody, string syntheMerody, bool muteoff, Log log) {  // 音の再生
            MediaControl1.log = log;
            MediaControl1.beepInProgress = (bool)beep;
            soundCount = 0;
            Thread thread = null;

            if ((bool)beep && beep != null) {
                soundCount++;
                thread = new System.Threading.Thread(beep_thread);
                noteTable = beepMerody.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                thread.Name = "beepThread";
                thread.Start();
            }
            if (synthe.GetValueOrDefault() && synthe != null && syntheMerody != "") {
                allready = false;
                soundCount++;
                if (muteoff) Mute.MuteRouting.muteOff(); // ミュートループをオフにする。
                // The player is reused across calls, so its handlers are attached once, when it is made.
                if (player == null) {
                    player = new MidiStringPlayer();
                    player.Ended += OnMidiStringPlayerEnded;
                    player.Failed += OnMidiStringPlayerFailed;
                }
                player.MidiString = syntheMerody;
                player.Play();
            }
        }

        private static void OnMidiStringPlayerEnded(object sender, EventArgs args) {
            // Guards against handling Ended more than once per play; allready is reset to false
            // each time a synthesizer melody starts.
            if (!allready) {
                Mute.MuteRouting.muteOn();
                Interlocked.Decrement(ref soundCount);
                log.WriteLine("シンセ終了");
                endOfSound();
                allready = true;
            }
        }
        private static void OnMidiStringPlayerFailed(object sender, MidiStringPlayerFailedEventArgs args) {
            log.WriteLine(args.Error + " in synthe token at char offset " + args.Index);
            Mute.MuteRouting.muteOn();
            Interlocked.Decrement(ref soundCount);
            log.WriteLine("シンセエラー終了");
            endOfSound();
        }

        public static void regProgram終了(exitMain callbackExitMethod) { // サウンド終了時のメソッドを登録 ビープ終了、シンセ終了のイベントがある度に、プログラムの終了メソッドを呼び出す
            _callbackExitMethod = callbackExitMethod;
            // Checks right away, so if every sound has already ended before registration, the exit
            // routine still runs.
            endOfSound();
        }
        private static void endOfSound() {
            if (_callbackExitMethod != null && soundCount <= 0) { // サウンドが終了したら、プログラムを終了する。
                _callbackExitMethod();
            }
        }

        private static void beep_thread(){
            {
                // Each entry is "tone/length", for example "440/200" gives 440 Hz for 200 ms. A part
                // that is missing or not a number reads as 0, so it is clamped below to 37 Hz or 1 ms
                // as the beep editor sets such a row.
                for (int i = 0; i < noteTable.Length; i++) {
                    String str = noteTable[i];
                    note1 = str.Split('/');
                    int.TryParse(note1[0], out int note1tone);
                    int.TryParse(note1.Length > 1 ? note1[1] : "", out int note1length);
                    // Clamps the tone to 37..20000 and the length to 1..30000 before the call to
                    // Console.Beep.
                    if (note1tone < 37)note1tone = 37;
                    if (note1tone > 20000) note1tone = 20000;
                    if (note1length < 1) note1length = 1;
                    if (note1length > 30000) note1length = 30000;
                    Console.Beep(note1tone, note1length);
                }
            }
            // Runs on the beep thread beside the synthesizer handlers, so the count is decremented
            // atomically; soundCount reaching zero is what triggers the exit routine.
            Interlocked.Decrement(ref soundCount);
            log.WriteLine("ビープ終了");
            endOfSound();
        }


    }
    public delegate void exitMain();
}
