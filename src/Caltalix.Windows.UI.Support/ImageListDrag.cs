using System.Windows.Forms;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The images shown while a toolbar item is dragged onto a data screen.
    /// </summary>
    public class ImageListDrag
    {
        private ImageList imagelist;

        public ImageList Imagelist
        {
            get { return imagelist; }
            set { imagelist = value; }
        }
    }
}
