/*
 * Date dialog for adding or changing an exam date: the caller sets mainWindow and dd before
 * ShowDialog, then reads dd and age when it returns true.
 */
namespace BloodTest {
    using System;
    using System.Windows;
    using System.Windows.Controls;

    public partial class Window10_1 : Window
    {
        public MainWindow mainWindow;
        public DateTime dd;
        public string age = "";

        public Window10_1()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            datePicker.SelectedDate = dd;
            datePicker.Focus();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string wst = mainWindow.profile.ReadString("設定", "誕生日", "");
            // A null birthday keeps the dialog open without a result.
            if (wst == null) return;

            DateTime? myDateTime = datePicker.SelectedDate;
            if (myDateTime == null) return;

            dd = (DateTime)myDateTime;

            // Age comes from the stored birthday and the picked date, with 歳 appended when it is
            // not empty.
            age = MyClass.getAge(wst, myDateTime.ToString());
            if (age != "") age += "歳";

            this.DialogResult = true;
        }
    }
}
