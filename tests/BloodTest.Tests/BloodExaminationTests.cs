/*
 * Checks BloodExamination's record list and item tables. AddDate and Update keep the records
 * sorted newest first and return -1 for a date that is already used. The five item arrays stay
 * aligned through InsertItem and Delitem. Dates are stored in the culture-formatted "yyyy/MM/dd"
 * pattern. Save followed by Load restores items and records, and Load of an empty folder resets to
 * the single age item. Each test gets its own temp folder from TempFolder, which is deleted when
 * the test class is disposed.
 */
using System;
using System.Globalization;
using BloodTest;
using Xunit;

namespace BloodTest.Tests
{
    public class BloodExaminationTests : TempFolder
    {
        [Fact]
        public void AddDate_KeepsNewestFirst_AndRefusesADateThatIsThere()
        {
            BloodExamination be = new BloodExamination();

            // The return value is the new record's index. Trace: 2024-05-01 goes to 0 in the empty
            // list. 2023-01-10 is older and goes to 1. 2025-02-03 is newest and goes to 0.
            // 2023-12-31 falls between 2024-05-01 and 2023-01-10 and goes to 2. A repeat of
            // 2024-05-01 gives -1 and adds nothing.
            Assert.Equal(0, be.AddDate(new DateTime(2024, 5, 1)));
            Assert.Equal(1, be.AddDate(new DateTime(2023, 1, 10)));
            Assert.Equal(0, be.AddDate(new DateTime(2025, 2, 3)));
            Assert.Equal(2, be.AddDate(new DateTime(2023, 12, 31)));
            Assert.Equal(-1, be.AddDate(new DateTime(2024, 5, 1)));

            Assert.Equal(new[] { "2025/02/03", "2024/05/01", "2023/12/31", "2023/01/10" }, be.ExamData.ConvertAll(x => x.Date));
            // A new record's slots start as an empty string and colour 0. Slot 210 shows that the
            // arrays reach at least that far.
            Assert.Equal("", be.ExamData[2].data[210]);
            Assert.Equal(0, be.ExamData[2].color[210]);
        }

        [Fact]
        public void Update_MovesTheRecord_AndRefusesAClash()
        {
            BloodExamination be = new BloodExamination();
            be.AddDate(new DateTime(2024, 3, 1));
            be.AddDate(new DateTime(2024, 2, 1));
            be.AddDate(new DateTime(2024, 1, 1));
            // Index 2 holds 2024-01-01, the oldest record. Its age slot is set so the test can
            // check that the data moves with the record.
            be.ExamData[2].data[0] = "50歳";

            // Moving the record to 2024-04-01 makes it the newest, so Update returns 0, and the
            // record keeps its memo and its data.
            Assert.Equal(0, be.Update(2, new DateTime(2024, 4, 1), "朝食前, 再検査"));
            Assert.Equal("2024/04/01", be.ExamData[0].Date);
            Assert.Equal("朝食前, 再検査", be.ExamData[0].Memo);
            Assert.Equal("50歳", be.ExamData[0].data[0]);

            // 2024-02-01 belongs to another record, so Update refuses with -1 and leaves the date
            // and memo as they were.
            Assert.Equal(-1, be.Update(0, new DateTime(2024, 2, 1), "x"));
            Assert.Equal("2024/04/01", be.ExamData[0].Date);
            Assert.Equal("朝食前, 再検査", be.ExamData[0].Memo);

            // Its own date with a new memo stays where it is.
            Assert.Equal(1, be.Update(1, new DateTime(2024, 3, 1), "メモ"));
            Assert.Equal("メモ", be.ExamData[1].Memo);
        }

        [Fact]
        public void Dates_AreStoredAsWindow10LooksThemUp_WhereTheSeparatorIsNotASlash()
        {
            CultureInfo old = CultureInfo.CurrentCulture;
            // The cloned culture uses "-" as its date separator, so the "/" in a custom format
            // prints as "-".
            CultureInfo ci = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            ci.DateTimeFormat.DateSeparator = "-";
            CultureInfo.CurrentCulture = ci;
            try {
                BloodExamination be = new BloodExamination();
                DateTime added = new DateTime(2024, 5, 1);
                DateTime changed = new DateTime(2024, 6, 2);
                int n = be.AddDate(added);
                // The stored Date matches ToString("yyyy/MM/dd") under the current culture, not a
                // literal slash form.
                Assert.Equal(added.ToString("yyyy/MM/dd"), be.ExamData[n].Date);

                n = be.Update(n, changed, "");
                // Confirms that the pattern really yields dashes under this culture.
                Assert.Equal("2024-06-02", changed.ToString("yyyy/MM/dd"));
                Assert.Equal(changed.ToString("yyyy/MM/dd"), be.ExamData[n].Date);
            }
            finally {
                // Restores the culture so that later tests format dates normally.
                CultureInfo.CurrentCulture = old;
            }
        }

