// NES: the 6502 CPU of the iappli runtime, the Java half of FCC's CPU.cs
// (002_main/src/CPU.cs): registers, memory map, stack, flags, NMI and
// ExecuteEmulation, the interpreter that runs whatever the translated code
// does not cover.
//
// TRS keeps this file up to and including the marker line at its end and
// appends the translated code (LoadRom, getUSER_ID, ExecuteFast and the
// Execute<N> methods) and the class's closing brace.
//
// T holds N and Z as CPU.cs's T does: Z is set when T <= 0, N is bit 7 of T.
// V holds the overflow flag in its bit 7. C is 0 or 1. I, D, B and R hold
// their flag's bit (SFLG) or 0.
public class NES
{
	// registers
	int A;		// accumulator
	int X;		// index register
	int Y;		// index register
	int SP;		// stack pointer, 0..255
	int PC;		// program counter
	int CLK;	// clocks left to run

	// status register
	int C;		// carry
	int T;		// N and Z
	int V;		// overflow (bit 7)
	int I;		// interrupt disable
	int D;		// decimal
	int B;		// break
	int R;		// unused bit 5

	// memory
	final int[] wram;	// work RAM, 0x800 bytes
	final int[] prgRom;	// PRG-ROM
	final int prgMask;	// PRG-ROM size - 1

	// peripherals
	final ppu ppu;
	final pad pad;
	final nesApu nesApu;

	// clocks taken by sprite DMA (0x4014) written through StMem, subtracted
	// by ExecuteEmulation as CPU.cs subtracts its DMAClk
	int DMAClk;

	public NES(NESFile nesFile)
	{
		SP = 0xFF;
		CLK = 0;

		wram = new int[0x0800];
		prgRom = nesFile.getPrgRom();
		prgMask = nesFile.getPrgSize() - 1;

		ppu = new ppu(this, nesFile.getChrRom());
		pad = new pad();
		nesApu = new nesApu();

		R = SFLG.R;

		// reset vector
		PC = LdMemB(0xFFFD) << 8 | LdMemB(0xFFFC);
	}

	// interrupt
	public void NMI()
	{
		B = 0;
		PushStackW(PC);
		PushStackB(BindFlags());
		I = SFLG.I;
		PC = LdMemB(0xFFFB) << 8 | LdMemB(0xFFFA);
	}

	// flags into the status byte
	final int BindFlags()
	{
		return C | (T <= 0 ? SFLG.Z : 0) |
				I | D | B | R |
				((V & 0x80) != 0 ? SFLG.V : 0) |
				((T & 0x80) != 0 ? SFLG.N : 0);
	}

	// status byte into the flags
	final void UnbindFlags(int p)
	{
		C = (p & SFLG.C);
		I = (p & SFLG.I);
		D = (p & SFLG.D);
		B = (p & SFLG.B);
		R = (p & SFLG.R);
		V = (p << 1);
		T = ((p & 0x82) ^ 0x02) | ((p & 0x02) << 30);
	}

	// memory
	final int LdMemB(int address)
	{
		if (address <= 0x1FFF) {
			return wram[address & 0x7FF];
		} else if (address >= 0x8000) {
			return prgRom[address & prgMask];
		} else if (address <= 0x3FFF) {
			switch (address & 7) {
				case 2: return ppu.GetStatusRegister();
				case 7: return ppu.GetPPUMemoryData();
				default: return 0;
			}
		} else if (address <= 0x401F) {
			switch (address & 31) {
				case 22: return pad.GetPad1();
				case 23: return pad.GetPad2();
				default: return nesApu.readReg();
			}
		} else {
			return 0;
		}
	}

	private int LdMemB_PRG(int address)
	{
		if (address >= 0x8000) {
			return prgRom[address & prgMask];
		}
		return LdMemB(address);
	}

	final int LdMemW(int address)
	{
		if (address >= 0x8000) {
			return prgRom[address & prgMask] | prgRom[(address + 1) & prgMask] << 8;
		} else if (address <= 0x1FFF) {
			return wram[address & 0x7FF] | wram[(address + 1) & 0x7FF] << 8;
		} else {
			return LdMemB(address) | LdMemB(address + 1) << 8;
		}
	}

