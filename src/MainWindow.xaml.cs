/*
 * Hosts the main window of a blood-test record keeper: the constructor fixes the thread's
 * calendar, loads the shared settings, the user list, the current user's profile and data, then
 * fills the embedded grid view (mainWindow10). Menu and button handlers open dialogs that are
 * handed this window, and after they close the handlers refresh mainWindow10 and save the exam
 * data (be) to documentPath. Switching users reloads documentPath, the profile and the grid in
 * that order. An import handler replaces the exam items and records with ones read from two
 * comma-separated files in a per-user folder under My Documents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using System.Globalization;
using System.Text;
using System.Threading;

namespace BloodTest
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        public UserClass       User              = new UserClass();
        /// <summary>
        /// Per-user profile, read from documentPath; holds the ascending-date sort flag and the
        /// birthday used for ages on import.
        /// </summary>
        public ProfileClass    profile           = new ProfileClass();
        /// <summary>
        /// Settings shared by all users, loaded from the save folder; holds window placement,
        /// printer name and the current user index.
        /// </summary>
        public ProfileClass    SettingFile       = new ProfileClass();
        /// <summary>
        /// Exam items and records; saved to documentPath after each edit dialog, the item list
        /// dialog and the import.
        /// </summary>
        public BloodExamination    be            = new BloodExamination();
        public DateTime today;
        public string documentPath;
        public string PrinterName;
        /// <summary>
        /// Recorded before the constructor replaces a non-Gregorian calendar, so it still tells
        /// whether the culture's calendar was Japanese.
        /// </summary>
        public bool japaneseCalendar;
        public int f更新フラグ;
        /// <summary>
        /// Mirrors the 日付昇順 profile key; copied into mainWindow10 and Window30 so both list records
        /// in the same order.
        /// </summary>
        public bool Sort;        

        public MainWindow()
        {
            InitializeComponent();
            // The dialogs and the grid view reach shared state through these back references, so
            // they are set before any data is loaded.
            mainWindow10.mainWindow = this;
            be.mainWindow = this;

            try
            {
                if( Thread.CurrentThread.CurrentCulture.DateTimeFormat.Calendar.GetType() == typeof( JapaneseCalendar ) ) {
                    japaneseCalendar = true;
                }
                // The culture is cloned because the current culture object may be read-only;
                // swapping in a localized Gregorian calendar makes later date formatting use
                // Western years.
                if( Thread.CurrentThread.CurrentCulture.Calendar is GregorianCalendar == false) {
                    CultureInfo ci       = (CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
                    GregorianCalendar gc = new GregorianCalendar(); // これを用いる
                    gc.CalendarType      = GregorianCalendarTypes.Localized;
                    ci.DateTimeFormat.Calendar    = gc;
                    System.Threading.Thread.CurrentThread.CurrentCulture = ci;
                }

                today = DateTime.Today;
            }
            catch( Exception err ) {
                string sMsg = err.ToString();
                // Each startup step trims the exception text to 1024 characters for the message
                // box and then ends the process, since the window cannot run without that step's
                // data.
                if( sMsg.Length > 1024 ) {
                    sMsg = sMsg.Substring( 0, 1024 );
                }
                MessageBox.Show( sMsg, "MainWindow1", MessageBoxButton.OK, MessageBoxImage.Error);
                Environment.Exit( 0 );
                return;
            }
            // A year before 2015 is treated as an unreadable clock or calendar, and the
            // application quits.
            if( today.Year < 2015 ) {
                MessageBox.Show( "カレンダーが正しく読み取れません\n" + today.ToShortDateString(), "初期設定", MessageBoxButton.OK, MessageBoxImage.Error );
                Environment.Exit( 0 );
                return;
            }

            try {
                User.mainWindow = this;
                string folder = UserClass.GetSaveFolderPath() + "\\" + UserClass.folderName;
                // Both branches load the folder; only a missing Profile.xml also writes
                // currentUser as 0, so a first run starts with the first user.
                if( File.Exists( folder + "\\Profile.xml" ) ) {
                    SettingFile.Load( folder );
                }
                else {
                    SettingFile.Load( folder );
                    SettingFile.WriteInt( "ユーザー設定", "currentUser", 0 );
                }
            }
            catch( Exception err ) {
                string sMsg = err.ToString();
                if( sMsg.Length > 1024 ) {
                    sMsg = sMsg.Substring( 0, 1024 );
                }
                MessageBox.Show( sMsg, "MainWindow2", MessageBoxButton.OK, MessageBoxImage.Error );
                Environment.Exit( 0 );
                return;
            }

            try {
                User.Load();
                // The user name is shown in the title only when more than one user exists.
                if( User.DataCount <= 1 ) {
                    this.Title = "血液検査記録";
                }
                else {
                    this.Title = "血液検査記録 (" + User.userData[ User.currentUser ].UserName + ")";
                }
            }
            catch( Exception err ) {
                string sMsg = err.ToString();
                if( sMsg.Length > 1024 ) {
                    sMsg = sMsg.Substring( 0, 1024 );
                }
                MessageBox.Show( sMsg, "MainWindow3", MessageBoxButton.OK, MessageBoxImage.Error );
                Environment.Exit( 0 );
                return;
            }

            try {
                // The per-user profile must load before mainWindow10.DataLoad, which runs last in
                // the constructor.
                documentPath  = User.GetDocumentPath();
                profile.Load( documentPath );
            }
            catch( Exception err ) {
                string sMsg = err.ToString();
                if( sMsg.Length > 1024 ) {
                    sMsg = sMsg.Substring( 0, 1024 );
                }
                MessageBox.Show( sMsg, "MainWindow4", MessageBoxButton.OK, MessageBoxImage.Error );
                Environment.Exit( 0 );
                return;
            }

            try {
                PrinterName = SettingFile.ReadString( "設定", "プリンター名", "" );
            }
            catch( Exception err ) {
                string sMsg = err.ToString();
                if( sMsg.Length > 1024 ) {
                    sMsg = sMsg.Substring( 0, 1024 );
                }
                MessageBox.Show( sMsg, "MainWindow5", MessageBoxButton.OK, MessageBoxImage.Error );
                Environment.Exit( 0 );
                return;
            }
            try {

                mainWindow10.mainWindow = this;
                mainWindow10.DataLoad();
            }
            catch( Exception err ) {
                string sMsg = err.ToString();
                if( sMsg.Length > 1024 ) {
                    sMsg = sMsg.Substring( 0, 1024 );
                }
                MessageBox.Show( sMsg, "MainWindow6", MessageBoxButton.OK, MessageBoxImage.Error );
                Environment.Exit(0);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The user is chosen first, so the sort setting below comes from that user's profile.
            UserDialog( 0 );
            bool b = profile.ReadBool( "検査記録", "日付昇順", false );
            check1.IsChecked = b;
            Sort = b;
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            // Restores the saved placement before the window is first shown; Window_Closing writes
            // the same key.
            string sBuff = SettingFile.ReadString( "設定", "ウィンドウ位置1", "" );
            Win32Class.SetWindowPlacement1( this, sBuff );
        }

        private void CheckBox1_Click(object sender, RoutedEventArgs e)
        {
            // Writes the new state to the profile at once and redraws the grid in the chosen
            // order.
            Sort = checkBox1.IsChecked ?? false;
            profile.WriteBool("検査記録", "日付昇順", Sort);
            mainWindow10.Sort = Sort;
            mainWindow10.Display();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Placement and printer name go into SettingFile, then both the per-user profile and
            // the shared settings are written to disk.
            string sBuff = Win32Class.SaveWindowPlacement1(this);
            SettingFile.WriteString("設定", "ウィンドウ位置1", sBuff);
            SettingFile.WriteString("設定", "プリンター名", PrinterName);
            profile.Save("");
            SettingFile.Save("");
        }

        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // Backs up the whole data folder under My Documents into a zip named from the current
            // time; includeBaseDirectory is true, so the archive keeps the folder name as its top
            // entry.
            string targetPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\血液検査記録";
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.FilterIndex = 1;
            string filename = DateTime.Now.ToString( "血液検査記録_yy年MM月dd日HH時mm分ss秒" ) + ".Zip";
            sfd.FileName = filename;
            sfd.Filter = "テキスト ファイル(.zip)|*.zip|All Files (*.*)|*.*";
            if( sfd.ShowDialog() == true ) {
                try {
                    // NoCompression stores the files as they are; an existing target path or an
                    // unreadable folder lands in the catch and is reported.
                    ZipFile.CreateFromDirectory( targetPath, sfd.FileName, CompressionLevel.NoCompression, true );
                    MessageBox.Show("バックアップは正常に完了しました。", "保存", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                catch (Exception ex) {
                    MessageBox.Show("バックアップに失敗しました。: " + ex.Message, "保存", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        private void MenuItem_Click_2(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void MenuItem_Click_10(object sender, RoutedEventArgs e)
        {
            UserDialog( 1 );
        }

        private void MenuItem_Click_20(object sender, RoutedEventArgs e)
        {
            // After the dialog closes, the exam data is saved and the grid redrawn whether or not
            // anything changed.
            Window90 WD = new Window90();
            WD.mainWindow = this;
            WD.Owner = this;
            WD.ShowDialog();
            be.Save( documentPath );
            mainWindow10.Display();
        }

        private void Button_Click10(object sender, RoutedEventArgs e)
        {
            // Both indexes start at 0 so the edit dialog opens on the first item.
            Window10 WD = new Window10();
            WD.index1     = 0;
            WD.index2     = 0;
            WD.Owner      = this;
            WD.mainWindow = this;

            WD.ShowDialog();
            // modify1 only needs a redraw of existing rows; modify2, checked only when modify1 is
            // 0, needs the rows rebuilt and rebound. The data is saved in every case.
            if( WD.modify1 != 0 ) {
                mainWindow10.Display();
            }
            else if( WD.modify2 != 0 ) {
                mainWindow10.MakeData();
                mainWindow10.SetItemsSource();
            }
            be.Save( documentPath );
        }

        private void Button_Click20(object sender, RoutedEventArgs e)
        {
            Window20 WD = new Window20();
            WD.Owner        = this;
            WD.mainWindow   = this;
            WD.parent       = this;

            WD.ShowDialog();
            // Unlike the Window10 handler, this saves only when the dialog reports a change.
            if( WD.modify != 0 ) {
                mainWindow10.MakeData();
                mainWindow10.SetItemsSource();
                be.Save( documentPath );
            }
        }

        private void Button_Click30(object sender, RoutedEventArgs e)
        {
            // Printing is refused with no records, so Window30 never opens on an empty list.
            if( be.ExamData.Count == 0 ) {
                MessageBox.Show( "データーがありません。", "印刷", MessageBoxButton.OK, MessageBoxImage.Information );
                return;
            }
            Window30 WD   = new Window30();
            WD.Owner    = this;
            WD.mainWindow = this;
            WD.Sort = Sort;
            WD.ShowDialog();
        }

        /// <summary>
        /// Mode 0 is the startup choice from Window_Loaded; mode 1 comes from the menu and first
        /// saves the current user's profile so unsaved settings are not lost by the switch.
        /// </summary>
        private void UserDialog(int mode)
        {
            int oldUser = User.currentUser;

            if( mode != 0 ) {
                profile.Save( User.documentPath );
            }
            Window70 WD = new Window70();
            WD.mode         = mode;
            WD.mainWindow   = this;
            WD.Owner        = this;
            if( WD.ShowDialog() == true ) {
                // Nothing is reloaded when the dialog is cancelled or the same user is kept.
                if( oldUser != User.currentUser ) {

                    if( User.DataCount <= 1 ) {
                        this.Title = "血液検査記録";
                    }
                    else {
                        this.Title = "血液検査記録 (" + User.userData[ User.currentUser ].UserName + ")";
                    }
                    mainWindow10.mainWindow = this;
                    // documentPath is refreshed first, because the profile and the grid data both
                    // load from it.
                    documentPath  = User.GetDocumentPath();
                    profile.Load( documentPath );
                    mainWindow10.DataLoad();
                }
            }
        }

        private void MenuItem_Click_4(object sender, RoutedEventArgs e)
        {
            // Same flow as Button_Click10: redraw, or rebuild and rebind, then save in every case.
            Window10 WD = new Window10();
            WD.index1     = 0;
            WD.index2     = 0;
            WD.Owner      = this;
            WD.mainWindow = this;

            WD.ShowDialog();
            if( WD.modify1 != 0 ) {
                mainWindow10.Display();
            }
            else if( WD.modify2 != 0 ) {
                mainWindow10.MakeData();
                mainWindow10.SetItemsSource();
            }
            be.Save( documentPath );
        }

        private void MenuItem_Click_5(object sender, RoutedEventArgs e)
        {
            // Same flow as Button_Click20: rebuild and save only when the dialog reports a change.
            Window20 WD = new Window20();
            WD.Owner        = this;
            WD.mainWindow   = this;
            WD.parent       = this;

            WD.ShowDialog();
            if( WD.modify != 0 ) {
                mainWindow10.MakeData();
                mainWindow10.SetItemsSource();
                be.Save( documentPath );
            }
        }

        private void MenuItem_Click_6_Check(object sender, RoutedEventArgs e)
        {
            // This and the handler below set the same profile key as CheckBox1_Click, one for each
            // menu check state, and redraw the grid.
            profile.WriteBool("検査記録", "日付昇順", true);
            Sort = true;
            mainWindow10.Sort = Sort;
            mainWindow10.Display();
        }

        private void MenuItem_Click_6_UnCheck(object sender, RoutedEventArgs e)
        {
            profile.WriteBool("検査記録", "日付昇順", false);
            Sort = false;
            mainWindow10.Sort = Sort;
            mainWindow10.Display();
        }

        private void MenuItem_Click_21(object sender, RoutedEventArgs e)
        {
            if( be.ExamData.Count == 0 ) {
                MessageBox.Show( "データーがありません。", "印刷", MessageBoxButton.OK, MessageBoxImage.Information );
                return;
            }
            Window30 WD   = new Window30();
            WD.Owner    = this;
            WD.mainWindow = this;
            WD.Sort = Sort;
            WD.ShowDialog();
        }

        private void MenuItem_Click_7(object sender, RoutedEventArgs e)
        {
            int i;
            Window40_Search WD = new Window40_Search();
            WD.Owner = this;
            WD.mainWindow = this;
            // A closed or cancelled dialog yields false, and nSel of -1 means no match, so either
            // returns without touching the grid.
            bool b = WD.ShowDialog() ?? false;

            if( !b ) {
                return;
            }
            if( WD.nSel == -1 ) {
                return;
            }
            else {
                i = WD.nSel;
            }
            // nSel is used as a row index of the grid, so the search dialog must number rows in
            // the grid's current order.
            mainWindow10.dataGrid.SelectedIndex = i;

            object item = mainWindow10.dataGrid.Items[i];
            mainWindow10.dataGrid.ScrollIntoView(item);
        }

        private void MenuItem_Click_3(object sender, RoutedEventArgs e)
        {
            // Importing replaces the current records, so the user confirms first.
            if( MessageBox.Show( "♡からインポートします\nよろしいでしょうか ?", "インポート", MessageBoxButton.YesNo, MessageBoxImage.Information ) != MessageBoxResult.Yes ) {
                return;
            }

            string targetPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "\\血圧データ2";
            if(System.IO.Directory.Exists(targetPath) == false) {
                MessageBox.Show("ハート日誌2のデータが見つかりません。", "インポート Load", MessageBoxButton.OK, MessageBoxImage.Error);
                return ;
            }
            // Current users 0 to 4 map to subfolders user1 to user5; any other index keeps the
            // base folder.
            if(User.currentUser == 0) {
                targetPath += "\\user1";
            }
            if(User.currentUser == 1) {
                targetPath += "\\user2";
            }
            if(User.currentUser == 2) {
                targetPath += "\\user3";
            }
            if(User.currentUser == 3) {
                targetPath += "\\user4";
            }
            if(User.currentUser == 4) {
                targetPath += "\\user5";
            }

            // Slot 0 of each array is the age column, so file lines fill slots 1 to 209; indexes1
            // and indexes2 stay empty for every imported item.
            string[] codes    = new string[210];
            string[] indexes1 = new string[210];
            string[] indexes2 = new string[210];
            string[] ExamReng = new string[210];
            string[] ExamComment = new string[210];
            
            for( int i = 0; i < 210; i++ ) {
                codes[i]      = "";
                indexes1[i]   = "";
                indexes2[i]   = "";
                ExamReng[i]   = "";
                ExamComment[i]= "";
            }

            string path = System.IO.Path.Combine(targetPath, "検査項目2.txt");
            Microsoft.VisualBasic.FileIO.TextFieldParser parser;
            try {
                parser = new Microsoft.VisualBasic.FileIO.TextFieldParser( path, Encoding.GetEncoding( "utf-8" ) );
            }
            catch(System.IO.FileNotFoundException err) {
                string sMsg = err.ToString();
                if(sMsg.Length > 1024) {
                    sMsg = sMsg.Substring(0, 1024);
                }
                MessageBox.Show("ハート日誌の検査項目2 読み込みに失敗しました\n\n" + sMsg, "インポート Load", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            catch(Exception err) {
                string sMsg = err.ToString();
                if(sMsg.Length > 1024) {
                    sMsg = sMsg.Substring(0, 1024);
                }
                MessageBox.Show("ハート日誌の検査項目2 読み込みに失敗しました\n\n" + sMsg, "インポート Load", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            using( parser ) {
                parser.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = true;
                parser.TrimWhiteSpace = false;
                // count is the next free slot and, after the loop, the number of items including
                // the age column; three lines in the file give count 4.
                int count = 1;

                codes[0]     = "検査時の年齢";
                indexes1[0]  = "";
                indexes2[0]  = "";
                ExamReng[0]  = "";
                ExamComment[0]  = "検査時の年齢";

                while(parser.EndOfData == false) {
                    // Reading stops once 209 items are stored, and the items read so far are kept.
                    if(count >= 210) {
                        MessageBox.Show("検査項目が" + 210.ToString() + "件を超えています", "検査項目読み取り", MessageBoxButton.OK, MessageBoxImage.Error);
                        break;
                    }

                    string[] cols;
                    try {
                        cols = parser.ReadFields();
                    }
                    catch(Exception err) {
                        string sMsg = err.ToString();
                        if(sMsg.Length > 1024) {
                            sMsg = sMsg.Substring(0, 1024);
                        }
                        MessageBox.Show("ハート日誌\u3000検査項目2の読み込みに失敗しました\n\n" + sMsg, "インポート Load2", MessageBoxButton.OK, MessageBoxImage.Error);
                        return ;
                    }
                    // Each line is code, range, comment; missing fields leave the empty strings
                    // set above. A line with no fields still uses up a slot, keeping positions
                    // aligned with the record columns.
                    if(cols.Length != 0) {
                        if(cols.Length >= 1) {
                            codes[ count ]    = cols[0];
                        }
                        if(cols.Length >= 2) {
                            ExamReng[ count ] = cols[1];
                        }
                        if(cols.Length >= 3) {
                            ExamComment[ count ] = cols[2];
                        }
                    }
                    count++;
                }
                parser.Close();
                if( count == 0 ) {
                    return;
                }

                // The existing records and the item list are replaced, and saved, only when
                // 検査データ2.txt exists and opens.
                path = System.IO.Path.Combine( targetPath, "検査データ2.txt" );
                if( System.IO.File.Exists( path ) ) {
                    Microsoft.VisualBasic.FileIO.TextFieldParser parser1;
                    try {
                        parser1 = new Microsoft.VisualBasic.FileIO.TextFieldParser( path, Encoding.GetEncoding( "utf-8" ) );
                    }
                    catch(Exception err) {
                        string sMsg = err.ToString();
                        if(sMsg.Length > 1024) {
                            sMsg = sMsg.Substring(0, 1024);
                        }
                        MessageBox.Show( sMsg, "ハート日誌 検査結果 読取り", MessageBoxButton.OK, MessageBoxImage.Error);
                        return ;
                    }
                    // The records are cleared before reading, so a failure inside this loop leaves
                    // only the rows read so far.
                    be.ExamData = new List<BloodExamination.検査データ>();
                    using( parser1 ) {
                        parser1.TextFieldType = Microsoft.VisualBasic.FileIO.FieldType.Delimited;
                        parser1.SetDelimiters(",");
                        parser1.HasFieldsEnclosedInQuotes = true;
                        while(parser1.EndOfData == false) {
                            string[] split = null;

                            try {
                                split = parser1.ReadFields();
                            }
                            catch(Exception err) {
                                string sMsg = err.ToString();
                                if(sMsg.Length > 1024) {
                                    sMsg = sMsg.Substring(0, 1024);
                                }
                                MessageBox.Show( sMsg, "ハート日誌 検査結果 行読み", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            if( split == null || split.Length == 0 ) {
                                continue;
                            }
                            BloodExamination.検査データ ED = new BloodExamination.検査データ();
                            ED.Date = split[ 0 ];
                            // A row holding only a date is dropped; a row with a date and memo but
                            // no results is kept with no item values.
                            if( split.Length <= 1 ) {
                                continue;
                            }
                            ED.Memo = split[ 1 ];
                            if( split.Length <= 2 ) {
                                be.ExamData.Add( ED );
                                continue;
                            }
                            ED.color[ 0 ] = 0;
                            ED.data[  0 ] = "";
                            ED.sub[   0 ] = "";

                            for( int i = 0; i < 210; i++ ) {
                                ED.color[ i + 1 ] = 0;
                                ED.data[  i + 1 ] = "";
                                ED.sub[   i + 1 ] = "";

                                // After the date and memo, each item takes two fields: a value
                                // prefixed with a colour digit, then a sub value. A row of 6
                                // fields fills items 1 and 2 and stops at i = 2, which would need
                                // 7.
                                if( split.Length < (i * 2) + 3 ) {
                                    break;
                                }
                                // The first character is taken as a digit for the colour and the
                                // rest is the value, so "2120" gives colour 2 and value "120". A
                                // field shorter than two characters leaves the item empty.
                                if( split[(i * 2) + 2].Length >= 2 ) {
                                    ED.color[ i + 1 ] = split[(i * 2) + 2][0] - '0';
                                    ED.data[  i + 1 ] = split[(i * 2) + 2].Substring( 1, split[(i * 2) + 2].Length - 1 );
                                    // The sub field may be absent at the end of a row, in which
                                    // case it is left empty.
                                    ED.sub[   i + 1 ] = (i * 2) + 3 < split.Length ? split[(i * 2) + 3] : "";
                                }
                            }
                            be.ExamData.Add( ED );
                        }
                    }
                    parser1.Close();

                    string birthday = profile.ReadString( "設定", "誕生日", "" );
                    if( birthday == null ) {
                        return;
                    }
                    // Slot 0 of each record gets the age at its date from the profile birthday; 歳
                    // is appended only when getAge returns text.
                    int num         = be.ExamData.Count;
                    for( int i = 0; i < num; i++ ) {
                        string ymd = be.ExamData[i].Date;
                        string age = MyClass.getAge( birthday, ymd );
                        if( age != "" ) {
                            age += "歳";
                        }
                        be.ExamData[ i ].data[ 0 ] = age;
                    }

                    // The item arrays are cut to count, so their length matches the number of
                    // columns filled in the records.
                    be.ExamItems = new string[count];
                    Array.Copy( codes,    be.ExamItems, count );
                    be.index1    = new string[count];
                    Array.Copy( indexes1, be.index1,    count );
                    be.index2    = new string[count];
                    Array.Copy( indexes2, be.index2,    count );
                    be.ExamReng  = new string[count];
                    Array.Copy( ExamReng, be.ExamReng,  count );
                    be.ExamComment = new string[count];
                    Array.Copy( ExamComment, be.ExamComment,  count );

                    // Rows are rebuilt from the new items before the redraw, and the result is
                    // saved to the current user's document path.
                    mainWindow10.MakeData();
                    mainWindow10.Display();

                    be.Save( documentPath );

                    MessageBox.Show( "ハート日誌2からのインポート完了しました。", "インポート", MessageBoxButton.OK, MessageBoxImage.Information );
                }
            }
        }

    }
}
