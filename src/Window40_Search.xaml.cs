/*
 * Dialog that searches mainWindow.be.ExamItems for entries containing the typed text and lets the
 * user pick one. The search rebuilds mList and rebinds the list box, so list rows and mList
 * indices stay aligned. A double-click returns true and leaves the chosen ExamItems index in nSel.
 * The caller must set mainWindow before searching.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace BloodTest
{
    public partial class Window40_Search : Window
    {
        public MainWindow mainWindow;
        /// <summary>
        /// Current matches; as the list box ItemsSource, its indices equal list box row indices.
        /// </summary>
        List<listRec> mList=new List<listRec>();

        public Window40_Search()
        {
            InitializeComponent();
        }

        /// <summary>
        /// -1 means nothing chosen; otherwise an index into ExamItems.
        /// </summary>
        public int nSel = -1;
        class listRec
        {
            public String name { set; get; } = "";
            public int rp { set; get; }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            string key = textBox.Text.Trim();
            // Blank input returns early and leaves the previous results shown.
            if(key.Length==0) { return; }

            mList.Clear();

            if(mainWindow.be.ExamItems==null) { return; }

            for (int rp = 0; rp < mainWindow.be.ExamItems.Length; rp++)
            {
                // Case-insensitive substring test, e.g. key "alb" matches "Albumin" at position 0.
                if(mainWindow.be.ExamItems[rp].IndexOf(key,StringComparison.OrdinalIgnoreCase)!=-1)
                {
                    listRec rec = new listRec();
                    rec.name = mainWindow.be.ExamItems[rp];
                    rec.rp = rp;
                    mList.Add(rec);
                }
            }

            // The same List instance is reused and raises no change notifications, so clearing the
            // source first forces the list box to redraw.
            listBox.ItemsSource = null;
            listBox.ItemsSource = mList;
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void listBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a ListBoxItem, so this takes the record bound to the clicked row.
            ListBoxItem? listBoxItem = sender as ListBoxItem;
            if (listBoxItem == null) { return; }
            listRec recx=listBoxItem.DataContext as listRec;
            if(recx==null) { return; }
            nSel = recx.rp;
        }

        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            int index = listBox.SelectedIndex;
            if (index == -1) { return; }
            nSel = mList[index].rp;

            this.DialogResult = true;

        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Button_Click reads neither argument, so null is passed for both.
                Button_Click(null, null);
            }
        }
    }
}
