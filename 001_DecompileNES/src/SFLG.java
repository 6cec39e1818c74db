// SFLG: the status register's flag bits, as FCC's SFlag.cs (002_main/src/SFlag.cs).
public final class SFLG
{
	public static final int C = 1;
	public static final int Z = 2;
	public static final int I = 4;
	public static final int D = 8;
	public static final int B = 16;
	public static final int R = 32;
	public static final int V = 64;
	public static final int N = 128;
}
