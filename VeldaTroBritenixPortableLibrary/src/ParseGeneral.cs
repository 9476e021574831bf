/*
 * Text helpers for strings. TextFromQDF turns asterisks into line breaks and trims the result,
 * giving an empty string for null. ScanTexts finds the longest leading and trailing text that
 * every string in a list shares with the first string. Both results are cut back to a word
 * boundary. The ending is searched only in the part of the first string that comes after the
 * common beginning, so the two results never overlap in it.
 */
using System;
using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    public class ParseGeneral
    {
        public static string TextFromQDF(string Text)
        {
            if (Text == null) return ("");
            // " *" is replaced first so that the space before an asterisk is removed too: "a *b"
            // becomes "a", a newline, then "b".
            return (Text.Replace(" *", Environment.NewLine).Replace("*", Environment.NewLine).Trim());
        }
        public static string TextFromQDF(string Text, bool trimEndOnly)
        {
            if (Text == null) return ("");
            // With trimEndOnly, leading whitespace such as indentation is kept.
            if (trimEndOnly)
                return (Text.Replace(" *", Environment.NewLine).Replace("*", Environment.NewLine).TrimEnd());
            else
                return (Text.Replace(" *", Environment.NewLine).Replace("*", Environment.NewLine).Trim());
        }
        public static void ScanTexts(List<string> listTexts, out string strBeg, out string strEnd)
        {
            if (listTexts == null || listTexts.Count == 0)
            {
                strBeg = "";
                strEnd = "";
                return;
            }
            string strCompare = listTexts[0];
            // A single text counts entirely as beginning, with no ending.
            if (listTexts.Count == 1)
            {
                strBeg = strCompare;
                strEnd = "";
                return;
            }


            int LenCompare = strCompare.Length;

            // Find largest common beginning characters as multiple words
            int MaxSameBeg = LenCompare;
            for (int i = 1; i < listTexts.Count; i++)
            {
                string strNext = listTexts[i];
                int SameBeg = 0;
                int lenz = strNext.Length;
                if (lenz > LenCompare) lenz = LenCompare;
                for (int j = 0; j < lenz; j++)
                {
                    // SameBeg keeps the index of the last space or punctuation mark before the
                    // first mismatch, so the shared start ends before that separator. For "the cat
                    // sat" and "the car", it stops at index 3 and gives "the".
                    if (Char.IsPunctuation(strNext[j]) ||
                        Char.IsWhiteSpace(strNext[j])) SameBeg = j;
                    if (strNext[j] != strCompare[j])
                    {
                        break;
                    }
                    // When the whole shorter length matches, all of it counts even without a
                    // separator: "the cat" against "the cat sat" gives "the cat".
                    if (j == lenz - 1) SameBeg = j + 1;
                }
                // The common beginning is the smallest match found over all strings.
                if (SameBeg < MaxSameBeg) MaxSameBeg = SameBeg;
            }
            if (MaxSameBeg > 0)
            {
                strBeg = strCompare.Substring(0, MaxSameBeg);
            }
            else
            {
                strBeg = "";
            }

            // Find largest common ending as multiple words

            int EndPos = LenCompare - MaxSameBeg;
            // MaxSameEnd is capped at EndPos, the characters of the first string left over after
            // the beginning.
            int MaxSameEnd = EndPos;
            if (EndPos > 0)
            {
                for (int i = 1; i < listTexts.Count; i++)
                {
                    string strNext = listTexts[i];
                    int SameEnd = 0;
                    int Pos2 = strNext.Length;
                    int Pos3 = LenCompare;
                    int lenEnd = EndPos;
                    if (lenEnd > strNext.Length) lenEnd = strNext.Length;
                    for (int j = 0; j < lenEnd; j++)
                    {
                        Pos2--;
                        Pos3--;
                        // This mirrors the beginning search, walking backward from both ends.
                        // SameEnd counts characters from the end. For "red car" and "blue car",
                        // the space at step 3 sets it to 3, and the mismatch 'd'/'e' then gives
                        // "car".
                        if (Char.IsPunctuation(strNext[Pos2]) ||
                            Char.IsWhiteSpace(strNext[Pos2])) SameEnd = j;
                        if (strNext[Pos2] != strCompare[Pos3])
                        {
                            break;
                        }
                        if (j == lenEnd - 1) SameEnd = j + 1;
                    }
                    if (SameEnd < MaxSameEnd) MaxSameEnd = SameEnd;
                }
            }
            if (MaxSameEnd > 0)
            {
                // The ending is taken from the tail of the first string.
                strEnd = strCompare.Substring(LenCompare - MaxSameEnd, MaxSameEnd);
            }
            else
            {
                strEnd = "";
            }
        }
    }
}
