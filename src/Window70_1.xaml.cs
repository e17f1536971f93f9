/*
 * Dialog that edits the five user names stored in mainWindow.User.userData. On load, it copies
 * entries 0 to 4 into five text boxes and ticks check boxes 2 to 5 when their name is non-empty.
 * Clearing a check box blanks and disables its text box. OK copies all five texts back, calls
 * User.Save and closes with true. userData needs at least five entries.
 */
using System.Windows;
using System.Windows.Controls;

namespace BloodTest
{
    public partial class Window70_1 : Window
    {
        public MainWindow mainWindow;

        public Window70_1()
        {
            InitializeComponent();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            textBox1.Text = mainWindow.User.userData[0].UserName;
            textBox2.Text = mainWindow.User.userData[1].UserName;
            textBox3.Text = mainWindow.User.userData[2].UserName;
            textBox4.Text = mainWindow.User.userData[3].UserName;
            textBox5.Text = mainWindow.User.userData[4].UserName;

            // checkBox1 is not set here, so it keeps its XAML state.
            checkBox2.IsChecked = (textBox2.Text != "");
            checkBox3.IsChecked = (textBox3.Text != "");
            checkBox4.IsChecked = (textBox4.Text != "");
            checkBox5.IsChecked = (textBox5.Text != "");
        }

        private void checkBox_Click(object sender, RoutedEventArgs e)
        {
            TextBox? txt=null;
            if (sender == checkBox1) { txt = textBox1; }
            if (sender == checkBox2) { txt = textBox2; }
            if (sender == checkBox3) { txt = textBox3; }
            if (sender == checkBox4) { txt = textBox4; }
            if (sender == checkBox5) { txt = textBox5; }
            // Clicks from any other sender are ignored.
            if (txt == null) { return; }

            // Only an explicit false clears the name; a null, three-state value takes the enabling
            // branch.
            if ((sender as CheckBox)!.IsChecked==false)
            {
                // チェック解除
                txt.Text = ""; // 名前を消す
                txt.IsEnabled = false; // TextBox使用不可
            }
            else
            {
                txt.IsEnabled = true; // TextBox使用可能
            }
            
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A row cleared by its check box is saved as an empty name.
            mainWindow.User.userData[0].UserName = textBox1.Text;
            mainWindow.User.userData[1].UserName = textBox2.Text;
            mainWindow.User.userData[2].UserName = textBox3.Text;
            mainWindow.User.userData[3].UserName = textBox4.Text;
            mainWindow.User.userData[4].UserName = textBox5.Text;

            mainWindow.User.Save();

            this.DialogResult = true;
        }
    }
}
