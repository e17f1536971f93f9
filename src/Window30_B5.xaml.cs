/*
 * Fills a printable blood-test results page: a header row of sample dates and a grid of up to 32
 * exam items by a window of consecutive sample columns, taken from the BloodExamination held by
 * the owning MainWindow. DataSet builds all the grid's cell borders, item labels and value cells,
 * and fills the header date labels by name. It also passes the same date window to Tab20_8_m.
 * MainWindow must be assigned before DataSet runs, because DataSet reads MainWindow.be.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace BloodTest
{
    public partial class Window30_B5 : Window, IPrint_kensa
    {
        /// <summary>
        /// Gives DataSet its data source; set by the caller after construction.
        /// </summary>
        public MainWindow MainWindow { get; set; }

        /// <summary>
        /// These three properties expose the XAML-named canvas and grids through the IPrint_kensa
        /// members.
        /// </summary>
        public Canvas Cvs1 => canvas1;

        public Grid Grd1 => grid1;
        public Grid Grd2 => grid2;

        public Window30_B5()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        public void DataSet(int pg, int DateRp, int Counter, bool Sort)
        {
            BloodExamination be = MainWindow.be;
            // Total number of exam items across all pages; item index k on page pg is pg*32+i.
            int ItemCount = be.ExamItems.Length ;

            int page = (MainWindow.be.ExamItems.Length / 32) + 1;

            if (MainWindow.be.ExamItems.Length % 32 == 0) page--;

            page1.Text = string.Format("{0}/{1}" , pg + 1 , page);

            //Header-------------------------------------
            if (DateRp + Counter > be.ExamData.Count)
            {
                // Clamps the date window to the samples that exist: DateRp=5, Counter=9 and 10
                // samples give Counter=5. If DateRp is past the end, Counter becomes zero or
                // negative and the date loops below do nothing.
                Counter = be.ExamData.Count - DateRp;
            }

            //Create cell items
            for (int i = 0; i < 32; i++)
            {
                //Left exam items
                Border b1 = new Border() { BorderBrush = Brushes.Black };
                // The last row (i == 31) gets a 1-unit bottom edge that closes the table; the
                // other rows use 0.5 so that adjacent borders stay thin.
                if (i == 31)
                {
                    b1.BorderThickness = new Thickness(1, 0, 0.5, 1);
                }
                else
                {
                    b1.BorderThickness = new Thickness(1, 0, 0.5, 0.5);
                }
                // Every call appends new borders and cells to grid2 without clearing it, so one
                // window instance holds one page.
                grid2.Children.Add(b1);
                // Row 0 is left free; item i goes in row i+1.
                b1.SetValue(Grid.RowProperty, i + 1);

                //Left exam data
                for (int j = 1; j < 10; j++)
                {
                    // Columns 1 to 9 are the value columns; their borders are drawn even when
                    // fewer dates are shown.
                    Border b2 = new Border() { BorderBrush = Brushes.Black };
                    if (i == 31)
                    {
                        b2.BorderThickness = new Thickness(0, 0, 0.5, 1);
                    }
                    else
                    {
                        b2.BorderThickness = new Thickness(0, 0, 0.5, 0.5);
                    }

                    grid2.Children.Add(b2);
                    b2.SetValue(Grid.RowProperty, i + 1);
                    b2.SetValue(Grid.ColumnProperty, j);
                }

                //Right
                Border b3 = new Border() { BorderBrush = Brushes.Black };
                if (i == 31)
                {
                    b3.BorderThickness = new Thickness(0, 0, 1, 1);
                }
                else
                {
                    b3.BorderThickness = new Thickness(0, 0, 1, 0.5);
                }
                // Column 10 closes the right edge of the table with a 1-unit border.
                grid2.Children.Add(b3);
                b3.SetValue(Grid.RowProperty, i + 1);
                b3.SetValue(Grid.ColumnProperty, 10);
            }

            for (int i = 0; i < Counter; i++)
            {
                int i1 = i + DateRp;
                // With Sort set, the window is read backwards: DateRp=5 and Counter=5 map i=0 to
                // sample 9 and i=4 to sample 5.
                if (Sort) i1 = Counter - 1 - i + DateRp;


                if (be.ExamData.Count <= i1) break;

                // Header labels are found by name (Lyy01, Ldd01, …) and numbered by display
                // position, not by sample index.
                string lb_yy = string.Format("Lyy{0:00}", i + 1);
                // The date is split into its first four characters and everything after the fifth,
                // so each Date must be at least five characters long.
                SetLabel2(grid1, lb_yy, be.ExamData[i1].Date.Substring(0, 4));
                string lb_dd = string.Format("Ldd{0:00}", i + 1);
                SetLabel2(grid1, lb_dd, be.ExamData[i1].Date.Substring(5, be.ExamData[i1].Date.Length - 5));
            }



            //Item--------------------------------------

            for (int i = 0; i < 32; i++)
            {

                int k = pg * 32 + i;

                // The final page stops early when the items run out, which leaves those rows
                // bordered but empty.
                if (k >= ItemCount) break;

                if (be.ExamReng[k] == "")
                {
                    //Left exam items
                    Label L2 = new Label()
                    {
                        Content = be.ExamItems[k],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 1, 1, 1),
                        FontSize = 10,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        Background = Brushes.Lavender
                    };

                    grid2.Children.Add(L2);
                    L2.SetValue(Grid.RowProperty, i + 1);
                }
                else
                {
                    StackPanel sp = new StackPanel()
                    {
                        Margin = new Thickness(2, 1, 1, 1),
                        Orientation = Orientation.Horizontal,
                        Background = Brushes.Lavender
                    };


                    Label L0 = new Label()
                    {
                        Content = be.ExamItems[k],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 1, 1, 1),
                        FontSize = 10,
                        VerticalContentAlignment = VerticalAlignment.Center
                    };

                    sp.Children.Add(L0);

                    Label L1 = new Label()
                    {
                        Content = be.ExamReng[k],
                        Padding = new Thickness(2, 0, 1, 0),
                        Margin = new Thickness(2, 1, 1, 1),
                        FontFamily = new FontFamily("Arial"),
                        FontSize = 8,
                        VerticalContentAlignment = VerticalAlignment.Center,
                        HorizontalContentAlignment = HorizontalAlignment.Right
                    };

                    sp.Children.Add(L1);
                    sp.SetValue(Grid.RowProperty, i + 1);

                    grid2.Children.Add(sp);
                }


                //Left exam data
                for (int j = 0; j < Counter; j++)
                {
                    int j1 = j + DateRp;
                    // Uses the same index mapping as the header loop, so each value column lines
                    // up with the date above it.
                    if (Sort) j1 = Counter - 1 - j + DateRp;


                    if (be.ExamData.Count <= j1) break;

                    // An empty value leaves the cell blank, with no highlight rectangle.
                    if (be.ExamData[j1].data[k] == "") continue;

                    // The rounded rectangle sits behind the value; it is added before the labels,
                    // so they draw on top of it.
                    Rectangle rect = new Rectangle()
                    {
                        Margin = new Thickness(2, 2, 2, 2),
                        RadiusX = 3,
                        RadiusY = 3,
                    };

                    grid2.Children.Add(rect);
                    rect.SetValue(Grid.RowProperty, i + 1);
                    rect.SetValue(Grid.ColumnProperty, j + 1);

                    // A color code of 1 gives a gold fill and 2 gives a pink fill; any other code
                    // leaves the rectangle unfilled.
                    if (be.ExamData[j1].color[k] == 1) rect.Fill = Brushes.Gold;
                    if (be.ExamData[j1].color[k] == 2) rect.Fill = Brushes.Pink;


                    // When the value has no sub text, a plain right-aligned label is used;
                    // otherwise the value and its smaller sub text share a horizontal panel.
                    if (be.ExamData[j1].sub[k] == "")
                    {
                        SetLabel(grid2, i + 1, j + 1, be.ExamData[j1].data[k]);
                    }
                    else
                    {
                        StackPanel sp = new StackPanel()
                        {
                            Margin = new Thickness(2, 1, 1, 1),
                            Orientation = Orientation.Horizontal
                        };

                        Label L0 = new Label()
                        {
                            Content = be.ExamData[j1].data[k],
                            Padding = new Thickness(2, 0, 1, 0),
                            Margin = new Thickness(2, 1, 1, 1),
                            FontSize = 10,
                            VerticalContentAlignment = VerticalAlignment.Center,
                            HorizontalContentAlignment = HorizontalAlignment.Right
                        };

                        sp.Children.Add(L0);

                        Label L1 = new Label()
                        {
                            Content = be.ExamData[j1].sub[k],
                            Padding = new Thickness(0, 0, 1, 0),
                            Margin = new Thickness(0, 1, 1, 1),
                            FontFamily = new FontFamily("Arial"),
                            FontSize = 8,
                            VerticalContentAlignment = VerticalAlignment.Center,
                            HorizontalContentAlignment = HorizontalAlignment.Right
                        };

                        sp.Children.Add(L1);
                        sp.SetValue(Grid.RowProperty, i + 1);
                        sp.SetValue(Grid.ColumnProperty, j + 1);

                        grid2.Children.Add(sp);
                    }
                }
            }

            // Passes the same clamped Counter and ordering, so the second table covers the same
            // samples.
            Tab20_8_m.SetData(be, DateRp, Counter, Sort);
        }

        /// <summary>
        /// Places a right-aligned value label into the given row and column of the grid.
        /// </summary>
        static void SetLabel(Grid grid2, int row, int col, string tx)
        {

            Label L0 = new Label()
            {
                Content = tx,
                VerticalAlignment = VerticalAlignment.Bottom,
                HorizontalContentAlignment = HorizontalAlignment.Right,
                VerticalContentAlignment = VerticalAlignment.Center,
                FontSize = 10,
                Padding = new Thickness(2, 0, 5, 0),
            };

            grid2.Children.Add(L0);
            L0.SetValue(Grid.RowProperty, row);
            L0.SetValue(Grid.ColumnProperty, col);
        }

        static void SetLabel2(Grid grid1, string name, string data)
        {
            // If no Label with that name exists, nothing happens, so header slots beyond the
            // available labels are skipped.
            if (grid1.FindName(name) is Label L0)
            {
                L0.HorizontalContentAlignment = HorizontalAlignment.Center;
                L0.VerticalContentAlignment = VerticalAlignment.Center;
                L0.Content = data;
            }
        }
    }
}
