/*
 * Main application form: it builds the docked tool windows, keeps the list of data screens, and
 * switches the workspace between an edit state and a run state. The constructor runs a license
 * check, creates the symbol browser, workspace explorer and properties editor, and loads any
 * workspace named on the command line. Pressing the start/stop button flips currentState; entering
 * Run makes the tool windows read-only, builds a communication target, starts the visible data
 * screens and launches a thread that polls the target for status text. Workspaces are saved,
 * loaded, imported and exported as zip archives holding an XML layout plus one file per data
 * screen. The shared fields (dataScreens, lastActiveWindow, currentState, previousWorkspacePath)
 * tie these flows together.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Divelements.SandRibbon;
using Klik.Windows.Forms.SizeLib.v3;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using TD.SandBar;
using TD.SandDock;
using Caltalix.Windows.UCProbe.SharedData;


namespace Caltalix.Windows.UI
{
    public partial class MainWindow : Form
    {
        #region - Local constants -

        /// <summary>
        /// Filter string for the open and save dialogs, in the "description|pattern" form WinForms
        /// expects, so only workspace archives are listed.
        /// </summary>
        private const String LayoutFileFormat          = "Workspace Files|*.wsp";
        private const int    FileExtensionLength       = 4;
        private const String NoObject                  = "NoObject";
        private const String WindowDefaultTitle        = "No Title";
        private const String WindowManagerConfigExtension = ".xml";
        /// <summary>
        /// Compared against the tail of each command-line argument in LoadCommandLineFile; Equals
        /// there is case-sensitive, so only lowercase ".wsp" matches.
        /// </summary>
        private const String LayoutFileExtension       = ".wsp";
        /// <summary>
        /// Serves both as the title of an untitled workspace and as a sentinel: mnuiSave_Activate
        /// compares currentWorkspaceName with it to decide whether to ask for a file name, and
        /// UpdateWorkspaceName compares the path with it.
        /// </summary>
        private const String DefaultWorkspaceName      = "Untitled Workspace";
        private const string StartToolTipText          = "Start";
        private const string StopToolTipText           = "Stop";
        /// <summary>
        /// Text of the single placeholder item shown when the recent-workspace list is empty; that
        /// item gets no click handler.
        /// </summary>
        private const string NoRecentWorkspaces        = "No recent workspaces";
        private const int    WindowGap                 = 15;
        private const int    DisplaySizeWidth          = 900;
        private const int    DisplaySizeHeight         = 150;
        private const int    FloatingSizeWidth         = 550;
        private const int    FloatingSizeHeight        = 250;
        private const string DataScreenIdentifier      = "DataScreen";
        /// <summary>
        /// Fraction used for window sizing. The layout code in this class never reads it.
        /// </summary>
        private const float  WindowWidthDisplayPercent = 0.5f;
        /// <summary>
        /// WindowXGap and WindowYGap shift the hit-test origin left and up in DropInActiveWindow,
        /// so the accepted drop area starts this many pixels before the window's own location.
        /// </summary>
        private const int    WindowXGap                = 8;
        private const int    WindowYGap                = 34;
        /// <summary>
        /// NewWorkspace stamps this string into the Tag of every existing MdiWindow, and
        /// DeleteDockableWindows then removes each window carrying it.
        /// </summary>
        private const string WindowTag                 = "E";       // When loading new layout uses this tag to close/delete windows
        /// <summary>
        /// Looked up next to the running executable by tsmnuUserManual_Click and opened through the
        /// shell.
        /// </summary>
        private const string UserManualFilename        = "uC-Probe-User-Manual.pdf";
        private const string AdobeWebsite              = "http://www.adobe.com";
        private const string DefaultFontName           = "Arial";
        private const int    DefaultFontSize           = 12;

        // Toolbar button names
        private const string CircularGauge    = "tsbutCircularGauge";
        private const string Knob             = "tsbutKnob";
        private const string Degree45Gauge    = "tsbut45Degrees";
        private const string Degree180Gauge   = "tsbut180Degrees";
        private const string Meter            = "tsbutMeter";
        private const string Digital7Segments = "tsbutDigital7Segments";
        private const string Mechanical       = "tsbutMechanical";
        private const string StateIndicators  = "tsbutStateIndicators";
        private const string LedColor1Name    = "tsbutLedColor1";
        private const string LedColor2Name    = "tsbutLedColor2";
        private const string LedColor3Name    = "tsbutLedColor3";
        private const string LedColor4Name    = "tsbutLedColor4";
        private const string LabelName        = "tsbutLabel";
        private const string Workbook         = "tsbutWorkbook";
        private const string LineChart        = "tsbutLineChart";
        private const string AreaChart        = "tsbutArea";
        private const string PieChart         = "tsbutPieChart";
        private const string BarChart         = "tsbutBar";
        private const string VerticalGauge    = "tsbutVertical";
        private const string TwoScaleGauge    = "tsbutTwoScales";
        private const string Thermometer      = "tsbutThermometer";
        private const string Horizontal       = "tsbutHorizontal";
        private const string BoldText         = "tsbutBold";
        private const string ItalicText       = "tsbutItalic";
        private const string UnderlineText    = "tsbutUnderline";
        private const string FontName         = "tscbFonts";
        private const string FontSize         = "tscbFontSize";
        private const string Picture          = "tscbPicture";
        private const string SwitchGauge      = "tsbutSwitch";
        private const string VerticalSlider   = "tsbutVerticalSlider";

        // Status bar messages
        private const string RunningMessage = "Running";
        /// <summary>
        /// RunningMessage and ReadyMessage are written into the main status label when the form
        /// enters the run layout and the edit layout.
        /// </summary>
        private const string ReadyMessage   = "Ready";
        private const string SaveAllIcon    = "Save All";
        /// <summary>
        /// Prefixed to the file path in the main status label while LoadLayout works; the label
        /// returns to ReadyMessage whether loading succeeds or fails.
        /// </summary>
        private const string LoadingFile    = "Loading file ";

        /// <summary>
        /// Delay in milliseconds between two status polls of the communication target in
        /// GetUpdateInfo, which gives about one poll per second.
        /// </summary>
        private const int UpdateThreadSleepTime = 1000;
        /// <summary>
        /// Paths longer than this many characters are shortened with "..." by FormatWorkspaceName
        /// before they appear in the recent-workspaces menu.
        /// </summary>
        private const int RecentWorkspaceNameMaxLength = 70;
        /// <summary>
        /// One character for the backslash that joins two folder names; FormatWorkspaceName adds it
        /// to the running length of each folder it keeps.
        /// </summary>
        private const int SeparatorLength = 1;
        /// <summary>
        /// SimulationDirectory is a subfolder beside the executable that holds both the simulation
        /// program (SimulationExe) and its workspace (SimulationWorkspace).
        /// </summary>
        private const string SimulationDirectory = "Simulation";
        private const string SimulationWorkspace = "OS-Probe-Workspace.wsp";
        private const string SimulationExe = "uC-Probe_WindowsDemo.exe";
        #endregion


        #region - Nested Classes -

        /// <summary>
        /// Describes what a ribbon button creates when it is dragged onto a data screen.
        /// SetButtonItemsTags stores one instance in each button's Tag. Toolbar_MouseDown passes
        /// that instance as the drag data, and DetermineCheckedButton and DetermineDroppedButton
        /// read its ComponentType back.
        /// </summary>
        public class ButtonItemInfo
        {
            public const int IconHeight = 48;
            public const int IconWidth  = 48;

            private bool                              toggable;
            private string                            name;
            /// <summary>
            /// Kind of component to create, for example Instrument, Graph or Workbook; returned by
            /// DetermineCheckedButton.
            /// </summary>
            private Caltalix.Windows.UCProbe.SharedData.Global.Component type;
            /// <summary>
            /// Template file the new component is built from. It is empty for the workbook button.
            /// </summary>
            private string                            templateFilename;
            /// <summary>
            /// Optional drag icon. It stays null unless set, and SetButtonItemsTags sets it only
            /// for the third tank button.
            /// </summary>
            private Bitmap                            iconBitmap;

            public ButtonItemInfo()
            {

            }

            // Toggable
            // --------
            public bool Toggable
            {
                get { return (toggable); }
                set { toggable = value; }
            }


            // Name
            // ----
            public string Name
            {
                get { return (name); }
                set { name = value; }
            }


            // ComponentType
            // -------------
            public Caltalix.Windows.UCProbe.SharedData.Global.Component ComponentType
            {
                get { return (type); }
                set { type = value; }
            }


            // TemplateFilename
            // ----------------
            public string TemplateFilename
            {
                get { return (templateFilename); }
                set { templateFilename = value; }
            }

            
            // IconBitmap
            // ----------
            public Bitmap IconBitmap
            {
                get { return (iconBitmap); }
                set { iconBitmap = value; }
            }
        }

        
        #endregion

        /// <summary>
        /// Pairs a symbol file path recorded in a workspace with the path that replaces it.
        /// AddFileWatcher appends pairs, and IsSymbolFilepathCorrect searches them by the old path.
        /// Because this is a struct, each entry is copied into the list and again into the loop
        /// variable when the list is enumerated.
        /// </summary>
        private struct SymbolFileWatcher
        {
            private string oldSymbolFilepath;
            private string newSymbolFilepath;

            public SymbolFileWatcher(string oldSymbolFilepath, string newSymbolFilepath)
            {
                this.oldSymbolFilepath = oldSymbolFilepath;
                this.newSymbolFilepath = newSymbolFilepath;
            }

            public string OldSymbolFilepath
            {
                get { return oldSymbolFilepath;}
                set{oldSymbolFilepath = value;}
            }

            public string NewSymbolFilepath
            {
                get { return newSymbolFilepath;}
                set{newSymbolFilepath = value;}
            }
        }

        #region - Local data members -

        /// <summary>
        /// Opened in the constructor and shared with the three tool windows. It is released in
        /// CloseForm, and it supplies the start/stop and connect/disconnect images as well as the
        /// title text.
        /// </summary>
        private ResourceManager                                localRes;                    // Resource manager to access local resources
        /// <summary>
        /// Drag-image helper; the constructor points it at the toolbar icon list.
        /// </summary>
        private Caltalix.Windows.UI.Support.ImageListDrag       imageListDrag                   = new Caltalix.Windows.UI.Support.ImageListDrag();
        /// <summary>
        /// A single instance that is handed to both the symbol browser and the properties editor,
        /// so all three share the same symbol files and run information.
        /// </summary>
        private Workspace                                      dataWorkspace;                          // Setup File names and symbol file names
        private bool                                           toolbarDragging                 = false;// flag to determine if we're dragging toolbar
        /// <summary>
        /// Hand-off field: SetStatusBarSpecificMessageIcon writes it on the caller's thread, and
        /// UpdateStatusBarMessageIcon reads it on the UI thread through Invoke.
        /// </summary>
        private bool                                           connected;                              // flag to determine if connected to communcations
        /// <summary>
        /// Loop condition of UpdateControls. Clearing it ends that loop after the current round;
        /// SetRuntimeLayout and SetEditLayout both clear it.
        /// </summary>
        private bool                                           updateControls                  = false;// flag to stop the automatic update of controls
        /// <summary>
        /// Created by GetCommType each time Run starts with symbol files present. StopRunning stops
        /// it and sets it to null.
        /// </summary>
        private Caltalix.Windows.Communication.Target           communicationTarget;
        private string                                         currentWorkspaceName;                   // current setup name
        /// <summary>
        /// Path of the current workspace archive, or the default name while the workspace is
        /// untitled. mnuiSave_Activate saves to this path.
        /// </summary>
        private string                                         currentWorkspacePath;
        /// <summary>
        /// Path the workspace had before the last rename. SaveDataScreens and ExportDataScreens
        /// pass it on when they copy screens that are not loaded.
        /// </summary>
        private string                                         previousWorkspacePath;
        /// <summary>
        /// Hand-off field for SetStatusBarSpecificMessage; the Invoke-d
        /// UpdateStatusBarSpecificMessage copies it into the label.
        /// </summary>
        private string                                         message;
        private List<SymbolFileWatcher>                        fileWatchers;
        /// <summary>
        /// Every MdiWindow data screen of the workspace, whether its dock window is open or closed.
        /// Most lookups by key go through this list rather than through the dock manager.
        /// </summary>
        private List<Caltalix.Windows.UI.Support.MdiWindow> dataScreens;                        // list of data screens
        private DateTime                                       lastVariableUpdate;                     // last time target control was updated (real-time)
        private Caltalix.Windows.UI.Support.SymbolBrowser  symbolBrowser;                          // symbol browser
        private Caltalix.Windows.UI.Support.ComponentPropertiesEditor propertiesEditor;                    // Property editor
        private Caltalix.Windows.UI.Support.WorkspaceExplorer        workspaceExplorer;                    // Workspace explorer
        /// <summary>
        /// Updated by the dock manager's active-document event, by CreateUserWindow and by
        /// AddTabbedDocument. It is not cleared when that window later closes.
        /// </summary>
        private Caltalix.Windows.UI.Support.MdiWindow               lastActiveWindow;                     // most recent data screen that was the active window
        /// <summary>
        /// Edit or Run. The start/stop handlers flip it, and the status thread keeps polling only
        /// while it is Run.
        /// </summary>
        private Caltalix.Windows.UCProbe.SharedData.Global.WindowState     currentState;                   // whether we're on edit or runtime layout
        private Thread                                         updateThread;                           // Thread to update target info
        /// <summary>
        /// Kept so StopRunning can kill the simulation program if it is still running.
        /// </summary>
        private Process                                        simulationProcess;                      // Process to open simulation
        private Caltalix.Windows.UI.Support.SplashScreen              splashScreen;                           // Splash screen process
        /// <summary>
        /// Rebuilt by UpdateControls from the visible windows; AddRunnableControl appends to the
        /// same list.
        /// </summary>
        private List<IRunnable>                                controlsToUpdate;                       // array containing all the components to update
        /// <summary>
        /// Last ribbon button found under the mouse in Toolbar_MouseDown, or null when the press
        /// missed every button.
        /// </summary>
        private Divelements.SandRibbon.Button                  currentCheckedButton;                   // Current toolbar button
        #endregion

        #region - Singleton constructor -

        /// <summary>
        /// Set in the constructor, so it stays null until a MainWindow has been constructed and
        /// then refers to the most recently constructed one.
        /// </summary>
        private static MainWindow selfReference;
        public static MainWindow SelfReference
        {
            get { return (selfReference); }
        }

        #endregion

        #region - Public properties -

        /// <summary>
        /// SymbolBrowserRef, WorkspaceExplorerRef and PropertiesEditorRef return null until
        /// InitForm has created the tool windows, and InitForm is skipped when the license check
        /// asks the application to close.
        /// </summary>
        public Caltalix.Windows.UI.Support.SymbolBrowser SymbolBrowserRef
        {
            get { return (symbolBrowser); }
        }


        public Caltalix.Windows.UI.Support.WorkspaceExplorer WorkspaceExplorerRef
        {
            get { return (workspaceExplorer); }
        }


        public Caltalix.Windows.UI.Support.ComponentPropertiesEditor PropertiesEditorRef
        {
            get { return (propertiesEditor); }
        }

        public bool ToolbarDragging
        {
            get { return (toolbarDragging); }
            set { toolbarDragging = value;  }
        }
        #region - ActiveWindow property -
        // ------------------------------------------------------------------------------
        // PROPERTY NAME: ActiveWindow
        //
        // DESCRIPTION  : This property returns the last data screen that was the active
        //                window.
        //
        // ARGUMENTS    : none.
        //
        // RETURNED VALUE: DataScreen (the last DataScreen brought to focus).
        //
        // NOTES        : none.
        // ------------------------------------------------------------------------------
        public Caltalix.Windows.UI.Support.MdiWindow ActiveWindow
        {
            get
            {
                // May be null before any data screen exists, or when the active tabbed document is
                // not an MdiWindow, and may refer to a window that has since been closed.
                return (lastActiveWindow);
            }
        }

        #endregion
        #endregion




        #region - Constructor -

        /// <summary>
        /// Construction order matters. The splash screen appears before the designer controls are
        /// built, the license check can stop everything, and the tool windows must exist before a
        /// command-line workspace is loaded into them.
        /// </summary>
        public MainWindow()
        {
            splashScreen = new Caltalix.Windows.UI.Support.SplashScreen();
            splashScreen.Show();
            // Lets the splash screen paint before the long InitializeComponent call blocks the UI
            // thread.
            Application.DoEvents();
            InitializeComponent();
            #region - Other initialization -

            dataScreens        = new List<Caltalix.Windows.UI.Support.MdiWindow>();
            dataWorkspace      = new Workspace();
            AllowDrop          = true;
            // Assigned before the license check and before the tool windows are built, so anything
            // that reads SelfReference during these steps already sees this form.
            selfReference      = this;
            fileWatchers       = new List<SymbolFileWatcher>();
            lastVariableUpdate = DateTime.Now;
            localRes           = new ResourceManager("Caltalix.Windows.UI.Resources.LocalRes", System.Reflection.Assembly.GetExecutingAssembly());
            currentState       = Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Edit;

            #endregion

            #region - Form init -

            imageListDrag.Imagelist = imgToolbarIcons;

            // CheckLicenseStatus always returns true; the static CloseApplication flag it may set
            // is what decides whether startup continues.
            CheckLicenseStatus();
            if (Caltalix.Windows.UI.Support.Registration.CloseApplication == false)
            {

                // Must come before LoadCommandLineFile, because LoadLayout fills the workspace
                // explorer, symbol browser and properties editor created here.
                InitForm(sdmDockManager);
                LoadCommandLineFile();
                // The active-document handler is attached after the command-line layout has
                // loaded, so switching tabs during that load does not start or stop any screen.
                HookEvents();
                // Runs after any command-line layout, so it acts on the settings object that
                // LoadSettings installed from that layout, if one was loaded.
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.Load();
                SetStatusBarCommMessage(Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.GetCommSettings());
                Application.DoEvents();
                // On the normal startup path the splash screen closes here, after the status bar
                // shows the communication settings.
                splashScreen.Close();
            }

            #endregion
        }

        #endregion


        #region - Private methods -



        #region - GetVisibleWindows -

        /// <summary>
        /// Collects the data-screen windows whose dock windows are currently open, in the order the
        /// dock manager returns them. Tool windows and closed screens are skipped.
        /// </summary>
        private List<Caltalix.Windows.UI.Support.MdiWindow> GetVisibleWindows()
        {
            DockControl[]                  mdiChildren   = sdmDockManager.GetDockControls();
            Caltalix.Windows.UI.Support.MdiWindow child;
            List<Caltalix.Windows.UI.Support.MdiWindow> visibleWindows = new List<Caltalix.Windows.UI.Support.MdiWindow>();

            foreach (DockControl mdiChild in mdiChildren)
            {
                child = mdiChild as Caltalix.Windows.UI.Support.MdiWindow;
                // The cast filters out tool windows, which are dock controls but not MdiWindow
                // instances; IsOpen filters out screens that the user has closed.
                if (child != null && mdiChild.IsOpen == true)
                {
                    visibleWindows.Add(child);
                }
            }

            return (visibleWindows);
        } // GetVisibleWindows

        #endregion
        #region - GetControlsToUpdate -

        /// <summary>
        /// Gathers every IRunnable control that sits directly on one of the given windows. Controls
        /// nested inside other child containers are not searched.
        /// </summary>
        private List<IRunnable> GetControlsToUpdate(List<Caltalix.Windows.UI.Support.MdiWindow> visibleWindows)
        {
            List<IRunnable> controlsToUpdate = new List<IRunnable>();
            IRunnable        runnableControl;

            foreach (Caltalix.Windows.UI.Support.MdiWindow child in visibleWindows)
            {
                foreach (Control control in child.Controls)
                {
                    runnableControl = control as IRunnable;
                    if (runnableControl != null)
                    {
                        controlsToUpdate.Add(runnableControl);
                    }
                }
            }

            return (controlsToUpdate);
        } // GetControlsToUpdate

        #endregion
        #region - UpdateControls -

        /// <summary>
        /// Body of the control-update thread started by SetRunnableControls. It marks every
        /// runnable control on the open windows as updating, then repeatedly pulls each control's
        /// new data onto the UI thread until updateControls is cleared, and finally stops them all.
        /// </summary>
        private void UpdateControls()
        {
            // This static setting turns off the WinForms cross-thread checks for every control in
            // the process, not only for this form.
            Control.CheckForIllegalCrossThreadCalls = false;
            // Assigns the field rather than a local, so AddRunnableControl extends the same list
            // this loop walks.
            controlsToUpdate    = GetControlsToUpdate(GetVisibleWindows());

            // Setup all controls to update
            SetControlUpdate(controlsToUpdate, true);

            while (updateControls == true)
            {
                // Update all runnable controls on the window
                foreach (IRunnable runnableControl in controlsToUpdate)
                {
                    // Invoke waits until the UI thread has run UpdateData, so one round takes at
                    // least the sum of all update times plus the sleep below.
                    this.Invoke(new MethodInvoker(runnableControl.UpdateData));
                }

                Thread.Sleep(Caltalix.Windows.UI.Support.Characteristics.ControlUpdateTime);
            }

            // Reached only after updateControls turns false; each control then gets exactly one
            // StopUpdate.
            SetControlUpdate(controlsToUpdate, false);
        } // UpdateControls

        #endregion
        #region - AddRunnableControl -

        /// <summary>
        /// Appends a control to the update list unless it is already there. The check is a linear
        /// scan by reference, so the cost grows with the number of controls.
        /// </summary>
        private void AddRunnableControl(IRunnable control)
        {
            bool found = false;

            foreach (IRunnable c in controlsToUpdate)
            {
                // == on two interface references compares object identity, so two distinct
                // controls with equal content are both kept.
                if (c == control)
                {
                    found = true;
                    break;
                }
            }

            if (found == false)
            {
                controlsToUpdate.Add(control);
            }
        } // AddRunnableControl() 

        #endregion
        #region - SetControlsUpdate -

        /// <summary>
        /// The parameter shadows the field of the same name, so this method acts on whatever list
        /// it is given.
        /// </summary>
        private void SetControlUpdate(List<IRunnable> controlsToUpdate, bool startUpdate)
        {
            // Update all runnable controls on the window
            foreach (IRunnable runnableControl in controlsToUpdate)
            {
                if (startUpdate == true)
                {
                    runnableControl.StartUpdate();
                }
                else
                {
                    runnableControl.StopUpdate();                    
                }
            }
        } // SetControlUpdate

        #endregion
        #region - StartSimulationProcess -
        /// <summary>
        /// Launches the simulation program from the Simulation folder next to the entry executable.
        /// For example, an install folder C:\App gives C:\App\Simulation\ plus the executable name.
        /// </summary>
        private void StartSimulationProcess()
        {
            string appPath   = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            string process   = appPath + System.IO.Path.DirectorySeparatorChar + SimulationDirectory + System.IO.Path.DirectorySeparatorChar + SimulationExe;
            ProcessStartInfo procInfo = new ProcessStartInfo(process);

            // Starts the process minimized so its window does not cover the main form.
            procInfo.WindowStyle      = ProcessWindowStyle.Minimized;

            try
            {
                // Stored so StopRunning can kill the process later. If the start fails, the field
                // keeps its previous value and the run sequence continues without it.
                simulationProcess = Process.Start(procInfo);
            }
            catch (Exception exception)
            {
                // display the file not found exception, don't do anything else
                ExceptionPolicy.HandleException(exception, "Notify User");
            }
        }
        #endregion



        #region - SaveSettings -

        /// <summary>
        /// Writes the settings only when something marked them as changed. It is called from both
        /// MainWindow_FormClosed and CloseForm; the second call finds Changed already false and
        /// does nothing unless the settings changed again in between.
        /// </summary>
        private void SaveSettings()
        {
            if (Caltalix.Windows.UCProbe.SharedData.Settings.Instance.Changed == true)
            {
                // The flag is reset before Save is called.
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.Changed = false;
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.Save();
            }
        }
        #endregion

        private void SetApplicationStyle(Office2003Renderer newRenderer)
        {
        }
        #region - SetWindowOrder -

        /// <summary>
        /// Numbers the data screens by their position in dataScreens and gives the command cache
        /// the same order for each screen's command set. With three screens they get RunOrder 0, 1
        /// and 2 and the method returns 0; with none it returns -1.
        /// </summary>
        private int SetWindowOrder()
        {
            int firstDataScreenOrder;

            for (int ii = 0; ii < dataScreens.Count; ii++)
            {
                dataScreens[ii].RunOrder = ii;
                Caltalix.Windows.UCProbe.SharedData.CommandCache.Instance.SetCommandSetOrder(dataScreens[ii].DataScreenKey, ii);
            }

            firstDataScreenOrder = (dataScreens.Count > 0) ? 0 : -1;

            return (firstDataScreenOrder);
        } // SetWindowOrder

        #endregion
        #region - GetCommType -

        /// <summary>
        /// Builds the communication target that matches the saved connection type. When simulation
        /// is on, a TCP target is always used whatever type is saved; a type missing from the
        /// switch leaves the result null.
        /// </summary>
        private Caltalix.Windows.Communication.Target GetCommType()
        {
            Caltalix.Windows.Communication.Target tempCommTarget = null;

            if (Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation == false)
            {
                switch (Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentCommType)
                {
                    case Caltalix.Windows.UCProbe.SharedData.Communication.CommType.JLINK:
                        tempCommTarget = new Caltalix.Windows.Communication.JLinkTarget();
                        break;

                    case Caltalix.Windows.UCProbe.SharedData.Communication.CommType.RS232:
                        tempCommTarget = new Caltalix.Windows.Communication.SerialTarget();
                        break;

                    case Caltalix.Windows.UCProbe.SharedData.Communication.CommType.TCP:
                        tempCommTarget = new Caltalix.Windows.Communication.TCPTarget();
                        break;
                    case Caltalix.Windows.UCProbe.SharedData.Communication.CommType.USB:
                        tempCommTarget = new Caltalix.Windows.Communication.USBTarget();
                        break;
                    case Caltalix.Windows.UCProbe.SharedData.Communication.CommType.HEW:
                        tempCommTarget = new Caltalix.Windows.Communication.HEWServer();
                        break;
                }
            }
            else
            {
                tempCommTarget = new Caltalix.Windows.Communication.TCPTarget();
            }

            return (tempCommTarget);

        } // GetCommType

        #endregion
        #region - FormatWorkspaceName -

        /// <summary>
        /// Shortens a long path for the recent-workspaces menu by keeping the drive or first
        /// segment, then "\...", then as many trailing folders as fit. Paths of 70 characters or
        /// fewer come back unchanged. Only backslash separates folders.
        /// </summary>
        private string FormatWorkspaceName(string workspaceName)
        {
            string[]      folders;
            char[]        splitter = {'\\'};
            int           nameLength;
            int           ii = 0;
            bool          stringLengthContinue = true;
            int           folderNameLength = 0;
            StringBuilder smallerWorkspaceName = new StringBuilder();
            
            // must be greater since attached ... to name Commission review #66
            if (workspaceName.Length > RecentWorkspaceNameMaxLength)
            {
                // split workspace name into folders based on separator.
                folders = workspaceName.Split(splitter);

                // Starts at the file name and walks toward the root. Example: C:, a 30-letter
                // folder, another 30-letter folder, a 20-letter folder and w.wsp (91 characters)
                // give a running length of 6, then 27, then 58; 58 plus the next 30 reaches 70, so
                // the result is C:\...\ followed by the last three segments, 64 characters.
                ii = folders.Length - 1;

                // count the length of the folders in reverse order
                while (stringLengthContinue == true)
                {
                    folderNameLength = folderNameLength + folders[ii].Length + SeparatorLength;  // + 1 for separator

                    // Commission review 66
                    stringLengthContinue = ((folderNameLength + folders[ii-1].Length) < RecentWorkspaceNameMaxLength);

                    if (stringLengthContinue == true)
                    {
                        ii--;
                    }
                }

                // Commission review #66 Added ...
                if (folders.Length > 0)
                {
                    smallerWorkspaceName.Append(folders[0] + @"\...");
                    
                    // ii now indexes the first folder that is kept, so every folder from there to
                    // the file name is appended, each with a leading backslash.
                    for (nameLength = ii; nameLength < folders.Length; nameLength++)
                    {
                        smallerWorkspaceName.Append("\\" + folders[nameLength]);
                    }
                }
            }
            else
            {
                smallerWorkspaceName.Append(workspaceName);
            }

            return (smallerWorkspaceName.ToString());
        } // FormatWorkspaceName

        #endregion























        #region - HookEvents -

        /// <summary>
        /// Only the active-document notification is attached here; the other handlers are attached
        /// in InitializeComponent.
        /// </summary>
        private void HookEvents()
        {
            sdmDockManager.ActiveTabbedDocumentChanged          += sdmDockManager_ActiveTabbedDocumentChanged;
        }


        #endregion

        #region - Other Events -

        #region - sdmDockManager_ActiveTabbedDocumentChanged -

        /// <summary>
        /// Tracks which data screen is in front. While the workspace is running, it also makes only
        /// that screen run.
        /// </summary>
        private void sdmDockManager_ActiveTabbedDocumentChanged(object sender, EventArgs e)
        {
            // Must do this because when properties editor has focus we still need to have a reference to an active window
            lastActiveWindow = (sender as SandDockManager).ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;

            // Stop All but the currently active window
            if (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
            {
                SetRunnableWindows(lastActiveWindow);
            }
        } // ActiveMdiChanged_EventHandler


        #endregion
        #region - SetRunnableWindows -
        /// <summary>
        /// Stops every other open data screen that is running and starts the given one if it is in
        /// edit state. After this call, at most the front screen runs; closed screens are not
        /// touched.
        /// </summary>
        private void SetRunnableWindows(Caltalix.Windows.UI.Support.MdiWindow activeWindow)
        {

            DockControl[]                  mdiChildren   = sdmDockManager.GetDockControls();
            Caltalix.Windows.UI.Support.MdiWindow child;
            foreach (DockControl mdiChild in mdiChildren)
            {
                child = mdiChild as Caltalix.Windows.UI.Support.MdiWindow;
                if (child != null && child != activeWindow && mdiChild.IsOpen == true)
                {
                    // Commission review #62 Added code to change state to edit so that stopped symbols would be colored in symbol browser
                    if (child.CurrentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
                    {
                        child.Stop();
                    }
                }
            }

            // Runs only the active window again (NEW)
            if (activeWindow.CurrentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Edit)
            {
                // Skipped when the active window is already running, so switching back to a
                // running tab does not restart it.
                activeWindow.Run();
            }          
        } // SetRunnableWindows

        #endregion
        #region - SetRunnableControls -

        /// <summary>
        /// Starts a new thread running UpdateControls. The flag is set to true before Start, so the
        /// new thread's loop sees true when it first checks it.
        /// </summary>
        private void SetRunnableControls()
        {
            updateControls = false;
            Thread updateControlThread = new Thread(UpdateControls);
            updateControls = true;
            updateControlThread.Start();
        } // SetRunnableControls

        #endregion
        #endregion



        #region - General Methods -

        #region - CreateDockingNodes -

        /// <summary>
        /// Names the workspace with the default title and builds the default tool-window layout.
        /// </summary>
        private void InitForm(SandDockManager sdmDockManager)
        {
            UpdateWorkspaceName(DefaultWorkspaceName);

            try
            {
                InitDefaultWindowLayout(sdmDockManager);
            }
            catch
            {
                // Rethrows the same exception with its stack intact, so construction fails with
                // the original error.
                throw;  // Commission review #39
            }
        } // CreateDockingNodes

        #endregion
        #region - InitDefaultWindowLayout -

        /// <summary>
        /// SetButtonItemsTags must come first, because ribbon drags read those tags. The workspace
        /// explorer must exist before CreatePEWindow, which opens the properties editor together
        /// with it.
        /// </summary>
        private void InitDefaultWindowLayout(SandDockManager sdmDockManager)
        {
            SetButtonItemsTags();
            CreateSBWindow(sdmDockManager);
            CreateWEWindow(sdmDockManager);
            CreatePEWindow(sdmDockManager);
            workspaceExplorer.AddDefaultProject();
        } // InitDefaultWindowLayout

        #endregion

        #region - CreateWEWindow -

        /// <summary>
        /// Creates the workspace explorer, docks it on the right and stores it in the
        /// workspaceExplorer field.
        /// </summary>
        private void CreateWEWindow(SandDockManager sdmDockManager)
        {
            workspaceExplorer                  = new Caltalix.Windows.UI.Support.WorkspaceExplorer();
            workspaceExplorer.Manager          = sdmDockManager;
            workspaceExplorer.LocalRes         = localRes;
            // OnScreenActivate is passed as the open method, so the explorer is brought forward
            // when it opens.
            workspaceExplorer.OpenDocked(ContainerDockLocation.Right, WindowOpenMethod.OnScreenActivate);
        }

        #endregion
        #region - CreateSBWindow -

        /// <summary>
        /// Creates the symbol browser with the shared workspace data and resources and docks it on
        /// the right.
        /// </summary>
        private void CreateSBWindow(SandDockManager sdmDockManager)
        {
            symbolBrowser              = new Caltalix.Windows.UI.Support.SymbolBrowser();
            symbolBrowser.Manager      = sdmDockManager;
            symbolBrowser.LocalRes     = localRes;
            symbolBrowser.DataWorkspace = dataWorkspace;
            // Called before the browser is docked; the method name points at the status-bar
            // progress bar, whose shown setters are SetProgressBarMax and
            // SetProgressBarCurrentValue.
            symbolBrowser.SetProgressBarDelegates();
            symbolBrowser.OpenDocked(ContainerDockLocation.Right);
        } // CreateSBWindow
        #endregion

        #region - CreatePEWindow -

        /// <summary>
        /// The properties editor shares dataWorkspace with the symbol browser and opens in the same
        /// dock group as the explorer, which must already exist.
        /// </summary>
        private void CreatePEWindow(SandDockManager sdmDockManager)
        {
            propertiesEditor                                  = new Caltalix.Windows.UI.Support.ComponentPropertiesEditor();
            propertiesEditor.Manager                          = sdmDockManager;
            propertiesEditor.LocalRes                         = localRes;
            propertiesEditor.DataWorkspace                    = dataWorkspace;
            propertiesEditor.OpenWith(workspaceExplorer);
        } // CreatePEWindow

        #endregion






        #region - CreateUserWindow -

        /// <summary>
        /// Creates an empty data screen with the given key and title. It becomes the last active
        /// window and is appended to dataScreens, so its run order follows creation order.
        /// </summary>
        private void CreateUserWindow(SandDockManager sdmDockManager, string key, string name)
        {
            Caltalix.Windows.UI.Support.MdiWindow newWindow = new Caltalix.Windows.UI.Support.MdiWindow();
            
            newWindow.DataScreenKey                        = key;
            newWindow.Manager                              = sdmDockManager;
            newWindow.Name                                 = name;
            newWindow.Text                                 = name;
            newWindow.ContentTitle                         = name;

            // Commission review #33 Added check so that only the DataScreen or the ObjectWindow can
            // be tabbed documents, no other dockcontrols can be docked in the tabbed documents
            if (sdmDockManager.GetDockControls(DockSituation.Document).GetLength(0) == 0)   // if no tabbed windows are open
            {
                newWindow.OpenDocked(ContainerDockLocation.Center);                         // Open it in the tabbed document control group
            }
            else
            {
                sdmDockManager.Documents[0].LayoutSystem.Controls.Add(newWindow);               // Open it in the tabbed document control group   
            }

            lastActiveWindow = newWindow;
            dataScreens.Add(newWindow);
        } // CreateUserWindow
        #endregion

        #region - FindGuid -

        /// <summary>
        /// Looks up the dock manager's GUID for a data screen by key. Closed dock windows are
        /// searched too, because GetDockControls lists them. When no window matches, the result is
        /// string.Empty, which callers test for.
        /// </summary>
        private string FindGuid(string userWindowKey)
        {
            string              guidString = string.Empty;
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow;
            DockControl[]       mdiChildren = sdmDockManager.GetDockControls();

            foreach (DockControl mdiChild in mdiChildren)
            {
                mdiWindow = mdiChild as Caltalix.Windows.UI.Support.MdiWindow;
                if (mdiWindow != null)
                {
                    if (mdiWindow.DataScreenKey.Equals(userWindowKey) == true)
                    {
                        guidString = mdiChild.Guid.ToString();
                        break;
                    }
                }
            }

            return (guidString);
        } // FindGuid

        #endregion

        #region - DisplaySaveBeforeExitMessage -

        /// <summary>
        /// Asks Yes, No or Cancel about saving the current workspace, with Yes as the default
        /// button. Callers treat Yes as save-then-continue, No as continue without saving and
        /// Cancel as abort.
        /// </summary>
        private DialogResult DisplaySaveBeforeExitMessage()
        {
            // Uses its own resource manager, released after the message box, rather than the
            // shared field.
            ResourceManager localRes = new ResourceManager("Caltalix.Windows.UI.Resources.LocalRes", System.Reflection.Assembly.GetExecutingAssembly());
            string          message  = localRes.GetString("strSaveBeforeExit") + " " + currentWorkspaceName + "?";
            string          caption  = localRes.GetString("strFormText");
            DialogResult    output;

            output = MessageBox.Show(message, caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
            localRes.ReleaseAllResources();

            return (output);
        } // DisplaySaveBeforeExitMessage
 
        #endregion


        #endregion
        #region - Main form events -
        #region - Drop/Dragenter events -

        /// <summary>
        /// Accepts any dragged data with a move effect.
        /// </summary>
        private void MainWindow_ClientDragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Move;
        }

        #endregion
        #region - MainWindow_FormClosing -
        // ------------------------------------------------------------------------------
        // EVENT NAME   : MainWindow_FormClosing
        //
        // DESCRIPTION  : This event is called when Close() method is called or the form
        //                is about to be closed.  The program asks the user if they would
        //                like to save before exiting application; "Cancel" cancels the
        //                closing.
        //
        // ARGUMENTS    : none.
        //
        // RETURNED VALUE: none.
        //
        // NOTES        : none.
        // ------------------------------------------------------------------------------
        private void MainWindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult saveMsgBoxResult;

            saveMsgBoxResult = DisplaySaveBeforeExitMessage();

            if (saveMsgBoxResult == DialogResult.Yes)
            {
                // Saving goes through the menu handler. For an untitled workspace that handler
                // opens a Save dialog, and cancelling that dialog saves nothing while the form
                // still closes.
                mnuiSave_Activate(sender, e);
            }
            else if (saveMsgBoxResult == DialogResult.Cancel)                           // "Cancel" equals cancel the exit
            {
                // Setting Cancel keeps the form open; the FormClosed handler is then not raised.
                e.Cancel = true;
            }
        } // MainWindow_FormClosing

        #endregion
        #region - MainWindow_Load -
        private void MainWindow_Load(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// Runs the registration check. If the registration component cannot initialize, or the
        /// user declines to evaluate, the static CloseApplication flag is set and Close is
        /// requested. The trial state is copied to MdiWindow on every path. The return value is
        /// always true.
        /// </summary>
        private bool CheckLicenseStatus()
        {
                Caltalix.Windows.UI.Support.Registration registrationForm = new Caltalix.Windows.UI.Support.Registration();
                registrationForm.CheckTrialVersion();

                if (registrationForm.FailedToInitialize == false)
                {
                    // The registration dialog is shown only when ShowThisDialog is false; the
                    // splash screen is closed first so the dialog is not hidden behind it.
                    if (registrationForm.ShowThisDialog == false)
                    {
                        //Show splash screen
                        if(splashScreen != null)
                        {
                            splashScreen.Close();
                        }
                        registrationForm.ShowDialog();

                        if (!registrationForm.Evaluate)
                        {
                            // Check this flag when returning to MainWindow to close the application and prevent additional dialogs           
                            Caltalix.Windows.UI.Support.Registration.CloseApplication = true;
                            registrationForm.CloseRegistration();
                            Close();
                        }
                    }
                }
                else
                {
                    // Check this flag when returning to MainWindow to close the application and prevent additional dialogs
                    Caltalix.Windows.UI.Support.Registration.CloseApplication = true;
                    registrationForm.CloseRegistration();
                    Close();
                }

                // Copied to a static on MdiWindow, so every data screen reads the same trial
                // state.
                Caltalix.Windows.UI.Support.MdiWindow.IsInTrialPeriod = registrationForm.IsInTrialPeriod;
                registrationForm.CloseRegistration();
                return true;
        }



        /// <summary>
        /// Loads every command-line argument that ends in ".wsp". The first argument is the
        /// executable path and is filtered out by the same test. When several workspaces are given,
        /// they load in order and the last one remains current.
        /// </summary>
        private void LoadCommandLineFile()
        {
            string layoutExtension;

            string[] cmdLineArgs = Environment.GetCommandLineArgs();
            foreach (string cmdLine in cmdLineArgs)
            {
                try
                {
                    this.Cursor = Cursors.WaitCursor;

                    // Math.Max keeps the start index at zero for short arguments, so an argument
                    // like "-x" is compared whole instead of throwing.
                    layoutExtension = cmdLine.Substring(Math.Max(cmdLine.Length - MainWindow.LayoutFileExtension.Length, 0));
                    if (layoutExtension.Equals(MainWindow.LayoutFileExtension) == true)
                    {
                        LoadLayout(cmdLine);
                    }

                    this.Cursor = Cursors.Default;
                }
                catch (FileNotFoundException)
                {
                    // Only a missing file is caught here; LoadLayout already reports its own
                    // failures.
                    this.Cursor = Cursors.Default;
                }

            }
        }




        #region - MainWindow_FormClosed -

        /// <summary>
        /// Runs only after FormClosing was not cancelled; it saves changed settings and then tears
        /// down the runtime state.
        /// </summary>
        private void MainWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveSettings();
            CloseForm();
        } // MainWindow_FormClosed

        #endregion
        #endregion
        #region - Close Form -

        /// <summary>
        /// Releases the shared resources, stops communication, data screens and the simulation, and
        /// saves the settings again in case stopping changed them.
        /// </summary>
        private void CloseForm()
        {
            localRes.ReleaseAllResources();
            StopRunning();
            SaveSettings();

        } // CloseForm
        #endregion
        #region - StopRunning -

        /// <summary>
        /// Stops communication, every data screen and any simulation program. It is safe to call
        /// when nothing is running, because each part is checked for null first.
        /// </summary>
        private void StopRunning()
        {
            if (communicationTarget != null)
            {
                communicationTarget.Stop();
                // Once the target is null, the next UpdateTargetInfo call throws inside Invoke,
                // which raises the exception on the status thread, and that thread's catch-all
                // then ends its loop.
                communicationTarget = null;                         // the update thread ends with the target
            }
            StopMdiWindows();
            if (simulationProcess != null)
            {
                // Kill is called only while the process still runs; the reference is cleared in
                // either case.
                if (!simulationProcess.HasExited)
                {
                    simulationProcess.Kill();
                }
                simulationProcess = null;
            }
        } // StopRunning
        #endregion
        #region - Toolbar events -

        #region - Toolbar_MouseDown -

        /// <summary>
        /// Wired to every component tab and to the form itself. On a tab, it finds the ribbon
        /// button under the pointer, remembers it and starts a copy drag carrying that button's
        /// ButtonItemInfo. DoDragDrop returns only when the drag ends, so drop targets can call
        /// DetermineDroppedButton while it is in progress.
        /// </summary>
        private void Toolbar_MouseDown(object sender, MouseEventArgs e)
        {
            RibbonTab    tabPage = sender as RibbonTab;

            // A press that misses every button stores null, so ClearCheckedButton and the
            // Determine methods later see no current button.
            currentCheckedButton = tabPage.GetItemAt(e.Location) as Divelements.SandRibbon.Button;
            if (currentCheckedButton != null)
            {
                tabPage.DoDragDrop(currentCheckedButton.Tag as ButtonItemInfo, DragDropEffects.Copy);
            }          
            
        }

        #endregion
        #endregion

        #region - OfficeMenu Events -
        #region - Save, Open and Save As events -
        /// <summary>
        /// Disables the menu entries that change or replace the workspace. Recent Workspaces and
        /// About are not in this list, so they stay available while running.
        /// </summary>
        private void DisableMenuItems()
        {
            mnuiNew.Enabled = false;
            mnuiOpen.Enabled = false;
            mnuiSave.Enabled = false;
            mnuiSaveAs.Enabled = false;
            mnuiSimulation.Enabled = false;
        }
        private void EnableMenuItems()
        {
            mnuiNew.Enabled = true;
            mnuiOpen.Enabled = true;
            mnuiSave.Enabled = true;
            mnuiSaveAs.Enabled = true;
            mnuiSimulation.Enabled = true;
        }

        /// <summary>
        /// Only the alignment tab is switched; the component tabs stay enabled in both states.
        /// </summary>
        private void EnableToolbarItems(bool enable)
        {
            rbtAlignment.Enabled   = enable;
        }

        /// <summary>
        /// Asks for a workspace file (after the save prompt) and loads it. Simulation mode is
        /// switched off first so the status bar shows the real connection while loading.
        /// </summary>
        private void mnuiOpen_Activate(object sender, EventArgs e)
        {
            string openFilename;

            if (LoadLayoutDialog(out openFilename) == true)
            {
                this.Cursor = Cursors.WaitCursor;
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation = false;
                SetStatusBarCommMessage(Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.GetCommSettings());
                LoadLayout(openFilename);
                this.Cursor = Cursors.Default;
            }
        }


        #endregion
        #region - Exit event -

        /// <summary>
        /// Close raises FormClosing, so the save prompt and its Cancel option still apply.
        /// </summary>
        private void applicationMenu1_Exit(object sender, EventArgs e)
        {
            this.Close();                                                       // MainWindow_FormClosed calls CloseForm
        }

        #endregion
        #endregion

        #region - ToolbarExtender related -




        /// <summary>
        /// Attaches a fresh ButtonItemInfo to each component button. Every info is marked toggable
        /// and left unnamed; most buttons create an Instrument from a template file, the chart
        /// buttons create a Graph and the workbook button creates a Workbook without a template.
        /// </summary>
        private void SetButtonItemsTags()
        {
            ButtonItemInfo  biInfo;


            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Tank1Filename;
            rbbTank1.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Tank2Filename;
            rbbTank2.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Tank3Filename;
            // Only this button carries its own drag icon, copied from index 2 of the toolbar image
            // list, whose key is set to "3.png" in InitializeComponent.
            biInfo.IconBitmap       = new Bitmap(imgToolbarIcons.Images[2]);
            rbbTank3.Tag            = biInfo;

            // Level, LED, numeric, slider, switch and dial buttons below follow the same pattern,
            // each pointing at its own template file.
            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Level1Filename;
            rbbLevel1.Tag       = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Level2Filename;
            rbbLevel2.Tag       = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Level3Filename;
            rbbLevel3.Tag       = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Level4Filename;
            rbbLevel4.Tag       = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Level5Filename;
            rbbLevel5.Tag       = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Level6Filename;
            rbbLevel6.Tag       = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Level7Filename;
            rbbLevel7.Tag       = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Led1Filename;
            rbbLed1.Tag             = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Led2Filename;
            rbbLed2.Tag             = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Led3Filename;
            rbbLed3.Tag             = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Led4Filename;
            rbbLed4.Tag             = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Led5Filename;
            rbbLed5.Tag             = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Led6Filename;
            rbbLed6.Tag             = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Led7Filename;
            rbbLed7.Tag             = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.NumericControl1Filename;
            // This numeric button is hidden in InitializeComponent but still receives its tag.
            rbbNumeric1.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.NumericControl2Filename;
            rbbNumeric2.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.NumericControl3Filename;
            rbbNumeric3.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.NumericControl4Filename;
            rbbNumeric4.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.NumericControl5Filename;
            rbbNumeric5.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Slider1Filename;
            rbbSlider1.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Slider2Filename;
            rbbSlider2.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Slider3Filename;
            rbbSlider3.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Slider4Filename;
            rbbSlider4.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Slider5Filename;
            rbbSlider5.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Switch1Filename;
            rbbSwitch1.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Switch2Filename;
            rbbSwitch2.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Switch3Filename;
            rbbSwitch3.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Switch4Filename;
            rbbSwitch4.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Switch5Filename;
            rbbSwitch5.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Switch6Filename;
            rbbSwitch6.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Dial1Filename;
            rbbDial1.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Dial2Filename;
            rbbDial2.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Dial3Filename;
            rbbDial3.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Dial4Filename;
            rbbDial4.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Dial5Filename;
            rbbDial5.Tag        = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Dial6Filename;
            rbbDial6.Tag        = biInfo;

            // The four chart buttons create Graph components from their chart templates instead of
            // Instruments.
            biInfo = new ButtonItemInfo();
            biInfo.Toggable = true;
            biInfo.Name = string.Empty;
            biInfo.ComponentType = Caltalix.Windows.UCProbe.SharedData.Global.Component.Graph;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.ChartAreaFilename;
            rbbAreaChart.Tag = biInfo;

            biInfo = new ButtonItemInfo();
            biInfo.Toggable = true;
            biInfo.Name = string.Empty;
            biInfo.ComponentType = Caltalix.Windows.UCProbe.SharedData.Global.Component.Graph;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.ChartLineFilename;
            rbbLineChart.Tag = biInfo;

            biInfo = new ButtonItemInfo();
            biInfo.Toggable = true;
            biInfo.Name = string.Empty;
            biInfo.ComponentType = Caltalix.Windows.UCProbe.SharedData.Global.Component.Graph;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.ChartBarFilename;
            rbbBarChart.Tag = biInfo;

            biInfo = new ButtonItemInfo();
            biInfo.Toggable = true;
            biInfo.Name = string.Empty;
            biInfo.ComponentType = Caltalix.Windows.UCProbe.SharedData.Global.Component.Graph;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.ChartTankFilename;
            // The tank chart button is hidden in InitializeComponent, so this tag is set but
            // cannot be dragged by the user.
            rbbTankChart.Tag = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Workbook;
            biInfo.TemplateFilename = string.Empty;
            // The workbook is the only component type here with an empty template file name.
            rbbWorkbook.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Bitmap1Filename;
            // The remaining buttons in the miscellaneous group create Instruments from bitmap,
            // compass, label and artificial-horizon templates.
            rbbBitmap.Tag           = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Compass1Filename;
            rbbCompass.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Label1Filename;
            rbbLabel.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.ArtificialHorizonFilename;
            // The artificial-horizon button is hidden in InitializeComponent, like the tank chart
            // button.
            rbbArtificialHorizon.Tag = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Meter1Filename;
            // Meter buttons close the list with their four meter templates.
            rbbMeter1.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Meter2Filename;
            rbbMeter2.Tag            = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Meter3Filename;
            rbbMeter3.Tag          = biInfo;

            biInfo                  = new ButtonItemInfo();
            biInfo.Toggable         = true;
            biInfo.Name             = string.Empty;
            biInfo.ComponentType    = Caltalix.Windows.UCProbe.SharedData.Global.Component.Instrument;
            biInfo.TemplateFilename = Caltalix.Windows.UCProbe.SharedData.Global.Meter4Filename;
            rbbMeter4.Tag            = biInfo;
        } // SetButtonItemsTags()

        
        #endregion
        #region - Start Stop Click -
        /// <summary>
        /// Toggles between edit and run for the quick-access start/stop button. Entering Run
        /// switches the layout first; communication starts only when the workspace has symbol
        /// files. In simulation mode the simulation program starts before the target is created,
        /// and the data screens start before the target itself starts.
        /// </summary>
        private void rbbStartStop_Click(object sender, EventArgs e)
        {
            Divelements.SandRibbon.Button clickedButton = (Divelements.SandRibbon.Button)sender;
            
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            // Change states
            currentState = (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Edit) ? Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run : Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Edit;
            if (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
            {
                ChangeStartStopIcon(clickedButton);

                try
                {
                    // Must do this first in case there's a thrown exception, so that we don't have to run the other part of the application
                    currentState = Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run;
                    SetRuntimeLayout();  

                    // Without symbol files the form is still in the run layout, but no target,
                    // simulation or status thread is started.
                    if (dataWorkspace.GetSymbolFileCount() > 0)
                    {
                        if (Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation == true)
                        {
                            StartSimulationProcess();
                        }

                        communicationTarget = GetCommType();
                        // The target reports text and connection state through these two
                        // delegates, both of which marshal onto the UI thread.
                        communicationTarget.SetStatusMessageDelegate(SetStatusBarSpecificMessage);
                        communicationTarget.SetStatusIconDelegate(SetStatusBarSpecificMessageIcon);

                        RunMdiWindows();

                        communicationTarget.Start();
                        
                        // The status thread polls the target only while currentState is Run, so it
                        // must start after the state change.
                        StartTargetUpdateThread();
                    }
                }
                catch (Win32Exception exception)
                {
                    // After a Win32 error, communication and screens are stopped, but currentState
                    // stays Run; the next click flips it to Edit through StopApplication.
                    StopRunning();

                    // Commission review #42
                    ExceptionPolicy.HandleException(exception, "Notify User");
                }
            }
            else
            {
                StopApplication(clickedButton);
            }

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
        #endregion
        #region - StopApplication -

        /// <summary>
        /// Returns the form to edit state. currentState is set to Edit first, which ends the status
        /// thread's loop and picks the play icon in ChangeStartStopIcon.
        /// </summary>
        private void StopApplication(Divelements.SandRibbon.Button clickedButton)
        {
            // Change state        
            currentState = Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Edit;
            ChangeStartStopIcon(clickedButton);

            // Check for access violation errors HERE
            try
            {
                StopRunning();
                SetEditLayout();
            }
            catch
            {
                // If stopping throws, only the symbol browser is made writable again; the other
                // edit-layout steps are skipped.
                symbolBrowser.SetState(true);
                // don't do anything if this one fails. at least we tried to stop
            }
        } // StopApplication
        #endregion
        #region - ChangeStartStopIcon -
        /// <summary>
        /// Shows the stop image while running and the play image otherwise; in the edit case it
        /// also clears the button's checked look. The caller must set currentState before calling.
        /// </summary>
        private void ChangeStartStopIcon(Divelements.SandRibbon.Button clickedButton)
        {
            // Toggle icon
            if (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
            {
                clickedButton.Image     = (Bitmap)localRes.GetObject("StopHS");
            }
            else
            {
                clickedButton.Image     = (Bitmap)localRes.GetObject("PlayHS");
                clickedButton.Checked = false;
            }
        } // ChangeStartStopIcon
        #endregion



 










        #region - Alignment Toolbar Events -
        #region - MainRibbon_NeedsToHelpRequested -

        /// <summary>
        /// Pressing help on the ribbon opens the user manual.
        /// </summary>
        private void rbMainRibbon_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            tsmnuUserManual_Click(sender, hlpevent);
        }
        #endregion
        #region - DropInActiveWindow -
        /// <summary>
        /// Returns the last active data screen if the given screen point lies inside its bounds,
        /// and null otherwise. Example: a window at Location (0,0) whose client origin is at screen
        /// (200,150), 400 by 300 pixels, gives a test origin of (192,116) and accepts X from 192 to
        /// 592 and Y from 116 to 416.
        /// </summary>
        private Caltalix.Windows.UI.Support.MdiWindow DropInActiveWindow(Point dropLocation)
        {
            Point  wdwLocation;
            bool   dropIsInWidthBorders;
            bool   dropIsInHeightBorders;
            Caltalix.Windows.UI.Support.MdiWindow window = null;

            if (lastActiveWindow != null && lastActiveWindow.IsOpen == true)                      // if there's an active window
            {
                // The gap constants shift the origin up and left to cover the window frame and
                // caption above the client area.
                wdwLocation = lastActiveWindow.PointToScreen( new Point(lastActiveWindow.Location.X - WindowXGap, lastActiveWindow.Location.Y - WindowYGap) );   // get its location
                dropIsInWidthBorders = (dropLocation.X >= wdwLocation.X) && (dropLocation.X <= (wdwLocation.X + lastActiveWindow.Width));      // check if it is in width borders
                dropIsInHeightBorders = (dropLocation.Y >= wdwLocation.Y) && (dropLocation.Y <= (wdwLocation.Y + lastActiveWindow.Height));     // check if it is in height borders

                if (true == dropIsInWidthBorders && true == dropIsInHeightBorders)
                {
                    window = lastActiveWindow;
                }
            }


            return (window);
        } // DropInActiveWindow()

        #endregion

        #region - MakeSameHeight Event -

        /// <summary>
        /// This and the align handlers below act on the dock manager's active tabbed document, not
        /// on lastActiveWindow, and do nothing when that document is not a data screen.
        /// </summary>
        private void tsbutMakeSameHeight_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = sdmDockManager.ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;

            if (mdiWindow != null)
            {
                mdiWindow.MakeSameHeight();
            }
        } // tsbutMakeSameHeight_Activate
        #endregion
        #region - rbAlignLefts_Activate -
        /// <summary>
        /// Lines up the selected components' left edges on the front data screen.
        /// </summary>
        private void rbAlignLefts_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = sdmDockManager.ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;

            if (mdiWindow != null)
            {
                mdiWindow.AlignLefts();
            }
        } // rbAlignLefts_Activate
        #endregion
        #region - rbAlignRights_Activate -
        /// <summary>
        /// Lines up the selected components' right edges on the front data screen.
        /// </summary>
        private void rbAlignRights_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = sdmDockManager.ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;

            if (mdiWindow != null)
            {
                mdiWindow.AlignRights();
            }

        } // rbAlignRights_Activate
        #endregion
        #region - rbAlignTops_Activate -
        /// <summary>
        /// Lines up the selected components' top edges on the front data screen.
        /// </summary>
        private void rbAlignTops_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = sdmDockManager.ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;

            if (mdiWindow != null)
            {
                mdiWindow.AlignTops();
            }
        } // rbAlignTops_Activate
        #endregion
        #region - rbAlignBottoms_Activate -
        /// <summary>
        /// Lines up the selected components' bottom edges on the front data screen.
        /// </summary>
        private void rbAlignBottoms_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = sdmDockManager.ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;

            if (mdiWindow != null)
            {
                mdiWindow.AlignBottoms();
            }

        } // rbAlignBottoms_Activate
        #endregion
        #region - rbAlignCenters_Activate -
        /// <summary>
        /// Wired in InitializeComponent to the horizontal-centers button.
        /// </summary>
        private void rbAlignCenters_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = sdmDockManager.ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;

            if (mdiWindow != null)
            {
                mdiWindow.AlignCenters();
            }
        } // rbAlignCenters_Activate
        #endregion
        #region - rbAlignMiddles_Activate -
        /// <summary>
        /// Wired in InitializeComponent to the vertical-centers button.
        /// </summary>
        private void rbAlignMiddles_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = sdmDockManager.ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;

            if (mdiWindow != null)
            {
                mdiWindow.AlignMiddles();
            }
        } // rbAlignMiddles_Activate
        #endregion
        #region - tsbutAlignToGrid_Activate -
        /// <summary>
        /// Snaps the front data screen's components to its grid.
        /// </summary>
        private void tsbutAlignToGrid_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = sdmDockManager.ActiveTabbedDocument as Caltalix.Windows.UI.Support.MdiWindow;
            if (mdiWindow != null)
            {
                mdiWindow.AlignToGrid();
            }
        } // AlignToGrid_EventHandler
        #endregion
        #endregion

		#region - ToolbarExtender Events -

        #region - rbbToolBar_Activate -
        /// <summary>
        /// Same start/stop sequence as rbbStartStop_Click; the difference is that a Win32 failure
        /// here also re-enables the workspace menu items before stopping.
        /// </summary>
        private void rbbToolBar_Activate(object sender, EventArgs e)
        {
            Divelements.SandRibbon.Button clickedButton = (Divelements.SandRibbon.Button)sender;

            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            currentState = (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Edit) ? Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run : Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Edit;
            if (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
            {
                ChangeStartStopIcon(clickedButton);

                try
                {
                    // Must do this first in case there's a thrown exception, so that we don't have to run the other part of the application
                    currentState = Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run;
                    SetRuntimeLayout();

                    if (dataWorkspace.GetSymbolFileCount() > 0)
                    {
                        if (Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation == true)
                        {
                            StartSimulationProcess();
                        }

                        communicationTarget = GetCommType();
                        communicationTarget.SetStatusMessageDelegate(SetStatusBarSpecificMessage);
                        communicationTarget.SetStatusIconDelegate(SetStatusBarSpecificMessageIcon);

                        RunMdiWindows();

                        communicationTarget.Start();
                        
                        StartTargetUpdateThread();
                    }
                }
                catch (Win32Exception exception)
                {
                    EnableMenuItems();
                    StopRunning();

                    // Commission review #42
                    ExceptionPolicy.HandleException(exception, "Notify User");
                }
            }
            else
            {
                StopApplication(clickedButton);
            }

            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }
        #endregion
        #region - Run Layout Methods -
        #region - SetRuntimeLayout -

        /// <summary>
        /// Puts the form into the run layout: the tool windows become read-only, the explorer and
        /// browser collapse, the alignment tab and file menu items are disabled, and the ribbon is
        /// minimized.
        /// </summary>
        private void SetRuntimeLayout()
        {
            symbolBrowser.SetState(false);                          // make it read-only
            workspaceExplorer.SetState(false);                      // make it read-only
            propertiesEditor.SetState(false);

            workspaceExplorer.Collapsed = true;
            symbolBrowser.Collapsed     = true;
            EnableToolbarItems(false);                              // disable these toolbars
            DisableMenuItems();                                     // disable All options with write capabilities
            // Clearing the flag ends any running UpdateControls loop after its current round.
            updateControls              = false;
            // Refresh repaints the form after the tool windows collapse and before the ribbon is
            // minimized.
            Refresh();

            rbMainRibbon.Minimized      = true;

            SetStatusBarMainMessage(RunningMessage);
            rbMainRibbon.Minimized      = true;
        } // SetRuntimeLayout

        #endregion
        #region - SetEditLayout -

        /// <summary>
        /// Reverses SetRuntimeLayout: the tool windows become writable and expanded again, the
        /// menus and alignment tab are enabled, and the ribbon is restored.
        /// </summary>
        private void SetEditLayout()
        {
            symbolBrowser.SetState(true);                           // make it write-enabled
            workspaceExplorer.SetState(true);                       // make it write-enabled
            propertiesEditor.SetState(true);

            symbolBrowser.Collapsed     = false;
            workspaceExplorer.Collapsed = false;
            EnableToolbarItems(true);                               // enable these toolbars
            EnableMenuItems();                                      // enable All options with write capabilities
            SetStatusBarMainMessage(ReadyMessage);
            updateControls              = false;
            rbMainRibbon.Minimized      = false;

        } // SetEditLayout

        #endregion
        #region - RunMdiWindows -

        /// <summary>
        /// Prepares every data screen for running, then starts only the open ones. Screens that are
        /// closed still relink their symbols and show the run mode in the explorer, but their Run
        /// is not called.
        /// </summary>
        private void RunMdiWindows()
        {
            List<Caltalix.Windows.UI.Support.MdiWindow> visibleWindows;

            foreach (Caltalix.Windows.UI.Support.MdiWindow child in dataScreens)
            {
                child.RelinkSymbols();                          // Before running
                
                // If the symbol browser is stopped, the data screens will show 
                // in the workspace explorer corresponding color to state of data screen
                // to show user that this data screen is running.
                workspaceExplorer.SetScreenMode(child.DataScreenKey, Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run);
            }

            visibleWindows = GetVisibleWindows();

            // The demo control count is reset once, on the first open window, before any window
            // runs.
            if (visibleWindows.Count > 0)
            {
                visibleWindows[0].ResetDemoControlCount();
            }
            
            foreach (Caltalix.Windows.UI.Support.MdiWindow child in visibleWindows)      // start all windows runnable objects
            {
                child.Run();
            }
        } // RunMdiWindows

        #endregion
        #region - StopMdiWindows -

        /// <summary>
        /// Stops every data screen, open or closed, and shows each as being in edit mode in the
        /// explorer.
        /// </summary>
        private void StopMdiWindows()
        {
            foreach (Caltalix.Windows.UI.Support.MdiWindow child in dataScreens)
            {
                child.Stop();
                workspaceExplorer.SetScreenMode(child.DataScreenKey, Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Edit);
            }
        } // StopMdiWindows
        #endregion
        #endregion
		#endregion
		#region - Public Methods -

        public void EnableAlignmentToolbar(bool enable)
        {
        }

		/// <summary>
		/// Redraws the screen guidelines on every data screen, including closed ones.
		/// </summary>
		public void UpdateScreenBoundaries()
		{
			foreach (Caltalix.Windows.UI.Support.MdiWindow window in dataScreens)
			{
				window.DrawScreenGuidelines();
			}
		}

        #region - Import End Export Nodes -

        /// <summary>
        /// Writes the selected screens and explorer nodes to a new archive. Unlike Save As, this
        /// does not rename the current workspace.
        /// </summary>
        public void ExportNodes()
        {
            string exportFilename;

            if (ExportDialog(out exportFilename) == true)
            {
                Export(exportFilename);
            }
        }

        /// <summary>
        /// Merges another archive into the current workspace. Unlike Open, it does not first ask to
        /// save.
        /// </summary>
        public void ImportNodes()
        {
            string importFilename;

            if (ImportLayoutDialog(out importFilename) == true)
            {
                this.Cursor = Cursors.WaitCursor;
                Import(importFilename);
                this.Cursor = Cursors.Default;
            }
        }

        #endregion
        #region - User Window Creation and Deletion -
        #region - CreateDataScreen -

        public void CreateDataScreen(string key, string name)
        {
            CreateUserWindow(sdmDockManager, key, name);
        }

        #endregion
        #region - DeleteUserWindow -

        /// <summary>
        /// Removes a data screen by key. The screen is dropped from the command cache and from
        /// dataScreens, and its dock window is destroyed rather than hidden. The two halves are
        /// independent, so a dock window is still closed even if the key is missing from the list.
        /// </summary>
        public void DeleteUserWindow(string key)
        {
            int index;
            Caltalix.Windows.UI.Support.MdiWindow screen; 
            
            screen = FindDataScreenIx(key, out index);

            if (screen != null)
            {
                if (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
                {
                        // In run state, that screen's queued fast commands are removed before its
                        // command set is deleted.
                        Caltalix.Windows.UCProbe.SharedData.CommandCache.Instance.RemoveCommandsInFastQueue(dataScreens[index].DataScreenKey);
                }
                dataScreens[index].RemoveAllSymbolsFromCommandCache();
                Caltalix.Windows.UCProbe.SharedData.CommandCache.Instance.RemoveCommandSet(key);
                dataScreens.RemoveAt(index);                                // delete user window from data screens list
            }               

            string guidString = FindGuid(key);                              // find the guid for the user window

            if (guidString != string.Empty)                                 // close the window
            {
                DockControl control = sdmDockManager.FindControl(new Guid(guidString));
                // RemoveControl makes Close destroy the dock window instead of keeping it for
                // reopening.
                control.CloseAction = DockControlCloseAction.RemoveControl;
                control.Close();
            } 

            // Focus on the next available Component
            Caltalix.Windows.UI.Support.MdiWindow.LastComponentWithFocus = FocusOnNextAvailableComponent();
        } // DeleteUserWindow
        #endregion
        #endregion
        #region - RenameDataScreen -

        /// <summary>
        /// Renames a data screen's dock window and, when it is an MdiWindow, its content title. An
        /// unknown key does nothing.
        /// </summary>
        public void RenameDataScreen(string key, string newName)
        {
            string guidString = FindGuid(key);

            if (guidString != string.Empty)
            {
                DockControl control      = sdmDockManager.FindControl(new Guid(guidString));
                Caltalix.Windows.UI.Support.MdiWindow mdiWindow = control as Caltalix.Windows.UI.Support.MdiWindow;
                control.Name             = newName;
                control.Text             = newName;

                if (mdiWindow != null)
                {
                    mdiWindow.ContentTitle = newName;
                }
            }
        } // RenameDataScreen
        #endregion
        #region - RemoveFileFromWindows -
        /// <summary>
        /// Each data screen, open or closed, drops its references to the given symbol file.
        /// </summary>
        public void RemoveFileFromWindows(string symbolFilepath)
        {
            foreach (Caltalix.Windows.UI.Support.MdiWindow window in dataScreens)
            {
                window.RemoveSymbolFile(symbolFilepath);
            }
        } // RemoveFileFromWindows


        #endregion
        #region - SwitchToUserWindow -

        /// <summary>
        /// Brings a data screen to the front by key. A closed window is reopened, after its running
        /// symbols are enabled if the workspace is running. An open window is activated. A key with
        /// no dock window is loaded through the explorer and added as a new tab, and it starts
        /// running if the workspace is in run state.
        /// </summary>
        public void SwitchToUserWindow(string key)
        {
            string guidString = FindGuid(key);
            string newFilename;

            if (guidString != string.Empty)
            {
                DockControl control = sdmDockManager.FindControl(new Guid(guidString));
                if (control.IsOpen == false)
                {
                    if (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
                    {
                        Caltalix.Windows.UI.Support.MdiWindow mdi = control as Caltalix.Windows.UI.Support.MdiWindow;
                        mdi.EnableRunningSymbols(true);
                    }
                    
                    control.Open();
                }
                else
                {
                    control.Activate();
                }
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;
                // The out value is the explorer node key for the new window; AddDockingWindow
                // ignores the call if either value is null.
                Caltalix.Windows.UI.Support.MdiWindow newWindow = workspaceExplorer.GetMdiWindowFromFile(out newFilename);
                AddDockingWindow(newWindow, newFilename);
                if (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
                {
                    newWindow.LoadSymbolsAndRun();
                }

                // Commission Review #29
                if (sdmDockManager.GetDockControls(DockSituation.Document).GetLength(0) == 1)
                {
                    Caltalix.Windows.UI.Support.MdiWindow.LastComponentWithFocus = FocusOnNextAvailableComponent();
                }
                this.Cursor = Cursors.Default;
            }
        } // SwitchToUserWindow
        #endregion


        #region - DetermineCheckedButton -
        /// <summary>
        /// Both this method and DetermineDroppedButton return the component type stored on the
        /// button that was last pressed on a component tab.
        /// </summary>
        public Caltalix.Windows.UCProbe.SharedData.Global.Component DetermineCheckedButton()
        {
            return ((currentCheckedButton.Tag as ButtonItemInfo).ComponentType);
        } // DetermineCheckedButton
        #endregion
        #region - DetermineDroppedButton -
        public Caltalix.Windows.UCProbe.SharedData.Global.Component DetermineDroppedButton()
        {
            return ((currentCheckedButton.Tag as ButtonItemInfo).ComponentType);
        } // DetermineDroppedButton
        #endregion



        #region - GetSymbolRunInformation -

        /// <summary>
        /// Only the first symbol's file path is passed along, so the list is expected to hold
        /// symbols of one file. An empty list does nothing.
        /// </summary>
        public void GetSymbolRunInformation(List<Caltalix.Windows.UCProbe.SharedData.ComponentSymbol> symbols)
        {
            if (symbols.Count > 0)
            {
                dataWorkspace.DetermineSymbolRunInformation(symbols[0].Filepath, symbols);     
            }
        }
        #endregion
        #region - FocusOnNextAvailableComponent -

        /// <summary>
        /// Focuses the first IComponent child of the given window and returns it. If the window has
        /// no controls at all, the data screens are searched in order instead. If the window has
        /// controls but none is an IComponent, null is returned without that search.
        /// </summary>
        public IComponent FocusOnNextAvailableComponent(Caltalix.Windows.UI.Support.MdiWindow activeWindow)
        {
            IComponent firstControlToSetFocusOn = null;

            if (activeWindow.Controls.Count > 0)
            {
                foreach (Control childControl in activeWindow.Controls)
                {
                    firstControlToSetFocusOn = childControl as IComponent;
                    if (firstControlToSetFocusOn != null)
                    {
                        (childControl as IDesignable).SetFocus();
                        break;
                    }
                }
            }
            else
            {
                foreach (Caltalix.Windows.UI.Support.MdiWindow mdiWindow in dataScreens)
                {
                    if (mdiWindow.Controls.Count > 0)
                    {
                        foreach (Control childControl in mdiWindow.Controls)
                        {
                            firstControlToSetFocusOn = childControl as IComponent;
                            if (firstControlToSetFocusOn != null)
                            {
                                (childControl as IDesignable).SetFocus();
                                break;
                            }
                        }
                        // Stops the search at the first screen that yields a component.
                        if (firstControlToSetFocusOn != null)
                        {
                            break;
                        }
                    }
                }
            }

            return (firstControlToSetFocusOn);
        } // FocusOnNextAvailableComponent()


        /// <summary>
        /// Same as the overload above but only looks at lastActiveWindow, with no fallback to the
        /// other screens; null means no component was found there.
        /// </summary>
        public IComponent FocusOnNextAvailableComponent()
        {
            IComponent firstControlToSetFocusOn = null;

            if (lastActiveWindow.Controls.Count > 0)
            {
                foreach (Control childControl in lastActiveWindow.Controls)
                {
                    firstControlToSetFocusOn = childControl as IComponent;
                    if (firstControlToSetFocusOn != null)
                    {
                        (childControl as IDesignable).SetFocus();
                        break;
                    }
                }
            }

            return (firstControlToSetFocusOn);
        } // FocusOnNextAvailableComponent()


        #endregion



        #region - IsSymbolFilePathCorrect -

        /// <summary>
        /// Checks whether a symbol file path has been replaced. The first watcher whose old path
        /// matches exactly returns false with its new path; otherwise the method returns true with
        /// an empty string. The comparison is ordinal and case-sensitive.
        /// </summary>
        public bool IsSymbolFilepathCorrect(string symbolFilepath, out string newSymbolFilepath)
        {
            bool filePathCorrect = true;
            newSymbolFilepath    = "";

            foreach (SymbolFileWatcher watcher in fileWatchers)
            {
                if (watcher.OldSymbolFilepath.Equals(symbolFilepath) == true)
                {
                    filePathCorrect     = false;
                    newSymbolFilepath   = watcher.NewSymbolFilepath;
                    break;
                }


            }

            return (filePathCorrect);
        } // IsSymbolFilePathCorrect

        #endregion

        #region - DetermineIfSymbolExists -

        public bool DetermineIfSymbolExists(Caltalix.Windows.UCProbe.SharedData.ComponentSymbol symbol)
        {
            return (dataWorkspace.DetermineIfSymbolExists(symbol));
        } // DetermineIfSymbolExists

        #endregion

        #region - ClearChecked State of toolbar buttons -


        public void ClearCheckedButton()
        {
            if (currentCheckedButton != null)
            {
                currentCheckedButton.Checked = false;
            }
        }


        #endregion

        #region - GetSymbolFiles -

        public SymbolFile GetSymbolFiles()
        {
            return (dataWorkspace.SymbolFiles);
        }

        #endregion

        #region - AddFileWatcher -

        /// <summary>
        /// Entries are appended without checking for duplicates, so for the same old path the
        /// earliest entry wins in IsSymbolFilepathCorrect.
        /// </summary>
        public void AddFileWatcher(string symbolOldFilepath, string symbolNewFilepath)
        {
            fileWatchers.Add(new SymbolFileWatcher(symbolOldFilepath, symbolNewFilepath));
        } // AddFileWatcher

        #endregion

        #region - SymbolsRemoved -

        /// <summary>
        /// Sets the removed-symbols flag on every data screen; GetRemovedSymbols reads it back per
        /// screen.
        /// </summary>
        public void SymbolsRemoved()
        {
            foreach (Caltalix.Windows.UI.Support.MdiWindow mdiWindow in dataScreens)
            {
                mdiWindow.RemovedSymbols = true;
            }
        }

        #endregion

        #region - GetMdiWindow -

        /// <summary>
        /// Returns the first data screen with the given key, or null.
        /// </summary>
        public Caltalix.Windows.UI.Support.MdiWindow GetMdiWindow(string dataScreenKey)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = null;

            foreach (Caltalix.Windows.UI.Support.MdiWindow window in dataScreens)
            {
                if (window.DataScreenKey.Equals(dataScreenKey) == true)
                {
                    mdiWindow = window;
                    break;
                }
            }

            return (mdiWindow);
        } // GetMdiWindow

        #endregion

        #region - FindDataScreenIx -

        /// <summary>
        /// Returns the data screen with the given key and its index in dataScreens. With keys A, B,
        /// C, searching B returns B and index 1. When no key matches, the result is null and the
        /// index equals the count (3 here), so callers must check for null before using the index.
        /// </summary>
        public Caltalix.Windows.UI.Support.MdiWindow FindDataScreenIx(string dataScreenKey, out int screenIx)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = null;
            screenIx                                       = 0;

            foreach (Caltalix.Windows.UI.Support.MdiWindow window in dataScreens)
            {
                if (window.DataScreenKey.Equals(dataScreenKey) == true)
                {
                    mdiWindow = window;
                    break;
                }

                screenIx++;
            }
           
            return (mdiWindow);
        } // FindDataScreenIx

        #endregion

        #region - EnableScreenIcon -

        public void EnableScreenIcon(string dataScreenKey, bool enable)
        {
            workspaceExplorer.EnableScreenIcon(dataScreenKey, enable);
        }

        #endregion
        #region - EnableSymbols -

        /// <summary>
        /// Sets the symbol-enable flag of one data screen; an unknown key does nothing.
        /// </summary>
        public void EnableSymbols(string dataScreenKey, bool enable)
        {
            int index;
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = FindDataScreenIx(dataScreenKey, out index);
            
            if (mdiWindow != null)
            {
                mdiWindow.EnableSymbols = enable;
            }
        }

        #endregion

        #region - EnableRunningSymbols -

        /// <summary>
        /// Forwards the running-symbol switch to one data screen; an unknown key does nothing.
        /// </summary>
        public void EnableRunningSymbols(string dataScreenKey, bool enable)
        {
            int index;
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = FindDataScreenIx(dataScreenKey, out index);

            if (mdiWindow != null)
            {
                mdiWindow.EnableRunningSymbols(enable);
            }
        }

        #endregion

        #region - EnableCommandSet-

        /// <summary>
        /// Switches a screen's command set in the shared command cache by key, without checking
        /// that the screen exists.
        /// </summary>
        public void EnableCommandSet(string dataScreenKey, bool enable)
        {
            Caltalix.Windows.UCProbe.SharedData.CommandCache.Instance.EnableCommandSet(dataScreenKey, enable);
        }

        #endregion

        #region - AreSymbolsEnabled -

        /// <summary>
        /// Returns false for an unknown key as well as for a screen whose symbols are disabled.
        /// </summary>
        public bool AreSymbolsEnabled(string dataScreenKey)
        {
            int index;
            bool enabled = false;
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow = FindDataScreenIx(dataScreenKey, out index);

            if (mdiWindow != null)
            {
                enabled = mdiWindow.EnableSymbols;
            }

            return (enabled);
        }
        #endregion

        #region - SetScreenToRunMode -

        public void SetScreenToRunMode(string dataScreenKey)
        {
            workspaceExplorer.SetScreenMode(dataScreenKey, Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run);
        }

        #endregion


        #region - GetCurrentState -

        public Caltalix.Windows.UCProbe.SharedData.Global.WindowState GetCurrentState()
        {
            return (currentState);
        }

        #endregion

        #region - GetBackGradientColor -

        /// <summary>
        /// Lets other windows paint with the ribbon's button-group background color, so they match
        /// the current ribbon colors.
        /// </summary>
        public Color GetBackGradientColor()
        {
            return (rbOfficeManager.Renderer.ColorTable.ButtonGroupBackground);
        }
        
        #endregion

        #region - GetRemovedSymbols -

        /// <summary>
        /// Returns false for an unknown key.
        /// </summary>
        public bool GetRemovedSymbols(string dataScreenKey)
        {
            Caltalix.Windows.UI.Support.MdiWindow mdiWindow;
            int ignoreIndex;
            bool removedSymbols = false;

            mdiWindow = FindDataScreenIx(dataScreenKey, out ignoreIndex);
            if (mdiWindow != null)
            {
                removedSymbols = mdiWindow.RemovedSymbols;
            }


            return (removedSymbols);
        }

        #endregion



        #region - SetStatusBarMessages -

        public void SetStatusBarCommMessage(string message)
        {
            sbCommMessage.Text = message;
        }

        #endregion
        #region - SetFocusedComponent -

        /// <summary>
        /// Marks one component as focused across all data screens. Every other IComponent child has
        /// its size marks hidden, and the focused one has them shown. Any child that is not an
        /// IComponent, or that is the focused one, takes the else branch, which only sets the
        /// focused component's marks again.
        /// </summary>
        public void SetFocusedComponent(IComponent focusedComponent)
        {
            IComponent component;

            foreach (Caltalix.Windows.UI.Support.MdiWindow mdiWindow in dataScreens)
            {
                foreach (Control childControl in mdiWindow.Controls)
                {
                    component = childControl as IComponent; 

                    if (component != null && component != focusedComponent)
                    {
                        component.ShowSizeMarks = false;
                    }
                    else
                    {
                        focusedComponent.ShowSizeMarks = true;
                    }
                }
            }

            // The focused component is also stored in MdiWindow's static LastComponentWithFocus,
            // where the layout and delete code read it.
            Caltalix.Windows.UI.Support.MdiWindow.LastComponentWithFocus = focusedComponent;
        }
        #endregion
        #endregion

        #region - Private Methods -

        #region - SetToStopStateFromCommunication -

        private void SetToStopStateFromCommunication()
        {
        } // SetToStopStateFromCommunication

        #endregion

        #region - UpdateVariableRatePanel -

        private void UpdateVariableRatePanel()
        {
            try
            {
            }
            catch (ArgumentOutOfRangeException)
            {
            }
        } // UpdateVariableRatePanel

        #endregion
        #region - applicationMenu1_ShowOptions -

        /// <summary>
        /// Shows the options dialog modally with a reference back to this form.
        /// </summary>
        private void applicationMenu1_ShowOptions(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.OptionsDialog optionsDialog = new Caltalix.Windows.UI.Support.OptionsDialog();

            optionsDialog.MainWindowReference                      = this;
            optionsDialog.ShowDialog();
        }
        #endregion

        #region - mnuiSaveAs_Activate -
        /// <summary>
        /// SaveLayoutDialog renames the workspace as soon as a file is chosen, before SaveLayout
        /// writes it.
        /// </summary>
        private void mnuiSaveAs_Activate(object sender, EventArgs e)
        {
            string saveFilename;

            if (SaveLayoutDialog(out saveFilename) == true)
            {
                SaveLayout(saveFilename);
            }

        }

        #endregion
        #region - mnuiNew_Activate -

        /// <summary>
        /// Starts an empty workspace after the save prompt. Yes saves and then resets, No resets
        /// without saving, Cancel leaves everything as it is. If the save dialog itself is
        /// cancelled, the reset still happens.
        /// </summary>
        private void mnuiNew_Activate(object sender, EventArgs e)
        {
            DialogResult saveMsgBoxResult;

            saveMsgBoxResult = DisplaySaveBeforeExitMessage();

            if (saveMsgBoxResult == DialogResult.Yes)
            {
                mnuiSave_Activate(sender, e);
                NewWorkspace();
            }
            else if (saveMsgBoxResult == DialogResult.No)
            {
                NewWorkspace();
            }
            else
            {
                //cancel
            }
        }

        #endregion
        #region - mnuiSave_Activate -

        /// <summary>
        /// Saves to the current path. A workspace still named with the default title is treated as
        /// never saved, so it goes through the file dialog first.
        /// </summary>
        private void mnuiSave_Activate(object sender, EventArgs e)
        {
             string saveFilename;

             if (currentWorkspaceName.Equals(DefaultWorkspaceName) == true)
             {
                 if (SaveLayoutDialog(out saveFilename) == true)
                 {
                     SetStatusBarInfoIcon(SaveAllIcon);
                     SaveLayout(saveFilename);
                     SetStatusBarInfoIcon("");
                 }
             }
             else
             {
                 SetStatusBarInfoIcon(SaveAllIcon);
                 SaveLayout(currentWorkspacePath);
                 SetStatusBarInfoIcon("");
             }
        }

        #endregion
        #region - FilenameWithoutExtension -

        /// <summary>
        /// Cuts the path at its last dot; "C:\ws\plant.wsp" becomes "C:\ws\plant", and a path
        /// without a dot is returned unchanged.
        /// </summary>
        private string FilenameWithoutExtension(string filepath)
        {
            int index                = filepath.LastIndexOf(".");
            string filepathWithoutExt = filepath;
        
            if (index != -1)
            {
                filepathWithoutExt = filepath.Substring(0, index);
            }

            return (filepathWithoutExt);
        }

        #endregion

        #region - Load Form Methods -

        #region - LoadLayoutDialog -

        /// <summary>
        /// Asks whether to save, then shows the open dialog filtered to workspace files. It returns
        /// false with an empty path when the prompt or the dialog is cancelled.
        /// </summary>
        private bool LoadLayoutDialog(out string layoutFilepath)
        {
            DialogResult result;
            DialogResult saveMsgBoxResult;

            bool successful = false;
            ofdLoadFile.FileName = "";
            layoutFilepath = "";
            ofdLoadFile.Filter = LayoutFileFormat;

            saveMsgBoxResult = DisplaySaveBeforeExitMessage();

            if (saveMsgBoxResult == DialogResult.Yes)
            {
                // Passes this form and a null event argument to the save handler, which does not
                // use either.
                mnuiSave_Activate(this, null);                 // save before exit
            }

            if (saveMsgBoxResult != DialogResult.Cancel)                           // if there's a current project setup loaded
            {
                result = ofdLoadFile.ShowDialog();                                      // display dialog
                if (result == DialogResult.OK)                                          // If "OK" was pressed
                {
                    layoutFilepath = ofdLoadFile.FileName;
                    successful = true;

                }
            }

            return (successful);


            
        } // LoadLayoutDialog
        #endregion

        #region - ImportLayoutDialog -

        /// <summary>
        /// Same open dialog as LoadLayoutDialog but without the save prompt, since importing keeps
        /// the current workspace.
        /// </summary>
        private bool ImportLayoutDialog(out string layoutFilepath)
        {
            DialogResult result;

            bool successful = false;
            ofdLoadFile.FileName = "";
            layoutFilepath = "";
            ofdLoadFile.Filter = LayoutFileFormat;

            result = ofdLoadFile.ShowDialog();                                      // display dialog
            if (result == DialogResult.OK)                                          // If "OK" was pressed
            {
                layoutFilepath = ofdLoadFile.FileName;
                successful = true;
            }
            return (successful);
        } // ImportLayoutDialog
        #endregion

        #region - UpdateWorkspaceName -

        /// <summary>
        /// Records a new workspace path and shows its file name in the title. The name is the text
        /// after the last backslash.
        /// </summary>
        private void UpdateWorkspaceName(string workspaceFilepath)
        {
            string[] splitPartsOfFilePath;

            splitPartsOfFilePath = workspaceFilepath.Split('\\');
            currentWorkspaceName = splitPartsOfFilePath[splitPartsOfFilePath.GetLength(0) - 1];

            // Commission review #54
            previousWorkspacePath = (currentWorkspacePath == MainWindow.DefaultWorkspaceName) ? workspaceFilepath : currentWorkspacePath;
            currentWorkspacePath  = workspaceFilepath;
            Text = localRes.GetString("strFormText") + " - " + currentWorkspaceName;
        } // UpdateWorkspaceName(filepath)

        #endregion

        #endregion
        #region - Save Form Methods -

        #region - SaveLayoutDialog -

        /// <summary>
        /// Shows the save dialog. On OK it also renames the workspace to the chosen file, which
        /// later saves then use.
        /// </summary>
        private bool SaveLayoutDialog(out string layoutFilepath)
        {
            DialogResult result;

            bool successful = false;
            ofdSaveFile.FileName = "";
            layoutFilepath = "";
            ofdSaveFile.Filter = LayoutFileFormat;
            result = ofdSaveFile.ShowDialog();
            if (result == DialogResult.OK)
            {
                layoutFilepath = ofdSaveFile.FileName;

                successful = true;
                UpdateWorkspaceName(layoutFilepath);
            }
            return (successful);
        } // SaveLayoutDialog
        #endregion
        #region - ExportDialog -

        /// <summary>
        /// Same save dialog as SaveLayoutDialog, but it leaves the workspace name and path
        /// unchanged.
        /// </summary>
        private bool ExportDialog(out string layoutFilepath)
        {
            DialogResult     result;

            bool successful          = false;
            ofdSaveFile.FileName     = "";
            layoutFilepath           = "";
            ofdSaveFile.Filter       = LayoutFileFormat;
            result                   = ofdSaveFile.ShowDialog();
            if (result == DialogResult.OK)
            {
                layoutFilepath       = ofdSaveFile.FileName;

                successful           = true;
            }
            return (successful);
        } // ExportDialog
        #endregion
        #endregion

        #endregion

        #region - Help Menu Methods -
        /// <summary>
        /// Shows the about box modally.
        /// </summary>
        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Caltalix.Windows.UI.Support.AboutProbe aboutProbe = new Caltalix.Windows.UI.Support.AboutProbe();

            aboutProbe.ShowDialog();
        } 
        /// <summary>
        /// Opens the user manual that sits next to the executable through the shell's file
        /// association.
        /// </summary>
        private void tsmnuUserManual_Click(object sender, EventArgs e)
        {
            string appPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            string userManualFilepath = appPath + System.IO.Path.DirectorySeparatorChar + UserManualFilename;

            // Commission review #44
            try
            {
                Process.Start(userManualFilepath);
            }
            catch (Win32Exception exception)
            {
                // Error code for Fine was not found - was not able to import an error code
                // from localres so for now I am hard coding ...
                if (exception.ErrorCode == -2147467259)
                {
                    MessageBox.Show(exception.Message);
                    GoToAdobeWebsite();
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }
        #endregion

        #region - Recent Workspaces -
        #region - BeforePopup event -
        /// <summary>
        /// Rebuilds the recent-workspaces submenu each time it opens. The stored list is read from
        /// its end, so with stored A, B, C the menu shows "1  C", "2  B", "3  A". Each item keeps
        /// the full path in its Tag while its text shows the shortened path.
        /// </summary>
        private void mnuRecentWorkspaces_BeforePopup(object sender, MenuPopupEventArgs e)
        {
            List<String> recentWorkspaces;
            int ii = 1;

            string recentWorkspace;
            string smallerWorkspaceName;

            MenuButtonItem menuButton = (MenuButtonItem)sender;

            recentWorkspaces = Caltalix.Windows.UCProbe.SharedData.Settings.Instance.RecentWorkspaces.RecentWorkspaces;
            ii               = 1; // start at 1st index

            // Clearing first means each popup starts from new items, so click handlers do not pile
            // up on the same item.
            menuButton.Items.Clear();

            // Display most recent 'n' workspaces
            if (recentWorkspaces.Count > 0)
            {
                for (int jj = recentWorkspaces.Count - 1; jj >= 0; jj--)
                {
                    recentWorkspace      = recentWorkspaces[jj];
                    smallerWorkspaceName = FormatWorkspaceName(recentWorkspace);

                    menuButton.Items.Add(ii.ToString() + "  " + smallerWorkspaceName);

                    menuButton.Items[menuButton.Items.Count - 1].Tag       = recentWorkspace; // saved full path as tag
                    menuButton.Items[menuButton.Items.Count - 1].Activate += new EventHandler(RecentWorkspaceItem_Activate);
                    ii++;
                }
            }
            else
            {
                menuButton.Items.Add(NoRecentWorkspaces);
            }
        } // RecentWorkspaces BeforePopup event
        #endregion
        #region - Menu Item clicked event -
        /// <summary>
        /// The Tag holds the full workspace path set when the menu was built.
        /// </summary>
        private void RecentWorkspaceItem_Activate(object sender, EventArgs e)
        {
            MenuButtonItem item = sender as MenuButtonItem;

            RecentWorkspaceSelected(item.Tag as string);

        } // RecentWorkspaceItem_Activate event
        #endregion
        #region - RecentWorkspaceSelected -
        /// <summary>
        /// Loads a workspace chosen from the recent list after the usual save prompt; Cancel keeps
        /// the current workspace.
        /// </summary>
        private void RecentWorkspaceSelected(string recentWorkspace)
        {
            DialogResult result;

            result = DisplaySaveBeforeExitMessage();

            if (result == DialogResult.Yes)                                   // "Yes" equals save before exit
            {
                mnuiSave_Activate(this, null);
            }

            if (result != DialogResult.Cancel)                                // "Cancel" equals cancel the exit
            {
                LoadLayout(recentWorkspace);
            }
        }
        #endregion

        #endregion

        #region - mnuLoadSimulation_Activate -

        /// <summary>
        /// Loads the bundled simulation workspace from the Simulation folder and switches
        /// communication to the simulation TCP target. The status bar then shows a fixed connection
        /// text instead of the saved settings.
        /// </summary>
        private void mnuLoadSimulation_Activate(object sender, EventArgs e)
        {
            Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation = true;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                string openFilename;
                string appPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
                openFilename = appPath + System.IO.Path.DirectorySeparatorChar + SimulationDirectory + System.IO.Path.DirectorySeparatorChar + SimulationWorkspace;
                LoadLayout(openFilename);
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation = true;// LoadLayout resets the simulation var to false, must set back
                // The connection text is written directly to the label, replacing the text
                // LoadLayout set from the saved settings.
                sbCommMessage.Text = Caltalix.Windows.UCProbe.SharedData.Global.TCPType + "   127.0.0.1   9930";
                this.Cursor = Cursors.Default;
                
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message,
                                       "Error opening simulation",
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Error);
                // On failure the main message returns to Ready and simulation mode is switched off
                // again.
                SetStatusBarMainMessage(ReadyMessage);
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation = false;
            }
        }

        #endregion
        #endregion

        #region - IO methods -

        #region - SetFocusAfterLayoutLoad -

        /// <summary>
        /// After a load, focus goes to the first component of the first data screen, if there is
        /// one.
        /// </summary>
        private void SetFocusAfterLayoutLoad()
        {
            if (dataScreens.Count > 0)
            {
                Caltalix.Windows.UI.Support.MdiWindow.LastComponentWithFocus = FocusOnNextAvailableComponent(dataScreens[0]);
            }
        }

        #endregion

        #region - SaveLayout -

        /// <summary>
        /// Writes the workspace archive. Each data screen file is added to the zip, then the layout
        /// XML with dock, ribbon, tool-window and main-window state is added. The zip is then
        /// compressed, the loose files are deleted and the path joins the recent list. On failure
        /// the zip is reset and an error box shown; the recent list is not updated.
        /// </summary>
        private void SaveLayout(string filepath)
        {
            Caltalix.Windows.UI.Support.SerializableLayout newLayout = new Caltalix.Windows.UI.Support.SerializableLayout();
            nsoftware.IPWorksZip.Zip zipFile    = new nsoftware.IPWorksZip.Zip();

            zipFile.ArchiveFile = filepath;
            try
            {
                // Screens are saved first so the explorer knows each screen's file name before it
                // serializes its nodes.
                SaveDataScreens(zipFile, newLayout);

                workspaceExplorer.Save(newLayout);
                
                newLayout.DockingManagerLayout = sdmDockManager.GetLayout();
                newLayout.ToolbarLayout        = rbOfficeManager.GetState();
                newLayout.SymbolBrowserGuid    = symbolBrowser.Guid.ToString();
                newLayout.PropertyEditorGuid   = propertiesEditor.Guid.ToString();
                newLayout.Filters              = symbolBrowser.Filters;
                newLayout.SaveMainWindowProperties(this);
                // Save writes the XML and returns the file list, which the zip then includes.
                zipFile.IncludeFiles(newLayout.Save(filepath));                 // save layout to xml file

                zipFile.Compress();                                             // compress layout xml file and symbols csv files
                DeleteZipFiles(zipFile);                                        // delete extracted files
                zipFile.Reset();                                                // reset for next zip operation
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.RecentWorkspaces.AddWorkspace(filepath);
            }
            catch (Exception exception)
            {
                zipFile.Reset();
				// Commission Review #42 Add complete message box so user knows save did not work.
                MessageBox.Show(exception.Message,
                                       "Error saving layout",
                                       MessageBoxButtons.OK,
                                       MessageBoxIcon.Error);
            }

        } // SaveLayout(filepath)
        #endregion
        #region - Export -

        /// <summary>
        /// Like SaveLayout but limited to the screens and explorer nodes selected for export, and
        /// without dock or ribbon state. Errors only reset the zip, without any message.
        /// </summary>
        private void Export(string filepath)
        {
            Caltalix.Windows.UI.Support.SerializableLayout newLayout = new Caltalix.Windows.UI.Support.SerializableLayout();
            nsoftware.IPWorksZip.Zip zipFile                        = new nsoftware.IPWorksZip.Zip();

            zipFile.ArchiveFile                                     = filepath;

            try
            {
                // Export only data screens that are selected
                ExportDataScreens(zipFile, newLayout, workspaceExplorer.GetExportScreens(workspaceExplorer.NodesToExport));
    
                // Export only nodes checked in Data Export Style Windows
                workspaceExplorer.Export(newLayout);

                zipFile.IncludeFiles(newLayout.Save(filepath));                     // save layout to xml file

                zipFile.Compress();                                                 // compress layout xml file and symbols csv files
                DeleteZipFiles(zipFile);                                            // delete extracted files
                zipFile.Reset();                                                    // reset for next zip operation
            }
            catch
            {
                zipFile.Reset();
            }

        } // Export(filepath)
        #endregion
        #region - DeleteZipFiles -
        /// <summary>
        /// Deletes every loose file the zip lists, which are the temporary screen and layout files
        /// it has just packed.
        /// </summary>
        private void DeleteZipFiles(nsoftware.IPWorksZip.Zip zipFile)
        {
            for (int ii = 0; ii < zipFile.FileCount; ii++)
            {
                System.IO.File.Delete(zipFile.FileDecompressedName[ii]);
            }
        } // DeleteZipFiles
        #endregion
        #region - SaveDataScreens -
        /// <summary>
        /// Saves every data-screen dock window, open or closed, into the zip. Each saved file name
        /// is recorded in the explorer and in the layout together with whether the window is a
        /// tabbed document. Screens the explorer holds but has not loaded are then copied from
        /// previousWorkspacePath, which after a Save As still names the archive the workspace came
        /// from.
        /// </summary>
        private void SaveDataScreens(nsoftware.IPWorksZip.Zip zipFile, Caltalix.Windows.UI.Support.SerializableLayout newLayout)
        {

            DockControl[]           mdiChildren   = sdmDockManager.GetDockControls();
            Caltalix.Windows.UI.Support.MdiWindow    child;
            string                  saveFilename;
            
            foreach (DockControl mdiChild in mdiChildren)
            {
                child = mdiChild as Caltalix.Windows.UI.Support.MdiWindow;
                if (child != null)
                {
                    saveFilename = child.SaveToFile(zipFile);
                    workspaceExplorer.UpdateWorkspaceNodeScreenFilename(child.DataScreenKey, saveFilename);
                    newLayout.AddDataScreenToSerialize(saveFilename, mdiChild.IsTabbedDocument);
                }
            }

            // Save any unloaded data screens
            workspaceExplorer.SaveUnloadedDataScreens(zipFile, previousWorkspacePath);
        }
        #endregion
        #region - ExportDataScreens -
        /// <summary>
        /// Saves each selected screen into the zip and records it as a tabbed document, then adds
        /// the selected screens that are not loaded from the previous workspace archive.
        /// </summary>
        private void ExportDataScreens(nsoftware.IPWorksZip.Zip zipFile, Caltalix.Windows.UI.Support.SerializableLayout newLayout, List<Caltalix.Windows.UI.Support.MdiWindow> selectedDataScreens)
        {
            string                    saveFilename;

            // also include those that are unsaved
            foreach (Caltalix.Windows.UI.Support.MdiWindow dataScreen in selectedDataScreens)
            {
                saveFilename = dataScreen.SaveToFile(zipFile);
                workspaceExplorer.UpdateWorkspaceExportScreenFilename(dataScreen.DataScreenKey, saveFilename);
                newLayout.AddDataScreenToSerialize(saveFilename, true);
            }

            // Export any unloaded data screens
            workspaceExplorer.ExportUnloadedDataScreens(zipFile, previousWorkspacePath);
        }
        #endregion

        #region - Import -
        /// <summary>
        /// Reads another archive's layout and adds its explorer nodes, symbol files and visible
        /// data screens to the current workspace. The imported screens get new GUIDs and keys, so
        /// they cannot clash with screens already open.
        /// </summary>
        private void Import(string filepath)
        {
            Caltalix.Windows.UI.Support.SerializableLayout newLayout;
            nsoftware.IPWorksZip.Zip zipFile    = new nsoftware.IPWorksZip.Zip();
            
            zipFile.ArchiveFile                 = filepath;

            try
            {
                newLayout = Caltalix.Windows.UI.Support.SerializableLayout.GetLayoutMainContent(zipFile);    // get main layout contents from xml files
                workspaceExplorer.Import(newLayout);                                    // import explorer layout
                symbolBrowser.Import(newLayout, filepath);                              // import symbol browser layout
                ImportDataScreensLayout(newLayout, zipFile);                            // load after new layout
                zipFile.Reset();                                                        // xml files now loaded into memory, safe to reset zip object
            }
            catch (Exception exception)
            {
                zipFile.Reset();
                MessageBox.Show(exception.Message, "Error importing layout", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #endregion

        #region - LoadLayout\s -

        /// <summary>
        /// Replaces the current workspace with one read from an archive. The order is fixed:
        /// settings, title, main-window properties, the three tool windows, then the data screens.
        /// LoadReset must come after the new screens so it can remove the old ones. Any failure
        /// resets the zip, shows the error and returns the status bar to Ready.
        /// </summary>
        private void LoadLayout(string filepath)
        {
            Caltalix.Windows.UI.Support.SerializableLayout newLayout;
            nsoftware.IPWorksZip.Zip zipFile    = new nsoftware.IPWorksZip.Zip();
            
            zipFile.ArchiveFile                 = filepath;

            try
            {
                SetStatusBarMainMessage(LoadingFile + filepath);
                newLayout = Caltalix.Windows.UI.Support.SerializableLayout.GetLayoutMainContent(zipFile);    // get main layout contents from xml files
                // Replaces the global settings object with the one stored in the workspace.
                LoadSettings(newLayout);

                // Runs before the new screens are loaded, so it acts on the window that was active
                // in the old workspace.
                Caltalix.Windows.UI.Support.MdiWindow.LastComponentWithFocus = FocusOnNextAvailableComponent();
                UpdateWorkspaceName(filepath);

                newLayout.LoadMainWindowProperties(this);
                workspaceExplorer.LoadExplorer(newLayout, sdmDockManager);              // load after guids are set 
                symbolBrowser.LoadSymbolBrowser(newLayout, sdmDockManager, filepath);     // load after guids are set
                propertiesEditor.LoadPropertyEditor(newLayout, sdmDockManager);
                LoadDataScreensLayout(newLayout, zipFile);                              // load after new layout
                LoadReset();                                                            // must be last in loading sequence
                SetFocusAfterLayoutLoad();
                zipFile.Reset();                                                        // xml files now loaded into memory, safe to reset zip object
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.RecentWorkspaces.AddWorkspace(filepath);     // save workspace in settings for recent workspace
                // A loaded workspace always starts outside simulation mode;
                // mnuLoadSimulation_Activate sets the flag again after this call.
                Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation = false;
                SetStatusBarCommMessage(Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.GetCommSettings());
                SetStatusBarMainMessage(ReadyMessage);
                // Act as if user had selected the component so that property editor updates itself.
                propertiesEditor.LoadProperty(Caltalix.Windows.UI.Support.MdiWindow.LastComponentWithFocus);
            }
            catch (Exception exception)
            {
                // Commission review #42
                zipFile.Reset();
                MessageBox.Show(exception.Message,
                "Error opening layout",
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
                SetStatusBarMainMessage(ReadyMessage);
            }
        } // LoadLayout(filepath)

        #endregion
        #region - LoadReset -

        /// <summary>
        /// Clears all queued commands and removes every data screen that does not belong to the
        /// layout just loaded. Windows whose LoadedFromLayout is still false are removed; windows
        /// with it set are kept and the flag is cleared, so on the next load they count as old
        /// windows.
        /// </summary>
        private void LoadReset()
        {

            DockControl[]           mdiChildren   = sdmDockManager.GetDockControls();
            Caltalix.Windows.UI.Support.MdiWindow    child;
            Caltalix.Windows.UCProbe.SharedData.CommandCache.Instance.ClearCommands();                 // Clear all the command cache's command queues

            #region - Close old ObjectWindow pane -
            
            foreach (DockControl mdiChild in mdiChildren)
            {
                child = mdiChild as Caltalix.Windows.UI.Support.MdiWindow;
                if (child != null)
                {
                    if (child.LoadedFromLayout == false)
                    {
                        mdiChild.CloseAction = DockControlCloseAction.RemoveControl;
                        mdiChild.Close();
                    }
                    else
                    {
                        child.LoadedFromLayout = false;
                    }
                }
            }

            #endregion
        } // LoadReset

        #endregion
        #region - ResetPEWindow -
        /// <summary>
        /// Finds the tool window named "Properties" and reopens the properties editor in the
        /// explorer's group, stopping at the first match. It expects every dock control to be a
        /// UserDockableWindow.
        /// </summary>
        private void ResetPEWindow()
        {
            DockControl[] mdiChildren = sdmDockManager.GetDockControls();

            foreach (DockControl mdiChild in mdiChildren)
            {
                if ((mdiChild as UserDockableWindow).Name.Equals("Properties") == true)
                {                   
                    propertiesEditor.OpenWith(workspaceExplorer);
                    return;
                }
            }
        } // ResetPEWindow
        #endregion

        #region - NewWorkspace -
        /// <summary>
        /// Resets to an empty untitled workspace. Windows are tagged before the explorer and symbol
        /// browser reset and deleted afterward, so only windows that existed before the reset are
        /// removed. The command cache and simulation mode are cleared too.
        /// </summary>
        private void NewWorkspace()
        {
            //Close Data Screens
            dataScreens.Clear();

            // Close any leftover dockControls
            TagOpenWindows();

            // new workspace explorer
            workspaceExplorer.New();
            workspaceExplorer.AddDefaultProject();

            // new symbol browser
            symbolBrowser.New();

            DeleteDockableWindows();

            // Clear Commands from the cache
            Caltalix.Windows.UCProbe.SharedData.CommandCache.Instance.ClearCommands();
            
            UpdateWorkspaceName(DefaultWorkspaceName);

            Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.CurrentTCPSettings.Simulation = false;
            SetStatusBarCommMessage(Caltalix.Windows.UCProbe.SharedData.Settings.Instance.CommSettings.GetCommSettings());
        }

        /// <summary>
        /// Stamps WindowTag on every data-screen dock window, open or closed.
        /// </summary>
        private void TagOpenWindows()
        {
            DockControl[]           mdiChildren   = sdmDockManager.GetDockControls();
            Caltalix.Windows.UI.Support.MdiWindow    child;

            foreach (DockControl mdiChild in mdiChildren)
            {
                child = mdiChild as Caltalix.Windows.UI.Support.MdiWindow;
                if (child != null)
                {
                    child.Tag = WindowTag;
                }
            }
        }

        /// <summary>
        /// Destroys every data-screen dock window whose Tag equals WindowTag; windows without a tag
        /// are kept.
        /// </summary>
        private void DeleteDockableWindows()
        {
            DockControl[]           mdiChildren   = sdmDockManager.GetDockControls();
            Caltalix.Windows.UI.Support.MdiWindow    child;
            string                  tag;

            foreach (DockControl mdiChild in mdiChildren)
            {
                child = mdiChild as Caltalix.Windows.UI.Support.MdiWindow;
                if (child != null)
                {
                    if (child.Tag != null)
                    {
                        tag = child.Tag as string;

                        if (tag.Equals(WindowTag) == true)
                        {
                            mdiChild.CloseAction = DockControlCloseAction.RemoveControl;
                            mdiChild.Close();
                        }
                    }
                }
            }
        }
        #endregion


        #region - LoadSettings -

        /// <summary>
        /// Assigns the layout's settings object as the global settings instance, replacing the
        /// current one.
        /// </summary>
        private void LoadSettings(Caltalix.Windows.UI.Support.SerializableLayout newLayout)
        {
            Caltalix.Windows.UCProbe.SharedData.Settings.Instance = newLayout.CurrentSettings;
        } // LoadSettings
        
        #endregion

        #region - LoadDataScreensLayout -
        /// <summary>
        /// Rebuilds dataScreens from the layout's visible screens, keeping their saved GUIDs. The
        /// saved dock and ribbon state is then applied; a layout without dock state instead gets
        /// every screen docked in the center.
        /// </summary>
        private void LoadDataScreensLayout(Caltalix.Windows.UI.Support.SerializableLayout newLayout, nsoftware.IPWorksZip.Zip zipFile)
        {
            dataScreens.Clear();
            foreach (Caltalix.Windows.UI.Support.SerializableLayout.DataScreen dataScreen in newLayout.DataScreens)
            {
                if (dataScreen.DataScreenVisible == true)
                {
                    AddDockingWindowFromFile(zipFile, dataScreen.DataScreenFilename, false);
                }
            }

            if (newLayout.DockingManagerLayout != null)
            {
                sdmDockManager.SetLayout(newLayout.DockingManagerLayout);
                rbOfficeManager.SetState(newLayout.ToolbarLayout);
                // Runs after SetLayout because applying the saved dock layout can move the
                // properties editor.
                ResetPEWindow(); // Reset Prop edit window to be above explorer
            }
            else
            {
                AddWindowsWithNoLayoutInfo();
            }
        }

        /// <summary>
        /// Adds each visible screen from an imported layout as a new tab, with a fresh GUID and a
        /// key chosen by the explorer.
        /// </summary>
        private void ImportDataScreensLayout(Caltalix.Windows.UI.Support.SerializableLayout newLayout, nsoftware.IPWorksZip.Zip zipFile)
        {
                Caltalix.Windows.UI.Support.MdiWindow newWindow;

                foreach (Caltalix.Windows.UI.Support.SerializableLayout.DataScreen dataScreen in newLayout.DataScreens)
                {
                    if (dataScreen.DataScreenVisible == true)
                    {
                        newWindow           = Caltalix.Windows.UI.Support.MdiWindow.LoadFromFile(zipFile, dataScreen.DataScreenFilename, true);
                        newWindow.Text      = newWindow.ContentTitle;
                        newWindow.DataScreenKey = workspaceExplorer.GetNewDataScreenKey(newWindow.DataScreenKey);
                        workspaceExplorer.UpdateWorkspaceNodeLoadFromFile(newWindow.DataScreenKey, false);
                        dataScreens.Add(newWindow);

                        AddTabbedDocument(newWindow);
                    }
                }
          
        }

        /// <summary>
        /// Opens every data screen that is not docked as a center document, selected when opened.
        /// </summary>
        private void AddWindowsWithNoLayoutInfo()
        {
            DockControl[]                          mdiChildren = sdmDockManager.GetDockControls();
            Caltalix.Windows.UI.Support.MdiWindow child;

            // Commission Review #71
            foreach (DockControl mdiChild in mdiChildren)
            {
                child = mdiChild as Caltalix.Windows.UI.Support.MdiWindow;

                if (child != null && mdiChild.DockSituation != DockSituation.Docked)
                {
                    mdiChild.OpenDocked(ContainerDockLocation.Center, WindowOpenMethod.OnScreenSelect);
                }
            }
        }

        /// <summary>
        /// Adds a screen to the tabbed documents: the first one opens a new center group and later
        /// ones join the first group and are activated. The new window becomes the last active
        /// window either way.
        /// </summary>
        private void AddTabbedDocument(Caltalix.Windows.UI.Support.MdiWindow newWindow)
        {
            if (sdmDockManager.GetDockControls(DockSituation.Document).GetLength(0) == 0) // if no tabbed windows are open
            {
                newWindow.OpenDocked(ContainerDockLocation.Center);                 // Open it in the tabbed document control group
            }
            else
            {
                sdmDockManager.Documents[0].LayoutSystem.Controls.Add(newWindow);      // Open it in the tabbed document control group
                newWindow.Activate();
            }

            lastActiveWindow = newWindow;                                               // last window active window is the new window     
        }
        #endregion





        #region - AddDockingWindowFromFile -

        /// <summary>
        /// Loads a data screen from the zip and registers it in dataScreens without opening it.
        /// When generateNewGuid is false the saved GUID is kept, so a window from the current
        /// workspace may already carry it and is removed first.
        /// </summary>
        private void AddDockingWindowFromFile(nsoftware.IPWorksZip.Zip zipFile, string dataScreenFilename, bool generateNewGuid)
        {
            Caltalix.Windows.UI.Support.MdiWindow newWindow;

            newWindow            = Caltalix.Windows.UI.Support.MdiWindow.LoadFromFile(zipFile, dataScreenFilename, generateNewGuid);
            CheckIfDuplicateGuid(newWindow.Guid);
            newWindow.Manager    = sdmDockManager;
            newWindow.Text       = newWindow.ContentTitle;
            workspaceExplorer.UpdateWorkspaceNodeLoadFromFile(newWindow.DataScreenKey, false);
            dataScreens.Add(newWindow);
        } // AddDockingWindowFromFile

        #endregion


        #region - CheckIfDuplicateGuid -
        /// <summary>
        /// Destroys the existing dock control with this GUID, if any, so the newly loaded window
        /// can take it.
        /// </summary>
        private void CheckIfDuplicateGuid(Guid windowGuid)
        {
            DockControl duplicateWindow = sdmDockManager.FindControl(windowGuid);

            if (duplicateWindow != null)
            {
                duplicateWindow.CloseAction = DockControlCloseAction.RemoveControl;
                duplicateWindow.Close();
            }
        } // CheckIfDuplicateGuid

        #endregion

        #region - AddDockingWindow -
        /// <summary>
        /// Attaches a loaded screen under the given explorer key and opens it as a tab. A null
        /// window or key leaves everything unchanged.
        /// </summary>
        private void AddDockingWindow(Caltalix.Windows.UI.Support.MdiWindow newWindow, string nodeKey)
        {
            if (newWindow != null && nodeKey != null)
            {
                newWindow.Manager = sdmDockManager;
                newWindow.Text = newWindow.ContentTitle;
                newWindow.DataScreenKey = nodeKey;
                workspaceExplorer.UpdateWorkspaceNodeLoadFromFile(nodeKey, false);
                dataScreens.Add(newWindow);
                AddTabbedDocument(newWindow);
            }
        } // AddDockingWindow
        #endregion




        #endregion
        #region - Exception Handling -

        #region - ApplicationThreadException -

        /// <summary>
        /// Handles exceptions raised on the UI thread through the "Notify User" policy. If the
        /// policy itself throws, a generic message is shown and the application exits.
        /// </summary>
        public static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                ExceptionPolicy.HandleException(e.Exception, "Notify User");
            }
            catch
            {
                try
                {
                    MessageBox.Show("Unknown Error", "Unknown Error", MessageBoxButtons.OK,MessageBoxIcon.Error);
                }
                finally
                {
                    Application.Exit();
                }
            }
        } // ApplicationThreadException

        #endregion

        #region - CurrentDomainUnhandledException -

        /// <summary>
        /// Last-chance handler for unhandled exceptions in the application domain. If the exception
        /// object is not an Exception, the cast throws and the fatal path runs instead.
        /// </summary>
        public static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                Exception ex = (Exception)e.ExceptionObject;
                ExceptionPolicy.HandleException(ex, "Notify User");
            }
            catch (Exception)
            {
                try
                {
                    MessageBox.Show("Fatal Error", "Fatal Error", MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                }
                finally
                {
                    Application.Exit();
                }

            }
        }

        #endregion

        #region - GoToAdobeWebsite -
        /// <summary>
        /// Opens the site in AdobeWebsite through the shell, with the same error handling as the
        /// manual link.
        /// </summary>
        private void GoToAdobeWebsite()
        {
            try
            {
                Process.Start(AdobeWebsite);
            }
            catch (Win32Exception exception)
            {
                if (exception.ErrorCode == -2147467259)
                {
                    MessageBox.Show(exception.Message);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
        }


        #endregion

        #endregion

        #region - Utility Methods -
        #region - StartTargetUpdateThread -

        /// <summary>
        /// A new Thread is a foreground thread by default, so this one keeps the process alive
        /// until its loop ends.
        /// </summary>
        private void StartTargetUpdateThread()
        {
            updateThread = new Thread(GetUpdateInfo);
            updateThread.Start();
        } // StartTargetResponseThread

        #endregion

        #region - GetUpdateInfo -
        /// <summary>
        /// Polls the communication target about once a second while the form is in run state. Any
        /// exception, including one raised after the target has been cleared, ends the loop
        /// silently.
        /// </summary>
        private void GetUpdateInfo()
        {
            try
            {
                while (currentState == Caltalix.Windows.UCProbe.SharedData.Global.WindowState.Run)
                {
                    this.Invoke(new MethodInvoker(UpdateTargetInfo));
                    Thread.Sleep(UpdateThreadSleepTime);
                }
            }
            catch
            {
                // Do nothing. Target Response will go off when the Run button is pressed to stop Symbol Browser.                
            }
        }
        #endregion
        #region - UpdateTargetInfo -
        /// <summary>
        /// Runs on the UI thread through Invoke; the nested Invoke inside
        /// SetStatusBarSpecificMessage is then a direct call on that same thread.
        /// </summary>
        private void UpdateTargetInfo()
        {
            SetStatusBarSpecificMessage(communicationTarget.GetUpdateInfo());
        }
        #endregion

        #region - SetStatusBar Messages -

        public void SetStatusBarMainMessage(string message)
        {
            sbMainMessage.Text                          = message;
        }

        /// <summary>
        /// Setting a maximum also shows the progress bar.
        /// </summary>
        public void SetProgressBarMax(int maxValue)
        {
            pbStatusProgressBar.Maximum                 = maxValue;
            pbStatusProgressBar.Visible                 = true;
        }

        /// <summary>
        /// Hides the bar when the value reaches the maximum; with a maximum of 50, a value of 49
        /// keeps it visible and 50 hides it.
        /// </summary>
        public void SetProgressBarCurrentValue(int currentValue)
        {
            pbStatusProgressBar.Value                   = currentValue;
            pbStatusProgressBar.Visible                 = (currentValue == pbStatusProgressBar.Maximum) ? false : true;
        }

        /// <summary>
        /// Callable from any thread. The text is stored in a field and the label is updated on the
        /// UI thread; Invoke waits, so the field is read before this call returns.
        /// </summary>
        public void SetStatusBarSpecificMessage(string message) 
        {
            this.message = message;

            this.Invoke(new MethodInvoker(UpdateStatusBarSpecificMessage));
        }

        /// <summary>
        /// Same hand-off as SetStatusBarSpecificMessage, for the connection image: Connect when
        /// true, Disconnect when false.
        /// </summary>
        private void SetStatusBarSpecificMessageIcon(bool connected)
        {
            this.connected = connected;
            this.Invoke(new MethodInvoker(UpdateStatusBarMessageIcon));
        }

        private void UpdateStatusBarSpecificMessage()
        {
            sbSpecificMessage.Text = message;
        }

        private void UpdateStatusBarMessageIcon()
        { 
            if (connected == true)
            {
                sbSpecificMessage.Image = (Bitmap)localRes.GetObject("Connect");
            }
            else
            {
                sbSpecificMessage.Image = (Bitmap)localRes.GetObject("Disconnect");
            }
        }

        private void SetStatusBarInfoIcon(string iconName)
        {
            if (iconName == String.Empty)
            {
            }
            else
            {
            }
        }

        #endregion
        #endregion

        #region - Dispose -

        /// <summary>
        /// Disposes the designer container, which holds the components created with it (the ribbon
        /// manager, the image list and the size helper), then the form itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
