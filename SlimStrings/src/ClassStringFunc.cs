/*
 * Provides stateless single-character string helpers: cutting text before, after or between
 * delimiters, counting, replacing from an index, reversing, left-padding, doubling quotes, and
 * checking for digits or the characters / \ : * ? " < > |. Only CompleteStringWithCharForMaxLength
 * calls another helper, GetCharFullLength, to build its padding. The delimiter-based methods
 * compare one-character substrings with the given string, so a delimiter longer than one character
 * never matches.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace SlimStrings
{
    public class ClassStringFunc
    {
        /// <summary>
        /// Returns the text before the first occurrence of ch, so "abc:def" with ":" gives "abc";
        /// when ch is absent the whole string comes back.
        /// </summary>
        public string GetStringUntillChar(string MyStr, string ch)
        {
            string TmpSTR = "";
            string TmpSTR2 = "";
            for (int i = 0; i < MyStr.Length; i++)
            {
                TmpSTR2 = MyStr.Substring(i, 1);
                if (TmpSTR2 != ch)
                {
                    TmpSTR += TmpSTR2;
                }
                else
                    if (TmpSTR2 == ch)
                    {
                        break;
                    }
            }
            return TmpSTR;
        }

        /// <summary>
        /// Returns the text between the first and second occurrences of ch, or everything after the
        /// first when there is no second; "a:bc:d" with ":" gives "bc", and a string without ch
        /// gives "".
        /// </summary>
        public string GetStringFromChar(string MyStr, string ch)
        {
            string TmpSTR = "";
            string TmpSTR2 = "";
            bool Flag = false;
            for (int i = 0; i < MyStr.Length; i++)
            {
                TmpSTR2 = MyStr.Substring(i, 1);
                // Flag is tested before it is set below, so the opening delimiter itself is never
                // copied, and a second delimiter breaks out before reaching that check.
                if (Flag)
                {
                    if (TmpSTR2 != ch)
                        TmpSTR += TmpSTR2;
                    else
                        break;
                }
                if (TmpSTR2 == ch)
                {
                    Flag = true;
                }
            }
            return TmpSTR;
        }
        /// <summary>
        /// Unlike GetStringFromChar, a later ch does not stop the scan: after the first ch it
        /// copies up to MyLimit characters, skipping every further ch. "a:b:cde" with ":" and limit
        /// 3 gives "bcd".
        /// </summary>
        public string GetStringFromCharLimited(string MyStr, string ch, byte MyLimit)
        {
            string TmpSTR = "";
            string TmpSTR2 = "";
            bool Flag = false;
            byte CurrCount = 0;
            for (int i = 0; i < MyStr.Length; i++)
            {
                TmpSTR2 = MyStr.Substring(i, 1);
                if (TmpSTR2 == ch)
                {
                    Flag = true;
                }
                if (Flag)
                {
                    if (TmpSTR2 != ch)
                    {
                        if (CurrCount < MyLimit)
                        {
                            TmpSTR += TmpSTR2;
                            CurrCount++;
                        }                                              
                    }
                }
            }
            return TmpSTR;
        }

        /// <summary>
        /// Counts exact matches of ch; an empty or multi-character ch yields 0.
        /// </summary>
        public int GetStringCountChar(string MyStr, string ch)
        {
            int ReturnVal = 0;
            string TmpSTR2 = "";
            for (int i = 0; i < MyStr.Length; i++)
            {
                TmpSTR2 = MyStr.Substring(i, 1);
                if (TmpSTR2 == ch)
                {
                    ReturnVal++;
                }
            }
            return ReturnVal;
        }

        public bool CheckIfStringContainsNumbers(string Str)
        {
            bool ReturnVal = false;
            for (int i = 0; i < Str.Length; i++)
            {
                // Char.IsNumber accepts any Unicode numeric character, not just 0 to 9.
                if (Char.IsNumber(Str, i))
                {
                    ReturnVal = true;
                    break;
                }
            }
            return ReturnVal;
        }
        /// <summary>
        /// Characters before FromIndex are copied unchanged; from FromIndex on, each match of
        /// charToRemove becomes charToReplace, which may be empty to delete. "a-b-c" with FromIndex
        /// 2, "-" and "_" gives "a-b_c".
        /// </summary>
        public string ReplaceCharFromIndex(string Str, int FromIndex, string charToRemove, string charToReplace)
        {
            string ReturnVal = "";
            for (int i = 0; i < Str.Length; i++)
            {
                if (i >= FromIndex)
                {
                    if (Str.Substring(i, 1) == charToRemove)
                    {
                        ReturnVal += charToReplace;
                    }
                    else
                    {
                        ReturnVal += Str.Substring(i, 1);
                    }
                    
                }
                else
                {
                    ReturnVal += Str.Substring(i, 1);
                }
            }
            return ReturnVal;
        }
        public string FlipString(string Str)
        {
            string ReturnVal = "";
            // Walks from the last UTF-16 unit to the first, so an empty string returns "".
            for (int i = Str.Length -1; i >= 0; i--)
            {
                ReturnVal += Str.Substring(i, 1);              
            }
            return ReturnVal;
        }
        public bool CheckIfStringContainsUnwantedChars(string Str)
        {
            bool ReturnVal = false;
            // Besides returning true, a match shows a modal error box, so callers get user
            // feedback as a side effect.
            if (Str.Contains('/') == true || 
                Str.Contains(@"\")        == true ||
                Str.Contains(':')        == true ||
                Str.Contains('*')        == true ||
                Str.Contains('?')        == true ||
                Str.Contains('"')        == true ||
                Str.Contains('<')        == true ||
                Str.Contains('>')        == true ||
                Str.Contains('|')        == true)
            {
                ReturnVal = true;
                MessageBox.Show("The text contains wrong charachters ! try not to type one of the following characters (' \\ / : * ? '' < > |).", "Error Input String",
                                              MessageBoxButtons.OK, MessageBoxIcon.Error,
                                              MessageBoxDefaultButton.Button1);
            } 
            return ReturnVal;
        }
        public string CompleteStringWithCharForMaxLength(string MyStr, char chr, byte MaxLength)
        {
            string ReturnVal = "";
            ReturnVal = MyStr;
            // An empty string is returned unpadded, and strings already at or beyond MaxLength are
            // returned as they are, not truncated.
            if (MyStr != "")
            {
                if (MyStr.Length < MaxLength)
                {
                    // MyStr is left-padded with chr up to MaxLength. For example, "42" with '0'
                    // and MaxLength 5 gives "00042".
                    ReturnVal = GetCharFullLength(chr, MaxLength - MyStr.Length) + MyStr;
                }
            }

            return ReturnVal;
        }
        /// <summary>
        /// Doubles each single quote, so that the value can stand inside a quoted SQL literal.
        /// </summary>
        public string FixComma(string Str)
        {
            return Str.Replace("'", "''");
        }
        /// <summary>
        /// Builds count copies of chr; zero or a negative count gives "".
        /// </summary>
        public string GetCharFullLength(char chr, int count)
        { 
          string ReturnVal = "";
          for (int i = 0; i < count; i++)
          {
            ReturnVal += chr;
          }
        
          return ReturnVal;
        }          
    }
}
