/*
 * Provides two int-array helpers: one parses a separator-delimited string into an int array,
 * yielding null on empty or unparsable input, and one scans two arrays pairwise to report whether
 * any value appears in both.
 */
using System;

namespace SlimStrings
{
    public class Arrays
    {


        public Arrays()
        {

        }


        /// <summary>
        /// converting string like 10,23,46 to array of integers 
        /// </summary>
        public int[] ConvertStringSeperatedToIntArray(String MyStr, String seperator)
        {
            // An empty string returns null before parsing; a null MyStr throws here, outside the
            // try.
            if (MyStr.Length == 0)
                return null;
            int[] MyReturnArray = null;
            try
            {
                char[] ch = seperator.ToCharArray();
                // Trimming separator characters from both ends lets "10,23,46," split into three
                // entries instead of leaving a trailing empty one that int.Parse would reject.
                MyStr = MyStr.Trim(ch);
                string[] strarr2 = new string[] { seperator };
                // Any parse failure, such as the empty entry in "10,,23", is swallowed by the
                // catch and leaves the result null.
                MyReturnArray = Array.ConvertAll(MyStr.Split(strarr2, StringSplitOptions.None), int.Parse);
            }
            catch (Exception)
            {
            }

            return MyReturnArray;
        }



        public bool CheckIfTowIntArraysHasOneValIncommon(int[] arr1, int[] arr2)
        {
            bool theresOne = false;
            if (arr1 == null || arr2 == null)
            {
                // Null arrays count as sharing nothing; empty arrays skip the loops and also give
                // false.
                return false;
            }
            if (arr1.Length > 0)
            {
                int val1 = 0;
                for (int i = 0; i < arr1.Length; i++)
                {
                    val1 = arr1[i];
                    if (arr2.Length > 0)
                    {
                        int val2 = 0;
                        // Each value of arr1 is compared with every value of arr2; the inner break
                        // and the check below end both loops at the first match, so {1,5} and
                        // {5,9} return true on the second outer pass.
                        for (int i2 = 0; i2 < arr2.Length; i2++)
                        {
                            val2 = arr2[i2];
                            if (val1 == val2)
                            {
                                theresOne = true;
                                break;
                            }
                        }
                        if (theresOne)
                            break;
                    }
                }
            }
            return theresOne;
        }

    }

}
