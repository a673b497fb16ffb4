/*
 * Holds the set of symbol files and matches symbols by name against the symbols of one file.
 * Component symbols get their current address and size copied from the matching file symbols, and
 * a single symbol can be checked for existence in its own file.
 */
using System.Collections.Generic;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.UI
{
    /// <summary>
    /// The symbol files that the workspace reads its symbols from.
    /// </summary>
    public class Workspace
    {
        private SymbolFile symbolFiles = new SymbolFile();

        public SymbolFile SymbolFiles
        {
            get { return symbolFiles; }
            set { symbolFiles = value; }
        }

        public int GetSymbolFileCount()
        {
            return symbolFiles.Files.Count;
        }

        // Gives the symbols the address and size that their symbol file holds now.
        public void DetermineSymbolRunInformation(string symbolFilepath, List<ComponentSymbol> symbols)
        {
            List<BrowserSymbol> fileSymbols = symbolFiles.GetSymbols(symbolFilepath);
            foreach (ComponentSymbol symbol in symbols)
            {
                // Matching is by name only, and the first match in the file wins; a symbol with no
                // match keeps its old address and size.
                BrowserSymbol found = fileSymbols.Find(delegate(BrowserSymbol fileSymbol) { return fileSymbol.Name == symbol.Name; });
                if (found != null)
                {
                    symbol.Address = found.Address;
                    symbol.Size = found.Size;
                }
            }
        }

        public bool DetermineIfSymbolExists(ComponentSymbol symbol)
        {
            // Searches only the file named by the symbol's own Filepath, not every loaded file.
            return symbolFiles.GetSymbols(symbol.Filepath).Exists(delegate(BrowserSymbol fileSymbol) { return fileSymbol.Name == symbol.Name; });
        }
    }
}
