/*
 * Edits blood test results by exam date. The date list (lst1) maps each row to an index in
 * mainWindow.be.ExamData through Kensabi.rp. The result grid (lst2) is rebuilt from the shared
 * item arrays plus the selected date's data, sub and color arrays. DDSel holds the ExamData index
 * on screen, and dirtyFlag marks unsaved edits. SaveData writes lst2 back to that index before any
 * step that switches, adds, changes or removes a date, and each of those steps rebuilds lst1.
 * mainWindow must be assigned before the window initializes, because the load and init handlers
 * read its profile.
 */
namespace BloodTest {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Controls;
    using System.Windows;
    using System;
    using System.Windows.Media;
    using System.Windows.Interop;
    using System.Windows.Input;

    public partial class Window10 : Window
    {
        public MainWindow mainWindow;
        public List<Kensabi> lst1 = new List<Kensabi>();
        public List<Book> lst2 = new List<Book>();
        /// <summary>
        /// Index into ExamData, not into lst1, of the date whose results lst2 shows.
        /// </summary>
        int DDSel;          // モードデーターインデックス
        /// <summary>
        /// Set when a grid cell edit begins or Window10_2 returns true; SaveData copies anything
        /// back only while it is set, and clears it first.
        /// </summary>
        bool dirtyFlag;
        /// <summary>
        /// Set to 1 after a date is added, changed or deleted.
        /// </summary>
        public int modify1;
        /// <summary>
        /// Set to 1 after each Window10_2 dialog, whether or not it was confirmed.
        /// </summary>
        public int modify2;
        /// <summary>
        /// Row of lst1 to select on load; out-of-range values become 0, and Window_Closing
        /// overwrites it with the final selection.
        /// </summary>
        public int index1;
        /// <summary>
        /// Row of lst2 to select on load; a negative value becomes 0.
        /// </summary>
        public int index2;
        /// <summary>
        /// 0 lists ExamData in reverse order with the last entry on top, 1 in stored order; toggled
        /// by Header_Click and saved as "sort".
        /// </summary>
        public int sort1;

        /// <summary>
        /// One date-list row: Date is the shown text and rp the matching ExamData index, which the
        /// code must use because row order and ExamData order differ.
        /// </summary>
        public class Kensabi
        {
            public int rp;
            public string Date { get; set; } = "";
        }
        /// <summary>
        /// One grid row per exam item; no is the item's index into ExamItems and the per-date
        /// arrays.
        /// </summary>
        public class Book
        {
            public int no;
            public string 検査項目  { set; get; } = "";
            public string Index1    { set; get; } = "";
            public string Index2    { set; get; } = "";
            public string 基準範囲  { set; get; } = "";
            public string 検査説明  { set; get; } = "";
            public string Data      { set; get; } = "";
            public string Note      { set; get; } = "";
            /// <summary>
            /// H1/H2 follow whether 基準範囲 is empty and H3/H4 whether Note is empty, so only one
            /// button of each pair shows.
            /// </summary>
            public Visibility H1    { get; set; }
            public Visibility H2    { get; set; }
            public Visibility H3    { get; set; }
            public Visibility H4    { get; set; }
            public ExamColor1 EColor { get; set; } = 0;
            /// <summary>
            /// 黄色 gives "Gold", 赤色 gives "Pink", and any other color gives "Transparent".
            /// </summary>
            public string BColor
            {
                get
                {
                    if (EColor == ExamColor1.黄色) return "Gold";
                    if (EColor == ExamColor1.赤色) return "Pink";
                    return "Transparent";
                }
            }
        }

        public Window10()
        {
            InitializeComponent();
            // 結果表示消す
            label1.Content = "";
            listView2.ItemsSource = null;
            dirtyFlag = false;
        }

        /// <summary>
        /// sort1 is read before CreateDateLst1 so the list is built in the saved order. The grid
        /// first shows ExamData[0]; selecting index1 then goes through ListView_SelectionChanged,
        /// which loads that date.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            sort1 = mainWindow.profile.ReadInt("記入", "sort", "0");

            // 検査日をリストビューにする
            lst1 = new List<Kensabi>();

