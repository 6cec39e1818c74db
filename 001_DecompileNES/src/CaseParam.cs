namespace TRS
{
    /// <summary>
    /// switch の case の情報（case の PC と goto 先の PC）
    /// </summary>
    public class CaseParam
    {
        public int PC;
        public int GotoPC;

        public CaseParam(int pc, int gotoPC)
        {
            this.PC = pc;
            this.GotoPC = gotoPC;
        }
    }
}
