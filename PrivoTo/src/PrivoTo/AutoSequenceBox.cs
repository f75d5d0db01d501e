/*
 * Shows a vertical list of test items that the user can reorder by dragging a handle on the left
 * edge. Each item is a top-docked panel holding a group box and its test control, with a thin
 * spacer panel below it; two transparent side panels frame the list, and the left one hosts the
 * handle. Item positions live in the group boxes' ListIndex values and in autoListItems, and
 * MainForm.Instance supplies the group box list, the test controls and the per-type expanded
 * heights. Mouse events on the handle choose a drop slot, onPaint draws a line at that slot, and
 * releasing the mouse calls Reorder, which renumbers the items and restacks the panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace PrivoTo {
    public partial class AutoSequenceBox : UserControl {

        /// <summary>
        /// One entry per item, holding its panel, its spacer and its list position; Reorder sorts
        /// it by position.
        /// </summary>
        private List<AutoListItem> autoListItems;

        private int gapUnit = 6;
        /// <summary>
        /// Position of the current item; -1 until an item is added.
        /// </summary>
        public int selectedIndex = -1;
        /// <summary>
        /// Insertion slot from 0 to the item count during a drag; -1 when there is no drop target.
        /// </summary>
        private int movingIndex = -1;

        private Panel gapRightPanel;
        private Panel gapLeftPanel;

        private int marginLeft = 2;
        private int marginTop;
        private int itemHeight = 50;
        private int spacingY = 6;
        private Panel dragger;
        /// <summary>
        /// Set by every add, remove and reorder, and cleared only by ClearEditedFlag.
        /// </summary>
        private bool edited;
        private bool isDraging;
        public AutoSequenceBox() {
            InitializeComponent();
            // DoubleBuffered is protected, so it is set through reflection to cut flicker while
            // the control redraws during a drag.
            GetType().GetProperty("DoubleBuffered", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(this, true, null);
            autoListItems = new List<AutoListItem>();

            gapRightPanel = new Panel();
            gapRightPanel.Size = new Size(gapUnit * 3, UtilConfig.GroupBoxDefaultHeight);
            gapRightPanel.BackColor = Color.Transparent;
            gapRightPanel.Dock = DockStyle.Right;
            gapRightPanel.Tag = -1;

            gapLeftPanel = new Panel();
            gapLeftPanel.Size = new Size(gapUnit * 4, UtilConfig.GroupBoxDefaultHeight);
            gapLeftPanel.BackColor = Color.Transparent;
            gapLeftPanel.Dock = DockStyle.Left;
            gapLeftPanel.Tag = -1;

            Controls.Add(gapLeftPanel);
            Controls.Add(gapRightPanel);

            // Side panels sit at the back of the z-order, so they are docked first and span the
            // full height before the top-docked item panels fill the rest.
            gapLeftPanel.SendToBack();
            gapRightPanel.SendToBack();
        }

        public void ClearEditedFlag() {
            edited = false;
        }
        public bool IsEdited() {
            return edited;
        }
        public void RemoveItem(int index) {
            
            edited = true;
            Controls.Remove(autoListItems[index].main);
            Controls.Remove(autoListItems[index].gep);
            autoListItems.RemoveAt(index);

            if (autoListItems.Count == 0) {
                gapLeftPanel.Controls.Remove(dragger);
                return;
            }

            // Keeps the selection on the same item when an earlier item is removed; removing the
            // selected item moves the selection to the first item.
            if (index < selectedIndex) {
                selectedIndex--;
            } else if (index == selectedIndex) {

                selectedIndex = 0;

            }
            UpdateDragger();
        }
        public void AddItem(MivoZa.CollapsibleGroupBox groupBox, ITestItem item) {

            edited = true;

            AutoListItem tempItem = new AutoListItem();
            UserControl tempControl = item as UserControl;

            groupBox.Dock = DockStyle.Fill;
            groupBox.SendToBack();
            groupBox.Font = new Font("Segoe UI", 9F, FontStyle.Regular);
            groupBox.BackColor = SystemColors.ControlLight;
            groupBox.Click += new EventHandler(onItemClick);
            groupBox.Text = string.Format("{0}. {1}", groupBox.ListIndex + 1, item.GetName());


            tempControl.Font = new Font("Segoe UI", 9F, FontStyle.Regular);
            tempControl.BackColor = SystemColors.ControlLight;

            Panel panel = new Panel();
            panel.Font = new Font("Segoe UI", 9F, FontStyle.Regular);
            panel.Dock = DockStyle.Top;

            // Items fill the width left between the two side panels.
            int width = this.Width - gapLeftPanel.Width - gapRightPanel.Width;
            panel.MaximumSize = new Size(width, MainForm.Instance.collapsibleHeightDefault[item.GetTestType()]);
            panel.MinimumSize = new Size(width, UtilConfig.GroupBoxDefaultHeight);
            // An expanded box gets its per-type height, and a collapsed one gets the default group
            // box height.
            panel.Size = groupBox.Expanded ? panel.MaximumSize : panel.MinimumSize;

            panel.Controls.Add(tempControl);
            panel.Controls.Add(groupBox);

            Panel gepPanel = new Panel();
            gepPanel.Size = new Size(panel.Width, gapUnit);
            gepPanel.BackColor = Color.Transparent;
            gepPanel.Dock = DockStyle.Top;


            tempItem.main = panel;
            tempItem.gep = gepPanel;
            tempItem.index = groupBox.ListIndex;
            autoListItems.Add(tempItem);
            Controls.Add(gepPanel);
            Controls.Add(panel);


            Controls.SetChildIndex(gepPanel, Controls.Count - 2);
            Controls.SetChildIndex(panel, Controls.Count - 1);
            // The newly added item becomes the selection.
            selectedIndex = groupBox.ListIndex;
            // Docking follows reverse z-order, so moving the new panel and then its spacer to the
            // front docks them last, placing the item under the existing ones with the spacer
            // below it.
            panel.BringToFront();
            gepPanel.BringToFront();
            gapLeftPanel.SendToBack();
            gapRightPanel.SendToBack();
            UpdateDragger();
        }
        public void UpdateSeqItems(List<MivoZa.CollapsibleGroupBox> groupBoxs, List<ITestItem> items) {

            // Rebuilds the whole list; groupBoxs and items are matched by index.
            Controls.Clear();
            autoListItems.Clear();
            GC.Collect();

            if (items.Count == 0) {
                Controls.Add(gapLeftPanel);
                Controls.Add(gapRightPanel);
                gapLeftPanel.Controls.Remove(dragger);
                return;
            }

            for (int i = 0; i < items.Count; i++) {
                AddItem(groupBoxs[i], items[i]);
            }


            Controls.Add(gapLeftPanel);
            Controls.Add(gapRightPanel);

            gapLeftPanel.SendToBack();
            gapRightPanel.SendToBack();

            // After the rebuild the selection is always the first item.
            selectedIndex = 0;
            UpdateDragger();
        }

        public void UpdateDragger() {

            int y = 0;
            if (dragger == null) {

                dragger = new Panel();

                dragger.MouseDown += new MouseEventHandler(onMouseDown);
                dragger.MouseMove += new MouseEventHandler(onMouseMove);
                dragger.MouseUp += new MouseEventHandler(onMouseUp);
                dragger.MouseLeave += new EventHandler(onMouseLeave);

                dragger.BackColor = Color.FromArgb(0, 104, 162);

                dragger.Size = new Size(gapUnit * 2 + 2, UtilConfig.GroupBoxDefaultHeight);
                gapLeftPanel.Controls.Add(dragger);
            }

            // Each collapsed row takes 56 pixels (50 high plus a 6-pixel gap); during a drag the
            // handle follows the drop slot instead of the selection.
            y = selectedIndex * (itemHeight + gapUnit);
            if (isDraging) {
                y = movingIndex * (itemHeight + gapUnit);
            }

            foreach (MivoZa.CollapsibleGroupBox item in MainForm.Instance.CollapsibleGroupControls) {
                int index = item.ListIndex;
                // Each expanded item above the target adds its extra height; for example, with the
                // selection at 2 and item 0 expanded to 150, y is 112 plus 100, which is 212.
                if (item.Expanded && index < (isDraging ? movingIndex : selectedIndex)) {
                    y += MainForm.Instance.collapsibleHeightDefault[MainForm.Instance.MyContorls[index].GetTestType()] - itemHeight;
                }
            }

            dragger.Location = new Point(gapUnit, y);
            if (!gapLeftPanel.Controls.Contains(dragger)) {
                gapLeftPanel.Controls.Add(dragger);
            }
        }
        private void Reorder() {

            // Marshals the call onto the UI thread when it comes from elsewhere.
            if (InvokeRequired) {
                Invoke(new MethodInvoker(Reorder));
                return;
            }

            edited = true;
            // Hide scroll bars before doing reorder
            HorizontalScroll.Maximum = 0;
            AutoScroll = false;
            int index = 0;
            bool moveUp = false;
            // Moving up means the drop position is above the current selection.
            if (selectedIndex > movingIndex) {
                moveUp = true;
            }

            int items = MainForm.Instance.CollapsibleGroupControls.Count;
            foreach (MivoZa.CollapsibleGroupBox groupBox in MainForm.Instance.CollapsibleGroupControls) {
               
                if (groupBox.ListIndex == selectedIndex) {
                    groupBox.ListIndex = movingIndex;
                } else {
                    // The loop takes each box's list position from the counter, so it relies on
                    // ListIndex matching that position on entry. Moving item 0 to 2 shifts items 1
                    // and 2 up to 0 and 1, and moving up shifts the items in between down by one.
                    if (!moveUp && index <= movingIndex && groupBox.ListIndex > selectedIndex) {
                        groupBox.ListIndex = (index - 1);
                    } else if(moveUp && index >= movingIndex && groupBox.ListIndex < selectedIndex) {
                        groupBox.ListIndex = (index + 1);
                    }
                }
               
                groupBox.Text = string.Format("{0}. {1}", groupBox.ListIndex + 1, MainForm.Instance.MyContorls[index].GetName());
                autoListItems[index].index = groupBox.ListIndex;

                index++;
            }
            AutoScroll = true;

            MainForm.Instance.ReorderContols();
            autoListItems = autoListItems.OrderBy(p => p.index).ToList();
          
            foreach (AutoListItem panelItem in autoListItems) {
                // Lower positions get higher child indexes, so they are docked first and appear
                // higher; with 3 items, position 0 puts the panel at 5 and the spacer at 4, and
                // position 2 puts them at 1 and 0.
                int i = (items - panelItem.index) * 2;
                Controls.SetChildIndex(panelItem.main, i - 1);
                Controls.SetChildIndex(panelItem.gep, i - 2);
              
            }

            // The side panels go back to the rear so they still dock before the items.
            gapLeftPanel.SendToBack();
            gapRightPanel.SendToBack();
            UpdateDragger();

            Invalidate();

        }

      
        // Paint indicator between gui elements
        private void onPaint(object sender, PaintEventArgs e) {

            // Nothing is drawn without items or a selection.
            if (autoListItems.Count == 0 || selectedIndex < 0) {
                return;
            }
            if (movingIndex != -1)
            {
                // Draws a 2-pixel line just above the drop slot, shifted by the scroll offset so
                // it stays aligned with the scrolled items.
                Rectangle rectangle = new Rectangle(marginLeft, marginTop + (spacingY + itemHeight) * movingIndex, Width, itemHeight);
                rectangle.X = 0;
                rectangle.Y -= 2;
                rectangle.Width = ClientSize.Width;
                rectangle.Height = 2;
                if (VerticalScroll.Visible) {
                    rectangle.Offset(0, -VerticalScroll.Value);
                }
                e.Graphics.FillRectangle(new SolidBrush(Color.Black), rectangle);
            }
        }
        // On item onClick event
        private void onItemClick(object sender, EventArgs e) {
            int index = ((MivoZa.CollapsibleGroupBox)sender).ListIndex;
            selectedIndex = index;
            UpdateDragger();
        }

        // Event when item started to drag
        private void onMouseDown(object sender, MouseEventArgs e) {
            isDraging = true;
            // Collapses the selected item before the drop slot is computed.
            MainForm.Instance.CollapsibleGroupControls[selectedIndex].Expanded = false;
            onMouseMove(sender, e);
        }

        // Show indicator of where to drop dragged item
        private void onMouseMove(object sender, MouseEventArgs e) {
            if (MainForm.Instance.MyContorls.Count == 0) {
                return;
            }

            Panel sendPan = sender as Panel;

            Cursor = Cursors.NoMoveVert;
            if (e.Button != MouseButtons.Left) {
                return;
            }

            // Converts the pointer's height in the control into a slot: y 90 gives 90 / 56 = 1
            // with remainder 34, which is past half a row (25), so the slot becomes 2.
            movingIndex = ((e.Y + sendPan.Location.Y) - marginTop) / (itemHeight + spacingY);

            if (((e.Y + sendPan.Location.Y) - marginTop) % (itemHeight + spacingY) > itemHeight / 2) {
                movingIndex++;
            }
            movingIndex = Math.Max(movingIndex, 0);

            // Dropping directly above or below the selected item would leave the order unchanged,
            // so these slots give no drop target.
            if (movingIndex == selectedIndex || movingIndex == selectedIndex + 1) {
                movingIndex = -1;
            }
            // Caps the slot at the item count, the slot after the last item; -1 is unaffected.
            movingIndex = Math.Min(movingIndex, MainForm.Instance.MyContorls.Count);
            Invalidate();
        }

        // Done dragging move item to new place
        private void onMouseUp(object sender, MouseEventArgs e) {
            if (movingIndex != -1) {
                // A slot below the selection moves down by one because the item leaves its old
                // place; with selection 1 and slot 3, the item ends at position 2.
                if (movingIndex > selectedIndex) {
                    movingIndex--;
                }

                Reorder();
                // Set after Reorder, which still needs the old selection to compute the shifts.
                selectedIndex = movingIndex;
                movingIndex = -1;
            }

            isDraging = false;
        }

        private void onMouseLeave(object sender, EventArgs e) {
            Cursor = Cursors.Default;
        }
    }
    public class AutoListItem {
        public Panel main;
        /// <summary>
        /// Spacer panel placed below the item panel.
        /// </summary>
        public Panel gep;
        /// <summary>
        /// The item's list position, kept in step with its group box's ListIndex.
        /// </summary>
        public int index;
    }
}
