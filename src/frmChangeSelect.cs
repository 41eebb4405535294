/*
 * Modal dialog that offers seven output types in a fixed order: BITMAP, EMF, GIF, JPEG, PNG, TIFF,
 * WMF. OK only closes the form. The Closed handler then copies the selected index into the static
 * frmiconverter.m_ImageType, so any way of closing reports the index the list shows at that
 * moment.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace iConverter
{
	/// <summary>
	/// 変換時に出力ﾌｧｲﾙ形式を選択するﾀﾞｲｱﾛｸﾞです。
	/// </summary>
	public class frmChangeSelect : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ComboBox cmbImageType;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button btnOK;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;

		public frmChangeSelect()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.cmbImageType = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(64, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "ﾌｧｲﾙ形式";
			// 
			// cmbImageType
			// 
			this.cmbImageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbImageType.Items.AddRange(new object[] {
															  "BITMAP",
															  "EMF",
															  "GIF",
															  "JPEG",
															  "PNG",
															  "TIFF",
															  "WMF"});
			this.cmbImageType.Location = new System.Drawing.Point(76, 8);
			this.cmbImageType.Name = "cmbImageType";
			this.cmbImageType.Size = new System.Drawing.Size(88, 20);
			this.cmbImageType.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(48, 40);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// frmChangeSelect
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(172, 72);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.btnOK,
																		  this.cmbImageType,
																		  this.label1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmChangeSelect";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "出力ﾌｧｲﾙの選択";
			this.Closed += new System.EventHandler(this.frmChangeSelect_Closed);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// btnOK_Click ｲﾍﾞﾝﾄ
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// 閉じるときに表示中のｲﾒｰｼﾞﾀｲﾌﾟを返す
		/// </summary>
		private void frmChangeSelect_Closed(object sender, System.EventArgs e)
		{
			// Runs after every close, so the caller can read m_ImageType as soon as ShowDialog
			// returns.
			frmiconverter.m_ImageType = cmbImageType.SelectedIndex;
		}
	}
}
