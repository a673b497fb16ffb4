using System.Drawing;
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
        private const string TargetNodeKey = TargetPrefix + "-0";
        private const int DefaultWidth = 290;
        private const int DefaultHeight = 340;

        private readonly RadioButton rbLittleEndian = new RadioButton();
        private readonly RadioButton rbBigEndian = new RadioButton();

        public TargetOptions()
        {
            Location = new Point(Global.PanelXLocation, Global.PanelYLocation);
            Size = new Size(DefaultWidth, DefaultHeight);
            GroupBox gbByteOrder = new GroupBox();
            gbByteOrder.Text = "Byte order";
            gbByteOrder.SetBounds(10, 5, 263, 80);
            rbLittleEndian.Text = "Little endian (least significant byte first)";
            rbLittleEndian.SetBounds(16, 22, 240, 20);
            rbBigEndian.Text = "Big endian (most significant byte first)";
            rbBigEndian.SetBounds(16, 48, 240, 20);
            gbByteOrder.Controls.Add(rbLittleEndian);
            gbByteOrder.Controls.Add(rbBigEndian);
            Controls.Add(gbByteOrder);
            rbBigEndian.Checked = Settings.Instance.TargetSettings.ByteOrder == ByteOrder.BigEndian;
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
    }
}
