/*
 * Describes the TabSizeMode property for the property editor. A static list of three name and
 * value pairs drives validation, value-to-name conversion and the index of the current choice.
 * clsInit creates the PropTabSizeMode object the descriptor reads through getCoreValue in
 * SelectIndex and ToDispString.
 */
using System;
using System.Windows.Forms;
using EPControl;

namespace EPTab {
	public class PropTabSizeModeDesc : clsPropertyDesc,ICloneable {

		object ICloneable.Clone() {
			return this.Clone2();
		}
		// select list.
		static stPropertySelection[] selects = new stPropertySelection[3];
		
		/// <summary>
		/// Fills the list before any static member runs; the order Normal, FillToRight, Fixed gives
		/// the indexes 0, 1 and 2 used by SelectIndex.
		/// </summary>
		static PropTabSizeModeDesc() {
			selects[0].sName = "Normal";
			selects[0].Value = TabSizeMode.Normal;
			selects[1].sName = "FillToRight";
			selects[1].Value = TabSizeMode.FillToRight;
			selects[2].sName = "Fixed";
			selects[2].Value = TabSizeMode.Fixed;
		}

		//************************************************************
		// ValueからTextを返す。
		public static string ToString(object v) {
			// An unmatched value gives an empty string; a failed cast returns the exception
			// message rather than throwing.
			string ret = "";
			try {
				TabSizeMode valu = (TabSizeMode)v;
				for(int i=0;i<selects.Length;++i)if(valu==((TabSizeMode)selects[i].Value)){ret = selects[i].sName;break;}
			} catch(System.Exception e) { ret = e.Message; }
			return ret;
		}

		//************************************************************
		protected override void clsInit() {
			objProperty = new PropTabSizeMode();	// オブジェクト.
		}
		public PropTabSizeModeDesc() {}
		public PropTabSizeModeDesc(int idx, bool common, object sample) : base(idx, common, sample) {}
		//************************************************************
		public static bool IsValidValue(object x) {
			// A cast that fails for a value of another type is caught, leaving bRet false.
			if(x==null) return false;
			bool bRet=false;
			try {
				TabSizeMode rx = (TabSizeMode)x;
				for(int i=0;i<selects.Length;++i)if(((TabSizeMode)selects[i].Value) == rx){bRet = true;break;}
			} catch {
			}
			return bRet;
		}
		//************************************************************
		// SelectIndex() 値から選択番号へ変換.
		public override int SelectIndex() {
			// Example: a current value of Fixed returns 2.
			TabSizeMode v = PropTabSizeMode.ToTabSizeMode(objProperty.getCoreValue());
			for(int i=0;i<selects.Length;++i)if(((TabSizeMode)selects[i].Value) == v) return i;
			return -1;
		}
		//************************************************************
		// 選択リストを取得.stPropertySelectionの配列を返す。
		public override stPropertySelection[] GetSelectionList() {
			// Every caller gets the same static array.
			return selects;
		}
		//************************************************************

		public override bool allowInPlaceEditing() {
			return false;	// OwnerDraw処理による、サイズ確認プロセス実施するとき指定。
		}
		//************************************************************
		public override string ToDispString() {
			// Uses the value held by the property object from clsInit.
			return ToString(this.objProperty.getCoreValue());
		}
	}
}
