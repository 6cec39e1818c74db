// ppu: the picture processing unit of the iappli runtime, the PPU half of
// FCC's CPU.cs (002_main/src/CPU.cs): the registers 0x2000-0x2007, sprite
// DMA (0x4014), the VBlank and sprite 0 flags, and Render, which draws BG and
// sprites into buffer as CPU.Render does (256x256 pixels, 0xRRGGBB).
public class ppu
{
	private final NES nes;

	private final int[] chrRom;		// PPU CHR memory
	private final int[] vram = new int[0x1000];		// PPU VRAM
	private final int[] palette = new int[0x20];	// palette
	private final int[] spriteRam = new int[0x100];	// sprite memory

	private int controlRegister1;
	private int controlRegister2;
	private int statusRegister;
	private int spriteMemoryAddress;
	private int bgScrollOffsetH;
	private int bgScrollOffsetV;
	private boolean isBGScrollOffsetH = true;
	private int ppuMemoryAddress;
	private int ppuMemoryAddressShift;
	private boolean isPpuReadFirst = true;

	// the picture: 256x256 pixels, 0xRRGGBB
	final int[] buffer = new int[0x10000];

	public ppu(NES nes, int[] chrRom)
	{
		this.nes = nes;
		this.chrRom = chrRom;
	}

	public void Render()
	{
		for (int i = 0; i < buffer.length; i++) buffer[i] = 0;

		if ((controlRegister2 & 0x10) != 0) { DrawSprite(32); }
		if ((controlRegister2 & 0x08) != 0) { DrawBG(); }
		if ((controlRegister2 & 0x10) != 0) { DrawSprite(0); }

		// clear what was drawn below line 240
		for (int i = 0xF000; i < 0x10000; i++) buffer[i] = 0;
	}

	public void SetSpriteZeroHit()
	{
		statusRegister = statusRegister | 0x40;
	}

	public void ClearSpriteZeroHit()
	{
		statusRegister = statusRegister & ~0x40;
	}

	public void SetVBlank()
	{
		statusRegister = statusRegister | 0x80;
		if ((controlRegister1 & 0x80) != 0) {
			nes.NMI();
		}
	}

	public void ClearVBlank()
	{
		statusRegister = statusRegister & 0xFF & ~0x80;
	}

	private int LdPPU(int address)
	{
		if (address <= 0x1FFF) {
			return chrRom[address];
		} else if (address <= 0x3EFF) {
			return vram[address & 0xFFF];
		} else if (address <= 0x3FFF) {
			return palette[address & 0x1F];
		} else {
			return 0;
		}
	}

	private void StPPU(int address, int val)
	{
		if (address <= 0x1FFF) {
		} else if (address <= 0x3EFF) {
			vram[address & 0xFFF] = val & 0xFF;
		} else if (address <= 0x3FFF) {
			address = address & 0x1F;
			if ((address & 3) == 0)
				return;
			palette[address] = val & 0xFF;
		}
	}

	// 0x2000
	public void SetControlRegister1(int val)
	{
		controlRegister1 = val;
	}

	// 0x2001
	public void SetControlRegister2(int val)
	{
		controlRegister2 = val;
	}

	// 0x2002
	public int GetStatusRegister()
	{
		isBGScrollOffsetH = true;
		ppuMemoryAddressShift = 0;
		int res = statusRegister;
		statusRegister &= 0x3F;
		return res;
	}

	// 0x2003
	public void SetSpriteMemoryAddress(int val)
	{
		spriteMemoryAddress = val;
	}

	// 0x2004
	public void SetSpriteMemoryData(int val)
	{
		spriteRam[spriteMemoryAddress] = val & 0xFF;
		spriteMemoryAddress = (spriteMemoryAddress + 1) & 0xFF;
	}

	// 0x2005
	public void SetBGScrollOffset(int val)
	{
		if (isBGScrollOffsetH) {
			bgScrollOffsetH = val;
		} else {
			bgScrollOffsetV = val;
		}
		isBGScrollOffsetH = !isBGScrollOffsetH;
	}

	// 0x2006
	public void SetPPUMemoryAddress(int val)
	{
		ppuMemoryAddress = ppuMemoryAddress & ((0xFF) << ppuMemoryAddressShift);
		ppuMemoryAddressShift = ppuMemoryAddressShift ^ 8;
		ppuMemoryAddress = ppuMemoryAddress | (val << ppuMemoryAddressShift);
		isPpuReadFirst = true;
	}

	// 0x2007
	public int GetPPUMemoryData()
	{
		if (isPpuReadFirst) {
			isPpuReadFirst = false;
			return 0;
		}
		int res = LdPPU(ppuMemoryAddress);
		if ((controlRegister1 & 0x04) == 0)
			ppuMemoryAddress = (ppuMemoryAddress + 1) & 0xFFFF;
		else
			ppuMemoryAddress = (ppuMemoryAddress + 32) & 0xFFFF;
		return res;
	}

	public void SetPPUMemoryData(int val)
	{
		StPPU(ppuMemoryAddress, val);
		if ((controlRegister1 & 0x04) == 0) {
			ppuMemoryAddress = (ppuMemoryAddress + 1) & 0xFFFF;
		} else {
			ppuMemoryAddress = (ppuMemoryAddress + 32) & 0xFFFF;
		}
	}

