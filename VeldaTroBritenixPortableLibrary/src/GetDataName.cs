/*
 * Returns a file path's name without its folder or extension, or AllTexts.INF_Table_Empty when the
 * path is blank or gives a blank name.
 */
using System.IO;

namespace VeldaTro.Britenix.Portable.Library
{
    public class GetDataName
    {
        public static string FromFileName(string strFullFileName)
        {
            var strName = AllTexts.INF_Table_Empty;
            if (!string.IsNullOrWhiteSpace(strFullFileName))
            {
                strName = Path.GetFileNameWithoutExtension(strFullFileName);
                if (string.IsNullOrWhiteSpace(strName))
                    strName = AllTexts.INF_Table_Empty;
            }
            return strName;
        }
    }
}
