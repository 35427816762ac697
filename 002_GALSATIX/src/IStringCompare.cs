/*
 * Compares strings in natural order: runs of digits at the same place are compared as numbers, and
 * other characters by their code, so "file2" sorts before "file10".
 */
using System;
using System.Collections.Generic;

public class IStringCompare : System.Collections.Generic.IComparer<string>
{
    public int Compare(string x, string y)
    {
        // Nulls are rejected rather than ordered.
        if( x == null || y == null)
        {
            throw new ArgumentException("Parameters can't be null");
        }
        char[] arr1 = x.ToCharArray();
        char[] arr2 = y.ToCharArray();
        int i = 0, j = 0;

        while (i < arr1.Length && j < arr2.Length)
        {
            if (Char.IsDigit(arr1[i]) && Char.IsDigit(arr2[j]))
            {
                string s1 = string.Empty;
                string s2 = string.Empty;
                while (i < arr1.Length && Char.IsDigit(arr1[i]))
                {
                    s1 += arr1[i];
                    i++;
                }
                while (j < arr2.Length && Char.IsDigit(arr2[j]))
                {
                    s2 += arr2[j];
                    j++;
                }

                // A digit run beyond int's range makes int.Parse throw an OverflowException. Equal
                // numbers such as "01" and "1" fall through and the scan goes on.
                if (int.Parse(s1) > int.Parse(s2))
                {
                    return 1;
                }
                if (int.Parse(s1) < int.Parse(s2))
                {
                    return -1;
                }
            }
            else
            {
                if (arr1[i] > arr2[j])
                {
                    return 1;
                }
                if (arr1[i] < arr2[j])
                {
                    return -1;
                }
                i++;
                j++;
            }
        }
        // Reached when either string runs out without a difference. The full lengths decide, so
        // "a01" against "a1" returns 1 because 3 > 2.
        if (arr1.Length == arr2.Length)
        {
            return 0;
        }
        else
        {
            return (arr1.Length > arr2.Length) ? 1 : -1;
        }
    }
}
