/*
 * Shows a pressure graph above a collapsible results strip, as a base control whose subclasses
 * supply the result view and react to graph cursor moves. The constructor builds the graph from
 * the saved axis limits and sampling time and docks it to fill the upper panel. The strip's button
 * toggles Expanded, switching the bottom panel between the height set through
 * SetExpandResultHeight and the button's own height.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace PrivoTo
{
    public class ITestResult : UserControl
    {
        private PressureGraph pressureGraph;
        /// <summary>
        /// Bottom panel height used when expanded; it stays 0 until SetExpandResultHeight is
        /// called.
        /// </summary>
        private int expandHeight;
        private bool isExpanded;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelBottom;
        private System.Windows.Forms.Panel panelGraph;
        private System.Windows.Forms.Panel panelAll;
        private System.Windows.Forms.Panel panelResult;
        private System.Windows.Forms.Button btnExpandResult;

        public PressureGraph graph {  get { return this.pressureGraph; } }

        public ITestResult()
        {
            InitializeComponent();
            pressureGraph = new PressureGraph (Properties.Settings.Default.graphXAxisMin, Properties.Settings.Default.graphXAxisMax, Properties.Settings.Default.graphYAxisMin, Properties.Settings.Default.graphYAxisMax);
            panelGraph.Controls.Add(pressureGraph);
            pressureGraph.Dock = DockStyle.Fill;
            pressureGraph.BorderStyle = BorderStyle.None;
            // Cursor changes go to the virtual handler below, which does nothing here, so
            // subclasses override it to show cursor values.
            pressureGraph.PressureCursorDataChanged += new EventHandler<PressureCursorDataArg>(onPressureGraphCursorDataChanged);
            pressureGraph.SamplingTime = UtilConfig.PressureSamplingTime;
        }
        public void SetPanelResultControl(Control control)
        {
            // Clearing first keeps at most one result control in the panel.
            panelResult.Controls.Clear();
            panelResult.Controls.Add(control);
        }

        public bool Expanded
        {
            get { return this.isExpanded; }
            set 
            {
                // Returning early on an unchanged value skips a needless resize and repaint.
                if (this.isExpanded == value)
                    return;

                this.isExpanded = value;
                if (this.isExpanded)
                    this.panelBottom.Height = this.expandHeight;
                else
                    this.panelBottom.Height = this.btnExpandResult.Height;
                this.Invalidate();
            }
        }
        public void SetExpandResultHeight(int height)
        {
            // The new height only takes effect on the next change of Expanded; it does not resize
            // the panel now.
            this.expandHeight = height;
            if (height == -1)
                this.panelBottom.Visible = false;
        }
        public virtual void onPressureGraphCursorDataChanged(object sender, PressureCursorDataArg e)
        {
        }
        private void onExpandClick(object sender, EventArgs e)
        {
            this.Expanded = !this.Expanded;
        }
        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelBottom = new System.Windows.Forms.Panel();
            this.panelGraph = new System.Windows.Forms.Panel();
            this.panelAll = new System.Windows.Forms.Panel();
            this.panelResult = new System.Windows.Forms.Panel();
            this.btnExpandResult = new System.Windows.Forms.Button();
            this.panelBottom.SuspendLayout();
            this.panelAll.SuspendLayout();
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
            // panelGraph
            // 
            this.panelGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGraph.Location = new System.Drawing.Point(0, 0);
            this.panelGraph.Name = "panelGraph";
            this.panelGraph.Size = new System.Drawing.Size(527, 341);
            this.panelGraph.TabIndex = 2;
            // 
            // panelAll
            // 
            this.panelAll.Controls.Add(this.panelGraph);
            this.panelAll.Controls.Add(this.panelBottom);
            this.panelAll.Location = new System.Drawing.Point(4, 5);
            this.panelAll.Name = "panelAll";
            this.panelAll.Size = new System.Drawing.Size(527, 420);
            this.panelAll.TabIndex = 3;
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
            this.btnExpandResult.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnExpandResult.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnExpandResult.Location = new System.Drawing.Point(0, 0);
            this.btnExpandResult.Name = "btnExpandResult";
            this.btnExpandResult.Size = new System.Drawing.Size(527, 22);
            this.btnExpandResult.TabIndex = 1;
            this.btnExpandResult.Text = "button1";
            this.btnExpandResult.UseVisualStyleBackColor = true;
            this.btnExpandResult.Click += new System.EventHandler(this.onExpandClick);
            // 
            // ITestResult
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelAll);
            this.Name = "ITestResult";
            this.Size = new System.Drawing.Size(557, 426);
            this.panelBottom.ResumeLayout(false);
            this.panelAll.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion

    }
}
