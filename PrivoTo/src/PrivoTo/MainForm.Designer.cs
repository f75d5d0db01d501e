namespace PrivoTo
{
    partial class MainForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuTest = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStaticPressure = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBloodPressure = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLeakTest = new System.Windows.Forms.ToolStripMenuItem();
            this.menuOverpressureTest = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRecordData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPlayData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAutoSequence = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAssistant = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAirPort = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPort1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPort2 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnitMmHg = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnitKPa = new System.Windows.Forms.ToolStripMenuItem();
            this.menuChartSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLicence = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLicenceEnvelope = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLicencePlayData = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLicenceIEC = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLicenceYY = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLanguage = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLanguageEn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLanguageZhCN = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLanguageZhTW = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusConnection = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusPressure = new System.Windows.Forms.ToolStripStatusLabel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelResult = new System.Windows.Forms.Panel();
            this.panelItems = new System.Windows.Forms.Panel();
            this.uiTimer = new System.Windows.Forms.Timer(this.components);
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTest,
            this.menuAutoSequence,
            this.menuAssistant,
            this.menuAirPort,
            this.menuUnit,
            this.menuChartSetting,
            this.menuLicence,
            this.menuLanguage});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1200, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // menuTest
            // 
            this.menuTest.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuStaticPressure,
            this.menuBloodPressure,
            this.menuLeakTest,
            this.menuOverpressureTest,
            this.menuRecordData,
            this.menuPlayData});
            this.menuTest.Name = "menuTest";
            this.menuTest.Text = "Test";
            // 
            // menuStaticPressure
            // 
            this.menuStaticPressure.Image = global::PrivoTo.Properties.Resources.BPA700_Menu_StaticPressure_25px_20230510;
            this.menuStaticPressure.Name = "menuStaticPressure";
            this.menuStaticPressure.Text = "Static Pressure";
            this.menuStaticPressure.Click += new System.EventHandler(this.onTestMenuClick);
            // 
            // menuBloodPressure
            // 
            this.menuBloodPressure.Image = global::PrivoTo.Properties.Resources.BPA700_Menu_BloodPressure_25px_20230510;
            this.menuBloodPressure.Name = "menuBloodPressure";
            this.menuBloodPressure.Text = "Blood Pressure";
            this.menuBloodPressure.Click += new System.EventHandler(this.onTestMenuClick);
            // 
            // menuLeakTest
            // 
            this.menuLeakTest.Image = global::PrivoTo.Properties.Resources.BPA700_Menu_LeakTest_25px_20230510;
            this.menuLeakTest.Name = "menuLeakTest";
            this.menuLeakTest.Text = "Leak Test";
            this.menuLeakTest.Click += new System.EventHandler(this.onTestMenuClick);
            // 
            // menuOverpressureTest
            // 
            this.menuOverpressureTest.Image = global::PrivoTo.Properties.Resources.BPA700_Menu_OverpressureTest_25px_20230510;
            this.menuOverpressureTest.Name = "menuOverpressureTest";
            this.menuOverpressureTest.Text = "Overpressure Test";
            this.menuOverpressureTest.Click += new System.EventHandler(this.onTestMenuClick);
            // 
            // menuRecordData
            // 
            this.menuRecordData.Image = global::PrivoTo.Properties.Resources.BPA700_Menu_RecordData_25px_20240304;
            this.menuRecordData.Name = "menuRecordData";
            this.menuRecordData.Text = "Record Data";
            this.menuRecordData.Click += new System.EventHandler(this.onTestMenuClick);
            // 
            // menuPlayData
            // 
            this.menuPlayData.Image = global::PrivoTo.Properties.Resources.BPA700_Menu_PlayData_25px_20231016;
            this.menuPlayData.Name = "menuPlayData";
            this.menuPlayData.Text = "Play Data";
            this.menuPlayData.Click += new System.EventHandler(this.onTestMenuClick);
            // 
            // menuAutoSequence
            // 
            this.menuAutoSequence.Name = "menuAutoSequence";
            this.menuAutoSequence.Text = "Auto Sequence";
            this.menuAutoSequence.Click += new System.EventHandler(this.onAutoSequenceMenuClick);
            // 
            // menuAssistant
            // 
            this.menuAssistant.Name = "menuAssistant";
            this.menuAssistant.Text = "Assistant";
            this.menuAssistant.Click += new System.EventHandler(this.onAssistantMenuClick);
            // 
            // menuAirPort
            // 
            this.menuAirPort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuPort1,
            this.menuPort2});
            this.menuAirPort.Name = "menuAirPort";
            this.menuAirPort.Text = "Air Port";
            // 
            // menuPort1
            // 
            this.menuPort1.Name = "menuPort1";
            this.menuPort1.Text = "Port 1";
            this.menuPort1.Click += new System.EventHandler(this.onPortMenuClick);
            // 
            // menuPort2
            // 
            this.menuPort2.Name = "menuPort2";
            this.menuPort2.Text = "Port 2";
            this.menuPort2.Click += new System.EventHandler(this.onPortMenuClick);
            // 
            // menuUnit
            // 
            this.menuUnit.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuUnitMmHg,
            this.menuUnitKPa});
            this.menuUnit.Name = "menuUnit";
            this.menuUnit.Text = "Unit";
            // 
            // menuUnitMmHg
            // 
            this.menuUnitMmHg.Checked = true;
            this.menuUnitMmHg.Name = "menuUnitMmHg";
            this.menuUnitMmHg.Text = "mmHg";
            this.menuUnitMmHg.Click += new System.EventHandler(this.onUnitMenuClick);
            // 
            // menuUnitKPa
            // 
            this.menuUnitKPa.Name = "menuUnitKPa";
            this.menuUnitKPa.Text = "kPa";
            this.menuUnitKPa.Click += new System.EventHandler(this.onUnitMenuClick);
            // 
            // menuChartSetting
            // 
            this.menuChartSetting.Name = "menuChartSetting";
            this.menuChartSetting.Text = "Chart Settings";
            this.menuChartSetting.Click += new System.EventHandler(this.onChartSettingMenuClick);
            // 
            // menuLicence
            // 
            this.menuLicence.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLicenceEnvelope,
            this.menuLicencePlayData,
            this.menuLicenceIEC,
            this.menuLicenceYY});
            this.menuLicence.Name = "menuLicence";
            this.menuLicence.Text = "Licence";
            // 
            // menuLicenceEnvelope
            // 
            this.menuLicenceEnvelope.Name = "menuLicenceEnvelope";
            this.menuLicenceEnvelope.Text = "Customized Envelope";
            this.menuLicenceEnvelope.Click += new System.EventHandler(this.onLicenceMenuClick);
            // 
            // menuLicencePlayData
            // 
            this.menuLicencePlayData.Name = "menuLicencePlayData";
            this.menuLicencePlayData.Text = "Play Data";
            this.menuLicencePlayData.Click += new System.EventHandler(this.onLicenceMenuClick);
            // 
            // menuLicenceIEC
            // 
            this.menuLicenceIEC.Name = "menuLicenceIEC";
            this.menuLicenceIEC.Text = "Assistant IEC 80601-2-30";
            this.menuLicenceIEC.Click += new System.EventHandler(this.onLicenceMenuClick);
            // 
            // menuLicenceYY
            // 
            this.menuLicenceYY.Name = "menuLicenceYY";
            this.menuLicenceYY.Text = "Assistant YY 9706.230";
            this.menuLicenceYY.Click += new System.EventHandler(this.onLicenceMenuClick);
            // 
            // menuLanguage
            // 
            this.menuLanguage.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLanguageEn,
            this.menuLanguageZhCN,
            this.menuLanguageZhTW});
            this.menuLanguage.Name = "menuLanguage";
            this.menuLanguage.Text = "Language";
            // 
            // menuLanguageEn
            // 
            this.menuLanguageEn.Checked = true;
            this.menuLanguageEn.Name = "menuLanguageEn";
            this.menuLanguageEn.Tag = "en-US";
            this.menuLanguageEn.Text = "English";
            this.menuLanguageEn.Click += new System.EventHandler(this.onLanguageMenuClick);
            // 
            // menuLanguageZhCN
            // 
            this.menuLanguageZhCN.Name = "menuLanguageZhCN";
            this.menuLanguageZhCN.Tag = "zh-CN";
            this.menuLanguageZhCN.Text = "简体中文";
            this.menuLanguageZhCN.Click += new System.EventHandler(this.onLanguageMenuClick);
            // 
            // menuLanguageZhTW
            // 
            this.menuLanguageZhTW.Name = "menuLanguageZhTW";
            this.menuLanguageZhTW.Tag = "zh-TW";
            this.menuLanguageZhTW.Text = "繁體中文";
            this.menuLanguageZhTW.Click += new System.EventHandler(this.onLanguageMenuClick);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusConnection,
            this.statusPressure});
            this.statusStrip.Location = new System.Drawing.Point(0, 778);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1200, 22);
            this.statusStrip.TabIndex = 2;
            // 
            // statusConnection
            // 
            this.statusConnection.Name = "statusConnection";
            this.statusConnection.Size = new System.Drawing.Size(120, 17);
            this.statusConnection.Text = "Disconnected";
            // 
            // statusPressure
            // 
            this.statusPressure.Name = "statusPressure";
            this.statusPressure.Size = new System.Drawing.Size(120, 17);
            this.statusPressure.Text = "0.0 mmHg";
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelResult);
            this.panelMain.Controls.Add(this.panelItems);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 24);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1200, 754);
            this.panelMain.TabIndex = 1;
            // 
            // panelResult
            // 
            this.panelResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelResult.Location = new System.Drawing.Point(430, 0);
            this.panelResult.Name = "panelResult";
            this.panelResult.Size = new System.Drawing.Size(770, 754);
            this.panelResult.TabIndex = 1;
            // 
            // panelItems
            // 
            this.panelItems.AutoScroll = true;
            this.panelItems.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelItems.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelItems.Location = new System.Drawing.Point(0, 0);
            this.panelItems.Name = "panelItems";
            this.panelItems.Size = new System.Drawing.Size(430, 754);
            this.panelItems.TabIndex = 0;
            // 
            // uiTimer
            // 
            this.uiTimer.Interval = 100;
            this.uiTimer.Tick += new System.EventHandler(this.onUITimerTick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(1200, 800);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MivoZa BPA700";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.onFormClosed);
            this.Load += new System.EventHandler(this.onFormLoad);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuTest;
        private System.Windows.Forms.ToolStripMenuItem menuStaticPressure;
        private System.Windows.Forms.ToolStripMenuItem menuBloodPressure;
        private System.Windows.Forms.ToolStripMenuItem menuLeakTest;
        private System.Windows.Forms.ToolStripMenuItem menuOverpressureTest;
        private System.Windows.Forms.ToolStripMenuItem menuRecordData;
        private System.Windows.Forms.ToolStripMenuItem menuPlayData;
        private System.Windows.Forms.ToolStripMenuItem menuAutoSequence;
        private System.Windows.Forms.ToolStripMenuItem menuAssistant;
        private System.Windows.Forms.ToolStripMenuItem menuAirPort;
        private System.Windows.Forms.ToolStripMenuItem menuPort1;
        private System.Windows.Forms.ToolStripMenuItem menuPort2;
        private System.Windows.Forms.ToolStripMenuItem menuUnit;
        private System.Windows.Forms.ToolStripMenuItem menuUnitMmHg;
        private System.Windows.Forms.ToolStripMenuItem menuUnitKPa;
        private System.Windows.Forms.ToolStripMenuItem menuChartSetting;
        private System.Windows.Forms.ToolStripMenuItem menuLicence;
        private System.Windows.Forms.ToolStripMenuItem menuLicenceEnvelope;
        private System.Windows.Forms.ToolStripMenuItem menuLicencePlayData;
        private System.Windows.Forms.ToolStripMenuItem menuLicenceIEC;
        private System.Windows.Forms.ToolStripMenuItem menuLicenceYY;
        private System.Windows.Forms.ToolStripMenuItem menuLanguage;
        private System.Windows.Forms.ToolStripMenuItem menuLanguageEn;
        private System.Windows.Forms.ToolStripMenuItem menuLanguageZhCN;
        private System.Windows.Forms.ToolStripMenuItem menuLanguageZhTW;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusConnection;
        private System.Windows.Forms.ToolStripStatusLabel statusPressure;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelResult;
        private System.Windows.Forms.Panel panelItems;
        private System.Windows.Forms.Timer uiTimer;
    }
}
