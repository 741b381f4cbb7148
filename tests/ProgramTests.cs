/*
 * Drives the main form and its external calibration dialog by clicking buttons, then checks the
 * plotter's sweep data, rendered pixels and calibration status bits. A separate test parses a
 * synthetic calibration buffer. The pixel checks use PlotterTests.Render, Is and Count, so each
 * assertion reads a freshly rendered bitmap of the form's single plotter control.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalleVio;
using Xunit;

namespace SNA2009.Tests
{
    public class ProgramTests
    {
        /// <summary>
        /// Single throws unless exactly one plotter control sits directly in the form's Controls
        /// collection, so a second plotter makes every test here fail.
        /// </summary>
        private static EVRIVEX_FastPlotterControl Plotter(Form1 main)
        {
            return main.Controls.OfType<EVRIVEX_FastPlotterControl>().Single();
        }

        // pixels of the MEAS 1 calibration status box, left of the chart under it
        private static int Meas1Status(EVRIVEX_FastPlotterControl p, Color c)
        {
            Bitmap b = PlotterTests.Render(p);
            // The rectangle starts at x 0 at the top of the bottom border, is bound_left pixels
            // wide and 30 pixels tall; callers compare the count of colour c there against 100 or
            // zero.
            return PlotterTests.Count(b, new Rectangle(0, p.Height - p.BorderBottom, p.bound_left, 30), c);
        }

        /// <summary>
        /// An unknown name yields null, so the cast fails with NullReferenceException; a control
        /// that is not a Button fails with InvalidCastException.
        /// </summary>
        internal static void Click(Form form, string name)
        {
            ((Button)form.Controls[name]).PerformClick();
        }

        [Fact]
        public void StartShowsSweepOnBothScalesUncal()
        {
            using (Form1 main = new Form1())
            {
                main.Show();
                EVRIVEX_FastPlotterControl p = Plotter(main);
                Bitmap b = PlotterTests.Render(p);
                // The sweep holds 401 points from 90 to 2500, so index 400 is the last sample.
                Assert.Equal(401, p.Xdata1.Length);
                Assert.Equal(90, p.Xdata1[0]);
                Assert.Equal(2500, p.Xdata1[400]);
                // Both ends and two inner samples are checked: the first series must be yellow at
                // CalculatePoint, the second red at CalculatePointR.
                foreach (int i in new int[] { 0, 150, 300, 400 })
                {
                    Assert.True(PlotterTests.Is(b, p.CalculatePoint(p.Xdata1[i], p.Ydata1[i]), Color.Yellow));
                    Assert.True(PlotterTests.Is(b, p.CalculatePointR(p.Xdata2[i], p.Ydata2[i]), Color.Red));
                }
                // A fresh form starts with MEAS 1 uncalibrated, shown as more than 100 red pixels
                // in its status box.
                Assert.True(Meas1Status(p, Color.Red) > 100);
            }
        }

        [Fact]
        public void ExternalCalibrationDialog()
        {
            using (Form1 main = new Form1())
            {
                main.Show();
                EVRIVEX_FastPlotterControl p = Plotter(main);

                // DONE alone: no short measured, MEAS 1 stays UNCAL
                CalExtForm cal = new CalExtForm(main);
                cal.Show(main);
                Click(cal, "btnDoneCal");
                Assert.False(cal.Visible);
                // In these checks the low four bits of CalStatus hold the MEAS 1 state: 0 means
                // UNCAL, 1 means CAL.
                Assert.Equal(0, p.CalStatus & 0xf);

                // REFLECTED closes the dialog and starts no step
                cal = new CalExtForm(main);
                cal.Show(main);
                Click(cal, "btnRfl");
                Assert.False(cal.Visible);
                // REFLECTED hid the previous dialog, so a new one is opened; DONE on it must still
                // leave the status at 0.
                cal = new CalExtForm(main);
                cal.Show(main);
                Click(cal, "btnDoneCal");
                Assert.Equal(0, p.CalStatus & 0xf);

                // FORWARD keeps the dialog open; DONE then gives CAL and closes it
                cal = new CalExtForm(main);
                cal.Show(main);
                Click(cal, "btnFwd");
                Assert.True(cal.Visible);
                Click(cal, "btnDoneCal");
                Assert.False(cal.Visible);
                Assert.Equal(1, p.CalStatus & 0xf);
                // After CAL the status box turns lime, and no red pixel is left in it.
                Assert.True(Meas1Status(p, Color.Lime) > 100);
                Assert.Equal(0, Meas1Status(p, Color.Red));
            }
        }

        [Fact]
        public void CalibrationBufferHeader()
        {
            // The buffer is a 64-byte header plus 75 entries of 12 bytes each: 64 + 75 * 12 = 964.
            byte[] buf = new byte[964];
            for (int i = 0; i < 64; i++)
                buf[i] = (byte)(i + 1);
            for (int i = 0; i < 75; i++)
            {
                // Each entry's bytes 4-5 and 6-9 are read little-endian: i,0x12 gives Point 0x1200
                // + i, and i,0x56,0x34,0x12 gives Freq 0x12345600 + i.
                int o = 64 + i * 12;
                buf[o] = (byte)i;
                buf[o + 1] = (byte)(i + 1);
                buf[o + 2] = (byte)(i + 2);
                buf[o + 3] = (byte)(i + 3);
                buf[o + 4] = (byte)i;
                buf[o + 5] = 0x12;
                buf[o + 6] = (byte)i;
                buf[o + 7] = 0x56;
                buf[o + 8] = 0x34;
                buf[o + 9] = 0x12;
                buf[o + 10] = 0xEE;
                buf[o + 11] = 0xEE;
            }
            HEADERCalbuffer h = new HEADERCalbuffer(buf);
            Assert.Equal(buf.Take(16), h.SN);
            Assert.Equal(buf.Skip(16).Take(48), h.Free);
            Assert.Equal(75, h.TabIdx.Count);
            for (int i = 0; i < 75; i++)
            {
                TABIDX t = h.TabIdx[i];
                Assert.Equal(new int[] { i, i + 1, i + 2, i + 3 }, new int[] { t.Tipo, t.Free, t.Idx, t.Nmax });
                Assert.Equal(0x1200 + i, t.Point);
                Assert.Equal(0x12345600u + (uint)i, t.Freq);
            }
            // the last entry's two final bytes are never read
            Assert.Throws<IndexOutOfRangeException>(() => new HEADERCalbuffer(new byte[961]));
        }
    }
}
