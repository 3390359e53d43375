// Stand-in for the XPDock task-pane controls: a scrolling pane (TaskPane) of collapsible
// captioned panels (XPPanel) holding clickable image+text items (TaskItem).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace XPDock
{
	public class TaskPane : Panel, ISupportInitialize
	{
		public TaskPane()
		{
			AutoScroll = true;
			BackColor = SystemColors.ControlDark;
		}
		public bool Animate { get; set; }

		/// <summary>The panels are stacked top-down in the order added, each as wide as the pane.</summary>
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			int y = 12 + AutoScrollPosition.Y;
			foreach (Control c in Controls)
			{
				if (!(c is XPPanel) || !c.Visible) continue;
				c.SetBounds(12, y, ClientSize.Width - 24, c.Height);
				y += c.Height + 12;
			}
		}

		/// <summary>Theme files are not read here; the pane keeps the system look.</summary>
		public void UseCustomTheme(string path) { }
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class XPPanel : Panel, ISupportInitialize
	{
		const int CaptionHeight = 25;
		bool expanded = true;
		int expandedHeight;

		public XPPanel()
		{
			BackColor = SystemColors.Window;
			SetStyle(ControlStyles.ResizeRedraw, true);
		}
		public int ExpandedHeight
		{
			get { return expandedHeight; }
			set { expandedHeight = value; if (expanded) Height = value; }
		}
		public TaskPane TaskPane { get; set; }
		public void BeginInit() { }
		public void EndInit() { }

		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = new Rectangle(0, 0, Width, CaptionHeight);
			e.Graphics.FillRectangle(SystemBrushes.ActiveCaption, r);
			TextRenderer.DrawText(e.Graphics, (expanded ? "▼ " : "▶ ") + Text, Font, r, SystemColors.ActiveCaptionText,
				TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
		}

		/// <summary>A click on the caption folds or unfolds the panel (the pane then restacks its panels).</summary>
		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			if (e.Y >= CaptionHeight) return;
			expanded = !expanded;
			Height = expanded ? expandedHeight : CaptionHeight;
			Invalidate();
		}
	}

	public class TaskItem : Control
	{
		Image image;
		ContentAlignment imageAlign = ContentAlignment.MiddleLeft;

		public TaskItem()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
			BackColor = Color.Transparent;
			ForeColor = SystemColors.HotTrack;
		}
		public XPPanel XPPanel { get; set; }
		public Image Image { get { return image; } set { image = value; Invalidate(); } }
		public ContentAlignment ImageAlign { get { return imageAlign; } set { imageAlign = value; Invalidate(); } }

		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Invalidate(); }

		/// <summary>A view's Leave handler that runs Application.DoEvents (CtlManagerUser's tree) runs this item's
		/// button-up, Click and the dialog it shows inside the button-down's focus change; Windows then takes no
		/// mouse capture, as the button is up, while Mono would capture the mouse for the item and the next click
		/// anywhere would run the item again.</summary>
		protected override void OnMouseDown(MouseEventArgs e) { if (MouseButtons == MouseButtons.None) Capture = false; base.OnMouseDown(e); }
		protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int x = 0;
			if (image != null)
			{
				int y = (imageAlign & (ContentAlignment.TopLeft | ContentAlignment.TopCenter | ContentAlignment.TopRight)) != 0 ? 0
					: Math.Max(0, (Height - image.Height) / 2);
				if (Enabled) e.Graphics.DrawImage(image, 0, y, image.Width, image.Height);
				else ControlPaint.DrawImageDisabled(e.Graphics, image, 0, y, BackColor);
				x = image.Width + 4;
			}
			TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(x, 0, Width - x, Height),
				Enabled ? ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
		}
	}
}
