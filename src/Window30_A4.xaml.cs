/*
 * Fills one printable page of blood test results. DataSet reads the exam data from MainWindow.be
 * and draws a 32-row ruled table in grid2. It then writes date headers into named labels in grid1,
 * and places each exam item with its reference range and each date's value in its cell, tinted by
 * a color code. pg picks items pg*32 to pg*32+31, DateRp is the first data record shown, Counter
 * is how many records are shown, and Sort reverses their column order. The same date window is
 * then handed to Tab20_8_m.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BloodTest
{
    /// <summary>
    /// Window30_A4.xaml の相互作用ロジック
    /// </summary>
    public partial class Window30_A4 : Window, IPrint_kensa
    {
        /// <summary>
        /// Source of the exam data read by DataSet; it must be assigned before DataSet runs, or the
        /// first access to its be field throws.
        /// </summary>
        public MainWindow MainWindow {
          get;
          set;
        }
 
       /// <summary>
       /// Expose the named XAML elements canvas1, grid1 and grid2 to code that holds this window.
       /// </summary>
       public Canvas Cvs1 { get { return canvas1; } }
        public Grid Grd1 { get { return grid1; } }
        public Grid Grd2 { get { return grid2; } }
       public Window30_A4()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        public void DataSet(int pg,int DateRp,int Counter,bool Sort)
        {
            var exam = MainWindow.be;
            int ALL_ExamItemMax = exam.ExamItems.Length;
            // Page count is the item count divided by 32, rounded up: 70 items gives 70/32+1 = 3,
            // while 64 items first gives 3 and the exact-multiple check drops it to 2.
            int pgMax = MainWindow.be.ExamItems.Length / 32 + 1;
            if (MainWindow.be.ExamItems.Length%32==0)
            {
                pgMax--;
            }

            page1.Text = string.Format("{0}/{1}", pg+1, pgMax);
            // Clamps Counter so the date window never runs past the last record: with 10 records,
            // DateRp 8 and Counter 5, Counter becomes 2.
            if (DateRp + Counter > exam.ExamData.Count)
            {
                Counter = exam.ExamData.Count- DateRp;
            }

            //下地作成
            for (int ri = 0; ri < 32; ri++)
            {
                //row罫線
                Border border1 = new Border() { BorderBrush = Brushes.Black};
                // The last of the 32 rows gets a bottom line of 1 instead of 0.5, closing the
                // table's outer frame.
                if (ri == 31)
                    border1.BorderThickness = new Thickness(1, 0, 0.5, 1);
                else
                    border1.BorderThickness = new Thickness(1, 0, 0.5, 0.5);
                // No column is set, so this border sits in column 0, the item name column, and
                // carries the left outer line of 1.
                grid2.Children.Add(border1);
                // Rows are offset by one, so the 32 table rows fill grid rows 1 to 32 and row 0
                // gets none of these borders.
                border1.SetValue(Grid.RowProperty, ri + 1);

                // Columns 1 to 9 get inner lines only; column 10 is drawn after this loop with a
                // right outer line of 1.
                for (int ci = 1; ci < 10; ci++)
                {
                    Border border = new Border() { BorderBrush = Brushes.Black};
                    if (ri == 31)
                        border.BorderThickness = new Thickness(0, 0, 0.5, 1);
                    else
                        border.BorderThickness = new Thickness(0, 0, 0.5, 0.5);
                    grid2.Children.Add(border);
                    border.SetValue(Grid.RowProperty, ri + 1);
                    border.SetValue(Grid.ColumnProperty, ci);
                }
                //row罫線
                Border border2 = new Border() { BorderBrush = Brushes.Black};
                if (ri == 31)
                    border2.BorderThickness = new Thickness(0, 0, 1, 1);
                else
                    border2.BorderThickness = new Thickness(0, 0, 1, 0.5);
                grid2.Children.Add(border2);
                border2.SetValue(Grid.RowProperty, ri + 1);
                border2.SetValue(Grid.ColumnProperty, 10);
            }

            for (int ci = 0; ci < Counter; ci++)
            {
                int day = ci+DateRp;
                // With Sort the window is read backwards: DateRp 10 and Counter 3 put record 12 in
                // the first column and record 10 in the last.
                if(Sort == true)
                {
                    day = Counter - 1 - ci + DateRp;
                }
                // Header labels are looked up by name, Lyy01, Ldd01 and so on, numbered by column
                // from 1 rather than by record index.
                string tx = string.Format("Lyy{0:00}", ci + 1);
                // The date is split into its first four characters and everything from index 5 on,
                // skipping the character at index 4; a date shorter than five characters makes
                // Substring throw.
                SetLabel2(grid1, tx, exam.ExamData[day].Date.Substring(0, 4));
                tx = string.Format("Ldd{0:00}", ci + 1);
                SetLabel2(grid1, tx, exam.ExamData[day].Date.Substring(5, exam.ExamData[day].Date.Length-5));
            }

            //検査項目、データ表の設定
            for (int ri = 0; ri < 32; ri++)
            {
                // Item index for this row of the page: page 1, row 0 is item 32.
                int exitem = pg * 32 + ri;
                // Stops at the end of the item list, so the last page may fill fewer than 32 rows;
                // with no range array, no item rows are drawn at all.
                if (exitem >= ALL_ExamItemMax || exam.ExamReng==null)
                {
                    break;
                }
                // An item with an empty range shows only its name; otherwise the name and range
                // share the lavender cell, with the range in smaller type.
                if(exam.ExamReng[exitem] == "")
                {
                    Label lxs = new Label()
                    {
                        Content = exam.ExamItems[exitem],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 1, 1, 1),
                        FontSize = 12,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Background = Brushes.Lavender
                    };
                    grid2.Children.Add(lxs);
                    lxs.SetValue(Grid.RowProperty, ri+1);
                }
                else
                {
                    //検査項目
                    StackPanel sp1 = new StackPanel()
                    {
                        Margin = new Thickness(2, 1, 1, 1),
                        Orientation = Orientation.Horizontal,
                        Background = Brushes.Lavender,
                    };
                    Label le2 = new Label()
                    {
                        Content = exam.ExamItems[exitem],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 1, 1, 1),
                        FontSize = 12,
                        VerticalContentAlignment = VerticalAlignment.Center,
                    };
                    sp1.Children.Add(le2);

                    //基準値
                    Label le3 = new Label()
                    {
                        Content = exam.ExamReng[exitem],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 1, 1, 1),
                        FontSize = 8,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        HorizontalContentAlignment = HorizontalAlignment.Right,
                    };
                    sp1.Children.Add(le3);

                    sp1.SetValue(Grid.RowProperty, ri+1);
                    grid2.Children.Add(sp1);
                }
                for (int ci = 0; ci < Counter; ci++)
                {
                    int day = ci + DateRp;
                    if (Sort == true)
                    {
                        day = Counter - 1 - ci + DateRp;
                    }
                    if (exam.ExamData.Count <= day)
                        break;
                    // An empty value leaves the cell blank, with no background and no label.
                    if(exam.ExamData[day].data[exitem] != "")
                    {
                        //データ表示（背景）
                        Rectangle rect = new Rectangle()
                        {
                            Margin = new Thickness(2, 2, 2, 2),
                            RadiusX = 3,
                            RadiusY = 3
                        };
                        // The rectangle is added before the value, so it is drawn underneath the
                        // value in the same cell.
                        grid2.Children.Add(rect);
                        rect.SetValue(Grid.RowProperty, ri + 1);
                        rect.SetValue(Grid.ColumnProperty, ci+1);

                        // Color code 1 tints the cell gold and 2 tints it pink; any other code
                        // leaves the rectangle unfilled.
                        switch (exam.ExamData[day].color[exitem])
                        {
                            case 1:
                                rect.Fill = Brushes.Gold;
                                break;
                            case 2:
                                rect.Fill = Brushes.Pink;
                                break;
                        }
                        //データ表示
                        if (exam.ExamData[day].sub[exitem] == "")
                        {
                            // Without a sub value, the number goes through SetLabel as a single
                            // right-aligned label.
                            SetLabel(grid2, ri + 1, ci + 1, exam.ExamData[day].data[exitem]);
                        }
                        else
                        {
                            // With a sub value, the number and the smaller sub text sit side by
                            // side in one horizontal panel in the cell.
                            StackPanel spe1 = new StackPanel()
                            {
                                Margin = new Thickness(2, 1, 1, 1),
                                Orientation = Orientation.Horizontal,
                            };
                            Label le4 = new Label()
                            {
                                Content = exam.ExamData[day].data[exitem],
                                Padding = new Thickness(0, 0, 1, 0),
                                Margin = new Thickness(2, 1, 1, 1),
                                FontSize = 12,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                HorizontalContentAlignment = HorizontalAlignment.Right,
                            };
                            spe1.Children.Add(le4);

                            Label le5 = new Label()
                            {
                                Content = exam.ExamData[day].sub[exitem],
                                Padding = new Thickness(0, 0, 1, 0),
                                Margin = new Thickness(2, -1, 1, 1),
                                FontSize = 8,
                                VerticalContentAlignment = VerticalAlignment.Center,
                                HorizontalContentAlignment = HorizontalAlignment.Right,
                            };
                            spe1.Children.Add(le5);
                            spe1.SetValue(Grid.RowProperty, ri + 1);
                            spe1.SetValue(Grid.ColumnProperty, ci + 1);
                            grid2.Children.Add(spe1);
                        }
                    }
                }
            }
            //Tab20_8_mの設定
            Tab20_8_m.SetData(exam, DateRp, Counter, Sort);
        }
 
       /// <summary>
       /// Adds a right-aligned value label to the given row and column of a grid, anchored to the
       /// bottom of the cell.
       /// </summary>
       private static void SetLabel(Grid grid2, int row, int col,string tx)
        {
            Label label = new Label() {
            Content = tx,
            VerticalAlignment=VerticalAlignment.Bottom,
            HorizontalContentAlignment=HorizontalAlignment.Right ,
            VerticalContentAlignment=VerticalAlignment.Center,
            FontSize = 12,
            Padding = new Thickness(2, 0, 5, 0),
            };
            grid2.Children.Add(label);
            label.SetValue(Grid.RowProperty, row);
            label.SetValue(Grid.ColumnProperty, col);
       }

        /// <summary>
        /// Writes text into a label declared in XAML under the given name; when no element of that
        /// name is found or it is not a Label, nothing happens, so columns beyond the labels
        /// defined in grid1 get no date header.
        /// </summary>
        private static void SetLabel2(Grid grid1, string name, string data)
        {
            Label? label = grid1.FindName(name) as Label;

            if (label != null) {
                label.HorizontalContentAlignment = HorizontalAlignment.Center;
                label.VerticalContentAlignment = VerticalAlignment.Center;
                label.Content = data;
            }
        }

    }//public partial class
}
