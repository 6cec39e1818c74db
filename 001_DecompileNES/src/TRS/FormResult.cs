using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TRS {
	/// <summary>
	/// iアプリの作成結果を表示するダイアログ。
	/// 作成したjamファイル名と、ダウンロードページのアドレス（指定されている場合）を表示します。
	/// </summary>
	public class FormResult : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components = null;
		private Label lblMessage;
		private Label lblURL;
		private LinkLabel lnkURL;
		private Button btnOK;

		/// <summary>
		/// ダウンロードページのアドレス。
		/// </summary>
		private string url;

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
			this.lblMessage = new System.Windows.Forms.Label();
			this.lblURL = new System.Windows.Forms.Label();
			this.lnkURL = new System.Windows.Forms.LinkLabel();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new System.Drawing.Point(12, 15);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(101, 12);
			this.lblMessage.TabIndex = 1;
			this.lblMessage.Text = "を作成しました。";
			// 
			// lblURL
			// 
			this.lblURL.AutoSize = true;
			this.lblURL.Location = new System.Drawing.Point(12, 42);
			this.lblURL.Name = "lblURL";
			this.lblURL.Size = new System.Drawing.Size(281, 12);
			this.lblURL.TabIndex = 2;
			this.lblURL.Text = "ダウンロードページ（クリックするとブラウザで開きます）：";
			// 
			// lnkURL
			// 
			this.lnkURL.AutoSize = true;
			this.lnkURL.Location = new System.Drawing.Point(12, 60);
			this.lnkURL.Name = "lnkURL";
			this.lnkURL.Size = new System.Drawing.Size(0, 12);
			this.lnkURL.TabIndex = 3;
			this.lnkURL.TabStop = true;
			this.lnkURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkURL_LinkClicked);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(317, 86);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 0;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// FormResult
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(404, 121);
			this.Controls.Add(this.lblMessage);
			this.Controls.Add(this.lblURL);
			this.Controls.Add(this.lnkURL);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormResult";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "作成完了";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// フォームの初期化をします。
		/// </summary>
		/// <param name="url">ダウンロードページのアドレス。空の場合はアドレスを表示しません。</param>
		/// <param name="jamFile">作成したjamファイル。</param>
		public FormResult(string url, string jamFile) {
			InitializeComponent();
			this.url = url;
			lblMessage.Text = Path.GetFileName(jamFile) + " を作成しました。";
			if(string.IsNullOrEmpty(url)) {
				lblURL.Visible = false;
				lnkURL.Visible = false;
			} else {
				lnkURL.Text = url;
			}
		}

		private void lnkURL_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			try {
				Process.Start(url);
				lnkURL.LinkVisited = true;
			} catch(Exception ex) {
				Util.ShowErrorMessage(this.Text, "ダウンロードページを開けませんでした。\r\n" + ex.Message);
			}
		}
	}
}
