using System;
using System.Drawing;
using System.Windows.Forms;
using PrivoTo;

namespace MivoZa
{
    /// <summary>
    /// Header of one test item: icon, title (Text), running mark, countdown, save-to-device
    /// checkbox, Delete button (sequence mode) and expand arrow. The hosted test control is a
    /// sibling in the same panel, placed below the header; expanding resizes that panel between
    /// its MinimumSize and MaximumSize heights.
    /// </summary>
    public class CollapsibleGroupBox : Panel
    {
        /// <summary>
        /// Spacing in pixels. Header items sit 2*pad apart, and the control is inset by pad on each
        /// side.
        /// </summary>
        private const int pad = 4;

        private bool autoSequenceMode;
        private bool expanded = true;
        private bool testing;
        private bool checkBoxEnabled = true;
        private bool saveToDeviceMode;
        private Control control;
        private Image icon;

        private PictureBox pictureIcon;
        private PictureBox pictureRunning;
        private PictureBox pictureExpand;
        private Label labelTitle;
        private Label labelWait;
        private CheckBox checkBox;
        private ImageButton btnDelete;

        public event EventHandler DeleteClicked;
        public event EventHandler TestingStarted;
        public event EventHandler TestingCompleted;
        /// <summary>
        /// Raised with the inner CheckBox as sender.
        /// </summary>
        public event EventHandler CheckChanged;

        public CollapsibleGroupBox(bool autoSequenceMode = false)
        {
            this.autoSequenceMode = autoSequenceMode;
            InitializeComponent();
            // Delete is offered only in sequence mode, and IsSaveToDeviceMode can hide it again.
            btnDelete.Visible = autoSequenceMode;
            UpdateExpandImage();
        }

        public int ListIndex { get; set; }

        public Control Control
        {
            get { return control; }
            set
            {
                control = value;
                PlaceControl();
            }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                expanded = value;
                UpdateExpandImage();
                if (control != null)
                    control.Visible = value;
                // The box fills a panel sized between the collapsed and expanded heights. The
                // panel may not exist yet.
                if (Parent != null && Parent.MaximumSize.Height > 0)
                    Parent.Height = value ? Parent.MaximumSize.Height : Parent.MinimumSize.Height;
                PlaceControl();
            }
        }

        public bool IsCountDownMode
        {
            get { return labelWait.Visible; }
            set
            {
                labelWait.Visible = value;
                // Cleared so that showing the countdown again does not show a stale time.
                if (!value)
                    labelWait.Text = "";
                LayoutHeader();
            }
        }

        public bool IsSaveToDeviceMode
        {
            get { return saveToDeviceMode; }
            set
            {
                saveToDeviceMode = value;
                checkBox.Visible = value;
                // In save-to-device mode the checkbox takes the place of Delete.
                btnDelete.Visible = autoSequenceMode && !value;
                LayoutHeader();
            }
        }

        public void SetIcon(Image icon)
        {
            this.icon = icon;
            pictureIcon.Image = icon;
        }

        /// <summary>
        /// Remaining wait in seconds, as sent by the device on each Wait status.
        /// </summary>
        public void SetWaitTime(double waitTime)
        {
            // Rounded up: 2.1 s left shows "Wait 3 s", so 0 appears only when nothing is left.
            labelWait.Text = string.Format("Wait {0} s", Math.Ceiling(waitTime));
            LayoutHeader();
        }

        public void SetCheckBoxEnable(bool enable)
        {
            checkBoxEnabled = enable;
            // checkBoxEnabled keeps the requested state so onTestCompleted can restore it. During
            // a test the box stays disabled.
            checkBox.Enabled = enable && !testing;
            UpdateCheckImage();
        }

        public bool GetCheck()
        {
            return checkBox.Checked;
        }

        public void onTestStarted()
        {
            testing = true;
            pictureRunning.Visible = true;
            btnDelete.Enabled = false;
            checkBox.Enabled = false;
            UpdateCheckImage();
            LayoutHeader();
            // Only an ITestItem control has a result control, and it may still have none.
            TestResultBaseControl result = (control as ITestItem)?.GetResultControl();
            if (result != null)
                result.Start();
            TestingStarted?.Invoke(this, EventArgs.Empty);
        }

        public void onTestCompleted()
        {
            testing = false;
            pictureRunning.Visible = false;
            btnDelete.Enabled = true;
            checkBox.Enabled = checkBoxEnabled;
            UpdateCheckImage();
            LayoutHeader();
            TestResultBaseControl result = (control as ITestItem)?.GetResultControl();
            if (result != null)
                result.Stop();
            TestingCompleted?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            labelTitle.Text = Text;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            LayoutHeader();
            PlaceControl();
        }

