/*
 * Drives a test assistant: choosing a standard fills the test list with the matching controllers,
 * and choosing a test fills the pass criteria, figure, preparation, parameter and procedure panels
 * from that controller. Run hands the selected item's procedure to the shared assistant device and
 * calls its Run in a loop on a background thread. The device's callbacks (SetWaitStatus,
 * SetWaitNextStatus, SetTestDescription, InvokeFinish) are marshalled onto the UI thread. Finish
 * or StopTesting stops the device and sets completedEvent, which the worker waits on before
 * restoring the ready layout; results are then saved as XML to the working result file. Pressure
 * samples arrive through MainForm's PressureChanged event into a locked buffer, which a periodic
 * timer drains onto AssistantGraphForm's graph.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;
using System.IO;
using System.Threading;
using ZedGraph;
using FormControlEx;
using System.Text.RegularExpressions;
using Label = System.Windows.Forms.Label;
using Properties = PrivoTo.Properties;

namespace MivoZa
{
    public class AssistantControl : UserControl, IAssistantControl
    {


        public static int PressureUpdateTime = 5;

        /// <summary>
        /// Supplies the standard names and the full TestController array; load, save and clear-all
        /// walk every controller, not just those listed in comboTest.
        /// </summary>
        AssistantHandler assistantHandler = new AssistantHandler();
        /// <summary>
        /// Lets SelectedTestItem read the combo through Invoke when called from the worker thread.
        /// </summary>
        private delegate ITestController GetSelectedTestItemHandler();
        private delegate void SetWaitStatusHandler(int wait);

        public event EventHandler FormClose; 

        IAssistantDevice assistantDevice;
        Thread runThread;
        /// <summary>
        /// Starts unsignalled and is Reset before each run; StopTesting sets it, and RunTestThread
        /// blocks on it after its loop, so the ready layout never returns until the run has been
        /// stopped.
        /// </summary>
        AutoResetEvent completedEvent = new AutoResetEvent(false);
        String language = "en";
        String testProcedure = "";
        /// <summary>
        /// Working copy of the results: read on Load, written after Finish and by InvokeSave, and
        /// overwritten when a file is imported.
        /// </summary>
        private String testResultFilePath = Utils.AssistantDataFolder() + @"\test_result.bpastd";
        /// <summary>
        /// Holds the first "digits.digits" match in the AssistantFileName setting (a name
        /// containing 2.15 gives "2.15"), or stays empty with no match; saved files carry it and
        /// loading rejects any other value.
        /// </summary>
        String version = "";


        /// <summary>
        /// Periodic multimedia timer that refreshes the pressure text and graph; its owner decides
        /// when it runs through StartTimer and StopTimer.
        /// </summary>
        Multimedia.Timer updataGraphTimer;

        private System.ComponentModel.IContainer components = null;
        private Label labelTestProcedure;
        private Panel panelTestProcedure;
        private Label labelTestProcedureText;
        private Button btnCancel;
        private Button btnFinish;
        private Panel panelCancel;
        private Label labelTimerUnit;
        private Panel panelBottom;
        private Panel panelTimer;
        private Label labelTimerCounter;
        private Label labelTimer;
        private Panel panelRun;
        private Button btnRun;
        private ComboBox comboStandard;
        private Label labelName;
        private Panel panelTestItem;
        private ComboBox comboTest;
        private Panel panelPassCriteria;
        private Label labelPassCriteriaText;
        private Label labelPassCriteria;
        private Panel panelPreparation;
        private Label labelPreparationText;
        private Label labelPreparation;
        private Panel panelSeparatorLine;
        private Panel panelMenu;
        private Panel panelMenuButton;
        private Panel panelTestParameter;
        private Label labelTestParameter;
        private Panel panelTestParameterViewer;
        private Button btnNext;
        private Panel panelFigure;
        private TableLayoutPanel tableLayoutFigure;
        private Label labelFigure;
        private Panel panelBody;

        /// <summary>
        /// Because InitializeComponent has already wired the combo handlers, setting SelectedIndex
        /// = 0 here runs onStandardSelectedIndexChanged (including any licence dialog), which
        /// selects the first test and runs onTestSelectedIndexChanged, all during construction.
        /// </summary>
        public AssistantControl()
        {
            InitializeComponent();
            panelMenuButton.BackgroundImage = Properties.Resources.more;

            String[] standardName = assistantHandler.StandardName;
            // With no standard names both combos stay empty and no test item is selected.
            if( standardName != null && standardName.Length != 0)
            {
                foreach(String name in standardName)
                {
                    comboStandard.Items.Add(name);
                }
                comboStandard.SelectedIndex = 0;
            }

            updataGraphTimer = new Multimedia.Timer();
            updataGraphTimer.Resolution = 10;//ms
            updataGraphTimer.Period = UtilConfig.PressureSamplingTime;//wait for next update
            updataGraphTimer.Mode = Multimedia.TimerMode.Periodic;
            updataGraphTimer.Tick += onPressureTimer;
            // Ticks are marshalled onto this control's thread, so onPressureTimer can touch the
            // graph form directly.
            updataGraphTimer.SynchronizingObject = this;

            // The pressure event can arrive on another thread, so its handler only buffers values
            // under thePressureLock.
            MainForm.Instance.PressureChanged += onPressureChangedEvent;

            string pattern = @"\d+\.\d+";
            Match match = Regex.Match(Properties.Settings.Default.AssistantFileName, pattern);
            if (match.Success)
            {
                version = match.Value;
            }


        }


        #region Public Methods

        /// <summary>
        /// Does nothing unless a run is active, so a second call (Finish after InvokeFinish, for
        /// instance) has no effect. It clears Running first, so the worker loop and the graph timer
        /// see the end of the run, then stops the device and finally releases the worker.
        /// </summary>
        public void StopTesting()
        {
            if (Running == false)
            {
                return;
            }
            var plotDlg = AssistantGraphForm.Instance;
            plotDlg.SetUpdating(false);

            Running = false;
            if (assistantDevice != null)
            {
                assistantDevice.Stop();
                SelectedTestItem.PostRun();
            }

            MainForm.Instance.Finished = true;


            // AutoResetEvent stays signalled when no thread is waiting yet, so if this happens
            // before the worker reaches WaitOne, that WaitOne returns at once.
            completedEvent.Set();
        }

        public void StartTimer()
        {
            updataGraphTimer.Start();
        }

        public void StopTimer()
        {
            updataGraphTimer.Stop();
        }

        /// <summary>
        /// The stored language is applied again to each newly selected test item by
        /// onTestSelectedIndexChanged.
        /// </summary>
        public void UpdateLanguage( String language)
        {
            this.language = language;
            SelectedTestItem.SelectedLanguage = language;
            UpdateControlTextAndSize();
        }

        public void onConnected(bool connected)
        {
            this.btnRun.Enabled = connected;
        }

        /// <summary>
        /// The text stays shown until EnterReadyState or a change of test item clears
        /// testProcedure.
        /// </summary>
        public void SetTestDescription( String description)
        {
            this.testProcedure = description;
            UpdateControlTextAndSize();
        }

        /// <summary>
        /// BeginInvoke returns without waiting, so the caller isn't blocked on the UI. With -1 or 0
        /// the timer is hidden and Finish is enabled; -1 leaves the counter text unchanged. A
        /// positive value shows the countdown in seconds (30 shows "30") and leaves Finish's
        /// Enabled state as it was.
        /// </summary>
        public void SetWaitStatus(int wait)
        {
            if( this.InvokeRequired)
            {
                this.BeginInvoke(new SetWaitStatusHandler(this.SetWaitStatus),new Object[]{wait});
                return ;
            }

            comboStandard.Enabled = false;
            comboTest.Enabled = false;
            btnRun.Visible = false;
            btnFinish.Visible = true;

            if (wait == -1)
            {
                btnFinish.Enabled = true;
                panelTimer.Visible = false;
            }
            else
            {
                labelTimerCounter.Text = wait.ToString();
                if (wait == 0)
                {
                    panelTimer.Visible = false;
                    btnFinish.Enabled = true;
                }
                else
                {
                    panelTimer.Visible = true;
                }
            }

        }

        /// <summary>
        /// Shows Next in the same spot as Run; onNextClick hides it again and tells the device to
        /// stop waiting.
        /// </summary>
        public void SetWaitNextStatus()
        {
            if( this.InvokeRequired )
            {
                this.BeginInvoke(new MethodInvoker(SetWaitNextStatus));
                return ;
            }

            comboStandard.Enabled = false;
            comboTest.Enabled = false;
            btnRun.Visible = false;
            btnFinish.Visible = true;
            btnFinish.Enabled = true;
            btnNext.Visible = true;
            panelTimer.Visible = false;
        }

        /// <summary>
        /// Running is checked after marshalling, on the UI thread. The click runs onFinishClick,
        /// which calls PostRun, then StopTesting, then saves to the working file.
        /// </summary>
        public void InvokeFinish()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(InvokeFinish));
                return;
            }

            if (Running == false)
            {
                return;
            }

            this.btnFinish.PerformClick();

        }

        /// <summary>
        /// Runs synchronously on the caller's thread; playZoneSave is passed on to every
        /// controller's SaveTestResult.
        /// </summary>
        public void InvokeSave( bool playZoneSave)
        {
            SaveTestResultToFile(testResultFilePath, playZoneSave);
        }

        /// <summary>
        /// Replaces every curve with the given points. The loop length comes from x, so y must be
        /// at least as long. If either array is null, the graph is just redrawn empty.
        /// </summary>
        public void InvokeTableSelected(double[] x, double[] y)
        {
            var plotObj = AssistantGraphForm.Instance;

            plotObj.ResetAllCurve();

            if (x != null && y != null)
            {
                for (int i = 0; i < x.Length; i++)
                {
                    plotObj.AddPoint(x[i], y[i]);
                }
            }
            plotObj.GraphInvalidate();
        }




        #endregion

        /// <summary>
        /// FreeResource runs on both the disposing and finalizer paths; only the managed event and
        /// the image reference are released when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                completedEvent.Dispose();
                panelMenuButton.BackgroundImage = null;
            }
            assistantHandler.FreeResource();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Needs a selected test item, and is re-entered on the UI thread when called from
        /// elsewhere. Figures fill a two-column grid: image i goes to column i%2, row i/2. With 3
        /// images that gives (0,0), (1,0), (0,1), then 2 rows and a 360 px panel.
        /// </summary>
        private void UpdateControlTextAndSize()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(UpdateControlTextAndSize));
                return;
            }

            #region


            if(SelectedTestItem.Figure.Length == 0)
            {
                this.panelFigure.Visible = false;
                this.panelFigure.Size = new Size(0, 0);
            }
            else
            {
                panelFigure.Visible = true;

                this.tableLayoutFigure.Controls.Clear();

                foreach (var image in SelectedTestItem.Figure)
                {
                    PictureBox picBox = new PictureBox();
                    picBox.SizeMode = PictureBoxSizeMode.Zoom;
                    picBox.Image = image;
                    picBox.DoubleClick += onFigureDoubleClick;

                    // The count of images already placed since the Clear is this image's index.
                    int i = tableLayoutFigure.Controls.Count ;

                    tableLayoutFigure.Controls.Add(picBox, i%2, i/2);
                    picBox.Dock = DockStyle.Fill;
                }

                // Each figure row is fixed at 180 px, and the panel height is rows times that;
                // width 0 is fine because Top-docked panels take the parent's width.
                const int STEEP_SCALE = 180;
                int row = (tableLayoutFigure.Controls.Count + 1) / 2;
                this.tableLayoutFigure.RowStyles.Clear();
                for (int i = 0; i < row; i++)
                {
                    this.tableLayoutFigure.RowStyles.Add(new RowStyle(SizeType.Absolute, STEEP_SCALE));
                }
                this.panelFigure.Size = new Size(0, row * STEEP_SCALE);
            }
            labelPassCriteriaText.Text = SelectedTestItem.PassCriteria;
            UpdateLabelControlSize(labelPassCriteriaText, panelPassCriteria);

            labelPreparationText.Text = SelectedTestItem.Preparation;
            UpdateLabelControlSize(labelPreparationText, panelPreparation);

            labelTestProcedureText.Text = this.testProcedure;
            UpdateLabelControlSize(labelTestProcedureText, panelTestProcedure);

            // The viewer is attached only when the panel is empty. onTestSelectedIndexChanged
            // empties it first, so later calls (language or description updates) keep the attached
            // viewer and its height.
            if (panelTestParameterViewer.Controls.Count == 0)   //避免加载测试项时更新错误
            {
                if (SelectedTestItem.TestViewer != null)
                {
                    // Height is read before docking to Fill, which would resize the viewer to the
                    // panel.
                    int height = SelectedTestItem.TestViewer.Size.Height;
                    panelTestParameterViewer.Controls.Add(SelectedTestItem.TestViewer);
                    SelectedTestItem.TestViewer.Dock = DockStyle.Fill;
                    panelTestParameter.Size = new Size(0, height);
                }
                else
                {
                    panelTestParameter.Size = new Size(0, 0);
                }
            }



            #endregion

        }

        /// <summary>
        /// Estimates the wrapped height: each '\n'-separated paragraph adds ceil(measured width /
        /// 569) rows, so an empty paragraph adds none. The total is rows × line height plus half a
        /// line. For example, paragraphs of 1000 px and 300 px with a 20 px line give 2 + 1 = 3
        /// rows, so 60 + 10 = 70 px.
        /// </summary>
        private void UpdateLabelControlSize( Label label, Panel container)
        {
            if( string.IsNullOrEmpty(label.Text))
            {
                container.Size = new Size(0, 0);
                return;
            }

            // The wrap width is fixed rather than taken from the label's current width.
            int containLabelWidth = 569;
            String[] paragraphArr = label.Text.Split('\n');
            int rowCount = 0;
            int lineHeight = TextRenderer.MeasureText("A", label.Font).Height;
            foreach (String text in paragraphArr)
            {
                int width = TextRenderer.MeasureText(text, label.Font).Width;
                rowCount += (int)Math.Ceiling(width / (double)containLabelWidth);//17.0.2x标签无法识别换行的bug
            }
            container.Size = new Size(0, rowCount * lineHeight + (lineHeight>>1));

        }

        /// <summary>
        /// Each Run call gets the value the previous call returned, starting at 0. The loop ends
        /// when Run returns -1 or when StopTesting clears Running. Even after -1 the thread waits
        /// for completedEvent, so the finish layout stays up until Finish or StopTesting.
        /// </summary>
        private void RunTestThread(IAssistantDevice assistantDevice) //防止每次选择不同设备时都引用对象不同，在此直接引用
        {
            int currentWait = 0;
            EnterFinishState();
            while (this.Running)
            {
                currentWait = assistantDevice.Run(currentWait);
                if (currentWait == -1) //current step has been complete successfully
                {
                    break;
                }
            }
            runThread = null;
            completedEvent.WaitOne();
            EnterReadyState();
        }

        /// <summary>
        /// Locks the selectors and leaves Finish as the only way out; Cancel and Finish share one
        /// spot, so one of them is hidden.
        /// </summary>
        private void EnterFinishState()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(EnterFinishState));
                return;
            }

            this.btnRun.Visible = false;
            this.btnCancel.Visible = false;
            this.btnFinish.Visible = true;
            this.btnFinish.Enabled = true;
            this.comboStandard.Enabled = false;
            this.comboTest.Enabled = false;
        }

        /// <summary>
        /// Clears the procedure text and re-renders the panels, so they fall back to the selected
        /// item's static content.
        /// </summary>
        private void EnterReadyState()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(EnterReadyState));
                return;
            }
            this.panelTimer.Visible = false;
            this.btnRun.Visible = true;
            this.btnCancel.Visible = true;
            this.btnFinish.Visible = false;
            this.btnNext.Visible = false;
            this.testProcedure = "";
            this.comboStandard.Enabled = true;
            this.comboTest.Enabled = true;
            UpdateControlTextAndSize();
        }

        /// <summary>
        /// From the worker thread it uses synchronous Invoke, so the caller blocks until the UI
        /// thread answers. It returns null when nothing is selected.
        /// </summary>
        ITestController SelectedTestItem
        {
            get
            {
                if (this.InvokeRequired)
                {
                    return (ITestController)this.Invoke(new GetSelectedTestItemHandler(GetSelectedTestItem));
                }
                else
                {
                    return comboTest.SelectedItem as ITestController;
                }

            }
        }

        ITestController GetSelectedTestItem()
        {
            return comboTest.SelectedItem as ITestController;
        }

        /// <summary>
        /// Returns silently when there are no controllers, the file is missing, or the version
        /// element is absent or differs from version. Otherwise every controller reads its own
        /// results from the whole document.
        /// </summary>
        private void LoadTestResultFromFile( String filePath)
        {
            if (assistantHandler.TestController == null)
            {
                return;
            }

            if (File.Exists(filePath) == false)
            {
                return;
            }

            XmlDocument doc = new XmlDocument();
            // Turns off resolution of external DTDs and entities while loading.
            doc.XmlResolver = null;
            doc.Load(filePath);

            string queryVersion = @"/Standards/version";
            XmlNode versionNode = doc.SelectSingleNode(queryVersion);
            if (versionNode == null || !versionNode.InnerText.Equals(version))
            {
                return;
            }

            for (int i = 0; i < assistantHandler.TestController.Length; i++)
            {
                assistantHandler.TestController[i].LoadTestResult(doc);
            }


            // Copying with overwrite makes the imported results the new working file.
            if (filePath != testResultFilePath)     //如果是从文件导入数据，那么也将数据存入至工作目录
            {
                File.Copy(filePath, testResultFilePath, true);
            }

        }

        /// <summary>
        /// Builds a fresh document: a stylesheet processing instruction, then a Standards root
        /// holding version and one Standard element (with an empty TestItems child) per standard
        /// name. Each controller writes into its standard's TestItems. The root is attached last,
        /// after the processing instruction.
        /// </summary>
        private void SaveTestResultToFile( String filePath, bool playZoneSave = false)
        {
            if (assistantHandler.TestController == null)
            {
                return;
            }
            XmlDocument rootDocument = new XmlDocument();

            XmlProcessingInstruction processNode = rootDocument.CreateProcessingInstruction("xml-stylesheet", "type='text/xsl'");
            rootDocument.AppendChild(processNode);
            XmlElement rootNode = rootDocument.CreateElement("Standards");

            //增加确认版本的节点
            XmlElement versionNode = rootNode.SelectSingleNode("/Standards/version") as XmlElement;
            if (versionNode == null)
            {
                versionNode = rootDocument.CreateElement("version");
                versionNode.InnerText = version;
                rootNode.AppendChild(versionNode);
            }



            for (int i = 0; i < assistantHandler.TestController.Length; i++)
            {
                // Controllers are grouped by StandardName: a Standard element is created only when
                // the lookup finds none for this name.
                String queryExpression = String.Format(@"/Standard[@name=""{0}""]", assistantHandler.TestController[i].StandardName);
                XmlElement standardNode = rootNode.SelectSingleNode(queryExpression) as XmlElement;
                if (standardNode == null)
                {
                    standardNode = rootDocument.CreateElement("Standard");
                    standardNode.SetAttribute("name", assistantHandler.TestController[i].StandardName);
                    standardNode.AppendChild(rootDocument.CreateElement("TestItems"));
                    rootNode.AppendChild(standardNode);
                }

                assistantHandler.TestController[i].SaveTestResult(rootDocument, standardNode.SelectSingleNode("TestItems"),playZoneSave);
            }
            rootDocument.AppendChild(rootNode);
            rootDocument.Save(filePath);
            
        }

        /// <summary>
        /// Saves to a temporary file, transforms it with the configured XSLT into the chosen HTML
        /// file, deletes the temporary file and opens the result with the shell. playZoneSave keeps
        /// its default of false here.
        /// </summary>
        private void ExportTestResultToHtmlFile( String filePath)
        {
            String tempFilePath = System.IO.Path.GetTempFileName();

            SaveTestResultToFile(tempFilePath);
            XmlUtils.ToHtmlFile(tempFilePath, UtilConfig.AssistantXsltFilePath, filePath);

            File.Delete(tempFilePath);
            Utils.OpenWithShell(filePath);
        }

        /// <summary>
        /// Clears every controller, including those of standards not currently listed.
        /// </summary>
        private void ClearAll()
        {
            for (int i = 0; i < assistantHandler.TestController.Length; i++)
            {
                assistantHandler.TestController[i].ClearAll();
            }
        }

        #region Event Handle

        private void onLoad(object sender, EventArgs e)
        {
            LoadTestResultFromFile(testResultFilePath);
        }

        /// <summary>
        /// The combo index is cast straight to StandardAssistant, so the order of the standard
        /// names must match the enum values. Two standards require a licence; cancelling the
        /// activation dialog goes back to the listed standard without refilling the list.
        /// </summary>
        private void onStandardSelectedIndexChanged(object sender, EventArgs e)
        {
            StandardAssistant id = (StandardAssistant)comboStandard.SelectedIndex;
            switch(id)
            {
                case StandardAssistant.IEC_80601_2_30:
                    if (Licence.SupportAssistantIEC80601 == false)
                    {
                        if ((new ActivateLicenseForm(PelbeNor.LicenceFeature.AssistantIEC80601_2_30, true) { TrialEnabled = true }.ShowDialog() == DialogResult.Cancel))
                        {
                            // Cancelling the license dialog keeps the test list, and the combo goes
                            // back to the standard of the listed items.
                            RestoreListedStandard();
                            return;
                        }
                    }
                    break;
                case StandardAssistant.YY_9703_2_30:
                    if (Licence.SupportAssistantYY9706_230 == false)
                    {
                        if ((new ActivateLicenseForm(PelbeNor.LicenceFeature.AssistantYY9706_230_2_30, true) { TrialEnabled = true }.ShowDialog() == DialogResult.Cancel))
                        {
                            RestoreListedStandard();
                            return;
                        }
                    }
                    break;

            }

            // Only controllers whose Standard equals the chosen index are listed; selecting the
            // first one fires onTestSelectedIndexChanged, and with no matches the test list stays
            // empty.
            comboTest.Items.Clear();
            foreach (ITestController itemObj in assistantHandler.TestController)
            {
                if (comboStandard.SelectedIndex == (int)itemObj.Standard)
                {
                    comboTest.Items.Add(itemObj);
                }
            }
            ControlEx.AdjustDropDownWidth(comboTest);
            if (comboTest.Items.Count != 0)
                comboTest.SelectedIndex = 0;
        }

        /// <summary>
        /// Selects the standard of the listed items again without re-running the licence check;
        /// with no items listed yet (the assistant is opening), the combo stays as it is.
        /// </summary>
        private void RestoreListedStandard()
        {
            if (comboTest.Items.Count == 0)
                return;
            // Detaching the handler lets the index change back without triggering the licence
            // check or the list refill again; if the listed items belong to standard 0 and the
            // user cancels on 1, the combo quietly returns to 0.
            comboStandard.SelectedIndexChanged -= new EventHandler(onStandardSelectedIndexChanged);
            comboStandard.SelectedIndex = (int)((ITestController)comboTest.Items[0]).Standard;
            comboStandard.SelectedIndexChanged += new EventHandler(onStandardSelectedIndexChanged);
        }

        /// <summary>
        /// testProcedure and the viewer panel are cleared before rendering, so the new item's
        /// viewer gets attached. UpdateLanguage then applies the stored language to the new item
        /// and renders once more before ItemBeSelected runs.
        /// </summary>
        private void onTestSelectedIndexChanged(object sender, EventArgs e)
        {
            testProcedure = "";
            panelTestParameterViewer.Controls.Clear();

            UpdateControlTextAndSize();
            UpdateLanguage(language);

            //165-5 进入新测试项时将图表的内容全部重置
            if (AssistantGraphForm.Instance != null)
            {
                AssistantGraphForm.Instance.ClearCurve();
            }

            SelectedTestItem.ItemBeSelected();
        }

        /// <summary>
        /// Builds a new menu on each click and shows it just below the menu button, with Clear
        /// opening a submenu for the selected item or all items.
        /// </summary>
        private void onMenuClick(object sender, EventArgs e)
        {
            ContextMenu menu = new ContextMenu();

            MenuItem[] clearMenuList = new MenuItem[2];
            clearMenuList[0] = new MenuItem(Utils.GetLangText("Assistant.ClearSelected"), onClearSelectedClick);
            clearMenuList[1] = new MenuItem(Utils.GetLangText("Assistant.ClearAll"), onClearAllClick);

            menu.MenuItems.Add(Utils.GetLangText("Assistant.Load"), onLoadTestResultFileClick);
            menu.MenuItems.Add(Utils.GetLangText("Assistant.Save"), onSaveTestResultFileClick);
            menu.MenuItems.Add(Utils.GetLangText("Assistant.Export"), onExportTestResultsClick);
            menu.MenuItems.Add(Utils.GetLangText("Assistant.Clear"),clearMenuList);

            menu.Show(panelMenuButton, new Point(0, panelMenuButton.Height));
        }

        /// <summary>
        /// Takes the shared device instance and gives it this control for callbacks. An exception
        /// from reading ProcedureItem is shown and aborts the run; a null procedure aborts it
        /// silently.
        /// </summary>
        private void onRunClick(object sender, EventArgs e)
        {
            assistantDevice = IAssistantDevice.Instance;
            assistantDevice.AssistantControl = this;

            try
            {
                assistantDevice.ProcedureItems = SelectedTestItem.ProcedureItem;
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
                return;
            }
            if (assistantDevice.ProcedureItems == null)
            {
                return;
            }

            MainForm.Instance.Finished = false;

            SelectedTestItem.PreRun();

            runThread = new Thread(() => { RunTestThread(assistantDevice); });
            runThread.IsBackground = true;

            // Running must be true and the event reset before Start, otherwise the worker's loop
            // could skip straight to waiting, or find a signal left over from the previous run.
            Running = true;
            updateGraph = true;



            completedEvent.Reset();
            runThread.Start();

            //165-5 提前在测试之前把AssistantGraphForm 的图表清零
            AssistantGraphForm plotDlg = AssistantGraphForm.Instance;
            plotDlg.ResetAllCurve();
            plotDlg.SetUpdating(true);

            // Emptying the buffer and zeroing the clock makes the new curve start at 0 s; samples
            // buffered before this point are dropped.
            pressureArray.Clear();
            samplingTime = 0;

        }

        /// <summary>
        /// Plot time in milliseconds, advanced by a fixed 5 per sample rather than by real arrival
        /// time.
        /// </summary>
        int samplingTime = 0;
        PointF LastPoint;

        object thePressureLock = new object();
        /// <summary>
        /// Filled on whatever thread raises PressureChanged and drained by onPressureTimer;
        /// thePressureLock guards both sides.
        /// </summary>
        ArrayList pressureArray = new ArrayList();
        private void onPressureChangedEvent(Object sender, PressureEventArgs e)
        {
            lock (thePressureLock)
            {
                pressureArray.Add(e.Pressure);
            }
        }

        int updateGraphCounter = 0;
        bool updateGraph = false;

        /// <summary>
        /// Each tick shows the current pressure to one decimal (123.456 shows "123.5"). While
        /// updateGraph is set, it swaps out the buffer under the lock and plots each sample at
        /// samplingTime/1000 s, so three samples on the first tick land at 0, 0.005 and 0.010.
        /// </summary>
        private void onPressureTimer(Object sender, EventArgs e)
        {
            var currentPressure = MainForm.Instance.Pressure;
            String result = String.Format("{0:0.0}", currentPressure);
            AssistantGraphForm plotDlg = AssistantGraphForm.Instance;
            plotDlg.SetPressureText(result);

            #region zedgraph

            if (updateGraph)
            {
                bool needHideLine = false;
                bool needInvalidate = false;
                Double[] pressures = null;
                lock (thePressureLock)
                {
                    pressures =(double[])(pressureArray.ToArray(typeof(double)));
                    pressureArray.Clear();
                }

                foreach( double pressure in pressures)
                {
                    LastPoint = new PointF((float)(samplingTime / 1000.0), (float)pressure);

                    plotDlg.AddPoint(LastPoint.X, LastPoint.Y);

                    if (pressure < UtilConfig.StopUpdateGraphPressure)
                    {
                        needHideLine = true;
                    }

                    samplingTime += 5;

                    // The counter is never reset, so a redraw happens at every 30th sample counted
                    // across runs, not per batch.
                    updateGraphCounter++;
                    if ((updateGraphCounter % 30) == 0)
                    {
                        needInvalidate = true;
                    }
                }
                // Once the run has stopped and any sample in this batch is below
                // StopUpdateGraphPressure, plotting ends with one final redraw; until then points
                // keep coming after Finish.
                if (this.Running == false && needHideLine == true)
                {
                    updateGraph = false;
                    needInvalidate = true;
                }

                if (needInvalidate == true)
                {
                    plotDlg.GraphInvalidate();
                }
            }

            #endregion

        }


        /// <summary>
        /// Ignored before the first run, since assistantDevice is only set in onRunClick.
        /// </summary>
        private void onNextClick(object sender, EventArgs e)
        {
            if (assistantDevice == null)
            {
                return;
            }

            btnNext.Visible = false;
            assistantDevice.StopWait();
        }

        /// <summary>
        /// PostRun is called here before StopTesting; the results are then saved to the working
        /// file with playZoneSave set.
        /// </summary>
        private void onFinishClick(object sender, EventArgs e)
        {
            SelectedTestItem.PostRun();
            StopTesting();

            SaveTestResultToFile(testResultFilePath, true);
        }

        private void onLoadTestResultFileClick(object sender, EventArgs e)
        {

            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Filter = "Test Result File|*.bpastd";
            fileDlg.Title = "Load Test Result File";

            if (fileDlg.ShowDialog() != DialogResult.OK)
            {
                return;

            }

            LoadTestResultFromFile(fileDlg.FileName);
        }

        private void onSaveTestResultFileClick(object sender, EventArgs e)
        {
            SaveFileDialog fileDlg = new SaveFileDialog();
            fileDlg.Filter = "Test Result File|*.bpastd";
            fileDlg.Title = "Save Test Result File";
            fileDlg.FileName = "BPA Test Result_" + DateTime.Now.ToString("yyyyMMdd");

            if (fileDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            SaveTestResultToFile(fileDlg.FileName, true);

        }

        private void onExportTestResultsClick(object sender, EventArgs e)
        {
            SaveFileDialog fileDlg = new SaveFileDialog();
            fileDlg.Filter = "Html File|*.html";
            fileDlg.Title = "Export Test Result File";
            fileDlg.FileName = "BPA Standard Test Data_" + DateTime.Now.ToString("yyyyMMdd");

            if (fileDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            ExportTestResultToHtmlFile(fileDlg.FileName);
        }

        /// <summary>
        /// Calls the combo directly instead of going through SelectedTestItem, since menu clicks
        /// arrive on the UI thread.
        /// </summary>
        private void onClearSelectedClick(object sender, EventArgs e)
        {
            this.GetSelectedTestItem().ClearAll();
        }

        private void onClearAllClick(object sender, EventArgs e)
        {
            if (Program.ShowMessageBox(null, "Clear all?",null, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }
            ClearAll();
        }

        /// <summary>
        /// Shows a modal, resizable 800 × 800 window with its own Bitmap copy of the double-clicked
        /// figure, zoomed to fit.
        /// </summary>
        private void onFigureDoubleClick(object sender, EventArgs e)
        {
            PictureBox source = sender as PictureBox;
            if (source == null) { return; }

            Form oForm = new Form
            {
                ClientSize = new Size(800, 800),
                FormBorderStyle = FormBorderStyle.SizableToolWindow,
                StartPosition = FormStartPosition.CenterParent,
                Name = "AssistantFigureForm",
                Text = "Figure"
            };
            var pictureBox = new PictureBox();
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            pictureBox.Image = new Bitmap(source.Image);
            pictureBox.Dock = DockStyle.Fill;
            oForm.Controls.Add(pictureBox);
            oForm.ShowDialog();
        }

        /// <summary>
        /// Set true in onRunClick and false in StopTesting; the worker loop, InvokeFinish and the
        /// graph timer read it.
        /// </summary>
        bool Running
        {
            get;
            set;
        }

        /// <summary>
        /// Raises FormClose with null event args, and only when there are subscribers.
        /// </summary>
        private void onCancelClick(object sender, EventArgs e)
        {
            if( this.FormClose != null)
            {
                this.FormClose.Invoke(this, null);
            }
        }

        #endregion

        /// <summary>
        /// The Top-docked panels in panelBody are laid out so the last one added sits highest: pass
        /// criteria, figure, preparation, test parameter, then procedure. Run and Next share one
        /// location, as do Cancel and Finish, and the state methods keep one of each pair hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTestProcedure = new System.Windows.Forms.Label();
            this.panelBody = new System.Windows.Forms.Panel();
            this.panelTestProcedure = new System.Windows.Forms.Panel();
            this.labelTestProcedureText = new System.Windows.Forms.Label();
            this.panelTestParameter = new System.Windows.Forms.Panel();
            this.panelTestParameterViewer = new System.Windows.Forms.Panel();
            this.labelTestParameter = new System.Windows.Forms.Label();
            this.panelPreparation = new System.Windows.Forms.Panel();
            this.labelPreparationText = new System.Windows.Forms.Label();
            this.labelPreparation = new System.Windows.Forms.Label();
            this.panelFigure = new System.Windows.Forms.Panel();
            this.tableLayoutFigure = new System.Windows.Forms.TableLayoutPanel();
            this.labelFigure = new System.Windows.Forms.Label();
            this.panelPassCriteria = new System.Windows.Forms.Panel();
            this.labelPassCriteriaText = new System.Windows.Forms.Label();
            this.labelPassCriteria = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.panelCancel = new System.Windows.Forms.Panel();
            this.labelTimerUnit = new System.Windows.Forms.Label();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelTimer = new System.Windows.Forms.Panel();
            this.labelTimerCounter = new System.Windows.Forms.Label();
            this.labelTimer = new System.Windows.Forms.Label();
            this.panelRun = new System.Windows.Forms.Panel();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnRun = new System.Windows.Forms.Button();
            this.panelSeparatorLine = new System.Windows.Forms.Panel();
            this.comboStandard = new System.Windows.Forms.ComboBox();
            this.labelName = new System.Windows.Forms.Label();
            this.panelTestItem = new System.Windows.Forms.Panel();
            this.panelMenu = new System.Windows.Forms.Panel();
            this.panelMenuButton = new System.Windows.Forms.Panel();
            this.comboTest = new System.Windows.Forms.ComboBox();
            this.panelBody.SuspendLayout();
            this.panelTestProcedure.SuspendLayout();
            this.panelTestParameter.SuspendLayout();
            this.panelPreparation.SuspendLayout();
            this.panelFigure.SuspendLayout();
            this.panelPassCriteria.SuspendLayout();
            this.panelCancel.SuspendLayout();
            this.panelBottom.SuspendLayout();
            this.panelTimer.SuspendLayout();
            this.panelRun.SuspendLayout();
            this.panelTestItem.SuspendLayout();
            this.panelMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTestProcedure
            // 
            this.labelTestProcedure.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelTestProcedure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTestProcedure.Location = new System.Drawing.Point(0, 0);
            this.labelTestProcedure.Name = "labelTestProcedure";
            this.labelTestProcedure.Size = new System.Drawing.Size(115, 92);
            this.labelTestProcedure.TabIndex = 2;
            this.labelTestProcedure.Text = "Test Procedure:";
            this.labelTestProcedure.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelBody
            // 
            this.panelBody.AutoScroll = true;
            this.panelBody.Controls.Add(this.panelTestProcedure);
            this.panelBody.Controls.Add(this.panelTestParameter);
            this.panelBody.Controls.Add(this.panelPreparation);
            this.panelBody.Controls.Add(this.panelFigure);
            this.panelBody.Controls.Add(this.panelPassCriteria);
            this.panelBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelBody.Location = new System.Drawing.Point(0, 71);
            this.panelBody.Name = "panelBody";
            this.panelBody.Size = new System.Drawing.Size(620, 352);
            this.panelBody.TabIndex = 9;
            // 
            // panelTestProcedure
            // 
            this.panelTestProcedure.Controls.Add(this.labelTestProcedureText);
            this.panelTestProcedure.Controls.Add(this.labelTestProcedure);
            this.panelTestProcedure.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTestProcedure.Location = new System.Drawing.Point(0, 254);
            this.panelTestProcedure.Name = "panelTestProcedure";
            this.panelTestProcedure.Size = new System.Drawing.Size(620, 92);
            this.panelTestProcedure.TabIndex = 9;
            // 
            // labelTestProcedureText
            // 
            this.labelTestProcedureText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelTestProcedureText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTestProcedureText.Location = new System.Drawing.Point(115, 0);
            this.labelTestProcedureText.Name = "labelTestProcedureText";
            this.labelTestProcedureText.Size = new System.Drawing.Size(505, 92);
            this.labelTestProcedureText.TabIndex = 3;
            this.labelTestProcedureText.Text = "<Procedure>";
            // 
            // panelTestParameter
            // 
            this.panelTestParameter.Controls.Add(this.panelTestParameterViewer);
            this.panelTestParameter.Controls.Add(this.labelTestParameter);
            this.panelTestParameter.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTestParameter.Location = new System.Drawing.Point(0, 163);
            this.panelTestParameter.Name = "panelTestParameter";
            this.panelTestParameter.Size = new System.Drawing.Size(620, 91);
            this.panelTestParameter.TabIndex = 13;
            // 
            // panelTestParameterViewer
            // 
            this.panelTestParameterViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTestParameterViewer.Location = new System.Drawing.Point(115, 0);
            this.panelTestParameterViewer.Margin = new System.Windows.Forms.Padding(0);
            this.panelTestParameterViewer.Name = "panelTestParameterViewer";
            this.panelTestParameterViewer.Padding = new System.Windows.Forms.Padding(0, 0, 10, 5);
            this.panelTestParameterViewer.Size = new System.Drawing.Size(505, 91);
            this.panelTestParameterViewer.TabIndex = 5;
            // 
            // labelTestParameter
            // 
            this.labelTestParameter.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelTestParameter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTestParameter.Location = new System.Drawing.Point(0, 0);
            this.labelTestParameter.Name = "labelTestParameter";
            this.labelTestParameter.Size = new System.Drawing.Size(115, 91);
            this.labelTestParameter.TabIndex = 4;
            this.labelTestParameter.Text = "Test Parameter:";
            this.labelTestParameter.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelPreparation
            // 
            this.panelPreparation.Controls.Add(this.labelPreparationText);
            this.panelPreparation.Controls.Add(this.labelPreparation);
            this.panelPreparation.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPreparation.Location = new System.Drawing.Point(0, 117);
            this.panelPreparation.Name = "panelPreparation";
            this.panelPreparation.Size = new System.Drawing.Size(620, 46);
            this.panelPreparation.TabIndex = 11;
            // 
            // labelPreparationText
            // 
            this.labelPreparationText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelPreparationText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPreparationText.Location = new System.Drawing.Point(115, 0);
            this.labelPreparationText.Name = "labelPreparationText";
            this.labelPreparationText.Size = new System.Drawing.Size(505, 46);
            this.labelPreparationText.TabIndex = 3;
            this.labelPreparationText.Text = "<Preparation>";
            // 
            // labelPreparation
            // 
            this.labelPreparation.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelPreparation.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPreparation.Location = new System.Drawing.Point(0, 0);
            this.labelPreparation.Name = "labelPreparation";
            this.labelPreparation.Size = new System.Drawing.Size(115, 46);
            this.labelPreparation.TabIndex = 2;
            this.labelPreparation.Text = "Preparation:";
            this.labelPreparation.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelFigure
            // 
            this.panelFigure.Controls.Add(this.tableLayoutFigure);
            this.panelFigure.Controls.Add(this.labelFigure);
            this.panelFigure.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFigure.Location = new System.Drawing.Point(0, 25);
            this.panelFigure.Name = "panelFigure";
            this.panelFigure.Size = new System.Drawing.Size(620, 92);
            this.panelFigure.TabIndex = 14;
            // 
            // tableLayoutFigure
            // 
            this.tableLayoutFigure.AutoSize = true;
            this.tableLayoutFigure.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutFigure.ColumnCount = 2;
            this.tableLayoutFigure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutFigure.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutFigure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutFigure.Location = new System.Drawing.Point(115, 0);
            this.tableLayoutFigure.Name = "tableLayoutFigure";
            this.tableLayoutFigure.RowCount = 1;
            this.tableLayoutFigure.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutFigure.Size = new System.Drawing.Size(505, 92);
            this.tableLayoutFigure.TabIndex = 3;
            // 
            // labelFigure
            // 
            this.labelFigure.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelFigure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelFigure.Location = new System.Drawing.Point(0, 0);
            this.labelFigure.Name = "labelFigure";
            this.labelFigure.Size = new System.Drawing.Size(115, 92);
            this.labelFigure.TabIndex = 2;
            this.labelFigure.Text = "Figure:";
            this.labelFigure.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // panelPassCriteria
            // 
            this.panelPassCriteria.Controls.Add(this.labelPassCriteriaText);
            this.panelPassCriteria.Controls.Add(this.labelPassCriteria);
            this.panelPassCriteria.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelPassCriteria.Location = new System.Drawing.Point(0, 0);
            this.panelPassCriteria.Name = "panelPassCriteria";
            this.panelPassCriteria.Size = new System.Drawing.Size(620, 25);
            this.panelPassCriteria.TabIndex = 10;
            // 
            // labelPassCriteriaText
            // 
            this.labelPassCriteriaText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelPassCriteriaText.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPassCriteriaText.Location = new System.Drawing.Point(115, 0);
            this.labelPassCriteriaText.Name = "labelPassCriteriaText";
            this.labelPassCriteriaText.Size = new System.Drawing.Size(505, 25);
            this.labelPassCriteriaText.TabIndex = 3;
            this.labelPassCriteriaText.Text = "<PassCriteria>";
            // 
            // labelPassCriteria
            // 
            this.labelPassCriteria.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelPassCriteria.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelPassCriteria.Location = new System.Drawing.Point(0, 0);
            this.labelPassCriteria.Name = "labelPassCriteria";
            this.labelPassCriteria.Size = new System.Drawing.Size(115, 25);
            this.labelPassCriteria.TabIndex = 2;
            this.labelPassCriteria.Text = "Pass Criteria:";
            this.labelPassCriteria.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(0, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.onCancelClick);
            // 
            // btnFinish
            // 
            this.btnFinish.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnFinish.Location = new System.Drawing.Point(0, 6);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(75, 25);
            this.btnFinish.TabIndex = 5;
            this.btnFinish.Text = "Finish";
            this.btnFinish.UseVisualStyleBackColor = true;
            this.btnFinish.Click += new System.EventHandler(this.onFinishClick);
            // 
            // panelCancel
            // 
            this.panelCancel.Controls.Add(this.btnCancel);
            this.panelCancel.Controls.Add(this.btnFinish);
            this.panelCancel.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelCancel.Location = new System.Drawing.Point(500, 2);
            this.panelCancel.Name = "panelCancel";
            this.panelCancel.Size = new System.Drawing.Size(119, 35);
            this.panelCancel.TabIndex = 4;
            // 
            // labelTimerUnit
            // 
            this.labelTimerUnit.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTimerUnit.Location = new System.Drawing.Point(169, 1);
            this.labelTimerUnit.Name = "labelTimerUnit";
            this.labelTimerUnit.Size = new System.Drawing.Size(63, 25);
            this.labelTimerUnit.TabIndex = 7;
            this.labelTimerUnit.Text = "sec";
            this.labelTimerUnit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelBottom
            // 
            this.panelBottom.BackColor = System.Drawing.Color.Transparent;
            this.panelBottom.Controls.Add(this.panelTimer);
            this.panelBottom.Controls.Add(this.panelRun);
            this.panelBottom.Controls.Add(this.panelCancel);
            this.panelBottom.Controls.Add(this.panelSeparatorLine);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 423);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.panelBottom.Size = new System.Drawing.Size(620, 37);
            this.panelBottom.TabIndex = 7;
            // 
            // panelTimer
            // 
            this.panelTimer.BackColor = System.Drawing.Color.Transparent;
            this.panelTimer.Controls.Add(this.labelTimerUnit);
            this.panelTimer.Controls.Add(this.labelTimerCounter);
            this.panelTimer.Controls.Add(this.labelTimer);
            this.panelTimer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelTimer.Location = new System.Drawing.Point(1, 2);
            this.panelTimer.Name = "panelTimer";
            this.panelTimer.Size = new System.Drawing.Size(380, 35);
            this.panelTimer.TabIndex = 7;
            this.panelTimer.Visible = false;
            // 
            // labelTimerCounter
            // 
            this.labelTimerCounter.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTimerCounter.Location = new System.Drawing.Point(121, 1);
            this.labelTimerCounter.Name = "labelTimerCounter";
            this.labelTimerCounter.Size = new System.Drawing.Size(42, 25);
            this.labelTimerCounter.TabIndex = 6;
            this.labelTimerCounter.Text = "1800";
            this.labelTimerCounter.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTimer
            // 
            this.labelTimer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelTimer.Location = new System.Drawing.Point(32, 1);
            this.labelTimer.Name = "labelTimer";
            this.labelTimer.Size = new System.Drawing.Size(83, 25);
            this.labelTimer.TabIndex = 5;
            this.labelTimer.Text = "Timer:";
            this.labelTimer.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelRun
            // 
            this.panelRun.Controls.Add(this.btnNext);
            this.panelRun.Controls.Add(this.btnRun);
            this.panelRun.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRun.Location = new System.Drawing.Point(381, 2);
            this.panelRun.Name = "panelRun";
            this.panelRun.Size = new System.Drawing.Size(119, 35);
            this.panelRun.TabIndex = 4;
            // 
            // btnNext
            // 
            this.btnNext.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnNext.Location = new System.Drawing.Point(0, 6);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(88, 25);
            this.btnNext.TabIndex = 2;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Visible = false;
            this.btnNext.Click += new System.EventHandler(this.onNextClick);
            // 
            // btnRun
            // 
            this.btnRun.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnRun.Location = new System.Drawing.Point(0, 6);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(88, 25);
            this.btnRun.TabIndex = 1;
            this.btnRun.Text = "Run";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.onRunClick);
            // 
            // panelSeparatorLine
            // 
            this.panelSeparatorLine.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panelSeparatorLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelSeparatorLine.Location = new System.Drawing.Point(1, 0);
            this.panelSeparatorLine.Margin = new System.Windows.Forms.Padding(0);
            this.panelSeparatorLine.Name = "panelSeparatorLine";
            this.panelSeparatorLine.Size = new System.Drawing.Size(618, 2);
            this.panelSeparatorLine.TabIndex = 13;
            // 
            // comboStandard
            // 
            this.comboStandard.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStandard.FormattingEnabled = true;
            this.comboStandard.Location = new System.Drawing.Point(118, 5);
            this.comboStandard.Name = "comboStandard";
            this.comboStandard.Size = new System.Drawing.Size(224, 23);
            this.comboStandard.TabIndex = 2;
            this.comboStandard.SelectedIndexChanged += new System.EventHandler(this.onStandardSelectedIndexChanged);
            // 
            // labelName
            // 
            this.labelName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.labelName.Location = new System.Drawing.Point(32, 5);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(83, 25);
            this.labelName.TabIndex = 1;
            this.labelName.Text = "Standard:";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelTestItem
            // 
            this.panelTestItem.Controls.Add(this.panelMenu);
            this.panelTestItem.Controls.Add(this.comboStandard);
            this.panelTestItem.Controls.Add(this.labelName);
            this.panelTestItem.Controls.Add(this.comboTest);
            this.panelTestItem.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTestItem.Location = new System.Drawing.Point(0, 0);
            this.panelTestItem.Name = "panelTestItem";
            this.panelTestItem.Size = new System.Drawing.Size(620, 71);
            this.panelTestItem.TabIndex = 6;
            // 
            // panelMenu
            // 
            this.panelMenu.Controls.Add(this.panelMenuButton);
            this.panelMenu.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelMenu.Location = new System.Drawing.Point(576, 0);
            this.panelMenu.Name = "panelMenu";
            this.panelMenu.Size = new System.Drawing.Size(44, 71);
            this.panelMenu.TabIndex = 4;
            // 
            // panelMenuButton
            // 
            this.panelMenuButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panelMenuButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.panelMenuButton.Location = new System.Drawing.Point(0, 0);
            this.panelMenuButton.Name = "panelMenuButton";
            this.panelMenuButton.Size = new System.Drawing.Size(41, 40);
            this.panelMenuButton.TabIndex = 0;
            this.panelMenuButton.Click += new System.EventHandler(this.onMenuClick);
            // 
            // comboTest
            // 
            this.comboTest.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTest.FormattingEnabled = true;
            this.comboTest.Location = new System.Drawing.Point(118, 34);
            this.comboTest.Name = "comboTest";
            this.comboTest.Size = new System.Drawing.Size(428, 23);
            this.comboTest.TabIndex = 0;
            this.comboTest.SelectedIndexChanged += new System.EventHandler(this.onTestSelectedIndexChanged);
            // 
            // AssistantControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelBody);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTestItem);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(620, 0);
            this.Name = "AssistantControl";
            this.Size = new System.Drawing.Size(620, 460);
            this.Load += new System.EventHandler(this.onLoad);
            this.panelBody.ResumeLayout(false);
            this.panelTestProcedure.ResumeLayout(false);
            this.panelTestParameter.ResumeLayout(false);
            this.panelPreparation.ResumeLayout(false);
            this.panelFigure.ResumeLayout(false);
            this.panelFigure.PerformLayout();
            this.panelPassCriteria.ResumeLayout(false);
            this.panelCancel.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelTimer.ResumeLayout(false);
            this.panelRun.ResumeLayout(false);
            this.panelTestItem.ResumeLayout(false);
            this.panelMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
