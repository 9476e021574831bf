using System;
using System.Collections.Generic;
using System.Windows;
using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// Builds and orders randomised sections of entries from begin and end program entries, seeded
    /// per respondent or per named question.
    /// </summary>
    public class RandomGroups
    {
        /// <summary>
        /// Determine the seeds to use for all random sections.
        /// </summary>
        /// <param name="Pdp">The project itself (in case new seed required).</param>
        /// <param name="iriCurrent">The current input instance for project and seed.</param>
        /// <param name="irb">The input block for data.</param>
        /// <returns>List of seed indexes by entry number for each random section (program).</returns>
        public static SortedList<string, int> GetNamedRandomSeeds(ProjectDetailsPortable Pdp, InputRecordInfo iriCurrent, InputRecordBlock irb)
        {
            SortedList<string, int> sliNamedSeeds = new SortedList<string, int>(); ;
            List<int> liProgramRandomEntries = new List<int>();

            // Find all program random entries and random named questions.
            for (int i = 0; i < Pdp.Entries.Count; i++)
            {
                Entry entToDo = Pdp.Entries[i];
                ProgramEntry pe = entToDo as ProgramEntry;
                if (pe != null)
                {
                    if (!string.IsNullOrWhiteSpace(pe.RandomName))
                        liProgramRandomEntries.Add(i);
                    continue;
                }
                if (entToDo is QuestionEntry)
                {
                    // Names are compared upper-cased, so seed lookup by RandomName is
                    // case-insensitive.
                    string strName = entToDo.Name.ToUpper();
                    // Only questions named with the ZZZRAN prefix supply named seeds.
                    if (strName.Length >= 6
                            && strName.Substring(0, 6) == "ZZZRAN")
                    { // Have random prefix
                        int iColumn = irb.ColumnsInData[i];
                        // A question with no data column gives no seed.
                        if (iColumn <= 0)
                            continue;
                        InputEntryValue ievToCompute = iriCurrent.IeiDataValues[iColumn].ievCurrent;
                        int iVal = 0;
                        // An empty answer leaves the seed at zero, which later means the
                        // respondent seed is used instead.
                        if (ievToCompute.ObjectValue != null)
                            iVal = HandleRandom.GetValueFrom8Hex((string)ievToCompute.ObjectValue);
                        // Add throws on a duplicate name, so two ZZZRAN questions differing only
                        // in case will fail here.
                        sliNamedSeeds.Add(strName, iVal);
                        continue;
                    }
                }
            }

            // Setup seeds to use - first from the named entries.
            foreach (int iEntryNumber in liProgramRandomEntries)
            {
                ProgramEntry peSet = Pdp.Entries[iEntryNumber] as ProgramEntry;
                if (peSet != null)
                {
                    int iRandomValue;
                    // An unknown name leaves iRandomValue at zero, falling back to the respondent
                    // seed.
                    sliNamedSeeds.TryGetValue(peSet.RandomName.ToUpper(), out iRandomValue);
                    peSet.RandomSeed = iRandomValue;
                }
            }

            return sliNamedSeeds;
        }

        /// <summary>
        /// Extract from program entries those of interest (all if no names).
        /// </summary>
        /// <param name="Pdp">Project to extract entries from (known as Entries).</param>
       /// <returns></returns>
        public static List<RandomProgram> GetRandomGroups(ProjectDetailsPortable Pdp)
        {
            List<RandomProgram> liRandomGroups = new List<RandomProgram>();

            // FIrst loop to get all the starts and the names.
            for (int iEntry = 0; iEntry < Pdp.Entries.Count; iEntry++)
            {
                Entry entCurrent = Pdp.Entries[iEntry];
                if (entCurrent.EntryType != EntryTypes.Program)
                    continue;
                ProgramEntry pe = (ProgramEntry)entCurrent;
                // Begins and ends pair by name ignoring case; several begins with one name form
                // one group of ranges.
                if (pe.ProgramEntryType == ProgramEntryTypes.RandomBegin)
                {
                    RandomEntryRange reNew = new RandomEntryRange(true);
                    reNew.FromWhich = iEntry;
                    bool bNotFound = true;
                    foreach (RandomProgram rpTest in liRandomGroups)
                    {
                        if (string.Compare(rpTest.strName, pe.Name, true) == 0)
                        { // Found
                            bNotFound = false;
                            rpTest.rerRandomOnly.Add(reNew);
                            break;
                        }
                    }
                    if (bNotFound)
                    { // Add  new
                        RandomProgram rpNew = new RandomProgram();
                        rpNew.strName = pe.Name;
                        if (!string.IsNullOrWhiteSpace(pe.RandomName))
                            rpNew.RandomSeed = pe.RandomSeed;
                        rpNew.rerRandomOnly.Add(reNew);
                        liRandomGroups.Add(rpNew);
                    }
                    continue;
                }
                if (pe.ProgramEntryType == ProgramEntryTypes.RandomEnd)
                {
                    bool bFound = false;
                    foreach (RandomProgram rpTest in liRandomGroups)
                    {
                        if (string.Compare(rpTest.strName, pe.Name, true) == 0)
                        {
                            bFound = true;
                            int iCount = rpTest.rerRandomOnly.Count - 1;
                            // The latest range must still be open (ToWhich below zero); otherwise
                            // this end has no matching begin.
                            if (iCount < 0 || rpTest.rerRandomOnly[iCount].ToWhich >= 0)
                            { // This can (only) happpen if bug here - ignore if no start for this end!
                                MessageBox.Show(AllTexts.ERR_RandomEntry_Faulty + pe.Name,
                                    AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Error);
                                break;
                            }
                            rpTest.rerRandomOnly[iCount].ToWhich = iEntry;
                            break;
                        }
                    }
                    if (!bFound)
                    { // This can (only) happpen if bug here - ignore if no start for this end!
                        MessageBox.Show(AllTexts.ERR_RandomEntry_Faulty + pe.Name,
                             AllTexts.INF_Banner_Unable, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            return liRandomGroups;
        }

        /// <summary>
        /// Sort a random gourp into a total order sonsuming orders for random.
        /// </summary>
        /// <param name="iriCurrent">InputRecordInfo (includes seed).</param>
        /// <param name="rp">The random program on which to operate.</param>
        /// <param name="First">The first program entry of the section.</param>
        /// <param name="Last">The last program entry of the section.</param>
        public static void SortRandomGroup(InputRecordInfo iriCurrent, RandomProgram rp, int First, int Last)
        {
            try
            {
                // A nonzero named seed orders by that seed alone; zero mixes the respondent seed
                // with the group name so each group shuffles differently.
                if (rp.RandomSeed != 0)
                    rp.OrderList = RandomList.RandomListGet(rp.RandomSeed, rp.rerRandomOnly.Count);
                else
                    rp.OrderList = RandomList.RandomListGet(iriCurrent.SeedToUse, rp.strName, rp.rerRandomOnly.Count);
                // iLast tracks the last entry placed so gaps between random ranges are kept in
                // their fixed position.
                int iLast = First - 1;
                int iRandomNext = 0;
                foreach (RandomEntryRange rerUsedFirst in rp.rerRandomOnly)
                {
                    // Example: First 10, a range from 12 yields a fixed range 10 to 11 before it.
                    if (rerUsedFirst.FromWhich > iLast + 1)
                    { // At least one entry ahead of first random entry
                        RandomEntryRange rerNew = new RandomEntryRange(false);
                        rerNew.FromWhich = iLast + 1;
                        rerNew.ToWhich = rerUsedFirst.FromWhich - 1;
                        rp.rerAll.Add(rerNew);
                    }
                    // Now add the random entry
                    rp.rerAll.Add(rp.rerRandomOnly[rp.OrderList[iRandomNext++]]);
                    // Move on
                    iLast = rerUsedFirst.ToWhich;
                }
                // Entries after the final random range up to Last stay in order as one fixed
                // range.
                if (iLast < Last)
                { // At least one last entry for thie section
                    RandomEntryRange rerNew = new RandomEntryRange(false);
                    rerNew.FromWhich = iLast + 1;
                    rerNew.ToWhich = Last;
                    rp.rerAll.Add(rerNew);
                }
            }
            catch (Exception ex)
            {
                // Errors are shown rather than rethrown, leaving rerAll possibly partly built.
                MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            return;
        }
    }
}
