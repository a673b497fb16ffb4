/*
 * Captures the main window's size and position, docking and toolbar layout strings, settings,
 * filters and a list of data screens in one binary-serialized object. Save writes that object to a
 * fixed-name file beside the given path. GetLayoutMainContent does the reverse: it extracts that
 * entry from a zip archive next to the archive, deserializes it and deletes the extracted file.
 * The archive path is kept in a static field, so it is shared by every instance and reflects the
 * last archive loaded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using nsoftware.IPWorksZip;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.UI.Support
{
    [Serializable]
    public class SerializableLayout
    {
        #region FIELDS

        /// <summary>
        /// Stored into every new instance through the constructor, so a deserialized object's
        /// ObjectVersion reports the version it was saved with.
        /// </summary>
        private const string ObjectVersionNumber = "2.0";
        /// <summary>
        /// Name used both for the file Save writes and for the entry GetLayoutMainContent extracts,
        /// so the two must stay in step.
        /// </summary>
        private const string ZipFileMainContent = "Main26351";
        private SerializableWorkspace serializableWorkspace;
        private System.Drawing.Size mainWindowSize;
        private System.Drawing.Point mainWindowLocation;
        private string objectVersion;
        private List<DataScreen> dataScreens;

        /// <summary>
        /// Fields marked OptionalField may be absent from streams written before they existed; on
        /// load such fields stay null instead of making deserialization fail.
        /// </summary>
        [OptionalField()]
        private Settings currentSettings;

        [OptionalField()]
        private string dockingManagerLayout;
        [OptionalField()]
        private string toolbarLayout;
        [OptionalField()]
        private string symbolBrowserGuid;
        /// <summary>
        /// Static, so it is not part of the serialized object state; it is set only by
        /// GetLayoutMainContent.
        /// </summary>
        [OptionalField()]
        private static string layoutFilepath;
        [OptionalField()]
        private string propertyEditorGuid;
        [OptionalField()]
        private List<Filter> filters;

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Starts with an empty data screen list so AddDataScreenToSerialize can append at once;
        /// filters and the layout strings stay null until set.
        /// </summary>
        public SerializableLayout()
        {
            this.objectVersion = SerializableLayout.ObjectVersionNumber;
            this.currentSettings = Settings.Instance;
            this.dataScreens = new List<DataScreen>();
        }

        #endregion

        #region PROPERTIES

        public SerializableWorkspace SerializableWorkspaceValue
        {
            get { return this.serializableWorkspace; }
            set { this.serializableWorkspace = value; }
        }

        public System.Drawing.Size MainWindowSize
        {
            get { return this.mainWindowSize; }
            set { this.mainWindowSize = value; }
        }

        public System.Drawing.Point MainWindowLocation
        {
            get { return this.mainWindowLocation; }
            set { this.mainWindowLocation = value; }
        }

        public string ObjectVersion
        {
            get { return this.objectVersion; }
        }

        public Settings CurrentSettings
        {
            get { return this.currentSettings; }
            set { this.currentSettings = value; }
        }

        public List<DataScreen> DataScreens
        {
            get { return this.dataScreens; }
            set { this.dataScreens = value; }
        }

        public string DockingManagerLayout
        {
            get { return this.dockingManagerLayout; }
            set { this.dockingManagerLayout = value; }
        }

        public string ToolbarLayout
        {
            get { return this.toolbarLayout; }
            set { this.toolbarLayout = value; }
        }

        public string SymbolBrowserGuid
        {
            get { return this.symbolBrowserGuid; }
            set { this.symbolBrowserGuid = value; }
        }

        public static string LayoutFilepath
        {
            get { return SerializableLayout.layoutFilepath; }
            set { SerializableLayout.layoutFilepath = value; }
        }

        public List<Filter> Filters
        {
            get { return this.filters; }
            set { this.filters = value; }
        }

        public string PropertyEditorGuid
        {
            get { return this.propertyEditorGuid; }
            set { this.propertyEditorGuid = value; }
        }

        #endregion

        #region METHODS

        /// <summary>
        /// Each call appends a new entry, so adding the same filename twice stores two entries.
        /// </summary>
        public void AddDataScreenToSerialize(string dataScreenFilename, bool visible)
        {
            DataScreen currentDataScreen = new DataScreen();
            currentDataScreen.DataScreenFilename = dataScreenFilename;
            currentDataScreen.DataScreenVisible = visible;
            this.dataScreens.Add(currentDataScreen);
        }

        public void SaveMainWindowProperties(MainWindow mainWindowRef)
        {
            this.mainWindowSize = mainWindowRef.Size;
            this.mainWindowLocation = mainWindowRef.Location;
        }

        /// <summary>
        /// Applies whatever was saved or deserialized; on a fresh instance both values are still
        /// their empty defaults.
        /// </summary>
        public void LoadMainWindowProperties(MainWindow mainWindowRef)
        {
            mainWindowRef.Size = mainWindowSize;
            mainWindowRef.Location = mainWindowLocation;
        }

        /// <summary>
        /// The file is written to the parent directory of filepath under the fixed entry name, not
        /// to filepath itself. For example, filepath D:\work\a.lay gives D:\work\ followed by that
        /// name, and that full path is returned. FileMode.Create overwrites any earlier file of
        /// that name.
        /// </summary>
        public string Save(string filepath)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            Stream stream;
            string mainContentFile = Directory.GetParent(filepath).FullName + System.IO.Path.DirectorySeparatorChar + ZipFileMainContent;

            stream = new FileStream(mainContentFile, FileMode.Create, FileAccess.Write, FileShare.None);
            try
            {
                formatter.Serialize(stream, this);
            }
            finally
            {
                // Closing in finally releases the file handle even if serialization throws.
                stream.Close();
            }

            return mainContentFile;
        }

        /// <summary>
        /// Extraction must come before OpenRead, because the stream reads the extracted copy from
        /// disk rather than from the archive.
        /// </summary>
        public static SerializableLayout GetLayoutMainContent(Zip zipFile)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            SerializableLayout resultObject;
            Stream stream;
            
            string currentLayoutFilepath;
            
            // The custom binder is set before Deserialize so it takes part in resolving the types
            // in the stream.
            formatter.Binder = new LayoutBinder();
            layoutFilepath = zipFile.ArchiveFile;
            currentLayoutFilepath = Directory.GetParent(layoutFilepath).FullName + System.IO.Path.DirectorySeparatorChar;
            zipFile.ExtractToPath = currentLayoutFilepath;
            zipFile.Extract(SerializableLayout.ZipFileMainContent);
            stream = System.IO.File.OpenRead(currentLayoutFilepath+ SerializableLayout.ZipFileMainContent);
            try
            {
                // The `as` cast returns null rather than throwing when the stream holds some other
                // type, so callers may receive null.
                resultObject = formatter.Deserialize(stream) as SerializableLayout;
            }
            finally
            {
                stream.Close();
                // Runs even when deserialization fails, so the extracted temporary file is not
                // left beside the archive.
                System.IO.File.Delete(currentLayoutFilepath+ SerializableLayout.ZipFileMainContent);
            }
            return resultObject;
        }

        #endregion

        /// <summary>
        /// Records one data screen's filename and whether it was visible when the layout was saved.
        /// </summary>
        [Serializable]
        public class DataScreen
        {
            #region FIELDS
            private string dataScreenFilename;
            private bool dataScreenVisible;
            #endregion

            #region PROPERTIES

            public string DataScreenFilename
            {
                get { return this.dataScreenFilename; }
                set { this.dataScreenFilename = value; }
            }

            public bool DataScreenVisible
            {
                get { return this.dataScreenVisible; }
                set { this.dataScreenVisible = value; }
            }

            #endregion
        }
    }
}