	// 0x4014: copies a page into sprite memory. Takes no clocks itself: the
	// translated code subtracts 512 after it, NES.StMem counts them for
	// ExecuteEmulation.
	public void DMA(NES nes, int address)
	{
		if (address <= 0x1F) {
			address = (address << 8) & 0x7FF;
			for (int i = 0; i < 0x100; i++) {
				spriteRam[i] = nes.wram[address + i];
			}
		} else if (address >= 0x80) {
			address = (address << 8) & nes.prgMask;
			for (int i = 0; i < 0x100; i++) {
				spriteRam[i] = nes.prgRom[address + i];
			}
		} else {
			address = (address << 8);
			for (int i = 0; i < 0x100; i++) {
				spriteRam[i] = nes.LdMemB(address + i) & 0xFF;
			}
		}
	}

	// background
	private void DrawBG()
	{
		int bgmemoffset = 0;
		if ((controlRegister1 & 0x10) != 0) {
			bgmemoffset = 0x1000;
		}
		for (int tiley = 0; tiley < 30; tiley++) {
			for (int tilex = 0; tilex < 32; tilex++) {
				int scnmemoffset = (controlRegister1 & 0x3) * 0x400;
				int nmadr = tiley << 5;
				int nmofs = tilex;
				int tileNumber = vram[scnmemoffset + nmadr + nmofs];
				int attribute = vram[scnmemoffset + 0x3C0 + (tiley >> 2) * 8 + (tilex >> 2)];
				int attributeShiftNumber = ((tiley & 2) << 1) + (tilex & 2);
				attribute = (attribute >> attributeShiftNumber) & 3;
				for (int j = 0; j < 8; j++) {
					int left = chrRom[bgmemoffset + (tileNumber << 4) + j];
					int right = chrRom[bgmemoffset + (tileNumber << 4) + j + 8];
					for (int i = 0; i < 8; i++) {
						int col = (attribute << 2) | (((right >> (7 - i)) & 1) << 1) | ((left >> (7 - i)) & 1);
						if ((col & 3) != 0) {
							int x = ((tilex << 3) + i - bgScrollOffsetH) & 0xFF;
							int y = ((tiley << 3) + j - bgScrollOffsetV) & 0xFF;
							int paletteIndex = palette[col] & 0x3F;
							buffer[(y << 8) + x] = paletteData[paletteIndex];
						}
					}
				}
			}
		}
	}

	// sprites of the given priority (0x20: behind BG, 0: in front)
	private void DrawSprite(int priority)
	{
		int spritememoffset = 0;
		if ((controlRegister1 & 8) != 0) {
			spritememoffset = 0x1000;
		}
		for (int c = 0; c < 64; c++) {
			int address = (c << 2);
			int y = spriteRam[address + 0x00];
			int tileNumber = spriteRam[address + 0x01];
			int attribute = spriteRam[address + 0x02];
			int x = spriteRam[address + 0x03];
			if ((attribute & 0x20) == priority) {
				for (int j = 0; j < 8; j++) {
					int left = chrRom[spritememoffset + (tileNumber << 4) + j];
					int right = chrRom[spritememoffset + (tileNumber << 4) + j + 8];
					for (int i = 0; i < 8; i++) {
						int col = ((attribute & 3) << 2) | (((right >> (7 - i)) & 1) << 1) | ((left >> (7 - i)) & 1);
						if ((col & 3) != 0) {
							int dx;
							if ((attribute & 0x40) == 0)
								dx = (x + i) & 0xFF;
							else
								dx = (x + 7 - i) & 0xFF;
							int dy;
							if ((attribute & 0x80) == 0)
								dy = (y + j) & 0xFF;
							else
								dy = (y + 7 - j) & 0xFF;
							int paletteIndex = palette[0x10 + col] & 0x3F;
							buffer[(dy << 8) + dx] = paletteData[paletteIndex];
						}
					}
				}
			}
		}
	}

	// palette data (0xRRGGBB)
	private static final int[] paletteData = {
		0x757575, 0x271B8F, 0x0000AB, 0x47009F, 0x8F0077, 0xAB0013, 0xA70000, 0x7F0B00,
		0x432F00, 0x004700, 0x005100, 0x003F17, 0x1B3F5F, 0x000000, 0x050505, 0x050505,
		0xBCBCBC, 0x0073EF, 0x233BEF, 0x8300F3, 0xBF00BF, 0xE7005B, 0xDB2B00, 0xCB4F0F,
		0x8B7300, 0x009700, 0x00AB00, 0x00933B, 0x00838B, 0x111111, 0x090909, 0x090909,
		0xFFFFFF, 0x3fbfFF, 0x5F97FF, 0xA78BFD, 0xF77BFF, 0xFF77B7, 0xFF7763, 0xFF9B3B,
		0xF3BF3F, 0x83D313, 0x4FDF4B, 0x58F898, 0x00EBDB, 0x666666, 0x0D0D0D, 0x0D0D0D,
		0xFFFFFF, 0xABE7FF, 0xC7D7FF, 0xD7CBFF, 0xFFC7FF, 0xFFC7DB, 0xFFBFB3, 0xFFDBAB,
		0xFFE7A3, 0xE3FFA3, 0xABF3BF, 0xB3FFCF, 0x9FFFF3, 0xDDDDDD, 0x111111, 0x111111
	};
}
