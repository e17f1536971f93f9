/*
 * Three-member int-backed enumeration; with no explicit values, member order alone fixes each
 * number.
 */
namespace BloodTest
{
    public enum ExamColor1
    {
        無し,   // 0
        黄色,   // 1
        赤色    // 2
    }
}
