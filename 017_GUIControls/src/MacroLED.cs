/*
 * Shows a recording indicator: a name label and an LED picture chosen from three images, where 0
 * and 1 blink and 2 is neutral. recorderStarted shows the file name of MacroPath and starts a new
 * timer with TimerInterval, so both properties must be set before it is called. recorderStopped
 * stops and disposes the timer, then returns to the neutral image with an empty label.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace GUIControls
{
	/// <summary>
	/// MacroLED
	/// </summary>
	public partial class MacroLED : UserControl
    {
        private int _intTimerInterval;
        private string _strMacroPath;

		public MacroLED()
		{
			InitializeComponent();
            // The default blink interval is 1000 ms.
            TimerInterval = 1000;
            this.lblImage.ImageIndex = 2;
            this.lblMacroName.Text = "";
           
        }
        /// <summary>
        /// Legt die Blinkfrequenz fest.
        /// </summary>
        public int TimerInterval
        {
            set { _intTimerInterval = value; }
            get { return _intTimerInterval; }
        }

        public string MacroPath
        {
            set { _strMacroPath = value; }
            get { return _strMacroPath; }
        }

        public void recorderStarted()
        {
            this.lblMacroName.Text = getMacroName();
            // Each call creates a new timer that replaces the field; Timer_Tick reacts only to
            // ticks from the timer held in the field.
            tmrBlinkTimer = new Timer();
            tmrBlinkTimer.Interval = TimerInterval;
            tmrBlinkTimer.Start();
            tmrBlinkTimer.Tick += new EventHandler(Timer_Tick);
            this.lblImage.ImageIndex = 0;
        }

        public void recorderStopped()
        {
            if (tmrBlinkTimer != null)
            {
                tmrBlinkTimer.Stop();
                tmrBlinkTimer.Dispose();
                tmrBlinkTimer = null;
            }
            this.lblImage.ImageIndex = 2;
            this.lblMacroName.Text = "";
        }

        //Eventhandler für Blink-Timer
        void Timer_Tick(object sender, EventArgs eArgs)
        {
            if (sender == tmrBlinkTimer)
            {
                // Computing (index + 1) % 2 toggles the image between 0 and 1.
                this.lblImage.ImageIndex = (this.lblImage.ImageIndex + 1) % 2;
            }
        }

        private string getMacroName()
        {
            string stringMacroName = "";
            try
            {
                // A null or invalid path makes FileInfo throw, which yields an empty name.
                FileInfo inf = new FileInfo(_strMacroPath);
                stringMacroName = inf.Name;
            }
            catch (Exception)
            {
            }

            return stringMacroName;

        }
	}
}
