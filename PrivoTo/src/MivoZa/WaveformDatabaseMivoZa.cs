/*
 * Reads and writes a comma-separated waveform text file. The file has four header lines (sample
 * rate, sample count, channel count, channel labels) followed by one row per sample. Rows are
 * split by column into WaveformSignal, which keeps one growable list per channel and pads short
 * rows with zeros. The edit flag decides whether the public setters take effect.
 * TotalNumberOfSignals multiplies StartPosition and Duration by SampleRate to size a window over
 * the loaded samples.
 */
using System;
using System.IO;
using System.Collections;

namespace MivoZa
{
    public class WaveformDatabaseMivoZa
    {
        private WaveformSignal waveformSignal;
        /// <summary>
        /// When false, the setters of SampleRate, NumberOfSignals, ChannelNumber, Signal and
        /// TotalNumberOfSignals drop the assigned value without any error.
        /// </summary>
        private bool edit;
        private double sampleRate;
        private int numberOfSignals;
        private int channelNumber;
        private int totalNumberOfSignals;

        public WaveformDatabaseMivoZa(bool edit = true)
        {
            SelectedChannel = -1;
            this.edit = edit;
        }

        /// <summary>
        /// LoadFile writes the backing fields directly, so loading works before edit is set; edit
        /// defaults to false here, which makes the loaded values read-only through the properties.
        /// </summary>
        public WaveformDatabaseMivoZa(string filePath, bool edit = false)
        {
            SelectedChannel = -1;
            LoadFile(filePath);
            this.edit = edit;
        }

        public bool LoadFile(StreamReader file)
        {
            if (file == null)
                return false;

            try
            {
                // Counts only non-blank lines, because blank lines are skipped before the switch,
                // so a blank line between header lines does not shift the header fields.
                int numLines = 0;
                string info = "";

                while ((info = file.ReadLine()) != null)
                {
                    info = info.Trim();
                    if (string.IsNullOrEmpty(info))
                        continue;

                    switch (numLines)
                    {
                        case 0:
                            sampleRate = double.Parse(info);
                            break;
                        case 1:
                            numberOfSignals = int.Parse(info);
                            break;
                        case 2:
                            channelNumber = int.Parse(info);
                            // The channel container is created only once the channel count line is
                            // read; sample rows are always read after it, because they come from
                            // the default case at count 4 or later.
                            waveformSignal = new WaveformSignal(channelNumber);
                            break;
                        case 3:
                            ChannelText = info.Split(',');
                            for (int i = 0; i < ChannelText.Length; i++)
                                ChannelText[i] = ChannelText[i].Trim();
                            break;
                        default:
                            // Rows beyond the declared sample count are ignored. Add pads a row
                            // that has fewer values than there are channels with 0 and drops any
                            // extra values.
                            if (numLines - 4 < numberOfSignals)
                            {
                                string[] data = info.Split(',');
                                double[] sample = new double[data.Length];
                                for (int i = 0; i < sample.Length; i++)
                                    sample[i] = double.Parse(data[i]);

                                waveformSignal.Add(sample);
                            }
                            break;
                    }
                    numLines++;
                }
            }
            catch (Exception) {
				// Any parse error ends the load with false, and fields already read keep their
				// values.
				return false;
			}

            if (waveformSignal[0] == null)
                return false;

            // Pads with all-zero rows until each channel holds numberOfSignals samples. For
            // example, if the header says 100 but only 97 rows follow, three zero rows are
            // appended.
            while (waveformSignal[0].Length != numberOfSignals)
            {
                double[] data = new double[channelNumber];
                waveformSignal.Add(data);
            }

            // With zero channels, SelectedChannel keeps its earlier value, which is -1 after
            // construction, and TotalNumberOfSignals then reports 0.
            if (channelNumber != 0)
                SelectedChannel = 0;
            return true;
        }

        /// <summary>
        /// FilePath, and so IsValid, is set once the file has been opened and read without
        /// throwing, whatever value the StreamReader overload returns.
        /// </summary>
        public bool LoadFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;

            StreamReader file = null;
            try
            {
                file = new StreamReader(filePath);
                bool result = LoadFile(file);
                file.Close();
                FilePath = filePath;
                return result;
            }
            catch (Exception)
            {
                if (file != null)
                    file.Close();
                return false;
            }
        }

