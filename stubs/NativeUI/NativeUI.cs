// Small working replacement of the NativeUI menu library: menus, submenus, plain and list items,
// OnItemSelect and OnListChange, driven each tick by the game's frontend controls. Drawing is
// printing: a menu is printed as tagged text when it opens or its state changes.
using System.Collections.Generic;
using System.Linq;
using GTA;

namespace NativeUI
{
    public delegate void ItemSelectEvent(UIMenu sender, UIMenuItem selectedItem, int index);
    public delegate void ItemListEvent(UIMenu sender, UIMenuListItem listItem, int newIndex);

    public class MenuPool
    {
        readonly List<UIMenu> menus = new List<UIMenu>();

        public void Add(UIMenu menu) => menus.Add(menu);

        /// <summary>Adds to the parent an item that opens a new menu, and returns that menu.</summary>
        public UIMenu AddSubMenu(UIMenu parent, string text)
        {
            var item = new UIMenuItem(text);
            parent.AddItem(item);
            var child = new UIMenu(parent.Title, text) { Parent = parent };
            parent.SubMenus[item] = child;
            Add(child);
            return child;
        }

        public void CloseAllMenus()
        {
            foreach (var menu in menus) menu.Visible = false;
        }

        /// <summary>Handles the open menu's input for this frame.</summary>
        public void ProcessMenus()
        {
            // Only the first visible menu, in the order the menus were added, takes input here,
            // and nothing is drawn each frame; the real NativeUI's ProcessMenus also draws the
            // visible menus every frame.
            var open = menus.FirstOrDefault(m => m.Visible);
            open?.ProcessControls();
        }
    }

    public class UIMenu
    {
        internal readonly Dictionary<UIMenuItem, UIMenu> SubMenus = new Dictionary<UIMenuItem, UIMenu>();
        internal UIMenu Parent;
        readonly List<UIMenuItem> items = new List<UIMenuItem>();
        int current;
        bool visible;

        public UIMenu(string title, string subtitle)
        {
            Title = title;
            Subtitle = subtitle;
        }

        public string Title { get; }
        public string Subtitle { get; }
        public event ItemSelectEvent OnItemSelect;
        public event ItemListEvent OnListChange;

        public bool Visible
        {
            get => visible;
            set
            {
                if (value == visible) return;
                visible = value;
                if (visible) Print();
                else GTA.ScriptDomain.Print("menu", Title + " / " + Subtitle + " closed");
            }
        }

        public void AddItem(UIMenuItem item) => items.Add(item);

        internal void ProcessControls()
        {
            if (items.Count > 0 && Pressed(Control.FrontendDown)) { current = (current + 1) % items.Count; Print(); }
            else if (items.Count > 0 && Pressed(Control.FrontendUp)) { current = (current + items.Count - 1) % items.Count; Print(); }
            else if (items.Count > 0 && items[current] is UIMenuListItem list && (Pressed(Control.FrontendLeft) || Pressed(Control.FrontendRight)))
            {
                int step = Pressed(Control.FrontendRight) ? 1 : -1;
                list.Index = (list.Index + step + list.Items.Count) % list.Items.Count;
                OnListChange?.Invoke(this, list, list.Index);
                Print();
            }
            else if (items.Count > 0 && Pressed(Control.FrontendAccept))
            {
                var item = items[current];
                if (SubMenus.TryGetValue(item, out var child))
                {
                    Visible = false;
                    child.Visible = true;
                }
                else OnItemSelect?.Invoke(this, item, current);
            }
            else if (Pressed(Control.FrontendCancel))
            {
                Visible = false;
                if (Parent != null) Parent.Visible = true;
            }
        }

        /// <summary>
        /// Menus react only to these controls here; the real library also takes selection and
        /// scrolling by mouse.
        /// </summary>
        static bool Pressed(Control control) => Game.IsControlJustPressed(2, control);

        void Print()
        {
            GTA.ScriptDomain.Print("menu", "== " + Title + " == " + Subtitle);
            for (int i = 0; i < items.Count; i++)
            {
                string value = items[i] is UIMenuListItem list ? " < " + (object)list.Items[list.Index] + " >" : "";
                GTA.ScriptDomain.Print("menu", (i == current ? "> " : "  ") + items[i].Text + value);
            }
            if (items.Count > 0 && !string.IsNullOrEmpty(items[current].Description))
                GTA.ScriptDomain.Print("menu", "  " + items[current].Description);
        }
    }

    public class UIMenuItem
    {
        public UIMenuItem(string text) { Text = text; }
        public string Text { get; set; }
        public string Description { get; set; }
    }

    public class UIMenuListItem : UIMenuItem
    {
        public UIMenuListItem(string text, List<dynamic> items, int index) : base(text)
        {
            Items = items;
            Index = index;
        }

        public List<dynamic> Items { get; }
        public int Index { get; set; }
    }
}

namespace NativeUI.PauseMenu
{
    /// <summary>Nothing from here is used; a file imports the namespace, which needs one type to exist.</summary>
    public class TabView { }
}
