// Stand-in for the form designer's library (EPControl) that loads this control: methods, actions,
// tasks and the events that run them, written from what this control calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EPControl
{
	/// <summary>A method that actions of a performer can call, with its parameter descriptors.</summary>
	public class clsMethod
	{
		string sName;
		string sDesc;
		int nID;
		clsPropertyDesc[] parameters;
		public IPerformer owner;

		public clsMethod(string name, string description, int id, int parameterCount)
		{
			sName = name;
			sDesc = description;
			nID = id;
			parameters = new clsPropertyDesc[parameterCount];
		}

		public void DefineParameter(int index, string name, string description, clsPropertyDesc type)
		{
			parameters[index] = type;
		}

		public clsPropertyDesc getParameterType(int index)
		{
			return parameters[index];
		}

		public int ParamCount
		{
			get { return parameters.Length; }
		}

		public int MethodID
		{
			get { return nID; }
		}

		public string MethodName
		{
			get { return sName; }
		}

		public string MethodDesc
		{
			get { return sDesc; }
		}

		public void SetDescription(string name, string description)
		{
			sName = name;
			sDesc = description;
		}
	}

	public class clsMethodSetProp : clsMethod
	{
		public clsMethodSetProp(string name, string description, int id, int parameterCount)
			: base(name, description, id, parameterCount) { }
	}

	/// <summary>A call of a method, with a property object for each of its parameters.</summary>
	public class clsAction
	{
		public int nMethodID;
		public clsProperty[] methodParams;

		public clsAction(clsMethod method)
		{
			nMethodID = method.MethodID;
			methodParams = new clsProperty[method.ParamCount];
			for (int i = 0; i < methodParams.Length; i++)
			{
				methodParams[i] = method.getParameterType(i).objProperty.Clone2();
			}
		}
	}

	/// <summary>What an event runs: actions in order, each carried out by its performer.</summary>
	public class clsTask
	{
		List<KeyValuePair<IPerformer, clsAction>> actions = new List<KeyValuePair<IPerformer, clsAction>>();

		public void AddAction(IPerformer performer, clsAction action)
		{
			actions.Add(new KeyValuePair<IPerformer, clsAction>(performer, action));
		}

		public void Run(object sender, EPSTDEventArgs e)
		{
			foreach (KeyValuePair<IPerformer, clsAction> a in actions)
			{
				a.Key.DO(a.Value, sender, e);
			}
		}
	}

	public class EPSTDEventArgs : EventArgs
	{
		Dictionary<int, object> parameters = new Dictionary<int, object>();

		public void setParameter(int index, object value)
		{
			parameters[index] = value;
		}

		public object getParameter(int index)
		{
			object v;
			parameters.TryGetValue(index, out v);
			return v;
		}
	}

	public class EPKeyEventArgs : EPSTDEventArgs
	{
		public KeyEventArgs e;
	}

	/// <summary>An event that runs its task, when one is set.</summary>
	public class clsEPEvent : IEvent
	{
		int nID;
		clsTask task;

		public clsEPEvent(int id)
		{
			nID = id;
		}

		public int ID
		{
			get { return nID; }
		}

		public bool HasTask
		{
			get { return task != null; }
		}

		public clsEPEvent getBaseEvent()
		{
			return this;
		}

		public void setTask(clsTask t)
		{
			task = t;
		}

		public void FireEvent(object sender, EPSTDEventArgs e)
		{
			if (task != null) task.Run(sender, e);
		}

		public void epHandler(object sender, EventArgs e)
		{
			FireEvent(sender, new EPSTDEventArgs());
		}
	}

	public class clsEPMouseEvent : clsEPEvent
	{
		public clsEPMouseEvent(int id) : base(id) { }

		public void epMouseHandler(object sender, MouseEventArgs e)
		{
			epHandler(sender, e);
		}
	}

	public class clsEPKeyEvent : clsEPEvent
	{
		public clsEPKeyEvent(int id) : base(id) { }

		public void epKeyHandler(object sender, KeyEventArgs e)
		{
			EPKeyEventArgs args = new EPKeyEventArgs();
			args.e = e;
			FireEvent(sender, args);
		}
	}

	/// <summary>An event of its own plus one event for each key, numbered from BaseEventID.</summary>
	public class KeyEvents : clsEPEvent
	{
		public int BaseEventID;
		Dictionary<Keys, clsEPEvent> keyEvents = new Dictionary<Keys, clsEPEvent>();

		public KeyEvents(int id) : base(id) { }

		public clsEPEvent GetKeyEvent(Keys key)
		{
			clsEPEvent ev;
			if (!keyEvents.TryGetValue(key, out ev))
			{
				ev = new clsEPEvent(BaseEventID + (int)key);
				keyEvents[key] = ev;
			}
			return ev;
		}

		/// <summary>The key's event when it has a task to run, else null.</summary>
		public clsEPEvent GetKeyEventForFiring(Keys key)
		{
			clsEPEvent ev;
			if (keyEvents.TryGetValue(key, out ev) && ev.HasTask) return ev;
			return null;
		}

		public static string GetKeyNameByKeyCode(int keyCode)
		{
			return "Key" + ((Keys)keyCode).ToString();
		}

		public static string GetKeyDescriptionByKeyCode(int keyCode)
		{
			return "Occurs when key " + ((Keys)keyCode).ToString() + " is pressed.";
		}
	}
}
