/*
 * Shows matrices as top-level tree nodes and the rows of the active matrix as their child nodes,
 * and reports selections through two events. Matrices must be set first: setting it replaces all
 * nodes and clears the active matrix, while InfoPageList only fills the active matrix. Selecting a
 * matrix makes it active and raises MatrixChanged with a one-based number. Selecting a row makes
 * its parent matrix active and raises RowChanged with a zero-based row index.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using IData;
using System.Runtime.CompilerServices;

namespace GUIControls
{
    public delegate void RowChangedHandle(int intActiveRow, string stringActiveRowDesc);   

    public delegate void MatrixChangedHandle(int intActiveMatrix, string stringActiveMatrixName);

    public partial class InfoPageViewer : UserControl
    {
        public event RowChangedHandle RowChanged;
        public event MatrixChangedHandle MatrixChanged;

        /// <summary>
        /// The pages last set through InfoPageList; showInfoPage shows them under the active matrix
        /// only.
        /// </summary>
        List<IPage> _arlInfoPageList = new List<IPage>();
        /// <summary>
        /// Zero-based index of the active matrix node, or -1 when none is active; ActiveMatrix
        /// reports this value plus one.
        /// </summary>
        int _intActiveMatrix = -1;

        public InfoPageViewer()
		{
			InitializeComponent();
		}

        public List<IPage> InfoPageList
        {
            set
            {
                _arlInfoPageList = value;
                showInfoPage();
            }
        }

        public int ActiveRow
        {
            get
            {
                return getActiveRow();
            }
        }

        public int ActiveMatrix
        {
            get
            {
                return _intActiveMatrix + 1;
            }
        }

        public string[] Matrices
        {
            set
            {
                addMatrices(value);
            }
        }

        /// <summary>
        /// Shows the info pages of the active matrix as its rows: one child node per valid page, in
        /// row order (a matrix's rows end with the first positions that hold no page).
        /// </summary>
        private void showInfoPage()
        {
            // With no active matrix (-1), setting InfoPageList stores the pages but shows nothing.
            if (_intActiveMatrix >= 0 && _intActiveMatrix < _trvColumnNavigator.Nodes.Count)
            {
                TreeNode tnMatrix = _trvColumnNavigator.Nodes[_intActiveMatrix];
                tnMatrix.Nodes.Clear();
                foreach (IPage ipgPage in _arlInfoPageList)
                {
                    if (ipgPage is MyPage.ValidPage)
                    {
                        // Row nodes use image 1, and image 2 while selected.
                        tnMatrix.Nodes.Add(new TreeNode(((MyPage.ValidPage)ipgPage).Identifier, 1, 2));
                    }
                }
                tnMatrix.Expand();
            }
        }

        private void addMatrices(string[] strMatrices)
        {
            TreeNode tnMatrix = null;

            _trvColumnNavigator.Nodes.Clear();
            // After this reset no matrix is active until a node is selected.
            _intActiveMatrix = -1;
            foreach (string strMatrix in strMatrices)
            {
 
                tnMatrix = new TreeNode(strMatrix, 0, 0);
                _trvColumnNavigator.Nodes.Add(tnMatrix);
            }
        } 

        private void _trvColumnNavigator_AfterSelect(object sender, TreeViewEventArgs e)
        {

            int i = 0;
            bool foundIt = false;

            // The loop's increment runs once more after the match, so i ends one past the index.
            // Selecting the second matrix (index 1) raises MatrixChanged with 2 and the text of
            // node 1.
            for (; i < _trvColumnNavigator.Nodes.Count && foundIt == false; i++)
            {
                if (_trvColumnNavigator.Nodes[i] == e.Node)
                {
                    foundIt = true;
                    _intActiveMatrix = i;
                }
            }

            if(foundIt == true)
            {
                if (MatrixChanged != null)
                    MatrixChanged(i,_trvColumnNavigator.Nodes[i-1].Text);
            }
            else
            {
                // Any node that is not top-level counts as a row. The row index passed here is
                // zero-based, unlike the matrix number. The row's own matrix becomes the active one,
                // though another matrix's rows were shown last.
                _intActiveMatrix = e.Node.Parent.Index;
                if (RowChanged != null)
                    RowChanged(this.ActiveRow, _trvColumnNavigator.SelectedNode.Text);
            }
        }
        
        private int getActiveRow()
        {
            // Returns the zero-based position of the selected node among the active matrix's
            // children, or -1 when no matrix is active or the selection is not one of its rows.
            // Unlike the matrix loop, i takes j before the increment.
            int i = -1;
            int j = 0;
            bool foundIt = false;

            if (_intActiveMatrix >= 0)
            {
                for (; j < _trvColumnNavigator.Nodes[_intActiveMatrix].Nodes.Count && foundIt == false; j++)
                {
          
                    if (_trvColumnNavigator.SelectedNode == _trvColumnNavigator.Nodes[_intActiveMatrix].Nodes[j])
                    {
                        foundIt = true;
                        i = j;
                    }
                }
            }
            return i;
        }
    }
}
