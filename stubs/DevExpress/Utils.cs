// Stand-in for DevExpress.Utils, .LookAndFeel and .Data, which no registry here serves: only the members this project calls, on Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.Utils
{
    public enum DefaultBoolean { True, False, Default }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum WordWrap { Default, Wrap, NoWrap }
    public enum Trimming { Default, None, Character, Word, EllipsisCharacter, EllipsisWord, EllipsisPath }
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum ToolTipType { Default, Standard, SuperTip }

    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public Trimming Trimming { get; set; }
        public WordWrap WordWrap { get; set; }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Colours and font; when it belongs to a control, setting them restyles that control.</summary>
    public class AppearanceObject
    {
        private readonly Control owner;
        private Color backColor, foreColor;
        private Font font;
        public AppearanceObject(Control owner = null) { this.owner = owner; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
        public Color BackColor2 { get; set; }
        public Color BackColor { get => backColor; set { backColor = value; if (owner != null) owner.BackColor = value; } }
        public Color ForeColor { get => foreColor; set { foreColor = value; if (owner != null) owner.ForeColor = value; } }
        public Font Font { get => font; set { font = value; if (owner != null && value != null) owner.Font = value; } }

        internal ContentAlignment Align(ContentAlignment dflt) =>
            TextOptions.HAlignment == HorzAlignment.Far ? ContentAlignment.TopRight :
            TextOptions.HAlignment == HorzAlignment.Center ? ContentAlignment.TopCenter : dflt;
    }

    public abstract class BaseToolTipItem { public string Text { get; set; } = ""; }
    public class ToolTipTitleItem : BaseToolTipItem { }
    public class ToolTipItem : BaseToolTipItem { public int LeftIndent { get; set; } }

    public class SuperToolTip
    {
        public DefaultBoolean AllowHtmlText { get; set; }
        public System.Collections.Generic.List<BaseToolTipItem> Items { get; } = new System.Collections.Generic.List<BaseToolTipItem>();
        public override string ToString() =>
            string.Join(Environment.NewLine, Items.Select(i => System.Text.RegularExpressions.Regex.Replace(i.Text ?? "", "<[^>]*>", "")));
    }

    /// <summary>Shows tool tips (plain or super) through one Windows Forms ToolTip.</summary>
    public class ToolTipController
    {
        internal readonly ToolTip Tip = new ToolTip { AutoPopDelay = 30000, ShowAlways = true };
        public int AutoPopDelay { get => Tip.AutoPopDelay; set => Tip.AutoPopDelay = value; }
        public bool KeepWhileHovered { get; set; }
        public ToolTipType ToolTipType { get; set; }
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        internal static readonly ToolTipController Shared = new ToolTipController();

        /// <summary>Sets the control's tip; GetActiveObjectInfo may replace it when the tip is about to show.</summary>
        internal void SetTip(Control control, string text)
        {
            Tip.SetToolTip(control, text);
            control.MouseEnter -= OnEnter;
            control.MouseEnter += OnEnter;
        }

        private void OnEnter(object sender, EventArgs e)
        {
            if (GetActiveObjectInfo == null) return;
            var c = (Control)sender;
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(c, c.PointToClient(Control.MousePosition));
            GetActiveObjectInfo(this, args);
            if (args.Info != null) Tip.SetToolTip(c, args.Info.Text);
        }
    }

    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text) { Object = obj; Text = text; }
        public object Object { get; }
        public string Text { get; }
    }

    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point position) { SelectedControl = control; ControlMousePosition = position; }
        public Control SelectedControl { get; }
        public Point ControlMousePosition { get; }
        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    public class DefaultToolTipController : Component
    {
        public DefaultToolTipController(IContainer container) { container?.Add(this); }
        public ToolTipController DefaultController => ToolTipController.Shared;
        public void SetAllowHtmlText(Control control, DefaultBoolean value) { }
        public void SetSuperTip(Control control, SuperToolTip superTip) => DefaultController.SetTip(control, superTip?.ToString());
    }

    public class HyperlinkClickEventArgs : EventArgs
    {
        public string Link { get; set; }
        public string Text { get; set; }
    }
}

namespace DevExpress.Utils.Taskbar
{
    /// <summary>The taskbar overlay icon becomes the owning form's icon (Linux has no overlay).</summary>
    public class TaskbarAssistant : Component
    {
        private Image overlay;
        public Control ParentControl { get; set; }
        public Image OverlayIcon
        {
            get => overlay;
            set { overlay = value; if (ParentControl?.FindForm() is Form f && value is Bitmap b) f.Icon = Icon.FromHandle(b.GetHicon()); }
        }
    }
}
