namespace PrivoTo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using MivoZa;
    using PelbeNor;

    /// <summary>
    /// Main window: the device link, the live pressure, the six stand-alone test items, the auto
    /// sequence and the standards assistant. Instance is published before any child is built,
    /// because the children read it from their constructors.
    /// </summary>
    public partial class MainForm : Form
    {
        public delegate void AddAutoSequenceHandler(object sender, AutoSeqEventArgs e);

        public event EventHandler<ConnectEventArgs> ConnectChanged;
        /// <summary>
        /// Raised for every sample on the sampling thread; handlers only queue.
        /// </summary>
        public event EventHandler<PressureEventArgs> PressureChanged;

        /// <summary>
        /// Written into and compared with sequence files, so never translated.
        /// </summary>
        public string[] unitTexts = { "mmHg", "kPa" };
        /// <summary>
        /// Auto-sequence items and their boxes, paired by index; the list order is the ListIndex
        /// order. GroupBoxControls is the same list.
        /// </summary>
        public List<ITestItem> MyContorls = new List<ITestItem>();
        public List<CollapsibleGroupBox> CollapsibleGroupControls = new List<CollapsibleGroupBox>();
        public int currentGroupControl = 0;
        /// <summary>
        /// Expanded height of an item panel, indexed by ITestItem.GetTestType() (0-5).
        /// </summary>
        public int[] collapsibleHeightDefault = new int[6];

        private volatile bool connected = false;
        private double pressure = 0;
        private readonly object pressureLock = new object();
        private int currentPressureUnit = 0;
        private bool buildBPInMmHg = false;

        // Both delegates are kept in fields so the native side never calls a collected delegate.
        private ConnectedCallback connectedCallback;
        private SamplingCallback samplingCallback;

        private ITestItem[] standAloneItems;
        private CollapsibleGroupBox[] standAloneBoxes;
        private ToolStripMenuItem[] testMenus;
        private AutoSequenceControl autoSequenceControl;
        private AssistantControl assistantControl;
        private AssistantGraphForm assistantGraphForm;

        public MainForm()
        {
            Instance = this;
            Finished = true;
            FlagShowPlayDataTrial = true;

            InitializeComponent();
            testMenus = new ToolStripMenuItem[] { menuStaticPressure, menuBloodPressure, menuLeakTest,
                menuOverpressureTest, menuRecordData, menuPlayData };

            // Indexed by the GetTestType() codes: 0 static, 1 BP, 2 leak, 3 overpressure, 4 record, 5 play.
            StaticPressureControl staticCtrl = new StaticPressureControl();
            BPTestControl bpCtrl = NewBPTestControl(false);
            LeakControl leakCtrl = new LeakControl();
            OverPressureControl overCtrl = new OverPressureControl();
            RecordData recordCtrl = new RecordData();
            PlayDataControl playCtrl = new PlayDataControl();
            standAloneItems = new ITestItem[] { staticCtrl, bpCtrl, leakCtrl, overCtrl, recordCtrl, playCtrl };
            staticCtrl.Owner = new CollapsibleGroupBox();
            bpCtrl.Owner = new CollapsibleGroupBox();
            leakCtrl.Owner = new CollapsibleGroupBox();
            overCtrl.Owner = new CollapsibleGroupBox();
            recordCtrl.Owner = new CollapsibleGroupBox();
            playCtrl.Owner = new CollapsibleGroupBox();
            CollapsibleGroupBox[] boxes = standAloneBoxes = new CollapsibleGroupBox[] { staticCtrl.Owner, bpCtrl.Owner, leakCtrl.Owner, overCtrl.Owner,
                recordCtrl.Owner, playCtrl.Owner };

            for (int i = 0; i < standAloneItems.Length; i++)
            {
                Control ctrl = (Control)standAloneItems[i];
                collapsibleHeightDefault[i] = UtilConfig.GroupBoxDefaultHeight + ctrl.Height;
                boxes[i].Control = ctrl;
                boxes[i].SetIcon(testMenus[i].Image);
                boxes[i].Text = standAloneItems[i].GetName();
                boxes[i].Expanded = false;

                Panel panel = new Panel();
                panel.Dock = DockStyle.Top;
                panel.MinimumSize = new Size(0, UtilConfig.GroupBoxDefaultHeight);
                panel.MaximumSize = new Size(0, collapsibleHeightDefault[i]);
                panel.Height = UtilConfig.GroupBoxDefaultHeight;
                panel.Controls.Add(ctrl);
                panel.Controls.Add(boxes[i]);
                boxes[i].Dock = DockStyle.Fill;
                panelItems.Controls.Add(panel);
                // The newest panel goes to the front so it docks below the earlier ones.
                panel.BringToFront();

                SetUpItem(standAloneItems[i], boxes[i]);
            }

            autoSequenceControl = new AutoSequenceControl();
            autoSequenceControl.Dock = DockStyle.Left;
            autoSequenceControl.Width = panelItems.Width;
            autoSequenceControl.Visible = false;
            autoSequenceControl.SwitchAutoSequence += new EventHandler(this.onSwitchAutoSequence);
            panelMain.Controls.Add(autoSequenceControl);

            SelectTestItem(0);
        }

        #region Public members

        public static MainForm Instance { get; private set; }

        public bool Connected
        {
            get { return connected; }
        }

        /// <summary>
        /// Latest sample in the current unit; read from worker threads.
        /// </summary>
        public double Pressure
        {
            get
            {
                lock (pressureLock)
                {
                    return pressure;
                }
            }
        }

        /// <summary>
        /// 0 mmHg, 1 kPa. Reads 0 while a BP item is being built, see NewBPTestControl.
        /// </summary>
        public int CurrentPressureUnit
        {
            get { return buildBPInMmHg ? 0 : currentPressureUnit; }
        }

        /// <summary>
        /// False while an assistant test runs.
        /// </summary>
        public bool Finished { get; set; }

        /// <summary>
        /// Makes the first unlicensed Play Data start after launch show the licence dialog.
        /// </summary>
        public bool FlagShowPlayDataTrial { get; set; }

        public List<CollapsibleGroupBox> GroupBoxControls
        {
            get { return CollapsibleGroupControls; }
        }

        public void EnablePort(int port, bool enable)
        {
            BPA700.EnableAirPort(port, enable);
            BPA700.UpdateAirPort();
            if (port == 0)
            {
                menuPort1.Checked = enable;
            }
            else if (port == 1)
            {
                menuPort2.Checked = enable;
            }
        }

        /// <summary>
        /// Re-applies the localized resources: the control itself as "$this", then every child
        /// by its name.
        /// </summary>
        public void RefreshResources(Control control, ComponentResourceManager resources)
        {
            resources.ApplyResources(control, "$this");
            RefreshChildResources(control, resources);
        }

        /// <summary>
        /// Called at the end of every AutoSequenceControl.AddItem, imports included; the new pair
        /// is the last of both lists.
        /// </summary>
        public void AddAutoSeqItemHandleEvent(object sender, AutoSeqEventArgs e)
        {
            CollapsibleGroupBox box = CollapsibleGroupControls.Last();
            ITestItem item = MyContorls.Last();

            BPTestControl bpCtrl = item as BPTestControl;
            if (bpCtrl != null && currentPressureUnit != (int)PressureUnit.mmHg)
            {
                item = RebuildBPItem(bpCtrl, box);
            }

            SetUpItem(item, box);
        }

        public void RemoveResultControl(TestResultBaseControl c)
        {
            if (c == null || c.Parent == null || c.Parent.Parent != panelResult)
            {
                return;
            }

            Control host = c.Parent;
            panelResult.Controls.Remove(host);
            host.Dispose();
        }

        /// <summary>
        /// Sorts both auto-sequence lists by the box's ListIndex, keeping the pairs.
        /// </summary>
        public void ReorderContols()
        {
            var pairs = CollapsibleGroupControls.Zip(MyContorls, Tuple.Create).OrderBy(p => p.Item1.ListIndex).ToList();
            CollapsibleGroupControls.Clear();
            CollapsibleGroupControls.AddRange(pairs.Select(p => p.Item1));
            MyContorls.Clear();
            MyContorls.AddRange(pairs.Select(p => p.Item2));
        }

        public void ClearControls()
        {
            foreach (ITestItem item in MyContorls)
            {
                RemoveResultControl(item.GetResultControl());
            }

            CollapsibleGroupControls.Clear();
            MyContorls.Clear();
            currentGroupControl = 0;
        }

        #endregion

        #region Items

        /// <summary>
        /// BPTestControl builds its defaults in CurrentPressureUnit but starts prePressureUnit at
        /// 0, so a BP item built under kPa would be converted a second time by SetPressureUnit.
        /// It is therefore always built in mmHg and converted once by SetUpItem.
        /// </summary>
        private BPTestControl NewBPTestControl(bool autoSequenceMode)
        {
            buildBPInMmHg = true;
            try
            {
                return new BPTestControl(autoSequenceMode);
            }
            finally
            {
                buildBPInMmHg = false;
            }
        }

        /// <summary>
        /// Replaces a sequence BP item that AddItem built under kPa by one built in mmHg.
        /// </summary>
        private ITestItem RebuildBPItem(BPTestControl old, CollapsibleGroupBox box)
        {
            BPTestControl bpCtrl = NewBPTestControl(true);
            bpCtrl.Owner = box;
            bpCtrl.Visible = old.Visible;

            // The box places its control only when both share a parent.
            Control parent = old.Parent;
            if (parent != null)
            {
                bpCtrl.Font = old.Font;
                bpCtrl.BackColor = old.BackColor;
                parent.Controls.Remove(old);
                parent.Controls.Add(bpCtrl);
            }
            box.Control = bpCtrl;

            old.Dispose();
            MyContorls[MyContorls.Count - 1] = bpCtrl;
            return bpCtrl;
        }

        /// <summary>
        /// Unit, connection state and a result host in the result area; the items create their
        /// result views in SetResultControl, which must run before a test can start.
        /// </summary>
        private void SetUpItem(ITestItem item, CollapsibleGroupBox box)
        {
            item.SetPressureUnit(currentPressureUnit);
            item.onConnected(connected);

            Panel host = new Panel();
            host.Dock = DockStyle.Fill;
            host.Visible = false;
            panelResult.Controls.Add(host);
            item.SetResultControl(host);

            box.Click += new EventHandler(this.onItemBoxSelected);
            box.TestingStarted += new EventHandler(this.onItemBoxSelected);
        }

        private IEnumerable<ITestItem> AllItems()
        {
            return standAloneItems.Concat(MyContorls);
        }

        private bool IsBusy()
        {
            if (!Finished || autoSequenceControl.IsTesting || AllItems().Any(item => item.IsTesting()))
            {
                Program.ShowMessageBox(this, "A test is running.", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return true;
            }
            return false;
        }

        private void ShowResult(ITestItem item)
        {
            Control host = (item == null || item.GetResultControl() == null) ? null : item.GetResultControl().Parent;
            foreach (Control c in panelResult.Controls)
            {
                c.Visible = (c == host);
            }
        }

        private void SelectTestItem(int index)
        {
            standAloneBoxes[index].Expanded = true;
            panelItems.ScrollControlIntoView(standAloneBoxes[index].Parent);
            ShowResult(standAloneItems[index]);
        }

        private static void RefreshChildResources(Control parent, ComponentResourceManager resources)
        {
            foreach (Control child in parent.Controls)
            {
                resources.ApplyResources(child, child.Name);
                RefreshChildResources(child, resources);
            }
        }

        #endregion

        #region Device

        private void onDeviceConnected(bool isConnected)
        {
            if (IsDisposed || !IsHandleCreated)
            {
                return;
            }
            BeginInvoke(new Action<bool>(OnConnectChanged), isConnected);
        }

        private void onPressureSampled(double data)
        {
            lock (pressureLock)
            {
                pressure = data;
            }
            PressureChanged?.Invoke(this, new PressureEventArgs(data));
        }

        private void OnConnectChanged(bool isConnected)
        {
            connected = isConnected;
            if (isConnected)
            {
                BPA700.SetPressureUnit(currentPressureUnit);
            }

            foreach (ITestItem item in AllItems())
            {
                item.onConnected(isConnected);
            }
            if (assistantControl != null)
            {
                assistantControl.onConnected(isConnected);
            }
            ConnectChanged?.Invoke(this, new ConnectEventArgs(isConnected));

            statusConnection.Text = Utils.GetLangText(isConnected ? "Connected" : "Disconnected");
        }

        private void SetPressureUnit(int unit)
        {
            if (unit == currentPressureUnit || IsBusy())
            {
                return;
            }

            BPA700.SetPressureUnit(unit);
            currentPressureUnit = unit;
            foreach (ITestItem item in AllItems())
            {
                item.SetPressureUnit(unit);
                if (item.GetResultControl() != null)
                {
                    item.GetResultControl().SetGraphPressureUnit(unit);
                }
            }

            menuUnitMmHg.Checked = (unit == (int)PressureUnit.mmHg);
            menuUnitKPa.Checked = (unit == (int)PressureUnit.kPa);
        }

        #endregion

        #region Views

        private void ShowAutoSequence(bool show)
        {
            panelItems.Visible = !show;
            autoSequenceControl.Visible = show;
            ShowResult(show && MyContorls.Count > currentGroupControl ? MyContorls[currentGroupControl] : null);
        }

        private void OpenAssistant()
        {
            // The controllers and viewers use the device and the graph form from their first
            // selection on, so both exist before the control is built.
            if (IAssistantDevice.Instance == null)
            {
                IAssistantDevice.Instance = new AssistantDeviceBPA700();
            }
            assistantGraphForm = new AssistantGraphForm();
            assistantGraphForm.Show(this);

            assistantControl = new AssistantControl();
            assistantControl.Dock = DockStyle.Fill;
            assistantControl.FormClose += new EventHandler(this.onAssistantFormClose);
            Controls.Add(assistantControl);
            assistantControl.BringToFront();
            panelMain.Visible = false;
            menuTest.Enabled = menuAutoSequence.Enabled = menuAssistant.Enabled = false;

            // Cancelling the licence dialog while the control is built leaves it no test item to
            // show or run, so the assistant is left again.
            if (((ComboBox)assistantControl.Controls.Find("comboTest", true)[0]).Items.Count == 0)
            {
                CloseAssistant();
                return;
            }
            assistantControl.onConnected(connected);
            assistantControl.UpdateLanguage(AssistantLanguage());
            assistantControl.StartTimer();
        }

        private void CloseAssistant()
        {
            assistantControl.StopTimer();
            // The control subscribes to PressureChanged and never leaves it.
            if (PressureChanged != null)
            {
                foreach (Delegate d in PressureChanged.GetInvocationList().Where(d => d.Target == assistantControl))
                {
                    PressureChanged -= (EventHandler<PressureEventArgs>)d;
                }
            }
            // The viewers' grids still show their curves in the graph form while they are disposed.
            Controls.Remove(assistantControl);
            assistantControl.Dispose();
            assistantControl = null;
            assistantGraphForm.Close();
            assistantGraphForm = null;
            panelMain.Visible = true;
            menuTest.Enabled = menuAutoSequence.Enabled = menuAssistant.Enabled = true;
        }

        #endregion

        #region EventHandler

        private void onFormLoad(object sender, EventArgs e)
        {
            connectedCallback = new ConnectedCallback(onDeviceConnected);
            samplingCallback = new SamplingCallback(onPressureSampled);
            BPA700.Init(connectedCallback);
            BPA700.StartSampling(samplingCallback);
            uiTimer.Start();
        }

        private void onFormClosed(object sender, FormClosedEventArgs e)
        {
            uiTimer.Stop();
            if (assistantControl != null)
            {
                assistantControl.StopTimer();
            }
            BPA700.StopSampling();
            BPA700.Free();
        }

        /// <summary>
        /// Drives the auto sequence (StartNextTest once the current item completed) and the live
        /// pressure readout.
        /// </summary>
        private void onUITimerTick(object sender, EventArgs e)
        {
            if (autoSequenceControl.IsWaiting)
            {
                autoSequenceControl.StartNextTest();
            }
            statusPressure.Text = string.Format("{0:0.0} {1}", Pressure, unitTexts[currentPressureUnit]);
        }

        private void onItemBoxSelected(object sender, EventArgs e)
        {
            ShowResult(((CollapsibleGroupBox)sender).Control as ITestItem);
        }

        private void onTestMenuClick(object sender, EventArgs e)
        {
            if (autoSequenceControl.Visible)
            {
                // Stops a running sequence and raises SwitchAutoSequence.
                autoSequenceControl.onReturnClick(this, EventArgs.Empty);
            }
            SelectTestItem(Array.IndexOf(testMenus, sender));
        }

        private void onAutoSequenceMenuClick(object sender, EventArgs e)
        {
            if (IsBusy())
            {
                return;
            }
            ShowAutoSequence(true);
        }

        private void onSwitchAutoSequence(object sender, EventArgs e)
        {
            ShowAutoSequence(false);
        }

        private void onAssistantMenuClick(object sender, EventArgs e)
        {
            if (IsBusy())
            {
                return;
            }
            if (autoSequenceControl.Visible)
            {
                autoSequenceControl.onReturnClick(this, EventArgs.Empty);
            }
            OpenAssistant();
        }

        private void onAssistantFormClose(object sender, EventArgs e)
        {
            if (IsBusy())
            {
                return;
            }
            CloseAssistant();
        }

        private void onPortMenuClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            EnablePort(menu == menuPort1 ? 0 : 1, !menu.Checked);
        }

        private void onUnitMenuClick(object sender, EventArgs e)
        {
            SetPressureUnit(sender == menuUnitKPa ? 1 : 0);
        }

        private void onChartSettingMenuClick(object sender, EventArgs e)
        {
            using (ChartSettingForm form = new ChartSettingForm())
            {
                form.ShowDialog(this);
            }
        }

        private void onLicenceMenuClick(object sender, EventArgs e)
        {
            LicenceFeature feature = LicenceFeature.LicenseEnvelope;
            if (sender == menuLicencePlayData)
            {
                feature = LicenceFeature.LicensePlayData;
            }
            else if (sender == menuLicenceIEC)
            {
                feature = LicenceFeature.AssistantIEC80601_2_30;
            }
            else if (sender == menuLicenceYY)
            {
                feature = LicenceFeature.AssistantYY9706_230_2_30;
            }

            using (ActivateLicenseForm form = new ActivateLicenseForm(feature, false) { TrialEnabled = false })
            {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Switches the UI language: the items re-apply their resources, which also puts the
        /// designer's "mmHg" back on the unit labels, so the current unit is set again (a repeated
        /// unit converts nothing).
        /// </summary>
        private void onLanguageMenuClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menu = (ToolStripMenuItem)sender;
            CultureInfo culture = new CultureInfo((string)menu.Tag);
            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            // Mono runs code marshalled from the device threads (Invoke, BeginInvoke) under the
            // calling thread's culture, so those threads follow the choice too.
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            foreach (ToolStripMenuItem m in menuLanguage.DropDownItems)
            {
                m.Checked = (m == menu);
            }
            // The menus take their texts from MainForm's resources; those of proper names
            // (units, languages) have none and stay.
            ComponentResourceManager res = new ComponentResourceManager(typeof(MainForm));
            foreach (ToolStripMenuItem top in MainMenuStrip.Items.OfType<ToolStripMenuItem>())
            {
                res.ApplyResources(top, top.Name);
                foreach (ToolStripItem m in top.DropDownItems)
                {
                    res.ApplyResources(m, m.Name);
                }
            }
            statusConnection.Text = Utils.GetLangText(connected ? "Connected" : "Disconnected");

            foreach (ITestItem item in AllItems())
            {
                item.UpdateLanguage();
                item.SetPressureUnit(currentPressureUnit);
            }
            for (int i = 0; i < standAloneItems.Length; i++)
            {
                standAloneBoxes[i].Text = standAloneItems[i].GetName();
            }
            autoSequenceControl.UpdateLanguage();
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.UpdateLanguage();
            }
            if (assistantControl != null)
            {
                assistantControl.UpdateLanguage(AssistantLanguage());
            }
        }

        /// <summary>
        /// The standard documents hold en and zh-CN texts only, so both Chinese cultures get zh-CN.
        /// </summary>
        private static string AssistantLanguage()
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? "zh-CN" : "en";
        }

        #endregion
    }
}
