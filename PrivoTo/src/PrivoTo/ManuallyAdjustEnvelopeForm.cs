/*
 * Lets the user edit an oscillation envelope: eight pressure points on the X axis and five rate
 * percentages on the Y axis. Each value can be changed from three places: its numeric box, its
 * trackbar thumb, or by dragging on the graph. Every edit goes through a pair of handlers that
 * range-check the value through the owning BPTestControl, write it into envelopeCustomized, copy
 * it to the sibling control and redraw the graph. The constructor wires the buttons and timers.
 * onFormLoad must then size the controls and raw buffers for the current pressure unit before
 * InitParameters fills them. Saving pushes the envelope to the device, and import and export use
 * flat JSON .bpabp files.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Windows.Forms;
using PelbeNor;
using IxvoMex;

namespace PrivoTo
{

    public partial class ManuallyAdjustEnvelopeForm : Form
    {
        /// <summary>
        /// The envelope being edited. Every value handler writes into it, and UpdateGraph,
        /// SaveToDevice and the export all read from it.
        /// </summary>
        public BPEnvelopeCustomized envelopeCustomized;
        /// <summary>
        /// Snapshot used by reset and compared with envelopeCustomized on closing. The constructor
        /// points both fields at the object passed in, and SaveToDevice points it at
        /// envelopeCustomized again.
        /// </summary>
        public BPEnvelopeCustomized preEnvelopeCustomized;

        /// <summary>
        /// Direction for Shift: Left adds one to every pressure value, and Right subtracts one.
        /// </summary>
        private enum ShiftMode { Left, Right };
        private BPTestControl owner;
        /// <summary>
        /// The X and Y sample buffers are allocated in onFormLoad with rawDataLength entries. They
        /// are handed to the graph's Init and later to BPA700.SetEnvelopeRawData on save, and stay
        /// null until the form has loaded.
        /// </summary>
        private double[] rawDataX;
        private double[] rawDataY;
        /// <summary>
        /// Captured once in the constructor and used as the index into the ParametersDefault range
        /// tables for this unit.
        /// </summary>
        private int pressureUnit;
        /// <summary>
        /// Repeats a shift every 100 ms while a shift button is held, after clickTimer has decided
        /// the press is a long one.
        /// </summary>
        private Timer longPressTimer;
        /// <summary>
        /// Fires once, 200 ms after a shift button goes down, to tell a click from a long press.
        /// </summary>
        private Timer clickTimer;
        /// <summary>
        /// Set on the clickTimer tick. It tells mouse-up not to add one more shift when the repeat
        /// timer has already been moving the values.
        /// </summary>
        private bool isLongPress = false;
        private ShiftMode currentShiftMode;
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed form, or null
        /// before any has been built.
        /// </summary>
        private static ManuallyAdjustEnvelopeForm manuallyAdjustEnvelopeForm = null;
        public static ManuallyAdjustEnvelopeForm Instance
        {
            get
            {
                return manuallyAdjustEnvelopeForm;
            }
        }
        private Color[] TrackersColorBoarder = new Color[]{
                                                    Color.FromArgb(204,204,204),
                                                    Color.FromArgb(193,39,45),
                                                    Color.FromArgb(0,113,188),
                                                    Color.FromArgb(112,101,169),
                                                    Color.FromArgb(166,45,136),
                                                    Color.FromArgb(0,146,69),
                                                    Color.FromArgb(102,58,22),
                                                    Color.FromArgb(51,51,51)
                                                };
        /// <summary>
        /// One colour per pressure trackbar, in the same order as allTrackbar in onFormLoad (SP2,
        /// Pstart, Systolic, MAP2, MAP1, Diastolic, Pend, SP1). The whole array is also passed to
        /// the graph on every redraw, so reorder both together.
        /// </summary>
        private Color[] TrackersColor = new Color[]{
                                                    Color.FromArgb(204,204,204),
                                                    Color.FromArgb(193,39,45),
                                                    Color.FromArgb(143,211,245),
                                                    Color.FromArgb(162,145,242),
                                                    Color.FromArgb(242,65,198),
                                                    Color.FromArgb(57,181,74),
                                                    Color.FromArgb(242,138,53),
                                                    Color.FromArgb(128,128,128)
                                                };
        /// <summary>
        /// Colours for the five thumbs of trackRate, by index: Offset, SYS Rate, Max Pulse 2, Max
        /// Pulse 1, DIAS Rate.
        /// </summary>
        private Color[] TrackerYColor = new Color[]{
                                                Color.FromArgb(242,138,53),
                                                Color.FromArgb(143,211,245),
                                                Color.FromArgb(162,145,242),
                                                Color.FromArgb(242,65,198),
                                                Color.FromArgb(57,181,74)
                                                };
        /// <summary>
        /// One ToolTip per image button. Their text is filled in by UpdateToolTipLanguage.
        /// </summary>
        private ToolTip tipReset = new ToolTip();
        private ToolTip tipImport = new ToolTip();
        private ToolTip tipExport = new ToolTip();
        private ToolTip tipSave = new ToolTip();
        /// <summary>
        /// Sample count for the raw buffers. onFormLoad replaces it with a value derived from the
        /// unit's pressure span, so 360 only holds until the form loads.
        /// </summary>
        private int rawDataLength = 360;

        public string OutputFileName { get; set; }

        /// <summary>
        /// The constructor does the setup that does not depend on the pressure unit. The ranges,
        /// buffers and initial values wait for onFormLoad.
        /// </summary>
        public ManuallyAdjustEnvelopeForm(BPEnvelopeCustomized envelopeCustomized, BPTestControl owner)
        {
            // Registered before anything else, so Instance already returns this form while it is
            // being built.
            manuallyAdjustEnvelopeForm = this;
            this.owner = owner;
            this.preEnvelopeCustomized = this.envelopeCustomized = envelopeCustomized;
            // Must run before the colour, image and event setup below, because it creates the
            // panels, buttons and graph they touch.
            InitializeComponent();
            pressureUnit = MainForm.Instance.CurrentPressureUnit;

            this.panelX.BackColor = Color.FromArgb(245, 245, 245);
            this.panelY.BackColor = Color.FromArgb(245, 245, 245);
            this.BackColor = Color.FromArgb(233, 233, 233);

            // Each ImageButton gets four state images: normal, pressed, hover and disabled. Click
            // handlers are attached here rather than in InitializeComponent.
            btnReset.NormalImage = Properties.Resources.Customized_RestoreFactorySettings_22px;
            btnReset.PressImage = Properties.Resources.Customized_RestoreFactorySettings_22px_mouseDown;
            btnReset.HoverImage = Properties.Resources.Customized_RestoreFactorySettings_22px_mouseOn;
            btnReset.DisableImage = Properties.Resources.Default_RestoreFactorySettings_22px;
            btnReset.Click += onResetClick;

            btnImport.NormalImage = Properties.Resources.Customized_Import_22px;
            btnImport.PressImage = Properties.Resources.Customized_Import_22px_mouseDown;
            btnImport.HoverImage = Properties.Resources.Customized_Import_22px_mouseOn;
            btnImport.DisableImage = Properties.Resources.Default_Import_22px;
            btnImport.Click += onImportClick;

            btnExport.NormalImage = Properties.Resources.Customized_Export_22px;
            btnExport.PressImage = Properties.Resources.Customized_Export_22px_mouseDown;
            btnExport.HoverImage = Properties.Resources.Customized_Export_22px_mouseOn;
            btnExport.DisableImage = Properties.Resources.Default_Export_22px;
            btnExport.Click += onExportClick;

            btnSave.NormalImage = Properties.Resources.Customized_Save_22px;
            btnSave.PressImage = Properties.Resources.Customized_Save_22px_mouseDown;
            btnSave.HoverImage = Properties.Resources.Customized_Save_22px_mouseOn;
            btnSave.DisableImage = Properties.Resources.Default_Save_22px;
            btnSave.Click += onSaveClick;

            // The repeat interval is 100 ms and the click window is 200 ms, so a held button first
            // repeats about 300 ms after the press.
            longPressTimer = new Timer();
            longPressTimer.Interval = 100;
            longPressTimer.Tick += onLongPressTimerTick;
            clickTimer = new Timer();
            clickTimer.Interval = 200;
            clickTimer.Tick += onClickTimerTick;

            // The graph's shift-button events drive the click and long-press logic. A quick press
            // shifts once on mouse-up, and a hold repeats Shift until release or until the pointer
            // leaves.
            adjustEnvelopeGraph.ShiftRightMouseDown += onBtnRightMouseDown;
            adjustEnvelopeGraph.ShiftRightMouseLeave += onBtnRightMouseLeave;
            adjustEnvelopeGraph.ShiftRightMouseUp += onBtnRightMouseUp;
            adjustEnvelopeGraph.ShiftLeftMouseDown += onBtnLeftMouseDown;
            adjustEnvelopeGraph.ShiftLeftMouseLeave += onBtnLeftMouseLeave;
            adjustEnvelopeGraph.ShiftLeftMouseUp += onBtnLeftMouseUp;
        }
        /// <summary>
        /// Fetches each tooltip text by key on every call, so calling it again picks up whatever
        /// Utils.GetLangText returns at that time.
        /// </summary>
        public void UpdateToolTipLanguage()
        {
            tipReset.SetToolTip(btnReset, Utils.GetLangText("TipReset"));
            tipImport.SetToolTip(btnImport, Utils.GetLangText("AutoSeqImport"));
            tipExport.SetToolTip(btnExport, Utils.GetLangText("AutoSeqExport"));
            tipSave.SetToolTip(btnSave, Utils.GetLangText("TipSaveToBPA"));
        }
        /// <summary>
        /// Maps the sender to its CheckXIndex and lets the owner validate the value against the
        /// whole envelope. A sender that matches none of the pressure controls, such as the null
        /// passed from graph callbacks, keeps the index given by the caller. Callers in this form
        /// treat false as meaning that modifyValue must replace the value.
        /// </summary>
        public bool CheckParameterRange(Object sender, CheckXIndex index, double value, out double modifyValue)
        {
            CheckXIndex myindex = index;

            // Both members of each box/trackbar pair map to the same index, so either control is
            // checked against the same rule.
            if (sender == numSettingPoint2 || sender == trackSettingPoint2) myindex = CheckXIndex.SettingPoint2;
            else if (sender == numPstart || sender == trackerPstart) myindex = CheckXIndex.Pstart;
            else if (sender == numSystolic || sender == trackerSystolic) myindex = CheckXIndex.Systolic;
            else if (sender == numMAP2 || sender == trackerMAP2) myindex = CheckXIndex.MAP2;
            else if (sender == numMAP1 || sender == trackerMAP1) myindex = CheckXIndex.MAP1;
            else if (sender == numDiastolic || sender == trackerDiastolic) myindex = CheckXIndex.Diastolic;
            else if (sender == numEndPressure || sender == trackerEndPressure) myindex = CheckXIndex.Pend;
            else if (sender == numSettingPoint1 || sender == trackerSettingPoint1) myindex = CheckXIndex.SettingPoint1;

            double _modifyValue = 0;
            bool returnvalue = owner.CheckParameterRange(envelopeCustomized,
                                                myindex, value, out _modifyValue);
            modifyValue = _modifyValue;
            return returnvalue;
        }
        /// <summary>
        /// Relabels the pressure unit captions. labelPressureUnit8 gets the unit in parentheses,
        /// and any other label whose name contains "PressureUnit" gets the bare unit text.
        /// </summary>
        public void SetPressureUnit(int currentUnit)
        {
            foreach (var label in panelX.Controls.OfType<Label>())
            {
                if (label.Name == "labelPressureUnit8") label.Text = "(" + MainForm.Instance.unitTexts[currentUnit] + ")";
                else if (label.Name.Contains("PressureUnit")) label.Text = MainForm.Instance.unitTexts[currentUnit];
            }
            foreach (var label in panelY.Controls.OfType<Label>())
            {
                if (label.Name.Contains("PressureUnit")) label.Text = MainForm.Instance.unitTexts[currentUnit];
            }
        }
        /// <summary>
        /// Redraws by handing the whole envelope and TrackersColor to the graph. Every value
        /// handler ends by calling this, so the graph always reflects the last write.
        /// </summary>
        private void UpdateGraph(Boolean autoScale = false)
        {
            adjustEnvelopeGraph.UpdateData(envelopeCustomized, TrackersColor);
        }

        /// <summary>
        /// Builds a flat JSON object by hand, with every value written as a quoted string. Values
        /// come from ToString(), so their text follows the current culture's number format.
        /// </summary>
        private void SaveParameterToFile(String filePath)
        {
            Dictionary<string, string> jsonDic = new Dictionary<string, string>();
            // The unit text is stored so that LoadParameter can refuse a file exported under a
            // different pressure unit.
            jsonDic.Add("PressureUnit", MainForm.Instance.unitTexts[MainForm.Instance.CurrentPressureUnit]);
            var header = envelopeCustomized.Header;

            jsonDic.Add("MethodType", header.MethodType.ToString());
            jsonDic.Add("Systolic", header.Systolic.ToString());
            jsonDic.Add("Diastolic", header.Diastolic.ToString());
            jsonDic.Add("HeartRate", header.HeartRate.ToString());
            jsonDic.Add("PulseVolume", header.PulseVolume.ToString());
            jsonDic.Add("EnvelopSystolic", header.EnvelopSystolic.ToString());
            jsonDic.Add("EnvelopDiastolic", header.EnvelopDiastolic.ToString());

            jsonDic.Add("SettingPoint2", envelopeCustomized.SettingPoint2.ToString());
            jsonDic.Add("StartPressure", envelopeCustomized.StartPressure.ToString());
            jsonDic.Add("MeanArterialPressure2", envelopeCustomized.MeanArterialPressure2.ToString());
            jsonDic.Add("MeanArterialPressure1", envelopeCustomized.MeanArterialPressure1.ToString());
            jsonDic.Add("EndPressure", envelopeCustomized.EndPressure.ToString());
            jsonDic.Add("SettingPoint1", envelopeCustomized.SettingPoint1.ToString());
            jsonDic.Add("SystolicRate", envelopeCustomized.SystolicRate.ToString());
            jsonDic.Add("MeanAriterialRate1", envelopeCustomized.MeanAriterialRate1.ToString());
            jsonDic.Add("MeanAriterialRate2", envelopeCustomized.MeanAriterialRate2.ToString());
            jsonDic.Add("DiastolicRate", envelopeCustomized.DiastolicRate.ToString());
            jsonDic.Add("OffsetRate", envelopeCustomized.OffsetRate.ToString());

            // Each pair becomes "key": "value", and the pairs are joined with commas inside
            // braces. For example, two entries give {"PressureUnit": "mmHg","MethodType": "…"}.
            var keyValue = jsonDic.Select(d => $"\"{d.Key}\": \"{d.Value}\"");
            string jsonString = "{" + String.Join(",", keyValue) + "}";
            if (jsonString != null)
                File.WriteAllText(filePath, jsonString);
        }
        /// <summary>
        /// Deserializes the file into MyObject and pushes each value into its numeric box. The
        /// boxes' ValueChanged handlers then range-check it and write it into envelopeCustomized,
        /// so an import follows the same path as typing. A file with a different unit shows a
        /// warning and changes nothing.
        /// </summary>
        private void LoadParameter(String filePath)
        {
            string json = File.ReadAllText(filePath);
            DataContractJsonSerializer jsonFormatter = new DataContractJsonSerializer(typeof(MyObject));
            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(json)))
            {

                var settings = (MyObject)jsonFormatter.ReadObject(ms);
                // The unit is compared as text with the current unit's label, so the file must
                // have been exported while the same unit was selected.
                if (!settings.PressureUnit.Equals(MainForm.Instance.unitTexts[MainForm.Instance.CurrentPressureUnit]))
                {
                    Program.ShowMessageBox(null, "Different pressure unit", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // A value outside a box's Minimum/Maximum throws from the Value setter. That stops
                // the rest of the import, but the assignments already made above it stay applied,
                // and onImportClick reports the failure.
                numSettingPoint2.Value = (decimal)settings.SettingPoint2;
                numPstart.Value = (decimal)settings.StartPressure;
                numSystolic.Value = (decimal)settings.Systolic;
                numMAP2.Value = (decimal)settings.MeanArterialPressure2;
                numMAP1.Value = (decimal)settings.MeanArterialPressure1;
                numDiastolic.Value = (decimal)settings.Diastolic;
                numEndPressure.Value = (decimal)settings.EndPressure;
                numSettingPoint1.Value = (decimal)settings.SettingPoint1;
                numOffsetRate.Value = (decimal)settings.OffsetRate;
                numSystolicRate.Value = (decimal)settings.SystolicRate;
                numMARate2.Value = (decimal)settings.MeanAriterialRate2;
                numMARate1.Value = (decimal)settings.MeanAriterialRate1;
                numDiastolicRate.Value = (decimal)settings.DiastolicRate;

            }
        }
        /// <summary>
        /// Sends the envelope to the device only when MainForm reports a connection. Otherwise it
        /// warns and leaves everything unchanged.
        /// </summary>
        private void SaveToDevice()
        {
            if (MainForm.Instance.Connected)
            {
                // The raw buffers allocated in onFormLoad are passed along with rawDataLength, so
                // this depends on the form having loaded.
                BPA700.SetEnvelopeRawData(envelopeCustomized, rawDataX, rawDataY, rawDataLength);

                owner.UpdateEnvelope(envelopeCustomized);

                // Making the saved envelope the new snapshot means reset returns to it, and
                // closing compares against it.
                preEnvelopeCustomized = envelopeCustomized;

            }
            else
            {
                Program.ShowMessageBox(this,
                    "Not connect to device.", "Oscillation Shape",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

        }
        /// <summary>
        /// Copies the envelope into the controls. Each box is set through
        /// Utils.SetNumericUpDownValue, and its thumb is then set from the box's resulting value,
        /// so the thumb shows what the box actually holds. The five rates share trackRate and use
        /// thumb indices 0 to 4 in the same order as TrackerYColor.
        /// </summary>
        private void InitParameters()
        {

            Utils.SetNumericUpDownValue(numSettingPoint2, envelopeCustomized.SettingPoint2);
            trackSettingPoint2.ThumbValues[0].Value = (float)numSettingPoint2.Value;

            Utils.SetNumericUpDownValue(numPstart, envelopeCustomized.StartPressure);
            trackerPstart.ThumbValues[0].Value = (float)numPstart.Value;

            Utils.SetNumericUpDownValue(numSystolic, envelopeCustomized.Header.Systolic);
            trackerSystolic.ThumbValues[0].Value = (float)numSystolic.Value;

            Utils.SetNumericUpDownValue(numMAP2, envelopeCustomized.MeanArterialPressure2);
            trackerMAP2.ThumbValues[0].Value = (float)numMAP2.Value;

            Utils.SetNumericUpDownValue(numMAP1, envelopeCustomized.MeanArterialPressure1);
            trackerMAP1.ThumbValues[0].Value = (float)numMAP1.Value;

            Utils.SetNumericUpDownValue(numDiastolic, envelopeCustomized.Header.Diastolic);
            trackerDiastolic.ThumbValues[0].Value = (float)numDiastolic.Value;

            Utils.SetNumericUpDownValue(numEndPressure, envelopeCustomized.EndPressure);
            trackerEndPressure.ThumbValues[0].Value = (float)numEndPressure.Value;

            Utils.SetNumericUpDownValue(numSettingPoint1, envelopeCustomized.SettingPoint1);
            trackerSettingPoint1.ThumbValues[0].Value = (float)numSettingPoint1.Value;

            Utils.SetNumericUpDownValue(numOffsetRate, envelopeCustomized.OffsetRate);
            trackRate.ThumbValues[0].Value = (float)numOffsetRate.Value;

            Utils.SetNumericUpDownValue(numSystolicRate, envelopeCustomized.SystolicRate);
            trackRate.ThumbValues[1].Value = (float)numSystolicRate.Value;

            Utils.SetNumericUpDownValue(numMARate2, envelopeCustomized.MeanAriterialRate2);
            trackRate.ThumbValues[2].Value = (float)numMARate2.Value;

            Utils.SetNumericUpDownValue(numMARate1, envelopeCustomized.MeanAriterialRate1);
            trackRate.ThumbValues[3].Value = (float)numMARate1.Value;

            Utils.SetNumericUpDownValue(numDiastolicRate, envelopeCustomized.DiastolicRate);
            trackRate.ThumbValues[4].Value = (float)numDiastolicRate.Value;
        }
        /// <summary>
        /// Moves all eight pressure points together by one whole unit. Each value is floored first,
        /// so with Left, 120.6 becomes 121 and with Right it becomes 119. Each assignment raises
        /// that box's ValueChanged, which range-checks the value and redraws the graph.
        /// </summary>
        private void Shift(ShiftMode mode)
        {
            decimal step = 0;
            if (mode == ShiftMode.Left) step += decimal.One;
            else if (mode == ShiftMode.Right) step -= decimal.One;
            try
            {
                // The points are moved one at a time, so an exception part-way through leaves the
                // earlier ones moved and the later ones as they were.
                numSettingPoint2.Value = (int)Math.Floor(numSettingPoint2.Value) + step;
                numSettingPoint1.Value = (int)Math.Floor(numSettingPoint1.Value) + step;
                numPstart.Value = (int)Math.Floor(numPstart.Value) + step;
                numSystolic.Value = (int)Math.Floor(numSystolic.Value) + step;
                numMAP2.Value = (int)Math.Floor(numMAP2.Value) + step;
                numMAP1.Value = (int)Math.Floor(numMAP1.Value) + step;
                numDiastolic.Value = (int)Math.Floor(numDiastolic.Value) + step;
                numEndPressure.Value = (int)Math.Floor(numEndPressure.Value) + step;
            }
            catch (Exception)
            {
                // A value beyond a box's Minimum or Maximum throws from the Value setter. The
                // catch then disables the shift button for that direction on the graph.
                if (mode == ShiftMode.Left) adjustEnvelopeGraph.ShiftLeftButtonEnabled = false;
                else if (mode == ShiftMode.Right) adjustEnvelopeGraph.ShiftRightButtonEnabled = false;
            }
        }
        //Event
        private void onFormLoad(object sender, EventArgs e)
        {
            // Places the form at the main form's top-left corner, which overrides the CenterParent
            // start position set in the designer.
            this.Location = new System.Drawing.Point(MainForm.Instance.Location.X, MainForm.Instance.Location.Y);
            // The graph drag callbacks carry a (pressure, percent) pair and are attached here to
            // the overloads that take those two doubles.
            adjustEnvelopeGraph.SettingPoint2ValueChanged += new WaveformChangedHandler(onSettingPoint2ValueChanged);
            adjustEnvelopeGraph.PstartValueChanged += new WaveformChangedHandler(onPstartValueChanged);
            adjustEnvelopeGraph.SystolicValueChanged += new WaveformChangedHandler(onSystolicValueChanged);
            adjustEnvelopeGraph.MAP2ValueChanged += new WaveformChangedHandler(onMAP2ValueChanged);
            adjustEnvelopeGraph.MAP1ValueChanged += new WaveformChangedHandler(onMAP1ValueChanged);
            adjustEnvelopeGraph.DiastolicValueChanged += new WaveformChangedHandler(onDiastolicValueChanged);
            adjustEnvelopeGraph.PendValueChanged += new WaveformChangedHandler(onEndPressureValueChanged);
            adjustEnvelopeGraph.SettingPoint1ValueChanged += new WaveformChangedHandler(onSettingPoint1ValueChanged);

            SetPressureUnit(MainForm.Instance.CurrentPressureUnit);

            NumericUpDown[] allNumberUpDown = new NumericUpDown[] {
                numSettingPoint2,numPstart,numSystolic,numMAP2,numMAP1,numDiastolic,numEndPressure,numSettingPoint1
            };
            MultiTrackbar[] allTrackbar = new MultiTrackbar[] {
                trackSettingPoint2,trackerPstart,trackerSystolic,
                trackerMAP2,trackerMAP1,trackerDiastolic,trackerEndPressure,trackerSettingPoint1
            };

            // The pressure span for the current unit is the common range for the boxes and for
            // every trackbar except systolic and diastolic.
            double PMax = ParametersDefault.EnvelopePressureMax[pressureUnit],
                   PMin = ParametersDefault.EnvelopePressureMin[pressureUnit];
            decimal PressureMax = (decimal)PMax,
                    PressureMin = (decimal)PMin;
            // The unit index doubles as the number of decimal places: unit 0 shows whole numbers
            // with step 1, and unit 1 shows one decimal with step 0.1.
            int Decimal = MainForm.Instance.CurrentPressureUnit;
            decimal DecimalIncrement = MainForm.Instance.CurrentPressureUnit == 1 ? (decimal)0.1 : decimal.One;

            // For unit 1 the span is multiplied by ParametersDefault.kPaResolution to get the
            // sample count, and otherwise there is one sample per whole unit. For example, a span
            // of 40 with a resolution of 10 gives 400 samples.
            if (1 == MainForm.Instance.CurrentPressureUnit)
            {
                rawDataLength = (int)((PMax - PMin) * ParametersDefault.kPaResolution);
            }
            else
            {
                rawDataLength = (int)(PMax - PMin);

            }
            // The buffers must exist before the graph's Init and before any save, because both are
            // given these same arrays.
            rawDataX = new double[rawDataLength];
            rawDataY = new double[rawDataLength];
            adjustEnvelopeGraph.Init(rawDataX, rawDataY, rawDataLength);

            foreach (var numberUpDown in allNumberUpDown)
            {
                numberUpDown.Maximum = PressureMax;
                numberUpDown.Minimum = PressureMin;
                numberUpDown.DecimalPlaces = Decimal;
                numberUpDown.Increment = DecimalIncrement;
            }
            foreach (var trackBar in allTrackbar)
            {
                // The systolic and diastolic trackers are skipped here because they receive their
                // own narrower customize ranges below.
                if (trackBar != trackerSystolic && trackBar != trackerDiastolic)
                {
                    trackBar.Max = PMax;
                    trackBar.Min = PMin;
                    trackBar.DecimalPoint = Decimal;
                }
            }
            // Changing Minimum or Maximum can clamp Value, which raises ValueChanged. Detaching
            // the handlers keeps that clamp from being range-checked and written into the envelope
            // header before InitParameters runs.
            numSystolic.ValueChanged -= new EventHandler(onSystolicValueChanged);
            numDiastolic.ValueChanged -= new EventHandler(onDiastolicValueChanged);
            numSystolic.Maximum = (decimal)ParametersDefault.SystolicCustomizeMax[pressureUnit];
            numSystolic.Minimum = (decimal)ParametersDefault.SystolicCustomizeMin[pressureUnit];
            numDiastolic.Maximum = (decimal)ParametersDefault.DiastolicCustomizeMax[pressureUnit];
            numDiastolic.Minimum = (decimal)ParametersDefault.DiastolicCustomizeMin[pressureUnit];
            numSystolic.ValueChanged += new EventHandler(onSystolicValueChanged);
            numDiastolic.ValueChanged += new EventHandler(onDiastolicValueChanged);

            trackerSystolic.Max = ParametersDefault.SystolicCustomizeMax[pressureUnit];
            trackerSystolic.Min = ParametersDefault.SystolicCustomizeMin[pressureUnit];
            trackerSystolic.DecimalPoint = Decimal;

            trackerDiastolic.Max = ParametersDefault.DiastolicCustomizeMax[pressureUnit];
            trackerDiastolic.Min = ParametersDefault.DiastolicCustomizeMin[pressureUnit];
            trackerDiastolic.DecimalPoint = Decimal;

            // The counter walks allTrackbar and TrackersColor in step, so each pressure trackbar
            // gets exactly one thumb in its matching colour.
            int i = 0;
            foreach (var trackBar in allTrackbar)
            {
                trackBar.ThumbValues.Length = 1;
                trackBar.ThumbValues[0].ItemBrush = new SolidBrush(TrackersColor[i++]);

            }

            // The five rate thumbs each span 0 to 100, which matches the percent boxes they
            // mirror.
            trackRate.ThumbValues.Length = 5;
            for (i = 0; i < trackRate.ThumbValues.Length; i++)
            {
                trackRate.ThumbValues[i].Max = 100;
                trackRate.ThumbValues[i].Min = 0;
                trackRate.ThumbValues[i].ItemBrush = new SolidBrush(TrackerYColor[i]);
            }
            trackRate.ThumbValues[0].Text = "Offset";
            trackRate.ThumbValues[1].Text = "SYS Rate";
            trackRate.ThumbValues[2].Text = "Max Pulse 2";
            trackRate.ThumbValues[3].Text = "Max Pulse 1";
            trackRate.ThumbValues[4].Text = "DIAS Rate";

            // The order matters: InitParameters writes ThumbValues[0..4] and the buffers, so the
            // thumbs and arrays above must already be set up. UpdateGraph then draws the filled-in
            // envelope.
            UpdateToolTipLanguage();
            InitParameters();
            UpdateGraph();
        }
        /// <summary>
        /// Asks to save only when the envelope differs from the snapshot by Equals. e.Cancel is
        /// never set, so the form closes in every branch, including after a save that found no
        /// device.
        /// </summary>
        private void onFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!preEnvelopeCustomized.Equals(envelopeCustomized))
            {

                if (DialogResult.Yes == Program.ShowMessageBox(this,
                     "Save?", "Oscillation Shape",
                     MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    SaveToDevice();
                }

            }
        }
        /// <summary>
        /// Graph drag for SP2 only moves the box. The box's ValueChanged then runs the range check
        /// and the envelope write, and percent is not used for this point.
        /// </summary>
        private void onSettingPoint2ValueChanged(double pressure, double percent)
        {
            try
            {
                // A dragged pressure outside the box's limits throws and is swallowed, so the box
                // keeps its last accepted value.
                numSettingPoint2.Value = (decimal)pressure;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Handles both the SP2 box and its trackbar. The trackbar branch ends by setting the box,
        /// which raises the box's ValueChanged and re-enters this method through the box branch. A
        /// corrective assignment in the box branch re-enters it the same way and is checked again.
        /// </summary>
        private void onSettingPoint2ValueChanged(object sender, EventArgs e)
        {
            if (sender == numSettingPoint2)
            {
                double modifyValue;
                if (!CheckParameterRange(numSettingPoint2, CheckXIndex.None, (double)numSettingPoint2.Value, out modifyValue))
                {
                    numSettingPoint2.Value = (decimal)modifyValue;
                }

                this.trackSettingPoint2.ThumbValues[0].Value = envelopeCustomized.SettingPoint2 = (float)numSettingPoint2.Value;
            }
            else if (sender == trackSettingPoint2)
            {
                double modifyValue;
                if (!CheckParameterRange(trackSettingPoint2, CheckXIndex.None, (double)trackSettingPoint2.ThumbValues[0].Value, out modifyValue))
                {
                    trackSettingPoint2.ThumbValues[0].Value = modifyValue;
                }
                envelopeCustomized.SettingPoint2 = (float)trackSettingPoint2.ThumbValues[0].Value;
                numSettingPoint2.Value = (decimal)envelopeCustomized.SettingPoint2;
            }
            // Disabled at the box Maximum because Shift(Left) adds one to SP2 and would throw
            // there. Any later value below the maximum re-enables it.
            adjustEnvelopeGraph.ShiftLeftButtonEnabled = numSettingPoint2.Value != numSettingPoint2.Maximum;
            UpdateGraph();

        }
        /// <summary>
        /// Graph drag of the start point also sets the offset rate from percent. The end point does
        /// the same, so both points share the one Offset value.
        /// </summary>
        private void onPstartValueChanged(double pressure, double percent)
        {
            try
            {
                numPstart.Value = (decimal)pressure;
                numOffsetRate.Value = (decimal)percent;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same check, write and mirror pattern as SP2, writing StartPressure. The handler stays
        /// attached, so the trackbar branch re-enters through the box when it sets numPstart.
        /// </summary>
        private void onPstartValueChanged(object sender, EventArgs e)
        {
            if (sender == numPstart)
            {
                double modifyValue;
                if (!CheckParameterRange(numPstart, CheckXIndex.None, (double)numPstart.Value, out modifyValue))
                {
                    numPstart.Value = (decimal)modifyValue;
                }
                this.trackerPstart.ThumbValues[0].Value = envelopeCustomized.StartPressure = (float)numPstart.Value;
            }
            else if (sender == trackerPstart)
            {
                double modifyValue;
                if (!CheckParameterRange(trackerPstart, CheckXIndex.None, (double)trackerPstart.ThumbValues[0].Value, out modifyValue))
                {
                    trackerPstart.ThumbValues[0].Value = modifyValue;
                }
                envelopeCustomized.StartPressure = (float)trackerPstart.ThumbValues[0].Value;
                numPstart.Value = (decimal)envelopeCustomized.StartPressure;
            }
            UpdateGraph();

        }
        /// <summary>
        /// Sets SYS Rate before checking the pressure. A systolic pressure the owner rejects is
        /// dropped, and no corrected value is applied, but the rate change still stands. The null
        /// sender makes CheckParameterRange use CheckXIndex.Systolic.
        /// </summary>
        private void onSystolicValueChanged(double pressure, double percent)
        {
            try
            {
                numSystolicRate.Value = (decimal)percent;
                double modifyValue;
                if (!CheckParameterRange(null, CheckXIndex.Systolic, pressure, out modifyValue))
                {
                    return;
                }
                numSystolic.Value = (decimal)pressure;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The sender's own handler is detached while it works. A corrective assignment to that
        /// control then does not re-enter, and it is re-attached at the end. In the trackbar branch
        /// only the trackbar is detached, so setting numSystolic still runs the box branch.
        /// </summary>
        private void onSystolicValueChanged(object sender, EventArgs e)
        {
            if (sender == numSystolic)
            {
                // Removing a freshly built delegate works because delegates compare equal when
                // their target and method match.
                numSystolic.ValueChanged -= new EventHandler(onSystolicValueChanged);
                double modifyValue;
                if (!CheckParameterRange(numSystolic, CheckXIndex.None, (double)numSystolic.Value, out modifyValue))
                {
                    numSystolic.Value = (decimal)modifyValue;
                }
                this.trackerSystolic.ThumbValues[0].Value = (float)numSystolic.Value;
                // Systolic lives in the envelope header rather than on the envelope itself. The
                // export and InitParameters read it from the same place.
                envelopeCustomized.Header.Systolic = (float)numSystolic.Value;

                numSystolic.ValueChanged += new EventHandler(onSystolicValueChanged);

            }
            else if (sender == trackerSystolic)
            {
                trackerSystolic.ValueChanged -= new EventHandler(onSystolicValueChanged);
                double modifyValue;
                if (!CheckParameterRange(trackerSystolic, CheckXIndex.None, (double)trackerSystolic.ThumbValues[0].Value, out modifyValue))
                {
                    trackerSystolic.ThumbValues[0].Value = modifyValue;
                }
                numSystolic.Value = (decimal)trackerSystolic.ThumbValues[0].Value;
                envelopeCustomized.Header.Systolic = (float)trackerSystolic.ThumbValues[0].Value;

                trackerSystolic.ValueChanged += new EventHandler(onSystolicValueChanged);

            }
            UpdateGraph();

        }
        /// <summary>
        /// Graph drag of MAP2 sets both the pressure and the Max Pulse 2 rate. A value out of
        /// either box's range throws, the exception is swallowed, and any assignment made before it
        /// is kept.
        /// </summary>
        private void onMAP2ValueChanged(double pressure, double percent)
        {
            try
            {
                numMAP2.Value = (decimal)pressure;
                numMARate2.Value = (decimal)percent;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same detach, check, write and re-attach pattern as systolic, writing
        /// MeanArterialPressure2.
        /// </summary>
        private void onMAP2ValueChanged(object sender, EventArgs e)
        {
            if (sender == numMAP2)
            {
                numMAP2.ValueChanged -= new EventHandler(onMAP2ValueChanged);
                double modifyValue;
                if (!CheckParameterRange(numMAP2, CheckXIndex.None, (double)numMAP2.Value, out modifyValue))
                {
                    numMAP2.Value = (decimal)modifyValue;
                }
                this.trackerMAP2.ThumbValues[0].Value = envelopeCustomized.MeanArterialPressure2 = (float)numMAP2.Value;

                numMAP2.ValueChanged += new EventHandler(onMAP2ValueChanged);
            }
            else if (sender == trackerMAP2)
            {
                trackerMAP2.ValueChanged -= new EventHandler(onMAP2ValueChanged);
                double modifyValue;
                if (!CheckParameterRange(trackerMAP2, CheckXIndex.None, (double)trackerMAP2.ThumbValues[0].Value, out modifyValue))
                {
                    trackerMAP2.ThumbValues[0].Value = modifyValue;
                }
                envelopeCustomized.MeanArterialPressure2 = (float)trackerMAP2.ThumbValues[0].Value;
                numMAP2.Value = (decimal)envelopeCustomized.MeanArterialPressure2;

                trackerMAP2.ValueChanged += new EventHandler(onMAP2ValueChanged);
            }
            UpdateGraph();

        }
        /// <summary>
        /// Graph drag of MAP1 sets the pressure and the Max Pulse 1 rate, with the same
        /// swallow-on-throw behaviour as MAP2.
        /// </summary>
        private void onMAP1ValueChanged(double pressure, double percent)
        {
            try
            {
                numMAP1.Value = (decimal)pressure;
                numMARate1.Value = (decimal)percent;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same pattern, writing MeanArterialPressure1.
        /// </summary>
        private void onMAP1ValueChanged(object sender, EventArgs e)
        {

            if (sender == numMAP1)
            {
                numMAP1.ValueChanged -= new EventHandler(onMAP1ValueChanged);
                double modifyValue;
                if (!CheckParameterRange(numMAP1, CheckXIndex.None, (double)numMAP1.Value, out modifyValue))
                {
                    numMAP1.Value = (decimal)modifyValue;
                }
                this.trackerMAP1.ThumbValues[0].Value = envelopeCustomized.MeanArterialPressure1 = (float)numMAP1.Value;

                numMAP1.ValueChanged += new EventHandler(onMAP1ValueChanged);
            }
            else if (sender == trackerMAP1)
            {
                trackerMAP1.ValueChanged -= new EventHandler(onMAP1ValueChanged);
                double modifyValue;
                if (!CheckParameterRange(trackerMAP1, CheckXIndex.None, (double)trackerMAP1.ThumbValues[0].Value, out modifyValue))
                {
                    trackerMAP1.ThumbValues[0].Value = modifyValue;
                }
                envelopeCustomized.MeanArterialPressure1 = (float)trackerMAP1.ThumbValues[0].Value;
                numMAP1.Value = (decimal)envelopeCustomized.MeanArterialPressure1;

                trackerMAP1.ValueChanged += new EventHandler(onMAP1ValueChanged);
            }
            UpdateGraph();

        }
        /// <summary>
        /// Mirrors the systolic callback: DIAS Rate is applied first, and a rejected diastolic
        /// pressure is dropped without a replacement value.
        /// </summary>
        private void onDiastolicValueChanged(double pressure, double percent)
        {
            try
            {
                numDiastolicRate.Value = (decimal)percent;
                double modifyValue;
                if (!CheckParameterRange(null, CheckXIndex.Diastolic, pressure, out modifyValue))
                {
                    return;
                }
                numDiastolic.Value = (decimal)pressure;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same detach, check, write and re-attach pattern, writing Header.Diastolic.
        /// </summary>
        private void onDiastolicValueChanged(object sender, EventArgs e)
        {
            if (sender == numDiastolic)
            {
                numDiastolic.ValueChanged -= new EventHandler(onDiastolicValueChanged);
                double modifyValue;
                if (!CheckParameterRange(numDiastolic, CheckXIndex.None, (double)numDiastolic.Value, out modifyValue))
                {
                    numDiastolic.Value = (decimal)modifyValue;
                }
                this.trackerDiastolic.ThumbValues[0].Value = (float)numDiastolic.Value;
                envelopeCustomized.Header.Diastolic = (float)numDiastolic.Value;

                numDiastolic.ValueChanged += new EventHandler(onDiastolicValueChanged);
            }
            else if (sender == trackerDiastolic)
            {
                trackerDiastolic.ValueChanged -= new EventHandler(onDiastolicValueChanged);
                double modifyValue;
                if (!CheckParameterRange(trackerDiastolic, CheckXIndex.None, (double)trackerDiastolic.ThumbValues[0].Value, out modifyValue))
                {
                    trackerDiastolic.ThumbValues[0].Value = modifyValue;
                }
                numDiastolic.Value = (decimal)trackerDiastolic.ThumbValues[0].Value;
                envelopeCustomized.Header.Diastolic = (float)trackerDiastolic.ThumbValues[0].Value;

                trackerDiastolic.ValueChanged += new EventHandler(onDiastolicValueChanged);

            }
            UpdateGraph();

        }
        /// <summary>
        /// Graph drag of the end point writes both EndPressure and the shared offset rate.
        /// </summary>
        private void onEndPressureValueChanged(double pressure, double percent)
        {
            try
            {
                numEndPressure.Value = (decimal)pressure;
                numOffsetRate.Value = (decimal)percent;
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Same pattern, writing EndPressure.
        /// </summary>
        private void onEndPressureValueChanged(object sender, EventArgs e)
        {

            if (sender == numEndPressure)
            {
                numEndPressure.ValueChanged -= new EventHandler(onEndPressureValueChanged);
                double modifyValue;
                if (!CheckParameterRange(numEndPressure, CheckXIndex.None, (double)numEndPressure.Value, out modifyValue))
                {
                    numEndPressure.Value = (decimal)modifyValue;
                }
                this.trackerEndPressure.ThumbValues[0].Value = envelopeCustomized.EndPressure = (float)numEndPressure.Value;
                numEndPressure.ValueChanged += new EventHandler(onEndPressureValueChanged);
            }
            else if (sender == trackerEndPressure)
            {
                trackerEndPressure.ValueChanged -= new EventHandler(onEndPressureValueChanged);
                double modifyValue;
                if (!CheckParameterRange(trackerEndPressure, CheckXIndex.None, (double)trackerEndPressure.ThumbValues[0].Value, out modifyValue))
                {
                    trackerEndPressure.ThumbValues[0].Value = modifyValue;
                }
                envelopeCustomized.EndPressure = (float)trackerEndPressure.ThumbValues[0].Value;
                numEndPressure.Value = (decimal)envelopeCustomized.EndPressure;
                trackerEndPressure.ValueChanged += new EventHandler(onEndPressureValueChanged);
            }
            UpdateGraph();

        }
        /// <summary>
        /// Graph drag of SP1 only moves the box, and percent is not used for this point.
        /// </summary>
        private void onSettingPoint1ValueChanged(double pressure, double percent)
        {
            try
            {
                numSettingPoint1.Value = (decimal)pressure;
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Same pattern as SP2, but it also tracks whether a right shift is possible.
        /// </summary>
        private void onSettingPoint1ValueChanged(object sender, EventArgs e)
        {
            if (sender == numSettingPoint1)
            {
                numSettingPoint1.ValueChanged -= new EventHandler(onSettingPoint1ValueChanged);
                double modifyValue;
                if (!CheckParameterRange(numSettingPoint1, CheckXIndex.None, (double)numSettingPoint1.Value, out modifyValue))
                {
                    numSettingPoint1.Value = (decimal)modifyValue;
                }
                this.trackerSettingPoint1.ThumbValues[0].Value = envelopeCustomized.SettingPoint1 = (float)numSettingPoint1.Value;
                numSettingPoint1.ValueChanged += new EventHandler(onSettingPoint1ValueChanged);
            }
            else if (sender == trackerSettingPoint1)
            {
                trackerSettingPoint1.ValueChanged -= new EventHandler(onSettingPoint1ValueChanged);
                double modifyValue;
                if (!CheckParameterRange(trackerSettingPoint1, CheckXIndex.None, (double)trackerSettingPoint1.ThumbValues[0].Value, out modifyValue))
                {
                    trackerSettingPoint1.ThumbValues[0].Value = modifyValue;
                }
                envelopeCustomized.SettingPoint1 = (float)trackerSettingPoint1.ThumbValues[0].Value;
                numSettingPoint1.Value = (decimal)envelopeCustomized.SettingPoint1;
                trackerSettingPoint1.ValueChanged += new EventHandler(onSettingPoint1ValueChanged);
            }
            // Disabled at the box Minimum because Shift(Right) subtracts one from SP1 and would
            // throw there.
            adjustEnvelopeGraph.ShiftRightButtonEnabled = numSettingPoint1.Value != numSettingPoint1.Minimum;
            UpdateGraph();
        }
        /// <summary>
        /// Copies all five thumbs into their boxes, truncating toward zero, so 37.8 becomes 37.
        /// Only a box whose value actually changes raises ValueChanged, and that handler stores the
        /// integer and snaps the thumb back to it.
        /// </summary>
        private void onRateValueChanged(object sender, EventArgs e)
        {
            numOffsetRate.Value = (int)trackRate.ThumbValues[0].Value;
            numSystolicRate.Value = (int)trackRate.ThumbValues[1].Value;
            numMARate2.Value = (int)trackRate.ThumbValues[2].Value;
            numMARate1.Value = (int)trackRate.ThumbValues[3].Value;
            numDiastolicRate.Value = (int)trackRate.ThumbValues[4].Value;
        }
        /// <summary>
        /// The rate is stored as a whole number. Writing the thumb back from the box keeps the
        /// thumb on that integer after a drag.
        /// </summary>
        private void onOffsetRateValueChanged(object sender, EventArgs e)
        {
            this.trackRate.ThumbValues[0].Value = envelopeCustomized.OffsetRate = (int)numOffsetRate.Value;
            UpdateGraph();
        }
        private void onSystolicRateValueChanged(object sender, EventArgs e)
        {
            this.trackRate.ThumbValues[1].Value = envelopeCustomized.SystolicRate = (int)numSystolicRate.Value;
            UpdateGraph();
        }
        private void onMARate2ValueChanged(object sender, EventArgs e)
        {
            this.trackRate.ThumbValues[2].Value = envelopeCustomized.MeanAriterialRate2 = (int)numMARate2.Value;
            UpdateGraph();
        }
        private void onMARate1ValueChanged(object sender, EventArgs e)
        {
            this.trackRate.ThumbValues[3].Value = envelopeCustomized.MeanAriterialRate1 = (int)numMARate1.Value;
            UpdateGraph();
        }
        private void onDiastolicRateValueChanged(object sender, EventArgs e)
        {
            this.trackRate.ThumbValues[4].Value = envelopeCustomized.DiastolicRate = (int)numDiastolicRate.Value;
            UpdateGraph();
        }
        /// <summary>
        /// Points envelopeCustomized at the snapshot, then pushes each value back through the
        /// boxes, whose handlers range-check, mirror and redraw. Nothing here catches a value
        /// outside a box's limits, so such a value throws.
        /// </summary>
        private void onResetClick(object sender, EventArgs e)
        {
            envelopeCustomized = preEnvelopeCustomized;

            numSettingPoint2.Value = (decimal)envelopeCustomized.SettingPoint2;
            numPstart.Value = (decimal)envelopeCustomized.StartPressure;
            numSystolic.Value = (decimal)envelopeCustomized.Header.Systolic;
            numMAP2.Value = (decimal)envelopeCustomized.MeanArterialPressure2;
            numMAP1.Value = (decimal)envelopeCustomized.MeanArterialPressure1;
            numDiastolic.Value = (decimal)envelopeCustomized.Header.Diastolic;
            numEndPressure.Value = (decimal)envelopeCustomized.EndPressure;
            numSettingPoint1.Value = (decimal)envelopeCustomized.SettingPoint1;

            // The rates need no cast because the rate handlers store them as integers, which
            // convert to decimal implicitly.
            numOffsetRate.Value = envelopeCustomized.OffsetRate;
            numSystolicRate.Value = envelopeCustomized.SystolicRate;
            numMARate2.Value = envelopeCustomized.MeanAriterialRate2;
            numMARate1.Value = envelopeCustomized.MeanAriterialRate1;
            numDiastolicRate.Value = envelopeCustomized.DiastolicRate;

        }
        /// <summary>
        /// Cancelling the dialog does nothing. Any exception from reading, parsing or applying the
        /// file becomes a single generic warning, and values already applied before the failure
        /// remain.
        /// </summary>
        private void onImportClick(object sender, EventArgs e)
        {
            OpenFileDialog importFileDialog = new OpenFileDialog();
            importFileDialog.Filter = "File|*.bpabp";
            importFileDialog.Title = "Import";
            if (importFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            try
            {
                LoadParameter(importFileDialog.FileName);
            }
            catch (Exception)
            {
                Program.ShowMessageBox(this, "Import failed.", "Oscillation Shape",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// The dialog opens in the BP data folder. The file is written only when the user confirms.
        /// </summary>
        private void onExportClick(object sender, EventArgs e)
        {
            SaveFileDialog exportFileDialog = new SaveFileDialog();
            exportFileDialog.Filter = "File|*.bpabp";
            exportFileDialog.Title = "Export";
            exportFileDialog.InitialDirectory = Utils.BPDataFolder();
            if (exportFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            SaveParameterToFile(exportFileDialog.FileName);
        }
        /// <summary>
        /// Splits panelBottom into two halves with a 6-pixel gap on each side of the middle. For
        /// example, a width of 976 gives both panels a width of 482 and places panelY at x = 494,
        /// while panelX keeps its own x.
        /// </summary>
        private void onResize(object sender, EventArgs e)
        {
            var space = 6;
            this.panelY.Width = this.panelX.Width = this.panelBottom.Width / 2 - space;
            this.panelY.Location = new Point(this.panelBottom.Width / 2 + space, this.panelY.Location.Y);
        }
        /// <summary>
        /// Leaving the button stops both timers, so moving the pointer away ends any repeat without
        /// waiting for mouse-up.
        /// </summary>
        private void onBtnLeftMouseLeave(object sender, EventArgs e)
        {
            longPressTimer.Stop();
            clickTimer.Stop();

        }
        /// <summary>
        /// Arms the 200 ms click window for a left shift. A release before it elapses counts as a
        /// single click.
        /// </summary>
        private void onBtnLeftMouseDown(object sender, EventArgs e)
        {
            currentShiftMode = ShiftMode.Left;
            isLongPress = false;
            clickTimer.Start();
        }
        /// <summary>
        /// After a long press the repeats have already moved the values, so release adds no extra
        /// step.
        /// </summary>
        private void onBtnLeftMouseUp(object sender, EventArgs e)
        {
            if (!isLongPress) Shift(currentShiftMode);
            longPressTimer.Stop();
            clickTimer.Stop();
        }
        /// <summary>
        /// Same as the left button: leaving stops any pending click window or repeat.
        /// </summary>
        private void onBtnRightMouseLeave(object sender, EventArgs e)
        {
            longPressTimer.Stop();
            clickTimer.Stop();
        }
        /// <summary>
        /// Same as the left press, but for a right shift.
        /// </summary>
        private void onBtnRightMouseDown(object sender, EventArgs e)
        {
            currentShiftMode = ShiftMode.Right;
            isLongPress = false;
            clickTimer.Start();
        }
        /// <summary>
        /// Same release rule as the left button.
        /// </summary>
        private void onBtnRightMouseUp(object sender, EventArgs e)
        {
            if (!isLongPress) Shift(currentShiftMode);
            longPressTimer.Stop();
            clickTimer.Stop();
        }
        /// <summary>
        /// The click window has elapsed, so the press is now a long one. It starts repeating and
        /// stops itself so that it fires only once per press.
        /// </summary>
        private void onClickTimerTick(object sender, EventArgs e)
        {
            isLongPress = true;
            longPressTimer.Start();
            clickTimer.Stop();
        }
        /// <summary>
        /// Each tick moves one step. Shift does not stop this timer when it reaches a limit, so
        /// ticks continue until mouse-up or leave.
        /// </summary>
        private void onLongPressTimerTick(object sender, EventArgs e)
        {
            Shift(currentShiftMode);
        }

        /// <summary>
        /// Saves without asking. This is the same path the closing prompt takes on Yes.
        /// </summary>
        private void onSaveClick(object sender, EventArgs e)
        {
            SaveToDevice();
        }
    }
}
