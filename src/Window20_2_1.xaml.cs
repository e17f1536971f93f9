/*
 * Searches the test names of the list it is given and shows the matches. Each match keeps its
 * position in that list, and the position of the match the user picks is returned in nSel for the
 * owner to select and scroll to.
 */
namespace BloodTest;

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

/// <summary>
/// Window20_2_1.xaml の相互作用ロジック
/// </summary>
public partial class Window20_2_1 : Window
{
	//-------------------------------------
	public List<Window20_2.kensa_Item> lst = null;
	List<listRec> mList = new List<listRec>();
	/// <summary>
	/// -1 means nothing has been picked, and the owner checks for it.
	/// </summary>
	public int nSel = -1;

	//-------------------------------------
	class listRec
	{
		/// <summary>
		/// rp is the position of the match in lst, not in the match list.
		/// </summary>
		public int rp { get; set; }
		public string name { get; set; } = "";
	}
	//-------------------------------------
	public Window20_2_1()
	{
		InitializeComponent();
	}
	//-------------------------------------
	private void Button_Click(object sender, RoutedEventArgs e)
	{
		// An empty search matches every row, because IndexOf returns 0 for an empty string.
		string s = textBox.Text.Trim();
		if(s.Length < 0) return;
		mList.Clear();
		if(lst == null) return;
		for(int i = 0; i < lst.Count; i++)
		{
			var item = lst[i].検査項目;
			// The match ignores case and finds the text anywhere in the name.
			if(item.IndexOf(s, StringComparison.OrdinalIgnoreCase) != -1)
			{
				listRec lr = new();
				lr.name = item;
				lr.rp = i;
				mList.Add(lr);
			}
		}
		// The ItemsSource is cleared first because mList is the same instance each time; setting
		// it again alone would not redraw the list.
		listBox.ItemsSource = null;
		listBox.ItemsSource = mList;
	}
	//-------------------------------------
	private void Button_Click_1(object sender, RoutedEventArgs e)
	{
		DialogResult = false;
	}

	//-------------------------------------
	private void textBox_KeyDown(object sender, KeyEventArgs e)
	{
		if(e.Key == Key.Enter)
		{
			// Enter runs the same search as the button; the handler does not use its arguments.
			Button_Click(null, null);
		}
	}
	//-------------------------------------
	private void listBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
	{
		// Stores the rp of the current selection in nSel without closing the dialog. It stops
		// early when the sender is not a ListBoxItem or is already selected.
		var item = sender as ListBoxItem;
		if(item == null || item.IsSelected == true) return;
		var sel = listBox.SelectedItem as listRec;
		if(sel == null) return;
		nSel = sel.rp;
	}
	//-------------------------------------
	private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
	{
		var n = listBox.SelectedIndex;
		if(n == -1) return;
		// The list box shows mList in order, so its index maps straight to mList.
		nSel = mList[n].rp;
		DialogResult = true;
	}
}
