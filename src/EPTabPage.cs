/*
 * Wraps a WinForms tab page so the surrounding designer and runtime can treat it as a performer
 * with numbered events, methods and properties. The static constructor fills shared name,
 * description and UI-text tables. Each instance builds its own property descriptors and event
 * objects in Init. Input overrides hand mouse and key input to those event objects. DO runs
 * actions by method ID, and OnPropertyChange pushes stored property values onto the control.
 * Serialization saves the performer data through clsPerformerSerializer, adds the page's position
 * among its siblings, and restores both in the protected constructor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using EPControl;
using System.Runtime.Serialization;

namespace EPTab
{
	[Serializable]
	public class EPTabPage : TabPage, IPerformer, Iepid, IProperties, ISerializable, IUIResource, IChildPerformer, IEPUIDesigner, ISortedChildItem
	{
		#region Version and IP members
		/// <summary>
		/// Each input override lets the base control raise its normal WinForms event first and then
		/// hands the same arguments to the matching event object.
		/// </summary>
		override protected void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown (e);
			eMouseDown.epMouseHandler(this,e);
		}

		override protected void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseMove (e);
			eMouseMove.epMouseHandler(this,e);
		}

		override protected void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
		{
			base.OnMouseUp (e);
			eMouseUp.epMouseHandler(this,e);
		}

		/// <summary>
		/// Key-down goes to three places in turn: the generic KeyDown event, the key-press
		/// collection, and finally any event assigned to this particular key. For that last one,
		/// parameters 0 to 3 carry the key code and the Alt, Control and Shift flags, and the raw
		/// arguments ride along in e.
		/// </summary>
		override protected void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyDown (e);
			eKeyDown.epKeyHandler(this,e);
			emKeyPress.epHandler(this,e);
			IEvent evtObj = emKeyPress.GetKeyEventForFiring(e.KeyCode);
			if(evtObj!=null)
			{
				EPKeyEventArgs evtdObj = new EPKeyEventArgs();
				evtdObj.setParameter(0,e.KeyCode);
				evtdObj.setParameter(1,e.Alt);
				evtdObj.setParameter(2,e.Control);
				evtdObj.setParameter(3,e.Shift);
				evtdObj.e = e;
				evtObj.getBaseEvent().FireEvent(this,evtdObj);
			}
		}

		override protected void OnKeyUp(System.Windows.Forms.KeyEventArgs e)
		{
			base.OnKeyUp (e);
			eKeyUp.epKeyHandler(this,e);
		}

		override protected void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter (e);
			eMouseEnter.epHandler(this,e);
		}

		override protected void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave (e);
			eMouseLeave.epHandler(this,e);
		}

		override protected void OnClick(System.EventArgs e)
		{
			base.OnClick (e);
			eMouseClick.epHandler(this,e);
		}

		/// <summary>
		/// Walks the whole child tree depth first, starting with ctrl itself, and tells every
		/// IEPDesign it finds whether its host page is now shown.
		/// </summary>
		private void onIEPDesignVisibleChange(Control ctrl,bool bSelected)
		{
			IEPDesign item = ctrl as IEPDesign;
			if(item != null)
				item.OnHostVisibleChange(bSelected);

			for(int nIndex=0; nIndex<ctrl.Controls.Count; nIndex++)
			{
				onIEPDesignVisibleChange(ctrl.Controls[nIndex],bSelected);
			}
		}

		/// <summary>
		/// Raises Selected or Unselected. It only notifies child designers once the window handle
		/// exists, so a page that has not been created yet gets the event without the tree walk.
		/// </summary>
		public void FireSelectedEvent(bool bSelected)
		{
			if(bSelected)
				eSelected.epHandler(this,new System.EventArgs());
			else
				eUnselected.epHandler(this,new System.EventArgs());
			if(this.Created)
				onIEPDesignVisibleChange(this,bSelected);
		}
		/// <summary>
		/// Event IDs: values 0 to 4 are the mouse and key events, 100 to 105 are the others, and
		/// EventIDtoIndex turns each into a slot in EPevents and the name tables.
		/// </summary>
		private const short VERSION = 1;
		private System.Drawing.Image instImg = null;
		private int nParentID = 0;
		private const int EP_MouseDown = 0;
		private const int EP_MouseMove = 1;
		private const int EP_MouseUp = 2;
		private const int EP_KeyDown = 3;
		private const int EP_KeyUp = 4;
		/// <summary>
		/// Base for per-key event IDs, which are this value plus a Keys code. For example, 1065 is
		/// the event for Keys.A (65).
		/// </summary>
		private const int KEYPRESS_ID = 1000;
		private const int IDE_MouseIn = 100;
		private const int IDE_MouseOut = 101;
		private const int IDE_Click = 102;
		private const int IDE_Selected = 103;
		private const int IDE_UnsSel = 104;
		private const int IDE_KeyPress = IDE_UnsSel+1;
		private int nID = 0;
		private IEPUIDesigner grpOwner = null;
		/// <summary>
		/// Method IDs are both the slots in objMethods and the nMethodID values that DO switches
		/// on, so MethodCount must stay one past the last.
		/// </summary>
		private const int IDM_SetText = 0;
		private const int IDM_SetProp = 1;
		private const int IDM_AssignActs = 2;
		private const int MethodCount = 3;
#endregion

		#region Property indexes
		/// <summary>
		/// Property indexes are slots in propDescs, PROPNames, PROPDescs and the property UI-text
		/// tables. PropertyCount must equal the last index plus one.
		/// </summary>
		private const short ID_Name = 0;
		private const short ID_Left = 1;
		private const short ID_Top = 2;
		private const short ID_Width = 3;
		private const short ID_Height = 4;
		private const short ID_Visible = 5;
		private const short ID_Enabled = 6;
		private const short ID_Text     = 7;
		private const short ID_Cursor   = 8;
		private const short ID_ToolTip  = 9;
		private const short ID_BKcolor  = 10;
		private const short ID_Forecolor= 11;
		private const short ID_BKImage  = 12;
		private const short ID_Font     = 13;
		private const short ID_Border	= 14;
		private const short ID_Menu	= 15;
		private const short ID_ImageIndex = 16;
		private const short ID_RightToLeft = 17;
	    private const short ID_Index = 18;
		private const short PropertyCount = 19;
		#endregion
		
		#region StaticInfo
		private const ushort CatID = 78;
		/// <summary>
		/// The StaticTypeName and StaticDescription setters write these fields, but their getters
		/// read objUIType, which copied the values when the static constructor ran.
		/// </summary>
		private static string TYPENAME = "EP.Tab.Page";
		private static string sDesc = "An individual sheet within Tab control. Place EPStandardControls to a tab page and control them. ";
		private static Image DefImg;
		/// <summary>
		/// Sizes all the event tables. Slot order must agree across initMethodEventNames,
		/// EventIDtoIndex and initEvents.
		/// </summary>
		private static short eventCount = 11;
		private static string[] EventNames= new string[eventCount];
		private static string[] EventDescs= new string[eventCount];
		private static clsMethod[] objMethods = new clsMethod[MethodCount];
		private static string[] PROPNames = new string[PropertyCount];
		private static string[] PROPDescs = new string[PropertyCount];
		private static clsUIMessages objUIType;
		private static clsUIMessages objUIProperty;
		private static clsUIMessages objUIPropertyDesc;
		private static clsUIMessages objUIEvent;
		private static clsUIMessages objUIEventDesc;
		private static clsUIMessages objUIMethod;
		private static clsUIMessages objUIMethodDesc;

		/// <summary>
		/// Fills the event names and descriptions by slot and builds the three shared method
		/// definitions with their parameter descriptors. InitUIRes reads all of these as defaults,
		/// so this must run before it.
		/// </summary>
		private static void initMethodEventNames()
		{
			EventNames[0] = "Click";
			EventDescs[0] = "Mouse click";

			EventNames[1]= "MouseDown";
			EventDescs[1] = "Mouse key pressed";

			EventNames[2]= "MouseMove";
			EventDescs[2] = "Mouse moving";

			EventNames[3] = "MouseUp";
			EventDescs[3] = "Mouse key released";

			EventNames[4] = "KeyDown";
			EventDescs[4] = "Key pressed";

			EventNames[5]= "KeyUp";
			EventDescs[5] = "Key released";

			EventNames[6]= "MouseEnter";
			EventDescs[6] = "Mouse enters the object";

			EventNames[7]= "MouseLeave";
			EventDescs[7] = "Mouse leaves the object";

			EventNames[8]= "Selected";
			EventDescs[8] = "Occurs when this tab page is selected.";

			EventNames[9]= "Unselected";
			EventDescs[9] = "Occurs when this tab page is unselected.";

			EventNames[10]= "KeyPress";
			EventDescs[10] = "Occurs when a keyboard key is pressed. Each key is one event. You may assign actions to each key.";

			objMethods[IDM_SetText] = new clsMethod("SetText","Set Text of the object.",IDM_SetText,1);
			objMethods[IDM_SetText].DefineParameter(0,"Text","The text to set.",
				new clsPropMultiLangStringDesc(0,false,""));

			// The property parameter only offers this object's own properties, excludes read-only
			// ones and is not edited in place. The value parameter uses a generic descriptor.
			objMethods[IDM_SetProp] = new clsMethodSetProp("Set property","Change the property of this object",IDM_SetProp,2);
			clsPropPerformerPropDesc pspProperty = new clsPropPerformerPropDesc();
			pspProperty.bRestrictToOwner = true;
			pspProperty.nAttributes = clsPropertyDesc.ATTR_NOREADONLY;
			pspProperty.bAllowInPlaceEdit = false;
			objMethods[IDM_SetProp].DefineParameter(0,"Property","The property to change",pspProperty);
			objMethods[IDM_SetProp].DefineParameter(1,"Value","The value to set the property to",
				new clsPropertyDesc());

			// The event parameter defaults to Click on control and page ID 0, and bWritableEvent
			// is false. The actions parameter starts empty.
			objMethods[IDM_AssignActs] = new clsMethod("AssignActions","Assign actions to an event.",IDM_AssignActs,2);
			clsEventID evtID = new clsEventID();
			clsPerformer evtOwner = new clsPerformer();
			evtOwner.ControlID = 0;
			evtOwner.PageID = 0;
			evtID.EventID = IDE_Click;
			evtID.EventOwner = evtOwner;
			clsPropEventDesc pevtInfo = new clsPropEventDesc(0,false,evtID);
			pevtInfo.bWritableEvent = false;
			objMethods[IDM_AssignActs].DefineParameter(0,"Event","The event to assign the actions to.",pevtInfo);
			objMethods[IDM_AssignActs].DefineParameter(1,"Actions","The action(s) to be assigned to the event.",
				new clsPropActionsDesc(1,false,null));
		}

		/// <summary>
		/// Maps an event ID to its slot, or -1 for unknown IDs. For example, IDE_Selected (103)
		/// gives 8 and EP_KeyUp (4) gives 5. Per-key IDs from 1000 up are not handled here.
		/// </summary>
		private static int EventIDtoIndex(int ID)
		{
			int index = -1;
			switch(ID)
			{
				case IDE_Click:
					index = 0;
					break;
				case EP_MouseDown:
					index = 1;
					break;
				case EP_MouseMove:
				index = 2;
					break;
				case EP_MouseUp:
					index = 3;
					break;
				case EP_KeyDown:
					index = 4;
					break;
				case EP_KeyUp:
					index = 5;
					break;
				case IDE_MouseIn:
					index = 6;
					break;
				case IDE_MouseOut:
					index = 7;
					break;
				case IDE_Selected:
					index = 8;
					break;
				case IDE_UnsSel:
					index = 9;
					break;
				case IDE_KeyPress:
					index = 10;
					break;
			}
			return index;
		}
		#endregion

		#region Events
		/// <summary>
		/// Per-instance table indexed by event slot, filled in initEvents. Entries can be swapped
		/// later through SetEventObject.
		/// </summary>
		private IEvent[] EPevents = new IEvent[eventCount];
		private clsEPMouseEvent eMouseDown = new clsEPMouseEvent(EP_MouseDown);
		private clsEPMouseEvent eMouseMove = new clsEPMouseEvent(EP_MouseMove);
		private clsEPMouseEvent eMouseUp = new clsEPMouseEvent(EP_MouseUp);
        private clsEPKeyEvent eKeyDown = new clsEPKeyEvent(EP_KeyDown);
		private clsEPKeyEvent eKeyUp = new clsEPKeyEvent(EP_KeyUp);
		private clsEPEvent eMouseEnter = new clsEPEvent(IDE_MouseIn);
		private clsEPEvent eMouseLeave = new clsEPEvent(IDE_MouseOut);
		private clsEPEvent eMouseClick = new clsEPEvent(IDE_Click);
		private clsEPEvent eSelected = new clsEPEvent(IDE_Selected);
		private clsEPEvent eUnselected = new clsEPEvent(IDE_UnsSel);
		private KeyEvents emKeyPress = new KeyEvents(IDE_KeyPress);

		#endregion

		#region properties
		private bool bDirty = false;
		private clsPropertyDesc[] propDescs = new clsPropertyDesc[PropertyCount];
		// drawings
		protected clsDrawingList lstDrawingControls = null;
		#endregion

		#region Constructor and Init
		/// <summary>
		/// Fills the static tables in the order InitUIRes needs and takes the icon from FRMRES.
		/// </summary>
		static EPTabPage()
		{
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
			// The default icon is shared by every page that has no instance image of its own.
			using(FRMRES res = new FRMRES()) DefImg = res.picTabPage.Image;
		}

		public EPTabPage()
		{
			Init();
		}

		/// <summary>
		/// Shared by the public and the deserialization constructors. The property descriptors and
		/// event table must exist before properties are loaded or events looked up.
		/// </summary>
		private void Init()
		{
			initPropertyTypes();
			initEvents();
		}
		#endregion

		#region IPerformer methods
		public string StaticCategory
		{
			get
			{
	            // The category text comes from entry 0 of the control-types table in ep, not from
	            // this class's own tables.
	            return clsAppGlobals.objUIText.GetText(ep.objCtrlTypes, 0);
			}
		}

		public string StaticTypeName
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
			set { TYPENAME = value; }
		}

		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}

		public string StaticDescription
		{
			get
			{
				return clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}

		/// <summary>
		/// An instance image overrides the shared default. Setting it to null falls back to DefImg.
		/// </summary>
		public Image ImageIcon
		{
			get
			{
				if(instImg!=null)
					return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		/// <summary>
		/// The name lives in the Name property's core value, and a null value reads as "". Setting
		/// it also sets Changed, which only sticks in design mode.
		/// </summary>
		public string InstanceName
		{
			get
			{
				object objName = propDescs[ID_Name].objProperty.getCoreValue();
				if(objName == null)
					return "";
				return objName.ToString();
			}
			set
			{
				propDescs[ID_Name].objProperty.setProperty(value);
				Changed = true;
			}
		}

		public int ID
		{
			get
			{
				return nID;
			}
			set
			{
				nID = value;
			}
		}
		#endregion

		#region IEvent methods
		private void initEvents()
		{
			EPevents[0] = eMouseClick;
			EPevents[1] = eMouseDown;
			EPevents[2] = eMouseMove;
			EPevents[3] = eMouseUp;
			EPevents[4] = eKeyDown;
			EPevents[5] = eKeyUp;
			EPevents[6] = eMouseEnter;
			EPevents[7] = eMouseLeave;
			EPevents[8] = eSelected;
			EPevents[9] = eUnselected;
			EPevents[10] = emKeyPress;
			// getEventNameByID and getEventDescByID subtract this base to recover a key code, so
			// it has to match KEYPRESS_ID.
			emKeyPress.BaseEventID = KEYPRESS_ID;
		}

        /// <summary>
        /// Runs one action by method ID. Unknown IDs do nothing. Any exception is passed to
        /// NotifyException and not rethrown.
        /// </summary>
        public void DO(clsAction objAction,object sender,EPSTDEventArgs e)
		{
			try
			{
				switch(objAction.nMethodID)
				{					
					case IDM_SetText:
					{
						// A null text parameter clears the caption instead of leaving the old one.
						object objVal = objAction.methodParams[0].getCoreValue();
						if(objVal != null)
							this.Text = objVal.ToString();
						else this.Text = "";
					}
						break;
					case IDM_SetProp:
					{
						// Both the parameter object and its value must have the expected types.
						// The value is read with the property's AdditionalID as key and goes
						// through setProperty, so the control only updates if the stored value
						// actually changes.
						clsPropPerformerProp ppPerformerProp = objAction.methodParams[0] as clsPropPerformerProp;
						clsPerformerProp pp = objAction.methodParams[0].getValue() as clsPerformerProp;
						if(pp!=null && ppPerformerProp != null)
							setProperty(pp.PropertyID,pp.AdditionalID,objAction.methodParams[1].getCoreValue(pp.AdditionalID));
					}
						break;
					case IDM_AssignActs:
					{
						// The task is loaded through the global OnLoadEventHandler using the
						// negated bIsTask flag and ActionID, then attached to the resolved event.
						// Nothing happens if the event, the action list or the handler is missing.
						clsEventID paramEventID = objAction.methodParams[0].getCoreValue() as clsEventID;
						if(paramEventID!=null)
						{
							clsPerformerActions acts = objAction.methodParams[1].getCoreValue() as clsPerformerActions;
							if(acts!=null)
							{
								IEvent evt = getEventByID(paramEventID.EventID);
								if(evt!=null && clsAppGlobals.OnLoadEventHandler!=null)
								{
									clsTask objTask = clsAppGlobals.OnLoadEventHandler(!acts.bIsTask,acts.ActionID);
									evt.getBaseEvent().setTask(objTask);
								}
							}
						}
					}
						break;
				}
			}
			catch(System.Exception exp)
			{
				clsAppGlobals.NotifyException(this,exp);
			}
		}
		/// <summary>
		/// Replaces a slot in EPevents. getEventByIndex and getEventByID return the new object from
		/// then on, but the input overrides still use the original fields.
		/// </summary>
		public void SetEventObject(int index, IEvent ev)
		{
			EPevents[index] = ev;
		}

		#endregion

		#region Other methods and IPerformer members
		public short Version
		{
			get
			{
				return VERSION;
			}
		}

		public int ParentID
		{
			get
			{
				return nParentID;
			}
			set
			{
				nParentID = value;
			}
		}
		
		/// <summary>
		/// Re-applies Text and Font from their stored values, so the caption and font are read
		/// again after the UI language changes.
		/// </summary>
		public void OnLanguageChange()
		{
			bool bReload = false;
			OnPropertyChange(ID_Text,null,ref bReload);
			OnPropertyChange(ID_Font,null,ref bReload);
		}

		/// <summary>
		/// Copies the current instance name into the Name and Text properties and the caption. It
		/// also stores a fixed background color in both the descriptor and the control so they
		/// agree.
		/// </summary>
		public void setDefault()
		{
			string sName = InstanceName;
			propDescs[ID_Name].objProperty.setProperty(sName);
			this.Text = sName;
			propDescs[ID_Text].objProperty.setProperty(sName);
			propDescs[ID_BKcolor].objProperty.setProperty(Color.FromArgb(-1250856));
			this.BackColor = Color.FromArgb(-1250856);
		}

		/// <summary>
		/// Replays OnPropertyChange for every index from ID_Left to the last, skipping Name, so
		/// loaded values reach the control. An exception stops the replay and is shown only in
		/// design mode. Child performers are then deserialized either way.
		/// </summary>
		public void OnDeserialize()
		{
			try
			{
				bool bReload = false;
				for(int nIndex=ID_Left; nIndex<=PropertyCount-1; nIndex++)
				{
					OnPropertyChange(nIndex,null,ref bReload);
				}
			}
			catch(Exception exp) 
			{ 
				if(!clsAppGlobals.RunMode)
					clsAppGlobals.NotifyException(this,exp);
			}
			for(int index=0; index<Controls.Count; index++)
			{
				IPerformer item = Controls[index] as IPerformer;
				if(item!=null) 
				{
					item.OnDeserialize();
				}
			}
		}
		public void setRunData(string dataName,Object data){}
		public Object getRunData(string dataName) 
		{ 
               return null; 
		}
		public void OnModeChange(bool bRun){}
		public void OnClosing(){}

		public void OnRebindData(){}

		// sizing support
	    public IEPUIDesigner GroupOwner
		{
            get{ return grpOwner; }
		    set {grpOwner = value;}
		}
		#endregion

		#region IPerformer Member
		public int getMethodCount()
		{
			return MethodCount;
		}
		/// <summary>
		/// The method objects are static and shared by every page, so each call re-points their
		/// owner and their parameters' owners at this page and refreshes the localized texts.
		/// Indexes outside 0 to MethodCount-1 return null.
		/// </summary>
		public clsMethod getMethod(int index)
		{
			if(index>=0 && index<MethodCount)
			{
				objMethods[index].owner = this;
				for(int i=0; i<objMethods[index].ParamCount; i++)
					objMethods[index].getParameterType(i).SetOwner(this);
				objMethods[index].SetDescription(
					clsAppGlobals.objUIText.GetText(objUIMethod,(ushort)index),
					clsAppGlobals.objUIText.GetText(objUIMethodDesc,(ushort)index));
				return objMethods[index];
			}
			return null;
		}
		public DialogResult SetActionParameters(clsMethod Method,clsAction objAct)
		{
			return DialogResult.Retry;
		}
		public void OnSetMethodParameter(clsMethod Method){}
		#endregion

		#region IEvent Member
		public int getEventCount()
		{
			return eventCount;
		}
		/// <summary>
		/// Index here is the slot order of initEvents. Anything out of range returns null.
		/// </summary>
		public IEvent getEventByIndex(int Index)
		{
			if(Index>=0 && Index<EPevents.Length)
				return EPevents[Index];
			return null;
		}
		/// <summary>
		/// IDs from 1000 to 1255 resolve to the per-key event for key code ID minus 1000. Other IDs
		/// go through EventIDtoIndex into EPevents, so a replaced slot is what comes back.
		/// </summary>
		public IEvent getEventByID(int eventID)
		{
			if(eventID>=KEYPRESS_ID && eventID<KEYPRESS_ID+256)
				return emKeyPress.GetKeyEvent((Keys)(eventID-KEYPRESS_ID));
			int indexOfEvent = EventIDtoIndex(eventID);
			if(indexOfEvent>=0 && indexOfEvent<EPevents.Length)
				return EPevents[indexOfEvent];
			switch (eventID)
			{
				case EP_MouseDown:
					return eMouseDown;
				case EP_MouseMove:
					return eMouseMove;
				case EP_MouseUp:
					return eMouseUp;
				case EP_KeyDown:
					return eKeyDown;
				case EP_KeyUp:
					return eKeyUp;
				default:
					return null;
			}
		}		
		/// <summary>
		/// Any ID at or above BaseEventID is treated as a key ID, with no upper limit. For example,
		/// 1065 asks KeyEvents for the name of key code 65. Other known IDs use the localized event
		/// table, and unknown ones give "".
		/// </summary>
		public string getEventNameByID(int eventID)
		{
			if(eventID >= emKeyPress.BaseEventID)
				return KeyEvents.GetKeyNameByKeyCode(eventID - emKeyPress.BaseEventID);
			int indexOfEvent = EventIDtoIndex(eventID);
			if(indexOfEvent>=0 && indexOfEvent<EventNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIEvent,(ushort)indexOfEvent);
			return "";
		}
		public string getEventDescByID(int eventID)
		{
			if(eventID >= emKeyPress.BaseEventID)
				return KeyEvents.GetKeyDescriptionByKeyCode(eventID - emKeyPress.BaseEventID);
			int indexOfEvent = EventIDtoIndex(eventID);
			if(indexOfEvent>=0 && indexOfEvent<EventDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIEventDesc,(ushort)indexOfEvent);
			return "";
		}		
		#endregion

		#region IProperties members
		/// <summary>
		/// Fills the default property names and descriptions by index. InitUIRes copies them into
		/// the UI-text tables.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "TabPage name";

			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";

			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";

			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";

			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";

			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden. ";
			
			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled. ";

			PROPNames[ID_Text] = "Text";
			PROPDescs[ID_Text] = "TabPage caption";

			PROPNames[ID_Cursor] = "Cursor";
			PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the object";

			PROPNames[ID_ToolTip] = "ToolTipText";
			PROPDescs[ID_ToolTip] = "Gets or sets the ToolTip text for this tab.";

			PROPNames[ID_BKcolor] = "BackColor";
			PROPDescs[ID_BKcolor] = "Background color";
			
			PROPNames[ID_Forecolor] = "ForeColor";
			PROPDescs[ID_Forecolor] = "Text color";
			
			PROPNames[ID_BKImage] = "BackgroundImage";
			PROPDescs[ID_BKImage] = "Background image";
			
			PROPNames[ID_Font] = "Font";
			PROPDescs[ID_Font] = "Text font";

			PROPNames[ID_Border] = "BorderStyle";
			PROPDescs[ID_Border] = "Controls the border style of the tab page.";
			
			PROPNames[ID_Menu] = "Menu";
			PROPDescs[ID_Menu] = "The context menu associated with it";

			PROPNames[ID_ImageIndex] = "ImageIndex";
			PROPDescs[ID_ImageIndex] = "This property indicates which the image in the ImageList property of the TabControl is to be displayed on the TabPage header. 0 indicates the first image; 1 indicates the second image, and so on.";

			PROPNames[ID_RightToLeft] = "RightToLeft";
			PROPDescs[ID_RightToLeft] = "Indicates whether the text will be displayed from right to left for RTL languages.";

			PROPNames[ID_Index] = "Index";
			PROPDescs[ID_Index] = "Indicates the position of this tab page. 0 indicates the first tab, 1 indicates the second tab, and so on.";
		}

		/// <summary>
		/// Builds this instance's descriptors. Left, Top, Width, Height, Visible, Enabled and Index
		/// are marked read-only at both design and run time, and the indexer refreshes several of
		/// them from the live control.
		/// </summary>
		private void initPropertyTypes()
		{
			// Name
			propDescs[ID_Name] = new clsPropertyDesc(ID_Name,false,"");
			propDescs[ID_Name].bRuntimeReadOnly = true;
			propDescs[ID_Name].nAttributes = clsPropertyDesc.ATTR_READONLY;

			// Int
			propDescs[ID_Left] = new clsPropertyDesc(ID_Left,false,0);
			propDescs[ID_Left].bReadOnly = true;
			propDescs[ID_Left].bRuntimeReadOnly = true;

			
			propDescs[ID_Top] = new clsPropertyDesc(ID_Top,false,0);
			propDescs[ID_Top].bReadOnly = true;
			propDescs[ID_Top].bRuntimeReadOnly = true;
			
			propDescs[ID_Width] = new clsPropertyDesc(ID_Width,false,100);
			propDescs[ID_Width].bReadOnly = true;
			propDescs[ID_Width].bRuntimeReadOnly = true;
			
			propDescs[ID_Height] = new clsPropertyDesc(ID_Height,false,100);
			propDescs[ID_Height].bReadOnly = true;
			propDescs[ID_Height].bRuntimeReadOnly = true;
			
			// bool
			propDescs[ID_Visible] = new clsPropBoolDesc(ID_Visible,false,true);
			propDescs[ID_Visible].bReadOnly = true;
			propDescs[ID_Visible].bRuntimeReadOnly = true;
			
			propDescs[ID_Enabled] = new clsPropBoolDesc(ID_Enabled,false,true);
			propDescs[ID_Enabled].bReadOnly = true;
			propDescs[ID_Enabled].bRuntimeReadOnly = true;
			
			// String
			propDescs[ID_Text] = new clsPropMultiLangStringDesc(ID_Text,false,"");

			// Cursor
			propDescs[ID_Cursor] = new clsPropCursorDesc(ID_Cursor,true,new EPCursor());

			// Tool tip
			propDescs[ID_ToolTip] = new clsPropertyDesc(ID_ToolTip,false,"");
			
			// Color
			propDescs[ID_BKcolor] = new clsEPcolorDesc(ID_BKcolor,true,0);
			
			propDescs[ID_Forecolor] = new clsEPcolorDesc(ID_Forecolor,true,0);
			
			// Image
			propDescs[ID_BKImage] = new clsPropFileDesc(ID_BKImage,false,"");
			((clsPropFileDesc)propDescs[ID_BKImage]).sTitle = "Select image";
			((clsPropFileDesc)propDescs[ID_BKImage]).sFilter = "All|*.bmp;*.jpg;*.gif;*.ico|Bitmap|*.bmp|Jpeg|*.jpg|Gif|*.gif|Icon|*.ico";
			
			// Font
			clsPropFont objFontProp = new clsPropFont();
			// The font property starts from the control's current ForeColor and Font, so the
			// descriptor matches what is shown before anything is loaded.
			clsEPFont objEPf = objFontProp.getValue() as clsEPFont;
			objEPf.color = ForeColor;
			objEPf.font = Font;

			propDescs[ID_Font] = new clsPropFontDesc(ID_Font,true,0);
			propDescs[ID_Font].objProperty = objFontProp;

			// BorderStyle
			propDescs[ID_Border] = new clsPropBorderStyleDesc(ID_Border,false,0);

			// PerformerContextMenu
			propDescs[ID_Menu] = new clsPropMenuPerformerDesc(ID_Menu,false,null);

			// Image index
			propDescs[ID_ImageIndex] = new PropImageIndexDesc(ID_ImageIndex,false,0);

			// RightToLeft
			propDescs[ID_RightToLeft] = new clsPropRightToLeftDesc(ID_RightToLeft,true,0);

			// Index
			propDescs[ID_Index] = new clsPropertyDesc(ID_Index,false,-1);
			propDescs[ID_Index].bReadOnly = true;
			propDescs[ID_Index].bRuntimeReadOnly = true;

			clsProperty.AssignOwner(this);
		}

		/// <summary>
		/// Returns the descriptor for index, or null if it is out of range. Before returning, it
		/// refreshes layout-dependent values from the live control: size, RightToLeft, the position
		/// in the parent's TabPages, and the image list of an EPTab parent, which the ImageIndex
		/// editor uses.
		/// </summary>
		public clsPropertyDesc this[int index]
		{
			get
			{
				clsPropertyDesc propDesc = null;
				if(index>=0 && index<propDescs.Length)
				{
					propDesc = propDescs[index];
					switch (index)
					{
						case ID_Left:
							EPForm.SetControlLeft(this);
							break;
						case ID_Top:
							EPForm.SetControlTop(this);
							break;
						case ID_Width:
							propDesc.objProperty.setProperty(Size.Width);
							break;
						case ID_Height:
							propDesc.objProperty.setProperty(Size.Height);
							break;
						case ID_ImageIndex:
							EPTab owner = Parent as EPTab;
							if(owner!=null)
							{
								ImageList il = owner.GetImageList();
								((PropImageIndexDesc)propDesc).imageList = il;
							}
							break;
						case ID_RightToLeft:
							propDesc.objProperty.setProperty(this.RightToLeft);
							break;
						case ID_Index:
							TabControl tc = this.Parent as TabControl;
							if(tc!=null)
							{
								propDesc.objProperty.setProperty(
									tc.TabPages.IndexOf(this));
							}
							break;
					}
				}
				return propDesc;
			}
		}
		/// <summary>
		/// Applies the stored value of one property to the control. Indexes outside 0 to
		/// PropertyCount-1 are ignored. Visible, Enabled and Cursor are only applied in run mode,
		/// so the designer keeps showing the page as usual. In design mode, any in-range call marks
		/// the page dirty. Exceptions are reported, not rethrown.
		/// </summary>
		public void OnPropertyChange(int index,Object rawData,ref bool bReload)
		{
			if(index >=0 && index<PropertyCount)
			{
				try
				{
					object obj = propDescs[index].objProperty.getCoreValue();
					switch (index)
					{
						case ID_Visible:
							if(obj!=null && clsAppGlobals.RunMode) this.Visible = clsProperty.ToBool(obj);
							break;
						case ID_Enabled:
							if(obj!=null && clsAppGlobals.RunMode) this.Enabled = clsProperty.ToBool(obj);
							break;
						case ID_Text:
							if(obj!=null) this.Text = obj.ToString();
							break;
						case ID_Cursor:
							if(obj!=null && clsAppGlobals.RunMode) this.Cursor = clsPropCursor.ToEPCursor(obj).cur;
							break;
						case ID_ToolTip:
							if(obj!=null) this.ToolTipText = obj.ToString();
							break;			
						case ID_BKcolor:
								if(obj!=null) this.BackColor = clsProperty.ToColor(obj);
							break;
						// The fore color is also written into the font property's color, so a
						// later Font change does not bring back an old color.
						case ID_Forecolor:
							if(obj!=null) 
							{
								// make sync
								clsPropFont prop = (clsPropFont)(propDescs[ID_Font].objProperty);
								clsEPFont cur = prop.getValue() as clsEPFont;
								cur.color = clsProperty.ToColor(obj);
								this.ForeColor = cur.color;
							}
							break;
						case ID_BKImage:
						{
							string sFile = (string)propDescs[ID_BKImage].objProperty.getValue();
							// An empty path clears the image. A file that fails to load leaves the
							// previous image, and the message is shown only in design mode. An image
							// that is replaced or cleared is disposed.
							Image old = this.BackgroundImage;
							if(sFile.Length == 0)
								this.BackgroundImage = null;
							else
							{
								try
								{
									this.BackgroundImage = Image.FromFile(clsPropFile.GetFilePath(sFile));
								}
								catch(Exception exp)
								{
									if(!clsAppGlobals.RunMode)
										clsAppGlobals.MsgBox(null,exp.Message,clsAppGlobals.objUIText.GetText(ep.objMsg,75),MessageBoxButtons.OK,MessageBoxIcon.Error);
								}
							}
							if(old != null && old != this.BackgroundImage) old.Dispose();
						}	
							break;
						case ID_Font:
							if(obj!=null) 
							{
								clsEPFont eff = clsPropFont.ToEPFont(obj);
								this.ForeColor = eff.color;
								this.Font = eff.font;
							}
							break;
						case ID_Border:
							if(obj!=null) 
							{
								this.BorderStyle = clsPropBorderStyle.ToBorderStyle(obj);
							}
							break;
						case ID_Menu:
						{
							clsMenuPerformer performerMenu = null;
							clsPropPerformer propMenuPerf = propDescs[ID_Menu].objProperty as clsPropPerformer;
							if(propMenuPerf!=null)
								performerMenu = propMenuPerf.Performer as clsMenuPerformer;
							if(performerMenu!=null)
								this.ContextMenu = (ContextMenu)performerMenu.CreateMenus(MenuType.PopupMenu);
							else this.ContextMenu = null;
							this.Refresh();
						}
							break;
						// The index is applied only when the parent is an EPTab with an image list
						// and the index is within its Images count. For example, 3 with three
						// images is ignored and the current ImageIndex stays.
						case ID_ImageIndex:
							EPTab owner = Parent as EPTab;
							if(owner!=null)
							{
								ImageList il = owner.GetImageList();
								if(il!=null)
								{
									int idx = clsProperty.ToInt(obj);
									if(idx>=0 && idx<il.Images.Count)
										ImageIndex = idx;
								}
							}
							break;
						case ID_RightToLeft:
							if(obj!=null)
								this.RightToLeft = clsPropRightToLeft.ToRightToLeft(obj);
							break;
					}
				
					if(!clsAppGlobals.RunMode)
						bDirty = true;
				}
				catch(Exception exp) { clsAppGlobals.NotifyException(this,exp);}
			}
		}
	
		public int Count
		{
			get{ return PropertyCount; }
		}

		public string GetPropertyName(int index)
		{
			if(index>=0 && index<PROPNames.Length)
				return clsAppGlobals.objUIText.GetText(objUIProperty,(ushort)index);
			return "";
		}

		public string GetPropertyDesc(int index)
		{
			if(index>=0 && index<PROPDescs.Length)
				return clsAppGlobals.objUIText.GetText(objUIPropertyDesc,(ushort)index);
			return "";
		}
		public clsPropertyDesc GetDescObject(int index)
		{
			if(propDescs!=null && index>=0 && index<propDescs.Length)
				return propDescs[index];
			return null;
		}
		/// <summary>
		/// Writes are ignored in run mode, so run-time changes never mark the page dirty.
		/// </summary>
		public bool Changed 
		{ 
            set { if(!clsAppGlobals.RunMode) bDirty = value; }
			get { return bDirty; }
		}
		/// <summary>
		/// Multi-valued properties store the value under key. OnPropertyChange runs only when the
		/// store reports a change, so setting the same value again does not touch the control.
		/// </summary>
		public void setProperty(int index,object key,object oValue)
		{
			if(index>=0 && index<propDescs.Length)
			{
				bool bChanged;
				if(propDescs[index].objProperty.IsMultipleValued())
					bChanged = propDescs[index].objProperty.setProperty(key,oValue);
				else bChanged = propDescs[index].objProperty.setProperty(oValue);
				if(bChanged)
				{
					bool bt = false;
					OnPropertyChange(index,oValue,ref bt);
				}
			}
		}
		/// <summary>
		/// Goes through the indexer so that size, position and index are refreshed before the value
		/// is read. Unknown indexes return null.
		/// </summary>
		public Object getProperty(int index,object key)
		{
			clsPropertyDesc propInst = this[index];
			if(propInst!=null)
			{
				if(propInst.objProperty.IsMultipleValued())
					return propInst.objProperty.getCoreValue(key);
				return propInst.objProperty.getCoreValue();
			}
			return null;
		}

		#endregion

		#region Serialize
		/// <summary>
		/// Performer data is saved first. The Index property is then refreshed from the parent's
		/// TabPages, and "_idx_" records that current position.
		/// </summary>
		public void GetObjectData(SerializationInfo info,StreamingContext context)
		{
			clsPerformerSerializer serializer = new clsPerformerSerializer(this);
			serializer.Save(info,context);

			TabControl tc = this.Parent as TabControl;
			if(tc!=null)
			{
				propDescs[ID_Index].objProperty.setProperty(
					tc.TabPages.IndexOf(this));
			}

			info.AddValue("_idx_",ChildItemIndex);
		}
		
		/// <summary>
		/// Init must run before Load so the descriptors exist to receive values. A missing "_idx_"
		/// entry is ignored, leaving whatever Index the loaded data or its default of -1 gave.
		/// </summary>
		protected EPTabPage(SerializationInfo info,StreamingContext context) 
		{
			Init();
			clsPerformerSerializer serializer = new clsPerformerSerializer(this);
			serializer.Load(info,context);

			try
			{
				ChildItemIndex = info.GetInt32("_idx_");
			}
			catch {}
		}
		#endregion

		#region IUIResource members
		/// <summary>
		/// Creates the seven UI-text tables for this category and type name. Each table has its own
		/// base number and count, and its defaults come from the static name arrays and method
		/// definitions, which must already be filled.
		/// </summary>
		private static void InitUIRes()
		{
			objUIType = new clsUIMessages(
				2,
				CatID,
				TYPENAME,
				0,
				TYPENAME);
			objUIType.SetDefault(0,TYPENAME);
			objUIType.SetDefault(1,sDesc);

			objUIProperty = new clsUIMessages(
				PropertyCount,
				CatID,
				TYPENAME,
				100,
				"Properties");
			objUIPropertyDesc = new clsUIMessages(
				PropertyCount,
				CatID,
				TYPENAME,
				300,
				"Property descriptions");
			
			for(ushort index=0; index<PropertyCount; index++)
			{
				objUIProperty.SetDefault(index,PROPNames[index]);
				objUIPropertyDesc.SetDefault(index,PROPDescs[index]);
			}

			objUIEvent = new clsUIMessages(
				(ushort)eventCount,
				CatID,
				TYPENAME,
				600,
				"Events");
			objUIEventDesc = new clsUIMessages(
				(ushort)eventCount,
				CatID,
				TYPENAME,
				800,
				"Event descriptions");
			
			for(ushort index=0; index<eventCount; index++)
			{
				objUIEvent.SetDefault(index,EventNames[index]);
				objUIEventDesc.SetDefault(index,EventDescs[index]);
			}

			objUIMethod = new clsUIMessages(
				MethodCount,
				CatID,
				TYPENAME,
				1000,
				"Method");
			objUIMethodDesc = new clsUIMessages(
				MethodCount,
				CatID,
				TYPENAME,
				1200,
				"Method descriptions");
			
			for(ushort index=0; index<MethodCount; index++)
			{
				objUIMethod.SetDefault(index,objMethods[index].MethodName);
				objUIMethodDesc.SetDefault(index,objMethods[index].MethodDesc);
			}
		}
		/// <summary>
		/// Returns the seven tables in a fixed order: type, property names and descriptions, event
		/// names and descriptions, method names and descriptions.
		/// </summary>
		public IUIText[] GetUITexts()
		{
			IUIText[] vals = 
						 {
							 objUIType,
							 objUIProperty,
							 objUIPropertyDesc,
							 objUIEvent,
							 objUIEventDesc,
							 objUIMethod,
							 objUIMethodDesc
						 };
			return vals;
		}
		#endregion

		#region control drawing
		/// <summary>
		/// The drawing list is created on first use. Invalidate makes OnPaint draw the new item.
		/// </summary>
		public void AddControlDrawing(clsDrawing obj)
		{
			if(lstDrawingControls==null) lstDrawingControls = new clsDrawingList();
			lstDrawingControls.AddDrawing(obj);
			Invalidate();
		}
		
		/// <summary>
		/// Does nothing when no drawing was ever added.
		/// </summary>
		public void DelControlDrawing(int id)
		{
			if(lstDrawingControls!=null)
			{
				lstDrawingControls.DeleteDrawingByID(id);
				Invalidate();
			}
		}
		#endregion

		#region IEPUIDesigner Members

		/// <summary>
		/// As a designer the page is a container that accepts dropped performers and is not a
		/// group. Its item notifications are empty.
		/// </summary>
		public IEPUIDesigner CurrentItem
		{
			get
			{
				return null;
			}
		}

		public void OnResized(IPerformer item)
		{}

		public bool IsContainer
		{
			get
			{
				return true;
			}
		}

		bool IEPUIDesigner.CanDropInPerformer
		{
			get { return true; }
		}

		public Control[] SubItems
		{
			get
			{
				return null;
			}
		}

		public void OnMoved(IPerformer item)
		{}

		public int GroupID
		{
			get
			{
				return 0;
			}
		}

		public void BeforeDeleted()
		{}

		public void OnItemDeleted(IPerformer item)
		{}

		public bool IsGroup
		{
			get
			{
				return false;
			}
		}

		public void OnAddItem(IPerformer item)
		{}

		public void OnPropertyChanged(IPerformer item, int Index, object v)
		{}

		public void OnLoadEvents()
		{}

		#endregion

		#region Paint drawings
		/// <summary>
		/// The page paints first, then each visible drawing in list order, so later drawings cover
		/// earlier ones.
		/// </summary>
		override protected void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// draw drawings
			clsDrawing objDraw = null;
			if(lstDrawingControls!=null)
			{
				objDraw = lstDrawingControls.First as clsDrawing;
				while(objDraw!=null)
				{
					if(objDraw.bVisible)
					{
						objDraw.Draw(e.Graphics);
					}
					objDraw = lstDrawingControls.Next as clsDrawing;
				}
			}
		}
		#endregion

		#region IChildPerformer Members

		private IPerformer parent = null;
		public IPerformer ParentPerformer
		{
			get
			{
				return parent;
			}
			set
			{
				parent = value;
			}
		}

		/// <summary>
		/// Names the library file that ships with this control.
		/// </summary>
		public string DistributionFiles()
		{
			return "EPStandardControls.dll";
		}

		/// <summary>
		/// Backed by the Index property, which starts at -1 and is refreshed from the parent by the
		/// indexer and by GetObjectData.
		/// </summary>
		public int ChildItemIndex 
		{
			get 
			{
				return clsProperty.ToInt(propDescs[ID_Index].objProperty.getCoreValue());
			}
			set
			{
				propDescs[ID_Index].objProperty.setProperty(value);
			}
		}

		/// <summary>
		/// Child identity is the performer ID set through the ID property.
		/// </summary>
		public int ChildItemID 
		{
			get 
			{
				return ID;
			}
		}
		#endregion
	}
}
