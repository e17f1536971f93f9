/*
 * Shows exam dates and memos for a run of exams from a BloodExamination in labels found by name in
 * grid1. SetData takes cnt exams starting at offset rp, in either order, and writes each into a
 * numbered pair of labels.
 */
using System.Windows;
using System.Windows.Controls;

namespace BloodTest;

/// <summary>
/// Window30_Foot2.xaml の相互作用ロジック
/// </summary>
public partial class Window30_Foot2 : UserControl
{
    public Window30_Foot2()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Slot i gets exam rp+i, or rp+cnt-1-i when Sort is true; for rp=3, cnt=4 and Sort on, slots 1
    /// to 4 show exams 6, 5, 4 and 3.
    /// </summary>
    public void SetData(BloodExamination be, int rp, int cnt, bool Sort)
    {
        for (int i = 0; i < cnt; i++)
        {
            int idx = i + rp;
            if (Sort)
            {
                idx = cnt - 1 - i + rp;
            }

            // Label names are padded to two digits, so slot 1 uses dd01 and mm01.
            string n = string.Format("dd{0:00}", i + 1);
            // Takes the eight characters starting at index 2, so Date must be at least ten
            // characters long.
            SetLabel(n, be.ExamData[idx].Date.Substring(2, 8));
            n = string.Format("mm{0:00}", i + 1);
            SetLabel(n, be.ExamData[idx].Memo);
        }
    }

    private void SetLabel(string name, string data)
    {
        object obj = grid1.FindName(name);
        // Names that are not found, or that belong to a non-Label element, are skipped without
        // error.
        if (obj is Label)
        {
            ((Label)obj).HorizontalContentAlignment = HorizontalAlignment.Center;
            ((Label)obj).VerticalContentAlignment = VerticalAlignment.Center;
            ((Label)obj).Content = data;
        }
    }
}
