/*
 * Provides a movable print-layout text box and a most-recently-used list stored in the registry.
 * On each paint, the text box grows its font in steps until the text no longer fits, then draws
 * one size smaller and sets its height to fit. Its context menu edits the text through a dialog or
 * removes the box, and Save writes its position, size, text and type as keys. MRUs loads the
 * values MRU0, MRU1 and so on at construction, keeps at most ten entries with the newest first,
 * and writes them back only when Close is called.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for PrintObjectText.
	/// </summary>
	public class PrintObjectText : PrintObject
	{
		private System.ComponentModel.IContainer components;
		private string m_strText = "";
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;

		public PrintObjectText(string strText)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			LocalLanguageSupport();

			// Set after InitializeComponent so these values replace the designer size of 312x168.
			this.Location = new Point(50, 50);
			this.Size = new Size(200, 50);
			m_strText = strText;
		}

		public PrintObjectText(string strText, Point ptLocation, Size szSize)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			LocalLanguageSupport();

			this.Location = new Point(ptLocation.X, ptLocation.Y);
			this.Size = new Size(szSize.Width, szSize.Height);
			m_strText = strText;
		}

		private void LocalLanguageSupport()
		{
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.contextMenu1.MenuItems.AddRange(
				new System.Windows.Forms.MenuItem[] {
															this.menuItem1,
															this.menuItem2});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = Languages.Strings.EditDotDotDot;
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 1;
			this.menuItem2.Text = Languages.Strings.DeleteDotDotDot;
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// PrintObjectText
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.CausesValidation = false;
			this.ContextMenu = this.contextMenu1;
			this.Name = "PrintObjectText";
			this.Size = new System.Drawing.Size(312, 168);
			this.Load += new System.EventHandler(this.PrintObjectText_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PrintObjectText_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PrintObjectText_MouseMove);

		}
		#endregion

		private void PrintObjectText_Load(object sender, EventArgs e)
		{
		
		}

		private void PrintObjectText_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			float f;
			SizeF sf;

			// Text is not drawn while m_bResizeObject is set or the text is empty. Only the focus
			// border below can still appear.
			if(m_bResizeObject == false && !String.IsNullOrEmpty(m_strText))
			{
				// The font grows by 0.2 until the measured text is wider or taller than the client
				// area. Overflowing at 1.0 leaves f at 0.5; overflowing at the first step, 0.2,
				// leaves -0.3, and nothing is drawn.
				f = 0.2f;
				while(true)
				{
					sf = e.Graphics.MeasureString(m_strText, new Font("Arial", f));
					if(sf.Width > this.ClientRectangle.Width || sf.Height > this.ClientRectangle.Height)
					{
						f -= 0.5f;
						// The height becomes the measured height at the size that overflowed,
						// while the width stays the same.
						this.Size = new Size(this.ClientRectangle.Width, (int)sf.Height);
						break;
					}
					f += 0.2f;
						
				}
				if(f > 0f)
					e.Graphics.DrawString(m_strText, new Font("Arial", f), Brushes.Black, this.ClientRectangle);
			}
	
			if(m_bGotFocus)
			{
				Rectangle r = this.ClientRectangle;
				// Shrinks the rectangle by one pixel on each side so the blue border lies inside
				// the control.
				r.Inflate(new Size(-1, -1));
				e.Graphics.DrawRectangle(new Pen(Color.Blue), r);
			}
		}

		private void PrintObjectText_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Shows the resize cursor within 10 pixels of the right edge and the hand cursor
			// elsewhere; each cursor is set only when it differs, not on every move.
			if(e.X < this.ClientRectangle.Right && e.X > this.ClientRectangle.Right - 10)
			{
				if(this.Cursor != Cursors.SizeNWSE)
				{
					this.Cursor = Cursors.SizeNWSE;
				}
			}
			else if(this.Cursor != Cursors.Hand)
			{
				this.Cursor = Cursors.Hand;
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			AddText at = new AddText(m_strText);

			if(at.ShowDialog() == DialogResult.OK)
			{
				m_strText = at.GetText;
				// Forces a repaint, which fits the font again to the new text.
				this.Invalidate();
			}
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			Remove();
		}

		public override string Type()
		{
			return "Text";
		}

		public override void Save(PARFile2 PARFile)
		{
			// Values are written as plain strings under fixed key names, with Type() identifying
			// the object kind.
			PARFile.SetKeyValue("XLocation", this.Location.X.ToString());
			PARFile.SetKeyValue("YLocation", this.Location.Y.ToString());
			PARFile.SetKeyValue("Width", this.Size.Width.ToString());
			PARFile.SetKeyValue("Height", this.Size.Height.ToString());
			PARFile.SetKeyValue("Text", m_strText);
			PARFile.SetKeyValue("Type", Type());

		}
	}
	public class MRUs : System.Collections.CollectionBase
	{
		public MRUs()
		{
			RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
			int i = 0;
			while(true)
			{
				string str = "MRU" + i.ToString();
				string strvalue = (string) rkey.GetValue(str, "None");
				// Reading stops at the first missing name, so the list order follows the index; a
				// stored value that is literally "None" also ends the list.
				if(strvalue == "None")
					break;
				List.Add(strvalue);
				i++;
			}
			rkey.Close();
		}

		public void Add(string strMRU)
		{
			// An existing copy is removed first, so a path never appears twice and a reused path
			// moves to the front.
			int count = List.IndexOf((string) strMRU);
			if(count > -1)
				Remove((string)strMRU);

			List.Insert(0, strMRU);
			// Only one entry is inserted at a time, so at most one needs removing: the 11th, which
			// is the oldest.
			if(List.Count > 10)
				Remove(10);
		}

		public void RemoveAll()
		{
			if(List.Count > 0)
				List.Clear();
		}

		public void Remove(string strMRU)
		{
			List.Remove(strMRU);
		}

		public string Get(int index)
		{
			return (string) List[index];
		}

		public void Remove(int index)
		{
			// Out-of-range indexes show a message and change nothing instead of throwing.
			if(index > Count - 1 || index < 0)
			{
				MessageBox.Show("Index not valid!");
				return;
			}

			List.RemoveAt(index);
		}

		public void Close()
		{
			RegistryKey rkey = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
			int i = 0;
			// Three entries become MRU0 to MRU2, and MRU3 is then removed.
			foreach(string str in List)
			{
				string strtemp = "MRU" + i.ToString();
				rkey.SetValue(strtemp, str);
				i++;
			}
			// The reader stops at the first missing value; a shorter list leaves none after it.
			rkey.DeleteValue("MRU" + i.ToString(), false);
			rkey.Close();
		}
	}
}
