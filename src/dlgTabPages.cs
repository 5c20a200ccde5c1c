/*
 * A dialog for editing the pages of a TabPages collection. LoadData adds the existing pages to a
 * preview tab control. The toolbar adds, deletes and reorders pages, and OK writes the final order
 * back into objRet.Pages. Whenever the selected page changes, showCurPage points the property and
 * event lists at it. Two draggable labels split the lower area into four panes, and the Resize
 * handler lays the panes out again from their positions. LoadData must run before any toolbar
 * click, because the handlers read objRet.Owner.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EPControl;

namespace EPTab
{
    public class dlgTabPages : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These constants are positions in toolBar1.Buttons, matched against IndexOf in
        /// toolBar1_ButtonClick. Position 2 is the separator toolBarButton3, so the AddRange order
        /// in InitializeComponent must stay in step with them.
        /// </summary>
        private const int BT_NEW = 0;
        private const int BT_DEL = 1;
        private const int BT_OK = 3;
        private const int BT_CANCEL = 4;
        private const int BT_LEFT = 5;
        private const int BT_RIGHT = 6;
        private System.Windows.Forms.ToolBar toolBar1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolBarButton btNewTagPage;
        private System.Windows.Forms.ToolBarButton btDelTabPage;
        private System.Windows.Forms.ToolBarButton toolBarButton3;
        private System.Windows.Forms.ToolBarButton btOK;
        private System.Windows.Forms.ToolBarButton btCancel;
        private System.Windows.Forms.Label lblSep;
        private EPControl.clsPropertyWnd lstProp;
        private EPControl.clsEventWnd lstEvent;
        private System.Windows.Forms.TextBox txtDescProp;
        private System.Windows.Forms.TextBox txtDescEvent;
        private System.Windows.Forms.Label lblSepH;
        /// <summary>
        /// The collection being edited: it is set by LoadData and its Pages are rebuilt on OK, so
        /// the caller reads it after the dialog closes.
        /// </summary>
        public TabPages objRet = null;
        /// <summary>
        /// The pointer's offset inside a splitter label when the button went down, so that a drag
        /// moves the label by the pointer's movement rather than snapping the label's edge to the
        /// pointer.
        /// </summary>
        private int x0 = 0;
        private int y0 = 0;
        private EPTab tabControl1;
        private System.Windows.Forms.ToolBarButton btLeft;
        private System.Windows.Forms.ToolBarButton btRight;
        /// <summary>
        /// The page whose properties and events the two lists currently show.
        /// </summary>
        private EPTabPage curPage = null;
        public dlgTabPages()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Keeps the property and event lists following whichever tab is selected.
            tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(dlgTabPages));
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.btNewTagPage = new System.Windows.Forms.ToolBarButton();
            this.btDelTabPage = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.btOK = new System.Windows.Forms.ToolBarButton();
            this.btCancel = new System.Windows.Forms.ToolBarButton();
            this.btLeft = new System.Windows.Forms.ToolBarButton();
            this.btRight = new System.Windows.Forms.ToolBarButton();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lstProp = new EPControl.clsPropertyWnd();
            this.lstEvent = new EPControl.clsEventWnd();
            this.lblSep = new System.Windows.Forms.Label();
            this.txtDescProp = new System.Windows.Forms.TextBox();
            this.txtDescEvent = new System.Windows.Forms.TextBox();
            this.lblSepH = new System.Windows.Forms.Label();
            this.tabControl1 = new EPTab();
            this.SuspendLayout();
            // 
            // toolBar1
            // 
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                         this.btNewTagPage,
                                                                                         this.btDelTabPage,
                                                                                         this.toolBarButton3,
                                                                                         this.btOK,
                                                                                         this.btCancel,
                                                                                         this.btLeft,
                                                                                         this.btRight});
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.imageList1;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(474, 42);
            this.toolBar1.TabIndex = 1;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // btNewTagPage
            // 
            this.btNewTagPage.ImageIndex = 0;
            this.btNewTagPage.Text = "New TagPage";
            // 
            // btDelTabPage
            // 
            this.btDelTabPage.ImageIndex = 1;
            this.btDelTabPage.Text = "Del TabPage";
            // 
            // toolBarButton3
            // 
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btOK
            // 
            this.btOK.ImageIndex = 3;
            this.btOK.Text = "OK";
            // 
            // btCancel
            // 
            this.btCancel.ImageIndex = 2;
            this.btCancel.Text = "Cancel"; 
            // 
            // btLeft
            // 
            this.btLeft.ImageIndex = 4;
            // 
            // btRight
            // 
            this.btRight.ImageIndex = 5;
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // lstProp
            // 
            this.lstProp.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstProp.IntegralHeight = false;
            this.lstProp.ItemHeight = 18;
            this.lstProp.Location = new System.Drawing.Point(8, 104);
            this.lstProp.Name = "lstProp";
            this.lstProp.Size = new System.Drawing.Size(216, 232);
            this.lstProp.TabIndex = 2;
            // 
            // lstEvent
            // 
            this.lstEvent.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lstEvent.Font = new System.Drawing.Font("Times New Roman", 8F);
            this.lstEvent.IntegralHeight = false;
            this.lstEvent.ItemHeight = 18;
            this.lstEvent.Location = new System.Drawing.Point(232, 104);
            this.lstEvent.Name = "lstEvent";
            this.lstEvent.Size = new System.Drawing.Size(232, 232);
            this.lstEvent.TabIndex = 3;
            // 
            // lblSep
            // 
            this.lblSep.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.lblSep.Cursor = Cursors.VSplit;
            this.lblSep.Location = new System.Drawing.Point(225, 104);
            this.lblSep.Name = "lblSep";
            this.lblSep.Size = new System.Drawing.Size(6, 304);
            this.lblSep.TabIndex = 4;
            this.lblSep.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSep_MouseMove);
            this.lblSep.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblSep_MouseDown);
            // 
            // txtDescProp
            // 
            this.txtDescProp.Location = new System.Drawing.Point(8, 336);
            this.txtDescProp.Multiline = true;
            this.txtDescProp.Name = "txtDescProp";
            this.txtDescProp.ReadOnly = true;
            this.txtDescProp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescProp.Size = new System.Drawing.Size(216, 72);
            this.txtDescProp.TabIndex = 5;
            this.txtDescProp.Text = "";
            // 
            // txtDescEvent
            // 
            this.txtDescEvent.Location = new System.Drawing.Point(232, 336);
            this.txtDescEvent.Multiline = true;
            this.txtDescEvent.Name = "txtDescEvent";
            this.txtDescEvent.ReadOnly = true;
            this.txtDescEvent.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescEvent.Size = new System.Drawing.Size(232, 72);
            this.txtDescEvent.TabIndex = 6;
            this.txtDescEvent.Text = "";
            // 
            // lblSepH
            // 
            this.lblSepH.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.lblSepH.Cursor = Cursors.HSplit;
            this.lblSepH.Location = new System.Drawing.Point(8, 329);
            this.lblSepH.Name = "lblSepH";
            this.lblSepH.Size = new System.Drawing.Size(456, 6);
            this.lblSepH.TabIndex = 7;
            this.lblSepH.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblSepH_MouseMove);
            this.lblSepH.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblSepH_MouseDown);
            // 
            // tabControl1
            // 
            this.tabControl1.Location = new System.Drawing.Point(8, 48);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.Size = new System.Drawing.Size(456, 48);
            this.tabControl1.TabIndex = 8;
            // 
            // dlgTabPages
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(474, 414);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                           this.tabControl1,
                                                                           this.lblSepH,
                                                                           this.txtDescEvent,
                                                                           this.txtDescProp,
                                                                           this.lblSep,
                                                                           this.lstEvent,
                                                                           this.lstProp,
                                                                           this.toolBar1});
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "dlgTabPages";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tab Pages";
            this.Resize += new System.EventHandler(this.dlgTabPages_Resize);
            this.ResumeLayout(false);

        }
        #endregion

        public void LoadData(TabPages val)
        {
            objRet = val;
            // The cast assumes the owner is a TabControl. Its image list and IDs are copied onto
            // the preview control.
            tabControl1.ImageList = ((TabControl)objRet.Owner).ImageList;
            tabControl1.ID = objRet.Owner.ID;
            tabControl1.ParentID = objRet.Owner.ParentID;

            int iCount = objRet.Count;
            if (iCount > 0)
            { // Display tab pages from supplied array
                for (int i = 0; i < iCount; i++)
                    tabControl1.Controls.Add(objRet[i]);
                // OnDeserialize runs on each page only after every page has been added. With zero
                // pages nothing is selected and the lists stay empty.
                for (int i = 0; i<iCount; i++)
                    objRet[i].OnDeserialize();
                tabControl1.SelectedIndex = 0;
                // curPage and the lists are set directly instead of through the change event,
                // since selecting index 0 need not raise it.
                curPage = tabControl1.TabPages[0] as EPTabPage;
                showCurPage();
            }
        }

        private void showCurPage()
        {
            // Both lists are cleared and then rebound to curPage. Every change of curPage ends
            // with this call.
            lstProp.Items.Clear();
            lstProp.setPerformer(curPage);
            lstEvent.Items.Clear();
            lstEvent.setPerformer(curPage);
        }

        private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int index = tabControl1.SelectedIndex;
            // SelectedIndex is -1 when no tab is selected; the lists are then left as they are.
            if (index >= 0)
            {
                curPage = tabControl1.TabPages[index] as EPTabPage;
                showCurPage();
            }
        }

        private void dlgTabPages_Resize(object sender, System.EventArgs e)
        {
            // The splitters are first pushed at least 10 pixels past the property list's left and
            // top edges so the left column keeps a positive size. lstProp.Left serves as the
            // margin on both sides: with client width 474 and Left 8, the tab control gets
            // 474-16=458.
            if (lblSep.Left <= lstProp.Left) lblSep.Left = lstProp.Left + 10;
            if (lblSepH.Top <= lstProp.Top) lblSepH.Top = lstProp.Top + 10;
            int nn = ClientSize.Width - tabControl1.Left*2;
            if (nn > 0) tabControl1.Width = nn;
            nn = ClientSize.Height - lblSep.Top - 3;
            if (nn > 0) lblSep.Height = nn;
            nn = ClientSize.Width - lblSepH.Left - lstProp.Left;
            if (nn > 0) lblSepH.Width = nn;
            // The left column ends one pixel before the vertical splitter and the right column
            // starts one pixel after it. With splitter Left 225, width 6 and list Left 8, the
            // property list is 216 wide and the event list starts at 232.
            lstProp.Width = lblSep.Left - lstProp.Left - 1;
            txtDescProp.Width = lstProp.Width;
            lstEvent.Left = lblSep.Left + lblSep.Width + 1;
            txtDescEvent.Left = lstEvent.Left;
            // With the horizontal splitter at 329 and list Top 104, the lists become 224 high and
            // the description boxes start at 329+6+1=336.
            lstProp.Height = lblSepH.Top - lstProp.Top - 1;
            lstEvent.Height = lstProp.Height;
            txtDescProp.Top = lblSepH.Top + lblSepH.Height + 1;
            txtDescEvent.Top = txtDescProp.Top;
            // The right margin again equals lstProp.Left: 474-232-8=234. Each width and height set
            // here is skipped when it would be zero or negative.
            nn = ClientSize.Width - lstEvent.Left - lstProp.Left;
            if (nn > 0)
            {
                lstEvent.Width = nn;
                txtDescEvent.Width = nn;
            }
            nn = ClientSize.Height - txtDescProp.Top - 3;
            if (nn > 0)
            {
                txtDescProp.Height = nn;
                txtDescEvent.Height = nn;
            }
        }

        private void lblSep_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // e.X is relative to the label, because the handler is attached to it.
            x0 = e.X;
        }

        private void lblSep_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The new left is the label's left plus the pointer's movement since the press;
                // for example x0 3, e.X 13 and Left 225 give 235. It is accepted only if it is
                // strictly right of the list's edge and more than 20 pixels from the right of the
                // client area.
                int x = e.X - x0 + lblSep.Left;
                if (x > lstProp.Left && x < (ClientSize.Width-20))
                {
                    lblSep.Left = x;
                    dlgTabPages_Resize(this, null);
                }
            }
        }

        private void lblSepH_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            y0 = e.Y;
        }

        private void lblSepH_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Same rule vertically, measured against the list's top and the client area's
                // height.
                int y = e.Y - y0 + lblSepH.Top;
                if (y > lstProp.Top && y < (ClientSize.Height-20))
                {
                    lblSepH.Top = y;
                    dlgTabPages_Resize(this, null);
                }
            }
        }

        private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            int index;
            // The separator at position 2 and any unlisted position fall through with no action.
            switch (toolBar1.Buttons.IndexOf(e.Button))
            {
                case BT_NEW: // New Tab Page
                    {
                    Control c = objRet.Owner as Control;
                    // A new page needs the owner to be a Control placed on an EPForm; otherwise
                    // the click does nothing.
                    if (c == null) return;
                    EPForm form = c.FindForm() as EPForm;
                    if (form == null) return;
                    int id = clsAppGlobals.GetNewPerformerID(form);
                    // The ID is raised above the owner's ID and then above each page in turn. For
                    // example, a generated 5 with owner ID 7 becomes 8; pages with IDs 8 and then
                    // 9 push it to 9 and then 10.
                    if (id <= objRet.Owner.ID) id = objRet.Owner.ID + 1;
                    int i;
                    for (i = 0; i < tabControl1.TabPages.Count; i++)
                    {
                        if (id <= ((Iepid)tabControl1.TabPages[i]).ID) id = ((Iepid)tabControl1.TabPages[i]).ID + 1;
                    }
                    curPage = new EPTabPage();
                    curPage.ID = id;
                    curPage.ParentID = form.ID;
                    curPage.InstanceName = form.GetNewControlName(curPage.StaticTypeName, id);
                    // verify if InstanceName is new and increment it
                    int count = 1;
                    // After each rename the whole scan starts again, until no page shares the
                    // name. Renamed pages get StaticTypeName followed by 2, 3 and so on.
                    bool isDup = true;
                    while (isDup)
                    {
                        isDup = false;
                        for (i = 0; i < tabControl1.Controls.Count; i++)
                        {
                            EPTabPage tp = tabControl1.Controls[i] as EPTabPage;
                            if (tp != null) // This should be always the case
                                if (curPage.InstanceName == tp.InstanceName)
                                {
                                    count++;
                                    isDup = true;
                                    curPage.InstanceName = curPage.StaticTypeName + count;
                                    break;
                                }
                        }
                    }
                    
                    // Selecting the new last index raises the change event, which refreshes the
                    // lists. The explicit call covers a first page, for which index 0 may already
                    // be selected.
                    curPage.setDefault();
                    tabControl1.Controls.Add(curPage);
                    tabControl1.SelectedIndex = tabControl1.Controls.Count - 1;
                    if (tabControl1.Controls.Count == 1)
                        showCurPage();
                    }
                    break;

                case BT_DEL: // Delete Tab Page
                    index = tabControl1.SelectedIndex;
                    if (index >=0 && index < tabControl1.TabPages.Count)
                    {
                        // The page leaves only the preview control; objRet.Pages is rebuilt only
                        // on OK.
                        tabControl1.TabPages.RemoveAt(index);
                        if (tabControl1.TabPages.Count > 0)
                        {
                            // After a removal, the same index selects the next page. If the last
                            // page was removed, it is clamped to the new last page. The index may
                            // not change, so no change event fires: the panes are refreshed here.
                            if (index >= tabControl1.TabPages.Count)
                                index = tabControl1.TabPages.Count-1;
                            if (index < 0) break;
                            tabControl1.SelectedIndex = index;
                            curPage = tabControl1.TabPages[index] as EPTabPage;
                            showCurPage();
                        }
                        else
                        {
                            // With no pages left the lists are emptied directly.
                            lstProp.Items.Clear();
                            lstEvent.Items.Clear();
                        }
                    }
                    break;

                case BT_OK: // OK
                    // Pages are rebuilt in displayed order, and ChildItemIndex stores each page's
                    // current position, so the order set with the arrow buttons is kept.
                    objRet.Pages = new EPTabPage[tabControl1.Controls.Count];
                    for(int i=0; i<objRet.Pages.Length; i++)
                    {
                        objRet.Pages[i] = tabControl1.TabPages[i] as EPTabPage;
                        objRet.Pages[i].ChildItemIndex = tabControl1.TabPages.IndexOf(tabControl1.TabPages[i]);
                    }
                    DialogResult = DialogResult.OK;
                    Close();
                    break;

                case BT_CANCEL: // Cancel
                    // Cancel leaves objRet.Pages unwritten.
                    DialogResult = DialogResult.Cancel;
                    Close();
                    break;

                case BT_LEFT: // Move selected page left
                    {
                        index = tabControl1.SelectedIndex;
                        // Nothing happens when no page is selected or the first page is selected.
                        if (index <= 0 || index >= tabControl1.TabPages.Count) break;
                        
                        // The pages are copied into an array and the selected page is swapped with
                        // its left neighbour. All pages are then cleared and added again, and the
                        // selection follows the moved page. For example, A,B,C with B selected
                        // become B,A,C with index 0 selected.
                        EPTabPage[] tmp = new EPTabPage[tabControl1.TabPages.Count];
                        int i;
                        for (i = 0; i<tmp.Length; i++)
                            tmp[i] = (EPTabPage)tabControl1.TabPages[i];
                        EPTabPage ss = tmp[index];
                        tmp[index] = tmp[index-1];
                        tmp[index-1] = ss;
                        tabControl1.TabPages.Clear();
                        tabControl1.TabPages.AddRange(tmp);
                        tabControl1.SelectedIndex = index-1;
                    }
                    break;

                case BT_RIGHT: // Move selected page right
                    index = tabControl1.SelectedIndex;
                    // This mirrors the left move; the last page cannot move right.
                    if (index >=0 && index < tabControl1.TabPages.Count-1)
                    {
                        EPTabPage[] tmp = new EPTabPage[tabControl1.TabPages.Count];
                        int i;
                        for (i = 0; i<tmp.Length; i++)
                            tmp[i] = (EPTabPage)tabControl1.TabPages[i];
                        EPTabPage ss = tmp[index];
                        tmp[index] = tmp[index+1];
                        tmp[index+1] = ss;
                        tabControl1.TabPages.Clear();
                        tabControl1.TabPages.AddRange(tmp);
                        tabControl1.SelectedIndex = index+1;
                    }
                    break;
            }
        }
    }
}
