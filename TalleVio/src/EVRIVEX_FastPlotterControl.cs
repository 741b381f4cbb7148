/*
 * Draws up to four traces on a grid with a left and a right Y axis by writing blue, green and red
 * bytes straight into bitmap buffers rather than drawing lines through GDI+. When SetGrid is true,
 * each paint first rebuilds a template byte array holding the background, grid lines, highlight
 * boxes and axis labels. It then copies that template into a working frame and draws reference
 * bands, traces, trigger marks and markers into it with a Bresenham routine. The frame is pushed
 * into a bitmap and drawn, and marker and status text is then written on top through Graphics.
 * Callers feed data through the public X/Y arrays and flags, and call RedrawGrid after changing
 * anything baked into the template; a resize does the same. A CW screen can replace the traces
 * with a blanked centre box and large text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;

namespace TalleVio
{
	/// <summary>
	/// Summary description for EVRIVEX_FastPlotterControl.
	/// </summary>
	public class EVRIVEX_FastPlotterControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// bkgColor fills the template only when EnableBitmapBkg is false, and it fills the CW box.
		/// drawColor and drawColor3 draw traces 1 and 3 on the left axis, and drawColor2 and
		/// drawColor4 draw traces 2 and 4 on the right axis. The axis label brushes are made from
		/// the first two only when the grid is rebuilt.
		/// </summary>
		private Color bkgColor		= Color.Black;
		private Color drawColor		= Color.Yellow;
        private Color drawColor2    = Color.Red;
        private Color drawColor3    = Color.Lime;
        private Color drawColor4    = Color.Fuchsia;
        /// <summary>
        /// refColor1 and refColor2 draw the tolerance bands built from the samples of traces 3 and
        /// 4.
        /// </summary>
        private Color refColor1     = Color.Khaki;
        private Color refColor2     = Color.LightCoral;
		/// <summary>
		/// gridColor paints the division lines into the template. refColor replaces it on the line
		/// chosen by RefPosition1 or RefPosition2 and on that axis label. noteColor serves most
		/// status text and the trigger marks, and noteColor2 serves the external status lines.
		/// </summary>
		private Color gridColor		= Color.Gray;
		private Color refColor		= Color.White;
		private Color noteColor		= Color.Lime;
		private Color noteColor2	= Color.Cyan;
        /// <summary>
        /// Colors of the horizontal peak and average lines and of their captions; both lines use
        /// the left axis scale.
        /// </summary>
        private Color pkColor       = Color.OrangeRed;
        private Color avColor       = Color.DodgerBlue;

		/// <summary>
		/// Number of grid divisions. divY also sets the Y label step: with divY 10 and a range of
		/// -50 to 50, the labels run -50, -40 … +50 from bottom to top.
		/// </summary>
		private int divX			= 10;
		private int divY			= 10;

		/// <summary>
		/// Plot margins in pixels. ScaleParam overwrites all four from the client size at every
		/// grid rebuild, so values set through the Border properties last only until the next
		/// rebuild.
		/// </summary>
		private int borderLeft		= 10;
		private int borderRight		= 10;
		private int borderBottom	= 10;
		private int borderTop		= 10;

        /// <summary>
        /// X range shared by all traces. When start equals end the control works in index mode: X
        /// values are ignored and samples are spread evenly by their index across the plot width.
        /// </summary>
        private double xRangeStart  = 0;	
        private double xRangeEnd	= 400;
		/// <summary>
		/// Left axis range, used by traces 1 and 3, the trace 3 band, the trigger level and the
		/// peak and average lines.
		/// </summary>
		private double yRangeStart	= -50;
		private double yRangeEnd	= 50;
		/// <summary>
		/// Right axis range, used by traces 2 and 4 and by the trace 4 band.
		/// </summary>
		private double yRangeStartR	= -50;
		private double yRangeEndR	= 50;

		/// <summary>
		/// The start, stop and per-division texts are drawn under the plot on every frame. The
		/// legend, power and attenuation texts are drawn into the template and change only after
		/// RedrawGrid.
		/// </summary>
		private string startFreqString	= "Start Freq: 90 MHz";
        private string stopFreqString	= "Stop Freq: 2500 MHz";
        private string mhzPerDivString = "xxxMHz/Div";
        /// <summary>
        /// Axis unit captions. A right unit of exactly "SWR" makes the right labels use an unsigned
        /// format.
        /// </summary>
        private string measUnitLeft		= "dB";
		private string measUnitRight	= "dB";
        private string meas1String		= "MEAS 1: FORWARD 10 dB/div";
        private string meas2String		= "MEAS 2: REFLECTED 10 dB/div";
        private string powerString		= "Power: 107 dBµV";
		private string rxAttString		= "RX Atten: 10 dB";

        /// <summary>
        /// When true, X is mapped through log10. An X value or range end of zero or below gives a
        /// non-finite logarithm, and CalculatePoint then returns Point.Empty.
        /// </summary>
        private bool logXscale = false;
        /// <summary>
        /// When true, the paint handler draws the CW screen instead of traces and marker text.
        /// </summary>
        public bool cwModeFlag = false;


		/// <summary>
		/// Starting fonts. ScaleParam disposes them and replaces them with Arial fonts sized from
		/// the client height at each grid rebuild.
		/// </summary>
		private Font fontAxis = new Font(FontFamily.GenericMonospace.Name, 8);
        private Font fontTest = new Font("Arial", 16 );
        private Font fontCW = new Font("Arial", 24 );

		private IContainer components;
        /// <summary>
        /// Division, counted up from the bottom line, whose grid line and axis label use refColor;
        /// 0 is the bottom line, and 5 with divY 10 is the middle line. RefPosition1 applies when
        /// trace 1 is enabled, RefPosition2 when trace 2 is.
        /// </summary>
        public int RefPosition1 = 5;
        public int RefPosition2 = 5;
        /// <summary>
        /// Half-width of the reference band: each sample of traces 3 and 4 is drawn once shifted up
        /// and once shifted down by this amount, in axis units.
        /// </summary>
        public double Tollerance = 2;
		/// <summary>
		/// Sample indexes of the eight markers; -1 means the slot is unused, and the constructor
		/// starts every slot at -1.
		/// </summary>
		public int[]	MkIdxVector				= new int[8];
		public bool		MkOnScreen				= true;
		/// <summary>
		/// Which legend line, 1 or 2, gets the highlight box and black text when EnableSelMeas is
		/// true.
		/// </summary>
		public int		MeasSelected			= 1;
		/// <summary>
		/// Slot in MkIdxVector whose marker also gets the dashed vertical cursor; -1 selects none.
		/// </summary>
		public int		MkSelectedIdx			= -1;
		/// <summary>
		/// Marker readout strings per slot for traces 1 and 2, plus the delta marker strings. The
		/// drawing loops index 8, 8 and 7 entries directly, which the constructor provides; empty
		/// entries are skipped.
		/// </summary>
		public List<string> MKStringListMeas1 = new List<string>(8);
		public List<string> MKStringListMeas2 = new List<string>(8);
		public List<string> DeltaMkStringList = new List<string>(7);
        /// <summary>
        /// EnableBitmapBkg chooses the "backg" resource image over a plain bkgColor fill.
        /// EnableSelMeas turns on the legend highlight, and EnableDeltaMarkerStr turns on the delta
        /// or cable-length text.
        /// </summary>
        public bool EnableBitmapBkg             = true;
        public bool EnableSelMeas               = true;
        public bool EnableDeltaMarkerStr        = true;
        /// <summary>
        /// Cap on drawn points: trace loops stop when their index reaches MaxPointNumber - 1, or
        /// MaxPointNumber - 2 in index mode. The default 0 never matches, so every point is drawn.
        /// </summary>
        public int MaxPointNumber;
        public bool ShowDateTime                = false;
        public bool ShowExtStatus;
        /// <summary>
        /// Start times of the dotted trigger-level and offset lines; each line is shown for two
        /// seconds after its time, while the small triangles remain.
        /// </summary>
        public DateTime StartDisplayTrig        = DateTime.Now;
        public DateTime StartDisplayOffset      = DateTime.Now;
		/// <summary>
		/// Layout of the marker readouts. Value 1 puts trace 1 in the left column and trace 2 in
		/// the middle column. Value 0 interleaves both traces, slots 0–3 on the left and 4–7 in the
		/// middle. Any other value draws no readouts.
		/// </summary>
		public int MKStringOrder;

		//
		// Buffer Grafico
		//
        private Bitmap			b_grid;
        /// <summary>
        /// b_grid holds background, grid and labels. b_data1 starts as a copy of it, receives each
        /// finished frame and is the bitmap drawn to the screen. b_data is created and disposed
        /// with the other two.
        /// </summary>
        private Bitmap			b_data;
        private Bitmap			b_data1;

		// Buffer Dati Bitmap grafica
		private BitmapData		bmpGridData;
		/// <summary>
		/// Their Stride is read as the row length in bytes for all pixel arithmetic, also after
		/// unlocking. b_grid and b_data1 share size and format, so the two strides agree.
		/// </summary>
		private BitmapData		bmpData1;
		//
		// Buffer Dati Bitmap U8
		//
		private byte[]			rgbValues;

		//
		// Chart Area
		//
		private Rectangle		ChartArea;

		//origine e dati bitmap grafica
		private byte[]			rgbGridValues;
		/// <summary>
		/// bytes_grid is Stride × height of the grid bitmap and the length of both byte arrays.
		/// rgbGridValues is the template every frame starts from, labels included.
		/// </summary>
		private int				bytes_grid;
        /// <summary>
        /// The constructor, RedrawGrid and resizes set this flag; InitGrid rebuilds the template
        /// only while it is true and clears it when done.
        /// </summary>
        private bool			SetGrid = true;
		/// <summary>
		/// r_y is the rows left over when the plot height is divided by divY. It is cut from the
		/// bottom so every division is the same whole number of pixels. Example: 512 tall with
		/// margins 43 and 53 leaves 416, and 416 % 10 = 6, so b_bottom is 453 and each division is
		/// 41 pixels.
		/// </summary>
		int						r_x;
		int						r_y;

		/// <summary>
		/// Plot edges in pixels, set at each rebuild: bound_left equals borderLeft, bound_right is
		/// the width minus borderRight, b_top is borderTop, and b_bottom is the bottom margin line
		/// lifted by r_y. All mapping and clipping use them.
		/// </summary>
		public int				bound_left;
		public int				bound_right;
		public int				b_top;
		public int				b_bottom;



		// Curve data
        public double[] Xdata1;
        public double[] Ydata1;
        public double[] Xdata2;
        public double[] Ydata2;
        public double[] Xdata3;
        public double[] Ydata3;
        public double[] Xdata4;
        public double[] Ydata4;

        /// <summary>
        /// First sample drawn for traces 1–4 in X-range mode and the start of the peak and average
        /// scan. Markers on trace 1 below this index are hidden.
        /// </summary>
        public int InitialIndex = 0;


        /// <summary>
        /// Values 1 and 2 paint a red or green box into the template with black text over it; any
        /// other value shows nothing.
        /// </summary>
        public int TestResponse = 0;// 0 - not OK, 1 - fail, 2 - pass
		/// <summary>
		/// Per-trace display switches. Curve1Enabled and Curve2Enabled also decide which axis
		/// labels, units, legend lines and calibration states appear.
		/// </summary>
		public bool Curve1Enabled;
		public bool Curve2Enabled;
		public bool Curve3Enabled;
		public bool Curve4Enabled;
		public bool Ref12CurveEnabled;
		public bool Ref34CurveEnabled;
        public bool CwLabelVisible = false;
        /// <summary>
        /// The low four bits hold the trace 1 state and the next four bits the trace 2 state: 0
        /// UNCAL, 1 CAL, 2 CAL?. Example: 0x21 shows CAL under the left axis and CAL? under the
        /// right.
        /// </summary>
        public int CalStatus = 0;
        public string StrDemo;


		// Ext Status
		public bool ExtRef = false;
		/// <summary>
		/// ExtDet1 and ExtDet2 are shown only while ShowExtStatus is true; ExtRef is shown on its
		/// own flag.
		/// </summary>
		public bool ExtDet1 = false;
		public bool ExtDet2 = false;

		// Trig level and intermode display
		public bool ShowTrigLevel = false;
		/// <summary>
		/// Trigger level on the left axis scale and horizontal offset on the X scale; both are
		/// drawn when ShowTrigLevel is true.
		/// </summary>
		public double TrigLevel = 0.0;
		public double HOffset = 0.0;

        //Length labels
        public string PkString;
        /// <summary>
        /// Cable-length texts take the place of the delta marker list when ShowCableLength is true.
        /// </summary>
        public string CableLengthStr = "----";
        public string CableLengthL = "";
        public Color CableLengtnStrColor = Color.Lime;
        public bool ShowCableLength = false;
		//
		// WATT Scale
		//
		public bool WattScale		= false;
		/// <summary>
		/// Unit caption and divisor for the left axis labels in watt mode; CalcUnit sets both from
		/// yRangeEnd at each rebuild.
		/// </summary>
		private string		WattUnitMeas= "W";
		private double		PowerConvUnit = 1;

		public bool ShowTrigStatus = false;
		/// <summary>
		/// When ShowTrigStatus is true, 0 shows Wait and any other value shows Triggered.
		/// </summary>
		public int TriggerStatus;

		public bool ShowPkPower = false;
		/// <summary>
		/// Peak and mean of trace 1 from the last DrawData pass. The Found flags are false when
		/// fewer than two samples lie at or after InitialIndex.
		/// </summary>
		public bool MaxValueFound = false;
		public double MaxValue = 0.0;
		public string AvgString;

		public bool ShowAvgPower = false;
		public bool AvgValueFound = false;
		public double AvgValue = 0.0;

		/// <summary>
		/// Left and right label brushes, recreated from DrawColor and DrawColor2 at each rebuild.
		/// </summary>
		private SolidBrush		brushAxisL;
		private SolidBrush		brushAxisR;

        /// <summary>
        /// When true, each frame's reference bands and traces 3, 4 and 1 are copied back into the
        /// template, so they pile up until the grid is rebuilt.
        /// </summary>
        public bool Persist = false;
        public bool ShowCalStatus = false;

		[Description("The start of the data range on the x axis")]
		[Category("Axis")]
		public double XStart
		{
            // Points are mapped with the current range on every paint. The grid lines and axis
            // labels, however, are baked in at rebuild, so a range change needs RedrawGrid to keep
            // them in step.
            get { return xRangeStart; }
            set { xRangeStart = value; }
		}
		[Category("Axis")]
		public double XStop
		{
			get { return xRangeEnd; }
			set { xRangeEnd = value; }
		}
		[Category("Axis")]
		public double YStart
		{
			get { return yRangeStart; }
			set { yRangeStart = value; }
		}
		[Category("Axis")]
		public double YStop
		{
			// In watt mode the top of the left range also picks the unit prefix at the next
			// rebuild.
			get { return yRangeEnd; }
			set { yRangeEnd = value; }
		}
		[Category("Axis")]
		public double YStartR
		{
			get { return yRangeStartR; }
			set { yRangeStartR = value; }
		}
		[Category("Axis")]
		public double YStopR
		{
			get { return yRangeEndR; }
			set { yRangeEndR = value; }
		}

		[Category("Axis")]
		public int DivX
		{
			// Read at rebuild as an integer divisor, so zero makes the rebuild throw.
			get { return divX; }
			set { divX = value; }
		}
		[Category("Axis")]
		public int DivY
		{
			// Also an integer divisor at rebuild and in DrawLabels; zero makes them throw.
			get { return divY; }
			set { divY = value; }
		}

		[Category("Axis")]
		public int BorderLeft
		{
			// Overwritten by ScaleParam at every rebuild, like the other three margins.
			get { return borderLeft; }
			set { borderLeft = value; }
		}
		[Category("Axis")]
		public int BorderRight
		{
			get { return borderRight; }
			set { borderRight = value; }
		}
		[Category("Axis")]
		public int BorderBottom
		{
			get { return borderBottom; }
			set { borderBottom = value; }
		}
		[Category("Axis")]
		public int BorderTop
		{
			get { return borderTop; }
			set { borderTop = value; }
		}

		[Category("Axis")]
		public string StartFreqString
		{
			get { return startFreqString; }
			set { startFreqString = value; }
		}
		[Category("Axis")]
		public string StopFreqString
		{
			get { return stopFreqString; }
			set { stopFreqString = value; }
		}

		[Category("Axis")]
		public string MHzPerDivString
		{
			get { return mhzPerDivString; }
			set { mhzPerDivString = value; }
		}

		[Category("Axis")]
		public string MeasUnitLeft
		{
			// Drawn at rebuild; in watt mode the computed watt unit is shown in its place.
			get { return measUnitLeft; }
			set { measUnitLeft = value; }
		}
		[Category("Axis")]
		public string MeasUnitRight
		{
			// Exactly "SWR" switches the right labels to an unsigned format.
			get { return measUnitRight; }
			set { measUnitRight = value; }
		}

        [Category("Axis")]
        public bool LogXscale
        {
            // Affects point mapping at once, and the grid lines after the next rebuild.
            get { return logXscale; }
            set { logXscale = value;}
        }

		[Category("Labels")]
		public string Meas1String
		{
			// Legend texts are baked into the template, so a change shows after RedrawGrid.
			get { return meas1String; }
			set { meas1String = value; }
		}
		[Category("Labels")]
		public string Meas2String
		{
			get { return meas2String; }
			set { meas2String = value; }
		}
		[Category("Labels")]
		public string PowerString
		{
			// Drawn at rebuild one text line under the bottom margin line, on the left; the
			// attenuation text is right-aligned there.
			get { return powerString; }
			set { powerString = value; }
		}
		[Category("Labels")]
		public string RxAttString
		{
			get { return rxAttString; }
			set { rxAttString = value; }
		}
		
		

		// Colors
		[Category("Colors")]
		public Color BkgColor
		{
			// These colors feed the template at rebuild. The trace colors are read again on every
			// frame.
			get { return bkgColor; }
			set { bkgColor = value; }
		}
		[Category("Colors")]
		public Color DrawColor
		{
			get { return drawColor; }
			set { drawColor = value; }
		}
        [Category("Colors")]
        public Color DrawColor2
        {
            get { return drawColor2; }
            set { drawColor2 = value; }
        }
        [Category("Colors")]
        public Color DrawColor3
        {
            get { return drawColor3; }
            set { drawColor3 = value; }
        }
        [Category("Colors")]
        public Color DrawColor4
        {
            get { return drawColor4; }
            set { drawColor4 = value; }
        }
        [Category("Colors")]
        public Color RefColor1
        {
            get { return refColor1; }
            set { refColor1 = value;}
        }
        [Category("Colors")]
        public Color RefColor2
        {
            get { return refColor2; }
            set { refColor2 = value; }
        }
		[Category("Colors")]
		public Color GridColor
		{
			get { return gridColor; }
			set { gridColor = value; }
		}
		[Category("Colors")]
		public Color RefColor
		{
			get { return refColor; }
			set { refColor = value; }
		}
		[Category("Colors")]
		public Color NoteColor
		{
			get { return noteColor; }
			set { noteColor = value; }
		}
		[Category("Colors")]
		public Color NoteColor2
		{
			get { return noteColor2; }
			set { noteColor2 = value; }
		}
        [Category("Colors")]
        public Color PkColor
        {
            get { return pkColor; }
            set { pkColor = value; }
        }
        [Category("Colors")]
        public Color AvColor
        {
            get { return avColor; }
            set { avColor = value; }
        }

        /// <summary>
        /// Picks the largest of W, mW, µW and nW that keeps the shown value at 1 or more, with
        /// three decimals. Example: 2.5e-4 is below 1e-3, is divided by 1e-6 and gives "250.000µW".
        /// Values below 1e-6, including zero and negatives, are shown in nW, and values of 1 W or
        /// more are not scaled.
        /// </summary>
        private static string FormatWattMeas(double val)
        {
            string outStr = "";
            if( val < 1e-6 )
            {
                val = val / 1e-9;
                outStr = val.ToString("##0.000") + "nW";
            }else if (val < 1.0E-3)
            {
                val = val / 1e-6;
                outStr = val.ToString("##0.000") + "µW";
            }else if (val < 1.0)
            {
                val = val/ 1e-3;
                outStr = val.ToString("##0.000") + "mW";
            }
            else
            {
                outStr = val.ToString("##0.000") + "W";
            }
            return outStr;
        }

        /// <summary>
        /// Only sets the flag; the template is rebuilt at the start of the next paint.
        /// </summary>
        public void RedrawGrid()
        {
            this.SetGrid = true;
        }
		/// <summary>
		/// Half-width and height of the marker triangles in pixels; ScaleParam sets it to 5 ×
		/// height / 460.
		/// </summary>
		private int MkSize = 5;

        /// <summary>
        /// UserPaint, AllPaintingInWmPaint and DoubleBuffer make the paint handler the only drawer,
        /// working through an off-screen buffer.
        /// </summary>
        public EVRIVEX_FastPlotterControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.DoubleBuffer, true);

			// Intialize marker number
			for (int i=0;i<8;i++)
			{
				// The readout lists and marker slots are filled here because the drawing code
				// indexes them without count checks.
				MKStringListMeas1.Add("");
				MKStringListMeas2.Add("");
				MkIdxVector[i] = -1;
			}
			for (int i=0;i<7;i++)
				DeltaMkStringList.Add("");
			WattScale = false;
            SetGrid = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// b_data1 is created last in InitGrid, so when it exists all three bitmaps exist;
			// before the first rebuild none of them do.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			if (disposing && b_data1 != null)
			{
				b_grid.Dispose();
				b_data.Dispose();
				b_data1.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// EVRIVEX_FastPlotterControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "EVRIVEX_FastPlotterControl";
			this.Size = new System.Drawing.Size(1024, 512);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.EVRIVEX_FastPlotterControl_Paint);
			this.Resize += new System.EventHandler(this.EVRIVEX_FastPlotterControl_Resize);
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Outlines a triangle whose tip is at the given point, with its base 8 pixels to the right
        /// and 6 pixels tall, so it points left at the right end of the trigger line. It is drawn
        /// only when TrigLevel lies inside the left axis range.
        /// </summary>
        private void DrawTrigMk(int p1X, int p1Y)
        {
            if (TrigLevel >= yRangeStart && TrigLevel <= yRangeEnd)
            {
                int p2X = p1X + 8;
                int p2Y = p1Y - 3;
                int p3X = p2X;
                int p3Y = p1Y + 3;

                // DrawLine takes red, blue and green in that order, and every caller passes the
                // channels that way.
                DrawLine(p1X, p1Y, p2X, p2Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
                DrawLine(p2X, p2Y, p3X, p3Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
                DrawLine(p3X, p3Y, p1X, p1Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
            }
        }

        /// <summary>
        /// The same triangle turned to point down: tip at the given point, base 8 pixels above and
        /// 6 wide. It marks HOffset at the top edge when the offset lies inside the X range.
        /// </summary>
        private void DrawOffsetMk(int p1X, int p1Y)
        {
            if (HOffset >= xRangeStart && HOffset <= xRangeEnd)
            {
                int p2X = p1X - 3;
                int p2Y = p1Y - 8;
                int p3X = p1X + 3;
                int p3Y = p2Y;

                DrawLine(p1X, p1Y, p2X, p2Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
                DrawLine(p2X, p2Y, p3X, p3Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
                DrawLine(p3X, p3Y, p1X, p1Y, NoteColor.R, NoteColor.B, NoteColor.G, bmpData1.Stride);
            }
        }

        /// <summary>
        /// Draws the marker for one sample index as a filled triangle pointing down, tip on the
        /// sample, once for trace 1 and once for trace 2. Each trace must be enabled and its sample
        /// must lie inside the visible ranges. In index mode the X position comes from the index
        /// instead of the X value.
        /// </summary>
        private void DrawMk(int mk_idx, bool selected)
        {
            Point p1;
            Point p2;

            // Trace 1 also hides markers before InitialIndex; the trace 2 test does not check it.
            if (mk_idx >= 0 && Xdata1 != null && Ydata1 != null && mk_idx < Xdata1.Length && mk_idx >= InitialIndex
                && Curve1Enabled == true && Xdata1[mk_idx] >= xRangeStart && Xdata1[mk_idx] <= xRangeEnd
                && Ydata1[mk_idx] >= yRangeStart && Ydata1[mk_idx] <= yRangeEnd)
            {
                p1 = new Point();
                if (xRangeEnd != xRangeStart)
                {
                    p1 = CalculatePoint(Xdata1[mk_idx], Ydata1[mk_idx]);
                }
                else
                {
                    // Index mode spreads samples evenly over the plot. Example: 1024 wide with
                    // 117-pixel borders leaves 790 pixels, and 101 samples give 7.9 pixels per
                    // step, so index 50 lands at 117 + 395 = 512.
                    double chartWidth = this.Width - borderRight - borderLeft;
                    double chartEltWidth = chartWidth / (Ydata1.Length - 1);

                    p1.X = Convert.ToInt32(borderLeft + chartEltWidth * mk_idx);
                    p1.Y = Convert.ToInt32(b_bottom - ((Ydata1[mk_idx] - yRangeStart) / (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));
                }

                // Two slanted edges and MkSize horizontal rows fill the triangle: row i spans x ±
                // i at i pixels above the tip. With MkSize 5 the top row is 11 pixels wide.
                int rightX = p1.X + MkSize;
                int topY = p1.Y - MkSize;
                int leftX = p1.X - MkSize;

                DrawLine(p1.X, p1.Y, rightX, topY, drawColor.R, drawColor.B, drawColor.G, bmpData1.Stride);
                for (int i = 1; i <= MkSize; i++)
                {
                    DrawLine(p1.X - i, p1.Y - i, p1.X + i, p1.Y - i, drawColor.R, drawColor.B, drawColor.G, bmpData1.Stride);
                }
                DrawLine(leftX, topY, p1.X, p1.Y, drawColor.R, drawColor.B, drawColor.G, bmpData1.Stride);
            }

            if (mk_idx >= 0 && Xdata2 != null && Ydata2 != null && mk_idx < Xdata2.Length
                && Curve2Enabled == true && Xdata2[mk_idx] >= xRangeStart && Xdata2[mk_idx] <= xRangeEnd
                && Ydata2[mk_idx] >= yRangeStartR && Ydata2[mk_idx] <= yRangeEndR)
            {
                p1 = new Point();
                if (xRangeEnd != xRangeStart)
                {
                    p1 = CalculatePointR(Xdata2[mk_idx], Ydata2[mk_idx]);
                }
                else
                {
                    double chartWidth = this.Width - borderRight - borderLeft;
                    double chartEltWidth = chartWidth / (Ydata2.Length - 1);

                    p1.X = Convert.ToInt32(borderLeft + chartEltWidth * mk_idx);
                    p1.Y = Convert.ToInt32(b_bottom - ((Ydata2[mk_idx] - yRangeStartR) / (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));
                }

                int rightX = p1.X + MkSize;
                int topY = p1.Y - MkSize;
                int leftX = p1.X - MkSize;

                DrawLine(p1.X, p1.Y, rightX, topY, drawColor2.R, drawColor2.B, drawColor2.G, bmpData1.Stride);
                for (int i = 1; i <= MkSize; i++)
                {
                    DrawLine(p1.X - i, p1.Y - i, p1.X + i, p1.Y - i, drawColor2.R, drawColor2.B, drawColor2.G, bmpData1.Stride);
                }
                DrawLine(leftX, topY, p1.X, p1.Y, drawColor2.R, drawColor2.B, drawColor2.G, bmpData1.Stride);
            }

            // The selected cursor is a dashed white vertical line at the trace 1 x, spanning the
            // full Y range. It needs a marker index inside trace 1.
            if (selected == true && mk_idx >= 0 && Xdata1 != null && mk_idx < Xdata1.Length)
            {
                // Both ends use trace 1's X with the bottom and top of the left range, giving a
                // full-height white line with 6 pixels on and 3 off.
                p1 = CalculatePoint(Xdata1[mk_idx], yRangeStart);
                p2 = CalculatePoint(Xdata1[mk_idx], yRangeEnd);

                DrawLineDashed(p1.X, p1.Y, p2.X, p2.Y, 255, 255, 255, bmpData1.Stride, 6, 3);
            }
        }

        /// <summary>
        /// Integer Bresenham line into rgbValues; it writes blue, green and red at each pixel and
        /// leaves the alpha byte alone. It walks the longer axis one pixel per step and steps the
        /// shorter axis whenever the error term reaches zero. Example (0,0) to (4,2): dx 4, dy 2,
        /// err starts at 0, and the pixels are (0,0), (1,1), (2,1), (3,2), (4,2). A line whose two
        /// ends coincide draws nothing.
        /// </summary>
        private void DrawLine(int x0, int y0, int x1, int y1, byte r, byte b, byte g, int Stride)
        {
            if (x0 == x1 && y0 == y1)
                return;

            const int bytesPerPixel = 4;

            int dx = x1 - x0;
            int stepX = dx > 0 ? 1 : -1;
            if (dx < 0)
                dx = -dx;

            int dy = y1 - y0;
            int stepY = dy > 0 ? 1 : -1;
            if (dy < 0)
                dy = -dy;

            int dx2 = dx << 1;
            int dy2 = dy << 1;

            if (dy <= dx)
            {
                int err = dy2 - dx;
                for (int n = 0; n <= dx; n++)
                {
                    // Byte offset of the pixel is the row times Stride plus 4 bytes per column.
                    // Only offsets above zero that leave room for three bytes are written; others
                    // are skipped and the walk goes on.
                    int idx = y0 * Stride + x0 * bytesPerPixel;
                    if (idx < rgbValues.Length - 2 && idx > 0)
                    {
                        rgbValues[idx] = b;
                        rgbValues[idx + 1] = g;
                        rgbValues[idx + 2] = r;
                    }
                    // For shallow lines err counts toward the next row change: it gains 2·dy per
                    // column and loses 2·dx per row step.
                    while (err >= 0)
                    {
                        y0 += stepY;
                        err -= dx2;
                    }
                    x0 += stepX;
                    err += dy2;
                }
            }
            else
            {
                // Steep lines swap roles: one pixel per row, with column steps taken from the
                // error term.
                int err = dx2 - dy;
                for (int n = 0; n <= dy; n++)
                {
                    int idx = y0 * Stride + x0 * bytesPerPixel;
                    if (idx < rgbValues.Length - 2 && idx > 0)
                    {
                        rgbValues[idx] = b;
                        rgbValues[idx + 1] = g;
                        rgbValues[idx + 2] = r;
                    }
                    while (err >= 0)
                    {
                        x0 += stepX;
                        err -= dy2;
                    }
                    y0 += stepY;
                    err += dx2;
                }
            }
        }

        /// <summary>
        /// Same Bresenham walk as DrawLine, but a counter lights pixels for dash_l1 steps and skips
        /// dash_l2, then repeats. With 6 and 3, pixels 0–5 are lit, 6–8 are skipped, and the
        /// pattern restarts at 9. With 1 and 1 every other pixel is lit.
        /// </summary>
        private void DrawLineDashed(int x0, int y0, int x1, int y1, byte r, byte b, byte g, int Stride, int dash_l1, int dash_l2)
        {
            if (x0 == x1 && y0 == y1)
                return;

            const int bytesPerPixel = 4;
            int dashCount = 0;
            bool dashOn = true;

            int dx = x1 - x0;
            int stepX = dx > 0 ? 1 : -1;
            if (dx < 0)
                dx = -dx;

            int dy = y1 - y0;
            int stepY = dy > 0 ? 1 : -1;
            if (dy < 0)
                dy = -dy;

            int dx2 = dx << 1;
            int dy2 = dy << 1;

            if (dy <= dx)
            {
                int err = dy2 - dx;
                for (int n = 0; n <= dx; n++)
                {
                    int idx = y0 * Stride + x0 * bytesPerPixel;
                    if (idx < rgbValues.Length - 2 && idx > 0)
                    {
                        // The counter advances only on pixels inside the buffer, so the pattern's
                        // phase starts at the first visible pixel.
                        dashOn = dashCount < dash_l1;
                        dashCount++;
                        if (dashCount >= dash_l1 + dash_l2)
                            dashCount = 0;

                        if (dashOn == true)
                        {
                            rgbValues[idx] = b;
                            rgbValues[idx + 1] = g;
                            rgbValues[idx + 2] = r;
                        }
                    }
                    while (err >= 0)
                    {
                        y0 += stepY;
                        err -= dx2;
                    }
                    x0 += stepX;
                    err += dy2;
                }
            }
            else
            {
                int err = dx2 - dy;
                for (int n = 0; n <= dy; n++)
                {
                    int idx = y0 * Stride + x0 * bytesPerPixel;
                    if (idx < rgbValues.Length - 2 && idx > 0)
                    {
                        dashOn = dashCount < dash_l1;
                        dashCount++;
                        if (dashCount >= dash_l1 + dash_l2)
                            dashCount = 0;

                        if (dashOn == true)
                        {
                            rgbValues[idx] = b;
                            rgbValues[idx + 1] = g;
                            rgbValues[idx + 2] = r;
                        }
                    }
                    while (err >= 0)
                    {
                        x0 += stepX;
                        err -= dy2;
                    }
                    y0 += stepY;
                    err += dx2;
                }
            }
        }

		/// <summary>
		/// Maps a data point to pixels against the left axis. X is its fraction of the X range, or
		/// of the log10 span when logXscale is set, times the plot width, added to bound_left. Y is
		/// its fraction of the left range, measured up from b_bottom. Example: range 0–400 over
		/// 117–907 puts x = 200 at 117 + 0.5 × 790 = 512, and range -50 to 50 over rows 453 to 43
		/// puts y = 0 at 453 - 205 = 248.
		/// </summary>
		public Point CalculatePoint( double x, double y )
		{
			Point pointOut = new Point();
			
			// A zero-width range, the log of a value of zero or below, or a result beyond int
			// range makes Convert.ToInt32 throw; the point is then returned as Point.Empty, (0,0).
			try
			{
                if (logXscale== false)
                {
                    pointOut.X = Convert.ToInt32(bound_left + ((x - xRangeStart) / (xRangeEnd - xRangeStart)) * (bound_right - borderLeft));
                }
                else
                {
                    pointOut.X = Convert.ToInt32( bound_left + (Math.Log( x, 10 ) - Math.Log( xRangeStart, 10 )) / (Math.Log( xRangeEnd, 10 ) - Math.Log( xRangeStart ,10 )) * (bound_right - borderLeft));
                }

			pointOut.Y = Convert.ToInt32( b_bottom - ((y - yRangeStart) / (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));
			}
			catch( Exception )
			{
				return Point.Empty;
			}
			return pointOut;
		}
		/// <summary>
		/// Same X mapping as CalculatePoint; Y uses the right axis range.
		/// </summary>
		public Point CalculatePointR( double x, double y )
		{
			Point pointOut = new Point();
			
			try
			{
                if (logXscale == false)
                {
                    pointOut.X = Convert.ToInt32(bound_left + ((x - xRangeStart) / (xRangeEnd - xRangeStart)) * (bound_right - borderLeft));
                }
                else
                {
                    pointOut.X = Convert.ToInt32( bound_left + (Math.Log( x, 10 ) - Math.Log( xRangeStart, 10 )) / (Math.Log( xRangeEnd, 10 ) - Math.Log( xRangeStart ,10 )) * (bound_right - borderLeft));
                }


                pointOut.Y = Convert.ToInt32(b_bottom - ((y - yRangeStartR) / (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));
			}
			catch( Exception )
			{
				return Point.Empty;
			}
			return pointOut;
		}

        /// <summary>
        /// Sizes are scaled from a reference client height of 460 pixels using integer division. A
        /// height of 230 gives axis font 4, test font 8 and CW font 12. A size never goes below
        /// 1, which the Font constructor needs.
        /// </summary>
        public void ScaleParam()
        {
            int  tmp_fontaxis = (8 * ChartArea.Height) / 460;
            int  tmp_fonttest = (16 * ChartArea.Height) / 460;
            int  tmp_fontcw = (24 * ChartArea.Height) / 460;

            // Each rebuild creates new fonts, so the previous ones are disposed here first.
            fontAxis.Dispose();
            fontTest.Dispose();
            fontCW.Dispose();
            fontAxis = new Font("Arial", Math.Max(tmp_fontaxis, 1));
            fontTest = new Font("Arial", Math.Max(tmp_fonttest, 1));
            fontCW = new Font("Arial", Math.Max(tmp_fontcw, 1));


            // MkSize follows the same 460-pixel reference with integer division: 5 at 460 pixels,
            // 2 at 230.
            MkSize = (5 * ChartArea.Height) / 460;
            // Margins are fixed fractions of the client height and width, rounded by
            // Convert.ToInt32. For a 1024 × 512 client they come to bottom 53, top 43, and left
            // and right 117 pixels each.
            borderBottom    = Convert.ToInt32((0.10438413361169102) * ChartArea.Height);
            borderTop       = Convert.ToInt32((0.08350730688935282) * ChartArea.Height);
            borderLeft      = Convert.ToInt32((0.11428571428571428/*120*/) * ChartArea.Width);
            borderRight     = Convert.ToInt32((0.11428571428571428/*120*/) * ChartArea.Width);
        }


        /// <summary>
        /// Clips a segment to the plot rectangle, then draws it solid when dash_l1 is 0, or dashed.
        /// Horizontal clipping expects p1 to be the left end, as consecutive samples with rising X
        /// are. A segment wholly left or right of the plot, or given right-to-left across an edge,
        /// is not drawn. Crossing points come from y = m·x + q and are truncated by the int casts.
        /// </summary>
        private void ClipAndDrawLine(int p1X,int p1Y,int p2X,int p2Y,Color col,int stride,int dash_l1,int dash_l2)
        {
            bool draw_ok;

            draw_ok = false;

            if (p1X >= bound_left && p2X <= bound_right)
            {
                draw_ok = true;
            }
            else if (p1X < bound_left && p2X > bound_left && p2X <= bound_right)
            {
                // The start lies left of the plot, so it moves onto bound_left along the line.
                // Example: bound_left 117, p1 (100,200), p2 (120,230) give m = 1.5 and q = 50, so
                // the new p1 is (117, 225).
                double m = (double)(p2Y - p1Y) / (double)(p2X - p1X);
                double q = p2Y - m*p2X;
                p1Y = (int)((m*bound_left)+q);
                p1X = bound_left;
                draw_ok = true;
            }
            else if (p1X <= bound_right && p2X > bound_right && p1X >= bound_left)
            {
                double m = (double)(p2Y - p1Y) / (double)(p2X - p1X);
                double q = p2Y - m*p2X;
                p2Y = (int)((m*bound_right)+q);
                p2X = bound_right;
                draw_ok = true;
            }
            else if (p1X < bound_left && p2X > bound_right)
            {
                double m = (double)(p2Y - p1Y) / (double)(p2X - p1X);
                double q = p2Y - m*p2X;
                p1Y = (int)((m*bound_left)+q);
                p1X = bound_left;

                p2Y = (int)((m*bound_right)+q);
                p2X = bound_right;
                draw_ok = true;
            }

            // Top edge: an end above b_top is moved to where the line meets b_top; for a vertical
            // segment only Y changes. If both ends are above, the draw is cancelled.
            if (p1Y <= b_top || p2Y >= b_bottom || p2Y <= b_top)
            {
                if (p1Y >= b_top && p2Y < b_top)
                {
                    if (p1X != p2X)
                    {
                        double m = (double)(p2Y - p1Y) / (double)(p2X - p1X);
                        double q = p2Y - m * p2X;
                        p2X = (int)((1 / m) * (b_top - q));
                    }
                    p2Y = b_top;
                }
                else if (p1Y < b_top && p2Y >= b_top)
                {
                    if (p1X != p2X)
                    {
                        double m = (double)(p2Y - p1Y) / (double)(p2X - p1X);
                        double q = p2Y - m * p2X;
                        p1X = (int)((1 / m) * (b_top - q));
                    }
                    p1Y = b_top;
                }
                else if (p1Y < b_top && p2Y < b_top)
                {
                    draw_ok = false;
                }
            }


            //Per quando supera il bordo basso

            if (p1Y <= b_bottom && p2Y > b_bottom)
            {
                // Bottom edge, same method: the end below b_bottom is pulled up onto it, and a
                // segment wholly below is dropped. Vertical clipping can cancel a draw but never
                // enables one the horizontal tests rejected.
                if (p1X != p2X)
                {
                    double m = (double)(p2Y - p1Y) / (double)(p2X - p1X);
                    double q = p2Y - m * p2X;
                    p2X = (int)((1 / m) * (b_bottom - q));
                }
                p2Y = b_bottom;
            }
            else if (p1Y > b_bottom && p2Y <= b_bottom)
            {
                if (p1X != p2X)
                {
                    double m = (double)(p2Y - p1Y) / (double)(p2X - p1X);
                    double q = p2Y - m * p2X;
                    p1X = (int)((1 / m) * (b_bottom - q));
                }
                p1Y = b_bottom;
            }
            else if (p1Y > b_bottom && p2Y > b_bottom)
            {
                draw_ok = false;
            }


            if (draw_ok == true)
            {

                if (dash_l1 == 0)
                {
                    DrawLine(p1X, p1Y, p2X, p2Y, col.R, col.B, col.G, stride);
                }
                else
                {
                    DrawLineDashed(p1X, p1Y, p2X, p2Y, col.R, col.B, col.G, stride, dash_l1, dash_l2);
                }
            }
        }

		/// <summary>
		/// Writes all text that belongs to the template into b_grid: axis value labels, unit
		/// captions, the legend, bottom notes, test verdict, calibration states, demo text and
		/// external status. It runs only during a rebuild, so this text changes only after
		/// RedrawGrid. Several of these texts are drawn in black over colored boxes that InitGrid
		/// painted at the same spots.
		/// </summary>
		private void DrawLabels( Graphics g )
		{
            float			My;
            int				divy;
			// My holds the upper edge of the last drawn label, starting at the bottom line, and a
			// label is drawn only if My is below half its height above its own centre. Example:
			// divisions 8 pixels apart with labels 20 pixels tall give label 0 drawn, label 1
			// skipped and label 2 drawn, so every other label shows.
			My = this.ClientRectangle.Height - r_y - borderBottom;
			// Whole-pixel division height; thanks to the r_y trim it matches the grid line spacing
			// painted in InitGrid.
			divy = (ChartArea.Height - r_y - borderBottom - borderTop)/divY;

			for (int i = 0; i <= divY; i++)
			{
				int Y	= b_bottom - i * divy;
				// Label i sits i divisions above the bottom and shows the matching left value with
				// an explicit sign. In watt mode the value is divided by PowerConvUnit, so 0.25
				// with mW shows as 250.
				double yPreText	= yRangeStart + (yRangeEnd - yRangeStart) * i / divY;
                string text = "";
				if (WattScale == false)
                    text = yPreText.ToString("+##0.##;-##0.##;+##0.##;");
                else
                {
                    yPreText = yPreText / PowerConvUnit;
                    text = yPreText.ToString("##0.###");
                }

				SizeF sizeOfY = g.MeasureString(text, fontAxis);

				string yPreTextR = "";
				if (this.measUnitRight == "SWR")
					yPreTextR = (yRangeStartR + (yRangeEndR - yRangeStartR) * i / divY).ToString("##0.##");
				else
					yPreTextR = (yRangeStartR + (yRangeEndR - yRangeStartR) * i / divY).ToString("+##0.##;-##0.##;+##0.##;");
				
				if( My > Y - sizeOfY.Height / 2 )//ultima posizione scritta
				{
					if (Curve1Enabled == true)
					{
						// The label on the reference division is drawn with refColor through a new
						// brush.
						if (i == RefPosition1)
						{
							g.DrawString(text, fontAxis, new SolidBrush(RefColor),
								bound_left - sizeOfY.Width - sizeOfY.Height / 4, Y - sizeOfY.Height / 2);
						}
						else
						{
							g.DrawString(text, fontAxis, brushAxisL,
								bound_left - sizeOfY.Width - sizeOfY.Height / 4, Y - sizeOfY.Height / 2);
						}
					}

					if (Curve2Enabled == true)
					{
						if (i == RefPosition2)
						{
							g.DrawString(yPreTextR, fontAxis, new SolidBrush(RefColor),
								bound_right + sizeOfY.Height / 4, Y - sizeOfY.Height / 2);
						}
						else
						{
							g.DrawString(yPreTextR, fontAxis, brushAxisR,
								bound_right + sizeOfY.Height / 4, Y - sizeOfY.Height / 2);
						}
					}
					My = Y - sizeOfY.Height;
				}
				

			}

			SizeF yCaptionSizeLeft = g.MeasureString(measUnitLeft, fontAxis);
			if (Curve1Enabled == true)
			{
				if (WattScale == false)
				{
					// Unit captions sit in the side margins, one and a half text lines from the
					// top.
					g.DrawString(measUnitLeft, fontAxis, brushAxisL,
						borderLeft / 2 - (3 * yCaptionSizeLeft.Width) / 4, (1.5f * fontAxis.Height));
				}
				else
				{
					g.DrawString(WattUnitMeas, fontAxis, brushAxisL,
						borderLeft / 2 - (3 * yCaptionSizeLeft.Width) / 4, (1.5f * fontAxis.Height));

				}
			}
			SizeF yCaptionSizeRight = g.MeasureString(measUnitRight, fontAxis);
			if (Curve2Enabled == true)
			{
                g.DrawString(this.measUnitRight, fontAxis, brushAxisR,
                    this.Width - borderRight / 2 - yCaptionSizeRight.Width / 4,
                    (1.5f * fontAxis.Height));
			}

			SizeF sizeMeas1 = g.MeasureString("MEAS 1:", fontAxis);
							 
			// With EnableSelMeas, the selected legend line is written in black over the highlight
			// box that InitGrid painted at the same position; otherwise both lines use their axis
			// brushes.
			if( EnableSelMeas == true )
			{
			if (MeasSelected == 1)
			{
				if( Curve1Enabled == true )
				g.DrawString( "MEAS 1: ", fontAxis, new SolidBrush( Color.Black ), 
					borderLeft, (float)(fontAxis.Height) );
				if( Curve2Enabled == true )
				g.DrawString( "MEAS 2: ", fontAxis, brushAxisR, 
					borderLeft, (float)(fontAxis.Height  * 2));
			}
			else
			{

				if( Curve1Enabled == true )
				g.DrawString( "MEAS 1: ", fontAxis, brushAxisL, 
					borderLeft, (float)(fontAxis.Height) );
				if( Curve2Enabled == true )
				g.DrawString( "MEAS 2: ", fontAxis, new SolidBrush( Color.Black ), 
					borderLeft, (float)(fontAxis.Height *2) );
			}
			}
			else
			{
				if( Curve1Enabled == true )
				g.DrawString( "MEAS 1: ", fontAxis, brushAxisL, 
					borderLeft, (float)(fontAxis.Height) );
				if( Curve2Enabled == true )
				g.DrawString( "MEAS 2: ", fontAxis, brushAxisR, 
					borderLeft, (float)(fontAxis.Height  * 2));
			}

			if (Curve1Enabled == true)
				g.DrawString( meas1String, fontAxis, brushAxisL, 
					borderLeft + sizeMeas1.Width, (float)(fontAxis.Height) );

            if (Curve2Enabled == true)
            g.DrawString( meas2String, fontAxis, brushAxisR, 
				borderLeft + sizeMeas1.Width, (float)(fontAxis.Height + fontAxis.Height) );

			g.DrawString( powerString, fontAxis, new SolidBrush( noteColor ),
                bound_left, ChartArea.Height - borderBottom + fontAxis.Height );

			SizeF sizeOfAtt = g.MeasureString( rxAttString, fontAxis );
			g.DrawString( rxAttString, fontAxis, new SolidBrush( noteColor ),
                bound_right - sizeOfAtt.Width, ChartArea.Height - borderBottom + fontAxis.Height );

        if (CwLabelVisible == true)
        {
            SizeF cwModeSize = g.MeasureString("CW mode:", fontAxis);
            g.DrawString("CW mode", fontAxis, new SolidBrush(noteColor), this.Width / 2 - cwModeSize.Width / 2,
                ChartArea.Height - borderBottom);
        }
        // The verdict is right-aligned to the plot edge, over the red or green box that InitGrid
        // sized from the same measured word.
        if (TestResponse == 1)
        {
            SizeF statusTestSize = g.MeasureString("FAIL", fontTest);
            g.DrawString(" Fail", fontTest, new SolidBrush(Color.Black),
                this.Width - borderRight - statusTestSize.Width, fontAxis.Height);
        }
        else if (TestResponse == 2)
        {
            SizeF statusTestSize = g.MeasureString("PASS", fontTest);
            g.DrawString(" Pass", fontTest, new SolidBrush(Color.Black),
                this.Width - borderRight - statusTestSize.Width, fontAxis.Height);
        }

        // Splits CalStatus into the trace 1 nibble and the trace 2 nibble; values other than 0–2
        // keep the text UNCAL.
        int calState = CalStatus & 0xf;
        int calStateB = (CalStatus & 0xf0) >> 4;

        string calStatStr = "UNCAL";
        switch (calState)
        {
            case 0:
                calStatStr = "UNCAL";
                break;
            case 1:
                calStatStr = "CAL";
                break;
            case 2:
                calStatStr = "CAL?";
                break;
        }
        SizeF calSize = g.MeasureString(calStatStr, fontAxis);

        if (Curve1Enabled == true && ShowCalStatus == true)
        {
            g.DrawString(calStatStr, fontAxis, new SolidBrush(Color.Black), bound_left / 2 - calSize.Width / 2, ChartArea.Height - borderBottom + fontAxis.Height);
        }
        calStatStr = "UNCAL";
        switch (calStateB)
        {
            case 0:
                calStatStr = "UNCAL";
                break;
            case 1:
                calStatStr = "CAL";
                break;
            case 2:
                calStatStr = "CAL?";
                break;
        }

        calSize = g.MeasureString(calStatStr, fontAxis);
        if (Curve2Enabled == true && ShowCalStatus == true)
        {
            g.DrawString(calStatStr, fontAxis, new SolidBrush(Color.Black), this.Width -  borderRight / 2 - calSize.Width / 2, ChartArea.Height - borderBottom + fontAxis.Height);
        }
        // The demo text goes in the top margin at three quarters of the width whenever it differs
        // from the empty string.
        if (StrDemo != "")
        {
            g.DrawString(StrDemo, fontAxis, new SolidBrush(noteColor), this.Width / 2 + this.Width / 4, borderTop/2 - fontAxis.Height/2);
        }

        if (ExtRef == true)
            g.DrawString("Ext Reference", fontAxis, new SolidBrush(noteColor2), bound_left,
                ChartArea.Height - borderBottom + 2 * fontAxis.Height);

        // External detector captions sit at the centre and at three quarters of the width, on the
        // second text line below the plot.
        if (ShowExtStatus == true)
        {
            if (ExtDet1 == true)
            {
                SizeF extSize = g.MeasureString("Ext Det. 1", fontAxis);

                g.DrawString("Ext Det. 1", fontAxis, new SolidBrush(noteColor2), this.Width / 2 - extSize.Width / 2,
                    ChartArea.Height - borderBottom + 2 * fontAxis.Height);
            }


            if (ExtDet2 == true)
            {
                SizeF extSize = g.MeasureString("Ext Det. 2", fontAxis);
                g.DrawString("Ext Det. 2", fontAxis, new SolidBrush(noteColor2), this.Width / 2 + this.Width / 4 - extSize.Width / 2,
                        ChartArea.Height - borderBottom + 2 * fontAxis.Height);
            }
        }
		}

        /// <summary>
        /// Writes a marker number just above the triangle for each trace whose sample is visible,
        /// repeating DrawMk's position math. The text goes straight to the paint Graphics after the
        /// frame bitmap has been drawn, so no buffer keeps it.
        /// </summary>
        private void DrawMkLabel(int mk_idx, Graphics g, string mk_label)
        {
            // The outer test rejects -1 (no marker), indexes past Xdata1, and indexes before
            // InitialIndex. The trace 2 test also rejects indexes past Xdata2.
            if (mk_idx != -1 && Xdata1 != null && mk_idx < Xdata1.Length && mk_idx >= InitialIndex)
            {

                if (Xdata1 != null && Ydata1 != null && Xdata1[mk_idx] >= xRangeStart &&
                    Xdata1[mk_idx] <= xRangeEnd && Ydata1[mk_idx] >= yRangeStart && Ydata1[mk_idx] <= yRangeEnd && Xdata1 != null && Ydata1 != null
                    && Curve1Enabled == true)
                {
                    //Drawing markers
                    int templateHeight = 5;

                    Point p1 = new Point();
                    if (xRangeStart != xRangeEnd)
                    {
                        p1 = CalculatePoint(Xdata1[mk_idx], Ydata1[mk_idx]);
                    }
                    else
                    {
                        double chartWidth = this.Width - borderRight - borderLeft;
                        double chartEltWidth = chartWidth / (Ydata1.Length - 1);

                        p1.X = Convert.ToInt32(borderLeft + chartEltWidth * mk_idx);
                        p1.Y = Convert.ToInt32(b_bottom - ((Ydata1[mk_idx] - yRangeStart) / (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));
                    }

                    // The text is raised 5 plus 3 pixels above the tip, with its left edge at the
                    // triangle's left corner.
                    int p2_Y = p1.Y - templateHeight;

                    g.DrawString(mk_label, fontAxis, new SolidBrush(drawColor), p1.X - MkSize, p2_Y - fontAxis.Height - 3);
                }

                if (Xdata2 != null && Ydata2 != null && mk_idx < Xdata2.Length && Xdata2[mk_idx] >= xRangeStart &&
                    Xdata2[mk_idx] <= xRangeEnd && Ydata2[mk_idx] >= yRangeStartR && Ydata2[mk_idx] <= yRangeEndR && Xdata2 != null && Ydata2 != null
                    && Curve2Enabled == true)
                {
                    //Drawing markers
                    const int templateHeight = 5;

                    Point p2 = new Point();
                    if (xRangeStart != xRangeEnd)
                    {
                        p2 = CalculatePointR(Xdata2[mk_idx], Ydata2[mk_idx]);
                    }
                    else
                    {
                        double chartWidth = this.Width - borderRight - borderLeft;
                        double chartEltWidth = chartWidth / (Ydata1.Length - 1);

                        p2.X = Convert.ToInt32(borderLeft + chartEltWidth * mk_idx);
                        p2.Y = Convert.ToInt32(b_bottom - ((Ydata2[mk_idx] - yRangeStartR) / (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));
                    }

                    int p2_Y = p2.Y - templateHeight;

                    g.DrawString(mk_label, fontAxis, new SolidBrush(drawColor2), p2.X - MkSize, p2_Y - fontAxis.Height - 3);
                }
            }
        }

		/// <summary>
		/// Draws the numbers 1–8 for the marker slots. Then comes the readout text when MkOnScreen
		/// is true, followed by delta marker or cable length text, date and time, trigger status,
		/// and the peak and average captions. It runs after DrawData in each paint, so it shows the
		/// MaxValue and AvgValue just computed and lies on top of the frame image.
		/// </summary>
		private void DrawMkLabels( Graphics g )
		{
            DrawMkLabel(MkIdxVector[0], g, "1");
            DrawMkLabel(MkIdxVector[1], g, "2");
            DrawMkLabel(MkIdxVector[2], g, "3");
            DrawMkLabel(MkIdxVector[3], g, "4");
            DrawMkLabel(MkIdxVector[4], g, "5");
            DrawMkLabel(MkIdxVector[5], g, "6");
            DrawMkLabel(MkIdxVector[6], g, "7");
            DrawMkLabel(MkIdxVector[7], g, "8");

			if (MkOnScreen == true)
			{
					// Both readout columns start at the top plot edge and move down one text line
					// per non-empty string, so empty strings leave no gap.
					int NextMeas1Val	= b_top;
					int NextMeas2Val	= b_top;

				if (MKStringOrder == 1)
				{
					for (int curMkIdx=0;curMkIdx<8;curMkIdx++)
					{
						if (MKStringListMeas1[curMkIdx] != "" )
						{
							g.DrawString( MKStringListMeas1[curMkIdx], fontAxis, 
								new SolidBrush( drawColor ), borderLeft, NextMeas1Val );
							NextMeas1Val += fontAxis.Height;
						}
					}
				}

				if (MKStringOrder == 1)
				{
					for (int curMkIdx=0;curMkIdx<MKStringListMeas1.Count;curMkIdx++)
					{
						if (MKStringListMeas2[curMkIdx] != "" )
						{
							g.DrawString( MKStringListMeas2[curMkIdx], fontAxis, 
								new SolidBrush( drawColor2 ), ChartArea.Width / 2, NextMeas2Val );
							NextMeas2Val += fontAxis.Height;
						}
					}
				}
				else if (MKStringOrder == 0)
				{
					// Order 0: for each slot the trace 1 string comes before the trace 2 string;
					// slots 0–3 fill the left column and slots 4–7 the middle column.
					for (int curMkIdx=0;curMkIdx<4;curMkIdx++)
					{
						if (MKStringListMeas1[curMkIdx] != "" )
						{
							g.DrawString( MKStringListMeas1[curMkIdx], fontAxis, 
								new SolidBrush( drawColor ), borderLeft, NextMeas1Val );
							NextMeas1Val += fontAxis.Height;
						}
						if (MKStringListMeas2[curMkIdx] != "" )
						{
							g.DrawString( MKStringListMeas2[curMkIdx], fontAxis, 
								new SolidBrush( drawColor2 ), borderLeft, NextMeas1Val );
							NextMeas1Val += fontAxis.Height;
						}
					}

					for (int curMkIdx=4;curMkIdx<8;curMkIdx++)
					{
						if (MKStringListMeas1[curMkIdx] != "" )
						{
							g.DrawString( MKStringListMeas1[curMkIdx], fontAxis, 
								new SolidBrush( drawColor ), ChartArea.Width / 2, NextMeas2Val );
							NextMeas2Val += fontAxis.Height;
						}
						if (MKStringListMeas2[curMkIdx] != "" )
						{
							g.DrawString( MKStringListMeas2[curMkIdx], fontAxis, 
								new SolidBrush( drawColor2 ), ChartArea.Width / 2, NextMeas2Val );
							NextMeas2Val += fontAxis.Height;
						}
					}
				}
			}


			//
            //Delta Markers
			//

                int cableLenTempY;

                // Delta strings stack upward from one line above the bottom edge, starting with
                // entry 6, so entry 0 ends up highest.
                if (EnableDeltaMarkerStr == true)
                {
                    if (ShowCableLength == false)
                    {
                        cableLenTempY = b_bottom - fontAxis.Height;
                    }
                    else
                    {
                        cableLenTempY = b_bottom - fontAxis.Height - 2;
                    }

                    if (ShowCableLength == false)
                    {
                        for (int curDeltaMk = 6; curDeltaMk >= 0; --curDeltaMk)
                        {
                            if (DeltaMkStringList[curDeltaMk] != "")
                            {
                                g.DrawString(DeltaMkStringList[curDeltaMk], fontAxis,
                            new SolidBrush(noteColor), borderLeft, cableLenTempY);

                                cableLenTempY -= fontAxis.Height;
                            }                    
                        }
                    }
                    else
                    {
                        // Cable length mode writes a small note just above the bottom edge, with
                        // CableLengthL placed after the width of "Cable Length " in the large
                        // font. The large caption plus CableLengthStr goes one large line above
                        // it.
                        string strLenL = "Cable Length ";
                        g.DrawString("  (Marker Extimated)", fontAxis, new SolidBrush(noteColor), borderLeft, cableLenTempY);
                        g.DrawString(CableLengthL, fontAxis, new SolidBrush(noteColor), borderLeft + g.MeasureString(strLenL, fontTest).Width, cableLenTempY);

                        cableLenTempY -= fontTest.Height;
                        g.DrawString(strLenL + CableLengthStr, fontTest, new SolidBrush(noteColor), borderLeft, cableLenTempY);
                    }
                }



                // The current time is read on every paint.
                if (ShowDateTime == true)
                {
                    DateTime dateTim;
                    dateTim = DateTime.Now;
                    string dateString = dateTim.ToLongDateString() + " " + dateTim.ToLongTimeString();
                    SizeF extSizeDT = g.MeasureString(dateString, fontAxis);

                    g.DrawString(dateString, fontAxis, new SolidBrush(noteColor), this.Width / 2 - extSizeDT.Width / 2, 1);


                }

                if (ShowTrigStatus == true)
                {
                    string trigString = "";
                    if (TriggerStatus == 0)
                    {
                        trigString = "Wait";
                    }
                    else
                    {
                        trigString = "Triggered";
                    }
                    SizeF extSize3 = g.MeasureString(trigString, fontAxis);

                    g.DrawString(trigString, fontAxis, new SolidBrush(noteColor), this.Width - BorderRight / 2 - (int)(extSize3.Width / 2), borderTop / 2 - fontAxis.Height / 2);
                }

                // powerLabelY stacks the peak caption and value down from the top margin. The
                // average block continues below them when both are shown, or starts at the top
                // margin when it is shown alone.
                int powerLabelY = borderTop;
                if(ShowPkPower == true)
                {
                    if (MaxValueFound == true)
                    {
                        if (WattScale == false)
                        {
                            PkString = MaxValue.ToString("##0.0") + "dBm";
                        }
                        else
                        {
                            PkString = FormatWattMeas(MaxValue);
                        }
                        // The caption is placed twice the width of "Pk Power" left of bound_right;
                        // the average caption reuses that width, so the two captions line up.
                        SizeF sizePeakStr = g.MeasureString("Pk Power", fontAxis);
                        SizeF extSize4 = g.MeasureString(PkString, fontTest);

                        powerLabelY = borderTop;
                        g.DrawString("Pk Power", fontAxis, new SolidBrush(pkColor), bound_right - (int)(sizePeakStr.Width * 2), powerLabelY);
                        powerLabelY += fontAxis.Height;
                        g.DrawString(PkString, fontTest, new SolidBrush(pkColor), bound_right - (int)(extSize4.Width), powerLabelY);
                        powerLabelY += fontTest.Height;
                    }
                    else
                    {
                        PkString = " --- ";
                    }
                }

                if (ShowAvgPower == true)
                {
                    if (AvgValueFound == true)
                    {
                        if (WattScale == false)
                        {
                            AvgString = AvgValue.ToString("##0.0") + "dBm";
                        }
                        else
                        {
                            AvgString = FormatWattMeas(AvgValue);
                        }
                        SizeF sizeAvgStr = g.MeasureString("Pk Power", fontAxis);
                        SizeF extSize4B = g.MeasureString(AvgString, fontTest);

                        g.DrawString("Avg Power", fontAxis, new SolidBrush(avColor), bound_right - (int)(sizeAvgStr.Width * 2), powerLabelY);
                        powerLabelY += fontAxis.Height;
                        g.DrawString(AvgString, fontTest, new SolidBrush(avColor), bound_right - (int)(extSize4B.Width), powerLabelY);
                    }
                    else
                    {
                        AvgString = " --- ";
                    }
                }
		}

        /// <summary>
        /// Picks the watt unit from the top of the left range, with the same thresholds as
        /// FormatWattMeas. Example: yRangeEnd 0.5 gives mW and divisor 1e-3, so a label value of
        /// 0.25 shows as 250.
        /// </summary>
        private void CalcUnit()
        {
            if (yRangeEnd < 1.0E-6)
            {
                PowerConvUnit = 1.0E-9;
                WattUnitMeas = "nW";
            }
            else if (yRangeEnd < 1.0E-3)
            {
                PowerConvUnit = 1.0E-6;
                WattUnitMeas = "µW";
            }
            else if (yRangeEnd < 1.0)
            {
                PowerConvUnit = 1.0E-3;
                WattUnitMeas = "mW";
            }
            else
            {
                PowerConvUnit = 1.0;
                WattUnitMeas = "W";
            }
        }

		/// <summary>
		/// Rebuilds the template when SetGrid is true and otherwise does nothing. It scales margins
		/// and fonts, loads or creates the background and derives the plot bounds. It copies the
		/// background pixels into rgbGridValues, paints grid lines and boxes into that array,
		/// writes it back into b_grid, draws it and draws the labels onto b_grid. Finally it copies
		/// b_grid into b_data1 and reads b_data1 back into rgbGridValues, so the labels become part
		/// of the template.
		/// </summary>
		private void InitGrid(PaintEventArgs e)
		{
			if (SetGrid == true)
            {
                // Unit and brushes come first because DrawLabels, called at the end, uses them.
                CalcUnit();
                brushAxisL = new SolidBrush(DrawColor);
                brushAxisR = new SolidBrush(DrawColor2);

				// The chart covers the whole client area; its size fixes the bitmap and buffer
				// sizes until the next rebuild.
				ChartArea = this.ClientRectangle;

				e.Graphics.Clip = new Region(ChartArea);
			
			// Origine assi

                ScaleParam();

				// Without the image option, the background is a blank square bitmap that is
				// stretched below; with it, the "backg" resource takes its place.
				Bitmap backImage = new Bitmap(ChartArea.Height, ChartArea.Height);

                if (EnableBitmapBkg == true)
                {
                    backImage.Dispose();
                    ResourceManager rm = new ResourceManager("TalleVio.bitmap", Assembly.GetExecutingAssembly());
                    backImage = (System.Drawing.Bitmap)rm.GetObject("backg");
                }


				r_x = (ChartArea.Width - borderLeft - borderRight)%divX;
				r_y = (ChartArea.Height - borderTop - BorderBottom)%divY;

				// The bounds depend on the margins ScaleParam has just set, which is why
				// ScaleParam runs first.
				bound_left = borderLeft;
				bound_right = this.Width - borderRight;
				b_top = ChartArea.Top + borderTop;
				b_bottom = ChartArea.Bottom - BorderBottom - r_y;


				//grid bitmap creation
                if (b_data1 != null)
                {
                    // Releases the bitmaps from the previous rebuild.
                    b_grid.Dispose();
                    b_data.Dispose();
                    b_data1.Dispose();
                }
                // Scaling the background into a new Bitmap of the client size gives a 32-bit ARGB
                // bitmap, which matches the 4-bytes-per-pixel arithmetic used throughout.
                b_grid = new System.Drawing.Bitmap(backImage, ChartArea.Width, ChartArea.Height);
                b_data = new System.Drawing.Bitmap(ChartArea.Width, ChartArea.Height);
                backImage.Dispose();

				//4 bytes per pixel
                bmpGridData = b_grid.LockBits(ChartArea, System.Drawing.Imaging.ImageLockMode.ReadWrite, b_grid.PixelFormat);
				// b_grid stays locked while the grid is painted in the managed copy, and is
				// unlocked after that copy is written back.
				IntPtr positioning = bmpGridData.Scan0;

				//displayed data byte number
				bytes_grid	= bmpGridData.Stride * b_grid.Height;
				// Both arrays have the full Stride × height size, so a whole-frame copy is one
				// loop or one Marshal.Copy.
				rgbGridValues	= new byte[bytes_grid];
				rgbValues		= new byte[bytes_grid];

				System.Runtime.InteropServices.Marshal.Copy(positioning, rgbGridValues, 0, bytes_grid);
				
				
				//unit/div Xaxis
				double divXunit=(this.xRangeEnd-this.xRangeStart)/divX;

				///interlines number drawed
				int divy=System.Convert.ToInt32((double)(ChartArea.Height-borderTop-BorderBottom-r_y)/(double)(divY));
				

                // Plain background: every pixel gets bkgColor, alpha included.
                if (EnableBitmapBkg == false)
                {
				for (int i=0;i<rgbGridValues.Length;i+=4)
				{
					rgbGridValues[i]	= bkgColor.B;//back grid blue
					rgbGridValues[i + 1]= bkgColor.G;//back grid green
					rgbGridValues[i + 2]= bkgColor.R;//back grid red
					rgbGridValues[i + 3]= bkgColor.A;
				}
                }

				//ORIZONTAL LINES
				for (int i = 0; i < divY; i++)
				{
					// Loop row i lies i divisions below the top, so it pairs with axis label divY
					// - i; the row where i equals divY - RefPosition uses refColor. Example: divY
					// 10 and RefPosition1 3 color row 7. Position 0 never matches here and is
					// handled by the bottom line below.
					if ((i == divY - RefPosition1) && (Curve1Enabled == true) || (i == divY - RefPosition2 && Curve2Enabled == true))
					{
							for (int n=4*borderLeft;n<4*bound_right;n+=4)
							{
								rgbGridValues[borderTop*bmpGridData.Stride + i * divy *
									bmpGridData.Stride + n]			= refColor.B;
								rgbGridValues[borderTop*bmpGridData.Stride + i * divy *
									bmpGridData.Stride + n + 1]		= refColor.G;
								rgbGridValues[borderTop*bmpGridData.Stride + i * divy *
									bmpGridData.Stride + n + 2]		= refColor.R;
							}
							
					}
					else
					{
						for (int n=4*borderLeft;n<4*bound_right;n+=4)
						{
							rgbGridValues[borderTop*bmpGridData.Stride + i * divy *
								bmpGridData.Stride + n]  = gridColor.B;
							rgbGridValues[borderTop*bmpGridData.Stride + i * divy *
								bmpGridData.Stride + n + 1]= gridColor.G;
							rgbGridValues[borderTop*bmpGridData.Stride + i * divy *
								bmpGridData.Stride + n + 2]= gridColor.R;
						}
					}
				}

// Per fissare dei valori di scala
				for (int i=b_top;i<=b_bottom;i++)
				{
					 // Right edge of the plot, from top to bottom.
					 rgbGridValues[4*bound_right+i*bmpGridData.Stride]     = gridColor.B;
					 rgbGridValues[4*bound_right+i*bmpGridData.Stride + 1] = gridColor.G;
					 rgbGridValues[4*bound_right+i*bmpGridData.Stride + 2] = gridColor.R;
				}

                // Linear X grid: divX vertical lines at positions from CalculatePoint. The step
                // divXunit is the range divided by divX.
                if (logXscale == false && xRangeEnd != xRangeStart)
                {
                    // i = 0 lands on the left edge, and the right edge is the line drawn above, so
                    // divX lines here give divX divisions.
                    for (int i = 0; i < divX; i++)
                    {

                        //ORIZONTAL AXIS
                        Point tmpPoint = CalculatePoint(xRangeStart + divXunit * i, yRangeStart);

                        int posiX = tmpPoint.X;

                        //VERTICAL AXIS
                        for (int k = borderTop; k <= b_bottom; k++)
                        {
                            rgbGridValues[4 * (posiX) + k * bmpGridData.Stride] = gridColor.B;
                            rgbGridValues[4 * (posiX) + k * bmpGridData.Stride + 1] = gridColor.G;
                            rgbGridValues[4 * (posiX) + k * bmpGridData.Stride + 2] = gridColor.R;
                        }
                    }
                }
                else if (logXscale == true && xRangeEnd != xRangeStart) // logaritmic axis
                {
                    int unit = System.Convert.ToInt32((ChartArea.Width - borderLeft - borderRight) 
                                                / (Math.Log(xRangeEnd, 10) - Math.Log(xRangeStart, 10)));

                    int div_x = System.Convert.ToInt32(Math.Log(xRangeEnd, 10) - Math.Log(xRangeStart, 10) + 0.5);

                    int b_loc = CalculatePoint((Math.Pow(10, Math.Floor(Math.Log(xRangeStart, 10)))), 1).X;

                    // In log mode this branch draws both plot edges itself.
                    for (int k = borderTop; k <= b_bottom; k++)
                    {
                        rgbGridValues[4 * (BorderLeft) + k * bmpGridData.Stride] = gridColor.B;
                        rgbGridValues[4 * (BorderLeft) + k * bmpGridData.Stride + 1] = gridColor.G;
                        rgbGridValues[4 * (BorderLeft) + k * bmpGridData.Stride + 2] = gridColor.R;
                        rgbGridValues[4 * (ChartArea.Right - BorderRight) + k * bmpGridData.Stride] = gridColor.B;
                        rgbGridValues[4 * (ChartArea.Right - BorderRight) + k * bmpGridData.Stride + 1] = gridColor.G;
                        rgbGridValues[4 * (ChartArea.Right - BorderRight) + k * bmpGridData.Stride + 2] = gridColor.R;
                    }

                    for (int q = 0; q <= div_x; q++)
                    {
                        int res = b_loc + q*(unit);
                        
                        for (int log_offset = 1; log_offset <= 10; ++log_offset)
                        {
                            int log_locX = res + Convert.ToInt32(Math.Log(log_offset, 10) * unit);
                            
                            if (log_locX >= BorderLeft && log_locX <= bound_right)
                            {
                                for (int k = borderTop; k <= b_bottom; k++)
                                {
                                    rgbGridValues[4 * (log_locX) + k * bmpGridData.Stride] = gridColor.B;
                                    rgbGridValues[4 * (log_locX) + k * bmpGridData.Stride + 1] = gridColor.G;
                                    rgbGridValues[4 * (log_locX) + k * bmpGridData.Stride + 2] = gridColor.R;
                                }
                            }
                        }
                    }

                }
                else if (xRangeEnd == xRangeStart)
                {
                    // Index mode: divX evenly spaced lines, starting at bound_left.
                    double xDecPart = (bound_right - bound_left) / (double)DivX;
                    for (int iLocal = 0; iLocal < divX; iLocal++)
                    {
                        //ORIZONTAL AXIS
                        int tmp_posiX = Convert.ToInt32(xDecPart * iLocal) + bound_left;

                        //VERTICAL AXIS
                        for (int k = borderTop; k <= b_bottom; k++)
                        {
                            rgbGridValues[4 * (tmp_posiX) + k * bmpGridData.Stride] = gridColor.B;
                            rgbGridValues[4 * (tmp_posiX) + k * bmpGridData.Stride + 1] = gridColor.G;
                            rgbGridValues[4 * (tmp_posiX) + k * bmpGridData.Stride + 2] = gridColor.R;
                        }
                    }
                }

				//Linea orizzontale di riferimento asse x
				for (int i=4*borderLeft;i<=4*bound_right;i+=4)
				{
					// The bottom line uses refColor when an enabled trace has its reference at
					// position 0.
					if( (RefPosition1 == 0) && (Curve1Enabled == true) || 
						(RefPosition2 == 0) && (Curve2Enabled == true)	)
					{
					rgbGridValues[b_bottom*bmpGridData.Stride + i]	   = this.RefColor.B;
					rgbGridValues[b_bottom*bmpGridData.Stride + i + 1] = this.RefColor.G;
					rgbGridValues[b_bottom*bmpGridData.Stride + i + 2] = this.RefColor.R;
					}
					else
					{
					rgbGridValues[b_bottom*bmpGridData.Stride + i]	   = this.GridColor.B;
					rgbGridValues[b_bottom*bmpGridData.Stride + i + 1] = this.GridColor.G;
					rgbGridValues[b_bottom*bmpGridData.Stride + i + 2] = this.GridColor.R;
					}
				}

				SizeF sizeMeas1 = e.Graphics.MeasureString
					( "MEAS 1:", fontAxis );
				SizeF sizeMeas2 = e.Graphics.MeasureString
					( "MEAS 2:", fontAxis );
					 
				// Highlight box behind the selected legend label, sized from "MEAS 1:" in the axis
				// font, at the spot where DrawLabels later writes that label in black.
				if( (EnableSelMeas == true) && (MeasSelected == 1) && (Curve1Enabled == true) )
				{
					for (int i = fontAxis.Height; 
						i < fontAxis.Height + 
						sizeMeas1.Height; 
						i++)
					{
						for (int n = 4 * borderLeft; 
							n <= 4.0f * 
							(sizeMeas1.Width + borderLeft); 
							n += 4)
						{
							rgbGridValues[i * bmpGridData.Stride + n]		= 
								drawColor.B;
							rgbGridValues[i * bmpGridData.Stride + n + 1]	= 
								drawColor.G;
							rgbGridValues[i * bmpGridData.Stride + n + 2]	= 
								drawColor.R;
						}
					}
				}
			else if( (EnableSelMeas == true) && (MeasSelected == 2) && (Curve2Enabled == true) )
				{
					for (int i = 2 * fontAxis.Height; 
						i < 2 * fontAxis.Height + 
						sizeMeas2.Height; 
						i++)
					{
						for (int n = 4 * borderLeft; 
							n <= 4.0f * 
							(sizeMeas2.Width + borderLeft); 
							n += 4)
						{
							rgbGridValues[i * bmpGridData.Stride + n]		= 
								drawColor2.B;
							rgbGridValues[i * bmpGridData.Stride + n + 1]	= 
								drawColor2.G;
							rgbGridValues[i * bmpGridData.Stride + n + 2]	= 
								drawColor2.R;
						}
					}
				}

                // Red or green verdict box, sized from the measured word in the test font and
                // right-aligned to the plot edge; DrawLabels writes black text over it.
                if (TestResponse == 1)
                {
                    SizeF statusTestSize = e.Graphics.MeasureString("FAIL", fontTest);
                    for (int i = fontAxis.Height;
                        i < fontAxis.Height +
                        statusTestSize.Height;
                        i++)
                    {
                        for (int n = 4 * (this.Width - borderRight - (int)(statusTestSize.Width));
                            n <= 4 * (this.Width - borderRight);
                            n += 4)
                        {
                            rgbGridValues[i * bmpGridData.Stride + n] = Color.Red.B;
                            rgbGridValues[i * bmpGridData.Stride + n + 1] = Color.Red.G;
                            rgbGridValues[i * bmpGridData.Stride + n + 2] = Color.Red.R;
                        }
                    }
                }
                else if (TestResponse == 2)
                {
                    SizeF statusTestSize = e.Graphics.MeasureString("PASS", fontTest);
                    for (int i = fontAxis.Height;
                        i < fontAxis.Height +
                        statusTestSize.Height;
                        i++)
                    {
                        for (int n = 4 * (this.Width - borderRight - (int)(statusTestSize.Width));
                            n <= 4 * (this.Width - borderRight);
                            n += 4)
                        {
                            rgbGridValues[i * bmpGridData.Stride + n] = Color.Green.B;
                            rgbGridValues[i * bmpGridData.Stride + n + 1] = Color.Green.G;
                            rgbGridValues[i * bmpGridData.Stride + n + 2] = Color.Green.R;
                        }
                    }
                }


                // Calibration boxes under the left and right margins, red, lime or yellow for
                // states 0, 1 and 2. A state outside 0–2 leaves the color and size that were set
                // before the switch.
                int calState = CalStatus & 0xf;
                int calStateB = (CalStatus & 0xf0) >> 4;

                Color calColor = Color.Red;

                switch(calState)
                {
                    case 0:
                        sizeMeas1 = e.Graphics.MeasureString("UNCAL", fontAxis);
                        calColor = Color.Red;
                        break;
                    case 1:
                        sizeMeas1 = e.Graphics.MeasureString("CAL", fontAxis);
                        calColor = Color.Lime;
                        break;
                    case 2:
                        sizeMeas1 = e.Graphics.MeasureString("CAL?", fontAxis);
                        calColor = Color.Yellow;
                        break;
                }
                int calX1 = bound_left/2 - ((int)sizeMeas1.Width/2);
                int calY1 = ChartArea.Height - borderBottom + fontAxis.Height;
                if (Curve1Enabled == true && ShowCalStatus == true)
                {
                    for (int i = calY1; i < calY1 +sizeMeas1.Height; i++)
                    {
                        for (int n = 4 * calX1;
                            n <= 4.0f * (calX1 + sizeMeas1.Width);
                            n += 4)
                        {
                            rgbGridValues[i * bmpGridData.Stride + n] =
                                calColor.B;
                            rgbGridValues[i * bmpGridData.Stride + n + 1] =
                                calColor.G;
                            rgbGridValues[i * bmpGridData.Stride + n + 2] =
                                calColor.R;
                        }
                    }
                }
                switch(calStateB)
                {
                    case 0:
                        sizeMeas1 = e.Graphics.MeasureString("UNCAL", fontAxis);
                        calColor = Color.Red;
                        break;
                    case 1:
                        sizeMeas1 = e.Graphics.MeasureString("CAL", fontAxis);
                        calColor = Color.Lime;
                        break;
                    case 2:
                        sizeMeas1 = e.Graphics.MeasureString("CAL?", fontAxis);
                        calColor = Color.Yellow;
                        break;
                }
                // bound_right + borderRight/2 is the centre of the right margin, the same point
                // DrawLabels uses for the trace 2 text.
                calX1 = bound_right + borderRight/2 - ((int)sizeMeas1.Width/2);
                if (Curve2Enabled == true && ShowCalStatus == true)
                {
                    for (int i = calY1; i < calY1 + sizeMeas1.Height; i++)
                    {
                        for (int n = 4 * calX1;
                            n <= 4.0f * (calX1 + sizeMeas1.Width);
                            n += 4)
                        {
                            rgbGridValues[i * bmpGridData.Stride + n] =
                                calColor.B;
                            rgbGridValues[i * bmpGridData.Stride + n + 1] =
                                calColor.G;
                            rgbGridValues[i * bmpGridData.Stride + n + 2] =
                                calColor.R;
                        }
                    }
                }

				// Writes the painted grid back into b_grid and unlocks it before it is drawn and
				// written on through Graphics.
				System.Runtime.InteropServices.Marshal.Copy
					(rgbGridValues, 0, positioning, bytes_grid);
				b_grid.UnlockBits(bmpGridData);

				//copy bitmap buffer on grafic buffer
				e.Graphics.DrawImage(b_grid, 0, 0);


				//Buffer data on bitmap record
				using (Graphics gLabels = Graphics.FromImage(b_grid))
					DrawLabels(gLabels);
                 
				//copy et4 buffer graphic data
				b_data1 = new Bitmap(b_grid);

				//lock
				bmpData1 = b_data1.LockBits(ChartArea, System.Drawing.Imaging.ImageLockMode.ReadWrite, b_data1.PixelFormat);
				// Reading b_data1 back puts the label text into rgbGridValues, so each frame's
				// copy of the template already contains it.
				IntPtr positioning2 = bmpData1.Scan0;
				System.Runtime.InteropServices.Marshal.Copy
					(positioning2, rgbGridValues, 0, bytes_grid);
				b_data1.UnlockBits(bmpData1);
				e.Graphics.Flush(FlushIntention.Flush);
                // Cleared only at the very end; an exception before this point leaves the flag
                // set, so the next paint tries the rebuild again.
                SetGrid = false;
			}
		}

		/// <summary>
		/// Builds one frame. It copies the template into rgbValues, then draws reference bands,
		/// traces 3, 4, 1 and 2, peak and average lines, trigger marks and markers into it. It then
		/// copies the frame into b_data1, draws that, and writes the start, stop and per-division
		/// texts on top. X-range mode maps with CalculatePoint and CalculatePointR; index mode
		/// places points by sample index.
		/// </summary>
		private void DrawData( PaintEventArgs e )
		{
			// Every frame starts from the template, so earlier traces disappear unless Persist has
			// copied them into it.
			for (int i=0;i<bytes_grid;i++)
				rgbValues[i] = rgbGridValues[i];

            DrawRefCurves();		

			// Draw data
			if( xRangeEnd != xRangeStart )
			{
                // One try covers all traces. An exception in any of them, such as a Y array
                // shorter than its X array, ends drawing of the remaining traces for this frame,
                // and no error is shown.
                try
                {
                    if (Xdata3 != null && Ydata3 != null && Curve3Enabled == true)
                    {
                        // Segments join point i to point i + 1, from InitialIndex on. Example:
                        // MaxPointNumber 100 stops at i = 99, so points up to index 99 are joined.
                        for (int i = InitialIndex; i < Xdata3.Length - 1; i++)
                        {
                            if (i == MaxPointNumber - 1)
                                break;

                            Point p1 = CalculatePoint(Xdata3[i], Ydata3[i]);
                            Point p2 = CalculatePoint(Xdata3[i + 1], Ydata3[i + 1]);

                            ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, drawColor3, bmpData1.Stride, 0, 0);
                        }
                    }
                    if (Xdata4 != null && Ydata4 != null && Curve4Enabled == true)
                    {
                        for (int i = InitialIndex; i < Xdata4.Length - 1; i++)
                        {
                            if (i == MaxPointNumber - 1)
                                break;

                            Point p1 = CalculatePointR(Xdata4[i], Ydata4[i]);
                            Point p2 = CalculatePointR(Xdata4[i + 1], Ydata4[i + 1]);

                            ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, drawColor4, bmpData1.Stride, 0, 0);
                    }
                    }

					if (Xdata1 != null && Ydata1 != null && Curve1Enabled == true)
					{

						// Peak and mean start from the first drawn sample and need at least two
						// samples from InitialIndex on; otherwise both are marked not found.
						if (InitialIndex < Xdata1.Length-1)
						{
							MaxValueFound = true;
							MaxValue = Ydata1[InitialIndex];
							AvgValueFound = true;
							AvgValue = Ydata1[InitialIndex];
						}
						else
						{
							MaxValueFound = false;
							AvgValueFound = false;
						}

						// avgCount starts at 1 for the starting sample and grows by one per
						// segment end. Example: Ydata1 = {1, 3, 2} from index 0 gives MaxValue 3
						// and AvgValue 6 / 3 = 2, taken on the raw Y values in the axis unit.
						int avgCount = 1;
						for (int i = InitialIndex; i < Xdata1.Length - 1; i++)
						{
							if (i == MaxPointNumber - 1)
								break;

							Point p1 = CalculatePoint(Xdata1[i], Ydata1[i]);
							Point p2 = CalculatePoint(Xdata1[i + 1], Ydata1[i + 1]);

							ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, drawColor, bmpData1.Stride, 0, 0);

							if (Ydata1[i + 1] > MaxValue)
								MaxValue = Ydata1[i + 1];
							AvgValue += Ydata1[i + 1];
							avgCount++;
					}
						// Persist stores the frame so far (bands and traces 3, 4 and 1) back into
						// the template. The peak, average and trace 2 lines drawn after this point
						// are not kept.
						if (Persist == true)
						{
						for (int i=0;i<bytes_grid;i++)
							rgbGridValues[i] = rgbValues[i];
						}
						if (AvgValueFound == true)
							AvgValue = AvgValue / avgCount;
                        if (ShowPkPower == true)
                        {
                            if (MaxValueFound == true)
                            {
                                // Peak and average lines run across the whole X range at their
                                // value on the left axis scale, clipped like any other segment.
                                Point pMax1 = CalculatePoint(XStart, MaxValue);
                                Point pMax2 = CalculatePoint(XStop, MaxValue);

                                ClipAndDrawLine(pMax1.X, pMax1.Y, pMax2.X, pMax2.Y, pkColor, bmpData1.Stride, 0, 0);
                            }
                        }

                        if (ShowAvgPower == true)
                        {
                            if (AvgValueFound == true)
                            {
                                Point pMax1 = CalculatePoint(XStart, AvgValue);
                                Point pMax2 = CalculatePoint(XStop, AvgValue);

                                ClipAndDrawLine(pMax1.X, pMax1.Y, pMax2.X, pMax2.Y, avColor, bmpData1.Stride, 0, 0);

                                System.Console.WriteLine(avColor.R.ToString("X02") +
                                avColor.G.ToString("X02") +
                                avColor.B.ToString("X02"));
                            }
                        }
					}
					if (Xdata2 != null && Ydata2 != null && Curve2Enabled == true)
					{
						for (int i = InitialIndex; i < Xdata2.Length - 1; i++)
						{
							if (i == MaxPointNumber - 1)
								break;

							Point p1 = CalculatePointR(Xdata2[i], Ydata2[i]);
							Point p2 = CalculatePointR(Xdata2[i+1], Ydata2[i+1]);

							ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, drawColor2, bmpData1.Stride, 0, 0);
						}
					}
				}
                catch (Exception)
                {
                }
			}
			else // Vertical characteristic
			{
                try
                {
                    Point p1;
                    Point p2;

                    p1 = new Point();
                    p2 = new Point();

                    // The pixel step per sample comes from Xdata1's length and is used for every
                    // trace. If Xdata1 is null, the exception is caught and no trace is drawn.
                    double chartWidth = this.Width - borderRight - borderLeft;
                    double chartEltWidth = chartWidth / (Xdata1.Length - 1);

                    if (Ydata3 != null && Curve3Enabled == true)
                    {
                        for (int i = 0; i < Ydata3.Length - 1; i++)
                        {
                            // Index-mode loops start at 0, ignoring InitialIndex, and stop when i
                            // reaches MaxPointNumber - 2.
                            if (i == MaxPointNumber - 2)
                                break;

                            p1.X = Convert.ToInt32(borderLeft + chartEltWidth * i);
                            p2.X = Convert.ToInt32(borderLeft + chartEltWidth * (i + 1));
                            p1.Y = Convert.ToInt32(b_bottom - ((Ydata3[i] - yRangeStart) / (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));
                            p2.Y = Convert.ToInt32(b_bottom - ((Ydata3[i + 1] - yRangeStart) / (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));

                            ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, drawColor3, bmpData1.Stride, 0, 0);
                    }
                    }
                    if (Ydata4 != null && Curve4Enabled == true)
                    {
                        for (int i = 0; i < Ydata4.Length - 1; i++)
                        {
                            if (i == MaxPointNumber - 2)
                                break;

                            p1.X = Convert.ToInt32(borderLeft + chartEltWidth * i);
                            p2.X = Convert.ToInt32(borderLeft + chartEltWidth * (i + 1));
                            p1.Y = Convert.ToInt32(b_bottom - ((Ydata4[i] - yRangeStartR) / (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));
                            p2.Y = Convert.ToInt32(b_bottom - ((Ydata4[i + 1] - yRangeStartR) / (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));

                            ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, drawColor4, bmpData1.Stride, 0, 0);
                    }
                    }

					if (Ydata1 != null && Curve1Enabled == true)
					{
						for (int i = 0; i < Ydata1.Length - 1; i++)
						{
							if (i == MaxPointNumber - 2)
								break;

							p1.X = Convert.ToInt32(borderLeft + chartEltWidth * i);
							p2.X = Convert.ToInt32(borderLeft + chartEltWidth * (i + 1));
							p1.Y = Convert.ToInt32(b_bottom - ((Ydata1[i] - yRangeStart) / (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));
							p2.Y = Convert.ToInt32(b_bottom - ((Ydata1[i + 1] - yRangeStart) / (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));

							ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, drawColor, bmpData1.Stride, 0, 0);
					}
					}
					if (Ydata2 != null && Curve2Enabled == true)
					{
						for (int i = 0; i < Ydata2.Length - 1; i++)
						{
							if (i == MaxPointNumber - 2)
								break;

							p1.X = Convert.ToInt32(borderLeft + chartEltWidth * i);
							p2.X = Convert.ToInt32(borderLeft + chartEltWidth * (i + 1));
							p1.Y = Convert.ToInt32(b_bottom - ((Ydata2[i] -  yRangeStartR) / (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));
							p2.Y = Convert.ToInt32(b_bottom - ((Ydata2[i + 1] - yRangeStartR) / (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));

							ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, drawColor2, bmpData1.Stride, 0, 0);
						}
					}
                }
                catch( Exception )
                {
                }
			}

			// The trigger line spans the plot at TrigLevel on the left scale; only its Y comes
			// from CalculatePoint. The dotted lines appear only within two seconds of their start
			// times, while the triangles are drawn whenever their values lie in range.
			if (ShowTrigLevel == true)
			{
				//Trigger level
				Point p_trig_1, p_trig_2;

				p_trig_1		= new Point();
				p_trig_2		= new Point();
				p_trig_1.X		= borderLeft;
				p_trig_2.X		= bound_right;
				p_trig_1.Y		= CalculatePoint(bound_right, TrigLevel).Y;
				p_trig_2.Y		= p_trig_1.Y;

				DateTime curtime = DateTime.Now;
				TimeSpan diffDateTime = curtime.Subtract(StartDisplayTrig);
				if (diffDateTime.TotalSeconds <=2)
					ClipAndDrawLine(p_trig_1.X, p_trig_1.Y, p_trig_2.X, p_trig_2.Y, NoteColor, bmpData1.Stride, 1, 1);

				DrawTrigMk(p_trig_2.X, p_trig_2.Y);

				//Offset
				p_trig_1		= CalculatePoint(HOffset, YStart);
				p_trig_2		= CalculatePoint(HOffset, YStop);

				curtime = DateTime.Now;
				diffDateTime = curtime.Subtract(StartDisplayOffset);
				if (diffDateTime.TotalSeconds <= 2)
					ClipAndDrawLine(p_trig_1.X, p_trig_1.Y, p_trig_2.X, p_trig_2.Y, NoteColor, bmpData1.Stride, 1, 1);

				DrawOffsetMk(p_trig_2.X, p_trig_2.Y);
			}

			
			// Markers go on top of the traces, and the selected slot also gets its cursor.
			DrawMk(MkIdxVector[0], MkSelectedIdx == 0);
			DrawMk(MkIdxVector[1], MkSelectedIdx == 1);
			DrawMk(MkIdxVector[2], MkSelectedIdx == 2);
			DrawMk(MkIdxVector[3], MkSelectedIdx == 3);
			DrawMk(MkIdxVector[4], MkSelectedIdx == 4);
			DrawMk(MkIdxVector[5], MkSelectedIdx == 5);
			DrawMk(MkIdxVector[6], MkSelectedIdx == 6);
			DrawMk(MkIdxVector[7], MkSelectedIdx == 7);

			// Writes the finished frame into b_data1 and draws it. The frequency texts after this
			// are drawn over the screen image, not into the buffer.
			bmpData1 = b_data1.LockBits(ClientRectangle, ImageLockMode.WriteOnly, b_data1.PixelFormat);
			IntPtr positioning2 = bmpData1.Scan0;
			System.Runtime.InteropServices.Marshal.Copy
				(rgbValues, 0, positioning2, bytes_grid);
			b_data1.UnlockBits(bmpData1);
			e.Graphics.DrawImage(b_data1, 0, 0);
			e.Graphics.Flush(FlushIntention.Flush);
			
			e.Graphics.DrawString( startFreqString, fontAxis, 
				new SolidBrush( noteColor ), bound_left, ChartArea.Height - borderBottom );
			SizeF sizeOfString = e.Graphics.MeasureString( stopFreqString, fontAxis );

			e.Graphics.DrawString( stopFreqString, fontAxis, 
				new SolidBrush( noteColor ), bound_right -
				sizeOfString.Width, ChartArea.Height - borderBottom );
			
			// An empty per-division string hides that caption.
			if (mhzPerDivString != "")
			{
				sizeOfString = e.Graphics.MeasureString( mhzPerDivString, fontAxis );
					
				e.Graphics.DrawString( mhzPerDivString, fontAxis, 
					new SolidBrush( noteColor ), this.Width / 2 - sizeOfString.Width / 2, 
					ChartArea.Height - borderBottom );
			}
		}

        /// <summary>
        /// Draws tolerance bands around traces 3 and 4: each segment is drawn twice, shifted up and
        /// down by Tollerance on its own axis, in refColor1 or refColor2. Bands cover all samples,
        /// regardless of InitialIndex and MaxPointNumber. In index mode the step is rounded to
        /// whole pixels, so 790 pixels over 101 samples gives 7.9, used as 8.
        /// </summary>
        private void DrawRefCurves()
        {
            Point p1;
            Point p2;
            p1 = new Point();
            p2 = new Point();

            if (xRangeEnd != xRangeStart)
            {
                try
                {
                    if (Xdata3 != null && Ydata3 != null && Ref12CurveEnabled == true)
                    {
                        for (int i = 0; i < Xdata3.Length - 1; i++)
                        {
                            // Example: Tollerance 2 around a sample at -10 puts the band edges at
                            // -8 and -12.
                            p1 = CalculatePoint(Xdata3[i], Ydata3[i] + Tollerance);
                            p2 = CalculatePoint(Xdata3[i + 1], Ydata3[i + 1] + Tollerance);

                            ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, refColor1, bmpData1.Stride, 0, 0);

                            p1 = CalculatePoint(Xdata3[i], Ydata3[i] - Tollerance);
                            p2 = CalculatePoint(Xdata3[i + 1], Ydata3[i + 1] - Tollerance);

                            ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, refColor1, bmpData1.Stride, 0, 0);
                        }
                    }
                    if (Xdata4 != null && Ydata4 != null && Ref34CurveEnabled == true)
                    {
                        for (int i = 0; i < Xdata4.Length - 1; i++)
                        {
                            p1 = CalculatePointR(Xdata4[i], Ydata4[i] + Tollerance);
                            p2 = CalculatePointR(Xdata4[i + 1], Ydata4[i + 1] + Tollerance);

                            ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, refColor2, bmpData1.Stride, 0, 0);

                            p1 = CalculatePointR(Xdata4[i], Ydata4[i] - Tollerance);
                            p2 = CalculatePointR(Xdata4[i + 1], Ydata4[i + 1] - Tollerance);

                            ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, refColor2, bmpData1.Stride, 0, 0);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                p1 = new Point();
                p2 = new Point();

                double chartWidth = this.Width - borderRight - borderLeft;
                int chartEltWidth = Convert.ToInt32(chartWidth / (Xdata1.Length - 1));

                if (Ydata3 != null && Ref12CurveEnabled == true)
                {
                    for (int i = 0; i < Ydata3.Length - 1; i++)
                    {
                        p1.X = borderLeft + chartEltWidth * i;
                        p2.X = borderLeft + chartEltWidth * (i + 1);
                        p1.Y = Convert.ToInt32(b_bottom - ((Ydata3[i] + Tollerance - yRangeStart) /
                             (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));
                        p2.Y = Convert.ToInt32(b_bottom - ((Ydata3[i + 1] + Tollerance - yRangeStart) /
                             (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));

                        ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, refColor1, bmpData1.Stride, 0, 0);

                        p1.Y = Convert.ToInt32(b_bottom - ((Ydata3[i] - Tollerance - yRangeStart) /
                             (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));
                        p2.Y = Convert.ToInt32(b_bottom - ((Ydata3[i + 1] - Tollerance - yRangeStart) /
                             (yRangeEnd - yRangeStart)) * (b_bottom - borderTop));

                        ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, refColor1, bmpData1.Stride, 0, 0);
                    }
                }
                if (Ydata4 != null && Ref34CurveEnabled == true)
                {
                    for (int i = 0; i < Ydata4.Length - 1; i++)
                    {
                        p1.X = borderLeft + chartEltWidth * i;
                        p2.X = borderLeft + chartEltWidth * (i + 1);
                        p1.Y = Convert.ToInt32(b_bottom - ((Ydata4[i] + Tollerance - yRangeStartR) /
                             (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));
                        p2.Y = Convert.ToInt32(b_bottom - ((Ydata4[i + 1] + Tollerance - yRangeStartR) /
                             (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));

                        ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, refColor2, bmpData1.Stride, 0, 0);

                        p1.Y = Convert.ToInt32(b_bottom - ((Ydata4[i] - Tollerance - yRangeStartR) /
                             (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));
                        p2.Y = Convert.ToInt32(b_bottom - ((Ydata4[i + 1] - Tollerance - yRangeStartR) /
                             (yRangeEndR - yRangeStartR)) * (b_bottom - borderTop));

                        ClipAndDrawLine(p1.X, p1.Y, p2.X, p2.Y, refColor2, bmpData1.Stride, 0, 0);
                    }
                }
            }
        }



        /// <summary>
        /// CW screen: copies the template, blanks a central box half the plot width and height with
        /// bkgColor, pushes the frame to b_data1 and draws it. It then writes the start and stop
        /// texts, with the large words CW and MODE above and below the vertical centre. Example: a
        /// 1024 × 512 control with margins 117, 117, 43 and 53 blanks a 395 × 208 box with its
        /// corner at (315, 147).
        /// </summary>
        private void DrawCwMode(PaintEventArgs e)
        {
            for (int i = 0; i < bytes_grid; i++)
                rgbValues[i] = rgbGridValues[i];

            int width = this.Width - borderLeft - borderRight;
            int height = this.Height - borderTop - BorderBottom;
            int orX = borderLeft + width / 2 - width / 4;
            int orY = borderTop + height / 2 - height / 4;

            for (int n = orX; n < orX + width / 2; n++)
            {
                for (int k = orY; k < orY + height / 2; k++)
                {

                    // All four bytes are written, so the box also takes bkgColor's alpha.
                    rgbValues[n * 4 + k * bmpGridData.Stride] = bkgColor.B;//back grid blue
                    rgbValues[n * 4 + k * bmpGridData.Stride + 1] = bkgColor.G;//back grid green
                    rgbValues[n * 4 + k * bmpGridData.Stride + 2] = bkgColor.R;//back grid red
                    rgbValues[n * 4 + k * bmpGridData.Stride + 3] = bkgColor.A;
                }
            }

            bmpData1 = b_data1.LockBits(this.ClientRectangle,
                System.Drawing.Imaging.ImageLockMode.WriteOnly, b_data1.PixelFormat);
            IntPtr posi = bmpData1.Scan0;
            System.Runtime.InteropServices.Marshal.Copy
                (rgbValues, 0, posi, bytes_grid);
            b_data1.UnlockBits(bmpData1);
            e.Graphics.DrawImage(b_data1, 0, 0);
            e.Graphics.Flush(System.Drawing.Drawing2D.FlushIntention.Flush);

            //Start Frequency
            e.Graphics.DrawString(this.startFreqString, this.fontAxis,
                new SolidBrush(this.noteColor), this.bound_left, this.ChartArea.Height - this.borderBottom);
            SizeF sizeOfString = e.Graphics.MeasureString(this.stopFreqString, this.fontAxis);

            //Stop Frequency
            e.Graphics.DrawString(this.stopFreqString, this.fontAxis,
                new SolidBrush(this.noteColor), bound_right -
                sizeOfString.Width, this.ChartArea.Height - this.borderBottom);

            sizeOfString = e.Graphics.MeasureString("CW", fontCW);

            // Text 'CW'
            e.Graphics.DrawString("CW", fontCW, new SolidBrush(noteColor), this.Width / 2 - sizeOfString.Width / 2,
                        this.Height / 2 - sizeOfString.Height);
            sizeOfString = e.Graphics.MeasureString("MODE", fontCW);

            // Text 'MODE'
            e.Graphics.DrawString("MODE", fontCW, new SolidBrush(noteColor), this.Width / 2 -
                sizeOfString.Width / 2, this.Height / 2);
        }

		/// <summary>
		/// Every paint runs InitGrid first, which rebuilds only when needed, because both drawing
		/// paths read the buffers, stride and b_data1 it creates. Marker text comes after DrawData
		/// so it lies over the frame image.
		/// </summary>
		private void EVRIVEX_FastPlotterControl_Paint(object sender, PaintEventArgs e)
		{
			e.Graphics.SmoothingMode = SmoothingMode.HighSpeed;

			// Check if grid has changed
			InitGrid(e);

            if (cwModeFlag == false)
            {
                // Draw data
                DrawData(e);

                // Markers
                DrawMkLabels(e.Graphics);
            }
            else
            {
                this.DrawCwMode(e);
            }
		}

        /// <summary>
        /// A new size invalidates the buffers and margins, so the next paint rebuilds them.
        /// </summary>
        private void EVRIVEX_FastPlotterControl_Resize(object sender, EventArgs e)
        {
			RedrawGrid();
        }
	}
}
