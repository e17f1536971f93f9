/*
 * Edits the item table kept in the parallel arrays on parent.be (ExamItems, ExamReng, ExamComment,
 * index1, index2). It shows one listView2 row per entry, together with the values of one ExamData
 * record, and lets the user move, insert, delete and edit rows. Each change is written both to
 * lst, the ListView's source, and to the parent.be arrays, and each ExamData record's data, sub
 * and color arrays are swapped or shifted the same way so their slots stay aligned with the item
 * rows. Row 0 stays at the top: the move, insert and delete handlers all keep it in place. After a
 * change, mainWindow.f更新フラグ and modify are set to 1, and the OK button flushes pending edits
 * through SaveData before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BloodTest
{
    /// <summary>
    /// Window20.xaml の相互作用ロジック
    /// </summary>
    public partial class Window20 : Window
    {
        /// <summary>
        /// Neither field is null-checked. mainWindow is used for profile and f更新フラグ, and parent for
        /// the be arrays, so the caller must assign both before the SourceInitialized and Loaded
        /// events fire.
        /// </summary>
        public MainWindow mainWindow;
        public MainWindow parent;


        /// <summary>
        /// Rows shown by listView2. A plain List raises no change notifications, so every in-place
        /// change is followed by listView2.Items.Refresh(). Window_Loaded replaces this instance
        /// and rebinds the new one.
        /// </summary>
        public List<Book> lst = new List<Book>();
        
        /// <summary>
        /// Set only by the edit handler. SaveData copies lst back to parent.be only while this flag
        /// is true, and clears it first.
        /// </summary>
        private bool dirtyFlag;

        /// <summary>
        /// Set to 1 after any move, insert, delete or edit, and never reset here.
        /// </summary>
        public int modify;

        public int index2;

        /// <summary>
        /// One ListView row. The item columns come from the parent.be arrays at the row's index.
        /// Data, Note, H3, H4 and EColor come from the chosen ExamData record and keep their
        /// defaults when there is none.
        /// </summary>
        public class Book
        {
            /// <summary>
            /// Set only in DataGridUpdate, so after a move or a delete it holds the index from the
            /// last rebuild.
            /// </summary>
            public int no;
            public string 検査項目 { get; set; } = "";
            public string Index1 { get; set; } = "";
            public string Index2 { get; set; } = "";
            public string 基準範囲 { get; set; } = "";
            public string 検査説明 { get; set; } = "";
            public string Data { get; set; } = "";
            public string Note { get; set; } = "";

            /// <summary>
            /// DataGridUpdate sets H3 and H4 as a pair, one Visible and one Hidden, depending on
            /// whether Note is empty. With no ExamData records both keep the default value,
            /// Visible.
            /// </summary>
            public System.Windows.Visibility H3 { get; set; }
            public System.Windows.Visibility H4 { get; set; }

            /// <summary>
            /// 背景色指定1	1:黄色、2:赤色						
            /// </summary>
            public ExamColor1 EColor { set; get; }

            /// <summary>
            /// Maps EColor to a color name, recomputed on each get. 黄色 gives Gold, 赤色 gives Pink,
            /// and any other value gives Transparent, including an integer from the color array
            /// that matches no member.
            /// </summary>
            public string BColor
            {
                get
                {
                    if (EColor == ExamColor1.黄色)
                        return "Gold";
                    if (EColor == ExamColor1.赤色)
                        return "Pink";
                    return "Transparent";
                }
            }
        }

        /// <summary>
        /// ItemsSource stays null until Window_Loaded binds lst, because filling rows needs parent,
        /// which can only be assigned after the constructor returns.
        /// </summary>
        public Window20()
        {
            InitializeComponent();

            this.listView2.ItemsSource = null;

            dirtyFlag = false;
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Binds the new list before filling it, so the Clear and Add calls in DataGridUpdate
            // act on the list the ListView shows.
            lst = new List<Book>();
            this.listView2.ItemsSource = lst;

            DataGridUpdate(0);
        }

        /// <summary>
        /// Runs once the native window handle exists and before the window is shown. Clearing
        /// WS_SYSMENU from the style removes the title-bar system menu and its close button. The
        /// placement saved under 設定/ウィンドウ位置3 is then restored.
        /// </summary>
        private void Window_SourceInitialized(object? sender, EventArgs e)
        {
            var hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            var nStyle = (uint)Win32Class.GetWindowLong(hWnd, Win32Class.GWL_STYLE);
            nStyle = nStyle & ~Win32Class.WS_SYSMENU;
            Win32Class.SetWindowLong(hWnd, Win32Class.GWL_STYLE, nStyle);

            string str = mainWindow.profile.ReadString("設定", "ウィンドウ位置3", "");
            Win32Class.SetWindowPlacement1(this, str);
        }

        /// <summary>
        /// Saves the placement under the same profile key that Window_SourceInitialized reads, so
        /// the next opening restores it.
        /// </summary>
        private void Window_Closing(object? sender, CancelEventArgs e)
        {
            string str;
            str = Win32Class.SaveWindowPlacement1(this);
            mainWindow.profile.WriteString("設定", "ウィンドウ位置3", str);
        }

        /// <summary>
        /// Rebuilds lst from scratch with one Book per ExamItems entry, so ExamReng, ExamComment,
        /// index1 and index2 must be at least as long. pSel picks the ExamData record that supplies
        /// Data, Note and color; every caller here passes 0. When ExamData is empty only the item
        /// columns are filled. Any exception, such as an index past the end of a shorter array, is
        /// shown as a message, and lst keeps the rows built before it.
        /// </summary>
        private void DataGridUpdate(int pSel)
        {
            try
            {
                lst.Clear();

                for (int i1 = 0; i1 < parent.be.ExamItems.Length; i1++)
                {
                    var product1 = new Book
                    {
                        no = i1,
                        検査項目 = parent.be.ExamItems[i1],
                        基準範囲 = parent.be.ExamReng[i1],
                        検査説明 = parent.be.ExamComment[i1],
                        Index1 = parent.be.index1[i1],
                        Index2 = parent.be.index2[i1]
                    };

                    if (parent.be.ExamData.Count == 0)
                    {
                        lst.Add(product1);
                    }
                    else
                    {
                        // For example, with pSel 0 and i1 3, row 3 shows ExamData[0].data[3] and
                        // sub[3], so each record's arrays must be indexed in step with ExamItems.
                        product1.Data = parent.be.ExamData[pSel].data[i1];
                        product1.Note = parent.be.ExamData[pSel].sub[i1];
                        if (product1.Note == "")
                        {
                            product1.H3 = Visibility.Visible;
                            product1.H4 = Visibility.Hidden;
                        }
                        else
                        {
                            product1.H3 = Visibility.Hidden;
                            product1.H4 = Visibility.Visible;
                        }

                        // The stored integer is cast without a range check; BColor turns values
                        // outside the two named members into Transparent.
                        product1.EColor = (ExamColor1)parent.be.ExamData[pSel].color[i1];

                        lst.Add(product1);
                    }
                }

                this.listView2.Items.Refresh();
            }
            catch (Exception err)
            {
                string str = err.ToString();
                // The exception text, stack trace included, is cut to its first 1024 characters
                // before being shown. Every handler here repeats this pattern.
                if (str.Length > 1024) str = str.Substring(0, 1024);
                MessageBox.Show(str, "データグリッド表示", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // ↑ボタン
        private void Button10_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the selected row up one place by swapping rows n and n-1 in lst, in the
                // parent.be arrays and in every ExamData record. For example, with row 3 selected,
                // rows 3 and 2 swap and the selection follows to row 2.
                int n = listView2.SelectedIndex;

                if (n < 0)
                {
                    MessageBox.Show("移動する検査項目をクリックしてください。", "項目移動", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }
                // Row 0 is the age item and stays first, so neither it nor row 1 moves up.
                if (n <= 1)
                {
                    MessageBox.Show("移動できません。", "項目移動", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (lst.Count == 0)
                    return;

                Book pw = lst[n];
                lst[n] = lst[n - 1];
                lst[n - 1] = pw;

                // lst is already swapped, so writing both slots from lst[n] and lst[n-1] swaps the
                // parent.be arrays to match.
                parent.be.ExamItems[n] = lst[n].検査項目;
                parent.be.ExamItems[n - 1] = lst[n - 1].検査項目;
                parent.be.ExamReng[n] = lst[n].基準範囲;
                parent.be.ExamReng[n - 1] = lst[n - 1].基準範囲;
                parent.be.ExamComment[n] = lst[n].検査説明;
                parent.be.ExamComment[n - 1] = lst[n - 1].検査説明;
                parent.be.index1[n] = lst[n].Index1;
                parent.be.index1[n - 1] = lst[n - 1].Index1;
                parent.be.index2[n] = lst[n].Index2;
                parent.be.index2[n - 1] = lst[n - 1].Index2;

                string str;
                int i;
                // Swaps the same two positions in every record, keeping data, sub and color
                // aligned with the moved item rows.
                for (int i1 = 0; i1 < parent.be.ExamData.Count; i1++)
                {
                    str = parent.be.ExamData[i1].data[n];
                    parent.be.ExamData[i1].data[n] = parent.be.ExamData[i1].data[n - 1];
                    parent.be.ExamData[i1].data[n - 1] = str;
                    str = parent.be.ExamData[i1].sub[n];
                    parent.be.ExamData[i1].sub[n] = parent.be.ExamData[i1].sub[n - 1];
                    parent.be.ExamData[i1].sub[n - 1] = str;
                    i = parent.be.ExamData[i1].color[n];
                    parent.be.ExamData[i1].color[n] = parent.be.ExamData[i1].color[n - 1];
                    parent.be.ExamData[i1].color[n - 1] = i;

                }
                // Keeps the moved row selected, so repeated clicks keep moving the same item up.
                listView2.SelectedIndex = n - 1;

                listView2.Items.Refresh();
                listView2.ScrollIntoView(lst[n - 1]);

                mainWindow.f更新フラグ = 1;
                modify = 1;
            }
            catch (Exception err)
            {
                string str = err.ToString();
                if (str.Length > 1024) str = str.Substring(0, 1024);
                MessageBox.Show(str, "↑ボタン", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // ↓ボタン
        private void Button11_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Mirror of the up handler, swapping rows n and n+1. For example, with 5 rows, row
                // 4 is refused because it is last, while row 1 may move to row 2.
                int n = this.listView2.SelectedIndex;

                if (n < 0)
                {
                    MessageBox.Show("移動する検査項目をクリックしてください。", "項目移動", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                if (lst.Count == 0)
                    return;

                // The last row has nowhere to move down to, and the age item stays first.
                if (n == 0 || n + 1 >= lst.Count)
                {
                    MessageBox.Show("移動できません。", "項目移動", MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                Book pw = lst[n];
                lst[n] = lst[n + 1];
                lst[n + 1] = pw;

                parent.be.ExamItems[n] = lst[n].検査項目;
                parent.be.ExamItems[n + 1] = lst[n + 1].検査項目;
                parent.be.ExamReng[n] = lst[n].基準範囲;
                parent.be.ExamReng[n + 1] = lst[n + 1].基準範囲;
                parent.be.ExamComment[n] = lst[n].検査説明;
                parent.be.ExamComment[n + 1] = lst[n + 1].検査説明;
                parent.be.index1[n] = lst[n].Index1;
                parent.be.index1[n + 1] = lst[n + 1].Index1;
                parent.be.index2[n] = lst[n].Index2;
                parent.be.index2[n + 1] = lst[n + 1].Index2;

                string str;
                int i;
                for (int i1 = 0; i1 < parent.be.ExamData.Count; i1++)
                {
                    str = parent.be.ExamData[i1].data[n];
                    parent.be.ExamData[i1].data[n] = parent.be.ExamData[i1].data[n + 1];
                    parent.be.ExamData[i1].data[n + 1] = str;
                    str = parent.be.ExamData[i1].sub[n];
                    parent.be.ExamData[i1].sub[n] = parent.be.ExamData[i1].sub[n + 1];
                    parent.be.ExamData[i1].sub[n + 1] = str;
                    i = parent.be.ExamData[i1].color[n];
                    parent.be.ExamData[i1].color[n] = parent.be.ExamData[i1].color[n + 1];
                    parent.be.ExamData[i1].color[n + 1] = i;

                }

                listView2.Items.Refresh();

                // Selection follows the moved row, so repeated clicks keep moving the same item
                // down.
                listView2.SelectedIndex = n + 1;
                listView2.ScrollIntoView(lst[n + 1]);

                mainWindow.f更新フラグ = 1;
                modify = 1;
            }
            catch (Exception err)
            {
                string str = err.ToString();
                if (str.Length > 1024) str = str.Substring(0, 1024);
                MessageBox.Show(str, "↓ボタン", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 項目追加ボタン
        private void Button12_Click(object sender, RoutedEventArgs e)
        {
            // Adds an item from the Window20_1 dialog at the selected row. It is refused once lst
            // has 210 rows, which matches the 210 slots (0 to 209) that Ins shifts in each
            // ExamData record.
            if (listView2.SelectedItems.Count > 1)
            {
                MessageBox.Show("追加する選択位置を1つにしてください。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            int n = listView2.SelectedIndex;
            if (n < 0)
            {
                MessageBox.Show("検査項目を追加する位置をクリックしてください。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (lst.Count >= 210)
            {
                MessageBox.Show("検査項目が満杯で追加できません。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            try
            {
                var dlg = new Window20_1
                {
                    Owner = this,
                    mainWindow = mainWindow
                };
                if (dlg.ShowDialog() == true)
                {
                    // Pending edits in lst are first flushed to parent.be, because Ins rebuilds
                    // lst from parent.be and would otherwise discard them.
                    SaveData();

                    string pText1 = dlg.textBox1.Text;
                    string pText2 = dlg.textBox2.Text;
                    string pText3 = dlg.textBox3.Text;
                    string pText4 = (string)dlg.textBox4.Content;
                    string pText5 = (string)dlg.textBox5.Content;

                    // Ins takes the texts in a different order from the dialog's boxes: textBox1,
                    // then textBox4 and textBox5, then textBox2 and textBox3. That is the same
                    // order of item name, index1, index2, range and comment that the built-in add
                    // button passes.
                    Ins(n, pText1, pText4, pText5, pText2, pText3);
                }
            }
            catch (Exception err)
            {
                string str = err.ToString();
                if (str.Length > 1024) str = str.Substring(0, 1024);
                MessageBox.Show(str, "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 内蔵追加ボタン
        private void Button15_Click(object sender, RoutedEventArgs e)
        {
            // Same checks and insertion as the add button, but the texts come from the entry
            // chosen in Window20_2 (dlg.sel), a dialog owned by mainWindow rather than by this
            // window.
            if (listView2.SelectedItems.Count > 1)
            {
                MessageBox.Show("追加する選択位置を1つにしてください。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            int n = listView2.SelectedIndex;
            if (n < 0)
            {
                MessageBox.Show("検査項目を追加する位置をクリックしてください。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (lst.Count >= 210)
            {
                MessageBox.Show("検査項目が満杯で追加できません。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            try
            {
                var dlg = new Window20_2
                {
                    Owner = mainWindow,
                    mainWindow = mainWindow
                };
                if (dlg.ShowDialog() == true)
                {
                    string pText1 = dlg.sel.検査項目;
                    string pText2 = dlg.sel.基準範囲3;
                    string pText3 = dlg.sel.検査説明;
                    string pText4 = dlg.sel.index1;
                    string pText5 = dlg.sel.index2;

                    Ins(n, pText1, pText4, pText5, pText2, pText3);
                }
            }
            catch (Exception err)
            {
                string str = err.ToString();
                if (str.Length > 1024) str = str.Substring(0, 1024);
                MessageBox.Show(str, "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 空白追加ボタン
        private void Button16_Click(object sender, RoutedEventArgs e)
        {
            // Inserts a row whose five texts are all empty, after the same selection and 210-row
            // checks.
            if (listView2.SelectedItems.Count > 1)
            {
                MessageBox.Show("追加する選択位置を1つにしてください。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            int n = listView2.SelectedIndex;
            if (n < 0)
            {
                MessageBox.Show("検査項目を追加する位置をクリックしてください。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (lst.Count >= 210)
            {
                MessageBox.Show("検査項目が満杯で追加できません。", "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            Ins(n, "", "", "", "", "");
        }


        // 項目を挿入　n = 挿入位置
        private void Ins(int n, string text1, string text2, string text3, string text4, string text5)
        {
            // Row 0 is the age item, so an item asked for there goes in after it.
            if (n == 0) n = 1;
            try
            {
                parent.be.InsertItem(n, text1, text2, text3, text4, text5);
                // After parent.be.InsertItem, each ExamData record opens a matching slot at n. The
                // loop runs downward from 208, so each value is copied to i2+1 before that slot is
                // overwritten, and the value held at 209 is dropped. For example, with n 5, slot
                // 208 goes to 209, and so on down to slot 5 going to 6; slot 5 is then cleared to
                // empty text and color 0.
                for (int i1 = 0; i1 < parent.be.ExamData.Count; i1++)
                {
                    for (int i2 = 208; i2 >= n; i2--)
                    {
                        parent.be.ExamData[i1].data[i2 + 1] = parent.be.ExamData[i1].data[i2];
                        parent.be.ExamData[i1].sub[i2 + 1] = parent.be.ExamData[i1].sub[i2];
                        parent.be.ExamData[i1].color[i2 + 1] = parent.be.ExamData[i1].color[i2];
                    }
                    parent.be.ExamData[i1].data[n] = "";
                    parent.be.ExamData[i1].sub[n] = "";
                    parent.be.ExamData[i1].color[n] = 0;
                }


                // lst is rebuilt from parent.be rather than patched, so the new row shows whatever
                // InsertItem stored at n.
                DataGridUpdate(0);

                listView2.SelectedIndex = n;
                listView2.ScrollIntoView(lst[n]);

                mainWindow.f更新フラグ = 1;
                modify = 1;
            }
            catch (Exception err)
            {
                string str = err.ToString();
                if (str.Length > 1024) str = str.Substring(0, 1024);
                MessageBox.Show(str, "項目追加", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 項目削除ボタン
        private void Button13_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the selected row after a confirmation. The n < 1 test covers both no
            // selection and row 0, so row 0 cannot be deleted here.
            if (listView2.SelectedItems.Count > 1)
            {
                MessageBox.Show("削除する検査項目を1つにしてください。", "項目削除", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            int n = listView2.SelectedIndex;
            if (n < 1)
            {
                MessageBox.Show("削除する検査項目をクリックしてください。", "項目削除", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            if (MessageBox.Show(lst[n].検査項目 + "の項目を削除してもよろしいですか？", "検査項目 削除", MessageBoxButton.YesNo, MessageBoxImage.Exclamation)
                != MessageBoxResult.Yes)
                return;

            try
            {
                // Flushes pending edits before parent.be.Delitem runs, then removes the same row
                // from lst directly instead of rebuilding the list.
                SaveData();

                parent.be.Delitem(n);

                lst.RemoveAt(n);

                // Each ExamData record closes the gap by copying slot i2+1 down to i2 for i2 from
                // n to 208, and slot 209 keeps its previous value. For example, with n 3, slot 4
                // moves to 3 and slot 209 moves to 208.
                for (int i1 = 0; i1 < parent.be.ExamData.Count; i1++)
                {
                    for (int i2 = n; i2 < 209; i2++)
                    {
                        parent.be.ExamData[i1].data[i2] = parent.be.ExamData[i1].data[i2 + 1];
                        parent.be.ExamData[i1].sub[i2] = parent.be.ExamData[i1].sub[i2 + 1];
                        parent.be.ExamData[i1].color[i2] = parent.be.ExamData[i1].color[i2 + 1];
                    }
                }

                this.listView2.Items.Refresh();

                // The following row slides into index n and becomes selected; when the last row
                // was deleted, nothing is selected.
                if (n < lst.Count)
                    listView2.SelectedIndex = n;

                mainWindow.f更新フラグ = 1;
                modify = 1;
            }
            catch (Exception err)
            {
                string str = err.ToString();
                if (str.Length > 1024) str = str.Substring(0, 1024);
                MessageBox.Show(str, "項目削除", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        // 項目変更ボタン
        private void Button14_Click(object sender, RoutedEventArgs e)
        {
            // Edits the selected row in the Window20_1 dialog, prefilled from lst. Unlike the
            // move, insert and delete handlers, this one allows row 0.
            if (listView2.SelectedItems.Count > 1)
            {
                MessageBox.Show("変更する検査項目を1つ選択してください。", "項目変更", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            int n = this.listView2.SelectedIndex;
            if (n < 0)
            {
                MessageBox.Show("変更する検査項目をクリックしてください。", "項目変更", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            var dlg = new Window20_1 { Owner = this, mainWindow = mainWindow };

            dlg.textBox1.Text = lst[n].検査項目;
            dlg.textBox2.Text = lst[n].基準範囲;
            dlg.textBox3.Text = lst[n].検査説明;
            dlg.textBox4.Content = lst[n].Index1;
            dlg.textBox5.Content = lst[n].Index2;

            if (dlg.ShowDialog() == true)
            {
                // The three text fields are written to both lst and parent.be at once.
                string pText1 = dlg.textBox1.Text;
                lst[n].検査項目 = pText1;
                parent.be.ExamItems[n] = pText1;

                pText1 = dlg.textBox2.Text;
                lst[n].基準範囲 = pText1;
                parent.be.ExamReng[n] = pText1;

                pText1 = dlg.textBox3.Text;
                lst[n].検査説明 = pText1;
                parent.be.ExamComment[n] = pText1;

                pText1 = (string)dlg.textBox4.Content;
                // Index1 and Index2 are cut to their first character in parent.be; for example,
                // "AB" becomes "A". lst gets the cut value only from the DataGridUpdate rebuild
                // below.
                if (pText1.Length > 1)
                    pText1 = pText1.Substring(0, 1);
                parent.be.index1[n] = pText1;

                pText1 = (string)dlg.textBox5.Content;
                if (pText1.Length > 1)
                    pText1 = pText1.Substring(0, 1);
                parent.be.index2[n] = pText1;

                // Marks lst as changed so that the next SaveData copies it back. After the rebuild
                // below, lst already matches parent.be.
                dirtyFlag = true;

                listView2.Items.Refresh();

                // The rebuild replaces every Book, so the selection is restored by index
                // afterward.
                DataGridUpdate(0);

                listView2.SelectedIndex = n;
                listView2.ScrollIntoView(lst[n]);

                mainWindow.f更新フラグ = 1;
                modify = 1;
            }
        }




        // 検索
        private void Button17_Click(object sender, RoutedEventArgs e)
        {
            // Clears the selection first so that afterward only the found row is selected.
            // dlg.nSel is used as a row index into lst, and -1 ends the search without selecting
            // anything.
            listView2.UnselectAll();

            var dlg = new Window40_Search { Owner = this, mainWindow = mainWindow };
            bool? result = dlg.ShowDialog();
            if (result != true) return;

            int ns = dlg.nSel;
            if (ns == -1) return;

            listView2.Focus();
            listView2.SelectedIndex = ns;
            listView2.ScrollIntoView(lst[ns]);
        }

        // 選択解除
        private void Button18_Click(object sender, RoutedEventArgs e)
        {
            listView2.UnselectAll();
        }
        /// <summary>
        /// OK button: flushes pending edits, then sets DialogResult, which closes the window when
        /// it was opened with ShowDialog.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            SaveData();
            DialogResult = true;
        }
        /// <summary>
        /// Double-clicking a row opens the same edit dialog as the edit button.
        /// </summary>
        private void ListView_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Button14_Click(sender, e);
        }


        /// <summary>
        /// Copies the item columns of every lst row back into the parent.be arrays at the same
        /// index. The flag is cleared before copying, so a failure partway through is not retried
        /// by the next call. mainWindow.f更新フラグ is set even when there are no ExamData records, in
        /// which case nothing is copied.
        /// </summary>
        public void SaveData()
        {
            try
            {
                if (dirtyFlag == false) return;
                dirtyFlag = false;

                mainWindow.f更新フラグ = 1;

                if (this.parent.be.ExamData.Count == 0) return;

                for (int i1 = 0; i1 < lst.Count; i1++)
                {
                    parent.be.ExamItems[i1] = lst[i1].検査項目;
                    parent.be.ExamReng[i1] = lst[i1].基準範囲;
                    parent.be.ExamComment[i1] = lst[i1].検査説明;
                    parent.be.index1[i1] = lst[i1].Index1;
                    parent.be.index2[i1] = lst[i1].Index2;
                }
            }
            catch (Exception err)
            {
                string str = err.ToString();
                if (str.Length > 1024) str = str.Substring(0, 1024);
                MessageBox.Show(str, "保存", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }


        /// <summary>
        /// The menu items forward to the matching buttons so both paths share the same checks: 014
        /// up, 015 down, 011 add, 012 delete, 013 edit, 016 add from Window20_2, and 017 add blank.
        /// </summary>
        private void MenuItem014_Click(object sender, RoutedEventArgs e)
        {
            Button10_Click(sender, e);
        }

        private void MenuItem015_Click(object sender, RoutedEventArgs e)
        {
            Button11_Click(sender, e);
        }

        private void MenuItem011_Click(object sender, RoutedEventArgs e)
        {
            Button12_Click(sender, e);
        }

        private void MenuItem012_Click(object sender, RoutedEventArgs e)
        {
            Button13_Click(sender, e);
        }

        private void MenuItem013_Click(object sender, RoutedEventArgs e)
        {
            Button14_Click(sender, e);
        }

        private void MenuItem016_Click(object sender, RoutedEventArgs e)
        {
            Button15_Click(sender, e);
        }

        private void MenuItem017_Click(object sender, RoutedEventArgs e)
        {
            Button16_Click(sender, e);
        }

    }
}
