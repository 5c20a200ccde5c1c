// Stand-in for the form designer's library (EPControl) that loads this control: the designed form,
// the design overlay, the property and event lists, drawings and menus, written from what this
// control and its start call.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EPControl
{
	/// <summary>The form that the designer puts performers on.</summary>
	public class EPForm : Form
	{
		public int ID;

		public string GetNewControlName(string typeName, int id)
		{
			return typeName + id;
		}

		/// <summary>Orders the form's controls so that a larger ZOrder stands in front.</summary>
		public void SetZOrders()
		{
			List<Control> items = new List<Control>();
			foreach (Control c in Controls)
			{
				if (c is IControlAttributes) items.Add(c);
			}
			items.Sort(delegate(Control a, Control b)
			{
				return ((IControlAttributes)a).ZOrder.CompareTo(((IControlAttributes)b).ZOrder);
			});
			foreach (Control c in items) c.BringToFront();
		}

		/// <summary>Stores the control's Left into its property 1.</summary>
		public static void SetControlLeft(Control c)
		{
			((IProperties)c).GetDescObject(1).objProperty.setProperty(c.Left);
		}

		/// <summary>Stores the control's Top into its property 2.</summary>
		public static void SetControlTop(Control c)
		{
			((IProperties)c).GetDescObject(2).objProperty.setProperty(c.Top);
		}
	}

	/// <summary>The translucent overlay that stands over a control at design time.</summary>
	public class frmDesign : Form
	{
		Control owner2;

		public frmDesign()
		{
			FormBorderStyle = FormBorderStyle.None;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
		}

		public void SetOwner2(Control c)
		{
			owner2 = c;
		}
	}

	/// <summary>A list that draws its own rows, for DrawMode.OwnerDrawFixed.</summary>
	public class clsRowList : ListBox
	{
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < Items.Count)
			{
				using (Brush b = new SolidBrush(e.ForeColor))
				{
					e.Graphics.DrawString(Items[e.Index].ToString(), Font, b, e.Bounds);
				}
			}
			e.DrawFocusRectangle();
		}
	}

	/// <summary>Lists a performer's properties, one "name: value" row each.</summary>
	public class clsPropertyWnd : clsRowList
	{
		public void setPerformer(IProperties p)
		{
			if (p == null) return;
			for (int i = 0; i < p.Count; i++)
			{
				Items.Add(p.GetPropertyName(i) + ": " + p[i].ToDispString());
			}
		}
	}

	/// <summary>Lists a performer's events by name.</summary>
	public class clsEventWnd : clsRowList
	{
		public void setPerformer(IPerformer p)
		{
			if (p == null) return;
			for (int i = 0; i < p.getEventCount(); i++)
			{
				Items.Add(p.getEventNameByID(p.getEventByIndex(i).getBaseEvent().ID));
			}
		}
	}

	/// <summary>A filled rectangle that a page paints over itself.</summary>
	public class clsDrawing
	{
		public int ID;
		public bool bVisible = true;
		public Rectangle Bounds;
		public Color Color;

		public void Draw(Graphics g)
		{
			using (Brush b = new SolidBrush(Color))
			{
				g.FillRectangle(b, Bounds);
			}
		}
	}

	/// <summary>Drawings in order, walked with First and Next.</summary>
	public class clsDrawingList
	{
		List<clsDrawing> items = new List<clsDrawing>();
		int current;

		public void AddDrawing(clsDrawing d)
		{
			items.Add(d);
		}

		public void DeleteDrawingByID(int id)
		{
			items.RemoveAll(delegate(clsDrawing d) { return d.ID == id; });
		}

		public clsDrawing First
		{
			get
			{
				current = 0;
				return items.Count > 0 ? items[0] : null;
			}
		}

		public clsDrawing Next
		{
			get
			{
				current++;
				return current < items.Count ? items[current] : null;
			}
		}
	}

	public enum MenuType
	{
		ContextMenu2,
		PopupMenu
	}

	/// <summary>The designer's menu: item texts that become a ContextMenu.</summary>
	public class clsMenuPerformer
	{
		public string[] MenuItems = new string[0];

		public Menu CreateMenus(MenuType type)
		{
			ContextMenu m = new ContextMenu();
			foreach (string s in MenuItems) m.MenuItems.Add(s);
			return m;
		}
	}
}
