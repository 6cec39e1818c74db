namespace TRS
{
    /// <summary>
    /// アドレッシングモードごとに生成するコード片
    /// </summary>
    class AddressingCode
    {
        /// <summary>
        /// メモリ読み込みコード
        /// </summary>
        public string LdMem;
        /// <summary>
        /// メモリ書き込みコード（&lt;DATA&gt;に値が入る）
        /// </summary>
        public string StMem;
        /// <summary>
        /// メモリ書き込みコード（ストア命令用）
        /// </summary>
        public string StMem2;
        /// <summary>
        /// ジャンプ先へのコード
        /// </summary>
        public string Adr;

        public AddressingCode(string ldMem, string stMem, string stMem2, string adr, string address)
        {
            this.LdMem = ldMem;
            this.StMem = stMem;
            this.StMem2 = stMem2;
            this.Adr = adr;
        }
    }
}
