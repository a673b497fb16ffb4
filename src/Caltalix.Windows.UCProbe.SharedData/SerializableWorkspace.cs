/*
 * Defines what a workspace file stores: the Workspace Explorer tree as a flat list of immutable
 * PersistingNode records, the workspace's SymbolFile record and a Guid string. Each node carries
 * its name, key, Level, expanded and disabled state, its NodeType from DataNode and a screen file
 * name; no node refers to another, so Level and the order of the list are all that record the
 * tree's shape.
 */
using System;
using System.Collections.Generic;

namespace Caltalix.Windows.UCProbe.SharedData
{
    public static class DataNode
    {
        public enum NodeType { Root, Folder, Node }
    }

    /// <summary>
    /// The Workspace Explorer's tree and the symbol files, as a workspace file keeps them.
    /// </summary>
    [Serializable]
    public class SerializableWorkspace
    {
        [Serializable]
        public class PersistingNode
        {
            private readonly string name;
            private readonly string key;
            private readonly int level;
            private readonly bool expanded;
            private readonly DataNode.NodeType type;
            private readonly string screenFilename;
            private readonly bool disabled;

            /// <summary>
            /// All fields are readonly and set only here, so a node cannot change after it is
            /// built.
            /// </summary>
            public PersistingNode(string name, string key, int level, bool expanded, DataNode.NodeType type, string screenFilename, bool disabled)
            {
                this.name = name;
                this.key = key;
                this.level = level;
                this.expanded = expanded;
                this.type = type;
                this.screenFilename = screenFilename;
                this.disabled = disabled;
            }

            public string Name
            {
                get { return name; }
            }

            public string Key
            {
                get { return key; }
            }

            public int Level
            {
                get { return level; }
            }

            public bool Expanded
            {
                get { return expanded; }
            }

            public DataNode.NodeType Type
            {
                get { return type; }
            }

            public string ScreenFilename
            {
                get { return screenFilename; }
            }

            public bool Disabled
            {
                get { return disabled; }
            }
        }

        /// <summary>
        /// Through SymbolFile only the file list and write times are saved; its parsed symbols are
        /// NonSerialized and are read again from the files on first use.
        /// </summary>
        private SymbolFile symbolFiles;
        private List<PersistingNode> persistingNodes;
        private string guid;

        public SymbolFile SymbolFiles
        {
            get { return symbolFiles; }
            set { symbolFiles = value; }
        }

        public List<PersistingNode> PersistingNodes
        {
            get { return persistingNodes; }
            set { persistingNodes = value; }
        }

        public string Guid
        {
            get { return guid; }
            set { guid = value; }
        }
    }
}
