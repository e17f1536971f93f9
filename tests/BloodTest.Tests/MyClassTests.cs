using System;
using BloodTest;
using Xunit;

namespace BloodTest.Tests
{
    public class MyClassTests
    {
        [Fact]
        public void GetAge_CountsFullYears_AndIsEmptyWithoutABirthday()
        {
            // The birthday is stored as DateTime.ToString() text, the dates as "yyyy/MM/dd".
            string birthday = new DateTime(1980, 5, 20).ToString();

            Assert.Equal("44", MyClass.getAge(birthday, "2025/05/19"));
            Assert.Equal("45", MyClass.getAge(birthday, "2025/05/20"));
            Assert.Equal("", MyClass.getAge("", "2025/05/20"));
        }
    }
}
