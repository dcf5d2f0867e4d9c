using System;
using System.Windows.Forms;

namespace PowerSTAT
{
	/// <summary>
	/// Measures the open circuit potential with the cell off; later steps set "vs OC" refer to
	/// it. The step has no settings.
	/// </summary>
	public class ActionUIMeasureOC : ActionUI
	{
		private System.Windows.Forms.Label label1;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ActionUIMeasureOC(Device _Device, string strParentNode, PARFile2 PARFile) : base(_Device,null,strParentNode,PARFile)
		{
			InitializeComponent();
			LocalLanguageSupport();

			ActionId = VersaStatCommonDefinitions.ACTIONID.MEASUREOC;
		}

		private void LocalLanguageSupport()
		{
			label1.Text = PowerSTAT.Languages.Strings.OpenCircuitMeasuredWithCellOFF;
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
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(300, 17);
            this.label1.TabIndex = 16;
            this.label1.Text = "Open Circuit Measured with Cell OFF";
            // 
            // ActionUIMeasureOC
            // 
            this.Controls.Add(this.label1);
            this.Name = "ActionUIMeasureOC";
            this.ResumeLayout(false);

		}
		#endregion

		public override void AdjustChildWindowsHeight()
		{
			// Nothing to fit: the step has no property list.
		}

		public override string ActionScript
		{
			get
			{
				return "MEASROC()";
			}
		}

		public override bool AcqInProgress
		{
			set
			{
				if (!value && PowerSTAT.Administration.CanModifyProperties() == true)
					this.Enabled = true;
				else
					this.Enabled = false;
			}
		}

		public override string ActionName
		{
			get
			{
				return "Measure Open Circuit";
			}
		}

		public override int GetNumberOfInternalSegments()
		{
			return 0;
		}

		public override string GetParameters()
		{
			return ActionName + ":" + "\n";
		}

		public override void SaveToFile(int iIndex, PARFile2 PARFile)
		{
			try
			{
				// Selecting a section that does not exist throws. It is then created and selected.
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			catch(System.Exception)
			{
				PARFile.Add("Action"+iIndex.ToString());
				PARFile.Tag = "Action" + iIndex.ToString();
			}
			PARFile.SetKeyValue("Name", ActionName);
			PARFile.SetKeyValue("ParentNode", m_strParentNode);
		}
	}
}
