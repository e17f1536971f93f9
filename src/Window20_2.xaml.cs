/*
 * Loads the test list from ketuekiKensa2.csv into a ListView and lets the user pick one row. The
 * pick is made by the OK button or a double-click, and the search dialog Window20_2_1 can jump to
 * a row. The chosen row is left in sel for the caller to read after DialogResult is true. Each row
 * is given the sex value from mainWindow's profile, and that value decides which reference range
 * 基準範囲3 shows.
 */
namespace BloodTest;

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

/// <summary>
/// Window20_2.xaml の相互作用ロジック
/// </summary>
public partial class Window20_2 : Window
{
	//-------------------------------------
	public MainWindow? mainWindow = null;
	//-------------------------------------
	public class kensa_Item
	{
		/// <summary>
		/// The constructor sets sex to 1, and ReadCsv overwrites it with the profile value.
		/// </summary>
		public int sex;
		//------
		public string 検査項目 { get; set; }
		public string 基準範囲1 { get; set; }
		public string 基準範囲2 { get; set; }
		public string index1 { get; set; }
		public string index2 { get; set; }

		public string 基準範囲3
		{
			get
			{
				// With sex 0 the first range is used and with any other value the second. An empty
				// second range falls back to the first, so a row with a single range shows it for
				// both sexes.
				if(基準範囲2 == "") return 基準範囲1;
				return sex == 0 ? 基準範囲1 : 基準範囲2;
			}
		}
		public string 検査説明 { get; set; }

		public kensa_Item()
		{
			検査項目 = "";
			基準範囲1 = "";
			基準範囲2 = "";
			検査説明 = "";
			index1 = "";
			index2 = "";
			sex = 1;
		}
	}
	//-------------------------------------
	public List<kensa_Item> lst = null;
	/// <summary>
	/// sel starts as an empty item, so reading it before a pick gives empty strings, not null.
	/// </summary>
	public kensa_Item sel = new kensa_Item();
	//-------------------------------------
	public Window20_2()
	{
		InitializeComponent();
	}
	//-------------------------------------
	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		// The list is built on Loaded, after the caller has set mainWindow, which ReadCsv needs.
		lst = new List<kensa_Item>();
		ReadCsv();
		listView.ItemsSource = lst;
	}
	//-------------------------------------
	private void Button_Click(object sender, RoutedEventArgs e)
	{
		// A pick needs exactly one selected row; with none or several, a message is shown and the
		// dialog stays open.
		if(listView.SelectedItems.Count != 1)
		{
			MessageBox.Show("項目を1つ選んでください。\nまたはダブルクリックしてください。", "一覧", MessageBoxButton.OK, MessageBoxImage.Information);
			return;
		}
		int n = listView.SelectedIndex;
		if(n < 0)
		{
			sel = new kensa_Item();
			DialogResult = false;
			return;
		}
		sel = lst[n];
		DialogResult = true;
	}
	//-------------------------------------
	private void ReadCsv()
	{
		// The file is looked up by relative path. If it is missing, the list stays empty.
		if(File.Exists("ketuekiKensa2.csv") == false) return;
		// The setting is read once here and copied into every row.
		int sex = mainWindow.profile.ReadInt("設定", "性別", "1");
		StreamReader fp = new("ketuekiKensa2.csv");
		while(!fp.EndOfStream)
		{
			var line = fp.ReadLine();
			// Fields are split on every comma with no quoting, and any missing trailing columns
			// stay "". For example, "X,A,B,1-2" sets 基準範囲1 to "1-2", leaves 基準範囲2 empty, and so
			// 基準範囲3 gives "1-2".
			var items = line.Split(',');
			kensa_Item sel = new kensa_Item();
			sel.sex = sex;
			if(items.Length >= 1) sel.検査項目 = items[0].Trim();
			if(items.Length >= 2) sel.index1 = items[1].Trim();
			if(items.Length >= 3) sel.index2 = items[2].Trim();
			if(items.Length >= 4) sel.基準範囲1 = items[3].Trim();
			if(items.Length >= 5) sel.基準範囲2 = items[4].Trim();
			if(items.Length >= 6) sel.検査説明 = items[5].Trim();
			lst.Add(sel);
		}
		fp.Dispose();
	}
	//-------------------------------------
	private void listView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		// The double-click source is usually a text element inside the row. Walking up to the
		// ListViewItem finds the row, and a click on empty space finds none and does nothing.
		var item = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);
		if(item == null) return;
		sel = item.Content as kensa_Item;
		DialogResult = true;
	}
	//-------------------------------------
	private static T? FindAnchestor<T>(DependencyObject current)
			where T : DependencyObject
	{
		// The check is made before moving up, so the starting element itself can match. The walk
		// stops when GetParent returns null at the root.
		do
		{
			if(current is T)
			{
				return (T)current;
			}
			current = VisualTreeHelper.GetParent(current);
		}
		while(current != null);
		return null;
	}
	//-------------------------------------
	private void Button1_Click(object sender, RoutedEventArgs e)
	{
		listView.UnselectAll();
		Window20_2_1 myWin = new Window20_2_1() { Owner = this };
		// The same list instance is passed, so the index the search returns is a position in this
		// list.
		myWin.lst = lst;
		bool? dr = myWin.ShowDialog();
		if(dr != true) return;
		var nSel = myWin.nSel;
		// -1 means no match was chosen.
		if(nSel == -1) return;
		listView.SelectedIndex = nSel;
		listView.Focus();
		listView.ScrollIntoView(lst[nSel]);
	}
	//-------------------------------------
	private void Button2_Click(object sender, RoutedEventArgs e)
	{
		listView.UnselectAll();
	}
}
