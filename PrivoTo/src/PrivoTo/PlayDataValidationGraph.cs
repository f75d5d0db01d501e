/*
 * Plots live pressure readings as a growing curve and fits or fixes the axes of curves already on
 * the graph. Readings from the main form's PressureChanged event are queued under a lock, possibly
 * from another thread. A periodic timer drains the queue, and each reading becomes one point
 * spaced 5 ms apart on a time axis in seconds. StartTimer clears the queue and starts the timer;
 * StopTimer stops it and resets the time counter, so the next run restarts at zero.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;

namespace PrivoTo {
    /// <summary>
    /// This control shows Pressure Chart
    /// </summary>
    public class PlayDataValidationGraph : PressureGraph {

        /// <summary>
        /// Read only in the constructor as the timer period, so changing it later does not affect
        /// graphs already built. The per-sample time step in onPressureTimer is a fixed 5 and does
        /// not follow this value.
        /// </summary>
        public static int PressureUpdateTime = 5;

        private Multimedia.Timer updataGraphTimer;
        private int samplingTime;
        /// <summary>
        /// Last plotted point, with X in seconds and Y as the pressure value.
        /// </summary>
        private PointF LastPoint;
        private int updateGraphCounter;
        /// <summary>
        /// Gates drawing in onPressureTimer; ticks that arrive while it is false do nothing, and
        /// queued readings stay queued.
        /// </summary>
        private bool updateGraph;

        private Object thePressureLock = new Object();
        /// <summary>
        /// Queue of readings shared by the event handler and the timer tick; only touch it inside
        /// thePressureLock.
        /// </summary>
        private System.Collections.ArrayList pressureArray = new System.Collections.ArrayList();

        /// <summary>
        /// Constructor
        /// </summary>
        public PlayDataValidationGraph(int XAxisMin, int XAxisMax, int YAxisMin, int YAxisMax)
            : base(XAxisMin, XAxisMax, YAxisMin, YAxisMax) {

            InitializeComponent();   // Required for Windows Form Designer support

            this.GraphPane.XAxis.Title.IsVisible = true;
            this.GraphPane.YAxis.Title.IsVisible = true;

            this.GraphPane.XAxis.Title.Text = Utils.GetLangText("PressureGraphX");
            this.GraphPane.YAxis.Title.Text = Utils.GetLangText("PressureGraphY") + " (" + MainForm.Instance.unitTexts[0] + ")";
            this.GraphPane.Title.IsVisible = false;

            // Unsubscribed in Dispose; without that, the main form would keep this control alive
            // and keep feeding it.
            MainForm.Instance.PressureChanged += new System.EventHandler<PressureEventArgs>(onPressureChangedEvent);

            updataGraphTimer = new Multimedia.Timer();
            updataGraphTimer.Resolution = 10;
            updataGraphTimer.Period = PlayDataValidationGraph.PressureUpdateTime;
            updataGraphTimer.Mode = Multimedia.TimerMode.Periodic;
            updataGraphTimer.Tick += new EventHandler(onPressureTimer);
            // Tick is raised through this control, so onPressureTimer can touch the graph pane
            // like other UI code.
            updataGraphTimer.SynchronizingObject = this;

            AxisChange();
            this.Invalidate();
        }

        private bool Running { get; set; }

        /// <summary>
        /// Graphical display of time
        /// </summary>
        public void StartTimer() {
            Running = true;
            updateGraph = true;
            lock (thePressureLock) {
                pressureArray.Clear();
            }
            updataGraphTimer.Start();
        }

        /// <summary>
        /// Graphical display of time stop
        /// </summary>
        public void StopTimer() {
            samplingTime = 0;
            Running = false;
            updateGraph = false;
            MainForm.Instance.Finished = true;
            updataGraphTimer.Stop();
        }

        public bool LoadGraphDataFromFile(string filePath) {
            return LoadFromFile(filePath);
        }

        /// <summary>
        /// Returns -1 when there is no pane. An index outside CurveList still throws.
        /// </summary>
        public int GetCurvePointsCount(int curveIndex) {
            if (GraphPane == null) {
                return -1;
            }

            CurveItem curve1 = this.GraphPane.CurveList[curveIndex];
            return curve1.Points.Count;
        }

        /// <summary>
        /// When the count is -1, both output arrays are left as the caller passed them.
        /// </summary>
        public void GetCurvePoints(int curveIndex, ref Double[] outDataX, ref Double[] outDataY) {
            int pointsLen = GetCurvePointsCount(curveIndex);
            if (pointsLen < 0) {
                return;
            }

            outDataX = new Double[pointsLen];
            outDataY = new Double[pointsLen];
            CurveItem curve1 = this.GraphPane.CurveList[curveIndex];
            for (int i = 0; i < pointsLen; i++) {
                outDataX[i] = curve1.Points[i].X;
                outDataY[i] = curve1.Points[i].Y;
            }
        }

        public void UpdateLanguage() {
            this.GraphPane.XAxis.Title.Text = Utils.GetLangText("PressureGraphX");
            this.GraphPane.YAxis.Title.Text = Utils.GetLangText("PressureGraphY") + " (" + MainForm.Instance.unitTexts[0] + ")";
        }

        /// <summary>
        /// Returns 0 for an empty list rather than throwing, so an empty curve yields an axis
        /// maximum of 0 + margin.
        /// </summary>
        static double FindMaxX(IPointList list) {
            if (list.Count == 0) {
                return 0;
            }

            double max = list[0].X;
            for (int i = 0; i < list.Count; i++) {
                if (list[i].X > max) {
                    max = list[i].X;
                }
            }
            return max;
        }

        static double FindMaxY(IPointList list) {
            if (list.Count == 0) {
                return 0;
            }

            double max = list[0].Y;
            for (int i = 0; i < list.Count; i++) {
                if (list[i].Y > max) {
                    max = list[i].Y;
                }
            }
            return max;
        }

        /// <summary>
        /// Uses the first curve's size to pick a strategy. Under 1000 points, it switches to the
        /// last curve and uses its largest X. Otherwise it assumes 5 ms per point, so 4000 points
        /// gives 4000 × 0.005 + 10 = 30. The Y maximum comes from the curve chosen here. The scales
        /// change without AxisChange or Invalidate, so callers must redraw.
        /// </summary>
        public void FitAxisToGraph() {
            if (this.GraphPane.CurveList.Count == 0) {
                return;
            }

            this.GraphPane.XAxis.Scale.Min = 0;
            int curveIndex = 0;
            if (this.GraphPane.CurveList[curveIndex].Points.Count < 1000) {
                curveIndex = this.GraphPane.CurveList.Count - 1;
                this.GraphPane.XAxis.Scale.Max = FindMaxX(this.GraphPane.CurveList[curveIndex].Points) + 10;
            } else {
                this.GraphPane.XAxis.Scale.Max = this.GraphPane.CurveList[curveIndex].Points.Count * 0.005 + 10;
            }

            this.GraphPane.YAxis.Scale.Max = FindMaxY(this.GraphPane.CurveList[curveIndex].Points) + 20;
            this.GraphPane.YAxis.Scale.MajorStepAuto = true;
            this.GraphPane.YAxis.Scale.MinorStepAuto = true;
        }

        /// <summary>
        /// Unlike FitAxisToGraph, this recalculates the axes and repaints itself.
        /// </summary>
        public void SetAxisRange(int xMax, int yMax) {
            this.GraphPane.XAxis.Scale.Min = 0;
            this.GraphPane.XAxis.Scale.Max = xMax;

            this.GraphPane.YAxis.Scale.Min = 0;
            this.GraphPane.YAxis.Scale.Max = yMax;

            AxisChange();
            Invalidate();
        }

        #region "Paint Events"
        private void onPressureChangedEvent(Object sender, PressureEventArgs e) {
            lock (thePressureLock) {
                pressureArray.Add(e.Pressure);
            }
        }

        /// <summary>
        /// Swaps the queue out under the lock and plots outside it, so the event handler is blocked
        /// only for the copy. Each queued item must be a boxed double, or ToArray throws.
        /// </summary>
        private void onPressureTimer(Object sender, EventArgs e) {
            if (updateGraph) {
                bool belowStopPressure = false;
                bool repaint = false;

                double[] pressures;
                lock (thePressureLock) {
                    pressures = (double[])pressureArray.ToArray(typeof(double));
                    pressureArray.Clear();
                }

                foreach (double pressure in pressures) {
                    LastPoint = new PointF((float)(samplingTime / 1000d), (float)(pressure));
                    AddPoint(LastPoint.X, LastPoint.Y);
                    if (pressure < UtilConfig.StopUpdateGraphPressure) {
                        belowStopPressure = true;
                    }
                    // Advances the time axis by 5 ms per reading, no matter when the reading
                    // arrived; X is samplingTime / 1000, so the 200th reading sits at 0.995 s.
                    samplingTime += 5;

                    updateGraphCounter++;
                    // Repaints once per 30 readings rather than on every tick, to limit redraw
                    // cost.
                    if ((updateGraphCounter % 30) == 0) {
                        repaint = true;
                    }
                }

                // After the run has stopped, a reading below the configured stop pressure ends
                // drawing and forces one final repaint.
                if (Running == false && belowStopPressure) {
                    updateGraph = false;
                    repaint = true;
                }

                if (repaint) {
                    this.Invalidate();
                }
            }
        }
        #endregion

        #region "Private"

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // A new delegate for the same method on the same instance compares equal, so this
                // removes the handler added in the constructor.
                MainForm.Instance.PressureChanged -= new System.EventHandler<PressureEventArgs>(onPressureChangedEvent);
                updataGraphTimer.Stop();
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        private IContainer components;
        #endregion
    }
}
