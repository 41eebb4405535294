/*
 * Converts image files between seven formats and sizes, taking files dropped on the form or passed
 * on the command line, with the form doubling as its settings window. Each file goes through
 * image_converter, which checks the extension with get_image_type, builds the output path with
 * CreateNewFile, asks about clashes in file_check, loads and resizes the image and saves it in the
 * format chosen in cmbImageType. The combo's index is the shared format code: 0 BITMAP through 6
 * WMF, used for both extension and encoder. EMF and WMF output is written byte by byte by
 * SaveMetafile. Settings are read from iconverter.ini in the Load handler and written back by
 * set_ini_file on OK and after each output-type prompt.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Text;
using System.IO;
using System.Drawing.Drawing2D;
using System.Diagnostics;
using System.Runtime.InteropServices;
using BrowseFolder;
using IniFile;

namespace iConverter
{
	/// <summary>
	/// Form1 の概要の説明です。
	/// </summary>
	public class frmiconverter : System.Windows.Forms.Form
	{
		/// <summary>
		/// Read by SetChangeSelect after the frmChangeSelect dialog closes and copied into
		/// cmbImageType, so it uses the same 0 to 6 format codes; nothing in this file writes it.
		/// </summary>
		public static int m_ImageType;	//変換前のｲﾒｰｼﾞﾀｲﾌﾟ
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuDownload;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem mnuAbout;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.ComboBox cmbImageType;
		private System.Windows.Forms.CheckBox chbEndMessage;
		private System.Windows.Forms.CheckBox chbChangeSelect;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown nudJpegQuality;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rbtnOutput1;
		private System.Windows.Forms.RadioButton rbtnOutput2;
		private System.Windows.Forms.TextBox tbxOutputFolder;
		private System.Windows.Forms.Button btnSelectOutput;
		private System.Windows.Forms.CheckBox chbFormTopMost;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// The three size modes are stored in the ini as Size/Type 0 (keep size), 1 (percent) and 2
		/// (pixels).
		/// </summary>
		private System.Windows.Forms.RadioButton rbtnImageSize3;
		private System.Windows.Forms.RadioButton rbtnImageSize2;
		private System.Windows.Forms.RadioButton rbtnImageSize1;
		/// <summary>
		/// PX1/PY1 hold percentages for mode 1 and PX2/PY2 pixel sizes for mode 2; all four accept
		/// 1 to 99999999.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudImageSizePY2;
		private System.Windows.Forms.NumericUpDown nudImageSizePX2;
		private System.Windows.Forms.NumericUpDown nudImageSizePY1;
		private System.Windows.Forms.NumericUpDown nudImageSizePX1;
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		/// <summary>
		/// Settings are not loaded here but in frmiconverter_Load, after the controls exist.
		/// </summary>
		public frmiconverter()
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
			// Only the Dispose() path releases the designer components; the finalizer path skips
			// managed objects.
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmiconverter));
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuExit = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuDownload = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mnuAbout = new System.Windows.Forms.MenuItem();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.nudJpegQuality = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.cmbImageType = new System.Windows.Forms.ComboBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.chbFormTopMost = new System.Windows.Forms.CheckBox();
			this.chbChangeSelect = new System.Windows.Forms.CheckBox();
			this.chbEndMessage = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.btnSelectOutput = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.tbxOutputFolder = new System.Windows.Forms.TextBox();
			this.rbtnOutput2 = new System.Windows.Forms.RadioButton();
			this.rbtnOutput1 = new System.Windows.Forms.RadioButton();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.nudImageSizePY2 = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.nudImageSizePX2 = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.nudImageSizePY1 = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.rbtnImageSize3 = new System.Windows.Forms.RadioButton();
			this.rbtnImageSize2 = new System.Windows.Forms.RadioButton();
			this.rbtnImageSize1 = new System.Windows.Forms.RadioButton();
			this.nudImageSizePX1 = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudJpegQuality)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudImageSizePY2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudImageSizePX2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudImageSizePY1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudImageSizePX1)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuFile,
																					this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuExit});
			this.mnuFile.Text = "ファイル(&F)";
			// 
			// mnuExit
			// 
			this.mnuExit.Index = 0;
			this.mnuExit.Text = "終了(&X)";
			this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 1;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuDownload,
																					this.menuItem5,
																					this.mnuAbout});
			this.mnuHelp.Text = "ﾍﾙﾌﾟ(&H)";
			// 
			// mnuDownload
			// 
			this.mnuDownload.Index = 0;
			this.mnuDownload.Text = "最新版のﾀﾞｳﾝﾛｰﾄﾞ(&D)";
			this.mnuDownload.Click += new System.EventHandler(this.mnuDownload_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "-";
			// 
			// mnuAbout
			// 
			this.mnuAbout.Index = 2;
			this.mnuAbout.Text = "ﾊﾞｰｼﾞｮﾝ情報(&A)";
			this.mnuAbout.Click += new System.EventHandler(this.mnuAbout_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.nudJpegQuality,
																					this.label3,
																					this.label1,
																					this.cmbImageType});
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(188, 80);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "出力ﾌｧｲﾙの設定";
			// 
			// nudJpegQuality
			// 
			this.nudJpegQuality.Location = new System.Drawing.Point(92, 44);
			this.nudJpegQuality.Minimum = new System.Decimal(new int[] {
																		   5,
																		   0,
																		   0,
																		   0});
			this.nudJpegQuality.Name = "nudJpegQuality";
			this.nudJpegQuality.Size = new System.Drawing.Size(88, 19);
			this.nudJpegQuality.TabIndex = 6;
			this.nudJpegQuality.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudJpegQuality.Value = new System.Decimal(new int[] {
																		 80,
																		 0,
																		 0,
																		 0});
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(8, 48);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(80, 12);
			this.label3.TabIndex = 5;
			this.label3.Text = "Jpeg圧縮率(%)";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 24);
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
			this.cmbImageType.Location = new System.Drawing.Point(92, 20);
			this.cmbImageType.Name = "cmbImageType";
			this.cmbImageType.Size = new System.Drawing.Size(88, 20);
			this.cmbImageType.TabIndex = 1;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.chbFormTopMost,
																					this.chbChangeSelect,
																					this.chbEndMessage});
			this.groupBox2.Location = new System.Drawing.Point(208, 104);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(284, 64);
			this.groupBox2.TabIndex = 5;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "その他の設定";
			// 
			// chbFormTopMost
			// 
			this.chbFormTopMost.Location = new System.Drawing.Point(180, 36);
			this.chbFormTopMost.Name = "chbFormTopMost";
			this.chbFormTopMost.Size = new System.Drawing.Size(156, 16);
			this.chbFormTopMost.TabIndex = 2;
			this.chbFormTopMost.Text = "常に手前に表示する";
			this.chbFormTopMost.Visible = false;
			this.chbFormTopMost.CheckedChanged += new System.EventHandler(this.chbFormTopMost_CheckedChanged);
			// 
			// chbChangeSelect
			// 
			this.chbChangeSelect.Location = new System.Drawing.Point(8, 36);
			this.chbChangeSelect.Name = "chbChangeSelect";
			this.chbChangeSelect.Size = new System.Drawing.Size(176, 20);
			this.chbChangeSelect.TabIndex = 1;
			this.chbChangeSelect.Text = "変換時、出力ﾌｧｲﾙを選択する";
			// 
			// chbEndMessage
			// 
			this.chbEndMessage.Location = new System.Drawing.Point(8, 16);
			this.chbEndMessage.Name = "chbEndMessage";
			this.chbEndMessage.Size = new System.Drawing.Size(192, 20);
			this.chbEndMessage.TabIndex = 0;
			this.chbEndMessage.Text = "変換終了後、ﾒｯｾｰｼﾞを表示する";
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(162, 280);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(262, 280);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "ｷｬﾝｾﾙ";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.btnSelectOutput,
																					this.label4,
																					this.tbxOutputFolder,
																					this.rbtnOutput2,
																					this.rbtnOutput1});
			this.groupBox3.Location = new System.Drawing.Point(208, 8);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(284, 80);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "出力先";
			// 
			// btnSelectOutput
			// 
			this.btnSelectOutput.Location = new System.Drawing.Point(236, 52);
			this.btnSelectOutput.Name = "btnSelectOutput";
			this.btnSelectOutput.Size = new System.Drawing.Size(40, 20);
			this.btnSelectOutput.TabIndex = 4;
			this.btnSelectOutput.Text = "選択";
			this.btnSelectOutput.Click += new System.EventHandler(this.btnSelectOutput_Click);
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(60, 16);
			this.label4.TabIndex = 3;
			this.label4.Text = "出力ﾌｫﾙﾀﾞ";
			// 
			// tbxOutputFolder
			// 
			this.tbxOutputFolder.Location = new System.Drawing.Point(72, 52);
			this.tbxOutputFolder.Name = "tbxOutputFolder";
			this.tbxOutputFolder.Size = new System.Drawing.Size(164, 19);
			this.tbxOutputFolder.TabIndex = 2;
			this.tbxOutputFolder.Text = "";
			// 
			// rbtnOutput2
			// 
			this.rbtnOutput2.Location = new System.Drawing.Point(8, 32);
			this.rbtnOutput2.Name = "rbtnOutput2";
			this.rbtnOutput2.Size = new System.Drawing.Size(128, 16);
			this.rbtnOutput2.TabIndex = 1;
			this.rbtnOutput2.Text = "出力先を指定する";
			// 
			// rbtnOutput1
			// 
			this.rbtnOutput1.Location = new System.Drawing.Point(8, 16);
			this.rbtnOutput1.Name = "rbtnOutput1";
			this.rbtnOutput1.Size = new System.Drawing.Size(128, 16);
			this.rbtnOutput1.TabIndex = 0;
			this.rbtnOutput1.Text = "同じ場所に出力する";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.nudImageSizePY2,
																					this.label6,
																					this.nudImageSizePX2,
																					this.label7,
																					this.nudImageSizePY1,
																					this.label5,
																					this.rbtnImageSize3,
																					this.rbtnImageSize2,
																					this.rbtnImageSize1,
																					this.nudImageSizePX1,
																					this.label2});
			this.groupBox4.Location = new System.Drawing.Point(8, 104);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(188, 164);
			this.groupBox4.TabIndex = 3;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "画像の大きさ";
			// 
			// nudImageSizePY2
			// 
			this.nudImageSizePY2.Location = new System.Drawing.Point(108, 136);
			this.nudImageSizePY2.Maximum = new System.Decimal(new int[] {
																			99999999,
																			0,
																			0,
																			0});
			this.nudImageSizePY2.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.nudImageSizePY2.Name = "nudImageSizePY2";
			this.nudImageSizePY2.Size = new System.Drawing.Size(72, 19);
			this.nudImageSizePY2.TabIndex = 15;
			this.nudImageSizePY2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudImageSizePY2.Value = new System.Decimal(new int[] {
																		  100,
																		  0,
																		  0,
																		  0});
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(24, 140);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(84, 16);
			this.label6.TabIndex = 14;
			this.label6.Text = "縦方向(ﾋﾟｸｾﾙ)";
			// 
			// nudImageSizePX2
			// 
			this.nudImageSizePX2.Location = new System.Drawing.Point(108, 116);
			this.nudImageSizePX2.Maximum = new System.Decimal(new int[] {
																			99999999,
																			0,
																			0,
																			0});
			this.nudImageSizePX2.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.nudImageSizePX2.Name = "nudImageSizePX2";
			this.nudImageSizePX2.Size = new System.Drawing.Size(72, 19);
			this.nudImageSizePX2.TabIndex = 13;
			this.nudImageSizePX2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudImageSizePX2.Value = new System.Decimal(new int[] {
																		  100,
																		  0,
																		  0,
																		  0});
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(24, 120);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(84, 16);
			this.label7.TabIndex = 12;
			this.label7.Text = "横方向(ﾋﾟｸｾﾙ)";
			// 
			// nudImageSizePY1
			// 
			this.nudImageSizePY1.Location = new System.Drawing.Point(108, 76);
			this.nudImageSizePY1.Maximum = new System.Decimal(new int[] {
																			99999999,
																			0,
																			0,
																			0});
			this.nudImageSizePY1.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.nudImageSizePY1.Name = "nudImageSizePY1";
			this.nudImageSizePY1.Size = new System.Drawing.Size(72, 19);
			this.nudImageSizePY1.TabIndex = 11;
			this.nudImageSizePY1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudImageSizePY1.Value = new System.Decimal(new int[] {
																		  100,
																		  0,
																		  0,
																		  0});
			// 
			// label5
			// 
			this.label5.Location = new System.Drawing.Point(24, 80);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(56, 16);
			this.label5.TabIndex = 10;
			this.label5.Text = "縦方向(%)";
			// 
			// rbtnImageSize3
			// 
			this.rbtnImageSize3.Location = new System.Drawing.Point(8, 100);
			this.rbtnImageSize3.Name = "rbtnImageSize3";
			this.rbtnImageSize3.Size = new System.Drawing.Size(116, 16);
			this.rbtnImageSize3.TabIndex = 3;
			this.rbtnImageSize3.Text = "大きさを指定する";
			// 
			// rbtnImageSize2
			// 
			this.rbtnImageSize2.Location = new System.Drawing.Point(8, 40);
			this.rbtnImageSize2.Name = "rbtnImageSize2";
			this.rbtnImageSize2.Size = new System.Drawing.Size(104, 16);
			this.rbtnImageSize2.TabIndex = 2;
			this.rbtnImageSize2.Text = "倍率を指定する";
			// 
			// rbtnImageSize1
			// 
			this.rbtnImageSize1.Location = new System.Drawing.Point(8, 20);
			this.rbtnImageSize1.Name = "rbtnImageSize1";
			this.rbtnImageSize1.Size = new System.Drawing.Size(116, 20);
			this.rbtnImageSize1.TabIndex = 1;
			this.rbtnImageSize1.Text = "大きさを変更しない";
			// 
			// nudImageSizePX1
			// 
			this.nudImageSizePX1.Location = new System.Drawing.Point(108, 56);
			this.nudImageSizePX1.Maximum = new System.Decimal(new int[] {
																			99999999,
																			0,
																			0,
																			0});
			this.nudImageSizePX1.Minimum = new System.Decimal(new int[] {
																			1,
																			0,
																			0,
																			0});
			this.nudImageSizePX1.Name = "nudImageSizePX1";
			this.nudImageSizePX1.Size = new System.Drawing.Size(72, 19);
			this.nudImageSizePX1.TabIndex = 6;
			this.nudImageSizePX1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudImageSizePX1.Value = new System.Decimal(new int[] {
																		  100,
																		  0,
																		  0,
																		  0});
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(24, 60);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(56, 16);
			this.label2.TabIndex = 5;
			this.label2.Text = "横方向(%)";
			// 
			// frmiconverter
			// 
			this.AllowDrop = true;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
			this.ClientSize = new System.Drawing.Size(498, 311);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox4,
																		  this.groupBox3,
																		  this.btnCancel,
																		  this.btnOK,
																		  this.groupBox2,
																		  this.groupBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu;
			this.Name = "frmiconverter";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "i-converter";
			this.Load += new System.EventHandler(this.frmiconverter_Load);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.frmiconverter_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.frmiconverter_DragEnter);
			this.groupBox1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudJpegQuality)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.nudImageSizePY2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudImageSizePX2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudImageSizePY1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudImageSizePX1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// When file arguments are given, the Load handler converts them and closes the form,
			// so this call returns without user interaction.
			Application.Run(new frmiconverter());
		}

		/// <summary>
		/// Form_Load ｲﾍﾞﾝﾄ
		/// </summary>
		private void frmiconverter_Load(object sender, System.EventArgs e)
		{
			int tmp,i;
			string[] strArgs;

			// Same file path as set_ini_file, so settings round-trip; each Read call falls back to
			// its third argument when the key is missing.
			IniFile.clsIniFile cls_if = new clsIniFile(Path.Combine(Application.StartupPath, "iconverter.ini"));

			//ｲﾒｰｼﾞﾀｲﾌﾟ
			cmbImageType.SelectedIndex = cls_if.ReadInt("Image","Type",0);
			//Jpegの圧縮率
			nudJpegQuality.Value = cls_if.ReadInt("Image","JpegQuality",80);
			//大きさ 倍率指定
			nudImageSizePX1.Value = cls_if.ReadInt("Size","px1",100);
			nudImageSizePY1.Value = cls_if.ReadInt("Size","py1",100);
			//大きさ ﾋﾟｸｾﾙ数指定
			nudImageSizePX2.Value = cls_if.ReadInt("Size","px2",100);
			nudImageSizePY2.Value = cls_if.ReadInt("Size","py2",100);
			//大きさ ﾀｲﾌﾟ
			tmp=cls_if.ReadInt("Size","Type",0);
			// Mirrors the encoding in set_ini_file; any value other than 1 or 2, including 0,
			// means keep the original size.
			switch(tmp)
			{
				case 1:
					rbtnImageSize2.Checked = true;
					break;
				case 2:
					rbtnImageSize3.Checked = true;
					break;
				default:
					rbtnImageSize1.Checked = true;
					break;
			}
			//出力先
			tmp=cls_if.ReadInt("Output","Type",0);
			// 0 writes next to the source file; any other value uses tbxOutputFolder.
			if(tmp==0)
			{
				rbtnOutput1.Checked=true;
			}
			else
			{
				rbtnOutput2.Checked=true;
			}
			//出力先ﾌｫﾙﾀﾞ
			tbxOutputFolder.Text=cls_if.ReadString("Output","Folder","");
			//終了message
			tmp=cls_if.ReadInt("setting","EndMessage",1);
			// End message and output-type prompt default to on when the key is missing; TopMost
			// defaults to off.
			if(tmp==0){chbEndMessage.Checked=false;}else{chbEndMessage.Checked=true;}
			//変換時、出力先を選択する 
			tmp=cls_if.ReadInt("setting","ChangeSelect",1);
			if(tmp==0){chbChangeSelect.Checked=false;}else{chbChangeSelect.Checked=true;}

			//常に手前に表示する
			tmp=cls_if.ReadInt("setting","TopMost",0);
			// Checking the box raises chbFormTopMost_CheckedChanged, so TopMost follows the saved
			// value even though the box is hidden.
			if(tmp==0){chbFormTopMost.Checked=false;}else{chbFormTopMost.Checked=true;}

			//ﾄﾞﾗｯｸﾞ&ﾄﾞﾛｯﾌﾟで起動
			strArgs=System.Environment.GetCommandLineArgs();
			// Element 0 is the program itself, so a length above 1 means at least one file path
			// was passed.
			if(strArgs.Length>1)
			{
				this.Show();
				
				//出力先を選択する
				this.SetChangeSelect(strArgs[1]);

				// Only the first file triggered the output-type prompt; its choice applies to
				// every file in the loop.
				for (i=1;i<=strArgs.GetUpperBound(0);i++)
				{	
					//画像を変換する
					image_converter(strArgs[i]);
				}
				// Mono hands the menu to the window after Load returns, which fails once Load has closed it.
				this.Menu=null;
				// Closing from Load ends Application.Run, so a command-line run exits right after
				// converting.
				this.Close();
			}
		}

		/// <summary>
		/// mnuExit_Click ｲﾍﾞﾝﾄ
		/// </summary>
		private void mnuExit_Click(object sender, System.EventArgs e)
		{
			// Closes without set_ini_file, so unsaved changes on the form are lost; only OK
			// persists them.
			this.Close();
		}

		/// <summary>
		/// mnuDownload_Click ｲﾍﾞﾝﾄ
		/// </summary>
		private void mnuDownload_Click(object sender, System.EventArgs e)
		{
			// Mono on Unix hands an address to the desktop's opener only through xdg-open.
			if(Environment.OSVersion.Platform==PlatformID.Unix)
				Process.Start("xdg-open","http://downloads.example/index.html");
			else
				Process.Start("http://downloads.example/index.html");
		}

		/// <summary>
		/// mnuAbout_Click ｲﾍﾞﾝﾄ
		/// </summary>
		private void mnuAbout_Click(object sender, System.EventArgs e)
		{
			frmAboutBox frm = new frmAboutBox();
			frm.ShowDialog();
			// A form shown with ShowDialog is not disposed on close, so it is disposed explicitly.
			frm.Dispose();
		}

		/// <summary>
		/// iniﾌｧｲﾙに情報を書き込む
		/// </summary>
		public void set_ini_file()
		{// 書込み

			// Every value is written as text; the Load handler reads the numeric ones back with
			// ReadInt.
			IniFile.clsIniFile cls_if = new clsIniFile(Path.Combine(Application.StartupPath, "iconverter.ini"));

			//ｲﾒｰｼﾞﾀｲﾌﾟ
			cls_if.WriteString("Image","Type",cmbImageType.SelectedIndex.ToString());
			//Jpegの圧縮率
			cls_if.WriteString("Image","JpegQuality",nudJpegQuality.Value.ToString());
			//大きさ 倍率指定
			cls_if.WriteString("Size","px1",nudImageSizePX1.Value.ToString());
			cls_if.WriteString("Size","py1",nudImageSizePY1.Value.ToString());
			//大きさ ﾋﾟｸｾﾙ数指定
			cls_if.WriteString("Size","px2",nudImageSizePX2.Value.ToString());
			cls_if.WriteString("Size","py2",nudImageSizePY2.Value.ToString());
			//大きさ ﾀｲﾌﾟ
			string tmp;
			// Anything that is not mode 0 or 1 is stored as 2, matching the Load handler's switch.
			if(rbtnImageSize1.Checked==true){tmp="0";}
			else if(rbtnImageSize2.Checked==true){tmp="1";}
			else{tmp="2";}
			cls_if.WriteString("Size","Type",tmp);
			//出力先
			if(rbtnOutput1.Checked==true){tmp="0";}
			else{tmp="1";}
			cls_if.WriteString("Output","Type",tmp);
			//出力先ﾌｫﾙﾀﾞ
			cls_if.WriteString("Output","Folder",tbxOutputFolder.Text);
			//終了message
			if(chbEndMessage.Checked==true){tmp="1";}else{tmp="0";}
			cls_if.WriteString("setting","EndMessage",tmp);
			//変換時、出力先を選択する 
			if(chbChangeSelect.Checked==true){tmp="1";}else{tmp="0";}
			cls_if.WriteString("setting","ChangeSelect",tmp);
			//常に手前に表示する
			if(chbFormTopMost.Checked==true){tmp="1";}else{tmp="0";}
			cls_if.WriteString("setting","TopMost",tmp);
		}

		/// <summary>
		/// btnOK_Click ｲﾍﾞﾝﾄ
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Saving comes before Close so the settings reach the ini before the form goes away.
			set_ini_file();
			this.Close();
		}

		/// <summary>
		/// btnCancel_Click ｲﾍﾞﾝﾄ
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			// Same as the Exit menu: settings are not written.
			this.Close();
		}

		/// <summary>
		/// DragEnter ｲﾍﾞﾝﾄ
		/// </summary>
		private void frmiconverter_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only file lists are accepted; for any other data Effect is left unchanged and the
			// drop is not offered.
			if( e.Data.GetDataPresent( DataFormats.FileDrop ) )
			{
				e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
			}
		}

		/// <summary>
		/// DragDrop ｲﾍﾞﾝﾄ
		/// </summary>
		private void frmiconverter_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			int i;
			string[] list;
			// The as cast yields null if the data is not a string array, and the handler then does
			// nothing.
			list = e.Data.GetData( DataFormats.FileDrop ) as String[];
			if( list == null )
				return;
			i=0;
			foreach( string filename in list )
			{
				// i counts processed files so only the first one shows the output-type prompt.
				if(i==0)
				{
					//出力先を選択する
					this.SetChangeSelect(filename);
				}

				//画像を変換する
				image_converter(filename);
				i++;
			}
		}

		/// <summary>
		/// 画像ﾀｲﾌﾟを取得する
		/// </summary>
		private int get_image_type(string filename)
		{
			// Returns the format code in cmbImageType order, or -1 for an unknown extension.
			int ret_val=-1;
			string ext;
			ext=Path.GetExtension(filename);
			// The extension includes its dot, so an empty or lone "." returns -1 before the
			// comparisons index past it.
			if(ext.Length<2){return ret_val;}
	
			//BMP
			if(String.Compare(ext,1,"bmp",0,3,true) == 0){ret_val=0;}else
			if(String.Compare(ext,1,"dib",0,3,true) == 0){ret_val=0;}else
			if(String.Compare(ext,1,"rle",0,3,true) == 0){ret_val=0;}else
			//EMF
			if(String.Compare(ext,1,"emf",0,3,true) == 0){ret_val=1;}else
			//GIF
			if(String.Compare(ext,1,"gif",0,3,true) == 0){ret_val=2;}else
			//JPEG
			if(String.Compare(ext,1,"jpg",0,3,true) == 0){ret_val=3;}else
			if(String.Compare(ext,1,"jpeg",0,4,true) == 0){ret_val=3;}else
			if(String.Compare(ext,1,"jpe",0,3,true) == 0){ret_val=3;}else
			if(String.Compare(ext,1,"jfif",0,4,true) == 0){ret_val=3;}else
			//PNG
			if(String.Compare(ext,1,"png",0,3,true) == 0){ret_val=4;}else
			//TIFF
			if(String.Compare(ext,1,"tiff",0,4,true) == 0){ret_val=5;}else
			if(String.Compare(ext,1,"tif",0,3,true) == 0){ret_val=5;}else
			//WMF
			if(String.Compare(ext,1,"wmf",0,3,true) == 0){ret_val=6;}
			// Each test compares at most three or four characters after the dot, ignoring case, so
			// ".JPG" and ".jpgx" both give 3, while ".jp" matches nothing.
			return ret_val;
		}

		/// <summary>
		/// 変換前後のﾌｧｲﾙ名をﾁｪｯｸする
		/// </summary>
		private int file_check(string filename_new,string filename)
		{
			// Returns 1 when the file must be skipped and 0 when conversion may go on.
			DialogResult dr;
			// Full paths catch relative and absolute forms of the same file, such as converting
			// a.png to PNG in place; the comparison is case-sensitive.
			if(Path.GetFullPath(filename_new)==Path.GetFullPath(filename))
			{
				MessageBox.Show("変換前後のﾌｧｲﾙ名が同じです", "i-converter",
				MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return(1);
			}
			// An existing target is kept unless the user answers Yes; Save then overwrites it.
			if(System.IO.File.Exists(filename_new) == true)
			{
				dr = MessageBox.Show(Path.GetFullPath(filename_new) + "を上書きしましすか?", "i-converter",
						MessageBoxButtons.YesNo,MessageBoxIcon.Warning);
				if(dr==DialogResult.Yes)return(0);
				return(1);
			}
			return(0);
		}

		/// <summary>
		/// 新規ﾌｧｲﾙ名を作る
		/// </summary>
		private string CreateNewFile(string filename_base,int type)
		{
			// An empty string is the failure signal that image_converter checks for.
			string strNewFile="";
			string strNewPath;
			
			if(rbtnOutput1.Checked==true)
			{
				strNewPath=filename_base;
			}
			else
			{
				// Checked per file, so a missing folder gives one warning for each dropped file.
				if(System.IO.Directory.Exists(tbxOutputFolder.Text) == false)
				{
					MessageBox.Show("出力ﾌｫﾙﾀﾞがありません", "i-converter",
						MessageBoxButtons.OK,MessageBoxIcon.Warning);
					return("");
				}
				// Only the source's file name is kept; for example in/photo.jpg with folder out
				// and type 4 becomes out/photo.png.
				strNewPath=Path.Combine(tbxOutputFolder.Text, Path.GetFileName(filename_base)); 
			}

			// A type outside 0 to 6 leaves strNewFile empty, which the caller treats as failure.
			switch(type)
			{
				case 0:	//BITMAP
					strNewFile = Path.ChangeExtension(strNewPath, ".bmp");
					break;
				case 1:	//EMF
					strNewFile = Path.ChangeExtension(strNewPath, ".emf");
					break;
				case 2:	//GIF
					strNewFile = Path.ChangeExtension(strNewPath, ".gif");
					break;
				case 3:	//JPEG
					strNewFile = Path.ChangeExtension(strNewPath, ".jpeg");
					break;
				case 4:	//PNG
					strNewFile = Path.ChangeExtension(strNewPath, ".png");
					break;
				case 5:	//TIFF
					strNewFile = Path.ChangeExtension(strNewPath, ".tiff");
					break;
				case 6:	//WMF
					strNewFile = Path.ChangeExtension(strNewPath, ".wmf");
					break;
			}

			return(strNewFile);
		}
	
		/// <summary>
		/// 画像を変換する
		/// </summary>
		private int image_converter(string filename)
		{
			// Returns 0 on success and 1 when the file was skipped; the callers ignore the value.
			string filename_converted="";
			int w,h;

			// Only the extension is checked here. Content that is not a valid image is caught where
			// the Bitmap constructor runs.
			if(get_image_type(filename)==-1)
			{
				MessageBox.Show(Path.GetFileName(filename) +"は対応していないﾌｧｲﾙ形式です", "i-converter",
					MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return(1);
			}
			
			//変換後のﾌｧｲﾙ名を取得する
			filename_converted = CreateNewFile(filename,cmbImageType.SelectedIndex); 
			// CreateNewFile has already shown any warning, so this returns quietly.
			if(filename_converted=="")
			{
				return(1);
			}

			//変換後のﾌｧｲﾙ名と変換前のﾌｧｲﾙ名のﾁｪｯｸを行う
			if(file_check(filename_converted,filename)==1)
			{
				return(1);
			}

			//画像を作る
			Bitmap Image1;
			try
			{
				// Any exception from loading is reported as an unreadable image and the file is
				// skipped.
				Image1 = new Bitmap(filename);
			}
			catch(Exception)
			{
				MessageBox.Show(Path.GetFileName(filename) +"は画像として読み込めません", "i-converter",
					MessageBoxButtons.OK,MessageBoxIcon.Warning);
				return(1);
			}

			if(rbtnImageSize1.Checked==true)
			{
				w=Image1.Width;
				h=Image1.Height;
			}
			else if(rbtnImageSize2.Checked==true)
			{
				// Percentage mode scales each axis on its own and truncates toward zero. Example:
				// a 1023x767 image at 50% and 50% gives 511x383. A side never drops below 1 pixel.
				w=Math.Max(1,(int)(Image1.Width*(double)nudImageSizePX1.Value/100));
				h=Math.Max(1,(int)(Image1.Height*(double)nudImageSizePY1.Value/100));
			}
			else
			{
				// Pixel mode sets both sides directly and does not keep the aspect ratio.
				w=(int)nudImageSizePX2.Value;
				h=(int)nudImageSizePY2.Value;
			}

			//画像の大きさを変える
			Bitmap Image2 = new Bitmap(Image1,w,h);

			//変換結果をｷｬﾝﾊﾞｽに描く
			Graphics gra = Graphics.FromImage(Image2);

			//ｲﾒｰｼﾞを滑らかに拡大縮小するｺｰﾄﾞ
			gra.InterpolationMode=System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

			// Redraws the whole source scaled into w by h with bicubic interpolation over the
			// bitmap created from Image1.
			gra.DrawImage(Image1, 0,0,w,h);
			gra.Dispose();
			// Releasing Image1 here frees the source file, which a Bitmap loaded from a path keeps
			// open until disposed.
			Image1.Dispose();

			//画像をﾌｧｲﾙに保存
			switch(cmbImageType.SelectedIndex)
			{
				case 0:	//BITMAP
					Image2.Save(filename_converted,ImageFormat.Bmp);
					break;
				case 1:	//EMF
					SaveMetafile(Image2,filename_converted,false);
					break;
				case 2:	//GIF
					Image2.Save(filename_converted,ImageFormat.Gif);
					break;
				case 3:	//JPEG
					ImageCodecInfo ici = GetEncoderInfo("image/jpeg");
					System.Drawing.Imaging.EncoderParameter ep;
					System.Drawing.Imaging.Encoder enc = System.Drawing.Imaging.Encoder.Quality;
					EncoderParameters eps = new EncoderParameters(1);
					// The quality parameter is passed as a long, taken from the 5 to 100 range of
					// nudJpegQuality.
					ep = new EncoderParameter(enc, (long)nudJpegQuality.Value);
					eps.Param[0] = ep;
					Image2.Save(filename_converted,ici,eps);
					break;
				case 4:	//PNG
					Image2.Save(filename_converted,ImageFormat.Png);
					break;
				case 5:	//TIFF
					Image2.Save(filename_converted,ImageFormat.Tiff);
					break;
				case 6:	//WMF
					SaveMetafile(Image2,filename_converted,true);
					break;
			}
			// Released after saving, whichever branch ran.
			Image2.Dispose();

			if(chbEndMessage.Checked==true)
			{
				MessageBox.Show(Path.GetFileName(filename_converted) +"の作成が終わりました",
					"i-converter",MessageBoxButtons.OK,MessageBoxIcon.Information);
			}
			return(0);
		}

		/// <summary>
		/// MIMEﾀｲﾌﾟに合うｴﾝｺｰﾀﾞを取得
		/// </summary>
		private static ImageCodecInfo GetEncoderInfo(string mimeType) 
		{
			// Linear scan of the installed GDI+ encoders by exact, case-sensitive MIME match; null
			// if none matches.
			int j; 
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders(); 

			for (j = 0; j < encoders.Length; j++)
			{ 
				if (encoders[j].MimeType == mimeType) 
					return encoders[j]; 
			}
			return null; 
		}

		/// <summary>
		/// EMF/WMF のｴﾝｺｰﾀﾞはないので、画像を1枚の24bit DIB として描くﾒﾀﾌｧｲﾙを書く
		/// </summary>
		private static void SaveMetafile(Bitmap image, string filename, bool wmf)
		{
			// Rows of a 24-bit DIB are padded to 4 bytes: w=5 needs 15 bytes, and (15+3)/4*4 gives
			// 18.
			int w=image.Width, h=image.Height, stride=(w*3+3)/4*4;

			//BITMAPINFOHEADER と、下の行から並べた画素
			byte[] dib = new byte[40+stride*h];
			BinaryWriter bw = new BinaryWriter(new MemoryStream(dib));
			// Header fields in order: size 40, width, positive height (rows bottom-up), 1 plane,
			// 24 bits, no compression, pixel byte count; the rest stay zero from the new array.
			bw.Write(40); bw.Write(w); bw.Write(h); bw.Write((short)1); bw.Write((short)24); bw.Write(0); bw.Write(stride*h);
			// Locking as 24bpp makes GDI+ supply three bytes per pixel whatever the source format.
			BitmapData bd = image.LockBits(new Rectangle(0,0,w,h), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
			for(int y=0; y<h; y++)
			{
				// Bitmap row h-1-y goes to DIB row y to flip top-down into bottom-up order;
				// bd.Stride is used because the locked buffer's row length may differ from stride,
				// and padding bytes stay zero.
				Marshal.Copy(new IntPtr(bd.Scan0.ToInt64()+(long)bd.Stride*(h-1-y)), dib, 40+stride*y, w*3);
			}
			image.UnlockBits(bd);

			// File.Create replaces any existing file, which file_check has already confirmed.
			bw = new BinaryWriter(File.Create(filename));
			if(wmf)
			{
				//Placeable ﾍｯﾀﾞ (1ｲﾝﾁ=96単位) と META_HEADER
				short[] placeable = {unchecked((short)0xCDD7), unchecked((short)0x9AC6), 0, 0, 0, (short)w, (short)h, 96, 0, 0};
				// The checksum is the XOR of the ten header words before it.
				short sum=0;
				foreach(short s in placeable){bw.Write(s); sum^=s;}
				bw.Write(sum);
				// Record size in 16-bit words: 28 bytes of STRETCHDIB fields plus the DIB.
				int size=(28+dib.Length)/2;
				// File size in words covers the 9-word header, the two 5-word records, STRETCHDIB
				// and the 3-word EOF, excluding the placeable header; for 1x1, 44 DIB bytes give
				// size 36 and 58 words.
				bw.Write((short)1); bw.Write((short)9); bw.Write((short)0x300); bw.Write(9+5+5+size+3); bw.Write((short)0); bw.Write(size); bw.Write((short)0);
				//META_SETWINDOWORG, META_SETWINDOWEXT (引数は y, x の順)
				bw.Write(5); bw.Write((short)0x20B); bw.Write((short)0); bw.Write((short)0);
				bw.Write(5); bw.Write((short)0x20C); bw.Write((short)h); bw.Write((short)w);
				//META_STRETCHDIB: SRCCOPY, DIB_RGB_COLORS, 元と先の高さ・幅・y・x
				bw.Write(size); bw.Write((short)0xF43); bw.Write(0xCC0020); bw.Write((short)0);
				bw.Write((short)h); bw.Write((short)w); bw.Write(0);
				bw.Write((short)h); bw.Write((short)w); bw.Write(0);
				bw.Write(dib);
				//META_EOF
				bw.Write(3); bw.Write((short)0);
			}
			else
			{
				//EMR_HEADER: 1ｲﾝﾁ=96ﾋﾟｸｾﾙの参照ﾃﾞﾊﾞｲｽ (480ﾋﾟｸｾﾙ=127mm)、枠は 0.01mm 単位
				bw.Write(1); bw.Write(88);
				// Bounds are inclusive device pixels, hence w-1 and h-1.
				bw.Write(0); bw.Write(0); bw.Write(w-1); bw.Write(h-1);
				// Frame in 0.01 mm at 96 pixels per inch: w=97 gives 96*2540/96 = 2540, one inch.
				bw.Write(0); bw.Write(0); bw.Write((w-1)*2540/96); bw.Write((h-1)*2540/96);
				// Total bytes are 88 header plus 80 fixed STRETCHDIBITS bytes plus the DIB plus 20
				// for EOF, in 3 records.
				bw.Write(0x464D4520); bw.Write(0x10000); bw.Write(88+80+dib.Length+20); bw.Write(3);
				bw.Write((short)1); bw.Write((short)0); bw.Write(0); bw.Write(0); bw.Write(0);
				// 480 pixels per 127 mm on both axes makes the reference device 96 DPI, matching
				// the frame arithmetic.
				bw.Write(480); bw.Write(480); bw.Write(127); bw.Write(127);
				//EMR_STRETCHDIBITS: 範囲、先のx・y、元のx・y・幅・高さ、DIB の位置と長さ、DIB_RGB_COLORS, SRCCOPY、先の幅・高さ
				bw.Write(0x51); bw.Write(80+dib.Length);
				bw.Write(0); bw.Write(0); bw.Write(w-1); bw.Write(h-1);
				bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(0); bw.Write(w); bw.Write(h);
				// Within the record, the BITMAPINFOHEADER starts at byte 80 and is 40 long, so the
				// pixels start at 120.
				bw.Write(80); bw.Write(40); bw.Write(120); bw.Write(dib.Length-40);
				bw.Write(0); bw.Write(0xCC0020); bw.Write(w); bw.Write(h);
				bw.Write(dib);
				//EMR_EOF
				bw.Write(14); bw.Write(20); bw.Write(0); bw.Write(16); bw.Write(20);
			}
			// Closing flushes the writer and releases the output file.
			bw.Close();
		}

		/// <summary>
		/// 変換時、出力ﾌｧｲﾙを選択する
		/// </summary>
		private void SetChangeSelect(string filename)
		{
			// With the option off, the current format is used as is and nothing is written.
			if(chbChangeSelect.Checked==false){return;}

			frmChangeSelect frm = new frmChangeSelect();

			//今のｲﾒｰｼﾞﾀｲﾌﾟを渡しておく
			frm.cmbImageType.SelectedIndex=this.cmbImageType.SelectedIndex;
	
			frm.ShowDialog();
			frm.Dispose();

			this.cmbImageType.SelectedIndex=m_ImageType;
			// Saving at once keeps the new format in the ini even if the form is later closed
			// without OK.
			set_ini_file();
		}

		/// <summary>
		/// 出力ﾌｫﾙﾀﾞを指定する
		/// </summary>
		private void btnSelectOutput_Click(object sender, System.EventArgs e)
		{
			// The shell allocator is needed to free the item list that SHBrowseForFolder returns.
			IMalloc pMalloc = clsBrowseFolder.GetMalloc();
			clsBrowseFolder.BROWSEINFO info;	//フォルダー選択ダイアログ

			//インスタンス化と初期化を同時に行います
			info = new clsBrowseFolder.BROWSEINFO();

			info.hwndOwner = this.Handle;
			info.lpszTitle = "出力先を指定して下さい";
			info.ulFlags = 0;
			info.lParam = 0;

			// A zero result means the user cancelled, and the text box is left unchanged.
			IntPtr id = clsBrowseFolder.SHBrowseForFolder(ref info);
			if ( id != IntPtr.Zero ) 
			{
				// The 260-character buffer matches the path limit (MAX_PATH) that SHGetPathFromIDList
				// writes into.
				StringBuilder builder = new StringBuilder(260);
				//builderには、フォルダの名前がフルパスで返ってきます。
				clsBrowseFolder.SHGetPathFromIDList(id,builder);
				this.tbxOutputFolder.Text=builder.ToString();
				pMalloc.Free(id);
				// Picking a folder also switches output to folder mode so the choice takes effect.
				this.rbtnOutput2.Checked=true;
			}

		}

		/// <summary>
		/// 常に手前に表示する
		/// </summary>
		private void chbFormTopMost_CheckedChanged(object sender, System.EventArgs e)
		{
			// Keeps the form's TopMost in step with the checkbox, including when the Load handler
			// restores it.
			this.TopMost = chbFormTopMost.Checked;
		}

	}
}
