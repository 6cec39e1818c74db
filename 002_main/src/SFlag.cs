/*
 * Status register bit masks, C at bit 0 up to N at bit 7.
 */
namespace FCC
{
    public static class SFLG
    {
        public const int C = 1;
        public const int Z = 2;
        public const int I = 4;
        public const int D = 8;
        public const int B = 16;
        public const int R = 32;
        public const int V = 64;
        public const int N = 128;
    }
}
