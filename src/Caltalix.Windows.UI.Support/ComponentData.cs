/*
 * Keeps one component's symbols and ties them to the data screen, the symbol browser and the
 * shared CommandCache, which reads the symbols from the target. The data screen hands in its
 * behaviour through the On* methods, and AddSymbols, RemoveSymbols and RemoveFromDataScreen call
 * those callbacks as symbols come and go. A symbol is queued for reading only once DataScreenKey
 * is set; RelinkSymbols queues those left over after looking their addresses up again. VisualData
 * holds the component's drawing state and its saved location. GetSerializableComponent turns both
 * into a SerializableComponent, so NormalizeCoordinates must run first or the saved location stays
 * (0, 0).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UI.Generic.Controls;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// A component's symbols and its links to the data screen, the symbol browser and the command cache.
    /// </summary>
    public class ComponentData
    {
        /// <summary>
        /// Wraps the symbol list so the whole list can be swapped through the setter; every method
        /// below reads it through internalData.Symbols.
        /// </summary>
        public class ComponentInternalData
        {
            private List<ComponentSymbol> symbols = new List<ComponentSymbol>();

            public List<ComponentSymbol> Symbols
            {
                get { return symbols; }
                set { symbols = value; }
            }
        }

        private readonly UCComponent owner;
        private readonly ComponentInternalData internalData = new ComponentInternalData();
        /// <summary>
        /// A new GUID per instance, so no two components share a key.
        /// </summary>
        private readonly string key = Utensils.GetUniqueKey();
        /// <summary>
        /// NewIdentifier raises a static counter atomically, so each ComponentData gets its own
        /// number. It is stamped on every symbol added here, so two components that hold the same
        /// browser symbol keep separate ComponentSymbol entries.
        /// </summary>
        private readonly int identifier = ComponentSymbol.NewIdentifier();
        /// <summary>
        /// Null until the component is placed on a data screen; while it is null, AddSymbols does
        /// not queue the new symbols for reading.
        /// </summary>
        private string dataScreenKey;
        private bool needsSymbolRelinking;

        /// <summary>
        /// All callbacks are null until the data screen registers them. Most uses check for null,
        /// but RelinkSymbols needs getSymbolInfo, and CheckSymbolsInBrowser needs getSymbolKey
        /// whenever checkSymbolInBrowser is set.
        /// </summary>
        private Action<List<ComponentSymbol>> getSymbolInfo;
        private Action<ComponentSymbol> addSymbolToFile;
        private Action<ComponentSymbol> removeSymbolFromFile;
        private Func<string, bool, bool> checkSymbolInBrowser;
        private Func<string, string, string> getSymbolKey;
        private Func<string, bool> checkIfFileLoaded;
        private Action clearLastFocusedComponentSymbols;

        public ComponentData(UCComponent owner)
        {
            this.owner = owner;
        }

        public ComponentInternalData InternalData { get { return internalData; } }
        public string Key { get { return key; } }
        public int Identifier { get { return identifier; } }
        public string DataScreenKey
        {
            get { return dataScreenKey; }
            set { dataScreenKey = value; }
        }

        // Whether the symbols' addresses must be looked up again before the next run
        public bool NeedsSymbolRelinking
        {
            get { return needsSymbolRelinking; }
            set { needsSymbolRelinking = value; }
        }

        #region Callbacks set by the data screen

        /// <summary>
        /// The callback gets the symbols of one symbol file per call, as RelinkSymbols groups them.
        /// </summary>
        public void OnGetSymbolInfo(Action<List<ComponentSymbol>> callback)
        {
            getSymbolInfo = callback;
        }

        // The data screen keeps the symbols of its components by symbol file: tell it the symbols held now.
        public void OnAddSymbolsToFile(Action<ComponentSymbol> callback)
        {
            addSymbolToFile = callback;
            // Replays the symbols already held, because AddSymbols only reports a symbol to the
            // file when this callback exists.
            foreach (ComponentSymbol symbol in internalData.Symbols)
            {
                addSymbolToFile(symbol);
            }
        }

        public void OnRemoveSymbolsFromFile(Action<ComponentSymbol> callback)
        {
            removeSymbolFromFile = callback;
        }

        public void OnCheckSymbolInBrowser(Func<string, bool, bool> callback)
        {
            checkSymbolInBrowser = callback;
        }

        public void OnGetSymbolKey(Func<string, string, string> callback)
        {
            getSymbolKey = callback;
        }

        public void OnCheckIfFileLoaded(Func<string, bool> callback)
        {
            checkIfFileLoaded = callback;
        }

        public void OnClearLastFocusedComponentSymbols(Action callback)
        {
            clearLastFocusedComponentSymbols = callback;
        }

        #endregion

        /// <summary>
        /// Nothing checks for duplicates: adding the same browser symbol twice gives two entries.
        /// The whole batch goes to the command cache in one call after the loop.
        /// </summary>
        public void AddSymbols(List<BrowserSymbol> symbols)
        {
            List<ComponentSymbol> added = new List<ComponentSymbol>();
            foreach (BrowserSymbol symbol in symbols)
            {
                ComponentSymbol componentSymbol = new ComponentSymbol(symbol, identifier);
                internalData.Symbols.Add(componentSymbol);
                added.Add(componentSymbol);
                if (addSymbolToFile != null)
                {
                    addSymbolToFile(componentSymbol);
                }
            }
            // Off a data screen the symbols keep AddToCommandCache true from their constructor, so
            // RelinkSymbols picks them up later.
            if (DataScreenKey != null)
            {
                CommandCache.Instance.AddCommands(added, DataScreenKey);
            }
        }

        /// <summary>
        /// Matches by UniqueKey against the browser key (file path and name joined by '|'). Find
        /// returns only the first match, so each browser symbol removes at most one entry, and
        /// unknown symbols are skipped. Commands are only flagged inside the loop; the single
        /// RemoveFlaggedCommands call at the end drops them all, and it still runs for an empty
        /// list.
        /// </summary>
        public void RemoveSymbols(List<BrowserSymbol> symbols)
        {
            foreach (BrowserSymbol symbol in symbols)
            {
                ComponentSymbol found = internalData.Symbols.Find(delegate(ComponentSymbol componentSymbol) { return componentSymbol.UniqueKey == symbol.Key; });
                if (found != null)
                {
                    internalData.Symbols.Remove(found);
                    if (found.SymbolCommand != null)
                    {
                        found.SymbolCommand.Remove = true;
                    }
                    if (removeSymbolFromFile != null)
                    {
                        removeSymbolFromFile(found);
                    }
                }
            }
            CommandCache.Instance.RemoveFlaggedCommands();
        }

        // Looks the symbols up in their symbol files again, and reads those that still exist.
        public void RelinkSymbols()
        {
            // The flag is cleared only at the end, so if a callback throws, the next call tries
            // again.
            if (!NeedsSymbolRelinking)
            {
                return;
            }
            // Collects each file path once, in first-seen order, so getSymbolInfo is called once
            // per file.
            List<string> filepaths = new List<string>();
            foreach (ComponentSymbol symbol in internalData.Symbols)
            {
                if (!filepaths.Contains(symbol.Filepath))
                {
                    filepaths.Add(symbol.Filepath);
                }
            }
            foreach (string filepath in filepaths)
            {
                // FindAll builds a new list, but it holds the same ComponentSymbol objects, so any
                // changes the callback makes to them land in this component's symbols.
                getSymbolInfo(internalData.Symbols.FindAll(delegate(ComponentSymbol symbol) { return symbol.Filepath == filepath; }));
            }
            // Queues a symbol when it still has to be read or has no command yet, and only if the
            // main window reports it as existing. Missing symbols stay in the list but are not
            // read.
            List<ComponentSymbol> toRead = internalData.Symbols.FindAll(delegate(ComponentSymbol symbol)
            {
                return (symbol.AddToCommandCache || symbol.SymbolCommand == null) && MainWindow.SelfReference.DetermineIfSymbolExists(symbol);
            });
            CommandCache.Instance.AddCommands(toRead, DataScreenKey);
            NeedsSymbolRelinking = false;
        }

        // Checks (or unchecks) the component's symbols in the symbol browser.
        public void CheckSymbolsInBrowser(bool check)
        {
            if (checkSymbolInBrowser == null)
            {
                return;
            }
            foreach (ComponentSymbol symbol in internalData.Symbols)
            {
                // The key comes from the callback using the current Filepath and Name, not from
                // the stored UniqueKey.
                checkSymbolInBrowser(getSymbolKey(symbol.Filepath, symbol.Name), check);
            }
        }

        // Unchecks the symbols of the component that had the focus before this one.
        public void ClearLastFocusedComponentSymbols()
        {
            if (clearLastFocusedComponentSymbols != null)
            {
                clearLastFocusedComponentSymbols();
            }
        }

        /// <summary>
        /// Only flags commands; the caller must call RemoveFlaggedCommands to drop them.
        /// AddToCommandCache is set again so a later RelinkSymbols queues each symbol afresh.
        /// </summary>
        public void FlagSymbolsForRemoving()
        {
            foreach (ComponentSymbol symbol in internalData.Symbols)
            {
                if (symbol.SymbolCommand != null)
                {
                    symbol.SymbolCommand.Remove = true;
                }
                symbol.AddToCommandCache = true;
            }
        }

        // Marks the symbols as shown by a running component (read in the fast queue) or not.
        public void SetSymbolsActive(bool active)
        {
            // Symbols without a command are left as they are, so a symbol not yet read is not
            // marked when its command is created later.
            foreach (ComponentSymbol symbol in internalData.Symbols)
            {
                if (symbol.SymbolCommand != null)
                {
                    symbol.SymbolCommand.Active = active;
                }
            }
        }

        /// <summary>
        /// The order is flag, sweep the cache, then tell the data screen about each symbol. The
        /// symbols stay in this component, with AddToCommandCache set, so they can be read again
        /// later.
        /// </summary>
        public void RemoveFromDataScreen()
        {
            FlagSymbolsForRemoving();
            CommandCache.Instance.RemoveFlaggedCommands();
            foreach (ComponentSymbol symbol in internalData.Symbols)
            {
                if (removeSymbolFromFile != null)
                {
                    removeSymbolFromFile(symbol);
                }
            }
        }

        /// <summary>
        /// Location comes from the last NormalizeCoordinates call. Symbols is a new list holding
        /// the same objects. Caption, Minimum and Maximum are not set here, and
        /// owner.SaveProperties gets the object last.
        /// </summary>
        public SerializableComponent GetSerializableComponent(VisualData visualData)
        {
            SerializableComponent serializableComponent = new SerializableComponent();
            serializableComponent.ComponentId = owner.ComponentId;
            serializableComponent.ObjectType = owner.GetType();
            serializableComponent.TemplateFilename = owner.TemplateFilename;
            serializableComponent.Location = visualData.NormalizedLocation;
            serializableComponent.Size = owner.Size;
            serializableComponent.Symbols = new List<ComponentSymbol>(internalData.Symbols);
            owner.SaveProperties(serializableComponent);
            return serializableComponent;
        }
    }

    /// <summary>
    /// How a component is drawn on its data screen.
    /// </summary>
    public class VisualData
    {
        /// <summary>
        /// The owner is the component control itself, which InternalControl hands out as a Control.
        /// </summary>
        private readonly UCComponent owner;
        private Point normalizedLocation;

        public VisualData(UCComponent owner)
        {
            this.owner = owner;
        }

        public Control InternalControl { get { return owner; } }

        public bool ShowMarks
        {
            get { return owner.ShowSizeMarks; }
            set { owner.ShowSizeMarks = value; }
        }

        // The location to save, relative to the top left of the screen's components
        public Point NormalizedLocation
        {
            get { return normalizedLocation; }
        }

        /// <summary>
        /// Example: a component at (120, 80) with minimum coordinates (100, 50) saves as (20, 30).
        /// </summary>
        public void NormalizeCoordinates(Point minCoordinates)
        {
            normalizedLocation = new Point(owner.Left - minCoordinates.X, owner.Top - minCoordinates.Y);
        }
    }

    /// <summary>
    /// A component as a data screen file keeps it.
    /// </summary>
    [Serializable]
    public class SerializableComponent
    {
        /// <summary>
        /// Every field here is serialized with the data screen file, including the component's
        /// Type. The symbols' commands are not serialized, and deserializing a symbol sets its
        /// AddToCommandCache, so loaded symbols are read afresh.
        /// </summary>
        private int componentId;
        private Type objectType;
        private string templateFilename;
        private Point location;
        private Size size;
        private string caption;
        private double minimum;
        private double maximum;
        private List<ComponentSymbol> symbols = new List<ComponentSymbol>();

        // 4 workbook, 8 instrument, 9 graph
        public int ComponentId
        {
            get { return componentId; }
            set { componentId = value; }
        }

        public Type ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        public string TemplateFilename
        {
            get { return templateFilename; }
            set { templateFilename = value; }
        }

        public Point Location
        {
            get { return location; }
            set { location = value; }
        }

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        public string Caption
        {
            get { return caption; }
            set { caption = value; }
        }

        public double Minimum
        {
            get { return minimum; }
            set { minimum = value; }
        }

        public double Maximum
        {
            get { return maximum; }
            set { maximum = value; }
        }

        public List<ComponentSymbol> Symbols
        {
            get { return symbols; }
            set { symbols = value; }
        }
    }
}
