// Stand-in for TD.SandBar (Divelements' menus and toolbars): the popup menu item that the
// application menu shows, its popup event, and the Office 2003 renderer. Called members only.
using System;
using System.Collections.Generic;

namespace TD.SandBar
{
    public delegate void MenuPopupEventHandler(object sender, MenuPopupEventArgs e);

    public class MenuPopupEventArgs : EventArgs { }

    public class Office2003Renderer { }

    public class MenuItemCollection : List<MenuButtonItem>
    {
        public MenuButtonItem Add(string text)
        {
            MenuButtonItem item = new MenuButtonItem(text);
            Add(item);
            return item;
        }
    }

    // A menu item that can pop up a menu of further items (filled by its BeforePopup handlers).
    public class MenuButtonItem : Divelements.SandRibbon.WidgetBase
    {
        private readonly MenuItemCollection items = new MenuItemCollection();

        public MenuButtonItem() { }

        public MenuButtonItem(string text)
        {
            Text = text;
        }

        public event MenuPopupEventHandler BeforePopup;

        public new MenuItemCollection Items { get { return items; } }

        // Whether it pops up a menu (rather than being an item of one)
        internal bool IsPopup
        {
            get { return BeforePopup != null || items.Count > 0; }
        }

        internal void OnBeforePopup()
        {
            if (BeforePopup != null)
            {
                BeforePopup(this, new MenuPopupEventArgs());
            }
        }
    }
}
