// Stand-in for the Petzold.Midi library, which plays a melody string on the MIDI device.
// The device is not rebuilt, so this player makes no sound. The rest is done for real: it reads
// the notation, lets each note and rest take its time on a worker thread, and raises Ended or
// Failed through the SynchronizationContext that was current when Play() was called.
// Notation: tokens separated by spaces; a note letter C D E F G A B, an optional # or b, an octave
// digit, and an optional /milliseconds (500 when left out), e.g. "C4 E4/250 G4 C5/1000";
// R is a rest, with the same optional length.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

namespace Petzold.Midi {
    public class MidiStringPlayerFailedEventArgs : EventArgs {
        public MidiStringPlayerFailedEventArgs(string error, int index) {
            Error = error;
            Index = index;
        }

        public string Error { get; private set; }

        // Char offset of the token that failed in MidiString.
        public int Index { get; private set; }
    }

    public class MidiStringPlayer {
        private const int defaultLength = 500;
        private static readonly Regex token = new Regex(@"\S+");
        private static readonly Regex note = new Regex(@"^(?:[A-G][#b]?[0-9]|R)(?:/([0-9]+))?$");
        // Set by Stop() to end the play that owns it.
        private ManualResetEvent stopEvent;

        public string MidiString { get; set; }
        public event EventHandler Ended;
        public event EventHandler<MidiStringPlayerFailedEventArgs> Failed;

        public void Play() {
            Stop();
            SynchronizationContext context = SynchronizationContext.Current;
            ManualResetEvent stop = new ManualResetEvent(false);
            stopEvent = stop;

            // The whole string is read before anything plays.
            List<int> lengths = new List<int>();
            MidiStringPlayerFailedEventArgs failure = null;
            foreach (Match m in token.Matches(MidiString ?? "")) {
                Match n = note.Match(m.Value);
                int length = defaultLength;
                if (!n.Success || (n.Groups[1].Success && !int.TryParse(n.Groups[1].Value, out length))) {
                    failure = new MidiStringPlayerFailedEventArgs("Cannot read \"" + m.Value + "\"", m.Index);
                    break;
                }
                lengths.Add(length);
            }

            Thread worker = new Thread(() => {
                if (failure != null) {
                    raise(context, stop, () => Failed?.Invoke(this, failure));
                    return;
                }
                foreach (int length in lengths) {
                    if (stop.WaitOne(length)) return;
                }
                raise(context, stop, () => Ended?.Invoke(this, EventArgs.Empty));
            });
            worker.IsBackground = true;
            worker.Start();
        }

        public void Stop() {
            if (stopEvent != null) stopEvent.Set();
        }

        // A play stopped before its event is delivered raises nothing.
        private static void raise(SynchronizationContext context, ManualResetEvent stop, Action handler) {
            SendOrPostCallback deliver = state => {
                if (!stop.WaitOne(0)) handler();
            };
            if (context == null) deliver(null);
            else context.Post(deliver, null);
        }
    }
}
