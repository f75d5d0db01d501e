namespace PrivoTo
{
    partial class AutoSequenceControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoSequenceControl));
            this.panelFunction = new System.Windows.Forms.Panel();
            this.btnSaveInfo = new MivoZa.ImageButton();
            this.labelTestingFunction = new System.Windows.Forms.Label();
            this.btnAdd = new MivoZa.ImageButton();
            this.comboBoxTest = new System.Windows.Forms.ComboBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDone = new System.Windows.Forms.Button();
            this.btnSaveToDevice = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.panelList = new System.Windows.Forms.Panel();
            this.autoSequenceBox = new PrivoTo.AutoSequenceBox();
            this.panelFillRight = new System.Windows.Forms.Panel();
            this.panelFillleft = new System.Windows.Forms.Panel();
            this.panelControl = new System.Windows.Forms.Panel();
            this.panelBackGround = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.panelBotton = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelFunction.SuspendLayout();
            this.panelList.SuspendLayout();
            this.panelControl.SuspendLayout();
            this.panelBackGround.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFunction
            // 
            this.panelFunction.Controls.Add(this.btnSaveInfo);
            this.panelFunction.Controls.Add(this.labelTestingFunction);
            this.panelFunction.Controls.Add(this.btnAdd);
            this.panelFunction.Controls.Add(this.comboBoxTest);
            resources.ApplyResources(this.panelFunction, "panelFunction");
            this.panelFunction.Name = "panelFunction";
            // 
            // btnSaveInfo
            // 
            this.btnSaveInfo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.btnSaveInfo, "btnSaveInfo");
            this.btnSaveInfo.DisableImage = null;
            this.btnSaveInfo.HoverImage = global::PrivoTo.Properties.Resources.DFS400_Icon14px_Tips_mouseOn;
            this.btnSaveInfo.Name = "btnSaveInfo";
            this.btnSaveInfo.NormalImage = global::PrivoTo.Properties.Resources.DFS400_Icon14px_Tips;
            this.btnSaveInfo.PressImage = global::PrivoTo.Properties.Resources.DFS400_Icon14px_Tips_mouseDown;
            this.btnSaveInfo.Click += new System.EventHandler(this.onSaveInfoClick);
            // 
            // labelTestingFunction
            // 
            resources.ApplyResources(this.labelTestingFunction, "labelTestingFunction");
            this.labelTestingFunction.Name = "labelTestingFunction";
            // 
            // btnAdd
            // 
            this.btnAdd.BackColor = System.Drawing.Color.Transparent;
            this.btnAdd.BackgroundImage = global::PrivoTo.Properties.Resources.Icon_Add25x25px;
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.DisableImage = global::PrivoTo.Properties.Resources.Icon_Add25x25px_disable;
            this.btnAdd.HoverImage = global::PrivoTo.Properties.Resources.Icon_Add25x25px_mouseOn;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.NormalImage = global::PrivoTo.Properties.Resources.Icon_Add25x25px;
            this.btnAdd.PressImage = global::PrivoTo.Properties.Resources.Icon_Add25x25px_mouseDown;
            this.btnAdd.Click += new System.EventHandler(this.onAddClick);
            // 
            // comboBoxTest
            // 
            this.comboBoxTest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTest.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxTest, "comboBoxTest");
            this.comboBoxTest.Name = "comboBoxTest";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.onCancelClick);
            // 
            // btnDone
            // 
            resources.ApplyResources(this.btnDone, "btnDone");
            this.btnDone.Name = "btnDone";
            this.btnDone.UseVisualStyleBackColor = true;
            this.btnDone.Click += new System.EventHandler(this.onDoneClick);
            // 
            // btnSaveToDevice
            // 
            resources.ApplyResources(this.btnSaveToDevice, "btnSaveToDevice");
            this.btnSaveToDevice.Name = "btnSaveToDevice";
            this.btnSaveToDevice.UseVisualStyleBackColor = true;
            this.btnSaveToDevice.Click += new System.EventHandler(this.onSaveToDeviceClick);
            // 
            // btnImport
            // 
            resources.ApplyResources(this.btnImport, "btnImport");
            this.btnImport.Name = "btnImport";
            this.btnImport.UseVisualStyleBackColor = true;
            this.btnImport.Click += new System.EventHandler(this.onImportClick);
            // 
            // btnExport
            // 
            resources.ApplyResources(this.btnExport, "btnExport");
            this.btnExport.Name = "btnExport";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.onExportClick);
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.UseVisualStyleBackColor = true;
            this.btnStart.Click += new System.EventHandler(this.onStartClick);
            // 
            // panelList
            // 
            this.panelList.Controls.Add(this.autoSequenceBox);
            this.panelList.Controls.Add(this.panelFillRight);
            this.panelList.Controls.Add(this.panelFillleft);
            resources.ApplyResources(this.panelList, "panelList");
            this.panelList.Name = "panelList";
            // 
            // autoSequenceBox
            // 
            resources.ApplyResources(this.autoSequenceBox, "autoSequenceBox");
            this.autoSequenceBox.BackColor = System.Drawing.Color.White;
            this.autoSequenceBox.Name = "autoSequenceBox";
            // 
            // panelFillRight
            // 
            resources.ApplyResources(this.panelFillRight, "panelFillRight");
            this.panelFillRight.Name = "panelFillRight";
            // 
            // panelFillleft
            // 
            resources.ApplyResources(this.panelFillleft, "panelFillleft");
            this.panelFillleft.Name = "panelFillleft";
            // 
            // panelControl
            // 
            this.panelControl.Controls.Add(this.btnCancel);
            this.panelControl.Controls.Add(this.btnStart);
            this.panelControl.Controls.Add(this.btnDone);
            this.panelControl.Controls.Add(this.btnImport);
            this.panelControl.Controls.Add(this.btnExport);
            this.panelControl.Controls.Add(this.btnSaveToDevice);
            resources.ApplyResources(this.panelControl, "panelControl");
            this.panelControl.Name = "panelControl";
            // 
            // panelBackGround
            // 
            this.panelBackGround.BackColor = System.Drawing.SystemColors.Control;
            this.panelBackGround.Controls.Add(this.panelList);
            this.panelBackGround.Controls.Add(this.panelControl);
            this.panelBackGround.Controls.Add(this.panelFunction);
            resources.ApplyResources(this.panelBackGround, "panelBackGround");
            this.panelBackGround.Name = "panelBackGround";
            // 
            // panelRight
            // 
            resources.ApplyResources(this.panelRight, "panelRight");
            this.panelRight.Name = "panelRight";
            // 
            // panelBotton
            // 
            resources.ApplyResources(this.panelBotton, "panelBotton");
            this.panelBotton.Name = "panelBotton";
            // 
            // panelTop
            // 
            resources.ApplyResources(this.panelTop, "panelTop");
            this.panelTop.Name = "panelTop";
            // 
            // panelLeft
            // 
            resources.ApplyResources(this.panelLeft, "panelLeft");
            this.panelLeft.Name = "panelLeft";
            // 
            // AutoSequenceControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 106, 142);
            this.Controls.Add(this.panelBackGround);
            this.Controls.Add(this.panelLeft);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.panelBotton);
            this.Controls.Add(this.panelRight);
            this.Name = "AutoSequenceControl";
            this.Load += new System.EventHandler(this.onFormLoad);
            this.SizeChanged += new System.EventHandler(this.onSizedChanged);
            this.panelFunction.ResumeLayout(false);
            this.panelFunction.PerformLayout();
            this.panelList.ResumeLayout(false);
            this.panelControl.ResumeLayout(false);
            this.panelBackGround.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panelFunction;
        private System.Windows.Forms.Button btnSaveToDevice;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.Panel panelList;
        private System.Windows.Forms.ComboBox comboBoxTest;
        private AutoSequenceBox autoSequenceBox;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDone;
        private System.Windows.Forms.Panel panelControl;
        private MivoZa.ImageButton btnAdd;
        private System.Windows.Forms.Label labelTestingFunction;
        private System.Windows.Forms.Panel panelFillRight;
        private System.Windows.Forms.Panel panelFillleft;
        private System.Windows.Forms.Panel panelBackGround;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.Panel panelBotton;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelLeft;
        private MivoZa.ImageButton btnSaveInfo;
    }
}
