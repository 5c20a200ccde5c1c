using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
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
	
		/// <summary>
		/// Saves a tab and the performers that belong to it, loads them again and joins them as the
		/// designer does: pages sorted by ChildItemIndex, other controls put on the page whose ID
		/// is their ParentID, the tab put on the form, then its three deserializing calls. Saved at
		/// design time, loaded in the given mode.
		/// </summary>
		public static EPTab Reload(EPForm form, bool runMode, params Control[] saved)
		{
			BinaryFormatter f = new BinaryFormatter();
			MemoryStream ms = new MemoryStream();
			f.Serialize(ms, saved.Cast<object>().ToArray());
			ms.Position = 0;
			clsAppGlobals.RunMode = runMode;
			Control[] loaded = ((object[])f.Deserialize(ms)).Cast<Control>().ToArray();

			EPTab tab = (EPTab)loaded[0];
			EPTabPage[] pages = loaded.OfType<EPTabPage>().OrderBy(p => p.ChildItemIndex).ToArray();
			foreach (Control c in loaded.Skip(1).Where(c => !(c is EPTabPage)))
			{
				pages.Single(p => p.ID == ((IPerformer)c).ParentID).Controls.Add(c);
			}
			tab.AddChildControls(pages);
			form.Controls.Add(tab);
			tab.OnDeserialize();
			tab.OnDeserializeFirst0();
			tab.OnDeserialize2();
			return tab;
		}
	}
}
