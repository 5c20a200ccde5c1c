// Stand-in for the form designer's image list control (EPStandardControls.EPImageList): image file
// names loaded into a WinForms ImageList.
using System.Drawing;
using System.Windows.Forms;
using EPControl;

namespace EPStandardControls
{
	public class EPImageList
	{
		public string[] ImageFiles = new string[0];
		ImageList images = new ImageList();

		/// <summary>Loads the image files into the ImageList.</summary>
		public void OnDeserialize()
		{
			images.Images.Clear();
			foreach (string f in ImageFiles) images.Images.Add(Image.FromFile(clsPropFile.GetFilePath(f)));
		}

		public ImageList GetImages()
		{
			return images;
		}
	}
}
