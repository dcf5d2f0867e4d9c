/*
 * Shows a small pop-up panel of text with a red border. Setting DrawText reads a font size from
 * the current user's registry, measures the text at that size and resizes the control to fit. The
 * paint handler draws the border and the text. Any mouse movement over the panel hides it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

namespace PowerSTAT
{
	public class PointInformation : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components = null;
		private int m_iFontSize = 8;
		private String m_strText;

		public PointInformation()
		{
			// This call is required by the Windows.Forms Form Designer.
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

		private void InitializeComponent()
		{
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Name = "PointInformation";
			this.Size = new System.Drawing.Size(128, 80);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.PointInformation_Paint);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PointInformation_MouseMove);
		}

		public String DrawText
		{
			set
			{
				m_strText = value;
				RegistryKey key;
				try
				{
					key = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL\\Info");
					// GetValue falls back to 8 when the value is absent; if anything here throws,
					// the message is shown and the previous font size stays in effect.
					m_iFontSize = Convert.ToInt32(key.GetValue("FontSize",8));				
					key.Close();
				}
				catch(Exception e)
				{
					MessageBox.Show(e.Message);
				}

				Font font1;
				Graphics g;
				SizeF strSize;

				font1 = new Font("Microsoft Sans Serif", m_iFontSize);
				g = this.CreateGraphics();
				strSize = g.MeasureString(m_strText, font1);
				font1.Dispose();
				g.Dispose();
				Size sz = new Size();
				// Adds 15 pixels to each rounded-up dimension, e.g. a measured 100.2 x 13.4
				// becomes 116 x 29, leaving room for the text's 8-pixel offset and the border
				// drawn in paint.
				sz.Width = (int) ((Math.Ceiling(strSize.Width)) + 15);
				sz.Height = (int) (Math.Ceiling(strSize.Height)) + 15;
				this.Size = sz;
			}
		}

		private void PointInformation_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try
			{
				e.Graphics.DrawRectangle(new Pen(Color.Red), 1, 1, 
					e.ClipRectangle.Width - 2, 
					e.ClipRectangle.Height - 2 );
				e.Graphics.DrawString(m_strText,
					new Font("Microsoft Sans Serif", m_iFontSize),
					new SolidBrush(Color.Black), 
					new PointF(8,8));	
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void PointInformation_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// The panel disappears as soon as the pointer moves over it.
			this.Hide();
		}
	}
}
