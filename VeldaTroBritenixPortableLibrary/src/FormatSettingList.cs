using System.Collections.Generic;

namespace VeldaTro.Britenix.Portable.Library
{
    /// <summary>
    /// The formats set for a table, the tables globally or the project, parsed from their syntax by CheckTablesClass.CheckFormats
    /// </summary>
    public class FormatSettingList : List<FormatSetting>
    {
        /// <summary>
        /// The formats as typed, e.g. "DPS2/NABF/CAZ'-'"
        /// </summary>
        public string StrFormatSyntax { get; set; }
        /// <summary>
        /// Whether the syntax has been checked and found correct
        /// </summary>
        public DefStatus FormatStatus { get; set; }

        /// <summary>
        /// Empty list
        /// </summary>
        public FormatSettingList()
        {
        }

        /// <summary>
        /// List of the formats typed, not checked yet
        /// </summary>
        public FormatSettingList(string strFormatSyntax)
        {
            StrFormatSyntax = strFormatSyntax;
        }

        /// <summary>
        /// A copy holding copies of the settings
        /// </summary>
        public FormatSettingList Clone()
        {
            FormatSettingList fslNew = new FormatSettingList(StrFormatSyntax) { FormatStatus = FormatStatus };
            foreach (FormatSetting fs in this)
            {
                fslNew.Add(fs.Clone());
            }
            return fslNew;
        }

        /// <summary>
        /// The first setting of the given format, or null
        /// </summary>
        public FormatSetting GetNamedFormat(FormatID fid)
        {
            return Find(fs => fs.WhichFormat == (int)fid);
        }

        /// <summary>
        /// The logical setting with the given code, or null
        /// </summary>
        public FormatSettingBoolean GetFormatLogical(string strCode)
        {
            return Find(fs => fs is FormatSettingBoolean && string.Compare(fs.StrFormat, strCode, true) == 0) as FormatSettingBoolean;
        }

        /// <summary>
        /// The settings in format syntax, separated by '/'; a list not parsed yet gives its syntax as typed
        /// </summary>
        public override string ToString()
        {
            if (Count == 0 && FormatStatus != DefStatus.AllOK)
            {
                return StrFormatSyntax ?? "";
            }
            return string.Join("/", this);
        }
    }
}
