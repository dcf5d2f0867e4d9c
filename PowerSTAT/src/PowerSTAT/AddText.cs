/*
 * Shows a modal editor for text: the constructor loads the given text into a multi-line box, using
 * an empty string for null, and GetText reads the box back once OK or Cancel closes the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// Edits the text of a print layout's text box; GetText holds the text after OK.
	/// </summary>
	public class AddText : System.Windows.Forms.Form
	{
		private Label label1;
		private TextBox tbText;
		private Button btnOK;
		private Button btnCancel;

		public AddText(string strText)
		{
			InitializeComponent();
			tbText.Text = strText ?? "";
		}

		public string GetText
		{
			get { return tbText.Text; }
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.tbText = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new Point(8, 8);
			this.label1.Text = Strings.EnterNewTextColon;
			this.tbText.AcceptsReturn = true;
			this.tbText.Multiline = true;
			this.tbText.ScrollBars = ScrollBars.Vertical;
			this.tbText.Location = new Point(8, 28);
			this.tbText.Size = new Size(336, 120);
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Location = new Point(188, 156);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = Strings.OK;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(269, 156);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = Strings.Cancel;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(352, 188);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbText);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.Text;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
