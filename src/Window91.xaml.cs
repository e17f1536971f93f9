/*
 * Dialog that saves a sex code and birthday to mainWindow.profile under the 設定 section. It starts
 * with radio2 checked and today's date. OK writes both values and closes with true.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BloodTest
{
    public partial class Window91 : Window
    {
        public MainWindow mainWindow;
        public int sex;

        public Window91()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            radio1.IsChecked = false;
            radio2.IsChecked = true;
            datePicker.SelectedDate = DateTime.Today;
        }

       
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // If radio1 is chosen, sex keeps its field value, 0 unless the caller set it.
            if (radio2.IsChecked == true) { sex = 1; }
            mainWindow.profile.WriteInt("設定", "性別", sex);
            DateTime? d = datePicker.SelectedDate;
            if (d == null)
            {
                mainWindow.profile.WriteString("設定", "誕生日", "");
            }
            else
            {
                // The date is stored with current-culture formatting, which includes a midnight
                // time part.
                string s = d.ToString()!;
                mainWindow.profile.WriteString("設定", "誕生日", s);
            }

            this.DialogResult = true;
        }
    }
}
