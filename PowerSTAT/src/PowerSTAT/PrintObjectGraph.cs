/*
 * Draws a placeholder box for a graph on a print layout, built on PrintObject and its shared
 * flags. The paint handler shows a centered, localized "Graph" label and a blue focus border. It
 * draws nothing while the base class reports a resize in progress. Mouse movement switches the
 * cursor between a resize arrow near the right edge and a hand elsewhere, and a context menu item
 * deletes the object through the base class.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using PowerSTAT;
using PowerSTAT.Languages;

namespace PowerSTAT
{
	public class PrintObjectGraph : PrintObject
	{
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.ComponentModel.IContainer components;

		public PrintObjectGraph()
		{
			InitializeComponent();
			// This overrides the 150 x 130 size that InitializeComponent has just applied.
			this.Location = new Point(50,50);
			this.Size = new Size(200,50);
		}

		public PrintObjectGraph(Point ptLocation, Size szSize)
		{
			InitializeComponent();
			this.Location = ptLocation;
			this.Size = szSize;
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

		private void InitializeComponent()
		{
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[]{ this.menuItem1});

			this.menuItem1.Index = 0;
			this.menuItem1.Text = Strings.Delete;
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);

			this.BackColor = System.Drawing.Color.LightGreen;
			this.ContextMenu = this.contextMenu1;
			this.Name = "PrintObjectGraph";
			this.Size = new System.Drawing.Size(150, 130);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PrintObjectGraph_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PrintObjectGraph_MouseMove);
		}

		private void PrintObjectGraph_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            float emSize = 10f;

            // m_bResizeObject and m_bGotFocus are inherited state set by the base class.
            if(!m_bResizeObject)
            {
                StringFormat sf = new StringFormat();
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                e.Graphics.DrawString(Strings.Graph, new Font("Arial", emSize), Brushes.Black, this.ClientRectangle, sf);

                Rectangle rect = new Rectangle();
                rect = this.ClientRectangle;
                // Shrinking by one pixel on every side keeps the focus border inside the client
                // area.
                rect.Inflate(new Size(-1,-1));
                if (m_bGotFocus)
                    e.Graphics.DrawRectangle(new Pen(Color.Blue), rect);
            }
		}

		private void PrintObjectGraph_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only X is tested, so the resize strip runs the full height; with a width of 150, X
			// from 146 to 149 gives the resize cursor.
			if ((e.X < this.ClientRectangle.Right) && (e.X > (this.ClientRectangle.Right - 5))) 
			{
				if (this.Cursor != System.Windows.Forms.Cursors.SizeNWSE)
					this.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
			} 
			else 
			{
				if (this.Cursor != System.Windows.Forms.Cursors.Hand)
					this.Cursor = System.Windows.Forms.Cursors.Hand;		
			}
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			base.Remove();
		}

		/// <summary>
		/// Returns the same localized label that the paint handler draws.
		/// </summary>
		public override String Type()
		{
			return Strings.Graph;
		}
	}
}
