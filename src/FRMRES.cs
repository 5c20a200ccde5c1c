/*
 * A form that holds two small picture boxes whose images are loaded from the form's embedded
 * resources by a ResourceManager in InitializeComponent. The boxes are internal so other code in
 * the assembly can read their images, and Dispose releases the designer container before the base
 * form.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EPControl;

namespace EPTab {
	/// <summary>
	/// Summary description for FRMRES.
	/// </summary>
	public class FRMRES : Form {
		/// <summary>
		/// Image comes from the resource entry "picTab.Image" and is stretched to 18 by 15.
		/// </summary>
		internal System.Windows.Forms.PictureBox picTab;
		internal System.Windows.Forms.PictureBox picTabPage;
		private System.ComponentModel.Container components = null;

		public FRMRES() {
			//
			// Windows Form の設計サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FRMRES));
			this.picTab = new System.Windows.Forms.PictureBox();
			this.picTabPage = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// picTab
			// 
			this.picTab.Image = ((System.Drawing.Image)(resources.GetObject("picTab.Image")));
			this.picTab.Location = new System.Drawing.Point(48, 32);
			this.picTab.Name = "picTab";
			this.picTab.Size = new System.Drawing.Size(18, 15);
			this.picTab.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picTab.TabIndex = 0;
			this.picTab.TabStop = false;
			// 
			// picTabPage
			// 
			this.picTabPage.Image = ((System.Drawing.Image)(resources.GetObject("picTabPage.Image")));
			this.picTabPage.Location = new System.Drawing.Point(48, 72);
			this.picTabPage.Name = "picTabPage";
			this.picTabPage.Size = new System.Drawing.Size(18, 15);
			this.picTabPage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picTabPage.TabIndex = 1;
			this.picTabPage.TabStop = false;
			// 
			// FRMRES
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.picTabPage,
																		  this.picTab});
			this.Name = "FRMRES";
			this.Text = "FRMRES";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