        [Fact]
        public void InsertItem_AndDelitem_KeepTheFiveArraysTogether()
        {
            BloodExamination be = new BloodExamination();
            // Both items are inserted at 1, so ALT ends up ahead of AST. Index 0 stays the fixed
            // age item, with empty marks and a comment equal to its name.
            be.InsertItem(1, "AST", "○", "", "13～30", "酵素");
            be.InsertItem(1, "ALT", "●", "★", "10～42", "肝臓");

            Assert.Equal(new[] { "検査時の年齢", "ALT", "AST" }, be.ExamItems);
            Assert.Equal(new[] { "", "●", "○" }, be.index1);
            Assert.Equal(new[] { "", "★", "" }, be.index2);
            Assert.Equal(new[] { "", "10～42", "13～30" }, be.ExamReng);
            Assert.Equal(new[] { "検査時の年齢", "肝臓", "酵素" }, be.ExamComment);

            // Removing index 1 drops ALT from all five arrays at once.
            be.Delitem(1);
            Assert.Equal(new[] { "検査時の年齢", "AST" }, be.ExamItems);
            Assert.Equal(new[] { "", "○" }, be.index1);
            Assert.Equal(new[] { "", "" }, be.index2);
            Assert.Equal(new[] { "", "13～30" }, be.ExamReng);
            Assert.Equal(new[] { "検査時の年齢", "酵素" }, be.ExamComment);
        }

        [Fact]
        public void SaveThenLoad_GivesTheSameItemsAndRecords()
        {
            BloodExamination be = new BloodExamination();
            // The comment holds a comma and a line break, and the memo holds a comma. Both must
            // survive the save format.
            be.InsertItem(1, "HbA1c", "◎", "", "4.9～6.0 %", "説明,カンマ入り\n2行目");
            be.AddDate(new DateTime(2024, 6, 1));
            be.AddDate(new DateTime(2023, 6, 1));
            be.ExamData[0].Memo = "健診, 空腹時";
            be.ExamData[0].data[0] = "45歳";
            be.ExamData[0].data[1] = "6.2";
            be.ExamData[0].sub[1] = "H";
            be.ExamData[0].color[1] = 2;
            be.ExamData[1].data[1] = "5.8";
            be.ExamData[1].color[1] = 1;

            be.Save(folder);
            BloodExamination loaded = new BloodExamination();
            // A fresh instance is used, so every value compared below has come from the files.
            loaded.Load(folder);

            Assert.Equal(be.ExamItems, loaded.ExamItems);
            Assert.Equal(be.index1, loaded.index1);
            Assert.Equal(be.index2, loaded.index2);
            Assert.Equal(be.ExamReng, loaded.ExamReng);
            Assert.Equal(be.ExamComment, loaded.ExamComment);
            Assert.Equal(2, loaded.ExamData.Count);
            for (int i = 0; i < 2; i++) {
                Assert.Equal(be.ExamData[i].Date, loaded.ExamData[i].Date);
                Assert.Equal(be.ExamData[i].Memo, loaded.ExamData[i].Memo);
                Assert.Equal(be.ExamData[i].data, loaded.ExamData[i].data);
                Assert.Equal(be.ExamData[i].sub, loaded.ExamData[i].sub);
                Assert.Equal(be.ExamData[i].color, loaded.ExamData[i].color);
            }
        }

        [Fact]
        public void Load_OfAFolderWithoutSavedData_GivesTheAgeItemAlone()
        {
            BloodExamination be = new BloodExamination();
            be.InsertItem(1, "CRP", "", "", "", "");
            be.AddDate(new DateTime(2024, 1, 1));

            // Load replaces the item and record data already in memory, even when the folder holds
            // nothing saved.
            be.Load(folder);

            Assert.Equal(new[] { "検査時の年齢" }, be.ExamItems);
            Assert.Equal(new[] { "" }, be.index1);
            Assert.Equal(new[] { "" }, be.index2);
            Assert.Equal(new[] { "" }, be.ExamReng);
            Assert.Single(be.ExamComment);
            Assert.Empty(be.ExamData);
        }
    }
}
