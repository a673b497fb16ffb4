/*
 * Records the ELF symbol files of a workspace and parses their data objects into BrowserSymbol
 * lists. The file list with each file's write time is serialized; the parsed lists live in a
 * NonSerialized dictionary that the Symbols property recreates on first use. Load parses a file,
 * then replaces any earlier record of it; GetSymbols serves the cached list and parses again when
 * the list is missing, as after deserialization, or when the file's write time has changed.
 * ReadElf walks the section headers to every symbol table and keeps the named, defined data
 * objects, with ElfReader decoding integers in the file's byte order and width.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Caltalix.Windows.UCProbe.SharedData
{
    /// <summary>
    /// The symbol files of a workspace: ELF files whose data objects are the target's variables.
    /// </summary>
    [Serializable]
    public class SymbolFile
    {
        [Serializable]
        public struct SymbolFileInfo
        {
            private string filepath;
            private DateTime lastWriteTime;

            public string Filepath { get { return filepath; } set { filepath = value; } }
            public DateTime LastWriteTime { get { return lastWriteTime; } set { lastWriteTime = value; } }
        }

        private const int SymbolTableSection = 2;     // SHT_SYMTAB
        private const int DataObject = 1;             // STT_OBJECT
        private const int UndefinedSection = 0;       // SHN_UNDEF

        private readonly List<SymbolFileInfo> files = new List<SymbolFileInfo>();
        [NonSerialized]
        private Dictionary<string, List<BrowserSymbol>> symbols;

        public List<SymbolFileInfo> Files { get { return files; } }

        // Reads the file's symbols and keeps them (again, if it was loaded before).
        public List<BrowserSymbol> Load(string filepath)
        {
            // Parsing comes first, so a file that fails to parse throws here and leaves any
            // earlier record and symbols of it untouched.
            List<BrowserSymbol> fileSymbols = ReadElf(filepath);
            Remove(filepath);
            SymbolFileInfo info = new SymbolFileInfo();
            info.Filepath = filepath;
            info.LastWriteTime = File.GetLastWriteTime(filepath);
            files.Add(info);
            Symbols[filepath] = fileSymbols;
            return fileSymbols;
        }

        public void Remove(string filepath)
        {
            files.RemoveAll(delegate(SymbolFileInfo info) { return info.Filepath == filepath; });
            Symbols.Remove(filepath);
        }

        public bool Contains(string filepath)
        {
            return files.Exists(delegate(SymbolFileInfo info) { return info.Filepath == filepath; });
        }

        // The file's symbols, read again when the file changed since it was read.
        public List<BrowserSymbol> GetSymbols(string filepath)
        {
            SymbolFileInfo info = files.Find(delegate(SymbolFileInfo file) { return file.Filepath == filepath; });
            // Find returns a default SymbolFileInfo with a null Filepath when the path is not
            // recorded; such a path gets an empty list and is not loaded.
            if (info.Filepath == null)
            {
                return new List<BrowserSymbol>();
            }
            List<BrowserSymbol> fileSymbols;
            // Any difference in write time, earlier or later, counts as a change.
            if (!Symbols.TryGetValue(filepath, out fileSymbols) || File.GetLastWriteTime(filepath) != info.LastWriteTime)
            {
                fileSymbols = Load(filepath);
            }
            return fileSymbols;
        }

        private Dictionary<string, List<BrowserSymbol>> Symbols
        {
            get
            {
                if (symbols == null)
                {
                    symbols = new Dictionary<string, List<BrowserSymbol>>();
                }
                return symbols;
            }
        }

        // The data objects of an ELF file (32 or 64 bits, either byte order): name, address and size.
        public static List<BrowserSymbol> ReadElf(string filepath)
        {
            byte[] data = File.ReadAllBytes(filepath);
            // After the 0x7F E L F magic, byte 4 must be 1 or 2 (32 or 64 bits) and byte 5 1 or 2
            // (little or big endian); 52 bytes is a 32-bit header, and a shorter 64-bit one fails
            // later in ElfReader.Read.
            if (data.Length < 52 || data[0] != 0x7F || data[1] != 'E' || data[2] != 'L' || data[3] != 'F' || data[4] < 1 || data[4] > 2 || data[5] < 1 || data[5] > 2)
            {
                throw new InvalidDataException(Path.GetFileName(filepath) + " is not an ELF file.");
            }
            ElfReader elf = new ElfReader(data, data[4] == 2, data[5] == 2);
            List<BrowserSymbol> fileSymbols = new List<BrowserSymbol>();
            // Section header table offset is at 0x20 or 0x28, its entry size at 0x2E or 0x3A and
            // entry count at 0x30 or 0x3C, for 32 or 64 bits.
            ulong sectionHeaders = elf.Address(elf.Is64 ? 0x28 : 0x20);
            int sectionHeaderSize = elf.UInt16(elf.Is64 ? 0x3A : 0x2E);
            int sectionCount = elf.UInt16(elf.Is64 ? 0x3C : 0x30);
            for (int ii = 0; ii < sectionCount; ii++)
            {
                int section = (int)sectionHeaders + ii * sectionHeaderSize;
                if (elf.UInt32(section + 4) != SymbolTableSection)
                {
                    continue;
                }
                int offset = (int)elf.Address(section + (elf.Is64 ? 0x18 : 0x10));
                int size = (int)elf.Address(section + (elf.Is64 ? 0x20 : 0x14));
                int link = (int)elf.UInt32(section + (elf.Is64 ? 0x28 : 0x18));
                int entrySize = (int)elf.Address(section + (elf.Is64 ? 0x38 : 0x24));
                // A symbol table's link field names its string table section; this is that
                // section's file offset, where symbol names start.
                int strings = (int)elf.Address((int)sectionHeaders + link * sectionHeaderSize + (elf.Is64 ? 0x18 : 0x10));
                // entrySize > 0 keeps a zero entry size from looping forever, and only whole
                // entries inside the section are read: a 32-bit table of 0x50 bytes with 16-byte
                // entries gives five.
                for (int entry = offset; entrySize > 0 && entry + entrySize <= offset + size; entry += entrySize)
                {
                    // Info sits at 12 and the section index at 14 in 32-bit entries, at 4 and 6 in
                    // 64-bit ones; the name offset is at 0 in both.
                    int info = data[entry + (elf.Is64 ? 4 : 12)];
                    int sectionIndex = elf.UInt16(entry + (elf.Is64 ? 6 : 14));
                    string name = elf.String(strings + (int)elf.UInt32(entry));
                    // The low four bits of info are the symbol type; undefined and nameless
                    // symbols are skipped.
                    if ((info & 0xF) == DataObject && sectionIndex != UndefinedSection && name.Length > 0)
                    {
                        ulong address = elf.Is64 ? elf.UInt64(entry + 8) : elf.UInt32(entry + 4);
                        int symbolSize = (int)(elf.Is64 ? elf.UInt64(entry + 16) : elf.UInt32(entry + 8));
                        fileSymbols.Add(new BrowserSymbol(filepath, name, address, symbolSize));
                    }
                }
            }
            fileSymbols.Sort(delegate(BrowserSymbol first, BrowserSymbol second) { return string.CompareOrdinal(first.Name, second.Name); });
            return fileSymbols;
        }

        private class ElfReader
        {
            private readonly byte[] data;
            private readonly bool is64;
            private readonly bool bigEndian;

            public ElfReader(byte[] data, bool is64, bool bigEndian)
            {
                this.data = data;
                this.is64 = is64;
                this.bigEndian = bigEndian;
            }

            public bool Is64
            {
                get { return is64; }
            }

            public ulong Read(int offset, int length)
            {
                if (offset < 0 || offset + length > data.Length)
                {
                    throw new InvalidDataException("The ELF file is damaged.");
                }
                ulong value = 0;
                for (int ii = 0; ii < length; ii++)
                {
                    // Bytes 12 34 read as two bytes give 0x1234 in big endian (first byte shifted
                    // by 8) and 0x3412 in little endian.
                    value |= (ulong)data[offset + ii] << (8 * (bigEndian ? length - 1 - ii : ii));
                }
                return value;
            }

            public int UInt16(int offset) { return (int)Read(offset, 2); }
            public uint UInt32(int offset) { return (uint)Read(offset, 4); }
            public ulong UInt64(int offset) { return Read(offset, 8); }
            public ulong Address(int offset) { return Read(offset, Is64 ? 8 : 4); }

            public string String(int offset)
            {
                int end = offset;
                // A name ends at a zero byte or at the end of the data; ASCII decoding turns bytes
                // above 0x7F into question marks.
                while (end < data.Length && data[end] != 0)
                {
                    end++;
                }
                return Encoding.ASCII.GetString(data, offset, end - offset);
            }
        }
    }
}
