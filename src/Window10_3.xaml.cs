/*
 * Button-picker dialog: select colours the buttons whose caption appears in a given list, and a
 * click returns the caption's first character in data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BloodTest
{
    /// <summary>
    /// Window10_3.xaml の相互作用ロジック
    /// </summary>
    public partial class Window10_3 : Window
    {
        public string data = "";
        public Window10_3()
        {
            InitializeComponent();
        }

        public void select(List<string> lst)
        {
            // Tries button01 through button98; the 00 format pads to two digits, so 7 gives
            // button07, and names with no element are skipped.
            for (int a = 1; a < 99; a++)
            {
                string n = string.Format("button{0:00}", a);
                Button tt = FindName(n) as Button;
                if (tt != null)
                {
                    string s = (string)tt.Content;
                    if (lst.Contains(s))
                    {
                        tt.Foreground = Brushes.Red;
                        tt.FontWeight = FontWeights.UltraBold;
                    }
                    else tt.Foreground = Brushes.DimGray;
                }
            }
        }
        private void button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = (Button)sender;
            string d = (string)btn.Content;
            if (d.Length > 0)
            {
                // Keeps only the first character, so "A1" yields "A"; setting DialogResult then
                // ends ShowDialog with true.
                data = d[0] + "";
                DialogResult = true;
            }
        }
    }
}
