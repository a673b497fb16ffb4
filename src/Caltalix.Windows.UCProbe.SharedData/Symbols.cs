using System;
using System.Runtime.Serialization;

namespace Caltalix.Windows.UCProbe.SharedData
{
    /// <summary>
    /// A variable of a symbol file, as the symbol browser shows it and hands it to a component.
    /// </summary>
    public class BrowserSymbol
    {
        private readonly string filepath;
        private readonly string name;
        private readonly ulong address;
        private readonly int size;

        public BrowserSymbol(string filepath, string name, ulong address, int size)
        {
            this.filepath = filepath;
            this.name = name;
            this.address = address;
            this.size = size;
        }

        public string Filepath
        {
            get { return filepath; }
        }

        public string Name
        {
            get { return name; }
        }

        public ulong Address
        {
            get { return address; }
        }

        public int Size
        {
            get { return size; }
        }

        // The symbol's key in the symbol browser
        public string Key { get { return GetKey(Filepath, Name); } }

        public static string GetKey(string filepath, string name)
        {
            return filepath + "|" + name;
        }
    }

    /// <summary>
    /// A symbol attached to a component: where it is read from the target and its latest value.
    /// </summary>
    [Serializable]
    public class ComponentSymbol
    {
        private static int lastIdentifier;

        private string filepath;
        private string name;
        private ulong address;
        private int size;
        private string uniqueKey;
        private int identifier;
        [NonSerialized]
        private SymbolCommand symbolCommand;
        [NonSerialized]
        private bool addToCommandCache;

        public ComponentSymbol(BrowserSymbol symbol, int identifier)
        {
            filepath = symbol.Filepath;
            name = symbol.Name;
            address = symbol.Address;
            size = symbol.Size;
            uniqueKey = symbol.Key;
            this.identifier = identifier;
            addToCommandCache = true;
        }

        public string Filepath
        {
            get { return filepath; }
            set { filepath = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public ulong Address
        {
            get { return address; }
            set { address = value; }
        }

        public int Size
        {
            get { return size; }
            set { size = value; }
        }

        // The symbol's browser key when it was attached
        public string UniqueKey
        {
            get { return uniqueKey; }
            set { uniqueKey = value; }
        }

        // Tells apart the components that hold the same symbol
        public int Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }

        public SymbolCommand SymbolCommand { get { return symbolCommand; } set { symbolCommand = value; } }

        // Whether the symbol still has to be read into the command cache
        public bool AddToCommandCache { get { return addToCommandCache; } set { addToCommandCache = value; } }

        // The latest value read from the target (null before the first read)
        public ulong? Value
        {
            get { return symbolCommand != null && symbolCommand.Valid ? (ulong?)symbolCommand.Value : null; }
        }

        public static int NewIdentifier()
        {
            return System.Threading.Interlocked.Increment(ref lastIdentifier);
        }

        public ComponentSymbol Copy(int identifier)
        {
            ComponentSymbol copy = (ComponentSymbol)MemberwiseClone();
            copy.Identifier = identifier;
            copy.symbolCommand = null;
            copy.addToCommandCache = true;
            return copy;
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            addToCommandCache = true;
        }
    }
}
