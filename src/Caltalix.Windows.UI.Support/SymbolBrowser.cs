/*
 * Lists the workspace's symbol files in a two-level tree and rebuilds the whole tree in ShowFiles
 * whenever a file is loaded or removed or the name mask is applied. File nodes are keyed by path,
 * with symbol nodes keyed by symbol key below them. Files come from the open dialog or from a
 * saved layout through Import; filters come from the layout and the mask box, and IsShown decides
 * each symbol. Checks flow both ways: a user's check reaches symbolTree_AfterCheck, which attaches
 * or detaches the symbol, while components set checks through CheckSymbolNode, which raises
 * checkingFromComponent so that handler ignores them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using TD.SandDock;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The docked window that lists the symbol files and their symbols; checking a symbol attaches it
    /// to the component that has the focus, unchecking it detaches it.
    /// </summary>
    public class SymbolBrowser : UserDockableWindow
    {
        private const string WindowTitle = "Symbol Browser";
        private const string FilterName = "Name mask";

        /// <summary>
        /// A symbol must pass every enabled filter to be shown; the name-mask entry is found by its
        /// Name, FilterName, and is created on the first Apply.
        /// </summary>
        private List<Filter> filters = new List<Filter>();
        /// <summary>
        /// Set while checks are changed by code, so symbolTree_AfterCheck returns at once instead
        /// of attaching or detaching symbols again; it also keeps the handler's own Checked
        /// assignments from re-entering it.
        /// </summary>
        private bool checkingFromComponent;
        /// <summary>
        /// Both stay null until SetProgressBarDelegates is called, and until then ShowFiles reports
        /// no progress.
        /// </summary>
        private Action<int> setProgressMax;
        private Action<int> setProgressValue;
        private ResourceManager localRes;
        private Workspace dataWorkspace;
        private bool eventGenerated;

        private System.Windows.Forms.ToolStrip tsSymbolFiles;
        private System.Windows.Forms.ToolStripButton tsbutOpen;
        private System.Windows.Forms.ToolStripButton tsbutRemove;
        // The name mask: symbols whose names match are shown (* and ? as wildcards)
        private System.Windows.Forms.Panel pnlFilter;
        private System.Windows.Forms.Label lblFilter;
        private System.Windows.Forms.TextBox tbFilter;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.TreeView symbolTree;
        private System.Windows.Forms.OpenFileDialog ofdSymbolFile;

        public SymbolBrowser()
        {
            InitializeComponent();
            AllowClose = false;
        }

        public ResourceManager LocalRes
        {
            get { return localRes; }
            set { localRes = value; }
        }

        public Workspace DataWorkspace
        {
            get { return dataWorkspace; }
            set { dataWorkspace = value; }
        }

        // Set when the browser itself caused a data screen's mouse event
        public bool EventGenerated
        {
            get { return eventGenerated; }
            set { eventGenerated = value; }
        }

        public List<Filter> Filters
        {
            get { return filters; }
        }

        public void SetProgressBarDelegates()
        {
            setProgressMax = MainWindow.SelfReference.SetProgressBarMax;
            setProgressValue = MainWindow.SelfReference.SetProgressBarCurrentValue;
        }

        // Read-only in run mode
        public void SetState(bool enabled)
        {
            tsSymbolFiles.Enabled = enabled;
            pnlFilter.Enabled = enabled;
            symbolTree.Enabled = enabled;
        }

        public string GetSymbolBrowserKey(string symbolFilepath, string symbolName)
        {
            return BrowserSymbol.GetKey(symbolFilepath, symbolName);
        }

        // Checks or unchecks a symbol's node; returns whether the browser shows that symbol.
        public bool CheckSymbolNode(string symbolKey, bool check)
        {
            TreeNode node = FindSymbolNode(symbolKey);
            if (node != null && node.Checked != check)
            {
                // The flag is raised around the assignment because setting Checked raises
                // AfterCheck, which would otherwise treat the change as a user's click.
                checkingFromComponent = true;
                node.Checked = check;
                checkingFromComponent = false;
            }
            // False when no node carries the key, for instance when a filter hid the symbol or its
            // file is not loaded.
            return node != null;
        }

        public void SelectSymbolInBrowser(string symbolKey)
        {
            TreeNode node = FindSymbolNode(symbolKey);
            if (node != null)
            {
                symbolTree.SelectedNode = node;
                node.EnsureVisible();
            }
        }

        // A new workspace: no symbol files, no filters.
        public void New()
        {
            // Loops over a copy of the file list because each Remove changes the collection being
            // enumerated.
            foreach (SymbolFile.SymbolFileInfo info in DataWorkspace.SymbolFiles.Files.ToArray())
            {
                DataWorkspace.SymbolFiles.Remove(info.Filepath);
            }
            filters = new List<Filter>();
            tbFilter.Text = string.Empty;
            symbolTree.Nodes.Clear();
        }

        public void LoadSymbolBrowser(SerializableLayout layout, SandDockManager manager, string layoutFilepath)
        {
            // Clears the previous files and filters first, so a layout replaces what was shown
            // rather than merging with it.
            New();
            if (layout.SymbolBrowserGuid != null)
            {
                Guid = new Guid(layout.SymbolBrowserGuid);
            }
            filters = layout.Filters ?? new List<Filter>();
            Filter nameFilter = filters.Find(delegate(Filter filter) { return filter.Name == FilterName; });
            // The box shows the mask only when that filter is enabled; a disabled or absent one
            // leaves it empty.
            tbFilter.Text = nameFilter != null && nameFilter.Enabled ? nameFilter.Mask : string.Empty;
            Import(layout, layoutFilepath);
            Manager = manager;
        }

        // Loads the layout's symbol files that are not loaded yet; one missing at its saved path is looked for beside the layout file.
        public void Import(SerializableLayout layout, string layoutFilepath)
        {
            SymbolFile symbolFiles = layout.SerializableWorkspaceValue == null ? null : layout.SerializableWorkspaceValue.SymbolFiles;
            if (symbolFiles == null)
            {
                return;
            }
            foreach (SymbolFile.SymbolFileInfo info in symbolFiles.Files)
            {
                string filepath = info.Filepath;
                if (!File.Exists(filepath))
                {
                    // Splitting on both separators takes the bare file name even from a path saved
                    // on another system: for a saved path C:\proj\app.elf and a layout in D:\ws,
                    // the file is looked for as D:\ws\app.elf.
                    string[] parts = filepath.Split('\\', '/');
                    string besideLayout = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(layoutFilepath)), parts[parts.Length - 1]);
                    if (File.Exists(besideLayout))
                    {
                        // The main window is given both the saved path and the one found, and the
                        // found one is loaded instead.
                        MainWindow.SelfReference.AddFileWatcher(filepath, besideLayout);
                        filepath = besideLayout;
                    }
                }
                // Skips a file that is already loaded, so the same path is not added twice.
                if (!DataWorkspace.SymbolFiles.Contains(filepath))
                {
                    LoadSymbolFile(filepath);
                }
            }
        }

        private void OpenSymbolFile()
        {
            if (ofdSymbolFile.ShowDialog() == DialogResult.OK)
            {
                LoadSymbolFile(ofdSymbolFile.FileName);
            }
        }

        private void LoadSymbolFile(string filepath)
        {
            try
            {
                DataWorkspace.SymbolFiles.Load(filepath);
                ShowFiles();
            }
            catch (Exception exception)
            {
                // Only read, format and access errors are shown to the user and then dropped, with
                // ShowFiles skipped; any other exception is rethrown with its stack intact.
                if (!(exception is IOException || exception is InvalidDataException || exception is UnauthorizedAccessException))
                {
                    throw;
                }
                MessageBox.Show(exception.Message, "Error opening symbol file", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void RemoveSelectedFile()
        {
            TreeNode node = symbolTree.SelectedNode;
            if (node == null)
            {
                return;
            }
            // A root node is a file node whose Name is its path; for a selected symbol node the
            // path comes from its parent, so either one removes the whole file.
            string filepath = node.Parent == null ? node.Name : node.Parent.Name;
            DataWorkspace.SymbolFiles.Remove(filepath);
            MainWindow.SelfReference.RemoveFileFromWindows(filepath);
            MainWindow.SelfReference.SymbolsRemoved();
            ShowFiles();
        }

        private void ApplyFilter(string mask)
        {
            Filter nameFilter = filters.Find(delegate(Filter filter) { return filter.Name == FilterName; });
            if (nameFilter == null)
            {
                nameFilter = new Filter();
                nameFilter.Name = FilterName;
                filters.Add(nameFilter);
            }
            // A blank mask disables the filter, so every symbol passes it again; "  OS* " is
            // stored as "OS*" and enabled.
            nameFilter.Mask = mask.Trim();
            nameFilter.Enabled = nameFilter.Mask.Length > 0;
            ShowFiles();
        }

        // Whether the enabled filters let the symbol be shown
        public static bool IsShown(List<Filter> filters, string symbolName)
        {
            foreach (Filter filter in filters)
            {
                if (filter.Enabled)
                {
                    // Escape turns * and ? into escaped forms, which are then replaced by .* and .
                    // so only those two act as wildcards, and the anchors force a whole-name
                    // match: mask "os*" gives ^os.*$.
                    string pattern = "^" + Regex.Escape(filter.Mask).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                    // A symbol is hidden when its match result equals FilterOut: with FilterOut
                    // false, "main" fails ^os.*$ and is hidden while "OSTime" matches, ignoring
                    // case, and is kept; with FilterOut true the reverse holds.
                    if (Regex.IsMatch(symbolName, pattern, RegexOptions.IgnoreCase) == filter.FilterOut)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // Shows the files' symbols that the filters let through, checked when the focused component holds them.
        private void ShowFiles()
        {
            // BeginUpdate holds painting until EndUpdate while the tree is cleared and refilled.
            symbolTree.BeginUpdate();
            symbolTree.Nodes.Clear();
            foreach (SymbolFile.SymbolFileInfo info in DataWorkspace.SymbolFiles.Files)
            {
                List<BrowserSymbol> symbols = DataWorkspace.SymbolFiles.GetSymbols(info.Filepath);
                // The file node's key is its path, which RemoveSelectedFile reads back as Name.
                TreeNode fileNode = symbolTree.Nodes.Add(info.Filepath, Path.GetFileName(info.Filepath));
                if (setProgressMax != null)
                {
                    // At least 1, so a file without symbols still gets a valid maximum and its
                    // progress is set to 1 below.
                    setProgressMax(Math.Max(symbols.Count, 1));
                }
                for (int ii = 0; ii < symbols.Count; ii++)
                {
                    if (IsShown(filters, symbols[ii].Name))
                    {
                        // The key set here is what FindSymbolNode searches for; the text shows the
                        // address as eight hex digits, so 0x2000 appears as 0x00002000.
                        TreeNode symbolNode = fileNode.Nodes.Add(symbols[ii].Key, symbols[ii].Name + "   0x" + symbols[ii].Address.ToString("X8") + "   " + symbols[ii].Size + " bytes");
                        symbolNode.Tag = symbols[ii];
                    }
                    if (setProgressValue != null)
                    {
                        setProgressValue(ii + 1);
                    }
                }
                if (setProgressValue != null && symbols.Count == 0)
                {
                    setProgressValue(1);
                }
                fileNode.Expand();
            }
            symbolTree.EndUpdate();
            // The refill leaves every node unchecked, so the focused component is asked to check
            // its symbols again.
            if (MdiWindow.LastComponentWithFocus != null)
            {
                MdiWindow.LastComponentWithFocus.CheckSymbols(true);
            }
        }

        private TreeNode FindSymbolNode(string symbolKey)
        {
            TreeNode[] found = symbolTree.Nodes.Find(symbolKey, true);
            return found.Length > 0 ? found[0] : null;
        }

        private void tsbutOpen_Click(object sender, EventArgs e)
        {
            OpenSymbolFile();
        }

        private void tsbutRemove_Click(object sender, EventArgs e)
        {
            RemoveSelectedFile();
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            ApplyFilter(tbFilter.Text);
        }

        // Enter in the name mask applies it as Apply does
        private void tbFilter_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                ApplyFilter(tbFilter.Text);
            }
        }

        private void symbolTree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            BrowserSymbol symbol = e.Node.Tag as BrowserSymbol;
            if (checkingFromComponent)
            {
                return;
            }
            checkingFromComponent = true;
            // A file node carries no symbol, so its box is cleared at once.
            if (symbol == null)
            {
                e.Node.Checked = false;
            }
            else if (e.Node.Checked)
            {
                MdiWindow window = MainWindow.SelfReference.ActiveWindow;
                List<BrowserSymbol> symbols = new List<BrowserSymbol>();
                symbols.Add(symbol);
                // The box stays checked only when there is an active data screen and
                // AddSymbolsToComponent returns true; otherwise it is cleared again.
                e.Node.Checked = window != null && window.AddSymbolsToComponent(symbols);
            }
            else
            {
                List<BrowserSymbol> symbols = new List<BrowserSymbol>();
                symbols.Add(symbol);
                MdiWindow.RemoveSymbolsFromComponent(symbols);
            }
            checkingFromComponent = false;
        }

        private void InitializeComponent()
        {
            this.tsSymbolFiles = new System.Windows.Forms.ToolStrip();
            this.tsbutOpen = new System.Windows.Forms.ToolStripButton();
            this.tsbutRemove = new System.Windows.Forms.ToolStripButton();
            this.pnlFilter = new System.Windows.Forms.Panel();
            this.lblFilter = new System.Windows.Forms.Label();
            this.tbFilter = new System.Windows.Forms.TextBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.symbolTree = new System.Windows.Forms.TreeView();
            this.ofdSymbolFile = new System.Windows.Forms.OpenFileDialog();
            this.tsSymbolFiles.SuspendLayout();
            this.pnlFilter.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsSymbolFiles
            // 
            this.tsSymbolFiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbutOpen,
            this.tsbutRemove});
            // 
            // tsbutOpen
            // 
            this.tsbutOpen.Text = "Open";
            this.tsbutOpen.Click += new System.EventHandler(this.tsbutOpen_Click);
            // 
            // tsbutRemove
            // 
            this.tsbutRemove.Text = "Remove";
            this.tsbutRemove.Click += new System.EventHandler(this.tsbutRemove_Click);
            // 
            // pnlFilter
            // 
            this.pnlFilter.Controls.Add(this.tbFilter);
            this.pnlFilter.Controls.Add(this.btnApply);
            this.pnlFilter.Controls.Add(this.lblFilter);
            this.pnlFilter.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlFilter.Height = this.tbFilter.PreferredHeight + 2;
            // 
            // lblFilter
            // 
            this.lblFilter.AutoSize = true;
            this.lblFilter.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblFilter.Text = "Filter:";
            // 
            // tbFilter
            // 
            this.tbFilter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbFilter.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbFilter_KeyUp);
            // 
            // btnApply
            // 
            this.btnApply.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnApply.Text = "Apply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // symbolTree
            // 
            this.symbolTree.CheckBoxes = true;
            this.symbolTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.symbolTree.HideSelection = false;
            this.symbolTree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.symbolTree_AfterCheck);
            // 
            // ofdSymbolFile
            // 
            this.ofdSymbolFile.Filter = "ELF files (*.elf;*.out;*.axf)|*.elf;*.out;*.axf|All files|*.*";
            this.ofdSymbolFile.Title = "Open Symbol File";
            // 
            // SymbolBrowser
            // 
            this.Controls.Add(this.symbolTree);
            this.Controls.Add(this.pnlFilter);
            this.Controls.Add(this.tsSymbolFiles);
            this.Name = WindowTitle;
            this.Text = WindowTitle;
            this.tsSymbolFiles.ResumeLayout(false);
            this.pnlFilter.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
