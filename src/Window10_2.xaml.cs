/*
 * Edits the records in lst one at a time, with rec_no as the current index. Load copies a record
 * into the labels, text boxes and radio buttons, and Save writes the controls back into the same
 * record. The arrow buttons save, slide the labels, move rec_no by one and reload. The register
 * button and Enter both save and close with DialogResult true. Keypad buttons build textBox1's
 * text, and the radio buttons set the highlight colour that is stored in EColor.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace BloodTest
{
	//------------------------------------------
	// 入力ウィンドウ
	//------------------------------------------
	/// <summary>
	/// Window10_2.xaml の相互作用ロジック
	/// </summary>
	public partial class Window10_2 : Window
	{
		// レコード参照用
		public MainWindow mainWindow;   // 参照用
		/// <summary>
		/// Index into lst of the record on screen. Load and Save index lst directly, so lst must
		/// already hold an element at this index when the window loads.
		/// </summary>
		public int rec_no;

		public List<Window10.Book> lst = new();

		public Window10_2()
		{
			InitializeComponent();
		}

		//------------------------------------------
		// Ｌｏａｄｅｄイベント
		//------------------------------------------
		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// Any value of 1 or less becomes 1, so the window opens at index 1 or later.
			if( rec_no <= 1 ){
				rec_no = 1;
			}
			Load();
		}

		//------------------------------------------
		// 登録
		//------------------------------------------
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Save();
			this.DialogResult = true;
		}

		//------------------------------------------
		// ０　～　９
		//------------------------------------------
		private void Btn_Click(object sender, RoutedEventArgs e)
		{
			string s = textBox1.Text;
			string a = "";
			// An unmatched sender leaves a empty, so the text is unchanged.
			if( sender == btn0) a = "0";
			if( sender == btn1) a = "1";
			if( sender == btn2) a = "2";
			if( sender == btn3) a = "3";
			if( sender == btn4) a = "4";
			if( sender == btn5) a = "5";
			if( sender == btn6) a = "6";
			if( sender == btn7) a = "7";
			if( sender == btn8) a = "8";
			if( sender == btn9) a = "9";
			textBox1.Text = s + a;
		}

		//------------------------------------------
		// Ｃ
		//------------------------------------------
		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			textBox1.Text = "";
		}

		//------------------------------------------
		// [－]、[＋]、[±]
		//------------------------------------------
		private void Button_Click_2(object sender, RoutedEventArgs e)
		{
			string a = "";
			if( sender == btn10) a = "[－]";
			if( sender == btn11) a = "[＋]";
			if( sender == btn12) a = "[±]";
			// Replaces the whole text rather than appending, so a sign marker always stands alone.
			textBox1.Text = a;
		}

		//------------------------------------------
		// ．
		//------------------------------------------
		private void BtnP_Click(object sender, RoutedEventArgs e)
		{
			string s = textBox1.Text;
			textBox1.Text = s + ".";
		}

		//------------------------------------------
		// ←
		//------------------------------------------
		private void Button_Click11(object sender, RoutedEventArgs e)
		{
			Save();
			// Stops at index 1 with a beep, matching the lower bound set in Window_Loaded.
			if( rec_no <=1 ){
				Win32Class.ErrBeep();
				return;
			}

			// label10 and label20 keep the outgoing record's text while label11 and label21 slide
			// in with the new one.
			label10.Content = lst[rec_no].検査項目;
			label20.Content = lst[rec_no].基準範囲;

			// Flushes pending layout and rendering so the old text appears before the animation
			// starts.
			DoEvents();
			var d = new DoubleAnimation {
				From = 30,
				To = 0,
				Duration = TimeSpan.FromMilliseconds(400)  // アニメーションの継続時間
			};
			// Moves the label's Canvas.Top from 30 to 0 over 400 ms, so the new text slides up
			// into place.
			label11.BeginAnimation(Canvas.TopProperty, d);

			var d1 = new DoubleAnimation {
				From = 30,
				To = 0,
				Duration = TimeSpan.FromMilliseconds(400)  // アニメーションの継続時間
			};
			label21.BeginAnimation(Canvas.TopProperty, d1);

			rec_no--;
			label11.Content = lst[rec_no].検査項目;
			label21.Content = lst[rec_no].基準範囲;
			Load();
		}

		//------------------------------------------
		// →
		//------------------------------------------
		private void Button_Click12(object sender, RoutedEventArgs e)
		{
			Save();
			// With Count 5, the last usable index is 4; at 4 the button beeps and does nothing.
			if( rec_no >= lst.Count-1 ){
				Win32Class.ErrBeep();
				return;
			}
			label10.Content = lst[rec_no].検査項目;
			label20.Content = lst[rec_no].基準範囲;

			DoEvents();
			var d = new DoubleAnimation {
				From = -30,
				To = 0,
				Duration = TimeSpan.FromMilliseconds(400)  // アニメーションの継続時間
			};
			label11.BeginAnimation(Canvas.TopProperty, d);

			var d1 = new DoubleAnimation {
				From = -30,
				To = 0,
				Duration = TimeSpan.FromMilliseconds(400)  // アニメーションの継続時間
			};
			label21.BeginAnimation(Canvas.TopProperty, d1);

			rec_no++;
			label11.Content = lst[rec_no].検査項目;
			label21.Content = lst[rec_no].基準範囲;
			Load();
		}

		//------------------------------------------
		// データ読込
		//------------------------------------------
		private void Load()
		{
			// A negative index leaves the controls as they are.
			if( rec_no < 0 ){
				return;
			}
			label11.Content = lst[rec_no].検査項目;
			label21.Content = lst[rec_no].基準範囲;

			textBox1.Text = lst[rec_no].Data;
			textBox2.Text = lst[rec_no].Note;

			// At most one radio is checked, because the three comparisons are against different
			// values.
			radio0.IsChecked = lst[rec_no].EColor == ExamColor1.無し;
			radio1.IsChecked = lst[rec_no].EColor == ExamColor1.黄色;
			radio2.IsChecked = lst[rec_no].EColor == ExamColor1.赤色;

			switch(lst[rec_no].EColor){
				case ExamColor1.無し:
					textBox1.Background = null;
					break;

				case ExamColor1.黄色:
					textBox1.Background = Brushes.Gold;
					break;

				case ExamColor1.赤色:
					textBox1.Background = Brushes.Pink;
					break;
			}
			Keyboard.Focus(textBox1);
		}

		//------------------------------------------
		// データ保存
		//------------------------------------------
		private void Save()
		{
			// TextBox1
			string s = textBox1.Text;
			// Commas become spaces and double quotes become single quotes, so a stored value never
			// contains either character.
			s = s.Replace(',', ' ');
			lst[rec_no].Data = s.Replace('"', '\'');

			s = textBox2.Text;
			s = s.Replace(',', ' ');
			lst[rec_no].Note = s.Replace('"', '\'');

			int a = 0;
			// radio2 is tested last, so it wins if both radio1 and radio2 are checked.
			if( radio1.IsChecked == true ){
				a = 1;
			}
			if( radio2.IsChecked == true ){
				a = 2;
			}
			// The integer is cast directly, so 0, 1 and 2 must match ExamColor1's values for Load
			// to show the same radio and colour again.
			lst[rec_no].EColor = (ExamColor1)a;
		}

		//------------------------------------------
		// Ｒａｄｉｏ
		//------------------------------------------
		private void Radio_Click(object sender, RoutedEventArgs e)
		{
			// radio0 passes false to SwitchBeep and the other radios pass true.
			if( sender == radio0 ){
				Win32Class.SwitchBeep(false);
			}else{
				Win32Class.SwitchBeep(true);
			}
			// Uses the same colour mapping as Load, so the background follows the checked radio at
			// once.
			if( radio0.IsChecked == true ){
				textBox1.Background = null;
			}
			if( radio1.IsChecked == true ){
				textBox1.Background = Brushes.Gold;
			}
			if( radio2.IsChecked == true ){
				textBox1.Background = Brushes.Pink;
			}
		}

		//------------------------------------------
		// ＰｒｅｖｉｅｗＴｅｘｔＩｎｐｕｔのイベント
		//------------------------------------------
		private void TextBox1_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// Typed commas and double quotes are blocked with a beep. Save still replaces these
			// characters, which also covers textBox2.
			if( e.Text == "," || e.Text == "\""){
				Console.Beep(1080, 100);
				e.Handled = true;
			}
		}

		private void TextBox1_KeyDown(object sender, KeyEventArgs e)
		{
			if( e.Key == Key.Enter ){
				Save();
				this.DialogResult = true;
			}
		}

		public void DoEvents()
		{
			// Runs a nested message loop. The posted Background-priority callback ends the frame,
			// so all higher-priority queued work, such as rendering, runs first.
			DispatcherFrame frame = new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(
				DispatcherPriority.Background,
				new DispatcherOperationCallback(delegate (object f) {
					((DispatcherFrame)f).Continue = false;
					return null; }), frame);
			Dispatcher.PushFrame(frame);
		}
		
	}
}
