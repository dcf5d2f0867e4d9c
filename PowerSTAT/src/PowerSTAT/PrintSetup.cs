using System;
using System.Drawing;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// The print setup window: a page on which the PrintObject boxes (graph, parameters, text,
	/// experiment name, report date, user) are placed, moved and resized. A setup is saved to and
	/// loaded from a file through PARFile2, one section PrintObject&lt;n&gt; per box. The file last
	/// opened or saved is the current setup (registry value PrintSetupFile) that PrintExperiment
	/// prints with. Page coordinates are hundredths of an inch, the unit of the printing classes.
	/// </summary>
	public class PrintSetup : System.Windows.Forms.Form
	{
		private const string m_strRegistryPath = @"Software\PAR\BRILAVEL";
		private const string m_strSectionPrefix = "PrintObject";
		private const string m_strFileFilter = "Print Setup (*.pst)|*.pst";

		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miNew;
		private System.Windows.Forms.MenuItem miOpen;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miSaveAs;
		private System.Windows.Forms.MenuItem miAdd;
		private System.Windows.Forms.MenuItem miAddGraph;
		private System.Windows.Forms.MenuItem miAddParameters;
		private System.Windows.Forms.MenuItem miAddText;
		private System.Windows.Forms.MenuItem miAddName;
		private System.Windows.Forms.MenuItem miAddDate;
		private System.Windows.Forms.MenuItem miAddUser;
		private System.Windows.Forms.Panel pnlScroll;
		private System.Windows.Forms.Panel pnlPage;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The boxes in the order they were added; the n-th graph box prints the n-th graph.
		/// </summary>
		private List<PrintObject> m_PrintObjects = new List<PrintObject>();
		private string m_strFilePath = "";

		public PrintSetup(frmMain main)
		{
			InitializeComponent();

			LocalLanguageSupport();

			this.Owner = main;
			this.pnlPage.Size = PageSize();

			PrintObject.RemoveItem += new PrintObject.RemoveEventHandler(this.PrintObject_RemoveItem);

			// without the right the current setup is shown, not changed
			bool bCanModify = Administration.CanModifyPrinterSetup();
			this.miAdd.Enabled = bCanModify;
			this.miSave.Enabled = bCanModify;
			this.miSaveAs.Enabled = bCanModify;
			this.pnlPage.Enabled = bCanModify;

			string strFilePath = CurrentSetupFilePath;
			if(strFilePath.Length > 0 && File.Exists(strFilePath))
			{
				LoadSetup(strFilePath);
			}
			UpdateTitle();
		}

		#region Local Language Support Expansion
		private void LocalLanguageSupport()
		{
			this.miNew.Text = Languages.Strings.NewPrintSetup;
			this.miOpen.Text = Languages.Strings.OpenASetup;
			this.miSave.Text = Languages.Strings.Save;
			this.miSaveAs.Text = Languages.Strings.SavePrintSetupAs;
			this.miAddGraph.Text = Languages.Strings.AddANewGraphToPage;
			this.miAddParameters.Text = Languages.Strings.AddNewParametersSetToPage;
			this.miAddText.Text = Languages.Strings.AddCustomTextToPage;
			this.miAddName.Text = Languages.Strings.AddNameOfExperimentToPage;
			this.miAddDate.Text = Languages.Strings.AddReportGenerationDateTimeToPage;
			this.miAddUser.Text = Languages.Strings.AddUserNameToPage;
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				PrintObject.RemoveItem -= new PrintObject.RemoveEventHandler(this.PrintObject_RemoveItem);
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
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.miFile = new System.Windows.Forms.MenuItem();
			this.miNew = new System.Windows.Forms.MenuItem();
			this.miOpen = new System.Windows.Forms.MenuItem();
			this.miSave = new System.Windows.Forms.MenuItem();
			this.miSaveAs = new System.Windows.Forms.MenuItem();
			this.miAdd = new System.Windows.Forms.MenuItem();
			this.miAddGraph = new System.Windows.Forms.MenuItem();
			this.miAddParameters = new System.Windows.Forms.MenuItem();
			this.miAddText = new System.Windows.Forms.MenuItem();
			this.miAddName = new System.Windows.Forms.MenuItem();
			this.miAddDate = new System.Windows.Forms.MenuItem();
			this.miAddUser = new System.Windows.Forms.MenuItem();
			this.pnlScroll = new System.Windows.Forms.Panel();
			this.pnlPage = new System.Windows.Forms.Panel();
			this.pnlScroll.SuspendLayout();
			this.SuspendLayout();
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miFile,
				this.miAdd});
			//
			// miFile
			//
			this.miFile.Index = 0;
			this.miFile.Text = "&File";
			this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miNew,
				this.miOpen,
				this.miSave,
				this.miSaveAs});
			//
			// miNew
			//
			this.miNew.Index = 0;
			this.miNew.Click += new System.EventHandler(this.miNew_Click);
			//
			// miOpen
			//
			this.miOpen.Index = 1;
			this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
			//
			// miSave
			//
			this.miSave.Index = 2;
			this.miSave.Click += new System.EventHandler(this.miSave_Click);
			//
			// miSaveAs
			//
			this.miSaveAs.Index = 3;
			this.miSaveAs.Click += new System.EventHandler(this.miSaveAs_Click);
			//
			// miAdd
			//
			this.miAdd.Index = 1;
			this.miAdd.Text = "&Add";
			this.miAdd.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.miAddGraph,
				this.miAddParameters,
				this.miAddText,
				this.miAddName,
				this.miAddDate,
				this.miAddUser});
			//
			// miAddGraph
			//
			this.miAddGraph.Index = 0;
			this.miAddGraph.Click += new System.EventHandler(this.miAddGraph_Click);
			//
			// miAddParameters
			//
			this.miAddParameters.Index = 1;
			this.miAddParameters.Click += new System.EventHandler(this.miAddParameters_Click);
			//
			// miAddText
			//
			this.miAddText.Index = 2;
			this.miAddText.Click += new System.EventHandler(this.miAddText_Click);
			//
			// miAddName
			//
			this.miAddName.Index = 3;
			this.miAddName.Click += new System.EventHandler(this.miAddName_Click);
			//
			// miAddDate
			//
			this.miAddDate.Index = 4;
			this.miAddDate.Click += new System.EventHandler(this.miAddDate_Click);
			//
			// miAddUser
			//
			this.miAddUser.Index = 5;
			this.miAddUser.Click += new System.EventHandler(this.miAddUser_Click);
			//
			// pnlScroll
			//
			this.pnlScroll.AutoScroll = true;
			this.pnlScroll.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.pnlScroll.Controls.Add(this.pnlPage);
			this.pnlScroll.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlScroll.Name = "pnlScroll";
			this.pnlScroll.TabIndex = 0;
			//
			// pnlPage
			//
			this.pnlPage.BackColor = System.Drawing.Color.White;
			this.pnlPage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pnlPage.Location = new System.Drawing.Point(8, 8);
			this.pnlPage.Name = "pnlPage";
			this.pnlPage.Size = new System.Drawing.Size(850, 1100);
			this.pnlPage.TabIndex = 0;
			//
			// PrintSetup
			//
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 600);
			this.Controls.Add(this.pnlScroll);
			this.Menu = this.mainMenu1;
			this.Name = "PrintSetup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.pnlScroll.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Current setup
		/// <summary>
		/// The setup file PrintExperiment uses: the one last opened or saved here; empty for none.
		/// </summary>
		internal static string CurrentSetupFilePath
		{
			get
			{
				RegistryKey rk = Registry.CurrentUser.CreateSubKey(m_strRegistryPath);
				string strFilePath = Convert.ToString(rk.GetValue("PrintSetupFile", ""));
				rk.Close();
				return strFilePath;
			}
			set
			{
				RegistryKey rk = Registry.CurrentUser.CreateSubKey(m_strRegistryPath);
				rk.SetValue("PrintSetupFile", value);
				rk.Close();
			}
		}

		/// <summary>
		/// Size of the page in hundredths of an inch: the default printer's page, or Letter when
		/// no printer is installed.
		/// </summary>
		internal static Size PageSize()
		{
			try
			{
				PrinterSettings ps = new PrinterSettings();
				if(ps.IsValid)
				{
					return ps.DefaultPageSettings.Bounds.Size;
				}
			}
			catch(Exception)
			{
			}
			return new Size(850, 1100);
		}

		private void UpdateTitle()
		{
			if(m_strFilePath.Length == 0)
			{
				this.Text = Languages.Strings.PrintSetupNew;
			}
			else
			{
				this.Text = Languages.Strings.PrintSetup + " (" + Path.GetFileName(m_strFilePath) + ")";
			}
		}
		#endregion

		#region Boxes on the page
		private void AddPrintObject(PrintObject po)
		{
			m_PrintObjects.Add(po);
			this.pnlPage.Controls.Add(po);
			po.BringToFront();
		}

		private void ClearPage()
		{
			foreach(PrintObject po in m_PrintObjects)
			{
				this.pnlPage.Controls.Remove(po);
				po.Dispose();
			}
			m_PrintObjects.Clear();
		}

		// PrintObject.Remove raises this before the box disposes itself.
		private void PrintObject_RemoveItem(object sender, EventArgs e)
		{
			PrintObject po = sender as PrintObject;
			if(po != null && m_PrintObjects.Contains(po))
			{
				m_PrintObjects.Remove(po);
				this.pnlPage.Controls.Remove(po);
			}
		}

		private void miAddGraph_Click(object sender, System.EventArgs e)
		{
			AddPrintObject(new PrintObjectGraph());
		}

		private void miAddParameters_Click(object sender, System.EventArgs e)
		{
			AddPrintObject(new PrintObjectParameters());
		}

		private void miAddText_Click(object sender, System.EventArgs e)
		{
			AddText at = new AddText("");
			if(at.ShowDialog(this) == DialogResult.OK)
			{
				AddPrintObject(new PrintObjectText(at.GetText));
			}
		}

		private void miAddName_Click(object sender, System.EventArgs e)
		{
			AddPrintObject(new PrintObjectName());
		}

		private void miAddDate_Click(object sender, System.EventArgs e)
		{
			AddPrintObject(new PrintObjectDate());
		}

		private void miAddUser_Click(object sender, System.EventArgs e)
		{
			AddPrintObject(new PrintObjectUser());
		}
		#endregion

		#region Save and load
		/// <summary>
		/// Writes every box into its own section of a new file and makes it the current setup.
		/// </summary>
		internal void SaveSetup(string strFilePath)
		{
			PARFile2 PARFile = new PARFile2();
			PARFile.ChangeFilePath(strFilePath);
			int i = 0;
			foreach(PrintObject po in m_PrintObjects)
			{
				PARFile.Add(m_strSectionPrefix + i.ToString());
				po.Save(PARFile);
				i++;
			}
			PARFile.Write();
			m_strFilePath = strFilePath;
			CurrentSetupFilePath = strFilePath;
			UpdateTitle();
		}

		/// <summary>
		/// Replaces the page's boxes with those of the file and makes it the current setup.
		/// </summary>
		internal void LoadSetup(string strFilePath)
		{
			ClearPage();
			foreach(PrintItem item in LoadItems(strFilePath))
			{
				AddPrintObject(item.CreatePrintObject());
			}
			m_strFilePath = strFilePath;
			CurrentSetupFilePath = strFilePath;
			UpdateTitle();
		}

		/// <summary>
		/// The boxes of the page, in the order they print.
		/// </summary>
		internal List<PrintObject> PrintObjects
		{
			get
			{
				return m_PrintObjects;
			}
		}

		/// <summary>
		/// Reads the sections PrintObject0, PrintObject1 ... up to the first one missing. A box
		/// whose keys cannot be read is left out.
		/// </summary>
		internal static List<PrintItem> LoadItems(string strFilePath)
		{
			List<PrintItem> items = new List<PrintItem>();
			PARFile2 PARFile = new PARFile2();
			PARFile.FilePath = strFilePath;
			for(int i = 0; ; i++)
			{
				try
				{
					PARFile.Tag = m_strSectionPrefix + i.ToString();
				}
				catch(Exception)
				{
					break;
				}
				try
				{
					PrintItem item = new PrintItem();
					item.Bounds = new Rectangle(Convert.ToInt32(PARFile.GetKeyValue("XLocation")),
						Convert.ToInt32(PARFile.GetKeyValue("YLocation")),
						Convert.ToInt32(PARFile.GetKeyValue("Width")),
						Convert.ToInt32(PARFile.GetKeyValue("Height")));
					item.Type = PARFile.GetKeyValue("Type");
					if(item.Type == "Text")
					{
						item.Text = ReadText(PARFile);
					}
					items.Add(item);
				}
				catch(Exception)
				{
				}
			}
			return items;
		}

		/// <summary>
		/// The Text key's value. A text of several lines is written as several lines, so the lines
		/// after the key, up to the Type key written next, belong to it.
		/// </summary>
		private static string ReadText(PARFile2 PARFile)
		{
			string strText = PARFile.GetKeyValue("Text");
			for(int i = 0; PARFile.GetSegment(i) != null; i++)
			{
				if(PARFile.GetSegment(i).StartsWith("Text="))
				{
					for(int j = i + 1; PARFile.GetSegment(j) != null && !PARFile.GetSegment(j).StartsWith("Type="); j++)
					{
						strText += Environment.NewLine + PARFile.GetSegment(j);
					}
					break;
				}
			}
			return strText;
		}

		private void miNew_Click(object sender, System.EventArgs e)
		{
			ClearPage();
			m_strFilePath = "";
			UpdateTitle();
		}

		private void miOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Title = Languages.Strings.SelectFileToLoadSetupFrom;
			dlg.Filter = m_strFileFilter;
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				LoadSetup(dlg.FileName);
			}
		}

		private void miSave_Click(object sender, System.EventArgs e)
		{
			if(m_strFilePath.Length == 0)
			{
				miSaveAs_Click(sender, e);
			}
			else
			{
				SaveSetup(m_strFilePath);
			}
		}

		private void miSaveAs_Click(object sender, System.EventArgs e)
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Title = Languages.Strings.SavePrintSetupAs;
			dlg.Filter = m_strFileFilter;
			if(dlg.ShowDialog(this) == DialogResult.OK)
			{
				SaveSetup(dlg.FileName);
			}
		}
		#endregion

		#region Printing
		/// <summary>
		/// Prints the experiment of the device with the current setup (the default one when no
		/// setup has been saved): a preview from which the page is printed, or, where no printer
		/// is installed, the page as it would print.
		/// </summary>
		public static void PrintExperiment(Device device)
		{
			if(device == null || device.Experiment == null)
			{
				return;
			}
			List<PrintItem> items = null;
			string strFilePath = CurrentSetupFilePath;
			if(strFilePath.Length > 0 && File.Exists(strFilePath))
			{
				items = LoadItems(strFilePath);
			}
			if(items == null || items.Count == 0)
			{
				items = DefaultItems();
			}

			ExperimentPrintDocument doc = new ExperimentPrintDocument(items, PrintValues.FromDevice(device));
			doc.DocumentName = doc.Values.ExperimentName;
			IWin32Window owner = device.MainForm;

			bool bPrinter = false;
			try
			{
				bPrinter = PrinterSettings.InstalledPrinters.Count > 0 && doc.PrinterSettings.IsValid;
			}
			catch(Exception)
			{
			}

			if(bPrinter)
			{
				PrintPreviewDialog dlg = new PrintPreviewDialog();
				dlg.Text = Languages.Strings.PrintExperiment;
				dlg.Document = doc;
				dlg.ShowDialog(owner);
			}
			else
			{
				// The printing classes refuse to preview without a printer, so the pages are
				// drawn here through the document's own PrintPage.
				ShowPages(doc.RenderPages(), owner);
			}
		}

		/// <summary>
		/// The page used when no setup has been saved: name, date, user, the first graph and the
		/// parameters, at the boxes' own default sizes.
		/// </summary>
		private static List<PrintItem> DefaultItems()
		{
			List<PrintItem> items = new List<PrintItem>();
			items.Add(new PrintItem("Name", new Rectangle(50, 50, 500, 40), null));
			items.Add(new PrintItem("Date", new Rectangle(50, 95, 300, 25), null));
			items.Add(new PrintItem("User", new Rectangle(50, 125, 300, 25), null));
			items.Add(new PrintItem(Languages.Strings.Graph, new Rectangle(50, 160, 750, 500), null));
			items.Add(new PrintItem(Languages.Strings.Parameters, new Rectangle(50, 680, 750, 370), null));
			return items;
		}

		private static void ShowPages(List<Bitmap> pages, IWin32Window owner)
		{
			Form frm = new Form();
			frm.Text = Languages.Strings.PrintExperiment;
			frm.ShowInTaskbar = false;
			frm.StartPosition = FormStartPosition.CenterParent;
			frm.ClientSize = new Size(720, 600);
			Panel pnl = new Panel();
			pnl.AutoScroll = true;
			pnl.Dock = DockStyle.Fill;
			pnl.BackColor = SystemColors.AppWorkspace;
			int y = 8;
			foreach(Bitmap bmp in pages)
			{
				PictureBox pb = new PictureBox();
				pb.Image = bmp;
				pb.SizeMode = PictureBoxSizeMode.AutoSize;
				pb.Location = new Point(8, y);
				pnl.Controls.Add(pb);
				y += bmp.Height + 8;
			}
			frm.Controls.Add(pnl);
			frm.ShowDialog(owner);
			frm.Dispose();
			foreach(Bitmap bmp in pages)
			{
				bmp.Dispose();
			}
		}
		#endregion
	}

	/// <summary>
	/// One box of a print setup as stored in its file.
	/// </summary>
	internal class PrintItem
	{
		public string Type = "";
		public Rectangle Bounds;
		public string Text = "";

		public PrintItem()
		{
		}

		public PrintItem(string strType, Rectangle rcBounds, string strText)
		{
			Type = strType;
			Bounds = rcBounds;
			Text = strText ?? "";
		}

		public bool IsGraph
		{
			get { return Type == Languages.Strings.Graph || Type == "Graph"; }
		}

		public bool IsParameters
		{
			get { return Type == Languages.Strings.Parameters || Type == "Parameters"; }
		}

		/// <summary>
		/// The box this item stands for, at its place and size.
		/// </summary>
		public PrintObject CreatePrintObject()
		{
			if(IsGraph)
			{
				return new PrintObjectGraph(Bounds.Location, Bounds.Size);
			}
			if(IsParameters)
			{
				return new PrintObjectParameters(Bounds.Location, Bounds.Size);
			}
			switch(Type)
			{
				case "Text":
					return new PrintObjectText(Text, Bounds.Location, Bounds.Size);
				case "Name":
					return new PrintObjectName(Bounds.Location, Bounds.Size);
				case "Date":
					return new PrintObjectDate(Bounds.Location, Bounds.Size);
				case "User":
					return new PrintObjectUser(Bounds.Location, Bounds.Size);
			}
			throw new ArgumentException("Unknown print object type: " + Type);
		}
	}

	/// <summary>
	/// What the boxes print for one experiment.
	/// </summary>
	internal class PrintValues
	{
		public string ExperimentName = "";
		public string UserName = "";
		public string Parameters = "";
		public DateTime Date = DateTime.Now;
		public List<Image> Graphs = new List<Image>();

		/// <summary>
		/// Takes the experiment's name, the user who acquired its data (the file's LoggedIn key,
		/// else the user logged in now), its steps' parameters and a picture of each graph.
		/// </summary>
		public static PrintValues FromDevice(Device device)
		{
			PrintValues values = new PrintValues();
			Experiment experiment = device.Experiment;
			string strFilePath = device.ExperimentFileName;
			values.ExperimentName = Path.GetFileNameWithoutExtension(strFilePath);

			try
			{
				PARFile2 PARFile = new PARFile2();
				PARFile.FilePath = strFilePath;
				PARFile.Tag = "Application";
				values.UserName = PARFile.GetKeyValue("LoggedIn");
			}
			catch(Exception)
			{
				values.UserName = "";
			}
			if(values.UserName.Length == 0 && device.MainForm != null)
			{
				values.UserName = device.MainForm.LoggedInName();
			}

			if(experiment.Properties != null)
			{
				values.Parameters = experiment.Properties.GetProperties();
			}

			foreach(Graph graph in experiment.m_TheGraphs)
			{
				Control chart = graph.Chart;
				Bitmap bmp = new Bitmap(Math.Max(1, chart.Width), Math.Max(1, chart.Height));
				chart.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
				values.Graphs.Add(bmp);
			}
			return values;
		}
	}

	/// <summary>
	/// Prints one page: each box of the setup filled with the experiment's values.
	/// </summary>
	internal class ExperimentPrintDocument : PrintDocument
	{
		private List<PrintItem> m_Items;
		private PrintValues m_Values;

		public ExperimentPrintDocument(List<PrintItem> items, PrintValues values)
		{
			m_Items = items;
			m_Values = values;
		}

		public PrintValues Values
		{
			get { return m_Values; }
		}

		/// <summary>
		/// Draws the pages on bitmaps of the page's size (one pixel a hundredth of an inch),
		/// through the same PrintPage as printing.
		/// </summary>
		public List<Bitmap> RenderPages()
		{
			List<Bitmap> pages = new List<Bitmap>();
			Size szPage = PrintSetup.PageSize();
			Rectangle rcPage = new Rectangle(new Point(0, 0), szPage);
			Rectangle rcMargins = Rectangle.Inflate(rcPage, -100, -100);
			PrintPageEventArgs e;
			do
			{
				Bitmap bmp = new Bitmap(szPage.Width, szPage.Height);
				using(Graphics g = Graphics.FromImage(bmp))
				{
					g.Clear(Color.White);
					e = new PrintPageEventArgs(g, rcMargins, rcPage, new PageSettings());
					OnPrintPage(e);
				}
				pages.Add(bmp);
			}
			while(e.HasMorePages && !e.Cancel);
			return pages;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);

			Graphics g = e.Graphics;
			int iGraph = 0;
			// the parameters run on from one parameters box into the next
			List<string> parameterLines = new List<string>(m_Values.Parameters.Replace("\r", "").Split('\n'));
			while(parameterLines.Count > 0 && parameterLines[parameterLines.Count - 1].Trim().Length == 0)
			{
				parameterLines.RemoveAt(parameterLines.Count - 1);
			}

			foreach(PrintItem item in m_Items)
			{
				if(item.IsGraph)
				{
					if(iGraph < m_Values.Graphs.Count)
					{
						DrawPicture(g, m_Values.Graphs[iGraph], item.Bounds);
					}
					iGraph++;
				}
				else if(item.IsParameters)
				{
					DrawLines(g, parameterLines, item.Bounds);
				}
				else
				{
					switch(item.Type)
					{
						case "Text":
							DrawFitted(g, item.Text, item.Bounds);
							break;
						case "Name":
							DrawFitted(g, m_Values.ExperimentName, item.Bounds);
							break;
						case "Date":
							DrawFitted(g, m_Values.Date.ToLongDateString() + " " + m_Values.Date.ToLongTimeString(), item.Bounds);
							break;
						case "User":
							DrawFitted(g, m_Values.UserName, item.Bounds);
							break;
					}
				}
			}
			e.HasMorePages = false;
		}

		/// <summary>
		/// The picture scaled to fit the box, keeping its proportions.
		/// </summary>
		private static void DrawPicture(Graphics g, Image img, Rectangle rc)
		{
			if(img.Width <= 0 || img.Height <= 0 || rc.Width <= 0 || rc.Height <= 0)
			{
				return;
			}
			double dScale = Math.Min((double)rc.Width / img.Width, (double)rc.Height / img.Height);
			int iWidth = (int)(img.Width * dScale);
			int iHeight = (int)(img.Height * dScale);
			g.DrawImage(img, new Rectangle(rc.X + (rc.Width - iWidth) / 2, rc.Y + (rc.Height - iHeight) / 2, iWidth, iHeight));
		}

		/// <summary>
		/// The text at the largest size that fits the box, as the boxes show their labels.
		/// </summary>
		private static void DrawFitted(Graphics g, string strText, Rectangle rc)
		{
			if(string.IsNullOrEmpty(strText) || rc.Width <= 0 || rc.Height <= 0)
			{
				return;
			}
			SizeF sz;
			using(Font fMeasure = new Font("Arial", 10f))
			{
				sz = g.MeasureString(strText, fMeasure);
			}
			float fSize = 10f * Math.Min(rc.Width / sz.Width, rc.Height / sz.Height) * 0.95f;
			fSize = Math.Max(1f, Math.Min(72f, fSize));
			using(Font f = new Font("Arial", fSize))
			{
				g.DrawString(strText, f, Brushes.Black, rc);
			}
		}

		/// <summary>
		/// Draws as many whole lines as the box holds and removes them from the list; a line too
		/// long for the box is cut.
		/// </summary>
		private static void DrawLines(Graphics g, List<string> lines, Rectangle rc)
		{
			using(Font f = new Font("Arial", 8f))
			using(StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
			{
				sf.Trimming = StringTrimming.EllipsisCharacter;
				float fLineHeight = f.GetHeight(g);
				float y = rc.Top;
				while(lines.Count > 0 && y + fLineHeight <= rc.Bottom)
				{
					g.DrawString(lines[0], f, Brushes.Black, new RectangleF(rc.Left, y, rc.Width, fLineHeight), sf);
					lines.RemoveAt(0);
					y += fLineHeight;
				}
			}
		}
	}
}
