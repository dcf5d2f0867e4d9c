/*
 * Shows a text string scaled to fill the print object's box, with a context menu to edit the text
 * in an AddText dialog or to delete the item. Paint picks the font size and draws a blue outline
 * while the mouse is over the control. MouseMove shows the diagonal resize cursor near the right
 * edge, which the base class's MouseDown reads to start a resize. Save adds the text to the base
 * keys.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	public class PrintObjectText : PrintObject
	{
		private string	m_strText = "";

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;

		public PrintObjectText(string strText)
		{
			InitializeComponent();
			LocalLanguageSupport();
			// Set after InitializeComponent, so these replace the designer size of 312x168.
			this.Location = new Point(50,50);
			this.Size = new Size(200,50);
			m_strText = strText;
		}

		public PrintObjectText(string strText, Point ptLocation, Size szSize)
		{
			InitializeComponent();
			LocalLanguageSupport();
			this.Location = ptLocation;
			this.Size = szSize;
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
				if (components != null) 
				{
					components.Dispose();
				}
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
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.menuItem1,
                                                                                     this.menuItem2});
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.Text = PowerSTAT.Languages.Strings.EditDotDotDot;
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 1;
            this.menuItem2.Text = PowerSTAT.Languages.Strings.DeleteDotDotDot;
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

		private void PrintObjectText_Load(object sender, System.EventArgs e)
		{
		}
		private void PrintObjectText_Paint(object sender, PaintEventArgs e)
		{
			// Text is skipped while any print object is being resized, since the flag is shared.
			if (m_bResizeObject == false && !String.IsNullOrEmpty(m_strText))
			{
				float iFontSize =0.2f;
				SizeF measurestring;
				// Grows the font in 0.2-point steps until the text overflows the client area, then
				// backs off 0.5 and fits the height to that overflowing measurement. Overflow
				// first at 1.0 draws at 0.5, while overflow at the first 0.2 gives a negative
				// size, so nothing is drawn.
				while (true)
				{
					measurestring = e.Graphics.MeasureString(m_strText, new Font("Arial", iFontSize));
					if ((measurestring.Width > this.ClientRectangle.Width) ||
						(measurestring.Height > this.ClientRectangle.Height))
					{
						iFontSize -= 0.5f;
						this.Size = new Size(this.ClientRectangle.Width,(int)measurestring.Height);
						break;
					}
					iFontSize += 0.2f;
				}
				if (iFontSize > 0)
				{
					e.Graphics.DrawString(m_strText, new Font("Arial", iFontSize), Brushes.Black, this.ClientRectangle);
				}
			}
			if (m_bGotFocus == true)
			{
				Rectangle	rcDraw = this.ClientRectangle;
				// Shrinking by one pixel keeps the outline's right and bottom edges inside the
				// client area.
				rcDraw.Inflate(new Size(-1,-1));
				e.Graphics.DrawRectangle(new Pen(Color.Blue), rcDraw);
			}
		}

		private void PrintObjectText_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.X < this.ClientRectangle.Right)
			{
				// The rightmost nine pixels show the resize cursor; everywhere else shows the hand
				// used for moving.
				if (e.X > (this.ClientRectangle.Right -10))
				{
					if (this.Cursor != Cursors.SizeNWSE)
					{
						this.Cursor = Cursors.SizeNWSE;
					}
				}
				else
				{
					if (this.Cursor != Cursors.Hand)
					{
						this.Cursor = Cursors.Hand;
					}
				}
			}
			else
			{
				if (this.Cursor != Cursors.Hand)
				{
					this.Cursor = Cursors.Hand;
				}
			}

		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			AddText NewText = new AddText(m_strText);
			// The text changes only on OK; cancelling leaves it as it was.
			if (NewText.ShowDialog() == DialogResult.OK)
			{
				m_strText = NewText.GetText;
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
			PARFile.SetKeyValue("XLocation", this.Location.X.ToString());
			PARFile.SetKeyValue("YLocation", this.Location.Y.ToString());
			PARFile.SetKeyValue("Width", this.Size.Width.ToString());
			PARFile.SetKeyValue("Height", this.Size.Height.ToString());
			PARFile.SetKeyValue("Text", m_strText);
			PARFile.SetKeyValue("Type", Type());
		}

	}
}
