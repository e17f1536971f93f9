namespace BloodTest {
    using System;

    public class MyClass
    {
        /// <summary>
        /// 年齢: the full years from birthday to date as digits, or "" when either does not read
        /// as a date.
        /// </summary>
        public static string getAge(string birthday, string date)
        {
            if (!DateTime.TryParse(birthday, out DateTime b)) return "";
            if (!DateTime.TryParse(date, out DateTime d)) return "";

            int age = d.Year - b.Year;
            // Before the birthday of that year, one year less.
            if (d.Month < b.Month || (d.Month == b.Month && d.Day < b.Day)) age--;
            return age.ToString();
        }
    }
}
