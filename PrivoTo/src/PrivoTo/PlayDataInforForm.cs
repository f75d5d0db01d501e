/*
 * Shows a fixed, read-only help text about loading, checking and playing a recorded waveform,
 * closed by one button that both Enter and Esc trigger.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PrivoTo
{
    /// <summary>
    /// Help window of Play Data: a fixed text and a Close button.
    /// </summary>
    public class PlayDataInforForm : Form
    {
        private TextBox textBoxInfo;
        private Button btnClose;

        public PlayDataInforForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.textBoxInfo = new TextBox();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxInfo.BackColor = SystemColors.Window;
            this.textBoxInfo.Location = new Point(12, 12);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.ReadOnly = true;
            this.textBoxInfo.ScrollBars = ScrollBars.Vertical;
            this.textBoxInfo.Size = new Size(456, 250);
            this.textBoxInfo.TabStop = false;
            this.textBoxInfo.Text = string.Join(Environment.NewLine, new string[] {
                "Play Data plays a recorded cuff-pressure waveform through the simulator.",
                "",
                "1. Load: choose a file recorded with Record Data (.txt, with its .ann notes beside it) or a file in the MivoZa format (see the format help).",
                "2. The waveform is converted and shown. Check the curve and the systolic, diastolic, heart rate and pulse volume values, then press OK to use it, or Cancel to discard it.",
                "3. Start: the device plays the converted waveform. Press Stop to end it.",
                "",
                "Play Data needs its licence; without it, a limited number of trial runs may be offered." });
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(388, 272);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(80, 28);
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // PlayDataInforForm
            // 
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(480, 312);
            this.Controls.Add(this.textBoxInfo);
            this.Controls.Add(this.btnClose);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlayDataInforForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Play Data - Help";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
