/*
 * Shows a small modal dialog for one overlay, seeded in the constructor with its file name, colour
 * and symbol from the arguments object. The colour picker and the symbol list only change local
 * state, m_crColor and the selected index. btnOK_Click copies both back into epArgs and closes the
 * form. s_Styles is the one table mapping list index to symbol in both directions, so its order
 * must match the items added to cbSymbol.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PowerSTAT.Languages;
using Steema.TeeChart.Styles;

namespace PowerSTAT
{
	/// <summary>
	/// Edits the colour and symbol of one overlay. epArgs is the overlay's own arguments object;
	/// OK writes the choice into it, Cancel leaves it as it was.
	/// </summary>
	public class OverlayProperties : System.Windows.Forms.Form
	{
		public EditPropertiesArguments epArgs;

		// The symbols offered, by their Strings names as the overlay list shows them.
		private static readonly PointerStyles[] s_Styles = new PointerStyles[]
		{
			PointerStyles.Rectangle, PointerStyles.Circle, PointerStyles.Cross, PointerStyles.Star,
			PointerStyles.Triangle, PointerStyles.Diamond, PointerStyles.DiagCross, PointerStyles.DownTriangle
		};

		private Label lblFile;
		private Label lblColor;
		private Button btnColor;
		private Label lblSymbol;
		private ComboBox cbSymbol;
		private Button btnOK;
		private Button btnCancel;
		private Color m_crColor;

		public OverlayProperties(EditPropertiesArguments ep)
		{
			epArgs = ep;
			InitializeComponent();

			lblFile.Text = Path.GetFileName(epArgs.FilePath);
			SetColor(epArgs.Color);
			// A symbol missing from s_Styles opens with index 0, Rectangle, selected, and pressing
			// OK then saves Rectangle.
			int i = Array.IndexOf(s_Styles, epArgs.Symbol);
			cbSymbol.SelectedIndex = (i >= 0) ? i : 0;
		}

		private static string SymbolName(PointerStyles style)
		{
			switch (style)
			{
				case PointerStyles.Rectangle: return Strings.Rectangle;
				case PointerStyles.Circle: return Strings.Circle;
				case PointerStyles.Cross: return Strings.Cross;
				case PointerStyles.Star: return Strings.Star;
				case PointerStyles.Triangle: return Strings.Triangle;
				case PointerStyles.Diamond: return Strings.Diamond;
				case PointerStyles.DiagCross: return Strings.DiagCross;
				case PointerStyles.DownTriangle: return Strings.DownTriangle;
			}
			// Used for any style without its own case, giving the untranslated enum name.
			return style.ToString();
		}

		private void SetColor(Color cr)
		{
			m_crColor = cr;
			// Alpha is forced to 255 so the swatch is opaque, while m_crColor keeps the original
			// alpha for epArgs.
			btnColor.BackColor = Color.FromArgb(255, cr);
		}

		private void InitializeComponent()
		{
			this.lblFile = new Label();
			this.lblColor = new Label();
			this.btnColor = new Button();
			this.lblSymbol = new Label();
			this.cbSymbol = new ComboBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.lblFile.AutoEllipsis = true;
			this.lblFile.Location = new Point(8, 8);
			this.lblFile.Size = new Size(264, 16);
			this.lblColor.AutoSize = true;
			this.lblColor.Location = new Point(8, 40);
			this.lblColor.Text = Strings.ColorColon;
			this.btnColor.FlatStyle = FlatStyle.Flat;
			this.btnColor.Location = new Point(80, 35);
			this.btnColor.Size = new Size(60, 23);
			this.btnColor.Click += new EventHandler(this.btnColor_Click);
			this.lblSymbol.AutoSize = true;
			this.lblSymbol.Location = new Point(8, 72);
			this.lblSymbol.Text = Strings.SymbolColon;
			this.cbSymbol.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cbSymbol.Location = new Point(80, 68);
			this.cbSymbol.Size = new Size(150, 21);
			foreach (PointerStyles style in s_Styles)
				this.cbSymbol.Items.Add(SymbolName(style));
			this.btnOK.Location = new Point(116, 104);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = Strings.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(197, 104);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = Strings.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(280, 136);
			this.Controls.Add(this.lblFile);
			this.Controls.Add(this.lblColor);
			this.Controls.Add(this.btnColor);
			this.Controls.Add(this.lblSymbol);
			this.Controls.Add(this.cbSymbol);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.EditOverlayProperties;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void btnColor_Click(object sender, EventArgs e)
		{
			using (ColorDialog dlg = new ColorDialog())
			{
				// The picker opens on the current colour; closing it without OK leaves m_crColor
				// unchanged.
				dlg.Color = m_crColor;
				if (dlg.ShowDialog(this) == DialogResult.OK)
					SetColor(dlg.Color);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			epArgs.Color = m_crColor;
			// If nothing is selected, the earlier symbol is kept.
			if (cbSymbol.SelectedIndex >= 0)
				epArgs.Symbol = s_Styles[cbSymbol.SelectedIndex];
			// Setting DialogResult closes the modal form.
			this.DialogResult = DialogResult.OK;
		}
	}
}
