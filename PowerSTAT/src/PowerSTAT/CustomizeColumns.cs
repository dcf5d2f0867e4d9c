/*
 * Lists the data types as checkboxes, with Comment added at the end, and keeps the checked state
 * in the current user's registry. LoadColumns builds the list and reads each saved state when the
 * dialog is constructed. OK writes every item back as a value and closes with OK, while Cancel
 * writes nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	/// <summary>
	/// Chooses the data view's columns: one check per data type of the device's data, plus
	/// Comment. OK stores each choice as "True"/"False" under HKCU\Software\PAR\BRILAVEL\DataViewColumns,
	/// value name = the data type, which is what DataView.BuildColumns reads.
	/// </summary>
	public class CustomizeColumns : System.Windows.Forms.Form
	{
		private const string cstrRegistryKey = @"Software\PAR\BRILAVEL\DataViewColumns";
		// DataView never shows this column, so it is not offered.
		private const string cstrExcluded = "Corrosion Rate (mpy)";

		private Device m_Device;
		private CheckedListBox clbColumns;
		private Button btnSelectAll;
		private Button btnUnselectAll;
		private Button btnOK;
		private Button btnCancel;

		public CustomizeColumns(Device d)
		{
			m_Device = d;
			InitializeComponent();
			LoadColumns();
		}

		private void LoadColumns()
		{
			clbColumns.Items.Clear();
			RegistryKey key = Registry.CurrentUser.CreateSubKey(cstrRegistryKey);
			try
			{
				// The static type list is used when there is no device or it has no data.
				string strTypes = (m_Device != null && m_Device.Data != null) ? m_Device.Data.DataTypesList : VersaSTATData.strStaticDataTypes;
				foreach (string strType in strTypes.Split(','))
				{
					// Skips empty entries, such as one left by a trailing comma, along with the
					// excluded type and repeats, so each value name is written once.
					if (strType == "" || strType == cstrExcluded || clbColumns.Items.Contains(strType))
						continue;
					clbColumns.Items.Add(strType, IsShown(key, strType));
				}
				// Comment is appended after the data types.
				clbColumns.Items.Add("Comment", IsShown(key, "Comment"));
			}
			finally
			{
				key.Close();
			}
		}

		/// <summary>
		/// A missing value is null, which Convert.ToBoolean turns into false, and a string that
		/// fails to parse throws and also gives false, so an item starts unchecked unless it was
		/// saved as checked.
		/// </summary>
		private static bool IsShown(RegistryKey key, string strName)
		{
			try
			{
				return Convert.ToBoolean(key.GetValue(strName));
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void InitializeComponent()
		{
			this.clbColumns = new CheckedListBox();
			this.btnSelectAll = new Button();
			this.btnUnselectAll = new Button();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();
			this.clbColumns.CheckOnClick = true;
			this.clbColumns.IntegralHeight = false;
			this.clbColumns.Location = new Point(8, 8);
			this.clbColumns.Size = new Size(240, 360);
			this.btnSelectAll.Location = new Point(256, 8);
			this.btnSelectAll.Size = new Size(88, 23);
			this.btnSelectAll.Text = Strings.SelectAll;
			this.btnSelectAll.Click += new EventHandler(this.btnSelectAll_Click);
			this.btnUnselectAll.Location = new Point(256, 37);
			this.btnUnselectAll.Size = new Size(88, 23);
			this.btnUnselectAll.Text = Strings.UnselectAll;
			this.btnUnselectAll.Click += new EventHandler(this.btnUnselectAll_Click);
			this.btnOK.Location = new Point(256, 316);
			this.btnOK.Size = new Size(88, 23);
			this.btnOK.Text = Strings.OK;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(256, 345);
			this.btnCancel.Size = new Size(88, 23);
			this.btnCancel.Text = Strings.Cancel;
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(352, 376);
			this.Controls.Add(this.clbColumns);
			this.Controls.Add(this.btnSelectAll);
			this.Controls.Add(this.btnUnselectAll);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = Strings.DataView;
			this.ResumeLayout(false);
		}

		private void SetAll(bool bChecked)
		{
			for (int i = 0; i < clbColumns.Items.Count; i++)
				clbColumns.SetItemChecked(i, bChecked);
		}

		private void btnSelectAll_Click(object sender, EventArgs e)
		{
			SetAll(true);
		}

		private void btnUnselectAll_Click(object sender, EventArgs e)
		{
			SetAll(false);
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(cstrRegistryKey);
			try
			{
				for (int i = 0; i < clbColumns.Items.Count; i++)
				{
					// The item text is the value name, and bool.ToString gives "True" or "False",
					// which IsShown reads back.
					key.SetValue((string)clbColumns.Items[i], clbColumns.GetItemChecked(i).ToString());
				}
			}
			finally
			{
				key.Close();
			}
			this.DialogResult = DialogResult.OK;
		}
	}
}
