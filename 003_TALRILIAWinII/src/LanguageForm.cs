/*
 * Lists the languages the resource formatter reports, each shown by its native name. The entry
 * matching the current UI culture's two-letter code is preselected, otherwise the first entry. The
 * caller reads ActiveCulture after OK. Accept, Enter or a double-click on an entry confirm; Cancel
 * or Escape dismiss.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CyteLor;

namespace TALRILIAWinII
{
  /// <summary>
  /// Choice of the user interface language among the languages the resources hold.
  /// </summary>
  public class LanguageForm : Form
  {
    private ListBox lsbLanguages;
    private Button btnAccept;
    private Button btnCancel;

    public LanguageForm()
    {
      InitializeComponent();
      ResourceFormatter textFormatter = ResourceFormatter.CreateInstance();
      Text = textFormatter.getString("language");
      btnAccept.Text = textFormatter.getString("accept");
      btnCancel.Text = textFormatter.getString("cancel");
      // Items stay CultureInfo objects for ActiveCulture, while only their NativeName is
      // displayed.
      lsbLanguages.DisplayMember = "NativeName";
      foreach (CultureInfo language in textFormatter.getSupportedLanguages())
      {
        lsbLanguages.Items.Add(language);
        // The language in use is preselected.
        if (language.TwoLetterISOLanguageName == System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
        {
          lsbLanguages.SelectedIndex = lsbLanguages.Items.Count - 1;
        }
      }
      // An empty list keeps index -1, so ActiveCulture returns null.
      if (lsbLanguages.SelectedIndex == -1 && lsbLanguages.Items.Count > 0)
      {
        lsbLanguages.SelectedIndex = 0;
      }
    }

    /// <summary>
    /// The selected language, null when none is selected.
    /// </summary>
    public CultureInfo ActiveCulture
    {
      get { return lsbLanguages.SelectedItem as CultureInfo; }
    }

    private void InitializeComponent()
    {
      lsbLanguages = new ListBox();
      btnAccept = new Button();
      btnCancel = new Button();
      SuspendLayout();
      lsbLanguages.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      lsbLanguages.Location = new System.Drawing.Point(12, 12);
      lsbLanguages.Name = "lsbLanguages";
      lsbLanguages.Size = new System.Drawing.Size(220, 95);
      lsbLanguages.DoubleClick += new EventHandler(lsbLanguages_DoubleClick);
      btnAccept.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      btnAccept.DialogResult = DialogResult.OK;
      btnAccept.Location = new System.Drawing.Point(12, 115);
      btnAccept.Name = "btnAccept";
      btnAccept.Size = new System.Drawing.Size(90, 23);
      btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Location = new System.Drawing.Point(142, 115);
      btnCancel.Name = "btnCancel";
      btnCancel.Size = new System.Drawing.Size(90, 23);
      AcceptButton = btnAccept;
      CancelButton = btnCancel;
      ClientSize = new System.Drawing.Size(244, 150);
      Controls.Add(lsbLanguages);
      Controls.Add(btnAccept);
      Controls.Add(btnCancel);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      Name = "LanguageForm";
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ResumeLayout(false);
    }

    private void lsbLanguages_DoubleClick(object sender, EventArgs e)
    {
      // A double-click with nothing selected does nothing; setting DialogResult closes a modal
      // form.
      if (ActiveCulture != null)
      {
        DialogResult = DialogResult.OK;
      }
    }
  }
}
