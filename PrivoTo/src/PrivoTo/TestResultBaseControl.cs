/*
 * Shows one test item's live pressure curve above a collapsible panel that holds the item's result
 * control. Readings arrive on the sampling thread through onPressureChanged and are queued under
 * pressureLock. A periodic timer drains the queue onto the graph, each reading advancing the time
 * axis by readingTime. Start resets the curve and opens collection; Stop only clears running, and
 * the timer itself ends collection once a drained batch holds a low reading. Unit changes convert
 * the plotted points and rescale the Y axis, while the reference lines keep their stored Y values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZedGraph;

namespace PrivoTo
{
    /// <summary>
    /// Result view of one test item: its pressure graph on top and, below it, the item's result
    /// control under an expand bar. Between Start and Stop it plots the live pressure from
    /// MainForm.PressureChanged (one reading every 5 ms); after Stop it keeps plotting until the
    /// pressure falls below UtilConfig.StopUpdateGraphPressure.
    /// </summary>
    public class TestResultBaseControl : UserControl
    {
        /// <summary>
        /// Time between two readings of the pressure feed, in milliseconds.
        /// </summary>
        private const int readingTime = 5;

        private PressureGraph pressureGraph;
        /// <summary>
        /// Height the bottom panel takes when expanded; it never goes below the expand button's
        /// height.
        /// </summary>
        private int expandHeight;
        private bool isExpanded;
        private bool onlyGraphMode;
        /// <summary>
        /// Index of the current pressure unit, used both to pick conversion factors and to index
        /// MainForm.Instance.unitTexts.
        /// </summary>
        private int pressureUnit;
        private double[] refLineY = new double[2];
        private LineObj[] refLines = new LineObj[2];

        private Multimedia.Timer updateGraphTimer;
        /// <summary>
        /// Guards pressureQueue, lastPressure and collecting, which the sampling thread writes and
        /// the timer tick reads.
        /// </summary>
        private readonly object pressureLock = new object();
        private List<double> pressureQueue = new List<double>();
        /// <summary>
        /// collecting gates the queue and the tick handler; running only says whether Stop has been
        /// called, so a stopped run keeps collecting until the pressure drops.
        /// </summary>
        private bool collecting;
        private bool running;
        /// <summary>
        /// Elapsed time in ms, derived from the count of readings rather than from timer ticks.
        /// </summary>
        private int sampleTime;
        private int updateGraphCounter;
        private double lastPressure;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelGraph;
        private System.Windows.Forms.Panel panelResult;
        private MivoZa.ImageButton btnExpandResult;

        public TestResultBaseControl(int expandHeight)
        {
            InitializeComponent();
            this.expandHeight = expandHeight;

            // Axis ranges come from the chart settings here and again at every start.
            pressureGraph = new PressureGraph(Properties.Settings.Default.graphXAxisMin, Properties.Settings.Default.graphXAxisMax, Properties.Settings.Default.graphYAxisMin, Properties.Settings.Default.graphYAxisMax);
            pressureGraph.GraphPane.XAxis.Title.IsVisible = true;
            pressureGraph.GraphPane.YAxis.Title.IsVisible = true;
            pressureGraph.Dock = DockStyle.Fill;
            pressureGraph.BorderStyle = BorderStyle.None;
            pressureGraph.SamplingTime = UtilConfig.PressureSamplingTime;
            panelGraph.Controls.Add(pressureGraph);
            UpdateLanguage();

            Expanded = true;

            updateGraphTimer = new Multimedia.Timer();
            updateGraphTimer.Resolution = 10;
            updateGraphTimer.Period = UtilConfig.PressureSamplingTime;
            updateGraphTimer.Mode = Multimedia.TimerMode.Periodic;
            updateGraphTimer.Tick += new EventHandler(onUpdateGraphTimer);
            // The tick handler edits the graph and the unlocked counters, so it depends on ticks
            // arriving on this control's thread through the synchronizing object.
            updateGraphTimer.SynchronizingObject = this;

            MainForm.Instance.PressureChanged += new EventHandler<PressureEventArgs>(onPressureChanged);
        }

        /// <summary>
        /// Latest pressure received while the item runs, in the current unit.
        /// </summary>
        public double LastPressure
        {
            get { lock (pressureLock) { return lastPressure; } }
        }

        public bool OnlyGraphMode
        {
            get { return onlyGraphMode; }
            set
            {
                onlyGraphMode = value;
                panelBottom.Visible = !value;
            }
        }

        private bool Expanded
        {
            get { return isExpanded; }
            set
            {
                isExpanded = value;
                // Collapsed leaves only the button bar visible; expanded is at least that tall
                // even if expandHeight is smaller.
                panelBottom.Height = value ? Math.Max(expandHeight, btnExpandResult.Height) : btnExpandResult.Height;
                btnExpandResult.HoverImage = value ? Properties.Resources.result_collapse_hover : Properties.Resources.result_expand_hover;
            }
        }

        public void SetResultTestControl(Control control)
        {
            // Previous result controls are removed but not disposed here, so their owner must
            // dispose them.
            panelResult.Controls.Clear();
            panelResult.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Clears the curve and the axes and starts plotting the live pressure.
        /// </summary>
        public void Start()
        {
            // The graph is cleared before the lock is taken; readings queued from an earlier run
            // are then dropped by the Clear below.
            ResetAllCurve();
            sampleTime = 0;
            updateGraphCounter = 0;
            lock (pressureLock)
            {
                pressureQueue.Clear();
                lastPressure = 0;
                collecting = true;
            }
            running = true;
            pressureGraph.Updating = true;
            updateGraphTimer.Start();
        }

        /// <summary>
        /// Ends the run; plotting goes on until the pressure falls below StopUpdateGraphPressure.
        /// </summary>
        public void Stop()
        {
            running = false;
            pressureGraph.Updating = false;
        }

        public void SetGraphPressureUnit(int unit)
        {
            // Points already plotted are converted, so the whole curve is in the new unit.
            if (unit != pressureUnit)
            {
                // Switching to kPa multiplies by MMHG_TO_KPA; switching to any other unit divides,
                // treating the old values as kPa.
                double factor = unit == (int)ParametersDefault.PressureUnit.kPa ? ParametersDefault.MMHG_TO_KPA : 1 / ParametersDefault.MMHG_TO_KPA;
                // Points are scaled in place on the first curve, so CurveList must already hold
                // one.
                IPointList points = pressureGraph.GraphPane.CurveList[0].Points;
                for (int i = 0; i < points.Count; i++)
                    points[i].Y *= factor;
            }
            pressureUnit = unit;
            UpdateLanguage();
            SetYRange();
        }

        public void SetRefLineY(int index, double y)
        {
            // Y is in the graph's current unit; SetGraphPressureUnit does not convert these
            // values.
            refLineY[index] = y;
            if (refLines[index] != null)
            {
                refLines[index].Location.Y = y;
                pressureGraph.Invalidate();
            }
        }

        public void DrawRefLine(int index, bool visible)
        {
            // Each line is built once and added to GraphObjList; later calls only toggle its
            // visibility. Index 0 is red, index 1 dark orange.
            if (refLines[index] == null)
            {
                // X spans the chart (fraction 0 to 1), Y is a pressure, so the line survives any
                // rescale.
                refLines[index] = new LineObj(index == 0 ? Color.Red : Color.DarkOrange, 0, refLineY[index], 1, refLineY[index]);
                refLines[index].Location.CoordinateFrame = CoordType.XChartFractionYScale;
                refLines[index].Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                refLines[index].IsClippedToChartRect = true;
                pressureGraph.GraphPane.GraphObjList.Add(refLines[index]);
            }
            refLines[index].IsVisible = visible;
            pressureGraph.Invalidate();
        }

        /// <summary>
        /// X from 0 to the last time plus 10 s, Y up to the highest pressure plus 20 mmHg.
        /// </summary>
        public void FitAxisToGraph()
        {
            IPointList points = pressureGraph.GraphPane.CurveList[0].Points;
            if (points.Count == 0)
                return;

            // Example: last point at 42.3 s and peak 180 in mmHg gives X 0 to 52.3 and Y max 200;
            // in kPa the 20 mmHg margin is converted first. The Y minimum is left unchanged.
            double maxY = points[0].Y;
            for (int i = 0; i < points.Count; i++)
                maxY = Math.Max(maxY, points[i].Y);

            pressureGraph.GraphPane.XAxis.Scale.Min = 0;
            pressureGraph.GraphPane.XAxis.Scale.Max = points[points.Count - 1].X + 10;
            pressureGraph.GraphPane.YAxis.Scale.Max = maxY + (pressureUnit == (int)ParametersDefault.PressureUnit.kPa ? 20 * ParametersDefault.MMHG_TO_KPA : 20);
            pressureGraph.AxisChange();
            pressureGraph.Invalidate();
        }

        /// <summary>
        /// Clears the curve and returns the axes to the chart settings, which may have changed.
        /// </summary>
        public void ResetAllCurve()
        {
            // Called by Start, so every run picks up the current settings and begins at X 0.
            pressureGraph.ResetAllCurve();
            pressureGraph.GraphPane.XAxis.Scale.Min = Properties.Settings.Default.graphXAxisMin;
            pressureGraph.GraphPane.XAxis.Scale.Max = Properties.Settings.Default.graphXAxisMax;
            SetYRange();
        }

        /// <summary>
        /// Saves the curve; a path without extension gets ".txt". The folder is created.
        /// </summary>
        public void SaveGraphDataToFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            // Backslashes are mapped to the platform separator so that only the last path segment
            // is checked for an extension. For example, "res.d\run" becomes "res.d/run.txt" on a
            // system using '/'.
            if (!Path.HasExtension(path.Replace('\\', Path.DirectorySeparatorChar)))
                path += ".txt";
            pressureGraph.SaveResultToFile(path);
        }

        public void SaveGraphToImage(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;
            // Unlike the data save, ".png" is appended whatever the path already ends with.
            pressureGraph.SaveResultToImage(path + ".png");
        }

        public void UpdateLanguage()
        {
            pressureGraph.GraphPane.XAxis.Title.Text = Utils.GetLangText("PressureGraphX");
            // The unit label is taken from the current pressureUnit, so this is re-run after every
            // unit change.
            pressureGraph.GraphPane.YAxis.Title.Text = Utils.GetLangText("PressureGraphY") + " (" + MainForm.Instance.unitTexts[pressureUnit] + ")";
            pressureGraph.Invalidate();
        }

        /// <summary>
        /// The settings give the Y range in mmHg; kPa uses the same range converted.
        /// </summary>
        private void SetYRange()
        {
            double factor = pressureUnit == (int)ParametersDefault.PressureUnit.kPa ? ParametersDefault.MMHG_TO_KPA : 1;
            // Floor and Ceiling keep whole-number bounds after conversion and never make the range
            // narrower than the configured one.
            pressureGraph.GraphPane.YAxis.Scale.Min = Math.Floor(Properties.Settings.Default.graphYAxisMin * factor);
            pressureGraph.GraphPane.YAxis.Scale.Max = Math.Ceiling(Properties.Settings.Default.graphYAxisMax * factor);
            pressureGraph.AxisChange();
            pressureGraph.Invalidate();
        }

        /// <summary>
        /// Runs on the sampling thread: only queues the reading.
        /// </summary>
        private void onPressureChanged(object sender, PressureEventArgs e)
        {
            // Only the append happens under the lock, so the sampling thread is held for as short
            // a time as possible.
            lock (pressureLock)
            {
                if (!collecting)
                    return;
                pressureQueue.Add(e.Pressure);
                // lastPressure is written here rather than in the tick, so LastPressure reflects
                // readings not yet plotted.
                lastPressure = e.Pressure;
            }
        }

        private void onUpdateGraphTimer(object sender, EventArgs e)
        {
            double[] pressures;
            lock (pressureLock)
            {
                if (!collecting)
                    return;
                // The queue is copied and emptied under the lock; plotting then runs on the copy
                // without holding up the sampling thread.
                pressures = pressureQueue.ToArray();
                pressureQueue.Clear();
            }

            bool repaint = false;
            bool low = false;
            foreach (double pressure in pressures)
            {
                // Example: the first reading after Start goes to X 0 s, the second to 0.005 s, and
                // the 201st to 1.0 s.
                pressureGraph.AddPoint(sampleTime / 1000d, pressure);
                sampleTime += readingTime;
                // This check runs during the run too, but it only takes effect once running is
                // false.
                if (pressure < UtilConfig.StopUpdateGraphPressure)
                    low = true;
                // Repaints once every 30 points, i.e. every 150 ms of readings.
                if (++updateGraphCounter % 30 == 0)
                    repaint = true;
            }

            // The whole batch is plotted before stopping, including readings that follow the first
            // low one.
            if (!running && low)
            {
                lock (pressureLock)
                {
                    // Clearing collecting under the lock makes onPressureChanged drop any further
                    // readings, and makes queued ticks return early.
                    collecting = false;
                }
                updateGraphTimer.Stop();
                repaint = true;
            }

            if (repaint)
                pressureGraph.Invalidate();
        }

        private void onExpandClick(object sender, EventArgs e)
        {
            Expanded = !Expanded;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                updateGraphTimer.Stop();
                if (MainForm.Instance != null)
                    MainForm.Instance.PressureChanged -= new EventHandler<PressureEventArgs>(onPressureChanged);
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelResult = new System.Windows.Forms.Panel();
            this.btnExpandResult = new MivoZa.ImageButton();
            this.panelGraph = new System.Windows.Forms.Panel();
            this.panelBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.panelResult);
            this.panelBottom.Controls.Add(this.btnExpandResult);
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 341);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(527, 79);
            this.panelBottom.TabIndex = 1;
            // 
            // panelResult
            // 
            this.panelResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelResult.Location = new System.Drawing.Point(0, 22);
            this.panelResult.Name = "panelResult";
            this.panelResult.Size = new System.Drawing.Size(527, 57);
            this.panelResult.TabIndex = 0;
            // 
            // btnExpandResult
            // 
            this.btnExpandResult.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnExpandResult.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnExpandResult.Location = new System.Drawing.Point(0, 0);
            this.btnExpandResult.Name = "btnExpandResult";
            this.btnExpandResult.NormalImage = global::PrivoTo.Properties.Resources.btnResult_normal;
            this.btnExpandResult.OwnerDraw = false;
            this.btnExpandResult.PressImage = global::PrivoTo.Properties.Resources.btnResult_mouseDown;
            this.btnExpandResult.Size = new System.Drawing.Size(527, 22);
            this.btnExpandResult.TabIndex = 1;
            this.btnExpandResult.Click += new System.EventHandler(this.onExpandClick);
            // 
            // panelGraph
            // 
            this.panelGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGraph.Location = new System.Drawing.Point(0, 0);
            this.panelGraph.Name = "panelGraph";
            this.panelGraph.Size = new System.Drawing.Size(527, 341);
            this.panelGraph.TabIndex = 2;
            // 
            // TestResultBaseControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelGraph);
            this.Controls.Add(this.panelBottom);
            this.Name = "TestResultBaseControl";
            this.Size = new System.Drawing.Size(527, 420);
            this.panelBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
