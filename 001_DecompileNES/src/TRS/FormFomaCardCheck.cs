using System;
using System.Windows.Forms;

namespace TRS {
	/// <summary>
	/// USER IDに指定するFOMAカード番号（製造番号）の確認方法を説明するダイアログ。
	/// </summary>
	public class FormFomaCardCheck : System.Windows.Forms.Form {
		private System.ComponentModel.IContainer components = null;
		private Label lblExplanation;
		private Button btnOK;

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
			this.lblExplanation = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblExplanation
			// 
			this.lblExplanation.AutoSize = true;
			this.lblExplanation.Location = new System.Drawing.Point(12, 12);
			this.lblExplanation.Name = "lblExplanation";
			this.lblExplanation.Size = new System.Drawing.Size(400, 120);
			this.lblExplanation.TabIndex = 0;
			this.lblExplanation.Text = "USER IDには、iアプリを実行する携帯電話に挿しているFOMAカードの\r\n" +
				"製造番号（FOMAカード番号、英数字20桁）を入力します。\r\n" +
				"\r\n" +
				"製造番号は次の場所で確認できます。\r\n" +
				"　・FOMAカード（UIMカード）の裏面に印刷されている20桁の番号\r\n" +
				"　・携帯電話のメニューの「設定」→「端末情報」など\r\n" +
				"　　（メニューの場所は機種によって異なります）\r\n" +
				"\r\n" +
				"DoJaエミュレータで実行する場合は、「DoJaエミュレータのFOMAカード番号を指定」を\r\n" +
				"チェックすると、エミュレータの番号が使われるため、USER IDの入力は不要です。";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(377, 150);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// FormFomaCardCheck
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new System.Drawing.Size(464, 185);
			this.Controls.Add(this.lblExplanation);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormFomaCardCheck";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "FOMAカード番号";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// フォームの初期化をします。
		/// </summary>
		public FormFomaCardCheck() {
			InitializeComponent();
		}
	}
}
