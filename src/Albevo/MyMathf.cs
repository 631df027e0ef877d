/*
 * Converts integers from 1 to 3999 into Roman numerals by greedy subtraction, and reads uppercase
 * Roman numerals back into integers.
 */
using UnityEngine;
namespace Albevo
{
	public class MyMathf
	{
        public static string ToRomanNumerals(int num)
        {
            if (num < 1 || num > 3999)
            {
                // Out-of-range input gives the string "-1" instead of throwing.
                return "-1";
            }
            // The table includes the subtractive pairs, so the greedy loop works. For 1994 it
            // takes M (994 left), CM (94 left), XC (4 left), then IV, giving "MCMXCIV".
            int[] integers = new int[] { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] romanNumber = new string[] { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };
            string result = string.Empty;
            int length = integers.Length;
            for (int i = 0; i < length; i++)
            {
                int integer = integers[i];
                string roman = romanNumber[i];
                while (num >= integer)
                {
                    result += roman;
                    num -= integer;
                }
            }
            return result;
        }
        public static int GetRomanValue(string romanNumerals)
        {
            int[] integers = new int[26];
            // Subtracting 65 ('A') maps uppercase letters to slots 0 to 25. Letters other than the
            // seven set here count as 0, and lowercase input falls outside the array.
            integers['I' - 65] = 1;
            integers['V' - 65] = 5;
            integers['X' - 65] = 10;
            integers['L' - 65] = 50;
            integers['C' - 65] = 100;
            integers['D' - 65] = 500;
            integers['M' - 65] = 1000;

            char[] romanNumber = romanNumerals.ToCharArray();
            int length = romanNumber.Length;
            // The first symbol's value is taken, then each next symbol is added. When a smaller
            // symbol precedes a larger one, twice the smaller is taken off, since it was already
            // added once. For "XIV": 10, then 11, then 11 + 5 - 2 = 14. An empty string throws
            // IndexOutOfRangeException here.
            int value = integers[romanNumber[0] - 65];
            for (int i = 0; i < length - 1; i++)
            {
                if (integers[romanNumber[i] - 65] >= integers[romanNumber[i + 1] - 65])
                {
                    value += integers[romanNumber[i + 1]- 65];
                }
                else
                {
                    value = value + integers[romanNumber[i + 1] - 65] - 2 * integers[romanNumber[i] - 65];
                }
            }
            return value;
        }

    }
}
