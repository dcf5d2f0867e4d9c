/*
 * Base user control for items on a print layout, which the user drags inside its parent with the
 * left mouse button, or resizes if the pointer shows the diagonal resize cursor when pressed.
 * MouseDown records the grab point and chooses move or resize, MouseMove applies it on each
 * left-button move, and MouseUp ends the resize. Subclasses override Type and Save to persist
 * themselves and call Remove to delete themselves.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace PowerSTAT
{
	public class PrintObject : System.Windows.Forms.UserControl
	{
		public delegate void RemoveEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Static, so one set of handlers serves every instance; Remove raises it with the control
		/// being removed.
		/// </summary>
		public static event RemoveEventHandler RemoveItem = null;
		private System.ComponentModel.Container components = null;

		protected bool m_bGotFocus = false;
		private int m_iXOffset = 0;
		private int m_iYOffset = 0;
		/// <summary>
		/// Static: MouseDown on any instance sets it and MouseUp clears it, and derived Paint code
		/// reads it, so it reflects a resize on any print object.
		/// </summary>
		protected static bool m_bResizeObject = false;
		Rectangle m_rcCurrentObject;
		protected string m_strType = "";


		public PrintObject()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
            this.Cursor = Cursors.Hand;
            // 
            // PrintObject
            // 
            this.Name = "PrintObject";
            this.Load += new System.EventHandler(this.PrintObject_Load);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PrintObject_MouseUp);
            this.MouseEnter += new System.EventHandler(this.PrintObject_MouseEnter);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PrintObject_MouseMove);
            this.MouseLeave += new System.EventHandler(this.PrintObject_MouseLeave);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PrintObject_MouseDown);

		}
		#endregion


		protected virtual void Remove()
		{
			if (RemoveItem != null)
			{
				RemoveItem(this, new PrintObjectArguments(this));
			}
			// Runs after the event, so handlers see the control before it is disposed.
			Dispose(true);
		}


		private void PrintObject_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{

			if (e.Button == MouseButtons.Left)
			{
				if (m_bResizeObject == true)
				{
					Point ptNew = System.Windows.Forms.Cursor.Position;
					ptNew = this.PointToClient(ptNew);
					// The size becomes the cursor's position in this control's client coordinates,
					// and converting the rectangle back to client space keeps that size, so a
					// cursor at (120,40) makes the control 120x40.
					m_rcCurrentObject.Width = ptNew.X;
					m_rcCurrentObject.Height = ptNew.Y;
					Rectangle rcNew  = this.RectangleToClient(m_rcCurrentObject);
					
					this.Size = new Size(rcNew.Width, rcNew.Height);
				}
				else
				{
					// move the control around by mouse
					int x = System.Windows.Forms.Cursor.Position.X;
					int y = System.Windows.Forms.Cursor.Position.Y;
					Point ptScreenStart = this.Parent.PointToClient(new Point(x,y));
					Point ptNew = ptScreenStart;
					// Subtracting the grab offset keeps the grabbed point under the cursor:
					// pressed at (10,5) with the cursor at (200,100) in the parent gives location
					// (190,95).
					ptNew.X -= m_iXOffset;
					ptNew.Y -= m_iYOffset;
					if (ptNew.X < 0) ptNew.X = 0;
					if (ptNew.Y < 0) ptNew.Y = 0;
					// Only the size of this rectangle is used, and it equals the parent's client
					// size, so the control stays fully within the parent.
					Rectangle rcClient = this.RectangleToClient(this.Parent.ClientRectangle);
					if ((ptNew.X + this.ClientRectangle.Width) > rcClient.Width)
					{
						ptNew.X = rcClient.Width - this.ClientRectangle.Width;
					}
					if ((ptNew.Y + this.ClientRectangle.Height) > rcClient.Height)
					{
						ptNew.Y = rcClient.Height - this.ClientRectangle.Height;
					}
					this.Location = ptNew;
					System.Windows.Forms.Cursor.Position = this.Parent.PointToScreen(ptScreenStart);
				}
				this.Parent.Invalidate(true);
			}
		}

		private void PrintObject_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_iXOffset = e.X;
			m_iYOffset = e.Y;
			// Cursor.Current is the resize cursor only when a subclass set it, as PrintObjectText
			// does near its right edge; otherwise the press starts a move.
			if (Cursor.Current == Cursors.SizeNWSE)
			{
				m_rcCurrentObject = this.RectangleToScreen(this.ClientRectangle);
				m_bResizeObject = true;
			}

		}

        private void PrintObject_Load(object sender, EventArgs e)
        {
            BringToFront();
        }
		private void PrintObject_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			m_bGotFocus = true;
			m_bResizeObject = false;
			this.Parent.Invalidate(true);
		}


		private void PrintObject_MouseEnter(object sender, System.EventArgs e)
		{
			m_bGotFocus = true;
            BringToFront();
			this.Invalidate();
		}

		private void PrintObject_MouseLeave(object sender, System.EventArgs e)
		{
            m_bGotFocus = false;
			this.Invalidate();
		}

		public virtual string Type()
		{
			return "Not Defined";
		}

		public virtual void Save(PARFile2 PARFile)
		{
			// Writes position, size and the Type name; a subclass that stores more must override
			// this.
			PARFile.SetKeyValue("XLocation", this.Location.X.ToString());
			PARFile.SetKeyValue("YLocation", this.Location.Y.ToString());
			PARFile.SetKeyValue("Width", this.Size.Width.ToString());
			PARFile.SetKeyValue("Height", this.Size.Height.ToString());
			PARFile.SetKeyValue("Type", Type());
		}
	}

}
