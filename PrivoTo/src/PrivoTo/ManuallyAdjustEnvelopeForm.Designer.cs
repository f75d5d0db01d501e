namespace PrivoTo
{
    partial class ManuallyAdjustEnvelopeForm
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManuallyAdjustEnvelopeForm));
            this.labelXAxis = new System.Windows.Forms.Label();
            this.labelHighZero = new System.Windows.Forms.Label();
            this.numSettingPoint2 = new SelectableNumericUpDown();
            this.trackSettingPoint2 = new IxvoMex.MultiTrackbar();
            this.labelPstart = new System.Windows.Forms.Label();
            this.numPstart = new SelectableNumericUpDown();
            this.trackerPstart = new IxvoMex.MultiTrackbar();
            this.labelPressureUnit1 = new System.Windows.Forms.Label();
            this.labelPressureUnit0 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.labelPressureUnit2 = new System.Windows.Forms.Label();
            this.trackerSystolic = new IxvoMex.MultiTrackbar();
            this.numSystolic = new SelectableNumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.labelPressureUnit3 = new System.Windows.Forms.Label();
            this.trackerMAP2 = new IxvoMex.MultiTrackbar();
            this.numMAP2 = new SelectableNumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.numMAP1 = new SelectableNumericUpDown();
            this.trackerMAP1 = new IxvoMex.MultiTrackbar();
            this.labelPressureUnit4 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.numDiastolic = new SelectableNumericUpDown();
            this.trackerDiastolic = new IxvoMex.MultiTrackbar();
            this.labelPressureUnit5 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.numEndPressure = new SelectableNumericUpDown();
            this.trackerEndPressure = new IxvoMex.MultiTrackbar();
            this.labelPressureUnit6 = new System.Windows.Forms.Label();
            this.numSettingPoint1 = new SelectableNumericUpDown();
            this.trackerSettingPoint1 = new IxvoMex.MultiTrackbar();
            this.labelPressureUnit7 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.panelX = new System.Windows.Forms.Panel();
            this.labelPressureUnit8 = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelY = new System.Windows.Forms.Panel();
            this.label25 = new System.Windows.Forms.Label();
            this.numDiastolicRate = new SelectableNumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.numMARate1 = new SelectableNumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.numMARate2 = new SelectableNumericUpDown();
            this.trackRate = new IxvoMex.MultiTrackbar();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.numSystolicRate = new SelectableNumericUpDown();
            this.numOffsetRate = new SelectableNumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.labelOffsetRate = new System.Windows.Forms.Label();
            this.labelY = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelHighZeroUint = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.adjustEnvelopeGraph = new AdjustEnvelopeGraph();
            this.panelRight = new System.Windows.Forms.Panel();
            this.btnReset = new MivoZa.ImageButton();
            this.btnSave = new MivoZa.ImageButton();
            this.btnExport = new MivoZa.ImageButton();
            this.btnImport = new MivoZa.ImageButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.numSettingPoint2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPstart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMAP2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMAP1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndPressure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSettingPoint1)).BeginInit();
            this.panelX.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelY.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMARate1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMARate2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicRate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetRate)).BeginInit();
            this.panelTop.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelXAxis
            // 
            this.labelXAxis.AutoSize = true;
            this.labelXAxis.Location = new System.Drawing.Point(5, 12);
            this.labelXAxis.Name = "labelXAxis";
            this.labelXAxis.Size = new System.Drawing.Size(88, 15);
            this.labelXAxis.TabIndex = 1;
            this.labelXAxis.Text = "X-axis (mmHg)";
            // 
            // labelHighZero
            // 
            this.labelHighZero.AutoSize = true;
            this.labelHighZero.Location = new System.Drawing.Point(21, 45);
            this.labelHighZero.Name = "labelHighZero";
            this.labelHighZero.Size = new System.Drawing.Size(114, 15);
            this.labelHighZero.TabIndex = 2;
            this.labelHighZero.Text = "SP2 (Setting Point 2)";
            // 
            // numSettingPoint2
            // 
            this.numSettingPoint2.Location = new System.Drawing.Point(198, 41);
            this.numSettingPoint2.Maximum = new decimal(new int[] { 299, 0, 0, 0 });
            this.numSettingPoint2.Name = "numSettingPoint2";
            this.numSettingPoint2.Size = new System.Drawing.Size(60, 23);
            this.numSettingPoint2.TabIndex = 3;
            this.numSettingPoint2.ValueChanged += new System.EventHandler(this.onSettingPoint2ValueChanged);
            // 
            // trackSettingPoint2
            // 
            this.trackSettingPoint2.BackColor = System.Drawing.Color.Transparent;
            this.trackSettingPoint2.DecimalPoint = 1;
            this.trackSettingPoint2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackSettingPoint2.LeftMax = true;
            this.trackSettingPoint2.Location = new System.Drawing.Point(323, 32);
            this.trackSettingPoint2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackSettingPoint2.Max = 299D;
            this.trackSettingPoint2.Min = 0D;
            this.trackSettingPoint2.Name = "trackSettingPoint2";
            this.trackSettingPoint2.Size = new System.Drawing.Size(156, 40);
            this.trackSettingPoint2.TabIndex = 16;
            this.trackSettingPoint2.Unit = "";
            this.trackSettingPoint2.Vertical = false;
            this.trackSettingPoint2.ValueChanged += new System.EventHandler(this.onSettingPoint2ValueChanged);
            // 
            // labelPstart
            // 
            this.labelPstart.AutoSize = true;
            this.labelPstart.Location = new System.Drawing.Point(21, 78);
            this.labelPstart.Name = "labelPstart";
            this.labelPstart.Size = new System.Drawing.Size(118, 15);
            this.labelPstart.TabIndex = 17;
            this.labelPstart.Text = "PS (Pressure Systolic)";
            // 
            // numPstart
            // 
            this.numPstart.Location = new System.Drawing.Point(198, 73);
            this.numPstart.Maximum = new decimal(new int[] { 299, 0, 0, 0 });
            this.numPstart.Name = "numPstart";
            this.numPstart.Size = new System.Drawing.Size(60, 23);
            this.numPstart.TabIndex = 18;
            this.numPstart.ValueChanged += new System.EventHandler(this.onPstartValueChanged);
            // 
            // trackerPstart
            // 
            this.trackerPstart.BackColor = System.Drawing.Color.Transparent;
            this.trackerPstart.DecimalPoint = 1;
            this.trackerPstart.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackerPstart.LeftMax = true;
            this.trackerPstart.Location = new System.Drawing.Point(323, 65);
            this.trackerPstart.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackerPstart.Max = 299D;
            this.trackerPstart.Min = 0D;
            this.trackerPstart.Name = "trackerPstart";
            this.trackerPstart.Size = new System.Drawing.Size(156, 40);
            this.trackerPstart.TabIndex = 20;
            this.trackerPstart.Unit = "";
            this.trackerPstart.Vertical = false;
            this.trackerPstart.ValueChanged += new System.EventHandler(this.onPstartValueChanged);
            // 
            // labelPressureUnit1
            // 
            this.labelPressureUnit1.AutoSize = true;
            this.labelPressureUnit1.Location = new System.Drawing.Point(264, 78);
            this.labelPressureUnit1.Name = "labelPressureUnit1";
            this.labelPressureUnit1.Size = new System.Drawing.Size(45, 15);
            this.labelPressureUnit1.TabIndex = 26;
            this.labelPressureUnit1.Text = "mmHg";
            // 
            // labelPressureUnit0
            // 
            this.labelPressureUnit0.AutoSize = true;
            this.labelPressureUnit0.Location = new System.Drawing.Point(264, 45);
            this.labelPressureUnit0.Name = "labelPressureUnit0";
            this.labelPressureUnit0.Size = new System.Drawing.Size(45, 15);
            this.labelPressureUnit0.TabIndex = 27;
            this.labelPressureUnit0.Text = "mmHg";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(21, 111);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(77, 15);
            this.label7.TabIndex = 33;
            this.label7.Text = "SYS (Systolic)";
            // 
            // labelPressureUnit2
            // 
            this.labelPressureUnit2.AutoSize = true;
            this.labelPressureUnit2.Location = new System.Drawing.Point(264, 111);
            this.labelPressureUnit2.Name = "labelPressureUnit2";
            this.labelPressureUnit2.Size = new System.Drawing.Size(45, 15);
            this.labelPressureUnit2.TabIndex = 34;
            this.labelPressureUnit2.Text = "mmHg";
            // 
            // trackerSystolic
            // 
            this.trackerSystolic.BackColor = System.Drawing.Color.Transparent;
            this.trackerSystolic.DecimalPoint = 1;
            this.trackerSystolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackerSystolic.LeftMax = true;
            this.trackerSystolic.Location = new System.Drawing.Point(323, 98);
            this.trackerSystolic.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackerSystolic.Max = 299D;
            this.trackerSystolic.Min = 0D;
            this.trackerSystolic.Name = "trackerSystolic";
            this.trackerSystolic.Size = new System.Drawing.Size(156, 40);
            this.trackerSystolic.TabIndex = 35;
            this.trackerSystolic.Unit = "";
            this.trackerSystolic.Vertical = false;
            this.trackerSystolic.ValueChanged += new System.EventHandler(this.onSystolicValueChanged);
            // 
            // numSystolic
            // 
            this.numSystolic.Location = new System.Drawing.Point(198, 107);
            this.numSystolic.Maximum = new decimal(new int[] { 299, 0, 0, 0 });
            this.numSystolic.Name = "numSystolic";
            this.numSystolic.Size = new System.Drawing.Size(60, 23);
            this.numSystolic.TabIndex = 36;
            this.numSystolic.ValueChanged += new System.EventHandler(this.onSystolicValueChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(21, 144);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(174, 15);
            this.label9.TabIndex = 37;
            this.label9.Text = "MAP2 (Mean Arterial Pressure2)";
            // 
            // labelPressureUnit3
            // 
            this.labelPressureUnit3.AutoSize = true;
            this.labelPressureUnit3.Location = new System.Drawing.Point(264, 144);
            this.labelPressureUnit3.Name = "labelPressureUnit3";
            this.labelPressureUnit3.Size = new System.Drawing.Size(45, 15);
            this.labelPressureUnit3.TabIndex = 38;
            this.labelPressureUnit3.Text = "mmHg";
            // 
            // trackerMAP2
            // 
            this.trackerMAP2.BackColor = System.Drawing.Color.Transparent;
            this.trackerMAP2.DecimalPoint = 1;
            this.trackerMAP2.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackerMAP2.LeftMax = true;
            this.trackerMAP2.Location = new System.Drawing.Point(323, 131);
            this.trackerMAP2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackerMAP2.Max = 299D;
            this.trackerMAP2.Min = 0D;
            this.trackerMAP2.Name = "trackerMAP2";
            this.trackerMAP2.Size = new System.Drawing.Size(156, 40);
            this.trackerMAP2.TabIndex = 39;
            this.trackerMAP2.Unit = "";
            this.trackerMAP2.Vertical = false;
            this.trackerMAP2.ValueChanged += new System.EventHandler(this.onMAP2ValueChanged);
            // 
            // numMAP2
            // 
            this.numMAP2.Location = new System.Drawing.Point(198, 140);
            this.numMAP2.Maximum = new decimal(new int[] { 299, 0, 0, 0 });
            this.numMAP2.Name = "numMAP2";
            this.numMAP2.Size = new System.Drawing.Size(60, 23);
            this.numMAP2.TabIndex = 40;
            this.numMAP2.ValueChanged += new System.EventHandler(this.onMAP2ValueChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(21, 178);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(174, 15);
            this.label11.TabIndex = 41;
            this.label11.Text = "MAP1 (Mean Arterial Pressure1)";
            // 
            // numMAP1
            // 
            this.numMAP1.Location = new System.Drawing.Point(198, 175);
            this.numMAP1.Maximum = new decimal(new int[] { 299, 0, 0, 0 });
            this.numMAP1.Name = "numMAP1";
            this.numMAP1.Size = new System.Drawing.Size(60, 23);
            this.numMAP1.TabIndex = 44;
            this.numMAP1.ValueChanged += new System.EventHandler(this.onMAP1ValueChanged);
            // 
            // trackerMAP1
            // 
            this.trackerMAP1.BackColor = System.Drawing.Color.Transparent;
            this.trackerMAP1.DecimalPoint = 1;
            this.trackerMAP1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackerMAP1.LeftMax = true;
            this.trackerMAP1.Location = new System.Drawing.Point(323, 165);
            this.trackerMAP1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackerMAP1.Max = 299D;
            this.trackerMAP1.Min = 0D;
            this.trackerMAP1.Name = "trackerMAP1";
            this.trackerMAP1.Size = new System.Drawing.Size(156, 40);
            this.trackerMAP1.TabIndex = 43;
            this.trackerMAP1.Unit = "";
            this.trackerMAP1.Vertical = false;
            this.trackerMAP1.ValueChanged += new System.EventHandler(this.onMAP1ValueChanged);
            // 
            // labelPressureUnit4
            // 
            this.labelPressureUnit4.AutoSize = true;
            this.labelPressureUnit4.Location = new System.Drawing.Point(264, 178);
            this.labelPressureUnit4.Name = "labelPressureUnit4";
            this.labelPressureUnit4.Size = new System.Drawing.Size(45, 15);
            this.labelPressureUnit4.TabIndex = 42;
            this.labelPressureUnit4.Text = "mmHg";
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(21, 212);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(88, 15);
            this.label15.TabIndex = 49;
            this.label15.Text = "DIAS (Diastolic)";
            // 
            // numDiastolic
            // 
            this.numDiastolic.Location = new System.Drawing.Point(198, 209);
            this.numDiastolic.Maximum = new decimal(new int[] { 299, 0, 0, 0 });
            this.numDiastolic.Name = "numDiastolic";
            this.numDiastolic.Size = new System.Drawing.Size(60, 23);
            this.numDiastolic.TabIndex = 52;
            this.numDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicValueChanged);
            // 
            // trackerDiastolic
            // 
            this.trackerDiastolic.BackColor = System.Drawing.Color.Transparent;
            this.trackerDiastolic.DecimalPoint = 1;
            this.trackerDiastolic.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackerDiastolic.LeftMax = true;
            this.trackerDiastolic.Location = new System.Drawing.Point(323, 199);
            this.trackerDiastolic.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackerDiastolic.Max = 299D;
            this.trackerDiastolic.Min = 0D;
            this.trackerDiastolic.Name = "trackerDiastolic";
            this.trackerDiastolic.Size = new System.Drawing.Size(156, 40);
            this.trackerDiastolic.TabIndex = 51;
            this.trackerDiastolic.Unit = "";
            this.trackerDiastolic.Vertical = false;
            this.trackerDiastolic.ValueChanged += new System.EventHandler(this.onDiastolicValueChanged);
            // 
            // labelPressureUnit5
            // 
            this.labelPressureUnit5.AutoSize = true;
            this.labelPressureUnit5.Location = new System.Drawing.Point(264, 212);
            this.labelPressureUnit5.Name = "labelPressureUnit5";
            this.labelPressureUnit5.Size = new System.Drawing.Size(45, 15);
            this.labelPressureUnit5.TabIndex = 50;
            this.labelPressureUnit5.Text = "mmHg";
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(21, 246);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(125, 15);
            this.label19.TabIndex = 56;
            this.label19.Text = "PD (Pressure Diastolic)";
            // 
            // numEndPressure
            // 
            this.numEndPressure.Location = new System.Drawing.Point(198, 243);
            this.numEndPressure.Maximum = new decimal(new int[] { 299, 0, 0, 0 });
            this.numEndPressure.Name = "numEndPressure";
            this.numEndPressure.Size = new System.Drawing.Size(60, 23);
            this.numEndPressure.TabIndex = 59;
            this.numEndPressure.ValueChanged += new System.EventHandler(this.onEndPressureValueChanged);
            // 
            // trackerEndPressure
            // 
            this.trackerEndPressure.BackColor = System.Drawing.Color.Transparent;
            this.trackerEndPressure.DecimalPoint = 1;
            this.trackerEndPressure.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackerEndPressure.LeftMax = true;
            this.trackerEndPressure.Location = new System.Drawing.Point(323, 233);
            this.trackerEndPressure.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackerEndPressure.Max = 299D;
            this.trackerEndPressure.Min = 0D;
            this.trackerEndPressure.Name = "trackerEndPressure";
            this.trackerEndPressure.Size = new System.Drawing.Size(156, 40);
            this.trackerEndPressure.TabIndex = 58;
            this.trackerEndPressure.Unit = "";
            this.trackerEndPressure.Vertical = false;
            this.trackerEndPressure.ValueChanged += new System.EventHandler(this.onEndPressureValueChanged);
            // 
            // labelPressureUnit6
            // 
            this.labelPressureUnit6.AutoSize = true;
            this.labelPressureUnit6.Location = new System.Drawing.Point(264, 246);
            this.labelPressureUnit6.Name = "labelPressureUnit6";
            this.labelPressureUnit6.Size = new System.Drawing.Size(45, 15);
            this.labelPressureUnit6.TabIndex = 57;
            this.labelPressureUnit6.Text = "mmHg";
            // 
            // numSettingPoint1
            // 
            this.numSettingPoint1.Location = new System.Drawing.Point(198, 277);
            this.numSettingPoint1.Maximum = new decimal(new int[] { 299, 0, 0, 0 });
            this.numSettingPoint1.Name = "numSettingPoint1";
            this.numSettingPoint1.Size = new System.Drawing.Size(60, 23);
            this.numSettingPoint1.TabIndex = 66;
            this.numSettingPoint1.ValueChanged += new System.EventHandler(this.onSettingPoint1ValueChanged);
            // 
            // trackerSettingPoint1
            // 
            this.trackerSettingPoint1.BackColor = System.Drawing.Color.Transparent;
            this.trackerSettingPoint1.DecimalPoint = 1;
            this.trackerSettingPoint1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackerSettingPoint1.LeftMax = true;
            this.trackerSettingPoint1.Location = new System.Drawing.Point(323, 267);
            this.trackerSettingPoint1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackerSettingPoint1.Max = 299D;
            this.trackerSettingPoint1.Min = 0D;
            this.trackerSettingPoint1.Name = "trackerSettingPoint1";
            this.trackerSettingPoint1.Size = new System.Drawing.Size(156, 40);
            this.trackerSettingPoint1.TabIndex = 65;
            this.trackerSettingPoint1.Unit = "";
            this.trackerSettingPoint1.Vertical = false;
            this.trackerSettingPoint1.ValueChanged += new System.EventHandler(this.onSettingPoint1ValueChanged);
            // 
            // labelPressureUnit7
            // 
            this.labelPressureUnit7.AutoSize = true;
            this.labelPressureUnit7.Location = new System.Drawing.Point(264, 280);
            this.labelPressureUnit7.Name = "labelPressureUnit7";
            this.labelPressureUnit7.Size = new System.Drawing.Size(45, 15);
            this.labelPressureUnit7.TabIndex = 64;
            this.labelPressureUnit7.Text = "mmHg";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(21, 279);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(114, 15);
            this.label24.TabIndex = 63;
            this.label24.Text = "SP1 (Setting Point 1)";
            // 
            // panelX
            // 
            this.panelX.Controls.Add(this.labelPressureUnit8);
            this.panelX.Controls.Add(this.numSettingPoint1);
            this.panelX.Controls.Add(this.labelPressureUnit7);
            this.panelX.Controls.Add(this.label24);
            this.panelX.Controls.Add(this.trackerSettingPoint1);
            this.panelX.Controls.Add(this.numEndPressure);
            this.panelX.Controls.Add(this.trackerEndPressure);
            this.panelX.Controls.Add(this.labelPressureUnit6);
            this.panelX.Controls.Add(this.label19);
            this.panelX.Controls.Add(this.numDiastolic);
            this.panelX.Controls.Add(this.trackerDiastolic);
            this.panelX.Controls.Add(this.labelPressureUnit5);
            this.panelX.Controls.Add(this.label15);
            this.panelX.Controls.Add(this.numMAP1);
            this.panelX.Controls.Add(this.trackerMAP1);
            this.panelX.Controls.Add(this.labelPressureUnit4);
            this.panelX.Controls.Add(this.label11);
            this.panelX.Controls.Add(this.numMAP2);
            this.panelX.Controls.Add(this.trackerMAP2);
            this.panelX.Controls.Add(this.labelPressureUnit3);
            this.panelX.Controls.Add(this.label9);
            this.panelX.Controls.Add(this.numSystolic);
            this.panelX.Controls.Add(this.trackerSystolic);
            this.panelX.Controls.Add(this.labelPressureUnit2);
            this.panelX.Controls.Add(this.label7);
            this.panelX.Controls.Add(this.labelPressureUnit0);
            this.panelX.Controls.Add(this.labelPressureUnit1);
            this.panelX.Controls.Add(this.trackerPstart);
            this.panelX.Controls.Add(this.numPstart);
            this.panelX.Controls.Add(this.labelPstart);
            this.panelX.Controls.Add(this.trackSettingPoint2);
            this.panelX.Controls.Add(this.numSettingPoint2);
            this.panelX.Controls.Add(this.labelHighZero);
            this.panelX.Controls.Add(this.labelXAxis);
            this.panelX.Location = new System.Drawing.Point(0, 10);
            this.panelX.Name = "panelX";
            this.panelX.Size = new System.Drawing.Size(508, 328);
            this.panelX.TabIndex = 67;
            // 
            // labelPressureUnit8
            // 
            this.labelPressureUnit8.AutoSize = true;
            this.labelPressureUnit8.Location = new System.Drawing.Point(426, 302);
            this.labelPressureUnit8.Name = "labelPressureUnit8";
            this.labelPressureUnit8.Size = new System.Drawing.Size(53, 15);
            this.labelPressureUnit8.TabIndex = 67;
            this.labelPressureUnit8.Text = "(mmHg)";
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelY);
            this.panelBottom.Controls.Add(this.panelX);
            this.panelBottom.Controls.Add(this.panel4);
            this.panelBottom.Controls.Add(this.panel3);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(12, 454);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(976, 348);
            this.panelBottom.TabIndex = 70;
            // 
            // panelY
            // 
            this.panelY.Controls.Add(this.label25);
            this.panelY.Controls.Add(this.numDiastolicRate);
            this.panelY.Controls.Add(this.label21);
            this.panelY.Controls.Add(this.label22);
            this.panelY.Controls.Add(this.numMARate1);
            this.panelY.Controls.Add(this.label18);
            this.panelY.Controls.Add(this.label17);
            this.panelY.Controls.Add(this.numMARate2);
            this.panelY.Controls.Add(this.trackRate);
            this.panelY.Controls.Add(this.label14);
            this.panelY.Controls.Add(this.label13);
            this.panelY.Controls.Add(this.numSystolicRate);
            this.panelY.Controls.Add(this.numOffsetRate);
            this.panelY.Controls.Add(this.label2);
            this.panelY.Controls.Add(this.labelOffsetRate);
            this.panelY.Controls.Add(this.labelY);
            this.panelY.Controls.Add(this.label1);
            this.panelY.Controls.Add(this.labelHighZeroUint);
            this.panelY.Location = new System.Drawing.Point(520, 10);
            this.panelY.Name = "panelY";
            this.panelY.Size = new System.Drawing.Size(456, 328);
            this.panelY.TabIndex = 68;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(360, 199);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(25, 15);
            this.label25.TabIndex = 63;
            this.label25.Text = "(%)";
            // 
            // numDiastolicRate
            // 
            this.numDiastolicRate.Location = new System.Drawing.Point(213, 175);
            this.numDiastolicRate.Name = "numDiastolicRate";
            this.numDiastolicRate.Size = new System.Drawing.Size(60, 23);
            this.numDiastolicRate.TabIndex = 62;
            this.numDiastolicRate.ValueChanged += new System.EventHandler(this.onDiastolicRateValueChanged);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(279, 178);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(17, 15);
            this.label21.TabIndex = 61;
            this.label21.Text = "%";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(21, 178);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(140, 15);
            this.label22.TabIndex = 60;
            this.label22.Text = "DIAS Rate (Diastolic Rate)";
            // 
            // numMARate1
            // 
            this.numMARate1.Location = new System.Drawing.Point(213, 140);
            this.numMARate1.Name = "numMARate1";
            this.numMARate1.Size = new System.Drawing.Size(60, 23);
            this.numMARate1.TabIndex = 55;
            this.numMARate1.ValueChanged += new System.EventHandler(this.onMARate1ValueChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(279, 144);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(17, 15);
            this.label18.TabIndex = 54;
            this.label18.Text = "%";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(21, 144);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(181, 15);
            this.label17.TabIndex = 53;
            this.label17.Text = "Max Pulse1 (Mean Arterial Rate1)";
            // 
            // numMARate2
            // 
            this.numMARate2.Location = new System.Drawing.Point(213, 107);
            this.numMARate2.Name = "numMARate2";
            this.numMARate2.Size = new System.Drawing.Size(60, 23);
            this.numMARate2.TabIndex = 48;
            this.numMARate2.ValueChanged += new System.EventHandler(this.onMARate2ValueChanged);
            // 
            // trackRate
            // 
            this.trackRate.BackColor = System.Drawing.Color.Transparent;
            this.trackRate.DecimalPoint = 0;
            this.trackRate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.trackRate.LeftMax = false;
            this.trackRate.Location = new System.Drawing.Point(302, 32);
            this.trackRate.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.trackRate.Max = 100D;
            this.trackRate.Min = 0D;
            this.trackRate.Name = "trackRate";
            this.trackRate.Size = new System.Drawing.Size(141, 166);
            this.trackRate.TabIndex = 28;
            this.trackRate.Unit = "";
            this.trackRate.Vertical = true;
            this.trackRate.ValueChanged += new System.EventHandler(this.onRateValueChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(279, 111);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(17, 15);
            this.label14.TabIndex = 47;
            this.label14.Text = "%";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(21, 111);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(184, 15);
            this.label13.TabIndex = 46;
            this.label13.Text = "Max Pulse 2 (Mean Arterial Rate2)";
            // 
            // numSystolicRate
            // 
            this.numSystolicRate.Location = new System.Drawing.Point(213, 73);
            this.numSystolicRate.Name = "numSystolicRate";
            this.numSystolicRate.Size = new System.Drawing.Size(60, 23);
            this.numSystolicRate.TabIndex = 25;
            this.numSystolicRate.ValueChanged += new System.EventHandler(this.onSystolicRateValueChanged);
            // 
            // numOffsetRate
            // 
            this.numOffsetRate.Location = new System.Drawing.Point(213, 41);
            this.numOffsetRate.Name = "numOffsetRate";
            this.numOffsetRate.Size = new System.Drawing.Size(60, 23);
            this.numOffsetRate.TabIndex = 24;
            this.numOffsetRate.ValueChanged += new System.EventHandler(this.onOffsetRateValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(21, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(129, 15);
            this.label2.TabIndex = 23;
            this.label2.Text = "SYS Rate (Systolic Rate)";
            // 
            // labelOffsetRate
            // 
            this.labelOffsetRate.AutoSize = true;
            this.labelOffsetRate.Location = new System.Drawing.Point(21, 45);
            this.labelOffsetRate.Name = "labelOffsetRate";
            this.labelOffsetRate.Size = new System.Drawing.Size(108, 15);
            this.labelOffsetRate.TabIndex = 22;
            this.labelOffsetRate.Text = "Offset (Offset Rate)";
            // 
            // labelY
            // 
            this.labelY.AutoSize = true;
            this.labelY.Location = new System.Drawing.Point(5, 12);
            this.labelY.Name = "labelY";
            this.labelY.Size = new System.Drawing.Size(60, 15);
            this.labelY.TabIndex = 21;
            this.labelY.Text = "Y-axis (%)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(279, 78);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 15);
            this.label1.TabIndex = 19;
            this.label1.Text = "%";
            // 
            // labelHighZeroUint
            // 
            this.labelHighZeroUint.AutoSize = true;
            this.labelHighZeroUint.Location = new System.Drawing.Point(279, 45);
            this.labelHighZeroUint.Name = "labelHighZeroUint";
            this.labelHighZeroUint.Size = new System.Drawing.Size(17, 15);
            this.labelHighZeroUint.TabIndex = 4;
            this.labelHighZeroUint.Text = "%";
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 338);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(976, 10);
            this.panel4.TabIndex = 71;
            // 
            // panel3
            // 
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(976, 10);
            this.panel3.TabIndex = 70;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.adjustEnvelopeGraph);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTop.Location = new System.Drawing.Point(12, 12);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(976, 442);
            this.panelTop.TabIndex = 71;
            // 
            // adjustEnvelopeGraph
            // 
            this.adjustEnvelopeGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.adjustEnvelopeGraph.IsEnableHPan = false;
            this.adjustEnvelopeGraph.IsEnableHZoom = false;
            this.adjustEnvelopeGraph.IsEnableVPan = false;
            this.adjustEnvelopeGraph.IsEnableVZoom = false;
            this.adjustEnvelopeGraph.Location = new System.Drawing.Point(0, 0);
            this.adjustEnvelopeGraph.Margin = new System.Windows.Forms.Padding(3, 38, 3, 38);
            this.adjustEnvelopeGraph.Name = "adjustEnvelopeGraph";
            this.adjustEnvelopeGraph.ScrollGrace = 0D;
            this.adjustEnvelopeGraph.ScrollMaxX = 0D;
            this.adjustEnvelopeGraph.ScrollMaxY = 0D;
            this.adjustEnvelopeGraph.ScrollMaxY2 = 0D;
            this.adjustEnvelopeGraph.ScrollMinX = 0D;
            this.adjustEnvelopeGraph.ScrollMinY = 0D;
            this.adjustEnvelopeGraph.ScrollMinY2 = 0D;
            this.adjustEnvelopeGraph.Size = new System.Drawing.Size(976, 442);
            this.adjustEnvelopeGraph.TabIndex = 0;
            this.adjustEnvelopeGraph.ZoomButtons = System.Windows.Forms.MouseButtons.Middle;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.btnReset);
            this.panelRight.Controls.Add(this.btnSave);
            this.panelRight.Controls.Add(this.btnExport);
            this.panelRight.Controls.Add(this.btnImport);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(988, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(42, 802);
            this.panelRight.TabIndex = 72;
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.Color.Transparent;
            this.btnReset.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnReset.DisableImage = null;
            this.btnReset.HoverImage = null;
            this.btnReset.Location = new System.Drawing.Point(9, 19);
            this.btnReset.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnReset.Name = "btnReset";
            this.btnReset.NormalImage = null;
            this.btnReset.OwnerDraw = false;
            this.btnReset.PressImage = null;
            this.btnReset.Size = new System.Drawing.Size(26, 28);
            this.btnReset.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.BackgroundImage = global::PrivoTo.Properties.Resources.Customized_Save_22px;
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnSave.DisableImage = null;
            this.btnSave.HoverImage = null;
            this.btnSave.Location = new System.Drawing.Point(9, 131);
            this.btnSave.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.btnSave.Name = "btnSave";
            this.btnSave.NormalImage = null;
            this.btnSave.OwnerDraw = false;
            this.btnSave.PressImage = null;
            this.btnSave.Size = new System.Drawing.Size(26, 28);
            this.btnSave.TabIndex = 3;
            // 
            // btnExport
            // 
            this.btnExport.BackColor = System.Drawing.Color.Transparent;
            this.btnExport.BackgroundImage = global::PrivoTo.Properties.Resources.Customized_Export_22px;
            this.btnExport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnExport.DisableImage = null;
            this.btnExport.HoverImage = null;
            this.btnExport.Location = new System.Drawing.Point(9, 94);
            this.btnExport.Margin = new System.Windows.Forms.Padding(3, 6, 3, 6);
            this.btnExport.Name = "btnExport";
            this.btnExport.NormalImage = null;
            this.btnExport.OwnerDraw = false;
            this.btnExport.PressImage = null;
            this.btnExport.Size = new System.Drawing.Size(26, 28);
            this.btnExport.TabIndex = 2;
            // 
            // btnImport
            // 
            this.btnImport.BackColor = System.Drawing.Color.Transparent;
            this.btnImport.BackgroundImage = global::PrivoTo.Properties.Resources.Customized_Import_22px;
            this.btnImport.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnImport.DisableImage = null;
            this.btnImport.HoverImage = null;
            this.btnImport.Location = new System.Drawing.Point(9, 56);
            this.btnImport.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.btnImport.Name = "btnImport";
            this.btnImport.NormalImage = null;
            this.btnImport.OwnerDraw = false;
            this.btnImport.PressImage = null;
            this.btnImport.Size = new System.Drawing.Size(26, 28);
            this.btnImport.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(12, 802);
            this.panel1.TabIndex = 73;
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(12, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(976, 12);
            this.panel2.TabIndex = 74;
            // 
            // ManuallyAdjustEnvelopeForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1030, 802);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(766, 670);
            this.Name = "ManuallyAdjustEnvelopeForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Oscillation Shape";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.onFormClosing);
            this.Load += new System.EventHandler(this.onFormLoad);
            this.Resize += new System.EventHandler(this.onResize);
            ((System.ComponentModel.ISupportInitialize)(this.numSettingPoint2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numPstart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMAP2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMAP1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndPressure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSettingPoint1)).EndInit();
            this.panelX.ResumeLayout(false);
            this.panelX.PerformLayout();
            this.panelBottom.ResumeLayout(false);
            this.panelY.ResumeLayout(false);
            this.panelY.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolicRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMARate1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMARate2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolicRate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numOffsetRate)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private AdjustEnvelopeGraph adjustEnvelopeGraph;
        private System.Windows.Forms.Label labelXAxis;
        private System.Windows.Forms.Label labelHighZero;
        private SelectableNumericUpDown numSettingPoint2;
        private IxvoMex.MultiTrackbar trackSettingPoint2;
        private System.Windows.Forms.Label labelPstart;
        private SelectableNumericUpDown numPstart;
        private IxvoMex.MultiTrackbar trackerPstart;
        private System.Windows.Forms.Label labelPressureUnit1;
        private System.Windows.Forms.Label labelPressureUnit0;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label labelPressureUnit2;
        private IxvoMex.MultiTrackbar trackerSystolic;
        private SelectableNumericUpDown numSystolic;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label labelPressureUnit3;
        private IxvoMex.MultiTrackbar trackerMAP2;
        private SelectableNumericUpDown numMAP2;
        private System.Windows.Forms.Label label11;
        private SelectableNumericUpDown numMAP1;
        private IxvoMex.MultiTrackbar trackerMAP1;
        private System.Windows.Forms.Label labelPressureUnit4;
        private System.Windows.Forms.Label label15;
        private SelectableNumericUpDown numDiastolic;
        private IxvoMex.MultiTrackbar trackerDiastolic;
        private System.Windows.Forms.Label labelPressureUnit5;
        private System.Windows.Forms.Label label19;
        private SelectableNumericUpDown numEndPressure;
        private IxvoMex.MultiTrackbar trackerEndPressure;
        private System.Windows.Forms.Label labelPressureUnit6;
        private SelectableNumericUpDown numSettingPoint1;
        private IxvoMex.MultiTrackbar trackerSettingPoint1;
        private System.Windows.Forms.Label labelPressureUnit7;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Panel panelX;
        private System.Windows.Forms.Label labelPressureUnit8;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelRight;
        private MivoZa.ImageButton btnReset;
        private MivoZa.ImageButton btnImport;
        private MivoZa.ImageButton btnSave;
        private MivoZa.ImageButton btnExport;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panelY;
        private System.Windows.Forms.Label label25;
        private SelectableNumericUpDown numDiastolicRate;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private SelectableNumericUpDown numMARate1;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label17;
        private SelectableNumericUpDown numMARate2;
        private IxvoMex.MultiTrackbar trackRate;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private SelectableNumericUpDown numSystolicRate;
        private SelectableNumericUpDown numOffsetRate;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelOffsetRate;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelHighZeroUint;
    }
}
