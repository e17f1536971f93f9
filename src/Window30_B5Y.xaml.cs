/*
 * Builds one printed page of the lab-value table. DataSet reads the BloodExamination held by
 * MainWindow and draws a 22-row ruled grid into grid2. It writes year and month-day headers into
 * named labels in grid1, then fills item/unit cells and colored value cells for page pg and the
 * date columns starting at DateRp. Finally it passes the same date range to the footer control
 * Tab20_8_m. MainWindow must be set before DataSet is called, and each call adds new children to
 * grid2 without clearing it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BloodTest
{
    /// <summary>
    /// Window30_B5Y.xaml の相互作用ロジック
    /// 検査値一覧票印刷用窓
    /// </summary>
    public partial class Window30_B5Y : Window, IPrint_kensa
    {
        #region ●変数
        /// <summary>
        ///  親(MainWindow)の参照
        /// </summary>
        public MainWindow MainWindow { get; set; }
        #endregion

        #region ●プロパティ
        /// <summary>
        ///  向日葵DGVのラベルを表示させているキャンバスのプロパティ
        /// </summary>
        public Canvas Cvs1 { get { return canvas1; } }

        /// <summary>
        ///  印刷用Ｔ１グリッドのプロパティ
        /// </summary>
        public Grid Grd1 { get { return grid1; } }

        /// <summary>
        ///  印刷用Ｔ２グリッドのプロパティ
        /// </summary>
        public Grid Grd2 { get { return grid2; } }
        #endregion

        #region ●初期化
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Window30_B5Y()
        {
            // The named elements canvas1, grid1, grid2, page1 and Tab20_8_m used by the properties
            // and DataSet exist only after this call.
            InitializeComponent();
        }

        /// <summary>
        ///  画面初期化イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// 与えられた値をセットする
        /// </summary>
        /// <param name="pg">現印刷ページ </param>
        /// <param name="DateRp">日付列の開始位置 </param>
        /// <param name="Counter">日付列の数</param>
        /// <param name="Sort">日付順ソートなら真</param>
        public void DataSet(int pg, int DateRp, int Counter,bool Sort)
        {
            // MainWindow is dereferenced without a check, so it must be assigned before DataSet
            // runs.
            BloodExamination be = MainWindow.be;

            // If any part of the exam data is missing, nothing is drawn and the page stays as
            // loaded.
            if (be == null) { return; }
            if (be.ExamItems == null) { return; }
            if (be.ExamData == null) { return; }
            if (be.ExamReng == null) { return; }

            // The page count is the ceiling of items/22; e.g. 45 items gives 45/22+1 = 3 pages,
            // while 44 items gives 3, then drops to 2 because the remainder is 0.
            int len = be.ExamItems.Length;
            int ct = (this.MainWindow.be.ExamItems.Length / 22) + 1;    // 1ページは22行データ
            if (this.MainWindow.be.ExamItems.Length % 22 == 0) { ct--;}   // 割り切れる場合は1減算

            // 右上のページ数
            page1.Text = string.Format("{0}/{1}", pg + 1, ct);
            // Clamps the date range to the data; e.g. 12 dates with DateRp 10 and Counter 10 gives
            // Counter 2. If DateRp is past the end, Counter becomes zero or negative and the date
            // loops below do not run.
            if (DateRp + Counter > be.ExamData.Count)
            {
                Counter = be.ExamData.Count - DateRp;                   // 縦印刷時の日付数補正
            }

            // 罫線包含グリッド
            for (int j = 0; j < 22; j++)
            {
                // Each table row starts one grid row down, leaving grid row 0 untouched; column 0
                // gets a heavy left line, columns 1–19 thin lines, column 20 a heavy right line.
                Border b3 = new Border
                {
                    BorderThickness = new Thickness(1, 0, 0.5, 0.5),
                    BorderBrush = Brushes.Black
                };
                // Only the last row (j == 21) gets a heavy bottom line to close the table.
                if (j == 21) { b3.BorderThickness = new Thickness(1, 0, 0.5, 1); }
                grid2.Children.Add(b3);
                b3.SetValue(Grid.RowProperty, j + 1);

                for (int i = 1; i < 20; i++)
                {
                    Border b4 = new Border
                    {
                        BorderThickness = new Thickness(0, 0, 0.5, 0.5),
                        BorderBrush = Brushes.Black
                    };
                    if (j == 21) { b4.BorderThickness = new Thickness(0, 0, 0.5, 1); }
                    grid2.Children.Add(b4);
                    b4.SetValue(Grid.RowProperty, j + 1);
                    b4.SetValue(Grid.ColumnProperty, i);
                }

                Border b5 = new Border
                {
                    BorderThickness = new Thickness(0, 0, 1, 0.5),
                    BorderBrush = Brushes.Black
                };
                if (j == 21) { b5.BorderThickness = new Thickness(0, 0, 1, 1); }
                grid2.Children.Add(b5);
                b5.SetValue(Grid.RowProperty, j + 1);
                b5.SetValue(Grid.ColumnProperty, 20);
            }

            // 検査日/////////////////////////////////////////////
            for (int i = 0; i < Counter; i++)
            {
                // When Sort is set, the window is read in reverse; e.g. DateRp 10, Counter 3 maps
                // i = 0,1,2 to 12,11,10.
                int DateRp2 = i + DateRp;
                if (Sort) { DateRp2 = Counter - 1 - i + DateRp; }   // 古い順ソート補正
                if (be.ExamData.Count <= DateRp2) { break; }

                // 年
                string s = string.Format("Lyy{0:00}", i + 1);
                // The year is the first four characters of Date and the month-day is everything
                // from index 5 on, so a Date shorter than 5 characters throws. Labels are found by
                // name (Lyy01, Ldd01, …) and missing names are skipped.
                SetLabel2(grid1, s, be.ExamData[DateRp2].Date.Substring(0, 4));
                // 月日
                s = string.Format("Ldd{0:00}", i + 1);
                SetLabel2(grid1, s, be.ExamData[DateRp2].Date.Substring(5, be.ExamData[DateRp2].Date.Length - 5));
            }

            // GridにTextBoxを敷き詰める処理
            for (int j = 0; j < 22; j++)
            {
                // Selects the item for this row; e.g. page 1, row 3 gives item 25.
                int n = pg * 22 + j;        // 印刷ページ数に応じて印刷する行を決定する
                if (n >= len) break;        // データ数を超えてたら終わり

                // 項目欄＆単位欄
                if (be.ExamReng[n] == "")   // 単位がない場合項目名指定
                {
                    // With no unit text, a single lavender label holds the item name.
                    Label L = new Label
                    {
                        Content = be.ExamItems[n],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 1, 1, 1),
                        FontSize = 10,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Background = Brushes.Lavender
                    };
                    grid2.Children.Add(L);
                    L.SetValue(Grid.RowProperty, j + 1);
                }
                else        // 上にずれて表示させる設定
                {
                    // With unit text, the item name and a smaller 7pt Arial unit line are stacked
                    // vertically in one lavender cell.
                    StackPanel stk = new StackPanel
                    {
                        Margin = new Thickness(2, 1, 1, 1),
                        Orientation = Orientation.Vertical,
                        Background = Brushes.Lavender
                    };

                    Label L = new Label
                    {
                        Content = be.ExamItems[n],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 0, 1, 1),
                        FontSize = 10,
                        VerticalContentAlignment = VerticalAlignment.Center,
                    };
                    stk.Children.Add(L);

                    Label L2 = new Label
                    {
                        Content = be.ExamReng[n],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 0, 1, 1),
                        FontFamily = new FontFamily("Arial"),
                        FontSize = 7,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        HorizontalContentAlignment = HorizontalAlignment.Stretch,
                    };
                    stk.Children.Add(L2);
                    stk.SetValue(Grid.RowProperty, j + 1);
                    grid2.Children.Add(stk);
                }

                // 本体数値
                for (int i = 0; i < Counter; i++)
                {
                    // Same index mapping as the header loop, so each value sits under its own
                    // date.
                    int DateRp2 = i + DateRp;
                    if (Sort) { DateRp2 = Counter - 1 - i + DateRp; }
                    if (be.ExamData.Count <= DateRp2) { break; }

                    // 色付き長方形（データがある場合のみ描画する）
                    if (be.ExamData[DateRp2].data[n] != "")
                    {
                        // Only non-empty values get a rounded rectangle. Color code 1 fills gold,
                        // 2 fills pink, and any other code leaves Fill unset. The rectangle is
                        // added before the text, so the text draws on top.
                        Rectangle r = new Rectangle
                        {
                            Margin = new Thickness(2, 1, 2, 1),
                            RadiusX = 3,
                            RadiusY = 3,
                        };
                        grid2.Children.Add(r);
                        r.SetValue(Grid.RowProperty, j + 1);
                        // Value columns are shifted by one because column 0 holds the item name.
                        r.SetValue(Grid.ColumnProperty, i + 1);
                        if (be.ExamData[DateRp2].color[n] == 1) { r.Fill = Brushes.Gold; }
                        if (be.ExamData[DateRp2].color[n] == 2) { r.Fill = Brushes.Pink; }

                        if (be.ExamData[DateRp2].sub[n] == "")
                        {
                            // With no sub text, the value is placed as a single centered label.
                            SetLabel(grid2, j + 1, i + 1, be.ExamData[DateRp2].data[n]);
                        }
                        else    // 上付きで表示させる設定
                        {
                            // With sub text, the value (height fixed at 14) and a 7pt sub line are
                            // stacked in the same cell.
                            StackPanel stk = new StackPanel
                            {
                                Margin = new Thickness(2, 0, 1, 0),
                                Orientation = Orientation.Vertical
                            };

                            Label L = new Label
                            {
                                Content = be.ExamData[DateRp2].data[n],
                                Padding = new Thickness(2, 0, 1, 0),
                                Margin = new Thickness(2, 0, 1, 1),
                                FontSize = 11,
                                Height = 14,
                                VerticalContentAlignment = VerticalAlignment.Bottom,
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            };
                            stk.Children.Add(L);


                            Label L2 = new Label
                            {
                                Content = be.ExamData[DateRp2].sub[n],
                                Padding = new Thickness(0, 0, 1, 0),
                                Margin = new Thickness(0, 0, 1, 0),
                                FontFamily = new FontFamily("Arial"),
                                FontSize = 7,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                            };

                            stk.Children.Add(L2);
                            stk.SetValue(Grid.RowProperty, j + 1);
                            stk.SetValue(Grid.ColumnProperty, i + 1);
                            grid2.Children.Add(stk);
                        }
                    }
                }
            }

            // フッターのデータ
            Tab20_8_m.SetData(be, DateRp, Counter, Sort);
        }


        /// <summary>
        /// Gridにlabelを追加する
        /// </summary>
        /// <param name="grid2"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <param name="tx"></param>
        private static void SetLabel(Grid grid2, int row, int col, string tx)
        {
            // Creates a new label and places it in the given row and column. The content is
            // vertically centered and stretched across the cell.
            Label Label = new Label
            {
                Content = tx,
                VerticalAlignment = VerticalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                VerticalContentAlignment = VerticalAlignment.Center,
                FontSize = 11,
                Padding = new Thickness(2, 0, 5, 0)
            };
            grid2.Children.Add(Label);
            Label.SetValue(Grid.RowProperty, row);
            Label.SetValue(Grid.ColumnProperty, col);
        }

        /// <summary>
        ///  指定Labelの更新
        /// </summary>
        /// <param name="grid1"></param>
        /// <param name="name"></param>
        /// <param name="data"></param>
        private static void SetLabel2(Grid grid1, string name, string data)
        {
            // Updates an existing label declared in XAML rather than adding one. If the name is
            // unknown or not a Label, the call does nothing.
            Label L = grid1.FindName(name) as Label;
            if (L != null)
            {
                L.HorizontalContentAlignment = HorizontalAlignment.Center;
                L.VerticalContentAlignment = VerticalAlignment.Center;
                L.Content = data;
            }
        }
        #endregion
    }
}
