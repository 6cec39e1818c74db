// nesApu: the sound registers 0x4000-0x401F of the iappli runtime. As in
// FCC's CPU.cs there is no sound: writes are kept, reads give 0 as
// CPU.LdMemB does for these addresses.
public class nesApu
{
	private final int[] regs = new int[0x20];

	public int readReg()
	{
		return 0;
	}

	public void writeReg(int address, int data)
	{
		regs[address & 0x1F] = data;
	}
}
