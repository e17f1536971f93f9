/*
 * Edits one item as three text fields and two single-mark labels. The item can be filled in by
 * hand, picked from the list in Window20_2, or have its marks chosen from the marks already in
 * use, which are read from mainWindow.be. When the window closes, every field is cleaned up so it
 * can be written as one comma-separated record.
 */
namespace BloodTest;

using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

/// <summary>
/// Window20_1.xaml の相互作用ロジック
/// </summary>
public partial class Window20_1 : Window
{
	//-------------------------------------
	public MainWindow? mainWindow = null;
	//-------------------------------------
	public Window20_1()
	{
		InitializeComponent();
	}
	//-------------------------------------
	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		textBox1.Focus();
	}
	//-------------------------------------
	private void Button_Click(object sender, RoutedEventArgs e)
	{
		// Setting DialogResult closes the dialog, so Window_Closing runs its cleanup before the
		// caller reads the fields.
		DialogResult = true;
	}
	//-------------------------------------
	private void Button_Click_1(object sender, RoutedEventArgs e)
	{
		// Window20_2 needs mainWindow to read the sex setting from its profile, so it must be set
		// before ShowDialog.
		Window20_2 myWin = new() { Owner = this };
		myWin.mainWindow = this.mainWindow;
		if(myWin.ShowDialog() == true)
		{
			// 基準範囲3 already picks the range that matches the sex setting.
			textBox1.Text = myWin.sel.検査項目;
			textBox2.Text = myWin.sel.基準範囲3;
			textBox3.Text = myWin.sel.検査説明;
			textBox4.Content = myWin.sel.index1;
			textBox5.Content = myWin.sel.index2;
		}
	}
	//-------------------------------------
	private void TextBlock4_MouseDown(object sender, MouseButtonEventArgs e)
	{
		// 指標の選択: the marks the items already use are highlighted.
		Window10_3 myWin = new() { Owner = this };
		// A copy of the index1 marks is passed, so the picker cannot change the list held by
		// mainWindow.be.
		myWin.select(new List<string>(mainWindow.be.index1));
		if(myWin.ShowDialog() == true)
		{
			textBox4.Content = myWin.data;
		}
	}
	//-------------------------------------
	private void TextBlock5_MouseDown(object sender, MouseButtonEventArgs e)
	{
		Window10_3 myWin = new() { Owner = this };
		myWin.select(new List<string>(mainWindow.be.index2));
		if(myWin.ShowDialog() == true)
		{
			textBox5.Content = myWin.data;
		}
	}
	//-------------------------------------
	private void Window_Closing(object sender, CancelEventArgs e)
	{
		// The cleanup also runs on cancel and on the close button. Double quotes become single
		// quotes and commas become underscores, so a value cannot break a comma-separated record.
		string s = textBox1.Text;
		s = s.Replace('"', '\'');
		s = s.Replace(',', '_');
		textBox1.Text = s;
		s = textBox2.Text;
		s = s.Replace('"', '\'');
		s = s.Replace(',', '_');
		textBox2.Text = s;
		s = textBox3.Text;
		s = s.Replace('"', '\'');
		s = s.Replace(',', '_');
		textBox3.Text = s;
		// The cast assumes the label holds a string.
		s = (string)textBox4.Content;
		s = s.Replace('"', '\'');
		s = s.Replace(',', '_');
		// A mark is kept to one character; for example, "A,B" becomes "A_B" and then "A".
		if(s.Length > 1)
		{
			s = s.Substring(0, 1);
		}
		textBox4.Content = s;
		s = (string)textBox5.Content;
		s = s.Replace('"', '\'');
		s = s.Replace(',', '_');
		if(s.Length > 1)
		{
			s = s.Substring(0, 1);
		}
		textBox5.Content = s;
	}
}
