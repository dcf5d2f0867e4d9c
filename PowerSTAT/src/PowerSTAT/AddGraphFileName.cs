using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// Asks for the name of a new graph template. After OK, m_strFilePath is the template's
	/// .par file in the graphs folder AddGraph lists; the folder exists and the file does not.
	/// </summary>
	public class AddGraphFileName : System.Windows.Forms.Form
	{
		/// <summary>
		/// The folder AddGraph reads the templates from.
		/// </summary>
		private const string cstrGraphsFolder = "C:\\My Data\\VersaStudio\\Graphs";

		public string m_strFilePath = "";

		private Label label1;
		private TextBox tbName;
		private Button btnOK;
		private Button btnCancel;

		public AddGraphFileName()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			this.tbName = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Location = new Point(8, 8);
			this.label1.Text = Strings.EnterNameForThisTemplate;
			this.tbName.Location = new Point(8, 28);
			this.tbName.Size = new Size(296, 20);
			this.btnOK.Location = new Point(148, 58);
			this.btnOK.Size = new Size(75, 23);
			this.btnOK.Text = Strings.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(229, 58);
			this.btnCancel.Size = new Size(75, 23);
			this.btnCancel.Text = Strings.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(312, 90);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.EnterAFilename;
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Closes with OK only for a usable name of a template that does not exist yet.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			string strName = tbName.Text.Trim();
			if (strName.EndsWith(".par", StringComparison.OrdinalIgnoreCase))
				strName = strName.Substring(0, strName.Length - 4).Trim();
			if (strName == "" || strName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || strName.IndexOfAny(new char[] { '\\', '/', ':' }) >= 0)
			{
				MessageBox.Show(this, Strings.EnterNameForThisTemplate, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			try
			{
				Directory.CreateDirectory(cstrGraphsFolder);
				string strPath = Path.Combine(cstrGraphsFolder, strName + ".par");
				if (File.Exists(strPath))
				{
					MessageBox.Show(this, Strings.FileExistsPleaseEnterAUniqueName, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
				m_strFilePath = strPath;
				this.DialogResult = DialogResult.OK;
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, Strings.FileError);
			}
		}
	}
}