        /// <summary>
        /// Writes the same layout that LoadFile reads, taking the count line from channel 0's
        /// actual length. Channel j is rotated left by offset[j], which must have at least
        /// ChannelNumber entries. For example, with 5 samples and offset 2, row 0 gets sample 2 and
        /// row 3 gets sample 0.
        /// </summary>
        public void SaveToFile(int[] offset, string filePath)
        {
            string[] values = new string[ChannelNumber];
            try
            {
                using (StreamWriter file = new StreamWriter(filePath))
                {
                    file.WriteLine(SampleRate);
                    file.WriteLine(waveformSignal[0].Length);
                    file.WriteLine(ChannelNumber);

                    file.WriteLine(string.Join(",", ChannelText));

                    int dataCount = waveformSignal[0].Length;
                    for (int i = 0; i < dataCount; i++)
                    {
                        for (int j = 0; j < ChannelNumber; j++)
                            values[j] = string.Format("{0:0.#####}", waveformSignal[j][(i + offset[j]) % dataCount]);
                        file.WriteLine(string.Join(",", values));
                    }
                }
            }
            catch (Exception ex) {
				// Failures are reported in a message box and are not rethrown, so the caller
				// cannot tell that the save failed.
				string message = string.Format("Error: save file failed ({0})", ex.Message);
				PrivoTo.Program.ShowMessageBox(null, message, "Save File", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
        }

        public bool IsValid {
            get {  return !string.IsNullOrEmpty(FilePath);}
        }
        public string FilePath { get; set; }
        public double SampleRate {
            get { return sampleRate; }
            set {
                if (edit)
                    sampleRate = value;
            }
        }
        public int NumberOfSignals {
            get { return numberOfSignals; }
            set {
                if (edit)
                    numberOfSignals = value;
            }
        }

        public int ChannelNumber {
            get { return channelNumber; }
            set {
                if (edit)
                    channelNumber = value;
            }
        }

        public string[] ChannelText { get; set; }

        public WaveformSignal Signal {
            get { return waveformSignal; }
            set {
                if (edit)
                    waveformSignal = value;
            }
        }

        public int StartPosition { get; set; }
        public int Duration { get; set; }
        public int SelectedChannel { get; set; }

        /// <summary>
        /// The setter's stored value is never returned, because the getter always recomputes. With
        /// SampleRate 100, NumberOfSignals 1000, StartPosition 2 and Duration 5, 700 is not past
        /// 1000, so it returns 500. With Duration 9, 1100 exceeds 1000, so it returns 1000 - 200 =
        /// 800.
        /// </summary>
        public int TotalNumberOfSignals {
            get
            {
                if (SelectedChannel == -1)
                    return 0;

                if (Duration == 0 || (StartPosition + Duration) * SampleRate > NumberOfSignals)
                    return NumberOfSignals - (int)(StartPosition * SampleRate);
                
                totalNumberOfSignals = (int)(Duration * SampleRate);
                return totalNumberOfSignals;
            }
            set { if(edit) totalNumberOfSignals = value; }
        }
    }

    /// <summary>
    /// Stores each channel as an ArrayList of boxed doubles. Add keeps all channels the same
    /// length.
    /// </summary>
    public class WaveformSignal
    {
        private ArrayList[] channelSignal;
        public WaveformSignal(int channelNumber)
        {
            if (channelNumber != 0)
            {
                channelSignal = new ArrayList[channelNumber];
                for (int i = 0; i < channelNumber; i++)
                    channelSignal[i] = new ArrayList();
            }
        }

        /// <summary>
        /// Copies values into channels by position. For example, with 3 channels, {1.5, 2} stores
        /// 1.5, 2 and 0.
        /// </summary>
        public void Add(double[] values)
        {
            int i;
            for (i = 0; i < values.Length; i++)
            {
                if (i >= channelSignal.Length)
                    break;
                channelSignal[i].Add(values[i]);
            }
            for (; i < channelSignal.Length; i++)
                channelSignal[i].Add((double)0);
        }

        /// <summary>
        /// Returns a new double array on each call, so changes to it do not reach the stored
        /// samples. An index at or past the channel count gives null, and a negative index throws.
        /// </summary>
        public double[] this[int index]
        {
            get{
                if (index >= channelSignal.Length)
                    return null;
                return (double[])channelSignal[index].ToArray(typeof(double));
            }
        }
    }
}
