/*
 * A WPF dialog for editing a melody string, kept as a single instance in a static field that every
 * close path clears. The caller passes a mute flag, a StringBuilder of notes and a callback. The
 * user plays the text through a MidiStringPlayer, and Done writes it back into that same
 * StringBuilder before calling the callback. Ticking the checkbox unmutes audio for playback, and
 * ending, failing, stopping or closing mutes it again.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Mute;
using Petzold.Midi;
using Util;

namespace MusicCompose {
    public delegate void dgEditCompletedDeligate(bool muteOff, StringBuilder noteString);
    public partial class MusicComposer : Window {
        private Log log;
        private MidiStringPlayer _player;
        private StringBuilder _notestring;
        private bool _muteOff;
        private dgEditCompletedDeligate _editCompletedDeligate;
        private static MusicComposer composerWin;
        private MusicComposer(Log log) {
			InitializeComponent();
			this.log = log;
            _player = new MidiStringPlayer();
            _player.Ended += OnMidiStringPlayerEnded;
            _player.Failed += OnMidiStringPlayerFailed;
        }

        /// <summary>
        /// If a window already exists it is returned as is, and the log argument is not used.
        /// </summary>
        public static MusicComposer createMusicComposer(Log log) {
            if (composerWin == null) {
                composerWin = new MusicComposer(log);
            }
            return composerWin;
        }

        /// <summary>
        /// Call this before the window is shown: Done dereferences the StringBuilder and the
        /// callback stored here.
        /// </summary>
        public void setBeep(bool muteOff, StringBuilder noteString, dgEditCompletedDeligate editCompletedDeligate) {
            this.Topmost = true;
            _muteOff = muteOff;
            muteOnOff.IsChecked = _muteOff;
            _notestring = noteString;
            txtbox.Text = _notestring.ToString();
            _editCompletedDeligate = editCompletedDeligate;
        }

        void OnTextBoxTextChanged(object sender, TextChangedEventArgs args) {
            errorTextBlock.Text = "";
        }

        void playButton_Click(object sender, RoutedEventArgs e) {
            if (muteOnOff.IsChecked == true) {
                Mute.MuteRouting.muteOff();
            }
            playButton.IsEnabled = false;
            stopButton.IsEnabled = true;
			_player.MidiString = txtbox.Text;
			_player.Play();
		}

        void stopButton_Click(object sender, RoutedEventArgs e) {
            _player.Stop();
            stopButton.IsEnabled = false;
            playButton.IsEnabled = true;
            Mute.MuteRouting.muteOn();
        }

        void completeButton_Click(object sender, RoutedEventArgs e) {
            _player.Stop();
            // The caller's StringBuilder is cleared and refilled in place, so the caller sees the
            // edit through its own reference.
            _notestring.Length = 0;
            _notestring.Append(txtbox.Text);
            _muteOff = (bool)muteOnOff.IsChecked;
            _editCompletedDeligate(_muteOff, _notestring);
            composerWin = null;
            this.Close();
        }

        void cancelButton_Click(object sender, RoutedEventArgs e) {
            _player.Stop();
            composerWin = null;
            this.Close();
        }

        protected override void OnClosed(EventArgs e) {
            base.OnClosed(e);
            // However the window closes (Done, Cancel or the title bar), a melody still playing is
            // stopped and audio unmuted for it is muted again.
            _player.Stop();
            Mute.MuteRouting.muteOn();
            // The static field is cleared only while it still refers to this window, so a field
            // that points elsewhere is left alone.
            if (composerWin == this) {
                composerWin = null;
            }
        }

        void OnMidiStringPlayerEnded(object sender, EventArgs args) {
            Mute.MuteRouting.muteOn();
            playButton.IsEnabled = true;
            completeButton.IsEnabled = true;
        }

        void OnMidiStringPlayerFailed(object sender, MidiStringPlayerFailedEventArgs args) {
            Mute.MuteRouting.muteOn();
            // The caret moves to the failing token's offset, and Done is disabled until a later
            // play ends normally.
            errorTextBlock.Text = args.Error + " in token at offset " + args.Index;
            txtbox.CaretIndex = args.Index;
            playButton.IsEnabled = true;
            completeButton.IsEnabled = false;
            txtbox.Focus();
        }

    }
}
