// NESFile: the ROM of the iappli runtime, read from the jar as FCC's
// NESFile.cs (002_main/src/NESFile.cs) reads a .nes file: the iNES header,
// the 512-byte trainer when the header has one (skipped), then PRG-ROM
// (16KB pages) and CHR-ROM (8KB pages). Bytes are kept as ints 0..255.
import java.io.DataInputStream;
import java.io.IOException;
import java.io.InputStream;

public class NESFile
{
	private int prgPageSize;
	private int chrPageSize;
	private int[] prgRom;
	private int[] chrRom;

	public int getPrgSize()
	{
		return prgPageSize * 0x4000;
	}

	public int[] getPrgRom()
	{
		return prgRom;
	}

	public int[] getChrRom()
	{
		return chrRom;
	}

	// name: the ROM's file name at the jar's root
	public void loadRom(String name)
	{
		InputStream in = getClass().getResourceAsStream("/" + name);
		if (in == null) {
			throw new RuntimeException(name + " is not in the jar.");
		}
		try {
			DataInputStream dis = new DataInputStream(in);
			try {
				int[] dataN = read(dis, 4);
				if (dataN[0] != 0x4E || dataN[1] != 0x45 || dataN[2] != 0x53 || dataN[3] != 0x1A) {
					throw new RuntimeException(name + " is not a NES file.");
				}
				prgPageSize = dis.readUnsignedByte();
				chrPageSize = dis.readUnsignedByte();
				int flags = dis.readUnsignedByte();
				read(dis, 9);
				if ((flags & 0x04) != 0) {
					read(dis, 512);
				}
				prgRom = read(dis, getPrgSize());
				chrRom = read(dis, chrPageSize * 0x2000);
			} finally {
				dis.close();
			}
		} catch (IOException e) {
			throw new RuntimeException(name + ": " + e.getMessage());
		}
	}

	private static int[] read(DataInputStream dis, int length) throws IOException
	{
		byte[] bytes = new byte[length];
		dis.readFully(bytes);
		int[] values = new int[length];
		for (int i = 0; i < length; i++) {
			values[i] = bytes[i] & 0xFF;
		}
		return values;
	}
}
