/*
 * Draws a layout box on a light gray background that shows the fixed caption "Date Report Created"
 * in black Arial, scaled to fit the box. Its context menu has one Delete entry that calls the
 * inherited Remove. Nothing is painted while the shared PrintObject.m_bResizeObject flag is set,
 * and a blue outline is drawn when m_bGotFocus is set.
 */
#undef DEBUG
using System;
using PowerSTAT.Languages;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	public class PrintObjectDate: PrintObject
	{
		private const string m_strText = "Date Report Created";
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Default placement puts the top-left corner at (100,150), with a size of 240 by 60
		/// pixels.
		/// </summary>
		public PrintObjectDate()
		{
			InitializeComponent();

			Location = new System.Drawing.Point (100,150);
			Size = new Size(240,60);
		}


		/// <summary>
		/// InitializeComponent runs first, so the caller's point and size are applied on top of
		/// whatever it sets.
		/// </summary>
		public PrintObjectDate(Point ptLocation, Size szSize)
		{
			InitializeComponent();

			Location = ptLocation;
			Size = szSize;
		}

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
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] { this.menuItem1 });
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = Strings.Delete;
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// PrintObjectDate
			// 
			this.BackColor = System.Drawing.Color.Gainsboro;
			this.ContextMenu = this.contextMenu1;
			this.Name = "PrintObjectDate";
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PrintObjectDate_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PrintObjectDate_MouseMove);

		}
		#endregion

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			Remove();		
		}

		public override string Type()
		{
			return("Date");
		}

		private void PrintObjectDate_MouseMove(object sender, 
			System.Windows.Forms.MouseEventArgs e)
		{
			// X must fall strictly inside the last five pixels, so only the four rightmost columns
			// count: for Right = 240, X from 236 to 239 shows the diagonal resize cursor. The
			// cursor is reassigned only when it differs from the current one.
			if (e.X < ClientRectangle.Right && e.X > ClientRectangle.Right-5)
			{
				if (Cursor != Cursors.SizeNWSE)
					Cursor = Cursors.SizeNWSE;
				return;
			}
			if (Cursor != Cursors.Hand)
				Cursor=Cursors.Hand;
		}

		private void PrintObjectDate_Paint(object sender, 
			System.Windows.Forms.PaintEventArgs e)
		{
			float fFontSize = (float)0.2;

			if ( PrintObject.m_bResizeObject == false )
			{
				// The font grows from 0.2 in steps of 0.2 until the caption overflows the client
				// area. It then steps back by 0.1, and the height is set to the overflowing
				// measurement, truncated. For example, if the caption fits at 9.8 but not at 10.0,
				// the font ends near 9.9 and the height is the one measured at 10.0.
				while (true)		
				{
					SizeF szText = e.Graphics.MeasureString(m_strText, 
						new Font("Arial", fFontSize));		
					if ( szText.Width > ClientRectangle.Width ||
						szText.Height > ClientRectangle.Height )
					{
						fFontSize -= (float)(0.1);
						Size = new Size (ClientRectangle.Width, 
							(int)(szText.Height));
						break;
					}
					else
						fFontSize += (float)(0.2);
				}

				if ( fFontSize > 0 )
					e.Graphics.DrawString(m_strText, new Font("Arial", fFontSize), 
						Brushes.Black, ClientRectangle);

				// The outline is inset by one pixel so the whole pen stroke stays inside the
				// client area.
				Rectangle oRect = ClientRectangle;
				oRect.Inflate(new Size(-1,-1));
				

				if ( m_bGotFocus == true )
					e.Graphics.DrawRectangle(new Pen(Color.Blue), oRect);
			}
		}
	}
}
