using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using PelbeNor;

namespace PrivoTo
{
    /// <summary>
    /// Asks for a licence key for one feature and writes it to the device, which alone decides.
    /// Results: OK when the device accepted the key and now reports the feature licensed, Ignore
    /// when the user chose the trial (only offered while TrialEnabled), Cancel when the user gave
    /// up. The callers proceed on anything but Cancel.
    /// </summary>
    public class ActivateLicenseForm : Form
    {
        private LicenceFeature feature;
        private bool trialEnabled;

        private Label labelFeature;
        private Label labelDeviceID;
        private TextBox textBoxDeviceID;
        private Label labelKey;
        private TextBox textBoxKey;
        private Button btnActivate;
        private Button btnTrial;
        private Button btnCancel;

        public ActivateLicenseForm(LicenceFeature feature, bool trialEnabled)
        {
            InitializeComponent();
            this.feature = feature;
            labelFeature.Text = "Feature: " + feature;
            textBoxDeviceID.Text = BPA700.GetDeviceID();
            TrialEnabled = trialEnabled;
        }

        /// <summary>
        /// Shows or hides the trial button.
        /// </summary>
        public bool TrialEnabled
        {
            get { return trialEnabled; }
            set { trialEnabled = value; btnTrial.Visible = value; }
        }

        /// <summary>
        /// Shows the dialog and disposes it when it closes. The items open it as
        /// new ActivateLicenseForm(...).ShowDialog(); left to the finalizer, it would lay itself
        /// out on the finalizer thread when it releases a message box it owns, after its font
        /// may already be gone, and Mono would end the program.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            using (this)
            {
                return base.ShowDialog();
            }
        }

        /// <summary>
        /// The key text (trimmed) is sent as its UTF-8 bytes.
        /// </summary>
        private void onActivateClick(object sender, EventArgs e)
        {
            string key = textBoxKey.Text.Trim();
            if (key.Length == 0)
            {
                Program.ShowMessageBox(this, "Please enter the licence key.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (!BPA700.WriteLicenseKey(Encoding.UTF8.GetBytes(key)) || !BPA700.CheckLicence(feature))
            {
                Program.ShowMessageBox(this, "The device did not accept the licence key.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelFeature = new Label();
            this.labelDeviceID = new Label();
            this.textBoxDeviceID = new TextBox();
            this.labelKey = new Label();
            this.textBoxKey = new TextBox();
            this.btnActivate = new Button();
            this.btnTrial = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelFeature
            // 
            this.labelFeature.AutoSize = true;
            this.labelFeature.Location = new Point(12, 14);
            this.labelFeature.Name = "labelFeature";
            // 
            // labelDeviceID
            // 
            this.labelDeviceID.AutoSize = true;
            this.labelDeviceID.Location = new Point(12, 46);
            this.labelDeviceID.Name = "labelDeviceID";
            this.labelDeviceID.Text = "Device ID:";
            // 
            // textBoxDeviceID
            // 
            this.textBoxDeviceID.Location = new Point(100, 43);
            this.textBoxDeviceID.Name = "textBoxDeviceID";
            this.textBoxDeviceID.ReadOnly = true;
            this.textBoxDeviceID.Size = new Size(300, 23);
            // 
            // labelKey
            // 
            this.labelKey.AutoSize = true;
            this.labelKey.Location = new Point(12, 78);
            this.labelKey.Name = "labelKey";
            this.labelKey.Text = "Licence key:";
            // 
            // textBoxKey
            // 
            this.textBoxKey.Location = new Point(100, 75);
            this.textBoxKey.Name = "textBoxKey";
            this.textBoxKey.Size = new Size(300, 23);
            // 
            // btnActivate
            // 
            this.btnActivate.Location = new Point(140, 114);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new Size(80, 28);
            this.btnActivate.Text = "Activate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new EventHandler(this.onActivateClick);
            // 
            // btnTrial
            // 
            this.btnTrial.DialogResult = DialogResult.Ignore;
            this.btnTrial.Location = new Point(230, 114);
            this.btnTrial.Name = "btnTrial";
            this.btnTrial.Size = new Size(80, 28);
            this.btnTrial.Text = "Trial";
            this.btnTrial.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(320, 114);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // ActivateLicenseForm
            // 
            this.AcceptButton = this.btnActivate;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(414, 156);
            this.Controls.Add(this.labelFeature);
            this.Controls.Add(this.labelDeviceID);
            this.Controls.Add(this.textBoxDeviceID);
            this.Controls.Add(this.labelKey);
            this.Controls.Add(this.textBoxKey);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.btnTrial);
            this.Controls.Add(this.btnCancel);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivateLicenseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Activate Licence";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
