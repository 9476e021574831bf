/*
 * Carries the settings for a data input session: file type, destination, serial number ranges,
 * which actions and display panels are permitted, and the verify percentage. Every property except
 * StrInputFileName is a DataMember, so a DataContractSerializer leaves that name out. The
 * DataInputType constructor fills in a standard set of permissions. SetAllows flips the four
 * display-change flags together, and IsManaged reports whether the destination is Central or
 * Local.
 */
using System.Runtime.Serialization;
namespace VeldaTro.Britenix.Portable.Library
{
    [DataContract]
    public class InputFileOptions
    {
        public string StrInputFileName { get; set; } = null;
        [DataMember]
        public bool IsTestMode { get; set; }
        [DataMember]
        public InputDataFileType Idft { get; set; }
        [DataMember]
        public DataInputWhereTo Diwt { get; set; }
        [DataMember]
        public bool AllowChangeLocation { get; set; }
        [DataMember]
        public string StrDataFileName { get; set; } = null;
        [DataMember]
        public long SerialLow { get; set; }
        [DataMember]
        public long SerialHigh { get; set; }
        [DataMember]
        public long SerialLowExtra { get; set; }
        [DataMember]
        public long SerialHighExtra { get; set; }
        [DataMember]
        public DataInputType Dit { get; set; }
        [DataMember]
        public bool AllowChangeType { get; set; }
        [DataMember]
        public bool AllowActionTest { get; set; }
        [DataMember]
        public bool AllowActionInput { get; set; }
        [DataMember]
        public bool AllowActionUpdate { get; set; }
        [DataMember]
        public bool AllowActionVerify { get; set; }
        [DataMember]
        public bool AllowActionChangeSerial { get; set; }
        [DataMember]
        public bool AllowActionDelete { get; set; }
        [DataMember]
        public bool ShowResponseKeys { get; set; }
        [DataMember]
        public bool ShowEntryList { get; set; }
        [DataMember]
        public bool ShowHoldFilters { get; set; }
        [DataMember]
        public bool ShowFilters { get; set; }
        [DataMember]
        public bool ShowVariables { get; set; }
        [DataMember]
        public bool ShowZZZ { get; set; }
        [DataMember]
        public bool AllowChangeShowList { get; set; }
        [DataMember]
        public bool AllowChangeShowFV { get; set; }
        [DataMember]
        public bool AllowChangeShowZZZ { get; set; }
        [DataMember]
        public bool AllowChangeResponseKeys { get; set; }
        [DataMember]
        public int PercentageVerify { get; set; }
        [DataMember]
        public bool AllowChangePercentage { get; set; }
        [DataMember]
        public bool AllowUpdateOthers { get; set; }
        [DataMember]
        public bool AllowVerifyOwn { get; set; }
        [DataMember]
        public bool AllowUpdateSpecific { get; set; }
        [DataMember]
        public bool AllowVerifySpecific { get; set; }
        [DataMember]
        public string strTitle { get; set; }
        /// <summary>
        /// Sets nothing, so every flag is false, every number 0, the strings null and each enum its
        /// zero value, unlike the DataInputType constructor.
        /// </summary>
        public InputFileOptions()
        {
        }
        public InputFileOptions(DataInputType ditNew)
        {
            // Defaults to UTF-8 CSV input sent to Central, so IsManaged is true for an object
            // built this way.
            Idft = InputDataFileType.UTF8_CSV;
            Diwt = DataInputWhereTo.Central;
            this.Dit = ditNew;
            AllowChangeType = false;
            ShowResponseKeys = true;
            // Only the Paper input type shows the entry list by default; other types keep it
            // false.
            if (Dit == DataInputType.Paper)
            {
                ShowEntryList = true;
            }
            AllowChangeShowList = true;
            AllowChangeShowFV = true;
            AllowActionTest = true;
            AllowActionInput = true;
            AllowActionUpdate = true;
            AllowActionVerify = true;
            // The verify percentage starts at 10. AllowChangeShowZZZ, AllowChangeResponseKeys,
            // AllowChangePercentage, AllowActionChangeSerial and AllowActionDelete are left false.
            PercentageVerify = 10;
            AllowUpdateOthers = true;
            AllowVerifyOwn = true;
            AllowUpdateSpecific = true;
            AllowVerifySpecific = true;
        }
        /// <summary>
        /// Shallow copy made by MemberwiseClone; the bool, number and string members then change
        /// independently in each object.
        /// </summary>
        public InputFileOptions Clone()
        {
            return (InputFileOptions)this.MemberwiseClone();
        }
        /// <summary>
        /// Touches only the four AllowChange flags for display panels and response keys;
        /// AllowChangeType, AllowChangeLocation and AllowChangePercentage keep their values.
        /// </summary>
        public void SetAllows(bool HowToSet)
        {
            AllowChangeShowList = HowToSet;
            AllowChangeShowFV = HowToSet;
            AllowChangeShowZZZ = HowToSet;
            AllowChangeResponseKeys = HowToSet;
        }
        public bool IsManaged
        {
            // Any destination other than Central or Local makes this false.
            get { return (Diwt== DataInputWhereTo.Central)||(Diwt== DataInputWhereTo.Local); }
        }
    }
}
