namespace TRS
{
    /// <summary>
    /// 各フラグを最後に書き込んだ命令の位置
    /// </summary>
    class InstructionInfo
    {
        public int AdrC;
        public int AdrZ;
        public int AdrI;
        public int AdrD;
        public int AdrB;
        public int AdrR;
        public int AdrV;
        public int AdrN;
    }
}
