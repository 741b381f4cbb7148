/*
 * Holds the text and settings of one report as seven strings, set once by a constructor and
 * exposed through read-only properties. One constructor takes all values; the other only registers
 * the object with a designer container and leaves every string null. Dispose releases the internal
 * container before the base component.
 */
using System.ComponentModel;

namespace SNA2009
{
    public class ReportParam : Component
    {
        private string mReportTitle;
        private string mReportCommentRow;
        private string mReportNote;
        private string mPlotImagePath;
        private string mDeltaType;
        private string mDelta2Str;
        private string mRepDefTitle;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Container registration comes before InitializeComponent, so a null container throws at
        /// once and the finally disposes the half-built object.
        /// </summary>
        public ReportParam(IContainer container)
        {
            bool initialized = false;
            try
            {
                container.Add(this);
                this.InitializeComponent();
                initialized = true;
            }
            finally
            {
                if (initialized == false)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// No setters exist, so the seven values passed here cannot change later; the finally
        /// disposes the object if initialization throws.
        /// </summary>
        public ReportParam(string rTitle, string rComment, string rNote, string rImgPath, string deltaType, string delta2Str, string repDefTitle)
        {
            bool initialized = false;
            try
            {
                InitializeComponent();
                mReportTitle = rTitle;
                mReportCommentRow = rComment;
                mReportNote = rNote;
                mPlotImagePath = rImgPath;
                mDeltaType = deltaType;
                mDelta2Str = delta2Str;
                mRepDefTitle = repDefTitle;
                initialized = true;
            }
            finally
            {
                if (initialized == false)
                {
                    base.Dispose(true);
                }
            }
        }

        #region Public methods

        public string Title
        {
            get
            {
                return mReportTitle;
            }
        }

        public string Comment
        {
            get
            {
                return mReportCommentRow;
            }
        }

        public string Note
        {
            get
            {
                return mReportNote;
            }
        }

        /// <summary>
        /// Returns the path stored from rImgPath.
        /// </summary>
        public string PlotImageAddr
        {
            get
            {
                return mPlotImagePath;
            }
        }

        public string DeltaType
        {
            get
            {
                return mDeltaType;
            }
        }

        public string Delta2Str
        {
            get
            {
                return mDelta2Str;
            }
        }

        public string RepDefTitle
        {
            get
            {
                return this.mRepDefTitle;
            }
        }

        #endregion

        /// <summary>
        /// The finally makes base.Dispose run even if disposing the container throws; with
        /// disposing false, only the base is called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        /// <summary>
        /// Creates the container that Dispose releases; no child components are added to it here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
