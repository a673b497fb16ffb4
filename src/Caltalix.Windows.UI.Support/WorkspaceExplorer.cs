/*
 * Shows the workspace as a tree of projects, folders and data screens in a dockable window, each
 * node carrying a WorkspaceExplorerInfo in its Tag. Context-menu handlers create, rename, delete
 * and enable nodes, and pass each create, rename, delete or enable of a data screen on to the main
 * window by the node's key. Saving flattens the tree depth first into PersistingNode records whose
 * level comes from FullPath. Loading and importing rebuild the tree from that order with a stack
 * of the latest node per level. Export works on detached clones of the selected subtree, and
 * unopened data screens are copied or loaded straight from the workspace zip archive.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Crownwood.DotNetMagic.Controls;
using Caltalix.Windows.UI.Generic.Controls;
using System.Windows.Forms;
using TD.SandDock;
using System.Resources;
using Caltalix.Windows.UCProbe.SharedData;
using System.Globalization;
using nsoftware.IPWorksZip;
using System.IO;
using System.Reflection;
using LabelEditEventArgs = Crownwood.DotNetMagic.Controls.LabelEditEventArgs;
using LabelEditEventHandler = Crownwood.DotNetMagic.Controls.LabelEditEventHandler;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// Holds the only reference to the tree in projects and reaches the rest of the program through
    /// mainWindowRef. The methods that create, rename, delete or enable a data screen edit a node
    /// here and call the main window with the same key.
    /// </summary>
    public class WorkspaceExplorer : UserDockableWindow
    {
        #region Private Constants

        /// <summary>
        /// Used as both the Name and the visible Text of the dock window in SetDefaultProperties.
        /// </summary>
        private const string WindowTitle = "Workspace Explorer";

        /// <summary>
        /// Menu caption that also serves as state: tsmnuEnable_Click enables the screen when the
        /// clicked item's text equals this value, so it must stay different from DisableSymbols.
        /// </summary>
        private const string EnableSymbols = "Enable";

        /// <summary>
        /// Caption shown while the selected screen is enabled; cmnuWorkspaceExplorerNode_Opening
        /// and tsmnuEnable_Click switch the item between this and EnableSymbols.
        /// </summary>
        private const string DisableSymbols = "Disable";

        /// <summary>
        /// GetNodeLevel counts a node's depth by splitting its FullPath on this string, so it must
        /// match the separator the tree puts between node texts.
        /// </summary>
        private const string TreeLevelSeparator = "\\";

        /// <summary>
        /// Index into imgImages of the enabled data screen icon; InitializeComponent gives image 0
        /// the key Chart.png.
        /// </summary>
        private const int DataScreenIcon = 0;

        /// <summary>
        /// Index into imgImages of the disabled data screen icon, image 1 with key
        /// ChartDisabled.png.
        /// </summary>
        private const int DataDisabledScreenIcon = 1;

        #endregion

        #region Private Variables

        /// <summary>
        /// Tree of projects, folders and data screens, created in the constructor. Every node's Tag
        /// is read as a WorkspaceExplorerInfo, so nodes added from outside must carry one.
        /// </summary>
        private TreeControl projects;

        /// <summary>
        /// Source of node captions, error texts and the Execute, Chart and ChartDisabled bitmaps.
        /// It is only set through LocalRes, and the methods that build names or icons call it
        /// directly, so it has to be assigned before they run.
        /// </summary>
        private ResourceManager localRes;

        /// <summary>
        /// Main window captured from MainWindow.SelfReference when the explorer is built; data
        /// screens are created, renamed, deleted, enabled and exported through it by node key.
        /// </summary>
        private MainWindow mainWindowRef;

        /// <summary>
        /// Detached clones of the last exported subtree, in the order GetExportNodes visited them.
        /// It is cleared at the start of each export and read by Export, NodesToExport and
        /// UpdateWorkspaceExportScreenFilename.
        /// </summary>
        private List<Node> nodesToExport;

        /// <summary>
        /// Nodes created by the latest ImportNodes call, replaced on each import;
        /// GetNewDataScreenKey maps keys from the imported file to the new keys through this list.
        /// </summary>
        private List<Node> importedNodes;

        /// <summary>
        /// Holds the two data screen icons picked by DataScreenIcon and DataDisabledScreenIcon.
        /// </summary>
        private ImageList imgImages;

        /// <summary>
        /// Menu shown on the tree background; SetState reaches its New Project item by index 0.
        /// </summary>
        private ContextMenuStrip cmnuWorkspaceExplorerClient;

        private ToolStripMenuItem newProjectToolStripMenuItem;

        private ToolStripSeparator toolStripSeparator1;

        private ToolStripMenuItem expandAllToolStripMenuItem;

        private ToolStripMenuItem collapseAllToolStripMenuItem;

        /// <summary>
        /// Menu shown on a node. Its Opening handler enables items by node type, and SetState
        /// addresses its items by position, so the order set in InitializeComponent matters.
        /// </summary>
        private ContextMenuStrip cmnuWorkspaceExplorerNode;

        private ToolStripMenuItem newToolStripMenuItem;

        private ToolStripMenuItem tsmnuAddDataScreen;

        private ToolStripSeparator toolStripSeparator2;

        private ToolStripMenuItem tsmnuAddChildNode;

        private ToolStripMenuItem tsmnuAddSiblingNode;

        private ToolStripSeparator toolStripSeparator3;

        private ToolStripMenuItem tsmnuExport;

        private ToolStripMenuItem tsmnuImport;

        private ToolStripSeparator toolStripSeparator4;

        /// <summary>
        /// Single item that both enables and disables a screen; its caption tells tsmnuEnable_Click
        /// which way to switch.
        /// </summary>
        private ToolStripMenuItem disableToolStripMenuItem;

        private ToolStripMenuItem tsmnuDelete;

        private ToolStripMenuItem tsmnuRename;

        #endregion

        #region Ctor & Dtor

        /// <summary>
        /// Standard constructor
        /// </summary>
        public WorkspaceExplorer()
        {
            // Order matters here. InitializeComponent creates the menus and image list that the
            // tree is given in AddProjectsTreeControl, and HookProjectsEvents needs projects,
            // which is null until AddProjectsTreeControl runs.
            InitializeComponent();
            SetDefaultProperties();
            AddProjectsTreeControl();
            HookProjectsEvents();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Validate the unique name for an imported node
        /// </summary>
        /// <param name="rootImportedNode">imported node</param>
        private void ValidateUniqueName(Node rootImportedNode)
        {
            // Top-level nodes are not checked, since only a parent's children are counted.
            if (rootImportedNode.Parent != null)
            {
                // The count includes the imported node itself, so more than one means a sibling
                // already has the name. Example: a parent with three children, two called Demo,
                // gives a count of 2, and the imported node becomes Demo (3), the suffix being the
                // parent's child count.
                if (GetDuplicateCount(rootImportedNode.Parent, rootImportedNode.Text) > 1)
                {
                    rootImportedNode.Text = rootImportedNode.Text + " (" + rootImportedNode.Parent.Nodes.Count.ToString() + ")";
                }
            }
        }

        /// <summary>
        /// Resets the nodes to the default project.
        /// </summary>
        private void ResetToDefaultProject()
        {
            // Makes sure the tree has a Root project: when no top-level node has the Root type,
            // all top-level nodes are moved under one new project. The array is sized to the
            // current top-level count so the nodes can be kept while the collection is cleared.
            Node[] nodes = new Node[projects.Nodes.Count];
            Node currentNode;
            int count = 0;

            // check if there is a default project and set it up.
            if (!IsThereADefaultProject())
            {
                // creates copy
                foreach (Node n in projects.Nodes)
                {
                    // The copy is taken before Clear because Clear empties the very collection
                    // being read.
                    nodes[count] = n;
                    count++;
                }

                // clears
                projects.Nodes.Clear();

                // add default project and then nodes
                AddNewProject();
                // The tree is empty after Clear, so the project AddNewProject just added is at
                // index 0 and gets the suffix (0); the saved nodes keep their order as its
                // children.
                projects.Nodes[0].Nodes.AddRange(nodes);
            }            
        }

        /// <summary>
        /// Gets the export nodes.
        /// </summary>
        /// <param name="selectedNode">The selected node to be exported.</param>
        /// <returns>List of nodes to export</returns>
        private List<Node> GetExportNodes(Node selectedNode)
        {
            // Collects the selected node and all its descendants in this local list, which hides
            // the field of the same name. The field receives the clones and is what the method
            // returns; tsmnuExport_Click clears the field first so it holds only this export.
            List<Node> nodesToExport = new List<Node>();
            WorkspaceExplorerInfo currentWorkspaceExplorerNodeInfo;
            Node cloneNode;

            // Gets all the children
            nodesToExport.Add(selectedNode);
            // Pre-order: the selected node comes first, then each child followed by its own
            // descendants, which is the parent-first order Export writes and ImportNodes expects.
            GetNodeChildren(nodesToExport, selectedNode);

            // Marks to be exported and adds to the list if needed.
            for (int i = 0; i < nodesToExport.Count; i++)
            {
                currentWorkspaceExplorerNodeInfo = nodesToExport[i].Tag as WorkspaceExplorerInfo;
                // The flag is set on the live node before cloning, so both the tree node and its
                // clone carry Export = true; ExportUnloadedDataScreens reads and clears it on the
                // tree node.
                currentWorkspaceExplorerNodeInfo.Export = true;

                cloneNode = CloneNode(nodesToExport[i]);
                this.nodesToExport.Add(cloneNode);
            }

            return this.nodesToExport;
        }

        /// <summary>
        /// Creates a clone of a node.
        /// </summary>
        /// <param name="value">The node to be cloned</param>
        private Node CloneNode(Node value)
        {
            // Builds a detached copy that is not added to any tree, so its own FullPath would no
            // longer tell where it came from.
            Node clonedNode = new Node();

            clonedNode.Key = value.Key;
            clonedNode.Text = value.Text;
            // Clone copies type, flags, file name, enable state and layout path but not
            // NodeFullpath or OriginalNodeKey, which are filled in next from the live node.
            // NodeFullpath keeps the original position for Export's relative levels, and
            // OriginalNodeKey keeps the live key that GetExportScreens looks the window up by.
            clonedNode.Tag = (value.Tag as WorkspaceExplorerInfo).Clone(value.Tag as WorkspaceExplorerInfo);
            (clonedNode.Tag as WorkspaceExplorerInfo).NodeFullpath = value.FullPath;
            (clonedNode.Tag as WorkspaceExplorerInfo).OriginalNodeKey = value.Key as string;

            return clonedNode;
        }

        /// <summary>
        /// Sets the default properties.
        /// </summary>
        private void SetDefaultProperties()
        {
            // sets the properties for sanddock
            this.Name = WindowTitle;
            this.Text = WindowTitle;
            // ShowOptions and AllowClose are turned off for the SandDock window.
            this.ShowOptions = false;
            // Created here, before any export, because tsmnuExport_Click and
            // UpdateWorkspaceExportScreenFilename use the list without a null check.
            nodesToExport = new List<Node>();
            this.AllowClose = false;

            // gets the main window reference
            mainWindowRef = MainWindow.SelfReference;
        }

        /// <summary>
        /// Creates a TreeControl and sets its style.
        /// </summary>
        /// <returns>it returns the TreeControl created.</returns>
        private TreeControl CreateTreeControl()
        {
            TreeControl treeControl = new TreeControl();
            treeControl.BorderStyle = TreeBorderStyle.None;
            return treeControl;
        }

        /// <summary>
        /// Sets the default TreeControl properties.
        /// </summary>
        /// <param name="value">The tree control.</param>
        private void SetTreeControlDefaultProperties(TreeControl value)
        {
            // The tree fills the window. The node menu goes to ContextMenuNode and the background
            // menu to ContextMenuStrip, so a node and empty space each get their own menu.
            value.Dock = DockStyle.Fill;
            value.ContextMenuNode = cmnuWorkspaceExplorerNode;           
            value.ContextMenuStrip = cmnuWorkspaceExplorerClient;
            value.Indicators = Indicators.SmartPlusMinus;
            value.Tooltips = false;
            value.SetTreeControlStyle(TreeControlStyles.Standard);
        }

        /// <summary>
        /// Adds the projects tree control.
        /// </summary>
        private void AddProjectsTreeControl()
        {
            projects = CreateTreeControl();
            SetTreeControlDefaultProperties(projects);
            this.Controls.Add(projects);
        }

        /// <summary>
        /// Returns the node type of the selected node.
        /// </summary>
        /// <returns>it resturns a node type</returns>
        private DataNode.NodeType GetNodeType(Node selectedNode)
        {
            WorkspaceExplorerInfo currentWorkspaceExplorerNodeInfo = null;
            // A null node yields Folder, the default set here. Otherwise the Tag is cast directly,
            // so a Tag that is not a WorkspaceExplorerInfo throws InvalidCastException.
            DataNode.NodeType nodeType = DataNode.NodeType.Folder;

            if (selectedNode != null)
            {
                currentWorkspaceExplorerNodeInfo = (WorkspaceExplorerInfo)selectedNode.Tag;
                nodeType = currentWorkspaceExplorerNodeInfo.NodeType;
            }

            return nodeType;
        }

        /// <summary>
        /// Gets the node children of the currentNodes.
        /// </summary>
        /// <param name="currentNodes">Parent nodes</param>
        private void GetNodeChildren(List<Node> children, NodeCollection currentNodes)
        {
            // Walks the given collection depth first and appends each node before its descendants,
            // so the nodes of the collection itself are included. Example: roots P and Q, with P
            // holding F and F holding screen S, give P, F, S, Q.
            foreach (Node node in currentNodes)
            {
                children.Add(node);
                GetNodeChildren(children, node.Nodes);
            }
        }

        /// <summary>
        /// Gets the node children of the selected node.
        /// </summary>
        /// <param name="selectedNode">The selected node.</param>
        private void GetNodeChildren(List<Node> children, Node selectedNode)
        {
            // Same walk as the collection overload, but it starts at the node's children, so the
            // node itself is left out. Example: A with children B (holding C) and D gives B, C, D.
            foreach (Node node in selectedNode.Nodes)
            {
                children.Add(node);
                GetNodeChildren(children, node.Nodes);
            }
        }

        /// <summary>
        /// Gets the parent nodes from a selected node.
        /// </summary>
        /// <param name="selectedNode">The selected node</param>
        /// <param name="parentNodes">List of parent nodes.</param>
        private void GetParentNodes(Node selectedNode, List<Node> parentNodes)
        {
            // Appends ancestors nearest first until a top-level node is reached; a null or
            // top-level node adds nothing. Example: for S in P\F\S the list gets F, then P.
            if (selectedNode != null)
            {
                if (selectedNode.Parent != null)
                {
                    parentNodes.Add(selectedNode.Parent);
                    GetParentNodes(selectedNode.Parent, parentNodes);
                }
            }
        }

        /// <summary>
        /// Deletes the node.
        /// </summary>
        /// <param name="selectedNode">The selected node.</param>
        private void DeleteNode(Node selectedNode)
        {
            // Uses the collection overload on the node's children, then adds the node itself last,
            // so descendants are handled before the node.
            List<Node> children = new List<Node>();
            GetNodeChildren(children, selectedNode.Nodes);
            children.Add(selectedNode);
            string currentKey;

            foreach (Node node in children)
            {
                DataNode.NodeType nodeType = GetNodeType(node);
                // Only data screens have a window in the main window; folders and projects exist
                // only in the tree, and the caller removes the tree nodes after this returns.
                if (nodeType == DataNode.NodeType.Node)
                {
                    currentKey = node.Key as string;
                    mainWindowRef.DeleteUserWindow(currentKey);
                }
            }
        }

        /// <summary>
        /// Gets the node icon image.
        /// </summary>
        /// <param name="nodeType">Type of the node.</param>
        /// <param name="screenEnable">if set to <c>true</c> [screen enable].</param>
        private Image GetNodeIconImage(DataNode.NodeType nodeType, bool screenEnable)
        {
            Image image = null;

            // Only the Node type has an icon; projects, folders and any other type get null. The
            // enabled flag picks image 0 or 1 from imgImages.
            switch (nodeType)
            {
                case DataNode.NodeType.Node:
                    if (screenEnable)
                    {
                        image = this.imgImages.Images[DataScreenIcon];
                    }
                    else
                    {
                        image = this.imgImages.Images[DataDisabledScreenIcon];
                    }
                    break;
            }

            return image;
        }

        /// <summary>
        /// Hooks the events for the projects TreeControl.
        /// </summary>
        private void HookProjectsEvents()
        {
            // AfterLabelEdit validates and forwards renames; MouseDown opens the clicked screen.
            this.projects.AfterLabelEdit += new LabelEditEventHandler(projects_AfterLabelEdit);
            this.projects.MouseDown += new MouseEventHandler(projects_MouseDown);
        }

        /// <summary>
        /// Handles the MouseDown event of the projects control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
        private void projects_MouseDown(object sender, MouseEventArgs e)
        {
            Node selectedNode;
            DataNode.NodeType nodeType;
            string currentNodeKey;
            
            // Hit-tests the click position, so this runs for any mouse button and on a node that
            // is not yet selected. Clicks on empty space or on folders and projects do nothing.
            selectedNode = this.projects.GetNodeAt(e.X, e.Y);
            if (selectedNode != null)
            {
                nodeType = GetNodeType(selectedNode);
                if (nodeType == DataNode.NodeType.Node)
                {
                    // The node key is the same key the screen was created with in the main window.
                    mainWindowRef.SwitchToUserWindow(selectedNode.Key as string);                   
                }
           }       
        }

        /// <summary>
        /// Checks to see if the node has a duplicate name.
        /// </summary>
        /// <param name="currentNode">currentNode</param>
        /// <returns>It returns true if the node has duplicate name.</returns>
        private bool IsNodeDuplicate(Node currentNode, string newLabel)
        {
            // Scans the collection that holds the node (its siblings, or the top-level projects)
            // and stops at the first other entry whose text equals newLabel, using case-sensitive
            // ordinal comparison. Example: with siblings A, B, C, renaming C (index 2) to A
            // matches at index 0 and returns true, while renaming C to C skips its own index and
            // returns false.
            bool nodeIsDuplicated = false;
            int index = 0;
            int count = 0;
            int currentNodeIndex = 0;

            // gets the parent nodes count and the parent node index
            count = currentNode.ParentNodes.Count;
            currentNodeIndex = currentNode.ParentNodes.IndexOf(currentNode);

            while (index <= (count - 1) && nodeIsDuplicated == false)
            {
                // checks if the nodes are not the same
                if (index != currentNodeIndex)
                {
                    // checks if the nodes have the same name  
                    nodeIsDuplicated = currentNode.ParentNodes[index].Text.Equals(newLabel);
                }

                index++;
            }

            return nodeIsDuplicated;
        }

        /// <summary>
        /// Gets the duplicate node count.
        /// </summary>
        /// <param name="selectedNode">The selected node.</param>
        /// <returns>number of children with the given name.</returns>
        private int GetDuplicateCount(Node selectedNode, string newLabel)
        {
            // Counts direct children of selectedNode whose text equals newLabel exactly,
            // case-sensitive; grandchildren are not looked at, and a node without children gives
            // 0.
            int duplicateCount = 0;
            foreach (Node n in selectedNode.Nodes)
            {
                if (n.Text.Equals(newLabel))
                {
                    duplicateCount++;
                }
            }

            return duplicateCount;
        }
       
        /// <summary>
        /// Inner routine for handling a node text change.
        /// </summary>
        /// <param name="e">The <see cref="Crownwood.DotNetMagic.Controls.LabelEditEventArgs"/> instance containing the event data.</param>
        private void AfterNodeRename(LabelEditEventArgs e)
        {
            // Only data screens forward the new name to the main window, and only when the key is
            // a string; folders and projects are renamed in the tree alone.
            DataNode.NodeType nodeType = GetNodeType(e.Node);
            string currentKey;

            switch (nodeType)
            {
                case DataNode.NodeType.Node:
                    currentKey = e.Node.Key as string;
                    if (currentKey != null)
                    {
                        mainWindowRef.RenameDataScreen(currentKey, e.Label);
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Adds the new data screen.
        /// </summary>
        /// <param name="selectedNode">The current selected node.</param>
        /// <param name="editName">if set to <c>true</c> starts editing the name.</param>
        private void AddDataScreen(Node selectedNode, bool editName)
        {
            // The suffix is the number of children before the new one is added. Example: a folder
            // with two children gets the strNewDataScreen text followed by (2).
            int count = selectedNode.Nodes.Count;
            string key;

            // createss a new node!
            Node dataScreen = new Node(localRes.GetString("strNewDataScreen") + " (" + count.ToString(CultureInfo.CurrentCulture) + ")");

            // sets the image
            dataScreen.Image = GetNodeIconImage(DataNode.NodeType.Node, true);

            // uses a unique key
            dataScreen.Key = Utensils.GetUniqueKey();
            // The key from Utensils.GetUniqueKey is also passed to CreateDataScreen below and ties
            // the node to its window for later calls to the main window.
            dataScreen.Tag = new WorkspaceExplorerInfo(DataNode.NodeType.Node);

            // adds
            selectedNode.Nodes.Add(dataScreen);

            // passes the information to the main window
            mainWindowRef.CreateDataScreen(dataScreen.Key as string, dataScreen.Text);

            // expands
            selectedNode.Expand();

            // starts editing
            if (editName)
            {
                // The parent is deselected and the new node selected before BeginEdit. The label
                // edit that follows then applies to the new screen, and through
                // projects_AfterLabelEdit the chosen name reaches the main window.
                selectedNode.Deselect();
                dataScreen.Select();
                dataScreen.BeginEdit();
            }
        }

        /// <summary>
        /// Adds the new project.
        /// </summary>
        private void AddNewProject()
        {
            Node projectNode;
            // The suffix is the number of projects before this one. Example: with one project in
            // the tree, the new one is the strNewProject text followed by (1).
            string count = projects.Nodes.Count.ToString(CultureInfo.CurrentCulture);

            projectNode = new Node(localRes.GetString("strNewProject") + " (" + count + ")");
            // Projects get the Root type and no icon; the Root type is what IsThereADefaultProject
            // looks for.
            projectNode.Tag = new WorkspaceExplorerInfo(DataNode.NodeType.Root);
            projectNode.Key = Utensils.GetUniqueKey();

            // adds
            projects.Nodes.Add(projectNode);
        }

        /// <summary>
        /// Gets the node level.
        /// </summary>
        /// <param name="fullPath">The full path.</param>
        /// <param name="separatorString">The separator string.</param>
        private int GetNodeLevel(string fullPath, string separatorString)
        {
            string[] levels;
            int index;
            // Depth is the number of separators in the path: Project\Folder\Screen splits into
            // three parts and gives 2, and a top-level Project gives 0. A node text that itself
            // contains a backslash adds one level per backslash.
            levels = fullPath.Split(new string[] { separatorString }, StringSplitOptions.None);
            index = levels.Length - 1;

            return index;
        }

        /// <summary>
        /// Determines whether a path resolves to a location inside the given folder.
        /// </summary>
        /// <param name="folder">The base folder.</param>
        /// <param name="path">The path to check.</param>
        private static bool IsPathInsideFolder(string folder, string path)
        {
            // Both paths go through Path.GetFullPath, which resolves . and .. segments, and the
            // folder gets exactly one trailing separator so a sibling folder whose name only
            // starts with the same text is not matched. Example: folder C:\App and file
            // C:\App\..\x.scr resolve to C:\App\ and C:\x.scr, giving false, while C:\App\x.scr
            // gives true. Case is ignored.
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }
        
        /// <summary>
        /// Gets the nodes to save.
        /// </summary>
        /// <param name="selectedNode">The currentNode.</param>
        private void GetNodesToSave(Node selectedNode, List<SerializableWorkspace.PersistingNode> persistingNodes)
        {
            SerializableWorkspace.PersistingNode node;
            DataNode.NodeType nodeType;
            WorkspaceExplorerInfo currentNodeInfo;

            // Appends each child, then recurses into it before the next child, so every parent
            // precedes its descendants; LoadPersistingNodes and ImportNodes depend on that order.
            foreach (Node currentNode in selectedNode.Nodes)
            {
                currentNodeInfo = (WorkspaceExplorerInfo)currentNode.Tag;
                nodeType = currentNodeInfo.NodeType;

                // Disabled is stored as the negation of ScreenEnable. The level comes from the
                // node's FullPath, so it is absolute within the tree.
                node = new SerializableWorkspace.PersistingNode(currentNode.Text, currentNode.Key as string, GetNodeLevel(currentNode.FullPath, TreeLevelSeparator), currentNode.Expanded, nodeType, currentNodeInfo.ScreenFilename, !currentNodeInfo.ScreenEnable);
                persistingNodes.Add(node);

                GetNodesToSave(currentNode, persistingNodes);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the local res.
        /// </summary>
        /// <value>The local res.</value>
        public ResourceManager LocalRes
        {
            get
            {
                return localRes;
            }
            set
            {
                localRes = value;
            }
        }

        /// <summary>
        /// Gets the nodes to export.
        /// </summary>
        /// <value>The nodes to export.</value>
        public List<Node> NodesToExport
        {
            get
            {
                // Returns the list itself, so callers see the same clones that
                // UpdateWorkspaceExportScreenFilename edits.
                return nodesToExport;
            }
        }

        #endregion
        
        #region Event Handlers     

        /// <summary>
        /// Handles the <see cref="E:AfterLabelEdit"/> event of the projects control.
        /// </summary>
        /// <param name="tc">The <see cref="Crownwood.DotNetMagic.Controls.TreeControl"/> instance containing the event data.</param>
        /// <param name="e">The <see cref="Crownwood.DotNetMagic.Controls.LabelEditEventArgs"/> instance containing the event data.</param>
        void projects_AfterLabelEdit(TreeControl tc, LabelEditEventArgs e)
        {
            string message;
            string strTitle;
            string nodeType;
            // Runs after the user finishes typing and does nothing when no node is selected. The
            // add handlers select the new node before BeginEdit so that this check passes.
            if (projects.SelectedNode != null)
            {
                if (e.Label.Length == 0)
                {
                    // An empty name is refused by putting the current text back into the event.
                    e.Label = e.Node.Text;
                }
                else
                {
                    // Duplicates are checked against the node's siblings only, so the same name
                    // may appear under different parents.
                    if (IsNodeDuplicate(e.Node, e.Label))
                    {
                        // The message names the kind of node: strRenamingError5 for a project,
                        // strRenamingError6 for anything else.
                        nodeType = (e.Node.Tag as WorkspaceExplorerInfo).NodeType == DataNode.NodeType.Root ? localRes.GetString("strRenamingError5") : localRes.GetString("strRenamingError6");
                        message = localRes.GetString("strRenamingError1") + " " + e.Node.Text + ":  " + localRes.GetString("strRenamingError2") + " " + nodeType + " " + localRes.GetString("strRenamingError3");
                        strTitle = localRes.GetString("strRenamingError4");
                        MessageBox.Show(message,strTitle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2);
                        // The label reverts and editing is restarted so the user can type another
                        // name.
                        e.Label = e.Node.Text;  
                        e.Node.BeginEdit();                  
                    }
                    else
                    {
                        // Only a non-empty name that no sibling has reaches the main window.
                        AfterNodeRename(e);
                    }
                }                               
            }
        }

        /// <summary>
        /// Handles the Opening event of the cmnuWorkspaceExplorerNode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        private void cmnuWorkspaceExplorerNode_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DataNode.NodeType nodeType;
            WorkspaceExplorerInfo workspaceExplorerInfo;

            // With no selection, the items keep the state from the last opening.
            if (projects.SelectedNode != null)
            {                
                nodeType = GetNodeType(projects.SelectedNode);
                workspaceExplorerInfo = projects.SelectedNode.Tag as WorkspaceExplorerInfo;
                // Only a data screen can be enabled or disabled; the caption shows the action
                // opposite to the current ScreenEnable.
                disableToolStripMenuItem.Enabled = nodeType == DataNode.NodeType.Node;
                disableToolStripMenuItem.Text = workspaceExplorerInfo.ScreenEnable ? DisableSymbols : EnableSymbols;
                // Projects allow child folders, data screens and imports but no siblings; data
                // screens allow none of these; folders and any other type allow all four. Delete,
                // Rename and Export are not touched here.
                switch (nodeType)
                {
                    case DataNode.NodeType.Root:
                        tsmnuAddSiblingNode.Enabled = false;
                        tsmnuAddChildNode.Enabled = true;
                        tsmnuAddDataScreen.Enabled = true;
                        tsmnuImport.Enabled = true;
                        break;
                    case DataNode.NodeType.Node:
                        tsmnuAddSiblingNode.Enabled = false;
                        tsmnuAddChildNode.Enabled = false;
                        tsmnuAddDataScreen.Enabled = false;
                        tsmnuImport.Enabled = false;                        
                        break;
                    default:
                        tsmnuAddSiblingNode.Enabled = true;
                        tsmnuAddChildNode.Enabled = true;
                        tsmnuAddDataScreen.Enabled = true;
                        tsmnuImport.Enabled = true;                        
                        break;
                }
            }            
        }

        /// <summary>
        /// Handles the Click event of the tsmnuNewProject control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuNewProject_Click(object sender, EventArgs e)
        {
            // The new project is the last top-level node, so GetLastNode selects it.
            AddNewProject();
            projects.Nodes.GetLastNode().Select();


            // Editing starts only when the handler gets event arguments; a call with null e adds
            // and selects the project without opening the name editor.
            if (e != null)
            {
                projects.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Handles the Click event of the tsmnuExpandAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuExpandAll_Click(object sender, EventArgs e)
        {
            projects.ExpandAll();
        }

        /// <summary>
        /// Handles the Click event of the tsmnuCollapseAll control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuCollapseAll_Click(object sender, EventArgs e)
        {
            projects.CollapseAll();
        }

        /// <summary>
        /// Handles the Click event of the tsmnuAddDataScreen control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuAddDataScreen_Click(object sender, EventArgs e)
        {
            if (projects.SelectedNode != null)
            {
                AddDataScreen(projects.SelectedNode, true);
            }
        }

        /// <summary>
        /// Handles the Click event of the tsmnuAddChildNode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuAddChildNode_Click(object sender, EventArgs e)
        {
            if (projects.SelectedNode != null)
            {
                // The suffix is the child count before adding, as in AddDataScreen. The new node
                // is a Folder with a fresh key and is selected so projects_AfterLabelEdit handles
                // the rename.
                int count = projects.SelectedNode.Nodes.Count;
                Node childNode = new Node(localRes.GetString("strNewNode") + " (" + count.ToString(CultureInfo.CurrentCulture) + ")");
                childNode.Tag = new WorkspaceExplorerInfo(DataNode.NodeType.Folder);
                childNode.Key = Utensils.GetUniqueKey();

                projects.SelectedNode.Nodes.Add(childNode);
                projects.SelectedNode.Expand();
                projects.SelectedNode.Deselect();
                childNode.Select();

                childNode.BeginEdit();
            }
        }

        /// <summary>
        /// Handles the Click event of the tsmnuAddSiblingNode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuAddSiblingNode_Click(object sender, EventArgs e)
        {
            if (projects.SelectedNode != null)
            {
                NodeCollection parentNodes;
                Node siblingNode;
                int index;
                int count;


                // ParentNodes is the collection holding the selected node, either its parent's
                // children or the top-level projects.
                parentNodes = projects.SelectedNode.ParentNodes;
                index = parentNodes.IndexOf(projects.SelectedNode);
                count = projects.SelectedNode.ParentNodes.Count;
                // The suffix is the number of siblings before adding. Example: a selected folder
                // at index 1 of three siblings gives the suffix (3), and the new node is inserted
                // at index 2, right after it.
                siblingNode = new Node(localRes.GetString("strNewNode") + " (" + count.ToString(CultureInfo.CurrentCulture) + ")");
                siblingNode.Tag = new WorkspaceExplorerInfo(DataNode.NodeType.Folder);
                siblingNode.Key = Utensils.GetUniqueKey();


                parentNodes.Insert(index + 1, siblingNode);
                projects.SelectedNode.Deselect();
                siblingNode.Select();
                projects.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Handles the Click event of the tsmnuDeleteNode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuDeleteNode_Click(object sender, EventArgs e)
        {
            string message;
            string strTitle;
            DialogResult result;
            DataNode.NodeType nodeType;

            if (projects.SelectedNode != null)
            {
                // Projects and other nodes get different confirmation texts; both show the node's
                // name in quotes.
                nodeType = GetNodeType(projects.SelectedNode);
                if (nodeType == DataNode.NodeType.Root)
                {
                    message = localRes.GetString("strConfirmProjectDelete1") + " '" + projects.SelectedNode.Text + "' " + localRes.GetString("strConfirmProjectDelete2");
                    strTitle = localRes.GetString("strConfirmProjectDelete3");
                }
                else
                {
                    message = localRes.GetString("strConfirmNodeDelete1") + " '" + projects.SelectedNode.Text + "' " + localRes.GetString("strConfirmNodeDelete2");
                    strTitle = localRes.GetString("strConfirmNodeDelete3");
                }


                // Button2 (No) is the default, so pressing Enter keeps the node.
                result = MessageBox.Show(message, strTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                if (result == DialogResult.Yes)
                {
                    // Windows for the data screens in the subtree are deleted through the main
                    // window first. Then the node and its subtree are removed from the collection
                    // that holds it.
                    DeleteNode(projects.SelectedNode);
                    projects.SelectedNode.ParentNodes.Remove(projects.SelectedNode);
                }
            }
        }

        /// <summary>
        /// Handles the Click event of the tsmnuRenameNode control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuRenameNode_Click(object sender, EventArgs e)
        {
            if (projects.SelectedNode != null)
            {
                projects.SelectedNode.BeginEdit();
            }
        }

        /// <summary>
        /// Handles the Click event of the tsmnuExport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuExport_Click(object sender, EventArgs e)
        {
            // Clones from a previous export are dropped first because GetExportNodes only appends.
            // The main window is called after the list is filled.
            nodesToExport.Clear();
            GetExportNodes(projects.SelectedNode);            
            mainWindowRef.ExportNodes();
        }

        /// <summary>
        /// Handles the Click event of the tsmnuImport control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuImport_Click(object sender, EventArgs e)
        {
            // The main window handles the import; Import later attaches the nodes under the node
            // selected at that time.
            mainWindowRef.ImportNodes();
        }

        /// <summary>
        /// Handles the Click event of the tsmnuEnable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void tsmnuEnable_Click(object sender, EventArgs e)
        {
            Crownwood.DotNetMagic.Controls.Node selectedNode = this.projects.SelectedNode;
            bool screenEnable;
            ToolStripDropDownItem dropDownItem;
            WorkspaceExplorerInfo workspaceExplorerInfo;
            
            if (selectedNode != null)
            {                
                // The caption decides the direction: Enable means the screen is being switched on,
                // and anything else means off. The main window is told first, then the caption,
                // icon and ScreenEnable are flipped here.
                dropDownItem = sender as ToolStripDropDownItem;
                screenEnable = dropDownItem.Text.Equals(WorkspaceExplorer.EnableSymbols);

                mainWindowRef.EnableSymbols(selectedNode.Key as string, screenEnable);

                workspaceExplorerInfo = selectedNode.Tag as WorkspaceExplorerInfo;

                if (screenEnable)
                {
                    dropDownItem.Text = WorkspaceExplorer.DisableSymbols;
                    mainWindowRef.EnableCommandSet(selectedNode.Key as string, true);
                    workspaceExplorerInfo.ScreenEnable = true;
                    // In run mode the running symbols are switched on too and the node gets the
                    // Execute icon; otherwise it gets Chart. These icons come from localRes, not
                    // imgImages.
                    if (mainWindowRef.GetCurrentState() == Global.WindowState.Run)
                    {                        
                        mainWindowRef.EnableRunningSymbols(selectedNode.Key as string, true);
                        selectedNode.Image = (Bitmap)localRes.GetObject("Execute");
                    }
                    else
                    {
                        selectedNode.Image = (Bitmap)localRes.GetObject("Chart");
                    }
                }
                else
                {                    
                    // A disabled screen shows ChartDisabled whatever the mode; running symbols are
                    // switched off only in run mode.
                    selectedNode.Image = (Bitmap)localRes.GetObject("ChartDisabled");
                    dropDownItem.Text = WorkspaceExplorer.EnableSymbols;
                    mainWindowRef.EnableCommandSet(selectedNode.Key as string, false);
                    workspaceExplorerInfo.ScreenEnable = false;                    
                    if (mainWindowRef.GetCurrentState() == Global.WindowState.Run)
                    {
                        mainWindowRef.EnableRunningSymbols(selectedNode.Key as string, false);
                    }
                }
            }
        }

        #endregion

        #region Serialization  

        /// <summary>
        /// Saves the specified workspace explorer.
        /// </summary>
        /// <param name="value">The serializable layout information.</param>
        private void SaveWorkspaceExplorer(SerializableLayout value)
        {
            // Produces the same flat, parent-first list as GetNodesToSave, starting from each
            // top-level node. Example: project P holding folder F with screen S, then screen T
            // directly under P, gives P 0, F 1, S 2, T 1.
            List<SerializableWorkspace.PersistingNode> persistingNodes = new List<SerializableWorkspace.PersistingNode>();
            SerializableWorkspace.PersistingNode node;
            SerializableWorkspace workspace = new SerializableWorkspace();
            // Symbol files come from the main window and are saved alongside the nodes.
            workspace.SymbolFiles = this.mainWindowRef.GetSymbolFiles();

            DataNode.NodeType nodeType;
            WorkspaceExplorerInfo currentNodeInfo;

            foreach (Node currentNode in projects.Nodes)
            {
                currentNodeInfo = (WorkspaceExplorerInfo)currentNode.Tag;
                nodeType = currentNodeInfo.NodeType;
                
                node = new SerializableWorkspace.PersistingNode(currentNode.Text, currentNode.Key as string, GetNodeLevel(currentNode.FullPath, TreeLevelSeparator), currentNode.Expanded, nodeType, currentNodeInfo.ScreenFilename, !currentNodeInfo.ScreenEnable);
                persistingNodes.Add(node);

                GetNodesToSave(currentNode, persistingNodes);
            }

            workspace.PersistingNodes = persistingNodes;
            value.SerializableWorkspaceValue = workspace;
            // The explorer's Guid is written as a string; LoadExplorer reads it back.
            value.SerializableWorkspaceValue.Guid = this.Guid.ToString();
            
        }

        /// <summary>
        /// Creates the node from persisted info.
        /// </summary>
        /// <param name="persistedNode">The persisted node.</param>
        /// <param name="generateNewKey">if set to <c>true</c> [generate new key].</param>
        private Node CreateNodeFromPersistedInfo(SerializableWorkspace.PersistingNode persistedNode, bool generateNewKey, string layoutFilepath)
        {
            // When generateNewKey is true, as in imports, the node gets a fresh key from
            // Utensils.GetUniqueKey instead of the saved one; loads keep the saved key.
            Node newNode = new Node(persistedNode.Name);
            newNode.Key = generateNewKey ? Utensils.GetUniqueKey() : persistedNode.Key;
            
            // The info keeps the saved key as OriginalNodeKey whichever key the node gets, and
            // that is what GetNewDataScreenKey matches on. Data screens start with LoadFromFile
            // set and are read from layoutFilepath when first opened.
            WorkspaceExplorerInfo workspaceExplorerInfo = new WorkspaceExplorerInfo(persistedNode, persistedNode.Key, layoutFilepath);
            newNode.Tag = workspaceExplorerInfo;
            
            newNode.Expanded = persistedNode.Expanded;
            // Only data screens get an icon, chosen from ScreenEnable as restored from Disabled.
            if (persistedNode.Type == DataNode.NodeType.Node)
            {
                newNode.Image = GetNodeIconImage(persistedNode.Type, workspaceExplorerInfo.ScreenEnable);
            }
            return newNode;
        }

        /// <summary>
        /// Loads the persisting nodes.
        /// </summary>
        /// <param name="persistingNodes">The persisting nodes.</param>
        /// <param name="workspaceExplorer">The workspace explorer.</param>
        private void LoadPersistingNodes(List<SerializableWorkspace.PersistingNode> persistingNodes, TreeControl workspaceExplorer, string layoutFilepath)
        {
            // nodesLevel acts as a stack of the latest node per level: a node at level L is
            // attached under nodesLevel[L - 1] and then inserted at index L. Example: P 0, F 1, S
            // 2, T 1 gives [P], [P,F], [P,F,S], then T goes under nodesLevel[0] = P and the list
            // becomes [P,T,F,S], so a following level-2 node lands under T.
            int currentLevel = 0;
            List<Crownwood.DotNetMagic.Controls.Node> nodesLevel = new List<Node>();
            Node newNode;

            foreach (SerializableWorkspace.PersistingNode node in persistingNodes)
            {
                if (node.Level >= currentLevel)
                {
                    currentLevel = node.Level;
                    // Capacity only reserves room and adds no entries, so the lookup and Insert
                    // still need L to be at most the list's count. That holds when each level is
                    // at most one deeper than the one before, as GetNodesToSave produces. A jump
                    // such as 0 to 2 throws ArgumentOutOfRangeException.
                    nodesLevel.Capacity = ((currentLevel + 1) > nodesLevel.Capacity) ? (currentLevel + 1) : nodesLevel.Capacity;
                }

                if (node.Level == 0)
                {
                    newNode = CreateNodeFromPersistedInfo(node, false, layoutFilepath);
                    // Nodes.Add returns the added node, which is pushed onto the level stack.
                    nodesLevel.Insert(node.Level, workspaceExplorer.Nodes.Add(newNode));
                }
                else
                {
                    // The parent is looked up again by key in the tree, so keys must be unique
                    // among the nodes already loaded.
                    Node lastNode = workspaceExplorer.GetNodeFromKey(nodesLevel[node.Level - 1].Key as string);
                    nodesLevel.Insert(node.Level, lastNode.Nodes.Add(CreateNodeFromPersistedInfo(node, false, layoutFilepath)));
                }
            }
        }

        /// <summary>
        /// Determines whether this instance is there a default project.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is there a default project; otherwise, <c>false</c>.
        /// </returns>
        private bool IsThereADefaultProject()
        {
            // True as soon as any top-level node has the Root type; an empty tree gives false.
            WorkspaceExplorerInfo workspaceExplorerInfo;
            bool defaultProject = false;

            foreach (Node node in projects.Nodes)
            {
                workspaceExplorerInfo = node.Tag as WorkspaceExplorerInfo;
                if (workspaceExplorerInfo.NodeType == DataNode.NodeType.Root)
                {
                    defaultProject = true;
                    break;
                }
            }
            return defaultProject;
        }

        /// <summary>
        /// Imports the nodes from a file into the Workspace Explorer.
        /// </summary>
        /// <param name="persistingNodes">The persisting nodes.</param>
        /// <param name="selectedNode">The selected node.</param>
        /// <param name="layoutFilepath">The layout filepath.</param>
        /// <returns>The nodes imported</returns>
        private List<Node> ImportNodes(List<SerializableWorkspace.PersistingNode> persistingNodes, Node selectedNode, string layoutFilepath)
        {
            // Works like LoadPersistingNodes, but attaches level-0 records under selectedNode
            // instead of at the top. It also gives every node a new key and records each created
            // node in importedNodes.
            int currentLevel = 0;
            List<Crownwood.DotNetMagic.Controls.Node> nodesLevel = new List<Node>();
            importedNodes = new List<Node>();
            Node newNode;

            // for each persisted node!
            foreach (SerializableWorkspace.PersistingNode node in persistingNodes)
            {
                // level validation!
                if (node.Level >= currentLevel)
                {
                    currentLevel = node.Level;
                    nodesLevel.Capacity = ((currentLevel + 1) > nodesLevel.Capacity) ? (currentLevel + 1) : nodesLevel.Capacity;
                }

                //root project!!
                if (node.Level == 0)
                {
                    newNode = CreateNodeFromPersistedInfo(node, true, layoutFilepath);                    
                    this.importedNodes.Add(newNode);
                    nodesLevel.Insert(node.Level, selectedNode.Nodes.Add(newNode));
                }
                else
                {
                    // The parent is found by key in projects, which works because the level-0
                    // nodes were added under selectedNode, a node of that tree.
                    Node lastNode = projects.GetNodeFromKey(nodesLevel[node.Level - 1].Key as string);
                    newNode = CreateNodeFromPersistedInfo(node, true, layoutFilepath);
                    this.importedNodes.Add(newNode);
                    nodesLevel.Insert(node.Level, lastNode.Nodes.Add(newNode));
                }
            }

            // expand all!
            selectedNode.ExpandAll();

            // Returns the level stack, not importedNodes; its first entry is the last level-0 node
            // added, which Import checks for a name clash.
            return nodesLevel;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns the new key given on import to the node whose key in the imported file was
        /// originalKey, or an empty string when none matches; with several matches the last one
        /// wins. It needs a prior import, since importedNodes is only created by ImportNodes.
        /// </summary>
        public string GetNewDataScreenKey(string originalKey)
        { 
            string newKey = string.Empty;
            WorkspaceExplorerInfo workspaceExplorerInfo;

            foreach (Node node in this.importedNodes)
            {
                workspaceExplorerInfo = node.Tag as WorkspaceExplorerInfo;
                if (workspaceExplorerInfo.OriginalNodeKey.Equals(originalKey))
                {
                    newKey = node.Key as string;
                }
            }

            return newKey;
        }

        /// <summary>
        /// Clears this instance.
        /// </summary>
        public void Clear()
        {
            // Removes every node but leaves nodesToExport and importedNodes as they were.
            projects.Nodes.Clear();
        }

        /// <summary>
        /// Adds a project with one data screen that is not put into edit mode. Nodes[0] is the new
        /// project only when the tree was empty before the call.
        /// </summary>
        public void AddDefaultProject()
        {
            // adds a new project!
            AddNewProject();
            projects.Nodes[0].Select();
            AddDataScreen(projects.SelectedNode,false);
        }

        /// <summary>
        /// Saves the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Save(SerializableLayout value)
        {
            SaveWorkspaceExplorer(value);
        }

        /// <summary>
        /// Loads the explorer.
        /// </summary>
        /// <param name="value">The value.</param>
        public void LoadExplorer(SerializableLayout value, SandDockManager manager)
        {
            // The tree is cleared first, so a load replaces rather than merges. Nodes record
            // SerializableLayout.LayoutFilepath as the archive to read their screens from later.
            this.projects.Nodes.Clear();
            LoadPersistingNodes(value.SerializableWorkspaceValue.PersistingNodes, projects, SerializableLayout.LayoutFilepath);
            // A layout without a Root project, including an empty one, gets a new project with any
            // loaded top-level nodes under it.
            ResetToDefaultProject();

            // how to know if the project is the right one.
            if (value.SerializableWorkspaceValue.Guid != null)
            {
                // A saved Guid is restored onto the window; only when none was saved is the first
                // project expanded.
                this.Guid = new Guid(value.SerializableWorkspaceValue.Guid);
            }
            else
            {
                // expand all project nodes by default!
                if (this.projects.Nodes.Count > 0)
                {
                    projects.Nodes[0].ExpandAll();
                }
            }

            // The SandDock manager is assigned last, after the tree is built.
            this.Manager = manager;
        }
       
        /// <summary>
        /// Imports the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void Import(SerializableLayout value)
        {
            // ImportNodes adds under projects.SelectedNode, so a node must be selected.
            List<Node> importedNodes = ImportNodes(value.SerializableWorkspaceValue.PersistingNodes, projects.SelectedNode, SerializableLayout.LayoutFilepath);

            // resolve names conflict                       
            if (importedNodes.Count > 0)
            {
                // Only the first entry of the returned level stack is renamed on a clash with its
                // new siblings.
                ValidateUniqueName(importedNodes[0]);
            }
        }

        public void UpdateWorkspaceNodeScreenFilename(string nodeKey, string screenFilename)
        {
            // An unknown key is ignored.
            Node node = this.projects.GetNodeFromKey(nodeKey);
            if (node != null)
            {
                WorkspaceExplorerInfo info = node.Tag as WorkspaceExplorerInfo;
                info.ScreenFilename = screenFilename;
            }
        }

        /// <summary>
        /// Sets the state.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public void SetState(bool enabled)
        {
            // main
            this.cmnuWorkspaceExplorerClient.Items[0].Enabled = enabled;

            // context menu
            this.cmnuWorkspaceExplorerNode.Items[0].Enabled = enabled;
            // Positions follow the order in InitializeComponent: client item 0 is New Project, and
            // node items 0, 2, 3, 6 and 7 are New, Export, Import, Delete and Rename. Separators
            // sit at 1 and 4, and Disable at 5 is left alone. cmnuWorkspaceExplorerNode_Opening
            // recalculates Import each time the menu opens.
            this.cmnuWorkspaceExplorerNode.Items[2].Enabled = enabled;
            this.cmnuWorkspaceExplorerNode.Items[3].Enabled = enabled;
            this.cmnuWorkspaceExplorerNode.Items[6].Enabled = enabled;
            this.cmnuWorkspaceExplorerNode.Items[7].Enabled = enabled;
        }

        /// <summary>
        /// Saves the unloaded data screens.
        /// </summary>
        /// <param name="currentZipFile">The current zip file.</param>
        /// <param name="previousWorkspaceFilepath">The previous workspace filepath.</param>
        public void SaveUnloadedDataScreens(Zip currentZipFile, string previousWorkspaceFilepath)
        {
            WorkspaceExplorerInfo workspaceExplorerInfo;
            // Data screens whose windows were never built (LoadFromFile) exist only in the
            // previous archive. Each one is extracted next to the program's entry assembly, and
            // that extracted file is added to currentZipFile.
            string backupDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string entryFile;
            Zip unloadedZipFile = new Zip();
            unloadedZipFile.ArchiveFile = previousWorkspaceFilepath;
            List<Node> nodes = new List<Node>();
            // The walk covers every node including projects; LoadFromFile filters out screens that
            // are already windows.
            GetNodeChildren(nodes, this.projects.Nodes);
            foreach (Node n in nodes)
            {
                workspaceExplorerInfo = n.Tag as WorkspaceExplorerInfo;
                if (workspaceExplorerInfo.LoadFromFile)
                {
                    entryFile = backupDir + Path.DirectorySeparatorChar + workspaceExplorerInfo.ScreenFilename;
                    // Screen file names that resolve outside the program folder, for example
                    // through .. segments, are skipped instead of extracted.
                    if (!IsPathInsideFolder(backupDir, entryFile))
                    {
                        continue;
                    }

                    unloadedZipFile.ExtractToPath = backupDir;
                    unloadedZipFile.Extract(workspaceExplorerInfo.ScreenFilename);
                    
                    currentZipFile.IncludeFiles(entryFile);                    
                }                
            }
            // Reset clears the helper Zip's state after the loop.
            unloadedZipFile.Reset();
        }

        /// <summary>
        /// Exports the unloaded data screens.
        /// </summary>
        /// <param name="currentZipFile">The current zip file.</param>
        /// <param name="previousWorkspaceFilepath">The previous workspace filepath.</param>
        public void ExportUnloadedDataScreens(Zip currentZipFile, string previousWorkspaceFilepath)
        {
            WorkspaceExplorerInfo workspaceExplorerInfo;
            string backupDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string entryFile;
            Zip unloadedZipFile = new Zip();
            unloadedZipFile.ArchiveFile = previousWorkspaceFilepath;
            List<Node> nodes = new List<Node>();
            GetNodeChildren(nodes, this.projects.Nodes);
            foreach (Node n in nodes)
            {
                workspaceExplorerInfo = n.Tag as WorkspaceExplorerInfo;
                // Same as SaveUnloadedDataScreens, but limited to nodes that GetExportNodes marked
                // with Export. The flag is cleared after each copy, so the next export starts
                // unmarked.
                if (workspaceExplorerInfo.LoadFromFile && workspaceExplorerInfo.Export)
                {
                    entryFile = backupDir + Path.DirectorySeparatorChar + workspaceExplorerInfo.ScreenFilename;
                    if (!IsPathInsideFolder(backupDir, entryFile))
                    {
                        continue;
                    }

                    unloadedZipFile.ExtractToPath = backupDir;
                    unloadedZipFile.Extract(workspaceExplorerInfo.ScreenFilename);
                    
                    currentZipFile.IncludeFiles(entryFile);
                    workspaceExplorerInfo.Export = false;
                }
            }
            unloadedZipFile.Reset();
        }

        /// <summary>
        /// Updates the state of the workspace node load from file.
        /// </summary>
        /// <param name="nodeKey">The node key.</param>
        /// <param name="loadFromFile">if set to <c>true</c> [load from file].</param>
        public void UpdateWorkspaceNodeLoadFromFile(string nodeKey, bool loadFromFile)
        {
            // Unknown keys are ignored.
            Node node = this.projects.GetNodeFromKey(nodeKey);
            if (node != null)
            {
                WorkspaceExplorerInfo info = node.Tag as WorkspaceExplorerInfo;
                info.LoadFromFile = loadFromFile;
            }
        }

        public void UpdateWorkspaceExportScreenFilename(string nodeKey, string screenFilename)
        {
            Node node = null;
            // Searches the export clones, not the tree. Clones keep the tree key, so the first
            // clone with nodeKey gets the new file name and the live node is left unchanged.
            foreach (Node n in this.nodesToExport)
            {
                if (n.Key.Equals(nodeKey))
                {
                    node = n;
                    break;
                }
            }

            if (node != null)
            {
                WorkspaceExplorerInfo info = node.Tag as WorkspaceExplorerInfo;
                info.ScreenFilename = screenFilename;
            }
        }

        /// <summary>
        /// Gets the mdi window from file.
        /// </summary>
        /// <param name="nodeKey">The node key.</param>
        public MdiWindow GetMdiWindowFromFile(out string nodeKey)
        {
            WorkspaceExplorerInfo workspaceExplorerInfo;
            Zip newZipFile;
            MdiWindow newMdiWindow;

            // Loads the selected screen from the layout archive recorded when the node was read;
            // SelectedNode must be set.
            Node selectedNode = this.projects.SelectedNode;
            workspaceExplorerInfo = selectedNode.Tag as WorkspaceExplorerInfo;

            newMdiWindow = null;
            nodeKey = null;
            // Nothing is read for screens already built; the result is then null and nodeKey stays
            // null.
            if (workspaceExplorerInfo.LoadFromFile)
            {
                try
                {
                    newZipFile = new Zip();
                    newZipFile.ArchiveFile = workspaceExplorerInfo.LayoutFilepath;
                    newMdiWindow = MdiWindow.LoadFromFile(newZipFile, workspaceExplorerInfo.ScreenFilename, false);
                    nodeKey = selectedNode.Key as string;
                    newZipFile.Reset();
                    // LoadFromFile is cleared only after a successful load, so the screen is read
                    // once. On any exception the window is null and the flag stays set.
                    workspaceExplorerInfo.LoadFromFile = false;
                }
                catch
                {
                    newMdiWindow = null;
                }
            }

            return newMdiWindow;
        }

        /// <summary>
        /// Clears the nodes for a new workspace.
        /// </summary>
        public void New()
        {
            projects.Nodes.Clear();
        }

        /// <summary>
        /// Gets the export screens.
        /// </summary>
        /// <param name="nodesToExport">The nodes to export.</param>
        public List<MdiWindow> GetExportScreens(List<Node> nodesToExport)
        {
            List<MdiWindow> mdiWindowToExport = new List<MdiWindow>();
            WorkspaceExplorerInfo workspaceExplorerInfo;
            MdiWindow mdiWindow;
            
            // Only data screens already built as windows are collected; screens still in the
            // archive are copied by ExportUnloadedDataScreens instead.
            foreach (Node n in nodesToExport)
            {
                workspaceExplorerInfo = n.Tag as WorkspaceExplorerInfo;

                // do not export other types of nodes different than Node
                if (workspaceExplorerInfo.NodeType == DataNode.NodeType.Node && !workspaceExplorerInfo.LoadFromFile)
                {
                    // Looked up by OriginalNodeKey, which CloneNode sets to the live tree key; a
                    // key with no window is skipped.
                    mdiWindow = mainWindowRef.GetMdiWindow((n.Tag as WorkspaceExplorerInfo).OriginalNodeKey);
                    if (mdiWindow != null)
                    {
                        mdiWindowToExport.Add(mdiWindow);
                    }                    
                }
            }

            return mdiWindowToExport;
        }

        /// <summary>
        /// Export the nodes.
        /// </summary>
        /// <param name="value">The serializable layout information.</param>
        public void Export(SerializableLayout value)
        {
            List<SerializableWorkspace.PersistingNode> persistingNodes = new List<SerializableWorkspace.PersistingNode>();
            SerializableWorkspace.PersistingNode node;
            SerializableWorkspace workspace = new SerializableWorkspace();
            workspace.SymbolFiles = this.mainWindowRef.GetSymbolFiles();

            WorkspaceExplorerInfo currentNodeInfo;            
            
            // Levels are written relative to the selected node so the exported subtree starts at
            // level 0. Example: selected P\F has level 1, so its clone, which keeps P\F in
            // NodeFullpath, gets 0 and P\F\S gets 1.
            int parentLevel = GetNodeLevel(this.projects.SelectedNode.FullPath, TreeLevelSeparator);
            int level;

            foreach (Node n in nodesToExport)
            {
                currentNodeInfo = (WorkspaceExplorerInfo)n.Tag;
                level = GetNodeLevel(currentNodeInfo.NodeFullpath, TreeLevelSeparator) - parentLevel;

                // Clones keep the tree key and text, so ImportNodes later records that key as
                // OriginalNodeKey.
                node = new SerializableWorkspace.PersistingNode(n.Text, n.Key as string, level, n.Expanded, currentNodeInfo.NodeType, currentNodeInfo.ScreenFilename, !currentNodeInfo.ScreenEnable);
                persistingNodes.Add(node);
            }            

            workspace.PersistingNodes = persistingNodes;
            value.SerializableWorkspaceValue = workspace;           
        }
        
        /// <summary>
        /// Sets the state of the data screen.
        /// </summary>
        /// <param name="dataScreenKey">The data screen key.</param>
        /// <param name="state">The window state.</param>
        public void SetScreenMode(string dataScreenKey, Global.WindowState state)
        {
            Node node = this.projects.GetNodeFromKey(dataScreenKey);
            WorkspaceExplorerInfo workspaceExplorerInfo;
            if (node != null)
            {
                workspaceExplorerInfo = node.Tag as WorkspaceExplorerInfo;
                // ScreenEnable is refreshed from the main window before the icon is chosen.
                workspaceExplorerInfo.ScreenEnable = mainWindowRef.AreSymbolsEnabled(node.Key as string);
                // Enabled screens show Execute in run mode and Chart otherwise; disabled screens
                // keep whatever icon they have.
                if (state == Global.WindowState.Run)
                {
                    if (workspaceExplorerInfo.ScreenEnable)
                    {
                        node.Image = (Bitmap)localRes.GetObject("Execute");
                    }
                }
                else
                {
                    if (workspaceExplorerInfo.ScreenEnable)
                    {
                        node.Image = (Bitmap)localRes.GetObject("Chart");
                    }
                }
            }
        }

        /// <summary>
        /// Sets the state of the screen.
        /// </summary>
        /// <param name="dataScreenKey">The data screen key.</param>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void EnableScreenIcon(string dataScreenKey, bool enable)
        {
            Node node = this.projects.GetNodeFromKey(dataScreenKey);
            WorkspaceExplorerInfo workspaceExplorerInfo;
            if (node != null)
            {                
                workspaceExplorerInfo = node.Tag as WorkspaceExplorerInfo;

                // Enabling sets the Execute icon in any mode, unlike tsmnuEnable_Click, which uses
                // Chart outside run mode; disabling sets ChartDisabled.
                if (enable)
                {
                    node.Image = (Bitmap)localRes.GetObject("Execute");
                    workspaceExplorerInfo.ScreenEnable = true;
                }
                else
                {                    
                    node.Image = (Bitmap)localRes.GetObject("ChartDisabled");
                    workspaceExplorerInfo.ScreenEnable = false;
                }
            }
        }

        #endregion

        #region Overrides

        protected override void Dispose(bool disposing)
        {
            // components owns the image list and both context menus, which were created with it in
            // InitializeComponent.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer-built layout. The order of the items added to cmnuWorkspaceExplorerNode fixes
        /// the positions SetState uses, and image keys 0 and 1 must stay aligned with
        /// DataScreenIcon and DataDisabledScreenIcon.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WorkspaceExplorer));
            this.imgImages = new System.Windows.Forms.ImageList(this.components);
            this.cmnuWorkspaceExplorerClient = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newProjectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuWorkspaceExplorerNode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmnuAddDataScreen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmnuAddChildNode = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmnuAddSiblingNode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmnuExport = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmnuImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.disableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmnuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.cmnuWorkspaceExplorerClient.SuspendLayout();
            this.cmnuWorkspaceExplorerNode.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgImages
            // 
            this.imgImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgImages.ImageStream")));
            this.imgImages.TransparentColor = System.Drawing.Color.Transparent;
            this.imgImages.Images.SetKeyName(0, "Chart.png");
            this.imgImages.Images.SetKeyName(1, "ChartDisabled.png");
            // 
            // cmnuWorkspaceExplorerClient
            // 
            this.cmnuWorkspaceExplorerClient.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newProjectToolStripMenuItem,
            this.toolStripSeparator1,
            this.expandAllToolStripMenuItem,
            this.collapseAllToolStripMenuItem});
            this.cmnuWorkspaceExplorerClient.Name = "cmnuWorkspaceClient";
            this.cmnuWorkspaceExplorerClient.Size = new System.Drawing.Size(144, 76);
            // 
            // newProjectToolStripMenuItem
            // 
            this.newProjectToolStripMenuItem.Name = "newProjectToolStripMenuItem";
            this.newProjectToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.newProjectToolStripMenuItem.Text = "New Project";
            this.newProjectToolStripMenuItem.Click += new System.EventHandler(this.tsmnuNewProject_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(140, 6);
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            this.expandAllToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.expandAllToolStripMenuItem.Text = "Expand All";
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.tsmnuExpandAll_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            this.collapseAllToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.collapseAllToolStripMenuItem.Text = "Collapse All";
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.tsmnuCollapseAll_Click);
            // 
            // cmnuWorkspaceExplorerNode
            // 
            this.cmnuWorkspaceExplorerNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.toolStripSeparator3,
            this.tsmnuExport,
            this.tsmnuImport,
            this.toolStripSeparator4,
            this.disableToolStripMenuItem,
            this.tsmnuDelete,
            this.tsmnuRename});
            this.cmnuWorkspaceExplorerNode.Name = "cmnuWorkspaceExplorerNode";
            this.cmnuWorkspaceExplorerNode.Size = new System.Drawing.Size(125, 148);
            this.cmnuWorkspaceExplorerNode.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuWorkspaceExplorerNode_Opening);
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmnuAddDataScreen,
            this.toolStripSeparator2,
            this.tsmnuAddChildNode,
            this.tsmnuAddSiblingNode});
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.newToolStripMenuItem.Text = "New";
            // 
            // tsmnuAddDataScreen
            // 
            this.tsmnuAddDataScreen.Name = "tsmnuAddDataScreen";
            this.tsmnuAddDataScreen.Size = new System.Drawing.Size(152, 22);
            this.tsmnuAddDataScreen.Text = "Data Screen";
            this.tsmnuAddDataScreen.Click += new System.EventHandler(this.tsmnuAddDataScreen_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(149, 6);
            // 
            // tsmnuAddChildNode
            // 
            this.tsmnuAddChildNode.Name = "tsmnuAddChildNode";
            this.tsmnuAddChildNode.Size = new System.Drawing.Size(152, 22);
            this.tsmnuAddChildNode.Text = "Child Node";
            this.tsmnuAddChildNode.Click += new System.EventHandler(this.tsmnuAddChildNode_Click);
            // 
            // tsmnuAddSiblingNode
            // 
            this.tsmnuAddSiblingNode.Name = "tsmnuAddSiblingNode";
            this.tsmnuAddSiblingNode.Size = new System.Drawing.Size(152, 22);
            this.tsmnuAddSiblingNode.Text = "Sibling Node";
            this.tsmnuAddSiblingNode.Click += new System.EventHandler(this.tsmnuAddSiblingNode_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(149, 6);
            // 
            // tsmnuExport
            // 
            this.tsmnuExport.Name = "tsmnuExport";
            this.tsmnuExport.Size = new System.Drawing.Size(152, 22);
            this.tsmnuExport.Text = "Export";
            this.tsmnuExport.Click += new System.EventHandler(this.tsmnuExport_Click);
            // 
            // tsmnuImport
            // 
            this.tsmnuImport.Name = "tsmnuImport";
            this.tsmnuImport.Size = new System.Drawing.Size(152, 22);
            this.tsmnuImport.Text = "Import";
            this.tsmnuImport.Click += new System.EventHandler(this.tsmnuImport_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(149, 6);
            // 
            // disableToolStripMenuItem
            // 
            this.disableToolStripMenuItem.Name = "disableToolStripMenuItem";
            this.disableToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.disableToolStripMenuItem.Text = "Disable";
            this.disableToolStripMenuItem.Click += new System.EventHandler(this.tsmnuEnable_Click);
            // 
            // tsmnuDelete
            // 
            this.tsmnuDelete.Name = "tsmnuDelete";
            this.tsmnuDelete.Size = new System.Drawing.Size(152, 22);
            this.tsmnuDelete.Text = "Delete";
            this.tsmnuDelete.Click += new System.EventHandler(this.tsmnuDeleteNode_Click);
            // 
            // tsmnuRename
            // 
            this.tsmnuRename.Name = "tsmnuRename";
            this.tsmnuRename.Size = new System.Drawing.Size(152, 22);
            this.tsmnuRename.Text = "Rename";
            this.tsmnuRename.Click += new System.EventHandler(this.tsmnuRenameNode_Click);
            // 
            // WorkspaceExplorer
            // 
            this.Name = "WorkspaceExplorer";
            this.cmnuWorkspaceExplorerClient.ResumeLayout(false);
            this.cmnuWorkspaceExplorerNode.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region WorkspaceExplorerInfo

        /// <summary>
        /// Per-node state stored in each tree node's Tag; projects, folders and data screens all
        /// carry one.
        /// </summary>
        private class WorkspaceExplorerInfo
        {
            #region Members

            private DataNode.NodeType nodeType;

            /// <summary>
            /// True for a data screen read from a layout whose window has not been built yet;
            /// GetMdiWindowFromFile clears it after loading.
            /// </summary>
            private bool loadFromFile;

            /// <summary>
            /// Set by GetExportNodes on the live node and its clone; ExportUnloadedDataScreens
            /// clears it on the live node.
            /// </summary>
            private bool export;

            /// <summary>
            /// When false, the screen is shown disabled and saved with Disabled set.
            /// </summary>
            private bool screenEnable;

            /// <summary>
            /// Name of the screen's entry in the workspace archive; new nodes start with an empty
            /// string.
            /// </summary>
            private string screenFilename;

            /// <summary>
            /// Filled only on export clones, with the FullPath of the node they were copied from.
            /// </summary>
            private string nodeFullpath;

            /// <summary>
            /// On clones, the key of the live node; on nodes read from a file, the key stored in
            /// that file.
            /// </summary>
            private string originalNodeKey;

            /// <summary>
            /// Archive that GetMdiWindowFromFile opens; set only by the persisted-node constructor
            /// and by Clone.
            /// </summary>
            private string layoutFilepath;
            #endregion

            #region Ctor

            /// <summary>
            /// Initializes a new instance of the <see cref="WorkspaceExplorerInfo"/> class.
            /// </summary>
            /// <param name="nodeType">Type of the node.</param>
            public WorkspaceExplorerInfo(DataNode.NodeType nodeType)
            {
                // Nodes created in the tree start enabled, not loaded from a file and with no file
                // name; NodeFullpath, OriginalNodeKey and LayoutFilepath stay null.
                this.nodeType = nodeType;
                loadFromFile = false;
                screenFilename = "";
                screenEnable = true;
            }

            public WorkspaceExplorerInfo(SerializableWorkspace.PersistingNode persistedNode, string newKey, string layoutFilepath)
            {
                // Only data screens are marked LoadFromFile, since only they have a window to
                // build later; Disabled is stored inverted.
                nodeType = persistedNode.Type;
                screenFilename = persistedNode.ScreenFilename;
                loadFromFile = (persistedNode.Type == DataNode.NodeType.Node ? true : false);
                OriginalNodeKey = persistedNode.Key;
                ScreenEnable = !persistedNode.Disabled;
                this.layoutFilepath = layoutFilepath;
            }

            #endregion

            #region Properties

            public DataNode.NodeType NodeType
            {
                get
                {
                    return nodeType;
                }
                set
                {
                    nodeType = value;
                }
            }

            public bool LoadFromFile
            {
                get
                {
                    return loadFromFile;
                }
                set
                {
                    loadFromFile = value;
                }
            }

            public string ScreenFilename
            {
                get
                {
                    return screenFilename;
                }
                set
                {
                    screenFilename = value;
                }
            }

            public bool Export
            {
                get
                {
                    return export;
                }
                set
                {
                    export = value;
                }
            }

            public string NodeFullpath
            {
                get
                {
                    return nodeFullpath;
                }
                set
                {
                    nodeFullpath = value;
                }
            }

            public string OriginalNodeKey
            {
                get
                {
                    return originalNodeKey;
                }
                set
                {
                    originalNodeKey = value;
                }
            }

            public bool ScreenEnable
            {
                get
                {
                    return screenEnable;
                }
                set
                {
                    screenEnable = value;
                }
            }

            public string LayoutFilepath
            {
                get
                {
                    return layoutFilepath;
                }
                set
                {
                    layoutFilepath = value;
                }
            }

            #endregion

            #region Public Methods

            /// <summary>
            /// Clones the specified value.
            /// </summary>
            /// <param name="value">The value.</param>
            public WorkspaceExplorerInfo Clone(WorkspaceExplorerInfo value)
            {
                // Copies every field except NodeFullpath and OriginalNodeKey, which CloneNode
                // sets; only value is read, not the instance the method is called on.
                WorkspaceExplorerInfo newInfo = new WorkspaceExplorerInfo(value.NodeType);
                newInfo.LoadFromFile = value.LoadFromFile;
                newInfo.Export = value.Export;
                newInfo.ScreenFilename = value.ScreenFilename;
                newInfo.ScreenEnable = value.ScreenEnable;
                newInfo.LayoutFilepath = value.LayoutFilepath;

                return newInfo;
            }

            #endregion        
        }

        #endregion
    }
}
