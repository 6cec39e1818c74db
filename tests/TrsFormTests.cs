using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using TRS;
using Xunit;

namespace Tests
{
    public class TrsFormTests : IDisposable
    {
        readonly string folder = NesRom.NewFolder();
        readonly string oldCurrent = Directory.GetCurrentDirectory();
        readonly TRS.FormMain form = new TRS.FormMain();

        public TrsFormTests()
        {
            Call("FormMain_Load", EventArgs.Empty);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(oldCurrent);
            form.Dispose();
        }

        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(owner);
        }

        T Field<T>(string name)
        {
            return Field<T>(form, name);
        }

        void Call(string name, EventArgs e)
        {
            typeof(TRS.FormMain).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, e });
        }

        /// <summary>
        /// 実行できる値を入れる。
        /// </summary>
        void FillValidFields(string rom)
        {
            Field<TextBox>("txtDoJaFolder").Text = "doja";
            Field<TextBox>("txtJavaSDK").Text = "/usr/bin";
            Field<TextBox>("txtUserId").Text = "123456789ABCDEF1231F";
            Field<CheckBox>("chkDoJaFOMA").Checked = false;
            Field<TextBox>("txtiAppName").Text = "テスト";
            Field<TextBox>("txtNesFile").Text = rom;
            Field<TextBox>("txtOutputFolder").Text = folder;
            Field<TextBox>("txtJarFileName").Text = "game.jar";
            Field<RadioButton>("rbIconAuto").Checked = true;
            Field<CheckBox>("chkExecuteCountFile").Checked = false;
            Field<CheckBox>("chkJumpInCountFile").Checked = false;
        }

        string[] Execute()
        {
            using (Dialogs dialogs = new Dialogs(f => DialogResult.Cancel))
            {
                Call("btnExecute_Click", EventArgs.Empty);
                return dialogs.Seen.ToArray();
            }
        }

        [Fact]
        public void SettingsAreSavedBesideTrsOnCloseAndLoadedOnStart()
        {
            string configFile = Path.Combine(Application.StartupPath, "Config.xml");
            Assert.Equal(Config.Instance.DoJaFolder, Field<TextBox>("txtDoJaFolder").Text);
            Field<TextBox>("txtiAppName").Text = "保存テスト";
            Field<CheckBox>("chkFTPUpload").Checked = true;
            try
            {
                Call("FormMain_FormClosing", new FormClosingEventArgs(CloseReason.UserClosing, false));
                Config loaded = (Config)typeof(Config).GetMethod("Load", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                Assert.Equal("保存テスト", loaded.IAppliName);
                Assert.True(loaded.IsFTPUpload);
            }
            finally
            {
                File.Delete(configFile);
                Config.Instance.IsFTPUpload = false;
            }
        }

        [Fact]
        public void FieldsFollowTheirRules()
        {
            TextBox jar = Field<TextBox>("txtJarFileName");
            jar.Text = "game";
            Call("txtJarFileName_Leave", EventArgs.Empty);
            Assert.Equal("game.jar", jar.Text);
            Call("txtJarFileName_Leave", EventArgs.Empty);
            Assert.Equal("game.jar", jar.Text);

            Field<CheckBox>("chkDoJaFOMA").Checked = true;
            Assert.False(Field<TextBox>("txtUserId").Enabled);
            Field<CheckBox>("chkDoJaFOMA").Checked = false;
            Assert.True(Field<TextBox>("txtUserId").Enabled);

            Field<RadioButton>("rbIconManual").Checked = true;
            Assert.True(Field<Button>("btnIconBig").Enabled);
            Field<RadioButton>("rbIconNon").Checked = true;
            Assert.False(Field<TextBox>("txtIconSmallFileName").Enabled);
        }

        [Fact]
        public void FtpSettingsAreKeptOnOkAndDroppedOnCancel()
        {
            string oldUrl = Config.Instance.FTPURL;
            try
            {
                using (new Dialogs(f => { ((FormFTPSetting)f).txtFTPURL.Text = "ftp://127.0.0.1:2121/"; ((FormFTPSetting)f).txtFTPPassword.Text = "pw"; return DialogResult.OK; }))
                {
                    Call("btnFTPUpload_Click", EventArgs.Empty);
                }
                Assert.Equal("ftp://127.0.0.1:2121/", Config.Instance.FTPURL);
                Assert.Equal("pw", Config.Instance.FTPPassword);

                using (new Dialogs(f => { ((FormFTPSetting)f).txtFTPURL.Text = "ftp://other/"; return DialogResult.Cancel; }))
                {
                    Call("btnFTPUpload_Click", EventArgs.Empty);
                }
                Assert.Equal("ftp://127.0.0.1:2121/", Config.Instance.FTPURL);
            }
            finally
            {
                Config.Instance.FTPURL = oldUrl;
                Config.Instance.FTPPassword = "";
            }
        }

        [Fact]
        public void UserIdLinkOpensTheFomaCardDialog()
        {
            using (Dialogs dialogs = new Dialogs())
            {
                Call("lblUserId_LinkClicked", new LinkLabelLinkClickedEventArgs(null));
                Assert.Equal(new[] { "FormFomaCardCheck" }, dialogs.Seen);
            }
        }

        [Fact]
        public void EachWrongFieldGivesItsOwnMessage()
        {
            string rom = NesRom.Write(folder, "game.nes");
            var cases = new (Action, string)[] {
                (() => Field<TextBox>("txtDoJaFolder").Text = "", "iαppli Development Kitのフォルダを指定してください。"),
                (() => Field<TextBox>("txtUserId").Text = "123", "FOMAカード番号（USER ID）を20桁で指定してください。"),
                (() => Field<TextBox>("txtiAppName").Text = "あいうえおかきくけ", "iアプリ名を16バイト以下で指定してください。"),
                (() => Field<TextBox>("txtJarFileName").Text = "ゲーム.jar", "JARファイル名が不正です。\r\n半角英数字とハイフン、アンダーバーだけのファイル名を指定してください。"),
                (() => Field<RadioButton>("rbIconManual").Checked = true, "アイコンファイル（大）指定してください。"),
                (() => Field<CheckBox>("chkJumpInCountFile").Checked = true, "JumpInCountファイルを指定してください。"),
            };
            foreach (var (breakField, message) in cases)
            {
                FillValidFields(rom);
                Field<TextBox>("txtIconBigFileName").Text = "";
                Field<TextBox>("txtJumpInCountFile").Text = "";
                breakField();
                Assert.Equal(new[] { message }, Execute());
            }

            // USER ID はDoJaエミュレータの番号を使う時は見ない。次は確認で、キャンセルすると何もしない
            FillValidFields(rom);
            Field<TextBox>("txtUserId").Text = "";
            Field<CheckBox>("chkDoJaFOMA").Checked = true;
            Assert.Equal(new[] { "実行してよろしいですか？" }, Execute());
        }

        [Fact]
        public void RomThatIsNotMapper0IsRefused()
        {
            FillValidFields(NesRom.Write(folder, "mmc1.nes", mapper: 1));
            using (Dialogs dialogs = new Dialogs())
            {
                Call("btnExecute_Click", EventArgs.Empty);
                Assert.Equal(new[] { "実行してよろしいですか？", "mmc1.nesは、マッパー0ではありません。" }, dialogs.Seen);
            }
            Assert.Empty(Directory.GetFiles(folder, "*.jar"));
        }
    }
}
