// Stand-in for the form designer's library (EPControl) that loads this control. It is not that
// library: it holds only the members that this control and its start call.

namespace EPControl
{
	/// <summary>An object the designer places, saves and runs actions on.</summary>
	public interface IPerformer
	{
		int ID { get; set; }
		int ParentID { get; set; }
		short Version { get; }
		void DO(clsAction objAction, object sender, EPSTDEventArgs e);
		void OnDeserialize();
		int getEventCount();
		IEvent getEventByIndex(int Index);
		IEvent getEventByID(int eventID);
		string getEventNameByID(int eventID);
	}

	public interface Iepid
	{
		int ID { get; }
		string InstanceName { get; }
	}

	/// <summary>The numbered properties of a performer.</summary>
	public interface IProperties
	{
		clsPropertyDesc this[int index] { get; }
		int Count { get; }
		string GetPropertyName(int index);
		clsPropertyDesc GetDescObject(int index);
		void setProperty(int index, object key, object oValue);
		object getProperty(int index, object key);
		void OnPropertyChange(int index, object rawData, ref bool bReload);
		bool Changed { get; set; }
	}

	public interface IUIResource
	{
	}

	public interface IUIText
	{
	}

	public interface IEPUIDesigner
	{
		bool CanDropInPerformer { get; }
	}

	public interface IDeserialize2
	{
		void OnDeserializeFirst0();
		void OnDeserialize2();
	}

	public interface IEPDesign
	{
		void OnHostVisibleChange(bool bVisible);
	}

	public interface IControlAttributes
	{
		int ZOrder { get; }
	}

	public interface ISortedChildParent
	{
	}

	public interface IChildPerformer
	{
	}

	public interface ISortedChildItem
	{
		int ChildItemIndex { get; set; }
	}

	public interface IEvent
	{
		clsEPEvent getBaseEvent();
	}
}
