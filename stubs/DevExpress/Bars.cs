// Stand-in for DevExpress.XtraBars (Ribbon gallery, Alerter) and DevExpress.XtraSplashScreen, which no registry here serves: only the members this project calls, on Windows Forms.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraBars.Ribbon.Gallery
{
    public enum ShowScrollBar { Auto, Show, Hide, Hover }
}

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A collection that tells its owner when it changes.</summary>
    public class NotifyingCollection<T> : Collection<T>
    {
        internal Action Changed;
        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public class GalleryItem
    {
        public GalleryItem(Image image, string caption, string description) { Image = image; Caption = caption; Description = description; }
        public Image Image { get; set; }
        public string Caption { get; set; }
        public string Description { get; set; }
        public object Tag { get; set; }
    }

    public class GalleryItemGroup
    {
        internal Action Changed;
        public GalleryItemGroup() { Items.Changed = () => Changed?.Invoke(); }
        public string Caption { get; set; }
        public Size CaptionControlSize { get; set; }
        public NotifyingCollection<GalleryItem> Items { get; } = new NotifyingCollection<GalleryItem>();
    }

    public class GalleryItemClickEventArgs : EventArgs
    {
        public GalleryItemClickEventArgs(GalleryItem item) { Item = item; }
        public GalleryItem Item { get; }
    }

    public delegate void GalleryItemClickEventHandler(object sender, GalleryItemClickEventArgs e);

    public class GalleryControlGallery
    {
        private readonly GalleryControl owner;
        internal GalleryControlGallery(GalleryControl owner)
        {
            this.owner = owner;
            Groups.Changed = () => { foreach (var g in Groups) g.Changed = owner.Rebuild; owner.Rebuild(); };
        }
        public NotifyingCollection<GalleryItemGroup> Groups { get; } = new NotifyingCollection<GalleryItemGroup>();
        public bool AutoFitColumns { get; set; }
        public Color BackColor { get => owner.BackColor; set => owner.BackColor = value; }
        public int DistanceBetweenItems { get; set; } = 4;
        public Size ImageSize { get; set; } = new Size(32, 32);
        public bool ShowGroupCaption { get; set; } = true;
        public bool ShowItemText { get; set; }
        public Gallery.ShowScrollBar ShowScrollBar { get; set; }
        public event GalleryItemClickEventHandler ItemClick;
        internal void RaiseItemClick(GalleryItem item) => ItemClick?.Invoke(owner, new GalleryItemClickEventArgs(item));
    }

    /// <summary>Shows the gallery's items as flat image buttons in a flowing, scrolling panel; a click raises Gallery.ItemClick.</summary>
    public class GalleryControl : FlowLayoutPanel, ISupportInitialize
    {
        public GalleryControl() { Gallery = new GalleryControlGallery(this); AutoScroll = true; }
        public GalleryControlGallery Gallery { get; }
        public new BorderStyles BorderStyle { get; set; }

        internal void Rebuild()
        {
            SuspendLayout();
            for (int i = Controls.Count - 1; i >= 0; i--)
                if (!(Controls[i] is GalleryControlClient)) Controls[i].Dispose();
            foreach (GalleryItemGroup group in Gallery.Groups)
            {
                if (Gallery.ShowGroupCaption && !string.IsNullOrEmpty(group.Caption))
                    Controls.Add(new Label { Text = group.Caption, AutoSize = true, Font = new Font(Font, FontStyle.Bold) });
                foreach (GalleryItem item in group.Items)
                {
                    var b = new Button
                    {
                        FlatStyle = FlatStyle.Flat, Text = Gallery.ShowItemText ? item.Caption : "", Tag = item,
                        Image = item.Image == null ? null : new Bitmap(item.Image, Gallery.ImageSize),
                        TextImageRelation = TextImageRelation.ImageAboveText,
                        Size = new Size(Gallery.ImageSize.Width + 56, Gallery.ImageSize.Height + (Gallery.ShowItemText ? 40 : 12)),
                        Margin = new Padding(Gallery.DistanceBetweenItems / 2)
                    };
                    b.FlatAppearance.BorderSize = 0;
                    b.Click += (s, e) => Gallery.RaiseItemClick((GalleryItem)((Control)s).Tag);
                    Controls.Add(b);
                }
            }
            ResumeLayout();
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>The designer's inner client of a GalleryControl; it takes no room of its own here.</summary>
    public class GalleryControlClient : Control
    {
        public GalleryControlClient() { Visible = false; }
        public GalleryControl GalleryControl { get; set; }
    }
}

namespace DevExpress.XtraBars.Alerter
{
    public enum AlertFormShowingEffect { FadeIn, MoveHorizontal, MoveVertical, SlideHorizontal, SlideVertical }

    public class AlertInfo
    {
        public AlertInfo(string caption, string text, object tag) { Caption = caption; Text = text; Tag = tag; }
        public string Caption { get; }
        public string Text { get; }
        public object Tag { get; }
    }

    public class AlertClickEventArgs : EventArgs
    {
        public AlertClickEventArgs(AlertInfo info) { Info = info; }
        public AlertInfo Info { get; }
    }

    public class AlertHtmlElementMouseEventArgs : EventArgs
    {
        public AlertHtmlElementMouseEventArgs(AlertInfo info) { Info = info; }
        public AlertInfo Info { get; }
    }

    public delegate void AlertClickEventHandler(object sender, AlertClickEventArgs e);
    public delegate void AlertHyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);
    public delegate void AlertHtmlElementMouseClickEventHandler(object sender, AlertHtmlElementMouseEventArgs e);

    /// <summary>Shows a toast (caption, text, image) at the bottom right of the screen for a few seconds; a click raises AlertClick.</summary>
    public class AlertControl : Component
    {
        public AlertControl() { }
        public AlertControl(IContainer container) { container?.Add(this); }
        public bool AutoHeight { get; set; }
        public AlertFormShowingEffect FormShowingEffect { get; set; }
        public AlertFormShowingEffect HideAnimationType { get; set; }
        public AlertFormShowingEffect ShowAnimationType { get; set; }
        public int AutoFormDelay { get; set; } = 7000;
        public event AlertClickEventHandler AlertClick;
        public event AlertHyperlinkClickEventHandler HyperlinkClick;
        public event AlertHtmlElementMouseClickEventHandler HtmlElementMouseClick;

        public void Show(Form owner, string caption, string text, string hotTrackedText, Image image, object tag)
        {
            var info = new AlertInfo(caption, text, tag);
            var form = new Form
            {
                FormBorderStyle = FormBorderStyle.FixedToolWindow, ShowInTaskbar = false, TopMost = true, Text = caption,
                StartPosition = FormStartPosition.Manual, Size = new Size(320, 110), BackColor = SystemColors.Info
            };
            var body = new Label { Dock = DockStyle.Fill, Text = text, Padding = new Padding(6), Image = image, ImageAlign = ContentAlignment.MiddleLeft, TextAlign = ContentAlignment.MiddleRight, Cursor = Cursors.Hand };
            if (image != null) body.Padding = new Padding(image.Width + 12, 6, 6, 6);
            body.Click += (s, e) => { AlertClick?.Invoke(this, new AlertClickEventArgs(info)); form.Close(); };
            form.Controls.Add(body);
            Rectangle area = Screen.FromControl(owner ?? form).WorkingArea;
            form.Location = new Point(area.Right - form.Width - 8, area.Bottom - form.Height - 8);
            var timer = new Timer { Interval = AutoFormDelay };
            timer.Tick += (s, e) => { timer.Dispose(); form.Close(); };
            form.FormClosed += (s, e) => { timer.Dispose(); form.Dispose(); };
            form.Show();
            timer.Start();
        }
    }
}

namespace DevExpress.XtraSplashScreen
{
    public interface IOverlaySplashScreenHandle { void Close(); }

    public static class SplashScreenManager
    {
        public static void CloseOverlayForm(IOverlaySplashScreenHandle handle) => handle?.Close();
    }
}
