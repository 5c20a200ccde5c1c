// Stand-in for the form designer's library (EPControl) that loads this control: performer links,
// saving and cloning, UI texts and the designer's global services, written from what this control
// calls. It has no property window, no message boxes and no text translation.
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace EPControl
{
	/// <summary>Points at a performer on a page; the performer itself (Owner) is not saved.</summary>
	[Serializable]
	public class clsPerformer
	{
		public uint ControlID;
		public uint PageID;
		[NonSerialized]
		public object Owner;
	}

	[Serializable]
	public class clsPropPerformer : clsProperty
	{
		public clsPropPerformer() { }
		protected clsPropPerformer(SerializationInfo info, StreamingContext context) : base(info, context) { }

		/// <summary>The performer object that the stored clsPerformer points at.</summary>
		public object Performer
		{
			get
			{
				clsPerformer p = oValue as clsPerformer;
				return p == null ? null : p.Owner;
			}
		}
	}

	public class clsPropPerformerDesc : clsPropertyDesc
	{
		public Type tpPerformer;
		public clsPropPerformerDesc(int index, bool common, object sample) : base(index, common, sample) { }
		protected override void clsInit() { objProperty = new clsPropPerformer(); }
	}

	public class clsPropMenuPerformerDesc : clsPropertyDesc
	{
		public clsPropMenuPerformerDesc(int index, bool common, object sample) : base(index, common, sample) { }
		protected override void clsInit() { objProperty = new clsPropPerformer(); }
	}

	/// <summary>A property of a performer, with an additional key for multi-valued ones.</summary>
	public class clsPerformerProp
	{
		public int PropertyID;
		public object AdditionalID;
	}

	public class clsPropPerformerProp : clsProperty
	{
		public clsPropPerformerProp()
		{
			oValue = new clsPerformerProp();
		}
	}

	public class clsPropPerformerPropDesc : clsPropertyDesc
	{
		public bool bRestrictToOwner;
		public bool bAllowInPlaceEdit;
		protected override void clsInit() { objProperty = new clsPropPerformerProp(); }
	}

	public class clsEventID
	{
		public int EventID;
		public clsPerformer EventOwner;
	}

	public class clsPropEventDesc : clsPropertyDesc
	{
		public bool bWritableEvent;
		public clsPropEventDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	public class clsPerformerActions
	{
		public bool bIsTask;
		public int ActionID;
	}

	public class clsPropActionsDesc : clsPropertyDesc
	{
		public clsPropActionsDesc(int index, bool common, object sample) : base(index, common, sample) { }
	}

	/// <summary>Saves and loads a performer: its version, IDs and each property object by index.</summary>
	public class clsPerformerSerializer
	{
		IPerformer performer;
		public short VERSION;

		public clsPerformerSerializer(IPerformer p)
		{
			performer = p;
		}

		public void Save(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("Version", performer.Version);
			info.AddValue("ID", performer.ID);
			info.AddValue("ParentID", performer.ParentID);
			IProperties props = (IProperties)performer;
			for (int i = 0; i < props.Count; i++)
			{
				// Through the indexer, so that live values are refreshed first.
				info.AddValue(i.ToString(), props[i].objProperty);
			}
		}

		public void Load(SerializationInfo info, StreamingContext context)
		{
			IProperties props = (IProperties)performer;
			int index;
			foreach (SerializationEntry entry in info)
			{
				if (entry.Name == "Version") VERSION = Convert.ToInt16(entry.Value);
				else if (entry.Name == "ID") performer.ID = Convert.ToInt32(entry.Value);
				else if (entry.Name == "ParentID") performer.ParentID = Convert.ToInt32(entry.Value);
				else if (int.TryParse(entry.Name, out index) && index >= 0 && index < props.Count)
				{
					clsProperty saved = entry.Value as clsProperty;
					if (saved != null) props.GetDescObject(index).objProperty.setProperty(saved.getCoreValue());
				}
			}
		}
	}

	/// <summary>A table of UI texts; the stand-in keeps only the default texts.</summary>
	public class clsUIMessages : IUIText
	{
		string[] texts;

		public clsUIMessages(int count, int categoryID, string typeName, int firstTextID, string title)
		{
			texts = new string[count];
		}

		public void SetDefault(ushort index, string text)
		{
			texts[index] = text;
		}

		public string GetText(ushort index)
		{
			return index < texts.Length && texts[index] != null ? texts[index] : "";
		}
	}

	public class clsUIText
	{
		public string GetText(clsUIMessages table, ushort index)
		{
			return table.GetText(index);
		}
	}

	/// <summary>The designer's own text tables.</summary>
	public static class ep
	{
		public static clsUIMessages objCtrlTypes = new clsUIMessages(1, 0, "", 0, "Control types");
		public static clsUIMessages objMsg = new clsUIMessages(76, 0, "", 0, "Messages");

		static ep()
		{
			objCtrlTypes.SetDefault(0, "Standard controls");
			objMsg.SetDefault(75, "Load image");
		}
	}

	public delegate clsTask LoadEventHandler(bool bIsAction, int actionID);
	public delegate void ControlDesignerSetter(Control container, Control item);

	public static class clsAppGlobals
	{
		/// <summary>False at design time, the default; true when the designed form runs.</summary>
		public static bool RunMode = false;
		public static clsUIText objUIText = new clsUIText();
		/// <summary>Set by the host: gives the task for an action or task ID.</summary>
		public static LoadEventHandler OnLoadEventHandler;
		public static ControlDesignerSetter SetControlDesigner;

		public static void NotifyException(object sender, Exception e)
		{
			Console.Error.WriteLine(sender + ": " + e);
		}

		/// <summary>Writes the message to standard error and answers OK; no box is shown.</summary>
		public static DialogResult MsgBox(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			Console.Error.WriteLine(caption + ": " + text);
			return DialogResult.OK;
		}

		public static void ClosePropertyWindow()
		{
		}

		/// <summary>A copy made through the performer's own serialization.</summary>
		public static IPerformer ClonePerformer(IPerformer p)
		{
			BinaryFormatter f = new BinaryFormatter();
			using (MemoryStream ms = new MemoryStream())
			{
				f.Serialize(ms, p);
				ms.Position = 0;
				return (IPerformer)f.Deserialize(ms);
			}
		}

		/// <summary>Copies each property value of source into the property objects of destination.</summary>
		public static void ClonePerformer(IPerformer source, IPerformer destination)
		{
			IProperties src = (IProperties)source;
			IProperties dst = (IProperties)destination;
			for (int i = 0; i < src.Count && i < dst.Count; i++)
			{
				dst.GetDescObject(i).objProperty.setProperty(src.GetDescObject(i).objProperty.getCoreValue());
			}
		}

		/// <summary>One more than the largest ID among the form and the performers on it.</summary>
		public static int GetNewPerformerID(EPForm form)
		{
			return largestID(form, form.ID) + 1;
		}

		static int largestID(Control c, int id)
		{
			foreach (Control child in c.Controls)
			{
				Iepid p = child as Iepid;
				if (p != null && p.ID > id) id = p.ID;
				id = largestID(child, id);
			}
			return id;
		}
	}
}
