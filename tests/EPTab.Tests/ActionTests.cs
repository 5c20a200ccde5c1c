/*
 * Tests drive the tab and page performers through clsAction objects built from their own method
 * descriptors, then raise WinForms events by reflection and check what ran. Tasks either come from
 * the static clsAppGlobals.OnLoadEventHandler or are set straight on an event's base event. That
 * handler is shared state across tests, so each test that relies on it sets it first. Recorder
 * stands in as a performer, so a test can check the order in which tasks ran and the arguments
 * they got.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EPControl;
using Xunit;

namespace EPTab.Tests
{
	public class ActionTests
	{
		/// <summary>A performer that writes down each action it is asked to do.</summary>
		class Recorder : IPerformer
		{
			public List<string> Log = new List<string>();
			public EPSTDEventArgs Args;
			public int ID { get; set; }
			public int ParentID { get; set; }
			public short Version { get { return 1; } }
			/// <summary>
			/// Every sender must be a Control; Log keeps its Text, and Args keeps only the latest
			/// event arguments.
			/// </summary>
			public void DO(clsAction a, object sender, EPSTDEventArgs e) { Log.Add(((Control)sender).Text); Args = e; }
			public void OnDeserialize() { }
			public int getEventCount() { return 0; }
			public IEvent getEventByIndex(int i) { return null; }
			public IEvent getEventByID(int id) { return null; }
			public string getEventNameByID(int id) { return ""; }
		}

		static clsTask Task(IPerformer performer, clsAction action)
		{
			clsTask t = new clsTask();
			t.AddAction(performer, action);
			return t;
		}

		static clsAction Action(IPerformer p, int method, params object[] values)
		{
			// Only EPTab and EPTabPage are handled; any other performer fails the cast. clsAction
			// clones each parameter's property object, so setting values here leaves the method's
			// descriptors untouched.
			clsAction a = new clsAction(p is EPTab ? ((EPTab)p).getMethod(method) : ((EPTabPage)p).getMethod(method));
			for (int i = 0; i < values.Length; i++) a.methodParams[i].setProperty(values[i]);
			return a;
		}

		static clsPerformerProp Prop(int id)
		{
			clsPerformerProp pp = new clsPerformerProp();
			pp.PropertyID = id;
			return pp;
		}

		static clsPerformerActions Acts(int id)
		{
			clsPerformerActions acts = new clsPerformerActions();
			acts.ActionID = id;
			return acts;
		}

		static clsEventID Event(int id)
		{
			clsEventID ev = new clsEventID();
			ev.EventID = id;
			return ev;
		}

		static void Raise(Control c, string method, EventArgs e)
		{
			// Calls the protected On* handler directly, so events fire without a visible window or
			// real input.
			c.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}

		[Fact]
		public void TabActionsSetPropertiesMoveAssignTasksAndBringToFront()
		{
			EPForm form = Host.Form();
			EPTab tab = Host.Tab(form, 2);
			Host.Tab(form, 3);
			// Action ID 7 yields a Move task to (40, 50), and any other ID yields no task.
			clsAppGlobals.OnLoadEventHandler = (isAction, id) => id == 7 ? Task(tab, Action(tab, 1, new Point(40, 50))) : null;

			tab.DO(Action(tab, 0, Prop(7), TabAppearance.Buttons), null, null);
			// Event 1065 is 1000 plus Keys.A (65), so pressing A should run action 7 and move the
			// tab.
			tab.DO(Action(tab, 2, Event(1065), Acts(7)), null, null);
			tab.DO(Action(tab, 3), null, null);

			Assert.Equal(TabAppearance.Buttons, tab.Appearance);
			// Method 3 should bring the tab in front of the second tab; index 0 in Controls is the
			// front-most control.
			Assert.Equal(0, form.Controls.GetChildIndex(tab));
			Raise(tab, "OnKeyDown", new KeyEventArgs(Keys.A));
			Assert.Equal(new Point(40, 50), tab.Location);
		}

		[Fact]
		public void PageActionsSetTextAndPropertiesAndAssignTasks()
		{
			EPTab tab = Host.TabWithPages(Host.Form(), "A");
			EPTabPage page = (EPTabPage)tab.TabPages[0];
			// isAction is ignored and the ID is appended to the text, so assigning action 4 makes
			// a click show "clicked4".
			clsAppGlobals.OnLoadEventHandler = (isAction, id) => Task(page, Action(page, 0, "clicked" + id));

			page.DO(Action(page, 1, Prop(9), "tip"), null, null);
			page.DO(Action(page, 2, Event(102), Acts(4)), null, null);
			Assert.Equal("tip", page.ToolTipText);
			Raise(page, "OnClick", EventArgs.Empty);
			Assert.Equal("clicked4", page.Text);

			// Passes one null parameter rather than a null params array; a null text is expected
			// to become "".
			page.DO(Action(page, 0, new object[] { null }), null, null);
			Assert.Equal("", page.Text);
		}

		[Fact]
		public void SelectingAPageRunsTabChangeThenUnselectedThenSelected()
		{
			EPForm form = Host.Form();
			form.Show();
			EPTab tab = Host.TabWithPages(form, "A", "B");
			Recorder r = new Recorder();
			clsAction act = new clsAction(new clsMethod("m", "", 0, 0));
			tab.getEventByID(103).getBaseEvent().setTask(Task(r, act));
			((EPTabPage)tab.TabPages[0]).getEventByID(104).getBaseEvent().setTask(Task(r, act));
			((EPTabPage)tab.TabPages[1]).getEventByID(103).getBaseEvent().setTask(Task(r, act));
			// Reset first, so the later assertion shows that selecting a page set Changed.
			tab.Changed = false;
			tab.Text = "tab";

			tab.SelectedIndex = 1;

			// Expected order: the tab's event 103 first, then event 104 on page A, then event 103
			// on page B.
			Assert.Equal(new[] { "tab", "A", "B" }, r.Log);
			Assert.Equal(1, tab.GetDescObject(10).objProperty.getCoreValue());
			Assert.True(tab.Changed);
			form.Close();
		}

		[Fact]
		public void PerKeyTaskRunsWithTheKeyAndItsModifiers()
		{
			EPTab tab = Host.TabWithPages(Host.Form(), "A");
			EPTabPage page = (EPTabPage)tab.TabPages[0];
			Recorder r = new Recorder();
			clsAction act = new clsAction(new clsMethod("m", "", 0, 0));
			// Per-key event IDs are 1000 plus the key code, so F2 (113) is 1113.
			tab.getEventByID(1000 + (int)Keys.F2).getBaseEvent().setTask(Task(r, act));
			page.getEventByID(1000 + (int)Keys.Enter).getBaseEvent().setTask(Task(r, act));

			Raise(tab, "OnKeyDown", new KeyEventArgs(Keys.F2 | Keys.Shift | Keys.Control));
			// Parameter 0 holds the key without modifiers, and parameters 1 to 3 hold flags. Alt
			// is false here and the other two are true.
			Assert.Equal(new object[] { Keys.F2, false, true, true },
				new[] { 0, 1, 2, 3 }.Select(i => r.Args.getParameter(i)));
			Raise(tab, "OnKeyDown", new KeyEventArgs(Keys.F3));
			Raise(page, "OnKeyDown", new KeyEventArgs(Keys.Enter | Keys.Alt));
			Assert.Equal(true, r.Args.getParameter(1));
			Raise(page, "OnKeyDown", new KeyEventArgs(Keys.F2));

			// F3 has no task on the tab and F2 has none on the page, so only two runs are logged.
			Assert.Equal(2, r.Log.Count);
		}

		[Fact]
		public void MethodsAndEventsAreFoundByIdOrNotAtAll()
		{
			EPTab tab = new EPTab();
			EPTabPage page = new EPTabPage();

			clsMethod move = tab.getMethod(1);
			Assert.Same(tab, move.owner);
			Assert.Same(tab, move.getParameterType(0).objProperty.owner);
			Assert.Equal("Move", move.MethodName);
			Assert.Equal("SetText", page.getMethod(0).MethodName);
			Assert.Null(tab.getMethod(4));
			Assert.Null(page.getMethod(-1));

			Assert.Null(tab.getEventByID(105));
			Assert.Null(page.getEventByID(999));
			Assert.Equal("", tab.getEventNameByID(999));
			Assert.Equal("", page.getEventDescByID(106));
			Assert.Equal("KeyPress", page.getEventNameByID(105));
			Assert.Equal(KeyEvents.GetKeyDescriptionByKeyCode(65), page.getEventDescByID(1065));
			Assert.Equal(1065, ((clsEPEvent)page.getEventByID(1065)).ID);
		}

		[Fact]
		public void FailingActionsAreSkippedOrReportedButNeverThrown()
		{
			EPTab tab = Host.Tab(Host.Form(), 2);
			tab.Location = new Point(5, 6);
			clsAppGlobals.OnLoadEventHandler = (isAction, id) => { throw new InvalidOperationException(); };
			TextWriter stderr = Console.Error;
			StringWriter report = new StringWriter();
			// Both NotifyException and MsgBox write to Console.Error, so redirecting it captures
			// any report.
			Console.SetError(report);
			try
			{
				// A null Move parameter is expected to leave the location alone and report
				// nothing.
				tab.DO(Action(tab, 1, new object[] { null }), null, null);
				Assert.Equal("", report.ToString());
				tab.DO(Action(tab, 2, Event(999), Acts(1)), null, null);
				Assert.Equal("", report.ToString());
				// Event 102 asks the throwing handler for a task, and the exception is expected in
				// the report, not thrown.
				tab.DO(Action(tab, 2, Event(102), Acts(1)), null, null);
			}
			finally
			{
				Console.SetError(stderr);
			}
			Assert.Equal(new Point(5, 6), tab.Location);
			Assert.Contains("InvalidOperationException", report.ToString());
		}
	}
}
