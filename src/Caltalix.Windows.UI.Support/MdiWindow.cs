/*
 * Hosts a dockable design surface that holds workbook, graph and instrument components and
 * switches between an Edit state and a Run state. In Edit, the mouse handlers create components
 * from toolbox drops, select them with a rubber band, drag or copy them behind a snapshot cursor,
 * align them and snap them to the grid. In Run, the controls that can update are collected and
 * refreshed on each timer tick. Each component reports its symbols through callbacks hooked in
 * HookIntoSymbolicInterface, and these are grouped by source file in fileSymbols for relinking and
 * for the command cache. SaveToFile and LoadFromFile round-trip a SerializableMdiWindow through a
 * temporary file inside a Zip archive. The focused component, the checked toolbox button, the demo
 * symbol count and the trial flag are static, so every window shares them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using nsoftware.IPWorksZip;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using TD.SandDock;
using Caltalix.Windows.UCProbe.SharedData;
using SymbolFile = Caltalix.Windows.UCProbe.SharedData.SymbolFile;

namespace Caltalix.Windows.UI.Support
{
	/// <summary>
	/// Design surface for one data screen, derived from the docking library's user window;
	/// MainWindow.SelfReference must be set before any instance is constructed, because
	/// ConstructorInitProcess reads it at once.
	/// </summary>
	public class MdiWindow : UserDockableWindow
	{
		/// <summary>
		/// Timer interval in milliseconds. It is applied after InitializeComponent, so it replaces
		/// the designer's interval of 2.
		/// </summary>
		private const int                                   UpdateRate               = 100;
        /// <summary>
        /// Bounds for the random number appended to the temporary save filename; Random.Next
        /// excludes the upper bound, so the suffix runs from 1 to 49999.
        /// </summary>
        private const int                                   FilenameMinNumber        = 1;
		private const int                                   FilenameMaxNumber        = 50000;
        /// <summary>
        /// Starting values for the minimum search in FindMinComponentCoordinates; a control beyond
        /// these coordinates cannot lower the result.
        /// </summary>
        private const int                                   MaxYCoordinate           = 25000000;
        private const int                                   MaxXCoordinate           = 25000000;
        /// <summary>
        /// Indices into cmnuOptions.Items: item 0 is the symbols toggle, item 1 the separator and
        /// item 2 the grid toggle, as added in InitializeComponent.
        /// </summary>
        private const int                                   EnableSymbolsIx          = 0;
        /// <summary>
        /// These texts are written into the menu items and then matched exactly in
        /// cmnuOptions_ItemClicked, so a text and its case label must stay identical.
        /// </summary>
        private const string                                EnableSymbolsString      = "Enable Symbols";
        private const string                                DisableSymbolsString     = "Disable Symbols";
        private const int                                   DisplayGridIx            = 2;
        private const string                                DisplayGridString        = "Show Grid";
        private const string                                HideGridString           = "Hide Grid";
        /// <summary>
        /// Compared against Control.ModifierKeys.ToString(); the Keys flags enum formats Shift plus
        /// Control as "Shift, Control", and any combination that includes Ctrl contains "Control".
        /// </summary>
        private const string                                ShiftControl             = "Shift, Control";
        private const string                                ControlText              = "Control";
        private const int                                   UpdateInRuntimeIx        = 4;
        private const int                                   TrialVersionImgIx        = 0;
        /// <summary>
        /// Cap on the running symbol total that GetDemoRunnableControls lets through.
        /// </summary>
        private const int                                   MaxDemoSymbols           = 15;
        private const int                                   DragBorderWidth          = 2;
        /// <summary>
        /// Component ids stored in SerializableComponent.ComponentId and switched on in
        /// CreateComponent when a screen is loaded.
        /// </summary>
        private const int                                   WorkbookComponentId      = 4;
        private const int                                   InstrumentComponentId    = 8;
        private const int                                   GraphComponentId         = 9;

        /// <summary>
        /// Key of this screen. It is stamped on every component in InitComponent, passed to the
        /// command cache and the main window, and used as the prefix of the save filename.
        /// </summary>
        private string                                      dataScreenKey;
		private System.ComponentModel.IContainer			components = null;
		private System.Windows.Forms.Timer					tmrUpdateTimer;
		/// <summary>
		/// Edit or Run; the mouse, drag and drop, and context menu handlers test it before acting.
		/// </summary>
		private Global.WindowState							currentState;
		/// <summary>
		/// Static, so one checked toolbox button is shared by every window.
		/// </summary>
		private static ToolStripButton                      currentCheckedButton;

		private MainWindow									mainWindowRef;
		/// <summary>
		/// Set by the loading constructor and consumed once by RelinkSymbols or LoadSymbolsAndRun.
		/// </summary>
		private bool										needsRelinking;
        /// <summary>
        /// Decides whether Run enables the update timer; it is saved inverted as
        /// SerializableMdiWindow.Disabled.
        /// </summary>
        private bool                                        enableSymbols;
        private bool                                        needToAddSymbolsToCommandCache;
        private bool                                        removedSymbols;
        private bool                                        loadedFromFile;

        private bool                                        gridOn;

        /// <summary>
        /// Set in SetMouseDownState from the modifier keys at mouse down: Ctrl requests a copy, and
        /// Shift plus Ctrl makes it a deep copy rather than a shallow one.
        /// </summary>
        private bool                                        copy;
        private bool                                        shallowCopy;
        private bool                                        selecting;
        private bool                                        controlKeyPressed;
        private bool                                        canDrag;
        private bool                                        mouseDown;
        private bool                                        mouseMoving;
        /// <summary>
        /// Anchor of the rubber band; oldX and oldY hold the last corner drawn, so
        /// MdiWindow_MouseMove can redraw that rectangle to erase it.
        /// </summary>
        private int                                         XDown;
        private int                                         YDown;
        private int                                         oldX;
        private int                                         oldY;

        /// <summary>
        /// mouseDownPoint is in the clicked component's coordinates, while centeredMousePosition,
        /// cursorOriginalPosition and cursorRestingPosition are screen coordinates.
        /// </summary>
        private Point                                       mouseDownPoint;
        private Point                                       middlePoint;
        private Point                                       centeredMousePosition;
        private Point                                       cursorOriginalPosition;
        private Point                                       cursorRestingPosition;

        /// <summary>
        /// Static and shared by all windows, which lets the static RemoveSymbolsFromComponent reach
        /// the focused component without an instance.
        /// </summary>
        private static IComponent                           lastComponentWithFocus;
        /// <summary>
        /// Last copy made by SetSelectedComponentsAfterDrop; it is null after a plain move, and
        /// Component_MouseUp uses it to place the resting cursor.
        /// </summary>
        private IComponent                                  copiedComponent;

        private string                                      contentTitle;
        /// <summary>
        /// Symbols grouped by source file path, one entry per path; AddSymbolToFile and
        /// RemoveSymbolFromFile keep the grouping, and no empty group is left behind.
        /// </summary>
        private List<FileSymbols>                           fileSymbols;
        private int                                         runOrder;

        /// <summary>
        /// Objects behind the drag cursor built in OutlineCursor; DestroyCursorResources releases
        /// them before a new cursor is made.
        /// </summary>
        private Cursor                                      cursor;
        private Graphics                                    cursorGraphics;
        private Pen                                         cursorPen;
        private Bitmap                                      cursorBitmap;
        private IntPtr                                      cursorIconHandle;

        /// <summary>
        /// Corner of the last drawn screen guidelines; -1 means nothing has been drawn yet, so
        /// EraseScreenGuidelines skips erasing.
        /// </summary>
        private int                                         lastXResolution;
        private int                                         lastYResolution;

        /// <summary>
        /// Working selection, reassigned by rubber band selection, deletion and multi-select
        /// handling; the align and drop methods act on its current contents.
        /// </summary>
        private List<IComponent>                            selectedComponents;
        private Size                                        originalCursorSize;

        /// <summary>
        /// Image restored when the grid is hidden; only the background menu handlers change it.
        /// </summary>
        private Image                                       previousBackground;
        private List<IRunnable>                             runnableControls;
        private ContextMenuStrip cmnuOptions;
        private ToolStripMenuItem tsmnuEnableSymbols;
        /// <summary>
        /// Static running total for the demo limit, shared across windows and calls until
        /// ResetDemoControlCount sets it to zero.
        /// </summary>
        private static int                                  demoSymbolCount;
        private static bool                                 isInTrialPeriod;
        private nsoftware.IPWorksZip.Zip zip1;
        private ToolStripMenuItem showGridToolStripMenuItem;
        private ToolStripSeparator tsFirst;
        private ToolStripMenuItem setBackgroundToolStripMenuItem;
        private ToolStripMenuItem defaultToolStripMenuItem;
        private ToolStripMenuItem chooseImageToolStripMenuItem;
        private OpenFileDialog openFileDialog1;

        /// <summary>
        /// Releases the icon handle that Bitmap.GetHicon returns, which is not freed with the
        /// Bitmap.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);


		/// <summary>
		/// Builds an empty screen for a new layout, marked as not loaded from file.
		/// </summary>
		public MdiWindow()
        {
            ConstructorInitProcess();
			loadedFromFile = false;
        }


		/// <summary>
		/// Rebuilds a screen from its deserialized form and marks it for relinking, so the next
		/// RelinkSymbols or LoadSymbolsAndRun relinks every component's symbols.
		/// </summary>
		public MdiWindow(SerializableMdiWindow serializableWindow, bool generateNewGuid)
		{
            ConstructorInitProcess();

			dataScreenKey       = serializableWindow.DataScreenKey;
			ContentTitle        = serializableWindow.WindowTitle;
            needsRelinking      = true;
			loadedFromFile      = true;
            enableSymbols       = !serializableWindow.Disabled;
		
			// A fresh Guid is taken when asked for; otherwise the stored one is parsed, and if the
			// stored field is null the Guid is left unchanged.
			if(generateNewGuid)
			{
				Guid = Guid.NewGuid();
			}
			else if(serializableWindow.Guid != null)
			{
				Guid = new Guid(serializableWindow.Guid);
			}

			// Each serialized component is recreated by id and then initialized and added like a
			// dropped one, so its events and symbol callbacks are hooked.
			foreach (SerializableComponent serializableComponent in serializableWindow.SerializableControls)
			{
				Control newComponent = CreateComponent(serializableComponent);
				AddNewComponent(newComponent, newComponent.Location);
			}
            // Runs after all components are added, so it checks every symbol file group registered
            // by then against the main window's idea of the right path.
            VerifySymbolFilepaths();
		}


        /// <summary>
        /// The guidelines are drawn straight onto the surface with CreateGraphics and are not part
        /// of the background, so each paint must draw them again.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawScreenGuidelines();
        }


        /// <summary>
        /// Rebuilds the update list with controls that implement IRunnable, have at least one
        /// symbol and have RuntimeUpdate set. Such controls are cast to IComponent and IDesignable
        /// as well, so they must implement both.
        /// </summary>
        private void GetRunnableControls()
        {
            runnableControls.Clear();

            foreach (Control control in Controls)
                {
                    IRunnable runnableControl = control as IRunnable;

                    if (runnableControl != null)
                    {
                        IComponent component = control as IComponent;
                        if (component.Data.InternalData.Symbols.Count > 0 &&
                            (component as IDesignable).RuntimeUpdate)
                        {
                            runnableControls.Add(runnableControl);
                        }
                    }
                }
        }


        /// <summary>
        /// Same filter as GetRunnableControls, but each candidate's symbols are added to the static
        /// demoSymbolCount, and the control joins only while the total stays at or below
        /// MaxDemoSymbols. With 10, 4 and 3 symbols the totals are 10, 14 and 17, so the first two
        /// join; the total only grows, so no later control joins either.
        /// </summary>
        private void GetDemoRunnableControls()
        {
            runnableControls.Clear();

            foreach (Control control in Controls)
            {
                IRunnable runnableControl = control as IRunnable;

                if (runnableControl != null)
                {
                    IComponent component = control as IComponent;
                    if (component.Data.InternalData.Symbols.Count > 0)
                        if ((component as IDesignable).RuntimeUpdate)
                        {
                            demoSymbolCount += component.Data.InternalData.Symbols.Count;
                            if (demoSymbolCount <= MaxDemoSymbols)
                            {
                                runnableControls.Add(runnableControl);
                            }
                            
                        }
                }
            }
        }


        /// <summary>
        /// Loads the demo watermark bitmap from the assembly's resources and makes it the
        /// background.
        /// </summary>
        private void SetDemoVersionBackground()
        {
           ResourceManager rm  = new ResourceManager("Caltalix.Windows.UI.Resources.LocalRes", Assembly.GetExecutingAssembly());
           BackgroundImage     = (Bitmap)rm.GetObject("DemoVersionWatermark");

           rm.ReleaseAllResources();
        }


        /// <summary>
        /// Checks the static trial flag, so the flag must be set before the window is constructed
        /// for the trial watermark to appear.
        /// </summary>
        private void SetTrialVersionBackground()
        {
            if (isInTrialPeriod)
            {
                ResourceManager rm      = new ResourceManager("Caltalix.Windows.UI.Resources.LocalRes", Assembly.GetExecutingAssembly());
                BackgroundImage         = (Bitmap)rm.GetObject("TrialVersionWatermark");

                rm.ReleaseAllResources();
            }
        }


        /// <summary>
        /// Erases by drawing the previous guideline pair again in the back color; the X check alone
        /// is enough, since both coordinates are always set together.
        /// </summary>
        private void EraseScreenGuidelines()
        {
            Pen erasePen = new Pen(new SolidBrush(BackColor));

            if (lastXResolution != -1)
            {
                Point startPoint, endPoint;
                Graphics graphics = CreateGraphics();

                // Draw Y Resolution Line
                startPoint = new Point(0, lastYResolution);
                endPoint   = new Point(lastXResolution, lastYResolution);
                graphics.DrawLine(erasePen, startPoint,endPoint);
                 
                // Draw X Resoultion Line
                startPoint = new Point(lastXResolution, 0);
                endPoint   = new Point(lastXResolution, lastYResolution);
                graphics.DrawLine(erasePen, startPoint, endPoint);
                graphics.Dispose();
            }
            erasePen.Dispose();
        }


        /// <summary>
        /// Callback registered with the grid settings in ConstructorInitProcess; it reapplies the
        /// window's own on or off state with the current spacing and pen.
        /// </summary>
        private void UpdateGridFromSettings()
        {
            DisplayOrHideGrid(gridOn);
        }


        /// <summary>
        /// Exact, case-sensitive comparison of paths; hooked as a component callback so a component
        /// can ask whether its symbol file is already grouped here.
        /// </summary>
        private bool CheckIfFileLoaded(string symbolFilepath)
        {
            bool fileLoaded = false;

            foreach (FileSymbols fileSymbol in fileSymbols)
            {
                SymbolFile.SymbolFileInfo fileInfo = fileSymbol.SymbolFileInfo;
                if (fileInfo.Filepath.Equals(symbolFilepath))
                {
                    fileLoaded = true;
                    break;
                }
            }

            return fileLoaded;
        }


        /// <summary>
        /// Counts entries until a match; when none matches, the counter reaches Count and becomes
        /// -1. With three groups and no match, the loop ends at 3, and 3 is not below 3, so the
        /// result is -1.
        /// </summary>
        private int GetSymbolFileIx(string symbolFilepath)
        {
            int                   symbolFileIx = 0;

            foreach (FileSymbols fileSymbol in fileSymbols)
            {
                SymbolFile.SymbolFileInfo fileInfo = fileSymbol.SymbolFileInfo;
                if (fileInfo.Filepath.Equals(symbolFilepath))
                {
                    break;
                }
                symbolFileIx++;
            }

            symbolFileIx = (symbolFileIx < fileSymbols.Count) ? symbolFileIx : -1;

            return symbolFileIx;
        }


		/// <summary>
		/// Files the symbol under its path, creating a new group on the first symbol from that
		/// file.
		/// </summary>
		private void AddSymbolToFile(ComponentSymbol symbol)
		{
            int symbolFileIx = GetSymbolFileIx(symbol.Filepath);
			if (symbolFileIx == -1)
			{
				fileSymbols.Add(new FileSymbols(symbol.Filepath, symbol));
			}
			else
			{
				fileSymbols[symbolFileIx].AddSymbol(symbol);
			}
        }


        /// <summary>
        /// For each group whose path the main window rejects, every symbol in that group takes the
        /// corrected path returned through the out argument.
        /// </summary>
        private void VerifySymbolFilepaths()
        {
            string correctSymbolFilepath;

            foreach (FileSymbols fileSymbol in fileSymbols)
            {
                SymbolFile.SymbolFileInfo fileInfo = fileSymbol.SymbolFileInfo;

                if (!mainWindowRef.IsSymbolFilepathCorrect(fileInfo.Filepath, out correctSymbolFilepath))
                {
                    foreach (ComponentSymbol symbol in fileSymbol.Symbols)
                    {
                        symbol.Filepath = correctSymbolFilepath;
                    }
                }
            }
        }


		public void RepaintScreen()
		{
			Refresh();
		}


		/// <summary>
		/// Recreates a component from a saved layout by its id: workbooks and graphs through their
		/// serialized-form constructors; instruments by reflection on the stored ObjectType, which
		/// must derive from UCInstrument and have a constructor taking the serialized component and
		/// this window. An unknown id returns null.
		/// </summary>
		public Control CreateComponent(SerializableComponent serializedComponent)
		{
			Control newComponent = null;
			switch (serializedComponent.ComponentId)
			{
				case WorkbookComponentId:
					newComponent = new UCWorkbook(serializedComponent, this);
					break;

				case GraphComponentId:
					newComponent = new UCGraph(serializedComponent, this);
					break;
                
                case InstrumentComponentId:
                    // The type check runs before Activator.CreateInstance, so only UCInstrument
                    // types are built from a layout; any other type raises a
                    // SerializationException.
                    if (!typeof(UCInstrument).IsAssignableFrom(serializedComponent.ObjectType))
                    {
                        throw new SerializationException(serializedComponent.ObjectType + " is not an instrument");
                    }
                    object [] args = new object[2] {serializedComponent, this};
                    newComponent = (Control)Activator.CreateInstance(serializedComponent.ObjectType, args);
                    break;
			}
			return newComponent;
		}


		/// <summary>
		/// Creates a new component for a toolbox drop; instruments and graphs are chosen by
		/// template filename, and a kind not listed returns null.
		/// </summary>
		private Control CreateComponent(Global.Component componentType, string TemplateFilename)
		{
			Control newComponent;
			switch (componentType)
			{
				case Global.Component.Workbook:
					newComponent = new UCWorkbook(this);
					break;

				case Global.Component.Instrument:
					newComponent = GetSpecificInstrument(TemplateFilename);
					break;

				case Global.Component.Graph:
					newComponent = GetSpecificGraph(TemplateFilename);
					break;

				default:
					newComponent = null;
					break;
			}
			return newComponent;
		}

		/// <summary>
		/// Maps the template filename to a chart type by exact match; an unrecognized name gives an
		/// area chart.
		/// </summary>
		private UCGraph GetSpecificGraph(string templateFilename)
		{
			UCGraph newGraph;

			if (templateFilename.Equals(Global.ChartAreaFilename))
			{
				newGraph = new UCAreaChart(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.ChartSplineFilename))
			{
				newGraph = new UCSplineChart(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.ChartLineFilename))
			{
				newGraph = new UCLineChart(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.ChartBarFilename))
			{
				newGraph = new UCBarChart(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.ChartTankFilename))
			{
				newGraph = new UCTankChart(templateFilename, this);
			}
			else
			{
				newGraph = new UCAreaChart(templateFilename, this);
			}

			return newGraph;
		}

		/// <summary>
		/// Maps the template filename to an instrument class by exact match; an unrecognized name
		/// gives UCTank1.
		/// </summary>
		private UCInstrument GetSpecificInstrument(string templateFilename)
		{
            UCInstrument newInstrument;

			if (templateFilename.Equals(Global.Tank1Filename))
			{
                newInstrument = new UCTank1(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Tank2Filename))
			{
                newInstrument = new UCTank2(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Tank3Filename))
			{
                newInstrument = new UCTank3(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.NumericControl1Filename))
			{
                newInstrument = new UCNumericControl1(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.NumericControl2Filename))
			{
                newInstrument = new UCNumericControl2(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.NumericControl3Filename))
			{
                newInstrument = new UCNumericControl3(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.NumericControl4Filename))
			{
                newInstrument = new UCNumericControl4(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.NumericControl5Filename))
			{
                newInstrument = new UCNumericControl5(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Slider1Filename))
			{
				newInstrument = new UCSlider1(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Slider2Filename))
			{
				newInstrument = new UCSlider2(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Slider3Filename))
			{
				newInstrument = new UCSlider3(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Slider4Filename))
			{
				newInstrument = new UCSlider4(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Slider5Filename))
			{
				newInstrument = new UCSlider5(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Slider6Filename))
			{
				newInstrument = new UCSlider6(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Meter1Filename))
			{
                newInstrument = new UCMeter1(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Meter2Filename))
			{
                newInstrument = new UCMeter2(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Meter3Filename))
			{
                newInstrument = new UCMeter3(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Meter4Filename))
			{
                newInstrument = new UCMeter4(templateFilename, this);
          }
            else if (templateFilename.Equals(Global.Compass1Filename))
			{
                  newInstrument = new UCCompass(templateFilename, this);
			}
            else if (templateFilename.Equals(Global.ArtificialHorizonFilename))
			{
                  newInstrument = new UCArtificialHorizon(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Label1Filename))
			{
                newInstrument = new UCLabel(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Bitmap1Filename))
			{
				newInstrument = new UCBitmap(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Switch1Filename))
			{
				newInstrument = new UCSwitch1(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Switch2Filename))
			{
				newInstrument = new UCSwitch2(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Switch3Filename))
			{
				newInstrument = new UCSwitch3(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Switch4Filename))
			{
				newInstrument = new UCSwitch4(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Switch5Filename))
			{
				newInstrument = new UCSwitch5(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Switch6Filename))
			{
				newInstrument = new UCSwitch6(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Led1Filename))
			{
                newInstrument = new UCLed1(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Led2Filename))
			{
                newInstrument = new UCLed2(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Led3Filename))
			{
                newInstrument = new UCLed3(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Led4Filename))
			{
                newInstrument = new UCLed4(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Led5Filename))
			{
                newInstrument = new UCLed5(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Led6Filename))
			{
                newInstrument = new UCLed6(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Led7Filename))
			{
                newInstrument = new UCLed7(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Dial1Filename))
			{
                newInstrument = new UCDial1(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Dial2Filename))
			{
                newInstrument = new UCDial2(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Dial3Filename))
			{
                newInstrument = new UCDial3(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Dial4Filename))
			{
                newInstrument = new UCDial4(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Dial5Filename))
			{
                newInstrument = new UCDial5(templateFilename, this);
            }
            else if (templateFilename.Equals(Global.Dial6Filename))
            {
                newInstrument = new UCDial6(templateFilename, this);
            }
			else if (templateFilename.Equals(Global.Level1Filename))
			{
                newInstrument = new UCLevel1(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Level2Filename))
			{
                newInstrument = new UCLevel2(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Level3Filename))
			{
                newInstrument = new UCLevel3(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Level4Filename))
			{
                newInstrument = new UCLevel4(templateFilename, this);
			}
			else if (templateFilename.Equals(Global.Level5Filename))
			{
                newInstrument = new UCLevel5(templateFilename, this);
            }
            else if (templateFilename.Equals(Global.Level6Filename))
            {
                newInstrument = new UCLevel6(templateFilename, this);
            }
            else if (templateFilename.Equals(Global.Level7Filename))
            {
                newInstrument = new UCLevel7(templateFilename, this);
            }
			else
			{
				newInstrument = new UCTank1(templateFilename, this);
			}

			return newInstrument;
		}

		/// <summary>
		/// Removes the symbol from the first group holding it, and drops that group when it becomes
		/// empty, so fileIx must still point at the matched group after the break.
		/// </summary>
		private void RemoveSymbolFromFile(ComponentSymbol symbol)
		{
            bool remove;
            int fileIx = 0;

            remove = false;
			foreach (FileSymbols fileSymbol in fileSymbols)
			{
				if (fileSymbol.RemoveSymbol(symbol))
				{
                    remove = (fileSymbol.Symbols.Count == 0);
					break;
				}
				fileIx++;
			}

            if (remove)
            {
                fileSymbols.RemoveAt(fileIx);
            }
		}
		

        /// <summary>
        /// Compares the file's current write time on disk with the stored one, stores the disk
        /// time, and writes the info back so the next call compares against it. A new group starts
        /// with DateTime.Now, so its first check almost always reports a change.
        /// </summary>
        private bool NeedToReloadSymbols(int symbolFileIx)
        {
            FileInfo fileInfo               = new FileInfo(fileSymbols[symbolFileIx].SymbolFileInfo.Filepath);
            SymbolFile.SymbolFileInfo info  = fileSymbols[symbolFileIx].SymbolFileInfo;
            DateTime fileTime               = info.LastWriteTime;
            info.LastWriteTime              = fileInfo.LastWriteTime;
            fileSymbols[symbolFileIx].SymbolFileInfo = info;

            return !((fileInfo.LastWriteTime.Ticks - fileTime.Ticks) == 0);
        }

        
        /// <summary>
        /// Builds one tile the size of the grid spacing and outlines it. The right and bottom edges
        /// fall just outside the bitmap, so only the top and left lines remain, and the tiled
        /// background forms the grid. With spacing 10, lines appear every 10 pixels. Hiding
        /// restores previousBackground instead.
        /// </summary>
        private void DisplayOrHideGrid(bool display)
        {
            Bitmap   gridBitmap;
            Graphics graphics;

            int squareSize  = Settings.Instance.EnvironmentSettings.GridOptions.Spacing;
            gridBitmap      = new Bitmap(squareSize, squareSize);
            graphics        = Graphics.FromImage(gridBitmap);
            Pen gridPen     = new Pen(Settings.Instance.EnvironmentSettings.GridOptions.GridColor);
            gridPen.DashStyle=Settings.Instance.EnvironmentSettings.GridOptions.DashStyle;

            if (display)
            {
                graphics.DrawRectangle(gridPen, 0, 0, squareSize, squareSize);
                BackgroundImage = gridBitmap;
            }
            else
            {
                BackgroundImage = previousBackground;
            }

            gridPen.Dispose();
            graphics.Dispose();
        }

		
        /// <summary>
        /// Asks the main window for fresh run information only for non-empty groups whose symbol
        /// file changed since the last check; symbolFileIx moves in step with the foreach order.
        /// </summary>
        private void UpdateSymbolRunInformation()
        {
            int symbolFileIx = 0;
            foreach (FileSymbols fileSymbol in fileSymbols)
            {
                if (NeedToReloadSymbols(symbolFileIx))
                {
                    if (fileSymbol.Symbols.Count > 0)
                    {
                        mainWindowRef.GetSymbolRunInformation(fileSymbol.Symbols);
                    }
                }
                symbolFileIx++;
            }
        }

        
        /// <summary>
        /// Refreshes run information for every group, whether or not its file changed.
        /// </summary>
        private void ForceSymbolFilesUpdate()
        {
            foreach (FileSymbols fileSymbol in fileSymbols)
            {
                mainWindowRef.GetSymbolRunInformation(fileSymbol.Symbols);
            }
        }


		/// <summary>
		/// Registers every grouped symbol with the command cache under this screen's key.
		/// </summary>
		private void AddSymbolsToCommandCache()
		{
			foreach (FileSymbols fileSymbol in fileSymbols)
			{
				CommandCache.Instance.AddCommands(fileSymbol.Symbols, dataScreenKey);
			}
        }


		/// <summary>
		/// Builds a temporary save path in the entry assembly's directory: the screen key plus a
		/// random number, for example key "screen1" and number 4821 give "screen14821". The bare
		/// name is returned through filename.
		/// </summary>
		private string GetWindowFileFullpath(out string filename)
		{
            string applicationPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			Random random = new Random();
			filename = dataScreenKey + random.Next(FilenameMinNumber, FilenameMaxNumber).ToString();
			string filepath = applicationPath + Path.DirectorySeparatorChar + filename;
			return filepath;
		}

        /// <summary>
        /// The parameter shadows the field; the constructor passes the field by reference, so the
        /// main window reference is stored in it.
        /// </summary>
        private void SetRefToMainWindow(ref MainWindow mainWindowRef)
        {
            mainWindowRef = MainWindow.SelfReference;
        }

		/// <summary>
		/// Rebuilds the runnable list first, so components added or changed in Edit are picked up;
		/// StopUpdate and the timer then use this same list.
		/// </summary>
		private void StartUpdate()
		{
            GetRunnableControls();
            
            foreach(IRunnable runnable in runnableControls)
            {
                runnable.StartUpdate();
            }
        }
    
        
        /// <summary>
        /// Selects any component whose bounds overlap the rectangle with positive area; full
        /// containment is not required.
        /// </summary>
        private List<IComponent> GetSelectedComponents(Rectangle selection)
        {
            IComponent          component;
            Rectangle           rectComponent;
            List<IComponent>    selectedComponents = new List<IComponent>();

            foreach (Control control in Controls)
            {
                component = control as IComponent;
                if (component != null)
                {
                    rectComponent = Rectangle.Intersect(selection, control.Bounds);
                    if (rectComponent.Width > 0 && rectComponent.Height > 0)
                    {
                        selectedComponents.Add(component);
                    }
                }
            }

            return selectedComponents;
        }

        
        /// <summary>
        /// Removes the size marks from every component; since selection is read back from the
        /// marks, this empties the selection.
        /// </summary>
        private void ClearSelection()
        {
            IComponent component;
            
            foreach (Control control in Controls)
            {
                component = control as IComponent;
                if (component != null)
                {
                    component.ShowSizeMarks = false;
                }
            }
        }


        /// <summary>
        /// Normalizes the rubber band into a rectangle whatever the drag direction. Down at (50,80)
        /// and up at (20,100) take the Q2 branch: start (20,80), end (50,100), giving a 30 by 20
        /// rectangle. If the release shares an x or y with the anchor, no branch matches and the
        /// empty rectangle selects nothing.
        /// </summary>
        private void SelectComponents(MouseEventArgs e)
        {
            Rectangle selection;
            Point startingPoint = new Point();
            Point endingPoint   = new Point();

            mouseDown   = false;
            mouseMoving = false;

            if (XDown < e.X && YDown < e.Y) // Q1
            {
                startingPoint   = new Point(XDown, YDown);
                endingPoint     = new Point(e.X, e.Y);
            }
            else if (XDown < e.X && YDown > e.Y)    // Q4
            {
                startingPoint   = new Point(XDown, e.Y);
                endingPoint     = new Point(e.X, YDown);
            }
            else if (XDown > e.X && YDown < e.Y)    // Q2
            {
                startingPoint   = new Point(e.X, YDown);
                endingPoint     = new Point(XDown, e.Y);
            }
            else if (XDown > e.X && YDown > e.Y)    // Q3
            {
                startingPoint   = new Point(e.X, e.Y);
                endingPoint     = new Point(XDown, YDown);

            }

            selection       = new Rectangle(startingPoint.X, startingPoint.Y, (endingPoint.X - startingPoint.X), (endingPoint.Y - startingPoint.Y));
            selectedComponents    = GetSelectedComponents(selection);

            SetFocusBorders(selectedComponents, true);
            Invalidate();
        }


        /// <summary>
        /// Applies or removes the size marks on each listed component.
        /// </summary>
        private void SetFocusBorders(List<IComponent> components, bool showSizeMarks)
        {
            foreach (IComponent component in components)
            {
                component.ShowSizeMarks = showSizeMarks;
            }
        }


        /// <summary>
        /// Shifts each selected component by the drag offset and snaps it. In move mode the
        /// component itself is moved; in copy mode a copy is placed there and the original stays
        /// put. At (100,40) with an offset of (23,-7) and spacing 10, the target (123,33) snaps to
        /// (120,30).
        /// </summary>
        private void SetSelectedComponentsAfterDrop(Point change)
        {
            copiedComponent = null;

            foreach (IComponent component in selectedComponents)
            {
                Point newLocation = new Point();
                newLocation.X = component.VisualData.InternalControl.Left + change.X;
                newLocation.Y = component.VisualData.InternalControl.Top + change.Y;
                newLocation = SnapToGrid(newLocation);
                if (!copy)
                {
                    component.VisualData.InternalControl.Left = newLocation.X;
                    component.VisualData.InternalControl.Top = newLocation.Y;
                }
                else
                {
                    Control newControl = component.Copy(shallowCopy);
                    copiedComponent = (IComponent)newControl;
                    InitComponent(newControl, newLocation.X, newLocation.Y);
                    Controls.Add(newControl);
                }
            }
        }


        /// <summary>
        /// Hides or shows the selected components; OutlineCursor hides them for a move, and
        /// Component_MouseUp shows them again.
        /// </summary>
        private void SetSelectedComponentsVisibleState(bool state)
        {
            foreach(IComponent component in selectedComponents)
            {
                component.VisualData.InternalControl.Visible = state;
            }
        }


		/// <summary>
		/// Stops the controls collected by the last StartUpdate.
		/// </summary>
		private void StopUpdate()
		{
            foreach (IRunnable runnable in runnableControls)
            {
                runnable.StopUpdate();
            }
		}


        /// <summary>
        /// Shows the localized error used when a symbol drop is refused.
        /// </summary>
        private static void InvalidSymbolAdditionError()
        {
            ResourceManager rm      = new ResourceManager("Caltalix.Windows.UI.Resources.LocalRes", Assembly.GetExecutingAssembly());
            string msg              = rm.GetString("strInvalidSymbolAddition");
            string caption          = rm.GetString("strInvalidSymbolAdditionCaption");
			MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            rm.ReleaseAllResources();
        }


        /// <summary>
        /// Finds the smallest X and the smallest Y independently across all child controls, so the
        /// two can come from different controls: controls at (40,300) and (120,60) give (40,60).
        /// With no controls the result is (0,0).
        /// </summary>
        public Point FindMinComponentCoordinates()
		{
            Point componentMinCoordinates = new Point(MaxXCoordinate, MaxYCoordinate);

            if (Controls.Count == 0)
            {
                componentMinCoordinates = new Point(0, 0);
            }

			foreach (Control control in Controls)
			{
                if (control.Location.X < componentMinCoordinates.X)
                {
                    componentMinCoordinates.X = control.Location.X;
                }

                if (control.Location.Y < componentMinCoordinates.Y)
                {
                    componentMinCoordinates.Y = control.Location.Y;
                }
            }
            return componentMinCoordinates;
		}


		/// <summary>
		/// Marks every component as needing symbol relinking and has it relink at once.
		/// </summary>
		private void CheckComponentSymbolInfo()
		{
            foreach (Control control in Controls)
            {
                IComponent currentComponent = control as IComponent;

                if (currentComponent != null)
                {
                    currentComponent.Data.NeedsSymbolRelinking = true;
                    currentComponent.RelinkSymbols();
                }
            }
		}

	    /// <summary>
	    /// Deletes the size-marked components, telling each the total being deleted, and removes
	    /// their property editors; the main window then picks the next component to focus, whose
	    /// properties are loaded.
	    /// </summary>
	    private void DeleteSelectedComponents()
		{
            selectedComponents = GetSelectedComponents();
            
            foreach(IComponent component in selectedComponents)
            {
                IDesignable designableControl = component as IDesignable;
                designableControl.Delete(selectedComponents.Count);

                DeleteProperties(component);
            }
			selectedComponents.Clear();
            lastComponentWithFocus = mainWindowRef.FocusOnNextAvailableComponent();

            if (lastComponentWithFocus != null)
            {
                LoadProperties(lastComponentWithFocus);
            }
		}


		private void MakeComponentsSameHeight()
		{
            foreach(IComponent component in selectedComponents)
            {
                if (component == lastComponentWithFocus)
                {
                }
            }
		}


		/// <summary>
		/// Vertical center of the focused component with integer division: top 10 and height 25
		/// give 10 + 12 = 22.
		/// </summary>
		private int CalcYCenter()
		{
            int center = lastComponentWithFocus.VisualData.InternalControl.Top + (lastComponentWithFocus.VisualData.InternalControl.Height/2);
			return center;
		}


		/// <summary>
		/// Horizontal center of the focused component, with the same integer division as
		/// CalcYCenter.
		/// </summary>
		private int CalcXCenter()
		{
			int center = lastComponentWithFocus.VisualData.InternalControl.Left + (lastComponentWithFocus.VisualData.InternalControl.Width/2);
			return center;
		}


		/// <summary>
		/// Moves every other selected component sideways so its center matches the focused
		/// component's; a focused component must exist.
		/// </summary>
		private void AlignComponentCenters()
		{
            int center = CalcXCenter();
            
            foreach(IComponent currentComponent in selectedComponents)
            {
                if (currentComponent != lastComponentWithFocus)
                {
                    currentComponent.VisualData.InternalControl.Left = (center - (currentComponent.VisualData.InternalControl.Width/2));
                }
            }
		}


        /// <summary>
        /// Snaps each selected component's current location to the grid.
        /// </summary>
        private void AlignComponentsToGrid()
        {
            foreach(IComponent currentComponent in selectedComponents)
            {
                currentComponent.VisualData.InternalControl.Location = SnapToGrid(currentComponent.VisualData.InternalControl.Location);
            }
        }
        
        
        /// <summary>
        /// Moves every other selected component vertically so its middle matches the focused
        /// component's.
        /// </summary>
        private void AlignComponentMiddles()
		{
            int center = CalcYCenter();

            foreach(IComponent currentComponent in selectedComponents)
            {
                if (currentComponent != lastComponentWithFocus)
                {
                    currentComponent.VisualData.InternalControl.Top = (center - (currentComponent.VisualData.InternalControl.Height / 2));
                }
            }
		}


		/// <summary>
		/// Smallest Left among the selected components, tracked as a double that starts at positive
		/// infinity.
		/// </summary>
		private int FindMinLeft()
		{
			double min = double.PositiveInfinity;

            foreach(IComponent currentComponent in selectedComponents)
			{
                if (currentComponent.VisualData.InternalControl.Left < min)
				{
                    min = currentComponent.VisualData.InternalControl.Left;
				}
			}

			return (int) min;
		}


        /// <summary>
        /// Largest right edge (Left + Width) among the selected components.
        /// </summary>
        private int FindMaxRight()
        {
            double max = double.NegativeInfinity;

            foreach(IComponent currentComponent in selectedComponents)
            {
                if ((currentComponent.VisualData.InternalControl.Left + currentComponent.VisualData.InternalControl.Width) > max)
                {
                    max = currentComponent.VisualData.InternalControl.Left + currentComponent.VisualData.InternalControl.Width;
                }
            }

            return (int) max;
        }


        private int FindMinTop()
		{
            double min = double.PositiveInfinity;

            foreach(IComponent currentComponent in selectedComponents)
			{
                if (currentComponent.VisualData.InternalControl.Top < min)
				{
                    min = currentComponent.VisualData.InternalControl.Top;
				}
			}

			return (int) min;
		}


		/// <summary>
		/// Returns the Top of the component with the lowest bottom edge and passes that bottom out
		/// through maxHeight, which starts at 0. Components at top 10 height 30 (bottom 40) and top
		/// 50 height 20 (bottom 70) return 50 with maxHeight 70.
		/// </summary>
		private int FindMaxTop(out int maxHeight)
		{
            double top = double.NegativeInfinity;
			maxHeight = 0;

            foreach(IComponent currentComponent in selectedComponents)
			{
                if ((currentComponent.VisualData.InternalControl.Top + currentComponent.VisualData.InternalControl.Height) > maxHeight)
				{
                    maxHeight   = currentComponent.VisualData.InternalControl.Top + currentComponent.VisualData.InternalControl.Height;
                    top         = currentComponent.VisualData.InternalControl.Top;
				}
			}

			return (int) top;
		}

		/// <summary>
		/// Puts every selected component at the leftmost Left in the selection.
		/// </summary>
		private void AlignComponentLefts()
		{
			if (selectedComponents.Count > 0)
			{
				int left = FindMinLeft();

                foreach(IComponent currentComponent in selectedComponents)
				{
                    currentComponent.VisualData.InternalControl.Left = left;
				}
			}

		}


		/// <summary>
		/// Sets each Left to the rightmost edge minus its own width, so all right edges line up on
		/// that edge.
		/// </summary>
		private void AlignComponentRights()
		{
			if (selectedComponents.Count > 0)
			{
				int right = FindMaxRight();

                foreach(IComponent currentComponent in selectedComponents)
				{
                    currentComponent.VisualData.InternalControl.Left = (right - currentComponent.VisualData.InternalControl.Width);
				}
			}
		}


		/// <summary>
		/// Puts every selected component at the topmost Top in the selection.
		/// </summary>
		private void AlignComponentTops()
		{
			if (selectedComponents.Count > 0)
			{
				int top = FindMinTop();

                foreach(IComponent currentComponent in selectedComponents)
				{
                    currentComponent.VisualData.InternalControl.Top = top;
				}
			}
		}


		/// <summary>
		/// Unlike the other edge alignments, the reference bottom is the focused component's, not
		/// the selection's extreme, so a focused component must exist.
		/// </summary>
		private void AlignComponentBottoms()
		{
			if (selectedComponents.Count > 0)
			{
                int bottom = lastComponentWithFocus.VisualData.InternalControl.Top + lastComponentWithFocus.VisualData.InternalControl.Height;

                foreach(IComponent currentComponent in selectedComponents)
				{
                    currentComponent.VisualData.InternalControl.Top = (bottom - currentComponent.VisualData.InternalControl.Height);
				}
			}
		}
        

        private void tsbutAlignToGrid_Activate(object sender, EventArgs e)
        {

        }
		
		
        #region Properties
		
        public string DataScreenKey
		{
			get { return dataScreenKey; }
			set { dataScreenKey = value; }
		}


        public static ToolStripButton CurrentCheckedButton
        {
            get { return currentCheckedButton; }
            set { currentCheckedButton = value; }
        }


        public Global.WindowState CurrentState
        {
            get { return currentState; }
        }


        /// <summary>
        /// Static, so setting it from any window changes the focused component seen by all windows.
        /// </summary>
        public static IComponent LastComponentWithFocus
        {
            get { return lastComponentWithFocus; }
            set { lastComponentWithFocus = value; }
        }


        public string ContentTitle
		{
			get { return contentTitle; }
			set { contentTitle = value; }
		}


        public bool NeedsRelinking
        {
            get { return needsRelinking; }
            set { needsRelinking = value; }
        }


        public int RunOrder
        {
            get { return runOrder; }
            set { runOrder = value; }
        }


		public bool NeedToAddSymbolsToCommandCache
		{
            get { return needToAddSymbolsToCommandCache; }
            set { needToAddSymbolsToCommandCache = value; }
		}
        

        public bool RemovedSymbols
        {
            get { return this.removedSymbols; }
            set { this.removedSymbols = value; }
        }


        /// <summary>
        /// Exposes the loadedFromFile flag, which the loading constructor sets.
        /// </summary>
        public bool LoadedFromLayout
        {
            get { return this.loadedFromFile; }
            set { this.loadedFromFile = value; }
        }
        

        public bool EnableSymbols
        {
            get { return enableSymbols; }
            set { enableSymbols = value; }
        }
        

        public static bool IsInTrialPeriod
        {
            get { return isInTrialPeriod; }
            set { isInTrialPeriod = value; }
        }
        #endregion


        /// <summary>
        /// Shared constructor setup; order matters: InitializeComponent creates the timer and menu
        /// used below, the main window reference must be stored before BackColor is read from it,
        /// the timer interval replaces the designer's value, and the trial watermark is applied
        /// last, once the background state is reset.
        /// </summary>
        private void ConstructorInitProcess()
        {
            InitializeComponent();

            SetRefToMainWindow(ref mainWindowRef);

            currentState                    = Global.WindowState.Edit;
            AllowDrop                       = true;
            AutoScroll                      = true;
            needsRelinking                  = false;
            this.enableSymbols              = true;
            this.DockingRules               = new DockingRules(true, true, true);
            this.PersistState               = true;
            this.ShowOptions                = false;
            this.cmnuOptions.Visible        = false;

            cursor                          = null;
            cursorGraphics                  = null;
            cursorPen                       = new Pen(SystemColors.ControlDarkDark, 2);
            cursorBitmap                    = null;
            cursorIconHandle                = IntPtr.Zero;

            // Set up Update Timer
            tmrUpdateTimer.Interval         = UpdateRate;
            fileSymbols                     = new List<FileSymbols>();

            BackColor                       = mainWindowRef.GetBackGradientColor();
            previousBackground              = null;

            // Resolution boundaries
            lastXResolution                 = -1;
            lastYResolution                 = -1;

            selectedComponents              = new List<IComponent>();
            runnableControls                = new List<IRunnable>();

            // Subscribes this window to changes in the shared grid settings, so a spacing or color
            // change redraws its grid.
            Settings.Instance.EnvironmentSettings.GridOptions.OnGridUpdate(new Grid.GridUpdate(UpdateGridFromSettings));
            SetGridContextMenu();
            SetTrialVersionBackground();
        }


        /// <summary>
        /// Disables the grid item of the context menu.
        /// </summary>
        private void EnableDemoGridMenu()
        {
            this.cmnuOptions.Items[DisplayGridIx].Enabled    = false;
        }


        /// <summary>
        /// The grid item's text names the action its next click performs, and
        /// cmnuOptions_ItemClicked switches on that text.
        /// </summary>
        private void SetGridContextMenu()
        {
            if (gridOn)
            {
                cmnuOptions.Items[DisplayGridIx].Text    = HideGridString;
            }
            else
            {
                cmnuOptions.Items[DisplayGridIx].Text    = DisplayGridString;
            }
        }


		/// <summary>
		/// Also hooked to every component through HookIKeyboardableInterface, so Delete deletes the
		/// marked components even while a component has focus.
		/// </summary>
		private void MdiWindow_KeyUp(object sender, KeyEventArgs e)
        {
			if (e.KeyCode == Keys.Delete)
			{
                DeleteSelectedComponents();
			}
		}


        /// <summary>
        /// Unchecks the previous component's symbols in the browser, unless it is the same
        /// component, before checking the new one's.
        /// </summary>
        private void SetClickedComponent(IComponent clickedComponent)
        {
            if (lastComponentWithFocus != null && lastComponentWithFocus != clickedComponent)
            {
                lastComponentWithFocus.Data.CheckSymbolsInBrowser(false);
            }
            lastComponentWithFocus          = clickedComponent;
            clickedComponent.Data.CheckSymbolsInBrowser(true);
        }


        /// <summary>
        /// Acts only when the component is not already marked, so pressing on a component inside a
        /// multi-selection keeps the group intact for dragging.
        /// </summary>
        private void SetMouseDownFocusedComponent(IComponent focusedComponent)
        {
            if (!focusedComponent.ShowSizeMarks)
            {
                lastComponentWithFocus = focusedComponent;
                lastComponentWithFocus.ShowSizeMarks    = true;
                ClearNonFocusedComponents(focusedComponent);
            }
        }


        /// <summary>
        /// Closing a running screen disables its symbols in the command cache and in the main
        /// window.
        /// </summary>
        private void MdiWindow_Closing(object sender, DockControlClosingEventArgs e)
        {
            if (currentState == Global.WindowState.Run)
            {
                EnableRunningSymbols(false);
            }
        }


        /// <summary>
        /// A left press in Edit starts the rubber band; a press with any button clears all size
        /// marks.
        /// </summary>
        private void MdiWindow_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && currentState == Global.WindowState.Edit)
            {
                mouseDown   = true;
                XDown       = e.X;  
                YDown       = e.Y;
                mouseMoving = false;
            }

            ClearSelection();
        }
        

        private void MdiWindow_MouseUp(object sender, MouseEventArgs e)
        {
            // Right button does not call "SelectComponents"
            if ((e.Button == MouseButtons.Left) && (!mainWindowRef.SymbolBrowserRef.EventGenerated))
            {
                // Only the left button finishes a rubber band selection, and not when the symbol
                // browser raised this event.
                SelectComponents(e);
            } 

            // When the symbol browser raised the event, it is consumed by clearing the flag;
            // otherwise the focus marks, the selecting flag and the browser state are brought up
            // to date.
            if (!mainWindowRef.SymbolBrowserRef.EventGenerated)
            {
                SetLastComponentsWithFocus();
                selecting = (selectedComponents.Count > 0);

                ClearSymbolsOnMultiSelect();
            }
            else
            {
                mainWindowRef.SymbolBrowserRef.EventGenerated = false;
            }
        }


        /// <summary>
        /// Disables the symbol browser first. With several marked components each one's symbols are
        /// unchecked and the browser stays disabled; with exactly one, its symbols are checked and
        /// the browser is enabled; with none, the browser is enabled.
        /// </summary>
        private void ClearSymbolsOnMultiSelect()
        {
            mainWindowRef.SymbolBrowserRef.Enabled = false;
            selectedComponents = GetSelectedComponents();
            if (selectedComponents.Count > 1)
            {
                foreach (IComponent component in selectedComponents)
                {
                    component.CheckSymbols(false);
                }
            }
            else if (selectedComponents.Count == 1)
            {
                selectedComponents[0].CheckSymbols(true);
                mainWindowRef.SymbolBrowserRef.Enabled = true;
            }
            else
            {
                mainWindowRef.SymbolBrowserRef.Enabled = true;
            }

        }


        /// <summary>
        /// Unchecks the focused component's symbols in the browser; hooked as a component callback.
        /// </summary>
        private void ClearBrowserSymbols()
        {
            if (lastComponentWithFocus != null)
            {
                IComponent component = lastComponentWithFocus;
                component.Data.CheckSymbolsInBrowser(false);
            }
        }


        /// <summary>
        /// When nothing is marked, the last focused component is marked again so a selection stays
        /// visible.
        /// </summary>
        private void SetLastComponentsWithFocus()
        {
            if (GetSelectedComponents().Count <= 0)
            {
                if (lastComponentWithFocus != null)
                {
                    lastComponentWithFocus.ShowSizeMarks = true;
                }
            }
        }


        /// <summary>
        /// The rubber band is drawn in XOR mode, so drawing the previous rectangle again erases it
        /// before the new one is drawn; on the first move there is nothing to erase yet.
        /// </summary>
        private void MdiWindow_MouseMove(object sender, MouseEventArgs e)
        {
            if (mouseDown && (currentState == Global.WindowState.Edit))
            {
                if (mouseMoving)
                    RubberRectangle(XDown, YDown, oldX, oldY);

                RubberRectangle(XDown, YDown, e.X, e.Y);
                mouseMoving = true;
                oldX = e.X; 
                oldY = e.Y;
            }
        }


        /// <summary>
        /// Draws an XOR rectangle between the two corners straight onto the window's handle.
        /// </summary>
        private void RubberRectangle(int X1, int Y1, int X2, int Y2)
		{
			Graphics graphics           = Graphics.FromHwnd(Handle);
			RubberbandRectangle drawing = new RubberbandRectangle();
			drawing.DrawXORRectangle(graphics, X1, Y1, X2, Y2);
		}

        
		/// <summary>
		/// Accepts any drag with the Copy effect; the data is checked only on drop.
		/// </summary>
		private void MdiWindow_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DragDropEffects.Copy;
		}


		/// <summary>
		/// In Edit, a toolbox item is turned into a component at the drop point. The screen
		/// coordinates are converted to client ones, the component is initialized (which snaps it),
		/// added, marked and focused, its properties are loaded, the toolbox button is cleared, and
		/// AfterDrop runs last.
		/// </summary>
		private void MdiWindow_DragDrop(object sender, DragEventArgs e)
		{
            if (currentState == Global.WindowState.Edit)
			{
				MainWindow.ButtonItemInfo buttonItemInfo = new MainWindow.ButtonItemInfo();
				// The instance created above only supplies the type used to read the drag data.
				buttonItemInfo = e.Data.GetData(buttonItemInfo.GetType()) as MainWindow.ButtonItemInfo;
				if (buttonItemInfo != null && buttonItemInfo.ComponentType != Global.Component.NonComponent)
				{
                    Point point         = PointToClient(new Point(e.X, e.Y));
					Control newControl  = CreateComponent(buttonItemInfo.ComponentType, buttonItemInfo.TemplateFilename);
					
                    InitComponent(newControl, point.X, point.Y);
                    Controls.Add(newControl);
					(newControl as IComponent).VisualData.ShowMarks=true;
                    SetClickedComponent(newControl as IComponent);
                    LoadProperties(newControl as IComponent);
                    mainWindowRef.SetFocusedComponent(newControl as IComponent);
                    mainWindowRef.ClearCheckedButton();
                    (newControl as IDesignable).AfterDrop();
                    Refresh();
				}
			}
		}


        /// <summary>
        /// Finds a control's index by the key in the ComponentData held in its Tag, or -1; every
        /// control in the collection must carry a ComponentData Tag.
        /// </summary>
        private int SearchForControl(Control.ControlCollection controls, string key)
        {
            int controlIx = -1;
            int ix = 0;

            foreach (Control control in controls)
            {
                string controlKey = (control.Tag as ComponentData).Key;
                if (controlKey.Equals(key))
                {
                    controlIx = ix;
                    break;
                }

                ix++;
            }

            return controlIx;
        }


        /// <summary>
        /// Removes the control with the key, if one is found.
        /// </summary>
        private void RemoveControl(Control.ControlCollection controls, string key)
        {
            int controlIx = SearchForControl(controls, key);

            if (controlIx != -1)
            {
                controls.RemoveAt(controlIx);
            }
        }


        /// <summary>
        /// A component that accepts exactly one symbol takes a drop only while it has none; any
        /// other accepted count always allows the drop. A one-symbol meter with one symbol refuses;
        /// a graph accepting many always accepts.
        /// </summary>
        private static bool IsSymbolDropValid(IComponent currentControl)
        {
            bool canDrop                           = false;

            IDesignable designableComponent        = currentControl as IDesignable;
            List<ComponentSymbol> currentControlSymbols        = currentControl.Data.InternalData.Symbols;

            if (designableComponent.GetNumAcceptedSymbols() == 1)
            {
                if (currentControlSymbols.Count == 0)
                {
                    canDrop = true;
                }
            }
            else
            {
                canDrop = true;
            }

            return canDrop;
        }


		/// <summary>
		/// Every component must implement IMousable and IKeyboardable, since the hook methods cast
		/// without checking.
		/// </summary>
		private void HookEvents(IComponent newComponent)
		{
			HookMouseEvents(newComponent);
			HookIntoSymbolicInterface(newComponent);
            HookIKeyboardableInterface(newComponent);
        }


		/// <summary>
		/// Wires the component's data to this window and the main window: run information from the
		/// main window, symbol filing into fileSymbols, browser checking and symbol keys from the
		/// symbol browser, and the loaded-file check.
		/// </summary>
		private void HookIntoSymbolicInterface(IComponent newComponent)
		{
			newComponent.Data.OnGetSymbolInfo(mainWindowRef.GetSymbolRunInformation);
			newComponent.Data.OnAddSymbolsToFile(AddSymbolToFile);
			newComponent.Data.OnRemoveSymbolsFromFile(RemoveSymbolFromFile);
            newComponent.Data.OnCheckSymbolInBrowser(CheckSymbols);
            newComponent.Data.OnGetSymbolKey(mainWindowRef.SymbolBrowserRef.GetSymbolBrowserKey);
            newComponent.Data.OnCheckIfFileLoaded(CheckIfFileLoaded);
            newComponent.Data.OnClearLastFocusedComponentSymbols(ClearBrowserSymbols);
        }

        
        private void SetBackground(Image background)
        {
            BackgroundImage = background;
        }


        private Color GetBackgroundColor()
        {
            return BackColor;
        }


		private void HookIKeyboardableInterface(IComponent newComponent)
		{
			IKeyboardable pKeyboard = newComponent as IKeyboardable;
			pKeyboard.OnKeyUpHandler(MdiWindow_KeyUp);
		}


		/// <summary>
		/// Routes the component's mouse down and up to this window's handlers, with the component
		/// as sender.
		/// </summary>
		private void HookMouseEvents(IComponent newComponent)
		{
			IMousable pMouse = newComponent as IMousable;
            pMouse.OnMouseDown(Component_MouseDown);
            pMouse.OnMouseUp(Component_MouseUp);
		}


        /// <summary>
        /// Restores the default cursor when the pointer leaves a component.
        /// </summary>
        private void newComponent_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }


        private void newComponent_MouseEnter(object sender, EventArgs e)
        {

        }


        private void SelectSymbolInBrowser(string symbolKey)
        {
            mainWindowRef.SymbolBrowserRef.SelectSymbolInBrowser(symbolKey);
        }


		/// <summary>
		/// Must run before the control joins Controls: it snaps the location, stamps the screen
		/// key, turns RuntimeUpdate on, and hooks events and symbol callbacks.
		/// </summary>
		private void InitComponent(Control newComponent,int mouseXPos, int mouseYPos)
		{
            IComponent pComponent = newComponent as IComponent;
            newComponent.Location   = SnapToGrid(new Point(mouseXPos, mouseYPos));
            newComponent.AllowDrop  = true;
			pComponent.Data.DataScreenKey = dataScreenKey;
            (pComponent as IDesignable).RuntimeUpdate = true;
            HookEvents(pComponent);
		}


        /// <summary>
        /// Releases the previous drag cursor, its drawing surface, bitmap and icon handle before
        /// OutlineCursor builds a new one.
        /// </summary>
        private void DestroyCursorResources()
        {
            if (cursor != null)
            {
                cursor.Dispose();
            }

            if (cursorGraphics != null)
            {
                cursorGraphics.Dispose();
            }

            if (cursorBitmap != null)
            {
                cursorBitmap.Dispose();
            }

            if (cursorIconHandle != IntPtr.Zero)
            {
                DestroyIcon(cursorIconHandle);
            }

            if (cursorGraphics != null)
            {
                cursorGraphics.Dispose();
            }
        }


        /// <summary>
        /// Renders the marked components into one bitmap spanning their bounding box; the height
        /// uses the lowest bottom edge from FindMaxTop. A at (10,20) size 30x40 and B at (60,5)
        /// size 20x10 give a 70x55 bitmap, with A drawn at (0,15) and B at (50,0).
        /// </summary>
        private Bitmap GetSelectionBitmap()
        {
            selectedComponents = GetSelectedComponents();
            int minLeft = FindMinLeft();
            int maxRight = FindMaxRight();
            int minTop = FindMinTop();
            int maxTop;
            FindMaxTop(out maxTop);

            Bitmap selectionBitmap = new Bitmap(maxRight - minLeft, maxTop - minTop);
            foreach (IComponent component in selectedComponents)
            {
                Point location = new Point(component.VisualData.InternalControl.Left - minLeft, component.VisualData.InternalControl.Top - minTop);
                component.VisualData.InternalControl.DrawToBitmap(selectionBitmap, new Rectangle(location, component.VisualData.InternalControl.Size));
            }

            return selectionBitmap;
        }


        /// <summary>
        /// Builds the drag cursor from a snapshot of the selection. The pointer is moved to the
        /// selection's center, which CalculateFinalPoint later measures the drag from; for a move
        /// the originals are hidden, while a copy keeps them visible; the bitmap gets a border, the
        /// back color is made transparent, and it becomes the cursor through an icon handle.
        /// </summary>
        private void OutlineCursor(bool copy)
        {
            DestroyCursorResources();
            Cursor.Hide();
            originalCursorSize  = Cursor.Size;
            cursorBitmap        = GetSelectionBitmap();
            Point mins          = new Point(FindMinLeft(), FindMinTop());

            middlePoint             = new Point(cursorBitmap.Width / 2, cursorBitmap.Height / 2);
            centeredMousePosition = PointToScreen(new Point(mins.X + middlePoint.X, mins.Y + middlePoint.Y));

            Cursor.Position         = centeredMousePosition;
            SetSelectedComponentsVisibleState(copy);
            cursorGraphics          = Graphics.FromImage(cursorBitmap);
            cursorGraphics.DrawRectangle(cursorPen, 0, 0, cursorBitmap.Width, cursorBitmap.Height);

            cursorBitmap.MakeTransparent(BackColor);
            cursorIconHandle = cursorBitmap.GetHicon();
            cursor = new Cursor(cursorIconHandle);
            Cursor = cursor;
            Cursor.Show();
        }


        /// <summary>
        /// Selection as read from the size marks of the components.
        /// </summary>
        private List<IComponent> GetSelectedComponents()
        {
            List<IComponent> selectedComponents = new List<IComponent>();

            foreach (Control control in Controls)
            {
                IComponent component = control as IComponent;
                if (component != null && component.ShowSizeMarks)
                {
                    selectedComponents.Add(component);
                }
            }

            return selectedComponents;
        }


        /// <summary>
        /// Counts the size-marked components, casting every child control to IComponent.
        /// </summary>
        private int GetNumFocusedComponents()
        {
            int numFocusedComponents    = 0;

            foreach (Control control in Controls)
            {
                IComponent component = (IComponent)control;
                if (component.ShowSizeMarks)
                {
                    numFocusedComponents++;
                }
            }

            return numFocusedComponents;
        }


        /// <summary>
        /// Records the drag mode from the modifier keys: Ctrl alone gives a shallow copy, Shift
        /// plus Ctrl a deep copy, and no Ctrl a move. It also stores the press point, the pointer's
        /// screen position and whether the component allows dragging from that point.
        /// </summary>
        private void SetMouseDownState(IComponent selectedComponent, MouseEventArgs e)
        {
            controlKeyPressed    = (Control.ModifierKeys).ToString().Contains(ControlText);
            mouseDownPoint       = new Point(e.X, e.Y);
            copy                 = controlKeyPressed;
            shallowCopy          = !(Control.ModifierKeys).ToString().Equals(ShiftControl);
            cursorOriginalPosition = Cursor.Position;
            canDrag              = (selectedComponent as IDesignable).CanDrag(new Point(e.X, e.Y));
        }


        /// <summary>
        /// The mouse-down state is recorded for every click, but properties, focus and the drag
        /// cursor are set up only for a single left click in Edit.
        /// </summary>
        private void Component_MouseDown(object sender, MouseEventArgs e)
        {
            IComponent selectedComponent = sender as IComponent;
            
            SetMouseDownState(selectedComponent, e);
            if ((e.Clicks == 1) && (e.Button == MouseButtons.Left) && (currentState == Global.WindowState.Edit))
            {
                LoadProperties(selectedComponent);
                SetMouseDownFocusedComponent(selectedComponent);
                if (canDrag)
                {
                    OutlineCursor(copy);
                }
            }
        }


        /// <summary>
        /// Completes a drag on a single left release in Edit when dragging was allowed; the dropped
        /// or copied component's position decides where the resting cursor point is stored.
        /// </summary>
        private void Component_MouseUp(object sender, MouseEventArgs e)
        {
            IComponent selectedComponent = sender as IComponent;

            if ((currentState == Global.WindowState.Edit) && (e.Button == MouseButtons.Left) && (1 == e.Clicks) && canDrag)
            {
                // A copy is cancelled, becoming a move, when the pointer position at mouse down
                // equals the resting position stored by the previous drop.
                if (copy)
                {
                    copy = !(cursorOriginalPosition.Equals(cursorRestingPosition));
                }

                Point change;
                Point point = CalculateFinalPoint(selectedComponent, out change);
                point       = SnapToGrid(point);
                SetSelectedComponentsAfterDrop(change);
                SetSelectedComponentsVisibleState(true);
                IComponent setCursorComponent = (copiedComponent == null) ? selectedComponent : copiedComponent;
                SetCursorOnMouseUp(setCursorComponent);
                copy = false;
                selectedComponent.VisualData.InternalControl.Focus();
            }
        }


        /// <summary>
        /// Removes the size marks from every component except the focused one and repaints each at
        /// once.
        /// </summary>
        public void ClearNonFocusedComponents(IComponent focusedComponent)
        {
            foreach (Control control in Controls)
            {
                IComponent component = control as IComponent;
                if (component != null && component != focusedComponent)
                {
                    component.ShowSizeMarks = false;
                    control.Refresh();
                }
            }
        }


        /// <summary>
        /// Stores, without moving the pointer, the screen point at the same offset inside the
        /// dropped component as the original press, then restores the default cursor.
        /// </summary>
        private void SetCursorOnMouseUp(IComponent selectedComponent)
        {
             cursorRestingPosition = new Point(selectedComponent.VisualData.InternalControl.Left + mouseDownPoint.X, selectedComponent.VisualData.InternalControl.Top + mouseDownPoint.Y);
             cursorRestingPosition = PointToScreen(cursorRestingPosition);
             Cursor = Cursors.Default;
        }


        /// <summary>
        /// The offset is the pointer's travel from the center point set in OutlineCursor: from
        /// (500,300) to (530,290) it is (30,-10). The returned point centers the component under
        /// the pointer in client coordinates.
        /// </summary>
        private Point CalculateFinalPoint(IComponent selectedComponent, out Point change)
        {
            Point final;
            Point cursorPosition     = Cursor.Position;
            change                  = new Point(cursorPosition.X - centeredMousePosition.X, cursorPosition.Y - centeredMousePosition.Y);
            Point clientCursorPosition = PointToClient(cursorPosition);
            final                   = new Point(clientCursorPosition.X - selectedComponent.VisualData.InternalControl.Width / 2, clientCursorPosition.Y - selectedComponent.VisualData.InternalControl.Height/2);
            return final;
        }

        
        /// <summary>
        /// Redraws the guidelines, then, with snapping on, rounds each coordinate to the nearest
        /// multiple of the spacing and clamps negatives to 0. Decimal Math.Round rounds halves to
        /// even: with spacing 10, 123 gives 120, 25 gives 20, 35 gives 40, and -14 gives -10,
        /// clamped to 0.
        /// </summary>
        private Point SnapToGrid(Point currentPoint)
        {

            int resultX,resultY,squareSize;
            Point newPoint = currentPoint;
            DrawScreenGuidelines();

           if (Settings.Instance.EnvironmentSettings.GridOptions.SnapToGrid)
           {
               squareSize = Settings.Instance.EnvironmentSettings.GridOptions.Spacing;
               resultX  =(int)((Math.Round((decimal)currentPoint.X/squareSize)) * squareSize);
               resultY = (int)((Math.Round((decimal) currentPoint.Y / squareSize)) * squareSize);

               if (resultX < 0)
               {
                   resultX = 0;
               }

               if (resultY < 0)
               {
                   resultY = 0;
               }

               newPoint = new Point(resultX, resultY);
           }
            
           return newPoint;
        }


        /// <summary>
        /// Hooked as a component callback; returns the negation of the symbol browser's
        /// CheckSymbolNode result.
        /// </summary>
        private bool CheckSymbols(string symbolKey, bool checkSymbol)
        {
            bool checkSymbolResult = !mainWindowRef.SymbolBrowserRef.CheckSymbolNode(symbolKey, checkSymbol);
            return (checkSymbolResult);
        }


		/// <summary>
		/// Each tick refreshes the controls collected by the last StartUpdate.
		/// </summary>
		private void UpdateTimer_Tick(object sender, EventArgs e)
		{
            foreach(IRunnable runnable in runnableControls)
			{
                runnable.UpdateData();
			}
        }


        #region advance trial demo
        /// <summary>
        /// Zeroes the static demo total shared by all windows.
        /// </summary>
        public void ResetDemoControlCount()
        {
            demoSymbolCount = 0;
        }
        #endregion


        /// <summary>
        /// Erases the previous guidelines, and when boundaries are shown draws the right and bottom
        /// edges of the configured resolution, storing them for the next erase. At 800x600, one
        /// line runs from (800,0) to (800,600) and the other from (0,600) to (800,600).
        /// </summary>
        public void DrawScreenGuidelines()
		{
            EraseScreenGuidelines();
			if (Settings.Instance.EnvironmentSettings.ScreenOptions.ShowBoundaries)
			{
                lastXResolution                 = Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution;
                lastYResolution                 = Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution;
                Pen drawPen                     = new Pen(new SolidBrush(Settings.Instance.EnvironmentSettings.ScreenOptions.PenColor));
			    drawPen.DashStyle               = Settings.Instance.EnvironmentSettings.ScreenOptions.DashStyle;
                Point startPoint, endPoint;
                Graphics graphics               = CreateGraphics();

                // Draw X Resolution Line
                startPoint      = new Point(Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution, 0);
                endPoint        = new Point(Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution, Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution);
                graphics.DrawLine(drawPen, startPoint, endPoint);

                // Draw Y Resoultion Line
                startPoint      = new Point(0, Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution);
                endPoint        = new Point(Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution, Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution);
                graphics.DrawLine(drawPen, startPoint, endPoint);
                graphics.Dispose();
                drawPen.Dispose();
            }
        }

        //////////////////////////
        // Public Methods
        //////////////////////////
        public void EnableRunningSymbols(bool symbolsEnabled)
		{
			// Updates the command cache, the main window's screen icon and the flag that the next
			// Run reads; it does not start or stop the timer itself.
			CommandCache.Instance.EnableDataScreen(dataScreenKey, symbolsEnabled);
			mainWindowRef.EnableScreenIcon(dataScreenKey, symbolsEnabled);
            enableSymbols = symbolsEnabled;
		}
		

        /// <summary>
        /// Initializes the component before adding it, so it is snapped and hooked before it
        /// becomes a child.
        /// </summary>
        public void AddNewComponent(Control newComponent, Point location)
        {
            InitComponent(newComponent, location.X, location.Y);
            Controls.Add(newComponent);
        }


        /// <summary>
        /// Runs the window
        /// </summary>
        public void Run()
        {
            // The runnable controls are started whether or not symbols are enabled; only the timer
            // depends on the flag.
            currentState        = Global.WindowState.Run;
            AllowClose          = true;
			StartUpdate();
            
            // Start timer according to enable symbols setting
            tmrUpdateTimer.Enabled = enableSymbols;
        }


        /// <summary>
        /// Stops the window
        /// </summary>
        public void Stop()
        {
            // Returning to Edit stops the timer, hides the options menu and stops the runnable
            // controls.
            currentState        = Global.WindowState.Edit;
            tmrUpdateTimer.Enabled = false;
            cmnuOptions.Visible = false;
            AllowClose          = true;
			StopUpdate();
        }


		/// <summary>
		/// Adds browser symbols to the focused component; returns false with no focused component,
		/// or when the drop is refused, in which case an error is shown.
		/// </summary>
		public bool AddSymbolsToComponent(List<BrowserSymbol> symbols)
		{
			bool symbolDrop = false;
			IComponent lastFocused;

			if (lastComponentWithFocus != null)
			{
				lastFocused = lastComponentWithFocus;
				symbolDrop	= IsSymbolDropValid(lastComponentWithFocus);

				if (symbolDrop)
				{
					lastFocused.AddSymbols(symbols);
					LoadProperties(lastFocused);
				}
				else
				{
					InvalidSymbolAdditionError();
				}
			}

			return symbolDrop;
		}


		/// <summary>
		/// Static, acting on the shared focused component; any exception thrown while removing is
		/// caught and discarded.
		/// </summary>
		public static void RemoveSymbolsFromComponent(List<BrowserSymbol> symbols)
		{
			try
			{
				IComponent focusedComponent = lastComponentWithFocus;
				if (focusedComponent != null)
				{
					focusedComponent.RemoveSymbols(symbols);
				}
			}
			catch
			{
			}
		}


		/// <summary>
		/// Binary-serializes a snapshot of the screen to a randomly named file in the application
		/// directory and adds it to the archive. The returned bare filename is what LoadFromFile
		/// later extracts.
		/// </summary>
		public string SaveToFile(Zip zipFile)
		{
   			BinaryFormatter formatter	= new BinaryFormatter();
			Stream newFileStream;

			SerializableMdiWindow serializableWindow = new SerializableMdiWindow(this);
			string tempFile;
			serializableWindow.WindowFilepath = GetWindowFileFullpath(out tempFile);
			newFileStream = new FileStream(serializableWindow.WindowFilepath, FileMode.Create, FileAccess.Write, FileShare.None);
			try
			{
				formatter.Serialize(newFileStream, serializableWindow);
			}
			finally
			{
				newFileStream.Close();
			}
			zipFile.IncludeFiles(serializableWindow.WindowFilepath);

			return tempFile;
		}


		/// <summary>
		/// Extracts the named entry into the application directory, deserializes it with
		/// LayoutBinder resolving the types, and closes and deletes the extracted file in a finally
		/// block, even when deserialization throws, before building the window.
		/// </summary>
		public static MdiWindow LoadFromFile(Zip zipFile, string dataScreenFilename, bool generateNewGuid)
		{
            string applicationPath    = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string dataScreenFilepath;
			Stream openFileStream;
			BinaryFormatter formatter = new BinaryFormatter();
			formatter.Binder          = new LayoutBinder();

            dataScreenFilepath        = applicationPath + Path.DirectorySeparatorChar + dataScreenFilename;
            
            zipFile.ExtractToPath   = applicationPath;
            zipFile.Extract(dataScreenFilename);
			openFileStream          = new FileStream(dataScreenFilepath, FileMode.Open, FileAccess.Read, FileShare.None);
			SerializableMdiWindow serializableWindow;
			try
			{
				serializableWindow	= (SerializableMdiWindow)formatter.Deserialize(openFileStream);
			}
			finally
			{
				openFileStream.Close();

				File.Delete(dataScreenFilepath);
			}

            return new MdiWindow(serializableWindow, generateNewGuid);
		}

		
		/// <summary>
		/// Flags the symbols of every component first, then removes all flagged commands in one
		/// call.
		/// </summary>
		public void RemoveAllSymbolsFromCommandCache()
		{
            foreach (Control control in Controls)
            {
                IComponent currentControl = control as IComponent;

                if (currentControl != null)
                {
                    currentControl.Data.FlagSymbolsForRemoving();
                }
            }
            CommandCache.Instance.RemoveFlaggedCommands();
		}
		

		/// <summary>
		/// A pending relink after loading is done once and cleared; a removed-symbols state relinks
		/// each time without clearing the flag; otherwise only symbol files that changed on disk
		/// are refreshed.
		/// </summary>
		public void RelinkSymbols()
		{
            if (needsRelinking)
            {
                CheckComponentSymbolInfo();
                needsRelinking = false;
            }
            else if (removedSymbols)
            {
                CheckComponentSymbolInfo();
            }
            else
            {
                UpdateSymbolRunInformation();
            }
		}


		/// <summary>
		/// Relinks all symbols, enables the screen in the command cache, puts the main window into
		/// run mode for this screen, then runs.
		/// </summary>
		public void LoadSymbolsAndRun()
		{
			CheckComponentSymbolInfo();
			needsRelinking = false;
			CommandCache.Instance.EnableDataScreen(dataScreenKey, true);
			mainWindowRef.SetScreenToRunMode(DataScreenKey);
            Run();
		}


		/// <summary>
		/// Flags each symbol of the file's group for removal from the command cache and for adding
		/// back later, drops the group, then purges the flagged commands.
		/// </summary>
		public void RemoveSymbolFile(string symbolFilepath)
		{
			int symbolFileIx = GetSymbolFileIx(symbolFilepath);
			if (symbolFileIx != -1)
			{
				FileSymbols fileSymbols = this.fileSymbols[symbolFileIx];

				foreach (ComponentSymbol symbol in fileSymbols.Symbols)
				{
					if (symbol.SymbolCommand != null)
					{
						symbol.SymbolCommand.Remove	= true;
					}
                    symbol.AddToCommandCache        = true;
				}
				this.needToAddSymbolsToCommandCache = true;

				this.fileSymbols.RemoveAt(symbolFileIx);
				CommandCache.Instance.RemoveFlaggedCommands();
			}

		}


        #region Align Items
        public void AlignLefts()
        {
            AlignComponentLefts();
        }

        
        public void AlignRights()
        {
            AlignComponentRights();
        }
        
        
        public void AlignTops()
        {
            AlignComponentTops();
        }
        
        
        public void AlignBottoms()
        {
            AlignComponentBottoms();
        }
        
        
        public void AlignCenters()
        {
            AlignComponentCenters();
        }
        
        
        public void AlignMiddles()
        {
            AlignComponentMiddles();
        }
        
        
        public void AlignToGrid()
        {
            AlignComponentsToGrid();
        }
        
        
        public void MakeSameHeight()
        {
            MakeComponentsSameHeight();
        }
        #endregion

        #region private class
		/// <summary>
		/// One symbol file path with the component symbols taken from it; it is created with its
		/// first symbol, and its write time starts at the creation time.
		/// </summary>
		private class FileSymbols
		{
			private SymbolFile.SymbolFileInfo			symbolFileInfo;
			private List<ComponentSymbol>				symbols;

			public FileSymbols(string symbolFilepath, ComponentSymbol newSymbol)
			{
				symbolFileInfo				= new SymbolFile.SymbolFileInfo();
				symbolFileInfo.Filepath		= symbolFilepath;
				symbolFileInfo.LastWriteTime= System.DateTime.Now;
				symbols						= new List<ComponentSymbol>();
				symbols.Add(newSymbol);
			}

            public SymbolFile.SymbolFileInfo SymbolFileInfo
			{
				get { return symbolFileInfo; }
				set { symbolFileInfo = value; }
			}


            public List<ComponentSymbol> Symbols
			{
				get { return symbols; }
				set { symbols = value; }
			}


			public void AddSymbol(ComponentSymbol symbol)
			{
				symbols.Add(symbol);
            }


            /// <summary>
            /// Removes the first symbol that matches both UniqueKey and Identifier, and reports
            /// whether one was found.
            /// </summary>
            public bool RemoveSymbol(ComponentSymbol symbol)
            {
                bool     remove       = false;
                int     symbolIx        = 0;

                foreach(ComponentSymbol currentSymbol in symbols)
                {
                    if ( (currentSymbol.UniqueKey.Equals(symbol.UniqueKey))
                      && (currentSymbol.Identifier == symbol.Identifier))
                    {
                        remove = true;
                        break;
                    }
                    symbolIx++;
                }

                if (remove)
                {
                    symbols.RemoveAt(symbolIx);
                }

                return remove;
            }
		}
		#endregion
		
        #region Serializable class
        /// <summary>
        /// Binary-serialized snapshot of a screen. The fields marked OptionalField may be absent
        /// from a stored stream, in which case they deserialize as null and false.
        /// </summary>
        [Serializable]
		public class SerializableMdiWindow
		{
			///////////////
			// Constants
			///////////////

			private const string				ComponentVersionNumber  = "2.0";

			
			///////////////
			// Data members
			///////////////
			
            private string						dataScreenKey;
            /// <summary>
            /// Serialized form of each component, in the order of the window's Controls.
            /// </summary>
            private List<SerializableComponent>   serializableControls;
			private string						versionNumber;
			private string						windowFilepath;
			private string						windowTitle;
            [OptionalField]
			private string						guid;
            [OptionalField]
			private bool						disabled;

			/// <summary>
			/// Captures the key, title, Guid and the inverse of enableSymbols, then hands each
			/// component the minimum coordinates through NormalizeCoordinates before taking its
			/// serializable form; child controls that are not components are skipped.
			/// </summary>
			public SerializableMdiWindow(MdiWindow dataScreen)
			{
                serializableControls	= new List<SerializableComponent>();
				dataScreenKey		    = dataScreen.DataScreenKey;
				versionNumber		    = ComponentVersionNumber;
				windowTitle			    = dataScreen.ContentTitle;
                Point minCoordinates    = dataScreen.FindMinComponentCoordinates();
				guid					= dataScreen.Guid.ToString();
                disabled                = !dataScreen.enableSymbols;

                foreach(Control control in dataScreen.Controls)
                {
                    IComponent component = control as IComponent;
                    if (component != null)
                    {
                        component.VisualData.NormalizeCoordinates(minCoordinates);
                        SerializableComponent serializedComponent = component.Data.GetSerializableComponent(component.VisualData);
                        serializableControls.Add(serializedComponent);
                    }

                }
			}

			public string DataScreenKey
			{
				get { return dataScreenKey; }
			}


            public List<SerializableComponent> SerializableControls
			{
				get { return serializableControls; }
			}


			public string ObjectVersion
			{
				get { return versionNumber; }
			}
							

			public string WindowFilepath
			{
				get { return windowFilepath; }
				set { windowFilepath = value; }
			}


			public string WindowTitle
			{
				get { return windowTitle; }
				set { windowTitle = value; }
			}


			public string Guid
			{
				get { return guid; }
				set { guid = value; }
			}

            
            public bool Disabled
            {
                get { return disabled; }
            }
		}
        #endregion

        #region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which owns the timer, the context menu and the zip
			// component.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MdiWindow));
            this.tmrUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.cmnuOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmnuEnableSymbols = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFirst = new System.Windows.Forms.ToolStripSeparator();
            this.showGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setBackgroundToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chooseImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zip1 = new nsoftware.IPWorksZip.Zip(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.cmnuOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // tmrUpdateTimer
            // 
            this.tmrUpdateTimer.Interval = 2;
            this.tmrUpdateTimer.Tick += new System.EventHandler(this.UpdateTimer_Tick);
            // 
            // cmnuOptions
            // 
            this.cmnuOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmnuEnableSymbols,
            this.tsFirst,
            this.showGridToolStripMenuItem,
            this.setBackgroundToolStripMenuItem});
            this.cmnuOptions.Name = "cmnuOptions";
            this.cmnuOptions.Size = new System.Drawing.Size(162, 76);
            this.cmnuOptions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.cmnuOptions_ItemClicked);
            this.cmnuOptions.Opening += new System.ComponentModel.CancelEventHandler(this.cmnuOptions_Opening);
            // 
            // tsmnuEnableSymbols
            // 
            this.tsmnuEnableSymbols.Enabled = false;
            this.tsmnuEnableSymbols.Name = "tsmnuEnableSymbols";
            this.tsmnuEnableSymbols.Size = new System.Drawing.Size(161, 22);
            this.tsmnuEnableSymbols.Text = "Disable Symbols";
            // 
            // tsFirst
            // 
            this.tsFirst.Name = "tsFirst";
            this.tsFirst.Size = new System.Drawing.Size(158, 6);
            // 
            // showGridToolStripMenuItem
            // 
            this.showGridToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("showGridToolStripMenuItem.Image")));
            this.showGridToolStripMenuItem.Name = "showGridToolStripMenuItem";
            this.showGridToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.showGridToolStripMenuItem.Text = "Show Grid";
            // 
            // setBackgroundToolStripMenuItem
            // 
            this.setBackgroundToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultToolStripMenuItem,
            this.chooseImageToolStripMenuItem});
            this.setBackgroundToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("setBackgroundToolStripMenuItem.Image")));
            this.setBackgroundToolStripMenuItem.Name = "setBackgroundToolStripMenuItem";
            this.setBackgroundToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.setBackgroundToolStripMenuItem.Text = "Set Background";
            this.setBackgroundToolStripMenuItem.Visible = false;
            // 
            // defaultToolStripMenuItem
            // 
            this.defaultToolStripMenuItem.Name = "defaultToolStripMenuItem";
            this.defaultToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.defaultToolStripMenuItem.Text = "Default";
            this.defaultToolStripMenuItem.Click += new System.EventHandler(this.defaultToolStripMenuItem_Click);
            // 
            // chooseImageToolStripMenuItem
            // 
            this.chooseImageToolStripMenuItem.Name = "chooseImageToolStripMenuItem";
            this.chooseImageToolStripMenuItem.Size = new System.Drawing.Size(166, 22);
            this.chooseImageToolStripMenuItem.Text = "Choose Image...";
            this.chooseImageToolStripMenuItem.Click += new System.EventHandler(this.chooseImageToolStripMenuItem_Click);
            // 
            // zip1
            // 
            this.zip1.About = "";
            this.zip1.EncryptionAlgorithm = nsoftware.IPWorksZip.ZipEncryptionAlgorithms.eaNone;
            this.zip1.InvokeThrough = null;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // MdiWindow
            // 
            this.AllowDrop = true;
            this.ContextMenuStrip = this.cmnuOptions;
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "MdiWindow";
            this.Size = new System.Drawing.Size(890, 578);
            this.Closing += new TD.SandDock.DockControlClosingEventHandler(this.MdiWindow_Closing);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MdiWindow_MouseMove);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MdiWindow_DragDrop);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MdiWindow_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MdiWindow_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MdiWindow_MouseUp);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MdiWindow_DragEnter);
            this.cmnuOptions.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion
        #endregion

        #region Component Events & Methods
        /// <summary>
        /// Dispatches on the clicked item's text, which the menu code sets to the action to take.
        /// The grid cases update the background first, then the flag and the item text, then
        /// repaint.
        /// </summary>
        private void cmnuOptions_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			string itemText = e.ClickedItem.Text;
			switch(itemText)
			{
				case EnableSymbolsString:
					EnableRunningSymbols(true);
					break;

				case DisableSymbolsString:
					EnableRunningSymbols(false);
					break;

				case DisplayGridString:
                    DisplayOrHideGrid(true);
					gridOn = true;
					SetGridContextMenu();
                    this.Invalidate();
					break;

				case HideGridString:
                    DisplayOrHideGrid(false);
					gridOn = false;
					SetGridContextMenu();
                    this.Invalidate();
					break;
			}
		}


		/// <summary>
		/// Only in Run does opening the menu show it and enable the symbols item, whose text names
		/// the opposite of the current symbols state.
		/// </summary>
		private void cmnuOptions_Opening(object sender, CancelEventArgs e)
		{
			if (currentState == Global.WindowState.Run)
			{
                cmnuOptions.Visible     = true;
                cmnuOptions.Items[EnableSymbolsIx].Enabled  = true;

				if (enableSymbols)
				{
                    cmnuOptions.Items[EnableSymbolsIx].Text	= DisableSymbolsString;
				}
				else
				{
                    cmnuOptions.Items[EnableSymbolsIx].Text	= EnableSymbolsString;
				}
			}
		}


		/// <summary>
		/// Clears both the background and the remembered one; the grid tile was cleared as well, so
		/// the grid flag and the menu text are reset.
		/// </summary>
		private void defaultToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.BackgroundImage    = null;
            previousBackground      = null;

			if (gridOn)
			{
				gridOn              = false;
				SetGridContextMenu();
			}
		}


		/// <summary>
		/// Loads the chosen image as the background; since it replaces any grid tile, the grid flag
		/// and the menu text are reset.
		/// </summary>
		private void chooseImageToolStripMenuItem_Click(object sender, EventArgs e)
		{
			OpenFileDialog openDialog   = new OpenFileDialog();
			openDialog.Filter           = Global.DialogFilter;

			if (openDialog.ShowDialog() == DialogResult.OK)
			{
                Image fileImage             = Image.FromFile(openDialog.FileName);
				BackgroundImage             = fileImage;

				// Store as previous background so when user clicks grid on and off, a background can be restored
                previousBackground               = BackgroundImage;
				
				if (gridOn)
				{
					gridOn                  = false;
					SetGridContextMenu();
				}
			}
		}
		
		#endregion

		#region Properties window
		/// <summary>
		/// Shows the component in the main window's property editor.
		/// </summary>
		private void LoadProperties(IComponent component)
		{
			mainWindowRef.PropertiesEditorRef.LoadProperty(component);
        }


        /// <summary>
        /// Removes the component's editor from the main window's property editor.
        /// </summary>
        private void DeleteProperties(IComponent component)
        {
            mainWindowRef.PropertiesEditorRef.DeletePropertyEditor(component);
        }
		#endregion
	}
}
