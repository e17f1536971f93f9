/*
 * Dialog for choosing the current user from mainWindow.User. The caller must set mainWindow, and
 * mode if needed, before showing it, because Window_Loaded reads both. In mode 0 the dialog closes
 * itself at once when there are one or fewer users, and it hides button1. Confirming stores the
 * choice in User.currentUser, saves it and closes with DialogResult true.
 */
using System.Collections.Generic;
using System.Windows;

namespace BloodTest;

/// <summary>
/// Window70_user.xaml の相互作用ロジック
/// </summary>
public partial class Window70 : Window
{
    public MainWindow? mainWindow;
    public int mode;
    List<UserClass.UserData> lst;

    public Window70()
    {
        InitializeComponent();
        mode = 0;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // With mode 0 and one or fewer users, the dialog returns true before the combo box is
        // filled.
        lst = mainWindow.User.GetList();
        if ((mode == 0) && (mainWindow.User.DataCount <= 1))
        {
            this.DialogResult = true;
            return;
        }

        if (mode == 0)
        {
            button1.Visibility = Visibility.Hidden;
        }

        comboBox1.ItemsSource = lst;
        int idx;
        try
        {
            // Restores the last user from the settings file; any exception while reading falls
            // back to 0.
            idx = mainWindow.SettingFile.ReadInt(
                "ユーザー設定",
                "currentUser",
                "0");
        }
        catch
        {
            idx = 0;
        }

        comboBox1.SelectedValue = idx;
    }
    
    private void Button_Click(object sender, RoutedEventArgs e)
    {
        if (comboBox1.SelectedIndex < 0)
        {
            comboBox1.SelectedIndex= 0;
        }

        // With one or fewer users, the selection is ignored and user 0 is saved.
        if (mainWindow.User.DataCount <= 1)
        {
            mainWindow.User.currentUser=0;
            mainWindow.User.Save();
            this.DialogResult = true;
            return;
        }

        if (comboBox1.SelectedValue == null)
        {
            mainWindow.User.currentUser=0;
            mainWindow.User.Save();
        }
        else
        {
            // This cast expects SelectedValue to hold an int.
            mainWindow.User.currentUser = (int)comboBox1.SelectedValue;
            mainWindow.User.Save();
        }

        this.DialogResult = true;
    }

    private void button1_Click(object sender, RoutedEventArgs e)
    {
        Window70_1 setting = new Window70_1();
        setting.mainWindow = mainWindow;
        setting.Owner = this;
        bool? result = setting.ShowDialog();
        if( result == true )
        {
            // Clearing ItemsSource first makes the combo box rebind to the list returned by
            // GetList after Window70_1 has changed the users.
            comboBox1.ItemsSource = "";
            comboBox1.ItemsSource = mainWindow.User.GetList();
            comboBox1.SelectedValue = mainWindow.User.currentUser;
            comboBox1.Items.Refresh();
        }
    }
}
