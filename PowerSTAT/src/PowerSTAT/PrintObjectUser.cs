/*
 * A light-blue printable box that shows the fixed text "Acquired by: User Name", scaled to fill
 * the box. Painting grows an Arial font in steps until the text no longer fits, draws it slightly
 * smaller, and resizes the box to the text's height; a focus border is added when m_bGotFocus is
 * set. The mouse cursor marks a thin strip at the right edge for resizing, and a Delete context
 * menu item calls Remove.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace PowerSTAT
{
    public class PrintObjectUser : PrintObject
    {
        System.ComponentModel.IContainer components;
        private const string m_strText = "Acquired by: User Name";
        private ContextMenu contextMenu1;
        private MenuItem menuItem1;

        #region Constructor/Destructor

        public PrintObjectUser()
        {
            this.InitializeComponent();
            // Set after InitializeComponent, so this position and the 240×60 size replace the
            // designer's 150×130.
            this.Location = new Point(100, 150);
            this.Size = new Size(240, 60);
        }

        public PrintObjectUser(Point ptLocation, Size szSize)
        {
            this.InitializeComponent();
            this.Location = ptLocation;
            this.Size = szSize;
        }

        #endregion Constructor/Destructor

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.contextMenu1 = new ContextMenu();
            this.menuItem1 = new MenuItem();
            this.contextMenu1.MenuItems.AddRange(new MenuItem[] { menuItem1 });
            this.menuItem1.Index = 0;
            this.menuItem1.Text = Languages.Strings.Delete;
            this.menuItem1.Click += new EventHandler(this.menuItem1_Click);
            this.BackColor = Color.LightBlue;
            this.ContextMenu = contextMenu1;
            this.Name = "PrintObjectUser";
            this.Size = new System.Drawing.Size(150, 130);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PrintObjectUser_Paint);
            this.MouseMove += new MouseEventHandler(this.PrintObjectUser_MouseMove);
        }

        #region Event Handlers

        private void PrintObjectUser_Paint(object sender, PaintEventArgs e)
        {
            float fltSize = 20.0F / 100.0F; // this is the same as 20% in PSTAT32
            // Text is drawn only while m_bResizeObject, a flag held by the base class, is false.
            if (!m_bResizeObject)
            {
                SizeF SizeOfString;

                // Each pass measures the text; while it fits, the size grows by 0.2, and the first
                // size that overflows the width or height is cut back by 0.1. If the text fits at
                // 8.0 but not at 8.2, it is drawn at 8.1, and the box takes the measured height at
                // 8.2 while keeping its client width.
                while (true)
                {
                    SizeOfString = e.Graphics.MeasureString(m_strText, new Font("Arial", fltSize));
                    if ((SizeOfString.Width > ClientRectangle.Width) || (SizeOfString.Height > ClientRectangle.Height))
                    {
                        fltSize -= 0.1F;
                        this.Size = new Size(ClientRectangle.Width, (int)SizeOfString.Height);
                        break;
                    }
                    else
                        fltSize += 20.0F / 100.0F;
                }
                // always make sure we have a font size that works
                if (fltSize > 0)
                    e.Graphics.DrawString(m_strText, new Font("Arial", fltSize), Brushes.Black, ClientRectangle);
                Rectangle rRect = ClientRectangle;
                // Inflating by -1 pulls every side in by one pixel, so the focus border is drawn
                // inside the client area.
                rRect.Inflate(new Size(-1, -1));
                if (m_bGotFocus)
                    e.Graphics.DrawRectangle(new Pen(Color.Blue), rRect);
            }
        }

        #region mouse events

        private void PrintObjectUser_MouseMove(object sender, MouseEventArgs e)
        {
            // Within the last 5 pixels left of the right edge (with Right = 240, X from 236 to
            // 239) the cursor becomes a diagonal resize arrow; anywhere else it is a hand. The
            // cursor is only reassigned when it differs from the wanted one.
            if (e.X < ClientRectangle.Right)
            {
                if (e.X > ClientRectangle.Right - 5)
                {
                    if (Cursor != Cursors.SizeNWSE)
                        Cursor = Cursors.SizeNWSE;
                }
                else
                {
                    if (Cursor != Cursors.Hand)
                        Cursor = Cursors.Hand;
                }
            }
            else
            {
                if (Cursor != Cursors.Hand)
                    Cursor = Cursors.Hand;
            }
        }

        #endregion

        void menuItem1_Click(object sender, EventArgs e)
        {
            // Removal itself is done by the base class's Remove.
            Remove();
        }

        #endregion

        public override string Type()
        {
            // Kind tag this print object reports through the PrintObject override.
            return "User";
        }
    }
}
