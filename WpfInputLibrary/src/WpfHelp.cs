using System;
using System.Windows;
using System.Windows.Forms;

using VeldaTro.Britenix.Portable.Library;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Context help for the library windows, from the program's help file
    /// </summary>
    public static class WpfHelp
    {
        /// <summary>
        /// Shows the topic Context_Help\topic.htm of Companion.chm; topics are lower case in the help file.
        /// </summary>
        public static void ContextHelpShow(string strTopic)
        {
            try
            {
                Help.ShowHelp(null, System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Companion.chm"), HelpNavigator.Topic, @"Context_Help\" + strTopic.ToLower() + ".htm");
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, AllTexts.INF_Banner_Request, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
