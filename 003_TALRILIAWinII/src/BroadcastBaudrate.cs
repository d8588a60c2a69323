/*
 * Shows a dialog for picking one of three fixed baud rates, with a localized warning, and its
 * buttons close it through their DialogResult values. Texts come from ResourceFormatter once the
 * designer layout exists. Callers then read DeviceBaudrate, which parses the selected item on each
 * read.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyteLor;

#endregion

namespace TALRILIAWinII
{
  /// <summary>
  /// The dialog is shown if the user choice the BroadCast Mode for Baudrate change.
  /// </summary>
  public class BroadcastBaudrate : Form
  {
    private IContainer components;
    private Label lblBroadcastWarning;
    private Button btnExecute;
    private Button btnCancel;
    private ComboBox cmbBaudrate;

    /// <summary>
    /// Constructor
    /// </summary>
    public BroadcastBaudrate()
    {
      // Must run first, because the lines below set texts on controls it creates.
      InitializeComponent();

      //Set Labels and texts from the language resource file.
      ResourceFormatter textFormatter = ResourceFormatter.CreateInstance();
      Text = textFormatter.getString("broadcast") + ": " +
             textFormatter.getString("communicationspeed");
      lblBroadcastWarning.Text = textFormatter.getString("broadcastwarning");
      btnExecute.Text = textFormatter.getString("execute");
      btnCancel.Text = textFormatter.getString("cancel");
      if (cmbBaudrate.Items.Count >= 2)
      {
        // Preselects "2400", the second of the three designer items, and the count check guards
        // the index.
        cmbBaudrate.SelectedIndex = 1;
      }
    }

    /// <summary>
    /// The real Baudrate value maybe in the wanted BaudRate Flag 
    /// for using from other objects.
    /// </summary>
    public int DeviceBaudrate
    {
      get { return getBaudRate(); }
    }

    /// <summary>
    /// Return the value of the Baudrate combobox. 
    /// </summary>
    /// <returns>Baudrate value</returns>
    private int getBaudRate()
    {
      // Stays -1 when no item is selected, since ToString on null throws, or when the text does
      // not parse.
      int baudrate = -1;
      try
      {
        baudrate = int.Parse(cmbBaudrate.SelectedItem.ToString());
      }
      catch (Exception)
      {
      }
      return baudrate;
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
      cmbBaudrate = new ComboBox();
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
      // cmbBaudrate
      // 
      cmbBaudrate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      cmbBaudrate.DropDownStyle = ComboBoxStyle.DropDownList;
      cmbBaudrate.FormattingEnabled = true;
      cmbBaudrate.Items.AddRange(new object[] {
        "300",
        "2400",
        "9600"});
      cmbBaudrate.Location = new Point(12, 12);
      cmbBaudrate.Name = "cmbBaudrate";
      cmbBaudrate.Size = new Size(295, 21);
      cmbBaudrate.TabIndex = 0;
      // 
      // BroadcastBaudrate
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      ClientSize = new Size(319, 108);
      Controls.Add(cmbBaudrate);
      Controls.Add(btnCancel);
      Controls.Add(btnExecute);
      Controls.Add(lblBroadcastWarning);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      Name = "BroadcastBaudrate";
      StartPosition = FormStartPosition.CenterParent;
      Text = "BroadcastBaudrate";
      ResumeLayout(false);
    }

  }
}
