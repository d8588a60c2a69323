/*
 * Dialog that collects the date and time for a broadcast date change. The picker shows the current
 * culture's short date and short time patterns and starts at the present moment. The caller reads
 * DeviceDate after OK, and the captions come from resource keys. When shown modally, Execute
 * closes the dialog with OK and Cancel closes it with Cancel.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyteLor;

#endregion

namespace TALRILIAWinII
{
  /// <summary>
  /// The dialog is shown if the user choice the BroadCast Mode for Date change.
  /// </summary>
  public class BroadcastDate : Form
  {
    private IContainer components;
    private Label lblBroadcastWarning;
    private Button btnExecute;
    private Button btnCancel;
    private DateTimePicker dtpDate;

    /// <summary>
    /// Constructor
    /// </summary>
    public BroadcastDate()
    {
      InitializeComponent();

      //Set Labels and texts from the language resource file.
      ResourceFormatter textFormatter = ResourceFormatter.CreateInstance();
      Text = textFormatter.getString("broadcast") + ": " +
             textFormatter.getString("date");
      lblBroadcastWarning.Text = textFormatter.getString("broadcastwarning");
      btnExecute.Text = textFormatter.getString("execute");
      btnCancel.Text = textFormatter.getString("cancel");
      // Date and time, as the meter clock is set with both.
      dtpDate.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                             System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern;
      // Now rather than Today, so the preset carries the current time of day.
      dtpDate.Value = DateTime.Now;
    }

    /// <summary>
    /// Date and time chosen in the dialog.
    /// </summary>
    public DateTime DeviceDate
    {
      // Returned as picked, time included; the format shows no seconds, but a value left at its
      // preset still holds the seconds it was created with.
      get { return dtpDate.Value; }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      lblBroadcastWarning = new Label();
      btnExecute = new Button();
      btnCancel = new Button();
      dtpDate = new DateTimePicker();
      SuspendLayout();
      // 
      // lblBroadcastWarning
      // 
      lblBroadcastWarning.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      lblBroadcastWarning.BackColor = Color.White;
      lblBroadcastWarning.Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      lblBroadcastWarning.ForeColor = Color.Red;
      lblBroadcastWarning.Location = new Point(12, 36);
      lblBroadcastWarning.Name = "lblBroadcastWarning";
      lblBroadcastWarning.Size = new Size(295, 34);
      lblBroadcastWarning.TabIndex = 3;
      lblBroadcastWarning.Text = "lblBroadcastWarning";
      lblBroadcastWarning.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // btnExecute
      // 
      btnExecute.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btnExecute.DialogResult = DialogResult.OK;
      btnExecute.Location = new Point(15, 73);
      btnExecute.Name = "btnExecute";
      btnExecute.Size = new Size(75, 23);
      btnExecute.TabIndex = 1;
      btnExecute.Text = "btnExecute";
      btnExecute.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Location = new Point(232, 73);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new Size(75, 23);
      btnCancel.TabIndex = 2;
      btnCancel.Text = "btnCancel";
      btnCancel.UseVisualStyleBackColor = true;
      // 
      // dtpDate
      // 
      dtpDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      dtpDate.Format = DateTimePickerFormat.Custom;
      dtpDate.Location = new Point(12, 12);
      dtpDate.Name = "dtpDate";
      dtpDate.Size = new Size(295, 21);
      dtpDate.TabIndex = 0;
      // 
      // BroadcastDate
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(319, 108);
      Controls.Add(dtpDate);
      Controls.Add(btnCancel);
      Controls.Add(btnExecute);
      Controls.Add(lblBroadcastWarning);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      Name = "BroadcastDate";
      StartPosition = FormStartPosition.CenterParent;
      Text = "BroadcastDate";
      ResumeLayout(false);
    }

  }
}
