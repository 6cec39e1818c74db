using FCC;

namespace TRS
{
    /// <summary>
    /// ステータスフラグ（値は FCC の SFLG と同じ）
    /// </summary>
    static class Flag
    {
        public const int C = SFLG.C;
        public const int Z = SFLG.Z;
        public const int I = SFLG.I;
        public const int D = SFLG.D;
        public const int B = SFLG.B;
        public const int R = SFLG.R;
        public const int V = SFLG.V;
        public const int N = SFLG.N;
        public const int NZ = N | Z;
    }
}
