namespace CyneLor {
    partial class MainForm
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.itemView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.pageBox = new System.Windows.Forms.TextBox();
            this.pageLabel = new System.Windows.Forms.Label();
            this.rotateRightCheckBox = new System.Windows.Forms.CheckBox();
            this.rotateLeftCheckBox = new System.Windows.Forms.CheckBox();
            this.extractCustomButton = new System.Windows.Forms.CheckBox();
            this.openPDFButton = new System.Windows.Forms.Button();
            this.downButton = new System.Windows.Forms.Button();
            this.upButton = new System.Windows.Forms.Button();
            this.deleteAllButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.extractButton = new System.Windows.Forms.Button();
            this.splitAllButton = new System.Windows.Forms.Button();
            this.splitButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.scrollBar = new System.Windows.Forms.VScrollBar();
            this.canvas = new System.Windows.Forms.Panel();
            this.drawbox = new System.Windows.Forms.PictureBox();
            this.instructions = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.openStrip = new System.Windows.Forms.ToolStripButton();
            this.saveStrip = new System.Windows.Forms.ToolStripButton();
            this.saveEachStrip = new System.Windows.Forms.ToolStripButton();
            this.exitStrip = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripDropDownButton();
            this.webToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.autoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.japaneseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dPIToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dPIToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.dPIToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.dPIToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.zoomBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.drawTimer = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.canvas.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.drawbox)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(6, 33);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.itemView);
            this.splitContainer1.Panel1.Controls.Add(this.pageBox);
            this.splitContainer1.Panel1.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.pageLabel);
            this.splitContainer1.Panel2.Controls.Add(this.rotateRightCheckBox);
            this.splitContainer1.Panel2.Controls.Add(this.rotateLeftCheckBox);
            this.splitContainer1.Panel2.Controls.Add(this.extractCustomButton);
            this.splitContainer1.Panel2.Controls.Add(this.openPDFButton);
            this.splitContainer1.Panel2.Controls.Add(this.downButton);
            this.splitContainer1.Panel2.Controls.Add(this.upButton);
            this.splitContainer1.Panel2.Controls.Add(this.deleteAllButton);
            this.splitContainer1.Panel2.Controls.Add(this.deleteButton);
            this.splitContainer1.Panel2.Controls.Add(this.extractButton);
            this.splitContainer1.Panel2.Controls.Add(this.splitAllButton);
            this.splitContainer1.Panel2.Controls.Add(this.splitButton);
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel2);
            this.splitContainer1.Size = new System.Drawing.Size(692, 568);
            this.splitContainer1.SplitterDistance = 244;
            this.splitContainer1.SplitterWidth = 6;
            this.splitContainer1.TabIndex = 2;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // itemView
            // 
            this.itemView.AllowDrop = true;
            this.itemView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3,
            this.columnHeader4,
            this.columnHeader5});
            this.itemView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.itemView.Font = new System.Drawing.Font("Arial", 9F);
            this.itemView.FullRowSelect = true;
            this.itemView.GridLines = true;
            this.itemView.HideSelection = false;
            this.itemView.Location = new System.Drawing.Point(5, 5);
            this.itemView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.itemView.Name = "itemView";
            this.itemView.Size = new System.Drawing.Size(234, 558);
            this.itemView.TabIndex = 0;
            this.itemView.UseCompatibleStateImageBehavior = false;
            this.itemView.View = System.Windows.Forms.View.Details;
            this.itemView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.itemView_ColumnClick);
            this.itemView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.itemView_ItemDrag);
            this.itemView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.itemView_ItemSelectionChanged);
            this.itemView.SelectedIndexChanged += new System.EventHandler(this.itemView_SelectedIndexChanged);
            this.itemView.DragDrop += new System.Windows.Forms.DragEventHandler(this.itemView_DragDrop);
            this.itemView.DragEnter += new System.Windows.Forms.DragEventHandler(this.itemView_DragEnter);
            this.itemView.DragOver += new System.Windows.Forms.DragEventHandler(this.itemView_DragOver);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "ファイル名";
            this.columnHeader1.Width = 113;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "始";
            this.columnHeader2.Width = 26;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "終";
            this.columnHeader3.Width = 26;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "回転";
            this.columnHeader4.Width = 42;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "フルパス";
            this.columnHeader5.Width = 0;
            // 
            // pageBox
            // 
            this.pageBox.Font = new System.Drawing.Font("Arial", 16F);
            this.pageBox.Location = new System.Drawing.Point(148, 82);
            this.pageBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.pageBox.Name = "pageBox";
            this.pageBox.ReadOnly = true;
            this.pageBox.Size = new System.Drawing.Size(73, 50);
            this.pageBox.TabIndex = 0;
            this.pageBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.pageBox.TextChanged += new System.EventHandler(this.pageBox_TextChanged);
            // 
            // pageLabel
            // 
            this.pageLabel.Font = new System.Drawing.Font("Arial", 21.75F, System.Drawing.FontStyle.Underline);
            this.pageLabel.ForeColor = System.Drawing.Color.MidnightBlue;
            this.pageLabel.Location = new System.Drawing.Point(1, 10);
            this.pageLabel.Name = "pageLabel";
            this.pageLabel.Size = new System.Drawing.Size(90, 37);
            this.pageLabel.TabIndex = 14;
            this.pageLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rotateRightCheckBox
            // 
            this.rotateRightCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.rotateRightCheckBox.Font = new System.Drawing.Font("Arial", 8.25F);
            this.rotateRightCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("rotateRightCheckBox.Image")));
            this.rotateRightCheckBox.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.rotateRightCheckBox.Location = new System.Drawing.Point(49, 243);
            this.rotateRightCheckBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rotateRightCheckBox.Name = "rotateRightCheckBox";
            this.rotateRightCheckBox.Size = new System.Drawing.Size(39, 62);
            this.rotateRightCheckBox.TabIndex = 6;
            this.rotateRightCheckBox.Text = "Right";
            this.rotateRightCheckBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.rotateRightCheckBox.UseVisualStyleBackColor = true;
            this.rotateRightCheckBox.CheckedChanged += new System.EventHandler(this.rotateRightCheckBox_CheckedChanged);
            this.rotateRightCheckBox.Leave += new System.EventHandler(this.rotateRightCheckBox_Leave);
            // 
            // rotateLeftCheckBox
            // 
            this.rotateLeftCheckBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.rotateLeftCheckBox.Font = new System.Drawing.Font("Arial", 8.25F);
            this.rotateLeftCheckBox.Image = ((System.Drawing.Image)(resources.GetObject("rotateLeftCheckBox.Image")));
            this.rotateLeftCheckBox.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.rotateLeftCheckBox.Location = new System.Drawing.Point(6, 243);
            this.rotateLeftCheckBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.rotateLeftCheckBox.Name = "rotateLeftCheckBox";
            this.rotateLeftCheckBox.Size = new System.Drawing.Size(39, 62);
            this.rotateLeftCheckBox.TabIndex = 5;
            this.rotateLeftCheckBox.Text = "Left";
            this.rotateLeftCheckBox.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.rotateLeftCheckBox.UseVisualStyleBackColor = true;
            this.rotateLeftCheckBox.CheckedChanged += new System.EventHandler(this.rotateLeftCheckBox_CheckedChanged);
            this.rotateLeftCheckBox.Leave += new System.EventHandler(this.rotateLeftCheckBox_Leave);
            // 
            // extractCustomButton
            // 
            this.extractCustomButton.Appearance = System.Windows.Forms.Appearance.Button;
            this.extractCustomButton.Font = new System.Drawing.Font("Arial", 6.75F);
            this.extractCustomButton.Location = new System.Drawing.Point(6, 203);
            this.extractCustomButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.extractCustomButton.Name = "extractCustomButton";
            this.extractCustomButton.Size = new System.Drawing.Size(82, 25);
            this.extractCustomButton.TabIndex = 4;
            this.extractCustomButton.Text = "extract Custom";
            this.extractCustomButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.extractCustomButton.UseVisualStyleBackColor = true;
            this.extractCustomButton.CheckedChanged += new System.EventHandler(this.extractCustomButton_CheckedChanged);
            this.extractCustomButton.Leave += new System.EventHandler(this.extractCustomButton_Leave);
            // 
            // openPDFButton
            // 
            this.openPDFButton.Font = new System.Drawing.Font("Arial", 6.75F);
            this.openPDFButton.Image = ((System.Drawing.Image)(resources.GetObject("openPDFButton.Image")));
            this.openPDFButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.openPDFButton.Location = new System.Drawing.Point(49, 423);
            this.openPDFButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.openPDFButton.Name = "openPDFButton";
            this.openPDFButton.Size = new System.Drawing.Size(39, 55);
            this.openPDFButton.TabIndex = 11;
            this.openPDFButton.Text = "Open\r\nPDF";
            this.openPDFButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.openPDFButton.UseVisualStyleBackColor = true;
            this.openPDFButton.Click += new System.EventHandler(this.openPDFButton_Click);
            // 
            // downButton
            // 
            this.downButton.Font = new System.Drawing.Font("Arial", 8.25F);
            this.downButton.Image = ((System.Drawing.Image)(resources.GetObject("downButton.Image")));
            this.downButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.downButton.Location = new System.Drawing.Point(6, 481);
            this.downButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(39, 50);
            this.downButton.TabIndex = 10;
            this.downButton.Text = "down";
            this.downButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // upButton
            // 
            this.upButton.Font = new System.Drawing.Font("Arial", 9F);
            this.upButton.Image = ((System.Drawing.Image)(resources.GetObject("upButton.Image")));
            this.upButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.upButton.Location = new System.Drawing.Point(6, 423);
            this.upButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(39, 50);
            this.upButton.TabIndex = 9;
            this.upButton.Text = "up";
            this.upButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // deleteAllButton
            // 
            this.deleteAllButton.Font = new System.Drawing.Font("Arial", 9F);
            this.deleteAllButton.Location = new System.Drawing.Point(6, 381);
            this.deleteAllButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.deleteAllButton.Name = "deleteAllButton";
            this.deleteAllButton.Size = new System.Drawing.Size(82, 25);
            this.deleteAllButton.TabIndex = 8;
            this.deleteAllButton.Text = "deleteAllButton";
            this.deleteAllButton.UseVisualStyleBackColor = true;
            this.deleteAllButton.Click += new System.EventHandler(this.deleteAllButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Font = new System.Drawing.Font("Arial", 9F);
            this.deleteButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteButton.Image")));
            this.deleteButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.deleteButton.Location = new System.Drawing.Point(6, 324);
            this.deleteButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(82, 56);
            this.deleteButton.TabIndex = 7;
            this.deleteButton.Text = "delete";
            this.deleteButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // extractButton
            // 
            this.extractButton.Font = new System.Drawing.Font("Arial", 9F);
            this.extractButton.Image = ((System.Drawing.Image)(resources.GetObject("extractButton.Image")));
            this.extractButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.extractButton.Location = new System.Drawing.Point(6, 146);
            this.extractButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.extractButton.Name = "extractButton";
            this.extractButton.Size = new System.Drawing.Size(82, 56);
            this.extractButton.TabIndex = 3;
            this.extractButton.Text = "extract";
            this.extractButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.extractButton.UseVisualStyleBackColor = true;
            this.extractButton.Click += new System.EventHandler(this.extractButton_Click);
            // 
            // splitAllButton
            // 
            this.splitAllButton.Font = new System.Drawing.Font("Arial", 9F);
            this.splitAllButton.Location = new System.Drawing.Point(6, 112);
            this.splitAllButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitAllButton.Name = "splitAllButton";
            this.splitAllButton.Size = new System.Drawing.Size(82, 25);
            this.splitAllButton.TabIndex = 2;
            this.splitAllButton.Text = "splitAll";
            this.splitAllButton.UseVisualStyleBackColor = true;
            this.splitAllButton.Click += new System.EventHandler(this.splitAllButton_Click);
            // 
            // splitButton
            // 
            this.splitButton.Font = new System.Drawing.Font("Arial", 9F);
            this.splitButton.Image = ((System.Drawing.Image)(resources.GetObject("splitButton.Image")));
            this.splitButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.splitButton.Location = new System.Drawing.Point(6, 55);
            this.splitButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.splitButton.Name = "splitButton";
            this.splitButton.Size = new System.Drawing.Size(82, 56);
            this.splitButton.TabIndex = 1;
            this.splitButton.Text = "split";
            this.splitButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.splitButton.UseVisualStyleBackColor = true;
            this.splitButton.Click += new System.EventHandler(this.splitButton_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.instructions, 0, 0);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(92, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(349, 568);
            this.tableLayoutPanel2.TabIndex = 0;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 2;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel3.Controls.Add(this.scrollBar, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.canvas, 0, 0);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(2, 30);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 1;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(342, 536);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // scrollBar
            // 
            this.scrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scrollBar.LargeChange = 1;
            this.scrollBar.Location = new System.Drawing.Point(322, 2);
            this.scrollBar.Margin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.scrollBar.Maximum = 0;
            this.scrollBar.Name = "scrollBar";
            this.scrollBar.Size = new System.Drawing.Size(20, 532);
            this.scrollBar.TabIndex = 0;
            this.scrollBar.ValueChanged += new System.EventHandler(this.scrollBar_ValueChanged);
            // 
            // canvas
            // 
            this.canvas.BackColor = System.Drawing.Color.CornflowerBlue;
            this.canvas.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.canvas.Controls.Add(this.drawbox);
            this.canvas.Dock = System.Windows.Forms.DockStyle.Fill;
            this.canvas.Location = new System.Drawing.Point(4, 0);
            this.canvas.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.canvas.Name = "canvas";
            this.canvas.Size = new System.Drawing.Size(314, 536);
            this.canvas.TabIndex = 1;
            this.canvas.Click += new System.EventHandler(this.canvas_Click);
            this.canvas.MouseEnter += new System.EventHandler(this.canvas_MouseEnter);
            // 
            // drawbox
            // 
            this.drawbox.BackColor = System.Drawing.Color.White;
            this.drawbox.Location = new System.Drawing.Point(41, 44);
            this.drawbox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.drawbox.Name = "drawbox";
            this.drawbox.Size = new System.Drawing.Size(220, 405);
            this.drawbox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.drawbox.TabIndex = 1;
            this.drawbox.TabStop = false;
            this.drawbox.Tag = CyneLor.Properties.Lang.Dialog11;
            this.drawbox.Visible = false;
            this.drawbox.Click += new System.EventHandler(this.drawbox_Click);
            this.drawbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.drawbox_MouseDown);
            this.drawbox.MouseEnter += new System.EventHandler(this.drawbox_MouseEnter);
            this.drawbox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.drawbox_MouseMove);
            this.drawbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.drawbox_MouseUp);
            // 
            // instructions
            // 
            this.instructions.AutoSize = true;
            this.instructions.BackColor = System.Drawing.Color.Cornsilk;
            this.instructions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.instructions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.instructions.Font = new System.Drawing.Font("メイリオ", 9F);
            this.instructions.Location = new System.Drawing.Point(6, 2);
            this.instructions.Margin = new System.Windows.Forms.Padding(4, 0, 4, 4);
            this.instructions.Name = "instructions";
            this.instructions.Size = new System.Drawing.Size(337, 24);
            this.instructions.TabIndex = 0;
            this.instructions.Text = "label1";
            this.instructions.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Font = new System.Drawing.Font("Arial", 9F);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openStrip,
            this.saveStrip,
            this.saveEachStrip,
            this.exitStrip,
            this.toolStripButton5,
            this.toolStripDropDownButton1,
            this.toolStripButton6,
            this.toolStripLabel1,
            this.zoomBox1});
            this.toolStrip1.Location = new System.Drawing.Point(1, 1);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(702, 34);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // openStrip
            // 
            this.openStrip.AutoToolTip = false;
            this.openStrip.Image = ((System.Drawing.Image)(resources.GetObject("openStrip.Image")));
            this.openStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.openStrip.Name = "openStrip";
            this.openStrip.Size = new System.Drawing.Size(131, 28);
            this.openStrip.Text = "ファイルを開く";
            this.openStrip.Click += new System.EventHandler(this.openStrip_Click);
            // 
            // saveStrip
            // 
            this.saveStrip.AutoToolTip = false;
            this.saveStrip.Image = ((System.Drawing.Image)(resources.GetObject("saveStrip.Image")));
            this.saveStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveStrip.Name = "saveStrip";
            this.saveStrip.Size = new System.Drawing.Size(72, 28);
            this.saveStrip.Text = "保存";
            this.saveStrip.Click += new System.EventHandler(this.saveStrip_Click);
            // 
            // saveEachStrip
            // 
            this.saveEachStrip.AutoToolTip = false;
            this.saveEachStrip.Image = ((System.Drawing.Image)(resources.GetObject("saveEachStrip.Image")));
            this.saveEachStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.saveEachStrip.Name = "saveEachStrip";
            this.saveEachStrip.Size = new System.Drawing.Size(122, 28);
            this.saveEachStrip.Text = "分けて保存";
            this.saveEachStrip.Click += new System.EventHandler(this.saveEachStrip_Click);
            // 
            // exitStrip
            // 
            this.exitStrip.AutoToolTip = false;
            this.exitStrip.Image = ((System.Drawing.Image)(resources.GetObject("exitStrip.Image")));
            this.exitStrip.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.exitStrip.Name = "exitStrip";
            this.exitStrip.Size = new System.Drawing.Size(72, 28);
            this.exitStrip.Text = "終了";
            this.exitStrip.Click += new System.EventHandler(this.toolStripButton4_Click);
            // 
            // toolStripButton5
            // 
            this.toolStripButton5.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton5.AutoToolTip = false;
            this.toolStripButton5.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.webToolStripMenuItem,
            this.updateToolStripMenuItem,
            this.helpToolStripMenuItem,
            this.versionToolStripMenuItem});
            this.toolStripButton5.Name = "toolStripButton5";
            this.toolStripButton5.Size = new System.Drawing.Size(77, 28);
            this.toolStripButton5.Text = "ヘルプ";
            // 
            // webToolStripMenuItem
            // 
            this.webToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("webToolStripMenuItem.Image")));
            this.webToolStripMenuItem.Name = "webToolStripMenuItem";
            this.webToolStripMenuItem.Size = new System.Drawing.Size(315, 40);
            this.webToolStripMenuItem.Text = "Contoso web";
            this.webToolStripMenuItem.Click += new System.EventHandler(this.webToolStripMenuItem_Click);
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("updateToolStripMenuItem.Image")));
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(315, 40);
            this.updateToolStripMenuItem.Text = "最新版をチェックする";
            this.updateToolStripMenuItem.Click += new System.EventHandler(this.updateToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("helpToolStripMenuItem.Image")));
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(315, 40);
            this.helpToolStripMenuItem.Text = "ヘルプ";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // 
            // versionToolStripMenuItem
            // 
            this.versionToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("versionToolStripMenuItem.Image")));
            this.versionToolStripMenuItem.Name = "versionToolStripMenuItem";
            this.versionToolStripMenuItem.ShowShortcutKeys = false;
            this.versionToolStripMenuItem.Size = new System.Drawing.Size(315, 40);
            this.versionToolStripMenuItem.Text = "バージョン情報";
            this.versionToolStripMenuItem.Click += new System.EventHandler(this.versionToolStripMenuItem_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButton1.AutoToolTip = false;
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.autoToolStripMenuItem,
            this.englishToolStripMenuItem,
            this.japaneseToolStripMenuItem});
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(123, 28);
            this.toolStripDropDownButton1.Text = "Language";
            this.toolStripDropDownButton1.Visible = false;
            // 
            // autoToolStripMenuItem
            // 
            this.autoToolStripMenuItem.Name = "autoToolStripMenuItem";
            this.autoToolStripMenuItem.Size = new System.Drawing.Size(192, 40);
            this.autoToolStripMenuItem.Text = "Auto";
            this.autoToolStripMenuItem.Click += new System.EventHandler(this.autoToolStripMenuItem_Click);
            // 
            // englishToolStripMenuItem
            // 
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Size = new System.Drawing.Size(192, 40);
            this.englishToolStripMenuItem.Text = "English";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.autoToolStripMenuItem_Click);
            // 
            // japaneseToolStripMenuItem
            // 
            this.japaneseToolStripMenuItem.Name = "japaneseToolStripMenuItem";
            this.japaneseToolStripMenuItem.Size = new System.Drawing.Size(192, 40);
            this.japaneseToolStripMenuItem.Text = "日本語";
            this.japaneseToolStripMenuItem.Click += new System.EventHandler(this.autoToolStripMenuItem_Click);
            // 
            // toolStripButton6
            // 
            this.toolStripButton6.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripButton6.AutoToolTip = false;
            this.toolStripButton6.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton6.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripTextBox1});
            this.toolStripButton6.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6.Image")));
            this.toolStripButton6.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6.Name = "toolStripButton6";
            this.toolStripButton6.Size = new System.Drawing.Size(69, 28);
            this.toolStripButton6.Text = "機能";
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dPIToolStripMenuItem,
            this.dPIToolStripMenuItem1,
            this.dPIToolStripMenuItem2,
            this.dPIToolStripMenuItem3});
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(249, 40);
            this.toolStripTextBox1.Text = "プレビューの品質";
            // 
            // dPIToolStripMenuItem
            // 
            this.dPIToolStripMenuItem.Name = "dPIToolStripMenuItem";
            this.dPIToolStripMenuItem.Size = new System.Drawing.Size(196, 40);
            this.dPIToolStripMenuItem.Text = "48DPI";
            this.dPIToolStripMenuItem.Click += new System.EventHandler(this.dPIToolStripMenuItem_Click);
            // 
            // dPIToolStripMenuItem1
            // 
            this.dPIToolStripMenuItem1.Name = "dPIToolStripMenuItem1";
            this.dPIToolStripMenuItem1.Size = new System.Drawing.Size(196, 40);
            this.dPIToolStripMenuItem1.Text = "72DPI";
            this.dPIToolStripMenuItem1.Click += new System.EventHandler(this.dPIToolStripMenuItem_Click);
            // 
            // dPIToolStripMenuItem2
            // 
            this.dPIToolStripMenuItem2.Name = "dPIToolStripMenuItem2";
            this.dPIToolStripMenuItem2.Size = new System.Drawing.Size(196, 40);
            this.dPIToolStripMenuItem2.Text = "96DPI";
            this.dPIToolStripMenuItem2.Click += new System.EventHandler(this.dPIToolStripMenuItem_Click);
            // 
            // dPIToolStripMenuItem3
            // 
            this.dPIToolStripMenuItem3.Name = "dPIToolStripMenuItem3";
            this.dPIToolStripMenuItem3.Size = new System.Drawing.Size(196, 40);
            this.dPIToolStripMenuItem3.Text = "120DPI";
            this.dPIToolStripMenuItem3.Click += new System.EventHandler(this.dPIToolStripMenuItem_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(28, 24);
            this.toolStripLabel1.Text = "   ";
            // 
            // zoomBox1
            // 
            this.zoomBox1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.zoomBox1.AutoSize = false;
            this.zoomBox1.BackColor = System.Drawing.SystemColors.InactiveCaption;
            this.zoomBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.zoomBox1.DropDownWidth = 40;
            this.zoomBox1.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.zoomBox1.Font = new System.Drawing.Font("Arial", 9F);
            this.zoomBox1.Items.AddRange(new object[] {
            "500%",
            "400%",
            "300%",
            "200%",
            "150%",
            "125%",
            "100%",
            "75%",
            "50%",
            "25%",
            "10%"});
            this.zoomBox1.MaxDropDownItems = 11;
            this.zoomBox1.Name = "zoomBox1";
            this.zoomBox1.Size = new System.Drawing.Size(60, 23);
            this.zoomBox1.DropDown += new System.EventHandler(this.zoomBox1_DropDown);
            this.zoomBox1.DropDownClosed += new System.EventHandler(this.zoomBox1_DropDownClosed);
            // 
            // drawTimer
            // 
            this.drawTimer.Enabled = true;
            this.drawTimer.Interval = 200;
            this.drawTimer.Tick += new System.EventHandler(this.drawTimer_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ClientSize = new System.Drawing.Size(704, 611);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.MinimumSize = new System.Drawing.Size(720, 650);
            this.Name = "MainForm";
            this.Padding = new System.Windows.Forms.Padding(1, 1, 1, 5);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "CyneLor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.MouseEnter += new System.EventHandler(this.MainForm_MouseEnter);
            this.Resize += new System.EventHandler(this.MainForm_Resize);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.canvas.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.drawbox)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ListView itemView;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.ToolStripButton openStrip;
        private System.Windows.Forms.ToolStripButton saveStrip;
        private System.Windows.Forms.ToolStripButton saveEachStrip;
        private System.Windows.Forms.ToolStripButton exitStrip;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButton6;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label instructions;
        private System.Windows.Forms.PictureBox drawbox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.VScrollBar scrollBar;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem autoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem englishToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem japaneseToolStripMenuItem;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.Panel canvas;
        private System.Windows.Forms.ToolStripDropDownButton toolStripButton5;
        private System.Windows.Forms.Button deleteAllButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Button extractButton;
        private System.Windows.Forms.Button splitAllButton;
        private System.Windows.Forms.Button splitButton;
        private System.Windows.Forms.TextBox pageBox;
        private System.Windows.Forms.Button downButton;
        private System.Windows.Forms.Button upButton;
        private System.Windows.Forms.Button openPDFButton;
        private System.Windows.Forms.ToolStripMenuItem webToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.CheckBox extractCustomButton;
        private System.Windows.Forms.CheckBox rotateRightCheckBox;
        private System.Windows.Forms.CheckBox rotateLeftCheckBox;
        private System.Windows.Forms.Timer drawTimer;
        private System.Windows.Forms.Label pageLabel;
        private System.Windows.Forms.ToolStripMenuItem toolStripTextBox1;
        private System.Windows.Forms.ToolStripMenuItem dPIToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dPIToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem dPIToolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem dPIToolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem versionToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox zoomBox1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
    }
}
