using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using ZedGraph;

namespace PrivoTo
{
    /// <summary>
    /// Pressure-over-time graph. Curve 0 holds the pressure; AddPoint appends to it. While
    /// Updating, the X range follows the newest point and zoom, pan and cursors are off; otherwise
    /// the cursors and the draggable axes are live.
    /// Files use the MivoZa waveform format that WaveformDatabaseMivoZa reads: sample rate (Hz),
    /// sample count, channel count (1), channel name, then one value per line.
    /// </summary>
    public class PressureGraph : MivoZa.CursorGraph
    {
        private double xAxisMin;
        private double xAxisMax;
        private double yAxisMin;
        private double yAxisMax;
        private bool updating;
        private MivoZa.ZedGraphDraggableAxis draggableAxis;

        public event EventHandler<PressureCursorDataArg> PressureCursorDataChanged;

        public PressureGraph(double xAxisMin, double xAxisMax, double yAxisMin, double yAxisMax)
        {
            this.xAxisMin = xAxisMin;
            this.xAxisMax = xAxisMax;
            this.yAxisMin = yAxisMin;
            this.yAxisMax = yAxisMax;
            SamplingTime = UtilConfig.PressureSamplingTime;

            GraphPane.Title.IsVisible = false;
            GraphPane.Legend.IsVisible = false;
            GraphPane.XAxis.MajorGrid.IsVisible = true;
            GraphPane.YAxis.MajorGrid.IsVisible = true;
            LineItem curve = GraphPane.AddCurve("", new PointPairList(), Color.Blue, SymbolType.None);
            curve.Line.IsAntiAlias = true;

            // Panning stays within the time axis from 0 and non-negative pressures upwards.
            draggableAxis = new MivoZa.ZedGraphDraggableAxis(this, (int)Math.Min(0, xAxisMin), int.MaxValue, (int)Math.Min(0, yAxisMin), int.MaxValue);
            ReturnToZero();
        }

        /// <summary>
        /// Update period in milliseconds; the sample rate written to a file when the curve has too
        /// few points to measure its own spacing.
        /// </summary>
        public int SamplingTime { get; set; }

        public bool Updating
        {
            get { return updating; }
            set
            {
                updating = value;
                IsEnableHZoom = IsEnableVZoom = IsEnableHPan = !value;
                XCursorEnabled = YCursorEnabled = !value;
                if (value)
                {
                    ResetCursorStatus();
                    draggableAxis.ResetStatus();
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Appends to curve 0. Neither repaints nor rescales; while Updating, the X range moves on
        /// when x passes its end.
        /// </summary>
        public void AddPoint(double x, double y)
        {
            IPointListEdit list = GraphPane.CurveList[0].Points as IPointListEdit;
            if (list == null)
                return;
            list.Add(x, y);

            Scale scale = GraphPane.XAxis.Scale;
            if (updating && x > scale.Max)
            {
                double span = scale.Max - scale.Min;
                scale.Max = x;
                scale.Min = x - span;
            }
        }

        /// <summary>
        /// Empties every curve; the curves and the graph objects stay.
        /// </summary>
        public void ResetAllCurve()
        {
            foreach (CurveItem curve in GraphPane.CurveList)
            {
                IPointListEdit list = curve.Points as IPointListEdit;
                if (list != null)
                    list.Clear();
            }
            Invalidate();
        }

        /// <summary>
        /// Restores the ranges given to the constructor.
        /// </summary>
        public void ReturnToZero()
        {
            GraphPane.XAxis.Scale.Min = xAxisMin;
            GraphPane.XAxis.Scale.Max = xAxisMax;
            GraphPane.YAxis.Scale.Min = yAxisMin;
            GraphPane.YAxis.Scale.Max = yAxisMax;
            AxisChange();
            Invalidate();
        }

        public void SaveResultToImage(string path)
        {
            try
            {
                path = LocalPath(path);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (Image image = GraphPane.GetImage())
                    image.Save(path, ImageFormat.Png);
            }
            catch (Exception ex)
            {
                Program.ShowMessageBox(null, string.Format("Error: save file failed ({0})", ex.Message), "Save File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes curve 0 in the MivoZa format. The rate comes from the spacing of the points,
        /// which are evenly spaced in time.
        /// </summary>
        public void SaveResultToFile(string path)
        {
            IPointList points = GraphPane.CurveList[0].Points;
            int count = points.Count;
            double rate = SamplingTime > 0 ? 1000.0 / SamplingTime : 0;
            if (count > 1 && points[count - 1].X > points[0].X)
                rate = Math.Round((count - 1) / (points[count - 1].X - points[0].X), 3);

            try
            {
                path = LocalPath(path);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (StreamWriter file = new StreamWriter(path))
                {
                    // Numbers use the current culture, as WaveformDatabaseMivoZa parses them.
                    file.WriteLine(rate);
                    file.WriteLine(count);
                    file.WriteLine(1);
                    file.WriteLine("Pressure(" + MainForm.Instance.unitTexts[MainForm.Instance.CurrentPressureUnit] + ")");
                    for (int i = 0; i < count; i++)
                        file.WriteLine(string.Format("{0:0.#####}", points[i].Y));
                }
            }
            catch (Exception ex)
            {
                Program.ShowMessageBox(null, string.Format("Error: save file failed ({0})", ex.Message), "Save File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads channel 0 of a MivoZa-format file into curve 0, one point per 1/rate seconds from
        /// 0. False, with the curve unchanged, when the file cannot be read.
        /// </summary>
        public bool LoadFromFile(string path)
        {
            try
            {
                MivoZa.WaveformDatabaseMivoZa database = new MivoZa.WaveformDatabaseMivoZa();
                if (string.IsNullOrEmpty(path) || !database.LoadFile(LocalPath(path)))
                    return false;

                double[] values = database.Signal[0];
                double rate = database.SampleRate > 0 ? database.SampleRate : 1000.0 / SamplingTime;
                PointPairList list = new PointPairList();
                for (int i = 0; i < values.Length; i++)
                    list.Add(i / rate, values[i]);
                GraphPane.CurveList[0].Points = list;
                Invalidate();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override void OnCursorChanged(int index)
        {
            base.OnCursorChanged(index);
            if (PressureCursorDataChanged == null || index >= Y2StartIndex)
                return;

            if (index < YStartIndex)
            {
                double x = GetXCursor(index - XStartIndex).Position;
                PressureCursorDataChanged(this, new PressureCursorDataArg(true, x, PressureAt(x)));
            }
            else
            {
                PressureCursorDataChanged(this, new PressureCursorDataArg(false, 0, GetYCursor(index - YStartIndex).Position));
            }
        }

        /// <summary>
        /// Pressure of curve 0's point nearest to time x (points are in time order).
        /// </summary>
        private double PressureAt(double x)
        {
            IPointList points = GraphPane.CurveList[0].Points;
            if (points.Count == 0)
                return 0;
            int low = 0;
            int high = points.Count - 1;
            while (low < high)
            {
                int mid = (low + high) / 2;
                if (points[mid].X < x)
                    low = mid + 1;
                else
                    high = mid;
            }
            if (low > 0 && x - points[low - 1].X < points[low].X - x)
                low--;
            return points[low].Y;
        }

        /// <summary>
        /// Callers build paths with '\'; on other systems that is not a separator.
        /// </summary>
        private static string LocalPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
