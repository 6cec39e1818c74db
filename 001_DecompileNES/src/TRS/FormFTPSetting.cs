using System;
using System.Windows.Forms;

namespace TRS {
	/// <summary>
	/// FTPアップロードの設定（FTP URL、ユーザーID、パスワード、HTTP URL）を編集するダイアログ。
	/// 値の読み書きは呼び出し元（FormMain）が行います。
	/// </summary>
	public class FormFTPSetting : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components = null;
		private Label lblFTPURL;
		private Label lblFTPUserId;
		private Label lblFTPPassword;
		private Label lblHTTPURL;
		/// <summary>
		/// アップロード先のFTP URL。
		/// </summary>
		public TextBox txtFTPURL;
		/// <summary>
		/// FTPのユーザーID。
		/// </summary>
		public TextBox txtFTPUserId;
		/// <summary>
		/// FTPのパスワード。
		/// </summary>
		public TextBox txtFTPPassword;
		/// <summary>
		/// アップロード先を公開しているHTTP URL。
		/// </summary>
		public TextBox txtHTTPURL;
		private Button btnOK;
		private Button btnCancel;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing) {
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
			this.lblFTPURL = new System.Windows.Forms.Label();
			this.lblFTPUserId = new System.Windows.Forms.Label();
			this.lblFTPPassword = new System.Windows.Forms.Label();
			this.lblHTTPURL = new System.Windows.Forms.Label();
			this.txtFTPURL = new System.Windows.Forms.TextBox();
			this.txtFTPUserId = new System.Windows.Forms.TextBox();
			this.txtFTPPassword = new System.Windows.Forms.TextBox();
			this.txtHTTPURL = new System.Windows.Forms.TextBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblFTPURL
			// 
			this.lblFTPURL.AutoSize = true;
			this.lblFTPURL.Location = new System.Drawing.Point(12, 15);
			this.lblFTPURL.Name = "lblFTPURL";
			this.lblFTPURL.Size = new System.Drawing.Size(50, 12);
			this.lblFTPURL.TabIndex = 0;
			this.lblFTPURL.Text = "FTP URL";
			// 
			// txtFTPURL
			// 
			this.txtFTPURL.Location = new System.Drawing.Point(96, 12);
			this.txtFTPURL.Name = "txtFTPURL";
			this.txtFTPURL.Size = new System.Drawing.Size(300, 19);
			this.txtFTPURL.TabIndex = 1;
			// 
			// lblFTPUserId
			// 
			this.lblFTPUserId.AutoSize = true;
			this.lblFTPUserId.Location = new System.Drawing.Point(12, 42);
			this.lblFTPUserId.Name = "lblFTPUserId";
			this.lblFTPUserId.Size = new System.Drawing.Size(58, 12);
			this.lblFTPUserId.TabIndex = 2;
			this.lblFTPUserId.Text = "ユーザーID";
			// 
			// txtFTPUserId
			// 
			this.txtFTPUserId.Location = new System.Drawing.Point(96, 39);
			this.txtFTPUserId.Name = "txtFTPUserId";
			this.txtFTPUserId.Size = new System.Drawing.Size(300, 19);
			this.txtFTPUserId.TabIndex = 3;
			// 
			// lblFTPPassword
			// 
			this.lblFTPPassword.AutoSize = true;
			this.lblFTPPassword.Location = new System.Drawing.Point(12, 69);
			this.lblFTPPassword.Name = "lblFTPPassword";
			this.lblFTPPassword.Size = new System.Drawing.Size(52, 12);
			this.lblFTPPassword.TabIndex = 4;
			this.lblFTPPassword.Text = "パスワード";
			// 
			// txtFTPPassword
			// 
			this.txtFTPPassword.Location = new System.Drawing.Point(96, 66);
			this.txtFTPPassword.Name = "txtFTPPassword";
			this.txtFTPPassword.PasswordChar = '*';
			this.txtFTPPassword.Size = new System.Drawing.Size(300, 19);
			this.txtFTPPassword.TabIndex = 5;
			// 
			// lblHTTPURL
			// 
			this.lblHTTPURL.AutoSize = true;
			this.lblHTTPURL.Location = new System.Drawing.Point(12, 96);
			this.lblHTTPURL.Name = "lblHTTPURL";
			this.lblHTTPURL.Size = new System.Drawing.Size(58, 12);
			this.lblHTTPURL.TabIndex = 6;
			this.lblHTTPURL.Text = "HTTP URL";
			// 
			// txtHTTPURL
			// 
			this.txtHTTPURL.Location = new System.Drawing.Point(96, 93);
			this.txtHTTPURL.Name = "txtHTTPURL";
			this.txtHTTPURL.Size = new System.Drawing.Size(300, 19);
			this.txtHTTPURL.TabIndex = 7;
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(240, 126);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 8;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(321, 126);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 9;
			this.btnCancel.Text = "キャンセル";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// FormFTPSetting
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(408, 161);
			this.Controls.Add(this.lblFTPURL);
			this.Controls.Add(this.txtFTPURL);
			this.Controls.Add(this.lblFTPUserId);
			this.Controls.Add(this.txtFTPUserId);
			this.Controls.Add(this.lblFTPPassword);
			this.Controls.Add(this.txtFTPPassword);
			this.Controls.Add(this.lblHTTPURL);
			this.Controls.Add(this.txtHTTPURL);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFTPSetting";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FTP設定";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// フォームの初期化をします。
		/// </summary>
		public FormFTPSetting() {
			InitializeComponent();
		}
	}
}
