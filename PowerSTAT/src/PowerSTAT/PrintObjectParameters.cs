/*
 * Draws a print-layout block that shows the localized Parameters label centered on a MistyRose
 * background, with a blue frame when m_bGotFocus is set; while m_bResizeObject is set the handler
 * skips both. Moving the mouse over the rightmost strip shows a diagonal resize cursor, and a hand
 * cursor elsewhere. The single context-menu item removes the block through Remove. m_strType,
 * m_bResizeObject and m_bGotFocus come from PrintObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace PowerSTAT
{
	/// <summary>
	/// Summary description for PrintObjectParameters.
	/// </summary>
	public class 	PrintObjectParameters : PowerSTAT.PrintObject
	{
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.ComponentModel.IContainer components = null;

		public PrintObjectParameters()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			
			this.Location = new System.Drawing.Point(50,50);
			// Runs after InitializeComponent, so it replaces the designer's 150x130 size.
			this.Size = new Size(200,50);
			// Only this constructor sets m_strType.
			m_strType = Languages.Strings.Parameters;
		}
		public PrintObjectParameters( System.Drawing.Point ptLocation, System.Drawing.Size szSize )
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			this.Location = ptLocation;
			this.Size = szSize;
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

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = Languages.Strings.Delete;
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// PrintObjectParameters
			// 
			this.BackColor = System.Drawing.Color.MistyRose;
			this.ContextMenu = this.contextMenu1;
			this.Name = "PrintObjectParameters";
			this.Size = new System.Drawing.Size(150, 130);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PrintObjectParameters_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PrintObjectParameters_MouseMove);

		}
		#endregion
		
		private void PrintObjectParameters_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			float nTextFontSize = 10;
			if( !m_bResizeObject )
			{
				StringFormat sfTextBox = new StringFormat();
				sfTextBox.LineAlignment = StringAlignment.Center;
				sfTextBox.Alignment = StringAlignment.Center;
				e.Graphics.DrawString(Languages.Strings.Parameters,
									  new Font("Arial",nTextFontSize),
									  System.Drawing.Brushes.Black,
						  			  (RectangleF)this.ClientRectangle,
					  				  sfTextBox);

				Rectangle rectObject = this.ClientRectangle;
				// Shrinking by one pixel per side keeps the frame's right and bottom edges inside
				// the client area, because DrawRectangle draws one pixel past width and height.
				rectObject.Inflate(new Size(-1,-1));
				if( m_bGotFocus )
					e.Graphics.DrawRectangle(new Pen(Color.Blue),
											 rectObject);
			}
		}

		private void PrintObjectParameters_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only X is tested, so the whole right strip qualifies; with Right at 150, X from 146
			// to 149 matches.
			if(e.X < this.ClientRectangle.Right && e.X > (this.ClientRectangle.Right - 5))
			{
				if(Cursor != System.Windows.Forms.Cursors.SizeNWSE)
					Cursor = System.Windows.Forms.Cursors.SizeNWSE;
			}
			else
			{
				if(Cursor != System.Windows.Forms.Cursors.Hand)
					Cursor = System.Windows.Forms.Cursors.Hand;
			}
		}
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			this.Remove();
		}
		public override string Type()
		{
			return Languages.Strings.Parameters;
		}
	}
}