	// a pointer from the zero page, as the translated (zp,X) and (zp),Y
	// read it: wraps at 0xFF like ExecuteFast's (zp,X) and (zp),Y (CPU.cs's
	// own LdWramW, a debugging aid, wraps at 0x7FF)
	final int LdWramW(int address)
	{
		return wram[address & 0xFF] | wram[(address + 1) & 0xFF] << 8;
	}

	final int LdPrgRomW(int address)
	{
		return prgRom[address & prgMask] | prgRom[(address + 1) & prgMask] << 8;
	}

	final void StMem(int address, int val)
	{
		if (address <= 0x1FFF) {
			wram[address & 0x7FF] = val & 0xFF;
		} else if (address <= 0x3FFF) {
			switch (address & 7) {
				case 0: ppu.SetControlRegister1(val); break;
				case 1: ppu.SetControlRegister2(val); break;
				case 2: break;
				case 3: ppu.SetSpriteMemoryAddress(val); break;
				case 4: ppu.SetSpriteMemoryData(val); break;
				case 5: ppu.SetBGScrollOffset(val); break;
				case 6: ppu.SetPPUMemoryAddress(val); break;
				case 7: ppu.SetPPUMemoryData(val); break;
			}
		} else if (address <= 0x401F) {
			switch (address & 31) {
				case 20: ppu.DMA(this, val); DMAClk += 512; break;
				case 22: pad.SetPad1(val); break;
				case 23: break;
				default: nesApu.writeReg(address, val); break;
			}
		}
	}

	// stack
	final void PushStackB(int val)
	{
		wram[SP + 0x100] = val & 0xFF;
		SP = (SP - 1) & 0xFF;
	}

	final int PullStackB()
	{
		SP = (SP + 1) & 0xFF;
		return wram[SP + 0x100];
	}

	final void PushStackW(int val)
	{
		wram[SP + 0x100] = (val >> 8) & 0xFF;
		SP = (SP - 1) & 0xFF;
		wram[SP + 0x100] = val & 0xFF;
		SP = (SP - 1) & 0xFF;
	}

	final int PullStackW()
	{
		SP = (SP + 1) & 0xFF;
		int val = wram[SP + 0x100];
		SP = (SP + 1) & 0xFF;
		val |= wram[SP + 0x100] << 8;
		return val;
	}

