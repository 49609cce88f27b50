using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace EvvaFen.GUI.ClippboardHelper
{
    /// <summary>
    /// The files of a drag-and-drop: paths of dropped files, or for a virtual file (e.g. a mail
    /// attachment, FileGroupDescriptor with FileContents) a copy saved in the temp folder.
    /// </summary>
    public static class DragDropFileHelper
    {
        public static string[] GetDroppedFiles(DragEventArgs e)
        {
            return PasteFileHelper.GetPasteFiles(e.Data);
        }
    }

    /// <summary>The files of a pasted clipboard object, as DragDropFileHelper reads a drop.</summary>
    public static class PasteFileHelper
    {
        public static string[] GetPasteFiles(IDataObject data)
        {
            if (data.GetDataPresent(DataFormats.FileDrop))
            {
                // Windows hands over a string array; Mono's X11 clipboard may give the list in
                // other shapes.
                object fileDrop = data.GetData(DataFormats.FileDrop);
                if (fileDrop is string[] fileNames)
                    return fileNames;
                if (fileDrop is StringCollection fileCollection)
                    return fileCollection.Cast<string>().ToArray();
                if (fileDrop is string fileText)
                    return fileText.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                return new string[0];
            }

            List<string> files = new List<string>();
            if (data.GetData("FileGroupDescriptor") is Stream descriptor && data.GetData("FileContents") is Stream contents)
            {
                // FILEGROUPDESCRIPTORA: a count, then 332-byte descriptors with the name at offset 72.
                // The clipboard hands over the contents of the first file.
                byte[] bytes = new byte[descriptor.Length];
                descriptor.Read(bytes, 0, bytes.Length);
                if (bytes.Length >= 4 + 332)
                {
                    string name = Encoding.Default.GetString(bytes, 4 + 72, 260).TrimEnd('\0');
                    string path = Path.Combine(Path.GetTempPath(), Path.GetFileName(name));
                    using (FileStream file = File.Create(path))
                    {
                        contents.CopyTo(file);
                    }

                    files.Add(path);
                }
            }

            return files.ToArray();
        }
    }
}
