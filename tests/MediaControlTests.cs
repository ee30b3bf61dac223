using System.IO;
using System.Threading;
using MediaControl;
using Util;
using Xunit;

// MediaControl1 and MuteRouting keep their state in static fields, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class MediaControlTests
    {
        // Plays as Window1 does at the end of lunch, registers the exit method after play, and
        // returns the log once that method has run.
        private static string playAndWaitForExit(bool beep, string beepMelody, bool synthe, string syntheMelody, out int runs)
        {
            string logFile = Path.GetTempFileName();
            Log log = new Log(logFile);
            int count = 0;
            ManualResetEvent ran = new ManualResetEvent(false);
            MediaControl1.play(beep, synthe, beepMelody, syntheMelody, false, log);
            MediaControl1.regProgram終了(() => { Interlocked.Increment(ref count); ran.Set(); });
            Assert.True(ran.WaitOne(10000), "the registered exit method did not run");
            Thread.Sleep(500);
            runs = count;
            log.Close();
            return File.ReadAllText(logFile);
        }

        [Fact]
        public void exitRunsOnceAfterBeepAndSyntheEnded()
        {
            int runs;
            string log = playAndWaitForExit(true, "440/100,880/50", true, "C4/100 E4/100", out runs);
            Assert.Contains("ビープ終了", log);
            Assert.Contains("シンセ終了", log);
            Assert.Equal(1, runs);
        }

        [Fact]
        public void badSyntheTokenEndsThroughFailedAndStillExits()
        {
            int runs;
            string log = playAndWaitForExit(false, "", true, "C4/100 X9 E4", out runs);
            Assert.Contains("at char offset 7", log);
            Assert.Contains("シンセエラー終了", log);
        }

        // Beep on with the empty melody the beep editor saves when every row is blank.
        [Fact]
        public void emptyBeepMelodyPlaysNoNoteAndExits()
        {
            int runs;
            string log = playAndWaitForExit(true, "", false, "", out runs);
            Assert.Contains("ビープ終了", log);
            Assert.Equal(1, runs);
        }

        // An entry with no number or no length is played as the beep editor sets such a row
        // (37 Hz, 1 ms), and the beep still ends.
        [Fact]
        public void malformedBeepEntriesStillEndTheBeep()
        {
            int runs;
            string log = playAndWaitForExit(true, "440/50,abc,880,x/y", false, "", out runs);
            Assert.Contains("ビープ終了", log);
            Assert.Equal(1, runs);
        }
    }
}
