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
            public PersistingNode(string name, string key, int level, bool expanded, DataNode.NodeType type, string screenFilename, bool disabled)
            {
                Name = name;
                Key = key;
                Level = level;
                Expanded = expanded;
                Type = type;
                ScreenFilename = screenFilename;
                Disabled = disabled;
            }

            public string Name { get; private set; }
            public string Key { get; private set; }
            public int Level { get; private set; }
            public bool Expanded { get; private set; }
            public DataNode.NodeType Type { get; private set; }
            public string ScreenFilename { get; private set; }
            public bool Disabled { get; private set; }
        }

        public SymbolFile SymbolFiles { get; set; }
        public List<PersistingNode> PersistingNodes { get; set; }
        public string Guid { get; set; }
    }
}
