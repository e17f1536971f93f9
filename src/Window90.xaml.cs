using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace BloodTest
{
    public partial class Window90 : Window
    {
        public MainWindow mainWindow;

        public Window90()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.FileVersionInfo ver = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            Label_Product.Content = ver.ProductName;
            Label_Version.Content ="Ver."+ ver.ProductVersion;
            Label_Copyright.Content = ver.LegalCopyright;

            // The birthday is kept as text. An empty value leaves the date picker blank.
            string s = mainWindow.profile.ReadString("設定", "誕生日", "");
            datePicker.Text = s;

            // With the default of 1, the second radio button starts checked. A stored value other
            // than 0 or 1 leaves both buttons unchecked.
            int sex = mainWindow.profile.ReadInt("設定", "性別", "1");
            radio1.IsChecked = sex == 0;
            radio2.IsChecked = sex == 1;

            System.IO.FileInfo fi=new System.IO.FileInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            DateTime dt = fi.CreationTime;
            // With the en-US culture, the "/" in the format always prints as a slash, whatever the
            // user's date separator is.
            Label_Date.Content = dt.ToString("yyyy/MM/dd",System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // UseShellExecute must be true so that the URL opens in the default browser rather
            // than being started as a program.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a dialog opened with ShowDialog, and Window_Closing runs
            // on that close.
            this.DialogResult = true;
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int sex = 0;
            if (radio2.IsChecked == true) { sex = 1; }
            mainWindow.profile.WriteInt("設定", "性別", sex);
            DateTime? dt=null;
            DateTime? d = datePicker.SelectedDate;
            if (d == null)
            {
                mainWindow.profile.WriteString("設定", "誕生日", "");
            }
            else
            {
                // The text is in the current culture's format, and TryParse below reads it back in
                // the same culture.
                string s = d.ToString();
                mainWindow.profile.WriteString("設定", "誕生日", s);
                DateTime dt0;
                if (DateTime.TryParse(s,out dt0))
                {
                    dt = dt0;
                }
            }

            // 年齢を再計算
            int n=mainWindow.be.ExamData.Count;
            // Without a birthday the ages already stored are left unchanged.
            if(dt == null) return;

            for (int rp=0; rp<n; rp++)
            {
                string date= mainWindow.be.ExamData[rp].Date;
                // For example, a birthday of 1980/05/20 and a record dated 2025/05/19 give "44",
                // stored as "44歳". When getAge gives an empty string, no suffix is added.
                string age= MyClass.getAge(dt.ToString()!, date);
                if (age != "") { age += "歳"; }
                mainWindow.be.ExamData[rp].data[0] = age;
            }
        }
    }
}
