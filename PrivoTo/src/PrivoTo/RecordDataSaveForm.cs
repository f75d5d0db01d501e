/*
 * A dialog that collects annotations for a recording: systolic and diastolic values, heart rate,
 * air reservoir, a type and a note. Pressing Save reads the typed file name, writes these fields
 * as indented JSON to a .ann file in the record data folder, and closes with DialogResult.OK.
 * Pressure unit labels and the systolic and diastolic limits follow the unit code from
 * MainForm.Instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PrivoTo
{
    public class RecordDataSaveForm : Form
    {
        private string fileName;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelFileName;
        private System.Windows.Forms.Label labelSystolic;
        private System.Windows.Forms.Label labelDiastolic;
        private System.Windows.Forms.Label labelHR;
        private System.Windows.Forms.Label labelAirReservoir;
        private System.Windows.Forms.Label labelType;
        private System.Windows.Forms.Label labelNote;
        private PrivoTo.SelectableNumericUpDown numSystolic;
        private PrivoTo.SelectableNumericUpDown numHR;
        private PrivoTo.SelectableNumericUpDown numDiastolic;
        private System.Windows.Forms.TextBox textBoxNote;
        private System.Windows.Forms.ComboBox comboBoxType;
        private System.Windows.Forms.TextBox textBoxFileName;
        private System.Windows.Forms.Button btnFileNam;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label labelSystolicPressureUnit;
        private System.Windows.Forms.Label labelHRUnit;
        private System.Windows.Forms.Label labelDiastolicPressureUnit;
        private System.Windows.Forms.Label labelAirResevoirUnit;
        private PrivoTo.SelectableNumericUpDown numAirReservoir;
        #region public members
        public RecordDataSaveForm()
        {
            InitializeComponent();
            int unit = MainForm.Instance.CurrentPressureUnit;
            SetPressureUnit(unit);
            // 设置多行文本框带滚动条，不自动换行
            textBoxNote.ScrollBars = ScrollBars.Both;
            textBoxNote.WordWrap = false;
            comboBoxType.SelectedIndex = 0;
        }
        /// <summary>
        /// Builds the .txt path from the same folder and base name that SaveParameters uses for the
        /// .ann file.
        /// </summary>
        public string FileFullPath
        {
            get { return Path.Combine(Utils.RecordDataFolder(), FileName) + ".txt"; }
        }
        public string FileName
        {
            get { return fileName; }
            // Writes the text box first, then copies back what the box actually holds, keeping the
            // field and the box in step.
            set { textBoxFileName.Text = value; fileName = textBoxFileName.Text; }
        }
        /// <summary>
        /// Relabels the direct-child labels whose names contain PressureUnit (the systolic and
        /// diastolic ones) and resets only those two ranges for the unit.
        /// </summary>
        public void SetPressureUnit(int pressureUnit)
        {
            foreach (Label lbl in this.Controls.OfType<Label>())
            {
                if (lbl.Name.Contains("PressureUnit"))
                {
                    lbl.Text = MainForm.Instance.unitTexts[pressureUnit];
                }
            }
            ParametersDefault.SetParameterRange(this.numSystolic, pressureUnit, (decimal)ParametersDefault.SystolicMax[pressureUnit], (decimal)ParametersDefault.SystolicMin[pressureUnit]);
            ParametersDefault.SetParameterRange(this.numDiastolic, pressureUnit, (decimal)ParametersDefault.DiastolicMax[pressureUnit], (decimal)ParametersDefault.DiastolicMin[pressureUnit]);
        }
        public void UpdateLanguage()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(this.GetType());
            MainForm.Instance.RefreshResources(this, resources);

            // Items are replaced in place, so the selected index, which is saved as Type, keeps
            // its meaning.
            comboBoxType.Items[0] = Utils.GetLangText("PlayDataTypeDown");
            comboBoxType.Items[1] = Utils.GetLangText("PlayDataTypeUp");

            this.Text = Utils.GetLangText("RecordDataName");
        }
        /// <summary>
        /// The file name and air reservoir keep their values.
        /// </summary>
        public void ClearData()
        {
            numSystolic.Value = this.numSystolic.Minimum;
            numDiastolic.Value = this.numDiastolic.Minimum;
            numHR.Value = this.numHR.Minimum;
            comboBoxType.SelectedIndex = 0;
            textBoxNote.Text = "";
        }
        #endregion

        #region private members
        private void SaveParameters()
        {
            RawDataParameters tmpPars = new RawDataParameters();
            tmpPars.Systolic = (double)numSystolic.Value;
            tmpPars.Diastolic = (double)numDiastolic.Value;
            tmpPars.HeartRate = (int)numHR.Value;
            tmpPars.AirReservoir = (int)numAirReservoir.Value;
            tmpPars.Type = comboBoxType.SelectedIndex;
            tmpPars.Note = textBoxNote.Text;
            // Read before the path is built, so a name typed into the box is the one used.
            fileName = textBoxFileName.Text;

            string jsonString = JsonConvert.SerializeObject(tmpPars, Formatting.Indented);
            // File.WriteAllText replaces any existing file with this name. If it throws,
            // onSaveClick never sets DialogResult and the dialog stays open.
            File.WriteAllText(Path.Combine(Utils.RecordDataFolder(), FileName) + ".ann", jsonString);
        }
        private void onSaveClick(object sender, EventArgs e)
        {
            SaveParameters();
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }
        private void onFileNameClick(object sender, EventArgs e)
        {
            string folderPath = Utils.RecordDataFolder();
            if (folderPath != null)
            {
                Utils.OpenWithShell(folderPath);
            }
        }
        #endregion
        #region 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Heart rate is limited to 30–300. Air reservoir is capped at 2000 and starts at 500.
        /// Systolic and diastolic step at one decimal place, and SetPressureUnit sets their limits
        /// afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordDataSaveForm));
            this.labelFileName = new System.Windows.Forms.Label();
            this.labelSystolic = new System.Windows.Forms.Label();
            this.labelDiastolic = new System.Windows.Forms.Label();
            this.labelHR = new System.Windows.Forms.Label();
            this.labelAirReservoir = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.labelNote = new System.Windows.Forms.Label();
            this.numSystolic = new PrivoTo.SelectableNumericUpDown();
            this.numHR = new PrivoTo.SelectableNumericUpDown();
            this.numDiastolic = new PrivoTo.SelectableNumericUpDown();
            this.textBoxNote = new System.Windows.Forms.TextBox();
            this.comboBoxType = new System.Windows.Forms.ComboBox();
            this.textBoxFileName = new System.Windows.Forms.TextBox();
            this.btnFileNam = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.labelSystolicPressureUnit = new System.Windows.Forms.Label();
            this.labelHRUnit = new System.Windows.Forms.Label();
            this.labelDiastolicPressureUnit = new System.Windows.Forms.Label();
            this.labelAirResevoirUnit = new System.Windows.Forms.Label();
            this.numAirReservoir = new PrivoTo.SelectableNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.numSystolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHR)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAirReservoir)).BeginInit();
            this.SuspendLayout();
            // 
            // labelFileName
            // 
            resources.ApplyResources(this.labelFileName, "labelFileName");
            this.labelFileName.Name = "labelFileName";
            // 
            // labelSystolic
            // 
            resources.ApplyResources(this.labelSystolic, "labelSystolic");
            this.labelSystolic.Name = "labelSystolic";
            // 
            // labelDiastolic
            // 
            resources.ApplyResources(this.labelDiastolic, "labelDiastolic");
            this.labelDiastolic.Name = "labelDiastolic";
            // 
            // labelHR
            // 
            resources.ApplyResources(this.labelHR, "labelHR");
            this.labelHR.Name = "labelHR";
            // 
            // labelAirReservoir
            // 
            resources.ApplyResources(this.labelAirReservoir, "labelAirReservoir");
            this.labelAirReservoir.Name = "labelAirReservoir";
            // 
            // labelType
            // 
            resources.ApplyResources(this.labelType, "labelType");
            this.labelType.Name = "labelType";
            // 
            // labelNote
            // 
            resources.ApplyResources(this.labelNote, "labelNote");
            this.labelNote.Name = "labelNote";
            // 
            // numSystolic
            // 
            this.numSystolic.DecimalPlaces = 1;
            this.numSystolic.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.numSystolic, "numSystolic");
            this.numSystolic.Name = "numSystolic";
            // 
            // numHR
            // 
            resources.ApplyResources(this.numHR, "numHR");
            this.numHR.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numHR.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numHR.Name = "numHR";
            this.numHR.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // numDiastolic
            // 
            this.numDiastolic.DecimalPlaces = 1;
            this.numDiastolic.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            resources.ApplyResources(this.numDiastolic, "numDiastolic");
            this.numDiastolic.Name = "numDiastolic";
            // 
            // textBoxNote
            // 
            resources.ApplyResources(this.textBoxNote, "textBoxNote");
            this.textBoxNote.Name = "textBoxNote";
            // 
            // comboBoxType
            // 
            this.comboBoxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxType.FormattingEnabled = true;
            this.comboBoxType.Items.AddRange(new object[] {
            resources.GetString("comboBoxType.Items"),
            resources.GetString("comboBoxType.Items1")});
            resources.ApplyResources(this.comboBoxType, "comboBoxType");
            this.comboBoxType.Name = "comboBoxType";
            // 
            // textBoxFileName
            // 
            resources.ApplyResources(this.textBoxFileName, "textBoxFileName");
            this.textBoxFileName.Name = "textBoxFileName";
            this.textBoxFileName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.onFileNameKeyPass);
            // 
            // btnFileNam
            // 
            resources.ApplyResources(this.btnFileNam, "btnFileNam");
            this.btnFileNam.Name = "btnFileNam";
            this.btnFileNam.UseVisualStyleBackColor = true;
            this.btnFileNam.Click += new System.EventHandler(this.onFileNameClick);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.onSaveClick);
            // 
            // labelSystolicPressureUnit
            // 
            resources.ApplyResources(this.labelSystolicPressureUnit, "labelSystolicPressureUnit");
            this.labelSystolicPressureUnit.Name = "labelSystolicPressureUnit";
            // 
            // labelHRUnit
            // 
            resources.ApplyResources(this.labelHRUnit, "labelHRUnit");
            this.labelHRUnit.Name = "labelHRUnit";
            // 
            // labelDiastolicPressureUnit
            // 
            resources.ApplyResources(this.labelDiastolicPressureUnit, "labelDiastolicPressureUnit");
            this.labelDiastolicPressureUnit.Name = "labelDiastolicPressureUnit";
            // 
            // labelAirResevoirUnit
            // 
            resources.ApplyResources(this.labelAirResevoirUnit, "labelAirResevoirUnit");
            this.labelAirResevoirUnit.Name = "labelAirResevoirUnit";
            // 
            // numAirReservoir
            // 
            resources.ApplyResources(this.numAirReservoir, "numAirReservoir");
            this.numAirReservoir.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.numAirReservoir.Name = "numAirReservoir";
            this.numAirReservoir.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
            // 
            // RecordDataSaveForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numAirReservoir);
            this.Controls.Add(this.labelAirResevoirUnit);
            this.Controls.Add(this.labelDiastolicPressureUnit);
            this.Controls.Add(this.labelHRUnit);
            this.Controls.Add(this.labelSystolicPressureUnit);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnFileNam);
            this.Controls.Add(this.textBoxFileName);
            this.Controls.Add(this.comboBoxType);
            this.Controls.Add(this.textBoxNote);
            this.Controls.Add(this.numDiastolic);
            this.Controls.Add(this.numHR);
            this.Controls.Add(this.numSystolic);
            this.Controls.Add(this.labelNote);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.labelAirReservoir);
            this.Controls.Add(this.labelHR);
            this.Controls.Add(this.labelDiastolic);
            this.Controls.Add(this.labelSystolic);
            this.Controls.Add(this.labelFileName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "RecordDataSaveForm";
            ((System.ComponentModel.ISupportInitialize)(this.numSystolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHR)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDiastolic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAirReservoir)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void onFileNameKeyPass(object sender, KeyPressEventArgs e)
        {
            //只能录入数字，字母，空格，-
            if (!Char.IsLetterOrDigit(e.KeyChar) && !Char.IsControl(e.KeyChar) && e.KeyChar != ' ' && e.KeyChar != '-')
            {
                // Setting Handled drops the key. Control characters still pass, so Backspace keeps
                // working, and any Unicode letter or digit is accepted.
                e.Handled = true;
            }
        }
    }
}
