using System;
using System.Drawing;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// A panel laid over other controls to catch the mouse for all of them while they stay
	/// visible: it paints no background and asks for a transparent window.
	/// </summary>
	public class TransparentPanel : Panel
	{
		private const int WS_EX_TRANSPARENT = 0x00000020;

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
			// Nothing: the controls underneath show through.
		}
	}
}
