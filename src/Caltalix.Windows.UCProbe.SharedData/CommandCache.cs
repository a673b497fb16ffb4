/*
 * Collects which target symbols to read, in one CommandSet per data-screen key inside one shared
 * instance. AddCommands gives each ComponentSymbol a SymbolCommand, reusing its current one unless
 * flagged Remove, and adds it once to that screen's set; GetFastQueue and GetSlowQueue flatten the
 * sets that are both Enabled and ScreenEnabled, in ascending Order, keeping the commands whose
 * Active is true or false respectively. Each method that touches the sets locks the dictionary;
 * the queues are new lists but hold the same SymbolCommand objects as the sets. Removal takes two
 * steps: set Remove, then call RemoveFlaggedCommands.
 */
using System;
using System.Collections.Generic;

namespace Caltalix.Windows.UCProbe.SharedData
{
    /// <summary>
    /// The read of one symbol from the target and the value it gave.
    /// </summary>
    public class SymbolCommand
    {
        private readonly ComponentSymbol symbol;
        private bool remove;
        private bool active;
        private bool valid;
        private ulong value;

        public SymbolCommand(ComponentSymbol symbol)
        {
            this.symbol = symbol;
        }

        public ComponentSymbol Symbol
        {
            get { return symbol; }
        }

        // Flagged to leave the cache at the next RemoveFlaggedCommands
        public bool Remove
        {
            get { return remove; }
            set { remove = value; }
        }

        // Whether a running component shows the symbol (it is then read in the fast queue)
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public bool Valid
        {
            get { return valid; }
        }

        public ulong Value
        {
            get { return value; }
        }

        public void SetValue(ulong value)
        {
            this.value = value;
            // Valid stays false until the first SetValue, and nothing here clears it afterwards.
            valid = true;
        }
    }

    /// <summary>
    /// The symbols to read from the target, in one command set per data screen.
    /// </summary>
    public class CommandCache
    {
        /// <summary>
        /// One cache for the whole program, reached through Instance.
        /// </summary>
        private static readonly CommandCache instance = new CommandCache();

        /// <summary>
        /// Keyed by data-screen key; any method that goes through GetCommandSet creates a missing
        /// set on first mention.
        /// </summary>
        private readonly Dictionary<string, CommandSet> commandSets = new Dictionary<string, CommandSet>();

        public static CommandCache Instance { get { return instance; } }

        public void AddCommands(List<ComponentSymbol> symbols, string dataScreenKey)
        {
            lock (commandSets)
            {
                CommandSet commandSet = GetCommandSet(dataScreenKey);
                foreach (ComponentSymbol symbol in symbols)
                {
                    // A symbol with no command, or one already flagged for removal, gets a fresh
                    // command; the flagged one is still dropped from its sets by the next
                    // RemoveFlaggedCommands.
                    if (symbol.SymbolCommand == null || symbol.SymbolCommand.Remove)
                    {
                        symbol.SymbolCommand = new SymbolCommand(symbol);
                    }
                    // Contains compares references, so adding a symbol twice to one screen keeps
                    // one entry, while the same command may also sit in another screen's set and
                    // then appears once per enabled set in a queue.
                    if (!commandSet.Commands.Contains(symbol.SymbolCommand))
                    {
                        commandSet.Commands.Add(symbol.SymbolCommand);
                    }
                    symbol.AddToCommandCache = false;
                }
            }
        }

        public void RemoveCommandSet(string dataScreenKey)
        {
            lock (commandSets)
            {
                // A key with no set is ignored.
                commandSets.Remove(dataScreenKey);
            }
        }

        public void ClearCommands()
        {
            lock (commandSets)
            {
                commandSets.Clear();
            }
        }

        // The Workspace Explorer's Enable/Disable of a data screen
        public void EnableCommandSet(string dataScreenKey, bool enable)
        {
            lock (commandSets)
            {
                // Creates the set if needed, so a state set before AddCommands is kept.
                GetCommandSet(dataScreenKey).Enabled = enable;
            }
        }

        // A running data screen's Enable/Disable Symbols
        public void EnableDataScreen(string dataScreenKey, bool enable)
        {
            lock (commandSets)
            {
                GetCommandSet(dataScreenKey).ScreenEnabled = enable;
            }
        }

        public void SetCommandSetOrder(string dataScreenKey, int order)
        {
            lock (commandSets)
            {
                GetCommandSet(dataScreenKey).Order = order;
            }
        }

        public void RemoveCommandsInFastQueue(string dataScreenKey)
        {
            lock (commandSets)
            {
                foreach (SymbolCommand command in GetCommandSet(dataScreenKey).Commands)
                {
                    // Clears Active so the commands drop to the slow queue; nothing leaves the
                    // set.
                    command.Active = false;
                }
            }
        }

        public void RemoveFlaggedCommands()
        {
            lock (commandSets)
            {
                foreach (CommandSet commandSet in commandSets.Values)
                {
                    commandSet.Commands.RemoveAll(delegate(SymbolCommand command) { return command.Remove; });
                }
            }
        }

        // The commands read continuously: the symbols that running components show.
        public List<SymbolCommand> GetFastQueue()
        {
            return GetQueue(true);
        }

        // The commands read every SlowQueueUpdateRate seconds: the other symbols of the enabled screens.
        public List<SymbolCommand> GetSlowQueue()
        {
            return GetQueue(false);
        }

        private List<SymbolCommand> GetQueue(bool active)
        {
            List<SymbolCommand> queue = new List<SymbolCommand>();
            lock (commandSets)
            {
                List<CommandSet> sets = new List<CommandSet>(commandSets.Values);
                // List.Sort is not stable, so sets sharing an Order, such as all those left at 0,
                // come in no fixed order.
                sets.Sort(delegate(CommandSet first, CommandSet second) { return first.Order.CompareTo(second.Order); });
                foreach (CommandSet commandSet in sets)
                {
                    if (commandSet.Enabled && commandSet.ScreenEnabled)
                    {
                        // Both flags must be true for a set to be read; within a set the commands
                        // keep the order they were added in.
                        queue.AddRange(commandSet.Commands.FindAll(delegate(SymbolCommand command) { return command.Active == active; }));
                    }
                }
            }
            return queue;
        }

        private CommandSet GetCommandSet(string dataScreenKey)
        {
            CommandSet commandSet;
            if (!commandSets.TryGetValue(dataScreenKey, out commandSet))
            {
                commandSet = new CommandSet();
                commandSets[dataScreenKey] = commandSet;
            }
            return commandSet;
        }

        private class CommandSet
        {
            private readonly List<SymbolCommand> commands = new List<SymbolCommand>();
            /// <summary>
            /// New sets start enabled on both flags, with Order 0.
            /// </summary>
            private bool enabled = true;
            private bool screenEnabled = true;
            private int order;

            public List<SymbolCommand> Commands
            {
                get { return commands; }
            }

            public bool Enabled
            {
                get { return enabled; }
                set { enabled = value; }
            }

            public bool ScreenEnabled
            {
                get { return screenEnabled; }
                set { screenEnabled = value; }
            }

            public int Order
            {
                get { return order; }
                set { order = value; }
            }
        }
    }
}
