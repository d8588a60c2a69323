using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GUIControls
{
	/// <summary>
	/// A ListView that shows controls (e.g. a progress bar or a MacroResult) in the cells of its
	/// details view.
	/// </summary>
	public class ListViewEx : ListView
	{
		/// <summary>
		/// An embedded control and the cell it fills.
		/// </summary>
		private struct EmbeddedControl
		{
			public Control Control;
			public int Column;
			public int Row;
		}

		private List<EmbeddedControl> _arlEmbeddedControls = new List<EmbeddedControl>();

		/// <summary>
		/// Places the control in the cell of column intColumn and row (item) intRow.
		/// </summary>
		public void AddEmbeddedControl(Control ctlControl, int intColumn, int intRow)
		{
			if (ctlControl == null)
				throw new ArgumentNullException("ctlControl");
			if (intColumn < 0 || intColumn >= Columns.Count)
				throw new ArgumentOutOfRangeException("intColumn");
			if (intRow < 0 || intRow >= Items.Count)
				throw new ArgumentOutOfRangeException("intRow");

			EmbeddedControl ecEmbedded;
			ecEmbedded.Control = ctlControl;
			ecEmbedded.Column = intColumn;
			ecEmbedded.Row = intRow;
			_arlEmbeddedControls.Add(ecEmbedded);

			this.Controls.Add(ctlControl);
			placeEmbeddedControls();
		}

		/// <summary>
		/// Takes the control out of the list view; a control that is not embedded is ignored.
		/// </summary>
		public void RemoveEmbeddedControl(Control ctlControl)
		{
			for (int i = 0; i < _arlEmbeddedControls.Count; i++)
			{
				if (_arlEmbeddedControls[i].Control == ctlControl)
				{
					this.Controls.Remove(ctlControl);
					_arlEmbeddedControls.RemoveAt(i);
					break;
				}
			}
		}

		public override void Refresh()
		{
			placeEmbeddedControls();
			base.Refresh();
		}

		protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
		{
			placeEmbeddedControls();
			base.OnColumnWidthChanged(e);
		}

		protected override void OnResize(EventArgs e)
		{
			placeEmbeddedControls();
			base.OnResize(e);
		}

		/// <summary>
		/// Moves every embedded control onto its cell; a control whose row is gone is hidden.
		/// </summary>
		private void placeEmbeddedControls()
		{
			foreach (EmbeddedControl ecEmbedded in _arlEmbeddedControls)
			{
				if (ecEmbedded.Row >= Items.Count || ecEmbedded.Column >= Columns.Count)
				{
					ecEmbedded.Control.Visible = false;
					continue;
				}
				Rectangle rctItem = Items[ecEmbedded.Row].GetBounds(ItemBoundsPortion.Entire);
				int intLeft = rctItem.Left;
				for (int i = 0; i < ecEmbedded.Column; i++)
				{
					intLeft += Columns[i].Width;
				}
				ecEmbedded.Control.Bounds = new Rectangle(intLeft, rctItem.Top, Columns[ecEmbedded.Column].Width, rctItem.Height);
				ecEmbedded.Control.Visible = true;
			}
		}
	}
}
