using System;
using System.Drawing;
using TalleVio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SNA2009.Tests
{
    // 1050 x 479 gives borders 120/120 left and right, top 40, and b_bottom 420, 10 divisions of 38 pixels.
    public class PlotterTests
    {
        private static readonly double[] X = { 0, 100, 200, 300, 400 };

        internal static EVRIVEX_FastPlotterControl NewPlotter()
        {
            EVRIVEX_FastPlotterControl p = new EVRIVEX_FastPlotterControl();
            p.Size = new Size(1050, 479);
            p.StrDemo = "";
            p.Curve1Enabled = true;
            return p;
        }

        internal static Bitmap Render(System.Windows.Forms.Control p)
        {
            Bitmap b = new Bitmap(p.Width, p.Height);
            p.DrawToBitmap(b, new Rectangle(0, 0, p.Width, p.Height));
            return b;
        }

        internal static bool Is(Bitmap b, Point pt, Color c)
        {
            return b.GetPixel(pt.X, pt.Y).ToArgb() == c.ToArgb();
        }

        // Pixels of color c, or of c darkened by text antialiasing on the black background.
        internal static int Count(Bitmap b, Rectangle r, Color c)
        {
            int n = 0;
            for (int x = Math.Max(r.Left, 0); x < Math.Min(r.Right, b.Width); x++)
                for (int y = Math.Max(r.Top, 0); y < Math.Min(r.Bottom, b.Height); y++)
                {
                    Color p = b.GetPixel(x, y);
                    double k = Math.Max(p.R, Math.Max(p.G, p.B)) / (double)Math.Max(c.R, Math.Max(c.G, c.B));
                    if (k > 0.3 && Math.Abs(p.R - k * c.R) < 40 && Math.Abs(p.G - k * c.G) < 40 && Math.Abs(p.B - k * c.B) < 40)
                        n++;
                }
            return n;
        }

        [Fact]
        public void TracesOnBothScalesWithGridAndLabels()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.Curve2Enabled = true;
            p.YStartR = -100;
            p.YStopR = 0;
            p.Xdata1 = X; p.Ydata1 = new double[] { 13, 23, 13, 3, 13 };
            p.Xdata2 = X; p.Ydata2 = new double[] { -70, -60, -80, -70, -70 };
            Bitmap b = Render(p);

            for (int i = 0; i < X.Length; i++)
            {
                Assert.True(Is(b, p.CalculatePoint(X[i], p.Ydata1[i]), Color.Yellow), "trace 1 at " + i);
                Assert.True(Is(b, p.CalculatePointR(X[i], p.Ydata2[i]), Color.Red), "trace 2 at " + i);
            }
            // vertical grid line at the third division, away from the traces
            Assert.True(Is(b, new Point(p.CalculatePoint(120, 0).X, 60), Color.Gray));
            // scale labels and captions: left in trace 1 color, right in trace 2 color
            Assert.True(Count(b, new Rectangle(0, 0, p.bound_left, p.b_bottom), Color.Yellow) > 50);
            Assert.True(Count(b, new Rectangle(p.bound_right + 1, 0, 120, p.b_bottom), Color.Red) > 50);
            // captions below the chart: start/stop frequency in the note color
            Assert.True(Count(b, new Rectangle(p.bound_left, p.b_bottom + 1, 200, 20), Color.Lime) > 20);

            // 20 divisions: a line at each twentieth of the range
            p.DivX = 20;
            p.RedrawGrid();
            b = Render(p);
            Assert.True(Is(b, new Point(p.CalculatePoint(20, 0).X, 60), Color.Gray));
            Assert.True(Is(b, new Point(p.CalculatePoint(380, 0).X, 60), Color.Gray));

            // a control lower than 58 pixels still paints its traces
            p.Size = new Size(1050, 50);
            b = Render(p);
            Assert.True(Is(b, p.CalculatePoint(100, 23), Color.Yellow));
        }

        [Fact]
        public void LogAndIndexSpacedX()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.LogXscale = true;
            p.XStart = 10;
            p.XStop = 10000;
            p.Xdata1 = new double[] { 10, 100, 1000, 10000 };
            p.Ydata1 = new double[] { 13, 13, 13, 13 };
            Bitmap b = Render(p);
            Assert.Equal(390, p.CalculatePoint(100, 13).X);
            Assert.True(Is(b, p.CalculatePoint(100, 13), Color.Yellow));
            // log grid: a line at 2 x 100 (log10(2) of a decade past 390), none halfway between
            Assert.True(Is(b, new Point(390 + 81, 60), Color.Gray));
            Assert.False(Is(b, new Point(390 + 135, 60), Color.Gray));

            p = NewPlotter();
            p.XStart = p.XStop = 0;
            p.Xdata1 = X;
            p.Ydata1 = new double[] { 13, 13, 30, 13, 13 };
            b = Render(p);
            // index 2 of 5 sits halfway: 120 + 2 * 810 / 4; y = 420 - 0.8 * 380
            Assert.True(Is(b, new Point(525, 116), Color.Yellow));
        }

        [Fact]
        public void PersistKeepsTracesUntilGridRebuild()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.Persist = true;
            p.Xdata1 = X; p.Ydata1 = new double[] { 13, 13, 13, 13, 13 };
            Render(p);
            Point old = p.CalculatePoint(200, 13);
            p.Ydata1 = new double[] { -13, -13, -13, -13, -13 };
            Assert.True(Is(Render(p), old, Color.Yellow));

            p.Persist = false;
            p.RedrawGrid();
            Assert.False(Is(Render(p), old, Color.Yellow));
        }

        [Fact]
        public void MarkersCursorAndReadouts()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.Curve2Enabled = true;
            p.Xdata1 = X; p.Ydata1 = new double[] { 13, 13, 13, 13, 13 };
            p.Xdata2 = X; p.Ydata2 = new double[] { -20, -20, -20, -20, -20 };
            p.MkIdxVector[0] = 1;
            p.MkSelectedIdx = 0;
            p.MKStringListMeas1[0] = "MK1 200 13 dB";
            p.MKStringListMeas2[0] = "MK1 200 -20 dB";
            p.DeltaMkStringList[6] = "D1-2 100";
            Bitmap b = Render(p);

            Point m1 = p.CalculatePoint(100, 13);
            Point m2 = p.CalculatePointR(100, -20);
            // glyphs: filled triangles above the samples, each in its trace color
            Assert.True(Is(b, new Point(m1.X - 1, m1.Y - 2), Color.Yellow));
            Assert.True(Is(b, new Point(m2.X + 2, m2.Y - 2), Color.Red));
            // marker number "1" above each glyph
            Assert.True(Count(b, new Rectangle(m1.X - 8, m1.Y - 30, 20, 22), Color.Yellow) > 3);
            // dashed white cursor through the selected marker
            int white = Count(b, new Rectangle(m1.X, p.b_top + 1, 1, 60), Color.White);
            Assert.InRange(white, 20, 59);
            // order 0: meas 2 readout under meas 1 readout, at the left
            Assert.True(Count(b, new Rectangle(p.BorderLeft, p.b_top, 150, 14), Color.Yellow) > 20);
            Assert.True(Count(b, new Rectangle(p.BorderLeft, p.b_top + 12, 150, 16), Color.Red) > 20);
            // delta marker list at the bottom left
            Assert.True(Count(b, new Rectangle(p.BorderLeft, p.b_bottom - 16, 150, 16), Color.Lime) > 10);

            p.MKStringOrder = 1;
            p.ShowCableLength = true;
            b = Render(p);
            // order 1: meas 2 readouts in a column at half width
            Assert.True(Count(b, new Rectangle(525, p.b_top, 150, 16), Color.Red) > 20);
            Assert.Equal(0, Count(b, new Rectangle(p.BorderLeft, p.b_top + 12, 150, 16), Color.Red));
            // cable length replaces the delta list, in the large font above the note line
            Assert.True(Count(b, new Rectangle(p.BorderLeft, p.b_bottom - 45, 250, 30), Color.Lime) > 50);
        }

        [Fact]
        public void MarkerOutOfRangeOrBeforeInitialIndexDrawsNothing()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.Xdata1 = X; p.Ydata1 = new double[] { 13, 13, 13, 13, 13 };
            p.MkIdxVector[0] = 10;
            p.MkIdxVector[1] = 1;
            p.InitialIndex = 2;
            Bitmap b = Render(p);
            Point m = p.CalculatePoint(100, 13);
            Assert.False(Is(b, new Point(m.X, m.Y - 2), Color.Yellow));
            Assert.Equal(0, Count(b, new Rectangle(p.bound_left, p.b_top, 810, m.Y - 3 - p.b_top), Color.Yellow));

            // the selected slot holds no marker, and trace 2 is too short for marker 3
            p.MkIdxVector[2] = 3;
            p.MkSelectedIdx = 3;
            p.Curve2Enabled = true;
            p.Xdata2 = new double[] { 0, 100 }; p.Ydata2 = new double[] { -20, -20 };
            b = Render(p);
            m = p.CalculatePoint(300, 13);
            Assert.True(Is(b, new Point(m.X - 1, m.Y - 2), Color.Yellow));
        }

        [Fact]
        public void ToleranceBandsAroundTraces3And4()
        {
            // ranged X, trace 1 absent
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.YStartR = -100; p.YStopR = 0;
            p.Tollerance = 5;
            p.Xdata3 = X; p.Ydata3 = new double[] { 10, 10, 10, 10, 10 };
            p.Xdata4 = X; p.Ydata4 = new double[] { -20, -20, -20, -20, -20 };
            p.Ref12CurveEnabled = true;
            p.Ref34CurveEnabled = true;
            Bitmap b = Render(p);
            Assert.True(Is(b, p.CalculatePoint(150, 15), Color.Khaki));
            Assert.True(Is(b, p.CalculatePoint(150, 5), Color.Khaki));
            Assert.True(Is(b, p.CalculatePointR(150, -15), Color.LightCoral));
            Assert.True(Is(b, p.CalculatePointR(150, -25), Color.LightCoral));

            // index-spaced X: trace 3 bands on the left scale, trace 4 bands on the right
            p.XStart = p.XStop = 0;
            p.Xdata1 = X;
            p.Ydata1 = null;
            p.RedrawGrid();
            b = Render(p);
            int x = 120 + 202;
            Assert.True(Is(b, new Point(x, 173), Color.Khaki));
            Assert.True(Is(b, new Point(x, 211), Color.Khaki));
            Assert.True(Is(b, new Point(x, 97), Color.LightCoral));
            Assert.True(Is(b, new Point(x, 135), Color.LightCoral));
        }

        [Fact]
        public void PeakAndAverageInDbmAndWatt()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.ShowPkPower = true;
            p.ShowAvgPower = true;
            p.Xdata1 = new double[] { 0, 100, 200, 400 };
            p.Ydata1 = new double[] { -10, -4, -6, -8 };
            Bitmap b = Render(p);
            Assert.Equal(-4, p.MaxValue);
            Assert.Equal(-7, p.AvgValue);
            Assert.Equal("-4.0dBm", p.PkString);
            Assert.Equal("-7.0dBm", p.AvgString);
            Assert.True(Is(b, p.CalculatePoint(300, -4), Color.OrangeRed));
            Assert.True(Is(b, p.CalculatePoint(300, -7), Color.DodgerBlue));
            Assert.True(Count(b, new Rectangle(p.bound_right - 150, p.BorderTop, 150, 60), Color.OrangeRed) > 20);
            Assert.True(Count(b, new Rectangle(p.bound_right - 150, p.BorderTop + 20, 150, 80), Color.DodgerBlue) > 20);

            p.WattScale = true;
            p.YStart = 0;
            p.YStop = 0.005;
            p.Ydata1 = new double[] { 0.001, 0.0025, 0.002, 0.0005 };
            p.RedrawGrid();
            Render(p);
            Assert.Equal("2.500mW", p.PkString);
            Assert.Equal("1.500mW", p.AvgString);

            // MaxPointNumber 3: the average is over the three samples drawn
            p.MaxPointNumber = 3;
            Render(p);
            Assert.Equal("1.833mW", p.AvgString);

            // fewer than two samples: nothing found
            p.Xdata1 = new double[] { 0 };
            p.Ydata1 = new double[] { 0.001 };
            Render(p);
            Assert.Equal(" --- ", p.PkString);
            Assert.Equal(" --- ", p.AvgString);
        }

        [Fact]
        public void StatusNotes()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.Curve2Enabled = true;
            p.ShowCalStatus = true;
            p.CalStatus = 0x21;
            p.TestResponse = 1;
            p.ExtRef = true;
            p.ShowExtStatus = true;
            p.ExtDet2 = true;
            p.ShowTrigLevel = true;
            p.TrigLevel = 20;
            p.HOffset = 100;
            p.StartDisplayTrig = p.StartDisplayOffset = DateTime.Now.AddSeconds(5);
            p.ShowTrigStatus = true;
            p.ShowDateTime = true;
            p.CwLabelVisible = true;
            Bitmap b = Render(p);
            int noteY = p.Height - p.BorderBottom;

            Assert.True(Count(b, new Rectangle(p.Width - p.BorderRight - 60, 8, 60, 20), Color.Red) > 100);
            Assert.True(Count(b, new Rectangle(0, noteY + 8, p.bound_left, 16), Color.Lime) > 50);
            Assert.True(Count(b, new Rectangle(p.bound_right, noteY + 8, p.BorderRight, 16), Color.Yellow) > 50);
            Assert.True(Count(b, new Rectangle(p.bound_left, noteY + 20, 150, 16), Color.Cyan) > 10);
            Assert.True(Count(b, new Rectangle(720, noteY + 20, 140, 16), Color.Cyan) > 10);
            Assert.Equal(0, Count(b, new Rectangle(460, noteY + 20, 130, 16), Color.Cyan));
            // trigger level line: dotted, across the chart
            int trigY = p.CalculatePoint(0, 20).Y;
            Assert.InRange(Count(b, new Rectangle(p.bound_left, trigY, 810, 1), Color.Lime), 300, 500);
            // offset marker triangle at the top of the offset line
            Assert.True(Count(b, new Rectangle(p.CalculatePoint(100, 0).X - 4, p.BorderTop - 9, 9, 9), Color.Lime) > 5);
            Assert.True(Count(b, new Rectangle(p.bound_right, 5, p.BorderRight, 30), Color.Lime) > 10);
            Assert.True(Count(b, new Rectangle(300, 0, 450, 16), Color.Lime) > 50);
            Assert.True(Count(b, new Rectangle(460, noteY, 130, 14), Color.Lime) > 10);

            p.TestResponse = 2;
            p.CalStatus = 0x00;
            p.RedrawGrid();
            b = Render(p);
            Assert.True(Count(b, new Rectangle(p.Width - p.BorderRight - 60, 8, 60, 20), Color.Green) > 100);
            Assert.True(Count(b, new Rectangle(0, noteY + 8, p.bound_left, 16), Color.Red) > 50);
        }

        [Fact]
        public void CwModeScreen()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.Xdata1 = X; p.Ydata1 = new double[] { 13, 13, 13, 13, 13 };
            p.cwModeFlag = true;
            Bitmap b = Render(p);
            // the centered box hides the grid and the reference line
            Assert.True(Is(b, new Point(p.CalculatePoint(200, 0).X, 300), Color.Black));
            Assert.True(Is(b, new Point(600, p.CalculatePoint(0, 0).Y), Color.Black));
            Assert.True(Count(b, new Rectangle(425, 180, 200, 120), Color.Lime) > 100);
            Assert.False(Is(b, p.CalculatePoint(0, 13), Color.Yellow));
        }

        [Fact]
        public void DataToPixel()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.YStartR = -100; p.YStopR = 0;
            Render(p);
            Assert.Equal(new Point(525, 230), p.CalculatePoint(200, 0));
            Assert.Equal(new Point(525, 230), p.CalculatePointR(200, -50));
            Assert.Equal(new Point(120, 420), p.CalculatePoint(0, -50));
            p.XStop = p.XStart;
            Assert.Equal(Point.Empty, p.CalculatePoint(200, 0));
            p.LogXscale = true;
            p.XStart = 0;
            p.XStop = 1000;
            Assert.Equal(Point.Empty, p.CalculatePointR(100, 0));
        }

        [Fact]
        public void TracesClipAtChartEdgesAndStopAtMaxPointNumber()
        {
            EVRIVEX_FastPlotterControl p = NewPlotter();
            p.Xdata1 = new double[] { 0, 400 };
            p.Ydata1 = new double[] { 0, 100 };
            Bitmap b = Render(p);
            Assert.Equal(0, Count(b, new Rectangle(530, 0, 401, p.b_top), Color.Yellow));
            Assert.True(Count(b, new Rectangle(520, p.b_top, 10, 1), Color.Yellow) > 0);

            p.Ydata1 = new double[] { 0, -100 };
            b = Render(p);
            Assert.Equal(0, Count(b, new Rectangle(p.bound_left, p.b_bottom + 1, 811, 58), Color.Yellow));

            p.Xdata1 = X;
            p.Ydata1 = new double[] { 13, 23, 13, 3, 13 };
            p.MaxPointNumber = 3;
            b = Render(p);
            Assert.True(Is(b, p.CalculatePoint(200, 13), Color.Yellow));
            Assert.False(Is(b, p.CalculatePoint(300, 3), Color.Yellow));
        }
    }
}
