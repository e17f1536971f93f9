namespace BloodTest {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using Microsoft.VisualBasic.FileIO;

    /// <summary>
    /// 検査項目と検査結果（ユーザー毎）
    /// </summary>
    public class BloodExamination
    {
        /// <summary>
        /// Files in the user's folder: one line per item, and one line per test date.
        /// </summary>
        public const string ItemFile = "検査項目.txt";
        public const string DataFile = "検査データ.txt";
        // The import writes index 210 and Window20 shifts values up to 209.
        public const int DataSize = 211;

        public MainWindow mainWindow;
        /// <summary>
        /// The test dates, newest first ("yyyy/MM/dd").
        /// </summary>
        public List<検査データ> ExamData = new List<検査データ>();
        // One entry per item in each array. Entry 0 is always the age item.
        public string[] ExamItems;
        public string[] index1;
        public string[] index2;
        public string[] ExamReng;
        public string[] ExamComment;

        public class 検査データ
        {
            public string Date = "";
            public string Memo = "";
            public string[] data = new string[DataSize];
            public string[] sub = new string[DataSize];
            /// <summary>
            /// 0:無し 1:黄色 2:赤色
            /// </summary>
            public int[] color = new int[DataSize];

            public 検査データ()
            {
                Array.Fill(data, "");
                Array.Fill(sub, "");
            }
        }

        public BloodExamination()
        {
            Clear();
        }

        // 年齢の項目だけで検査データなし
        private void Clear()
        {
            ExamData = new List<検査データ>();
            ExamItems = new string[] { "検査時の年齢" };
            index1 = new string[] { "" };
            index2 = new string[] { "" };
            ExamReng = new string[] { "" };
            ExamComment = new string[] { "検査時の年齢" };
        }

        /// <summary>
        /// Adds an empty record dated d in its newest-first place and returns its index, or -1
        /// when that date is already there.
        /// </summary>
        public int AddDate(DateTime d)
        {
            string date = DateText(d);
            if (ExamData.Exists(x => x.Date == date)) return -1;

            int n = Place(date);
            ExamData.Insert(n, new 検査データ { Date = date });
            return n;
        }

        /// <summary>
        /// Gives record index the date d and the memo, and moves it to keep the order. Returns its
        /// new index, or -1 without a change when another record has date d.
        /// </summary>
        public int Update(int index, DateTime d, string memo)
        {
            string date = DateText(d);
            for (int i = 0; i < ExamData.Count; i++) {
                if (i != index && ExamData[i].Date == date) return -1;
            }

            検査データ ed = ExamData[index];
            ExamData.RemoveAt(index);
            ed.Date = date;
            ed.Memo = memo;
            int n = Place(date);
            ExamData.Insert(n, ed);
            return n;
        }

        private static string DateText(DateTime d)
        {
            // The current culture's separator, as Window10 looks the date up.
            return d.ToString("yyyy/MM/dd");
        }

        // The first position whose date is older than date.
        private int Place(string date)
        {
            int n = 0;
            while (n < ExamData.Count && string.CompareOrdinal(ExamData[n].Date, date) > 0) n++;
            return n;
        }

        /// <summary>
        /// Inserts an item at n. The records' values are shifted by the caller (Window20).
        /// </summary>
        public void InsertItem(int n, string item, string index1, string index2, string reng, string comment)
        {
            ExamItems = Insert(ExamItems, n, item);
            this.index1 = Insert(this.index1, n, index1);
            this.index2 = Insert(this.index2, n, index2);
            ExamReng = Insert(ExamReng, n, reng);
            ExamComment = Insert(ExamComment, n, comment);
        }

        private static string[] Insert(string[] a, int n, string s)
        {
            List<string> l = new List<string>(a);
            l.Insert(n, s);
            return l.ToArray();
        }

        /// <summary>
        /// Removes item n. The records' values are shifted by the caller (Window20).
        /// </summary>
        public void Delitem(int n)
        {
            ExamItems = Remove(ExamItems, n);
            index1 = Remove(index1, n);
            index2 = Remove(index2, n);
            ExamReng = Remove(ExamReng, n);
            ExamComment = Remove(ExamComment, n);
        }

        private static string[] Remove(string[] a, int n)
        {
            List<string> l = new List<string>(a);
            l.RemoveAt(n);
            return l.ToArray();
        }

        /// <summary>
        /// Writes the items and the records into folder, every field in double quotes. A record
        /// line is the date, the memo, then value, note and colour for each item.
        /// </summary>
        public void Save(string folder)
        {
            Directory.CreateDirectory(folder);

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < ExamItems.Length; i++) {
                sb.AppendLine(Line(ExamItems[i], index1[i], index2[i], ExamReng[i], ExamComment[i]));
            }
            File.WriteAllText(Path.Combine(folder, ItemFile), sb.ToString(), Encoding.UTF8);

            sb.Clear();
            foreach (検査データ ed in ExamData) {
                List<string> cols = new List<string> { ed.Date, ed.Memo };
                for (int i = 0; i < ExamItems.Length && i < DataSize; i++) {
                    cols.Add(ed.data[i]);
                    cols.Add(ed.sub[i]);
                    cols.Add(ed.color[i].ToString(CultureInfo.InvariantCulture));
                }
                sb.AppendLine(Line(cols.ToArray()));
            }
            File.WriteAllText(Path.Combine(folder, DataFile), sb.ToString(), Encoding.UTF8);
        }

        private static string Line(params string[] cols)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < cols.Length; i++) {
                if (i > 0) sb.Append(',');
                sb.Append('"').Append((cols[i] ?? "").Replace("\"", "\"\"")).Append('"');
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads what Save wrote in folder. Without the item file the result is the age item alone
        /// and no records.
        /// </summary>
        public void Load(string folder)
        {
            Clear();
            string path = Path.Combine(folder, ItemFile);
            if (!File.Exists(path)) return;

            List<string[]> items = Read(path);
            if (items.Count == 0) return;
            ExamItems = new string[items.Count];
            index1 = new string[items.Count];
            index2 = new string[items.Count];
            ExamReng = new string[items.Count];
            ExamComment = new string[items.Count];
            for (int i = 0; i < items.Count; i++) {
                ExamItems[i] = Field(items[i], 0);
                index1[i] = Field(items[i], 1);
                index2[i] = Field(items[i], 2);
                ExamReng[i] = Field(items[i], 3);
                ExamComment[i] = Field(items[i], 4);
            }

            path = Path.Combine(folder, DataFile);
            if (!File.Exists(path)) return;
            foreach (string[] cols in Read(path)) {
                検査データ ed = new 検査データ { Date = Field(cols, 0), Memo = Field(cols, 1) };
                for (int i = 0; (i * 3) + 4 < cols.Length && i < DataSize; i++) {
                    ed.data[i] = cols[(i * 3) + 2];
                    ed.sub[i] = cols[(i * 3) + 3];
                    int.TryParse(cols[(i * 3) + 4], NumberStyles.Integer, CultureInfo.InvariantCulture, out ed.color[i]);
                }
                ExamData.Add(ed);
            }
        }

        private static string Field(string[] cols, int n)
        {
            return n < cols.Length ? cols[n] : "";
        }

        private static List<string[]> Read(string path)
        {
            List<string[]> lines = new List<string[]>();
            using (TextFieldParser parser = new TextFieldParser(path, Encoding.UTF8)) {
                parser.TextFieldType = FieldType.Delimited;
                parser.SetDelimiters(",");
                parser.HasFieldsEnclosedInQuotes = true;
                parser.TrimWhiteSpace = false;
                while (!parser.EndOfData) {
                    string[] cols = parser.ReadFields();
                    if (cols != null && cols.Length > 0) lines.Add(cols);
                }
            }
            return lines;
        }
    }
}
