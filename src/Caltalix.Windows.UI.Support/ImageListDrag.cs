using System.Windows.Forms;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The images shown while a toolbar item is dragged onto a data screen.
    /// </summary>
    public class ImageListDrag
    {
        public ImageList Imagelist { get; set; }
    }
}
