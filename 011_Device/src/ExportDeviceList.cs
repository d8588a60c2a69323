/*
 * Dialog for choosing a field separator and a CSV file name. The constructor fills the separator
 * list and localises the texts, Browse stores the chosen path and enables Export, and Separator
 * and FileName expose the choice.
 */
using System;
using System.Windows.Forms;
using System.IO;
using CyteLor;

namespace Device
{
    public partial class ExportDeviceList : Form
    {
        
        #region con-/decon-structor
        
        /// <summary>
        /// Entries as shown in the list; getSelectedSeparator turns "TAB" into a tab character, and
        /// the first entry is the default.
        /// </summary>
        private static string[] SEPARATORLIST = { "TAB", ";", "," };


        public ExportDeviceList()
        {
            InitializeComponent();
            foreach (string str in SEPARATORLIST)
            {
                cbxSeparator.Items.Add(str);
            }
            if (cbxSeparator.Items.Count > 0)
            {
                cbxSeparator.SelectedIndex = 0;
            }
            updateLanguage();
        }
        #endregion

        #region properties

        public string Separator
        {
            get { return getSelectedSeparator(); }
        }

        private string _strFileName = "";
        public string FileName
        {
            get { return _strFileName; }
        }
        #endregion

        #region functions
        /// <summary>
        /// The constructor selects index 0 and the list is a DropDownList, so an item is selected
        /// when this runs.
        /// </summary>
        private string getSelectedSeparator()
        {
            string strSeparator = cbxSeparator.SelectedItem.ToString();
            if (strSeparator == @"TAB")
            {
                strSeparator = "\t";
            }
            return strSeparator;
        }
        #endregion

        #region events

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog sfdStore = new OpenFileDialog();
            // CheckFileExists is false so that a name for a file that does not exist yet can be
            // entered.
            sfdStore.CheckFileExists = false;
            sfdStore.CheckPathExists = true;
            sfdStore.Filter = ResourceFormatter.CreateInstance().getString(@"CSV") + @" (*.csv)|*.csv";
            sfdStore.InitialDirectory = Environment.CurrentDirectory;
            if (sfdStore.ShowDialog() == DialogResult.OK)
            {
                _strFileName = sfdStore.FileName;
                // Only the file name is shown; FileName keeps the full path.
                tbxFile.Text = Path.GetFileName(_strFileName);
                btnExport.Enabled = true;
            }
        }

        #endregion

        #region language

        /// <summary>
        /// Replaces the placeholder texts set in InitializeComponent with resource strings.
        /// </summary>
        private void updateLanguage()
        {
            ResourceFormatter rfFormatter = ResourceFormatter.CreateInstance();
            this.Text = rfFormatter.getString(@"exportist");
            lblSeparator.Text = rfFormatter.getString(@"separator") + @":";
            lblFile.Text = rfFormatter.getString(@"file") + @" :";
            btnBrowse.Text = rfFormatter.getString(@"browse") + @" ...";
            btnCancel.Text = rfFormatter.getString(@"cancel");
            btnExport.Text = rfFormatter.getString(@"export");
        }
        #endregion
    }
}
