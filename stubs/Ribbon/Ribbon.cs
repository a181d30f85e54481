// Stand-in for the Office-style Ribbon control library (namespace System.Windows.Forms), which no
// registry here serves and Windows Forms under Mono lacks. It shows the active tab's panels as group
// boxes holding plain buttons, labels and the hosted controls; buttons of one CheckedGroup check
// each other out. Only the types and members the viewer calls.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms
{
    public enum RibbonElementSizeMode { None, Overflow, DropDown, Compact, Medium, Large }

    public class RibbonItemEventArgs : EventArgs
    {
        public RibbonItemEventArgs(RibbonItem item) { Item = item; }
        public RibbonItem Item { get; }
    }

    public class Ribbon : FlowLayoutPanel
    {
        private RibbonTab activeTab;

        public Ribbon()
        {
            Dock = DockStyle.Top;
            WrapContents = false;
        }

        public Collection<RibbonTab> Tabs { get; } = new Collection<RibbonTab>();
        public RibbonOrbDropDown OrbDropDown { get; } = new RibbonOrbDropDown();
        public RibbonQuickAccessToolbar QuickAccessToolbar { get; } = new RibbonQuickAccessToolbar();
        public bool CaptionBarVisible { get; set; }
        public bool Minimized { get; set; }
        public Font RibbonTabFont { get; set; }
        public Padding TabsMargin { get; set; }

        public RibbonTab ActiveTab
        {
            get { return activeTab; }
            set
            {
                activeTab = value;
                Controls.Clear();
                if (value == null) return;
                foreach (RibbonPanel p in value.Panels)
                    Controls.Add(p.View);
            }
        }

        protected override void OnCreateControl()
        {
            if (activeTab == null && Tabs.Count > 0) ActiveTab = Tabs[0];
            base.OnCreateControl();
        }
    }

    public class RibbonOrbDropDown
    {
        public int BorderRoundness { get; set; }
        public Point Location { get; set; }
        public string Name { get; set; }
        public Size Size { get; set; }
        public int TabIndex { get; set; }
    }

    public class RibbonQuickAccessToolbar
    {
        public bool DropDownButtonVisible { get; set; }
        public Collection<RibbonItem> Items { get; } = new Collection<RibbonItem>();
    }

    public class RibbonTab : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public Collection<RibbonPanel> Panels { get; } = new Collection<RibbonPanel>();
    }

    public class RibbonPanel : Component
    {
        private readonly GroupBox box = new GroupBox { Height = 112 };
        private readonly FlowLayoutPanel flow = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Location = new Point(6, 18), Height = 88 };
        private bool built;

        public RibbonPanel()
        {
            box.Controls.Add(flow);
            Items = new RibbonItemCollection(this);
        }

        /// <summary>The items' controls are made when the panel is first shown, once the designer has set them up.</summary>
        internal Control View
        {
            get
            {
                if (!built)
                {
                    foreach (RibbonItem item in Items) flow.Controls.Add(item.View);
                    flow.Width = flow.GetPreferredSize(new Size(0, flow.Height)).Width;
                    box.Width = Math.Max(flow.Width + 12, TextRenderer.MeasureText(box.Text, box.Font).Width + 16);
                }
                built = true;
                return box;
            }
        }

        public RibbonItemCollection Items { get; }
        public string Name { get; set; }
        public string Text { get { return box.Text; } set { box.Text = value; } }
        public bool Visible { get { return box.Visible; } set { box.Visible = value; } }
        public bool ButtonMoreVisible { get; set; }
        public Image Image { get; set; }
    }

    public class RibbonItemCollection : Collection<RibbonItem>
    {
        private readonly RibbonPanel owner;
        internal RibbonItemCollection(RibbonPanel owner) { this.owner = owner; }

        protected override void InsertItem(int index, RibbonItem item)
        {
            base.InsertItem(index, item);
            item.Owner = owner;
        }
    }

    public abstract class RibbonItem : Component
    {
        public enum RibbonItemTextAlignment { Left, Center, Right }

        private Control view;
        private bool isChecked;

        internal RibbonPanel Owner { get; set; }
        internal Control View => view ?? (view = CreateView());
        protected abstract Control CreateView();
        protected void Apply() { if (view != null) ShowState(view); }
        protected virtual void ShowState(Control v) { v.Text = Text; v.Enabled = Enabled; v.Visible = Visible; }

        public event EventHandler Click;
        protected void OnClick() { if (Enabled) Click?.Invoke(this, EventArgs.Empty); }

        public string Name { get; set; }
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public Image SmallImage { get; set; }
        public RibbonElementSizeMode MaxSizeMode { get; set; }
        public RibbonElementSizeMode MinSizeMode { get; set; }
        public RibbonItemTextAlignment TextAlignment { get; set; }
        public string ToolTip { get; set; }
        public string Value { get; set; }
        public string CheckedGroup { get; set; }

        private string text = "";
        public string Text { get { return text; } set { text = value ?? ""; Apply(); } }
        private bool enabled = true;
        public bool Enabled { get { return enabled; } set { enabled = value; Apply(); } }
        private bool visible = true;
        public bool Visible { get { return visible; } set { visible = value; Apply(); } }

        /// <summary>Checking an item unchecks the other items of its panel in the same CheckedGroup.</summary>
        public bool Checked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                if (value && !string.IsNullOrEmpty(CheckedGroup) && Owner != null)
                    foreach (RibbonItem other in Owner.Items)
                        if (other != this && other.CheckedGroup == CheckedGroup) other.Checked = false;
                Apply();
            }
        }
    }

    public class RibbonButton : RibbonItem
    {
        public bool CheckOnClick { get; set; }

        protected override Control CreateView()
        {
            CheckBox b = new CheckBox { Appearance = Appearance.Button, AutoCheck = false, AutoSize = true };
            b.Click += (s, e) =>
            {
                if (!Enabled) return;
                if (CheckOnClick) Checked = !Checked;
                OnClick();
            };
            ShowState(b);
            return b;
        }

        protected override void ShowState(Control v)
        {
            base.ShowState(v);
            ((CheckBox)v).Checked = Checked;
        }
    }

    public class RibbonLabel : RibbonItem
    {
        public int LabelWidth { get; set; }

        protected override Control CreateView()
        {
            Label l = new Label { Width = LabelWidth > 0 ? LabelWidth : 100, TextAlign = ContentAlignment.MiddleCenter };
            ShowState(l);
            return l;
        }
    }

    public class RibbonSeparator : RibbonItem
    {
        protected override Control CreateView() => new Label { Width = 2, Height = 20, BorderStyle = BorderStyle.Fixed3D };
    }

    public class RibbonHost : RibbonItem
    {
        public Control HostedControl { get; set; }

        /// <summary>The hosted control moves into the ribbon, after the item's text if it has one.</summary>
        protected override Control CreateView()
        {
            FlowLayoutPanel p = new FlowLayoutPanel { AutoSize = true, WrapContents = false, Margin = Padding.Empty };
            if (Text != "") p.Controls.Add(new Label { Text = Text, AutoSize = true, Anchor = AnchorStyles.Left });
            if (HostedControl != null) p.Controls.Add(HostedControl);
            return p;
        }

        protected override void ShowState(Control v) { v.Enabled = Enabled; v.Visible = Visible; }
    }
}