            CreateDateLst1();

            lst2 = new List<Book>();
            listView2.ItemsSource = lst2;

            DDSel = 0;
            // With no dates, this still lists every item, with empty results.
            DataGridUpdate(0);

            if (mainWindow.be.ExamData.Count > 0) {
                if (index1 < 0) index1 = 0;
                // For example, a saved index of 5 with only 3 dates selects row 0.
                if (index1 >= lst1.Count) index1 = 0;
                listView.ScrollIntoView(lst1[index1]);
                listView.SelectedIndex = index1;
                listView.Focus();
            }

            if (lst2.Count > 0) {
                if (index2 < 0) index2 = 0;
                listView2.ScrollIntoView(lst2[index2]);
                listView2.SelectedIndex = index2;
            }
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // ANDing with 0xFFFFFFFF ^ flag clears only that bit, removing the minimize and
            // maximize boxes before the saved placement is restored.
            IntPtr hwndSource = new WindowInteropHelper(this).Handle;
            uint style = (uint)Win32Class.GetWindowLong(hwndSource, Win32Class.GWL_STYLE);
            style &= (0xFFFFFFFF ^ Win32Class.WS_MINIMIZEBOX);
            style &= (0xFFFFFFFF ^ Win32Class.WS_MAXIMIZEBOX);
            Win32Class.SetWindowLong(hwndSource, Win32Class.GWL_STYLE, style);

            string winSet = mainWindow.profile.ReadString("記入", "ウィンドウ位置2", "");
            Win32Class.SetWindowPlacement1(this, winSet);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            string winSet = Win32Class.SaveWindowPlacement1(this);
            mainWindow.profile.WriteString("記入", "ウィンドウ位置2", winSet);

            // -1 is stored when no date is selected.
            index1 = listView.SelectedIndex;
            mainWindow.profile.WriteInt("記入", "選択", index1);

            mainWindow.profile.WriteInt("記入", "sort", sort1);
        }

