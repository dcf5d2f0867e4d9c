/*
 * Hosts the docked experiment-properties window: a tree of experiment steps on the left and the
 * selected step's ActionUI panel on the right, backed by the ordered list alActions, whose first
 * entry is treated as the Common step. AddNewAction appends steps to the list and redraws the tree
 * from each step's ParentNode name. Toolbar moves, removals and cut/copy/paste edit the tree
 * first; RebuildListFromTree then rewrites the list in tree preorder. GetSequence turns that order
 * into the instrument script, and SaveToFile numbers it as Action0, Action1 and so on. Limit
 * changes, security changes and run state arrive through events and public calls that enable, lock
 * or highlight steps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using WeifenLuo.WinFormsUI.Docking;
using PowerSTAT.Languages;
using MultiSelectTreeview;
using System.Linq;

namespace PowerSTAT
{
    /// <summary>
    /// Derives from the WeifenLuo DockContent, so the window lives inside a DockPanel. That is why
    /// the help pane can be docked beside it through this.Pane.
    /// </summary>
    public class DataBrowser : DockContent
    {
        public delegate void SetBoosterEnableDelegate(bool bEnable);
        /// <summary>
        /// Signature used by Device_LimitsChanged to marshal UpdateLimits onto the UI thread
        /// through BeginInvoke.
        /// </summary>
        public delegate void UpdateLimitsDelegate(VersaStatLimits.Limits limits);
        /// <summary>
        /// The Win32 CS_NOCLOSE class style. The CreateParams override ORs it into the window class
        /// so the window menu's Close item is disabled.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;

        #region Data
        /// <summary>
        /// Steps in execution order, with Common at index 0. AddNewAction appends to the end, while
        /// every tree edit clears and refills it in tree preorder through RebuildListFromTree.
        /// Indexes into this list are the StepNum values written by GetNestedLoopRecursive and the
        /// step numbers that HighlightExperimentStepNumber takes.
        /// </summary>
        private ArrayList alActions = new ArrayList();
        private MultiSelectTreeview.MultiSelectTreeview treeView1;
        private Label label2;
        private ImageList imageList1;
        private Label lblActionName;
        private ToolBar toolBar1;
        private ToolBarButton toolBarButton1;
        private ToolBarButton toolBarButton2;
        private IContainer components;
        /// <summary>
        /// Latest limits. They are handed to each newly built action and replaced by UpdateLimits
        /// when the device reports a change.
        /// </summary>
        private VersaStatLimits.Limits m_Limits;
        /// <summary>
        /// Scratch result of the parent search in BuildTree and SearchRecursive. If a search finds
        /// nothing, it keeps whatever an earlier search stored.
        /// </summary>
        private TreeNode tnParent;
        private ToolBarButton tbbAdvanced;
        /// <summary>
        /// Name being searched for by SearchRecursive. BuildTree sets it to the current action's
        /// ParentNode before each search.
        /// </summary>
        private string strParentNodeToFind;
        private ToolBarButton toolBarButton5;
        private ToolBarButton toolBarButton6;
        private Device m_Device;
        /// <summary>
        /// Loaded from the LockPropertiesToData registry value by LockProperties. When set, steps
        /// stay read-only once any data point has been moved to the PC.
        /// </summary>
        private bool m_bPropertiesLocked = false;
        /// <summary>
        /// Static, so every DataBrowser shares one value. BuildTree overwrites it on each build,
        /// and HighlightExperimentStepNumber uses it to restore un-highlighted nodes.
        /// </summary>
        private static Color DefaultTreeNodeBackColor;
        /// <summary>
        /// Docked help pane, created at the end of each constructor. AfterSelect points it at the
        /// selected action's picture, and Dispose closes it.
        /// </summary>
        private DataBrowserHelp HelpWindow { get; set; }
        private ContextMenuStrip actionsContextMenuStrip;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolBarButton tbbCopy;
        private ToolBarButton tbbCut;
        private ToolBarButton tbbPaste;
        private ToolBarButton tbbExpandAll;
        private ToolBarButton tbbCollapseAll;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolBarButton tbbHelp;
        /// <summary>
        /// Tree node currently painted SpringGreen for the real-time step, or null. It is kept so
        /// the next call can restore that node's colour.
        /// </summary>
        private TreeNode PrevExpStepNumRealTimeTreeNode;
        /// <summary>
        /// Tree node currently painted Yellow for the data-transfer step, or null.
        /// </summary>
        private TreeNode PrevExpStepNumDataTransferTreeNode;
        /// <summary>
        /// Copy bucket, keyed by action, valued by the tree node selected at the time.
        /// PerformPasteOperation duplicates these nodes and anything under them.
        /// </summary>
        private Dictionary<ActionUI, TreeNode> copiedNodesBucket = new Dictionary<ActionUI, TreeNode>();
        /// <summary>
        /// Cut bucket. PerformPasteOperation moves these nodes under the paste target and then
        /// removes the originals.
        /// </summary>
        private Dictionary<ActionUI, TreeNode> cutNodesBucket = new Dictionary<ActionUI, TreeNode>();


        #endregion

        #region Constructor/Destructor
        /// <summary>
        /// Builds an experiment holding only the Common step. The tree itself is drawn later in
        /// DataBrowser_Load, once the tree view has a window handle.
        /// </summary>
        public DataBrowser(Device device)
        {
            InitializeComponent();
            LocalLanguageSupport();
            m_Device = device;
            // This limits snapshot goes to the Common action built below; later changes arrive
            // through Device_LimitsChanged.
            m_Limits = m_Device.Limits;
            // We need to know when the m_Limits have changed,
            // so that we can update our properties window.
            //
            m_Device.LimitsChanged += Device_LimitsChanged;
            // CreateSubKey opens the key, or creates it if it is missing. The Advanced toggle
            // therefore defaults to pushed when no value has been stored.
            RegistryKey BRILAVELReg = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
            tbbAdvanced.Pushed = Convert.ToBoolean(BRILAVELReg.GetValue("DisplayAdvancedExperimentProperties", true));
            BRILAVELReg.Close();

            // Add our "common" step
            //
            alActions.Add(new ActionUICommon(m_Device, m_Limits, "Common", m_Device.Experiment.PARFile));
            // Created after the actions so that AfterSelect, which fires once the tree is built,
            // finds a help pane to update.
            HelpWindow = new DataBrowserHelp();
        }

        /// <summary>
        /// Rebuilds the steps from a file. Action0 goes through the three-argument AddNewAction,
        /// then Action1, Action2 and so on until reading a missing tag throws. The empty catch ends
        /// the read there; a later step that fails to load is left out and the read goes on.
        /// </summary>
        public DataBrowser(string strFilePath, Device device, PARFile2 PARFile)
        {
            // Same setup as the other constructor: designer controls, localized texts, device
            // limits subscription and the Advanced toggle from the registry.
            InitializeComponent();
            LocalLanguageSupport();
            m_Device = device;
            m_Limits = m_Device.Limits;
            m_Device.LimitsChanged += Device_LimitsChanged;
            RegistryKey BRILAVELReg = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
            tbbAdvanced.Pushed = Convert.ToBoolean(BRILAVELReg.GetValue("DisplayAdvancedExperimentProperties", true));
            BRILAVELReg.Close();

            // Read the actions from the file until there are no more
            //
            try
            {
                // Action0 is the first step stored in the file. It goes through the dialog-aware
                // AddNewAction overload, which picks its parent from the tree selection; no node
                // is selected while constructing, so the parent is Common.
                string strActionTag = "Action0";
                PARFile.Tag = strActionTag;
                // If Action0 is missing, GetKeyValue or the Tag assignment throws, and the outer
                // catch skips all further reading.
                AddNewAction(PARFile.GetKeyValue("Name"), strActionTag, PARFile);
                int i = 1;
                while (true)
                {
                    strActionTag = "Action" + i;
                    PARFile.Tag = strActionTag;
                    string strActionName = PARFile.GetKeyValue("Name");
                    // The shorter stored name "Linear Polarization" is mapped to the exact name
                    // that the five-argument AddNewAction dispatches on; otherwise no step would
                    // be created for it.
                    if (strActionName == "Linear Polarization")
                    {
                        strActionName = "Linear Polarization Resistance (LPR)";
                    }
                    try
                    {
                        // Each later step keeps the ParentNode name stored in the file, so loop
                        // membership is restored as saved. Zero is passed for the loop/flag
                        // argument.
                        AddNewAction(strActionName, strActionTag, PARFile.GetKeyValue("ParentNode"), 0, PARFile);
                    }
                    catch (Exception)
                    {
                    }
                    i++;
                }
            }
            catch (Exception)
            {
            }
            // Lets each loaded action refresh its own displayed properties once the whole list
            // exists.
            UpdateProperties();
            HelpWindow = new DataBrowserHelp();
        }

        /// <summary>
        /// Fans out to every action in list order; the two constructors and a successful Insert
        /// call it.
        /// </summary>
        public void UpdateProperties()
        {
            foreach (ActionUI aui in alActions)
            {
                aui.UpdateProperties();
            }
        }

        /// <summary>
        /// Runs on the UI thread only. It keeps the new limits for steps added later and pushes
        /// them into every existing step.
        /// </summary>
        private void UpdateLimits(VersaStatLimits.Limits limits)
        {
            m_Limits = limits;
            foreach (ActionUI action in alActions)
            {
                action.UpdateLimits(limits);
            }
        }

        /// <summary>
        /// The device may raise LimitsChanged from a non-UI thread. In that case BeginInvoke queues
        /// UpdateLimits on the UI thread without waiting; otherwise it runs at once.
        /// </summary>
        public void Device_LimitsChanged(object sender, VersaStatLimits.Limits limits)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new UpdateLimitsDelegate(this.UpdateLimits), new object[] { limits });
            }
            else
            {
                UpdateLimits(limits);
            }
        }

        /// <summary>
        /// Overwrites the designer's English texts with the localized ones for the label, the
        /// Insert, Up, Down, Remove and Advanced buttons, and the window title.
        /// </summary>
        private void LocalLanguageSupport()
        {
            label2.Text = Languages.Strings.ActionsToBePerformed;
            toolBarButton1.Text = Languages.Strings.Insert;
            toolBarButton1.ToolTipText = Languages.Strings.InsertANewActionIntoTheCurrentExperiment;
            toolBarButton5.Text = Languages.Strings.Up;
            toolBarButton6.Text = Languages.Strings.Down;
            toolBarButton2.Text = Languages.Strings.Remove;
            toolBarButton2.ToolTipText = Languages.Strings.RemoveTheSelectedAction;
            tbbAdvanced.Text = Languages.Strings.Advanced;
            tbbAdvanced.ToolTipText = Languages.Strings.ToggleStandardAdvancedOptions;
            this.Text = Languages.Strings.ExperimentProperties;
	}

        /// <summary>
        /// Disposes the designer components and the base form first. It then detaches and closes
        /// the help pane and unhooks the two event handlers, so neither the security service nor
        /// the device keeps calling into a disposed window.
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
            base.Dispose(disposing);
            if (HelpWindow != null)
            {
                // Clearing DockPanel takes the help pane out of the dock layout before it is
                // closed and disposed.
                HelpWindow.DockPanel = null;
                HelpWindow.Close();
                HelpWindow.Dispose();
            }
            // Pairs with the subscription made in DataBrowser_Load.
            Administration.SecurityChanged -= SecurityChanged;
            m_Device.LimitsChanged -= Device_LimitsChanged;
        }

        /// <summary>
        /// Builds the designer layout. The ImageIndex of each toolbar button doubles as its id in
        /// toolBar1_ButtonClick: 0 Insert, 1 Up, 2 Down, 3 Remove, 4 Advanced, 5 Help, 6 Copy, 7
        /// Cut, 8 Paste, 9 Collapse All, 10 Expand All. The AddRange order makes Buttons[0] to
        /// Buttons[3] the Insert, Up, Down and Remove buttons, which other methods enable by
        /// position. Up, Down and Remove start disabled. The tree's context menu sends Cut, Copy
        /// and Paste to the same bucket logic as the toolbar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DataBrowser));
            this.imageList1 = new ImageList(this.components);
            this.label2 = new Label();
            this.lblActionName = new Label();
            this.toolBar1 = new ToolBar();
            this.toolBarButton1 = new ToolBarButton();
            this.toolBarButton5 = new ToolBarButton();
            this.toolBarButton6 = new ToolBarButton();
            this.toolBarButton2 = new ToolBarButton();
            this.tbbCut = new ToolBarButton();
            this.tbbCopy = new ToolBarButton();
            this.tbbPaste = new ToolBarButton();
            this.tbbExpandAll = new ToolBarButton();
            this.tbbCollapseAll = new ToolBarButton();
            this.tbbHelp = new ToolBarButton();
            this.tbbAdvanced = new ToolBarButton();
            this.actionsContextMenuStrip = new ContextMenuStrip(this.components);
            this.cutToolStripMenuItem = new ToolStripMenuItem();
            this.copyToolStripMenuItem = new ToolStripMenuItem();
            this.pasteToolStripMenuItem = new ToolStripMenuItem();
            this.treeView1 = new MultiSelectTreeview.MultiSelectTreeview();
            this.actionsContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.White;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            this.imageList1.Images.SetKeyName(2, "");
            this.imageList1.Images.SetKeyName(3, "");
            this.imageList1.Images.SetKeyName(4, "");
            this.imageList1.Images.SetKeyName(5, "V3_Help_24.png");
            this.imageList1.Images.SetKeyName(6, "Copy24X24.png");
            this.imageList1.Images.SetKeyName(7, "Cut24X24.png");
            this.imageList1.Images.SetKeyName(8, "Paste24X24.png");
            this.imageList1.Images.SetKeyName(9, "collapse24X24.png");
            this.imageList1.Images.SetKeyName(10, "Expand24X24.png");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.FlatStyle = FlatStyle.System;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(4, 53);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(147, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Actions to be Performed:";
            // 
            // lblActionName
            // 
            this.lblActionName.AutoSize = true;
            this.lblActionName.FlatStyle = FlatStyle.System;
            this.lblActionName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblActionName.Location = new System.Drawing.Point(224, 53);
            this.lblActionName.Name = "lblActionName";
            this.lblActionName.Size = new System.Drawing.Size(179, 13);
            this.lblActionName.TabIndex = 10;
            this.lblActionName.Text = "Properties for \"Action Name\" :";
            // 
            // toolBar1
            // 
            this.toolBar1.Appearance = ToolBarAppearance.Flat;
            this.toolBar1.AutoSize = false;
            this.toolBar1.BorderStyle = BorderStyle.FixedSingle;
            this.toolBar1.Buttons.AddRange(new ToolBarButton[] {
            this.toolBarButton1,
            this.toolBarButton5,
            this.toolBarButton6,
            this.toolBarButton2,
            this.tbbCut,
            this.tbbCopy,
            this.tbbPaste,
            this.tbbExpandAll,
            this.tbbCollapseAll,
            this.tbbHelp,
            this.tbbAdvanced});
            this.toolBar1.ButtonSize = new System.Drawing.Size(24, 24);
            this.toolBar1.Divider = false;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(872, 50);
            this.toolBar1.TabIndex = 11;
            this.toolBar1.ButtonClick += new ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = 0;
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Text = "Insert";
            this.toolBarButton1.ToolTipText = "Insert a new action into the current Experiment";
            // 
            // toolBarButton5
            // 
            this.toolBarButton5.Enabled = false;
            this.toolBarButton5.ImageIndex = 1;
            this.toolBarButton5.Name = "toolBarButton5";
            this.toolBarButton5.Text = "Up";
            // 
            // toolBarButton6
            // 
            this.toolBarButton6.Enabled = false;
            this.toolBarButton6.ImageIndex = 2;
            this.toolBarButton6.Name = "toolBarButton6";
            this.toolBarButton6.Text = "Down";
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.Enabled = false;
            this.toolBarButton2.ImageIndex = 3;
            this.toolBarButton2.Name = "toolBarButton2";
            this.toolBarButton2.Text = "Remove";
            this.toolBarButton2.ToolTipText = "Remove the selected action from the current Experiment";
            // 
            // tbbCut
            // 
            this.tbbCut.ImageIndex = 7;
            this.tbbCut.Name = "tbbCut";
            this.tbbCut.Text = "Cut";
            // 
            // tbbCopy
            // 
            this.tbbCopy.ImageIndex = 6;
            this.tbbCopy.Name = "tbbCopy";
            this.tbbCopy.Text = "Copy";
            // 
            // tbbPaste
            // 
            this.tbbPaste.ImageIndex = 8;
            this.tbbPaste.Name = "tbbPaste";
            this.tbbPaste.Text = "Paste";
            // 
            // tbbExpandAll
            // 
            this.tbbExpandAll.ImageIndex = 10;
            this.tbbExpandAll.Name = "tbbExpandAll";
            this.tbbExpandAll.Text = "Expand All";
            // 
            // tbbCollapseAll
            // 
            this.tbbCollapseAll.ImageIndex = 9;
            this.tbbCollapseAll.Name = "tbbCollapseAll";
            this.tbbCollapseAll.Text = "Collapse All";
            // 
            // tbbHelp
            // 
            this.tbbHelp.ImageIndex = 5;
            this.tbbHelp.Name = "toolBarButton3";
            this.tbbHelp.Style = ToolBarButtonStyle.ToggleButton;
            this.tbbHelp.Text = "Help";
            this.tbbHelp.ToolTipText = "Show Help";
            // 
            // tbbAdvanced
            // 
            this.tbbAdvanced.ImageIndex = 4;
            this.tbbAdvanced.Name = "tbbAdvanced";
            this.tbbAdvanced.Style = ToolBarButtonStyle.ToggleButton;
            this.tbbAdvanced.Text = "Advanced";
            this.tbbAdvanced.ToolTipText = "Show Advanced Options";
            // 
            // actionsContextMenuStrip
            // 
            this.actionsContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.cutToolStripMenuItem,
            this.copyToolStripMenuItem,
            this.pasteToolStripMenuItem});
            this.actionsContextMenuStrip.Name = "actionsContextMenuStrip";
            this.actionsContextMenuStrip.Size = new System.Drawing.Size(103, 70);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cutToolStripMenuItem.Image")));
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.cutToolStripMenuItem.Text = "Cut";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("copyToolStripMenuItem.Image")));
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("pasteToolStripMenuItem.Image")));
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(102, 22);
            this.pasteToolStripMenuItem.Text = "Paste";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // treeView1
            // 
            this.treeView1.AllowDrop = true;
            this.treeView1.ContextMenuStrip = this.actionsContextMenuStrip;
            this.treeView1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeView1.FullRowSelect = true;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(3, 69);
            this.treeView1.Name = "treeView1";
            this.treeView1.RestrictedNodeText = "Common";
            this.treeView1.SelectedNodes = ((List<TreeNode>)(resources.GetObject("treeView1.SelectedNodes")));
            this.treeView1.ShowNodeToolTips = true;
            this.treeView1.ShowRootLines = false;
            this.treeView1.Size = new System.Drawing.Size(217, 360);
            this.treeView1.TabIndex = 3;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // DataBrowser
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(872, 427);
            this.ControlBox = false;
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.lblActionName);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.label2);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.Document;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "DataBrowser";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Experiment Properties";
            this.TransparencyKey = System.Drawing.Color.Transparent;
            this.Load += new System.EventHandler(this.DataBrowser_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DataBrowser_FormClosing);
            this.actionsContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Returns the live list itself, so callers see later edits and any change they make
        /// affects this window.
        /// </summary>
        public ArrayList Actions
        {
            get { return alActions; }
        }

        #region GetProperties, GetSequence
        /// <summary>
        /// Concatenates each step's GetParameters text in list order, with no separator added
        /// between steps.
        /// </summary>
        public string GetProperties()
        {
            string str = "";
            foreach (ActionUI aui in alActions)
            {
                str += aui.GetParameters();
            }
            return str;
        }

        /// <summary>
        /// Collects every RRDE step in list order; an experiment without RRDE steps gives an empty
        /// list.
        /// </summary>
        public List<ActionUIRRDE> GetAllRRDE()
        {
            List<ActionUIRRDE> rrdes = new List<ActionUIRRDE>();
            foreach (ActionUI aui in alActions)
            {
                if (aui is ActionUIRRDE)
                {
                    rrdes.Add(aui as ActionUIRRDE);
                }
            }
            return rrdes;
        }

        /// <summary>
        /// Returns the first RRDE step whose RRDEInfo.UniqueId equals rrdeId, after asking it to
        /// refresh that info. If none matches, it returns null.
        /// </summary>
        public ActionUIRRDE GetRRDE(string rrdeId)
        {
            ActionUIRRDE rrde = null;
            foreach (ActionUI aui in alActions)
            {
                if (aui is ActionUIRRDE)
                {
                    rrde = aui as ActionUIRRDE;
                    // The compared UniqueId is read before UpdateRRDEInfo runs, so the match uses
                    // the info as it stood.
                    if (rrde != null && rrde.RRDEInfo.UniqueId == rrdeId)
                    {
                        rrde.UpdateRRDEInfo();
                        break;
                    }
                    else
                    {
                        // Reset so that a non-matching RRDE step is not returned when the loop
                        // runs out.
                        rrde = null;
                    }
                }
            }
            return rrde;
        }

        /// <summary>
        /// Returns an empty string when the experiment may start, or the first error found. The
        /// checks are each step's own CanStart, membership of each step name in the device's
        /// allowed list, PMC booster restrictions, matching disk and ring potentiostats across RRDE
        /// steps, and that the list does not end on a loop. Having only Common overrides any other
        /// message.
        /// </summary>
        public string CanStart()
        {
            string strError = "";
            // Allowed step names per device family. Slots 0 to 2 of each list can be overwritten
            // below, so names placed there only count when that overwrite does not happen.
            string[] basicActions = {"",	"",	"3. Unsupported Pstat/Gstat Hardware.",	"Common",	"Open Circuit",	"Linear Scan Voltammetry",	"Cyclic Voltammetry",	"Cyclic Voltammetry (Multiple Cycles)",	"Chronoamperometry",	"RRDE"};
            string[] scannerActions = {"1. Not Connected to an Instrument.",	"2. Not Connected to a Data Acquisition Computer.",	"3. Unsupported Pstat/Gstat Hardware.",	"Common",	"Open Circuit",	"Linear Scan Voltammetry",	"Cyclic Voltammetry",	"Cyclic Voltammetry (Multiple Cycles)",	"Staircase Linear Scan Voltammetry",	"Staircase Cyclic Voltammetry",	"Staircase Cyclic Voltammetry (Multiple Cycles)",	"Multi-Vertex Scan",	"Chronoamperometry",	"Chronopotentiometry",	"Chronocoulometry",	"Recurrent Potential Pulses",	"Recurrent Galvanic Pulses",	"Fast Potential Pulses",	"Fast Galvanic Pulses",	"Square Wave Voltammetry",	"Differential Pulse Voltammetry",	"Normal Pulse Voltammetry",	"Reverse Normal Pulse Voltammetry",	"Condition",	"Deposition",	"Equilibration",	"Purge",	"iR Determination",	"Loop",	"Time Delay",	"Message Prompt",	"Measure Open Circuit",	"Auxiliary Interface",	"Run External Application",	"DAC Control",	"EMail",	"Auto Current Range Setup",	"Display Message",	"RRDE"};
            string[] corrosionActions = {"", "", "3. Unsupported Pstat/Gstat Hardware.", "Common",	"Open Circuit",	"Corrosion Open Circuit",	"Linear Polarization Resistance (LPR)",	"Tafel",	"Potentiodynamic",	"Cyclic Polarization",	"Potentiostatic",	"Galvanic Corrosion",	"Galvanostatic",	"Galvanodynamic",	"ZRA",	"EN",	"Split LPR", "Galvanic Control LPR", "Condition",	"Deposition",	"Equilibration",	"Purge",	"iR Determination",	"Loop",	"Time Delay",	"Message Prompt",	"Measure Open Circuit",	"Auxiliary Interface",	"Run External Application",	"DAC Control",	"EMail",	"Auto Current Range Setup",	"Display Message",	"RRDE"};
            string[] eischActions = {"Potentiostatic EIS",	"Galvanostatic EIS",	"Mott-Schottky",	"Common",	"Open Circuit",	"Linear Scan Voltammetry",	"Cyclic Voltammetry",	"Cyclic Voltammetry (Multiple Cycles)",	"Staircase Linear Scan Voltammetry",	"Staircase Cyclic Voltammetry",	"Staircase Cyclic Voltammetry (Multiple Cycles)",	"Multi-Vertex Scan",	"Chronoamperometry",	"Chronopotentiometry",	"Chronocoulometry",	"Recurrent Potential Pulses",	"Recurrent Galvanic Pulses",	"Fast Potential Pulses",	"Fast Galvanic Pulses",	"Square Wave Voltammetry",	"Differential Pulse Voltammetry",	"Normal Pulse Voltammetry",	"Reverse Normal Pulse Voltammetry",	"Corrosion Open Circuit",	"Linear Polarization Resistance (LPR)",	"Tafel",	"Potentiodynamic",	"Cyclic Polarization",	"Potentiostatic",	"Galvanic Corrosion",	"Galvanostatic",	"Galvanodynamic",	"ZRA",	"EN",	"Split LPR", "Galvanic Control LPR", "Condition",	"Deposition",	"Equilibration",	"Purge",	"iR Determination",	"Loop",	"Time Delay",	"Message Prompt",	"Measure Open Circuit",	"Auxiliary Interface",	"Run External Application",	"DAC Control",	"EMail",	"Auto Current Range Setup",	"Display Message",	"RRDE"};
            string[] battActions = {"",	"",	"3. Unsupported Pstat/Gstat Hardware.",	"Common",	"Open Circuit",	"Linear Scan Voltammetry",	"Cyclic Voltammetry",	"Cyclic Voltammetry (Multiple Cycles)",	"Staircase Linear Scan Voltammetry",	"Staircase Cyclic Voltammetry",	"Staircase Cyclic Voltammetry (Multiple Cycles)",	"Multi-Vertex Scan",	"Chronoamperometry",	"Chronopotentiometry",	"Chronocoulometry",	"Recurrent Potential Pulses",	"Recurrent Galvanic Pulses",	"Fast Potential Pulses",	"Fast Galvanic Pulses",	"Square Wave Voltammetry",	"Differential Pulse Voltammetry",	"Normal Pulse Voltammetry",	"Reverse Normal Pulse Voltammetry",	"Energy Open Circuit",	"Constant Potential",	"Constant Current",	"Constant Power",	"Constant Resistance",	"Current CCDPL",	"Power CCD",	"Resistance CCD",	"Charge-Discharge",	"CC-CV",	"GITT",	"PITT",	"Condition",	"Deposition",	"Equilibration",	"Purge",	"iR Determination",	"Loop",	"Time Delay",	"Message Prompt",	"Measure Open Circuit",	"Auxiliary Interface",	"Run External Application",	"DAC Control",	"EMail",	"Auto Current Range Setup",	"Display Message",	"RRDE"};
            string[] battCorrosionActions = {"",	"",	"",	"Common",	"Open Circuit",	"Linear Scan Voltammetry",	"Cyclic Voltammetry",	"Cyclic Voltammetry (Multiple Cycles)",	"Staircase Linear Scan Voltammetry",	"Staircase Cyclic Voltammetry",	"Staircase Cyclic Voltammetry (Multiple Cycles)",	"Multi-Vertex Scan",	"Chronoamperometry",	"Chronopotentiometry",	"Chronocoulometry",	"Recurrent Potential Pulses",	"Recurrent Galvanic Pulses",	"Fast Potential Pulses",	"Fast Galvanic Pulses",	"Square Wave Voltammetry",	"Differential Pulse Voltammetry",	"Normal Pulse Voltammetry",	"Reverse Normal Pulse Voltammetry",	"Corrosion Open Circuit",	"Linear Polarization Resistance (LPR)",	"Tafel",	"Potentiodynamic",	"Cyclic Polarization",	"Potentiostatic",	"Galvanic Corrosion",	"Galvanostatic",	"Galvanodynamic",	"ZRA",	"EN",	"Split LPR", "Galvanic Control LPR", "Energy Open Circuit",	"Constant Potential",	"Constant Current",	"Constant Power",	"Constant Resistance",	"Current CCDPL",	"Power CCD",	"Resistance CCD",	"Charge-Discharge",	"CC-CV",	"GITT",	"PITT",	"Condition",	"Deposition",	"Equilibration",	"Purge",	"iR Determination",	"Loop",	"Time Delay",	"Message Prompt",	"Measure Open Circuit",	"Auxiliary Interface",	"Run External Application",	"DAC Control",	"EMail",	"Auto Current Range Setup",	"Display Message",	"RRDE"};
            string[] gpesActions = {"",	"",	"3. Unsupported Pstat/Gstat Hardware.",	"Common",	"Open Circuit",	"Linear Scan Voltammetry",	"Cyclic Voltammetry",	"Cyclic Voltammetry (Multiple Cycles)",	"Staircase Linear Scan Voltammetry",	"Staircase Cyclic Voltammetry",	"Staircase Cyclic Voltammetry (Multiple Cycles)",	"Multi-Vertex Scan",	"Chronoamperometry",	"Chronopotentiometry",	"Chronocoulometry",	"Recurrent Potential Pulses",	"Recurrent Galvanic Pulses",	"Corrosion Open Circuit",	"Linear Polarization Resistance (LPR)",	"Tafel",	"Potentiodynamic",	"Cyclic Polarization",	"Potentiostatic",	"Galvanic Corrosion",	"Galvanostatic",	"Galvanodynamic",	"ZRA",	"EN",	"Split LPR", "Galvanic Control LPR", "Energy Open Circuit",	"Constant Potential",	"Constant Current",	"Constant Power",	"Constant Resistance",	"Current CCDPL",	"Power CCD",	"Resistance CCD",	"Charge-Discharge",	"CC-CV",	"GITT",	"PITT",	"Loop",	"Measure Open Circuit",	"Run External Application",	"EMail"};

            // Default list for a device that matches no capability bit. The checks that follow
            // take PMC200 first, then the first set bit in the order 2, 4, 8, 4096, 8192.
            string[] usedActions = basicActions;
            // With no device, only the final count check runs, so any list with at least two steps
            // passes.
            if (m_Device != null)
            {
                if (m_Device.PMC200)
                {
                    usedActions = gpesActions;
                }
                else if ((m_Device.Capabilities & 2u) != 0u)
                {
                    usedActions = scannerActions;
                }
                else if ((m_Device.Capabilities & 4u) != 0u)
                {
                    usedActions = corrosionActions;
                }
                else if ((m_Device.Capabilities & 8u) != 0u)
                {
                    usedActions = eischActions;
                }
                else if ((m_Device.Capabilities & 4096u) != 0u)
                {
                    usedActions = battActions;
                }
                else if ((m_Device.Capabilities & 8192u) != 0u)
                {
                    usedActions = battCorrosionActions;
                }
                // Bit 16 is tested independently of the choice above. It writes the three EIS
                // names into slots 0 to 2 of whichever list was picked, so those names become
                // allowed; the arrays are rebuilt on every call, so this does not carry over.
                if ((m_Device.Capabilities & 16u) != 0u)
                {
                    usedActions[0] = "Potentiostatic EIS";
                    usedActions[1] = "Galvanostatic EIS";
                    usedActions[2] = "Mott-Schottky";
                }
                string strActionName = "";
                string diskPotSlNo = null;
                string ringPotSlNo = null;

                // Steps are checked in order, and the first failure stops the scan with strError
                // set; a step's own CanStart fills strError through its out parameter.
                foreach (ActionUI aui in alActions)
                {
                    if (!aui.CanStart(out strError))
                        break;

                    strActionName = aui.ActionName;
                    // Loop steps are named "Loop #n", so they are folded to the bare "Loop" entry
                    // found in the allowed lists.
                    if(strActionName.StartsWith("Loop"))
                    {
                        strActionName = "Loop";
                    }
                    bool bFoundAction = false;
                    foreach(string strAction in usedActions)
                    {
                        if(strAction == strActionName)
                        {
                            bFoundAction = true;
                            break;
                        }
                    }

                    // A step whose name is absent from the chosen list blocks the start; for
                    // example a "Tafel" step on a device that selected scannerActions.
                    if (!bFoundAction)
                    {
                        strError = Strings.OneOrMoreOfTheActions;
                        break;
                    }

                    // With a PMC booster defined, Auxiliary Interface and Purge steps are refused
                    // even when the device list allows them.
                    if (m_Device.DefinedBoosterInfo != null && m_Device.DefinedBoosterInfo.BoosterType == eBoosterType.PMC)
                    {
                        if (strActionName == "Auxiliary Interface")
                        {
                            strError = "Auxiliary Interface action cannot be used when a PMC booster is Active";
                            break;
                        }
                        if (strActionName == "Purge")
                        {
                            strError = "Purge action cannot be used when a PMC booster is Active";
                            break;
                        }
                    }

                    // The first RRDE step records its disk and ring serial numbers. Each later
                    // RRDE step must carry the same pair; for example disk A/ring B followed by
                    // disk A/ring C fails.
                    if (aui is ActionUIRRDE)
                    {
                        string dSlNo = (aui as ActionUIRRDE).RRDEInfo.DiskPot.SerialNumber;
                        string rSlNo = (aui as ActionUIRRDE).RRDEInfo.RingPot.SerialNumber;
                        if (diskPotSlNo != null && ringPotSlNo != null)
                        {
                            if (dSlNo != diskPotSlNo || rSlNo != ringPotSlNo)
                            {
                                strError = "Ring and Disk Potentiostats selection is not same for all RRDE actions";
                                break;
                            }
                        }
                        diskPotSlNo = dSlNo;
                        ringPotSlNo = rSlNo;
                    }
                }

                // strActionName still holds the last step examined. Because a loop's children
                // follow it in the list, a loop in the last position has no steps inside it; this
                // is only reported when nothing else failed.
                if (string.IsNullOrEmpty(strError) && strActionName == "Loop")
                {
                    strError = Strings.LoopActionMustContainAtLeastOneAction;
                }
            }
            // Only the Common step present, or an empty list, replaces any earlier message with
            // the no-action error.
            if (alActions.Count < 2)
            {
                strError = Strings.UnableToRunExperimentBecauseNoAction;
            }
            return strError;
        }

        /// <summary>
        /// Decides whether a step may be preceded by an open-circuit measurement. Common, any name
        /// containing "Loop", and the listed preparation and non-measuring steps are excluded by
        /// exact name match; every other name is accepted.
        /// </summary>
        private bool IsActionValidForRemeasureOCPerAction(string ActionStr)
        {
            string[] IgnoreActionInscripts = { "Condition", "Deposition", "Equilibration", "Purge", "iR Determination" };
            string[] NonMeasureActionInscripts = { "Time Delay", "Message Prompt", "Measure Open Circuit", "Auxiliary Interface", "Run External Application", 
                                                   "DAC Control", "EMail", "Auto Current Range Setup", "Display Message" };
            if (ActionStr == "Common")
                return false;
            if (ActionStr.Contains("Loop"))
                return false;
            foreach (string STR in IgnoreActionInscripts)
                if (ActionStr == STR)
                    return false;
            foreach (string STR in NonMeasureActionInscripts)
                if (ActionStr == STR)
                    return false;

            return true;
        }

        /// <summary>
        /// Returns the step's script, prefixed with "MEASROC()" when the device experiment's Common
        /// step has RemeasureOCPerAction set to "Yes" and the step qualifies.
        /// GetNestedLoopRecursive uses it so loop bodies and plain steps get the prefix alike.
        /// </summary>
        private string GetActionScript(ActionUI Aui)
        {
            string ActionScript = "";
            // Actions[0] of the device experiment's properties is cast to ActionUICommon; a first
            // entry of any other type throws here.
            if (((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).RemeasureOCPerAction == "Yes" && IsActionValidForRemeasureOCPerAction(Aui.ActionName))
            {
                ActionScript = "MEASROC()";
            }

            ActionScript += Aui.ActionScript;
            return ActionScript;
        }


        /// <summary>
        /// Repeats the condition of GetActionScript so loop-back counting can add one script part
        /// for each prefixed step.
        /// </summary>
        private bool DoesGetActionScriptAddMeasureOCAction(ActionUI Aui)
        {
            if (((ActionUICommon)m_Device.Experiment.Properties.Actions[0]).RemeasureOCPerAction == "Yes" && IsActionValidForRemeasureOCPerAction(Aui.ActionName))
                return true;
            return false;
        }

        /// <summary>
        /// Appends the script for the step at iIndex and advances iIndex past it, including a
        /// loop's whole body. It returns how many script parts that body holds. Example: list
        /// [Common, Loop #1, A, B, C] with A and B under Loop #1, A having 2 parts and B 1, and no
        /// remeasure. Starting at 1, it writes A as StepNum[2] and B as StepNum[3], stops at C,
        /// sets the loop-back amount to 3, appends the loop's script after its body, and leaves
        /// iIndex at 4.
        /// </summary>
        private int GetNestedLoopRecursive(ArrayList al, ref int iIndex, ref string strSeq)
        {
            ActionUI aui = (ActionUI)al[iIndex];
            int iLoopBackAmount = 0;
            if (aui.ActionName.StartsWith("Loop"))
            {
                iIndex++;	// Skip loop because it is already written to strSeq
                // When the loop is the last entry, this index is past the end and throws.
                // GetNestedLoop turns that into an empty sequence.
                ActionUI auiChild = (ActionUI)al[iIndex];
                // Children are the consecutive entries whose ParentNode equals this loop's name,
                // which holds because the list is in tree preorder.
                while (auiChild != null && auiChild.ParentNode == aui.ActionName)
                {
                    // A nested loop child adds its own parts here, and the recursive call below
                    // adds the size of its body; a plain child's recursive call adds 0.
                    iLoopBackAmount += auiChild.GetNumberOfInternalScriptParts();
                    if (DoesGetActionScriptAddMeasureOCAction(auiChild))
                        iLoopBackAmount++;
                    iLoopBackAmount += GetNestedLoopRecursive(al, ref iIndex, ref strSeq);

                    if (iIndex < al.Count)
                    {
                        auiChild = (ActionUI)al[iIndex];
                    }
                    else
                    {
                        auiChild = null;
                    }
                }
                ((ActionUILoop)aui).SetLoopBackAmount(iLoopBackAmount);
                // The loop's script is written after its body, and it gets no StepNum or ActionId
                // prefix.
                strSeq += GetActionScript(aui);
            }
            else
            {
                // StepNum carries the list index. It is the same number that
                // HighlightExperimentStepNumber later receives to colour the running step.
                strSeq += "StepNum[" + iIndex.ToString() + "]";                     // Store the current action number in the sequence.
                // ToString("d") writes the ActionId enum as its numeric value rather than its
                // name.
                strSeq += "ActionId[" + ((Enum)aui.ActionId).ToString("d") + "]";   // Store the current action id in the sequence.
                strSeq += GetActionScript(aui);
                iIndex++;
            }
            return iLoopBackAmount;
        }

        /// <summary>
        /// Walks the whole list into one script. Common is written first, without the remeasure
        /// prefix, then each top-level entry in turn through GetNestedLoopRecursive. Any exception,
        /// such as an empty trailing loop or a first action that is not an ActionUICommon, yields
        /// an empty string.
        /// </summary>
        private string GetNestedLoop(ArrayList al)
        {
            string strSeq = "";
            try
            {
                int iIndex = 0;
                // The first action should be the common action.  Skip it.
                ActionUI aui = (ActionUI)al[iIndex];
                // If the first entry is not named Common, nothing is skipped and the recursion
                // starts at index 0.
                if (aui.ActionName == "Common")
                {
                    strSeq += "StepNum[" + iIndex.ToString() + "]";                     // Store the current action number in the sequence.
                    strSeq += "ActionId[" + ((Enum)aui.ActionId).ToString("d") + "]";   // Store the current action id in the sequence.
                    strSeq += aui.ActionScript;
                    iIndex++;
                }


                while (iIndex < al.Count)
                {
                    GetNestedLoopRecursive(al, ref iIndex, ref strSeq);
                }
            }
            catch (Exception)
            {
                strSeq = "";
            }
            return strSeq;
        }

        public string AdditionalSequence { get; set; }
        /// <summary>
        /// Builds the full script sent for a run. Normally it comes from the nested-loop walk. When
        /// AdditionalSequence is set, Common's script is followed by that text instead of the
        /// steps. An empty result is treated as invalid: the user sees an error box and receives
        /// the empty string.
        /// </summary>
        public string GetSequence()
        {
            string strSeq = "";
            try
            {
                if (AdditionalSequence == null)
                {
                    foreach (ActionUI aui in alActions)
                    {
                        strSeq += aui.ActionScript;	// Send every step in the script
                    }
                    strSeq = "";
                    strSeq = this.GetNestedLoop(alActions);
                }
                else
                {
                    // Only Common's script is taken from the list here; all other steps are
                    // replaced by the supplied text.
                    strSeq = ((ActionUI)alActions[0]).ActionScript + AdditionalSequence;
                }
                if (strSeq == "")
                    throw new Exception();
                // Pad the script with a space when its length is even.
                //
                if ((strSeq.Length % 2) == 0)
                    strSeq += " ";
            }
            catch (Exception)
            {
                // Reached both for the empty-sequence throw above and for any exception from the
                // scripts; the returned value is then whatever strSeq held.
                MessageBox.Show(Strings.ActionSequenceIsInvalid, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            return strSeq;
        }
        #endregion

        /// <summary>
        /// Locks every step and the Insert, Up, Down and Remove buttons while running, and unlocks
        /// them on stop. On stop it also clears both highlights by passing -1.
        /// </summary>
        public void ExperimentRunning(bool bRunning)
        {
            // When properties are locked to data, stopping leaves the steps locked; LockProperties
            // decides when to unlock them.
            if (m_bPropertiesLocked && !bRunning)    // Are we locked and have stopped running?
                return;
            // Locked/Unlocked actions
            try
            {
                foreach (ActionUI aui in alActions)
                {
                    aui.AcqInProgress = bRunning;
                }
            }
            catch (Exception)
            {
            }
            // Buttons[0] to Buttons[3] are Insert, Up, Down and Remove, in the order given in
            // InitializeComponent.
            toolBar1.Buttons[0].Enabled = !bRunning;        // Locked/Unlocked Toolbar items
            toolBar1.Buttons[1].Enabled = !bRunning;
            toolBar1.Buttons[2].Enabled = !bRunning;
            toolBar1.Buttons[3].Enabled = !bRunning;

            if (!bRunning)
                HighlightExperimentStepNumber(-1, -1);
        }

        /// <summary>
        /// Rereads LockPropertiesToData from the registry, defaulting to false. With locking off,
        /// or with no points transferred yet, steps and the four edit buttons are unlocked. With
        /// locking on and at least one point transferred, they are locked.
        /// </summary>
        public void LockProperties()
        {
            RegistryKey BRILAVELReg = Registry.CurrentUser.CreateSubKey("Software\\PAR\\BRILAVEL");
            m_bPropertiesLocked = Convert.ToBoolean(BRILAVELReg.GetValue("LockPropertiesToData", false));
            BRILAVELReg.Close();
            // Are properties locked?
            if (m_bPropertiesLocked)
            {
                // If no data yet, unlock properties
                //
                if (m_Device.Data.NumPointsTransferredToPc2() < 1)
                {
                    // Locked/Unlocked actions
                    try
                    {
                        foreach (ActionUI aui in alActions)
                        {
                            aui.AcqInProgress = false;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    toolBar1.Buttons[0].Enabled = true;        // Unlocked Toolbar items
                    toolBar1.Buttons[1].Enabled = true;
                    toolBar1.Buttons[2].Enabled = true;
                    toolBar1.Buttons[3].Enabled = true;
                }
                else
                {
                    // Locked/Unlocked actions
                    try
                    {
                        foreach (ActionUI aui in alActions)
                        {
                            aui.AcqInProgress = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    toolBar1.Buttons[0].Enabled = false;        // Locked Toolbar items
                    toolBar1.Buttons[1].Enabled = false;
                    toolBar1.Buttons[2].Enabled = false;
                    toolBar1.Buttons[3].Enabled = false;
                }
            }
            else
            {
                // Locked/Unlocked actions
                try
                {
                    foreach (ActionUI aui in alActions)
                    {
                        aui.AcqInProgress = false;
                    }
                }
                catch (Exception)
                {
                }
                toolBar1.Buttons[0].Enabled = true;        // Unlocked Toolbar items
                toolBar1.Buttons[1].Enabled = true;
                toolBar1.Buttons[2].Enabled = true;
                toolBar1.Buttons[3].Enabled = true;
            }
        }

        /// <summary>
        /// Titles the window with the experiment's start time when one exists; otherwise it uses
        /// the plain title. GetStartDateTime is called a second time for the text.
        /// </summary>
        public void SetAcqDateTime()
        {
            string zStart = m_Device.Experiment.GetStartDateTime();
            // Was an Acquistion done yet?
            if(zStart != "")
                this.Text = "Experiment Properties - Data Acquired " + m_Device.Experiment.GetStartDateTime();
            else
                this.Text = "Experiment Properties";
        }

        /// <summary>
        /// Points the file at its Experiment section and refreshes the title. A missing section or
        /// any other failure is ignored silently.
        /// </summary>
        public void LoadFromFile(PARFile2 PARFile)
        {
            try
            {
                PARFile.Tag = "Experiment";
                SetAcqDateTime();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes the experiment back: it makes sure an Experiment section exists, deletes the
        /// stored Action1, Action2 and so on, then saves each step under its list position. Common
        /// is saved as 0.
        /// </summary>
        public void SaveToFile(PARFile2 PARFile)
        {
            try
            {
                // Setting Tag throws when the section is absent. In that case the section is added
                // and selected; any failure there is ignored too.
                try
                {
                    PARFile.Tag = "Experiment";
                }
                catch (Exception)
                {   // No experiment section, add one
                    PARFile.Add("Experiment");
                    PARFile.Tag = "Experiment";
                }
            }
            catch (Exception)
            {
            }

            int i;
            // Now delete all of the exiting actions in this experment file
            //
            try
            {
                // Deletion starts at Action1 and stops at the first tag that is missing. Action0
                // is not removed here, and the loop below passes 0 to Common's SaveToFile.
                i = 1;
                while (true)
                {
                    PARFile.Tag = "Action" + i.ToString();
                    PARFile.Remove();
                    i++;
                }
            }
            catch (Exception)
            {
            }

            // The positions given here are consecutive from 0, which matches how both the file
            // constructor and Insert-from-file read tags until the first gap.
            int ActionNum = 0;
            foreach (ActionUI aui in alActions)
            {
                aui.SaveToFile(ActionNum, PARFile);
                ActionNum++;
            }
        }

        /// <summary>
        /// Paints the step being acquired in SpringGreen and the step whose data is being
        /// transferred in Yellow, restoring the previously painted nodes first. Any number of 0 or
        /// less clears that highlight. Example: (3, 2) paints step 2 yellow and step 3 green. Then
        /// (4, 3) restores step 2, paints step 3 yellow, leaves it yellow instead of restoring it
        /// as the old green node, and paints step 4 green. Any exception is ignored.
        /// </summary>
        public void HighlightExperimentStepNumber(int iStepNumberRealTime, int iStepNumberDataTransfer)
        {
            try
            {
                // Use DataStatus in ActionUICommon with ReceivedData to determint if to show the highlighting
                if ((iStepNumberDataTransfer <= 0) || (iStepNumberDataTransfer > alActions.Count))   // Turn off data transfer highlighting?
                {
                    // A node that is part of the multi-selection gets the selection colour back
                    // instead of the plain default.
                    if (PrevExpStepNumDataTransferTreeNode != null)
                    {
                        // if are selected nodes and the current data transfer node is one of the selected nodes
                        if (treeView1.SelectedNodes != null && treeView1.SelectedNodes.Contains(PrevExpStepNumDataTransferTreeNode))
                        {
                            PrevExpStepNumDataTransferTreeNode.BackColor = SystemColors.Highlight;
                        }
                        else
                        {
                            PrevExpStepNumDataTransferTreeNode.BackColor = DefaultTreeNodeBackColor;
                        }
                        PrevExpStepNumDataTransferTreeNode = null;
                    }
                }
                else // ...highlight data transfer
                {
                    if (PrevExpStepNumDataTransferTreeNode != null)      // Change the color of the previous highlighted item to it's original color
                    {
                        // if are selected nodes and the current data transfer node is one of the selected nodes
                        if (treeView1.SelectedNodes != null && treeView1.SelectedNodes.Contains(PrevExpStepNumDataTransferTreeNode))
                        {
                            PrevExpStepNumDataTransferTreeNode.BackColor = SystemColors.Highlight;
                        }
                        else
                        {
                            PrevExpStepNumDataTransferTreeNode.BackColor = DefaultTreeNodeBackColor;
                        }
                    }
                    // Step numbers index alActions directly, so 1 is the first step after Common;
                    // steps without a tree node are left unpainted.
                    if (((ActionUI)alActions[iStepNumberDataTransfer]).DataBrowserTreeNode != null)
                    {
                        ((ActionUI)alActions[iStepNumberDataTransfer]).DataBrowserTreeNode.BackColor = Color.Yellow;
                        PrevExpStepNumDataTransferTreeNode = ((ActionUI)alActions[iStepNumberDataTransfer]).DataBrowserTreeNode;
                    }
                }

                // Turn off real time highlighting?
                if ((iStepNumberRealTime <= 0) || (iStepNumberRealTime > alActions.Count))
                {
                    if (PrevExpStepNumRealTimeTreeNode != null)
                    {
                        // Restore previous color to normal
                        if (PrevExpStepNumRealTimeTreeNode != PrevExpStepNumDataTransferTreeNode)
                        {
                            // if are selected nodes and the current real time node is one of the selected nodes
                            if (treeView1.SelectedNodes != null && treeView1.SelectedNodes.Contains(PrevExpStepNumRealTimeTreeNode))
                            {
                                PrevExpStepNumRealTimeTreeNode.BackColor = SystemColors.Highlight;
                            }
                            else
                            {
                                PrevExpStepNumRealTimeTreeNode.BackColor = DefaultTreeNodeBackColor;
                            }
                        }
                        PrevExpStepNumRealTimeTreeNode = null;
                    }
                }
                else // ...highlight real time
                {
                    // Restore previous color to normal
                    if (PrevExpStepNumRealTimeTreeNode != null && PrevExpStepNumRealTimeTreeNode != PrevExpStepNumDataTransferTreeNode)
                    {
                        // if are selected nodes and the current real time node is one of the selected nodes
                        if (treeView1.SelectedNodes != null && treeView1.SelectedNodes.Contains(PrevExpStepNumRealTimeTreeNode))
                        {
                            PrevExpStepNumRealTimeTreeNode.BackColor = SystemColors.Highlight;
                        }
                        else
                        {
                            PrevExpStepNumRealTimeTreeNode.BackColor = DefaultTreeNodeBackColor;
                        }
                    }
                    // Painted after the data-transfer colour, so when both numbers name the same
                    // step it shows green.
                    if (((ActionUI)alActions[iStepNumberRealTime]).DataBrowserTreeNode != null)
                    {
                        ((ActionUI)alActions[iStepNumberRealTime]).DataBrowserTreeNode.BackColor = Color.SpringGreen;
                        PrevExpStepNumRealTimeTreeNode = ((ActionUI)alActions[iStepNumberRealTime]).DataBrowserTreeNode;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows the panel of the step behind the clicked node. It hides every panel, docks the
        /// matching one to the right of the tree, sets its enabled state from the run state, rights
        /// and lock, applies the Advanced toggle, updates the help picture, and enables Up, Down
        /// and Remove for non-Common steps.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                HideAllActions();
                foreach (ActionUI aui in alActions)
                {
                    // Nodes are matched to steps by reference through the Tag set in BuildTree or
                    // EachNode.
                    if (aui == (ActionUI)e.Node.Tag)
                    {
                        lblActionName.Text = Strings.PropertiesFor + " " + e.Node.Text;
                        // The panel starts one pixel right of the properties label, at x 224 + 1 =
                        // 225 with the designer layout, and at the tree's top edge.
                        aui.Location = new System.Drawing.Point(lblActionName.Location.X + 1, treeView1.Location.Y);
                        aui.Size = new System.Drawing.Size(583, treeView1.Height);
                        // Parenting the panel to this form places it beside the tree; BringToFront
                        // keeps it above other hidden panels.
                        aui.Parent = this;
                        aui.AdjustChildWindowsHeight();
                        aui.BringToFront();
                        // While acquiring, Enabled is left as ExperimentRunning set it.
                        if (m_Device.AcquisitionRunning == false)
                        {
                            if (Administration.CanModifyProperties())
                            {
                                if (m_bPropertiesLocked == false)
                                {
                                    aui.Enabled = true;
                                }
                                else if (m_Device.Data.NumPointsTransferredToPc2() < 1)
                                {
                                    aui.Enabled = true;
                                }
                                else
                                {
                                    aui.Enabled = false;
                                }
                            }
                            else
                            {
                                aui.Enabled = false;
                            }
                        }
                        // The current state of the Advanced toggle is applied to each panel as it
                        // is shown, so a toggle made while another step was selected still takes
                        // effect.
                        aui.Advanced(tbbAdvanced.Pushed);
                        if (HelpWindow != null)
                        {
                            HelpWindow.ShowImage(aui.ActionName);
                        }
                        aui.Show();
                        // Are we allowed to delete and move this Action?
                        if (e.Node.Text != "Common")
                        {
                            // Are properties locked?
                            if (m_bPropertiesLocked)
                            {
                                // Yes, enable the buttons only while there are no data points
                                if (m_Device.Data.NumPointsTransferredToPc2() < 1)
                                {
                                    toolBar1.Buttons[1].Enabled = true;
                                    toolBar1.Buttons[2].Enabled = true;
                                    toolBar1.Buttons[3].Enabled = true;
                                }
                            }
                            else
                            {
                                // Is an acquistion running?
                                if (m_Device.AcquisitionRunning == false)
                                {
                                    // No, enable all buttons
                                    toolBar1.Buttons[1].Enabled = true;
                                    toolBar1.Buttons[2].Enabled = true;
                                    toolBar1.Buttons[3].Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            toolBar1.Buttons[1].Enabled = false;
                            toolBar1.Buttons[2].Enabled = false;
                            toolBar1.Buttons[3].Enabled = false;
                        }
                        break;
                    }
                    else
                    {
                        lblActionName.Text = "Data something";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Adds CS_NOCLOSE to the window class on creation; DataBrowser_Load also hides the dock
        /// tab's close button.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= CP_NOCLOSE_BUTTON;
                return cp;
            }
        }

        /// <summary>
        /// Subscribes to security changes (undone in Dispose), sets the toolbar and title to match
        /// the user's rights, and builds the tree. By now the tree view has a handle, so this is
        /// the first BuildTree call that is not skipped.
        /// </summary>
        private void DataBrowser_Load(object sender, EventArgs e)
        {
            Administration.SecurityChanged += SecurityChanged;
            if (Administration.CanModifyProperties())
            {
                toolBar1.Enabled = true;
                this.Text = Strings.ExperimentProperties;
            }
            else
            {
                toolBar1.Enabled = false;
                this.Text = Strings.ExperimentPropertiesReadOnly;
            }
            BuildTree();
            this.CloseButtonVisible = false;
        }

        /// <summary>
        /// Recomputes the toolbar state and title for the new rights, then rebuilds the tree so
        /// AfterSelect reapplies each panel's enabled state.
        /// </summary>
        private void SecurityChanged(object sender, EventArgs e)
        {
            if (Administration.CanModifyProperties())
            {
                toolBar1.Enabled = true;
                this.Text = Strings.ExperimentProperties;
            }
            else
            {
                toolBar1.Enabled = false;
                this.Text = Strings.ExperimentPropertiesReadOnly;
            }
            BuildTree();
        }

        /// <summary>
        /// Hides every step's panel so only the one chosen in AfterSelect is visible.
        /// </summary>
        private void HideAllActions()
        {
            foreach (ActionUI aui in alActions)
            {
                aui.Hide();
            }
        }

        /// <summary>
        /// Depth-first search for a node whose text equals strParentNodeToFind; a match is stored
        /// in tnParent. The break only ends the current level, so the search goes on in later
        /// subtrees and the last match found wins.
        /// </summary>
        private void SearchRecursive(TreeNode treeNode)
        {
            foreach (TreeNode tn in treeNode.Nodes)
            {
                if (tn.Text == strParentNodeToFind)
                {
                    tnParent = tn;
                    break;
                }
                SearchRecursive(tn);
            }
        }

        /// <summary>
        /// Redraws the tree from alActions. Common is the root, and each other step is added under
        /// the node whose text equals its ParentNode. Each node's Tag and the step's
        /// DataBrowserTreeNode are linked both ways. Parents must come before their children in the
        /// list, which both appending and preorder rebuilding ensure. The last child of Common ends
        /// up selected.
        /// </summary>
        private void BuildTree()
        {
            try
            {
                // Is the window closing?
                if (!treeView1.IsHandleCreated)
                {
                    // Yes, don't do anything
                    return;
                }
                // Clearing drops every node, so highlight and bucket references to old nodes no
                // longer belong to this tree.
                treeView1.Nodes.Clear();
                TreeNode parentNode = treeView1.Nodes.Add("Common");
                parentNode.Tag = alActions[0];
                ((ActionUI)alActions[0]).DataBrowserTreeNode = parentNode;
                // The colour that a freshly made node reports, kept for restoring nodes after
                // highlighting.
                DefaultTreeNodeBackColor = parentNode.BackColor;
                foreach (ActionUI action in alActions)
                {
                    if (action.ActionName != "Common")
                    {
                        // Loop names are unique through GetNextLoopIndex, so a name search finds a
                        // single parent node.
                        strParentNodeToFind = action.ParentNode;
                        foreach (TreeNode tn in treeView1.Nodes)
                        {
                            if (tn.Text == strParentNodeToFind)
                            {
                                tnParent = tn;
                                break;
                            }
                            SearchRecursive(tn);
                        }
                        // If no node matched, tnParent still holds an earlier result, and the step
                        // is attached there.
                        TreeNode tnNew = tnParent.Nodes.Add(action.ActionName);
                        tnNew.Tag = action;
                        tnNew.ToolTipText = "Hold down the <Ctrl> / <Shift> key to select multiple nodes.";
                        action.DataBrowserTreeNode = tnNew;
                    }
                }
                // Selecting the node raises AfterSelect, which shows that step's panel.
                treeView1.ExpandAll();
                // Select the last thing
                treeView1.SelectedNode = treeView1.Nodes[0].LastNode;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Returns the graph-type array of the first step whose first entry is above 0, or an empty
        /// array if no step has one.
        /// </summary>
        public int[] GetDefaultGraphTypeIndex()
        {
            int[] iRtn = new int[0];
            // Loop through all of the actions
            foreach (ActionUI action in alActions)
            {
                // Does this action have a data set?
                if (action.DefaultGraphTypeIndex()[0] > 0)
                {  // Yes, return this action's graph type
                    iRtn = action.DefaultGraphTypeIndex();
                    break;
                }
            }
            return iRtn;
        }

        /// <summary>
        /// Returns one more than the largest n among steps named "Loop #n", or 1 when there is
        /// none. Example: "Loop #1" and "Loop #3" give 4. A name with more than one '#' is ignored,
        /// and a non-numeric n throws FormatException.
        /// </summary>
        private int GetNextLoopIndex()
        {
            int indx = 1;
            foreach (ActionUI action in alActions)
            {
                if (action.ActionName.StartsWith("Loop"))
                {
                    string[] st = action.ActionName.Split('#');
                    if (st.Length == 2)
                    {
                        if (Convert.ToInt32(st[1]) >= indx)
                            indx = Convert.ToInt32(st[1]) + 1;
                    }
                }
            }
            return indx;
        }

        /// <summary>
        /// Entry point used by Insert and by the file constructor for Action0. Composite names ask
        /// for counts in a dialog and expand into a numbered loop holding a fixed step pattern. Any
        /// other name is added alone, with "Loop" turned into "Loop #n". The parent comes from the
        /// tree selection: inside a selected loop, otherwise beside the selected step, or under
        /// Common when the root or nothing is selected.
        /// </summary>
        public void AddNewAction(string strActionName, string strFileTag, PARFile2 PARFile)
        {
            // Recurrent pulses: the dialog result is not checked, only its counts. NumLoops above
            // 0 creates a loop with that count holding NumPulses pulse steps; otherwise NumPulses
            // pulses are added straight under Common.
            if ((strActionName == "Recurrent Potential Pulses") || (strActionName == "Recurrent Galvanic Pulses"))
            {
                string loopNodeParent = "Common";
                RecurrentQuestions rp = new RecurrentQuestions();
                rp.ShowDialog((IWin32Window)this.MdiParent);
                {
                    if (rp.NumLoops > 0)
                    {
                        string strLoopTitle = "Loop #" + GetNextLoopIndex();
                        // A node without a parent is the Common root, so the new loop goes under
                        // Common.
                        if (treeView1.SelectedNode != null)
                        {
                            if (treeView1.SelectedNode.Parent != null)
                            {
                                if (treeView1.SelectedNode.Text.StartsWith("Loop"))
                                {
                                    loopNodeParent = treeView1.SelectedNode.Text;
                                }
                                else
                                {
                                    loopNodeParent = treeView1.SelectedNode.Parent.Text;
                                }
                            }
                        }
                        AddNewAction(strLoopTitle, strFileTag, loopNodeParent, rp.NumLoops, PARFile);
                        for (int i = 0; i < rp.NumPulses; i++)
                        {
                            AddNewAction(strActionName, strFileTag, strLoopTitle, 0, PARFile);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < rp.NumPulses; i++)
                        {
                            AddNewAction(strActionName, strFileTag, loopNodeParent, 0, PARFile);
                        }
                    }
                }
            }
            else if((strActionName == "Current CCDPL") || (strActionName == "Power CCD") || (strActionName == "Resistance CCD"))
            {
                string loopNodeParent = "Common";
                // The CCD patterns run only when the dialog returns OK; the new loop takes
                // NumCycles as its count.
                NumberOfCyclesForm loops = new NumberOfCyclesForm(strActionName);
                if (loops.ShowDialog((IWin32Window)this.MdiParent) == DialogResult.OK)
                {
                    string strLoopTitle = "Loop #" + GetNextLoopIndex();
                    if (treeView1.SelectedNode != null)
                    {
                        if (treeView1.SelectedNode.Parent != null)
                        {
                            if (treeView1.SelectedNode.Text.StartsWith("Loop"))
                            {
                                loopNodeParent = treeView1.SelectedNode.Text;
                            }
                            else
                            {
                                loopNodeParent = treeView1.SelectedNode.Parent.Text;
                            }
                        }
                    }
                    AddNewAction(strLoopTitle, strFileTag, loopNodeParent, loops.NumCycles, PARFile);
                    if (strActionName == "Current CCDPL")
                    {
                        AddNewAction ("Constant Current", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction("Constant Potential", strFileTag, strLoopTitle, 0, PARFile);
                        // Both Constant Potential steps in the Current CCDPL pattern are set to
                        // "vs Previous", taken as the last entry just appended.
                        ActionUIConstantPotential peui;
                        peui = alActions[alActions.Count - 1] as ActionUIConstantPotential;
                        if (peui != null)
                        {
                            peui.SetVoltsVersus("vs Previous");
                        }
                        AddNewAction ("Energy Open Circuit", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction("Constant Current", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction("Constant Potential", strFileTag, strLoopTitle, 0, PARFile);
                        peui = alActions[alActions.Count - 1] as ActionUIConstantPotential;
                        if (peui != null)
                        {
                            peui.SetVoltsVersus("vs Previous");
                        }
                        AddNewAction ("Energy Open Circuit", strFileTag, strLoopTitle, 0, PARFile);
                    }
                    else if (strActionName == "Power CCD")
                    {
                        AddNewAction ("Constant Power", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction ("Energy Open Circuit", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction ("Constant Current", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction ("Energy Open Circuit", strFileTag, strLoopTitle, 0, PARFile);
                    }
                    else if (strActionName == "Resistance CCD")
                    {
                        AddNewAction ("Constant Resistance", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction ("Energy Open Circuit", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction ("Constant Current", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction ("Energy Open Circuit", strFileTag, strLoopTitle, 0, PARFile);
                    }
                }
            }
            else if ((strActionName == "Charge-Discharge") || (strActionName == "PITT") || (strActionName == "GITT"))
            {
                String loopNodeParent = "Common";
                // Charge-Discharge, GITT and PITT take NumSteps from their dialog as the loop
                // count.
                NumberOfStepsForm loops = new NumberOfStepsForm(strActionName);
                if (loops.ShowDialog((IWin32Window)this.MdiParent) == DialogResult.OK)
                {
                    string strLoopTitle = "Loop #" + GetNextLoopIndex();
                    if (treeView1.SelectedNode != null)
                    {
                        if (treeView1.SelectedNode.Parent != null)
                        {
                            if (treeView1.SelectedNode.Text.StartsWith("Loop"))
                            {
                                    loopNodeParent = treeView1.SelectedNode.Text;
                            }
                            else
                            {
                                    loopNodeParent = treeView1.SelectedNode.Parent.Text;
                            }
                        }
                    }
                    AddNewAction(strLoopTitle, strFileTag, loopNodeParent, loops.NumSteps, PARFile);
                    if (strActionName == "Charge-Discharge")
                    {
                        // The Charge-Discharge loop is marked not modifiable; the toolbar then
                        // asks before any insert, move or removal inside it.
                        if (alActions[alActions.Count - 1] is ActionUILoop)
                        {
                            ((ActionUI)alActions[alActions.Count - 1]).IsModifiable = false;
                        }
                        AddNewAction ("Constant Current", strFileTag, strLoopTitle, 0, PARFile);
                        // The flag argument 1 goes to the Constant Potential constructor in this
                        // pattern only.
                        AddNewAction ("Constant Potential", strFileTag, strLoopTitle, 1, PARFile);
                        ActionUIConstantPotential peui;
                        peui = alActions[alActions.Count - 1] as ActionUIConstantPotential;
                        if (peui != null)
                        {
                            peui.SetVoltsVersus("vs Previous");
                        }
                        AddNewAction ("Constant Current", strFileTag, strLoopTitle, 0, PARFile);
                    }
                    else if (strActionName == "GITT")
                    {
                        AddNewAction ("Constant Current", strFileTag, strLoopTitle, 0, PARFile);
                        AddNewAction ("Energy Open Circuit", strFileTag, strLoopTitle, 0, PARFile);
                    }
                    else if (strActionName == "PITT")
                    {
                        AddNewAction ("Constant Potential", strFileTag, strLoopTitle, 0, PARFile);
                    }
                }
            }
            else
            {
                String strNodeParent = "Common";
                // Only the exact name "Loop" gets a number; names already numbered pass straight
                // through.
                if(strActionName == "Loop")
                {
                    strActionName = strActionName + " #" + GetNextLoopIndex();
                }
                if (treeView1.SelectedNode != null)
                {
                    if (treeView1.SelectedNode.Parent != null)
                    {
                        if(treeView1.SelectedNode.Text.StartsWith("Loop"))
                        {
                            strNodeParent = treeView1.SelectedNode.Text;
                        }
                        else
                        {
                            strNodeParent = treeView1.SelectedNode.Parent.Text;
                        }
                    }
                }
                AddNewAction(strActionName, strFileTag, strNodeParent, 0, PARFile);
            }
        }

        /// <summary>
        /// Maps a step name to its ActionUI type and appends one new step under strNodeParent. An
        /// unknown name adds nothing but still redraws the tree. iNumLoopsAndFlags only reaches
        /// Constant Potential, CC-CV and Loop steps. Some step types are built without the limits
        /// snapshot.
        /// </summary>
        public void AddNewAction(string strActionName, string strFileTag, string strNodeParent, int iNumLoopsAndFlags, PARFile2 PARFile)
        {
            // For Common, strNodeParent is passed through as that action's parent name.
            if (strActionName == "Common")
                alActions.Add(new ActionUICommon(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Cyclic Voltammetry")
                alActions.Add(new ActionUICyclicVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Cyclic Voltammetry (Multiple Cycles)")
                alActions.Add(new ActionUIMultiCyclicVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Chronoamperometry")
                alActions.Add(new ActionUIChronoAmp(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Chronopotentiometry")
                alActions.Add(new ActionUIChronoPot(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Chronocoulometry")
                alActions.Add(new ActionUIChronoCoulometry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Condition")
                alActions.Add(new ActionUICondition(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Deposition")
                alActions.Add(new ActionUIDeposition(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Differential Pulse Voltammetry")
                alActions.Add(new ActionUIDiffPulseVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Normal Pulse Voltammetry")
                alActions.Add(new ActionUINormalPulseVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Reverse Normal Pulse Voltammetry")
                alActions.Add(new ActionUIReversePulseVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Galvanostatic EIS")
                alActions.Add(new ActionUIEISGalvanostatic(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Potentiostatic EIS")
                alActions.Add(new ActionUIEISPotentiostatic(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Mott-Schottky")
                alActions.Add(new ActionUIMottSchottky(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "EMail")
                alActions.Add(new ActionUIEMail(m_Device, strNodeParent, PARFile));
            if (strActionName == "Equilibration")
                alActions.Add(new ActionUIEquilibration(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Galvanodynamic")
                alActions.Add(new ActionUIGalvanodynamic(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Galvanostatic")
                alActions.Add(new ActionUIGalvanostatic(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Linear Scan Voltammetry")
                alActions.Add(new ActionUILinearScanVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Measure Open Circuit")
                alActions.Add(new ActionUIMeasureOC(m_Device, strNodeParent, PARFile));
            if (strActionName == "Message Prompt")
                alActions.Add(new ActionUIMessagePrompt(m_Device, strNodeParent, PARFile));
            if (strActionName == "Open Circuit")
                alActions.Add(new ActionUIOpenCircuit(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Potentiodynamic")
                alActions.Add(new ActionUIPotentiodynamic(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Potentiostatic")
                alActions.Add(new ActionUIPotentiostatic(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Purge")
                alActions.Add(new ActionUIPurge(m_Device, strNodeParent, PARFile));
            if (strActionName == "Recurrent Galvanic Pulses")
                alActions.Add(new ActionUIRecurrentGalPulses(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Recurrent Potential Pulses")
                alActions.Add(new ActionUIRecurrentPotPulses(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Square Wave Voltammetry")
                alActions.Add(new ActionUISquarewaveVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Time Delay")
                alActions.Add(new ActionUITimeDelay(m_Device, strNodeParent, PARFile));
            if (strActionName == "Auxiliary Interface")
                alActions.Add(new ActionUIAuxInterface(m_Device, strNodeParent, PARFile));
            if (strActionName == "iR Determination")
                alActions.Add(new ActionUIiRDetermination(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "ZRA")
                alActions.Add(new ActionUIZRA(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Galvanic Corrosion")
                alActions.Add(new ActionUIGalvanicCorrosion(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Linear Polarization Resistance (LPR)")
                alActions.Add(new ActionUILinearPolarization(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Tafel")
                alActions.Add(new ActionUITafel(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Cyclic Polarization")
                alActions.Add(new ActionUICyclicPolarization(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Staircase Cyclic Voltammetry")
                alActions.Add(new ActionUIStaircaseCyclicVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Staircase Cyclic Voltammetry (Multiple Cycles)")
                alActions.Add(new ActionUIStaircaseMultiCyclicVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Staircase Linear Scan Voltammetry")
                alActions.Add(new ActionUIStaircaseLinearScanVoltammetry(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Run External Application")
                alActions.Add(new ActionUIRunApp(m_Device, strNodeParent, PARFile));
            if (strActionName == "DAC Control")
                alActions.Add(new ActionUIDAC(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Fast Potential Pulses")
                alActions.Add(new ActionUIFastPotPulses(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Fast Galvanic Pulses")
                alActions.Add(new ActionUIFastGalPulses(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "EN")
                alActions.Add(new ActionUIECN(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Split LPR")
                alActions.Add(new ActionUISplitLinearPolarization(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Galvanic Control LPR")
                alActions.Add(new ActionUIGalvanicControlLinearPolarization(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Auto Current Range Setup")
                alActions.Add(new ActionUIAutoCR(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Corrosion Open Circuit")
                alActions.Add(new ActionUICorrosionOpenCircuit(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Display Message")
                alActions.Add(new ActionUIDisplayMessage(m_Device, strNodeParent, PARFile));
            if (strActionName == "Multi-Vertex Scan")
                alActions.Add(new ActionUIMultiVertexScan(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Energy Open Circuit")
                alActions.Add(new ActionUIEnergyOpenCircuit(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Constant Potential")
                alActions.Add(new ActionUIConstantPotential(m_Device, m_Limits, strNodeParent, PARFile, iNumLoopsAndFlags));
            if (strActionName == "Constant Current")
                alActions.Add(new ActionUIConstantCurrent(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Constant Power")
                alActions.Add(new ActionUIConstantPower(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "Constant Resistance")
                alActions.Add(new ActionUIConstantResistance(m_Device, m_Limits, strNodeParent, PARFile));
            if (strActionName == "CC-CV")
                alActions.Add(new ActionUICCCV(m_Device, m_Limits, strNodeParent, PARFile, iNumLoopsAndFlags));

            string[] strToken;
            // A loop name must split on '#' into exactly two parts; the number after it becomes
            // the loop's index.
            if (strActionName.StartsWith("Loop"))
            {
                strToken = strActionName.Split('#');
                if (strToken.Length == 2)
                {
                    alActions.Add(new ActionUILoop(m_Device, Convert.ToInt32(strToken[1]), strNodeParent, iNumLoopsAndFlags, PARFile));	// iNumLoopsAndFlags is used to store the index in the Loop # command
                }
            }
            // An RRDE object is constructed on every call. Only for the name "RRDE" is it added to
            // the list, with PotSelUpdated wired so a disk or ring choice spreads to the other
            // RRDE steps.
            ActionUIRRDE rrdeAction = new ActionUIRRDE(m_Device, m_Limits, strNodeParent, strFileTag, PARFile);
            rrdeAction.PotSelUpdated += RRDEAction_PotSelUpdated;
            if (strActionName == "RRDE")
                alActions.Add(rrdeAction);
            // Redraws the tree so the new step appears. The new step is last in alActions until a
            // tree edit reorders the list.
            BuildTree();
        }

        /// <summary>
        /// Copies a disk or ring potentiostat choice from the RRDE step that raised it to every
        /// other RRDE step, so CanStart's same-pair check can pass.
        /// </summary>
        private void RRDEAction_PotSelUpdated(string sSelectedInstId, bool bIsDiskPot, ActionUIRRDE triggerSource)
        {
            // Pass the selection on to the other RRDE actions
            List<ActionUIRRDE> allRRDE = GetAllRRDE();
            foreach (ActionUIRRDE rrde in allRRDE)
            {
                if (rrde != triggerSource)
                {
                    rrde.UpdatePotSelection(sSelectedInstId, bIsDiskPot);
                }
            }
        }

        #region Tool Bar Buttons
        /// <summary>
        /// Dispatches on the clicked button's ImageIndex. It first clears stale cut and copy
        /// buckets, refuses multi-selection for anything but the bucket and view buttons, and
        /// checks whether the edit touches a step marked not modifiable. It then performs the edit
        /// and rebuilds the list from the tree.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            bool bFoundReadOnlyParent = false;
            ActionUI readOnlyParent = null;

            // Any button other than Paste, including Cut and Copy themselves, empties both
            // buckets. Each Cut or Copy therefore starts fresh, and only Paste sees what was
            // stored.
            if (!(e.Button.Name.Equals(tbbPaste.Name)))
            {
                ClearBuckets();
            }

            // Insert, Up, Down, Remove and Paste act on one node, so a selection of two or more is
            // refused with a message.
            if (treeView1.SelectedNodes.Count > 1)
            {
                if ((e.Button.ImageIndex == 0) || (e.Button.ImageIndex == 1)
                    || (e.Button.ImageIndex == 2) || (e.Button.ImageIndex == 3)
                    || (e.Button.ImageIndex == 8))
                {
                    MessageBox.Show("Multiselection is allowed only for Cut & Copy Operations. " +
                                "Please retry this operation by selecting a single node.", 
                                "Experiment Actions", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            if (treeView1.SelectedNode != null)
            {
                switch (e.Button.ImageIndex)
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                        {
                            // Insert checks the selected step itself and then its parent. Up, Down
                            // and Remove check only the parent, since moving or removing a child
                            // changes the protected loop.
                            if (e.Button.ImageIndex == 0)
                            {
                                ActionUI selNodeUIObj = treeView1.SelectedNode.Tag as ActionUI;
                                if (selNodeUIObj != null && selNodeUIObj.IsModifiable == false)
                                {
                                    bFoundReadOnlyParent = true;
                                    readOnlyParent = selNodeUIObj;
                                }
                                else
                                {
                                    if (treeView1.SelectedNode.Parent != null)
                                    {
                                        ActionUI parentSelNodeUIObj = treeView1.SelectedNode.Parent.Tag as ActionUI;
                                        if (parentSelNodeUIObj != null && parentSelNodeUIObj.IsModifiable == false)
                                        {
                                            bFoundReadOnlyParent = true;
                                            readOnlyParent = parentSelNodeUIObj;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (treeView1.SelectedNode.Parent != null)
                                {
                                    ActionUI parentSelNodeUIObj = treeView1.SelectedNode.Parent.Tag as ActionUI;
                                    if (parentSelNodeUIObj != null && parentSelNodeUIObj.IsModifiable == false)
                                    {
                                        bFoundReadOnlyParent = true;
                                        readOnlyParent = parentSelNodeUIObj;
                                    }
                                }
                            }
                        }
                        break;
                }
            }

            switch (e.Button.ImageIndex)
            {
                case 0: // Insert a node
                    {
                        // The dialog either names one step type or points to a steps file. In the
                        // file case Action1 onward are appended with their stored parents until a
                        // missing tag throws; Action0 is not read.
                        NewBlock nb = new NewBlock(m_Device);
                        if (nb.ShowDialog() == DialogResult.OK)
                        {
                            if (nb.bUseFilePath == false)
                            {
                                // Answering Yes clears the protection on that step for good, so
                                // later edits do not ask again.
                                if (bFoundReadOnlyParent)
                                {
                                    if (MessageBox.Show("If this action is modified the data of this action" +
                                        " will not be suitable for Capacity vs Cycle graph. Continue?","Modify Action",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        if (readOnlyParent != null)
                                        {
                                            readOnlyParent.IsModifiable = true;
                                        }
                                    }
                                }
                                string actionTitle = nb.GetSelectedAction();
                                string errMsg;
                                // RRDE and other steps cannot be mixed; see CanAddAction.
                                if (CanAddAction(actionTitle, out errMsg))
                                {
                                    AddNewAction(actionTitle, null, m_Device.Experiment.PARFile);
                                    // The new step was appended at the end of the list; rebuilding
                                    // from the tree puts it at its tree position.
                                    RebuildListFromTree();
                                }
                                else
                                {
                                    MessageBox.Show(errMsg, "New action", 
                                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                                }
                            }
                            else
                            {
                                try
                                {
                                    PARFile2 PARFileTest = new PARFile2();
                                    PARFileTest.FilePath = nb.GetActionsFilePath();
                                    {
                                        int i = 1;
                                        while (true)
                                        {
                                            string strActionTag = "Action" + i;
                                            PARFileTest.Tag = strActionTag;
                                            AddNewAction(PARFileTest.GetKeyValue("Name"), strActionTag, 
                                                         PARFileTest.GetKeyValue("ParentNode"), 0, PARFileTest);
                                            i++;
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                            // Runs after either kind of insert so every panel refreshes.
                            UpdateProperties();
                        }
                        break;
                    }
                // Removing a tree node also removes its children, so rebuilding the list drops the
                // whole subtree, such as a loop and its steps.
                case 3: // Remove a node
                    {
                        //  This should never happen since this button should be disabled
                        if (treeView1.SelectedNode.Parent == null)
                            break;

                        if (MessageBox.Show(Strings.RemoveTheSelectedActionQuestion, Strings.RemoveAction, MessageBoxButtons.YesNo, MessageBoxIcon.Question)
                            == DialogResult.Yes)
                        {

                            if (bFoundReadOnlyParent)
                            {
                                if (MessageBox.Show("If this action is modified the data of this action" +
                                    " will not be suitable for Capacity vs Cycle graph. Continue?","Modify Action",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                                {
                                    return;
                                }
                                else
                                {
                                    if (readOnlyParent != null)
                                    {
                                        readOnlyParent.IsModifiable = true;
                                    }
                                }
                            }
                            toolBar1.Buttons[3].Enabled = false;
                            treeView1.SelectedNode.Remove();
                            RebuildListFromTree();
                        }
                        break;
                    }
                // Applies the Advanced toggle to the selected step's panel; other panels get it
                // when AfterSelect shows them.
                case 4: // Advanced
                    {
                        if (e.Button.Pushed)
                        {
                            ((ActionUI)treeView1.SelectedNode.Tag).Advanced(true);
                        }
                        else
                        {
                            ((ActionUI)treeView1.SelectedNode.Tag).Advanced(false);
                        }
                        break;
                    }
                // Help is a toggle: pushed docks the help pane to the right taking 0.4 of the
                // pane, released detaches it.
                case 5: //Help
                    {
                        if (e.Button.Pushed)
                        {
                            HelpWindow.Show(this.Pane, DockAlignment.Right, 0.4);
                        }
                        else
                            HelpWindow.DockPanel = null;
                        break;
                    }

                // Moves the step one place up in execution order. Example, Common: [A, Loop #1:
                // [B, C], D]. D goes inside the loop after C, B leaves the loop and lands before
                // Loop #1, and A, first under Common, stays. An empty loop above D leaves nothing
                // to move past, so nothing happens.
                case 1:	// Move Node Up
                    {
                        if (bFoundReadOnlyParent)
                        {
                            if (MessageBox.Show("If this action is modified the data of this action" +
                                " will not be suitable for Capacity vs Cycle graph. Continue?","Modify Action",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            {
                                return;
                            }
                            else
                            {
                                if (readOnlyParent != null)
                                {
                                    readOnlyParent.IsModifiable = true;
                                }
                            }
                        }

                        TreeNode tnPrev = null;
                        bool bLoopBefore = false;
                        try
                        {
                            tnPrev = treeView1.SelectedNode.PrevNode;
                        }
                        catch (Exception)
                        {
                        }

                        // If hanging off a loop, the previous node will be the loop, so
                        // get the last node inside of the loop.
                        //
                        if (tnPrev != null)
                        {
                            if (tnPrev.Text.StartsWith("Loop"))
                            {
                                bLoopBefore = true;
                                tnPrev = tnPrev.LastNode;
                            }
                        }
                        if (tnPrev == null)
                        {
                            if (treeView1.SelectedNode.Parent.Text != "Common")	// Is parent node loop?
                            {
                                tnPrev = treeView1.SelectedNode.Parent;			// If there is a loop and no previous before it, previous will be the Loop
                            }
                        }

                        if (tnPrev != null)
                        {
                            TreeNode tnTemp = new TreeNode();
                            // The clone carries the node's children and Tag; the original is
                            // removed after the clone is inserted, so the step keeps its settings.
                            tnTemp = (TreeNode)treeView1.SelectedNode.Clone();

                            if (bLoopBefore)
                            {
                                tnPrev.Parent.Nodes.Insert(tnPrev.Index + 1, tnTemp);
                            }
                            else
                            {
                                tnPrev.Parent.Nodes.Insert(tnPrev.Index, tnTemp);
                            }

                            treeView1.SelectedNode.Remove();
                            treeView1.SelectedNode = tnTemp;
                            ((ActionUI)treeView1.SelectedNode.Tag).ParentNode = treeView1.SelectedNode.Parent.Text;
                            RebuildListFromTree();
                        }
                        break;
                    }
                // Moves the step one place down. Example, Common: [A, Loop #1: [B, C], D]. A
                // enters the loop before B, C leaves the loop right after it, and D, last under
                // Common, stays. A loop with no children receives the step as its only child.
                case 2:	// Move Node Down
                    {
                        if (bFoundReadOnlyParent)
                        {
                            if (MessageBox.Show("If this action is modified the data of this action" +
                                " will not be suitable for Capacity vs Cycle graph. Continue?","Modify Action",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                            {
                                return;
                            }
                            else
                            {
                                if (readOnlyParent != null)
                                {
                                    readOnlyParent.IsModifiable = true;
                                }
                            }
                        }

                        TreeNode tnNext = null;
                        bool bLoopAfter = false;
                        try
                        {
                            tnNext = treeView1.SelectedNode.NextNode;
                        }
                        catch (Exception)
                        {
                        }
                        // Is there a loop after and no nodes:?
                        if (tnNext == null)
                        {
                            if (treeView1.SelectedNode.Parent.Text.StartsWith("Loop"))
                            {
                                tnNext = treeView1.SelectedNode.Parent;
                                bLoopAfter = true;
                            }
                        }

                        if (tnNext != null)
                        {
                            TreeNode tnTemp = new TreeNode();
                            tnTemp = (TreeNode)treeView1.SelectedNode.Clone();

                            if (bLoopAfter)
                            {
                                tnNext.Parent.Nodes.Insert(tnNext.Index + 1, tnTemp);
                            }
                            else
                            {
                                if (tnNext.Text.StartsWith("Loop"))
                                {
                                    if (tnNext.FirstNode != null)
                                    {
                                        tnNext = tnNext.FirstNode;
                                        tnNext.Parent.Nodes.Insert(tnNext.Index, tnTemp);
                                    }
                                    else
                                    {
                                        tnNext.Nodes.Insert(0, tnTemp);
                                    }
                                }
                                else
                                {
                                    tnNext.Parent.Nodes.Insert(tnNext.Index + 1, tnTemp);
                                }
                            }
                            treeView1.SelectedNode.Remove();
                            treeView1.SelectedNode = tnTemp;
                            ((ActionUI)treeView1.SelectedNode.Tag).ParentNode = treeView1.SelectedNode.Parent.Text;
                            RebuildListFromTree();
                        }
                        break;
                    }
                
                // Clears the copy bucket first through the check above, then records every
                // selected node.
                case 6: // Copy the selected list of action objects to copiedNodesBucket dictionary
                    UpdateCutOrCopiedNodes(copiedNodesBucket);
                    break;

                case 7: // Cut the selected list of action objects to cutNodesBucket dictionary
                    UpdateCutOrCopiedNodes(cutNodesBucket);
                    break;

                // Paste works on whichever bucket is filled, with copy taking precedence.
                case 8: // Paste all the nodes from copiedNodesBucket/cutNodesBucket as sibling nodes of the selected node
                    PerformPasteOperation();                
                    break;

                case 9: // Collapse all
                    treeView1.CollapseAll();
                    break;

                case 10: // Expand all
                    treeView1.ExpandAll();
                    break;
                default:
                    // Reached for button ids with no case, such as the designer's Help button id
                    // matching none other.
                    MessageBox.Show("Error, Button type not defined");
                    break;
            }
        }
        #endregion

        /// <summary>
        /// With only Common present, any step is allowed. Otherwise the type of the step at index 1
        /// fixes the experiment kind: after an RRDE step only RRDE steps may follow, and RRDE
        /// cannot join a non-RRDE sequence.
        /// </summary>
        private bool CanAddAction(string actionTitle, out string errMsg)
        {
            bool result = true;
            errMsg = null;
            if (alActions.Count > 1)    // There should always be 1 action: Common
            {
                bool isRRDESequence = false;
                if (alActions[1] is ActionUIRRDE)
                {
                    isRRDESequence = true;
                }
                if (isRRDESequence && actionTitle != "RRDE")
                {
                    errMsg = "Other actions cannot be sequenced with RRDE actions";
                    result = false;
                }
                else if (!isRRDESequence && actionTitle == "RRDE")
                {
                    errMsg = "The RRDE action can only be sequenced with other RRDE actions";
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the node's step and then its children, giving preorder; this is why each loop's
        /// body follows the loop in the list, as GetNestedLoopRecursive requires. Every step's tree
        /// node link and ParentNode are refreshed from the tree; the root keeps its own ParentNode.
        /// </summary>
        private void EachNode(TreeNode treeNode)
        {
            // Add each execution node to the ActionUI array list to keep it in sync
            // because this is where all of the action code is stored.
            //
            alActions.Add((ActionUI)treeNode.Tag);
            ((ActionUI)treeNode.Tag).DataBrowserTreeNode = treeNode;
            if (treeNode.Parent != null)
            {
                ((ActionUI)treeNode.Tag).ParentNode = treeNode.Parent.Text;
            }
            foreach (TreeNode tnChild in treeNode.Nodes)
            {
                EachNode(tnChild);
            }
        }

        /// <summary>
        /// Makes the tree the source of truth after an edit: the list is emptied and refilled in
        /// tree order.
        /// </summary>
        private void RebuildListFromTree()
        {
            alActions.Clear();
            TreeNodeCollection tnNodes = treeView1.Nodes;
            foreach (TreeNode tn in tnNodes)
            {
                EachNode(tn);
            }
        }

        private void DataBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        /// <summary>
        /// True when any ancestor of the node, at any depth, is a value in the bucket; the root and
        /// its direct children of an empty bucket give false.
        /// </summary>
        private bool AnyLevelParentExistsInBucket(TreeNode node, Dictionary<ActionUI, TreeNode> nodesBucket)
        {
            bool found = false;
            if (node.Parent != null)
            {
                if (nodesBucket.ContainsValue(node.Parent))
                {
                    found = true;
                }
                else
                {
                    found |= AnyLevelParentExistsInBucket(node.Parent, nodesBucket);
                }
            }
            return found;
        }

        /// <summary>
        /// Appends a clone of each top-most cut node as the last child of the paste target; nodes
        /// under another cut node travel inside that node's clone. It recurses through the whole
        /// subtree.
        /// </summary>
        private void MoveNode(TreeNode node, TreeNode parentNode)
        {
            if (cutNodesBucket.ContainsValue(node) && !AnyLevelParentExistsInBucket(node, cutNodesBucket))
            {
                TreeNode clnd = (TreeNode)node.Clone();
                parentNode.Nodes.Insert(parentNode.Nodes.Count, clnd);
                parentNode.Expand();
                parentNode.ExpandAll();
            }

            if (node.Nodes != null)
            {
                foreach (TreeNode loopChild in node.Nodes)
                {
                    MoveNode(loopChild, parentNode);
                }
            }
        }

        /// <summary>
        /// Stores each selected node under its step. Dictionary.Add throws if the same step is
        /// added twice.
        /// </summary>
        private void UpdateCutOrCopiedNodes(Dictionary<ActionUI, TreeNode> nodesBucket)
        {
            foreach (TreeNode selectedNode in treeView1.SelectedNodes)
            {
                nodesBucket.Add((ActionUI)selectedNode.Tag, selectedNode);
            }
        }

        /// <summary>
        /// Both buckets are emptied together, so at most one holds nodes at a time.
        /// </summary>
        private void ClearBuckets()
        {
            cutNodesBucket.Clear();
            copiedNodesBucket.Clear();
        }

        /// <summary>
        /// Menu Cut mirrors the toolbar: empty both buckets, then fill the cut one.
        /// </summary>
        private void cutToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            ClearBuckets();
            
            // Copy the selected list of action objects to cutNodesBucket dictionary
            UpdateCutOrCopiedNodes(cutNodesBucket);
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            ClearBuckets();

            // Copy the selected list of action objects to copiedNodesBucket dictionary
            UpdateCutOrCopiedNodes(copiedNodesBucket);
        }

        /// <summary>
        /// Copy paste duplicates every bucketed node and its descendants under the paste target as
        /// new steps. Cut paste refuses a target that is, or lies inside, a cut node; otherwise it
        /// moves the top-most cut nodes under the target, removes the originals, rebuilds the list
        /// and empties the cut bucket. The copy bucket is kept, so it can be pasted again.
        /// </summary>
        private void PerformPasteOperation()
        {
            if (copiedNodesBucket.Count > 0)
            {
                if (treeView1.Nodes[0].Nodes != null)
                {
                    // The target is taken once, as a name, before duplication starts, because
                    // adding steps redraws the tree.
                    string pasteParent = FindSuitableParentForPaste().Text;
                    // Every child of Common is walked, not only the bucket, so bucketed nodes at
                    // any depth are found along with their children.
                    foreach (TreeNode subNode in treeView1.Nodes[0].Nodes)
                    {
                        DuplicateNode(subNode, pasteParent, copiedNodesBucket);
                    }
                    RebuildListFromTree();
                }                
            }
            else if (cutNodesBucket.Count > 0)
            {
                if (cutNodesBucket.ContainsValue(treeView1.SelectedNode))
                {
                    MessageBox.Show("The Node selected for Paste operation is one of the nodes selected for Cut. " +
                                "Please select a different node for Paste.", "Cut/Paste Operation",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (AnyLevelParentExistsInBucket(treeView1.SelectedNode, cutNodesBucket))
                {
                    MessageBox.Show("The Node selected for Paste operation is one of the child nodes selected for Cut. " +
                                "Please select a different node for Paste.", "Cut/Paste Operation",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (treeView1.Nodes[0].Nodes != null)
                {
                    foreach (TreeNode subNode in treeView1.Nodes[0].Nodes)
                    {
                        MoveNode(subNode, FindSuitableParentForPaste());
                    }
                }                
                // Originals go only after every clone is in place, so nodes found by the walk
                // above are still attached while it runs.
                foreach (TreeNode tn in cutNodesBucket.Values)
                {
                    tn.Remove();
                }                
                RebuildListFromTree();
                cutNodesBucket.Clear();
            }
        }

        private void pasteToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            PerformPasteOperation();
        }

        /// <summary>
        /// Pastes into a selected loop or into Common; any other selected step gives its parent.
        /// With nothing selected, the root is used.
        /// </summary>
        private TreeNode FindSuitableParentForPaste()
        {
            TreeNode pastingNode = null;
            if (treeView1.SelectedNode == null)
            {
               pastingNode = treeView1.Nodes[0];
            }
            else if ((treeView1.SelectedNode.Text.StartsWith("Loop"))
                    || treeView1.SelectedNode.Text.StartsWith("Common"))
            {
                pastingNode = treeView1.SelectedNode;
            }
            else
            {
                pastingNode = treeView1.SelectedNode.Parent;                   
            }
            return pastingNode;
        }

        /// <summary>
        /// Creates a new step for each node in the bucket, or under a bucketed ancestor, copying
        /// settings through MakeItSimilarTo. Its children then follow. A duplicated loop gets the
        /// next free number, and its children are placed under that new loop's name rather than the
        /// original's.
        /// </summary>
        private void DuplicateNode(TreeNode node, string parentNode, Dictionary<ActionUI, TreeNode> nodesBucket)
        {
            ActionUI aui = (ActionUI)node.Tag;
            // Nodes outside the bucket are skipped themselves, but their children are still walked
            // with the unchanged parent name.
            if (nodesBucket.ContainsKey(aui) || AnyLevelParentExistsInBucket(node, nodesBucket))
            {
                string aTitle = aui.ActionName;
                if (aTitle.StartsWith("Loop"))
                {
                    aTitle = "Loop #" + GetNextLoopIndex();
                }
                // The new step is appended last in the list, so the entry at Count - 1 is the one
                // just made.
                AddNewAction(aTitle, null, parentNode, 0, m_Device.Experiment.PARFile);
                ((ActionUI)alActions[alActions.Count - 1]).MakeItSimilarTo(aui);
                if (aTitle.StartsWith("Loop"))
                {
                    parentNode = aTitle;
                }
            }

            if (node.Nodes != null)
            {
                foreach (TreeNode loopChild in node.Nodes)
                {
                    DuplicateNode(loopChild, parentNode, nodesBucket);
                }
            }
        }

        /// <summary>
        /// Takes the help pane out of the dock layout without closing it, so ShowHelpWindow can
        /// dock it again.
        /// </summary>
        public void UndockHelpWindow()
        {
            if (HelpWindow != null)
                HelpWindow.DockPanel = null;
        }

        /// <summary>
        /// Redocks the help pane only while the Help toggle is pushed, at 0.4 of the pane on the
        /// right.
        /// </summary>
        public void ShowHelpWindow()
        {
            if ((HelpWindow != null) && (tbbHelp.Pushed == true))
                HelpWindow.Show(this.Pane, DockAlignment.Right, 0.4);
        }

        /// <summary>
        /// Opens every loop so all steps are visible, as the Expand All button does.
        /// </summary>
        public void ExpandTreeView()
        {
            treeView1.ExpandAll();
        }
    }
}
