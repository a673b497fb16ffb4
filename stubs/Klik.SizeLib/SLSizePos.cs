// Stand-in for Klik.Windows.Forms.SizeLib.v3.SLSizePos (Klik's resizing component): keeps its two
// settings; the docking already sizes the window's parts.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Klik.Windows.Forms.SizeLib.v3
{
    public class SLSizePos : Component
    {
        public SLSizePos(IContainer container)
        {
            container.Add(this);
        }

        public Control MainContainer { get; set; }
        public Size MainContainerStartSize { get; set; }
    }
}
