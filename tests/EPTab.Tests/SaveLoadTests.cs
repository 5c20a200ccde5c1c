/*
 * Saves tabs and their pages through Host.Reload, which round-trips them with BinaryFormatter and
 * joins them as the designer does. Each test then checks the loaded tab: property values, bounds,
 * page order and IDs, the selected index, the overlay of nested tabs, and which settings apply
 * only in run mode.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EPControl;
using Xunit;

namespace EPTab.Tests
{
	public class SaveLoadTests
	{
		[Fact]
		public void TabWithPagesComesBackAsSaved()
		{
			EPForm form = Host.Form();
			form.ClientSize = new Size(400, 300);
			EPTab tab = Host.TabWithPages(form, "A", "B", "C");
			tab.SetBounds(10, 20, 150, 120);
			IProperties p = tab;
			clsEPFont font = new clsEPFont();
			font.font = new Font(FontFamily.GenericSerif, 12f);
			font.color = Color.Red;
			p.setProperty(7, null, TabAppearance.Buttons);
			p.setProperty(11, null, false);
			p.setProperty(12, null, TabSizeMode.Fixed);
			p.setProperty(13, null, font);
			p.setProperty(15, null, true);
			p.setProperty(16, null, new Point(9, 4));
			p.setProperty(18, null, RightToLeft.Yes);
			p.setProperty(24, null, DockStyle.Right);
			Rectangle bounds = tab.Bounds;
			IProperties b = (EPTabPage)tab.TabPages[1];
			b.setProperty(9, null, "tip");
			b.setProperty(10, null, Color.Blue);
			b.setProperty(14, null, BorderStyle.FixedSingle);
			tab.SelectedIndex = 1;

			EPForm form2 = Host.Form();
			form2.ClientSize = new Size(400, 300);
			TabPage[] pages = tab.TabPages.Cast<TabPage>().ToArray();
			// The pages are saved out of order (C, A, B). Reload sorts them by ChildItemIndex, so
			// the texts come back as A, B, C.
			EPTab t = Host.Reload(form2, false, tab, pages[2], pages[0], pages[1]);

			Assert.Equal(TabAppearance.Buttons, t.Appearance);
			Assert.False(t.ShowToolTips);
			Assert.Equal(TabSizeMode.Fixed, t.SizeMode);
			Assert.Equal(12f, t.Font.Size);
			Assert.Equal(Color.Red, t.ForeColor);
			Assert.True(t.Multiline);
			Assert.Equal(new Point(9, 4), t.Padding);
			Assert.Equal(RightToLeft.Yes, t.RightToLeft);
			Assert.Equal(DockStyle.Right, t.Dock);
			// The bounds were captured after docking to the right, so this checks the docked
			// bounds survive the round trip.
			Assert.Equal(bounds, t.Bounds);
			Assert.Equal(new[] { "A", "B", "C" }, t.TabPages.Cast<TabPage>().Select(x => x.Text));
			Assert.Equal(new[] { 10, 11, 12 }, t.TabPages.Cast<EPTabPage>().Select(x => x.ID));
			Assert.Equal(1, t.SelectedIndex);
			EPTabPage b2 = (EPTabPage)t.SelectedTab;
			Assert.Equal("tip", b2.ToolTipText);
			Assert.Equal(Color.Blue, b2.BackColor);
			Assert.Equal(BorderStyle.FixedSingle, b2.BorderStyle);
			Assert.Equal(2, t.ID);
		}

		[Fact]
		public void SelectionOutsideTheLoadedPagesBecomesTheFirstPage()
		{
			EPTab tab = Host.TabWithPages(Host.Form(), "A", "B", "C");
			tab.SelectedIndex = 2;

			// Page C is not saved, so the saved index 2 points past the two loaded pages and
			// becomes 0.
			EPTab t = Host.Reload(Host.Form(), false, tab, tab.TabPages[0], tab.TabPages[1]);

			Assert.Equal(0, t.SelectedIndex);
			Assert.Equal(0, t.getProperty(10, null));
		}

		[Fact]
		public void NestedTabOnAnUnselectedPageIsToldItsHostIsHidden()
		{
			EPForm form = Host.Form();
			EPTab tab = Host.TabWithPages(form, "A", "B");
			EPTab[] nested = new EPTab[2];
			for (int i = 0; i < 2; i++)
			{
				nested[i] = Host.Tab(form, 20 + i);
				// Setting ParentID to a page's ID makes Reload put each nested tab on that page.
				nested[i].ParentID = ((EPTabPage)tab.TabPages[i]).ID;
			}
			tab.SelectedIndex = 1;

			EPTab t = Host.Reload(Host.Form(), false, tab, tab.TabPages[0], tab.TabPages[1], nested[0], nested[1]);

			EPTab hidden = (EPTab)t.TabPages[0].Controls[0], shown = (EPTab)t.TabPages[1].Controls[0];
			// Each nested tab has no pages, so it has an overlay, which is hidden when its host
			// page is not the selected one.
			Assert.False(hidden.desiner.Visible);
			Assert.True(shown.desiner.Visible);
		}

		[Fact]
		public void VisibleEnabledAndCursorApplyOnlyInRunMode()
		{
			EPTab tab = Host.TabWithPages(Host.Form(), "A");
			IProperties p = tab, page = (EPTabPage)tab.TabPages[0];
			p.setProperty(6, null, false);
			p.setProperty(8, null, new EPCursor(Cursors.Hand));
			page.setProperty(6, null, false);
			// At design time, the disabled state and cursor are stored but not applied to the
			// control.
			Assert.True(tab.Enabled);

			EPTab designed = Host.Reload(Host.Form(), false, tab, tab.TabPages[0]);
			Assert.True(designed.Enabled);
			Assert.True(designed.TabPages[0].Enabled);
			Assert.Equal(Cursors.Default, designed.Cursor);
			try
			{
				EPTab running = Host.Reload(new EPForm(), true, tab, tab.TabPages[0]);
				Assert.False(running.Enabled);
				Assert.False(running.TabPages[0].Enabled);
				Assert.Equal(Cursors.Hand, running.Cursor);
			}
			finally
			{
				// Reload leaves RunMode set to true, and other tests share it, so it is reset even
				// on failure.
				clsAppGlobals.RunMode = false;
			}
		}
	}
}
