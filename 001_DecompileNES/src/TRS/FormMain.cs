/*
 * Collects the settings for turning a mapper-0 NES ROM into a DoJa i-appli package, and runs the
 * whole build when the execute button is pressed. On Load, settings come from Config.Instance;
 * ReadFormData writes them back before a build and on closing, where Config.Instance.Save persists
 * them. A build checks the form and loads the ROM, then has a Translator write ./src/NES.java. It
 * runs javac, preverify and jar as child processes, writes a .jam descriptor and download.html
 * under ./bin, copies the results, can upload them by FTP, and shows a result dialog. The current
 * directory is set to the application folder, and briefly to ./tmp, so every relative path
 * resolves against the startup path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FCC;
using System.IO;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace TRS {
	/// <summary>
	/// TRSのメインフォーム。
	/// </summary>
	public class FormMain : System.Windows.Forms.Form {
		/// <summary>
		/// Container that owns non-control components such as the tooltip; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Label lblNesFile;
		private Label lblOutputFolder;
		private TextBox txtNesFile;
		private TextBox txtOutputFolder;
		private TextBox txtExecuteCountFile;
		private TextBox txtJumpInCountFile;
		private Button btnNESFile;
		private Button btnOutputFolder;
		private Button btnExecuteCountFile;
		private Button btnJumpInCountFile;
		private CheckBox chkExecuteCountFile;
		private CheckBox chkJumpInCountFile;
		private Button btnExecute;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private OpenFileDialog openFileDialogNes;
		private OpenFileDialog openFileDialogExecuteCount;
		private OpenFileDialog openFileDialogJumpInCountFile;
		private GroupBox groupBox3;
		private CheckBox chkOptimFlgReg;
		private Label label4;
		private NumericUpDown numCodeGenPercent;
		private CheckBox chkWriteLog;
		private Label lbliAppName;
		private TextBox txtiAppName;
		private FolderBrowserDialog folderBrowserDialogOutput;
		private GroupBox groupBox;
		private Label lblDoJaFolder;
		private Label lblJavaSDK;
		private TextBox txtJavaSDK;
		private TextBox txtDoJaFolder;
		private Button btnJavaSDK;
		private Button btnDoJa;
		private GroupBox groupBox5;
		private RadioButton rbScreenH;
		private RadioButton rbScreenV;
		private GroupBox groupBox6;
		private RadioButton rbIconManual;
		private RadioButton rbIconAuto;
		private Label lblIconSmallFileName;
		private Label lblIconBigFileName;
		private Button btnIconSmall;
		private Button btnIconBig;
		private TextBox txtIconSmallFileName;
		private TextBox txtIconBigFileName;
		private FolderBrowserDialog folderBrowserDialogDoJa;
		private FolderBrowserDialog folderBrowserDialogJavaSDK;
		private OpenFileDialog openFileDialogIcon;
		private RadioButton rbIconNon;
		private TextBox txtUserId;
		private GroupBox groupBox4;
		private Button btnFTPUpload;
		private CheckBox chkFTPUpload;
		private CheckBox chkScreen2X;
		private RadioButton rbScreenNum;
		private Label label3;
		private NumericUpDown numScreenHeight;
		private NumericUpDown numScreenWidth;
		private ToolTip toolTip;
		private Label lblJarFileName;
		private TextBox txtJarFileName;
		private CheckBox chkDoJaFOMA;
		private LinkLabel lblUserId;
		private RadioButton rbScreen256x240;
		
		/// <summary>
		/// 指定されたコンポーネントを解放します。
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Components are released only on an explicit Dispose call, not on the finalizer path.
			if(disposing) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナで生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
			this.lblNesFile = new System.Windows.Forms.Label();
			this.lblOutputFolder = new System.Windows.Forms.Label();
			this.txtNesFile = new System.Windows.Forms.TextBox();
			this.txtOutputFolder = new System.Windows.Forms.TextBox();
			this.txtExecuteCountFile = new System.Windows.Forms.TextBox();
			this.txtJumpInCountFile = new System.Windows.Forms.TextBox();
			this.btnNESFile = new System.Windows.Forms.Button();
			this.btnOutputFolder = new System.Windows.Forms.Button();
			this.btnExecuteCountFile = new System.Windows.Forms.Button();
			this.btnJumpInCountFile = new System.Windows.Forms.Button();
			this.chkExecuteCountFile = new System.Windows.Forms.CheckBox();
			this.chkJumpInCountFile = new System.Windows.Forms.CheckBox();
			this.btnExecute = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.lblJarFileName = new System.Windows.Forms.Label();
			this.txtJarFileName = new System.Windows.Forms.TextBox();
			this.lbliAppName = new System.Windows.Forms.Label();
			this.txtiAppName = new System.Windows.Forms.TextBox();
			this.openFileDialogNes = new System.Windows.Forms.OpenFileDialog();
			this.openFileDialogExecuteCount = new System.Windows.Forms.OpenFileDialog();
			this.openFileDialogJumpInCountFile = new System.Windows.Forms.OpenFileDialog();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.chkWriteLog = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.numCodeGenPercent = new System.Windows.Forms.NumericUpDown();
			this.chkOptimFlgReg = new System.Windows.Forms.CheckBox();
			this.folderBrowserDialogOutput = new System.Windows.Forms.FolderBrowserDialog();
			this.groupBox = new System.Windows.Forms.GroupBox();
			this.lblUserId = new System.Windows.Forms.LinkLabel();
			this.chkDoJaFOMA = new System.Windows.Forms.CheckBox();
			this.txtUserId = new System.Windows.Forms.TextBox();
			this.btnJavaSDK = new System.Windows.Forms.Button();
			this.btnDoJa = new System.Windows.Forms.Button();
			this.lblJavaSDK = new System.Windows.Forms.Label();
			this.txtJavaSDK = new System.Windows.Forms.TextBox();
			this.txtDoJaFolder = new System.Windows.Forms.TextBox();
			this.lblDoJaFolder = new System.Windows.Forms.Label();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.rbScreen256x240 = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.numScreenHeight = new System.Windows.Forms.NumericUpDown();
			this.numScreenWidth = new System.Windows.Forms.NumericUpDown();
			this.rbScreenNum = new System.Windows.Forms.RadioButton();
			this.chkScreen2X = new System.Windows.Forms.CheckBox();
			this.rbScreenH = new System.Windows.Forms.RadioButton();
			this.rbScreenV = new System.Windows.Forms.RadioButton();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.rbIconNon = new System.Windows.Forms.RadioButton();
			this.lblIconSmallFileName = new System.Windows.Forms.Label();
			this.lblIconBigFileName = new System.Windows.Forms.Label();
			this.btnIconSmall = new System.Windows.Forms.Button();
			this.btnIconBig = new System.Windows.Forms.Button();
			this.txtIconSmallFileName = new System.Windows.Forms.TextBox();
			this.txtIconBigFileName = new System.Windows.Forms.TextBox();
			this.rbIconManual = new System.Windows.Forms.RadioButton();
			this.rbIconAuto = new System.Windows.Forms.RadioButton();
			this.folderBrowserDialogDoJa = new System.Windows.Forms.FolderBrowserDialog();
			this.folderBrowserDialogJavaSDK = new System.Windows.Forms.FolderBrowserDialog();
			this.openFileDialogIcon = new System.Windows.Forms.OpenFileDialog();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.btnFTPUpload = new System.Windows.Forms.Button();
			this.chkFTPUpload = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numCodeGenPercent)).BeginInit();
			this.groupBox.SuspendLayout();
			this.groupBox5.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numScreenHeight)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numScreenWidth)).BeginInit();
			this.groupBox6.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblNesFile
			// 
			this.lblNesFile.AutoSize = true;
			this.lblNesFile.Location = new System.Drawing.Point(186, 23);
			this.lblNesFile.Name = "lblNesFile";
			this.lblNesFile.Size = new System.Drawing.Size(73, 12);
			this.lblNesFile.TabIndex = 0;
			this.lblNesFile.Text = "NESファイル名";
			// 
			// lblOutputFolder
			// 
			this.lblOutputFolder.AutoSize = true;
			this.lblOutputFolder.Location = new System.Drawing.Point(183, 52);
			this.lblOutputFolder.Name = "lblOutputFolder";
			this.lblOutputFolder.Size = new System.Drawing.Size(76, 12);
			this.lblOutputFolder.TabIndex = 3;
			this.lblOutputFolder.Text = "出力先フォルダ";
			// 
			// txtNesFile
			// 
			this.txtNesFile.Location = new System.Drawing.Point(263, 20);
			this.txtNesFile.Name = "txtNesFile";
			this.txtNesFile.Size = new System.Drawing.Size(354, 19);
			this.txtNesFile.TabIndex = 1;
			// 
			// txtOutputFolder
			// 
			this.txtOutputFolder.Location = new System.Drawing.Point(263, 49);
			this.txtOutputFolder.Name = "txtOutputFolder";
			this.txtOutputFolder.Size = new System.Drawing.Size(354, 19);
			this.txtOutputFolder.TabIndex = 4;
			// 
			// txtExecuteCountFile
			// 
			this.txtExecuteCountFile.Enabled = false;
			this.txtExecuteCountFile.Location = new System.Drawing.Point(263, 18);
			this.txtExecuteCountFile.Name = "txtExecuteCountFile";
			this.txtExecuteCountFile.Size = new System.Drawing.Size(354, 19);
			this.txtExecuteCountFile.TabIndex = 1;
			// 
			// txtJumpInCountFile
			// 
			this.txtJumpInCountFile.Enabled = false;
			this.txtJumpInCountFile.Location = new System.Drawing.Point(263, 45);
			this.txtJumpInCountFile.Name = "txtJumpInCountFile";
			this.txtJumpInCountFile.Size = new System.Drawing.Size(354, 19);
			this.txtJumpInCountFile.TabIndex = 4;
			// 
			// btnNESFile
			// 
			this.btnNESFile.Location = new System.Drawing.Point(623, 18);
			this.btnNESFile.Name = "btnNESFile";
			this.btnNESFile.Size = new System.Drawing.Size(75, 23);
			this.btnNESFile.TabIndex = 2;
			this.btnNESFile.Text = "指定";
			this.btnNESFile.UseVisualStyleBackColor = true;
			this.btnNESFile.Click += new System.EventHandler(this.btnNESFile_Click);
			// 
			// btnOutputFolder
			// 
			this.btnOutputFolder.Location = new System.Drawing.Point(623, 47);
			this.btnOutputFolder.Name = "btnOutputFolder";
			this.btnOutputFolder.Size = new System.Drawing.Size(75, 23);
			this.btnOutputFolder.TabIndex = 5;
			this.btnOutputFolder.Text = "指定";
			this.btnOutputFolder.UseVisualStyleBackColor = true;
			this.btnOutputFolder.Click += new System.EventHandler(this.btnOutputFolder_Click);
			// 
			// btnExecuteCountFile
			// 
			this.btnExecuteCountFile.Enabled = false;
			this.btnExecuteCountFile.Location = new System.Drawing.Point(623, 14);
			this.btnExecuteCountFile.Name = "btnExecuteCountFile";
			this.btnExecuteCountFile.Size = new System.Drawing.Size(75, 23);
			this.btnExecuteCountFile.TabIndex = 2;
			this.btnExecuteCountFile.Text = "指定";
			this.btnExecuteCountFile.UseVisualStyleBackColor = true;
			this.btnExecuteCountFile.Click += new System.EventHandler(this.btnExecuteCountFile_Click);
			// 
			// btnJumpInCountFile
			// 
			this.btnJumpInCountFile.Enabled = false;
			this.btnJumpInCountFile.Location = new System.Drawing.Point(623, 43);
			this.btnJumpInCountFile.Name = "btnJumpInCountFile";
			this.btnJumpInCountFile.Size = new System.Drawing.Size(75, 23);
			this.btnJumpInCountFile.TabIndex = 5;
			this.btnJumpInCountFile.Text = "指定";
			this.btnJumpInCountFile.UseVisualStyleBackColor = true;
			this.btnJumpInCountFile.Click += new System.EventHandler(this.btnJumpInCountFile_Click);
			// 
			// chkExecuteCountFile
			// 
			this.chkExecuteCountFile.AutoSize = true;
			this.chkExecuteCountFile.Location = new System.Drawing.Point(128, 18);
			this.chkExecuteCountFile.Name = "chkExecuteCountFile";
			this.chkExecuteCountFile.Size = new System.Drawing.Size(129, 16);
			this.chkExecuteCountFile.TabIndex = 0;
			this.chkExecuteCountFile.Text = "ExecuteCountファイル";
			this.chkExecuteCountFile.UseVisualStyleBackColor = true;
			this.chkExecuteCountFile.CheckedChanged += new System.EventHandler(this.chkExecuteCountFile_CheckedChanged);
			// 
			// chkJumpInCountFile
			// 
			this.chkJumpInCountFile.AutoSize = true;
			this.chkJumpInCountFile.Location = new System.Drawing.Point(128, 47);
			this.chkJumpInCountFile.Name = "chkJumpInCountFile";
			this.chkJumpInCountFile.Size = new System.Drawing.Size(125, 16);
			this.chkJumpInCountFile.TabIndex = 3;
			this.chkJumpInCountFile.Text = "JumpInCountファイル";
			this.chkJumpInCountFile.UseVisualStyleBackColor = true;
			this.chkJumpInCountFile.CheckedChanged += new System.EventHandler(this.chkJumpInCountFile_CheckedChanged);
			// 
			// btnExecute
			// 
			this.btnExecute.Location = new System.Drawing.Point(643, 451);
			this.btnExecute.Name = "btnExecute";
			this.btnExecute.Size = new System.Drawing.Size(75, 23);
			this.btnExecute.TabIndex = 0;
			this.btnExecute.Text = "実行";
			this.btnExecute.UseVisualStyleBackColor = true;
			this.btnExecute.Click += new System.EventHandler(this.btnExecute_Click);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.chkJumpInCountFile);
			this.groupBox1.Controls.Add(this.txtExecuteCountFile);
			this.groupBox1.Controls.Add(this.chkExecuteCountFile);
			this.groupBox1.Controls.Add(this.btnJumpInCountFile);
			this.groupBox1.Controls.Add(this.txtJumpInCountFile);
			this.groupBox1.Controls.Add(this.btnExecuteCountFile);
			this.groupBox1.Enabled = false;
			this.groupBox1.Location = new System.Drawing.Point(12, 638);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(704, 76);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "統計情報を使用した最適化";
			this.groupBox1.Visible = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.lblJarFileName);
			this.groupBox2.Controls.Add(this.txtJarFileName);
			this.groupBox2.Controls.Add(this.lbliAppName);
			this.groupBox2.Controls.Add(this.txtiAppName);
			this.groupBox2.Controls.Add(this.lblNesFile);
			this.groupBox2.Controls.Add(this.txtNesFile);
			this.groupBox2.Controls.Add(this.lblOutputFolder);
			this.groupBox2.Controls.Add(this.txtOutputFolder);
			this.groupBox2.Controls.Add(this.btnNESFile);
			this.groupBox2.Controls.Add(this.btnOutputFolder);
			this.groupBox2.Location = new System.Drawing.Point(12, 138);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(704, 138);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "入力・出力設定";
			// 
			// lblJarFileName
			// 
			this.lblJarFileName.AutoSize = true;
			this.lblJarFileName.Location = new System.Drawing.Point(185, 81);
			this.lblJarFileName.Name = "lblJarFileName";
			this.lblJarFileName.Size = new System.Drawing.Size(74, 12);
			this.lblJarFileName.TabIndex = 6;
			this.lblJarFileName.Text = "JARファイル名";
			// 
			// txtJarFileName
			// 
			this.txtJarFileName.Location = new System.Drawing.Point(264, 78);
			this.txtJarFileName.Name = "txtJarFileName";
			this.txtJarFileName.Size = new System.Drawing.Size(354, 19);
			this.txtJarFileName.TabIndex = 7;
			this.txtJarFileName.Leave += new EventHandler(txtJarFileName_Leave);
			// 
			// lbliAppName
			// 
			this.lbliAppName.AutoSize = true;
			this.lbliAppName.Location = new System.Drawing.Point(214, 110);
			this.lbliAppName.Name = "lbliAppName";
			this.lbliAppName.Size = new System.Drawing.Size(45, 12);
			this.lbliAppName.TabIndex = 8;
			this.lbliAppName.Text = "iアプリ名";
			// 
			// txtiAppName
			// 
			this.txtiAppName.Location = new System.Drawing.Point(264, 107);
			this.txtiAppName.Name = "txtiAppName";
			this.txtiAppName.Size = new System.Drawing.Size(354, 19);
			this.txtiAppName.TabIndex = 9;
			// 
			// openFileDialogNes
			// 
			this.openFileDialogNes.Filter = "NESファイル(*.nes)|*.nes";
			this.openFileDialogNes.Title = "NESファイルを指定";
			// 
			// openFileDialogExecuteCount
			// 
			this.openFileDialogExecuteCount.Filter = "ExecuteCountファイル(*.bin)|*.bin";
			this.openFileDialogExecuteCount.SupportMultiDottedExtensions = true;
			this.openFileDialogExecuteCount.Title = "ExecuteCountファイルを指定";
			// 
			// openFileDialogJumpInCountFile
			// 
			this.openFileDialogJumpInCountFile.Filter = "JumpInCountファイル(*.bin)|*.bin";
			this.openFileDialogJumpInCountFile.SupportMultiDottedExtensions = true;
			this.openFileDialogJumpInCountFile.Title = "JumpInCountファイルを指定";
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.chkWriteLog);
			this.groupBox3.Controls.Add(this.label4);
			this.groupBox3.Controls.Add(this.numCodeGenPercent);
			this.groupBox3.Controls.Add(this.chkOptimFlgReg);
			this.groupBox3.Location = new System.Drawing.Point(13, 508);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(235, 102);
			this.groupBox3.TabIndex = 4;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "その他設定";
			this.groupBox3.Visible = false;
			// 
			// chkWriteLog
			// 
			this.chkWriteLog.AutoSize = true;
			this.chkWriteLog.Enabled = false;
			this.chkWriteLog.Location = new System.Drawing.Point(16, 72);
			this.chkWriteLog.Name = "chkWriteLog";
			this.chkWriteLog.Size = new System.Drawing.Size(127, 16);
			this.chkWriteLog.TabIndex = 3;
			this.chkWriteLog.Text = "ログ出力コードの生成";
			this.chkWriteLog.UseVisualStyleBackColor = true;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(16, 51);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(78, 12);
			this.label4.TabIndex = 1;
			this.label4.Text = "トランスレート率";
			// 
			// numCodeGenPercent
			// 
			this.numCodeGenPercent.Enabled = false;
			this.numCodeGenPercent.Location = new System.Drawing.Point(100, 48);
			this.numCodeGenPercent.Name = "numCodeGenPercent";
			this.numCodeGenPercent.Size = new System.Drawing.Size(61, 19);
			this.numCodeGenPercent.TabIndex = 2;
			this.numCodeGenPercent.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// chkOptimFlgReg
			// 
			this.chkOptimFlgReg.AutoSize = true;
			this.chkOptimFlgReg.Checked = true;
			this.chkOptimFlgReg.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkOptimFlgReg.Location = new System.Drawing.Point(18, 26);
			this.chkOptimFlgReg.Name = "chkOptimFlgReg";
			this.chkOptimFlgReg.Size = new System.Drawing.Size(155, 16);
			this.chkOptimFlgReg.TabIndex = 0;
			this.chkOptimFlgReg.Text = "フラグレジスタ操作の最適化";
			this.chkOptimFlgReg.UseVisualStyleBackColor = true;
			// 
			// groupBox
			// 
			this.groupBox.Controls.Add(this.lblUserId);
			this.groupBox.Controls.Add(this.chkDoJaFOMA);
			this.groupBox.Controls.Add(this.txtUserId);
			this.groupBox.Controls.Add(this.btnJavaSDK);
			this.groupBox.Controls.Add(this.btnDoJa);
			this.groupBox.Controls.Add(this.lblJavaSDK);
			this.groupBox.Controls.Add(this.txtJavaSDK);
			this.groupBox.Controls.Add(this.txtDoJaFolder);
			this.groupBox.Controls.Add(this.lblDoJaFolder);
			this.groupBox.Location = new System.Drawing.Point(13, 12);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new System.Drawing.Size(705, 120);
			this.groupBox.TabIndex = 0;
			this.groupBox.TabStop = false;
			this.groupBox.Text = "初期設定";
			// 
			// lblUserId
			// 
			this.lblUserId.AutoSize = true;
			this.lblUserId.Location = new System.Drawing.Point(169, 76);
			this.lblUserId.Name = "lblUserId";
			this.lblUserId.Size = new System.Drawing.Size(89, 12);
			this.lblUserId.TabIndex = 10;
			this.lblUserId.TabStop = true;
			this.lblUserId.Text = "FOMAカード番号";
			this.lblUserId.LinkClicked += new LinkLabelLinkClickedEventHandler(lblUserId_LinkClicked);
			// 
			// chkDoJaFOMA
			// 
			this.chkDoJaFOMA.AutoSize = true;
			this.chkDoJaFOMA.Location = new System.Drawing.Point(265, 98);
			this.chkDoJaFOMA.Name = "chkDoJaFOMA";
			this.chkDoJaFOMA.Size = new System.Drawing.Size(229, 16);
			this.chkDoJaFOMA.TabIndex = 9;
			this.chkDoJaFOMA.Text = "DoJaエミュレータのFOMAカード番号を指定";
			this.chkDoJaFOMA.UseVisualStyleBackColor = true;
			this.chkDoJaFOMA.CheckedChanged += new System.EventHandler(this.chkDoJaFOMA_CheckedChanged);
			// 
			// txtUserId
			// 
			this.txtUserId.Location = new System.Drawing.Point(264, 73);
			this.txtUserId.MaxLength = 20;
			this.txtUserId.Name = "txtUserId";
			this.txtUserId.Size = new System.Drawing.Size(354, 19);
			this.txtUserId.TabIndex = 7;
			// 
			// btnJavaSDK
			// 
			this.btnJavaSDK.Location = new System.Drawing.Point(624, 42);
			this.btnJavaSDK.Name = "btnJavaSDK";
			this.btnJavaSDK.Size = new System.Drawing.Size(75, 23);
			this.btnJavaSDK.TabIndex = 5;
			this.btnJavaSDK.Text = "指定";
			this.btnJavaSDK.UseVisualStyleBackColor = true;
			this.btnJavaSDK.Click += new System.EventHandler(this.btnJavaSDK_Click);
			// 
			// btnDoJa
			// 
			this.btnDoJa.Location = new System.Drawing.Point(623, 14);
			this.btnDoJa.Name = "btnDoJa";
			this.btnDoJa.Size = new System.Drawing.Size(75, 23);
			this.btnDoJa.TabIndex = 2;
			this.btnDoJa.Text = "指定";
			this.btnDoJa.UseMnemonic = false;
			this.btnDoJa.UseVisualStyleBackColor = true;
			this.btnDoJa.Click += new System.EventHandler(this.btnDoJa_Click);
			// 
			// lblJavaSDK
			// 
			this.lblJavaSDK.AutoSize = true;
			this.lblJavaSDK.Location = new System.Drawing.Point(140, 47);
			this.lblJavaSDK.Name = "lblJavaSDK";
			this.lblJavaSDK.Size = new System.Drawing.Size(118, 12);
			this.lblJavaSDK.TabIndex = 3;
			this.lblJavaSDK.Text = "Java2SDKのbinフォルダ";
			this.toolTip.SetToolTip(this.lblJavaSDK, "Java2 SDKがインストールされているフォルダの、binフォルダを指定します。\r\nJava2 SDK 1.4.2を推奨します。\r\n");
			// 
			// txtJavaSDK
			// 
			this.txtJavaSDK.Location = new System.Drawing.Point(264, 44);
			this.txtJavaSDK.Name = "txtJavaSDK";
			this.txtJavaSDK.Size = new System.Drawing.Size(354, 19);
			this.txtJavaSDK.TabIndex = 4;
			// 
			// txtDoJaFolder
			// 
			this.txtDoJaFolder.Location = new System.Drawing.Point(263, 16);
			this.txtDoJaFolder.Name = "txtDoJaFolder";
			this.txtDoJaFolder.Size = new System.Drawing.Size(354, 19);
			this.txtDoJaFolder.TabIndex = 1;
			// 
			// lblDoJaFolder
			// 
			this.lblDoJaFolder.AutoSize = true;
			this.lblDoJaFolder.Location = new System.Drawing.Point(87, 19);
			this.lblDoJaFolder.Name = "lblDoJaFolder";
			this.lblDoJaFolder.Size = new System.Drawing.Size(171, 12);
			this.lblDoJaFolder.TabIndex = 0;
			this.lblDoJaFolder.Text = "iαppli Development Kitのフォルダ";
			this.toolTip.SetToolTip(this.lblDoJaFolder, "iアプリ（DoJa）のSDKがインストールされているフォルダを指定します。\r\nDoJa SDK 5.1を推奨します。");
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.rbScreen256x240);
			this.groupBox5.Controls.Add(this.label3);
			this.groupBox5.Controls.Add(this.numScreenHeight);
			this.groupBox5.Controls.Add(this.numScreenWidth);
			this.groupBox5.Controls.Add(this.rbScreenNum);
			this.groupBox5.Controls.Add(this.chkScreen2X);
			this.groupBox5.Controls.Add(this.rbScreenH);
			this.groupBox5.Controls.Add(this.rbScreenV);
			this.groupBox5.Location = new System.Drawing.Point(12, 377);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(442, 97);
			this.groupBox5.TabIndex = 5;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "画面設定";
			// 
			// rbScreen256x240
			// 
			this.rbScreen256x240.AutoSize = true;
			this.rbScreen256x240.Location = new System.Drawing.Point(128, 20);
			this.rbScreen256x240.Name = "rbScreen256x240";
			this.rbScreen256x240.Size = new System.Drawing.Size(155, 16);
			this.rbScreen256x240.TabIndex = 7;
			this.rbScreen256x240.Text = "256×240ドット（横スタイル）";
			this.rbScreen256x240.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(140, 70);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(17, 12);
			this.label3.TabIndex = 4;
			this.label3.Text = "×";
			// 
			// numScreenHeight
			// 
			this.numScreenHeight.Location = new System.Drawing.Point(157, 66);
			this.numScreenHeight.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.numScreenHeight.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numScreenHeight.Name = "numScreenHeight";
			this.numScreenHeight.Size = new System.Drawing.Size(50, 19);
			this.numScreenHeight.TabIndex = 5;
			this.numScreenHeight.Value = new decimal(new int[] {
            240,
            0,
            0,
            0});
			// 
			// numScreenWidth
			// 
			this.numScreenWidth.Location = new System.Drawing.Point(90, 66);
			this.numScreenWidth.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.numScreenWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numScreenWidth.Name = "numScreenWidth";
			this.numScreenWidth.Size = new System.Drawing.Size(50, 19);
			this.numScreenWidth.TabIndex = 3;
			this.numScreenWidth.Value = new decimal(new int[] {
            240,
            0,
            0,
            0});
			// 
			// rbScreenNum
			// 
			this.rbScreenNum.AutoSize = true;
			this.rbScreenNum.Location = new System.Drawing.Point(19, 66);
			this.rbScreenNum.Name = "rbScreenNum";
			this.rbScreenNum.Size = new System.Drawing.Size(71, 16);
			this.rbScreenNum.TabIndex = 2;
			this.rbScreenNum.Text = "数値指定";
			this.rbScreenNum.UseVisualStyleBackColor = true;
			// 
			// chkScreen2X
			// 
			this.chkScreen2X.AutoSize = true;
			this.chkScreen2X.Location = new System.Drawing.Point(337, 20);
			this.chkScreen2X.Name = "chkScreen2X";
			this.chkScreen2X.Size = new System.Drawing.Size(90, 16);
			this.chkScreen2X.TabIndex = 6;
			this.chkScreen2X.Text = "2倍拡大表示";
			this.chkScreen2X.UseVisualStyleBackColor = true;
			this.chkScreen2X.Visible = false;
			// 
			// rbScreenH
			// 
			this.rbScreenH.AutoSize = true;
			this.rbScreenH.Location = new System.Drawing.Point(19, 43);
			this.rbScreenH.Name = "rbScreenH";
			this.rbScreenH.Size = new System.Drawing.Size(95, 16);
			this.rbScreenH.TabIndex = 1;
			this.rbScreenH.Text = "854×480ドット";
			this.rbScreenH.UseVisualStyleBackColor = true;
			// 
			// rbScreenV
			// 
			this.rbScreenV.AutoSize = true;
			this.rbScreenV.Checked = true;
			this.rbScreenV.Location = new System.Drawing.Point(19, 20);
			this.rbScreenV.Name = "rbScreenV";
			this.rbScreenV.Size = new System.Drawing.Size(95, 16);
			this.rbScreenV.TabIndex = 0;
			this.rbScreenV.Text = "240×240ドット";
			this.rbScreenV.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.rbIconNon);
			this.groupBox6.Controls.Add(this.lblIconSmallFileName);
			this.groupBox6.Controls.Add(this.lblIconBigFileName);
			this.groupBox6.Controls.Add(this.btnIconSmall);
			this.groupBox6.Controls.Add(this.btnIconBig);
			this.groupBox6.Controls.Add(this.txtIconSmallFileName);
			this.groupBox6.Controls.Add(this.txtIconBigFileName);
			this.groupBox6.Controls.Add(this.rbIconManual);
			this.groupBox6.Controls.Add(this.rbIconAuto);
			this.groupBox6.Location = new System.Drawing.Point(12, 282);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(706, 89);
			this.groupBox6.TabIndex = 2;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "アイコン設定";
			// 
			// rbIconNon
			// 
			this.rbIconNon.AutoSize = true;
			this.rbIconNon.Location = new System.Drawing.Point(18, 63);
			this.rbIconNon.Name = "rbIconNon";
			this.rbIconNon.Size = new System.Drawing.Size(79, 16);
			this.rbIconNon.TabIndex = 8;
			this.rbIconNon.TabStop = true;
			this.rbIconNon.Text = "アイコン無し";
			this.rbIconNon.UseVisualStyleBackColor = true;
			this.rbIconNon.CheckedChanged += new System.EventHandler(this.rbIconNon_CheckedChanged);
			// 
			// lblIconSmallFileName
			// 
			this.lblIconSmallFileName.AutoSize = true;
			this.lblIconSmallFileName.Location = new System.Drawing.Point(242, 51);
			this.lblIconSmallFileName.Name = "lblIconSmallFileName";
			this.lblIconSmallFileName.Size = new System.Drawing.Size(17, 12);
			this.lblIconSmallFileName.TabIndex = 5;
			this.lblIconSmallFileName.Text = "小";
			// 
			// lblIconBigFileName
			// 
			this.lblIconBigFileName.AutoSize = true;
			this.lblIconBigFileName.Location = new System.Drawing.Point(242, 22);
			this.lblIconBigFileName.Name = "lblIconBigFileName";
			this.lblIconBigFileName.Size = new System.Drawing.Size(17, 12);
			this.lblIconBigFileName.TabIndex = 1;
			this.lblIconBigFileName.Text = "大";
			// 
			// btnIconSmall
			// 
			this.btnIconSmall.Enabled = false;
			this.btnIconSmall.Location = new System.Drawing.Point(624, 46);
			this.btnIconSmall.Name = "btnIconSmall";
			this.btnIconSmall.Size = new System.Drawing.Size(75, 23);
			this.btnIconSmall.TabIndex = 7;
			this.btnIconSmall.Text = "指定";
			this.btnIconSmall.UseVisualStyleBackColor = true;
			this.btnIconSmall.Click += new System.EventHandler(this.btnIconSmall_Click);
			// 
			// btnIconBig
			// 
			this.btnIconBig.Enabled = false;
			this.btnIconBig.Location = new System.Drawing.Point(623, 17);
			this.btnIconBig.Name = "btnIconBig";
			this.btnIconBig.Size = new System.Drawing.Size(75, 23);
			this.btnIconBig.TabIndex = 3;
			this.btnIconBig.Text = "指定";
			this.btnIconBig.UseVisualStyleBackColor = true;
			this.btnIconBig.Click += new System.EventHandler(this.btnIconBig_Click);
			// 
			// txtIconSmallFileName
			// 
			this.txtIconSmallFileName.Enabled = false;
			this.txtIconSmallFileName.Location = new System.Drawing.Point(265, 48);
			this.txtIconSmallFileName.Name = "txtIconSmallFileName";
			this.txtIconSmallFileName.Size = new System.Drawing.Size(354, 19);
			this.txtIconSmallFileName.TabIndex = 6;
			// 
			// txtIconBigFileName
			// 
			this.txtIconBigFileName.Enabled = false;
			this.txtIconBigFileName.Location = new System.Drawing.Point(265, 19);
			this.txtIconBigFileName.Name = "txtIconBigFileName";
			this.txtIconBigFileName.Size = new System.Drawing.Size(354, 19);
			this.txtIconBigFileName.TabIndex = 2;
			// 
			// rbIconManual
			// 
			this.rbIconManual.AutoSize = true;
			this.rbIconManual.Location = new System.Drawing.Point(18, 41);
			this.rbIconManual.Name = "rbIconManual";
			this.rbIconManual.Size = new System.Drawing.Size(125, 16);
			this.rbIconManual.TabIndex = 4;
			this.rbIconManual.Text = "アイコンファイルを指定";
			this.rbIconManual.UseVisualStyleBackColor = true;
			this.rbIconManual.CheckedChanged += new System.EventHandler(this.rbIconManual_CheckedChanged);
			// 
			// rbIconAuto
			// 
			this.rbIconAuto.AutoSize = true;
			this.rbIconAuto.Checked = true;
			this.rbIconAuto.Location = new System.Drawing.Point(18, 19);
			this.rbIconAuto.Name = "rbIconAuto";
			this.rbIconAuto.Size = new System.Drawing.Size(106, 16);
			this.rbIconAuto.TabIndex = 0;
			this.rbIconAuto.TabStop = true;
			this.rbIconAuto.Text = "アイコン自動生成";
			this.rbIconAuto.UseVisualStyleBackColor = true;
			this.rbIconAuto.CheckedChanged += new System.EventHandler(this.rbIconAuto_CheckedChanged);
			// 
			// openFileDialogIcon
			// 
			this.openFileDialogIcon.Filter = "イメージファイル(*.bmp;*.jpg;*.jpeg;*.gif;*.png)|*.bmp;*.jpg;*.jpeg;*.gif;*.png|" +
				"全てのファイル(*.*)|*.*";
			this.openFileDialogIcon.Title = "イメージファイルを開く";
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.btnFTPUpload);
			this.groupBox4.Controls.Add(this.chkFTPUpload);
			this.groupBox4.Location = new System.Drawing.Point(460, 382);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(256, 54);
			this.groupBox4.TabIndex = 7;
			this.groupBox4.TabStop = false;
			this.groupBox4.Text = "ファイル自動アップロード";
			// 
			// btnFTPUpload
			// 
			this.btnFTPUpload.Location = new System.Drawing.Point(153, 19);
			this.btnFTPUpload.Name = "btnFTPUpload";
			this.btnFTPUpload.Size = new System.Drawing.Size(75, 23);
			this.btnFTPUpload.TabIndex = 1;
			this.btnFTPUpload.Text = "FTP設定";
			this.btnFTPUpload.UseVisualStyleBackColor = true;
			this.btnFTPUpload.Click += new System.EventHandler(this.btnFTPUpload_Click);
			// 
			// chkFTPUpload
			// 
			this.chkFTPUpload.AutoSize = true;
			this.chkFTPUpload.Location = new System.Drawing.Point(6, 23);
			this.chkFTPUpload.Name = "chkFTPUpload";
			this.chkFTPUpload.Size = new System.Drawing.Size(141, 16);
			this.chkFTPUpload.TabIndex = 0;
			this.chkFTPUpload.Text = "自動FTPアップロードする";
			this.chkFTPUpload.UseVisualStyleBackColor = true;
			// 
			// FormMain
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(729, 488);
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox6);
			this.Controls.Add(this.groupBox5);
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnExecute);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "FormMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FCC - TRS";
			this.Load += new System.EventHandler(this.FormMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numCodeGenPercent)).EndInit();
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numScreenHeight)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numScreenWidth)).EndInit();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// フォームの初期化をします。
		/// </summary>
		public FormMain() {
			// Creates the controls and wires every event handler, so it must run before Load
			// copies config values into the controls.
			InitializeComponent();
		}

		/// <summary>
		/// Mirrors ReadFormData. Assigning Checked raises CheckedChanged only when the value
		/// changes, so the enabled state of the dependent text boxes and buttons follows the loaded
		/// values without extra code.
		/// </summary>
		private void FormMain_Load(object sender, EventArgs e) {
			txtDoJaFolder.Text = Config.Instance.DoJaFolder;
			txtJavaSDK.Text	   = Config.Instance.JavaSDKFolder;
			txtUserId.Text	   = Config.Instance.UserId;
			chkDoJaFOMA.Checked= Config.Instance.IsDoJaFOMA;
			txtNesFile.Text    = Config.Instance.NesFileName;
			txtOutputFolder.Text = Config.Instance.OutputFolder;
			txtJarFileName.Text = Config.Instance.JarFileName;
			txtiAppName.Text   = Config.Instance.IAppliName;
			txtIconBigFileName.Text = Config.Instance.IconBigFileName;
			txtIconSmallFileName.Text = Config.Instance.IconSmallFileName;
			// Checking a radio button unchecks its siblings in the same group, so if more than one
			// of these flags is true the last true assignment wins.
			rbIconAuto.Checked = Config.Instance.IsIconAuto;
			rbIconManual.Checked = Config.Instance.IsIconManulal;
			rbIconNon.Checked   = Config.Instance.IsIconNon;
			txtExecuteCountFile.Text   = Config.Instance.ExecuteCountFile;
			txtJumpInCountFile.Text	   = Config.Instance.JumpInCountFile;
			chkOptimFlgReg.Checked	   = Config.Instance.IsOptimFlgReg;
			// NumericUpDown throws if the value is outside its Minimum..Maximum; this control uses
			// the default 0..100 range.
			numCodeGenPercent.Value    = Config.Instance.CodeGenPercent;
			chkWriteLog.Checked		   = Config.Instance.IsGenerateWriteLogCode;
			chkExecuteCountFile.Checked= Config.Instance.IsExecuteCountFile;
			chkJumpInCountFile.Checked = Config.Instance.IsJumpInCountFile;
			chkFTPUpload.Checked	   = Config.Instance.IsFTPUpload;
			chkScreen2X.Checked		   = Config.Instance.IsScreen2X;
		}

		/// <summary>
		/// Only updates Config.Instance in memory; saving happens in FormMain_FormClosing. Runs
		/// before a build so the config matches what was built.
		/// </summary>
		private void ReadFormData() {
			Config.Instance.DoJaFolder		   = txtDoJaFolder.Text;
			Config.Instance.JavaSDKFolder	   = txtJavaSDK.Text;
			Config.Instance.UserId			   = txtUserId.Text;
			Config.Instance.IsDoJaFOMA		   = chkDoJaFOMA.Checked;
			Config.Instance.NesFileName		   = txtNesFile.Text;
			Config.Instance.OutputFolder	   = txtOutputFolder.Text;
			Config.Instance.JarFileName		   = txtJarFileName.Text;
			Config.Instance.IAppliName		   = txtiAppName.Text;
			Config.Instance.IconBigFileName	   = txtIconBigFileName.Text;
			Config.Instance.IconSmallFileName  = txtIconSmallFileName.Text;
			Config.Instance.IsIconAuto		   = rbIconAuto.Checked;
			Config.Instance.IsIconManulal	   = rbIconManual.Checked;
			Config.Instance.IsIconNon		   = rbIconNon.Checked;
			Config.Instance.ExecuteCountFile   = txtExecuteCountFile.Text;
			Config.Instance.JumpInCountFile	   = txtJumpInCountFile.Text;
			Config.Instance.IsOptimFlgReg      = chkOptimFlgReg.Checked;
			// The control shows no decimal places, so the cast keeps the whole displayed value.
			Config.Instance.CodeGenPercent	   =(int)numCodeGenPercent.Value;
			Config.Instance.IsGenerateWriteLogCode = chkWriteLog.Checked;
			Config.Instance.IsExecuteCountFile = chkExecuteCountFile.Checked;
			Config.Instance.IsJumpInCountFile  = chkJumpInCountFile.Checked;
			Config.Instance.IsFTPUpload		   = chkFTPUpload.Checked;
			Config.Instance.IsScreen2X		   = chkScreen2X.Checked;
		}

		/// <summary>
		/// Opens the browser at the current path, or at the application folder when the box is
		/// empty. Only OK changes the text, so Cancel keeps the old value. The next two handlers
		/// follow the same pattern.
		/// </summary>
		private void btnDoJa_Click(object sender, EventArgs e) {
			if(txtDoJaFolder.Text != "") {
				folderBrowserDialogDoJa.SelectedPath = txtDoJaFolder.Text;
			} else {
				folderBrowserDialogDoJa.SelectedPath = Application.StartupPath;
			}
			if(folderBrowserDialogDoJa.ShowDialog() == DialogResult.OK) {
				txtDoJaFolder.Text = folderBrowserDialogDoJa.SelectedPath;
			}
		}

		private void btnJavaSDK_Click(object sender, EventArgs e) {
			if(txtJavaSDK.Text != "") {
				folderBrowserDialogJavaSDK.SelectedPath = txtJavaSDK.Text;
			} else {
				folderBrowserDialogJavaSDK.SelectedPath = Application.StartupPath;
			}
			if(folderBrowserDialogJavaSDK.ShowDialog() == DialogResult.OK) {
				txtJavaSDK.Text = folderBrowserDialogJavaSDK.SelectedPath;
			}
		}

		private void btnOutputFolder_Click(object sender, EventArgs e) {
			if(txtOutputFolder.Text != "") {
				folderBrowserDialogOutput.SelectedPath = txtOutputFolder.Text;
			} else {
				folderBrowserDialogOutput.SelectedPath = Application.StartupPath;
			}
			if(folderBrowserDialogOutput.ShowDialog() == DialogResult.OK) {
				txtOutputFolder.Text = folderBrowserDialogOutput.SelectedPath;
			}
		}

		/// <summary>
		/// Pre-selects the current file when one is set, otherwise starts in the application
		/// folder.
		/// </summary>
		private void btnNESFile_Click(object sender, EventArgs e) {
			if(txtNesFile.Text != "") {
				openFileDialogNes.FileName = txtNesFile.Text;
			} else {
				openFileDialogNes.InitialDirectory = Application.StartupPath;
			}
			if(openFileDialogNes.ShowDialog() == DialogResult.OK) {
				// Picking a ROM always overwrites the JAR name. For example, "Super Game (J).nes"
				// gives "Super Game (J)", the regex strips the spaces and parentheses, and the
				// result is "SuperGameJ.jar". A name made only of other characters becomes ".jar",
				// which IsFormDataValid rejects.
				txtNesFile.Text = openFileDialogNes.FileName;
				// 拡張子を.jarに置き換えます。ただし、半角英数字とハイフン、アンダーバー以外は
				// 取り除いて.jarを付与するだけにします。
				txtJarFileName.Text = Regex.Replace(Path.GetFileNameWithoutExtension(txtNesFile.Text), @"[^0-9a-zA-Z_\-]", "") + ".jar";
			}
		}

		/// <summary>
		/// Automatic icons need no file paths, so the manual icon fields are disabled.
		/// </summary>
		private void rbIconAuto_CheckedChanged(object sender, EventArgs e) {
			txtIconBigFileName.Enabled	= false;
			txtIconSmallFileName.Enabled= false;
			btnIconBig.Enabled			= false;
			btnIconSmall.Enabled		= false;
		}

		/// <summary>
		/// Runs whenever this button's state flips, both when it is checked and when it is
		/// unchecked, and enables the manual icon fields either way.
		/// </summary>
		private void rbIconManual_CheckedChanged(object sender, EventArgs e) {
			txtIconBigFileName.Enabled	= true;
			txtIconSmallFileName.Enabled= true;
			btnIconBig.Enabled			= true;
			btnIconSmall.Enabled		= true;
		}

		/// <summary>
		/// Without an icon, the manual icon fields are disabled just as in the automatic case.
		/// </summary>
		private void rbIconNon_CheckedChanged(object sender, EventArgs e) {
			txtIconBigFileName.Enabled	= false;
			txtIconSmallFileName.Enabled= false;
			btnIconBig.Enabled			= false;
			btnIconSmall.Enabled		= false;
		}
		
		/// <summary>
		/// Both icon buttons share openFileDialogIcon, so the last folder or file chosen carries
		/// over between them.
		/// </summary>
		private void btnIconBig_Click(object sender, EventArgs e) {
			if(txtIconBigFileName.Text != "") {
				openFileDialogIcon.FileName = txtIconBigFileName.Text;
			} else {
				openFileDialogIcon.InitialDirectory = Application.StartupPath;
			}
			if(openFileDialogIcon.ShowDialog() == DialogResult.OK) {
				txtIconBigFileName.Text = openFileDialogIcon.FileName;
			}
		}

		private void btnIconSmall_Click(object sender, EventArgs e) {
			if(txtIconSmallFileName.Text != "") {
				openFileDialogIcon.FileName = txtIconSmallFileName.Text;
			} else {
				openFileDialogIcon.InitialDirectory = Application.StartupPath;
			}
			if(openFileDialogIcon.ShowDialog() == DialogResult.OK) {
				txtIconSmallFileName.Text = openFileDialogIcon.FileName;
			}
		}

		/// <summary>
		/// Also fires from FormMain_Load when the saved flag differs from the designer default.
		/// </summary>
		private void chkExecuteCountFile_CheckedChanged(object sender, EventArgs e) {
			txtExecuteCountFile.Enabled = chkExecuteCountFile.Checked;
			btnExecuteCountFile.Enabled = chkExecuteCountFile.Checked;
		}

		private void chkJumpInCountFile_CheckedChanged(object sender, EventArgs e) {
			txtJumpInCountFile.Enabled  = chkJumpInCountFile.Checked;
			btnJumpInCountFile.Enabled  = chkJumpInCountFile.Checked;
		}
		
		/// <summary>
		/// Unlike the other browse buttons, an empty box sets no initial folder, so the dialog
		/// starts wherever it defaults.
		/// </summary>
		private void btnExecuteCountFile_Click(object sender, EventArgs e) {
			if(txtExecuteCountFile.Text != "") {
				openFileDialogExecuteCount.FileName = txtExecuteCountFile.Text;
			}
			if(openFileDialogExecuteCount.ShowDialog() == DialogResult.OK) {
				txtExecuteCountFile.Text = openFileDialogExecuteCount.FileName;
			}
		}

		private void btnJumpInCountFile_Click(object sender, EventArgs e) {
			if(txtJumpInCountFile.Text != "") {
				openFileDialogJumpInCountFile.FileName = txtJumpInCountFile.Text;
			}
			if(openFileDialogJumpInCountFile.ShowDialog() == DialogResult.OK) {
				txtJumpInCountFile.Text = openFileDialogJumpInCountFile.FileName;
			}
		}

		/// <summary>
		/// フォーム上の設定に不備がないかチェックします。
		/// </summary>
		/// <returns>不備がなければtrue、あればfalse。</returns>
		private bool IsFormDataValid() {
			// Checks stop at the first failure, so each call shows at most one message, in the
			// order below.
			if(txtDoJaFolder.Text == "") {
				Util.ShowErrorMessage(this.Text, "iαppli Development Kitのフォルダを指定してください。");
				return false;
			}
			if(txtJavaSDK.Text == "") {
				Util.ShowErrorMessage(this.Text, "Java2SDKのbinフォルダを指定してください。");
				return false;
			}
			// FOMAエミュレータ以外でUSER IDを無視する場合は、USER IDの有効性を検証しない。
			if(!chkDoJaFOMA.Checked) {
				// Only the length is checked, not whether the characters are digits. MaxLength 20
				// stops typing past 20.
				if(txtUserId.Text.Length != 20) {
					Util.ShowErrorMessage(this.Text, "FOMAカード番号（USER ID）を20桁で指定してください。");
					return false;
				}
			}
			if(txtiAppName.Text == "") {
				Util.ShowErrorMessage(this.Text, "iアプリ名を指定してください。");
				return false;
			}
			// GUIなので、cp932は使わない。
			Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");
			// Counts Shift_JIS bytes, not characters. Sixteen ASCII letters pass; "ファミコン" is 5
			// full-width characters, or 10 bytes, and passes; 9 full-width characters make 18
			// bytes and fail.
			if(sjisEnc.GetByteCount(txtiAppName.Text) > 16) {
				Util.ShowErrorMessage(this.Text, "iアプリ名を16バイト以下で指定してください。");
				return false;
			}
			if(txtNesFile.Text == "") {
				Util.ShowErrorMessage(this.Text, "NESファイルを指定してください。");
				return false;
			}
			if(txtOutputFolder.Text == "") {
				Util.ShowErrorMessage(this.Text, "出力フォルダを指定してください。");
				return false;
			}
			if(txtJarFileName.Text == "") {
				Util.ShowErrorMessage(this.Text, "JARファイル名を指定してください。");
				return false;
			}
			// At least one allowed character must come before a lowercase ".jar". "Game.JAR" fails
			// because of the dot and the case, and ".jar" alone fails because the + needs one
			// character.
			if(!Regex.IsMatch(txtJarFileName.Text, @"^[0-9a-zA-Z_\-]+\.jar$")) {
				Util.ShowErrorMessage(this.Text, "JARファイル名が不正です。\r\n半角英数字とハイフン、アンダーバーだけのファイル名を指定してください。");
				return false;
			}
			// Only presence is checked; a missing or unreadable image makes Image.FromFile throw
			// during the build, and the outer catch reports it.
			if(rbIconManual.Checked) {
				if(txtIconBigFileName.Text == "") {
					Util.ShowErrorMessage(this.Text, "アイコンファイル（大）指定してください。");
					return false;
				}
				if(txtIconSmallFileName.Text == "") {
					Util.ShowErrorMessage(this.Text, "アイコンファイル（小）指定してください。");
					return false;
				}
			}
			// These paths are checked only when their checkbox is set, even though the statistics
			// group is hidden and disabled in the designer.
			if(chkExecuteCountFile.Checked && txtExecuteCountFile.Text == "") {
				Util.ShowErrorMessage(this.Text, "ExecuteCountファイルを指定してください。");
				return false;
			}
			if(chkJumpInCountFile.Checked && txtJumpInCountFile.Text == "") {
				Util.ShowErrorMessage(this.Text, "JumpInCountファイルを指定してください。");
				return false;
			}
			return true;
		}

		private void btnExecute_Click(object sender, EventArgs e) {
			// Validation runs before the confirmation prompt, so the user is never asked to
			// confirm incomplete settings.
			if(!IsFormDataValid()) {
				return;
			}
			if(Util.ShowQuestionMessage(this.Text, "実行してよろしいですか？") != DialogResult.OK) {
				return;
			}
			// Stores the on-screen values first, so Config matches this build even if it fails
			// later.
			ReadFormData();
			// Every return inside this try still passes through finally, which restores the
			// cursor.
			try {
				Cursor = Cursors.WaitCursor;
				NESFile nesFile = new NESFile();
				nesFile.Load(txtNesFile.Text);
				// Only mapper 0 is translated; any other mapper ends the build here with a
				// message.
				if(nesFile.Mapper != 0) {
					Util.ShowErrorMessage(this.Text, Path.GetFileName(txtNesFile.Text) + "は、マッパー0ではありません。");
					return;
				}

				// 最適化情報を読み込む
				Translator tr = new Translator();
				// Places the PRG data so it ends at 0xFFFF. A PrgSize of 0x8000 gives 0x8000, and
				// 0x4000 gives 0xC000.
				tr.OrgAddress = 0x10000 - nesFile.PrgSize;
				// Statistics are loaded before PreProcess and Execute so the translation can use
				// them.
				if(chkExecuteCountFile.Checked) {
					tr.LoadExecuteCountFile(txtExecuteCountFile.Text);
				}
				if(chkJumpInCountFile.Checked) {
					tr.LoadJumpInCountFile(txtJumpInCountFile.Text);
				}
				// Both zip paths are joined with Path.PathSeparator into the classpath for javac
				// and for preverify.
				string dojaClassesFolder  = Path.Combine(txtDoJaFolder.Text, @"lib/profile/DoJa-5.1/classes.zip");
				string dojaClassesZipFile = Path.Combine(txtDoJaFolder.Text, @"lib/profile/DoJa-5.1/doja_classes.zip");
				
				// カレントフォルダをアプリケーションフォルダに移動する。
				Directory.SetCurrentDirectory(Application.StartupPath);

				// PreProcess must come before Execute. Execute writes ./src/NES.java relative to
				// the directory just set.
				tr.PreProcess(nesFile, chkOptimFlgReg.Checked);
				tr.Execute(nesFile, @"./src/NES.java");

				try {
					// Clearing ./classes matters because the preverify step lists every .class
					// file in it, so stale classes from an earlier run would be packaged. Any
					// failure, such as the folder being absent, is ignored.
					Directory.Delete(@"./classes", true);
				} catch {};
				try {
					// CreateDirectory does nothing if the folder already exists.
					Directory.CreateDirectory(@"./classes");
				} catch {};
				try {
					Directory.CreateDirectory(@"./bin");
				} catch {};

				// javac.exeを起動する
				string javacArgs = string.Format("-g:none -encoding MS932 -classpath \"{0}\"{2}\"{1}\" -sourcepath src -d classes/ src/Main.java",
					dojaClassesFolder, dojaClassesZipFile, Path.PathSeparator);
				// javac compiles src/Main.java with no debug info and MS932 source encoding.
				// -sourcepath src lets it find NES.java and the other sources Main refers to.
				Process javaProcess= new Process();
				javaProcess.StartInfo.UseShellExecute = false;
				javaProcess.StartInfo.RedirectStandardOutput = true;
				javaProcess.StartInfo.RedirectStandardError = true;
				javaProcess.StartInfo.CreateNoWindow = true;
				javaProcess.StartInfo.FileName  = Path.Combine(txtJavaSDK.Text, "javac");
				javaProcess.StartInfo.Arguments = javacArgs;
				javaProcess.Start();
				// Standard error is read to the end before WaitForExit, so the whole error text is
				// available for the message below.
				string javaError = javaProcess.StandardError.ReadToEnd();
				javaProcess.WaitForExit();
				// A non-zero exit code stops the build and shows javac's error output.
				if(javaProcess.ExitCode != 0) {
					Util.ShowErrorMessage(this.Text, "javac.exeがエラーを返しました。\r\n" + javaError);
					return;
				}

				// 一時フォルダを削除した後、一時フォルダ（tmp）にプログラム本体、NESファイル、アイコンをコピーする
				try {
					// Files are reset to Normal attributes first, so read-only files do not make
					// Directory.Delete fail. Only a missing ./tmp is ignored; other errors reach
					// the outer catch.
					foreach(string file in Directory.GetFiles(@"./tmp", "*.*", SearchOption.AllDirectories)) {
						File.SetAttributes(file, FileAttributes.Normal);
					}
					Directory.Delete(@"./tmp", true);
				} catch(DirectoryNotFoundException) {}
				Directory.CreateDirectory(@"./tmp");
				// ./tmp is later packed whole into the JAR, so the ROM travels inside the
				// application.
				File.Copy(txtNesFile.Text, Path.Combine(@"./tmp", Path.GetFileName(txtNesFile.Text)), true);
				// アイコンをコピーする
				string iconBigFileName   = "icon1.gif";	// jamファイルに指定したファイル名
				// These names must match the AppIcon entry written to the jam file below.
				string iconSmallFileName = "icon2.gif";	// jamファイルに指定したファイル名
				{
					// A GIF that is already the target size is copied as is. Anything else, such
					// as a 128×128 PNG, is drawn scaled into a new 96×96 or 48×48 bitmap and saved
					// as GIF.
					if(rbIconManual.Checked) {
						Image pictBig		= Image.FromFile(txtIconBigFileName.Text);
						// GIF形式かつ96*96サイズの場合はGIFファイルをそのままコピーする
						if( pictBig.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif) &&
							pictBig.Width == 96 && pictBig.Height == 96) {
							File.Copy(txtIconBigFileName.Text, @"./tmp/" + iconBigFileName, true);
						} else {
							// BitmapにRenderし、埋め込む
							Bitmap bitBig		= new Bitmap(96, 96);
							Graphics graphBig	= Graphics.FromImage(bitBig);
							graphBig.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
							graphBig.DrawImage(pictBig, 0,0, 96,96);
							bitBig.Save(@"./tmp/" + iconBigFileName, System.Drawing.Imaging.ImageFormat.Gif);
							graphBig.Dispose();
							bitBig.Dispose();
						}
						pictBig.Dispose();
						Image pictSmall		= Image.FromFile(txtIconSmallFileName.Text);
						// GIF形式かつ48*48サイズの場合はGIFファイルをそのままコピーする
						if( pictSmall.RawFormat.Equals(System.Drawing.Imaging.ImageFormat.Gif) &&
							pictSmall.Width == 48 && pictSmall.Height == 48) {
							File.Copy(txtIconSmallFileName.Text, @"./tmp/" + iconSmallFileName, true);
						} else {
							// BitmapにRenderし、埋め込む
							Bitmap bitSmall		= new Bitmap(48, 48);
							Graphics graphSmall	= Graphics.FromImage(bitSmall);
							graphSmall.InterpolationMode= System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
							graphSmall.DrawImage(pictSmall, 0,0, 48,48);
							bitSmall.Save(@"./tmp/" + iconSmallFileName, System.Drawing.Imaging.ImageFormat.Gif);
							graphSmall.Dispose();
							bitSmall.Dispose();
						}
						pictSmall.Dispose();
					}
					// NESImageRender produces the icons from the ROM itself, writing under the
					// ./tmp/icon base path.
					if(rbIconAuto.Checked) {
						FCC.NESImageRender render = new FCC.NESImageRender(txtNesFile.Text);
						render.GetScreenCapture(@"./tmp/icon", 120);
					}
					// Blanking both names makes their concatenation empty, so no AppIcon line is
					// written.
					if(rbIconNon.Checked) {
						iconBigFileName   = "";
						iconSmallFileName = "";
					}
				}
				// classファイルすべてからコメントなどを取り除くためにverifyする
				string classesBaseName = "";
				// Builds a space-separated class list for preverify. For example, Main.class and
				// NES.class give "Main NES ". Because ./classes was recreated above, only this
				// run's classes appear.
				foreach(string file in Directory.GetFiles(@"./classes", "*.class", SearchOption.TopDirectoryOnly)) {
					classesBaseName += Path.GetFileNameWithoutExtension(file) + " ";
				}
				// Preverified classes go into ./tmp, which is what the JAR is built from.
				string verifyArgs = string.Format("-d tmp -classpath classes{3}{0}{3}{1} {2}",
					dojaClassesFolder, dojaClassesZipFile, classesBaseName, Path.PathSeparator);
				Process verifyProcess			= new Process();
				verifyProcess.StartInfo.UseShellExecute	= false;
				verifyProcess.StartInfo.RedirectStandardOutput	= true;
				verifyProcess.StartInfo.RedirectStandardError	= true;
				verifyProcess.StartInfo.CreateNoWindow	= true;
				verifyProcess.StartInfo.FileName		= Path.Combine(txtDoJaFolder.Text, @"bin/preverify");
				verifyProcess.StartInfo.Arguments		= verifyArgs;
				verifyProcess.Start();
				string verifyError		= verifyProcess.StandardError.ReadToEnd();
				verifyProcess.WaitForExit();
				// A non-zero exit code stops the build and shows preverify's error output.
				if(verifyProcess.ExitCode != 0) {
					Util.ShowErrorMessage(this.Text, "priverify.exeがエラーを返しました。\r\n" + verifyError);
					return;
				}
				// 実行ファイルをコピー
				foreach(string file in Directory.GetFiles(@"./res", "*.*", SearchOption.TopDirectoryOnly)) {
					string to = Path.Combine(@"./tmp", Path.GetFileName(file));
					File.Copy(file, to, true);
				}
				// jarファイルを作成する
				string jarFile = txtJarFileName.Text;	// 直後に変更してしまいます。
				// Running jar from inside ./tmp with "." puts the contents of tmp at the archive
				// root. ../bin resolves to the bin folder under the application folder.
				Directory.SetCurrentDirectory(Path.Combine(Application.StartupPath, @"./tmp"));
				// c creates the archive, v lists what is added, M writes no manifest, and f names
				// the output file.
				string jarArgs = string.Format("cvMf \"../bin/{0}\" .", jarFile);
				Process jarProcess			= new Process();
				jarProcess.StartInfo.UseShellExecute	= false;
				jarProcess.StartInfo.RedirectStandardOutput	= true;
				jarProcess.StartInfo.RedirectStandardError	= true;
				jarProcess.StartInfo.CreateNoWindow	= true;
				jarProcess.StartInfo.FileName			= Path.Combine(txtJavaSDK.Text, "jar");
				jarProcess.StartInfo.Arguments			= jarArgs;
				jarProcess.Start();
				string jarError		= jarProcess.StandardError.ReadToEnd();
				jarProcess.WaitForExit();
				if(jarProcess.ExitCode != 0) {
					Util.ShowErrorMessage(this.Text, "jar.exeがエラーを返しました。\r\n" + jarError);
					return;
				}
				// Back in the application folder so the ./bin paths below resolve.
				Directory.SetCurrentDirectory(Application.StartupPath);
				// 素材ファイル（jamファイル）を作成する
				FileInfo jarFileInfo	= new FileInfo(@"./bin/" + jarFile);
				// "Game.jar" gives "Game.jam".
				string jamFile			= Path.GetFileNameWithoutExtension(jarFile) + ".jam";
				string drawArea			= "";
				if(rbScreenV.Checked) {
					drawArea = "240x240";
				} else if(rbScreen256x240.Checked) {
					drawArea = "256x240";
				} else if(rbScreenH.Checked) {
					drawArea = "854x480";
				} else if(rbScreenNum.Checked) {
					// The values print without decimals, so 320 and 240 give "320x240".
					drawArea = numScreenWidth.Value + "x" + numScreenHeight.Value;
				}

				StringBuilder sb	= new StringBuilder();
				// Each entry is written as "Key = value". GetJamAppNames relies on exactly this
				// spacing.
				sb.AppendLine("AppName = " + txtiAppName.Text);
				sb.AppendLine("AppClass = Main");
				sb.AppendLine("PackageURL = " + jarFile);
				sb.AppendLine("AppSize = " + jarFileInfo.Length);
				// The "r" format writes the UTC time in RFC 1123 form.
				sb.AppendLine("LastModified = " + jarFileInfo.LastWriteTimeUtc.ToString("r"));
				sb.AppendLine("DrawArea = " + drawArea);
				sb.AppendLine("GetUtn = userid");
				sb.AppendLine("SPsize = 128,8192,50000");
				sb.AppendLine("AppTrace = on");
				// Empty only in the no-icon case, where both names were blanked.
				if(iconSmallFileName + iconBigFileName != "") {
					sb.AppendLine("AppIcon = " + iconBigFileName + "," + iconSmallFileName);
				}
				// Written in Shift_JIS, the same encoding the 16-byte AppName check measured.
				File.WriteAllText(@"bin/" + jamFile, sb.ToString(), Encoding.GetEncoding("Shift_JIS"));
				
				// 完成した、jarファイル、jamファイルを出力フォルダへコピーする
				File.Copy(@"./bin/" + jarFile, Path.Combine(txtOutputFolder.Text, jarFile), true);
				File.Copy(@"./bin/" + jamFile, Path.Combine(txtOutputFolder.Text, jamFile), true);

				// ダウンロードリンク集Webを作成・アップロード
				{
					// The page lists every .jam file in ./bin, not just the one built now.
					StringBuilder html = new StringBuilder();
					html.AppendLine("<HTML>");
					html.AppendLine("<HEAD>");
					html.AppendLine("<TITLE>FCC for iAppli</TITLE>");
					html.AppendLine("</HEAD>");
					html.AppendLine("<BODY>");
					List<string[]> appNames = GetJamAppNames();
					foreach(string[] fileAndApp in appNames) {
						string objID	= Path.GetFileNameWithoutExtension(fileAndApp[0]);
						string jamName	= Path.GetFileName(fileAndApp[0]);
						string appName	= fileAndApp[1];
						// Each object's id is the jam base name. The ijam anchor on the next line
						// points back to it by "#id".
						html.AppendFormat("<OBJECT declare id=\"{0}\" data=\"{1}\" type=\"application/x-jam\"></OBJECT><BR>", objID, jamName);
						html.AppendFormat("<A ijam=\"#{0}\" href=\"notapplicable.html\">{1}</A><BR>", objID, appName);
					}
					html.AppendLine("</BODY>");
					html.AppendLine("</HTML>");
					File.WriteAllText(@"./bin/download.html", html.ToString(), Encoding.GetEncoding("Shift_JIS"));
					// FTPUpload throws ApplicationException on failure, and the outer catch
					// reports it. Files uploaded before the failure stay on the server.
					if(chkFTPUpload.Checked) {
						FTPUpload(@"./bin/" + jarFile);
						FTPUpload(@"./bin/" + jamFile);
						FTPUpload(@"./bin/download.html");
					}

					// ダウンロードリンク集にアクセスするかメッセージを表示する
					string url = "";
					// Trailing slashes and backslashes are trimmed, so a base of "x/" becomes
					// "x/download.html". Without an HTTPURL, the URL stays empty.
					if(!string.IsNullOrEmpty(Config.Instance.HTTPURL)) {
						url = Config.Instance.HTTPURL.TrimEnd(new char[]{'/', '\\'}) + "/download.html";
					}
					// The dialog is modal and disposed when closed. It receives the download URL,
					// which may be empty, and the local jam path.
					using(FormResult rs = new FormResult(url, @"./bin/" + jamFile)) {
						rs.ShowDialog();
					}
				}
				// 失敗した場合は、一時フォルダを削除しない。

			} catch (Exception ex) {
				// Any exception during the build ends here with its message; the temporary folders
				// are left as they are.
				Util.ShowErrorMessage(this.Text, "エラーが発生しました。\r\n" + ex.Message);

			} finally {
				Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Runs on every close, so the last on-screen values, including unbuilt ones, are saved.
		/// </summary>
		private void FormMain_FormClosing(object sender, FormClosingEventArgs e) {
			ReadFormData();
			Config.Instance.Save();
		}

		private void FTPUpload(string fileName) {
			try {
				// The remote name is the local file name appended to the configured FTP URL.
				string fileURL			= Path.Combine(Config.Instance.FTPURL, Path.GetFileName(fileName));
				System.Net.WebRequest ws		= System.Net.WebRequest.Create(fileURL);
				ws.Credentials			= new System.Net.NetworkCredential(Config.Instance.FTPUserId, Config.Instance.FTPPassword);
				// STOR is the FTP upload command; the request body becomes the file's content.
				ws.Method				= "STOR";
				using(Stream toStream = ws.GetRequestStream()) {
					using(FileStream fromStream = new FileStream(fileName, FileMode.Open)) {
						// Copies in 1024-byte chunks until Read returns 0; the final zero-length
						// Write adds nothing.
						byte[] buffer = new byte[1024];
						int readed = 0;
						do {
							readed			= fromStream.Read(buffer, 0, buffer.Length);
							toStream.Write(buffer, 0, readed);
						} while(readed != 0);
					}
				}
			} catch(Exception ex) {
				// Any failure is rethrown as ApplicationException with a prefixed message,
				// dropping the original exception type.
				throw new ApplicationException("FTPアップロード時にエラーが発生しました。\r\n" + ex.Message);
			}
		}

		private void btnFTPUpload_Click(object sender, EventArgs e) {
			// Only OK copies the edited values into Config; they are written to disk when the main
			// form closes.
			using(FormFTPSetting fs = new FormFTPSetting()) {
				fs.txtFTPURL.Text    = Config.Instance.FTPURL;
				fs.txtFTPUserId.Text = Config.Instance.FTPUserId;
				fs.txtFTPPassword.Text = Config.Instance.FTPPassword;
				fs.txtHTTPURL.Text	   = Config.Instance.HTTPURL;
				if(fs.ShowDialog() == DialogResult.OK) {
					Config.Instance.FTPURL		= fs.txtFTPURL.Text;
					Config.Instance.FTPUserId	= fs.txtFTPUserId.Text;
					Config.Instance.FTPPassword	= fs.txtFTPPassword.Text;
					Config.Instance.HTTPURL		= fs.txtHTTPURL.Text;
				}
			}
		}
		/// <summary>
		/// binフォルダにあるjam-fileのファイル名とアプリ名のセットのリストを返す。
		/// </summary>
		private List<string[]> GetJamAppNames() {
			// Returns one {jam path, app name} pair for each AppName line in each .jam file in
			// ./bin.
			List<string[]> results = new List<string[]>();
			foreach(string file in Directory.GetFiles(@"./bin", "*.jam", SearchOption.TopDirectoryOnly)) {
				string[] lines = File.ReadAllLines(file, Encoding.GetEncoding("Shift_JIS"));
				foreach(string line in lines) {
					string appName = "";
					if(line.StartsWith(@"AppName")) {
						try {
							// Skips "AppName" plus the three characters " = ", so "AppName = My
							// Game" gives "My Game". A line too short for this throws, is caught,
							// and leaves appName empty, so that line is skipped.
							appName = line.Substring(@"AppName".Length + 3);
						} catch {}
					}
					if(appName != "") {
						results.Add(new string[]{file, appName});
					}
				}
			}
			return results;
		}

		private void txtJarFileName_Leave(object sender, EventArgs e) {
			// The check is case-sensitive, so "Game.JAR" becomes "Game.JAR.jar", which the JAR
			// name check then rejects.
			if(txtJarFileName.Text != "" && !txtJarFileName.Text.EndsWith(@".jar")) {
				txtJarFileName.Text += @".jar";
			}
		}

		private void chkDoJaFOMA_CheckedChanged(object sender, EventArgs e) {
			// When checked, the card number is disabled and IsFormDataValid skips its 20-character
			// check.
			txtUserId.Enabled = !chkDoJaFOMA.Checked;
		}

		private void lblUserId_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// Opens the card-check dialog modally and disposes it on close.
			using(FormFomaCardCheck fc = new FormFomaCardCheck()) {
				fc.ShowDialog();
			}
		}

	}
}
