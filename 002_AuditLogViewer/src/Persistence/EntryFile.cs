/*
 * Saves and loads Entry objects as a JSON array in one file, through the IEntryFile interface,
 * using Newtonsoft.Json's JsonSerializer over a text stream. The path is kept in Filename and may
 * change between calls.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using MiteVio;

namespace AuditLogViewer.Persistence
{
    //Read and write entries to JSON file

    interface IEntryFile
    {
        IEnumerable<Entry> ReadEntitiesFromFile();

        void WriteEntitiesToFile(IEnumerable<Entry> entries);
    }

    class JSonEntryFile : IEntryFile
    {
        public string Filename { get; set; }

        public JSonEntryFile(string filename)
        {
            Filename = filename;
        }

        public IEnumerable<Entry> ReadEntitiesFromFile()
        {
            using (var sr = File.OpenText(Filename))

            {
                var serializer = new JsonSerializer();
                // File.OpenText throws if the file is missing. The method returns null when the
                // JSON is null, because `as` then gives null.
                return serializer.Deserialize(sr, typeof(List<Entry>)) as List<Entry>;

            }
        }

        
        public void WriteEntitiesToFile(IEnumerable<Entry> entries)
        {
            // File.CreateText replaces any existing file. Disposing the writer flushes the JSON to
            // disk.
            using (var sw = File.CreateText(Filename))
            {
                var serializer = new JsonSerializer();
                serializer.Serialize(sw, entries);
            }
        }
    }
}
