/*
 * Builds and prints a preview of exam records for a range of exam dates. The user picks a start
 * date in comboBox2, a count on slider3 and a paper type in comboBox5. Create makes one page
 * window per 32 or 22 exam items, turns each window's canvas into a FixedDocument page, and shows
 * the document in docViewer. The paper type and count are kept in SettingFile, and the window
 * placement, zoom and page layout are kept in profile. flag stays 0 until Loaded has filled the
 * controls, and the change handlers return while it is 0.
 */
namespace BloodTest;

using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Interop;

/// <summary>
/// Window30.xaml の相互作用ロジック
/// </summary>
public partial class Window30 : Window
{
	public MainWindow? mainWindow = null;

	int flag;
	/// <summary>
	/// dsel holds the last date index handled, so selecting the same index again does not rebuild.
	/// </summary>
	int dsel = -1;
	//-------------------------------------
	class DateRpClass
	{
		/// <summary>
		/// rp is the position of the date in mainWindow.be.ExamData.
		/// </summary>
		public int rp;
		public string Name { get; set; } = "";
	}
	public int DateRp;
	public int DateCounter;
	/// <summary>
	/// When Sort is true, the dates are listed newest first.
	/// </summary>
	public bool Sort;
	/// <summary>
	/// ListType values are 0 for A4 portrait, 1 for B5 portrait, 2 for A4 landscape and 3 for B5
	/// landscape, as the titles in Create show.
	/// </summary>
	public int ListType;
	public int adjustX;
	public int adjustY;
	//-------------------------------------
	public Window30()
	{
		DateRp = 0;
		DateCounter = 10; // 印刷件数
		ListType = 0;
		InitializeComponent();
	}
	//-------------------------------------
	// フリーズ対策（右クリックのメニューが表示されない対策）
	private void Window_SourceInitialized(object? sender, EventArgs e)
	{
		var handle = new WindowInteropHelper(this).Handle;
		// Clears the minimize-box bit in the window style. The existing comment gives the reason.
		uint value = (uint)Win32Class.GetWindowLong(handle, Win32Class.GWL_STYLE);
		value &= ~Win32Class.WS_MINIMIZEBOX;
		Win32Class.SetWindowLong(handle, Win32Class.GWL_STYLE, value);
		var p = mainWindow.profile.ReadString("印刷", "ウィンドウ位置", "");
		Win32Class.SetWindowPlacement1(this, p);
		docViewer.Zoom = mainWindow.profile.ReadDouble1("印刷", "Zoom", "100.0");
		docViewer.MaxPagesAcross = mainWindow.profile.ReadInt("印刷", "ページ", "1");
	}
	//-------------------------------------
	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
		// 印刷件数
		slider3.Value = mainWindow.SettingFile.ReadInt("印刷", "検査件数", "10");
		// 用紙タイプ
		ListType = mainWindow.SettingFile.ReadInt("印刷", "用紙タイプ", "0");
		comboBox5.SelectedIndex = ListType;
		// A4,B5件数関連
		if(ListType < 2) slider3.Maximum = 10;
		else slider3.Maximum = 20;
		//-------------
		KensaList();
		// flag is set only after the controls are filled; Create is then called directly for the
		// first build.
		flag = 1;
		Create();
	}
	//-------------------------------------
	void Create()
	{
		DateRp = ((DateRpClass)comboBox2.SelectedItem).rp;
		DateCounter = (int)slider3.Value;
		if(Sort)
		{
			// With Sort the combo runs newest first, so the block ends at the chosen date. For
			// example, rp 9 with 5 records starts at 5 and covers 5 to 9.
			DateRp -= DateCounter - 1;
		}
		else
		{
			// Without Sort, the count is cut so the block does not run past the data. For example,
			// 12 exams from rp 8 with 10 asked gives 4, and the slider is moved to match.
			if(DateRp + DateCounter > mainWindow.be.ExamData.Count)
			{
				DateCounter = mainWindow.be.ExamData.Count - DateRp;
				slider3.Value = DateCounter;
			}
		}
		//-------------
		// ３２項目を超える場合があるので
		int pageCount;
		// The page count is the number of items divided by the items per page, rounded up. For
		// example, 40 items make 2 pages at 32 per page, and 64 items make 2 pages, not 3.
		if(ListType < 2)
		{
			pageCount = mainWindow.be.ExamItems.Length / 32 + 1;
			if(mainWindow.be.ExamItems.Length % 32 == 0) pageCount--;
		}
		else
		{
			pageCount = mainWindow.be.ExamItems.Length / 22 + 1;
			if(mainWindow.be.ExamItems.Length % 22 == 0) pageCount--;
		}
		//-------------
		if(ListType == 0)
		{
			Title = "検査記録 A4 縦";
		}
		else if(ListType == 1)
		{
			Title = "検査記録 B5 縦";
		}
		else if(ListType == 2)
		{
			Title = "検査記録 A4 横";
		}
		else
		{
			Title = "検査記録 B5 横";
		}

		try
		{
			var fixedDoc = new FixedDocument();
			for(int i = 0; i < pageCount; i++)
			{
				IPrint_kensa printWin = null;
				// A new page window is made for each page, filled by DataSet for page i, measured,
				// captured and then closed.
				if(ListType == 0) printWin = new Window30_A4();
				else if(ListType == 1) printWin = new Window30_B5();
				else if(ListType == 2) printWin = new Window30_A4Y();
				else printWin = new Window30_B5Y();
				printWin.MainWindow = mainWindow;
				printWin.Grd1.Children.Clear();
				printWin.DataSet(i, DateRp, DateCounter, Sort);
				var cvs = printWin.Cvs1;
				// The canvas takes the window's size, and that size becomes the document's page
				// size.
				cvs.Height = ((Window)printWin).Height;
				cvs.Width = ((Window)printWin).Width;
				fixedDoc.DocumentPaginator.PageSize = new Size(cvs.Width, cvs.Height);
				var page = PrintClass.CreatePage(0, cvs, adjustX, adjustY);
				fixedDoc.Pages.Add(page);
				fixedDoc.Name = "検査記録データ";
				((Window)printWin).Close();
			}
			docViewer.Document = fixedDoc;
			docViewer.FitToWidth();
		}
		catch(Exception ex)
		{
			var s = ex.ToString();
			// The error text is cut to 1024 characters to keep the message box a usable size.
			if(s.Length > 1024)
			{
				s = s.Substring(0, 1024);
			}
			MessageBox.Show(s, "検査記録印刷", MessageBoxButton.OK, MessageBoxImage.Error);
		}
	}
	//-------------------------------------
	private void CommandBinding_Executed(object? sender, ExecutedRoutedEventArgs e)
	{
		e.Handled = false; // 標準の印刷ダイアログを表示させる
		Print();
	}
	//-------------------------------------
	void Print()
	{
		Cursor = System.Windows.Input.Cursors.Wait;
		Console.Beep(400, 100);
		int portrait = 0;
		int hPrint = 0;
		//---------------------------------------
		if(ListType == 0) { portrait = 0; }
		// B5 types pass portrait 1 and landscape types pass hPrint 1 to PrintExec.
		if(ListType == 1) { portrait = 1; }
		if(ListType == 2) { portrait = 0; }
		if(ListType == 3) { portrait = 1; }
		//---------------------------------------
		if(ListType == 2) { hPrint = 1; }
		if(ListType == 3) { hPrint = 1; }
		//---------------------------------------
		Cursor = null;
		// PrinterName is passed by ref, so the printer chosen here is kept on mainWindow. The
		// window closes after printing.
		PrintClass.PrintExec(docViewer, ref mainWindow.PrinterName, portrait, hPrint);
		Close();
	}
	//-------------------------------------
	private void Window_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
	{
		// Placement, zoom and pages-across are saved here and read back in
		// Window_SourceInitialized.
		var p = Win32Class.SaveWindowPlacement1(this);
		mainWindow.profile.WriteString("印刷", "ウィンドウ位置", p);
		mainWindow.profile.WriteDouble1("印刷", "Zoom", docViewer.Zoom);
		mainWindow.profile.WriteInt("印刷", "ページ", docViewer.MaxPagesAcross);
	}
	//-------------------------------------
	private void Button_Click(object sender, RoutedEventArgs e)
	{
		Print();
	}
	//-------------------------------------
	private void ComboBox5_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		ListType = comboBox5.SelectedIndex;
		if(mainWindow == null) return;
		if(flag == 0) return;
		if(mainWindow == null) return;
		//------
		ListType = comboBox5.SelectedIndex;
		// An index outside 0 to 3 is treated as A4 portrait.
		if(ListType < 0 || ListType > 3) ListType = 0;
		if(ListType < 2)
		{
			// The value is lowered before the maximum is set, so a count of 20 becomes 10 when
			// switching to a portrait type.
			if((int)slider3.Value > 10) slider3.Value = 10;
			slider3.Maximum = 10;
		}
		else
		{
			slider3.Maximum = 20;
		}
		//------
		mainWindow.SettingFile.WriteInt("印刷", "検査件数", (int)slider3.Value);
		mainWindow.SettingFile.WriteInt("印刷", "用紙タイプ", ListType);
		Create();
	}
	//-------------------------------------
	private void Slider3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
	{
		if(flag == 0) return;
		if(mainWindow == null) return;
		// Kensa may first reduce the count so the date block stays inside the list.
		Kensa();
		int n = (int)slider3.Value;
		// A value outside 1 to 20 is saved as 20.
		if(n < 1 || n > 20) n = 20;
		mainWindow.SettingFile.WriteInt("印刷", "検査件数", n);
		Create();
	}
	//-------------------------------------
	void Kensa()
	{
		label50.Content = "";
		if(mainWindow == null) return;
		if(mainWindow.be.ExamData.Count == 0) return;
		// 件数チェック
		var val = (int)slider3.Value;
		var n = comboBox2.SelectedIndex;
		var num = comboBox2.Items.Count;
		// The count is cut so the block fits after the selected entry. For example, with 12
		// entries, index 5 and 10 records, the slider becomes 7, and the label shows entry 11.
		if(n + val > num)
		{
			var v = num - n;
			slider3.Value = v;
		}
		//--------
		val = (int)slider3.Value - 1;
		if(n < 0 || val < 0) return;
		n += val;
		if(n >= num) n = num - 1;
		// The label shows the date of the last entry in the block.
		var s = ((DateRpClass)comboBox2.Items[n]).Name;
		label50.Content = "～ " + s;
	}
	//-------------------------------------
	public void KensaList()
	{
		if(mainWindow == null) return;
		if(mainWindow.be.ExamData.Count == 0) return;
		var be = mainWindow.be;
		var co = be.ExamData.Count();
		comboBox2.Items.Clear();
		for(int i = 0; i < co; i++)
		{
			// for comboBox
			DateRpClass info = new DateRpClass();
			info.rp = i;
			info.Name = be.ExamData[i].Date;
			// With Sort, each date is inserted at the front, so the last exam comes first.
			if(Sort == false)
				comboBox2.Items.Add(info);
			else
				comboBox2.Items.Insert(0, info);
		}
		// Index 0 is the oldest date without Sort and the newest with it.
		comboBox2.SelectedIndex = 0;
		Kensa();
	}
	//-------------------------------------
	private void ComboBox2_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		if(flag == 0) return;
		if(mainWindow == null) return;
		if(comboBox2.SelectedIndex == dsel) return;
		dsel = comboBox2.SelectedIndex;
		Kensa();
		Create();
	}
	//-------------------------------------
	private void Button_Click_1(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
