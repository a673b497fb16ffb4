/*
 * Options page that edits one setting, the target's byte order. The constructor loads the two
 * radio buttons from the shared Settings instance, and UpdateSettings writes the choice back.
 * GenerateNodes supplies the page's single tree node, and SetNodePanel shows the page only when
 * that node's key is the one selected.
 */
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UCProbe.SharedData.Communication;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The Options dialog's Target page: the byte order of the target's memory.
    /// </summary>
    public class TargetOptions : UserControl
    {
        public const string TargetPrefix = "TR";
        /// <summary>
        /// The key "TR-0" is shared by GenerateNodes and SetNodePanel, so the page appears only for
        /// its own node.
        /// </summary>
        private const string TargetNodeKey = TargetPrefix + "-0";
        private const int DefaultWidth = 290;
        private const int DefaultHeight = 340;

        private System.Windows.Forms.GroupBox gbByteOrder;
        private System.Windows.Forms.RadioButton rbLittleEndian;
        private System.Windows.Forms.RadioButton rbBigEndian;

        public TargetOptions()
        {
            InitializeComponent();
            rbBigEndian.Checked = Settings.Instance.TargetSettings.ByteOrder == ByteOrder.BigEndian;
            // Exactly one button ends up checked: any stored order other than BigEndian shows as
            // little endian.
            rbLittleEndian.Checked = !rbBigEndian.Checked;
        }

        public Node GenerateNodes()
        {
            Node targetNode = new Node("Target");
            targetNode.Key = TargetNodeKey;
            return targetNode;
        }

        public void SetNodePanel(string nodeKey)
        {
            Visible = nodeKey == TargetNodeKey;
        }

        // Returns whether a value was wrong (none can be: the choice is one of two).
        public bool UpdateSettings()
        {
            Settings.Instance.TargetSettings.ByteOrder = rbBigEndian.Checked ? ByteOrder.BigEndian : ByteOrder.LittleEndian;
            return false;
        }

        private void InitializeComponent()
        {
            this.gbByteOrder = new System.Windows.Forms.GroupBox();
            this.rbLittleEndian = new System.Windows.Forms.RadioButton();
            this.rbBigEndian = new System.Windows.Forms.RadioButton();
            this.gbByteOrder.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbByteOrder
            // 
            this.gbByteOrder.Controls.Add(this.rbLittleEndian);
            this.gbByteOrder.Controls.Add(this.rbBigEndian);
            this.gbByteOrder.Location = new System.Drawing.Point(10, 5);
            this.gbByteOrder.Size = new System.Drawing.Size(263, 80);
            this.gbByteOrder.Text = "Byte order";
            // 
            // rbLittleEndian
            // 
            this.rbLittleEndian.Location = new System.Drawing.Point(16, 22);
            this.rbLittleEndian.Size = new System.Drawing.Size(240, 20);
            this.rbLittleEndian.Text = "Little endian (least significant byte first)";
            // 
            // rbBigEndian
            // 
            this.rbBigEndian.Location = new System.Drawing.Point(16, 48);
            this.rbBigEndian.Size = new System.Drawing.Size(240, 20);
            this.rbBigEndian.Text = "Big endian (most significant byte first)";
            // 
            // TargetOptions
            // 
            this.Controls.Add(this.gbByteOrder);
            this.Location = new System.Drawing.Point(Global.PanelXLocation, Global.PanelYLocation);
            this.Size = new System.Drawing.Size(DefaultWidth, DefaultHeight);
            this.gbByteOrder.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
