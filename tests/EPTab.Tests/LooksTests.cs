/*
 * Checks how EPTab and EPTabPage apply looks set by property ID: image lists, context menus,
 * background images, colours, fonts and painted drawings. ImageFile writes an 8×8 single-colour
 * PNG to the temp folder. Performer wraps an object as the Owner of a clsPerformer, which is the
 * form in which list and menu performers are handed to setProperty. Paint renders a control into a
 * bitmap so that the tests can check pixel colours.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using EPControl;
using EPStandardControls;
using Xunit;

namespace EPTab.Tests
{
	public class LooksTests
	{
		static string ImageFile(string name, Color color)
		{
			string path = Path.Combine(Path.GetTempPath(), name);
			using (Bitmap b = new Bitmap(8, 8))
			{
				// Clear fills the whole bitmap, so any pixel of the saved file reads back as the
				// given colour.
				using (Graphics g = Graphics.FromImage(b)) g.Clear(color);
				b.Save(path, ImageFormat.Png);
			}
			return path;
		}

		static clsPerformer Performer(object owner)
		{
			clsPerformer p = new clsPerformer();
			p.Owner = owner;
			return p;
		}

		[Fact]
		public void ImageListOfTheTabGivesThePagesTheirImages()
		{
			EPTab tab = Host.TabWithPages(Host.Form(), "A");
			EPTabPage page = (EPTabPage)tab.TabPages[0];
			EPImageList list = new EPImageList();
			list.ImageFiles = new[] { ImageFile("eptab-red.png", Color.Red), ImageFile("eptab-blue.png", Color.Blue) };

			tab.setProperty(14, null, Performer(list));
			page.setProperty(16, null, 1);
			// The list holds two images (indexes 0 and 1), so index 2 is rejected and ImageIndex
			// stays 1.
			page.setProperty(16, null, 2);

			Assert.Equal(2, tab.ImageList.Images.Count);
			Assert.Equal(1, page.ImageIndex);
			// The page's image-index descriptor points at the tab's own ImageList, not at a copy.
			Assert.Same(tab.ImageList, ((PropImageIndexDesc)page[16]).imageList);
		}

		[Fact]
		public void MenuPerformerGivesTheTabAndPageAContextMenuAndNoneClearsIt()
		{
			EPTab tab = Host.TabWithPages(Host.Form(), "A");
			EPTabPage page = (EPTabPage)tab.TabPages[0];
			clsMenuPerformer menu = new clsMenuPerformer();
			menu.MenuItems = new[] { "Open", "Close" };

			tab.setProperty(19, null, Performer(menu));
			page.setProperty(15, null, Performer(menu));
			Assert.Equal("Close", tab.ContextMenu.MenuItems[1].Text);
			Assert.Equal(2, page.ContextMenu.MenuItems.Count);

			tab.setProperty(19, null, null);
			// A performer whose Owner is not a menu performer clears the page's menu, just as null
			// clears the tab's.
			page.setProperty(15, null, Performer(new object()));
			Assert.Null(tab.ContextMenu);
			Assert.Null(page.ContextMenu);
		}

		[Fact]
		public void BackgroundImageComesFromAFileABadFileKeepsTheOldOneAndAReplacedOneIsDisposed()
		{
			EPTabPage page = Host.Page(5, "A");
			string bad = Path.Combine(Path.GetTempPath(), "eptab-bad.png");
			// The file has a .png name but text content, so loading it as an image fails.
			File.WriteAllText(bad, "not an image");
			TextWriter stderr = Console.Error;
			StringWriter report = new StringWriter();
			// Console.Error is redirected so the test can read the error report that the failed
			// load writes there.
			Console.SetError(report);
			try
			{
				page.setProperty(12, null, ImageFile("eptab-green.png", Color.Green));
				Image image = page.BackgroundImage;
				page.setProperty(12, null, bad);
				Assert.Same(image, page.BackgroundImage);
				// The report starts with message text 75 followed by ": ", and the earlier green
				// image is kept.
				Assert.StartsWith(ep.objMsg.GetText(75) + ": ", report.ToString());

				clsAppGlobals.RunMode = true;
				page.setProperty(12, null, bad + "x");
				clsAppGlobals.RunMode = false;
				// In run mode, the missing file is not reported.
				Assert.DoesNotContain(bad + "x", report.ToString());
			}
			finally
			{
				// Both RunMode and stderr are global, so they are restored even when an assertion
				// fails.
				clsAppGlobals.RunMode = false;
				Console.SetError(stderr);
			}
			Image green = page.BackgroundImage;
			Assert.Equal(Color.Green.ToArgb(), ((Bitmap)green).GetPixel(1, 1).ToArgb());
			page.setProperty(12, null, ImageFile("eptab-yellow.png", Color.Yellow));
			// Setting a new image disposes the old one, and reading Width from a disposed GDI+
			// Image throws ArgumentException.
			Assert.Throws<ArgumentException>(() => green.Width);
			Image yellow = page.BackgroundImage;
			// An empty path clears the background image and disposes the one it replaces.
			page.setProperty(12, null, "");
			Assert.Null(page.BackgroundImage);
			Assert.Throws<ArgumentException>(() => yellow.Width);
		}

		[Fact]
		public void PagePropertiesApplyAndForeColorFollowsTheFont()
		{
			EPTab tab = Host.TabWithPages(Host.Form(), "A", "B");
			EPTabPage page = (EPTabPage)tab.TabPages[1];
			IProperties p = page;
			clsEPFont font = new clsEPFont();
			font.font = new Font(FontFamily.GenericMonospace, 14f);
			font.color = Color.Navy;

			p.setProperty(11, null, Color.Green);
			Assert.Equal(Color.Green, page.ForeColor);
			// Setting the fore colour also updates the colour held in the font value read back
			// through ID 13.
			Assert.Equal(Color.Green, ((clsEPFont)p.getProperty(13, null)).color);
			p.setProperty(13, null, font);
			Assert.Equal(14f, page.Font.Size);
			// Setting the font then sets ForeColor from the font's colour, so Navy replaces Green.
			Assert.Equal(Color.Navy, page.ForeColor);

			p.setProperty(10, null, Color.Yellow.ToArgb());
			p.setProperty(14, null, BorderStyle.Fixed3D);
			p.setProperty(9, null, "tip");
			p.setProperty(17, null, RightToLeft.Yes);
			Assert.Equal(Color.Yellow.ToArgb(), page.BackColor.ToArgb());
			Assert.Equal(BorderStyle.Fixed3D, page.BorderStyle);
			Assert.Equal("tip", page.ToolTipText);
			Assert.Equal(RightToLeft.Yes, page.RightToLeft);
			// The page reports its position in the tab: the second page gives 1.
			Assert.Equal(1, p.getProperty(18, null));
			Assert.Equal(page.Width, p.getProperty(3, null));
			// For a page, IDs 3 and 1 are read-only, and ID 3 reads back the current Width.
			Assert.True(p[3].bReadOnly && p[1].bReadOnly);
		}

		[Fact]
		public void VisibleDrawingsArePaintedInListOrder()
		{
			EPTabPage page = Host.Page(5, "A");
			page.Size = new Size(60, 40);
			page.AddControlDrawing(Drawing(1, new Rectangle(0, 0, 20, 20), Color.Red, true));
			page.AddControlDrawing(Drawing(2, new Rectangle(10, 10, 20, 20), Color.Lime, true));
			page.AddControlDrawing(Drawing(3, new Rectangle(30, 0, 20, 20), Color.Blue, false));

			Bitmap shot = Paint(page);
			// Pixel (5,5) lies only in drawing 1. Pixel (15,15) lies in both drawings, and shows
			// lime because drawing 2 is later in the list and painted on top.
			Assert.Equal(Color.Red.ToArgb(), shot.GetPixel(5, 5).ToArgb());
			Assert.Equal(Color.Lime.ToArgb(), shot.GetPixel(15, 15).ToArgb());
			// The blue drawing is not visible, so its area keeps the page background.
			Assert.NotEqual(Color.Blue.ToArgb(), shot.GetPixel(35, 5).ToArgb());

			page.DelControlDrawing(1);
			// DelControlDrawing takes the drawing's ID; removing 1 leaves no red at (5,5).
			Assert.NotEqual(Color.Red.ToArgb(), Paint(page).GetPixel(5, 5).ToArgb());
		}

		static clsDrawing Drawing(int id, Rectangle bounds, Color color, bool visible)
		{
			clsDrawing d = new clsDrawing();
			d.ID = id;
			d.Bounds = bounds;
			d.Color = color;
			d.bVisible = visible;
			return d;
		}

		static Bitmap Paint(Control c)
		{
			Bitmap b = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
			return b;
		}
	}
}
