using System;
using System.Collections.Generic;
using VeldaTro.Britenix.Portable.Library;

// Stores the information needed to make updates when an entry in the dictionary
// is changed, either by updating the information in it or by changing its name.
// The "lastKnownBase1" value, returned by FindNewEntryBase1, is the index number where
// the next search for this same entry starts.
namespace VeldaTro.Britenix.Library
{
    public class ChangeInfoCollection : List<ChangeInfo>
    {
        public ChangeInfoCollection()
        {
        }
    }
    public class ChangeInfo
    {
        Entry entry;
        string sOldName;
        string sNewName;
        ChangeInfoTypes citType;
        int lastKnownBase1;

        /// <summary>
        /// Records a plain update: the current name becomes OldName and no new name is set.
        /// </summary>
        public ChangeInfo(Entry entryIn)
        {
            entry = entryIn;
            sOldName = entry.Name;
            sNewName = "";
            citType = ChangeInfoTypes.Update;
            // Zero means no earlier search, so the first FindNewEntryBase1 starts from the default
            // position.
            lastKnownBase1 = 0;
        }
        public ChangeInfo(Entry entryIn, ChangeInfoTypes citIn)
        {
            entry = entryIn;
            sOldName = entry.Name;
            sNewName = "";
            citType = citIn;
            lastKnownBase1 = 0;
        }
        /// <summary>
        /// Only a name is kept here; EntryGet stays null until it is set.
        /// </summary>
        public ChangeInfo(string sName, ChangeInfoTypes citIn )
        {
            entry = null;
            sOldName = sName;
            sNewName = "";
            citType = citIn;
            lastKnownBase1 = 0;
        }
        public Entry EntryGet
        {
            get { return entry; }
            set { entry = value; }
        }
        public string OldName
        {
            get { return sOldName; }
        }
        public string NewName
        {
            get{ return sNewName; }
            set { sNewName = value; }
        }
        public ChangeInfoTypes Type
        {
            get {return citType; }
            set { citType = value; }
        }
        public int FindNewEntryBase1(ProjectDistinct pd)
        {
            // An empty NewName means no rename was recorded, so the search uses the old name; a
            // NewName set to "" later falls back the same way.
            if (sNewName == "")
            {
                // The result is stored, so each later call starts where this entry was last found
                // instead of from the beginning.
                lastKnownBase1 = pd.Pdp.EntryFindEntryBase1(sOldName, lastKnownBase1);
            }
            else
            {
                lastKnownBase1 = pd.Pdp.EntryFindEntryBase1(sNewName, lastKnownBase1);
            }
            return lastKnownBase1;
        }
    }
}
