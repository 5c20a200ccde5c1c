/*
 * Wraps a TabSizeMode value as a serializable, cloneable property object kept in oValue. The
 * constructors, setProperty and the serialization constructor all pass values through
 * ToTabSizeMode, which checks them against the list in PropTabSizeModeDesc and falls back to
 * Normal. The value is serialized as an int under the key "d".
 */
using System;
using System.Windows.Forms;
using EPControl;

namespace EPTab {
	[Serializable]
	public class PropTabSizeMode : clsProperty,System.Runtime.Serialization.ISerializable,
		ICloneable {
		

		//************************************************************
		public PropTabSizeMode() {
			oValue = TabSizeMode.Normal;
		}

		//************************************************************
		public PropTabSizeMode(object p) {
			oValue = ToTabSizeMode(p);
		}

		//************************************************************
		// ICloneable member
		object ICloneable.Clone() {
			return this.Clone2();
		}
		
		//************************************************************
		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) {
			// Normalizing first guarantees the stored int is Normal, FillToRight or Fixed.
			int iVal = (int)ToTabSizeMode(oValue);
			info.AddValue("d", iVal);
		}

		//************************************************************
		protected PropTabSizeMode(System.Runtime.Serialization.SerializationInfo info, 
			System.Runtime.Serialization.StreamingContext context) {
			int iVal = info.GetInt32("d");
			// An integer read back that matches no listed mode becomes Normal.
			oValue = ToTabSizeMode(iVal);
		}

		//************************************************************
		public static TabSizeMode ToTabSizeMode(object p) {
			// Null, an object of another type, or an unlisted value all give Normal, since
			// IsValidValue rejects the last two.
			if(p==null) return TabSizeMode.Normal;
			if(PropTabSizeModeDesc.IsValidValue(p)) return (TabSizeMode)p;
			return TabSizeMode.Normal;
		}

		//************************************************************
		// set
		public override bool setProperty(object oVal) {
			// An invalid value leaves the current mode in place and returns false.
			if (PropTabSizeModeDesc.IsValidValue(oVal)) {
				oValue = ToTabSizeMode(oVal);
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
			// The text is the name paired with the value in the descriptor's list.
			return PropTabSizeModeDesc.ToString(oValue);
		}

	}//class

}//namespace
