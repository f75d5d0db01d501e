/*
 * Hosts a pressure chart window. The constructor builds a PressureGraph from the saved axis limits
 * and titles its axes from language texts. It overlays two text objects for a live reading and its
 * unit, then docks the graph to fill the form. The other methods mostly forward to that graph,
 * adding a point cap, point export into arrays and text updates. The static Instance points at the
 * most recently constructed form until that form starts closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PrivoTo.Properties;
using ZedGraph;
using Math = System.Math;
using Timer = System.Threading.Timer;

namespace PrivoTo
{
    public class AssistantGraphForm : Form
    {
        /// <summary>
        /// Large live-reading overlay whose text SetPressureText replaces; unitTextObj sits
        /// slightly lower and further right, both aligned by their top-right corner.
        /// </summary>
        private TextObj presssureTextObj;
        private TextObj unitTextObj;

        protected PressureGraph graph;

        /// <summary>
        /// Set by every constructor call and cleared in onFormClosing. A new form therefore
        /// replaces an earlier one, and Instance is null once the latest form begins closing.
        /// </summary>
        static AssistantGraphForm graphForm;
        public static AssistantGraphForm Instance => graphForm;

        private IContainer components;

        /// <summary>
        /// Constructor
        /// </summary>
        public AssistantGraphForm()
        {
            graphForm = this;
            InitializeComponent();
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;

            graph = new PressureGraph(Settings.Default.graphXAxisMin, Settings.Default.graphXAxisMax, Settings.Default.graphYAxisMin, Settings.Default.graphYAxisMax);
            graph.GraphPane.XAxis.Title.IsVisible = true;
            graph.GraphPane.YAxis.Title.IsVisible = true;
            graph.GraphPane.XAxis.Title.Text = Utils.GetLangText("PressureGraphX");
            graph.GraphPane.YAxis.Title.Text = Utils.GetLangText("PressureGraphY") + " (" + MainForm.Instance.unitTexts[0] + ")";
            graph.GraphPane.Title.IsVisible = false;
            GraphPane pane = graph.GraphPane;

            // The position is a fraction of the chart rectangle (CoordinateFrame is set below).
            // With right/top alignment, (0.1, 0.03) puts the text's top-right corner 10% across
            // and 3% down, so it keeps its place as the window resizes.
            presssureTextObj = new TextObj("0.0", 0.1, 0.03);
            presssureTextObj.FontSpec.Size = 20;
            presssureTextObj.FontSpec.Family = "Microsoft Sans Serif";
            presssureTextObj.FontSpec.Border.IsVisible = false;
            presssureTextObj.FontSpec.Fill.IsVisible = false;
            presssureTextObj.Location.CoordinateFrame = CoordType.ChartFraction;
            presssureTextObj.Location.AlignH = AlignH.Right;
            presssureTextObj.Location.AlignV = AlignV.Top;
            pane.GraphObjList.Add(presssureTextObj);

            unitTextObj = new TextObj("mmHg", 0.12, 0.09);
            unitTextObj.FontSpec.Size = 9;
            unitTextObj.FontSpec.Family = "Segoe UI";
            unitTextObj.FontSpec.Border.IsVisible = false;
            unitTextObj.FontSpec.Fill.IsVisible = false;
            unitTextObj.Location.CoordinateFrame = CoordType.ChartFraction;
            unitTextObj.Location.AlignH = AlignH.Right;
            unitTextObj.Location.AlignV = AlignV.Top;
            pane.GraphObjList.Add(unitTextObj);

            // Recomputes the axis scales and requests a repaint once the pane and overlays are
            // configured, before the graph is docked into the form.
            graph.AxisChange();
            graph.Invalidate();
            Controls.Add(graph);
            graph.Dock = DockStyle.Fill;
            graph.BorderStyle = BorderStyle.None;
            graph.SamplingTime = UtilConfig.PressureSamplingTime;
        }

        /// <summary>
        /// Adds through the graph, then bounds the first curve. Once that curve holds 720000 or
        /// more points, the point at index 0 is removed. Each call drops at most one point, so a
        /// curve that reaches 720000 goes back to 719999.
        /// </summary>
        public void AddPoint(double x, double y)
        {
            graph.AddPoint(x, y);
            int maxPointCount = 720000;
            // Points may be null, so the count is read only when a list exists.
            if(graph.GraphPane.CurveList[0].Points != null && graph.GraphPane.CurveList[0].Points.Count >= maxPointCount)
            {
                graph.GraphPane.CurveList[0].RemovePoint(0);
            }
        }

        public void GraphInvalidate()
        {
            graph.Invalidate();
        }

        /// <summary>
        /// Clears the curves like ClearCurve and additionally calls ReturnToZero on the graph.
        /// </summary>
        public void ResetAllCurve()
        {
            graph.ResetAllCurve();
            graph.ReturnToZero();
        }

        public void ClearCurve()
        {
            graph.ResetAllCurve();
        }

        public void SaveGraphToImage(string filePath)
        {
            graph.SaveResultToImage(filePath);
        }

        public void SaveGraphDataToFile(string filePath)
        {
            graph.SaveResultToFile(filePath);
        }

        public bool LoadGraphDataFromFile(string filePath)
        {
            return graph.LoadFromFile(filePath);
        }

        /// <summary>
        /// Returns -1 when there is no pane. A curveIndex outside CurveList is not checked, so the
        /// list indexer throws.
        /// </summary>
        public int GetCurvePointsCount(int curveIndex)
        {
            if (graph.GraphPane == null)
                return -1;
            return graph.GraphPane.CurveList[curveIndex].Points.Count;
        }

        /// <summary>
        /// Copies X and Y of each point into two new arrays of equal length. On a -1 count the
        /// caller's arrays are left as they were, so callers cannot assume they were replaced.
        /// </summary>
        public void GetCurvePoints(int curveIndex, ref double[] outDataX, ref double[] outDataY)
        {
            int pointCount = GetCurvePointsCount(curveIndex);
            if (pointCount < 0)
                return;

            outDataX = new double[pointCount];
            outDataY = new double[pointCount];
            for(int i = 0; i < pointCount; i++)
            {
                outDataX[i] = graph.GraphPane.CurveList[curveIndex].Points[i].X;
                outDataY[i] = graph.GraphPane.CurveList[curveIndex].Points[i].Y;
            }
        }

        public void UpdateLanguage()
        {
            graph.GraphPane.XAxis.Title.Text = Utils.GetLangText("PressureGraphX");
            graph.GraphPane.YAxis.Title.Text = Utils.GetLangText("PressureGraphY") + " (" + MainForm.Instance.unitTexts[0] + ")";
        }

        /// <summary>
        /// Invalidate repaints the graph so the new overlay text becomes visible.
        /// </summary>
        public void SetPressureText(string text)
        {
            presssureTextObj.Text = text;
            graph.Invalidate();
        }

        public void SetUpdating(bool update)
        {
            graph.Updating = update;
        }

        /// <summary>
        /// Clears the static reference as soon as closing begins, before the form is disposed.
        /// </summary>
        private void onFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            graphForm = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AssistantGraphForm));
            this.SuspendLayout();
            // 
            // AssistantGraphForm
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(784, 441);
            this.Font = new Font("Segoe UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(3, 4, 3, 4);
            this.MinimumSize = new Size(650, 480);
            this.Name = "AssistantGraphForm";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "Pressure Graph";
            this.FormClosing += new FormClosingEventHandler(this.onFormClosing);
            this.ResumeLayout(false);
        }
    }
}
