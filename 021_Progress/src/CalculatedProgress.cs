/*
 * A borderless, always-on-top Windows Forms window shows two progress bars, main and sub, each
 * with a label giving its percentage. The constructor builds the controls, hides the main pair
 * when asked, and resets both bars to a 0 to 100 range with step 1. Callers may then set each
 * bar's range and step through the write-only properties. They call the next-step methods to
 * advance a bar and rewrite its label.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Progress
{
	/// <summary>
	/// Descrizione di riepilogo per CalculatedProgress.
	/// </summary>
	public class CalculatedProgress : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _lblSubProgress;
		private System.Windows.Forms.Label _lblMainProgress;
		private System.Windows.Forms.ProgressBar _pgbMainProgress;
		private System.Windows.Forms.ProgressBar _pgbSubProgress;
		/// <summary>
		/// Variabile di progettazione necessaria.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public CalculatedProgress(bool bolDisplayMainProcess)
		{
			//
			// Necessario per il supporto del designer di Windows Form
			//
			InitializeComponent();
			// When false, only the sub bar and its label stay visible, and the form keeps its
			// size.
			_pgbMainProgress .Visible= bolDisplayMainProcess;
			_lblMainProgress .Visible= bolDisplayMainProcess;
		
			// Both resets replace the designer text in the labels with "0 %".
			resetMainProgress();
			resetSubProgress();
		}

		/// <summary>
		/// Pulire le risorse in uso.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Codice generato da Progettazione Windows Form
		/// <summary>
		/// Metodo necessario per il supporto della finestra di progettazione. Non 
		/// modificare il contenuto del metodo con l'editor di codice.
		/// </summary>
		private void InitializeComponent()
		{
			this._pgbMainProgress = new System.Windows.Forms.ProgressBar();
			this._lblSubProgress = new System.Windows.Forms.Label();
			this._pgbSubProgress = new System.Windows.Forms.ProgressBar();
			this._lblMainProgress = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _pgbMainProgress
			// 
			this._pgbMainProgress.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this._pgbMainProgress.Location = new System.Drawing.Point(64, 9);
			this._pgbMainProgress.Name = "_pgbMainProgress";
			this._pgbMainProgress.Size = new System.Drawing.Size(168, 23);
			this._pgbMainProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this._pgbMainProgress.TabIndex = 0;
			// 
			// _lblSubProgress
			// 
			this._lblSubProgress.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._lblSubProgress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
			this._lblSubProgress.Location = new System.Drawing.Point(12, 38);
			this._lblSubProgress.Name = "_lblSubProgress";
			this._lblSubProgress.Size = new System.Drawing.Size(46, 23);
			this._lblSubProgress.TabIndex = 1;
			this._lblSubProgress.Text = "_lblSubProgress";
			this._lblSubProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _pgbSubProgress
			// 
			this._pgbSubProgress.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this._pgbSubProgress.Location = new System.Drawing.Point(64, 38);
			this._pgbSubProgress.Name = "_pgbSubProgress";
			this._pgbSubProgress.Size = new System.Drawing.Size(168, 23);
			this._pgbSubProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this._pgbSubProgress.TabIndex = 2;
			// 
			// _lblMainProgress
			// 
			this._lblMainProgress.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._lblMainProgress.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte) (0)));
			this._lblMainProgress.Location = new System.Drawing.Point(12, 9);
			this._lblMainProgress.Name = "_lblMainProgress";
			this._lblMainProgress.Size = new System.Drawing.Size(46, 23);
			this._lblMainProgress.TabIndex = 3;
			this._lblMainProgress.Text = "_lblMainProgress";
			this._lblMainProgress.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// CalculatedProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(240, 70);
			this.Controls.Add(this._lblSubProgress);
			this.Controls.Add(this._pgbMainProgress);
			this.Controls.Add(this._lblMainProgress);
			this.Controls.Add(this._pgbSubProgress);
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CalculatedProgress";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "CalculatedProgress";
			this.TopMost = true;
			this.TransparencyKey = System.Drawing.SystemColors.Control;
			this.ResumeLayout(false);

		}
		#endregion
		#region All the PUBLIC PROPERTIES and METHODS
		public int MainProgressStartValue
		{
			set
			{
				_pgbMainProgress.Minimum= value;
			}
		
		}
		/// <summary>
		/// The label percentage divides by this value alone, so a nonzero start value is not
		/// subtracted.
		/// </summary>
		public int MainProgressEndValue
		{
			set
			{
				_pgbMainProgress.Maximum= value;
			}
		
		}
	
		public int MainProgressActualValue
		{
			get
			{
				return _pgbMainProgress.Value;
			}
		
		}
	

		public int MainProgressStepValue
		{
			set
			{
				_pgbMainProgress.Step= value;
			}
		}
		

		public int SubProgressStartValue
		{
			set
			{
				_pgbSubProgress.Minimum= value;
			}
		
		}
		public int SubProgressEndValue
		{
			set
			{
				_pgbSubProgress.Maximum= value;
			}
		
		}
	
		public int SubProgressActualValue
		{
			get
			{
				return _pgbSubProgress.Value;
			}
		
		}
	

		public int SubProgressStepValue
		{
			set
			{
				_pgbSubProgress.Step= value;
			}
		}
		public void MainProgressNextStep()
		{
			int intPercentage= 100;
			// PerformStep does not move Value past Maximum, so repeated calls stop at 100 %.
			_pgbMainProgress.PerformStep();
			// With Maximum 30 and Value 7, the integer division 700 / 30 gives 23. When Maximum is
			// zero, this branch is skipped and the label shows 100 % instead.
			if ( _pgbMainProgress.Maximum != 0)
				intPercentage= (100 * _pgbMainProgress.Value) / _pgbMainProgress.Maximum;
		
			_lblMainProgress.Text= intPercentage.ToString()+" %";
			// Refresh repaints the label at once, so the new text appears while the caller keeps
			// the UI thread busy.
			_lblMainProgress.Refresh();
		}
	
		public void SubProgressNextStep()
		{
			int intPercentage= 100;
			_pgbSubProgress.PerformStep();
			if ( _pgbSubProgress.Maximum != 0)
				intPercentage= (100 * _pgbSubProgress.Value) / _pgbSubProgress.Maximum;
		
			_lblSubProgress.Text= intPercentage.ToString()+" %";
			_lblSubProgress.Refresh();
		}
	
		public void resetMainProgress()
		{
			_lblMainProgress.Text= "0 %";
			_pgbMainProgress.Minimum= 0;
			_pgbMainProgress.Maximum= 100;
			_pgbMainProgress.Step= 1;
			// Value is set after the range, so 0 is valid whatever range was set before.
			_pgbMainProgress.Value= 0;
		}
	
		public void resetSubProgress()
		{
			_lblSubProgress.Text= "0 %";
			_pgbSubProgress.Minimum= 0;
			_pgbSubProgress.Maximum= 100;
			_pgbSubProgress.Step= 1;
			_pgbSubProgress.Value= 0;
		}
		#endregion
	}
}
