/*
 * Shows the measurement points held in m_Device.Data in a docked virtual-mode ListView whose
 * columns come from per-user registry settings. A collapsible side panel chooses which segments to
 * show and how strongly to reduce the points. The list stores no rows itself: SetVirtualListSize
 * sets the row count, and CacheVirtualItems and RetrieveVirtualItem format each row on demand.
 * Each column header's text is also the data type name passed to GetData. Filter and reduction
 * choices live in strSegmentsShown, m_iDataReductionState and m_strShowEvery. They are pushed into
 * m_Device.Data and followed by Experiment.SelectNone and Experiment.RedrawResults. Selection
 * flows both ways: listView2_MouseUp copies the list selection into the device, and
 * UpdateSelection copies it back, while ResetData and RedrawResults move themselves onto the UI
 * thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using WeifenLuo.WinFormsUI.Docking;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Reflection;

namespace PowerSTAT
{
    /// <summary>
    /// Dock window that owns the virtual list, the segment filter panel and the data reduction
    /// controls; it keeps no point values of its own and reads them through m_Device.Data whenever
    /// a row is needed.
    /// </summary>
    public class DataView : DockContent
    {
        /// <summary>
        /// ListView with double buffering that can change its virtual row count another way: it
        /// writes ListView's private size field through reflection and then sends message 0x102F to
        /// the native control, instead of using the VirtualListSize setter.
        /// </summary>
        public class FlickerFreeListView : ListView
        {
            /// <summary>
            /// Looked up once per process in the static constructor; it stays null when ListView
            /// has no private instance field by this name, and SetVirtualListSize then falls back
            /// to the public property.
            /// </summary>
            private static FieldInfo _internalVirtualListSizeField;

            static FlickerFreeListView()
            {
                _internalVirtualListSizeField = typeof(ListView).GetField("virtualListSize", BindingFlags.NonPublic | BindingFlags.Instance);
            }

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            private static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);
            /// <summary>
            /// Sends a message to this control's window; HandleRef keeps the control from being
            /// collected until the native call returns. Reading Handle would create the window if
            /// none exists, which is why SetVirtualListSize checks IsHandleCreated before calling
            /// this.
            /// </summary>
            internal IntPtr SendMessage(int msg, IntPtr wparam, IntPtr lparam)
            {
                return SendMessage(new HandleRef(this, this.Handle), msg, wparam, lparam);
            }
            
            public FlickerFreeListView()
            {
                // Paints through an off-screen buffer and does all painting in the paint message,
                // which reduces flicker while rows keep arriving.
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
                // Makes WinForms call OnNotifyMessage for the messages this control receives.
                this.SetStyle(ControlStyles.EnableNotifyMessage, true);
            }

            protected override void OnNotifyMessage(Message m)
            {
                // Every notification except message 0x14 is passed on to the base handler.
                if (m.Msg != 0x14)
                {
                    base.OnNotifyMessage(m);
                }
            }

            /// <summary>
            /// Sets how many rows the virtual list reports, where 0 empties it. Example:
            /// SetVirtualListSize(250) writes 250 into the private field. If the window exists in
            /// virtual mode outside the designer, it also sends 0x102F with wParam 250 and lParam 2
            /// so the native control gets the new count.
            /// </summary>
            public void SetVirtualListSize(int size)
            {
                if (_internalVirtualListSizeField != null)
                {
                    // A negative count throws before either the field or the native control is
                    // touched.
                    if (size < 0)
                    {
                        throw new ArgumentException("ListViewVirtualListSizeInvalidArgument");
                    }
                    else
                    {
                        _internalVirtualListSizeField.SetValue(this, size);
                        // Without a window, outside VirtualMode or in the designer, only the field
                        // changes and no message is sent.
                        if (this.IsHandleCreated && this.VirtualMode && !this.DesignMode)
                        {
                            this.SendMessage(0x102F, new IntPtr(size), (IntPtr)2);
                        }
                    }
                }
                else
                {
                    // Fallback when reflection found no field: the public setter validates and
                    // applies the count itself.
                    this.VirtualListSize = size;
                }
            }

        }
        /// <summary>
        /// Signature used to queue ReallyResetData onto the UI thread.
        /// </summary>
        public delegate void ResetDataDelegate();
        private System.ComponentModel.IContainer components;
        private Device m_Device;
        private ToolTip toolTip1;
        private System.Windows.Forms.Timer timer1;
        private FlickerFreeListView listView2;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.ColumnHeader columnHeader10;
        private System.Windows.Forms.ColumnHeader columnHeader11;
        private System.Windows.Forms.ColumnHeader columnHeader12;
        private System.Windows.Forms.ColumnHeader columnHeader13;
        private System.Windows.Forms.ColumnHeader columnHeader14;
        private System.Windows.Forms.ColumnHeader columnHeader15;
        private System.Windows.Forms.ColumnHeader columnHeader16;
        private System.Windows.Forms.ColumnHeader columnHeader17;
        private PARFile2 m_PARFile;
        /// <summary>
        /// Null means nothing is cached; otherwise entry k holds row firstItem + k, and an entry
        /// can be null when building it failed.
        /// </summary>
        private ListViewItem[] myCache; //array to cache items for the virtual list     
        private int firstItem;         //stores the index of the first item in the cache
        private ToolBar toolBar1;
        private ToolBarButton toolBarButton2;
        private ToolBarButton tbbGoToBottom;
        private CheckedListBox clbSegmentList;
        private Panel panel1;
        private Button button2;
        private Button button1;
        private ImageList imageList1;
        private ToolBarButton toolBarButton1;
        private ToolBarButton toolBarButton5;
        private ToolBarButton toolBarButton6;
        private ToolBarButton toolBarButton7;
        private ToolBarButton toolBarButton8;
        private ToolBarButton tbbGoToTop;
        private Panel panel2;
        private Label label1;
        private RadioButton rbManual;
        private RadioButton rbAutomatic;
        private RadioButton rbNone;
        private TextBox tbShowEvery;
        private Label label2;
        /// <summary>
        /// Reduction code shared with m_Device.Data.DataReduction: 0 for None, 1 for Automatic, 2
        /// for Manual, as the radio handlers set it. The starting 1 matches rbAutomatic being
        /// checked in the designer.
        /// </summary>
        private int m_iDataReductionState = 1;
        private SplitContainer splitContainer1;
        private Panel panel3;
        private CheckBox cbLabelDC;
        private CheckBox cbLabelAC;
        /// <summary>
        /// Every-Nth value kept as text and handed to m_Device.Data.ShowEvery unparsed; it starts
        /// equal to the text box's designer text.
        /// </summary>
        private string m_strShowEvery = "100";

        /// <summary>
        /// Held by RetrieveVirtualItem while it reads the cache or builds a row.
        /// </summary>
        private Object ItemLock = new Object();
        /// <summary>
        /// -1 never equals a real segment count, so the next UpdateSegments always rebuilds the
        /// checklist; RedrawResults sets it back to -1 for the same reason.
        /// </summary>
        private int iLastNumSegments = -1;
        /// <summary>
        /// Segment filter text in one of three forms. It is "All Segments" (with "All" accepted as
        /// a synonym), "None", or "Segments " followed by comma-separated indices, such as
        /// "Segments 0,2,5". It is saved by SaveToFile, pushed to SegmentsToView and parsed back in
        /// UpdateSegments.
        /// </summary>
        private string strSegmentsShown;

        public WeifenLuo.WinFormsUI.Docking.DockState PreviousDockState { get; set; }

        /// <summary>
        /// Keeps the device and file references, builds the controls, then replaces the title with
        /// the localized one. This order matters because InitializeComponent sets Text to a fixed
        /// English title. Subscribing to Options.ChangeEvent means any options change empties the
        /// list until rows are added again.
        /// </summary>
        public DataView(Device d, PARFile2 PARFile)
        {
            m_Device = d;
            m_PARFile = PARFile;
            InitializeComponent();
            LocalLanguageSupport();
            Options.ChangeEvent += new Options.ChangeEventHandler(OptionsChange);
            strSegmentsShown = "All Segments";
        }

        private void LocalLanguageSupport()
        {
            Text = PowerSTAT.Languages.Strings.DataView;
        }

        /// <summary>
        /// Unsubscribing first stops Options.ChangeEvent from holding this window and calling
        /// OptionsChange after disposal; removing with a new delegate instance works because
        /// delegates compare by target and method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Options.ChangeEvent -= new Options.ChangeEventHandler(OptionsChange);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The list fills Panel2 of a split container. Panel1, collapsed at start,
        /// holds the segment checklist, the All/None buttons, the label checkboxes and the
        /// reduction radios. DataView_Load replaces the ten columns created here through
        /// BuildColumns. The one-second timer drives the delayed segment warning.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataView));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.listView2 = new FlickerFreeListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader15 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader16 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader17 = new System.Windows.Forms.ColumnHeader();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton6 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton7 = new System.Windows.Forms.ToolBarButton();
            this.tbbGoToBottom = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton8 = new System.Windows.Forms.ToolBarButton();
            this.tbbGoToTop = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.clbSegmentList = new System.Windows.Forms.CheckedListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.cbLabelDC = new System.Windows.Forms.CheckBox();
            this.cbLabelAC = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tbShowEvery = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rbManual = new System.Windows.Forms.RadioButton();
            this.rbAutomatic = new System.Windows.Forms.RadioButton();
            this.rbNone = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.BackColor = System.Drawing.Color.Yellow;
            this.toolTip1.IsBalloon = true;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // listView2
            // 
            this.listView2.AllowColumnReorder = true;
            this.listView2.AutoArrange = false;
            this.listView2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listView2.CausesValidation = false;
            this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader9,
            this.columnHeader10,
            this.columnHeader11,
            this.columnHeader12,
            this.columnHeader13,
            this.columnHeader14,
            this.columnHeader15,
            this.columnHeader16,
            this.columnHeader17});
            this.listView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView2.FullRowSelect = true;
            this.listView2.GridLines = true;
            this.listView2.HideSelection = false;
            this.listView2.LabelWrap = false;
            this.listView2.Location = new System.Drawing.Point(0, 0);
            this.listView2.Name = "listView2";
            this.listView2.ShowGroups = false;
            this.listView2.Size = new System.Drawing.Size(782, 379);
            this.listView2.TabIndex = 8;
            this.listView2.UseCompatibleStateImageBehavior = false;
            this.listView2.View = System.Windows.Forms.View.Details;
            this.listView2.CacheVirtualItems += new System.Windows.Forms.CacheVirtualItemsEventHandler(this.listView2_CacheVirtualItems);
            this.listView2.ColumnReordered += new System.Windows.Forms.ColumnReorderedEventHandler(this.listView2_ColumnReordered);
            this.listView2.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listView2_RetrieveVirtualItem);
            this.listView2.SelectedIndexChanged += new System.EventHandler(this.listView2_SelectedIndexChanged);
            this.listView2.VirtualItemsSelectionRangeChanged += new System.Windows.Forms.ListViewVirtualItemsSelectionRangeChangedEventHandler(this.listView2_VirtualItemsSelectionRangeChanged);
            this.listView2.VisibleChanged += new System.EventHandler(this.listView2_VisibleChanged);
            this.listView2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseDown);
            this.listView2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.listView2_MouseUp);
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Potential";
            this.columnHeader7.Width = 25;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Current";
            this.columnHeader9.Width = 70;
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "t (Seconds)";
            this.columnHeader10.Width = 76;
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "I Range";
            this.columnHeader11.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // columnHeader12
            // 
            this.columnHeader12.Text = "Frequency";
            this.columnHeader12.Width = 90;
            // 
            // columnHeader13
            // 
            this.columnHeader13.Text = "Impedence";
            this.columnHeader13.Width = 70;
            // 
            // columnHeader14
            // 
            this.columnHeader14.Text = "Sync ADC";
            this.columnHeader14.Width = 70;
            // 
            // columnHeader15
            // 
            this.columnHeader15.Text = "Comment";
            this.columnHeader15.Width = 125;
            // 
            // columnHeader16
            // 
            this.columnHeader16.Text = "Segment";
            this.columnHeader16.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader16.Width = 61;
            // 
            // columnHeader17
            // 
            this.columnHeader17.Text = "Point";
            this.columnHeader17.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.columnHeader17.Width = 55;
            // 
            // toolBar1
            // 
            this.toolBar1.AutoSize = false;
            this.toolBar1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButton5,
            this.toolBarButton1,
            this.toolBarButton6,
            this.toolBarButton2,
            this.toolBarButton7,
            this.tbbGoToTop,
            this.toolBarButton8,
            this.tbbGoToBottom});
            this.toolBar1.ButtonSize = new System.Drawing.Size(24, 24);
            this.toolBar1.Divider = false;
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(782, 26);
            this.toolBar1.TabIndex = 11;
            this.toolBar1.Wrappable = false;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // toolBarButton5
            // 
            this.toolBarButton5.Name = "toolBarButton5";
            this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButton1
            // 
            this.toolBarButton1.ImageIndex = 0;
            this.toolBarButton1.Name = "toolBarButton1";
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.toolBarButton1.ToolTipText = "Data Filter";
            // 
            // toolBarButton6
            // 
            this.toolBarButton6.Name = "toolBarButton6";
            this.toolBarButton6.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // toolBarButton2
            // 
            this.toolBarButton2.ImageIndex = 1;
            this.toolBarButton2.Name = "toolBarButton2";
            this.toolBarButton2.ToolTipText = "Customize Columns";
            // 
            // toolBarButton7
            // 
            this.toolBarButton7.Name = "toolBarButton7";
            this.toolBarButton7.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbGoToBottom
            // 
            this.tbbGoToBottom.ImageIndex = 2;
            this.tbbGoToBottom.Name = "tbbGoToBottom";
            this.tbbGoToBottom.ToolTipText = "Scroll to Bottom";
            // 
            // toolBarButton8
            // 
            this.toolBarButton8.Name = "toolBarButton8";
            this.toolBarButton8.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // tbbGoToTop
            // 
            this.tbbGoToTop.ImageIndex = 3;
            this.tbbGoToTop.Name = "tbbGoToTop";
            this.tbbGoToTop.ToolTipText = "Scroll to Top";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "V3_DataViewFilter.png");
            this.imageList1.Images.SetKeyName(1, "V3_DataViewCustomize.png");
            this.imageList1.Images.SetKeyName(2, "Go-Bottom.png");
            this.imageList1.Images.SetKeyName(3, "Go-Top.png");
            // 
            // clbSegmentList
            // 
            this.clbSegmentList.CheckOnClick = true;
            this.clbSegmentList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbSegmentList.Location = new System.Drawing.Point(0, 0);
            this.clbSegmentList.Name = "clbSegmentList";
            this.clbSegmentList.Size = new System.Drawing.Size(130, 0);
            this.clbSegmentList.TabIndex = 13;
            this.clbSegmentList.ThreeDCheckBoxes = true;
            this.clbSegmentList.SelectedValueChanged += new System.EventHandler(this.clbSegmentList_SelectedValueChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, -93);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(130, 193);
            this.panel1.TabIndex = 14;
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.cbLabelDC);
            this.panel3.Controls.Add(this.cbLabelAC);
            this.panel3.Location = new System.Drawing.Point(3, 25);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(124, 45);
            this.panel3.TabIndex = 3;
            // 
            // cbLabelDC
            // 
            this.cbLabelDC.AutoSize = true;
            this.cbLabelDC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbLabelDC.Location = new System.Drawing.Point(6, 23);
            this.cbLabelDC.Name = "cbLabelDC";
            this.cbLabelDC.Size = new System.Drawing.Size(126, 18);
            this.cbLabelDC.TabIndex = 1;
            this.cbLabelDC.Text = "Label DC Segments";
            this.cbLabelDC.UseVisualStyleBackColor = true;
            this.cbLabelDC.CheckedChanged += new System.EventHandler(this.cbLabelDC_CheckedChanged);
            // 
            // cbLabelAC
            // 
            this.cbLabelAC.AutoSize = true;
            this.cbLabelAC.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbLabelAC.Location = new System.Drawing.Point(6, 4);
            this.cbLabelAC.Name = "cbLabelAC";
            this.cbLabelAC.Size = new System.Drawing.Size(125, 18);
            this.cbLabelAC.TabIndex = 0;
            this.cbLabelAC.Text = "Label AC Segments";
            this.cbLabelAC.UseVisualStyleBackColor = true;
            this.cbLabelAC.CheckedChanged += new System.EventHandler(this.cbLabelAC_CheckedChanged);
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.tbShowEvery);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.rbManual);
            this.panel2.Controls.Add(this.rbAutomatic);
            this.panel2.Controls.Add(this.rbNone);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(3, 71);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(124, 121);
            this.panel2.TabIndex = 2;
            // 
            // tbShowEvery
            // 
            this.tbShowEvery.AcceptsReturn = true;
            this.tbShowEvery.Enabled = false;
            this.tbShowEvery.Location = new System.Drawing.Point(11, 92);
            this.tbShowEvery.Name = "tbShowEvery";
            this.tbShowEvery.Size = new System.Drawing.Size(38, 20);
            this.tbShowEvery.TabIndex = 4;
            this.tbShowEvery.Text = "100";
            this.tbShowEvery.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_Validating);
            this.tbShowEvery.Leave += new System.EventHandler(this.tbShowEvery_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.label2.Location = new System.Drawing.Point(53, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(66, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "th data point";
            // 
            // rbManual
            // 
            this.rbManual.AutoSize = true;
            this.rbManual.Location = new System.Drawing.Point(26, 64);
            this.rbManual.Name = "rbManual";
            this.rbManual.Size = new System.Drawing.Size(60, 17);
            this.rbManual.TabIndex = 3;
            this.rbManual.TabStop = true;
            this.rbManual.Text = "Manual";
            this.rbManual.UseVisualStyleBackColor = true;
            this.rbManual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
            // 
            // rbAutomatic
            // 
            this.rbAutomatic.AutoSize = true;
            this.rbAutomatic.Checked = true;
            this.rbAutomatic.Location = new System.Drawing.Point(26, 28);
            this.rbAutomatic.Name = "rbAutomatic";
            this.rbAutomatic.Size = new System.Drawing.Size(72, 17);
            this.rbAutomatic.TabIndex = 2;
            this.rbAutomatic.TabStop = true;
            this.rbAutomatic.Text = "Automatic";
            this.rbAutomatic.UseVisualStyleBackColor = true;
            this.rbAutomatic.CheckedChanged += new System.EventHandler(this.rbAutomatic_CheckedChanged);
            // 
            // rbNone
            // 
            this.rbNone.AutoSize = true;
            this.rbNone.Location = new System.Drawing.Point(26, 46);
            this.rbNone.Name = "rbNone";
            this.rbNone.Size = new System.Drawing.Size(51, 17);
            this.rbNone.TabIndex = 1;
            this.rbNone.TabStop = true;
            this.rbNone.Text = "None";
            this.rbNone.UseVisualStyleBackColor = true;
            this.rbNone.CheckedChanged += new System.EventHandler(this.rbNone_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(113, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Visual Data Reduction";
            // 
            // button2
            // 
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button2.Location = new System.Drawing.Point(70, -1);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(40, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "None";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.button1.Location = new System.Drawing.Point(20, -1);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(40, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "All";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 26);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.clbSegmentList);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            this.splitContainer1.Panel1Collapsed = true;
            this.splitContainer1.Panel1MinSize = 0;
            this.splitContainer1.Panel2.Controls.Add(this.listView2);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(782, 379);
            this.splitContainer1.SplitterDistance = 130;
            this.splitContainer1.TabIndex = 15;
            // 
            // DataView
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(782, 405);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolBar1);
            this.DockAreas = WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 50);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataView";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Data View";
            this.Load += new System.EventHandler(this.DataView_Load);
            this.SizeChanged += new System.EventHandler(this.DataView_SizeChanged);
            this.VisibleChanged += new System.EventHandler(this.DataView_VisibleChanged);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Goes through ResetData, which moves the reset to the UI thread when needed.
        /// </summary>
        private void OptionsChange(object sender, EventArgs e)
        {
            ResetData();
        }

        /// <summary>
        /// Maps a current range code to a display label. Codes 0 to 14 run from 200 A down to 4 pA,
        /// and any other code gives "Unknown". Codes 9, 11, 13 and 14 can change with instrument
        /// name, LCI flag or gain. Example: code 5 always gives "2 mA", while code 14 with
        /// IsLCIAttached true and gain 2 gives "400 fA".
        /// </summary>
        private string GetIRangeText(long lRange, int iGain)
        {
            string strRange = "Unknown";

            // Each case assigns its base label before reading m_Device.Limits. If a Limits lookup
            // throws, for instance on a null Name, the base label is returned instead of
            // "Unknown".
            try
            {
                switch (lRange)
                {
                    case 0:
                        strRange = "200 A";
                        break;

                    case 1:
                        strRange = "20 A";
                        break;

                    case 2:
                        strRange = "2 A";
                        break;

                    case 3:
                        strRange = "200 mA";
                        break;

                    case 4:
                        strRange = "20 mA";
                        break;

                    case 5:
                        strRange = "2 mA";
                        break;

                    case 6:
                        strRange = "200 uA";
                        break;

                    case 7:
                        strRange = "20 uA";
                        break;

                    case 8:
                        strRange = "2 uA";
                        break;

                    case 9:
                        strRange = "200 nA";
                        // Without LCI, for the listed instrument names or when P3KADXCH2 is set,
                        // gain 2 or 3 relabels code 9. The row builders bump code 9 only at zero
                        // frequency, so this applies to code 9 points they leave unchanged, such
                        // as those with nonzero frequency.
                        if (!m_Device.Limits.IsLCIAttached && (m_Device.Limits.Name == "VersaSTAT4" || m_Device.Limits.Name.Contains("PMC-2000") || m_Device.Limits.Name.Contains("BRILAVEL3000") || m_Device.P3KADXCH2))
                        {
                            if (iGain == 2)
                                strRange = "20 nA";
                            if (iGain == 3)
                                strRange = "4 nA";
                        }
                        break;

                    case 10:
                        strRange = "20 nA";
                        break;

                    case 11:
                        strRange = "2 nA";
                        // On one instrument name without LCI this step reads "4 nA". A
                        // zero-frequency code 9 point at gain 3 is bumped to code 11 by the row
                        // builders and lands here.
                        if (!m_Device.Limits.IsLCIAttached && m_Device.Limits.Name == "VersaSTAT4")
                            strRange = "4 nA";
                        break;

                    case 12:
                        strRange = "200 pA";
                        break;

                    case 13:
                        strRange = "20 pA";
                        // Without LCI, on names containing one model string, code 13 reads "40
                        // pA". That model's bump turns a zero-frequency code 11 at gain 3 into 13.
                        if (!m_Device.Limits.IsLCIAttached && m_Device.Limits.Name.Contains("BRILAVEL4000"))
                            strRange = "40 pA";
                        break;

                    case 14:
                        strRange = "4 pA";
                        // With LCI the row builders bump code 12 at zero frequency, so gain 2
                        // arrives as 13 and gain 3 as 14. Gain 3 then turns 14 into "80 fA" here.
                        if (m_Device.Limits.IsLCIAttached)
                        {
                            if (iGain == 2)
                                strRange = "400 fA";
                            if (iGain == 3)
                                strRange = "80 fA";
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception /*ex*/)
            {
            }

            return strRange;
        }

        /// <summary>
        /// Rows whose comment equals the localized overload text get a yellow background. Every
        /// other row, including one with an empty comment, gets the normal window color.
        /// </summary>
        private void AdjustColor(ListViewItem lvi, string strComment)
        {
            if (strComment == PowerSTAT.Languages.Strings.Overload)
                lvi.BackColor = System.Drawing.Color.Yellow;
            else
                lvi.BackColor = System.Drawing.SystemColors.Window;
        }

        #region Commands/Triggers
        /// <summary>
        /// Empties the virtual list and drops the cache; rows return only when AddData or
        /// RedrawResults sets a nonzero count again. It runs on the UI thread because ResetData
        /// routes it there.
        /// </summary>
        private void ReallyResetData()
        {
            listView2.SetVirtualListSize(0);
            myCache = null;
        }

        /// <summary>
        /// Callable from a worker thread. In that case BeginInvoke queues the reset on the UI
        /// thread and returns at once, so the list can still show rows right after this call.
        /// </summary>
        public void ResetData()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ResetDataDelegate(ReallyResetData));
            }
            else
            {
                ReallyResetData();
            }
        }

        /// <summary>
        /// Copies the device's per-point selection into the list, the reverse of listView2_MouseUp.
        /// It asks IsDataPointSelected once per ready point, so the cost grows with NumPointsReady.
        /// BeginUpdate and EndUpdate hold off repainting until every index is added.
        /// </summary>
        public void UpdateSelection()
        {
            listView2.BeginUpdate();
            listView2.SelectedIndices.Clear();
            for (int i = 0; i < m_Device.Data.NumPointsReady; i++)
            {
                if (m_Device.Data.IsDataPointSelected(i) == true)
                {
                    listView2.SelectedIndices.Add(i);
                }
            }
            listView2.EndUpdate();
        }

        /// <summary>
        /// Returns the list's own selected-index collection, so it reflects later selection changes
        /// rather than a snapshot.
        /// </summary>
        public ListView.SelectedIndexCollection GetSelectionIndexes()
        {
            return listView2.SelectedIndices;
        }

        /// <summary>
        /// Checking rbNone raises rbNone_CheckedChanged only if it wasn't already checked; that
        /// handler sets state 0, pushes it and redraws.
        /// </summary>
        public void SetDataReductionNone()
        {
            rbNone.Checked = true;
        }

        /// <summary>
        /// Grows the virtual row count to NumPointsReady, retitles the window and refreshes the
        /// segment list. With reduction off (state 0) the title shows only the count. Otherwise it
        /// shows shown-of-transferred, e.g. 120 rows out of 1200 transferred reads "… - 120 of 1200
        /// Points (All Segments)" with the localized words.
        /// </summary>
        public void AddData()
        {
            try
            {
                // Virtual mode must be on before the count is set, because SetVirtualListSize
                // notifies the native control only in VirtualMode.
                listView2.VirtualMode = true;
                if (m_Device.Data.NumPointsReady >= 0)
                {
                    listView2.SetVirtualListSize(m_Device.Data.NumPointsReady);
                    if (m_iDataReductionState == 0)
                        Text = PowerSTAT.Languages.Strings.DataView + " - " + m_Device.Data.NumPointsReady.ToString() + " " + PowerSTAT.Languages.Strings.Points + " (" + strSegmentsShown + ")";
                    else
                        Text = PowerSTAT.Languages.Strings.DataView + " - " + m_Device.Data.NumPointsReady.ToString() + " of " + m_Device.Data.NumPointsTransferredToPc2().ToString() + " " + PowerSTAT.Languages.Strings.Points + " (" + strSegmentsShown + ")";
                }
                UpdateSegments();
                // While acquisition runs, the newest row is scrolled into view; the size check
                // keeps EnsureVisible from getting -1 on an empty list.
                if (m_Device.AcquisitionRunning == true && listView2.VirtualListSize > 0)
                    listView2.EnsureVisible(listView2.VirtualListSize - 1);
            }
            catch (Exception ex)
            {
                // Unlike most methods here, a failure is shown to the user in a message box rather
                // than ignored.
                MessageBox.Show(PowerSTAT.Languages.Strings.Error + ex.Message);
            }
        }

        /// <summary>
        /// Clears the selection, then empties the list and drops the cache. Unlike ResetData it
        /// does no thread hand-off, so it must be called on the UI thread, and any exception is
        /// ignored.
        /// </summary>
        public void RemoveData()
        {
            try
            {
                listView2.SelectedIndices.Clear();
                listView2.SetVirtualListSize(0);
                myCache = null;
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        public delegate void RedrawResultsDelegate();

        /// <summary>
        /// Rebuilds the whole list against the current device data, re-posting itself to the UI
        /// thread when needed. It drops the selection and shrinks to zero with the cache discarded,
        /// so every visible row is fetched again. It then restores the count and forces the segment
        /// checklist to rebuild.
        /// </summary>
        public void RedrawResults()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new RedrawResultsDelegate(RedrawResults));
            }
            else
            {
                try
                {
                    listView2.SelectedIndices.Clear();
                    listView2.SetVirtualListSize(0);
                    myCache = null;
                    listView2.SetVirtualListSize(m_Device.Data.NumPointsReady);
                    iLastNumSegments = -1;
                    UpdateSegments();
                }
                catch (System.Exception /*ex*/)
                {
                }
            }
        }

        /// <summary>
        /// Writes this window's settings into the "DataView" section of the given file. Setting Tag
        /// selects the section, and if that throws, the section is added and selected again. Every
        /// value is stored as text under the key names LoadFromFile reads, and any later error
        /// silently skips the remaining keys.
        /// </summary>
        public void SaveToFile(PARFile2 PARFile)
        {
            try
            {
                try
                {
                    PARFile.Tag = "DataView";                    
                }
                catch (System.Exception)
                {
                    PARFile.Add("DataView");
                    PARFile.Tag = "DataView";
                }
                PARFile.SetKeyValue("Show", m_Device.DataViewWindowState.ToString());
                PARFile.SetKeyValue("ViewSegments", strSegmentsShown);
                PARFile.SetKeyValue("DataReduction", m_iDataReductionState.ToString());
                PARFile.SetKeyValue("ShowEvery", m_strShowEvery);
                PARFile.SetKeyValue("ShowDataFilter", Convert.ToString(toolBarButton1.Pushed));
                PARFile.SetKeyValue("ShowACLabels", cbLabelAC.Checked.ToString());
                PARFile.SetKeyValue("ShowDCLabels", cbLabelDC.Checked.ToString());
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Restores the settings written by SaveToFile. The every-Nth text is filled before the
        /// radios are checked, because checking rbManual raises rbManual_CheckedChanged, which
        /// reads tbShowEvery.Text. An exception outside the inner label block abandons the rest of
        /// the load, leaving later settings as they were.
        /// </summary>
        public void LoadFromFile(PARFile2 PARFile)
        {
            try
            {
                PARFile.Tag = "DataView";
                m_Device.DataViewWindowState = Convert.ToBoolean(PARFile.GetKeyValue("Show"));
                strSegmentsShown = PARFile.GetKeyValue("ViewSegments");
                m_iDataReductionState = Convert.ToInt32(PARFile.GetKeyValue("DataReduction"));
                tbShowEvery.Text = m_strShowEvery = PARFile.GetKeyValue("ShowEvery");
                // The label checkboxes have their own try, so a bad value there doesn't stop the
                // reduction and panel settings from loading.
                try
                {
                    cbLabelAC.Checked = Convert.ToBoolean(PARFile.GetKeyValue("ShowACLabels"));
                    cbLabelDC.Checked = Convert.ToBoolean(PARFile.GetKeyValue("ShowDCLabels"));
                }
                catch (System.Exception /*ex*/)
                {
                }
                // A state outside 0 to 2 checks no radio button but is still pushed to the device
                // by UpdateDataReduction below.
                switch (m_iDataReductionState)
                {
                    case 0:
                        rbNone.Checked = true;
                        break;

                    case 1:
                        rbAutomatic.Checked = true;
                        break;

                    case 2:
                        rbManual.Checked = true;
                        tbShowEvery.Enabled = true;
                        break;
                }
                // Pushes state, every-Nth text and segment filter explicitly, since checking a
                // radio that is already checked raises no CheckedChanged.
                UpdateDataReduction();
                // The toggle's pushed state decides whether the filter panel is shown, as
                // toolBar1_ButtonClick does on a click.
                toolBarButton1.Pushed = Convert.ToBoolean(PARFile.GetKeyValue("ShowDataFilter"));
                if (toolBarButton1.Pushed == true)
                    splitContainer1.Panel1Collapsed = false;
                else
                    splitContainer1.Panel1Collapsed = true;

            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Copies the three view settings into m_Device.Data without redrawing; the radio handlers
        /// follow it with Experiment.RedrawResults.
        /// </summary>
        private void UpdateDataReduction()
        {
            try
            {
                m_Device.Data.DataReduction = m_iDataReductionState;
                m_Device.Data.ShowEvery = m_strShowEvery;
                m_Device.Data.SegmentsToView = strSegmentsShown;
            }
            catch (System.Exception /*ex*/)
            {
            }
        }
        #endregion
        #region Item Props
        private class NewItemData
        {
            public double dCurrent = 0.0;
            public double dPotential = 0.0;
            public double dET = 0.0;
            public double dSyncADC = 0.0;
            public double dSegment = 0.0;
            public double dPoint = 0.0;
            public double dFreq = 0.0;
            public double dZMag = 0.0;
            public string strComment = "";
            public long lIRange = -1;
        }

        /// <summary>
        /// Keeps the list 75 pixels shorter than the window and leaves its width unchanged; a
        /// window 480 pixels high gives a list 405 pixels high.
        /// </summary>
        private void DataView_SizeChanged(object sender, EventArgs e)
        {
            listView2.Size = new Size(listView2.Size.Width, Size.Height - 75);
        }

        /// <summary>
        /// Current segment filter text in the strSegmentsShown format.
        /// </summary>
        public string Segments
        {
            get
            {
                return strSegmentsShown;
            }
        }

        public string ShowEvery
        {
            get
            {
                return m_strShowEvery;
            }
        }

        public int DataReductionState
        {
            get
            {
                return m_iDataReductionState;
            }
        }

        #endregion
        private void btnDataFilter_Click(object sender, EventArgs e)
        {
            try
            {
                if(m_Device.Data != null)
                {
                m_Device.Data.SegmentsAvailable();
                }
                m_Device.Data.DataReduction = m_iDataReductionState;
                m_Device.Data.ShowEvery = m_strShowEvery;
                m_Device.Experiment.SelectNone();
                m_Device.Experiment.RedrawResults();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// When the filter hides any segment, shows the balloon tooltip for 4000 ms, placed 20
        /// pixels above the toolbar's position. "None" also counts as hidden, so it warns too.
        /// </summary>
        private void ShowSegmentWarning()
        {
            try
            {
                if (strSegmentsShown != "All Segments" && strSegmentsShown != "All")
                {
                    Point loc = toolBar1.Location;
                    loc.Y = loc.Y - 20;
                    toolTip1.Show(PowerSTAT.Languages.Strings.SomeSegmentsAreHidden, this, loc, 4000);
                }
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// The timer restarts each time the window becomes visible, so the warning appears about
        /// one second later (Interval is 1000 ms).
        /// </summary>
        private void DataView_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible == true)
                timer1.Enabled = true;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Disabling on the first tick makes the timer fire once per showing.
            timer1.Enabled = false;
            ShowSegmentWarning();
        }

        /// <summary>
        /// Supplies one row on request, either from the cache or by building a new item column by
        /// column. Each header's text is the data type name passed to GetData. The first column
        /// becomes the item text and later ones its subitems, so cell order follows
        /// listView2.Columns. If building fails, the row becomes a single blank cell.
        /// </summary>
        private void listView2_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            // Created on every call and used only for engineering-notation formatting in the
            // current culture.
            SpecialFormatting sf = new SpecialFormatting(System.Windows.Forms.Application.CurrentCulture);
            lock (ItemLock)
            {
                int x = e.ItemIndex;
                try
                {
                    //checks if the item is available in the cache, if not a new item is created
                    if (myCache != null && e.ItemIndex >= firstItem && e.ItemIndex < firstItem + myCache.Length && myCache[e.ItemIndex - firstItem] != null)
                    {
                        e.Item = myCache[e.ItemIndex - firstItem];
                    }
                    else
                    {
                        string strDataText = "";
                        try
                        {
                            // Status is read once per row. Its low four bits are taken as the
                            // range code and bits 6 and 7 as the gain mode, e.g. status 201 gives
                            // range 9 and gain 3.
                            Int32 iStatus = Convert.ToInt32(m_Device.Data.GetData("Status", x, 1, false, false, "", false)[0]);
                            ListViewItem lvi = null;
                            foreach (ColumnHeader pos in listView2.Columns)
                            {
                                if (pos.Text == "Comment")
                                {
                                    try
                                    {
                                        strDataText = m_Device.Data.GetComment(e.ItemIndex, 1)[0];
                                    }
                                    catch (System.Exception /*ex*/)
                                    {
                                    }
                                }
                                else
                                {
                                    double[] NewVal = null;
                                    double[] fNewVal = null;

                                    try
                                    {
                                        NewVal = m_Device.Data.GetData(pos.Text, x, 1, false, false, "", false);
                                        // Frequency is fetched for every column because it decides
                                        // both the gain bump and whether impedance-type cells stay
                                        // blank. If a fetch throws, the array stays null and the
                                        // later index throws, which the outer catch turns into a
                                        // blank row.
                                        fNewVal = m_Device.Data.GetData("Frequency (Hz)", x, 1, false, false, "", false);
                                    }
                                    catch (Exception /*ex*/)
                                    {
                                    }

                                    if (pos.Text == "I Range (A)")
                                    {
                                        long iRange = (iStatus & 0xF);
                                        if (!m_Device.Limits.IsLCIAttached)
                                        {
                                            // On one instrument name the zero-frequency bump
                                            // starts from code 11; other instruments without LCI
                                            // start from 9.
                                            if (m_Device.Limits.Name.Contains("BRILAVEL4000"))
                                            {
                                                // The range is bumped by the gain mode only for
                                                // points whose frequency is 0. Gain mode 2 adds 1
                                                // and gain mode 3 adds 2, so on BRILAVEL4000 code 11
                                                // becomes 12 or 13.
                                                if ((fNewVal[0] == 0) && (iRange == 11))
                                                {
                                                    Int32 iGainMode = (iStatus >> 6) & 0x3;
                                                    if (iGainMode == 2)
                                                        iRange++;
                                                    if (iGainMode == 3)
                                                        iRange += 2;
                                                }
                                            }
                                            else
                                            {
                                                // Example: without LCI on other instruments, a
                                                // zero-frequency point with code 9 and gain 3
                                                // becomes code 11, while the same point at nonzero
                                                // frequency stays 9.
                                                if ((fNewVal[0] == 0) && (iRange == 9))
                                                {
                                                    Int32 iGainMode = (iStatus >> 6) & 0x3;
                                                    if (iGainMode == 2)
                                                        iRange++;
                                                    if (iGainMode == 3)
                                                        iRange += 2;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // With LCI the bump starts from code 12, so gain 2
                                            // gives 13 and gain 3 gives 14.
                                            if ((fNewVal[0] == 0) && (iRange == 12))
                                            {
                                                Int32 iGainMode = (iStatus >> 6) & 0x3;
                                                if (iGainMode == 2)
                                                    iRange++;
                                                if (iGainMode == 3)
                                                    iRange += 2;
                                            }
                                        }
                                        // The gain is passed as well, because some labels also
                                        // depend on it after any bump.
                                        strDataText = GetIRangeText(iRange, ((iStatus >> 6) & 0x3));
                                    }
                                    else
                                    {
                                        //Parse out what units the datatype uses. (What's in the parenthesis)
                                        int iStart = pos.Text.IndexOf("(");
                                        int iEnd = pos.Text.IndexOf(")");
                                        // Turns the two positions into substring start and length.
                                        // Example: in "Frequency (Hz)", "(" is at 10 and ")" at
                                        // 13, so iStart becomes 11 and iEnd 2, giving "Hz".
                                        iEnd = iEnd - iStart - 1;
                                        iStart++;
                                        // No parenthesis gives iStart 0 and one at position 0
                                        // gives 1; both skip unit handling and format the bare
                                        // number.
                                        if (iStart > 1)
                                        {
                                            strDataText = pos.Text.Substring(iStart, iEnd);
                                            bool bBlank = false;
                                            // At zero or negative frequency, cells with
                                            // impedance-type units are left blank. The two
                                            // resistance columns are the exception and still show
                                            // a value.
                                            if (fNewVal[0] <= 0)
                                            {
                                                if (strDataText == "ohms" || strDataText == "Hz" || strDataText == "deg" || strDataText == "H" || strDataText == "F" || strDataText == "S")
                                                {
                                                    if (pos.Text != "Resistance (ohms)" && pos.Text != "E2 Resistance (ohms)")
                                                    {
                                                        bBlank = true;
                                                    }
                                                }
                                            }
                                            if (bBlank)
                                            {
                                                strDataText = "";
                                            }
                                            else if (strDataText == "s" || strDataText == "mAh")
                                            {
                                                // Seconds and mAh show plain decimals with at most
                                                // seven places, so 12.5 shows as "12.5" rather than
                                                // in engineering notation.
                                                strDataText = NewVal[0].ToString("0.#######");
                                            }
                                            else
                                            {
                                                // Unit symbols are swapped in before formatting, so
                                                // a column whose unit is ohms passes "Ω" as the
                                                // unit.
                                                strDataText = strDataText.Replace("ohms", "Ω");
                                                strDataText = strDataText.Replace("deg", "°");
                                                strDataText = sf.EngineeringNotation2(NewVal[0], 3, false, strDataText);
                                            }
                                        }
                                        else
                                        {
                                            strDataText = sf.EngineeringNotation2(NewVal[0], 3, false, "");
                                        }
                                    }
                                }
                                // The first cell becomes the item's text; each later one is
                                // appended as a subitem.
                                if (lvi == null)
                                    lvi = new ListViewItem(strDataText);
                                else
                                    lvi.SubItems.Add(strDataText);

                            }
                            string strComment = "";
                            try
                            {
                                try
                                {
                                    // The comment is fetched again for coloring even when a
                                    // Comment column exists; a failed fetch leaves it empty, which
                                    // gives the normal background.
                                    strComment = m_Device.Data.GetComment(x, 1)[0];
                                }
                                catch (System.Exception /*ex2*/)
                                {
                                }
                                AdjustColor(lvi, strComment);
                            }
                            catch (Exception /*ex*/)
                            {
                            }
                            e.Item = lvi;
                        }
                        catch (Exception /*ex*/)
                        {
                            // A failure anywhere while building still hands the list a one-cell
                            // blank item for this index.
                            e.Item = new ListViewItem("");
                        }
                    }
                }
                catch (Exception /*ex*/)
                {
                }
            }
        }

        #region GridView Events
        /// <summary>
        /// Pushes the list selection into the device. Every ready point is deselected, then each
        /// selected index is marked, and Experiment.SetSelection(null, false) is called. Only a
        /// mouse-up starts this copy.
        /// </summary>
        private void listView2_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                for (int i = 0; i < m_Device.Data.NumPointsReady; i++)
                {
                    m_Device.Data.DataPointSelection(i, false);
                }
                foreach (int i in listView2.SelectedIndices) 
                {
                    m_Device.Data.DataPointSelection(i, true);
                }
                m_Device.Experiment.SetSelection(null, false);
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        private void listView2_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Prebuilds items for the index range the list is about to show, using the same formatting
        /// as RetrieveVirtualItem. A request inside the current cache is ignored; otherwise the
        /// cache is replaced whole. Example: with firstItem 100 and 50 items, a request for 110 to
        /// 140 returns at once. A request for 140 to 190 rebuilds with firstItem 140 and 51 items.
        /// </summary>
        private void listView2_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
            SpecialFormatting sf = new SpecialFormatting(System.Windows.Forms.Application.CurrentCulture);
            try
            {
                //We've gotten a request to refresh the cache.
                //first check if it's really neccesary
                if (myCache != null && e.StartIndex >= firstItem && e.EndIndex <= firstItem + myCache.Length)
                {
                    //If the newly requested cache is a subset of the old cache, 
                    //no need to rebuild everything, so do nothing.
                    return;
                }
                    // Now we need to rebuild the cache. 
                firstItem = e.StartIndex;
                int length = e.EndIndex - e.StartIndex + 1; //indexes are inclusive
                // Fill the cache with the appropriate ListViewItems.
                myCache = new ListViewItem[length];
                string strDataText = "";

                try
                {
                    for (int x = 0; x < length; x++)
                    {
                        Int32 iStatus = Convert.ToInt32(m_Device.Data.GetData("Status", firstItem + x, 1, false, false, "", false)[0]);
                        ListViewItem lvi = null;
                        foreach (ColumnHeader pos in listView2.Columns)
                        {
                            if (pos.Text == "Comment")
                            {
                                strDataText = m_Device.Data.GetComment(firstItem + x, 1)[0];
                            }
                            else
                            {
                                double[] NewVal = m_Device.Data.GetData(pos.Text, firstItem + x, 1, false, false, "", false);
                                double[] fNewVal = m_Device.Data.GetData("Frequency (Hz)", firstItem + x, 1, false, false, "", false);

                                if (pos.Text == "I Range (A)")
                                {
                                    // Same range and gain decoding as RetrieveVirtualItem,
                                    // including the zero-frequency bump from code 11, 9 or 12.
                                    long iRange = (iStatus & 0xF);
                                    if (!m_Device.Limits.IsLCIAttached)
                                    {
                                        if (m_Device.Limits.Name.Contains("BRILAVEL4000"))
                                        {
                                            if ((fNewVal[0] == 0) && (iRange == 11))
                                            {
                                                Int32 iGainMode = (iStatus >> 6) & 0x3;
                                                if (iGainMode == 2)
                                                    iRange++;
                                                if (iGainMode == 3)
                                                    iRange += 2;
                                            }
                                        }
                                        else
                                        {
                                            if ((fNewVal[0] == 0) && (iRange == 9))
                                            {
                                                Int32 iGainMode = (iStatus >> 6) & 0x3;
                                                if (iGainMode == 2)
                                                    iRange++;
                                                if (iGainMode == 3)
                                                    iRange += 2;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if ((fNewVal[0] == 0) && (iRange == 12))
                                        {
                                            Int32 iGainMode = (iStatus >> 6) & 0x3;
                                            if (iGainMode == 2)
                                                iRange++;
                                            if (iGainMode == 3)
                                                iRange += 2;
                                        }
                                    }
                                    strDataText = GetIRangeText(iRange, ((iStatus >> 6) & 0x3));
                                }
                                else
                                {
                                    //Parse out what units the datatype uses. (What's in the parenthesis)
                                    int iStart = pos.Text.IndexOf("(");
                                    int iEnd = pos.Text.IndexOf(")");
                                    iEnd = iEnd - iStart - 1;
                                    iStart++;
                                    if (iStart > 1)
                                    {
                                        strDataText = pos.Text.Substring(iStart, iEnd);
                                        bool bBlank = false;
                                        if (fNewVal[0] <= 0)
                                        {
                                            if (strDataText == "ohms" || strDataText == "Hz" || strDataText == "deg" || strDataText == "H" || strDataText == "F" || strDataText == "S")
                                            {
                                                if (pos.Text != "Resistance (ohms)" && pos.Text != "E2 Resistance (ohms)")
                                                {
                                                    bBlank = true;
                                                }
                                            }
                                        }
                                        if (bBlank)
                                        {
                                            strDataText = "";
                                        }
                                        else if (strDataText == "s" || strDataText == "mAh")
                                        {
                                            strDataText = NewVal[0].ToString("0.#######");
                                        }
                                        else
                                        {
                                            strDataText = strDataText.Replace("ohms", "Ω");
                                            strDataText = strDataText.Replace("deg", "°");
                                            strDataText = sf.EngineeringNotation2(NewVal[0], 3, false, strDataText);
                                        }
                                    }
                                    else
                                    {
                                        strDataText = sf.EngineeringNotation2(NewVal[0], 3, false, "");
                                    }
                                }
                            }
                            if (lvi == null)
                                lvi = new ListViewItem(strDataText);
                            else
                                lvi.SubItems.Add(strDataText);
                        }
                        // If any fetch throws, the loop stops and leaves null entries in myCache.
                        // RetrieveVirtualItem then builds the rows for those indexes itself.
                        AdjustColor(lvi, m_Device.Data.GetComment(firstItem + x, 1)[0]);
                        // Stored at offset x, so RetrieveVirtualItem finds row firstItem + x at
                        // myCache[x].
                        myCache[x] = lvi;
                    }
                }
                catch (Exception /*ex*/)
                {
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        private void btnCustomize_Click(object sender, EventArgs e)
        {
            try
            {
                CustomizeColumns cc = new CustomizeColumns(m_Device);
                if (cc.ShowDialog() == DialogResult.OK)
                {
                    listView2.BeginUpdate();
                    listView2.SetVirtualListSize(0);
                    myCache = null;
                    BuildColumns();
                    listView2.SetVirtualListSize(m_Device.Data.NumPointsReady);
                    listView2.EndUpdate();
                    Hide();
                    Show();
                }
            }
            catch (Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Rebuilds the columns from the device's comma-separated DataTypesList. It keeps only
        /// types whose per-user registry value converts to true; a missing value converts to false
        /// and hides the column. One fixed type name is skipped even when enabled, and Comment goes
        /// last if enabled. Header text must equal the type name because the row builders pass it
        /// to GetData. Types with a unit in parentheses get width 90, others 60.
        /// </summary>
        private void BuildColumns()
        {
            try
            {
                listView2.Columns.Clear();
                RegistryKey predefKey = Registry.CurrentUser;
                // CreateSubKey opens the subkey or creates it empty; an empty subkey enables
                // nothing, so the list then has no columns.
                RegistryKey parKey = predefKey.CreateSubKey(@"Software\PAR\BRILAVEL\DataViewColumns");

                string[] astrDataTypes = m_Device.Data.DataTypesList.Split(',');

                foreach (string item in astrDataTypes)
                {
                    if ((Convert.ToBoolean(parKey.GetValue(item))) && item != "Corrosion Rate (mpy)")
                    {
                        ColumnHeader a = listView2.Columns.Add(item);
                        if (item.Contains("("))
                        {
                            a.Width = 90;
                        }
                        else
                        {
                            a.Width = 60;
                        }
                    }
                }
                if (Convert.ToBoolean(parKey.GetValue("Comment")) == true)
                {
                    ColumnHeader b = listView2.Columns.Add("Comment");
                    b.Width = 120;
                }
                // If anything above throws, this Close is skipped and the columns added so far
                // remain.
                parKey.Close();
            }
            catch (Exception /*ex*/)
            {
            }
        }


        #endregion

        /// <summary>
        /// Hides the docking close button and builds the real columns before any rows are
        /// requested.
        /// </summary>
        private void DataView_Load(object sender, EventArgs e)
        {
            this.CloseButtonVisible = false;
            BuildColumns();
        }

        private void listView2_VisibleChanged(object sender, EventArgs e)
        {
        }

        private void listView2_ColumnReordered(object sender, ColumnReorderedEventArgs e)
        {
        }

        /// <summary>
        /// Refills the segment checklist only when SegmentsAvailable returns a different number
        /// than last time, then restores the checks from strSegmentsShown. It adds iSegments + 1
        /// entries numbered 0 through iSegments. Each label ends with the matching GetSegmentTypes
        /// text for the AC/DC label options, so that array needs at least that many entries.
        /// </summary>
        private void UpdateSegments()
        {
            int iSegments = 0;
            try
            {
                if (m_Device.Data != null)
                {
                    iSegments = (int)m_Device.Data.SegmentsAvailable();
                    if (iLastNumSegments != iSegments)
                    {
                        iLastNumSegments = iSegments;
                        clbSegmentList.Items.Clear();
                        string[] strSegments = m_Device.Data.GetSegmentTypes(cbLabelAC.Checked, cbLabelDC.Checked);
                        for (int i = 0; i <= iSegments; i++)
                        {
                            clbSegmentList.Items.Add("Segment #" + i.ToString() + strSegments[i]);
                        }
                        // The list was just cleared, so nothing needs unchecking; "All" is treated
                        // the same as "All Segments".
                        if (strSegmentsShown == "All Segments" || strSegmentsShown == "All")
                        {
                            for (int i = 0; i < clbSegmentList.Items.Count; i++)
                            {
                                clbSegmentList.SetItemChecked(i, true);
                            }
                        }
                        else
                        {
                            string strTemp = strSegmentsShown;
                            if (strTemp != "None")
                            {
                                // Strips the 9-character "Segments " prefix, so "Segments 0,2"
                                // becomes "0,2" and checks entries 0 and 2. An index at or past
                                // the item count is skipped, and a piece that doesn't convert ends
                                // the loop through the catch.
                                strTemp = strTemp.Remove(0, 9);
                                string[] array = strTemp.Split(',');
                                int iVal;

                                foreach (string strVal in array)
                                {
                                    iVal = Convert.ToInt32(strVal);
                                    if (iVal < clbSegmentList.Items.Count)
                                    {
                                        clbSegmentList.SetItemChecked(iVal, true);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Dispatches by button. The filter toggle shows or collapses the side panel. Customize
        /// Columns opens the dialog and rebuilds columns and rows on OK. The two scroll buttons
        /// jump to the first or last row. On an empty list EnsureVisible gets an invalid index and
        /// throws, and the catch absorbs it.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            try
            {
                if (e.Button == toolBarButton1)
                {
                    if (e.Button.Pushed == true)
                    {
                        splitContainer1.Panel1Collapsed = false;
                    }
                    else
                    {
                        splitContainer1.Panel1Collapsed = true;
                    }
                }
                else if (e.Button == toolBarButton2)
                {
                    CustomizeColumns cc = new CustomizeColumns(m_Device);
                    if (cc.ShowDialog() == DialogResult.OK)
                    {
                        listView2.BeginUpdate();
                        // The count goes to zero and the cache is dropped before the columns
                        // change, so no item built for the old column layout is shown.
                        listView2.SetVirtualListSize(0);
                        myCache = null;
                        BuildColumns();
                        listView2.SetVirtualListSize(m_Device.Data.NumPointsReady);
                        listView2.EndUpdate();
                        // Hiding and showing the window again makes the rebuilt columns and the
                        // refetched rows take effect.
                        Hide();
                        Show();
                    }
                }
                else if (e.Button == tbbGoToTop)
                {
                    listView2.EnsureVisible(0);
                }
                else if (e.Button == tbbGoToBottom)
                {
                    listView2.EnsureVisible(listView2.VirtualListSize-1);
                }
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Checks every segment, which makes GetCheckedSegments return "All Segments", then pushes
        /// the filter and redraws.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < clbSegmentList.Items.Count; i++)
                {
                    clbSegmentList.SetItemChecked(i, true);
                }
                strSegmentsShown = GetCheckedSegments();

                m_Device.Data.SegmentsToView = strSegmentsShown;
                m_Device.Experiment.SelectNone();
                m_Device.Experiment.RedrawResults();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Unchecks every segment; with at least one segment this gives "None", but an empty
        /// checklist still gives "All Segments".
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < clbSegmentList.Items.Count; i++)
                {
                    clbSegmentList.SetItemChecked(i, false);
                }
                strSegmentsShown = GetCheckedSegments();

                m_Device.Data.SegmentsToView = strSegmentsShown;
                m_Device.Experiment.SelectNone();
                m_Device.Experiment.RedrawResults();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Builds the filter text from the checklist. All checked, including an empty list, gives
        /// "All Segments", and none checked gives "None". Otherwise it is "Segments " plus the
        /// checked indices in ascending order. Example: four segments with 0 and 2 checked give
        /// "Segments 0,2", the form UpdateSegments parses back.
        /// </summary>
        private string GetCheckedSegments()
        {
            string strSegment = "All Segments";
            try
            {
                if (clbSegmentList.Items.Count != clbSegmentList.CheckedItems.Count)
                {
                    strSegment = "Segments ";
                    for (int i = 0; i < clbSegmentList.CheckedIndices.Count; i++)
                    {
                        if (i != 0)
                        {
                            strSegment += ",";
                        }
                        strSegment += clbSegmentList.CheckedIndices[i].ToString();
                    }
                    if (strSegment == "Segments ")
                        strSegment = "None";
                }
            }
            catch (System.Exception /*ex*/)
            {
            }

            return strSegment;
        }

        /// <summary>
        /// Recomputes the filter from the current checks, pushes it to the device and redraws.
        /// </summary>
        private void clbSegmentList_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {

                strSegmentsShown = GetCheckedSegments();

                m_Device.Data.SegmentsToView = strSegmentsShown;
                m_Device.Experiment.SelectNone();
                m_Device.Experiment.RedrawResults();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Automatic is state 1; it pushes the settings and disables the every-Nth box, which only
        /// Manual enables.
        /// </summary>
        private void rbAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_iDataReductionState = 1;
                UpdateDataReduction();
                tbShowEvery.Enabled = false;
                m_Device.Experiment.SelectNone();
                m_Device.Experiment.RedrawResults();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// None is state 0, which also makes AddData show the plain point count in the title.
        /// </summary>
        private void rbNone_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_iDataReductionState = 0;
                UpdateDataReduction();
                tbShowEvery.Enabled = false;
                m_Device.Experiment.SelectNone();
                m_Device.Experiment.RedrawResults();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Manual is state 2. It enables the box and takes its current text as the every-Nth value.
        /// UpdateDataReduction first pushes the previously stored value, which the next line
        /// replaces.
        /// </summary>
        private void rbManual_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                m_iDataReductionState = 2;
                UpdateDataReduction();
                tbShowEvery.Enabled = true;
                m_Device.Data.ShowEvery = m_strShowEvery = tbShowEvery.Text;
                m_Device.Experiment.SelectNone();
                m_Device.Experiment.RedrawResults();

            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Commits the every-Nth box when focus leaves it. Empty text or a value below 1 becomes
        /// "1", so "0" turns into "1". Text that overflows Int32, such as eleven nines, throws, and
        /// nothing is pushed or redrawn.
        /// </summary>
        private void tbShowEvery_Leave(object sender, EventArgs e)
        {
            try            
            {
                if (tbShowEvery.Text == "" || Convert.ToInt32(tbShowEvery.Text) < 1)
                {
                    tbShowEvery.Text = "1";
                }
                m_Device.Data.DataReduction = m_iDataReductionState;
                m_Device.Data.ShowEvery = m_strShowEvery = tbShowEvery.Text;
                m_Device.Experiment.SelectNone();
                m_Device.Experiment.RedrawResults();
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Lets only digits, Backspace and Enter into the box; any other key is dropped by setting
        /// Handled. Enter commits the text as typed to the device and redraws.
        /// </summary>
        protected virtual void KeyPress_Validating(object sender, KeyPressEventArgs e)
        {
            string strValid = "0123456789\b\r";
            try
            {
                if (strValid.IndexOf(e.KeyChar) > -1)
                {
                    if (e.KeyChar == '\b')
                    {
                        e.Handled = false;
                        return;
                    }
                    else if (e.KeyChar == '\r')
                    {
                        m_Device.Data.ShowEvery = m_strShowEvery = tbShowEvery.Text;
                        m_Device.Experiment.SelectNone();
                        m_Device.Experiment.RedrawResults();
                        e.Handled = false;
                        return;
                    }
                }
                else
                {
                    e.Handled = true;
                }
            }
            catch (System.Exception /*ex*/)
            {
            }
        }

        /// <summary>
        /// Only triggers a redraw. UpdateSegments reads the label options when it rebuilds the
        /// checklist, which happens after iLastNumSegments is reset, as RedrawResults does.
        /// </summary>
        private void cbLabelAC_CheckedChanged(object sender, EventArgs e)
        {
            m_Device.Experiment.SelectNone();
            m_Device.Experiment.RedrawResults();
        }

        /// <summary>
        /// Same as the AC label handler, for the DC option.
        /// </summary>
        private void cbLabelDC_CheckedChanged(object sender, EventArgs e)
        {
            m_Device.Experiment.SelectNone();
            m_Device.Experiment.RedrawResults();
        }

        private void listView2_SelectedIndexChanged(object sender, EventArgs e)
        {
            
        }

        private void listView2_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e)
        {
    
        }
    }
}
