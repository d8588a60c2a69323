/*
 * Shows a folder tree and a details list for browsing drives and folders and for picking macro
 * files with the .pmf extension. The constructor queries the logical disks once through WMI and
 * builds the tree: a workspace root with desktop, my files and one node per drive beneath it.
 * Selecting a tree node clears its children. For the root it rebuilds the whole tree; for any
 * other node it lists the folder's subfolders as child nodes, while PopulateFiles fills the list
 * with those subfolders and the .pmf files. getFullPath turns a tree path into a file-system path
 * for every lookup. Double-clicking a file raises AddPageMacroFile, and updateDisplay rebuilds the
 * tree and walks back to the previous selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Management;
using System.Windows.Forms;
using TalteToLanguage;
using Microsoft.VisualBasic.FileIO;


namespace GUIControls
{
    /// <summary>
    /// Receives the full path of a macro file picked in the file list.
    /// </summary>
    public delegate void AddPageMacroFileHandle(string strMacroFile);

	/// <summary>
	/// FileExplorer
	/// </summary>
	public partial class FileExplorer : UserControl
	{
        /// <summary>
        /// Raised from lvFiles_DoubleClick with the full path of each double-clicked list item that
        /// is not an existing folder.
        /// </summary>
        public event AddPageMacroFileHandle AddPageMacroFile;

        /// <summary>
        /// Result of the WMI drive query made once in the constructor, or null when the query
        /// failed; it is read again on every rebuild of the drive list.
        /// </summary>
        private ManagementObjectCollection _queryCollection;

        public FileExplorer()
		{
			InitializeComponent();
            // The drive query has to run before PopulateDriveList, which reads _queryCollection.
            _queryCollection = getDrives();
            PopulateDriveList();
        }

        private void tvFolders_AfterSelect(object sender, TreeViewEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            TreeNode dtNode = e.Node;
            // Children are cleared first, so selecting the same node again relists its subfolders
            // instead of adding duplicates.
            dtNode.Nodes.Clear();
           
            // Image index 0 marks only the workspace root, and selecting it rebuilds the whole
            // tree, discarding this node. Desktop, my files and the drives carry other indices, so
            // they are listed as folders.
            if (dtNode.SelectedImageIndex == 0)
            {
                PopulateDriveList();
            }
            else
            {
                PopulateDirectory(dtNode, dtNode.Nodes);
            }
            this.Cursor = Cursors.Default;
        }

        private void PopulateDriveList()
        {
            ResourceFormatter rfResources = ResourceFormatter.CreateInstance();
            TreeNode dtNode2;
            int intImgIdx = 0;
            int intSelImgIdx = 0;
            string stringNode = "";

            this.Cursor = Cursors.WaitCursor;
            // Clearing the tree drops every expanded folder; only the root, the two special
            // folders and the drives are added back.
            this.tvFolders.Nodes.Clear();

            stringNode = rfResources.getString("workspace");
            // Image pairs: 0 for the root, 10 for desktop, 9 for my files. updateDisplay relies on
            // 10 and 9 to recognise the two special nodes.
            dtNode2 = new TreeNode(stringNode, 0, 0);
            this.tvFolders.Nodes.Add(dtNode2);

            stringNode = rfResources.getString("desktop");
            dtNode2.Nodes.Add(new TreeNode(stringNode, 10, 10));

            stringNode = rfResources.getString("myfiles");
            dtNode2.Nodes.Add(new TreeNode(stringNode, 9, 9));

            // Drives are added under the root, beside desktop and my files.
            TreeNodeCollection LocNodeCollection = dtNode2.Nodes;

            if (_queryCollection == null)
            {
                // Without WMI (getDrives found none) the file system's logical drives are listed as
                // local disks, in the same form as the drive names ("C:\"; the root "/" as "\").
                foreach (string strDrive in Directory.GetLogicalDrives())
                {
                    LocNodeCollection.Add(new TreeNode(strDrive.TrimEnd('\\', '/') + @"\", 6, 6));
                }
            }
            // The null-coalescing fallback iterates an empty array when there is no WMI result, so
            // in that case this loop adds nothing.
            foreach (ManagementObject queryObj in (IEnumerable)_queryCollection ?? new ManagementObject[0])
            {
                // DriveType is the Win32_LogicalDisk code; any code not listed below gets the
                // folder images 2 and 3.
                switch (int.Parse(queryObj["DriveType"].ToString()))
                {
                    case 2: //Floopy
                        intSelImgIdx = 5;
                        intImgIdx = 5;
                        break;
                    case 3: //Localdisk
                        intSelImgIdx = 6;
                        intImgIdx = 6;
                        break;
                    case 5: //Cd-Rom
                        intSelImgIdx = 7;
                        intImgIdx = 7;
                        break;
                    case 4: //network
                        intSelImgIdx = 8;
                        intImgIdx = 8;
                        break;
                    default:
                        intImgIdx = 2;
                        intSelImgIdx = 3;
                        break;
                }
                // The drive's Name gets a trailing backslash, e.g. "C:" becomes the node text
                // "C:\".
                dtNode2 = new TreeNode(queryObj["Name"].ToString() + @"\", intImgIdx, intSelImgIdx);
                LocNodeCollection.Add(dtNode2);
            }
            // The list view is reset to its bare column headers whenever the tree is rebuilt.
            this.InitListView();
            this.Cursor = Cursors.Default;
        }

        private void PopulateDirectory(TreeNode nodeCurrent, TreeNodeCollection nodeCurrentCollection)
        {
            TreeNode dtNode;
            int intImgIdx = 2;       //Blank Folders
            int intSelImgIdx = 3;    //geschlossene Ordner

            // The root has no folder behind it, so it is skipped.
            if (nodeCurrent.SelectedImageIndex != 0)
            {
                try
                {
                    // A path that does not exist is ignored here without any message.
                    if (Directory.Exists(getFullPath(nodeCurrent.FullPath)))
                    {
                        // The list is filled before the subfolder nodes are added. PopulateFiles
                        // catches its own errors, so a failure there does not stop the tree from
                        // being filled.
                        PopulateFiles(nodeCurrent);
                        string[] arrstrDirectories = Directory.GetDirectories(getFullPath(nodeCurrent.FullPath));
                        string stringNode = "";
                        foreach (string stringDir in arrstrDirectories)
                        {
                            // Each child node is named by the last segment of the directory path;
                            // getFullPath later joins these names back into a path.
                            stringNode = this.GetPathName(stringDir);
                            dtNode = new TreeNode(stringNode.ToString(), intImgIdx, intSelImgIdx);
                            nodeCurrentCollection.Add(dtNode);
                        }
                        nodeCurrent.Expand();
                    }
                }
                catch (System.IO.IOException)
                {
                    // A drive that is not ready or a folder that is missing ends up here.
                    MessageBox.Show("Datenträger nicht bereit oder Verzeichnis existiert nicht.", "FEHLER");
                }
                catch(UnauthorizedAccessException)
                {
                    MessageBox.Show("Fehlende Berechtigung für Datenträger oder Verzeichnis","FEHLER");
                }
                catch (Exception ex)
                {
                    // Any other failure shows the full exception text.
                    System.Windows.Forms.MessageBox.Show(ex.ToString());
                }
            }
        }
        private void PopulateFiles(TreeNode nodeCurrent)
        {
            // InitListView runs first, so the list is emptied even for the root or for a missing
            // folder.
            this.InitListView();
            if (nodeCurrent.SelectedImageIndex != 0) //Falls nicht Root
            {
                if (Directory.Exists(getFullPath(nodeCurrent.FullPath)))
                {
                    try
                    {
                        System.Windows.Forms.ListViewItem LocListItem;
                        string[] arrstrDirectories = Directory.GetDirectories(getFullPath(nodeCurrent.FullPath));
                        string[] arrstrFiles = Directory.GetFiles(getFullPath(nodeCurrent.FullPath));
                        DateTime dtDate;
                        DateTime dtWriteDate;
                        long intSize=0;

                        foreach (string stringDir in arrstrDirectories)
                        {
                            //Verzeichnis: Create und LastEdit Time.
                            DirectoryInfo drInf = new DirectoryInfo(stringDir);
                            dtDate = drInf.CreationTime;
                            // Folders use list image 2 and .pmf files use image 4, both taken from
                            // the tree's image list used as small images.
                            LocListItem = lvFiles.Items.Add(GetPathName(stringDir), 2);
                            // Folders show no size and no modified date; only the creation time is
                            // filled in.
                            LocListItem.SubItems.Add("");

                            //Ausgabe für Falsche Zeit anzeigt.
                            if(!TimeZone.CurrentTimeZone.IsDaylightSavingTime(dtDate))
                            {
                                // A time outside daylight saving time is shown one hour later. For
                                // example, in a zone that observes daylight saving in July, a
                                // folder created at 10:00 in January appears as 11:00, while one
                                // created at 10:00 in July appears as 10:00.
                                LocListItem.SubItems.Add(formatDate(dtDate.AddHours(1.0)));
                            }
                            else
                            {
                                LocListItem.SubItems.Add(formatDate(dtDate));
                            }
                            LocListItem.SubItems.Add("");
                            LocListItem.SubItems.Add(formatDate(dtDate));
                        }

                        FileInfo fileinformation;
                        foreach (string stringDir in arrstrFiles)
                        {
                            fileinformation = new FileInfo(stringDir);
                            
                            // Only files whose extension is exactly ".pmf" are listed. The
                            // comparison is case-sensitive, so "A.PMF" is skipped, as are all
                            // other files.
                            if (fileinformation.Extension == ".pmf")
                            {
                                intSize = fileinformation.Length;
                                dtDate = fileinformation.CreationTime;
                                dtWriteDate = fileinformation.LastWriteTime;
                                LocListItem = lvFiles.Items.Add(GetPathName(stringDir), 4);
                                // The size text comes from formatSize; for example, 1,536,000
                                // bytes shows as "1,500 KB".
                                LocListItem.SubItems.Add(formatSize(intSize));

                                //Ausgabe für Falsche Zeit anzeigt.
                                if (!TimeZone.CurrentTimeZone.IsDaylightSavingTime(dtDate))
                                {
                                    LocListItem.SubItems.Add(formatDate(dtDate.AddHours(1.0)));
                                }
                                else
                                {
                                    LocListItem.SubItems.Add(formatDate(dtDate));
                                }

                                //Ausgabe für Falsche Zeit anzeigt.
                                if (!TimeZone.CurrentTimeZone.IsDaylightSavingTime(dtWriteDate))
                                {
                                    LocListItem.SubItems.Add(formatDate(dtWriteDate.AddHours(1.0)));
                                }
                                else
                                {
                                    LocListItem.SubItems.Add(formatDate(dtWriteDate));
                                }

     
                            }

                        }

                    }
                    catch (System.IO.IOException)
                    {
                        MessageBox.Show("Datenträger nicht bereit oder Verzeichnis existiert nicht.", "FEHLER");
                    }
                    catch (UnauthorizedAccessException)
                    {
                        MessageBox.Show("Fehlende Berechtigung für Datenträger oder Verzeichnis", "FEHLER");
                    }
                    catch (Exception)
                    {
                    }

                }
                else
                {
                    // Reached when the tree path does not map to an existing folder.
                    System.Windows.Forms.MessageBox.Show("Verzeichnis oder Pfad " + nodeCurrent.Text.ToString() + " existiert nicht.");
                }

            }
        }

        private void InitListView()
        {
            ResourceFormatter rfResources = ResourceFormatter.CreateInstance();

            // ListView.Clear removes the columns as well as the items, so the four columns are
            // added anew each time.
            this.lvFiles.Clear();
            // The column order (name, size, created, modified) matches the order of the sub-items
            // added in PopulateFiles.
            this.lvFiles.Columns.Add(rfResources.getString("name"), 150, System.Windows.Forms.HorizontalAlignment.Left);
            this.lvFiles.Columns.Add(rfResources.getString("size"), 75, System.Windows.Forms.HorizontalAlignment.Right);
            this.lvFiles.Columns.Add(rfResources.getString("created"), 140, System.Windows.Forms.HorizontalAlignment.Left);
            this.lvFiles.Columns.Add(rfResources.getString("modified"), 140, System.Windows.Forms.HorizontalAlignment.Left);
        }
        /// <summary>
        /// Returns the text after the last backslash (or the system's separator), for example "a.pmf" from "C:\Macros\a.pmf". A
        /// path ending in a backslash gives an empty string.
        /// </summary>
        private string GetPathName(string stringPath)
        {
            string[] words = stringPath.Split('\\', Path.DirectorySeparatorChar);
            return words[words.Length - 1];
        }

        private string getFullPath(string stringPath)
        {
            ResourceFormatter rfResources = ResourceFormatter.CreateInstance();

            string stringTemp_Path = "";

            // Drops the leading workspace text and its separator, so "Workspace\C:\\Windows"
            // becomes "C:\\Windows". The root alone ("Workspace") has no separator after it and
            // stays unchanged.
            stringTemp_Path = stringPath.Replace(rfResources.getString("workspace") + @"\", "");
            // Drive nodes end with a backslash, so the tree path doubles it after the drive (e.g.
            // "\\tmp" under the root "\" listed without WMI); one is enough.
            stringTemp_Path = stringTemp_Path.Replace(@"\\", @"\");
       
            string[] words = stringTemp_Path.Split('\\');
            string stringDesktop = rfResources.getString("desktop");
            string stringMyDoc = rfResources.getString("myfiles");

            // A path under desktop or my files starts with that node's text. That text is replaced
            // by the real special folder, and each further segment is appended with a backslash,
            // so "<desktop text>\Macros" becomes the desktop folder followed by "\Macros\".
            if (words.GetValue(0).ToString() == stringDesktop)
            {
                stringTemp_Path = Microsoft.VisualBasic.FileIO.SpecialDirectories.Desktop + @"\";
                for (int i = 1; i < words.Length; i++)
                {
                    stringTemp_Path = stringTemp_Path + words[i] + @"\";
                }
            }
            if (words.GetValue(0).ToString() == stringMyDoc)
            {
                stringTemp_Path = Microsoft.VisualBasic.FileIO.SpecialDirectories.MyDocuments + @"\";
                for (int i = 1; i < words.Length; i++)
                {
                    stringTemp_Path = stringTemp_Path + words[i] + @"\";
                }
            }

            return stringTemp_Path;
        }

        /// <summary>
        /// Null where WMI is not available (Mono's System.Management throws NotImplementedException).
        /// </summary>
        private ManagementObjectCollection getDrives()
        {
            try
            {
                // Win32_LogicalDisk yields one object per logical disk, carrying the Name (e.g.
                // "C:") and DriveType that PopulateDriveList reads.
                ManagementObjectSearcher querySearch = new ManagementObjectSearcher("SELECT * From Win32_LogicalDisk ");
                return querySearch.Get();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private string formatDate(DateTime dtDate )
        {
            // Uses the current culture's short date and short time, joined by a space.
            return dtDate.ToShortDateString().ToString() +" "+ dtDate.ToShortTimeString().ToString();

        }

        private string formatSize(long lSize)
        {
            string stringSize = "";
            System.Globalization.NumberFormatInfo numInfo = new System.Globalization.NumberFormatInfo();
            long intTemp = 0;

            // Below 1024 bytes there are only two outcomes: "0 KB" for an empty file and "1 KB"
            // for anything else.
            if(lSize<1024)
            {
                if(lSize==0)
                {
                    stringSize="0";
                }
                else
                {
                  stringSize="1";
                }
            }
            else
            {
            // Integer division truncates, so 2047 bytes gives 1. A fresh NumberFormatInfo uses
            // invariant settings, so "n" groups digits with commas and adds ".00", which is then
            // stripped: 1,536,000 bytes gives 1500, formatted "1,500.00", shown as "1,500 KB".
            intTemp = lSize/1024;
            stringSize = intTemp.ToString("n", numInfo); //0 stellen Kommastellen
            stringSize = stringSize.Replace(".00", "");
            }
            return stringSize + " KB";

        }

        private void lvFiles_DoubleClick(object sender, EventArgs e)
        {
            // Every exception in this handler is swallowed by the empty catch, including the one
            // from raising AddPageMacroFile with no subscriber.
            try
            {
                string stringPath = "";
                string[] extension;

                ListView.SelectedListViewItemCollection coll = lvFiles.SelectedItems;

                for (int i = 0; i < coll.Count; i++)
                {
                    stringPath = "";
                    // The path of the selected tree node is rebuilt from root to leaf, with
                    // backslashes removed from each text, e.g. "Workspace\C:\Temp\". getFullPath
                    // maps this to "C:\Temp\" before the item name is appended.
                    for (System.Windows.Forms.TreeNode node = tvFolders.SelectedNode; node != null; node = node.Parent)
                    {
                        stringPath = node.Text.Replace( "\\","") + "\\" + stringPath;
                    }

                    // Anything that is not an existing folder, such as a listed .pmf file, is
                    // passed to AddPageMacroFile.
                    if(!Directory.Exists(getFullPath(stringPath) + coll[i].Text))
                    {
                        AddPageMacroFile(getFullPath(stringPath) + coll[i].Text);
                    }
                    else
                    {

                        // A folder is opened in the tree only when exactly one item is selected.
                        // The child node with the same name is populated through
                        // tvFolders_AfterSelect, then selected and expanded.
                        extension = getSelectedFiles();
                        if (extension != null && extension.Length == 1)
                        {
                            if (Directory.Exists(extension[0]))
                            {
                                foreach (TreeNode Node in tvFolders.SelectedNode.Nodes)
                                {
                                    if (Node.Text == GetPathName(extension[0]))
                                    {
                                        TreeViewEventArgs e1 = new TreeViewEventArgs(Node);
                                        tvFolders_AfterSelect(tvFolders, e1);
                                        tvFolders.SelectedNode = Node;
                                        tvFolders.SelectedNode.Expand();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

          

        }

        /// <summary>
        /// Builds the same root-to-leaf text path as lvFiles_DoubleClick and maps it through
        /// getFullPath. For a folder under a drive the result ends in a backslash, so file names
        /// can be appended directly.
        /// </summary>
        public string getSelectedPath( )
        {
            //lokale Variablen
            string stringPath = "";

            //eigentlicher Programmteil
            if (tvFolders.SelectedNode != null)
            {
                for (System.Windows.Forms.TreeNode node = tvFolders.SelectedNode; node != null; node = node.Parent)
                {
                    stringPath = node.Text.Replace("\\", "") + "\\" + stringPath;
                }
            }
                return getFullPath(stringPath);
        }

        public string[] getSelectedFiles()
        {
            // Returns one full path per selected list item, in the order of the selection
            // collection, or an empty array when nothing is selected. Each entry is the selected
            // folder's path plus the item's first column text.
            IEnumerator enumFiles = this.lvFiles.SelectedItems.GetEnumerator();
            string[] stringFiles = new string[this.lvFiles.SelectedItems.Count];
            for (int i = 0; i < this.lvFiles.SelectedItems.Count; i++)
            {
                enumFiles.MoveNext();
                ListViewItem lstItem = (ListViewItem)enumFiles.Current;
                stringFiles[i] = getSelectedPath() + lstItem.SubItems[0].Text;
            }

            return stringFiles;
        }

        /// <summary>
        /// Rebuilds the root with fresh desktop and my files nodes, re-adds the remaining old root
        /// children (those without image 10 or 9), then reselects the previous folder by walking
        /// down the tree by node names.
        /// </summary>
        public void updateDisplay()
        {
            ResourceFormatter rfResources = ResourceFormatter.CreateInstance();
            List<TreeNode> researchedNode = new List<TreeNode>();
            TreeNode nodeLevel = tvFolders.SelectedNode;
            TreeNode nodeWorkspace = null;
            TreeNode nodeSearch = null;
            bool foundIt = false;
            int nodeCounter=0;
            // The old root's children are read before clearing. Since the constructor has run, the
            // tree always has a root at index 0.
            TreeNodeCollection oldWorkspaceNodes = tvFolders.Nodes[0].Nodes;

            tvFolders.Nodes.Clear();
            nodeWorkspace = new TreeNode(rfResources.getString("workspace"), 0, 0);
            tvFolders.Nodes.Add(nodeWorkspace);
            nodeWorkspace.Nodes.Add(new TreeNode(rfResources.getString("desktop"), 10, 10));
            nodeWorkspace.Nodes.Add(new TreeNode(rfResources.getString("myfiles"), 9, 9));

            foreach (TreeNode TreeNode in oldWorkspaceNodes)
            {
                if (TreeNode.ImageIndex != 10 && TreeNode.ImageIndex != 9)
                {
                    nodeWorkspace.Nodes.Add(TreeNode);
                }
            }

            // researchedNode holds the old selection's chain from leaf to root, e.g. [Temp, C:\,
            // Workspace] for the path Workspace\C:\\Temp.
            if (nodeLevel != null)
            {
                while(nodeLevel.Parent != null)
                {
                    researchedNode.Add(nodeLevel);
                    nodeLevel = nodeLevel.Parent;
                }
                researchedNode.Add(nodeLevel);
            }
            // The descent starts at the node drawn at the control's top-left point, which is the
            // root when the tree is scrolled to the top.
            tvFolders.SelectedNode = tvFolders.GetNodeAt(new Point(0,0));
            nodeSearch = tvFolders.GetNodeAt(new Point(0,0));
            {
                // Starting at Count-2 skips the root at the end of the list; with no previous
                // selection the loop does not run. In the example the loop finds "C:\" under the
                // root, then "Temp" under it, repopulating each match through
                // tvFolders_AfterSelect before descending. When a name is not found, the search
                // stays at the current node and the next name is looked for there.
                for(int i = (researchedNode.Count-2);i>=0;i--)
                {
                    nodeCounter = 0;
                    foundIt = false;
                    while(foundIt == false && nodeSearch.Nodes.Count >nodeCounter)
                    {
                        if(nodeSearch.Nodes[nodeCounter].Text == researchedNode[i].Text)
                        {
                            foundIt = true;
                        }
                        nodeCounter += 1;
                    }
                    
                    if (foundIt == true)
                    {
                        // nodeCounter was advanced once past the match, so it is stepped back to
                        // point at it.
                        nodeCounter -= 1;

                        TreeViewEventArgs e = new TreeViewEventArgs(nodeSearch.Nodes[nodeCounter]);
                        tvFolders_AfterSelect(tvFolders, e);
                        nodeSearch = nodeSearch.Nodes[nodeCounter];
                    }
                }
                tvFolders.SelectedNode = nodeSearch;
            }

        }
	}
}
