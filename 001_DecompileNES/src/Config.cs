using System;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace TRS
{
    /// <summary>
    /// DoJaNesタブの設定の格納クラス
    /// </summary>
    [Serializable]
    public class Config
    {
        /// <summary>
        /// 「DoJa/FOMAConvert」から呼ばれたかどうか
        /// </summary>
        public bool IsDoJaFOMA;

        /// <summary>
        /// DoJaのフォルダ
        /// </summary>
        public string DoJaFolder = @"C:\iDKDoJa5.1\";

        public string JavaSDKFolder = @"C:\j2sdk1.4.2_19\bin\";

        /// <summary>
        /// ユーザーID
        /// </summary>
        public string UserId = "123456789ABCDEF1231F";

        /// <summary>
        /// プログラムファイル名
        /// </summary>
        public string NesFileName = "";

        /// <summary>
        /// 出力フォルダ
        /// </summary>
        public string OutputFolder = "";

        /// <summary>
        /// ".jar"ファイル名
        /// </summary>
        public string JarFileName = "";

        /// <summary>
        /// Class名
        /// </summary>
        public string IAppliName = "";

        /// <summary>
        /// アイコンを自動で作成するかどうか
        /// </summary>
        public bool IsIconAuto = true;

        public bool IsIconManulal;
        public bool IsIconNon;

        public string IconBigFileName;
        public string IconSmallFileName;

        /// <summary>
        /// 公式ログコードを出力するかどうか
        /// </summary>
        public bool IsGenerateWriteLogCode;

        /// <summary>
        /// 実行回数ファイル名
        /// </summary>
        public string ExecuteCountFile = "";

        /// <summary>
        /// ジャンプ頻度ファイル名
        /// </summary>
        public string JumpInCountFile = "";

        /// <summary>
        /// ファイルに実行回数を埋めるかどうか
        /// </summary>
        public bool IsExecuteCountFile;

        /// <summary>
        /// ファイルに飛び込み回数を埋めるかどうか
        /// </summary>
        public bool IsJumpInCountFile;

        /// <summary>
        /// フラグレジスタ演算最適化
        /// </summary>
        public bool IsOptimFlgReg = true;

        /// <summary>
        /// コード生成率
        /// </summary>
        public int CodeGenPercent = 100;

        /// <summary>
        /// ＦＴＰサーバにファイルを転送するかどうか
        /// </summary>
        public bool IsFTPUpload;

        public string FTPURL = @"ftp://hogehoge.com/";

        public string FTPUserId = "";

        public string FTPPassword = "";

        public string HTTPURL = @"http://hogehoge.com/";


        public bool IsScreen2X;
        private static object syncRoot = new Object();
 
        private static volatile Config instance;

        public static Config Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        if (instance == null)
                        {
                            instance = Load();
                        }
                    }
                }

                return instance;
            }
        }

        private static Config Load()
        {
            Config config;
            try
            {
                    using (FileStream fs = new FileStream(
                        Path.Combine(Application.StartupPath, "Config.xml"),
                        FileMode.Open, FileAccess.Read))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(Config));
                        config = (Config)serializer.Deserialize(fs);
                    }
            }
            catch (FileNotFoundException)
            {
                config = new Config();
            }

            return config;
        }

        public void Save()
        {
            using (FileStream fs = new FileStream(
                Path.Combine(Application.StartupPath, "Config.xml"),
                FileMode.Create, FileAccess.Write))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(Config));
                serializer.Serialize(fs, this);
            }
        }
    }
}
