/*
 * Tests the tab-pages editor dialog and how an EPTab takes an edited page list back through its
 * TabPages property. The helpers drive the dialog's private toolbar handler by reflection, count
 * the rows in its property and event lists, and count the "ctrl_Move" handlers in a control's Move
 * event list. Each test builds a design-time form and tab through Host. It then edits pages,
 * either on a cloned TabPages value or through the dialog, and checks page IDs, names, order, and
 * which page objects the tab keeps. Tests share the static clsAppGlobals.RunMode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EPControl;
using Xunit;

namespace EPTab.Tests
{
	public class EditorTests
	{
		const int ID_TabPages = 20;
		/// <summary>
		/// These are indexes into the dialog toolbar's Buttons collection; index 2 is not driven by
		/// these tests.
		/// </summary>
		const int BT_NEW = 0, BT_DEL = 1, BT_OK = 3, BT_CANCEL = 4, BT_LEFT = 5;

		/// <summary>Clicks a toolbar button through the dialog's own handler.</summary>
		static void Click(dlgTabPages dlg, int button)
		{
			ToolBar bar = dlg.Controls.OfType<ToolBar>().Single();
			// The handler gets a real ToolBarButtonClickEventArgs, so the dialog takes the same
			// path as a user click. If the handler is renamed, GetMethod returns null and Invoke
			// throws NullReferenceException.
			typeof(dlgTabPages).GetMethod("toolBar1_ButtonClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(dlg, new object[] { bar, new ToolBarButtonClickEventArgs(bar.Buttons[button]) });
		}

		static int Rows<T>(dlgTabPages dlg) where T : ListBox
		{
			// Single() fails the test unless the dialog holds exactly one list of type T.
			return dlg.Controls.OfType<T>().Single().Items.Count;
		}

		/// <summary>How many times the tab's overlay follows this control's Move event.</summary>
		static int MoveHandlers(Control c)
		{
			// Events is Component's non-public EventHandlerList, and the static MoveEvent field is
			// the key Control stores Move handlers under, so this reads the combined Move
			// delegate.
			EventHandlerList list = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(c);
			Delegate d = list[typeof(Control).GetField("MoveEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)];
			// Only handlers whose method is named ctrl_Move are counted, so other Move subscribers
			// do not change the result; no handlers gives 0.
			return d == null ? 0 : d.GetInvocationList().Count(h => h.Method.Name == "ctrl_Move");
		}

		[Fact]
		public void EditorMakesMovesAndDeletesPagesAndTheTabTakesThem()
		{
			EPForm form = Host.Form();
			EPTab tab = Host.Tab(form, 2);
			dlgTabPages dlg = new dlgTabPages();
			// Unlike the other tests, the dialog here gets the tab's live TabPages value, not a
			// clone.
			dlg.LoadData((TabPages)tab[ID_TabPages].objProperty.getCoreValue());
			// As in the shown dialog, the preview has a handle, so Mono raises its change events.
			_ = dlg.Controls.OfType<EPTab>().Single().Handle;

			Click(dlg, BT_NEW);
			// One New click gives the new page 19 property rows and 11 event rows.
			Assert.Equal(19, Rows<clsPropertyWnd>(dlg));
			Assert.Equal(11, Rows<clsEventWnd>(dlg));
			Click(dlg, BT_NEW);
			Click(dlg, BT_NEW);
			Click(dlg, BT_LEFT);
			Click(dlg, BT_DEL);
			// After three News, a left move and a delete, row 0 of the property list shows that
			// Page4 is the selected page.
			Assert.Equal("Name: EP.Tab.Page4", dlg.Controls.OfType<clsPropertyWnd>().Single().Items[0]);
			Click(dlg, BT_LEFT);
			Click(dlg, BT_OK);

			Assert.Equal(DialogResult.OK, dlg.DialogResult);
			EPTabPage[] pages = dlg.objRet.Pages;
			// The second left move puts page 4 first, and OK renumbers ChildItemIndex to follow
			// the list order, giving 0 and 1.
			Assert.Equal(new[] { 4, 3 }, pages.Select(p => p.ID));
			Assert.Equal(new[] { 0, 1 }, pages.Select(p => p.ChildItemIndex));
			Assert.Equal(new[] { "EP.Tab.Page4", "EP.Tab.Page3" }, pages.Select(p => p.InstanceName));

			tab.setProperty(ID_TabPages, null, dlg.objRet);
			// Assert.Equal compares TabPage elements with Equals, which is reference equality, so
			// the tab must show these exact page objects in this order.
			Assert.Equal(pages, tab.TabPages.Cast<TabPage>());
		}

		[Fact]
		public void NewPageNamesAreUniqueAndIdsAboveEveryPage()
		{
			EPForm form = Host.Form();
			EPTab tab = Host.TabWithPages(form, "A");
			EPTabPage a = (EPTabPage)tab.TabPages[0];
			a.ID = 20;
			// The page's ID and the number in its name are made to differ, so the next assertions
			// can show that the new page's ID and its name are chosen separately.
			a.InstanceName = "EP.Tab.Page21";
			dlgTabPages dlg = new dlgTabPages();
			// Cloning keeps the tab's own TabPages value untouched while the dialog edits the
			// copy.
			dlg.LoadData((TabPages)((TabPages)tab[ID_TabPages].objProperty.getCoreValue()).Clone());

			Click(dlg, BT_NEW);
			Click(dlg, BT_OK);

			// The new ID is one above the highest existing ID (20 + 1 = 21). The new name,
			// EP.Tab.Page2, does not follow that ID and does not clash with EP.Tab.Page21.
			Assert.Equal(21, dlg.objRet[1].ID);
			Assert.Equal("EP.Tab.Page2", dlg.objRet[1].InstanceName);
		}

		[Fact]
		public void MergeUpdatesKnownPagesInPlaceAddsNewOnesAndFollowsTheOrder()
		{
			EPForm form = Host.Form();
			EPTab tab = Host.TabWithPages(form, "A", "B", "C");
			EPTabPage a = (EPTabPage)tab.TabPages[0], c = (EPTabPage)tab.TabPages[2];
			Button child = new Button();
			a.Controls.Add(child);

			TabPages edit = (TabPages)((TabPages)tab[ID_TabPages].objProperty.getCoreValue()).Clone();
			EPTabPage a2 = edit[0], c2 = edit[2], d = Host.Page(13, "D");
			((IProperties)a2).setProperty(7, null, "A2");
			edit.Pages = new[] { c2, a2, d };
			// Each ChildItemIndex is set to match its array position, as the dialog does on OK.
			for (int i = 0; i < 3; i++) edit[i].ChildItemIndex = i;
			tab.setProperty(ID_TabPages, null, edit);

			// The tab keeps its original a and c objects rather than the clones, drops B, which is
			// absent from the edit, and adds d as given.
			Assert.Equal(new TabPage[] { c, a, d }, tab.TabPages.Cast<TabPage>());
			Assert.Equal("A2", a.Text);
			// Because page a is reused in place, the child control added to it before the edit
			// keeps a as its parent.
			Assert.Same(a, child.Parent);
		}

		[Fact]
		public void CancelLeavesTheTabAsItWasOkHandsOnThePagesAndTheEditorIsDisposed()
		{
			EPForm form = Host.Form();
			EPTab tab = Host.TabWithPages(form, "A");
			TabPage a = tab.TabPages[0];
			int rowsAfterFirstClick = -1;
			int[] buttons = { BT_DEL, BT_CANCEL };
			dlgTabPages dlg = null;
			// showSelectionDialog shows the dialog modally and blocks, so this WinForms timer
			// ticks inside the modal message loop and presses the buttons from there.
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				dlg = Application.OpenForms.OfType<dlgTabPages>().FirstOrDefault();
				// The first ticks may come before the dialog is open; the timer keeps ticking
				// until OpenForms contains it.
				if (dlg == null) return;
				timer.Stop();
				Click(dlg, buttons[0]);
				// Deleting the only page leaves nothing selected, so both lists are expected to be
				// empty (0 rows).
				rowsAfterFirstClick = Rows<clsPropertyWnd>(dlg) + Rows<clsEventWnd>(dlg);
				Click(dlg, buttons[1]);
			};
			timer.Start();

			object value = null;
			// Cancel makes showSelectionDialog return false, and the tab keeps its page and text
			// unchanged.
			Assert.False(tab[ID_TabPages].showSelectionDialog(form, ref value));

			Assert.True(dlg.IsDisposed);
			Assert.Equal(0, rowsAfterFirstClick);
			Assert.Equal(new[] { a }, tab.TabPages.Cast<TabPage>());
			Assert.Equal("A", a.Text);

			// The tick delegate captures the buttons variable itself, so reassigning it changes
			// what the next ticks press.
			buttons = new[] { BT_NEW, BT_OK };
			timer.Start();
			Assert.True(tab[ID_TabPages].showSelectionDialog(form, ref value));
			bool bReload = false;
			// On OK, value holds the edited pages, and the tab only takes them when
			// OnPropertyChange is called with that value.
			tab.OnPropertyChange(ID_TabPages, value, ref bReload);

			Assert.True(dlg.IsDisposed);
			Assert.Equal(2, tab.TabCount);
			Assert.False(tab.TabPages[1].IsDisposed);
		}

		[Fact]
		public void AnEmptyTabShowsTheOverlayUntilItHasPagesOrCloses()
		{
			EPForm form = Host.Form();
			Panel first = new Panel(), second = new Panel();
			form.Controls.Add(first);
			form.Controls.Add(second);
			EPTab tab = Host.Tab(first, 2);
			tab.setProperty(ID_TabPages, null, new TabPages());
			// An empty page list makes the tab show its desiner overlay.
			Assert.True(tab.desiner.Visible);
			second.Controls.Add(tab);
			tab.OnChangeContainer();
			// After OnChangeContainer, the ctrl_Move subscription moves from the first panel to
			// the second, while the form keeps one: {0, 1, 1}.
			Assert.Equal(new[] { 0, 1, 1 }, new Control[] { first, second, form }.Select(MoveHandlers));
			tab.OnClosing();
			// OnClosing drops the overlay and removes its Move handler from the form.
			Assert.Null(tab.desiner);
			Assert.Equal(0, MoveHandlers(form));

			tab.setProperty(ID_TabPages, null, new TabPages());
			TabPages one = new TabPages();
			one.Pages = new[] { Host.Page(5, "A") };
			tab.setProperty(ID_TabPages, null, one);
			// After OnClosing, neither the empty list nor the one-page list brings the overlay
			// back, and no Move handlers return.
			Assert.Null(tab.desiner);
			Assert.Equal(1, tab.TabCount);
			Assert.Equal(0, MoveHandlers(second) + MoveHandlers(form));
		}
	}
}