        /// <summary>
        /// The control is a sibling, not a child, so it has to be moved whenever the box moves or
        /// changes parent.
        /// </summary>
        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);
            PlaceControl();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            PlaceControl();
        }

        private int HeaderHeight
        {
            get { return UtilConfig.GroupBoxDefaultHeight; }
        }

        /// <summary>
        /// The test control shares the box's parent; it goes under the header, as wide as the box.
        /// </summary>
        private void PlaceControl()
        {
            // Skipped until the control has been added to the same parent. A control placed
            // elsewhere is left where it is.
            if (control == null || Parent == null || control.Parent != Parent)
                return;
            // A 350-wide box at (10, 100) puts the control at (14, 100 + HeaderHeight), 342 wide.
            // Width is floored at 0 for boxes narrower than 8 px.
            control.Location = new Point(Left + pad, Top + HeaderHeight);
            control.Width = Math.Max(0, Width - 2 * pad);
            // Brought to front so the box, which covers the same area of the parent, does not hide
            // it.
            control.BringToFront();
        }

        private void LayoutHeader()
        {
            // Layout can run before InitializeComponent has created the header controls.
            if (labelTitle == null)
                return;
            int centerY = HeaderHeight / 2;
            pictureIcon.Location = new Point(pad * 2, centerY - pictureIcon.Height / 2);
            labelTitle.Location = new Point(pictureIcon.Right + pad * 2, centerY - labelTitle.Height / 2);

            // Items are placed right to left in this order, and hidden ones take no space. With a
            // client width of 350, expand sits at x 318 and Delete (25 wide) at 285. The checkbox,
            // if shown, goes at 251.
            int x = ClientSize.Width - pad * 2;
            foreach (Control c in new Control[] { pictureExpand, btnDelete, checkBox, labelWait, pictureRunning })
            {
                if (!c.Visible)
                    continue;
                x -= c.Width;
                c.Location = new Point(x, centerY - c.Height / 2);
                x -= pad * 2;
            }
        }

        private void UpdateExpandImage()
        {
            pictureExpand.Image = expanded ? PrivoTo.Properties.Resources.collapse : PrivoTo.Properties.Resources.expand;
        }

        private void UpdateCheckImage()
        {
            // A disabled box always shows the disabled image, whatever its checked state.
            if (!checkBox.Enabled)
                checkBox.Image = PrivoTo.Properties.Resources.BPA700_Checkbox_24px_disable;
            else
                checkBox.Image = checkBox.Checked ? PrivoTo.Properties.Resources.check_box_24 : PrivoTo.Properties.Resources.check_box_blank_24;
        }

        private void onExpandClick(object sender, EventArgs e)
        {
            Expanded = !Expanded;
            // Toggling also raises Click, as clicks on the rest of the header do.
            OnClick(e);
        }

        private void onHeaderClick(object sender, EventArgs e)
        {
            OnClick(e);
        }

        private void onDeleteClick(object sender, EventArgs e)
        {
            DeleteClicked?.Invoke(this, EventArgs.Empty);
        }

        private void onCheckedChanged(object sender, EventArgs e)
        {
            UpdateCheckImage();
            CheckChanged?.Invoke(sender, e);
        }

        private void InitializeComponent()
        {
            this.pictureIcon = new System.Windows.Forms.PictureBox();
            this.pictureRunning = new System.Windows.Forms.PictureBox();
            this.pictureExpand = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.labelWait = new System.Windows.Forms.Label();
            this.checkBox = new System.Windows.Forms.CheckBox();
            this.btnDelete = new MivoZa.ImageButton();
            this.SuspendLayout();
            // 
            // pictureIcon
            // 
            this.pictureIcon.BackColor = System.Drawing.Color.Transparent;
            this.pictureIcon.Size = new System.Drawing.Size(25, 25);
            this.pictureIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureIcon.Click += new System.EventHandler(this.onHeaderClick);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.BackColor = System.Drawing.Color.Transparent;
            this.labelTitle.Click += new System.EventHandler(this.onHeaderClick);
            // 
            // pictureRunning
            // 
            this.pictureRunning.BackColor = System.Drawing.Color.Transparent;
            this.pictureRunning.Image = global::PrivoTo.Properties.Resources.running;
            this.pictureRunning.Size = new System.Drawing.Size(24, 24);
            this.pictureRunning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureRunning.Visible = false;
            this.pictureRunning.Click += new System.EventHandler(this.onHeaderClick);
            // 
            // labelWait
            // 
            this.labelWait.AutoSize = true;
            this.labelWait.BackColor = System.Drawing.Color.Transparent;
            this.labelWait.Visible = false;
            this.labelWait.Click += new System.EventHandler(this.onHeaderClick);
            // 
            // checkBox
            // 
            this.checkBox.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkBox.BackColor = System.Drawing.Color.Transparent;
            this.checkBox.FlatAppearance.BorderSize = 0;
            this.checkBox.FlatAppearance.CheckedBackColor = System.Drawing.Color.Transparent;
            this.checkBox.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.checkBox.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.checkBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.checkBox.Image = global::PrivoTo.Properties.Resources.check_box_blank_24;
            this.checkBox.Size = new System.Drawing.Size(26, 26);
            this.checkBox.UseVisualStyleBackColor = false;
            this.checkBox.Visible = false;
            this.checkBox.CheckedChanged += new System.EventHandler(this.onCheckedChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnDelete.DisableImage = global::PrivoTo.Properties.Resources.Icon_Delete25x25px_disable;
            this.btnDelete.HoverImage = global::PrivoTo.Properties.Resources.Icon_Delete25x25px_mouseOn;
            this.btnDelete.NormalImage = global::PrivoTo.Properties.Resources.Icon_Delete25x25px;
            this.btnDelete.OwnerDraw = false;
            this.btnDelete.PressImage = global::PrivoTo.Properties.Resources.Icon_Delete25x25px_mouseDown;
            this.btnDelete.Size = new System.Drawing.Size(25, 25);
            this.btnDelete.Click += new System.EventHandler(this.onDeleteClick);
            // 
            // pictureExpand
            // 
            this.pictureExpand.BackColor = System.Drawing.Color.Transparent;
            this.pictureExpand.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureExpand.Size = new System.Drawing.Size(24, 24);
            this.pictureExpand.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureExpand.Click += new System.EventHandler(this.onExpandClick);
            // 
            // CollapsibleGroupBox
            // 
            this.Controls.Add(this.pictureIcon);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.pictureRunning);
            this.Controls.Add(this.labelWait);
            this.Controls.Add(this.checkBox);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.pictureExpand);
            this.Size = new System.Drawing.Size(350, 50);
            this.ResumeLayout(false);
        }
    }
}
