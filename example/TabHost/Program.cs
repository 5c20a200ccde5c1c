// The shortest host: does the form designer's part for one tab on a form at design time, and opens
// the Tab Pages editor the way the designer's property window does.
using System;
using System.Windows.Forms;
using EPControl;

namespace TabHost
{
	static class Program
	{
		const int ID_TabPages = 20;

		[STAThread]
		static void Main()
		{
			clsAppGlobals.RunMode = false;
			EPForm form = new EPForm();
			form.ID = 1;
			form.Text = "Tab host";
			form.SetBounds(100, 100, 560, 400);

			EPTab.EPTab tab = new EPTab.EPTab();
			tab.ID = 2;
			tab.ParentID = form.ID;
			form.Controls.Add(tab);
			tab.InstanceName = form.GetNewControlName(tab.StaticTypeName, 2);
			tab.setDefault();
			tab.SetBounds(10, 10, form.ClientSize.Width - 20, form.ClientSize.Height - 20);

			form.Shown += delegate
			{
				object value = null;
				if (tab[ID_TabPages].showSelectionDialog(form, ref value))
				{
					bool bReload = false;
					tab.OnPropertyChange(ID_TabPages, value, ref bReload);
				}
			};
			Application.Run(form);
		}
	}
}
