/*
 * Shows one result row per mode and an editable play zone grid whose rows are stored per mode in
 * playZoneData, indexed by result row. Between StartTest and StopTest a 100 ms timer samples
 * MainForm.Instance.Pressure, and StopTest turns the samples into three times and a verdict, then
 * stores the graph curve and grid text in the selected play zone entry. Selection changes in
 * either grid save the shown rows or curve into playZoneData and rebuild the grid from it. Those
 * grid handlers are attached only inside LoadPlayZoneTable, which LoadTestResult calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using PrivoTo;

namespace MivoZa {
	public partial class TestSettingViewer_YY_9706_230_2_30_201_12_1_105 : UserControl, ITestSettingViewer {
		/// <summary>
		/// Number of modes; playZoneData holds one list per mode, and the list index equals the row
		/// index in dataGridView, 0 or 1.
		/// </summary>
		private const int TABLE_COUNT = 2;

		/// <summary>
		/// Cell indices shared by TableData.colValue and the play zone grid columns;
		/// PLAY_ZONE_COL_LEN sizes each new TableData to these three values.
		/// </summary>
		private const int TEST_NAME = 0;
		private const int CONDITION = 1;
		private const int OBSERVED_RESULT = 2;
		private const int PLAY_ZONE_COL_LEN = 3;

		// Local Variables
		private int currentTableIndex = 0;
		/// <summary>
		/// Mode whose rows were last loaded into the play zone grid; a difference from
		/// currentTableIndex marks a mode switch in onDataGridViewSelectionChanged and EndEdit.
		/// </summary>
		private int previousTableIndex = 0;
		/// <summary>
		/// Play zone row selected before the latest selection change, so its curve is saved to that
		/// row before the new row's curve is shown.
		/// </summary>
		private int prePlayZoneRowIndex = 0;
		/// <summary>
		/// True between StartTest and StopTest; while set, the grid and graph reloads in the
		/// handlers are skipped.
		/// </summary>
		private bool running = false;
		/// <summary>
		/// Cached mode, refreshed only when the IsAdult getter runs; Pressure and CalcTimePeriod
		/// read this copy rather than the current selection.
		/// </summary>
		private bool isAdult = false;
		/// <summary>
		/// Seconds spent at or below threshold since recording started, reset whenever pressure
		/// rises above it.
		/// </summary>
		private double abortCounter = 0;
		/// <summary>
		/// Seconds since the first recorded sample; it stays 0 until pressure first reaches
		/// threshold, which both tick handlers use to tell that recording has not begun.
		/// </summary>
		private double timeCounter = 0;
		private Multimedia.Timer timer = new Multimedia.Timer();
		/// <summary>
		/// Set by the IsAdult getter to 15 for the adult row and 5 otherwise, and 0 until that
		/// getter runs; CalcTimePeriod also uses it as the level that ends deflation.
		/// </summary>
		private int threshold = 0; // 設定壓力 閥值 超過才紀錄 

		// Play Zone data-set
		private List<List<TableData>> playZoneData = new List<List<TableData>>();

		/// <summary>
		/// Parallel sample lists: entry i of timeList is the time of entry i of pressureList.
		/// StartTest replaces both with new lists.
		/// </summary>
		private List<double> timeList = new List<double>();
		private List<double> pressureList = new List<double>();

		/// <summary>
		/// TableSelected receives the curve stored for the selected play zone entry; either array
		/// may be null if no curve was saved for it.
		/// </summary>
		public delegate void TableSelectedHandler(double[] x, double[] y);
		public TableSelectedHandler TableSelected;
		/// <summary>
		/// Port indices passed to PelbeNor.BPA700.EnableAirPort.
		/// </summary>
		static class AIR_PORT { public const int FAST_EXHAUST = 0, SLOW_EXHAUST = 1; }

		#region Public Functions and Properties
		public TestSettingViewer_YY_9706_230_2_30_201_12_1_105() {
			InitializeComponent();

			// Do not sort columns
			foreach (DataGridViewColumn column in this.dataGridView.Columns) {
				column.SortMode = DataGridViewColumnSortMode.NotSortable;
			}

			// Row 1 is the row the IsAdult getter treats as adult and row 0 the other mode,
			// matching the order of the play zone names used in the XML.
			this.dataGridView.Rows.Add();
			this.dataGridView.Rows.Add();

			this.dataGridView.Rows[0].Cells["colResultName"].Value = "新生儿模式";
			this.dataGridView.Rows[1].Cells["colResultName"].Value = "其他任意模式";

			// Each tick adds Period / 1000.0 = 0.1 s to the counters, so stored times step by 0.1
			// s.
			this.timer.Resolution = 10; // Set the Resolution value to 10.
			this.timer.Period = 100; //// Set the Period value to 100.

			// Both handlers run on each tick; onAbortDetermination relies on timeCounter, which
			// onOutputTimer advances.
			this.timer.Tick += new EventHandler(this.onOutputTimer);
			this.timer.Tick += new EventHandler(this.onAbortDetermination);

			// Each mode starts with one blank entry so StartTest and SaveGraphResult can index row
			// 0 before any rows are saved.
			if (playZoneData.Count == 0) {
				for (int i = 0; i < TABLE_COUNT; i++) {
					List<TableData> dataCells = new List<TableData>();
					dataCells.Add(new TableData(PLAY_ZONE_COL_LEN));
					playZoneData.Add(dataCells);
				}
			}

			this.dataGridViewPlayZone.CurrentCell = this.dataGridViewPlayZone.Rows[0].Cells[0];

			int[] downableKeys = new int[] { TEST_NAME, CONDITION, OBSERVED_RESULT };
			this.dataGridViewPlayZone.SetEditTextBox(downableKeys, downableKeys.Length);

			// Close tb Event
			this.MouseWheel += onMouseWheel;
		}

		/// <summary>
		/// The getter has side effects: it sets isAdult and threshold from the current row,
		/// treating no current row as the non-adult mode. The setter only moves the current cell,
		/// which raises SelectionChanged and, once handlers are attached, saves and reloads play
		/// zone rows; isAdult and threshold change only on the next get.
		/// </summary>
		public bool IsAdult {
			get {
				if (this.dataGridView.CurrentRow != null && this.dataGridView.CurrentRow.Index == 1) {
					this.isAdult = true;
					this.threshold = 15;
					return true;
				} else {
					this.isAdult = false;
					this.threshold = 5;
					return false;
				}
			}
			set {
				this.dataGridView.CurrentCell = (value == true) ? this.dataGridView.Rows[1].Cells[0] : this.dataGridView.Rows[0].Cells[0];
			}
		}

		public void IndicateTest(bool running) {
			if (running == false) {
				this.dataGridView.Rows[0].Cells["colIndicate"].Value = "";
				this.dataGridView.Rows[1].Cells["colIndicate"].Value = "";
			}
			else {
				// Reading IsAdult here also refreshes isAdult and threshold.
				int index = (this.IsAdult == true) ? 1 : 0;
				this.dataGridView.Rows[index].Cells["colIndicate"].Value = "*";
			}

			// Both grids are disabled while running so the mode and play zone row cannot change
			// during a test.
			this.dataGridView.Enabled = !running;
			this.dataGridViewPlayZone.Enabled = !running;
		}

		/// <summary>
		/// Clears the four result cells of the current row only; a current row must exist or
		/// CurrentRow.Index throws.
		/// </summary>
		public void ClearResult() {
			this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colLess10"].Value = "";
			this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colMore10"].Value = "";
			this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colDeflateTime"].Value = "";
			this.dataGridView.Rows[this.dataGridView.CurrentRow.Index].Cells["colError"].Value = "";
		}

		public double Pressure {
			get {
				// 300 for adult and 150 otherwise; CalcTimePeriod uses 1.1 times this, 330 or 165,
				// as the over-pressure target.
				return (this.isAdult) ? 300 : 150;
			}
		}

		public void ItemBeSelected() {
			if (this.dataGridView.CurrentCell != null) {
				this.LoadGraph(this.dataGridView.CurrentCell.RowIndex);
			}
		}

		public void StartTest() {
			// Counters and sample lists start empty for each test; new lists are created rather
			// than the old ones cleared.
			this.timeCounter = 0;
			this.abortCounter = 0;
			this.pressureList = new List<double>();
			this.timeList = new List<double>();

			// Both exhaust ports are disabled for the run and enabled again in StopTest.
			SetFastAndSlowPort(false);
			this.timer.Start();

			this.running = true;

			// Mode and play zone row come from the current cells, so both grids need a current
			// cell and the selected row needs an entry in playZoneData.
			this.currentTableIndex = this.dataGridView.CurrentCell.RowIndex;
			// Clears every check in this mode so only the entry marked below is checked;
			// LoadPlayZoneTable later reselects the checked entry.
			this.ResetPlayZoneChoosen(currentTableIndex);

			this.playZoneData[currentTableIndex][this.dataGridViewPlayZone.CurrentCell.RowIndex].check = true;
		}

		public void StopTest() {
			this.running = false;

			// The timer stops before the samples are read, so the lists do not change during
			// CalcTimePeriod; this also runs when queued by onAbortDetermination after it stopped
			// the timer.
			this.timer.Stop();
			this.SetFastAndSlowPort(true);
			// Fills the result row of the cached mode; then the graph curve goes into the selected
			// play zone entry and the grid text into the list of the mode the test ran in.
			this.CalcTimePeriod();

			// Play Zone have selected
			this.SaveGraphResult(this.currentTableIndex, this.dataGridViewPlayZone.CurrentCell.RowIndex);
			this.SavePlayZoneTable(this.currentTableIndex);
		}

		public bool SaveTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot, bool playZoneSave = false) {
			XmlElement testGroup = controller.CreateTestResultNode(xmlDoc);
			XmlElement testResult = xmlDoc.CreateElement("TestResult");
			testGroup.AppendChild(testResult);

			XmlElement columns = xmlDoc.CreateElement("Columns");
			// Column 0, the running marker, is left out, so the five headers from colResultName to
			// colError are written.
			for (int col = 1; col < this.dataGridView.ColumnCount; col++) {
				XmlElement column = xmlDoc.CreateElement("Column");
				column.SetAttribute("name", this.dataGridView.Columns[col].HeaderText);
				columns.AppendChild(column);
			}
			testResult.AppendChild(columns);

			// Normal Test Result
			XmlElement results = xmlDoc.CreateElement("Results");
			results.SetAttribute("name", "result");
			for (int row = 0; row < this.dataGridView.RowCount; row++) {
				XmlElement result = xmlDoc.CreateElement("Result");
				// Cell 1 must hold a value, as the constructor sets; cells 2 to 4 are colLess10,
				// colMore10 and colDeflateTime, written as exceed1, exceed2 and deflate, and cell
				// 5 is the verdict.
				result.SetAttribute("name", this.dataGridView.Rows[row].Cells[1].Value.ToString());
				result.SetAttribute("exceed1", this.dataGridView.Rows[row].Cells[2].Value == null ? "" : this.dataGridView.Rows[row].Cells[2].Value.ToString());
				result.SetAttribute("exceed2", this.dataGridView.Rows[row].Cells[3].Value == null ? "" : this.dataGridView.Rows[row].Cells[3].Value.ToString());
				result.SetAttribute("deflate", this.dataGridView.Rows[row].Cells[4].Value == null ? "" : this.dataGridView.Rows[row].Cells[4].Value.ToString());
				result.SetAttribute("error", this.dataGridView.Rows[row].Cells[5].Value == null ? "" : this.dataGridView.Rows[row].Cells[5].Value.ToString());
				results.AppendChild(result);
			}
			testResult.AppendChild(results);

			if (playZoneSave == true) {
				// Play Zone Data
				string[] playZoneNames = new string[] { "Play Zone Neonatal", "Play Zone Other" };

				// Entry 0 is written under "Play Zone Neonatal" and entry 1 under "Play Zone
				// Other"; LoadTestResult looks up the same names.
				for (int j = 0; j < TABLE_COUNT; j++) {
					XmlElement playZoneResults = xmlDoc.CreateElement("Results");
					playZoneResults.SetAttribute("name", playZoneNames[j]);

					for (int i = 0; i < this.playZoneData[j].Count; i++) {
						TableData value = playZoneData[j][i];

						XmlElement playZoneResult = xmlDoc.CreateElement("Result");
						playZoneResult.SetAttribute("check", value.check.ToString());
						playZoneResult.SetAttribute("testName", value.colValue[TEST_NAME] == null ? "" : value.colValue[TEST_NAME].ToString());
						playZoneResult.SetAttribute("condition", value.colValue[CONDITION] == null ? "" : value.colValue[CONDITION].ToString());
						playZoneResult.SetAttribute("observedResult", value.colValue[OBSERVED_RESULT] == null ? "" : value.colValue[OBSERVED_RESULT].ToString());
						playZoneResults.AppendChild(playZoneResult);
					}

					testResult.AppendChild(playZoneResults);
				}
			}

			// xmlRoot receives the group, whereas LoadTestResult searches ./TestResult from its
			// own xmlRoot, so there it must be the group itself.
			xmlRoot.AppendChild(testGroup);
			return true;
		}

		public bool LoadTestResult(ITestController controller, XmlDocument xmlDoc, XmlNode xmlRoot) {
			// All result rows are removed first, so the grid holds only the rows found in the XML,
			// in saved order.
			this.dataGridView.Rows.Clear();

			string xPath = string.Format("./TestResult/Results[@name=\"{0}\"]/Result", "result");
			XmlNodeList results = xmlRoot.SelectNodes(xPath);
			if (results == null) {
				return true; // No such node
			}

			foreach (XmlElement result in results) {
				try {
					// Five values fill colIndicate to colDeflateTime; the saved error attribute is
					// not read and colError stays empty until CalculateError. A row that fails to
					// add is skipped.
					this.dataGridView.Rows.Add(
						"",
						result.GetAttribute("name"),
						result.GetAttribute("exceed1"),
						result.GetAttribute("exceed2"),
						result.GetAttribute("deflate")
					);
				}
				catch (Exception) {
				}
			}

			// Pass or Fail is derived from the loaded times, not taken from the file.
			this.CalculateError();

			string[] playZoneNames = new string[] { "Play Zone Neonatal", "Play Zone Other" };

			// Play Zone Result
			for (int j = 0; j < TABLE_COUNT; j++) {
				string pXPath = string.Format("./TestResult/Results[@name=\"{0}\"]/Result", playZoneNames[j]);
				XmlNodeList playZoneResults = xmlRoot.SelectNodes(pXPath);
				if (playZoneResults == null) {
					// This return also skips the remaining modes and the grid reload below.
					return true; // No such node
				}

				int i = 0;
				this.playZoneData[j].Clear();
				// The stored entries are cleared and rebuilt from the saved ones, in order.
				// The check attribute must be "True" or
				// "False", as SaveTestResult writes it, or bool.Parse throws.
				foreach (XmlElement playZoneResult in playZoneResults) {
					List<TableData> playZone = this.playZoneData[j];
					if (playZone.Count <= i) {
						playZone.Add(new TableData(PLAY_ZONE_COL_LEN));
					}

					TableData data = playZone[i];
					data.check = bool.Parse(playZoneResult.GetAttribute("check"));
					data.colValue[TEST_NAME] = playZoneResult.GetAttribute("testName");
					data.colValue[CONDITION] = playZoneResult.GetAttribute("condition");
					data.colValue[OBSERVED_RESULT] = playZoneResult.GetAttribute("observedResult");
					i++;
				}

				// A mode with no saved entries keeps one blank entry, so its grid still has a row
				// 0 to select and index.
				if (playZoneResults.Count == 0) {
					this.playZoneData[j].Add(new TableData(PLAY_ZONE_COL_LEN));
				}
			}

			// start with neonatal
			this.LoadPlayZoneTable((int)UtilConfig.AssistantNenotal);
			// LoadPlayZoneTable above also attaches the grid handlers; the next selection change
			// compares against the mode now shown in the grid.
			this.previousTableIndex = (int)UtilConfig.AssistantNenotal;

			return true;
		}

		public void ClearAll() {
			// Blanks the times and verdicts of every row.
			for (int i = 0; i < this.dataGridView.RowCount; i++) {
				this.dataGridView.Rows[i].Cells["colLess10"].Value = "";
				this.dataGridView.Rows[i].Cells["colMore10"].Value = "";
				this.dataGridView.Rows[i].Cells["colDeflateTime"].Value = "";
				this.dataGridView.Rows[i].Cells["colError"].Value = "";
			}

			// The grid is emptied and both mode lists synced to it, then ClearAllGraph empties all
			// lists, so afterwards every mode has no entries and LoadGraph resets the curves.
			this.dataGridViewPlayZone.Rows.Clear();

			this.SavePlayZoneTable((int)UtilConfig.AssistantAdult);
			this.SavePlayZoneTable((int)UtilConfig.AssistantNenotal);

			this.ClearAllGraph();
		}
		#endregion Public Functions and Properties

		#region Private Functions

		/// <summary>
		/// Removing uses new delegates, which match the attached ones by target and method.
		/// LoadPlayZoneTable pairs a false call with a true call, so each handler stays attached
		/// once; a second true call without a false one would attach it twice.
		/// </summary>
		private void EnableEvents(bool enable) {
			if (enable == true) {
				this.dataGridView.SelectionChanged += new EventHandler(this.onDataGridViewSelectionChanged);
				this.dataGridViewPlayZone.RemoveCell += new EventHandler(this.onRemoveCell);
				this.dataGridViewPlayZone.UserDeletingRow += new DataGridViewRowCancelEventHandler(this.onPlayZoneUserDeletingRow);
				this.dataGridViewPlayZone.EndEditCell += new EventHandler(this.onEndEditCell);
				this.dataGridViewPlayZone.SelectionChanged += new EventHandler(this.onPlayZoneDataGridSelectionChanged);
			} else {
				this.dataGridView.SelectionChanged -= new EventHandler(this.onDataGridViewSelectionChanged);
				this.dataGridViewPlayZone.RemoveCell -= new EventHandler(this.onRemoveCell);
				this.dataGridViewPlayZone.UserDeletingRow -= new DataGridViewRowCancelEventHandler(this.onPlayZoneUserDeletingRow);
				this.dataGridViewPlayZone.EndEditCell -= new EventHandler(this.onEndEditCell);
				this.dataGridViewPlayZone.SelectionChanged -= new EventHandler(this.onPlayZoneDataGridSelectionChanged);
			}
		}

		private void ResetPlayZoneChoosen(int tableIndex) {
			foreach (var value in this.playZoneData[tableIndex]) {
				value.check = false;
			}
		}

		private void ClearAllGraph() {
			// Resets curves when the graph form is open, then leaves every mode's list with no
			// entries.
			if (AssistantGraphForm.Instance != null) {
				AssistantGraphForm.Instance.ResetAllCurve();
			}
			for (int i = 0; i < this.playZoneData.Count; i++) {
				this.playZoneData[i].Clear();
			}
			GC.Collect();
		}

		private void CalculateError() {
			for (int i = 0; i < this.dataGridView.Rows.Count; i++) {
				// Rows with any of the three times null or empty are skipped and keep their
				// verdict.
				if (this.dataGridView.Rows[i].Cells["colLess10"].Value == null || this.dataGridView.Rows[i].Cells["colMore10"].Value == null || this.dataGridView.Rows[i].Cells["colDeflateTime"].Value == null) continue;
				if (string.IsNullOrEmpty(this.dataGridView.Rows[i].Cells["colLess10"].Value.ToString()) || string.IsNullOrEmpty(this.dataGridView.Rows[i].Cells["colMore10"].Value.ToString()) || string.IsNullOrEmpty(this.dataGridView.Rows[i].Cells["colDeflateTime"].Value.ToString())) continue;

				// The times must parse as numbers in the current culture, as the "0.00" format
				// written by CalcTimePeriod does.
				double colMore10 = Convert.ToDouble(this.dataGridView.Rows[i].Cells["colMore10"].Value);
				double colLess10 = Convert.ToDouble(this.dataGridView.Rows[i].Cells["colLess10"].Value);
				double colDeflateTime = Convert.ToDouble(this.dataGridView.Rows[i].Cells["colDeflateTime"].Value);

				// Bounds match the header limits; for example 0.40, 12.00 and 30.00 pass, while
				// 3.00 in colMore10 fails because that bound is strict.
				if (colMore10 < 3 && colLess10 < 15 && colDeflateTime <= 30) {
					this.dataGridView.Rows[i].Cells["colError"].Value = "Pass";
					this.dataGridView.Rows[i].Cells["colError"].Style.ForeColor = SystemColors.ControlText;
				}
				else {
					this.dataGridView.Rows[i].Cells["colError"].Value = "Fail";
					this.dataGridView.Rows[i].Cells["colError"].Style.ForeColor = Color.Red;
				}
			}
		}

		private bool SaveGraphResult(int resultTableIndex, int playZoneRowIndex) {
			// Returns false when the graph form is not open or reports a negative point count.
			if (AssistantGraphForm.Instance == null) {
				return false;
			}

			int pointsCount = AssistantGraphForm.Instance.GetCurvePointsCount(0);
			if (pointsCount < 0) {
				return false;
			}

			// The indices must name an existing entry in playZoneData.
			TableData data = this.playZoneData[resultTableIndex][playZoneRowIndex];

			// Arrays are replaced only when missing or shorter than pointsCount, so an entry may
			// keep a longer array from an earlier curve when passed by ref to GetCurvePoints.
			if (data.graphX == null || data.graphX.Length < pointsCount) {
				data.graphX = new double[pointsCount];
			}

			if (data.graphY == null || data.graphY.Length < pointsCount) {
				data.graphY = new double[pointsCount];
			}
			
			AssistantGraphForm.Instance.GetCurvePoints(0, ref data.graphX, ref data.graphY);
			return true;
		}

		// play zone changed or table change
		private void LoadGraph(int rowIndex) {
			// rowIndex is a mode index, a row of dataGridView, not a play zone row.
			List<TableData> tables = this.playZoneData[rowIndex];

			if (tables.Count <= 0) {
				// if noting in play zone table, clear the graph.
				if (AssistantGraphForm.Instance != null) {
					AssistantGraphForm.Instance.ResetAllCurve();
				}
				return;
			}
			if (this.dataGridViewPlayZone.CurrentCell == null) {
				// if nothing is selected in play zone table, clear the graph.
				if (AssistantGraphForm.Instance != null) {
					AssistantGraphForm.Instance.ResetAllCurve();
				}
				return;
			}

			// When the selected grid row has no stored entry the graph is left as it is.
			if (tables.Count <= this.dataGridViewPlayZone.CurrentCell.RowIndex) return;

			// load graph from the play zone table
			TableData pztable = tables[this.dataGridViewPlayZone.CurrentCell.RowIndex];

			// Either array may be null if no curve was saved for this entry.
			if (TableSelected != null) {
				TableSelected(pztable.graphX, pztable.graphY);
			}
		}

		// save the table of testing condition to conposing data set
		private void SavePlayZoneTable(int tableIndex) {
			List<TableData> tables = this.playZoneData[tableIndex];

			// sync the row-count
			while (tables.Count != this.dataGridViewPlayZone.RowCount) {
				// The list grows with blank entries or loses entries from its end until it matches
				// the grid row count; e.g. 3 grid rows and 1 entry append two blanks, and the
				// first entry keeps its check and curve. Trimmed entries lose their curves.
				if (tables.Count < this.dataGridViewPlayZone.RowCount) {
					tables.Add(new TableData(PLAY_ZONE_COL_LEN));
				}
				else {
					tables.RemoveAt(tables.Count - 1);
				}
			}

			int cellCount = 0;
			for (int i = 0; i < this.dataGridViewPlayZone.RowCount; i++) {
				cellCount = 0;
				// Cells are copied by column index into colValue, with null stored as "", so every
				// value is non-null afterwards; checks and curves are untouched. cellCount always
				// equals j.
				for (int j = 0; j < tables[i].colValue.Count(); j++) {
					object cellValue = this.dataGridViewPlayZone.Rows[i].Cells[j].Value;
					if (cellValue == null) {
						tables[i].colValue[cellCount] = "";
					}
					else {
						tables[i].colValue[cellCount] = cellValue;
					}
					cellCount++;
				}
			}
		}

		// load the table of testing condition form conposing data set
		private void LoadPlayZoneTable(int tableIndex) {
			// Handlers are detached while the grid is cleared and refilled, so the selection
			// changes this raises do not save or reload; they are reattached at the end.
			this.EnableEvents(false);
			this.dataGridViewPlayZone.Rows.Clear();

			List<TableData> tables = this.playZoneData[tableIndex];

			if (tables.Count != 0) {
				// Rows are added until the count matches the list; with an empty list none are
				// added.
				while (this.dataGridViewPlayZone.RowCount != tables.Count) {
					this.dataGridViewPlayZone.Rows.Add();
				}
			}

			int checkCell = 0;
			for (int i = 0; i < tables.Count; i++) {
				TableData data = tables[i];

				// The last checked entry becomes the selected row, or row 0 when none is checked.
				if (data.check == true) {
					checkCell = i;
				}

				for (int j = 0; j < data.colValue.Count(); j++) {
					this.dataGridViewPlayZone.Rows[i].Cells[j].Value = data.colValue[j];
				}
			}

			this.dataGridViewPlayZone.SetCurrentCell(checkCell, 0);
			// Records the selected row so the next play zone selection change saves the curve to
			// it.
			this.prePlayZoneRowIndex = checkCell;

			// While a test runs the graph is left alone.
			if (this.running == false && this.dataGridView.CurrentCell != null) {
				this.LoadGraph(this.dataGridView.CurrentCell.RowIndex);
			}
			this.EnableEvents(true);
		}

		/// <summary>
		/// Does nothing while a test runs. Otherwise it commits a pending edit with its text
		/// trimmed, keeping null as null, then rebuilds the grid from playZoneData for
		/// currentTableIndex, so grid text not yet copied by SavePlayZoneTable is replaced by
		/// stored values.
		/// </summary>
		private void UpadatePlayZoneTable() {
			if (this.running == false) {
				if (this.dataGridViewPlayZone.IsCurrentCellDirty) {
					if (this.dataGridViewPlayZone.CurrentCell.Value == null) {
						this.dataGridViewPlayZone.CurrentCell.Value = null;
					}
					else {
						this.dataGridViewPlayZone.CurrentCell.Value = this.dataGridViewPlayZone.CurrentCell.Value.ToString().Trim();
					}
					this.dataGridViewPlayZone.EndEdit();
				}

				this.LoadPlayZoneTable(this.currentTableIndex);
			}
		}

		// end edit won't always trigger cell value changed
		private void EndEdit() {
			// On a mode switch it only commits the pending edit, trimmed, and records the new mode
			// as previousTableIndex without copying the grid; otherwise it copies the grid into
			// the current mode's list.
			if (this.previousTableIndex != this.currentTableIndex) {
				if (this.dataGridViewPlayZone.IsCurrentCellDirty) {
					if (this.dataGridViewPlayZone.CurrentCell.Value == null) {
						this.dataGridViewPlayZone.CurrentCell.Value = null;
					}
					else {
						this.dataGridViewPlayZone.CurrentCell.Value = this.dataGridViewPlayZone.CurrentCell.Value.ToString().Trim();
					}
					this.dataGridViewPlayZone.EndEdit();
				}
				this.previousTableIndex = this.currentTableIndex;
			}
			else {
				this.SavePlayZoneTable(this.currentTableIndex);
			}
		}

		/// <summary>
		/// Fills the row of the current mode; rowIndex is 1 for adult and 0 for
		/// neonatal. For neonatal with target 165, a peak above 165 gives all three times. A peak
		/// between 150 and 165 gives 0 for the 10% column and times measured from the peak. A peak
		/// at or below 150 blanks the row.
		/// </summary>
		private void CalcTimePeriod() {
			// With no samples the row and verdicts are left as they were.
			if (this.pressureList.Count == 0 || this.timeList.Count == 0) return;

			// prepeakTime is the rising sample closest at or below Pressure, peakTime the first
			// maximum, arriveTime the sample nearest target anywhere, and deleateTime the sample
			// after the peak closest at or below threshold.
			double target = this.Pressure * 1.1;
			double prepeakTime = this.GetExceedPressureTime(this.Pressure, true);
			double peakTime = timeList[this.pressureList.IndexOf(this.pressureList.Max())];
			double arriveTime = timeList[FindClosestIndex(this.pressureList, target)];
			double deleateTime = this.GetPressureTime((double)threshold, true);

			double time10prepeakTime = 0;
			double time10aftepeakTime = 0;

			int rowIndex = (this.isAdult) ? 1 : 0;

			if (this.pressureList.Max() > target) {
				time10prepeakTime = this.GetExceedPressureTime(target, true);
				time10aftepeakTime = this.GetExceedPressureTime(target, false);
			}

			if (this.pressureList.Max() > target) {
				// Example, neonatal, times 0.0 to 0.8 in 0.1 steps with pressures 10, 150, 160,
				// 170, 180, 170, 160, 100, 4: prepeakTime 0.1, arriveTime 0.2, target crossings
				// 0.2 and 0.6, deleateTime 0.8, giving colMore10 0.40, colLess10 0.10 and
				// colDeflateTime 0.20, which pass.
				this.dataGridView.Rows[rowIndex].Cells["colMore10"].Value = string.Format("{0:0.00}", Math.Abs(time10prepeakTime - time10aftepeakTime));
				this.dataGridView.Rows[rowIndex].Cells["colLess10"].Value = string.Format("{0:0.00}", arriveTime - prepeakTime);
				this.dataGridView.Rows[rowIndex].Cells["colDeflateTime"].Value = string.Format("{0:0.00}", deleateTime - Math.Max(time10prepeakTime, time10aftepeakTime));
			}
			else if (this.pressureList.Max() <= target && this.pressureList.Max() > this.Pressure) {
				this.dataGridView.Rows[rowIndex].Cells["colMore10"].Value = string.Format("{0:0.00}", 0);
				this.dataGridView.Rows[rowIndex].Cells["colLess10"].Value = string.Format("{0:0.00}", peakTime - prepeakTime);
				this.dataGridView.Rows[rowIndex].Cells["colDeflateTime"].Value = string.Format("{0:0.00}", deleateTime - peakTime);
			}
			else {
				this.dataGridView.Rows[rowIndex].Cells["colMore10"].Value = "";
				this.dataGridView.Rows[rowIndex].Cells["colLess10"].Value = "";
				this.dataGridView.Rows[rowIndex].Cells["colDeflateTime"].Value = "";
			}

			// Recomputes the verdict of every row, not only the one just filled.
			this.CalculateError();
		}

		/// <summary>
		/// 取最接近目標時間
		/// </summary>
		/// <param name="target"></param>
		/// <param name="isAfterPeak"></param>
		/// <returns></returns>
		private double GetPressureTime(double target, bool isAfterPeak = true) {
			if (this.pressureList.Count == 0) return 0;

			int peakIndex = this.pressureList.IndexOf(this.pressureList.Max());
			int startIndex = 0;
			// Only the after-peak form is used in this class; there the list runs from the first
			// maximum to the end and startIndex equals peakIndex.
			List<double> list = (isAfterPeak == true) ? this.pressureList.GetRange(peakIndex, this.pressureList.Count - peakIndex) :
				this.pressureList.GetRange(1, peakIndex - 1);
			startIndex = this.pressureList.Count - list.Count;

			double value = 0;
			foreach (double p in list) {
				// value starts at 0, so a sample replaces it only if at or below target and nearer
				// to target than 0; e.g. target 15 after a peak with 320, 200, 40, 12, 9 picks 12,
				// since 9 is 6 away against 3.
				if (p <= target && Math.Abs(target - p) < Math.Abs(target - value)) {
					value = p;
				}
			}
			int index = (list.IndexOf(value) < 0) ? -1 : list.IndexOf(value) + startIndex;

			// When value is still 0 and no sample equals 0, the time of the last sample is
			// returned.
			if (index < 0) return this.timeList.Last();
			return this.timeList[index];
		}

		/// <summary>
		/// Finds the sample at or below target that is nearest to it, before the first maximum when
		/// isPrevious is true and from the maximum onward otherwise.
		/// </summary>
		private double GetExceedPressureTime(double target, bool isPrevious) {
			int peakIndex = this.pressureList.IndexOf(this.pressureList.Max());
			int end = isPrevious ? peakIndex : this.pressureList.Count - 1;
			int start = isPrevious ? 0 : peakIndex;
			// GetRange takes end - start items, so the range leaves out the peak when isPrevious
			// is true and the final sample otherwise.
			List<double> list = this.pressureList.GetRange(start, end - start);

			if (this.pressureList.Count == 0) return 0;

			double value = 0;
			foreach (double p in list) {
				// Ties keep the first such sample, and a sample must be above 0 to replace the
				// starting value; e.g. target 165 over 10, 150, 160, 170 picks 160.
				if (p <= target && target - p < target - value) {
					value = p;
				}
			}

			// With no qualifying sample the peak time is returned.
			if (value == 0) {
				// pressure time not found
				return this.timeList[peakIndex];
			}

			int index = list.IndexOf(value);
			// Only the after-peak range needs the offset, since the previous range starts at 0.
			if (!isPrevious) index += start;
			return this.timeList[index];
		}

		/// <summary>
		/// Returns the index nearest targetValue, keeping the earlier one on ties; e.g. 165 over
		/// 10, 150, 160, 170 gives 2. The scan starts at index 1 with difference seeded to
		/// targetValue, so 0 is returned when no later sample is nearer than that. An empty list
		/// throws ArgumentException.
		/// </summary>
		static int FindClosestIndex(List<double> arrayList, double targetValue) {
			if (arrayList.Count == 0) {
				throw new ArgumentException("ArrayList is empty");
			}

			int closestIndex = 0;
			double difference = targetValue;

			for (int i = 1; i < arrayList.Count; i++) {
				double currentValue = arrayList[i];
				double currentDifference = Math.Abs(currentValue - targetValue);

				if (currentDifference < difference) {
					difference = currentDifference;
					closestIndex = i;
				}
			}

			return closestIndex;
		}

		/// <summary>
		/// Sets both exhaust ports and applies them with UpdateAirPort; false at StartTest, true at
		/// StopTest.
		/// </summary>
		private void SetFastAndSlowPort(bool enable) {
			PelbeNor.BPA700.EnableAirPort(AIR_PORT.FAST_EXHAUST, enable);
			PelbeNor.BPA700.EnableAirPort(AIR_PORT.SLOW_EXHAUST, enable);
			PelbeNor.BPA700.UpdateAirPort();
		}

		#region Event Handler

		private void onMouseWheel(object sender, MouseEventArgs e) {
			// Closes the play zone grid's text box when the wheel moves over the control.
			this.dataGridViewPlayZone.CloseTextBox();
		}

		private void onOutputTimer(object sender, EventArgs e) {
			// Until the first sample, ticks below threshold are ignored; after it every tick
			// records, even below threshold, so the falling curve is kept for the deflate time.
			if (MainForm.Instance.Pressure < this.threshold && this.timeCounter == 0) return;

			this.timeList.Add(Math.Round(this.timeCounter, 2));
			this.pressureList.Add(Math.Round(MainForm.Instance.Pressure, 2));

			// e.g. the first sample is at 0.00 and the next at 0.10.
			this.timeCounter += this.timer.Period / 1000.0;
		}

		private void onAbortDetermination(object sender, EventArgs e) {
			// After recording starts, each tick at or below threshold adds 0.1 s; once the sum
			// passes 5 s the timer stops and StopTest is queued with BeginInvoke to run on the
			// control's thread. Any tick above threshold restarts the count.
			int timeout = 5;
			if (MainForm.Instance.Pressure > this.threshold) {
				this.abortCounter = 0;
				return;
			}

			if (this.timeCounter == 0) return;

			if (this.abortCounter > timeout) {
				this.timer.Stop();
				this.BeginInvoke(new MethodInvoker(this.StopTest));
				return;
			}

			this.abortCounter += this.timer.Period / 1000.0;
		}

		private void onEndEditCell(object sender, EventArgs e) {
			this.EndEdit();
		}

		private void onDataGridViewSelectionChanged(object sender, EventArgs e) {
			if (this.dataGridView.CurrentCell != null) {
				this.currentTableIndex = this.dataGridView.CurrentCell.RowIndex;
			}

			// A change of result row is a mode switch: the previous mode's curve is saved to its
			// selected entry, the pending edit is committed and the new mode's rows are loaded.
			if (this.previousTableIndex != this.currentTableIndex) {
				// switch to adult or neonatal
				this.SaveGraphResult(this.previousTableIndex, this.prePlayZoneRowIndex);
				this.EndEdit();
				this.LoadPlayZoneTable(this.currentTableIndex);
			}
			// Runs on every selection change, rebuilding the grid again when no test is running.
			this.UpadatePlayZoneTable();
		}

		private void onPlayZoneDataGridSelectionChanged(object sender, EventArgs e) {
			if (this.running == false && this.dataGridView.CurrentCell != null) {
				if (this.dataGridViewPlayZone.CurrentCell != null) {
					// The curve is saved to the previously selected row before prePlayZoneRowIndex
					// moves on; reversing these steps would store it on the new row.
					this.SaveGraphResult(this.currentTableIndex, this.prePlayZoneRowIndex);
					this.prePlayZoneRowIndex = this.dataGridViewPlayZone.CurrentCell.RowIndex;
				}

				this.LoadGraph(this.dataGridView.CurrentCell.RowIndex);
			}
		}

		/// <summary>
		/// The stored row leaves with the grid row the user deletes, so the rows after it keep
		/// their curves and marks. onRemoveCell then saves the remaining cells.
		/// </summary>
		private void onPlayZoneUserDeletingRow(object sender, DataGridViewRowCancelEventArgs e) {
			List<TableData> table = playZoneData[currentTableIndex];
			// Grid rows without a stored entry are skipped.
			if (e.Row.Index < table.Count)
				table.RemoveAt(e.Row.Index);
		}

		private void onRemoveCell(object sender, EventArgs e) {
			// After the grid removes cells, the mode's list is synced to the grid.
			this.SavePlayZoneTable(this.currentTableIndex);
		}

		#endregion Event Handler

		#endregion Private Functions
	}
}
