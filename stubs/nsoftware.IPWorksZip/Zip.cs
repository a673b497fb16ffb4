// Stand-in for nsoftware.IPWorksZip.Zip (/n software's zip component), handing on to the
// framework's System.IO.Compression: files are included, compressed into ArchiveFile, and extracted by name.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;

namespace nsoftware.IPWorksZip
{
    public enum ZipEncryptionAlgorithms { eaNone }

    public class FileNameList
    {
        private readonly List<string> names;

        internal FileNameList(List<string> names)
        {
            this.names = names;
        }

        public string this[int index] { get { return names[index]; } }
    }

    public class Zip : Component
    {
        private readonly List<string> files = new List<string>();

        public Zip() { }

        public Zip(IContainer container)
        {
            container.Add(this);
        }

        public string About { get; set; }
        public object InvokeThrough { get; set; }
        public ZipEncryptionAlgorithms EncryptionAlgorithm { get; set; }
        public string ArchiveFile { get; set; }
        public string ExtractToPath { get; set; }

        public int FileCount { get { return files.Count; } }

        // The files on disk that were included, by index.
        public FileNameList FileDecompressedName { get { return new FileNameList(files); } }

        // Adds files ('|' separated) to the next Compress.
        public void IncludeFiles(string fileList)
        {
            files.AddRange(fileList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public void Compress()
        {
            string temporary = ArchiveFile + ".tmp";
            using (ZipArchive archive = ZipFile.Open(temporary, ZipArchiveMode.Create))
            {
                foreach (string file in files)
                {
                    archive.CreateEntryFromFile(file, Path.GetFileName(file));
                }
            }
            File.Delete(ArchiveFile);
            File.Move(temporary, ArchiveFile);
        }

        // Extracts the entry of that name into ExtractToPath.
        public void Extract(string entryName)
        {
            using (ZipArchive archive = ZipFile.OpenRead(ArchiveFile))
            {
                ZipArchiveEntry entry = archive.GetEntry(entryName);
                if (entry == null)
                {
                    throw new FileNotFoundException("The archive holds no file named " + entryName + ".", entryName);
                }
                entry.ExtractToFile(Path.Combine(ExtractToPath ?? Directory.GetCurrentDirectory(), entryName), true);
            }
        }

        public void Reset()
        {
            files.Clear();
            ArchiveFile = null;
            ExtractToPath = null;
        }
    }
}
