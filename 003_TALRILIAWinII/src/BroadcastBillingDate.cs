/*
 * Dialog that collects which billing date (1 or 2) to change and the new date for a broadcast
 * billing date change. The constructor fills the captions by resource key and presets today's date
 * and the first entry. After the dialog closes, the caller reads BillingDateNumber and
 * DeviceBillingDate. When shown modally, Execute closes it with OK and Cancel closes it with
 * Cancel.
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
  /// The dialog is shown if the user choice the BroadCast Mode for Billing date change.
  /// </summary>
  public class BroadcastBillingDate : Form
  {
    private IContainer components;
    private Label lblBroadcastWarning;
    private Button btnExecute;
    private Button btnCancel;
    private ComboBox cmbBillingDateNumber;
    private DateTimePicker dtpDate;

    /// <summary>
    /// Constructor
    /// </summary>
    public BroadcastBillingDate()
    {
      InitializeComponent();

      //Set Labels and texts from the language resource file.
      ResourceFormatter textFormatter = ResourceFormatter.CreateInstance();
      Text = textFormatter.getString("broadcast") + ": " +
             textFormatter.getString("billingdate");
      lblBroadcastWarning.Text = textFormatter.getString("broadcastwarning");
      btnExecute.Text = textFormatter.getString("execute");
      btnCancel.Text = textFormatter.getString("cancel");
      // Only the short date pattern is shown, because DeviceBillingDate drops the time anyway.
      dtpDate.CustomFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
      dtpDate.Value = DateTime.Today;
      // Preselecting "1" makes BillingDateNumber return 1 before any user choice; with index -1 it
      // would return 0.
      cmbBillingDateNumber.SelectedIndex = 0;
    }

    /// <summary>
    /// Number of the billing date to change (1 or 2).
    /// </summary>
    public int BillingDateNumber
    {
      // Index 0 ("1") gives 1 and index 1 ("2") gives 2; the DropDownList style keeps the index
      // within the two items.
      get { return cmbBillingDateNumber.SelectedIndex + 1; }
    }

    /// <summary>
    /// Billing date chosen in the dialog.
    /// </summary>
    public DateTime DeviceBillingDate
    {
      // .Date cuts the time of day, so a picker value of 10:30 returns midnight of the same day.
      get { return dtpDate.Value.Date; }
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
      cmbBillingDateNumber = new ComboBox();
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
      // cmbBillingDateNumber
      // 
      cmbBillingDateNumber.DropDownStyle = ComboBoxStyle.DropDownList;
      cmbBillingDateNumber.Items.AddRange(new object[] {
        "1",
        "2"});
      cmbBillingDateNumber.Location = new Point(12, 12);
      cmbBillingDateNumber.Name = "cmbBillingDateNumber";
      cmbBillingDateNumber.Size = new Size(50, 21);
      cmbBillingDateNumber.TabIndex = 4;
      // 
      // dtpDate
      // 
      dtpDate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      dtpDate.Format = DateTimePickerFormat.Custom;
      dtpDate.Location = new Point(70, 12);
      dtpDate.Name = "dtpDate";
      dtpDate.Size = new Size(237, 21);
      dtpDate.TabIndex = 0;
      // 
      // BroadcastBillingDate
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(319, 108);
      Controls.Add(cmbBillingDateNumber);
      Controls.Add(dtpDate);
      Controls.Add(btnCancel);
      Controls.Add(btnExecute);
      Controls.Add(lblBroadcastWarning);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      Name = "BroadcastBillingDate";
      StartPosition = FormStartPosition.CenterParent;
      Text = "BroadcastBillingDate";
      ResumeLayout(false);
    }

  }
}
