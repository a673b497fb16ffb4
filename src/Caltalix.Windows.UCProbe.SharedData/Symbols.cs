using System;
using System.Runtime.Serialization;

namespace Caltalix.Windows.UCProbe.SharedData
{
    /// <summary>
    /// A variable of a symbol file, as the symbol browser shows it and hands it to a component.
    /// </summary>
    public class BrowserSymbol
    {
        public BrowserSymbol(string filepath, string name, ulong address, int size)
        {
            Filepath = filepath;
            Name = name;
            Address = address;
            Size = size;
        }

        public string Filepath { get; private set; }
        public string Name { get; private set; }
        public ulong Address { get; private set; }
        public int Size { get; private set; }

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

        [NonSerialized]
        private SymbolCommand symbolCommand;
        [NonSerialized]
        private bool addToCommandCache;

        public ComponentSymbol(BrowserSymbol symbol, int identifier)
        {
            Filepath = symbol.Filepath;
            Name = symbol.Name;
            Address = symbol.Address;
            Size = symbol.Size;
            UniqueKey = symbol.Key;
            Identifier = identifier;
            addToCommandCache = true;
        }

        public string Filepath { get; set; }
        public string Name { get; set; }
        public ulong Address { get; set; }
        public int Size { get; set; }

        // The symbol's browser key when it was attached
        public string UniqueKey { get; set; }

        // Tells apart the components that hold the same symbol
        public int Identifier { get; set; }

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
