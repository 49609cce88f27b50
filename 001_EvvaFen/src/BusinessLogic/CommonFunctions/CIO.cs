/*
 * Small static file-system helpers: finding an unused numbered file name, emptying a folder tree,
 * and replacing characters that cannot appear in Windows file names. Each method stands alone and
 * shares no state with the others.
 */
using System;
using System.IO;

namespace EvvaFen.BusinessLogic.CommonFunctions
{
    class CIO
    {
        public static string CheckTempFileExits(string strPath, string strFileName, string strExtension)
        {
            try
            {
                // Tries suffixes 1 to 9999 in order and returns the first path not on disk. For
                // folder "out", name "rep" and extension "txt", the first try is out\rep1.txt.
                for (int i = 1; i < 10000; i++)
                {
                    string strFile = strPath + "\\" + strFileName + i.ToString() + "." + strExtension;
                    if (!File.Exists(strFile))
                    {
                        return strFile;
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the method path and message, so
                // callers see neither the caught exception's type nor its stack.
                throw new Exception("BusinessLogic.CommonFunctions.CIO.CheckTempFileExits: " + ex.Message);
            }
            // Reached only when all 9999 numbered names already exist.
            return "";
        }

        public static bool ClearFolder(string strFolderName)
        {
            try
            {
                DirectoryInfo Folder = new DirectoryInfo(strFolderName);

                // Files go first; then each subfolder is emptied recursively and removed. The
                // folder passed in is kept.
                foreach (FileInfo File in Folder.GetFiles())
                    File.Delete();
                foreach (DirectoryInfo SubFolder in Folder.GetDirectories())
                {
                    ClearFolder(SubFolder.FullName);
                    SubFolder.Delete();
                }
            }
            catch
            {
                // Any error stops the walk and returns false, and whatever was deleted before it
                // stays deleted.
                return false;
            }
            return true;
        }

        public static string GetSafeFileName(string fileName)
        {
            // The characters < > : " / \ | ? * and CR, LF and tab each become an underscore, then
            // outer spaces are trimmed, so "a/b:c " gives "a_b_c". A null name throws on the first
            // Replace.
            fileName = fileName.Replace("<", "_");
            fileName = fileName.Replace(">", "_");
            fileName = fileName.Replace(":", "_");
            fileName = fileName.Replace("\"", "_");
            fileName = fileName.Replace("/", "_");
            fileName = fileName.Replace("\\", "_");
            fileName = fileName.Replace("|", "_");
            fileName = fileName.Replace("?", "_");
            fileName = fileName.Replace("*", "_");
            fileName = fileName.Replace("\r", "_");
            fileName = fileName.Replace("\n", "_");
            fileName = fileName.Replace("\t", "_");
            fileName = fileName.Trim();

            return fileName;
        }
    }
}
