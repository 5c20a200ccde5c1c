using System.Windows.Forms;
using EPControl;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EPTab.Tests
{
	/// <summary>Does the designer's part: a form with performers placed on it at design time.</summary>
	static class Host
	{
		public static EPForm Form()
		{
			clsAppGlobals.RunMode = false;
			EPForm form = new EPForm();
			form.ID = 1;
			return form;
		}

		public static EPTab Tab(Control container, int id)
		{
			EPTab tab = new EPTab();
			tab.ID = id;
			tab.ParentID = 1;
			container.Controls.Add(tab);
			EPForm form = container.FindForm() as EPForm;
			tab.InstanceName = form.GetNewControlName(tab.StaticTypeName, id);
			tab.setDefault();
			return tab;
		}

		public static EPTabPage Page(int id, string text)
		{
			EPTabPage page = new EPTabPage();
			page.ID = id;
			page.InstanceName = page.StaticTypeName + id;
			page.setDefault();
			((IProperties)page).setProperty(7, null, text);
			return page;
		}

		public static EPTab TabWithPages(EPForm form, params string[] texts)
		{
			EPTab tab = Tab(form, 2);
			Control[] pages = new Control[texts.Length];
			for (int i = 0; i < texts.Length; i++) pages[i] = Page(10 + i, texts[i]);
			tab.AddChildControls(pages);
			return tab;
		}
	}
}
