/*
 * Describes the tab page collection property, which the property editor edits in a dialog rather
 * than in place. showSelectionDialog gives dlgTabPages a clone of the current pages and, on OK,
 * writes the edited result into the PropTabPages object created by clsInit.
 */
using System;
using System.Windows.Forms;
using EPControl;

namespace EPTab {
	public class PropTabPagesDesc : clsPropertyDesc,ICloneable {

		//************************************************************
		protected override void clsInit() {
			objProperty = new PropTabPages();
		}

		public PropTabPagesDesc() {
		}

		public PropTabPagesDesc(int idx, bool common, object sample) : base(idx, common, sample) {
		}

		//************************************************************
		object ICloneable.Clone() {
			return this.Clone2();
		}

		//************************************************************
		public static bool IsValidValue(object v) {
			if( v!=null && v is TabPages) return true;
			return false;
		}

		//************************************************************
		public override bool showSelectionDialog(Form frmOwner, ref object retValue) {
			TabPages cur = PropTabPages.ToTabPages(objProperty.getCoreValue());
			// Editing a clone means a cancelled dialog leaves the stored pages unchanged.
			cur = (TabPages)(cur.Clone());
			// A missing owner is filled from the property's owner before the dialog loads the
			// pages.
			if(cur.Owner==null) cur.Owner = objProperty.owner;

			using(dlgTabPages frm = new dlgTabPages()) {
				frm.LoadData(cur);
				if(frm.ShowDialog(frmOwner)==DialogResult.OK) {
					cur = frm.objRet;
					// The pages are handed on, so they leave the dialog before it is disposed.
					foreach(EPTabPage p in cur.Pages) p.Parent = null;
					retValue = cur;
					// The result goes both to retValue for the caller and straight into the
					// property object.
					objProperty.setProperty(retValue);
					return true;
				}
			}
			return false;
		}

		public override bool allowInPlaceEditing() {
			return false;	// OwnerDraw処理による、サイズ確認プロセス実施するとき指定。
		}

		/*
		  Dlgboxで実行するCollection用Editboxの場合は、

		  public override bool useSelectionDialog() {
		  をtrueにする。
		*/
		public override bool useSelectionDialog() {
			return true;
		}

	}//class
}//namespace
