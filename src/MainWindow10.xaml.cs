using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace BloodTest
{
    /// <summary>
    /// MainWindow10.xaml の相互作用ロジック
    /// 検査結果の一覧（検査項目 × 検査日）
    /// </summary>
    public partial class MainWindow10 : UserControl
    {
        public MainWindow mainWindow;
        /// <summary>
        /// 日付昇順: false shows the dates in ExamData order (newest first), true the oldest first.
        /// </summary>
        public bool Sort;
        List<Row> rows = new List<Row>();

        /// <summary>
        /// One item. Data and BColor are indexed by the ExamData position of the date.
        /// </summary>
        public class Row
        {
            public string 検査項目 { get; set; } = "";
            public string 基準範囲 { get; set; } = "";
            public string[] Data { get; set; }
            public string[] BColor { get; set; }
        }

        public MainWindow10()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Loads the current user's results. A user whose folder holds no saved results yet gets
        /// the first-start settings (初回設定) first.
        /// </summary>
        public void DataLoad()
        {
            string path = mainWindow.documentPath;
            bool firstStart = !File.Exists(Path.Combine(path, BloodExamination.ItemFile));
            if (firstStart) {
                Window91 WD = new Window91();
                WD.mainWindow = mainWindow;
                WD.ShowDialog();
            }
            mainWindow.be.Load(path);
            // The empty results and Window91's answers are saved at once, so 初回設定 is asked
            // only once and its answers are kept.
            if (firstStart) {
                mainWindow.be.Save(path);
                mainWindow.profile.Save(path);
            }
            Display();
        }

        /// <summary>
        /// Builds one row per item, in ExamItems order, from mainWindow.be.
        /// </summary>
        public void MakeData()
        {
            BloodExamination be = mainWindow.be;
            rows = new List<Row>();
            for (int i = 0; i < be.ExamItems.Length; i++) {
                Row row = new Row();
                row.検査項目 = be.ExamItems[i];
                row.基準範囲 = be.ExamReng[i];
                row.Data = new string[be.ExamData.Count];
                row.BColor = new string[be.ExamData.Count];
                for (int j = 0; j < be.ExamData.Count; j++) {
                    row.Data[j] = be.ExamData[j].data[i];
                    // Same colours as Window10.Book.BColor.
                    row.BColor[j] = "Transparent";
                    if (be.ExamData[j].color[i] == (int)ExamColor1.黄色) row.BColor[j] = "Gold";
                    if (be.ExamData[j].color[i] == (int)ExamColor1.赤色) row.BColor[j] = "Pink";
                }
                rows.Add(row);
            }
        }

        public void SetItemsSource()
        {
            dataGrid.ItemsSource = null;
            dataGrid.ItemsSource = rows;
        }

        /// <summary>
        /// Shows what be holds now: the item and range columns, then one column per test date in
        /// the order Sort gives.
        /// </summary>
        public void Display()
        {
            MakeData();
            dataGrid.Columns.Clear();
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "検査項目", Binding = new Binding("検査項目") });
            dataGrid.Columns.Add(new DataGridTextColumn { Header = "基準範囲", Binding = new Binding("基準範囲") });

            int count = mainWindow.be.ExamData.Count;
            for (int k = 0; k < count; k++) {
                int j = Sort ? count - 1 - k : k;
                Style style = new Style(typeof(DataGridCell));
                style.Setters.Add(new Setter(DataGridCell.BackgroundProperty, new Binding("BColor[" + j + "]")));
                dataGrid.Columns.Add(new DataGridTextColumn {
                    Header = mainWindow.be.ExamData[j].Date,
                    Binding = new Binding("Data[" + j + "]"),
                    CellStyle = style
                });
            }
            SetItemsSource();
        }
    }
}
