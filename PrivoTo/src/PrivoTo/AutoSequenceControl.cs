/*
 * Builds and runs an ordered sequence of pressure tests, each made of a test control and a
 * collapsible box that MainForm.Instance keeps in the parallel lists MyContorls and
 * CollapsibleGroupControls, matched by position. AddItem creates both objects for a test type and
 * wires the box's delete, start, complete and check events back into this control. Start runs item
 * 0. A completion from the current box sets IsWaiting, and StartNextTest then moves
 * currentGroupControl forward until the last item or a stop. Import and export read and write the
 * settings as JSON. Save-to-device mode swaps the buttons so the user can check items, and Done
 * writes the checked items to the device.
 */
namespace PrivoTo
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using MivoZa;
    public partial class AutoSequenceControl : UserControl
    {

        /// <summary>
        /// Raised only by onReturnClick, with null event args, after any running sequence has been
        /// sent down the stop path.
        /// </summary>
        public event EventHandler SwitchAutoSequence;
        /// <summary>
        /// Subscribed in the constructor to MainForm's handler; AddItem raises it once for each
        /// item it creates, carrying that item's test type.
        /// </summary>
        public event MainForm.AddAutoSequenceHandler AddAutoSeqItem;
        /// <summary>
        /// Set by onTestingCompleted when the current item's test ends and cleared by
        /// StartNextTest, so it marks the gap between one item finishing and the next one being
        /// started.
        /// </summary>
        public bool IsWaiting = false;
        /// <summary>
        /// True while the sequence runs. It chooses the Start or Stop caption and, through
        /// EnableControls, which editing buttons are usable.
        /// </summary>
        public bool IsTesting = false;
        /// <summary>
        /// Set when Stop is pressed mid-run so the next StartNextTest ends the run instead of
        /// advancing; StartNextTest clears it again.
        /// </summary>
        private bool StopClicked = false;
        public const int AUTO_SEQUENCE_MAX_LEN = 50;
        /// <summary>
        /// Number of checked boxes in save-to-device mode, shown in the label as text, " - ",
        /// count, then the selected suffix.
        /// </summary>
        private int SavelistLength = 0;
        /// <summary>
        /// Label text without the count, kept so the count can be re-appended each time it changes.
        /// </summary>
        private string labelTestingFunctionText = "";
        /// <summary>
        /// Maps each localized test name shown in the combo box to the type number AddItem switches
        /// on: 0 static pressure, 1 blood pressure, 2 leak, 3 overpressure. The keys are language
        /// texts, so UpdateLanguage rebuilds the map.
        /// </summary>
        private Dictionary<string, int> testItems;
        /// <summary>
        /// Its text is set by UpdateToolTipLanguage on load and on every language change.
        /// </summary>
        ToolTip tipSave = new ToolTip();
        public AutoSequenceControl()
        {
            InitializeComponent();

            testItems = new Dictionary<string, int> {
                { Utils.GetLangText("StaticPressureName"), 0 },
                { Utils.GetLangText("BloodPressureName"), 1 },
                { Utils.GetLangText("LeakTestName"), 2},
                { Utils.GetLangText("OverpressureName"), 3},
            };

            // The combo items are exactly the map's keys, so any selected item can be looked up in
            // testItems by onAddClick.
            foreach (KeyValuePair<string, int> item in testItems)
            {
                comboBoxTest.Items.Add(item.Key);
            }
            comboBoxTest.SelectedIndex = 0;

            // Needs MainForm.Instance to exist already when this control is constructed, or these
            // subscriptions throw.
            this.AddAutoSeqItem += new MainForm.AddAutoSequenceHandler(MainForm.Instance.AddAutoSeqItemHandleEvent);
            MainForm.Instance.ConnectChanged += new EventHandler<ConnectEventArgs>(this.onConnectChanged);

            // Done, Cancel and the info button belong to save-to-device mode and stay hidden until
            // onSaveToDeviceClick.
            this.btnDone.Visible = false;
            this.btnCancel.Visible = false;
            this.btnSaveInfo.Visible = false;
        }
        #region public method

        public void ClearEditedFlag()
        {
            this.autoSequenceBox.ClearEditedFlag();
        }

        /// <summary>
        /// Reports an edit as soon as any test control in MainForm's list reports one. Otherwise it
        /// falls back to the sequence box's own flag, which is the only check when the list is
        /// empty.
        /// </summary>
        public bool IsEdited()
        {
            foreach (var item in MainForm.Instance.MyContorls)
            {
                if (item.IsEdited()) return true;
            }
            return this.autoSequenceBox.IsEdited();
        }

        public void UpdateLanguage()
        {
            this.btnSaveToDevice.Text = Utils.GetLangText("AutoSeqSave");
            // The caption follows the running state, so a language change during a run still shows
            // Stop.
            this.btnStart.Text = IsTesting ? Utils.GetLangText("Stop") : (btnStart.Text = Utils.GetLangText("Start"));
            this.btnImport.Text = Utils.GetLangText("AutoSeqImport");
            this.btnExport.Text = Utils.GetLangText("AutoSeqExport");
            this.btnDone.Text = Utils.GetLangText("AutoSeqDone");
            this.btnCancel.Text = Utils.GetLangText("AutoSeqCancel");
            this.labelTestingFunctionText = this.labelTestingFunction.Text = Utils.GetLangText("AutoSeqTestFunction");

            // In save-to-device mode the label must show the save prompt and the current count,
            // not the test-function text set just above.
            if (this.btnDone.Visible)
            {
                this.labelTestingFunctionText = Utils.GetLangText("AutoSeqSaveToDevice");
                this.labelTestingFunction.Text = this.labelTestingFunctionText + " - " + SavelistLength + Utils.GetLangText("AutoSeqSelected");
            }

            // Chinese UI cultures move the combo box and add button 35 pixels left (76 instead of
            // 111, 241 instead of 276). The 165-pixel gap between them and both Y positions stay
            // the same.
            var cultureInfo = System.Globalization.CultureInfo.CurrentUICulture;
            if (cultureInfo.Name == "zh-CN" || cultureInfo.Name == "zh-TW")
            {
                this.comboBoxTest.Location = new System.Drawing.Point(76,
                    this.comboBoxTest.Location.Y);
                this.btnAdd.Location = new System.Drawing.Point(241,
                    this.comboBoxTest.Location.Y);
            }
            else
            {
                this.comboBoxTest.Location = new System.Drawing.Point(111,
                    this.comboBoxTest.Location.Y);
                this.btnAdd.Location = new System.Drawing.Point(276,
                    this.comboBoxTest.Location.Y);
            }

            // Old keys are in the previous language, so the map and combo box are rebuilt
            // together, and the selection goes back to the first test type.
            testItems.Clear();
            testItems = new Dictionary<string, int> {
                { Utils.GetLangText("StaticPressureName"), 0 },
                { Utils.GetLangText("BloodPressureName"), 1 },
                { Utils.GetLangText("LeakTestName"), 2},
                { Utils.GetLangText("OverpressureName"), 3},
            };

            comboBoxTest.Items.Clear();
            foreach (KeyValuePair<string, int> item in testItems)
            {
                comboBoxTest.Items.Add(item.Key);
            }
            comboBoxTest.SelectedIndex = 0;

            UpdateToolTipLanguage();
        }
        #endregion

        /// <summary>
        /// Handles CheckChanged from every box AddItem creates. It recounts all checked boxes
        /// instead of adjusting by one. Above ParametersDefault.MAX_SAVE_TO_DEVICE_LENGTH it
        /// unchecks the sender, so the sender must be a CheckBox or the cast throws.
        /// </summary>
        public void SaveListChange(object sender, EventArgs e)
        {
            SavelistLength = 0;
            foreach (var item in MainForm.Instance.CollapsibleGroupControls)
            {
                if (item.GetCheck()) SavelistLength++;
            }

            labelTestingFunction.Text = labelTestingFunctionText + " - " + SavelistLength + Utils.GetLangText("AutoSeqSelected");
            if (SavelistLength > ParametersDefault.MAX_SAVE_TO_DEVICE_LENGTH)
            {
                ((CheckBox)sender).Checked = false;

                Program.ShowMessageBox(null, "Only can save 5 items.", "Save to Device",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Ignores a repeated start. Otherwise it marks the sequence as running and disables
        /// import, export, save and add, but leaves the Start caption alone.
        /// </summary>
        public void onTestingStarted(object sender, EventArgs e)
        {
            if (IsTesting)
            {
                return;
            }

            IsTesting = true;
            EnableControls();
        }

        /// <summary>
        /// Only a completion while running counts, and only from the box at currentGroupControl, so
        /// events from any other box are dropped.
        /// </summary>
        public void onTestingCompleted(object sender, EventArgs e)
        {
            if (!IsTesting)
            {
                return;
            }

            // Reference comparison against GroupBoxControls, a different list from
            // CollapsibleGroupControls, indexed by the same position.
            if (sender != MainForm.Instance.GroupBoxControls[MainForm.Instance.currentGroupControl])
            {
                return;
            }

            IsTesting = false;
            IsWaiting = true;
        }

        /// <summary>
        /// Ends the run when the current item is the last one or Stop was pressed: it stops the
        /// item if it is still testing, resets both flags, the caption and the buttons. Otherwise
        /// it collapses the current box, steps to the next, expands it and moves the selection.
        /// Example: with 3 items and current 1 it moves to 2; the next call sees 2 == Count - 1 and
        /// ends.
        /// </summary>
        public void StartNextTest()
        {
            IsWaiting = false;

            if (MainForm.Instance.currentGroupControl == MainForm.Instance.MyContorls.Count - 1 || StopClicked)
            {
                if (MainForm.Instance.MyContorls[MainForm.Instance.currentGroupControl].IsTesting())
                {
                    MainForm.Instance.MyContorls[MainForm.Instance.currentGroupControl].StopTest();
                }

                IsTesting = false;
                StopClicked = false;
                btnStart.Text = Utils.GetLangText("Start");
                EnableControls();

                return;
            }

            MainForm.Instance.GroupBoxControls[MainForm.Instance.currentGroupControl].Expanded = false;
            MainForm.Instance.currentGroupControl++;
            MainForm.Instance.GroupBoxControls[MainForm.Instance.currentGroupControl].Expanded = true;
            autoSequenceBox.selectedIndex = MainForm.Instance.currentGroupControl;
            autoSequenceBox.UpdateDragger();

            // An item without parameters aborts the run with a warning. The number shown is
            // ListIndex + 1, so the first item reads as 1.
            if (!MainForm.Instance.MyContorls[MainForm.Instance.currentGroupControl].CheckParameterStartable())
            {
                Program.ShowMessageBox(this, string.Format("{0}. {1} didn't set parameters",
                    MainForm.Instance.GroupBoxControls[MainForm.Instance.currentGroupControl].ListIndex + 1,
                    MainForm.Instance.MyContorls[MainForm.Instance.currentGroupControl].GetName()),
                    Utils.GetLangText("SystemAutoSequence"), MessageBoxButtons.OK, MessageBoxIcon.Warning);

                IsTesting = false;
                btnStart.Text = Utils.GetLangText("Start");
                EnableControls();
                return;
            }

            // If the device start fails, the run is marked stopped and the caption goes back to
            // Start.
            if (!MainForm.Instance.MyContorls[MainForm.Instance.currentGroupControl].StartTest())
            {
                IsTesting = false;
                btnStart.Text = Utils.GetLangText("Start");
            }
        }

        /// <summary>
        /// Rejects the add once the list already holds AUTO_SEQUENCE_MAX_LEN (50) controls, so at
        /// most 50 items exist. Each test type gets its own control class and icon, and the control
        /// is appended to MyContorls before its box is appended below.
        /// </summary>
        public void AddItem(int testType, int index, bool importMethod)
        {
            if (MainForm.Instance.MyContorls.Count + 1 > AUTO_SEQUENCE_MAX_LEN)
            {
                return;
            }

            CollapsibleGroupBox cgb = new CollapsibleGroupBox(true);
            switch (testType)
            {
                case 0:
                    StaticPressureControl staticCtrl = new StaticPressureControl(true);
                    // Owner links the control back to the box that hosts it.
                    staticCtrl.Owner = cgb;
                    cgb.Control = staticCtrl;
                    cgb.SetIcon(Properties.Resources.BPA700_Menu_StaticPressure_25px_20230510);
                    MainForm.Instance.MyContorls.Add(staticCtrl);
                    break;
                case 1:
                    BPTestControl bpCtrl = new BPTestControl(true);
                    bpCtrl.Owner = cgb;
                    cgb.Control = bpCtrl;
                    cgb.SetIcon(Properties.Resources.BPA700_Menu_BloodPressure_25px_20230510);
                    MainForm.Instance.MyContorls.Add(bpCtrl);
                    break;
                case 2:
                    LeakControl leakCtrl = new LeakControl(true);
                    leakCtrl.Owner = cgb;
                    cgb.Control = leakCtrl;
                    cgb.SetIcon(Properties.Resources.BPA700_Menu_LeakTest_25px_20230510);
                    MainForm.Instance.MyContorls.Add(leakCtrl);
                    break;
                case 3:
                    OverPressureControl overpressureCtrl = new OverPressureControl(true);
                    overpressureCtrl.Owner = cgb;
                    cgb.Control = overpressureCtrl;
                    cgb.SetIcon(Properties.Resources.BPA700_Menu_OverpressureTest_25px_20230510);
                    MainForm.Instance.MyContorls.Add(overpressureCtrl);
                    break;
                default:
                    break;
            }

            MainForm.Instance.CollapsibleGroupControls.Add(cgb);
            // These handlers connect the box to deletion, the run's start and completion tracking,
            // and the save-to-device count.
            cgb.DeleteClicked += new EventHandler(this.onDeleteAutoSequence);
            cgb.TestingStarted += new EventHandler(this.onTestingStarted);
            cgb.TestingCompleted += new EventHandler(this.onTestingCompleted);
            cgb.CheckChanged += new EventHandler(this.SaveListChange);
            cgb.Expanded = false;
            // Index -1 means append: the box takes the last position, and a manual add also
            // updates the sequence box at once. Imports pass the stored Index and skip the box,
            // because onImportClick rebuilds it once at the end.
            if (index == -1)
            {
                cgb.ListIndex = MainForm.Instance.MyContorls.Count - 1;
                if (!importMethod)
                {
                    autoSequenceBox.AddItem(MainForm.Instance.CollapsibleGroupControls.Last(), MainForm.Instance.MyContorls.Last());
                }
            }
            else
            {
                cgb.ListIndex = index;
            }

            AddAutoSeqItem?.Invoke(this, new AutoSeqEventArgs { TestType = testType });
        }

        /// <summary>
        /// Nothing is written if the dialog is cancelled. Otherwise every item's settings go into
        /// one Setting object, grouped into four lists by test type, and the object is written to
        /// the chosen file as DataContract JSON.
        /// </summary>
        public void ExportList()
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "File|*.bpaseq";
            sfd.Title = "Export";
            sfd.InitialDirectory = Utils.BPDataFolder();

            if (sfd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            Setting objSetting = new Setting();
            objSetting.StaticPressure = new List<StaticPressureSetting>();
            objSetting.BloodPressure = new List<BloodPressureSetting>();
            objSetting.Leak = new List<LeakSetting>();
            objSetting.Overpressure = new List<OverpressureSetting>();
            // The unit is stored as its display text so that import can refuse a file saved under
            // a different unit.
            objSetting.PressureUnit = MainForm.Instance.unitTexts[MainForm.Instance.CurrentPressureUnit];

            // The type is found by comparing GetName with the current language's test names, then
            // casting. An item whose name matches none of them is left out of the file.
            foreach (ITestItem controlItem in MainForm.Instance.MyContorls)
            {
                if (controlItem.GetName().Equals(Utils.GetLangText("StaticPressureName")))
                    objSetting.StaticPressure.Add(((StaticPressureControl)controlItem).GetSetting(MainForm.Instance.CurrentPressureUnit));
                else if (controlItem.GetName().Equals(Utils.GetLangText("BloodPressureName")))
                    objSetting.BloodPressure.Add(((BPTestControl)controlItem).GetSetting(MainForm.Instance.CurrentPressureUnit));
                else if (controlItem.GetName().Equals(Utils.GetLangText("LeakTestName")))
                    objSetting.Leak.Add(((LeakControl)controlItem).GetSetting(MainForm.Instance.CurrentPressureUnit));
                else if (controlItem.GetName().Equals(Utils.GetLangText("OverpressureName")))
                    objSetting.Overpressure.Add(((OverPressureControl)controlItem).GetSetting(MainForm.Instance.CurrentPressureUnit));
            }

            var ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Setting));

            string jsonStr;
            using (var memoryStream = new System.IO.MemoryStream())
            {
                var textJsonWriter = System.Runtime.Serialization.Json.JsonReaderWriterFactory.CreateJsonWriter(memoryStream);
                ser.WriteObject(memoryStream, objSetting);
                textJsonWriter.Flush();
                jsonStr = System.Text.Encoding.Default.GetString(memoryStream.ToArray());
            }

            if (jsonStr != null)
            {
                System.IO.File.WriteAllText(sfd.FileName, jsonStr);
            }
        }

        /// <summary>
        /// Removes each item's result view from MainForm, empties both parallel lists and disables
        /// Start and Save. Import uses it when a blood pressure setting fails to apply.
        /// </summary>
        private void ClearAllItems()
        {
            for (int i = 0; i < MainForm.Instance.MyContorls.Count; i++)
            {
                MainForm.Instance.RemoveResultControl(MainForm.Instance.MyContorls[i].GetResultControl());
            }

            MainForm.Instance.CollapsibleGroupControls.Clear();
            MainForm.Instance.MyContorls.Clear();
            this.btnStart.Enabled = false;
            this.btnSaveToDevice.Enabled = false;
        }

        /// <summary>
        /// Start is left alone because it doubles as Stop during a run. Done and Cancel are left
        /// alone because they belong to save mode.
        /// </summary>
        private void EnableControls()
        {
            this.btnImport.Enabled = !IsTesting;
            this.btnExport.Enabled = !IsTesting;
            this.btnSaveToDevice.Enabled = !IsTesting;
            this.btnAdd.Enabled = !IsTesting;
        }

        #region EventHandler

        /// <summary>
        /// With no items there is nothing to run or save, so both buttons start disabled.
        /// </summary>
        private void onFormLoad(object sender, EventArgs e)
        {
            if (MainForm.Instance.MyContorls.Count == 0)
            {
                btnStart.Enabled = false;
                btnSaveToDevice.Enabled = false;
            }

            this.UpdateToolTipLanguage();
        }

        private void UpdateToolTipLanguage()
        {
            this.tipSave.SetToolTip(this.btnSaveToDevice, Utils.GetLangText("TipSaveToBPA"));
        }

        /// <summary>
        /// The sender's ListIndex gives the position. Every entry from there on gets ListIndex i -
        /// 1 and the label "i. name", then the result view, box and control at that position are
        /// removed. Example: deleting position 1 of 4 turns entries 2 and 3 into ListIndex 1 and 2,
        /// labelled "2." and "3.".
        /// </summary>
        private void onDeleteAutoSequence(object sender, EventArgs e)
        {
            int index = ((CollapsibleGroupBox)sender).ListIndex;
            int height = MainForm.Instance.CollapsibleGroupControls[index].Height;
            for (int i = index; i < MainForm.Instance.MyContorls.Count; ++i)
            {
                MainForm.Instance.CollapsibleGroupControls[i].ListIndex = i - 1;
                MainForm.Instance.CollapsibleGroupControls[i].Text = string.Format("{0}. {1}",
                    i, MainForm.Instance.MyContorls[i].GetName());
            }

            MainForm.Instance.RemoveResultControl(MainForm.Instance.MyContorls[index].GetResultControl());
            MainForm.Instance.CollapsibleGroupControls.Remove(MainForm.Instance.CollapsibleGroupControls[index]);
            MainForm.Instance.MyContorls.Remove(MainForm.Instance.MyContorls[index]);

            // The sequence box is kept in step with the parallel lists, which were already
            // shortened above.
            autoSequenceBox.RemoveItem(index);

            // Deleting the last item leaves nothing to run or save.
            if (MainForm.Instance.MyContorls.Count == 0)
            {
                btnStart.Enabled = false;
                btnSaveToDevice.Enabled = false;
            }
        }

        private void onConnectChanged(object sender, EventArgs e)
        {
            // Any change in connection leaves save-to-device mode. Start and Save then follow the
            // connection state and need at least one item.
            if (btnDone.Visible)
            {
                this.btnCancel.PerformClick();
            }

            this.btnStart.Enabled = MainForm.Instance.Connected && MainForm.Instance.MyContorls.Count > 0;
            this.btnSaveToDevice.Enabled = MainForm.Instance.Connected && MainForm.Instance.MyContorls.Count > 0;
        }

        /// <summary>
        /// If the selected name were missing from testItems, TryGetValue would set selectedId to 0,
        /// not keep -1. The combo box is always rebuilt from the map's keys, though.
        /// </summary>
        private void onAddClick(object sender, EventArgs e)
        {
            int selectedId = -1;
            testItems.TryGetValue(comboBoxTest.SelectedItem.ToString(), out selectedId);
            AddItem(selectedId, -1, false);
            // After an add, Start and Save depend only on the connection.
            this.btnStart.Enabled = MainForm.Instance.Connected;
            this.btnSaveToDevice.Enabled = MainForm.Instance.Connected;
        }

        /// <summary>
        /// While running, this button acts as Stop: it flags StopClicked, stops the current item
        /// and clears IsTesting. The caption and buttons are restored when StartNextTest sees the
        /// flag.
        /// </summary>
        private void onStartClick(object sender, EventArgs e)
        {
            if (IsTesting)
            {
                StopClicked = true;
                MainForm.Instance.MyContorls[MainForm.Instance.currentGroupControl].StopTest();
                IsTesting = false;
                return;
            }
            else if (!IsTesting)
            {
                // Begins at item 0. First() throws on an empty list, which is why Start stays
                // disabled while there are no items.
                MainForm.Instance.GroupBoxControls.First().Expanded = true;
                autoSequenceBox.selectedIndex = MainForm.Instance.currentGroupControl = 0;
                autoSequenceBox.UpdateDragger();

                if (!MainForm.Instance.MyContorls.First().CheckParameterStartable())
                {
                    Program.ShowMessageBox(this, string.Format("{0}. {1} didn't set parameters",
                        MainForm.Instance.GroupBoxControls.First().ListIndex + 1,
                        MainForm.Instance.MyContorls[MainForm.Instance.currentGroupControl].GetName()),
                        Utils.GetLangText("SystemAutoSequence"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    EnableControls();
                    return;
                }

                // A failed device start leaves IsTesting false and the caption at Start.
                if (!MainForm.Instance.MyContorls.First().StartTest())
                {
                    return;
                }

                // From here the next click takes the stop branch above.
                btnStart.Text = Utils.GetLangText("Stop");
                IsTesting = true;
            }
        }

        /// <summary>
        /// Reads the whole file and re-encodes it as UTF-16 bytes for the serializer. A file with a
        /// different pressure unit is rejected before anything existing is cleared.
        /// </summary>
        private void onImportClick(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog
            {
                Filter = "File|*.bpaseq",
                Title = "Import"
            };

            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            string strUTF8 = System.IO.File.ReadAllText(ofd.FileName);
            using (var stream = new System.IO.MemoryStream(System.Text.Encoding.Unicode.GetBytes(strUTF8)))
            {
                var ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(Setting));
                var objSetting = (Setting)ser.ReadObject(stream);

                if (!objSetting.PressureUnit.Equals(MainForm.Instance.unitTexts[MainForm.Instance.CurrentPressureUnit]))
                {
                    Program.ShowMessageBox(null, "Different pressure unit", null, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning);
                    return;
                }

                // Existing items are replaced, not merged, and only cleared when some exist.
                if (MainForm.Instance.CollapsibleGroupControls.Count != 0)
                {
                    MainForm.Instance.ClearControls();
                }

                // Items are added grouped by type, each taking its stored Index as ListIndex.
                // Last() is the control just added, which receives its settings.
                foreach (var staticPressureSetting in objSetting.StaticPressure)
                {
                    AddItem(0, staticPressureSetting.Index, true);
                    ((StaticPressureControl)MainForm.Instance.MyContorls.Last()).SetSetting(
                        staticPressureSetting, MainForm.Instance.CurrentPressureUnit);
                }

                foreach (var bloodPressureSetting in objSetting.BloodPressure)
                {
                    AddItem(1, bloodPressureSetting.Index, true);
                    // A blood pressure setting that fails to apply aborts the import and empties
                    // both lists.
                    if (!((BPTestControl)MainForm.Instance.MyContorls.Last()).SetSetting(
                        bloodPressureSetting, MainForm.Instance.CurrentPressureUnit))
                    {
                        ClearAllItems();
                        return;
                    }
                }

                foreach (var leakTestSetting in objSetting.Leak)
                {
                    AddItem(2, leakTestSetting.Index, true);
                    ((LeakControl)MainForm.Instance.MyContorls.Last()).SetSetting(
                        leakTestSetting, MainForm.Instance.CurrentPressureUnit
                        );
                }

                foreach (var overpressureTestSetting in objSetting.Overpressure)
                {
                    AddItem(3, overpressureTestSetting.Index, true);
                    ((OverPressureControl)MainForm.Instance.MyContorls.Last()).SetSetting(
                        overpressureTestSetting, MainForm.Instance.CurrentPressureUnit
                        );
                }
            }
            // After every item is loaded, the lists are reordered and the sequence box is rebuilt
            // from both of them in one pass.
            MainForm.Instance.ReorderContols();
            autoSequenceBox.UpdateSeqItems(MainForm.Instance.CollapsibleGroupControls, MainForm.Instance.MyContorls);

            // Start is disabled after an import while disconnected or when the file held no
            // items.
            btnStart.Enabled = MainForm.Instance.Connected && MainForm.Instance.MyContorls.Count > 0;
            btnSaveToDevice.Enabled = btnStart.Enabled;
        }

        private void onExportClick(object sender, EventArgs e)
        {
            ExportList();
        }

        /// <summary>
        /// A running sequence is first sent down the stop path of the Start button, then the switch
        /// is announced.
        /// </summary>
        public void onReturnClick(object sender, EventArgs e)
        {

            if (IsTesting)
            {
                btnStart.PerformClick();
            }

            if (SwitchAutoSequence != null)
            {
                SwitchAutoSequence.Invoke(this, null);
            }
        }

        /// <summary>
        /// Hides the run and editing buttons, shows Done, Cancel and the info button, and puts
        /// every box into save mode. A box's check box is enabled only if its item reports saved
        /// parameters, and already-checked boxes count toward the total.
        /// </summary>
        private void onSaveToDeviceClick(object sender, EventArgs e)
        {
            this.btnDone.Visible = true;
            this.btnCancel.Visible = true;
            this.btnStart.Visible = false;
            this.btnImport.Visible = false;
            this.btnExport.Visible = false;
            this.btnAdd.Visible = false;
            this.btnSaveToDevice.Visible = false;
            this.comboBoxTest.Visible = false;
            this.labelTestingFunction.Text = Utils.GetLangText("AutoSeqSaveToDevice");
            this.labelTestingFunctionText = this.labelTestingFunction.Text;

            this.btnSaveInfo.Visible = true;

            SavelistLength = 0;
            // Zip pairs control and box by position and stops at the shorter list, so this relies
            // on the two lists being parallel.
            foreach (var item in MainForm.Instance.MyContorls.Zip(MainForm.Instance.CollapsibleGroupControls, Tuple.Create))
            {
                item.Item2.IsSaveToDeviceMode = true;
                item.Item2.SetCheckBoxEnable(item.Item1.CheckParameterSaved());
                if (item.Item2.GetCheck()) SavelistLength++;
            }
            this.labelTestingFunction.Text = this.labelTestingFunctionText + " - " + SavelistLength + Utils.GetLangText("AutoSeqSelected");
        }

        private void onSizedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Needs a connection. It counts the checked boxes and sends that count to the device. Then
        /// it saves each checked item to slots 0, 1, 2 and so on in box order, finding each control
        /// through its box's ListIndex. Example: with boxes 0, 2 and 3 checked, those items go to
        /// slots 0, 1 and 2.
        /// </summary>
        private void onDoneClick(object sender, EventArgs e)
        {
            if (!MainForm.Instance.Connected)
            {
                Program.ShowMessageBox(this, "Not connect to device.", Utils.GetLangText("SystemAutoSequence"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            int selected_len = 0;
            foreach (var item in MainForm.Instance.CollapsibleGroupControls)
            {
                if (item.GetCheck()) selected_len++;
            }

            PelbeNor.BPA700.MaxNumberAutoSequence(selected_len);
            selected_len = 0;
            foreach (var item in MainForm.Instance.CollapsibleGroupControls)
            {
                if (item.GetCheck())
                {
                    MainForm.Instance.MyContorls[item.ListIndex].SaveAutoSequence(selected_len);
                    selected_len++;
                }
            }
            PelbeNor.BPA700.SwitchDeviceMainMode();
            // Leaving save mode goes through the Cancel handler so the button layout is restored
            // in one place.
            btnCancel.PerformClick();

            this.btnSaveInfo.Visible = false;
        }

        /// <summary>
        /// Restores the normal buttons and takes every box out of save mode. onDoneClick and
        /// onConnectChanged also reach this through PerformClick.
        /// </summary>
        private void onCancelClick(object sender, EventArgs e)
        {
            this.btnDone.Visible = false;
            this.btnCancel.Visible = false;
            this.btnStart.Visible = true;
            this.btnImport.Visible = true;
            this.btnExport.Visible = true;
            this.btnAdd.Visible = true;
            this.btnSaveToDevice.Visible = true;
            this.comboBoxTest.Visible = true;
            this.labelTestingFunction.Text = Utils.GetLangText("AutoSeqTestFunction");

            foreach (var item in MainForm.Instance.CollapsibleGroupControls)
            {
                item.IsSaveToDeviceMode = false;
            }

            this.btnSaveInfo.Visible = false;
        }

        /// <summary>
        /// Shows a localized explanation of saving the sequence to the device.
        /// </summary>
        private void onSaveInfoClick(object sender, EventArgs e)
        {
            Program.ShowMessageBox(null, Utils.GetLangText("AutoSequenceSaveInfomation"),
                Utils.GetLangText("SystemAutoSequence"),
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        #endregion
    }
}
