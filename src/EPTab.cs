/*
 * Wraps a Windows Forms TabControl as a scriptable component for the EPControl host, which reaches
 * it through property, event and method tables. Each property lives in a descriptor in propDescs,
 * indexed by the ID_ constants. The indexer copies live control state into a descriptor before it
 * is read, and OnPropertyChange copies a stored value back onto the control. Events sit in a fixed
 * array whose slot order must agree with EventNames and EventIDtoIndex, and the method objects are
 * static and rebound to the calling instance by getMethod. Loading runs in phases: the constructor
 * builds descriptors, the serializer loads their values, and then OnDeserialize,
 * OnDeserializeFirst0 and OnDeserialize2 apply them to the control and to the controls on its
 * pages.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.Serialization;

namespace EPTab
{
	/// <summary>
	/// It allows you to add a set of tab pages to it.
	/// </summary>
	[Serializable]
	public class EPTab : TabControl, EPControl.IPerformer, EPControl.Iepid,
		EPControl.IProperties, ISerializable, EPControl.IUIResource,
		EPControl.IEPUIDesigner, EPControl.IDeserialize2, EPControl.IEPDesign,
		EPControl.IControlAttributes, EPControl.ISortedChildParent
	{
		/// <summary>
		/// Last selected page index seen by OnSelectedIndexChanged, where -1 means none yet; it
		/// lets the previous page get its deselect call before the new page gets its select call.
		/// </summary>
		int nCurrentSelectedIndex = -1;
		/// <summary>
		/// Returned by the Version property.
		/// </summary>
		const short VERSION = 1;
		/// <summary>
		/// These event IDs start at 100. Mouse down, move and up and key down and up use the IDs 0
		/// to 4 passed to their constructors below, and EventIDtoIndex maps both sets onto array
		/// slots.
		/// </summary>
		const int IDE_MouseIn = 100;
		const int IDE_MouseOut = 101;
		const int IDE_Click = 102;
		const int IDE_IndexChange = 103;
		const int IDE_KeyPress = 104;

		/// <summary>
		/// Method IDs are also indexes into objMethods and into the method text tables, so
		/// MethodCount must equal the number of IDs.
		/// </summary>
		const int IDM_SetProp = 0;
		const int IDM_Move = 1;
		const int IDM_AssignActs = 2;
		const int IDM_BringUp = 3;
		const int MethodCount = 4;

		//property IDs
		const short ID_Name = 0;
		/// <summary>
		/// Property IDs index propDescs, PROPNames, PROPDescs and the property text tables. They
		/// run from 0 to 24 with no gaps, so the loops bounded by PropertyCount reach every
		/// property.
		/// </summary>
		const short ID_Left = 1;
		const short ID_Top = 2;
		const short ID_Width = 3;
		const short ID_Height = 4;
		const short ID_Visible = 5;
		const short ID_Enabled = 6;
		const short ID_Appearance = 7;
		const short ID_Cursor = 8;
		const short ID_RowCount= 9;
		const short ID_SelIndex = 10;
		const short ID_ShToolTips = 11;
		const short ID_SizeMode = 12;
		const short ID_Font = 13;
		const short ID_ImageList = 14;
		const short ID_MultiLine = 15;
		const short ID_Padding= 16;
		const short ID_TabCount = 17;
		const short ID_RightToLeft = 18;
		const short ID_Menu = 19;
		const short ID_TabPages = 20;
		const short ID_TabOrder = 21;
		const short ID_TabStop = 22;
		const short ID_ZOrder = 23;
		const short ID_Dock = 24;
		//property count
		const short PropertyCount = 25;
		
		/// <summary>
		/// Passed together with TYPENAME to every clsUIMessages constructor in InitUIRes.
		/// </summary>
		const ushort CatID = 79;

		/// <summary>
		/// TYPENAME and sDesc are static, so the StaticTypeName and StaticDescription setters
		/// change them for every instance. The getters read through objUIType, whose defaults were
		/// copied from these fields when the type was first initialized.
		/// </summary>
		static string TYPENAME = "Tab";
		static string sDesc = "Multiple page tab control. It allows you to add a set of tab pages to it.";
		/// <summary>
		/// Loaded once in the static constructor; ImageIcon returns it when an instance has no
		/// image of its own.
		/// </summary>
		static System.Drawing.Image DefImg;

		/// <summary>
		/// Gets the category of this type.
		/// </summary>
		public string StaticCategory
		{
			get
			{
				// Category text comes from the shared control-type table at entry 0, not from this
				// class's own tables.
				return EPControl.clsAppGlobals.objUIText.GetText(EPControl.ep.objCtrlTypes, 0);
			}
		}

		/// <summary>
		/// Gets or sets the type name.
		/// </summary>
		public string StaticTypeName
		{
			get
			{
				// Entry 0 of objUIType, whose default InitUIRes sets to TYPENAME.
				return EPControl.clsAppGlobals.objUIText.GetText(objUIType, 0);
			}
			set
			{
				TYPENAME = value;
			}
		}

		/// <summary>
		/// Gets the parent category. It does not have one.
		/// </summary>
		public string StaticParentCategory
		{
			get
			{
				return "";
			}
		}

		/// <summary>
		/// Gets or sets the type description.
		/// </summary>
		public string StaticDescription
		{
			get
			{
				// Entry 1 of objUIType, whose default InitUIRes sets to sDesc.
				return EPControl.clsAppGlobals.objUIText.GetText(objUIType, 1);
			}
			set
			{
				sDesc = value;
			}
		}

		System.Drawing.Image instImg = null;
		/// <summary>
		/// Default image icon.
		/// </summary>
		public System.Drawing.Image ImageIcon
		{
			get 
			{
				// An image set on this instance takes priority; while instImg is null the shared
				// default is returned.
				if (instImg != null) return instImg;
				return DefImg;
			}
			set
			{
				instImg = value;
			}
		}

		/// <summary>
		/// Instance name.
		/// </summary>
		public string InstanceName
		{
			get 
			{
                // The name is kept only in the Name descriptor, not in Control.Name; a null value
                // reads as an empty string.
                object v = propDescs[ID_Name].objProperty.getCoreValue();
				if (v == null) return "";
				return v.ToString();
			}
			set
			{
				// Writes straight to the descriptor without calling OnPropertyChange; marking
				// Changed has effect only in edit mode.
				propDescs[ID_Name].objProperty.setProperty(value);
				Changed = true;
			}
		}

		/// <summary>
		/// Copied onto every edited page when OnPropertyChange rebuilds the TabPages collection.
		/// </summary>
		int nParentID = 0;
		/// <summary>
		/// Gets or sets indicator of its parent object.
		/// </summary>
		public int ParentID 
		{
			get {return nParentID;}
			set {nParentID = value;}
		}

		/// <summary>
		/// Identifier of this object, kept only in this field.
		/// </summary>
		int nID = 0;
		/// <summary>
		/// Gets or sets the ID.
		/// </summary>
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
		/// <summary>
		/// Sizes EventNames, EventDescs, EPevents and the event text tables. Slots 0 to 9 must mean
		/// the same event in initMethodEventNames, initEvents and EventIDtoIndex.
		/// </summary>
		const short eventCount = 10;
		static string[]			EventNames = new string[eventCount];
		static string[]			EventDescs = new string[eventCount];
		/// <summary>
		/// Backing field for GroupOwner.
		/// </summary>
		EPControl.IEPUIDesigner		grpOwner = null;

		/// <summary>
		/// Per-instance event slots, filled by initEvents and replaceable through SetEventObject.
		/// </summary>
		EPControl.IEvent[] EPevents = new EPControl.IEvent[eventCount];

		/// <summary>
		/// Mouse and key event objects are built with IDs 0 to 4, the same numbers EventIDtoIndex
		/// accepts for these events.
		/// </summary>
		EPControl.clsEPMouseEvent eMouseDown = new EPControl.clsEPMouseEvent(0);
		EPControl.clsEPMouseEvent eMouseMove = new EPControl.clsEPMouseEvent(1);
		EPControl.clsEPMouseEvent eMouseUp = new EPControl.clsEPMouseEvent(2);
		EPControl.clsEPKeyEvent eKeyDown = new EPControl.clsEPKeyEvent(3);
		EPControl.clsEPKeyEvent eKeyUp = new EPControl.clsEPKeyEvent(4);
		EPControl.clsEPEvent eMouseEnter = new EPControl.clsEPEvent(IDE_MouseIn);
		EPControl.clsEPEvent eMouseLeave = new EPControl.clsEPEvent(IDE_MouseOut);
		EPControl.clsEPEvent eMouseClick = new EPControl.clsEPEvent(IDE_Click);
		/// <summary>
		/// Raised on every OnSelectedIndexChanged call and held in slot 0 (TabChange).
		/// </summary>
		EPControl.clsEPEvent eIdxCahnge = new EPControl.clsEPEvent(IDE_IndexChange);
		/// <summary>
		/// Holds the per-key events. IDs from BaseEventID upward address single keys; see
		/// getEventByID.
		/// </summary>
		EPControl.KeyEvents emKeyPress = new EPControl.KeyEvents(IDE_KeyPress);

		/// <summary>
		/// Run-once guard for OnDeserialize; OnDeserialize2 has its own guard, bDeserialized.
		/// </summary>
		bool bDeserializedX = false;
		/// <summary>
		/// Backing field for Changed; only set while not in run mode.
		/// </summary>
		bool bDirty = false;
		/// <summary>
		/// Stays false until setDefault or OnDeserialize finishes. Until then OnPropertyChange
		/// skips rebuilding the tab pages and refreshing the form's z-orders.
		/// </summary>
		bool bLoaded = false;

		/// <summary>
		/// Fills the static event name tables and the shared method objects. InitUIRes reads
		/// MethodName and MethodDesc from every objMethods entry, so this must run before it.
		/// </summary>
		private static void initMethodEventNames()
		{
			// Slot order here must match EPevents in initEvents and the indexes returned by
			// EventIDtoIndex.
			EventNames[0] = "TabChange";
			EventDescs[0] = "Another tab page is selected as the current tab page. SelectedIndex property indicates the tab page selected.";

			EventNames[1] = "MouseDown";
			EventDescs[1] = "Mouse key pressed";

			EventNames[2] = "MouseMove";
			EventDescs[2] = "Mouse moving";

			EventNames[3] = "MouseUp";
			EventDescs[3] = "Mouse key released";

			EventNames[4] = "KeyDown";
			EventDescs[4] = "Key pressed";

			EventNames[5] = "KeyUp";
			EventDescs[5] = "Key released";

			EventNames[6] = "MouseEnter";
			EventDescs[6] = "Mouse enters the object";

			EventNames[7] = "MouseLeave";
			EventDescs[7] = "Mouse leaves the object";

			EventNames[8] = "Click";
			EventDescs[8] = "Mouse click";

            EventNames[9] = "KeyPress";
            EventDescs[9] = "Occurs when a keyboard key is pressed. Each key is one event. You may assign actions to each key.";


            // SetProp has two parameters. The first picks a property, with bRestrictToOwner set,
            // ATTR_NOREADONLY and no in-place editing; the second holds the value. DO reads the
            // first as a clsPerformerProp to learn which property and key to set.
            objMethods[IDM_SetProp] = new EPControl.clsMethodSetProp("Set property", "Change the property of this object", IDM_SetProp, 2);
            EPControl.clsPropPerformerPropDesc perfPropDec = new EPControl.clsPropPerformerPropDesc();
            perfPropDec.bRestrictToOwner = true;
            perfPropDec.nAttributes = EPControl.clsPropertyDesc.ATTR_NOREADONLY;
            perfPropDec.bAllowInPlaceEdit = false;
            objMethods[IDM_SetProp].DefineParameter(0, "Property", "The property to change", perfPropDec);
            objMethods[IDM_SetProp].DefineParameter(1, "Value", "The value to set the property to", new EPControl.clsPropertyDesc());

            // Move takes one Point parameter, defaulting to (0,0); DO casts it to Point and
            // assigns it to Location.
            objMethods[IDM_Move] = new EPControl.clsMethod("Move", "Move it to a new position.", IDM_Move, 1);
            objMethods[IDM_Move].DefineParameter(0, "Point", "The new location.", new EPControl.clsPropPointDesc(0, false, new System.Drawing.Point(0, 0)));

            // The event parameter's default is the Click event of a performer whose page and
            // control IDs are 0, with bWritableEvent off. The second parameter carries the
            // actions.
            objMethods[IDM_AssignActs] = new EPControl.clsMethod("AssignActions", "Assign actions to an event.", IDM_AssignActs, 2);
            EPControl.clsEventID evID = new EPControl.clsEventID();
            EPControl.clsPerformer evOwner = new EPControl.clsPerformer();
            evOwner.ControlID = 0;
            evOwner.PageID = 0;
            evID.EventID = IDE_Click;
            evID.EventOwner = evOwner;
            EPControl.clsPropEventDesc propEvent = new EPControl.clsPropEventDesc(0, false, evID);
            propEvent.bWritableEvent = false;
            objMethods[IDM_AssignActs].DefineParameter(0, "Event", "The event to assign the actions to.", propEvent);
            objMethods[IDM_AssignActs].DefineParameter(1, "Actions", "The action(s) to be assigned to the event.", new EPControl.clsPropActionsDesc(1, false, null));

            // BringToFront takes no parameters.
            objMethods[IDM_BringUp] = new EPControl.clsMethod("BringToFront", "Bring this control to the front of all other controls.", IDM_BringUp, 0);
		}

		/// <summary>
		/// Maps an event ID to its slot in EPevents and the name tables. For example 103
		/// (IDE_IndexChange) gives 0, 2 (mouse up) gives 3 and 102 (IDE_Click) gives 8. Any other
		/// ID, including the per-key IDs from 1000 up, gives -1, which callers treat as not found.
		/// </summary>
		private static int EventIDtoIndex(int ID)
		{
			int idx = -1;
			switch (ID)
			{
				case IDE_IndexChange:
					idx = 0; break;
				case 0:
					idx = 1; break;
				case 1:
					idx = 2; break;
				case 2:
					idx = 3; break;
				case 3:
					idx = 4; break;
				case 4:
					idx = 5; break;
				case IDE_MouseIn:
					idx = 6; break;
				case IDE_MouseOut:
					idx = 7; break;
				case IDE_Click:
					idx = 8; break;
                case IDE_KeyPress:
                    idx = 9; break;
				default:
					break;
			}
			return idx;
		}

		/// <summary>
		/// Puts each event object into the slot whose name initMethodEventNames gave to that index.
		/// </summary>
		void initEvents()
		{
			EPevents[0] = eIdxCahnge;
			EPevents[1] = eMouseDown;
			EPevents[2] = eMouseMove;
			EPevents[3] = eMouseUp;
			EPevents[4] = eKeyDown;
			EPevents[5] = eKeyUp;
			EPevents[6] = eMouseEnter;
			EPevents[7] = eMouseLeave;
			EPevents[8] = eMouseClick;
            EPevents[9] = emKeyPress;

            // Per-key event IDs start at 1000, above the ranges 0 to 4 and 100 to 104, so
            // getEventByID can tell them apart by range alone.
            emKeyPress.BaseEventID = 1000;
		}

        /// <summary>
        /// For interface <see cref="IPerformer"/>
        /// </summary>
        /// <param name="objAction"></param>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DO(EPControl.clsAction objAction, object sender, EPControl.EPSTDEventArgs e)
        {
            // Runs one scripted action chosen by nMethodID. Any exception from a branch goes to
            // NotifyException instead of reaching the caller.
            try
            {
                switch (objAction.nMethodID)
                {
                    case IDM_SetProp:
                        // Parameter 0 must be a clsPropPerformerProp whose value is a
                        // clsPerformerProp naming a property ID and extra key. The value is read
                        // with that same key, so a multi-valued property gets the matching entry.
                        // setProperty then applies it. If either cast fails, nothing happens.
                        EPControl.clsPropPerformerProp ppp = objAction.methodParams[0] as EPControl.clsPropPerformerProp;
                        EPControl.clsPerformerProp vpp = objAction.methodParams[0].getValue() as EPControl.clsPerformerProp;
                        if (vpp != null && ppp != null)
                        {
                            setProperty(
                                vpp.PropertyID,
                                vpp.AdditionalID,
                                objAction.methodParams[1].getCoreValue(vpp.AdditionalID));
                        }

                        break;
                    case IDM_Move:
                        try
                        {
                            // A value that is not a Point makes the cast throw, and the inner
                            // catch swallows it, so the control keeps its place.
                            System.Drawing.Point pt = (Point)objAction.methodParams[0].getCoreValue();
                            this.Location = pt;
                        }
                        catch { }
                        break;
                    case IDM_AssignActs:
                        // Finds the event through getEventByID, so per-key IDs work too. It then
                        // asks the host's OnLoadEventHandler for a task built from the action ID,
                        // passing !bIsTask as the first argument, and attaches it. Nothing happens
                        // if the event, the actions or the handler is missing.
                        EPControl.clsEventID evid = objAction.methodParams[0].getCoreValue() as EPControl.clsEventID;
                        if (evid != null)
                        {
                            EPControl.clsPerformerActions pfms = objAction.methodParams[1].getCoreValue() as EPControl.clsPerformerActions;
                            if (pfms != null)
                            {
                                EPControl.IEvent evt = getEventByID(evid.EventID);
                                if (evt != null && EPControl.clsAppGlobals.OnLoadEventHandler != null)
                                {
                                    EPControl.clsTask ts = EPControl.clsAppGlobals.OnLoadEventHandler(!pfms.bIsTask, pfms.ActionID);
                                    evt.getBaseEvent().setTask(ts);
                                }
                            }
                        }
                        break;
                    case IDM_BringUp:
                        // Reorders this control among its parent's children.
                        this.BringToFront();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                EPControl.clsAppGlobals.NotifyException(this, ex);
            }
        }

		/// <summary>
		/// Associated event object with this object.
		/// </summary>
		/// <param name="index">0 - TabChange event</param>
		/// <param name="ev">The event object</param>
		public void SetEventObject(int index, EPControl.IEvent ev)
		{
			// No bounds check: the index must be 0 to 9, or the array access throws
			// IndexOutOfRangeException.
			EPevents[index] = ev;
		}

		/// <summary>
		/// Gets the version number.
		/// </summary>
		public short Version
		{
			get
			{
				// Returns the VERSION constant.
				return VERSION;
			}
		}

		/// <summary>
		/// Called when the language changed.
		/// </summary>
		public void OnLanguageChange()
		{
			// Reapplies the Font property from its descriptor; the bReload flag it fills is not
			// used.
			bool bReload = false;
			OnPropertyChange(ID_Font, null, ref bReload);
		}

		/// <summary>
		/// Set default value for each property.
		/// </summary>
		public void setDefault()
		{
			// Writes the current name back into its descriptor and sets a fixed ARGB background.
			// Marking the control loaded means later TabPages edits rebuild the pages.
			propDescs[ID_Name].objProperty.setProperty(InstanceName);
			this.BackColor = Color.FromArgb(-1250856);
			bLoaded = true;
		}

		/// <summary>
		/// Applies the deserialized property values once.
		/// </summary>
		public void OnDeserialize()
		{
			// Later calls return at once, so properties are applied a single time per object.
			if (bDeserializedX) return;
			bDeserializedX = true;
			try
			{
                bool bReload = false;
                // Starts at 1 and so skips ID_Name, then runs OnPropertyChange for IDs 1 to 24.
                // RowCount and TabCount have no case there. TabPages is reached with bLoaded still
                // false, so no pages are rebuilt, but in edit mode the overlay is still created or
                // removed by page count.
                for (int i = 1; i < PropertyCount; i++)
                {
                    OnPropertyChange(i, null, ref bReload);
                }
			}
			catch (Exception ex)
			{
				// In run mode, errors that escape the loop are dropped without notice.
				if (!EPControl.clsAppGlobals.RunMode)
				{
					EPControl.clsAppGlobals.NotifyException(this, ex);
				}
			}
			// Set after the pass, so from here on property changes take full effect. Each child
			// that is an IPerformer, such as an EPTabPage, then gets its own OnDeserialize.
			bLoaded = true;
			for (int k=0; k<this.Controls.Count; k++)
			{
				EPControl.IPerformer p = this.Controls[k] as EPControl.IPerformer;
				if (p != null) p.OnDeserialize();
			}
		}

		//Runtime properties
		/// <summary>
		/// It does not support run-time properties.
		/// </summary>
		public void setRunData(string dataName, object data)
		{
		}

		/// <summary>
		/// It does not have run-time properties.
		/// </summary>
		public object getRunData(string dataName)
		{
			// No run-time data exists, so every name gives null.
			return null;
		}

		/// <summary>
		/// Called when it is entring Run mode or Edit mode.
		/// </summary>
		/// <param name="bRun">True if in run mode.</param>
		public void OnModeChange(bool bRun)
		{
		}

		/// <summary>
		/// Called when the group owning this object is closing.
		/// </summary>
		public void OnClosing()
		{
            // Closes the design overlay and releases the ancestor Move subscriptions.
            removeDesigner();
		}

		/// <summary>
		/// It is called almost every time the script is re-bind to data.
		/// </summary>
		public void OnRebindData()
		{
		}

		/// <summary>
		/// Gets or sets the group of this object
		/// </summary>
		public EPControl.IEPUIDesigner GroupOwner
		{
			get
			{
				// Backing field for GroupOwner, grpOwner.
				return grpOwner;
			}
			set
			{
				grpOwner = value;
			}
		}

        /// <summary>
        /// Shared by all instances and filled by initMethodEventNames. getMethod points them at
        /// whichever instance asked last.
        /// </summary>
        static EPControl.clsMethod[] objMethods = new EPControl.clsMethod[MethodCount];

		/// <summary>
		/// Gets Method count.
		/// </summary>
		/// <returns></returns>
		public int getMethodCount()
		{
			// Always the constant 4, matching the number of objMethods entries.
			return MethodCount;
		}

		/// <summary>
		/// Gets method identified by the ID.
		/// </summary>
		/// <param name="index">Method ID</param>
		/// <returns>Method object</returns>
		public EPControl.clsMethod getMethod(int index)
		{
			// Rebinds the shared method, and each of its parameter types, to this instance, and
			// refreshes its name and description from the localized method tables. Because the
			// object is shared, a reference kept from an earlier call changes owner when another
			// instance calls getMethod. An index outside 0 to 3 gives null.
			if (index >= 0 && index < MethodCount)
			{
				objMethods[index].owner = this;
				for (int i=0; i<objMethods[index].ParamCount; i++)
				{
					objMethods[index].getParameterType(i).SetOwner(this);
				}
				objMethods[index].SetDescription(
					EPControl.clsAppGlobals.objUIText.GetText(objUIMethod, (ushort)index),
					EPControl.clsAppGlobals.objUIText.GetText(objUIMethodDesc, (ushort) index)
					);
				return objMethods[index];
			}
			return null;
		}

		/// <summary>
		/// It pops up dialog box for user to specify parameter values for an action.
		/// </summary>
		/// <param name="Method">Method of the action</param>
		/// <param name="objAct">Action to set.</param>
		/// <returns>Dialog result.</returns>
		public DialogResult SetActionParameters(
			EPControl.clsMethod Method, EPControl.clsAction objAct)
		{
			// Returns Retry without showing any dialog.
			return DialogResult.Retry;
		}

		/// <summary>
		/// Called when each parameter is set.
		/// </summary>
		/// <param name="Method">Method that is being assigned parameter values.</param>
		public void OnSetMethodParameter(EPControl.clsMethod Method)
		{
		}

		/// <summary>
		/// Gets event count.
		/// </summary>
		/// <returns>Event ID.</returns>
		public int getEventCount()
		{
			// Always 10, the size of EPevents.
			return eventCount;
		}
		
		/// <summary>
		/// Gets Event at given index.
		/// </summary>
		/// <param name="Index">Index of an event within all event this object has.</param>
		/// <returns>Event object</returns>
		public EPControl.IEvent getEventByIndex(int Index)
		{
			// Any index outside the event array gives null instead of throwing.
			if (Index >= 0 && Index < EPevents.Length) return EPevents[Index];
			return null;
		}

		/// <summary>
		/// Gets event given ID of this event.
		/// </summary>
		/// <param name="eventID">Event ID.</param>
		/// <returns>Event object.</returns>
		public EPControl.IEvent getEventByID(int eventID)
		{
            // IDs from 1000 up to 1254 pick a single key: the base is subtracted and the rest cast
            // to Keys, so 1065 becomes Keys.A (65). Other IDs go through EventIDtoIndex.
            if (eventID >= emKeyPress.BaseEventID &&
                eventID < emKeyPress.BaseEventID + 0xff)
            {
                return emKeyPress.GetKeyEvent((Keys)(eventID - emKeyPress.BaseEventID));
            }
			int index = EventIDtoIndex(eventID);
			// -1 from EventIDtoIndex fails the range check, so unknown IDs give null.
			if (index >= 0 && index < EPevents.Length) return EPevents[index];
			return null;
		}

		/// <summary>
		/// Gets event name of an event by its ID.
		/// </summary>
		/// <param name="eventID">Event ID.</param>
		/// <returns>Name of the event.</returns>
		public string getEventNameByID(int eventID)
		{
            // Any ID at or above 1000 is treated as a key code; unlike getEventByID, there is no
            // upper limit here.
            if (eventID >= emKeyPress.BaseEventID)
            {
                return EPControl.KeyEvents.GetKeyNameByKeyCode(eventID - emKeyPress.BaseEventID);
            }
			int index = EventIDtoIndex(eventID);
			// EventNames only bounds the index; the text itself comes from the localized
			// objUIEvent table.
			if (index >= 0 && index < EventNames.Length)
				return EPControl.clsAppGlobals.objUIText.GetText(objUIEvent, (ushort)index);
            
            return "";
		}

		/// <summary>
		/// Gets description of an event by its ID.
		/// </summary>
		/// <param name="eventID">Event ID.</param>
		/// <returns>Description of the event.</returns>
		public string getEventDescByID(int eventID)
		{
            // Same key-code range rule as getEventNameByID.
            if (eventID >= emKeyPress.BaseEventID)
            {
                return EPControl.KeyEvents.GetKeyDescriptionByKeyCode(eventID - emKeyPress.BaseEventID);
            }
			int index = EventIDtoIndex(eventID);
			// The text comes from the localized objUIEventDesc table; EventDescs only bounds the
			// index.
			if (index >= 0 && index < EventDescs.Length)
				return EPControl.clsAppGlobals.objUIText.GetText(objUIEventDesc, (ushort)index);
			return "";
		}

		//PROPNames		<=	Name of each property
		//PROPDescs		<= Description of each property
        private static string[]	PROPNames = new string[PropertyCount];
        /// <summary>
        /// Default English texts. InitUIRes copies them into the property text tables, and lookups
        /// read only those tables.
        /// </summary>
        private static string[]	PROPDescs = new string[PropertyCount];

		//UI messages
		static EPControl.clsUIMessages objUIType;
        /// <summary>
        /// Seven shared text tables, built once by InitUIRes and returned in fixed order by
        /// GetUITexts; every localized lookup is GetText(table, index).
        /// </summary>
        static EPControl.clsUIMessages objUIProperty;
        static EPControl.clsUIMessages objUIPropertyDesc;
        static EPControl.clsUIMessages objUIEvent;
        static EPControl.clsUIMessages objUIEventDesc;
        static EPControl.clsUIMessages objUIMethod;
        static EPControl.clsUIMessages objUIMethodDesc;

		/// <summary>
		/// Every index from 0 to PropertyCount-1 needs an entry, because InitUIRes passes each one
		/// to SetDefault.
		/// </summary>
		private static void initPropertyNames()
		{
			PROPNames[ID_Name] = "Name";
			PROPDescs[ID_Name] = "Button name";

			PROPNames[ID_Left] = "Left";
			PROPDescs[ID_Left] = "Left side position";

			PROPNames[ID_Top] = "Top";
			PROPDescs[ID_Top] = "Top side position";

			PROPNames[ID_Width] = "Width";
			PROPDescs[ID_Width] = "Width";

			PROPNames[ID_Height] = "Height";
			PROPDescs[ID_Height] = "Height";

			PROPNames[ID_Visible] = "Visible";
			PROPDescs[ID_Visible] = "Determines whether it is visible or hidden";

			PROPNames[ID_Enabled] = "Enabled";
			PROPDescs[ID_Enabled] = "Indicates whether it is enabled.";

			PROPNames[ID_Appearance] = "Appearance";
			PROPDescs[ID_Appearance] = "Gets or sets the visual appearance of the control's tabs.";

			PROPNames[ID_Cursor] = "Cursor";
			PROPDescs[ID_Cursor] = "The cursor that appears when the mouse passes over the object";

			PROPNames[ID_RowCount] = "RowCount";
			PROPDescs[ID_RowCount] = "Gets the number of rows that are currently being displayed in the control's tab strip.";

			PROPNames[ID_SelIndex] = "SelectedIndex";
			PROPDescs[ID_SelIndex] = "Gets or sets the index of the currently-selected tab page. 0 is the first tab page; 1 is the second tab page; and so on.";

			PROPNames[ID_ShToolTips] = "ShowToolTips";
			PROPDescs[ID_ShToolTips] = "Gets or sets a value indicating whether a tab's ToolTip is shown when the mouse passes over the tab.";


			PROPNames[ID_SizeMode] = "SizeMode";
			PROPDescs[ID_SizeMode] = "Gets or sets the way that the control's tabs are sized. Normal:The width of each tab is sized to accommodate what is displayed on the tab, and the size of tabs in a row are not adjusted to fill the entire width of the container control. Fixed:All tabs in a control are the same width. FillToRight:The width of each tab is sized so that each row of tabs fills the entire width of the container control. This is only applicable to tab controls with more than one row.";

			PROPNames[ID_Font] = "Font";
			PROPDescs[ID_Font] = "Text font";

			PROPNames[ID_ImageList] = "ImageList";
			PROPDescs[ID_ImageList] = "Gets or sets the images to display on the control's tabs.";

			PROPNames[ID_MultiLine] = "MultiLine";
			PROPDescs[ID_MultiLine] = "Gets or sets a value indicating whether more than one row of tabs can be displayed.";

            PROPNames[ID_Padding] = "Padding";
            PROPDescs[ID_Padding] = "Gets or sets the amount of space around each item on the control's tab pages. It is a Point that specifies the amount of space to pad each item with. The default is (6,3).";

			PROPNames[ID_TabCount] = "TabCount";
			PROPDescs[ID_TabCount] = "Gets the number of tabs in the tab strip.";

			PROPNames[ID_RightToLeft] = "RightToLeft";
            PROPDescs[ID_RightToLeft] = "Indicates whether the text will be displayed from right to left for RTL languages.";

			PROPNames[ID_Menu] = "Menu";
			PROPDescs[ID_Menu] = "The context menu associated with it";

			PROPNames[ID_TabPages] = "TabPages";
			PROPDescs[ID_TabPages] = "Gets the collection of tab pages in this tab control.";

            PROPNames[ID_TabOrder] = "TabOrder";
			PROPDescs[ID_TabOrder] = "Determines the order it gets focus when the user press TAB key.";

			PROPNames[ID_TabStop] = "TabStop";
            PROPDescs[ID_TabStop] = "Gets or sets a value indicating whether the user can give the focus to this control using the TAB key.";

			PROPNames[ID_ZOrder] = "Z-Order";
            PROPDescs[ID_ZOrder] = "Z-position of this control. The control with larger z-order number is on the front of other controls with smaller z-order numbers.";

			PROPNames[ID_Dock] = "Dock";
			PROPDescs[ID_Dock] = "Specifies the position and manner in which a control is docked.";
		}

		/// <summary>
		/// One descriptor per property for this instance; its objProperty holds the stored value
		/// that OnPropertyChange reads.
		/// </summary>
		EPControl.clsPropertyDesc[] propDescs = new EPControl.clsPropertyDesc[PropertyCount];

		/// <summary>
		/// Intializes property types for this object.
		/// </summary>
		private void initPropertyTypes()
		{
			// Name is read-only in the UI and at run time; InstanceName's setter writes it
			// directly.
			propDescs[ID_Name] = new EPControl.clsPropertyDesc(ID_Name, false, "");
            propDescs[ID_Name].bRuntimeReadOnly = true;
            propDescs[ID_Name].nAttributes = EPControl.clsPropertyDesc.ATTR_READONLY;

            // Left, Top, Width and Height are stored as plain values; the indexer refreshes them
            // from the control before each read.
            propDescs[ID_Left] = new EPControl.clsPropertyDesc(ID_Left, true, 0);
            propDescs[ID_Top] = new EPControl.clsPropertyDesc(ID_Top, true, 0);

            propDescs[ID_Width] = new EPControl.clsPropertyDesc(ID_Width, true, 100);
            propDescs[ID_Height] = new EPControl.clsPropertyDesc(ID_Height, true, 100);

			propDescs[ID_Visible] = new EPControl.clsPropBoolDesc(ID_Visible, true, true);

			propDescs[ID_Enabled] = new EPControl.clsPropBoolDesc(ID_Enabled, true, true);

			propDescs[ID_Appearance] = new PropTabAppearanceDesc(ID_Appearance, true, (int)TabAppearance.Normal);
			propDescs[ID_Cursor] = new EPControl.clsPropCursorDesc(ID_Cursor, true, new EPControl.EPCursor(System.Windows.Forms.Cursors.Default));

			// RowCount and TabCount are read-only in both modes; the indexer fills them from the
			// control each time they are read.
			propDescs[ID_RowCount] = new EPControl.clsPropertyDesc(ID_RowCount, true, 0);
			propDescs[ID_RowCount].bRuntimeReadOnly = true;
			propDescs[ID_RowCount].bReadOnly = true;

			// Defaults to -1, meaning no page chosen; OnDeserialize2 turns out-of-range values
			// into 0.
			propDescs[ID_SelIndex] = new EPControl.clsPropertyDesc(ID_SelIndex, false, -1);

			propDescs[ID_ShToolTips] = new EPControl.clsPropBoolDesc(ID_ShToolTips, false, true);

			propDescs[ID_SizeMode] = new PropTabSizeModeDesc(ID_SizeMode, false, (int)TabSizeMode.Normal);

			// The font descriptor gets its own clsPropFont, seeded with the control's current
			// ForeColor and Font, assigned over its objProperty.
			EPControl.clsPropFont	fontProp			= new EPControl.clsPropFont();
			EPControl.clsEPFont		sFont				= (fontProp.getValue() as EPControl.clsEPFont);
			sFont.color									= this.ForeColor;
			sFont.font									= this.Font;
			propDescs[ID_Font]							= new EPControl.clsPropFontDesc(ID_Font, true, 0);
			propDescs[ID_Font].objProperty				= fontProp;

			// Value is a reference to another performer; tpPerformer limits the choice to
			// EPImageList.
			propDescs[ID_ImageList] = new EPControl.clsPropPerformerDesc(ID_ImageList, false, null);
			((EPControl.clsPropPerformerDesc)propDescs[ID_ImageList]).tpPerformer = typeof(EPStandardControls.EPImageList);

			propDescs[ID_MultiLine] = new EPControl.clsPropBoolDesc(ID_MultiLine, false, false);

			// Padding is stored as a Point, default (6,3), and converted with clsPropPoint.ToPoint
			// when applied.
			propDescs[ID_Padding] = new EPControl.clsPropPointDesc(ID_Padding, false, new System.Drawing.Point(6, 3));

			propDescs[ID_TabCount] = new EPControl.clsPropertyDesc(ID_TabCount, false, 0);
			propDescs[ID_TabCount].bReadOnly = true;
			propDescs[ID_TabCount].bRuntimeReadOnly = true;

            propDescs[ID_RightToLeft] = new EPControl.clsPropRightToLeftDesc(ID_RightToLeft, true, (int)RightToLeft.No);

			propDescs[ID_Menu] = new EPControl.clsPropMenuPerformerDesc(ID_Menu, false, null);

			// Value is the page wrapper built by the indexer; an edit to it drives the page
			// reconcile in OnPropertyChange.
			propDescs[ID_TabPages] = new PropTabPagesDesc(ID_TabPages, false, null);

			propDescs[ID_TabOrder] = new EPControl.clsPropertyDesc(ID_TabOrder, true, 0);
			propDescs[ID_TabStop] = new EPControl.clsPropBoolDesc(ID_TabStop, true, true);
			propDescs[ID_ZOrder] = new EPControl.clsPropertyDesc(ID_ZOrder, false, 0);

			propDescs[ID_Dock] = new EPControl.PropDockStyleDesc(ID_Dock, false, DockStyle.None);

			// Runs only after every slot in propDescs has been filled.
			EPControl.clsProperty.AssignOwner(this);
		}

		/// <summary>
		/// Gets property description by ID.
		/// </summary>
		public EPControl.clsPropertyDesc this[int index]
		{
			// Returns the descriptor after copying live control state into it for geometry,
			// visibility, counts, selection, pages and RightToLeft. An index outside 0 to 24 gives
			// null.
			get 
			{
				EPControl.clsPropertyDesc oRet = null;
				if (index >= 0 && index < propDescs.Length)
				{
					oRet = propDescs[index];
					switch (index)
					{
						case ID_Left:
                            oRet.objProperty.setProperty(Location.X);
							break;
						case ID_Top:
                            oRet.objProperty.setProperty(Location.Y);
							break;
						case ID_Width:
                            oRet.objProperty.setProperty(Size.Width);
							break;
						case ID_Height:
                            oRet.objProperty.setProperty(Size.Height);
							break;
						case ID_Visible:
							// In run mode the descriptor gets the live Visible or Enabled value.
							// In edit mode the control is forced visible and enabled instead, and
							// the descriptor keeps its designed value.
							if (EPControl.clsAppGlobals.RunMode) { oRet.objProperty.setProperty(Visible);} else {Visible = true;}
							break;
						case ID_Enabled:
							if (EPControl.clsAppGlobals.RunMode) { oRet.objProperty.setProperty(Enabled);} else {Enabled = true;}
							break;
						case ID_RowCount:
							oRet.objProperty.setProperty(RowCount);
							break;
						case ID_SelIndex:
							oRet.objProperty.setProperty(SelectedIndex);
							break;
						case ID_TabCount:
							oRet.objProperty.setProperty(TabCount);
							break;
						case ID_TabPages:
                            // Builds a new wrapper on every read. A page that is not an EPTabPage
                            // becomes a null entry, because the cast uses as.
                            TabPages col = new TabPages();
                            col.Owner = this;
                            col.Pages = new EPTabPage[TabPages.Count];
                            for (int i = 0; i < TabPages.Count; i++)
                            {
                                col.Pages[i] = TabPages[i] as EPTabPage;
                            }
							oRet.objProperty.setProperty(col);
							break;
						case ID_RightToLeft: oRet.objProperty.setProperty(RightToLeft); break;
						default:
							break;
					}
				}
				return oRet;
			}
		}

        /// <summary>
        /// Called when UI changes or data stored in memory are deserialized. You should handle
        /// this event so that the underlying structure can be set according to the value
        /// in memory.
        /// </summary>
        /// <param name="index">Index of the property.</param>
        /// <param name="rawData">Value in string format. If not null, props[index] is its
        /// type descriptor.</param>
        /// <param name="bReload">True if something set is out of normal range and the object 
        /// should reload them.</param>
        public void OnPropertyChange(int index, object rawData, ref bool bReload)
        {
            // rawData is not used; the value is always read back from the descriptor, so it must
            // be stored there first, as setProperty does. Indexes outside the table are ignored.
            if (index < 0 || index >= propDescs.Length) return;
            try
            {
                object objValue = propDescs[index].objProperty.getCoreValue();
                switch (index)
                {
                    case ID_Left:
                        // A null stored value leaves the position unchanged.
                        if (objValue != null) Left = EPControl.clsProperty.ToInt(objValue);
                        break;
                    case ID_Top:
                        if (objValue != null) Top = EPControl.clsProperty.ToInt(objValue);
                        break;
                    case ID_Width:
                        if (objValue != null)
                        {
                            // Zero or negative sizes are ignored, so a stored width of 0 keeps the
                            // current width.
                            int width = EPControl.clsProperty.ToInt(objValue);
                            if (width > 0) Width = width;
                        }
                        break;
                    case ID_Height:
                        if (objValue != null)
                        {
                            int height = EPControl.clsProperty.ToInt(objValue);
                            if (height > 0) Height = height;
                        }
                        break;
                    case ID_Visible:
                        // Visible, Enabled and Cursor are applied only in run mode, so the
                        // designer keeps a visible, usable control with the default cursor.
                        if (objValue != null && EPControl.clsAppGlobals.RunMode)
                            Visible = EPControl.clsProperty.ToBool(objValue);
                        break;
                    case ID_Enabled:
                        if (objValue != null && EPControl.clsAppGlobals.RunMode)
                            Enabled = EPControl.clsProperty.ToBool(objValue);
                        break;
                    case ID_Appearance:
                        if (objValue != null) Appearance = PropTabAppearance.ToTabAppearance(objValue);
                        break;
                    case ID_Cursor:
                        if (objValue != null && EPControl.clsAppGlobals.RunMode)
                            Cursor = EPControl.clsPropCursor.ToEPCursor(objValue).cur;
                        break;
                    case ID_SelIndex:
                        // Assigning SelectedIndex can raise OnSelectedIndexChanged, which writes
                        // the index back into this descriptor.
                        if (objValue != null) SelectedIndex = EPControl.clsProperty.ToInt(objValue);
                        break;
                    case ID_ShToolTips:
                        if (objValue != null) ShowToolTips = EPControl.clsProperty.ToBool(objValue);
                        break;
                    case ID_SizeMode:
                        if (objValue != null) SizeMode = PropTabSizeMode.ToTabSizeMode(objValue);
                        break;
                    case ID_Font:
                        if (objValue != null)
                        {
                            EPControl.clsEPFont ef = EPControl.clsPropFont.ToEPFont(objValue);
                            ForeColor = ef.color;
                            Font = ef.font;
                        }
                        break;
                    case ID_ImageList:
                        // Applied only when the value is a performer whose Owner is an
                        // EPImageList. That list is deserialized first so its images exist; in any
                        // other case ImageList keeps its current value.
                        EPControl.clsPerformer perf = objValue as EPControl.clsPerformer;
                        if (perf != null)
                        {
                            EPStandardControls.EPImageList imgList = perf.Owner as EPStandardControls.EPImageList;
                            if (imgList != null)
                            {
                                imgList.OnDeserialize();
                                ImageList = imgList.GetImages();
                            }
                        }
                        break;
                    case ID_MultiLine:
                        if (objValue != null) Multiline = EPControl.clsProperty.ToBool(objValue);
                        break;
                    case ID_Padding:
                        if (objValue != null) Padding = EPControl.clsPropPoint.ToPoint(objValue);
                        break;
                    case ID_RightToLeft:
                        if (objValue != null) RightToLeft = EPControl.clsPropRightToLeft.ToRightToLeft(objValue);
                        break;
                    case ID_Menu: // Deserialize Menu
                        EPControl.clsMenuPerformer menuPerformer = null;
                        // The menu comes from the descriptor's performer, not from objValue. With
                        // no menu performer, ContextMenu is cleared.
                        EPControl.clsPropPerformer propMenuPerf = propDescs[ID_Menu].objProperty as EPControl.clsPropPerformer;
                        if (propMenuPerf != null)
                        {
                            menuPerformer = propMenuPerf.Performer as EPControl.clsMenuPerformer;
                        }
                        if (menuPerformer != null)
                        {
                            ContextMenu = (ContextMenu)menuPerformer.CreateMenus(EPControl.MenuType.ContextMenu2);
                        }
                        else
                        {
                            ContextMenu = null;
                        }
                        Refresh();
                        break;
                    case ID_TabPages: // Deserialize
                        // Pages are rebuilt only in edit mode, after loading, and when a value is
                        // present. Existing pages are matched to the edited list by page ID in
                        // three passes: remove missing pages, update or add, then reorder.
                        if (objValue != null && bLoaded && !EPControl.clsAppGlobals.RunMode)
                        {
                            TabPages tempPages = PropTabPages.ToTabPages(objValue);
                            int cnt = tempPages.Count;
                            // The property window is closed before the collection changes.
                            EPControl.clsAppGlobals.ClosePropertyWindow();
                            //delete extraneous
                            for (int i = 0; i < TabPages.Count; )
                            {
                                // i moves forward only when a page is kept, because RemoveAt
                                // shifts later pages down. For IDs [1,2,3] against edited [1,3]:
                                // page 1 is kept and i becomes 1, page 2 is removed, and index 1
                                // now holds page 3, which is kept.
                                int tempID = (TabPages[i] as EPTabPage).ID;
                                bool bTemp = false;
                                for (int k = 0; k < cnt; k++)
                                {
                                    if (tempPages[k].ID == tempID)
                                    {
                                        bTemp = true;
                                        break;
                                    }
                                }
                                if (bTemp)
                                {
                                    i++;
                                    continue;
                                }
                                try
                                {
                                    TabPages.RemoveAt(i);
                                }
                                catch { }
                            }
                            //copy from the serilized pages
                            for (int i = 0; i < cnt; i++)
                            {
                                // Every edited page is given this tab's ParentID before it is
                                // matched or added.
                                tempPages[i].ParentID = nParentID;
                                bool bTemp = false;
                                int id = tempPages[i].ID;
                                for (int k = 0; k < TabPages.Count; k++)
                                {
                                    if (id == (TabPages[k] as EPTabPage).ID)
                                    {
                                        // A page that already exists keeps its control object. Its
                                        // settings are copied from the edited page and re-applied,
                                        // and its ChildItemIndex is carried over.
                                        EPControl.clsAppGlobals.ClonePerformer(tempPages[i], TabPages[k] as EPControl.IPerformer);
                                        (TabPages[k] as EPControl.IPerformer).OnDeserialize();
                                        (TabPages[k] as EPControl.ISortedChildItem).ChildItemIndex = tempPages[i].ChildItemIndex;
                                        bTemp = true;
                                        break;
                                    }
                                }
                                //new ones
                                if (!bTemp)
                                {
                                    // A page with a new ID is added as it is. In edit mode, if the
                                    // host supplies SetControlDesigner, it is attached to the
                                    // page.
                                    TabPages.Add(tempPages[i]);
                                    if (!EPControl.clsAppGlobals.RunMode &&
                                        EPControl.clsAppGlobals.SetControlDesigner != null)
                                    {
                                        EPControl.clsAppGlobals.SetControlDesigner(this, tempPages[i]);
                                    }
                                }
                            }

                            //sort
                            if (cnt > 0)
                            {
                                // Reorders the first cnt pages by ChildItemIndex, ignoring
                                // negative indexes. For indexes [2,0,1]: at i=1 the 0 swaps with
                                // the 2, giving [0,2,1]; at i=2 the 1 swaps with the 2, giving
                                // [0,1,2]. The collection is rebuilt only if a swap happened.
                                bool bSort = false;
                                ArrayList tempList = new ArrayList();
                                tempList.Add(TabPages[0]);
                                for (int i = 1; i < cnt; i++)
                                {
                                    tempList.Add(TabPages[i]);
                                    for (int k = 0; k < i; k++)
                                    {
                                        if ((tempList[i] as EPControl.ISortedChildItem).ChildItemIndex >= 0 &&
                                            (tempList[k] as EPControl.ISortedChildItem).ChildItemIndex >= 0 &&
                                            (tempList[i] as EPControl.ISortedChildItem).ChildItemIndex < (tempList[k] as EPControl.ISortedChildItem).ChildItemIndex)
                                        {
                                            //swap
                                            object temp = tempList[k];
                                            tempList[k] = tempList[i];
                                            tempList[i] = temp;
                                            bSort = true;
                                        }
                                    }
                                }
                                if (bSort)
                                {
                                    TabPage[] sortedList = new TabPage[tempList.Count];
                                    tempList.CopyTo(sortedList);
                                    // Clearing and re-adding is how the new order reaches the
                                    // control.
                                    TabPages.Clear();
                                    TabPages.AddRange(sortedList);
                                }
                            }
                        }
                        // Runs even when no rebuild took place: in edit mode an empty tab gets the
                        // design overlay and a tab with pages loses it.
                        if (!EPControl.clsAppGlobals.RunMode)
                        {
                            if (TabPages.Count == 0)
                            {
                                createDesigner();
                            }
                            else
                            {
                                removeDesigner();
                            }
                        }
                        break;
                    case ID_TabOrder:
                        // Stored tab order maps to TabIndex; null leaves it unchanged.
                        if (objValue != null) TabIndex = EPControl.clsProperty.ToInt(objValue);
                        break;
                    case ID_TabStop:
                        if (objValue != null) TabStop = EPControl.clsProperty.ToBool(objValue);
                        break;
                    case ID_ZOrder:
                        // Read straight from the descriptor with no null check. Once loaded, the
                        // owning EPForm reorders its controls so the new value takes effect.
                        ZOrder = EPControl.clsProperty.ToInt(propDescs[ID_ZOrder].objProperty.getCoreValue());
                        if (bLoaded)
                        {
                            EPControl.EPForm form = FindForm() as EPControl.EPForm;
                            if (form != null && !form.IsDisposed) form.SetZOrders();
                        }
                        break;
                    case ID_Dock:
                        Dock = EPControl.PropDockStyle.ToDockStyle(objValue);
                        break;
                    default:
                        break;
                }
                // Any property handled without an exception marks the object dirty in edit mode;
                // an exception skips this and goes to NotifyException.
                if (!EPControl.clsAppGlobals.RunMode) bDirty = true;
            }
            catch (Exception ex)
            {
                EPControl.clsAppGlobals.NotifyException(this, ex);
            }
        }

		/// <summary>
		/// Gets property count
		/// </summary>
		public int Count
		{
			get
			{
                // Always 25, the number of property IDs.
                return PropertyCount;
			}
		}

		/// <summary>
		/// Gets the name of the property in a specified language.
		/// </summary>
		/// <param name="index">Index of the property.</param>
		/// <returns>String of the name.</returns>
		public string GetPropertyName(int index)
		{
			// The text comes from the localized property table, not from PROPNames.
			if (index >= 0 && index < PROPNames.Length)
				return EPControl.clsAppGlobals.objUIText.GetText(objUIProperty, (ushort)index);
			return "";
		}

		/// <summary>
		/// Gets the description of the property in a specified language.
		/// </summary>
		/// <param name="index">Index of the property.</param>
		/// <returns>String of the description.</returns>
		public string GetPropertyDesc(int index)
		{
			// Reads the localized property-description table; PROPDescs is used only for the range
			// check.
			if (index >= 0 && index < PROPDescs.Length)
				return EPControl.clsAppGlobals.objUIText.GetText(objUIPropertyDesc, (ushort)index);
			return "";
		}


		/// <summary>
		/// Gets a reference to a property type indentified by the index.
		/// </summary>
		/// <param name="index">The index of a property in the object.</param>
		/// <returns>Type of the property indentified by its index.</returns>
		public EPControl.clsPropertyDesc GetDescObject(int index)
		{
			// Returns the stored descriptor as it is, without the live refresh the indexer does.
			if (propDescs != null && index >= 0 && index < propDescs.Length)
			{
				return propDescs[index];
			}
			return null;
		}

		/// <summary>
		/// Gets or sets property changed.
		/// </summary>
		public bool Changed
		{
			get 
			{
				return bDirty;
			}
			set
			{
				// Ignored in run mode, so nothing marks the object dirty while it runs.
				if (!EPControl.clsAppGlobals.RunMode) bDirty = value;
			}
		}

		/// <summary>
		/// Sets the value of a property.
		/// </summary>
		/// <param name="index">Index of the property.</param>
		/// <param name="key">Additional key.</param>
		/// <param name="oValue">Value</param>
		public void setProperty(int index, object key, object oValue)
		{
            // Multi-valued properties store the value under key, and others ignore key.
            // OnPropertyChange runs only when the store reports success (b true). Indexes outside
            // the table are ignored.
            if (index < 0 || index >= propDescs.Length) return;
            bool b;
            if (propDescs[index].objProperty.IsMultipleValued())
            {
                b = propDescs[index].objProperty.setProperty(key, oValue);
            }
            else
            {
                b = propDescs[index].objProperty.setProperty(oValue);
            }
            if (b)
            {
                bool bReload = false;
                OnPropertyChange(index, oValue, ref bReload);
            }
		}

		/// <summary>
		/// Gets the value of a property.
		/// </summary>
		/// <param name="index">Index of the property.</param>
		/// <param name="key">Additional key.</param>
		/// <returns>The value of the property</returns>
		public object getProperty(int index, object key)
		{
			// Reads through the indexer, so geometry, counts and selection are refreshed from the
			// control first; an unknown index gives null.
			EPControl.clsPropertyDesc propDesc = this[index];
			if (propDesc != null)
			{
                if (propDesc.objProperty.IsMultipleValued())
                {
                    return propDesc.objProperty.getCoreValue(key);
                }
                else
                {
                    return propDesc.objProperty.getCoreValue();
                }
			}
			return null;
		}

		/// <summary>
		/// Serialize this object.
		/// </summary>
		/// <param name="info">Structure holding serialized data.</param>
		/// <param name="context">Context for serialization.</param>
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// All saving is done by clsPerformerSerializer working on this object.
			EPControl.clsPerformerSerializer perf = new EPControl.clsPerformerSerializer(this);
			perf.Save(info, context);
		}

		/// <summary>
		/// Constructor for deserialization.  
		/// </summary>
		/// <param name="info">Structure holding serialized data.</param>
		/// <param name="context">Context for serialization.</param>
		protected EPTab(SerializationInfo info, StreamingContext context)
		{
			// Init must run before Load so the descriptors and events exist to receive the loaded
			// values.
			Init();
			EPControl.clsPerformerSerializer perf = new EPControl.clsPerformerSerializer(this);
			perf.Load(info, context);
		}

		/// <summary>
		/// Fills the static name, method and text tables, in the order InitUIRes needs, and takes
		/// the default icon from FRMRES.
		/// </summary>
		static EPTab()
		{
			initPropertyNames();
			initMethodEventNames();
			InitUIRes();
			// The resource form is disposed by using once its picture has been taken into DefImg.
			using (FRMRES res = new FRMRES()) DefImg = res.picTab.Image;
		}

		/// <summary>
		/// Default constructor.
		/// </summary>
		public EPTab()
		{
			// Builds the descriptors and event slots; property values stay at their defaults until
			// setDefault or a load.
			Init();
		}

		/// <summary>
		/// Initializes this object.
		/// </summary>
		private void Init()
		{
			// Descriptors first, then events. initPropertyTypes reads ForeColor and Font, which
			// the base TabControl has already set up.
			initPropertyTypes();
			initEvents();
		}

		//UI resource management

		/// <summary>
		/// Initializes UI messages.
		/// </summary>
		static private void InitUIRes()
		{
			// The type table has two entries, name and description. Each table gets its own
			// starting number: 0, 100, 300, 600, 800, 1000 and 1200.
			objUIType = new EPControl.clsUIMessages(
				2, CatID, TYPENAME, 0, TYPENAME);
			objUIType.SetDefault(0, TYPENAME);
			objUIType.SetDefault(1, sDesc);


			// Property tables are sized by PropertyCount and filled from PROPNames and PROPDescs.
			objUIProperty = new EPControl.clsUIMessages(
				PropertyCount, CatID, TYPENAME, 100, "Properties");
			objUIPropertyDesc = new EPControl.clsUIMessages(
				PropertyCount, CatID, TYPENAME, 300, "Property descriptions");
			for (ushort i=0; i<PropertyCount; i++)
			{
				objUIProperty.SetDefault(i, PROPNames[i]);
				objUIPropertyDesc.SetDefault(i, PROPDescs[i]);
			}

            objUIEvent = new EPControl.clsUIMessages(
                eventCount, CatID, TYPENAME, 600, "Events");
            objUIEventDesc = new EPControl.clsUIMessages(
                eventCount, CatID, TYPENAME, 800, "Event descriptions");
            for (ushort i = 0; i < eventCount; i++)
            {
                objUIEvent.SetDefault(i, EventNames[i]);
                objUIEventDesc.SetDefault(i, EventDescs[i]);
            }

            // Method defaults come from objMethods, which must already exist.
            objUIMethod = new EPControl.clsUIMessages(
                MethodCount, CatID, TYPENAME, 1000, "Method");
            objUIMethodDesc = new EPControl.clsUIMessages(
                MethodCount, CatID, TYPENAME, 1200, "Method descriptions");
            for (ushort i = 0; i < MethodCount; i++)
            {
                objUIMethod.SetDefault(
                   i, objMethods[i].MethodName);
                objUIMethodDesc.SetDefault(
                    i, objMethods[i].MethodDesc);
            }
		}

		/// <summary>
		/// Gets an array of EPControl.IUIText.
		/// </summary>
		/// <returns></returns>
		public EPControl.IUIText[] GetUITexts()
		{
			// Fixed order: type, property names and descriptions, event names and descriptions,
			// method names and descriptions.
			EPControl.IUIText[] oRet = new EPControl.IUIText[7];
			oRet[0] = objUIType;
			oRet[1] = objUIProperty;
			oRet[2] = objUIPropertyDesc;
            oRet[3] = objUIEvent;
            oRet[4] = objUIEventDesc;
            oRet[5] = objUIMethod;
            oRet[6] = objUIMethodDesc;
			return oRet;
		}


		/// <summary>
		/// Called when an item in this object is resized.
		/// </summary>
		/// <param name="item"></param>
		public void OnResized(EPControl.IPerformer item)
		{}

		/// <summary>
		/// It indicates whether this object is a container or not.
		/// </summary>
		public bool IsContainer
		{
			get
			{
				// Always reports this object as a container.
				return true;
			}
		}

		/// <summary>
		/// It indicates whether items in this object can be moved or resized.
		/// True if the object doesn't permit moving its items.
		/// </summary>
		bool EPControl.IEPUIDesigner.CanDropInPerformer
		{
			get
			{
				// Always returns false.
				return false;
			}
		}

		/// <summary>
		/// Gets array of EPControl.IEPUIDesigner contained in this object.
		/// Null if the object is not a group or it does not define its items.
		/// </summary>
		/// <returns>Array of child objects.</returns>
        public System.Windows.Forms.Control[] SubItems
		{
			get
			{
				// Always null.
				return null;
			}
		}

		/// <summary>
		/// Called when an item in this object is moved.
		/// </summary>
		/// <param name="item"></param>
		public void OnMoved(EPControl.IPerformer item)
		{}

		/// <summary>
		/// Gets group ID.
		/// </summary>
		public int GroupID
		{
			get 
			{
				// Always 0.
				return 0;
			}
		}

		/// <summary>
		/// Called before it is deleted.
		/// </summary>
		public void BeforeDeleted()
		{
		}

		/// <summary>
		/// Called when an item is delete from this object.
		/// </summary>
		/// <param name="item"></param>
		public void OnItemDeleted(EPControl.IPerformer item)
		{
		}

		/// <summary>
		/// It indicates whether this object is groupable.
		/// </summary>
		public bool IsGroup
		{
			get
			{
				// Always false.
				return false;
			}
		}

		/// <summary>
		/// Called when a performer is added to this object.
		/// </summary>
		/// <param name="item">Added performer.</param>
		public void OnAddItem(EPControl.IPerformer item)
		{
		}

		/// <summary>
		/// Called when a property of an item is changed.
		/// </summary>
		/// <param name="item">Source performer contains the property.</param>
		/// <param name="Index">Index of the property.</param>
		/// <param name="v">Value changed to.</param>
		public void OnPropertyChanged(EPControl.IPerformer item, int Index, object v)
		{
		}

		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="obj"></param>
		public void AddControlDrawing(
			EPControl.clsDrawing obj)
		{}

		/// <summary>
		/// Not used.
		/// </summary>
		/// <param name="id"></param>
		public void DelControlDrawing(int id)
		{}

		/// <summary>
		/// Gets the current selected item.
		/// </summary>
		/// <returns>Current selected item.</returns>
		public EPControl.IEPUIDesigner CurrentItem
		{
			get
			{
				// Always null.
				return null;
			}
		}

		/// <summary>
		/// Called when the script has done loading all objects
		/// and associated events. Setup "OnXXXX" events here.
		/// </summary>
		public void OnLoadEvents()
		{
		}

		//Deserialization
		/// <summary>
		/// Called when data are deserialized to help decode.
		/// </summary>
		public void OnDeserializeFirst0()
		{
            // Calls OnDeserializeFirst0 on every IDeserialize2 control placed on any page, depth
            // first. The pages themselves are not called; only their contents are.
            TabControl.TabPageCollection tabs = TabPages;
            if (tabs != null)
            {
                for (int i = 0; i < tabs.Count; i++)
                {
                    for (int j = 0; j < tabs[i].Controls.Count; j++)
                    {
                        deserialize0(tabs[i].Controls[j]);
                    }
                }
            }
        }

		public void ResetDeserialize()
		{
			// Re-arms only OnDeserialize2; OnDeserialize keeps its own guard.
			bDeserialized = false;
		}

		/// <summary>
		/// Visits the control before its children, so a parent is prepared before what it contains.
		/// </summary>
		private void deserialize0(System.Windows.Forms.Control ctrl)
		{
			EPControl.IDeserialize2 ids = ctrl as EPControl.IDeserialize2;
			if (ids != null) ids.OnDeserializeFirst0();
			for (int i=0; i<ctrl.Controls.Count; i++)
			{
				this.deserialize0(ctrl.Controls[i]);
			}
		}

		/// <summary>
		/// Calls OnDeserialize2 on each IDeserialize2 control. Controls on a page that is not
		/// selected also get OnHostVisibleChange(false), and the flag is passed down to their
		/// children.
		/// </summary>
		private void deserialize2(System.Windows.Forms.Control ctrl, bool bVisible)
		{
			EPControl.IDeserialize2 ids = ctrl as EPControl.IDeserialize2;
			if (ids != null) ids.OnDeserialize2();
            if (!bVisible)
            {
                EPControl.IEPDesign epDesign = ctrl as EPControl.IEPDesign;
                if (epDesign != null) epDesign.OnHostVisibleChange(bVisible);
            }
			for (int i=0; i<ctrl.Controls.Count; i++)
			{
                deserialize2(ctrl.Controls[i], bVisible);
			}
		}

		bool bDeserialized = false;
		/// <summary>
		/// It is called only once at deserialization time.
		/// </summary>
		public void OnDeserialize2()
		{
			if (!bDeserialized)
			{
				bDeserialized = true;
                // The stored selection becomes 0 when it is out of range: 5 with three pages gives
                // 0, and so does -1.
                int selIdx = EPControl.clsProperty.ToInt(propDescs[ID_SelIndex].objProperty.getCoreValue());
                if (selIdx < 0 || selIdx >= TabPages.Count)
                {
                    selIdx = 0;
                }
                TabControl.TabPageCollection tabs = TabPages;
                if (tabs != null)
                {
                    for (int i = 0; i < tabs.Count; i++)
                    {
                        for (int j = 0; j < tabs[i].Controls.Count; j++)
                        {
                            // Only contents of the page that will be selected are treated as
                            // visible.
                            deserialize2(tabs[i].Controls[j], i == selIdx);
                        }
                    }
                }
                // Applied after the walk, and only if pages exist; this raises the usual selection
                // handling.
                if (TabPages.Count > 0) SelectedIndex = selIdx;
			}
		}

		/// <summary>
		/// Design overlay form; null whenever none is shown.
		/// </summary>
		EPControl.frmDesign designer = null;
		// The ancestors whose Move events the overlay follows, so they can be let go again.
		ArrayList movedParents = new ArrayList();
		/// <summary>
		/// Exposes the overlay, or null.
		/// </summary>
		public System.Windows.Forms.Control desiner
		{
			get {return designer;}
		}

		public void OnMoveSize()
		{
			if (designer != null)
			{
				// The overlay is placed in screen coordinates, so the control's position is
				// converted through its parent. Parent must be set while an overlay exists.
				Point pt = Parent.PointToScreen(new Point(Left, Top));
				designer.SetBounds(pt.X, pt.Y, Width, Height);
			}
		}

		public void OnChangeContainer()
		{
			if (designer != null)
			{
				// After the control moves to another container, the old ancestors are let go and
				// the new ones subscribed, so the overlay keeps following.
				foreach (Control p in movedParents) p.Move -= new EventHandler(ctrl_Move);
				movedParents.Clear();
				// Subscribes every ancestor up to the top, because a move at any level shifts the
				// control on screen.
				for (Control p = Parent; p != null; p = p.Parent)
				{
					p.Move += new EventHandler(ctrl_Move);
					movedParents.Add(p);
				}
				OnMoveSize();
			}
		}

		private void ctrl_Move(object sender, EventArgs e)
		{
			// Any ancestor move re-places the overlay.
			OnMoveSize();
		}

		public void OnHostVisibleChange(bool bVisible)
		{
			// A disposed overlay is left alone.
			if (designer != null && !designer.IsDisposed) designer.Visible = bVisible;
		}
        
        protected void removeDesigner()
        {
            // Errors from Close are ignored, and the reference and the ancestor Move
            // subscriptions are always dropped, so createDesigner can make a fresh overlay later.
            if (designer != null)
            {
                try { designer.Close(); }
                catch { }
                // Cleared even if Close threw, so later checks see no overlay.
                designer = null;
                foreach (Control p in movedParents) p.Move -= new EventHandler(ctrl_Move);
                movedParents.Clear();
            }
        }

		/// <summary>
		/// At design time, an empty tab is covered by a 30% opaque overlay form that receives mouse
		/// and key input for the designer. The handlers and ancestor Move subscriptions are added
		/// only when a new overlay is created. Later calls only show it and place it again.
		/// </summary>
		protected void createDesigner()
		{
			// The overlay's mouse and key input goes to the same event objects the control's own
			// overrides use, so design-time actions behave as if on the tab.
			if (designer == null)
			{
				designer = new EPControl.frmDesign();
				designer.SetOwner2(this);
				designer.MouseDown += new MouseEventHandler(eMouseDown.epMouseHandler);
				designer.MouseMove += new MouseEventHandler(eMouseMove.epMouseHandler);
				designer.MouseUp += new MouseEventHandler(eMouseUp.epMouseHandler);
				designer.KeyDown += new KeyEventHandler(eKeyDown.epKeyHandler);
				designer.KeyUp += new KeyEventHandler(eKeyUp.epKeyHandler);

				for (Control p = Parent; p != null; p = p.Parent)
				{
					p.Move += new EventHandler(ctrl_Move);
					movedParents.Add(p);
				}
			}
			// Opacity and Show are applied on every call, including when the overlay already
			// exists.
			designer.Opacity = 0.3;
			designer.Show();
			OnMoveSize();
		}

        //For IControlAttribute
		int zorder = 0;
        /// <summary>
        /// Plain storage; OnPropertyChange copies the descriptor value into it.
        /// </summary>
        public int ZOrder
        {
            get { return zorder; }
            set { zorder = value; }
        }
		

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Each override calls the base handler first and then passes the event to its matching
			// script event object.
			base.OnMouseDown (e);
			eMouseDown.epMouseHandler(this, e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			eMouseMove.epMouseHandler(this, e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			eMouseUp.epMouseHandler(this, e);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown (e);
			// After the general KeyDown event, the per-key event for this key code fires if one
			// exists. Its arguments hold the key, Alt, Control and Shift at parameters 0 to 3,
			// along with the original event args.
			eKeyDown.epKeyHandler(this, e);

            // Fire key event
            emKeyPress.epHandler(this, e);
            EPControl.IEvent ev = emKeyPress.GetKeyEventForFiring(e.KeyCode);
            if (ev != null)
            {
                EPControl.EPKeyEventArgs args = new EPControl.EPKeyEventArgs();
                args.setParameter(0, e.KeyCode);
                args.setParameter(1, e.Alt);
                args.setParameter(2, e.Control);
                args.setParameter(3, e.Shift);
                args.e = e;
                ev.getBaseEvent().FireEvent(this, args);
            }
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp (e);
			eKeyUp.epKeyHandler(this, e);
		}

		protected override void OnMouseEnter(System.EventArgs e)
		{
			base.OnMouseEnter(e);
			eMouseEnter.epHandler(this, e);
		}

		protected override void OnMouseLeave(System.EventArgs e)
		{
			base.OnMouseLeave(e);
			eMouseLeave.epHandler(this, e);
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			eMouseClick.epHandler(this, e);
		}

		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			// TabChange fires on every notification; the page events fire only when the index
			// really changed. For 0 to 2, page 0 gets FireSelectedEvent(false), then the index is
			// stored, then page 2 gets FireSelectedEvent(true).
			eIdxCahnge.epHandler(this, e);
            if (nCurrentSelectedIndex != SelectedIndex)
            {
                // The old index may point past the end after pages were removed; the deselect call
                // is then skipped.
                if (nCurrentSelectedIndex >= 0 && nCurrentSelectedIndex < TabPages.Count)
                {
                    (TabPages[nCurrentSelectedIndex] as EPTabPage).FireSelectedEvent(false);
                }
                nCurrentSelectedIndex = SelectedIndex;
                // Stored directly, not through setProperty, so OnPropertyChange does not set
                // SelectedIndex again.
                propDescs[ID_SelIndex].objProperty.setProperty(nCurrentSelectedIndex);
                if (nCurrentSelectedIndex >= 0)
                {
                    (TabPages[nCurrentSelectedIndex] as EPTabPage).FireSelectedEvent(true);
                }
                Changed = true;
            }
		}

		#region ISortedChildParent Members

		/// <summary>
		/// Adds the given controls as tab pages.
		/// </summary>
		/// <param name="a">Tab pages to add.</param>
		public void AddChildControls(System.Windows.Forms.Control[] a)
		{
			// A null array is ignored. Every element is cast to TabPage first, so a non-page
			// throws InvalidCastException before any page is added.
			if (a != null)
			{
				TabPage[] pages = new TabPage[a.Length];
				for (int i = 0; i < a.Length; i++)
				{
					pages[i] = (TabPage)a[i];
				}
				TabPages.AddRange(pages);
			}
		}

		#endregion
		/// <summary>
		/// Returns the library file name as a fixed string.
		/// </summary>
		public String DistributionFiles () { return "EPStandardControls.dll"; }
		public ImageList GetImageList()
		{
			// Returns whatever ImageList the ImageList property last applied, or null.
			return this.ImageList;
		}
	}
}
