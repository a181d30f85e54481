// Stand-in for DevExpress.XtraEditors (and .Controls, .Repository), which no registry here serves: only the members this project calls, on Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Combo, Ellipsis, Glyph, Close, Right, Left, Up, Down, OK, Plus, Minus, Delete, Undo, Redo, Search, Clear }
    public enum CheckStyles { Standard, Radio, UserDefined, Style1, Style2, Style3, Style4, Style5, Style6, Style7, Style8, Style9, Style10, Style11, Style12, Style13, Style14, Style15, Style16 }
    public enum StyleIndeterminate { Unchecked, Inactive, Grayed }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind = ButtonPredefines.Ellipsis) { Kind = kind; }
        public ButtonPredefines Kind { get; }
    }

    public class EditorButtonCollection : System.Collections.Generic.List<EditorButton> { }

    public class ChangingEventArgs : CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; set; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }
        public object Value { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);
}

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }
    public enum ImageLocation { Default, TopCenter, TopLeft, TopRight, MiddleCenter, MiddleLeft, MiddleRight, BottomCenter, BottomLeft, BottomRight }

    public class SimpleButtonImageOptions
    {
        private readonly Button owner;
        private ImageLocation location;
        internal SimpleButtonImageOptions(Button owner) { this.owner = owner; }
        public Image Image { get => owner.Image; set => owner.Image = value; }
        public ImageLocation Location
        {
            get => location;
            set
            {
                location = value;
                owner.ImageAlign = value == ImageLocation.MiddleLeft ? ContentAlignment.MiddleLeft : value == ImageLocation.TopCenter ? ContentAlignment.TopCenter : ContentAlignment.MiddleCenter;
                owner.TextImageRelation = value == ImageLocation.MiddleLeft ? TextImageRelation.ImageBeforeText : value == ImageLocation.TopCenter ? TextImageRelation.ImageAboveText : TextImageRelation.Overlay;
            }
        }
    }

    public class LabelControl : Label
    {
        private LabelAutoSizeMode autoSizeMode;
        public LabelControl() { Appearance = new AppearanceObject(this); }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public AppearanceObject Appearance { get; }
        public new BorderStyles BorderStyle { get; set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get => autoSizeMode;
            set { autoSizeMode = value; AutoSize = value == LabelAutoSizeMode.Horizontal || value == LabelAutoSizeMode.Default; FitHeight(); }
        }

        /// <summary>Vertical mode keeps the width and grows or shrinks the height to the wrapped text.</summary>
        private void FitHeight()
        {
            if (autoSizeMode == LabelAutoSizeMode.Vertical && Width > 0)
                Height = TextRenderer.MeasureText(Text + " ", Font, new Size(Width, int.MaxValue), TextFormatFlags.WordBreak).Height;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); FitHeight(); }
        protected override void OnResize(EventArgs e) { base.OnResize(e); FitHeight(); }
        protected override void OnCreateControl() { base.OnCreateControl(); TextAlign = Appearance.Align(ContentAlignment.TopLeft); }
    }

    public class SimpleButton : Button
    {
        private SuperToolTip superTip;
        private string toolTip;
        public SimpleButton() { Appearance = new AppearanceObject(this); ImageOptions = new SimpleButtonImageOptions(this); }
        public AppearanceObject Appearance { get; }
        public SimpleButtonImageOptions ImageOptions { get; }
        public ImageLocation ImageLocation { get => ImageOptions.Location; set => ImageOptions.Location = value; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public string ToolTip { get => toolTip; set { toolTip = value; ToolTipController.Shared.SetTip(this, value); } }
        public SuperToolTip SuperTip { get => superTip; set { superTip = value; ToolTipController.Shared.SetTip(this, value?.ToString()); } }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        private bool showCaption = true;
        private string caption = "";
        public GroupControl() { Appearance = new AppearanceObject(this); }
        public AppearanceObject Appearance { get; }
        public BorderStyles BorderStyle { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public ToolTipController ToolTipController { get; set; }
        public bool ShowCaption { get => showCaption; set { showCaption = value; base.Text = value ? caption : ""; } }
        public override string Text { get => showCaption ? caption : ""; set { caption = value; base.Text = showCaption ? value : ""; } }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public PanelControl() { Appearance = new AppearanceObject(this); }
        public AppearanceObject Appearance { get; }
        public new BorderStyles BorderStyle { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public Image ContentImage { get => BackgroundImage; set => BackgroundImage = value; }
        public ContentAlignment ContentImageAlignment { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class TextEdit : TextBox, ISupportInitialize
    {
        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        public object EditValue { get => Text; set => Text = value?.ToString() ?? ""; }
        public event EventHandler EditValueChanged;

        public TextEdit() { Properties.PasswordCharChanged += () => PasswordChar = Properties.PasswordChar; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Properties.PasswordChar != '\0') PasswordChar = Properties.PasswordChar;
            UseSystemPasswordChar |= Properties.UseSystemPasswordChar;
            ReadOnly |= Properties.ReadOnly;
        }

        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); EditValueChanged?.Invoke(this, e); }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class SpinEdit : NumericUpDown
    {
        public SpinEdit() { Maximum = decimal.MaxValue; Minimum = decimal.MinValue; }
        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();
        public object EditValue { get => Value; set => Value = Convert.ToDecimal(value); }
        public event EventHandler EditValueChanged;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
        }

        protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); EditValueChanged?.Invoke(this, e); }
    }

    public class TimeEdit : DateTimePicker, ISupportInitialize
    {
        public TimeEdit() { Format = DateTimePickerFormat.Time; ShowUpDown = true; }
        public RepositoryItemTimeEdit Properties { get; } = new RepositoryItemTimeEdit();
        public DateTime Time { get => Value; set => Value = value; }
        public object EditValue { get => Value; set => Value = Convert.ToDateTime(value); }
        public event EventHandler EditValueChanged;
        public event EventHandler TimeChanged;

        protected override void OnValueChanged(EventArgs e)
        {
            base.OnValueChanged(e);
            EditValueChanged?.Invoke(this, e);
            TimeChanged?.Invoke(this, e);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ComboBoxEdit : ComboBox, ISupportInitialize
    {
        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }
        public RepositoryItemComboBox Properties { get; }
        public object EditValue { get => SelectedItem ?? Text; set { SelectedItem = value; if (SelectedItem == null) Text = value?.ToString(); } }
        public event EventHandler EditValueChanged;

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            if (Properties.TextEditStyle == TextEditStyles.DisableTextEditor) DropDownStyle = ComboBoxStyle.DropDownList;
        }

        protected override void OnSelectedIndexChanged(EventArgs e) { base.OnSelectedIndexChanged(e); EditValueChanged?.Invoke(this, e); }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ProgressBarControl : ProgressBar, ISupportInitialize
    {
        public RepositoryItemProgressBar Properties { get; } = new RepositoryItemProgressBar();
        public object EditValue { get => Value; set => Value = Math.Max(Minimum, Math.Min(Maximum, Convert.ToInt32(value))); }
        public string ToolTip { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Editor settings shared by a stand-alone editor and by grid columns (ColumnEdit).</summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        public string Name { get; set; }
        public bool AutoHeight { get; set; }
        public bool ReadOnly { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public event EventHandler EditValueChanged;
        public event ChangingEventHandler EditValueChanging;
        public event ConvertEditValueEventHandler FormatEditValue;

        /// <summary>Raises EditValueChanging; false when a handler cancels the change.</summary>
        internal bool RaiseChanging(object sender, object oldValue, object newValue)
        {
            var args = new ChangingEventArgs(oldValue, newValue);
            EditValueChanging?.Invoke(sender, args);
            return !args.Cancel;
        }

        internal void RaiseChanged(object sender) => EditValueChanged?.Invoke(sender, EventArgs.Empty);

        internal bool Format(object sender, ref object value)
        {
            if (FormatEditValue == null) return false;
            var args = new ConvertEditValueEventArgs(value);
            FormatEditValue(sender, args);
            value = args.Value;
            return args.Handled;
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public bool AllowFocused { get; set; } = true;
        public string NullText { get; set; }
        private char passwordChar;
        internal event Action PasswordCharChanged;
        public char PasswordChar { get => passwordChar; set { passwordChar = value; PasswordCharChanged?.Invoke(); } }
        public bool UseSystemPasswordChar { get; set; }
    }

    public class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public bool IsFloatValue { get; set; } = true;
        public MaskProperties Mask { get; } = new MaskProperties();
    }

    public class MaskProperties { public string EditMask { get; set; } }

    public class RepositoryItemTimeEdit : RepositoryItemTextEdit { }

    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        private readonly ComboBox owner;
        internal RepositoryItemComboBox(ComboBox owner) { this.owner = owner; }
        public ComboBox.ObjectCollection Items => owner.Items;
        public DefaultBoolean AllowNullInput { get; set; }
        public bool ImmediatePopup { get; set; }
        public TextEditStyles TextEditStyle { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public bool ShowTitle { get; set; }
        public Color StartColor { get; set; }
    }

    public class CheckEditImageOptions
    {
        public Image ImageChecked { get; set; }
        public Image ImageGrayed { get; set; }
        public Image ImageUnchecked { get; set; }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public bool AllowGrayed { get; set; }
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public CheckStyles CheckStyle { get; set; }
        public CheckEditImageOptions ImageOptions { get; } = new CheckEditImageOptions();
        public StyleIndeterminate NullStyle { get; set; }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
    }

    public class RepositoryItemHyperLinkEdit : RepositoryItemTextEdit
    {
        public DefaultBoolean AllowNullInput { get; set; }
    }

    public class RepositoryItemDateEdit : RepositoryItemTextEdit
    {
        public RepositoryItem CalendarTimeProperties { get; } = new RepositoryItem();
    }
}
