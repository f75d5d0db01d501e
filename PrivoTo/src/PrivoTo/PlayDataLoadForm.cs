/*
 * Reads a recorded cuff-pressure file, has the device library convert it for playback, and
 * previews the raw and cut waveforms with the derived values for the user to accept. Convert
 * drives the flow: ReadWaveform yields samples and a rate, ReadAnnotation may override the rate
 * and supply heart rate, direction, pulse volume and a manual cut range, and then one of two
 * BPA700 conversions runs. The result properties are replaced only on a successful conversion, and
 * ClearResults empties them at construction and on any close without OK. SetPressureUnitUI sets
 * the unit that Convert passes on and labels with.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MivoZa;
using PelbeNor;
using Newtonsoft.Json;

namespace PrivoTo
{
    /// <summary>
    /// Loads a waveform file, converts it for playback and previews it. PlayDataControl calls
    /// Convert, shows the form and copies the results when it closes: OK keeps them, Cancel (or
    /// closing the window) clears them.
    /// </summary>
    public class PlayDataLoadForm : Form
    {
        /// <summary>
        /// Rate assumed for a file without a header or a SampleRate in its .ann: one sample every
        /// PlayDataValidationGraph.PressureUpdateTime (5 ms).
        /// </summary>
        private const double DEFAULT_SAMPLE_RATE = 200;

        /// <summary>
        /// Used both as the BPAPressureUnit cast and as the index into MainForm's unit texts; it is
        /// 0 until SetPressureUnitUI is called.
        /// </summary>
        private int pressureUnit;
        /// <summary>
        /// The red preview curve holds this list itself, so ShowPreview clears and refills it in
        /// place and the curve needs no re-adding.
        /// </summary>
        private ZedGraph.PointPairList cutPoints = new ZedGraph.PointPairList();

        private System.ComponentModel.IContainer components = null;
        private PlayDataValidationGraph graph;
        private Panel panelBottom;
        private Label labelResult;
        private Button btnOK;
        private Button btnCancel;

        public PlayDataLoadForm()
        {
            InitializeComponent();
            // Added after InitializeComponent, because the graph does not exist before it.
            graph.GraphPane.AddCurve("", cutPoints, Color.Red, ZedGraph.SymbolType.None);
            // Leaves ResultParam as an empty object rather than null, even before any Convert.
            ClearResults();
        }

        /// <summary>
        /// These six are assigned together by a successful Convert and reset together by
        /// ClearResults; the arrays are the references the conversion call returned.
        /// </summary>
        public float[] ResultPT { get; private set; }
        public float[] ResultPressure { get; private set; }
        public float[] ResultAmplitude { get; private set; }
        public int[] ValleysIndex { get; private set; }
        public int[] PeaksIndex { get; private set; }
        public PlayDataPPParameters ResultParam { get; private set; }

        /// <summary>
        /// Unit of the next conversions and of the shown pressures.
        /// </summary>
        public void SetPressureUnitUI(int unit)
        {
            pressureUnit = unit;
        }

        public void UpdateLanguage()
        {
            this.Text = Utils.GetLangText("PlayDataName");
            graph.UpdateLanguage();
        }

        /// <summary>
        /// Reads fileName (MivoZa format, or one sample per line with the pressure in the last
        /// column) and its optional .ann sidecar, converts it in the current unit and fills the
        /// results and the preview. version is not checked (PlayDataControl passes -1). Returns
        /// false, after a message, on any failure.
        /// </summary>
        public bool Convert(string fileName, int version)
        {
            double sampleRate;
            // sampleRate is DEFAULT_SAMPLE_RATE unless the file's header or time column supplies
            // one.
            float[] rawData = ReadWaveform(fileName, out sampleRate);
            RawDataParameters ann = ReadAnnotation(fileName);
            // A positive SampleRate in the .ann wins over the file's own rate; for example, a
            // header of 250 Hz with an .ann rate of 500 gives 500.
            if (ann != null && ann.SampleRate > 0)
            {
                sampleRate = ann.SampleRate;
            }
            // Fewer than two samples counts as unreadable, for example a file with a single
            // parseable line.
            if (rawData == null || rawData.Length < 2)
            {
                Program.ShowMessageBox(this, "Cannot read the waveform file:\n" + fileName, "Play Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // The default is the first entry of ParametersDefault.PulseVolume; an annotated value
            // replaces it only inside the inclusive Min..Max range.
            double pulseVolume = ParametersDefault.PulseVolume[0];
            PlayDataPPParameters param = new PlayDataPPParameters();
            if (ann != null)
            {
                // A negative heart rate is clamped to 0 before the unsigned cast, so -5 becomes 0
                // rather than wrapping.
                param.HeartRate = (uint)Math.Max(0, ann.HeartRate);
                param.UpDown = ann.Type;
                if (ann.PulseVolume >= ParametersDefault.PulseVolumeMin && ann.PulseVolume <= ParametersDefault.PulseVolumeMax)
                {
                    pulseVolume = ann.PulseVolume;
                }
            }

            float[] pt = null, pp = null, amplitude = null, oriPT = null, oriPP = null;
            int[] valleys = null, peaks = null;
            int cutStart = 0, cutEnd = 0, detectType = 0, rangeStart = 0, bigPeakEndOffset = 0;
            PlayDataError err;
            // Manual cut only when an .ann exists, AutoMode is off and EndIndex is above
            // StartIndex; equal indices, such as 100 and 100, fall through to auto detection.
            if (ann != null && !ann.AutoMode && ann.EndIndex > ann.StartIndex)
            {
                // The uint cast truncates a fractional rate, so 199.7 Hz is passed as 199.
                err = BPA700.ConvertPlayDataData((uint)sampleRate, (uint)rawData.Length, (BPAPressureUnit)pressureUnit, rawData, pulseVolume,
                    (uint)ann.StartIndex, (uint)ann.EndIndex, ref pt, ref pp, ref amplitude, ref valleys, ref peaks, ref param,
                    ref oriPT, ref oriPP, ref cutStart, ref cutEnd);
            }
            else
            {
                err = BPA700.ConvertPlayDataDataAuto((uint)sampleRate, (uint)rawData.Length, (BPAPressureUnit)pressureUnit, rawData, pulseVolume,
                    ref pt, ref pp, ref amplitude, ref valleys, ref peaks, ref param, ref oriPT, ref oriPP,
                    ref cutStart, ref cutEnd, ref detectType, ref rangeStart, ref bigPeakEndOffset);
            }

            // A null pt is treated as a failure even when the call reports Success.
            if (err != PlayDataError.Success || pt == null)
            {
                Program.ShowMessageBox(this, "Cannot convert the waveform (" + err + ").", "Play Data Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            // Reached only on success, so a failed Convert leaves any earlier results in place.
            ResultPT = pt;
            ResultPressure = pp;
            ResultAmplitude = amplitude;
            ValleysIndex = valleys;
            PeaksIndex = peaks;
            ResultParam = param;

            ShowPreview(rawData, sampleRate, oriPT, cutStart);
            // Argument {5} is the unit text placed after the two pressures; {3} and {4} are heart
            // rate and pulse volume.
            labelResult.Text = string.Format("File: {0}\nSystolic / Diastolic: {1:0.#} / {2:0.#} {5}\nHeart rate: {3} bpm    Pulse volume: {4:0.##} ml",
                Path.GetFileName(fileName), param.Systolic, param.Diastolic, param.HeartRate, param.PulseVolume, MainForm.Instance.unitTexts[pressureUnit]);
            return true;
        }

        /// <summary>
        /// A closing without OK (Cancel, the window's close box) discards the load, so the
        /// caller's closing handler copies empty results.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Only btnOK sets DialogResult to OK; Cancel, Esc and the close box all reach
            // ClearResults.
            if (this.DialogResult != DialogResult.OK)
            {
                ClearResults();
            }
            // The base call raises FormClosing after the clearing, so handlers of that event
            // already see the cleared values.
            base.OnFormClosing(e);
        }

        private void ClearResults()
        {
            ResultPT = null;
            ResultPressure = null;
            ResultAmplitude = null;
            ValleysIndex = null;
            PeaksIndex = null;
            // A new empty object rather than null, so readers can access its fields without a null
            // check.
            ResultParam = new PlayDataPPParameters();
        }

        /// <summary>
        /// Raw waveform as curve 0, the converted (cut) part over it in red.
        /// </summary>
        private void ShowPreview(float[] rawData, double sampleRate, float[] oriPT, int cutStart)
        {
            graph.ResetAllCurve();
            // Refilled below from oriPT, or left empty when the conversion returned none.
            cutPoints.Clear();
            for (int i = 0; i < rawData.Length; i++)
            {
                // Sample i is placed at i / sampleRate seconds; at 200 Hz, sample 400 is drawn at
                // 2.0 s.
                graph.AddPoint(i / sampleRate, rawData[i]);
            }
            for (int i = 0; oriPT != null && i < oriPT.Length; i++)
            {
                // Offsetting by cutStart lines the cut part up with the raw samples; cutStart 1000
                // at 200 Hz starts the red curve at 5 s.
                cutPoints.Add((cutStart + i) / sampleRate, oriPT[i]);
            }
            // X spans whole seconds rounded up and Y the peak rounded up plus 20; 1234 samples at
            // 200 Hz give 6.17, so 7 s, and a peak of 182.3 gives 203.
            graph.SetAxisRange((int)Math.Ceiling(rawData.Length / sampleRate), (int)Math.Ceiling(rawData.Max()) + 20);
        }

        /// <summary>
        /// MivoZa format first (its header gives the rate); otherwise one sample per line, the
        /// pressure in the last comma, semicolon or tab separated column, lines that do not parse
        /// skipped, and the rate from a leading time column or DEFAULT_SAMPLE_RATE.
        /// </summary>
        private static float[] ReadWaveform(string fileName, out double sampleRate)
        {
            sampleRate = DEFAULT_SAMPLE_RATE;
            WaveformDatabaseMivoZa database = new WaveformDatabaseMivoZa();
            // A MivoZa header with a rate of zero or below is not accepted, and the file is then
            // parsed as plain text.
            if (database.LoadFile(fileName) && database.SampleRate > 0)
            {
                sampleRate = database.SampleRate;
                // Only channel 0 is used, narrowed from double to float.
                return database.Signal[0].Select(v => (float)v).ToArray();
            }

            List<float> values = new List<float>();
            List<double> times = new List<double>();
            try
            {
                foreach (string line in File.ReadAllLines(fileName))
                {
                    // Empty entries are dropped, so "0.005,,120" gives two fields and consecutive
                    // separators act as one.
                    string[] fields = line.Split(new char[] { ',', ';', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    double value, x;
                    // The last field must parse with the invariant culture, so a heading such as
                    // "time,pressure" is skipped.
                    if (fields.Length == 0 || !double.TryParse(fields[fields.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                    {
                        continue;
                    }
                    values.Add((float)value);
                    // A time is kept only from a line with at least two fields whose first one
                    // parses.
                    if (fields.Length > 1 && double.TryParse(fields[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x))
                    {
                        times.Add(x);
                    }
                }
            }
            catch (Exception)
            {
                // Any read error returns null, which Convert reports as an unreadable file.
                return null;
            }

            // The rate is taken from the time column only when every kept line had a time, there
            // are at least two, and the first two increase. Only those first two stamps are used:
            // 0.000 and 0.005 give 1 / 0.005 = 200 Hz.
            if (times.Count == values.Count && times.Count > 1 && times[1] > times[0])
            {
                sampleRate = Math.Round(1.0 / (times[1] - times[0]));
            }
            return values.ToArray();
        }

        /// <summary>
        /// The .ann beside the file (JSON RawDataParameters, written by RecordDataSaveForm), or
        /// null when there is none or it does not parse.
        /// </summary>
        private static RawDataParameters ReadAnnotation(string fileName)
        {
            // "run1.txt" becomes "run1.ann" in the same folder.
            string annFile = Path.ChangeExtension(fileName, ".ann");
            try
            {
                // A missing or unparsable .ann gives null, so Convert uses auto detection and
                // default values.
                return File.Exists(annFile) ? JsonConvert.DeserializeObject<RawDataParameters>(File.ReadAllText(annFile)) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The graph starts at 0–60 s by 0 to the first unit's graph maximum, and ShowPreview
        /// replaces that range after each conversion.
        /// </summary>
        private void InitializeComponent()
        {
            this.graph = new PlayDataValidationGraph(0, 60, 0, ParametersDefault.PressureGraphYMax[0]);
            this.panelBottom = new Panel();
            this.labelResult = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // graph
            // 
            this.graph.Dock = DockStyle.Fill;
            this.graph.Name = "graph";
            // 
            // labelResult
            // 
            this.labelResult.Location = new Point(10, 8);
            this.labelResult.Name = "labelResult";
            this.labelResult.Size = new Size(500, 54);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(520, 20);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(80, 28);
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(610, 20);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 28);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.labelResult);
            this.panelBottom.Controls.Add(this.btnOK);
            this.panelBottom.Controls.Add(this.btnCancel);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new Size(700, 68);
            // 
            // PlayDataLoadForm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(700, 460);
            this.Controls.Add(this.graph);
            this.Controls.Add(this.panelBottom);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.MinimizeBox = false;
            this.Name = "PlayDataLoadForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Play Data";
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
