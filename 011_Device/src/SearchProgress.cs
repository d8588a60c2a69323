/*
 * Animated progress window shown during a search. A 10 ms timer adds DegreesPerStep to an angle
 * and repaints. OnPaint rotates a four-point polygon about a centre above the cancel button, and
 * each time the angle passes 360 it toggles the drawn text and cycles the title's trailing dots
 * from none to three. Every close attempt is cancelled until stopTimer has been called, and the
 * button raises CancelSearch.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using CyteLor;

namespace Device
{
    public partial class SearchProgress : Form
    {
        #region fields

        /// <summary>
        /// Serves both as the font size and as the offset that places the text rectangle around the
        /// centre line.
        /// </summary>
        private float m_fltTextHeight = 7.0f;
        /// <summary>
        /// At the default of 10, about 36 timer ticks make one full turn.
        /// </summary>
        private int m_intDegreesPerStep = 10;

        private string m_strText = "";
        private bool m_bolFlashing = true;
        /// <summary>
        /// Set only by stopTimer; until then Progress_FormClosing cancels every close.
        /// </summary>
        private bool m_bolAllowFormClose;
        private int m_intDegrees;
        private int m_intNumberOfDots;
        private SolidBrush m_PolygonColor = new SolidBrush(Color.Black);
        private SolidBrush m_TextColor = new SolidBrush(Color.Black);


        #endregion

        #region events

        public event CancelSearchHandle CancelSearch;

        #endregion

        #region con-/destructor

        public SearchProgress()
        {
            
            InitializeComponent();
            // Replaces the black brush from the field initialiser, so the polygon is drawn dark
            // gray by default.
            this.m_PolygonColor = new SolidBrush(System.Drawing.Color.DarkGray);
            ResourceFormatter oResourceFormatter = ResourceFormatter.CreateInstance();
            m_strText = oResourceFormatter.getString("scanning");
            this.Text = m_strText;
            btnCancel.Text = oResourceFormatter.getString("cancel");
            m_bolAllowFormClose = false;
            tmrProgressTimer.Start();
        }
    
        #endregion

        #region initialisaion

        private void Progress_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!m_bolAllowFormClose)
            {
                e.Cancel = true;
            }
        }
        #endregion

        #region buttons

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Raised without a null check, so a handler must be attached before the button is
            // clicked; invoking a null event throws NullReferenceException.
            CancelSearch();
        }

        #endregion

        #region gui

        protected override void OnPaint(PaintEventArgs e)
        {
            int intMiddlePointX = this.Size.Width/2;
            // The centre sits halfway between the top of the client area and the cancel button,
            // and horizontally at half the outer window width.
            int intMiddlePointY = btnCancel.Location.Y/2;
            Graphics g = e.Graphics;
            // (int)m_fltTextHeight/2 casts before dividing, so a height of 7 gives 3 and the
            // rectangle starts 3 pixels above the centre line.
            Rectangle rectText = new Rectangle(1, intMiddlePointY - (int)m_fltTextHeight/2, this.Size.Width - 1,
                                               intMiddlePointY + (int)m_fltTextHeight/2);
            StringFormat strFormatText = new StringFormat();
            strFormatText.Alignment = StringAlignment.Center;
            
            g.SmoothingMode = SmoothingMode.HighQuality;

            // Runs once per turn. The angle drops by 360, so 370 becomes 10, and the dot count
            // wraps from 3 to 0 through (3 + 1) % 4.
            if (m_intDegrees > 360)
            {
                m_intDegrees -= 360;
                m_bolFlashing = !m_bolFlashing;
                m_intNumberOfDots = ++m_intNumberOfDots%4;

                StringBuilder sbTitel = new System.Text.StringBuilder(50);
                sbTitel.Append(m_strText + " ");
                for (int i = 0; i < this.m_intNumberOfDots; i++)
                {
                    sbTitel.Append(".");
                }
                this.Text = sbTitel.ToString();
            }

            Point[] polygon = this.InitialisePolygon();
            // The constant is pi/180, which converts the angle in degrees to radians.
            double Deg2RadValue = 0.017453292519943295*m_intDegrees;
            double rotCos = Math.Cos(Deg2RadValue);
            double rotSin = Math.Sin(Deg2RadValue);

            // Rotates each point about the origin, then shifts it to the centre; at 90 degrees the
            // point (9, 25) becomes (-25, 9). The int casts truncate toward zero.
            for (int j = 0; j < polygon.Length; j++)
            {
                int intX = polygon[j].X;
                int intY = polygon[j].Y;
                double dblX = intX*rotCos - intY*rotSin;
                double dblY = intY*rotCos + intX*rotSin;
                polygon[j].X = (int) dblX + intMiddlePointX;
                polygon[j].Y = (int) dblY + intMiddlePointY;
            }
            g.FillPolygon(m_PolygonColor, polygon);
            if (m_bolFlashing)
            {
                g.DrawString(m_strText, new Font(@"Arial", m_fltTextHeight), m_TextColor, rectText, strFormatText);
            }
            base.OnPaint(e);
        }
        #endregion

        #region helpers

        /// <summary>
        /// Returns a new array on each call because OnPaint overwrites the points in place while
        /// rotating them.
        /// </summary>
        private Point[] InitialisePolygon()
        {
            
            return new Point[]
                       {
                           new Point(-3, 0),
                           new Point(-9, 25),
                           new Point(9, 25),
                           new Point(3, 0)
                       };
        }

        #endregion

        #region properties

        /// <summary>
        /// Unlike the other properties, setting this does not repaint; the new step applies from
        /// the next timer tick.
        /// </summary>
        [Description(@"Degree per step of the plygon")]
        [Category("ProgressPie")]
        public int DegreesPerStep
        {
            get
            {
                return m_intDegreesPerStep;
            }
            set
            {
                m_intDegreesPerStep = value;
            }
        }

        [Description(@"Color of the plygon")]
        [Category("ProgressPie")]
        public SolidBrush PolygonColor
        {
            get
            {
                return m_PolygonColor;
            }
            set
            {
                m_PolygonColor = value;
                this.Refresh();
            }
        }

        [Description(@"Color of the tex")]
        [Category("ProgressPie")]
        public SolidBrush TextColor
        {
            get
            {
                return m_TextColor;
            }
            set
            {
                m_TextColor = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// Changing the message repaints the drawn text at once, while the window title picks it up
        /// only at the next full turn.
        /// </summary>
        [Description(@"Text which is displayed")]
        [Category("ProgressPie")]
        public string Message
        {
            get
            {
                return m_strText;
            }
            set
            {
                m_strText = value;
                this.Refresh();
            }
        }

        [Description(@"Height of the text")]
        [Category("ProgressPie")]
        public float TextHeight
        {
            get
            {
                return m_fltTextHeight;
            }
            set
            {
                m_fltTextHeight = value;
                this.Refresh();
            }
        }

        #endregion

        #region public functions

        /// <summary>
        /// Must be called before the window can close; it also stops the animation.
        /// </summary>
        public void stopTimer()
        {
            m_bolAllowFormClose = true;
            tmrProgressTimer.Stop();
        }

        #endregion

        #region timer stuff

        /// <summary>
        /// Refresh repaints at once, and OnPaint handles the wrap past 360 degrees.
        /// </summary>
        private void Timer_Progress(object sender, EventArgs e)
        {
            m_intDegrees += this.m_intDegreesPerStep;
            this.Refresh();
        }

        #endregion
    }
}