	// Interprets from PC as the inner loop of CPU.ExecuteFast does: runs
	// instructions until a taken branch, a jump (JMP, JSR, RTS, RTI, BRK) or
	// an opcode that loop does not know (skipped as one byte, no clocks),
	// then subtracts the clocks of the sprite DMAs done meanwhile.
	final void ExecuteEmulation()
	{
		int A = this.A;
		int T = this.T;
		int CLK = this.CLK;
		int C = this.C;
		int X = this.X;
		int Y = this.Y;
		int pc = this.PC;
		final int[] wram = this.wram;
		int val;
		int adr;
		int _A;
		int _X;
		int _Y;

		while (true) {
			int opcode = LdMemB_PRG(pc++);
			switch (opcode) {
				case 0x69:
					val = LdMemB(pc++);
					T = A + val + C;
					C = T >> 8;
					V = (T ^ A) & (T ^ val);
					A = T = T & 0xFF;
					CLK -= 2;
					continue;
				case 0x65:
					val = wram[LdMemB_PRG(pc++)];
					T = A + val + C;
					C = T >> 8;
					V = (T ^ A) & (T ^ val);
					A = T = T & 0xFF;
				    CLK -= 3;
					continue;
				case 0x75:
					val = wram[LdMemB_PRG(pc++) + X & 0xFF];
					T = A + val + C;
					C = T >> 8;
					V = (T ^ A) & (T ^ val);
					A = T = T & 0xFF;
					CLK -= 4;
					continue;
				case 0x6D:
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = A + val + C;
					C = T >> 8;
					V = (T ^ A) & (T ^ val);
					A = T = T & 0xFF;
					CLK -= 4;
					continue;
				case 0x7D:
					val = LdMemB(LdMemW(pc) + X);
					pc += 2;
					T = A + val + C;
					C = T >> 8;
					V = (T ^ A) & (T ^ val);
					A = T = T & 0xFF;
					CLK -= 4;
					continue;
				case 0x79:
					val = LdMemB(LdMemW(pc) + Y);
					pc += 2;
					T = A + val + C;
					C = T >> 8;
					V = (T ^ A) & (T ^ val);
					A = T = T & 0xFF;
					CLK -= 4;
					continue;
				case 0x61:
					adr = LdMemB_PRG(pc++) + X;
					adr = wram[adr & 0xFF] | wram[(adr + 1) & 0xFF] << 8;
					val = LdMemB(adr);
					T = A + val + C;
					C = T >> 8;
					V = (T ^ A) & (T ^ val);
					A = T = T & 0xFF;
					CLK -= 6;
					continue;
				case 0x71:
					adr = LdMemB_PRG(pc++);
					adr = (wram[adr] | wram[(adr + 1) & 0xFF] << 8) + Y;
					val = LdMemB(adr);
					T = A + val + C;
					C = T >> 8;
					V = (T ^ A) & (T ^ val);
					A = T = T & 0xFF;
					CLK -= 5;
					continue;
				case 0xE9:
					val = LdMemB(pc++);
					T = A - val - (C ^ 1);
					C = (~T) >> 8 & 1;
					V = (A ^ T) & (A ^ val);
					A = T = T & 0xFF;
					CLK -= 2;
					continue;
				case 0xE5:
					val = wram[LdMemB_PRG(pc++)];
					T = A - val - (C ^ 1);
					C = (~T) >> 8 & 1;
					V = (A ^ T) & (A ^ val);
					A = T = T & 0xFF;
					CLK -= 3;
					continue;
				case 0xF5:
					val = wram[LdMemB_PRG(pc++) + X & 0xFF];
					T = A - val - (C ^ 1);
					C = (~T) >> 8 & 1;
					V = (A ^ T) & (A ^ val);
					A = T = T & 0xFF;
					CLK -= 4;
					continue;
				case 0xED:
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = A - val - (C ^ 1);
					C = (~T) >> 8 & 1;
					V = (A ^ T) & (A ^ val);
					A = T = T & 0xFF;
					CLK -= 4;
					continue;
				case 0xFD:
					val = LdMemB(LdMemW(pc) + X);
					pc += 2;
					T = A - val - (C ^ 1);
					C = (~T) >> 8 & 1;
					V = (A ^ T) & (A ^ val);
					A = T = T & 0xFF;
					CLK -= 4;
					continue;
				case 0xF9:
					val = LdMemB(LdMemW(pc) + Y);
					pc += 2;
					T = A - val - (C ^ 1);
					C = (~T) >> 8 & 1;
					V = (A ^ T) & (A ^ val);
					A = T = T & 0xFF;
					CLK -= 4;
					continue;
				case 0xE1:
					adr = LdMemB_PRG(pc++) + X;
					adr = wram[adr & 0xFF] | wram[(adr + 1) & 0xFF] << 8;
					val = LdMemB(adr);
					T = A - val - (C ^ 1);
					C = (~T) >> 8 & 1;
					V = (A ^ T) & (A ^ val);
					A = T = T & 0xFF;
					CLK -= 6;
					continue;
				case 0xF1:
					adr = LdMemB_PRG(pc++);
					adr = (wram[adr] | wram[(adr + 1) & 0xFF] << 8) + Y;
					val = LdMemB(adr);
					T = A - val - (C ^ 1);
					C = (~T) >> 8 & 1;
					V = (A ^ T) & (A ^ val);
					A = T = T & 0xFF;
					CLK -= 5;
					continue;
				case 0x29:
					val = LdMemB_PRG(pc++);
					T = A = A & val;
					CLK -= 2;
					continue;
				case 0x25:
					val = wram[LdMemB_PRG(pc++)];
					T = A = A & val;
					CLK -= 3;
					continue;
				case 0x35:
					val = wram[LdMemB_PRG(pc++) + X & 0xFF];
					T = A = A & val;
					CLK -= 4;
					continue;
				case 0x2D:
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = A = A & val;
					CLK -= 4;
					continue;
				case 0x3D:
					val = LdMemB(LdMemW(pc) + X);
					pc += 2;
					T = A = A & val;
					CLK -= 4;
					continue;
				case 0x39:
					val = LdMemB(LdMemW(pc) + Y);
					pc += 2;
					T = A = A & val;
					CLK -= 4;
					continue;
				case 0x21:
					adr = LdMemB_PRG(pc++) + X;
					adr = wram[adr & 0xFF] | wram[(adr + 1) & 0xFF] << 8;
					val = LdMemB(adr);
					T = A = A & val;
					CLK -= 6;
					continue;
				case 0x31:
					adr = LdMemB_PRG(pc++);
					adr = (wram[adr] | wram[(adr + 1) & 0xFF] << 8) + Y;
					val = LdMemB(adr);
					T = A = A & val;
					CLK -= 5;
					continue;
				case 0x09:
					val = LdMemB_PRG(pc++);
					T = A = A | val;
					CLK -= 2;
					continue;
				case 0x05:
					val = wram[LdMemB_PRG(pc++)];
					T = A = A | val;
					CLK -= 3;
					continue;
				case 0x15:
					val = wram[LdMemB_PRG(pc++) + X & 0xFF];
					T = A = A | val;
					CLK -= 4;
					continue;
				case 0x0D:
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = A = A | val;
					CLK -= 4;
					continue;
				case 0x1D:
					val = LdMemB(LdMemW(pc) + X);
					pc += 2;
					T = A = A | val;
					CLK -= 4;
					continue;
				case 0x19:
					val = LdMemB(LdMemW(pc) + Y);
					pc += 2;
					T = A = A | val;
					CLK -= 4;
					continue;
				case 0x01:
					adr = LdMemB_PRG(pc++) + X;
					adr = wram[adr & 0xFF] | wram[(adr + 1) & 0xFF] << 8;
					val = LdMemB(adr);
					T = A = A | val;
					CLK -= 6;
					continue;
				case 0x11:
					adr = LdMemB_PRG(pc++);
					adr = (wram[adr] | wram[(adr + 1) & 0xFF] << 8) + Y;
					val = LdMemB(adr);
					T = A = A | val;
					CLK -= 5;
					continue;
				case 0x49:
					val = LdMemB_PRG(pc++);
					T = A = A ^ val;
					CLK -= 2;
					continue;
				case 0x45:
					val = wram[LdMemB_PRG(pc++)];
					T = A = A ^ val;
					CLK -= 3;
					continue;
				case 0x55:
					val = wram[LdMemB_PRG(pc++) + X & 0xFF];
					T = A = A ^ val;
					CLK -= 4;
					continue;
				case 0x4D:
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = A = A ^ val;
					CLK -= 4;
					continue;
				case 0x5D:
					val = LdMemB(LdMemW(pc) + X);
					pc += 2;
					T = A = A ^ val;
					CLK -= 4;
					continue;
				case 0x59:
					val = LdMemB(LdMemW(pc) + Y);
					pc += 2;
					T = A = A ^ val;
					CLK -= 4;
					continue;
				case 0x41:
					adr = LdMemB_PRG(pc++) + X;
					adr = wram[adr & 0xFF] | wram[(adr + 1) & 0xFF] << 8;
					val = LdMemB(adr);
					T = A = A ^ val;
					CLK -= 6;
					continue;
				case 0x51:
					adr = LdMemB_PRG(pc++);
					adr = (wram[adr] | wram[(adr + 1) & 0xFF] << 8) + Y;
					val = LdMemB(adr);
					T = A = A ^ val;
					CLK -= 5;
					continue;

				case 0x0A:
					C = A >> 7;
					T = A = (A << 1) & 0xFF;
					CLK -= 2;
					continue;
				case 0x06:
					adr = LdMemB_PRG(pc++);
					val = LdMemB(adr);
					C = val >> 7;
					T = (val << 1) & 0xFF;
					StMem(adr, T);
					CLK -= 5;
					continue;
				case 0x16:
					adr = LdMemB_PRG(pc++) + X & 0xFF;
					val = LdMemB(adr);
					C = val >> 7;
					T = (val << 1) & 0xFF;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x0E:
					adr = LdMemW(pc);
					pc += 2;
					val = LdMemB(adr);
					C = val >> 7;
					T = (val << 1) & 0xFF;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x1E:
					adr = LdMemW(pc) + X;
					pc += 2;
					val = LdMemB(adr);
					C = val >> 7;
					T = (val << 1) & 0xFF;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x4A:
					C = A & 1;
					T = A = A >> 1;
					CLK -= 2;
					continue;
				case 0x46:
					adr = LdMemB_PRG(pc++);
					val = LdMemB(adr);
					C = val & 1;
					T = val >> 1;
					StMem(adr, T);
					CLK -= 5;
					continue;
				case 0x56:
					adr = LdMemB_PRG(pc++) + X & 0xFF;
					val = LdMemB(adr);
					C = val & 1;
					T = val >> 1;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x4E:
					adr = LdMemW(pc);
					pc += 2;
					val = LdMemB(adr);
					C = val & 1;
					T = val >> 1;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x5E:
					adr = LdMemW(pc) + X;
					pc += 2;
					val = LdMemB(adr);
					C = val & 1;
					T = val >> 1;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x2A:
					val = A;
					T = A = ((A << 1) | C) & 0xFF;
					C = val >> 7;
					CLK -= 2;
					continue;
				case 0x26:
					adr = LdMemB_PRG(pc++);
					val = LdMemB(adr);
					T = ((val << 1) | C) & 0xFF;
					C = val >> 7;
					StMem(adr, T);
					CLK -= 5;
					continue;
				case 0x36:
					adr = LdMemB_PRG(pc++) + X & 0xFF;
					val = LdMemB(adr);
					T = ((val << 1) | C) & 0xFF;
					C = val >> 7;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x2E:
					adr = LdMemW(pc);
					pc += 2;
					val = LdMemB(adr);
					T = ((val << 1) | C) & 0xFF;
					C = val >> 7;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x3E:
					adr = LdMemW(pc) + X;
					pc += 2;
					val = LdMemB(adr);
					T = ((val << 1) | C) & 0xFF;
					C = val >> 7;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x6A:
					val = A;
					T = A = (A >> 1) | (C << 7);
					C = val & 1;
					CLK -= 2;
					continue;
				case 0x66:
					adr = LdMemB_PRG(pc++);
					val = LdMemB(adr);
					T = (val >> 1) | (C << 7);
					C = val & 1;
					StMem(adr, T);
					CLK -= 5;
					continue;
				case 0x76:
					adr = LdMemB_PRG(pc++) + X & 0xFF;
					val = LdMemB(adr);
					T = (val >> 1) | (C << 7);
					C = val & 1;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x6E:
					adr = LdMemW(pc);
					pc += 2;
					val = LdMemB(adr);
					T = (val >> 1) | (C << 7);
					C = val & 1;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x7E:
					adr = LdMemW(pc) + X;
					pc += 2;
					val = LdMemB(adr);
					T = (val >> 1) | (C << 7);
					C = val & 1;
					StMem(adr, T);
					CLK -= 6;
					continue;
				case 0x90:
					if (C == 0) {
						CLK -= 3;
						pc = pc + (byte)LdMemB_PRG(pc) + 1;
						break;
					} else {
						pc += 1;
						CLK -= 2;
						continue;
					}
				case 0xB0:
					if (C != 0) {
						CLK -= 3;
						pc = pc + (byte)LdMemB_PRG(pc) + 1;
						break;
					} else {
						pc += 1;
						CLK -= 2;
						continue;
					}
				case 0xF0:
					if (T <= 0) {
						CLK -= 3;
						pc = pc + (byte)LdMemB_PRG(pc) + 1;
						break;
					} else {
						pc += 1;
						CLK -= 2;
						continue;
					}
				case 0xD0:
					if (T > 0) {
						CLK -= 3;
						pc = pc + (byte)LdMemB_PRG(pc) + 1;
						break;
					} else {
						pc += 1;
						CLK -= 2;
						continue;
					}
				case 0x50:
					if ((V & 128) == 0) {
						CLK -= 3;
						pc = pc + (byte)LdMemB_PRG(pc) + 1;
						break;
					} else {
						pc += 1;
						CLK -= 2;
						continue;
					}
				case 0x70:
					if ((V & 128) != 0) {
						CLK -= 3;
						pc = pc + (byte)LdMemB_PRG(pc) + 1;
						break;
					} else {
						pc += 1;
						CLK -= 2;
						continue;
					}
				case 0x10:
					if ((T & 128) == 0) {
						CLK -= 3;
						pc = pc + (byte)LdMemB_PRG(pc) + 1;
						break;
					} else {
						pc += 1;
						CLK -= 2;
						continue;
					}
				case 0x30:
					if ((T & 128) != 0) {
						CLK -= 3;
						pc = pc + (byte)LdMemB_PRG(pc) + 1;
						break;
					} else {
						pc += 1;
						CLK -= 2;
						continue;
					}
				case 0x24:
					val = wram[LdMemB_PRG(pc++)];
					T = val;
					V = val << 1;
					if ((A & val) == 0)
						T |= -512;
					CLK -= 3;
					continue;
				case 0x2C:
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = val;
					V = val << 1;
					if ((A & val) == 0)
						T |= -512;
					CLK -= 4;
					continue;
				case 0x4C:
					pc = LdMemW(pc);
					CLK -= 3;
					break;
				case 0x6C:
					adr = LdMemW(pc);
					pc = LdMemW(adr);
					CLK -= 5;
					break;
				case 0x20:
					adr = LdMemW(pc);
					pc += 2;
					PushStackW(pc-1);
					pc = adr;
					CLK -= 6;
					break;
				case 0x60:
					pc = PullStackW() + 1;
					CLK -= 6;
					break;
				case 0x00:
					CLK -= 7;
					if ((I & SFLG.I) != 0)
						continue;
					B = SFLG.B;
					PushStackW(pc+1);
					PushStackB(C | ((T <= 0) ? SFLG.Z : 0) | I | D | B | R | (((V & 0x80) != 0) ? SFLG.V : 0) | (((T & 0x80) != 0) ? SFLG.N : 0));
					I = SFLG.I;
					pc = LdMemW(0xFFFE);
					break;
				case 0x40:
					val = PullStackB();
					C = (val & SFLG.C);
					I = (val & SFLG.I);
					D = (val & SFLG.D);
					B = (val & SFLG.B);
					R = (val & SFLG.R);
					V = (val << 1);
					T = ((val & 0x82) ^ 0x02) | ((val & 0x02) << 30);
					pc = PullStackW();
					CLK -= 6;
					break;
				case 0xC9:
					_A = A;
					val = LdMemB_PRG(pc++);
					T = _A - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 2;
					continue;
				case 0xC5:
					_A = A;
					val = wram[LdMemB_PRG(pc++)];
					T = _A - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 3;
					continue;
				case 0xD5:
					_A = A;
					val = wram[LdMemB_PRG(pc++) + X & 0xFF];
					T = _A - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 4;
					continue;
				case 0xCD:
					_A = A;
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = _A - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 4;
					continue;
				case 0xDD:
					_A = A;
					val = LdMemB(LdMemW(pc) + X);
					pc += 2;
					T = _A - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 4;
					continue;
				case 0xD9:
					_A = A;
					val = LdMemB(LdMemW(pc) + Y);
					pc += 2;
					T = _A - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 4;
					continue;
				case 0xC1:
					_A = A;
					adr = LdMemB_PRG(pc++) + X;
					adr = wram[adr & 0xFF] | wram[(adr + 1) & 0xFF] << 8;
					val = LdMemB(adr);
					T = _A - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 6;
					continue;
				case 0xD1:
					_A = A;
					adr = LdMemB_PRG(pc++);
					adr = (wram[adr] | wram[(adr + 1) & 0xFF] << 8) + Y;
					val = LdMemB(adr);
					T = _A - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 5;
					continue;
				case 0xE0:
					_X = X;
					val = LdMemB_PRG(pc++);
					T = _X - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 2;
					continue;
				case 0xE4:
					_X = X;
					val = wram[LdMemB_PRG(pc++)];
					T = _X - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 3;
					continue;
				case 0xEC:
					_X = X;
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = _X - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 4;
					continue;
				case 0xC0:
					_Y = Y;
					val = LdMemB_PRG(pc++);
					T = _Y - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 2;
					continue;
				case 0xC4:
					_Y = Y;
					val = wram[LdMemB_PRG(pc++)];
					T = _Y - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 3;
					continue;
				case 0xCC:
					_Y = Y;
					val = LdMemB(LdMemW(pc));
					pc += 2;
					T = _Y - val;
					C = (~T >> 8 & 1);
					T &= 0xFF;
					CLK -= 4;
					continue;
				case 0xE6:
					adr = LdMemB_PRG(pc++);
					StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
					CLK -= 5;
					continue;
				case 0xF6:
					adr = LdMemB_PRG(pc++) + X & 0xFF;
					StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
					CLK -= 6;
					continue;
				case 0xEE:
					adr = LdMemW(pc);
					pc += 2;
					StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
					CLK -= 6;
					continue;
				case 0xFE:
					adr = LdMemW(pc) + X;
					pc += 2;
					StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
					CLK -= 6;
					continue;
				case 0xC6:
					adr = LdMemB_PRG(pc++);
					StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
					CLK -= 5;
					continue;
				case 0xD6:
					adr = LdMemB_PRG(pc++) + X & 0xFF;
					StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
					CLK -= 6;
					continue;
				case 0xCE:
					adr = LdMemW(pc);
					pc += 2;
					StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
					CLK -= 6;
					continue;
				case 0xDE:
					adr = LdMemW(pc) + X;
					pc += 2;
					StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
					CLK -= 6;
					continue;
				case 0xE8:
					T = X = (X + 1) & 0xFF;
					CLK -= 2;
					continue;
				case 0xCA:
					T = X = (X - 1) & 0xFF;
					CLK -= 2;
					continue;
				case 0xC8:
					T = Y = (Y + 1) & 0xFF;
					CLK -= 2;
					continue;
				case 0x88:
					T = Y = (Y - 1) & 0xFF;
					CLK -= 2;
					continue;
				case 0x18:
					C = 0;
					CLK -= 2;
					continue;
				case 0x38:
					C = 1;
					CLK -= 2;
					continue;
				case 0x58:
					I = 0;
					CLK -= 2;
					continue;
				case 0x78:
					I = SFLG.I;
					CLK -= 2;
					continue;
				case 0xD8:
					D = 0;
					CLK -= 2;
					continue;
				case 0xF8:
					D = SFLG.D;
					CLK -= 2;
					continue;
				case 0xB8:
					V = 0;
					CLK -= 2;
					continue;
				case 0xA9:
					T = A = LdMemB_PRG(pc++);
					CLK -= 2;
					continue;
				case 0xA5:
					T = A = wram[LdMemB_PRG(pc++)];
					CLK -= 3;
					continue;
				case 0xB5:
					T = A = wram[LdMemB_PRG(pc++) + X & 0xFF];
					CLK -= 4;
					continue;
				case 0xAD:
					T = A = LdMemB(LdMemW(pc));
					pc += 2;
					CLK -= 4;
					continue;
				case 0xBD:
					T = A = LdMemB(LdMemW(pc) + X);
					pc += 2;
					CLK -= 4;
					continue;
				case 0xB9:
					T = A = LdMemB(LdMemW(pc) + Y);
					pc += 2;
					CLK -= 4;
					continue;
				case 0xA1:
					adr = LdMemB_PRG(pc++) + X;
					adr = wram[adr & 0xFF] | wram[(adr + 1) & 0xFF] << 8;
					T = A = LdMemB(adr);
					CLK -= 6;
					continue;
				case 0xB1:
					adr = LdMemB_PRG(pc++);
					adr = (wram[adr] | wram[(adr + 1) & 0xFF] << 8) + Y;
					T = A = LdMemB(adr);
					CLK -= 5;
					continue;
				case 0xA2:
					T = X = LdMemB_PRG(pc++);
					CLK -= 2;
					continue;
				case 0xA6:
					T = X = wram[LdMemB_PRG(pc++)];
					CLK -= 3;
					continue;
				case 0xB6:
					T = X = LdMemB(LdMemB_PRG(pc++) + Y & 0xFF);
					CLK -= 4;
					continue;
				case 0xAE:
					T = X = LdMemB(LdMemW(pc));
					pc += 2;
					CLK -= 4;
					continue;
				case 0xBE:
					T = X = LdMemB(LdMemW(pc) + Y);
					pc += 2;
					CLK -= 4;
					continue;
				case 0xA0:
					T = Y = LdMemB_PRG(pc++);
					CLK -= 2;
					continue;
				case 0xA4:
					T = Y = wram[LdMemB_PRG(pc++)];
					CLK -= 3;
					continue;
				case 0xB4:
					T = Y = LdMemB(LdMemB_PRG(pc++) + X & 0xFF);
					CLK -= 4;
					continue;
				case 0xAC:
					T = Y = LdMemB(LdMemW(pc));
					pc += 2;
					CLK -= 4;
					continue;
				case 0xBC:
					T = Y = LdMemB(LdMemW(pc) + X);
					pc += 2;
					CLK -= 4;
					continue;
				case 0x85:
					adr = LdMemB_PRG(pc++);
					StMem(adr, A);
					CLK -= 3;
					continue;
				case 0x95:
					adr = LdMemB_PRG(pc++) + X & 0xFF;
					StMem(adr, A);
					CLK -= 4;
					continue;
				case 0x8D:
					StMem(LdMemW(pc), A);
					pc += 2;
					CLK -= 4;
					continue;
				case 0x9D:
					StMem(LdMemW(pc) + X, A);
					pc += 2;
					CLK -= 4;
					continue;
				case 0x99:
					StMem(LdMemW(pc) + Y, A);
					pc += 2;
					CLK -= 4;
					continue;
				case 0x81:
					adr = LdMemB_PRG(pc++) + X;
					adr = wram[adr & 0xFF] | wram[(adr + 1) & 0xFF] << 8;
					StMem(adr, A);
					CLK -= 6;
					continue;
				case 0x91:
					adr = LdMemB_PRG(pc++);
					adr = (wram[adr] | wram[(adr + 1) & 0xFF] << 8) + Y;
					StMem(adr, A);
					CLK -= 5;
					continue;
				case 0x86:
					adr = LdMemB_PRG(pc++);
					StMem(adr, X);
					CLK -= 3;
					continue;
				case 0x96:
					adr = LdMemB_PRG(pc++) + Y & 0xFF;
					StMem(adr, X);
					CLK -= 4;
					continue;
				case 0x8E:
					StMem(LdMemW(pc), X);
					pc += 2;
					CLK -= 4;
					continue;
				case 0x84:
					adr = LdMemB_PRG(pc++);
					StMem(adr, Y);
					CLK -= 3;
					continue;
				case 0x94:
					adr = LdMemB_PRG(pc++) + X & 0xFF;
					StMem(adr, Y);
					CLK -= 4;
					continue;
				case 0x8C:
					StMem(LdMemW(pc), Y);
					pc += 2;
					CLK -= 4;
					continue;
				case 0xAA:
					T = X = A;
					CLK -= 2;
					continue;
				case 0x8A:
					T = A = X;
					CLK -= 2;
					continue;
				case 0xA8:
					T = Y = A;
					CLK -= 2;
					continue;
				case 0x98:
					T = A = Y;
					CLK -= 2;
					continue;
				case 0x9A:
					SP = X;
					CLK -= 2;
					continue;
				case 0xBA:
					T = X = SP;
					CLK -= 2;
					continue;
				case 0x48:
					PushStackB(A);
					CLK -= 3;
					continue;
				case 0x68:
					T = A = PullStackB();
					CLK -= 4;
					continue;
				case 0x08:
					PushStackB(C | ((T <= 0) ? SFLG.Z : 0) | I | D | B | R | (((V & 0x80) != 0) ? SFLG.V : 0) | (((T & 0x80) != 0) ? SFLG.N : 0));
					CLK -= 3;
					continue;
				case 0x28:
					val = PullStackB();
					C = (val & SFLG.C);
					I = (val & SFLG.I);
					D = (val & SFLG.D);
					B = (val & SFLG.B);
					R = (val & SFLG.R);
					V = (val << 1);
					T = ((val & 0x82) ^ 0x02) | ((val & 0x02) << 30);
					CLK -= 4;
					continue;
				case 0xEA:
					CLK -= 2;
					continue;
				default:
					break;
			}
			break;
		}
		CLK -= DMAClk;
		DMAClk = 0;

		this.PC = pc;
		this.A = A;
		this.X = X;
		this.Y = Y;
		this.T = T;
		this.C = C;
		this.CLK = CLK;
	}

	/*REMOVE AND INSERT TRANSLATED CODE*/
}
