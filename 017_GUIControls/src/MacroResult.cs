using System;
using System.Windows.Forms;

namespace GUIControls
{
	/// <summary>
	/// The images MacroResult.DisplayImage shows.
	/// </summary>
	public enum MacroResultImage
	{
		Success = 0,
		Error = 1
	}

	/// <summary>
	/// Zeigt das Testergebnis eines Frameworkmakros graphisch an.
	/// </summary>
	public partial class MacroResult : UserControl
	{
		/// <summary>
		/// Shows one 16x16 image from a two-image list: index 0 for a passed macro, index 1 for a
		/// failed one.
		/// </summary>
		public MacroResult()
		{
			InitializeComponent();

		}

		/// <summary>
		/// Legt fest, welches Bitmap angezeigt wird.
		/// Zwei Bitmaps (Index) stehen zur Auswahl:0 == Macro Passed, 1 == Macro Failed
		/// </summary>
		public int DisplayImage
		{
			set
			{
				// Indexes outside the image list are ignored, so the previously shown image stays.
				if (value >= 0 && value < imlParameterResult.Images.Count)
				{
					this.btnImage.ImageIndex = value;
				}
			}
		}
	}
}
