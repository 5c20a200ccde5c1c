/*
 * Wraps a TabAppearance value as a serializable, cloneable property object kept in oValue. Each
 * path that stores a value (the constructors, setProperty and the serialization constructor) runs
 * it through ToTabAppearance, which checks it against the selection list in PropTabAppearanceDesc
 * and falls back to Normal. Serialization writes the value as an int under the key "d".
 */
using System;
using System.Windows.Forms;
using EPControl;

namespace EPTab {
	[Serializable]
	public class PropTabAppearance : clsProperty,System.Runtime.Serialization.ISerializable,
		ICloneable {
		
		//************************************************************
		public PropTabAppearance() {
			oValue = TabAppearance.Normal;
		}

		//************************************************************
		public PropTabAppearance(object p) {
			oValue = ToTabAppearance(p);
		}

		//************************************************************
		// ICloneable member
		object ICloneable.Clone() {
			return this.Clone2();
		}
		
		//************************************************************
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) {
			// oValue is first normalized, so the int written is always one of the three listed
			// appearances.
			int iVal = (int)ToTabAppearance(oValue);
			info.AddValue("d", iVal);
		}

		//************************************************************
		protected PropTabAppearance(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) {
			int iVal = info.GetInt32("d");
			// The boxed int passes the enum cast in IsValidValue; a stored integer outside the
			// list comes back as Normal.
			oValue = ToTabAppearance(iVal);
		}

		//************************************************************
		public static TabAppearance ToTabAppearance(object p) {
			// An object that cannot be cast to TabAppearance, or a value not in the list, also
			// yields Normal because IsValidValue returns false for both.
			if(p==null) return TabAppearance.Normal;
			if(PropTabAppearanceDesc.IsValidValue(p)) return (TabAppearance)p;
			return TabAppearance.Normal;
		}

		//************************************************************
		// set
		public override bool setProperty(object oVal) {
			// Unlike the constructor, an invalid value is rejected and the current value kept;
			// false tells the caller nothing changed.
			if (PropTabAppearanceDesc.IsValidValue(oVal)) {
				oValue = ToTabAppearance(oVal);
				return true;
			}
			return false;
		}
		//************************************************************
		// get
		public override object getCoreValue() {
			return oValue;
		}
		//************************************************************
		public override string ToString() {
			return ToDispString();
		}
		//************************************************************
		public override string ToDispString() {
			// The display text is the name paired with the value in the descriptor's list.
			return PropTabAppearanceDesc.ToString(oValue);
		}

	}//class

}//namespace
