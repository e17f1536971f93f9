/*
 * Footer that writes, for each date column, a shortened date into label ddNN and the memo into
 * label mmNN. It uses the same Sort-reversed index mapping as the table so footer columns line up
 * with it.
 */
using System.Windows;
using System.Windows.Controls;

namespace BloodTest
{
    /// <summary>
    /// Window30_Foot1.xaml の相互作用ロジック
    /// ※旧仕様のフッター
    /// </summary>
    public partial class Window30_Foot1 : UserControl
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public Window30_Foot1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 日付と備考欄の設定(最大10日)
        /// </summary>
        /// <param name="be"></param>
        /// <param name="rp"></param>
        /// <param name="cnt"></param>
        public void SetData(BloodExamination be, int rp, int cnt, bool Sort)
        {
            for (int i = 0; i < cnt; i++)
            {
                // There is no bound check here, so rp+cnt must not exceed ExamData.Count.
                // Window30_B5Y clamps its count before calling.
                int DateRp2 = i + rp;
                if (Sort) { DateRp2 = cnt - 1 - i + rp; }   // 古い順ソート補正

                string s = string.Format("dd{0:00}", i + 1);
                // Takes eight characters starting at index 2, so Date must have at least 10
                // characters.
                SetLabel(s, be.ExamData[DateRp2].Date.Substring(2, 8));
                s = string.Format("mm{0:00}", i + 1);
                SetLabel(s, be.ExamData[DateRp2].Memo);
            }
        }

        /// <summary>
        ///  指定Labelの更新
        /// </summary>
        /// <param name="name"></param>
        /// <param name="data"></param>
        private void SetLabel(string name, string data)
        {
            // Any missing name or non-Label element is ignored.
            dynamic L = grid1.FindName(name);
            if (L is Label)
            {
                (L as Label).HorizontalContentAlignment = HorizontalAlignment.Center;
                (L as Label).VerticalContentAlignment = VerticalAlignment.Center;
                (L as Label).Content = data;
            }
        }
    }
}
