/*
 * Start-up dialog that lets the user create a new experiment, browse for a file or reopen one from
 * the recently-used list. The caller reads the choice from the public m_iResult and
 * m_strOpenFilePath after the dialog closes. The list shows a browse entry first, then each recent
 * file by name, with its full path in a second column. Double-clicking a file that no longer
 * exists shows an error and removes it from the stored recent list, and the dialog stays open.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PowerSTAT.Languages;
using System.IO;

namespace PowerSTAT
{
	public class OnStart : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
		private System.ComponentModel.IContainer components;
		public string m_strOpenFilePath;
		private System.Windows.Forms.ColumnHeader chFileName;
		private System.Windows.Forms.ColumnHeader chFullPath;
		private System.Windows.Forms.ListView lvOpenExisting;
		public int m_iResult;
		// 0 = cancel, 1=new, 2=select new, 3 = open existing	

		public OnStart(bool bCanCreateNewExperiment)
		{
			InitializeComponent();
			
			LocalLanguageSupport();

			// When creating is not allowed, the first toolbar button, New Experiment, is disabled.
			if (!bCanCreateNewExperiment)
			{
				// disable create new experiment
				toolBar1.Buttons[0].Enabled = false;
			}
		}

		private void LocalLanguageSupport()
		{
			// Language Support

			toolBarButton1.Text = Strings.NewExperiment; 
			toolBarButton1.ToolTipText = Strings.CreateANewExperiment;

			toolBarButton4.Text = Strings.Cancel; 
			toolBarButton4.ToolTipText = Strings.CloseThisWindow;

			chFileName.Text = Strings.OpenExistingExperiment;
			chFullPath.Text = Strings.Path;

			this.Text = Strings.VersaStudioStart;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		private void OnStart_Load(object sender, System.EventArgs e)
		{

			MRUs mru = new MRUs();

			// Row 0 is the browse entry, which the double-click handler recognises by its index.
			lvOpenExisting.Items.Add(Strings.MoreFilesDotDotDot);

			for (int i=0; i < mru.Count ; i++)
			{
				ListViewItem lvi = lvOpenExisting.Items.Add(Path.GetFileNameWithoutExtension(mru.Get(i)));
				// The full path in sub-item 1 is what the double-click handler checks and hands
				// back.
				lvi.SubItems.Add(mru.Get(i));
			}
			mru.Close();

		}



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OnStart));
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.lvOpenExisting = new System.Windows.Forms.ListView();
			this.chFileName = new System.Windows.Forms.ColumnHeader();
			this.chFullPath = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.toolBarButton1,
																						this.toolBarButton4});
			this.toolBar1.Divider = false;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(0, 0);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(416, 26);
			this.toolBar1.TabIndex = 2;
			this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// toolBarButton1
			// 
            this.toolBarButton1.ImageIndex = 0;
			this.toolBarButton1.Text = "New Experiment";
			this.toolBarButton1.ToolTipText = "Create a New Experiment";
			// 
			// toolBarButton4
			// 
            this.toolBarButton4.ImageIndex = 1;
			this.toolBarButton4.Text = "Cancel";
			this.toolBarButton4.ToolTipText = "Close this window";

			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// lvOpenExisting
			// 
			this.lvOpenExisting.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.chFileName,
																							 this.chFullPath});
			this.lvOpenExisting.FullRowSelect = true;
			this.lvOpenExisting.GridLines = true;
			this.lvOpenExisting.HideSelection = false;
			this.lvOpenExisting.HoverSelection = true;
			this.lvOpenExisting.Location = new System.Drawing.Point(8, 32);
			this.lvOpenExisting.MultiSelect = false;
			this.lvOpenExisting.Name = "lvOpenExisting";
			this.lvOpenExisting.Size = new System.Drawing.Size(400, 208);
			this.lvOpenExisting.TabIndex = 0;
			this.lvOpenExisting.View = System.Windows.Forms.View.Details;
			this.lvOpenExisting.DoubleClick += new System.EventHandler(this.lvOpenExisting_DoubleClick);
			// 
			// chFileName
			// 
			this.chFileName.Text = "Open Existing Experiment";
			this.chFileName.Width = 180;
			// 
			// chFullPath
			// 
			this.chFullPath.Text = "Path";
			this.chFullPath.Width = 800;
			// 
			// OnStart
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(416, 246);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.lvOpenExisting);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OnStart";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "VersaStudio Start";
			this.Load += new System.EventHandler(this.OnStart_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Buttons are told apart by image index, where 0 is New Experiment; the Cancel button
			// leaves m_iResult at its default 0.
			if (e.Button.ImageIndex == 0)
			{
				m_iResult = 1;
			}

			Close();
		}

		private void lvOpenExisting_DoubleClick(object sender, System.EventArgs e)
		{

			if (lvOpenExisting.SelectedIndices[0]==0)
			{
				m_iResult = 2;
				// The browse entry carries no path.
				m_strOpenFilePath = "";
				Close();
				return;

			}
			else
			{
				if (File.Exists(lvOpenExisting.SelectedItems[0].SubItems[1].Text))
				{
					m_strOpenFilePath = lvOpenExisting.SelectedItems[0].SubItems[1].Text;
					m_iResult = 3;
					Close();
					return;
				}
				else
				{
					MessageBox.Show(lvOpenExisting.SelectedItems[0].Text + " " + Strings.NotFound,Strings.FileError);

					// remove from MRU list
					MRUs mru = new MRUs();
					// The form stays open and the row stays in the view; only the stored recent
					// list loses the path.
					mru.Remove(lvOpenExisting.SelectedItems[0].SubItems[1].Text);
					m_iResult = 0;
					mru.Close();
				}
				
			}
		}
	}

}
