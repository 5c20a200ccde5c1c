/*
 * Defines TabPages, a holder for an array of EPTabPage objects and their owning IPerformer, and
 * PropTabPages, the property object storing one TabPages in oValue. TabPages.Clone copies each
 * page through clsAppGlobals.ClonePerformer but keeps the same Owner. PropTabPages accepts only
 * TabPages instances, using an empty holder for null or other types when constructed, and
 * serializes the holder under "c" after the base class data.
 */
using System;
using System.Windows.Forms;
using EPControl;
using system = System;

namespace EPTab {
	[Serializable]
	public class TabPages: system.Runtime.Serialization.ISerializable,ICloneable {
		/// <summary>
		/// Null means no pages; Count and ToString treat it as zero.
		/// </summary>
		public EPTabPage[] Pages=null;
		public IPerformer Owner=null;

		public TabPages() {
		}

		public override string ToString() {
			if(Pages == null) return "TabPages:0";
			return "TabPages:" + Pages.Length.ToString();
		}

		public int Count {
			get {
				if(Pages!=null) return Pages.Length;
				return 0;
			}
		}

		/// <summary>
		/// Reads Pages directly, so Pages must be set and index must lie between 0 and Count minus
		/// 1.
		/// </summary>
		public EPTabPage this[int index] {
			get {
				return this.Pages[index];
			}
		}

		/// <summary>
		/// Nothing is written here and the protected constructor reads nothing, so a deserialized
		/// TabPages has null Pages and Owner.
		/// </summary>
		public void GetObjectData(system.Runtime.Serialization.SerializationInfo info, 
			system.Runtime.Serialization.StreamingContext context) {
		}

		protected TabPages(system.Runtime.Serialization.SerializationInfo info, 
			system.Runtime.Serialization.StreamingContext context) {
		}

		//*****************************************************************
		public object Clone() {
			// An empty source leaves ret.Pages null, not a zero-length array.
			TabPages ret = new TabPages();
			int i,size = this.Count;
			if(size>0) {
				ret.Pages = new EPTabPage[size];
				for(i=0;i<size;i++) {
					// The clone is cast with as, so a clone that is not an EPTabPage leaves null
					// in that slot.
					ret.Pages[i] = clsAppGlobals.ClonePerformer(this.Pages[i]) as EPTabPage;
				}
			}
			// Owner is shared by reference, not cloned.
			ret.Owner = this.Owner;
			return ret;
		}

	}//class

	//********************************************
	[Serializable]
	public class PropTabPages : clsProperty, system.Runtime.Serialization.ISerializable,ICloneable {
	
		
		//************************************************************
		public static TabPages ToTabPages(object p) {
			// A TabPages argument is returned as the same instance, not a copy.
			if(p==null) return new TabPages();
			if(p is TabPages) return (TabPages) p;
			return new TabPages();
		}
		//************************************************************
		public PropTabPages() {
			oValue = new TabPages();
		}
		//************************************************************
		public PropTabPages(object p) {
			oValue = ToTabPages(p);
		}
		//************************************************************
		public override bool setProperty(object oVal) {
			if (PropTabPagesDesc.IsValidValue(oVal)) {
				// The object itself is stored, so the caller and this property share one TabPages.
				oValue = oVal;
				return true;
			}
			return false;
		}

		//************************************************************
		// シリアライズ独自処理
		public override void GetObjectData(system.Runtime.Serialization.SerializationInfo info, 
			system.Runtime.Serialization.StreamingContext context) {
			// The base class writes its data into the same SerializationInfo; the protected
			// constructor reads "c" after the base constructor has read its part.
			base.GetObjectData(info, context);
			TabPages s = ToTabPages(oValue);
			// シリアライズ独自処理
			info.AddValue("c", s, typeof(TabPages));
		}

		//************************************************************
		// デシリアライズ独自処理
		protected PropTabPages(system.Runtime.Serialization.SerializationInfo info, 
			system.Runtime.Serialization.StreamingContext context) : base(info, context) {
			// デシリアライズ独自処理
			oValue = info.GetValue("c", typeof(TabPages));
		}

		//************************************************************
		public object Clone() {
			return this.Clone2();
		}

		public override string ToString() {
			// A value that is not a TabPages shows as "TabPages:0".
			TabPages v = ToTabPages(this.oValue);
			return v.ToString();
		}

		public override string ToDispString() {
			return this.ToString();
		}

	}//class
}//namespace
