/*
 * Edits a list of beeps held in the caller's StringBuilder as comma-separated "frequency/duration"
 * entries. setBeep parses the builder into one row of text boxes per entry under a header row,
 * then adds ten blank rows. Focus events highlight the current row. The play buttons clamp values
 * before calling Console.Beep. OK rewrites the same builder from the rows. Callers get the one
 * shared window from createBeepMaker and must call setBeep before using any button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Text;

namespace BeepMaker {
	/// <summary>
	/// beepMaker.xaml の相互作用ロジック
	/// </summary>
	public partial class beepMaker : Window {
		//呼出しもとのStringBuilderを取得し、そこに書き込む(弾いた音を出力する)
		//閉じる時にはローカルのStringBuilderに出力してwindowを閉じる
		//電話番号帳のような行の出し方にして最後に行追加

		private StringBuilder notestring;
		/// <summary>
		/// Entries split from the builder, each expected to be "frequency/duration".
		/// </summary>
		private string[] notes;
		/// <summary>
		/// Shared instance; it is set back to null when the window closes.
		/// </summary>
		private static beepMaker beepWin;
		/// <summary>
		/// All callers share one window until it is closed.
		/// </summary>
		public static beepMaker createBeepMaker(){
			// The first call creates the window, and later calls return the same one until it is
			// cleared.
			if(beepWin == null){
				beepWin = new beepMaker();
			}
			return beepWin;
		}

		/// <summary>
		/// Private, so the only way to create the window is through createBeepMaker.
		/// </summary>
		private beepMaker(){
			this.InitializeComponent();
		}
		
		public void setTopMode(bool onOff){
			this.Topmost = onOff;
		}
		
		/// <summary>
		/// Row currently highlighted, plus its background before highlighting so the colour can be
		/// restored.
		/// </summary>
		StackPanel saveCurrentStack;
		Brush	   saveColur;
		
		public void setBeep(ref StringBuilder noteString){
			// The field holds the caller's builder object itself, so the OK button's rewrite is
			// visible to the caller.
			this.notestring = noteString;	//コピーされた参照を受け取る
			// For example "440/200,,880/100" gives two entries, because empty entries are dropped.
			this.notes = this.notestring.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			this.Topmost = true;
			//ラベルのサイズを取る
			Size n1 = this.labelPanel.Children[0].RenderSize;
			double wW1 = n1.Width;
			Size n2 = this.labelPanel.Children[1].RenderSize;
			double wW2 = n2.Width;
			Size n3 = this.labelPanel.Children[2].RenderSize;
			double wW3 = n3.Width;

			//parentPanelの内容を１度（行見出し・周波数・時間をのぞいて）クリアする。
			for(int i = this.parentPanel.Children.Count-1; i > 0; i--){
				// Removing from the end down to index 1 keeps the header at index 0 and avoids
				// shifting indexes.
				this.parentPanel.Children.RemoveAt(i);
			}
			// Declared outside the loop so the blank rows continue the numbering after the last
			// entry.
			int row = 0;
			//行追加
			saveColur = null;
			// The old rows were removed, so the old highlight state no longer applies.
			saveCurrentStack = null;
			for( ; row < notes.Length; row++){
				StackPanel s1 = new StackPanel();
				s1.Orientation = Orientation.Horizontal;
				s1.Background = Brushes.White;
				
				// The row number is read-only and skipped by Tab, so the keyboard moves only
				// between frequency and duration.
				s1.Children.Add(new TextBox() { 
				                Width = wW1, 
				                Text = (row+1).ToString(), 
				                Background = Brushes.Transparent, //背景色が透明         
				                HorizontalContentAlignment = HorizontalAlignment.Center,  //横位置の指定                                   
				                IsReadOnly = true, //読み込み専用の有効化  
					            IsTabStop = false 
				              });

				// The frequency is the text before '/', and the duration cell below takes the text
				// after it.
				s1.Children.Add(new TextBox() { 
				                Width = wW2, 
				                Text = notes[row].Split('/')[0],
				                Background = Brushes.Transparent, //背景色が透明
				                HorizontalContentAlignment = HorizontalAlignment.Center   //横位置の指定
				              });
				s1.Children.Add(new TextBox() { 
				                Width = wW3, 
				                Text = notes[row].Split('/')[1],
				                Background = Brushes.Transparent, //背景色が透明
				                HorizontalContentAlignment = HorizontalAlignment.Center   //横位置の指定
				              });
				this.parentPanel.Children.Add(s1);
				}
			//一番最後に空行を10行追加
				for(int blankRow = row; blankRow < row + 10; blankRow++){
					
					// With three entries, the blank rows are numbered 4 to 13.
					StackPanel s2 = new StackPanel();
					s2.Orientation = Orientation.Horizontal;
					s2.Background = Brushes.White;
					s2.Children.Add(new TextBox() {
					                Width = wW1, 
					                Text = (blankRow+1).ToString(), 
					                Background = Brushes.Transparent, //背景色が透明         
					                HorizontalContentAlignment = HorizontalAlignment.Center,  //横位置の指定                                   
					                IsReadOnly = true, //読み込み専用の有効化  
					                IsTabStop = false 
					              });

					s2.Children.Add(new TextBox() { 
					                Width = wW2, 
					                Background = Brushes.Transparent, //背景色が透明
					                HorizontalContentAlignment = HorizontalAlignment.Center   //横位置の指定
					              });
					s2.Children.Add(new TextBox() { 
					                Width = wW3, 
					                Background = Brushes.Transparent, //背景色が透明
					                HorizontalContentAlignment = HorizontalAlignment.Center   //横位置の指定
					              });
					this.parentPanel.Children.Add(s2);
				}
				//*****パネルの中に追加された子供要素(スタックパネル)を全部取り出しイベント追加
				foreach(StackPanel rowPanel in parentPanel.Children){
					// GotFocus bubbles up from a row's text boxes to the row panel, and that
					// drives the highlighting.
					rowPanel.GotFocus += row_gotFocus;
					rowPanel.LostFocus += row_lostFocus;
				}
				this.parentPanel.TextInput += cell_input;
		}
		//データ入力の時のイベント
		void cell_input(object sender, TextCompositionEventArgs e){
			StackPanel s1 = (e.Source as TextBox).Parent as StackPanel;
			StackPanel lastRow = parentPanel.Children[parentPanel.Children.Count-1] as StackPanel;
		}
		//行がフォーカスを得た時のイベント
		void row_gotFocus(object sender, RoutedEventArgs e){
			// On the first focus, remember the row and its colour, then highlight it.
			if(saveCurrentStack == null){
				saveCurrentStack = (e.Source as TextBox).Parent as StackPanel;
				saveColur = saveCurrentStack.Background;
				saveCurrentStack.Background = Brushes.LightCyan;
			}
			else{
				//同じ行の場合はなにもしない
				if(saveCurrentStack != (e.Source as TextBox).Parent as StackPanel){
					// Restore the previous row's colour before moving the highlight; refocusing
					// the same row changes nothing.
					saveCurrentStack.Background = saveColur;
					saveCurrentStack = (e.Source as TextBox).Parent as StackPanel;
					saveCurrentStack.Background = Brushes.LightCyan;
				}
			}
		}
		
		//行がフォーカスを失った時のイベント
		void row_lostFocus(object sender, RoutedEventArgs e){
		}
		
		//キャンセルボタン
		void button3_Click(object sender, RoutedEventArgs e){
			// Clearing the instance makes the next createBeepMaker call build a fresh window.
			beepWin = null;
			this.Close();
		}
		// The title-bar close button clears the shared instance too.
		protected override void OnClosed(EventArgs e){
			base.OnClosed(e);
			// The instance is cleared only if it is still this window, so a newer instance is left
			// alone.
			if(beepWin == this){
				beepWin = null;
			}
		}
		//OKボタン
		void button4_Click(object sender, RoutedEventArgs e){
			// Empties the caller's builder in place, then rebuilds it from rows 1 onward, skipping
			// the header.
			this.notestring.Length = 0;
			for(int i = 1; i < parentPanel.Children.Count; i++){
				StackPanel s1 = parentPanel.Children[i] as StackPanel;
				TextBox t1 = s1.Children[1] as TextBox;
				// The first row with a blank frequency ends the output, so rows after a gap are
				// dropped.
				if(t1.Text.Trim() == "") break;
				this.notestring.Append((s1.Children[1] as TextBox).Text.Trim() + "/" + (s1.Children[2] as TextBox).Text.Trim());
				this.notestring.Append(",");
			}
			if(notestring.Length > 0){
				// Drops the trailing comma: "440/200,880/100," becomes "440/200,880/100".
				notestring.Length -= 1;
			}
			beepWin = null;
			this.Close();
		}
		//鳴らすボタン
		void button1_Click(object sender, RoutedEventArgs e){
			// Clamping first means the parses below see in-range numbers, and a blank duration
			// next to a filled frequency becomes "1".
			upperLowerCheck();
			if(saveCurrentStack != null){
				// Nothing plays unless the selected row has both cells filled.
				if((saveCurrentStack.Children[1] as TextBox).Text.Trim() == "" ) return;
				if((saveCurrentStack.Children[2] as TextBox).Text.Trim() == "" ) return;
				uint n1 = uint.Parse((saveCurrentStack.Children[1] as TextBox).Text);
				uint n2 = uint.Parse((saveCurrentStack.Children[2] as TextBox).Text);
				// Console.Beep blocks until the tone ends, so the window stops responding for the
				// whole duration.
				Console.Beep((int)n1, (int)n2);
			}
			else{
				lbl表示.Content = "行を１つ選択して下さい";
			}
		}
		//続けて鳴らすボタン
		void button2_Click(object sender, RoutedEventArgs e){
			upperLowerCheck();
			// Plays the rows in order and stops at the first blank frequency.
			for(int i = 1; i < parentPanel.Children.Count; i++){
				StackPanel s1 = parentPanel.Children[i] as StackPanel;
				TextBox t1 = s1.Children[1] as TextBox;
				if(t1.Text.Trim() == "") return;
				uint n1 = uint.Parse((s1.Children[1] as TextBox).Text);
				uint n2 = uint.Parse((s1.Children[2] as TextBox).Text);
				Console.Beep((int)n1, (int)n2);
			}
		}
		//周波数・過多のチェック
		private void upperLowerCheck(){
			// Frequencies are kept in 37–20000 and durations in 1–30000, and non-numeric text
			// becomes the minimum. For example "10" becomes "37", and "abc" in the duration cell
			// becomes "1". Rows with a blank frequency are skipped.
			for(int i = 1; i < parentPanel.Children.Count; i++){
				StackPanel s1 = parentPanel.Children[i] as StackPanel;
				if((s1.Children[1] as TextBox).Text.Trim() == "") continue;
				string strt1 = (s1.Children[1] as TextBox).Text;
				string strt2 = (s1.Children[2] as TextBox).Text;
				int parsed;
				if(!int.TryParse(strt1, out parsed)){
					(s1.Children[1] as TextBox).Text = "37";
				}
				else{
					if(int.Parse(strt1) < 37){
						(s1.Children[1] as TextBox).Text = "37";
					}
					if(int.Parse(strt1) > 20000){
						(s1.Children[1] as TextBox).Text = "20000";
					}
				}	
				if(!int.TryParse(strt2, out parsed)){
					(s1.Children[2] as TextBox).Text = "1";
				}
				else{
					if(int.Parse(strt2) < 1){
						(s1.Children[2] as TextBox).Text = "1";
					}
					if(int.Parse(strt2) > 30000){
						(s1.Children[2] as TextBox).Text = "30000";
					}
				}	
			}
		}
	}
}
