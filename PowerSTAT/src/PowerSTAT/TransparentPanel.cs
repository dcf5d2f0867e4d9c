using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// A panel laid over other controls to catch the mouse for all of them while they stay
	/// visible. On Windows the window is transparent (WS_EX_TRANSPARENT) and paints nothing.
	/// Mono's windows are never transparent, so there it paints its parent's background and
	/// the controls it covers, again whenever one of them is redrawn.
	/// </summary>
	public class TransparentPanel : Panel
	{
		private const int WS_EX_TRANSPARENT = 0x00000020;
		private static readonly bool s_bMono = (Type.GetType("Mono.Runtime") != null);

		private Control m_Parent;
		private bool m_bPainting;

		public TransparentPanel()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.BackColor = Color.Transparent;
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= WS_EX_TRANSPARENT;
				return cp;
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (!s_bMono || Parent == null)
			{
				// Nothing: the controls underneath show through.
				return;
			}
			m_bPainting = true;
			try
			{
				base.OnPaintBackground(e);
				// The controls below this one (later in the z-order), drawn back to front.
				for (int i = Parent.Controls.Count - 1; i > Parent.Controls.GetChildIndex(this); i--)
				{
					Control c = Parent.Controls[i];
					if (c.Bounds.IntersectsWith(this.Bounds))
						DrawControl(e.Graphics, c, new Point(c.Left - this.Left, c.Top - this.Top));
				}
			}
			finally
			{
				m_bPainting = false;
			}
		}

		private static void DrawControl(Graphics g, Control c, Point ptAt)
		{
			if (!c.Visible || c.Width <= 0 || c.Height <= 0)
				return;
			try
			{
				using (Bitmap bmp = new Bitmap(c.Width, c.Height))
				{
					c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
					g.DrawImage(bmp, ptAt.X, ptAt.Y);
				}
			}
			catch (Exception)
			{
			}
			for (int i = c.Controls.Count - 1; i >= 0; i--)
			{
				Control child = c.Controls[i];
				DrawControl(g, child, new Point(ptAt.X + child.Left, ptAt.Y + child.Top));
			}
		}

		#region Repainting on Mono when a covered control changes
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
			if (!s_bMono)
				return;
			if (m_Parent != null)
			{
				m_Parent.ControlAdded -= new ControlEventHandler(this.Parent_ControlAdded);
				foreach (Control c in m_Parent.Controls)
					Watch(c, false);
			}
			m_Parent = Parent;
			if (m_Parent != null)
			{
				m_Parent.ControlAdded += new ControlEventHandler(this.Parent_ControlAdded);
				foreach (Control c in m_Parent.Controls)
					Watch(c, true);
			}
		}

		private void Parent_ControlAdded(object sender, ControlEventArgs e)
		{
			Watch(e.Control, true);
		}

		private void Watch(Control c, bool bWatch)
		{
			if (c == this)
				return;
			c.Invalidated -= new InvalidateEventHandler(this.Covered_Invalidated);
			if (bWatch)
				c.Invalidated += new InvalidateEventHandler(this.Covered_Invalidated);
			foreach (Control child in c.Controls)
				Watch(child, bWatch);
		}

		private void Covered_Invalidated(object sender, InvalidateEventArgs e)
		{
			if (!m_bPainting && !IsDisposed && IsHandleCreated)
				Invalidate();
		}
		#endregion
	}
}
