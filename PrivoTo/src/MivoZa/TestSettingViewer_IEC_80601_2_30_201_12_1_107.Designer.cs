namespace MivoZa
{
    partial class TestSettingViewer_IEC_80601_2_30_201_12_1_107
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView = new MyDataGridView();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textEnvelopeDias = new System.Windows.Forms.Label();
            this.numEnvelopDiastolic = new PrivoTo.SelectableNumericUpDown();
            this.numEnvelopSystolic = new PrivoTo.SelectableNumericUpDown();
            this.textEnvelopeSys = new System.Windows.Forms.Label();
            this.textArrow3 = new System.Windows.Forms.Label();
            this.textArrow2 = new System.Windows.Forms.Label();
            this.textArrow1 = new System.Windows.Forms.Label();
            this.radioBEnd = new System.Windows.Forms.RadioButton();
            this.radioAEnd = new System.Windows.Forms.RadioButton();
            this.radioAStart = new System.Windows.Forms.RadioButton();
            this.radioBStart = new System.Windows.Forms.RadioButton();
            this.verdictGridView = new MyDataGridView();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStdOfBStartSys = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStdOfBStartDias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStdOfBEndSys = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStdOfBEndDias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeanOfBSys = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeanofBDias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeanOfASys = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeanOfADias = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelVerdictTitle = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.colIndicate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHumanType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex01 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex02 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex03 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex04 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex05 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex06 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex07 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex08 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex09 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex12 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex13 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex14 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex15 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex16 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex17 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex18 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex19 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex20 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMeans = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colStandardDeviation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.verdictGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelVerdictTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView.CausesValidation = false;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView.ColumnHeadersDefaultCellStyle = headerStyle;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndicate,
            this.colHumanType,
            this.colResultName,
            this.colIndex01,
            this.colIndex02,
            this.colIndex03,
            this.colIndex04,
            this.colIndex05,
            this.colIndex06,
            this.colIndex07,
            this.colIndex08,
            this.colIndex09,
            this.colIndex10,
            this.colIndex11,
            this.colIndex12,
            this.colIndex13,
            this.colIndex14,
            this.colIndex15,
            this.colIndex16,
            this.colIndex17,
            this.colIndex18,
            this.colIndex19,
            this.colIndex20,
            this.colMeans,
            this.colStandardDeviation});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnKeystroke;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MinimumSize = new System.Drawing.Size(0, 120);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.RowHeadersWidth = 62;
            this.dataGridView.RowTemplate.Height = 24;
            this.dataGridView.Size = new System.Drawing.Size(546, 120);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.onDisplayCellBeginEdit);
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.onDisplayCellEndEdit);
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.onDataGridViewCellValidating);
            this.dataGridView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.onSectionDelete);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textEnvelopeDias);
            this.panel1.Controls.Add(this.numEnvelopDiastolic);
            this.panel1.Controls.Add(this.numEnvelopSystolic);
            this.panel1.Controls.Add(this.textEnvelopeSys);
            this.panel1.Controls.Add(this.textArrow3);
            this.panel1.Controls.Add(this.textArrow2);
            this.panel1.Controls.Add(this.textArrow1);
            this.panel1.Controls.Add(this.radioBEnd);
            this.panel1.Controls.Add(this.radioAEnd);
            this.panel1.Controls.Add(this.radioAStart);
            this.panel1.Controls.Add(this.radioBStart);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 50);
            this.panel1.TabIndex = 1;
            // 
            // textEnvelopeDias
            // 
            this.textEnvelopeDias.Location = new System.Drawing.Point(133, -4);
            this.textEnvelopeDias.Margin = new System.Windows.Forms.Padding(0);
            this.textEnvelopeDias.Name = "textEnvelopeDias";
            this.textEnvelopeDias.Size = new System.Drawing.Size(79, 23);
            this.textEnvelopeDias.TabIndex = 6;
            this.textEnvelopeDias.Text = "Diastolic Shift";
            this.textEnvelopeDias.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numEnvelopDiastolic
            // 
            this.numEnvelopDiastolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.numEnvelopDiastolic.Location = new System.Drawing.Point(212, 0);
            this.numEnvelopDiastolic.Margin = new System.Windows.Forms.Padding(0);
            this.numEnvelopDiastolic.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.numEnvelopDiastolic.Minimum = new decimal(new int[] { 20, 0, 0, -2147483648 });
            this.numEnvelopDiastolic.Name = "numEnvelopDiastolic";
            this.numEnvelopDiastolic.Size = new System.Drawing.Size(45, 23);
            this.numEnvelopDiastolic.TabIndex = 4;
            // 
            // numEnvelopSystolic
            // 
            this.numEnvelopSystolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.numEnvelopSystolic.Location = new System.Drawing.Point(77, 0);
            this.numEnvelopSystolic.Margin = new System.Windows.Forms.Padding(0);
            this.numEnvelopSystolic.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            this.numEnvelopSystolic.Minimum = new decimal(new int[] { 20, 0, 0, -2147483648 });
            this.numEnvelopSystolic.Name = "numEnvelopSystolic";
            this.numEnvelopSystolic.Size = new System.Drawing.Size(45, 23);
            this.numEnvelopSystolic.TabIndex = 5;
            // 
            // textEnvelopeSys
            // 
            this.textEnvelopeSys.Location = new System.Drawing.Point(1, -4);
            this.textEnvelopeSys.Margin = new System.Windows.Forms.Padding(0);
            this.textEnvelopeSys.Name = "textEnvelopeSys";
            this.textEnvelopeSys.Size = new System.Drawing.Size(74, 23);
            this.textEnvelopeSys.TabIndex = 3;
            this.textEnvelopeSys.Text = "Systolic Shift";
            this.textEnvelopeSys.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textArrow3
            // 
            this.textArrow3.AutoSize = true;
            this.textArrow3.Location = new System.Drawing.Point(377, 26);
            this.textArrow3.Margin = new System.Windows.Forms.Padding(0);
            this.textArrow3.Name = "textArrow3";
            this.textArrow3.Size = new System.Drawing.Size(17, 15);
            this.textArrow3.TabIndex = 2;
            this.textArrow3.Text = "→";
            // 
            // textArrow2
            // 
            this.textArrow2.AutoSize = true;
            this.textArrow2.Location = new System.Drawing.Point(246, 26);
            this.textArrow2.Margin = new System.Windows.Forms.Padding(0);
            this.textArrow2.Name = "textArrow2";
            this.textArrow2.Size = new System.Drawing.Size(17, 15);
            this.textArrow2.TabIndex = 2;
            this.textArrow2.Text = "→";
            // 
            // textArrow1
            // 
            this.textArrow1.AutoSize = true;
            this.textArrow1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.textArrow1.Location = new System.Drawing.Point(114, 26);
            this.textArrow1.Margin = new System.Windows.Forms.Padding(0);
            this.textArrow1.Name = "textArrow1";
            this.textArrow1.Size = new System.Drawing.Size(17, 15);
            this.textArrow1.TabIndex = 2;
            this.textArrow1.Text = "→";
            // 
            // radioBEnd
            // 
            this.radioBEnd.AutoSize = true;
            this.radioBEnd.Location = new System.Drawing.Point(397, 24);
            this.radioBEnd.Name = "radioBEnd";
            this.radioBEnd.Size = new System.Drawing.Size(108, 19);
            this.radioBEnd.TabIndex = 1;
            this.radioBEnd.Text = "B ending values";
            this.radioBEnd.UseVisualStyleBackColor = true;
            this.radioBEnd.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioAEnd
            // 
            this.radioAEnd.AutoSize = true;
            this.radioAEnd.Location = new System.Drawing.Point(266, 24);
            this.radioAEnd.Name = "radioAEnd";
            this.radioAEnd.Size = new System.Drawing.Size(109, 19);
            this.radioAEnd.TabIndex = 1;
            this.radioAEnd.Text = "A ending values";
            this.radioAEnd.UseVisualStyleBackColor = true;
            this.radioAEnd.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioAStart
            // 
            this.radioAStart.AutoSize = true;
            this.radioAStart.Location = new System.Drawing.Point(134, 24);
            this.radioAStart.Name = "radioAStart";
            this.radioAStart.Size = new System.Drawing.Size(112, 19);
            this.radioAStart.TabIndex = 1;
            this.radioAStart.Text = "A starting values";
            this.radioAStart.UseVisualStyleBackColor = true;
            this.radioAStart.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // radioBStart
            // 
            this.radioBStart.AutoSize = true;
            this.radioBStart.Checked = true;
            this.radioBStart.Location = new System.Drawing.Point(1, 24);
            this.radioBStart.Name = "radioBStart";
            this.radioBStart.Size = new System.Drawing.Size(111, 19);
            this.radioBStart.TabIndex = 0;
            this.radioBStart.TabStop = true;
            this.radioBStart.Text = "B starting values";
            this.radioBStart.UseVisualStyleBackColor = true;
            this.radioBStart.CheckedChanged += new System.EventHandler(this.onRadioBtnCheckedChange);
            // 
            // verdictGridView
            // 
            this.verdictGridView.AllowUserToAddRows = false;
            this.verdictGridView.AllowUserToDeleteRows = false;
            this.verdictGridView.AllowUserToResizeRows = false;
            this.verdictGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.verdictGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.verdictGridView.CausesValidation = false;
            this.verdictGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.verdictGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colType,
            this.colStdOfBStartSys,
            this.colStdOfBStartDias,
            this.colStdOfBEndSys,
            this.colStdOfBEndDias,
            this.colMeanOfBSys,
            this.colMeanofBDias,
            this.colMeanOfASys,
            this.colMeanOfADias});
            this.verdictGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.verdictGridView.Location = new System.Drawing.Point(0, 15);
            this.verdictGridView.Name = "verdictGridView";
            this.verdictGridView.RowHeadersVisible = false;
            this.verdictGridView.RowTemplate.Height = 24;
            this.verdictGridView.Size = new System.Drawing.Size(546, 91);
            this.verdictGridView.TabIndex = 2;
            this.verdictGridView.Visible = false;
            // 
            // colType
            // 
            this.colType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colType.FillWeight = 12F;
            this.colType.HeaderText = "";
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStdOfBStartSys
            // 
            this.colStdOfBStartSys.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStdOfBStartSys.FillWeight = 11F;
            this.colStdOfBStartSys.HeaderText = "B start SD SYS";
            this.colStdOfBStartSys.Name = "colStdOfBStartSys";
            this.colStdOfBStartSys.ReadOnly = true;
            this.colStdOfBStartSys.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStdOfBStartDias
            // 
            this.colStdOfBStartDias.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStdOfBStartDias.FillWeight = 11F;
            this.colStdOfBStartDias.HeaderText = "B start SD DIAS";
            this.colStdOfBStartDias.Name = "colStdOfBStartDias";
            this.colStdOfBStartDias.ReadOnly = true;
            this.colStdOfBStartDias.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStdOfBEndSys
            // 
            this.colStdOfBEndSys.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStdOfBEndSys.FillWeight = 11F;
            this.colStdOfBEndSys.HeaderText = "B end SD SYS";
            this.colStdOfBEndSys.Name = "colStdOfBEndSys";
            this.colStdOfBEndSys.ReadOnly = true;
            this.colStdOfBEndSys.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colStdOfBEndDias
            // 
            this.colStdOfBEndDias.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStdOfBEndDias.FillWeight = 11F;
            this.colStdOfBEndDias.HeaderText = "B end SD DIAS";
            this.colStdOfBEndDias.Name = "colStdOfBEndDias";
            this.colStdOfBEndDias.ReadOnly = true;
            this.colStdOfBEndDias.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colMeanOfBSys
            // 
            this.colMeanOfBSys.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeanOfBSys.FillWeight = 11F;
            this.colMeanOfBSys.HeaderText = "B mean diff. SYS";
            this.colMeanOfBSys.Name = "colMeanOfBSys";
            this.colMeanOfBSys.ReadOnly = true;
            this.colMeanOfBSys.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colMeanofBDias
            // 
            this.colMeanofBDias.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeanofBDias.FillWeight = 11F;
            this.colMeanofBDias.HeaderText = "B mean diff. DIAS";
            this.colMeanofBDias.Name = "colMeanofBDias";
            this.colMeanofBDias.ReadOnly = true;
            this.colMeanofBDias.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colMeanOfASys
            // 
            this.colMeanOfASys.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeanOfASys.FillWeight = 11F;
            this.colMeanOfASys.HeaderText = "A mean diff. SYS";
            this.colMeanOfASys.Name = "colMeanOfASys";
            this.colMeanOfASys.ReadOnly = true;
            this.colMeanOfASys.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // colMeanOfADias
            // 
            this.colMeanOfADias.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colMeanOfADias.FillWeight = 11F;
            this.colMeanOfADias.HeaderText = "A mean diff. DIAS";
            this.colMeanOfADias.Name = "colMeanOfADias";
            this.colMeanOfADias.ReadOnly = true;
            this.colMeanOfADias.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 50);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer.Panel1.Controls.Add(this.dataGridView);
            this.splitContainer.Panel1MinSize = 120;
            this.splitContainer.Panel2.Controls.Add(this.verdictGridView);
            this.splitContainer.Panel2.Controls.Add(this.panelVerdictTitle);
            this.splitContainer.Panel2MinSize = 60;
            this.splitContainer.Size = new System.Drawing.Size(546, 240);
            this.splitContainer.SplitterDistance = 120;
            this.splitContainer.SplitterWidth = 14;
            this.splitContainer.TabIndex = 7;
            // 
            // panelVerdictTitle
            // 
            this.panelVerdictTitle.Controls.Add(this.label1);
            this.panelVerdictTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelVerdictTitle.Location = new System.Drawing.Point(0, 0);
            this.panelVerdictTitle.Name = "panelVerdictTitle";
            this.panelVerdictTitle.Size = new System.Drawing.Size(546, 15);
            this.panelVerdictTitle.TabIndex = 2;
            this.panelVerdictTitle.Visible = false;
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 15);
            this.label1.TabIndex = 1;
            this.label1.Text = "Verdict Table";
            // 
            // colIndicate
            // 
            this.colIndicate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.colIndicate.FillWeight = 8F;
            this.colIndicate.HeaderText = "";
            this.colIndicate.MinimumWidth = 8;
            this.colIndicate.Name = "colIndicate";
            this.colIndicate.ReadOnly = true;
            this.colIndicate.Width = 20;
            // 
            // colHumanType
            // 
            this.colHumanType.HeaderText = "";
            this.colHumanType.Name = "colHumanType";
            this.colHumanType.ReadOnly = true;
            this.colHumanType.Width = 150;
            // 
            // colResultName
            // 
            this.colResultName.HeaderText = "";
            this.colResultName.MinimumWidth = 8;
            this.colResultName.Name = "colResultName";
            this.colResultName.ReadOnly = true;
            this.colResultName.Width = 150;
            // 
            // colIndex01
            // 
            this.colIndex01.HeaderText = "colIndex01";
            this.colIndex01.MinimumWidth = 8;
            this.colIndex01.Name = "colIndex01";
            this.colIndex01.Width = 50;
            // 
            // colIndex02
            // 
            this.colIndex02.HeaderText = "colIndex02";
            this.colIndex02.MinimumWidth = 8;
            this.colIndex02.Name = "colIndex02";
            this.colIndex02.Width = 150;
            // 
            // colIndex03
            // 
            this.colIndex03.HeaderText = "colIndex03";
            this.colIndex03.MinimumWidth = 8;
            this.colIndex03.Name = "colIndex03";
            this.colIndex03.Width = 150;
            // 
            // colIndex04
            // 
            this.colIndex04.HeaderText = "colIndex04";
            this.colIndex04.MinimumWidth = 8;
            this.colIndex04.Name = "colIndex04";
            this.colIndex04.Width = 150;
            // 
            // colIndex05
            // 
            this.colIndex05.HeaderText = "colIndex05";
            this.colIndex05.MinimumWidth = 8;
            this.colIndex05.Name = "colIndex05";
            this.colIndex05.Width = 150;
            // 
            // colIndex06
            // 
            this.colIndex06.HeaderText = "colIndex06";
            this.colIndex06.MinimumWidth = 8;
            this.colIndex06.Name = "colIndex06";
            this.colIndex06.Width = 150;
            // 
            // colIndex07
            // 
            this.colIndex07.HeaderText = "colIndex07";
            this.colIndex07.MinimumWidth = 8;
            this.colIndex07.Name = "colIndex07";
            this.colIndex07.Width = 150;
            // 
            // colIndex08
            // 
            this.colIndex08.HeaderText = "colIndex08";
            this.colIndex08.MinimumWidth = 8;
            this.colIndex08.Name = "colIndex08";
            this.colIndex08.Width = 150;
            // 
            // colIndex09
            // 
            this.colIndex09.HeaderText = "colIndex09";
            this.colIndex09.MinimumWidth = 8;
            this.colIndex09.Name = "colIndex09";
            this.colIndex09.Width = 150;
            // 
            // colIndex10
            // 
            this.colIndex10.HeaderText = "colIndex10";
            this.colIndex10.MinimumWidth = 8;
            this.colIndex10.Name = "colIndex10";
            this.colIndex10.Width = 150;
            // 
            // colIndex11
            // 
            this.colIndex11.HeaderText = "colIndex11";
            this.colIndex11.MinimumWidth = 8;
            this.colIndex11.Name = "colIndex11";
            this.colIndex11.Width = 150;
            // 
            // colIndex12
            // 
            this.colIndex12.HeaderText = "colIndex12";
            this.colIndex12.MinimumWidth = 8;
            this.colIndex12.Name = "colIndex12";
            this.colIndex12.Width = 150;
            // 
            // colIndex13
            // 
            this.colIndex13.HeaderText = "colIndex13";
            this.colIndex13.MinimumWidth = 8;
            this.colIndex13.Name = "colIndex13";
            this.colIndex13.Width = 150;
            // 
            // colIndex14
            // 
            this.colIndex14.HeaderText = "colIndex14";
            this.colIndex14.MinimumWidth = 8;
            this.colIndex14.Name = "colIndex14";
            this.colIndex14.Width = 150;
            // 
            // colIndex15
            // 
            this.colIndex15.HeaderText = "colIndex15";
            this.colIndex15.MinimumWidth = 8;
            this.colIndex15.Name = "colIndex15";
            this.colIndex15.Width = 150;
            // 
            // colIndex16
            // 
            this.colIndex16.HeaderText = "colIndex16";
            this.colIndex16.MinimumWidth = 8;
            this.colIndex16.Name = "colIndex16";
            this.colIndex16.Width = 150;
            // 
            // colIndex17
            // 
            this.colIndex17.HeaderText = "colIndex17";
            this.colIndex17.MinimumWidth = 8;
            this.colIndex17.Name = "colIndex17";
            this.colIndex17.Width = 150;
            // 
            // colIndex18
            // 
            this.colIndex18.HeaderText = "colIndex18";
            this.colIndex18.MinimumWidth = 8;
            this.colIndex18.Name = "colIndex18";
            this.colIndex18.Width = 150;
            // 
            // colIndex19
            // 
            this.colIndex19.HeaderText = "colIndex19";
            this.colIndex19.MinimumWidth = 8;
            this.colIndex19.Name = "colIndex19";
            this.colIndex19.Width = 150;
            // 
            // colIndex20
            // 
            this.colIndex20.HeaderText = "colIndex20";
            this.colIndex20.MinimumWidth = 8;
            this.colIndex20.Name = "colIndex20";
            this.colIndex20.Width = 150;
            // 
            // colMeans
            // 
            this.colMeans.HeaderText = "Means";
            this.colMeans.MinimumWidth = 8;
            this.colMeans.Name = "colMeans";
            this.colMeans.ReadOnly = true;
            this.colMeans.Width = 120;
            // 
            // colStandardDeviation
            // 
            this.colStandardDeviation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colStandardDeviation.HeaderText = "Standard Deviation";
            this.colStandardDeviation.MinimumWidth = 120;
            this.colStandardDeviation.Name = "colStandardDeviation";
            this.colStandardDeviation.ReadOnly = true;
            // 
            // TestSettingViewer_IEC_80601_2_30_201_12_1_107
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.MinimumSize = new System.Drawing.Size(546, 290);
            this.Name = "TestSettingViewer_IEC_80601_2_30_201_12_1_107";
            this.Size = new System.Drawing.Size(546, 290);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEnvelopSystolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.verdictGridView)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelVerdictTitle.ResumeLayout(false);
            this.panelVerdictTitle.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MyDataGridView dataGridView;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton radioAStart;
        private System.Windows.Forms.RadioButton radioBStart;
        private System.Windows.Forms.RadioButton radioBEnd;
        private System.Windows.Forms.RadioButton radioAEnd;
        private System.Windows.Forms.Label textArrow3;
        private System.Windows.Forms.Label textArrow2;
        private System.Windows.Forms.Label textArrow1;
        private System.Windows.Forms.Label textEnvelopeSys;
        private System.Windows.Forms.Label textEnvelopeDias;
        private PrivoTo.SelectableNumericUpDown numEnvelopDiastolic;
        private PrivoTo.SelectableNumericUpDown numEnvelopSystolic;
        private MyDataGridView verdictGridView;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.DataGridViewTextBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStdOfBStartSys;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStdOfBStartDias;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStdOfBEndSys;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStdOfBEndDias;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeanOfBSys;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeanofBDias;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeanOfASys;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeanOfADias;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panelVerdictTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndicate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHumanType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResultName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex01;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex02;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex03;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex04;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex05;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex06;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex07;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex08;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex09;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex10;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex11;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex12;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex13;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex14;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex15;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex16;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex17;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex18;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex19;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex20;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMeans;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStandardDeviation;
    }
}