        /// <summary>
        /// Rebuilds lst2 in place, which keeps the same list bound to listView2 and handed to
        /// Window10_2, with one Book per ExamItems index. ExamReng, ExamComment, index1, index2 and
        /// the date's data, sub and color arrays need at least ExamItems.Length entries. Any
        /// exception is shown, cut to 1024 characters.
        /// </summary>
        private void DataGridUpdate(int pSel)
        {
            try {
                lst2.Clear();
                for (int i = 0; i < mainWindow.be.ExamItems.Length; i++) {
                    Book book = new Book();
                    book.no = i;
                    book.検査項目 = mainWindow.be.ExamItems[i];
                    book.基準範囲 = mainWindow.be.ExamReng[i];
                    book.検査説明 = mainWindow.be.ExamComment[i];
                    book.Index1 = mainWindow.be.index1[i];
                    book.Index2 = mainWindow.be.index2[i];

                    // コメントがない場合はコメントボタンだけ表示
                    if (book.基準範囲 == "") {
                        book.H1 = Visibility.Visible;
                        book.H2 = Visibility.Hidden;
                    }
                    else {
                        book.H1 = Visibility.Hidden;
                        book.H2 = Visibility.Visible;
                    }
                    // 検査データーなしの場合は空
                    if (mainWindow.be.ExamData.Count == 0) {
                        lst2.Add(book);
                    }
                    else {
                        book.Data = mainWindow.be.ExamData[pSel].data[i];
                        book.Note = mainWindow.be.ExamData[pSel].sub[i];

                        if (book.Note == "") {
                            book.H3 = Visibility.Visible;
                            book.H4 = Visibility.Hidden;
                        }
                        else {
                            book.H3 = Visibility.Hidden;
                            book.H4 = Visibility.Visible;
                        }
                        // Colors are stored as ints and cast to ExamColor1.
                        book.EColor = (ExamColor1)mainWindow.be.ExamData[pSel].color[i];

                        lst2.Add(book);
                    }
                }

                // List<T> raises no change notifications, so the view must be refreshed after
                // Clear and Add.
                listView2.Items.Refresh();
            }
            catch (Exception ex) {
                string wst1 = ex.ToString();
                if (wst1.Length > 1024) wst1 = wst1.Substring(0, 1024);
                MessageBox.Show(wst1, "データグリッド表示", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // ちゃんと保存する
            SaveData(DDSel);

            this.DialogResult = true;
        }

        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try {
                // A cleared selection leaves DDSel and the grid unchanged.
                if (listView.SelectedIndex < 0) return;

                // Must run before DDSel changes, or the edits would be written into the newly
                // selected date.
                SaveData(DDSel);

                DDSel = ((Kensabi)listView.SelectedItem).rp;
                dirtyFlag = false;

                label1.Content = mainWindow.be.ExamData[DDSel].Date;
                label2.Content = mainWindow.be.ExamData[DDSel].Memo;
                DataGridUpdate(DDSel);
            }
            catch (Exception ex) {
                string wst1 = ex.ToString();
                if (wst1.Length > 1024) wst1 = wst1.Substring(0, 1024);
                MessageBox.Show(wst1, "日付選択変更", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Copies every lst2 row back: item text, range, comment and indexes into the arrays shared
        /// by all dates, and Data, Note and EColor into ExamData[DateSel]. For example, DateSel 3
        /// with 3 dates skips the copy, although the flag is already cleared and f更新フラグ set.
        /// </summary>
        public void SaveData(int DateSel)
        {
            try {
                if (!dirtyFlag) return;
                dirtyFlag = false;

                // 出力フラグを立てる
                mainWindow.f更新フラグ = 1;

                if (mainWindow.be.ExamData.Count == 0) return;
                if (DateSel >= mainWindow.be.ExamData.Count) return;

                for (int i = 0; i < lst2.Count; i++) {
                    mainWindow.be.ExamItems[i] = lst2[i].検査項目;
                    mainWindow.be.ExamReng[i] = lst2[i].基準範囲;
                    mainWindow.be.ExamComment[i] = lst2[i].検査説明;
                    mainWindow.be.index1[i] = lst2[i].Index1;
                    mainWindow.be.index2[i] = lst2[i].Index2;

                    mainWindow.be.ExamData[DateSel].data[i] = lst2[i].Data;
                    mainWindow.be.ExamData[DateSel].sub[i] = lst2[i].Note;
                    mainWindow.be.ExamData[DateSel].color[i] = (int)lst2[i].EColor;
                }
            }
            catch (Exception ex) {
                string wst1 = ex.ToString();
                if (wst1.Length > 1024) wst1 = wst1.Substring(0, 1024);
                MessageBox.Show(wst1, "保存", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void DataGrid_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Any edit start counts as a change, even if the value stays the same.
            dirtyFlag = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // At most 200 exam dates can be registered.
            if (mainWindow.be.ExamData.Count >= 200) {
                MessageBox.Show("これ以上の登録は行えません\n古いデータを削除してください。", "検査日 登録", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // 検査日を記入
            Window10_1 win10 = new Window10_1();
            win10.Owner = this;
            win10.mainWindow = this.mainWindow;
            win10.dd = mainWindow.today;

            if (win10.ShowDialog() == true) {
                // Duplicates are found by comparing this "yyyy/MM/dd" text with the stored Date
                // strings.
                string wst = win10.dd.ToString("yyyy/MM/dd");
                for (int i = 0; i < lst1.Count; i++) {
                    if (lst1[i].Date == wst) {
                        MessageBox.Show("登録済みのデータです。", "検査日 登録", MessageBoxButton.OK, MessageBoxImage.Error);
                        return;
                    }
                }

                // Saved under the old DDSel before AddDate can change the list.
                SaveData(DDSel);

                // AddDate returns the new entry's ExamData index; a negative value means nothing
                // was added.
                int dd = mainWindow.be.AddDate(win10.dd);
                if (dd < 0) return;

                // メモ入力（データベースを作ったので、入れる場所がなくなったためメモ入力としました）
                string memo = win10.memo.Text;
                // Double quotes in the memo are turned into single quotes.
                memo = memo.Replace('\"', '\'');
                mainWindow.be.ExamData[dd].Memo = memo;
                // Item 0 of each date holds the age text from the dialog.
                mainWindow.be.ExamData[dd].data[0] = win10.age;

                // The new date's row depends on sort order, so the rebuilt list is searched by
                // date text.
                CreateDateLst1();
                for (int i = 0; i < lst1.Count; i++) {
                    if (lst1[i].Date == wst) {
                        listView.SelectedIndex = i;
                        listView.Focus();
                        listView.ScrollIntoView(lst1[i]);
                        DDSel = lst1[i].rp;
                        DataGridUpdate(DDSel);
                        break;
                    }
                }
                modify1 = 1;
            }
            // 出力フラグを立てる
            mainWindow.f更新フラグ = 1;
        }
        private void Button21_Click(object sender, RoutedEventArgs e)
        {
            if (listView.Items.Count == 0) return;
            // A Date text that does not parse makes the change a no-op.
            if (DateTime.TryParse(mainWindow.be.ExamData[DDSel].Date, out DateTime wDate1) == false) {
                return;
            }

            // 検査日を変更
            Window10_1 win10 = new Window10_1();
            win10.mainWindow = this.mainWindow;
            win10.Owner = this;
            win10.dd = wDate1;
            win10.memo.Text = mainWindow.be.ExamData[DDSel].Memo;

            if (win10.ShowDialog() == true) {
                // メモ取得
                string wst = win10.memo.Text;
                wst = wst.Replace('\"', '\'');
                // Pending edits are saved under the current DDSel before Update moves the entry.
                SaveData(DDSel);
                // Update returns the entry's index after the change, so the age is written there
                // rather than at DDSel; a negative value aborts.
                int index = mainWindow.be.Update(DDSel, win10.dd, wst);
                if (index < 0) return;
                mainWindow.be.ExamData[index].data[0] = win10.age;

                wst = win10.dd.ToString("yyyy/MM/dd");

                // 日付を再セット
                CreateDateLst1();

                // The changed date is reselected by its new text, since its row may have moved.
                for (int i = 0; i < lst1.Count; i++) {
                    if (lst1[i].Date == wst) {
                        listView.SelectedIndex = i;
                        listView.Focus();
                        listView.ScrollIntoView(lst1[i]);
                        DDSel = lst1[i].rp;
                        DataGridUpdate(DDSel);
                        break;
                    }
                }
                modify1 = 1;
            }
            // 出力フラグを立てる
            mainWindow.f更新フラグ = 1;
        }

        private void Button22_Click(object sender, RoutedEventArgs e)
        {
            if (listView.Items.Count == 0) return;

            if (MessageBox.Show(mainWindow.be.ExamData[DDSel].Date + "のデータを削除してもよろしいですか？。", "検査結果 削除",
                MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes) {
                return;
            }

            // 結果保存
            SaveData(DDSel);

            // The row, not DDSel, is kept because ExamData indices shift after RemoveAt.
            int index = listView.SelectedIndex;

            mainWindow.be.ExamData.RemoveAt(DDSel);

            // 日付を再セット
            CreateDateLst1();

            if (lst1.Count > 0) {
                // For example, deleting row 3 of 4 leaves 3 rows, so row 2 is selected.
                if (index >= lst1.Count) index = lst1.Count - 1;
                listView.SelectedIndex = index;
                listView.ScrollIntoView(lst1[index]);
                DDSel = lst1[index].rp;
                DataGridUpdate(DDSel);
            }
            modify1 = 1;
            // 出力フラグを立てる
            mainWindow.f更新フラグ = 1;
        }
        /// <summary>
        /// Double-clicking a date opens the change dialog.
        /// </summary>
        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Button21_Click(sender, e);
        }

        /// <summary>
        /// Context menu entries map to add, change and delete.
        /// </summary>
        private void MenuItem011_Click(object sender, RoutedEventArgs e)
        {
            Button_Click(sender, e);
        }

        private void MenuItem012_Click(object sender, RoutedEventArgs e)
        {
            Button21_Click(sender, e);
        }

        private void MenuItem013_Click(object sender, RoutedEventArgs e)
        {
            Button22_Click(sender, e);
        }

        private void DataGrid_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Redraws the rows so the grid shows the current Book values.
            listView2.Items.Refresh();
        }

        private void EButton_Click(object sender, RoutedEventArgs e)
        {
            // The clicked button's enclosing ListViewItem gives the row whose item gets entered.
            Book dd = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource).Content as Book;
            int rec_no = dd.no;
            if (rec_no < 0) return;
            DataEntry(rec_no);
        }

        // 最初の親を探す
        private static T FindAnchestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            // Walks VisualTreeHelper parents upward, starting with current itself, and returns the
            // first T, or null at the root.
            do {
                if (current is T) {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        private void ListView2_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ListViewItem LBI = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);
            // Null when the double-click is outside any row.
            if (LBI == null) return;

            Book dd = LBI.Content as Book;
            int rec_no = dd.no;
            if (rec_no < 0) {
                return;
            }
            DataEntry(rec_no);
        }
        /// <summary>
        /// Needs at least one date and two items. Window10_2 edits the Book objects in lst2
        /// directly; on OK, SaveData copies them into ExamData[DDSel] and the grid is rebuilt from
        /// there.
        /// </summary>
        private void DataEntry(int rec_no)
        {
            if (mainWindow.be.ExamData.Count == 0) {
                MessageBox.Show("はじめに検査日 追加をしてください。", "記入", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Window10_2 starts at item 1, after the age item.
            if (mainWindow.be.ExamItems.Length < 2) {
                MessageBox.Show("はじめに検査項目を追加してください。", "記入", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // 検査結果入力ダイアログ
            Window10_2 win10 = new Window10_2();

            win10.Owner = this;
            win10.mainWindow = this.mainWindow;
            win10.lst = lst2;
            win10.rec_no = rec_no;

            if (win10.ShowDialog() == true) {
                dirtyFlag = true;
                SaveData(DDSel);
                DataGridUpdate(DDSel);
                listView2.Items.Refresh();
            }
            // Set even when the dialog was cancelled.
            modify2 = 1;
            // 出力フラグを立てる
            mainWindow.f更新フラグ = 1;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            listView2.UnselectAll();

            Window40_Search win40 = new Window40_Search();
            win40.Owner = this;
            win40.mainWindow = this.mainWindow;

            if (win40.ShowDialog() != true) return;
            // nSel is a row of lst2, and -1 means no match.
            int lineNo = win40.nSel;
            if (lineNo == -1) return;

            listView2.SelectedIndex = lineNo;
            listView2.ScrollIntoView(lst2[lineNo]);
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Width is held at 600, so only the height can change.
            this.Width = 600;
        }

        // 日付リストビュー作成（ソートスイッチ＝0：ベース（追加方向）＝ 新しい日付を下　１：新しい日付を上）
        private void CreateDateLst1()
        {
            // With ExamData [A,B,C], sort1 0 gives rows C,B,A with rp 2,1,0, and sort1 1 gives
            // A,B,C with rp 0,1,2.
            lst1.Clear();
            for (int i = 0; i < mainWindow.be.ExamData.Count; i++) {
                Kensabi ss = new Kensabi();
                ss.Date = mainWindow.be.ExamData[i].Date;
                ss.rp = i;
                if (sort1 != 0) {
                    lst1.Add(ss);
                }
                else {
                    lst1.Insert(0, ss);
                }
            }

            // The same list instance is rebound, so the view needs a refresh.
            listView.ItemsSource = lst1;
            listView.Items.Refresh();
        }
        // ヘッダークリック動作
        private void Header_Click(object sender, RoutedEventArgs e)
        {
            // Toggles between 0 and 1.
            sort1 = (sort1 + 1) % 2;

            CreateDateLst1();

            // Selecting row 0 goes through ListView_SelectionChanged, which saves pending edits
            // and loads that date.
            listView.SelectedIndex = 0;
            listView.Focus();
            if (lst1.Count > 0) {
                listView.ScrollIntoView(lst1[0]);
            }
        }
    }
}
