// Stand-in for the scalar network analyzer instrument (hardware) behind its command link.
// It answers the few commands that Form1 sends: the readings of one sweep, the short step of
// the external detector calibration, the end of that calibration, and the free space of its
// storage (the storage size less the bytes that the files in its FTP store folder take).
using System;
using System.IO;

namespace SNA2009
{
    public class Instrument
    {
        public const uint StorageSize = 64000000;
        public string StoreFolder;
        private bool shortMeasured;

        public Instrument(string storeFolder)
        {
            this.StoreFolder = storeFolder;
        }

        /// <summary>
        /// Forward and reflected detector readings in dB at each frequency in MHz.
        /// </summary>
        public void ReadSweep(double[] freq, double[] forward, double[] reflected)
        {
            for (int i = 0; i < freq.Length; i++)
            {
                forward[i] = -2.0 - 6.0 * freq[i] / 2500.0;
                reflected[i] = -30.0 + 8.0 * Math.Sin(freq[i] / 120.0);
            }
        }

        /// <summary>
        /// Measures the standard connected to RF OUT.
        /// </summary>
        public void MeasureShort()
        {
            this.shortMeasured = true;
        }

        /// <summary>
        /// Ends the calibration; it is valid when a short step was measured since the last end.
        /// </summary>
        public bool EndCalibration()
        {
            bool valid = this.shortMeasured;
            this.shortMeasured = false;
            return valid;
        }

        public uint ReadFreeSpace()
        {
            long used = 0;
            if (Directory.Exists(this.StoreFolder))
            {
                foreach (string file in Directory.GetFiles(this.StoreFolder))
                {
                    used += new FileInfo(file).Length;
                }
            }
            return (uint)Math.Max(0, StorageSize - used);
        }
    }
}
