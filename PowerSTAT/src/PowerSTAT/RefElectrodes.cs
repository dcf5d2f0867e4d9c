/*
 * Keeps the reference electrode list in the current user's registry and gives a dialog to edit it.
 * The static members read and write one registry value per electrode, and every write or delete
 * raises RefElectrodeEvent so that other windows can reload. The dialog's buttons call those same
 * static members and then rebuild the list view with FillList, which reads names and potentials
 * back from the registry instead of keeping its own copy. Potentials are stored in the invariant
 * culture and shown in the current culture, so the dialog converts in both directions.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// The reference electrode list: one registry value per electrode under
	/// HKCU\Software\PAR\BRILAVEL\RefElectrodes, the value name is the electrode name and the value
	/// its potential in volts as a string with '.' as decimal separator (Graph reads it that way).
	/// The dialog adds, edits and deletes entries and raises RefElectrodeEvent when the list changes.
	/// </summary>
	public class RefElectrodes : System.Windows.Forms.Form
	{
		public const string RegistryPath = @"Software\PAR\BRILAVEL\RefElectrodes";

		#region Delegates
		public delegate void RefElectrodeEventHandler(object sender, EventArgs e);
		public static event RefElectrodeEventHandler RefElectrodeEvent;
		#endregion

		private System.Windows.Forms.ListView lvElectrodes;
		private System.Windows.Forms.ColumnHeader chName;
		private System.Windows.Forms.ColumnHeader chPotential;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox tbName;
		private System.Windows.Forms.Label lblPotential;
		private System.Windows.Forms.TextBox tbPotential;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnDelete;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null;

		public RefElectrodes()
		{
			InitializeComponent();

			LocalLanguageSupport();

			// The list can always be viewed. Without edit rights the name, potential, add and
			// delete controls stay disabled, leaving only the list and OK.
			bool bCanEdit = Administration.CanEditRefElectrodeList();
			this.tbName.Enabled = bCanEdit;
			this.tbPotential.Enabled = bCanEdit;
			this.btnAdd.Enabled = bCanEdit;
			this.btnDelete.Enabled = bCanEdit;

			FillList();
		}

		#region Static list
		/// <summary>
		/// Names of the stored electrodes, in registry order.
		/// </summary>
		public static List<string> Names
		{
			get
			{
				List<string> names = new List<string>();
				// CreateSubKey opens the key or creates it when it is missing, so a first run gets
				// an empty list instead of a null key.
				RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath);
				names.AddRange(key.GetValueNames());
				key.Close();
				return names;
			}
		}

		/// <summary>
		/// Potential (volts) of the named electrode; 0 when the name is not in the list.
		/// </summary>
		public static double GetPotential(string strName)
		{
			double dPotential = 0.0;
			RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath);
			// GetValue gives null for a name that is not stored, which leaves dPotential at 0.
			object o = key.GetValue(strName);
			key.Close();
			if(o != null)
			{
				// The value is read in the invariant culture to match SetElectrode, so "0.241" is
				// 0.241 under any locale. A string that does not parse makes TryParse set
				// dPotential to 0.
				double.TryParse(Convert.ToString(o, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out dPotential);
			}
			return dPotential;
		}

		/// <summary>
		/// Adds the electrode, or replaces the potential of an electrode of the same name,
		/// and tells the subscribers.
		/// </summary>
		public static void SetElectrode(string strName, double dPotential)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath);
			// The "R" format round-trips the double: 0.241 is stored as "0.241" and reads back as
			// exactly the same value.
			key.SetValue(strName, dPotential.ToString("R", CultureInfo.InvariantCulture));
			key.Close();
			OnRefElectrodeEvent();
		}

		/// <summary>
		/// Removes the electrode and tells the subscribers.
		/// </summary>
		public static void DeleteElectrode(string strName)
		{
			RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath);
			// With false, deleting a name that is not there does nothing instead of throwing.
			key.DeleteValue(strName, false);
			key.Close();
			OnRefElectrodeEvent();
		}

		private static void OnRefElectrodeEvent()
		{
			// The event is static, so its handlers receive a null sender.
			if(RefElectrodeEvent != null)
			{
				RefElectrodeEvent(null, EventArgs.Empty);
			}
		}
		#endregion

		#region Local Language Support Expansion
		private void LocalLanguageSupport()
		{
			this.Text = Languages.Strings.ReferenceElectrodeList;
			this.chName.Text = Languages.Strings.ElectrodeName;
			this.chPotential.Text = Languages.Strings.ReferenceElectrode + " (V)";
			this.lblName.Text = Languages.Strings.ElectrodeNameColon;
			this.lblPotential.Text = "V:";
			this.btnAdd.Text = Languages.Strings.AddEditReferenceElectrode;
			this.btnDelete.Text = Languages.Strings.DeleteReferenceElectrode;
			this.btnOK.Text = Languages.Strings.OK;
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lvElectrodes = new System.Windows.Forms.ListView();
			this.chName = new System.Windows.Forms.ColumnHeader();
			this.chPotential = new System.Windows.Forms.ColumnHeader();
			this.lblName = new System.Windows.Forms.Label();
			this.tbName = new System.Windows.Forms.TextBox();
			this.lblPotential = new System.Windows.Forms.Label();
			this.tbPotential = new System.Windows.Forms.TextBox();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnDelete = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// lvElectrodes
			//
			this.lvElectrodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.chName,
				this.chPotential});
			this.lvElectrodes.FullRowSelect = true;
			this.lvElectrodes.HideSelection = false;
			this.lvElectrodes.Location = new System.Drawing.Point(8, 8);
			this.lvElectrodes.MultiSelect = false;
			this.lvElectrodes.Name = "lvElectrodes";
			this.lvElectrodes.Size = new System.Drawing.Size(336, 176);
			this.lvElectrodes.TabIndex = 0;
			this.lvElectrodes.View = System.Windows.Forms.View.Details;
			this.lvElectrodes.SelectedIndexChanged += new System.EventHandler(this.lvElectrodes_SelectedIndexChanged);
			//
			// chName
			//
			this.chName.Width = 200;
			//
			// chPotential
			//
			this.chPotential.Width = 120;
			//
			// lblName
			//
			this.lblName.Location = new System.Drawing.Point(8, 194);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(96, 16);
			this.lblName.TabIndex = 1;
			//
			// tbName
			//
			this.tbName.Location = new System.Drawing.Point(104, 192);
			this.tbName.Name = "tbName";
			this.tbName.Size = new System.Drawing.Size(240, 20);
			this.tbName.TabIndex = 2;
			//
			// lblPotential
			//
			this.lblPotential.Location = new System.Drawing.Point(8, 220);
			this.lblPotential.Name = "lblPotential";
			this.lblPotential.Size = new System.Drawing.Size(96, 16);
			this.lblPotential.TabIndex = 3;
			//
			// tbPotential
			//
			this.tbPotential.Location = new System.Drawing.Point(104, 218);
			this.tbPotential.Name = "tbPotential";
			this.tbPotential.Size = new System.Drawing.Size(96, 20);
			this.tbPotential.TabIndex = 4;
			//
			// btnAdd
			//
			this.btnAdd.Location = new System.Drawing.Point(8, 248);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.Size = new System.Drawing.Size(160, 24);
			this.btnAdd.TabIndex = 5;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			//
			// btnDelete
			//
			this.btnDelete.Location = new System.Drawing.Point(176, 248);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(168, 24);
			this.btnDelete.TabIndex = 6;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			//
			// btnOK
			//
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(264, 284);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(80, 24);
			this.btnOK.TabIndex = 7;
			//
			// RefElectrodes
			//
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(352, 316);
			this.Controls.Add(this.lvElectrodes);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.tbName);
			this.Controls.Add(this.lblPotential);
			this.Controls.Add(this.tbPotential);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RefElectrodes";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void FillList()
		{
			// The list is cleared first, so a rebuild after add or delete does not duplicate rows.
			this.lvElectrodes.Items.Clear();
			foreach(string s in Names)
			{
				ListViewItem lvi = this.lvElectrodes.Items.Add(s);
				// Each potential is read back through GetPotential, which opens the key once per
				// row, and is shown in the current culture. For example, a stored "0.241" shows as
				// "0,241" under a comma-decimal locale, which btnAdd_Click then parses with the
				// same culture.
				lvi.SubItems.Add(GetPotential(s).ToString(CultureInfo.CurrentCulture));
			}
		}

		private void lvElectrodes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// MultiSelect is off, so the count is 0 or 1. When the selection is cleared, the text
			// boxes keep their last values.
			if(this.lvElectrodes.SelectedItems.Count == 1)
			{
				this.tbName.Text = this.lvElectrodes.SelectedItems[0].Text;
				// SubItems[1] is the potential column that FillList adds.
				this.tbPotential.Text = this.lvElectrodes.SelectedItems[0].SubItems[1].Text;
			}
		}

		// Adds a new electrode, or changes the potential of the one with the name typed.
		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// The name is trimmed, so " SCE " and "SCE" are the same entry.
			string strName = this.tbName.Text.Trim();
			double dPotential;
			if(strName.Length == 0)
			{
				MessageBox.Show(this, Languages.Strings.ElectrodeNameColon, this.Text);
				return;
			}
			// This parses in the current culture, the same one FillList displays, so a selected
			// row's potential parses back unchanged.
			if(!double.TryParse(this.tbPotential.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out dPotential))
			{
				MessageBox.Show(this, this.lblPotential.Text, this.Text);
				return;
			}
			// An existing name is overwritten, which is how editing works. SetElectrode raises the
			// event before FillList refreshes this dialog.
			SetElectrode(strName, dPotential);
			FillList();
		}

		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			if(this.lvElectrodes.SelectedItems.Count == 1)
			{
				// This deletes the selected row's name, not the text typed in tbName.
				DeleteElectrode(this.lvElectrodes.SelectedItems[0].Text);
				this.tbName.Text = "";
				this.tbPotential.Text = "";
				FillList();
			}
		}
	}
}
