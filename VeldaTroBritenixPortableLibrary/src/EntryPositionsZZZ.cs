/*
 * Records where specially named entries sit in a project's entry list. It scans Pdp.Entries once
 * in order, uppercases the first six characters of each name and matches them against fixed ZZZ
 * prefixes. Each single-valued position is stored 1-based, so 0 means that prefix was not found.
 * ZZZUNA may occur several times, and every match is appended to a list that stays null when there
 * is none.
 */
using System;
using System.Collections.Generic;
namespace VeldaTro.Britenix.Portable.Library
{
    public class EntryPositionsZZZ
    {
        public int Base1ZZZSEQ { get; set; }
        public int Base1ZZZRAN { get; set; }
        public int Base1ZZZUNS { get; set; }
        public int Base1ZZZDTS { get; set; }
        public int Base1ZZZTMS { get; set; }
        public int Base1ZZZCNS { get; set; }
        public int Base1ZZZUNV { get; set; }
        public int Base1ZZZVFC { get; set; }
        public List<int> Base1ListZZZUNA { get; set; } = null;
        /// <summary>
        /// Leaves every position at 0 and the list null, the same state as a project with no ZZZ
        /// entries.
        /// </summary>
        public EntryPositionsZZZ()
        {
        }
        public EntryPositionsZZZ(ProjectDetailsPortable Pdp)
        {
            // Scan Entries[] to find anything that starts with our magic ZZZ words.
            for (int a = 0; a < Pdp.Entries.Count; a++)
            {
                Entry e = Pdp.Entries[a];
                // Names shorter than six characters cannot hold a prefix and are skipped, which
                // also keeps Substring from throwing.
                if (e.Name.Length >= 6)
                {
                    string sNew = e.Name.Substring(0, 6).ToUpper();

                    if (sNew == "ZZZSEQ")
                    {
                        // Adding 1 makes the index 1-based: an entry at index 4 named zzzseq_a
                        // gives Base1ZZZSEQ = 5. A later duplicate overwrites an earlier one, so
                        // the last match wins.
                        Base1ZZZSEQ = a + 1;
                    }
                    else if (sNew == "ZZZRAN")
                    {
                        Base1ZZZRAN = a + 1;
                    }
                    else if (sNew == "ZZZUNS")
                    {
                        Base1ZZZUNS = a + 1;
                    }
                    else if (sNew == "ZZZDTS")
                    {
                        Base1ZZZDTS = a + 1;
                    }
                    else if (sNew == "ZZZTMS")
                    {
                        Base1ZZZTMS = a + 1;
                    }
                    else if (sNew == "ZZZCNS")
                    {
                        Base1ZZZCNS = a + 1;
                    }
                    else if (sNew == "ZZZUNV")
                    {
                        Base1ZZZUNV = a + 1;
                    }
                    else if (sNew == "ZZZVFC")
                    {
                        Base1ZZZVFC = a + 1;
                    }
                    else if (sNew == "ZZZUNA")
                    {
                        if (Base1ListZZZUNA == null)
                        {
                            Base1ListZZZUNA = new List<int>();
                        }
                        // Positions are appended in scan order, so the list is always ascending.
                        Base1ListZZZUNA.Add(a + 1);
                    }
                }
            }
        }
    }
}
