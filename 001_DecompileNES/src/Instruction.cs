namespace TRS
{
    /// <summary>
    /// 命令情報クラス
    /// </summary>
    class Instruction
    {
        public int Opcode;
        /// <summary>
        /// 命令の長さ
        /// </summary>
        public int Length;
        /// <summary>
        /// クロック数
        /// </summary>
        public int Clock;

        /// <summary>
        /// ページ境界を越えた際のクロック数
        /// </summary>
        public int PageCrossClock;

        /// <summary>
        /// 分岐成立時のクロック数
        /// </summary>
        public int BranchClock;
        public AddressingMode AddressingMode;
        public string Syntax;
        /// <summary>
        /// true ならジャンプ命令
        /// </summary>
        public bool IsJump;
        /// <summary>
        /// true なら分岐命令
        /// </summary>
        public bool IsBranch;
        /// <summary>
        /// true ならＰＣ相対命令
        /// </summary>
        public bool IsReferencePC;
        /// <summary>
        /// read flags
        /// </summary>
        public int ReadFlags;
        /// <summary>
        /// write flags
        /// </summary>
        public int WriteFlags;

        public Instruction(int opcode, int length, int clock, int pageCrossClock, int branchClock, AddressingMode addressingMode, string syntax, bool isJump, bool isBranch, bool isReferencePC, int readFlags, int writeFlags)
        {
            this.Opcode = opcode;
            this.Length = length;
            this.Clock = clock;
            this.PageCrossClock = pageCrossClock;
            this.BranchClock = branchClock;
            this.AddressingMode = addressingMode;
            this.Syntax = syntax;
            this.IsJump = isJump;
            this.IsBranch = isBranch;
            this.IsReferencePC = isReferencePC;
            this.ReadFlags = readFlags;
            this.WriteFlags = writeFlags;
        }
    }
}
