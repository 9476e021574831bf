using System.Collections.Generic;
using System.IO;
using System.Net;

namespace VeldaTro.Britenix.Library
{
    /// <summary>
    /// Fetches the input files from the project's download site, by FTP with the settings that the
    /// global settings window tests the site with.
    /// </summary>
    public class InputDownload
    {
        /// <summary>
        /// Lists the site's folder and fetches each file into strFolder; with newOnly the files
        /// already there are left out. Returns the files fetched; an error is thrown to the caller.
        /// </summary>
        public static List<string> DownloadFiles(string strURL, string strUser, string strPassword, string strFolder, bool newOnly)
        {
            List<string> listNames = new List<string>();
            using (WebResponse responseDir = MakeRequest(strURL, strUser, strPassword, WebRequestMethods.Ftp.ListDirectory).GetResponse())
            using (StreamReader srDir = new StreamReader(responseDir.GetResponseStream()))
            {
                string strLine;
                while ((strLine = srDir.ReadLine()) != null)
                {
                    if (!string.IsNullOrWhiteSpace(strLine))
                        listNames.Add(Path.GetFileName(strLine.Trim()));
                }
            }

            List<string> listFetched = new List<string>();
            string strFolderURL = strURL.EndsWith("/") ? strURL : strURL + "/";
            foreach (string strName in listNames)
            {
                string strLocal = Path.Combine(strFolder, strName);
                if (newOnly && File.Exists(strLocal))
                    continue;
                WebResponse responseFile;
                try
                {
                    responseFile = MakeRequest(strFolderURL + System.Uri.EscapeDataString(strName), strUser, strPassword, WebRequestMethods.Ftp.DownloadFile).GetResponse();
                }
                catch (WebException ex) when ((ex.Response as FtpWebResponse)?.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    // a folder is no file: fetching it fails with 550, and the names after it are still fetched
                    continue;
                }
                using (responseFile)
                using (Stream streamFile = responseFile.GetResponseStream())
                using (FileStream fsLocal = File.Create(strLocal))
                {
                    streamFile.CopyTo(fsLocal);
                }
                listFetched.Add(strLocal);
            }
            return listFetched;
        }

        private static FtpWebRequest MakeRequest(string strURL, string strUser, string strPassword, string strMethod)
        {
            FtpWebRequest request = (FtpWebRequest)WebRequest.Create(strURL);
            request.Method = strMethod;
            request.Credentials = new NetworkCredential(strUser, strPassword);
            request.EnableSsl = true;
            request.KeepAlive = true;
            request.UseBinary = true;
            request.UsePassive = true;
            request.Timeout = 120000;
            return request;
        }
    }
}
