using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using WeifenLuo.WinFormsUI.Docking;

namespace PowerSTAT
{
	/// <summary>
	/// Docked window of instrument tiles (StatusItem), one per connected instrument. The tiles sit
	/// in a panel inside this window, so a tile's Parent.Parent is this window. In the
	/// select-instrument-only mode the tiles are the compact chooser; otherwise they show status and
	/// group membership (Start Group, Stop Group). A timer refreshes every tile.
	/// </summary>
	public class GlobalView : DockContent
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FlowLayoutPanel pnlItems;
		private System.Windows.Forms.Timer timerUpdate;
		private frmMain m_MainForm;
		private bool m_bSelectInstrumentOnly;
		// Device -> its tile, in the order the instruments were added.
		private ArrayList m_alDevices = new ArrayList();
		private ArrayList m_alItems = new ArrayList();

		public GlobalView(frmMain MainForm, bool bSelectInstrumentOnly)
		{
			InitializeComponent();
			m_MainForm = MainForm;
			m_bSelectInstrumentOnly = bSelectInstrumentOnly;
			if(m_bSelectInstrumentOnly)
				this.Text = PowerSTAT.Languages.Strings.SelectInstrument;
			else
				this.Text = PowerSTAT.Languages.Strings.GroupConfiguration;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				timerUpdate.Enabled = false;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.pnlItems = new System.Windows.Forms.FlowLayoutPanel();
			this.timerUpdate = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// pnlItems
			// 
			this.pnlItems.AutoScroll = true;
			this.pnlItems.BackColor = System.Drawing.SystemColors.Control;
			this.pnlItems.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlItems.Name = "pnlItems";
			this.pnlItems.Padding = new System.Windows.Forms.Padding(2);
			// 
			// timerUpdate
			// 
			this.timerUpdate.Interval = 500;
			this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
			this.timerUpdate.Enabled = true;
			// 
			// GlobalView
			// 
			this.ClientSize = new System.Drawing.Size(128, 400);
			this.Controls.Add(this.pnlItems);
			this.DockAreas = DockAreas.DockLeft | DockAreas.DockRight | DockAreas.DockTop | DockAreas.DockBottom | DockAreas.Float;
			this.HideOnClose = true;
			this.Name = "GlobalView";
			this.ResumeLayout(false);
		}

		public bool SelectInstrumentOnly
		{
			get { return m_bSelectInstrumentOnly; }
		}

		/// <summary>
		/// The tiles, in the order the instruments were added.
		/// </summary>
		public ArrayList StatusItems
		{
			get { return (ArrayList)m_alItems.Clone(); }
		}

		public StatusItem GetStatusItem(Device dev)
		{
			int i = m_alDevices.IndexOf(dev);
			if(i < 0)
				return null;
			return (StatusItem)m_alItems[i];
		}

		public void AddInstrument(Device dev)
		{
			if(m_alDevices.Contains(dev))
				return;
			StatusItem item = new StatusItem(dev, m_bSelectInstrumentOnly);
			item.Margin = new Padding(2);
			item.SerialNumber = dev.SerialNumber;
			item.UserProvidedName = m_MainForm.GetUserProvidedName(dev);
			if(dev.IsNoInstrumentDevice)
			{
				item.SetNoInstrument();
			}
			m_alDevices.Add(dev);
			m_alItems.Add(item);
			pnlItems.Controls.Add(item);
			item.UpdateUI();
		}

		public void RemoveInstrument(Device dev)
		{
			int i = m_alDevices.IndexOf(dev);
			if(i < 0)
				return;
			StatusItem item = (StatusItem)m_alItems[i];
			m_alDevices.RemoveAt(i);
			m_alItems.RemoveAt(i);
			pnlItems.Controls.Remove(item);
			item.Dispose();
		}

		/// <summary>
		/// Called by a tile (double-click, or its Select Instrument menu entry).
		/// </summary>
		public void SelectInstrument(string strSerialNumber)
		{
			foreach(Device dev in m_alDevices)
			{
				if(dev.SerialNumber == strSerialNumber)
				{
					m_MainForm.SelectDevice(dev);
					return;
				}
			}
		}

		private void timerUpdate_Tick(object sender, System.EventArgs e)
		{
			foreach(StatusItem item in m_alItems)
			{
				item.UpdateUI();
			}
		}
	}
}
