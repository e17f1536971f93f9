/*
 * Builds one page of a lab-result table. DataSet reads the BloodExamination held by the assigned
 * MainWindow and draws a 22-row ruled grid in grid2. It writes each column's date into named
 * header labels in grid1, then fills up to 22 item rows with one value per date. Columns come from
 * ExamData starting at DateRp, optionally reversed by Sort, and rows come from ExamItems starting
 * at pg*22. The same date window, with Counter clamped, is then passed to Tab20_8_m. MainWindow
 * must be set before DataSet runs, because its first line dereferences it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BloodTest
{
    public partial class Window30_A4Y : Window ,IPrint_kensa
    {
        public Window30_A4Y()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        //*********************************************************
        //		メンバ
        //*********************************************************
        #region メンバ変数
        public MainWindow MainWindow { get; set; }
        /// <summary>
        /// These three properties expose the XAML-named canvas1, grid1 and grid2 to outside
        /// callers.
        /// </summary>
        public Canvas Cvs1 { get { return canvas1; } }
        public Grid Grd1 { get { return grid1; } }
        public Grid Grd2 { get { return grid2; } }
        #endregion
        //*********************************************************
        //		出力
        //*********************************************************
        public void DataSet(int pg, int DateRp,int Counter, bool Sort)
        {
            BloodExamination be = this.MainWindow.be;
            int ir_length = be.ExamItems.Length;
            // pgMx is the item count divided by 22 rows per page, rounded up. For 44 items,
            // 44/22+1 = 3, and the exact-multiple check below lowers it to 2. For 45 items it
            // stays 3.
            int pgMx = (this.MainWindow.be.ExamItems.Length / 22) + 1;
            if(this.MainWindow.be.ExamItems.Length %22 == 0)
            {
                --pgMx;
            }

            // pg is zero-based, so it is shown as pg+1 next to the page total.
            page1.Text = string.Format("{0}/{1}", pg + 1, pgMx);

            // Counter is clamped so the date window ends at the last ExamData entry. With 10
            // entries, DateRp 8 and Counter 19, Counter becomes 2. If DateRp is at or past the
            // count, Counter drops to zero or below and both column loops do nothing.
            if(DateRp + Counter > be.ExamData.Count)
            {
                Counter = be.ExamData.Count - DateRp;
            }

            //*****************************
            //		罫線（1行毎）
            //*****************************
            for (int crow = 0; crow < 22; crow++)
            {
                Border br1 = new Border();
                br1.BorderBrush = System.Windows.Media.Brushes.Black;
                if (crow == 21)//最終行
                {
                    br1.BorderThickness = new Thickness(1.0, 0, 0.5, 1);
                }
                else
                {
                    br1.BorderThickness = new Thickness(1.0, 0, 0.5, 0.5);
                }

                grid2.Children.Add(br1);
                Grid.SetRow(br1, crow + 1);
                for (int ccol = 1; ccol < 20; ccol++)
                {
                    Border br2 = new Border();
                    br2.BorderBrush = System.Windows.Media.Brushes.Black;
                    if (crow == 21)//最終行
                    {
                        br2.BorderThickness = new Thickness(0, 0, 0.5, 1);
                    }
                    else
                    {
                        br2.BorderThickness = new Thickness(0, 0, 0.5, 0.5);
                    }


                    grid2.Children.Add(br2);
                    Grid.SetRow(br2, crow + 1);
                    Grid.SetColumn(br2, ccol);
                }
                Border br3 = new System.Windows.Controls.Border();
                br3.BorderBrush = System.Windows.Media.Brushes.Black;
                if (crow == 21)//最終行
                {
                    br3.BorderThickness = new Thickness(0, 0, 1, 1);
                }
                else
                {
                    br3.BorderThickness = new Thickness(0, 0, 1, 0.5);
                }
                grid2.Children.Add(br3);
                Grid.SetRow(br3, crow + 1);
                Grid.SetColumn(br3, 20);
            }
            for(int ccol = 0 ; ccol < Counter;ccol++)
            {
                int ccol2 = ccol + DateRp;
                if (Sort)
                {
                    // Sort reverses the window. With DateRp 4 and Counter 3, display columns show
                    // entries 4,5,6 unsorted and 6,5,4 sorted.
                    ccol2 = Counter - 1 - ccol + DateRp;
                }
                if (be.ExamData.Count <= ccol2)
                {
                    break;
                }
                // Header labels are found by one-based display column (Lyy01, Ldd01, ...). The
                // first four characters of Date go to the Lyy label and everything from index 5
                // onward goes to the Ldd label, so Date must be at least 5 characters long or
                // Substring throws.
                string s = String.Format("Lyy{0:00}", ccol + 1);
                SetLabel2(grid1, s, be.ExamData[ccol2].Date.Substring(0,4));

                s = String.Format("Ldd{0:00}", ccol + 1);
                SetLabel2(grid1, s, be.ExamData[ccol2].Date.Substring(5, be.ExamData[ccol2].Date.Length - 5));
            }
            //*****************************
            //		項目と検査値（1行毎）
            //*****************************

            for (int crow = 0; crow < 22; crow++)
            {
                // rrow is the absolute item index, so pg 1 starts at item 22. Rows past the last
                // item stay ruled but empty.
                int rrow = pg * 22 + crow;
                if (rrow >= ir_length)
                {
                    break;
                }

                // An empty ExamReng entry gives a plain name label. Otherwise the name (size 10)
                // and the ExamReng text (size 8) share a horizontal panel in column 0.
                if (be.ExamReng[rrow] == "")
                {
                    Label lb1 = new Label();
                    lb1.Content = be.ExamItems[rrow];
                    lb1.Padding = new Thickness(2, 0, 1, 0);
                    lb1.Margin = new Thickness(2, 1, 1, 1);
                    lb1.FontSize = 12;
                    lb1.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                    lb1.Background = System.Windows.Media.Brushes.Lavender;
                    grid2.Children.Add(lb1);
                    Grid.SetRow(lb1, crow + 1);                    
                }
                else
                {
                    var sp1 = new StackPanel() { Margin = new Thickness(2, 1, 1, 1), Orientation = Orientation.Horizontal, Background = System.Windows.Media.Brushes.Lavender };

                    var lb3 = new Label() { Content=be.ExamItems[rrow], Padding = new Thickness(2, 0, 1, 0), Margin = new Thickness(2, 1, 1, 1), FontSize = 10, VerticalContentAlignment = System.Windows.VerticalAlignment.Center };
                    sp1.Children.Add(lb3);

                    var lb2 = new Label() { Content = be.ExamReng[rrow], Padding = new Thickness(2, 0, 1, 0), Margin = new Thickness(2, 1, 1, 1), FontSize = 8, 
                        VerticalContentAlignment = System.Windows.VerticalAlignment.Center, HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right };
                    sp1.Children.Add(lb2);

                    Grid.SetRow(sp1, crow + 1);
                    grid2.Children.Add(sp1);
                }
                // This uses the same column mapping as the header, so each value lands under its
                // own date in grid column ccol+1 (column 0 holds the item name).
                for (int ccol = 0; ccol < Counter; ccol++)
                {
                    int ccol2 = ccol + DateRp;
                    if (Sort)
                    {
                        ccol2 = Counter - 1 - ccol + DateRp;
                    }
                    if (be.ExamData.Count <= ccol2)
                    {
                        break;
                    }
                    // An empty value leaves the cell blank, with no highlight rectangle.
                    if (be.ExamData[ccol2].data[rrow] == "")
                    {
                        continue;
                    }

                    // The rounded rectangle is added to grid2 before the value's label, so the
                    // label draws on top of it in the same cell. A color of 1 fills it gold and 2
                    // fills it pink. Any other code leaves Fill unset, so nothing shows.
                    System.Windows.Shapes.Rectangle rct1 = new System.Windows.Shapes.Rectangle()
                    {
                        Margin = new Thickness(2, 2, 2, 2),
                        RadiusX = 3,
                        RadiusY = 3,
                    };
                    grid2.Children.Add(rct1);
                    Grid.SetRow(rct1, crow + 1);
                    Grid.SetColumn(rct1, ccol + 1);
                    if (be.ExamData[ccol2].color[rrow] == 1)
                    {
                        rct1.Fill = System.Windows.Media.Brushes.Gold;
                    }

                    if (be.ExamData[ccol2].color[rrow] == 2)
                    {
                        rct1.Fill = System.Windows.Media.Brushes.Pink;
                    }

                    // With no sub text, the value goes through SetLabel. Otherwise the value (size
                    // 12, height 14) and the sub text (size 8, pulled up by a -1 top margin) are
                    // stacked side by side in one panel.
                    if (be.ExamData[ccol2].sub[rrow] == "")
                    {
                        SetLabel(grid2, crow + 1, ccol + 1, be.ExamData[ccol2].data[rrow]);
                    }
                    else
                    {
                        var sp1 = new StackPanel() { Margin = new Thickness(2, 1, 1, 1), Orientation = Orientation.Horizontal};

                        var lb1 = new Label()
                        {
                            Content = be.ExamData[ccol2].data[rrow], Padding = new Thickness(0, 0, 1, 0), Margin = new Thickness(2, 1, 1, 1), FontSize = 12,
                            Height=14,
                            VerticalContentAlignment = System.Windows.VerticalAlignment.Top,
                            HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right
                        };
                        sp1.Children.Add(lb1);

                        var lb2 = new Label()
                        {
                            Content = be.ExamData[ccol2].sub[rrow],Padding = new Thickness(0, 0, 1, 0), Margin = new Thickness(2, -1, 1, 1), FontSize = 8,
                            VerticalContentAlignment = System.Windows.VerticalAlignment.Center,
                            HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right,
                        };
                        sp1.Children.Add(lb2);

                        Grid.SetRow(sp1, crow + 1);
                        Grid.SetColumn(sp1, ccol + 1);
                        grid2.Children.Add(sp1);
                    }
                }
            }
            //******************************

            Tab20_8_m.SetData(be, DateRp,Counter, Sort);
        }

        /// <summary>
        /// Creates a new value label in the given cell, right-aligned with 5 units of right
        /// padding, vertically centered and stretched to the row height.
        /// </summary>
        private static void SetLabel(Grid grid2, int row, int col, string tx)
        {
            var lb1 = new Label();
            lb1.Content = tx;
            lb1.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
            lb1.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;
            lb1.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
            lb1.FontSize = 12;
            lb1.Padding = new Thickness(2, 0, 5, 0);
            grid2.Children.Add(lb1);
            Grid.SetRow(lb1, row);
            Grid.SetColumn(lb1, col);
        }
        /// <summary>
        /// Looks up an existing label through FindName on grid1. If no element has that name, or it
        /// is not a Label, nothing happens, so display columns beyond the labels defined in markup
        /// are dropped without error.
        /// </summary>
        private static void SetLabel2(Grid grid1, string name, string data)
        {
            Label lb2 = grid1.FindName(name) as Label;
            if (lb2 != null)
            {
                lb2.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                lb2.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                lb2.Content = data;
            }

        }
    }
}
