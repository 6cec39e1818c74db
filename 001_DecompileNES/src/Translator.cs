/*
 * Translates a 6502 program ROM into Java source that runs it directly, one 1 KB block at a time.
 * First PreProcess scans the ROM in byte order and records two things per instruction: which flags
 * it must compute, because a later instruction reads them, and how it links to the next translated
 * instruction. Optional profile files loaded beforehand can narrow translation to frequently
 * executed code and to real jump targets. Execute then copies the output file up to a marker line
 * and writes a dispatcher plus one switch-based method per block. GetSourceString fills each
 * opcode's text template with its addressing-mode fragments, its flag code and its clock count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using FCC;

namespace TRS
{
	class Translator
	{
		/// <summary>
		/// Blocks are 1 &lt;&lt; 10 = 1024 bytes of ROM each, and each block becomes one generated
		/// ExecuteN method; the dispatcher picks the block with PC &gt;&gt; 10.
		/// </summary>
		private const int divAddressShift = 10;
		private const int divAddress = 1 << divAddressShift;

		/// <summary>
		/// Per-address execution counts read by LoadExecuteCountFile and indexed by CPU address
		/// (ROM offset + orgAddress); when null, every instruction is translated.
		/// </summary>
		private int[] executeCount;
		/// <summary>
		/// Instructions whose count is strictly greater than this value are translated; it stays 0
		/// unless LoadExecuteCountFile sets it.
		/// </summary>
		private int executeCountThreshold;

		/// <summary>
		/// Per-address counts of how often control jumped into an address; when null, every
		/// instruction is treated as a possible jump target and gets a case label.
		/// </summary>
		private int[] jumpInCount;

		/// <summary>
		/// Per ROM offset, a bitmask of the flags that instruction must actually compute, because a
		/// later instruction in byte order reads them; filled by PreProcess.
		/// </summary>
		private int[] createFlags;
		/// <summary>
		/// Per ROM offset, set by PreProcess: -1 means control falls straight into the next
		/// translated instruction; -2 means the chain ends there and an explicit pc jump is needed;
		/// any other value marks an instruction after which the accumulated clock must be charged.
		/// </summary>
		private int[] gotoIndexes;

		/// <summary>
		/// Clock cycles of straight-line instructions not yet charged in emitted code; carried
		/// across GetSourceString calls until a flush point.
		/// </summary>
		private int clkSum;
		/// <summary>
		/// True when the next emitted instruction needs a case label, because the one before it
		/// ended with continue and cannot fall through.
		/// </summary>
		private bool isCaseLabelRequired;

		private bool IsGenerateWriteLogCode;

		/// <summary>
		/// Jump sources and targets collected for the block being generated; replaced with a fresh
		/// list at the start of each block in Execute.
		/// </summary>
		private List<CaseParam> caseParams;
		private List<List<CaseParam>> switchParams;
		
		/// <summary>
		/// CPU address of ROM offset 0; every offset-to-address conversion adds this value.
		/// </summary>
		private int orgAddress = 0x8000;

		public Translator()
		{
			this.IsGenerateWriteLogCode = Config.Instance.IsGenerateWriteLogCode;
			this.switchParams = new List<List<CaseParam>>();
		}

		public List<List<CaseParam>> SwitchParams
		{
			get
			{
				return this.switchParams;
			}
		}

		public int OrgAddress
		{
			get
			{
				return this.orgAddress;
			}
			set
			{
				this.orgAddress = value;
			}
		}

		/// <summary>
		/// No operand: the instruction acts on the accumulator, so every fragment is empty.
		/// </summary>
		public AddressingCode AccumulatorAddressing(byte[] binaries, int index)
		{
			return new AddressingCode("", "", "","","null");
		}
		public AddressingCode ImpliedAddressing(byte[] binaries, int index)
		{
			return new AddressingCode("", "", "", "", "null");
		}
		/// <summary>
		/// Substitutes the operand byte as a decimal literal; the other fragments hold error text
		/// and only surface if a template asks for memory access.
		/// </summary>
		public AddressingCode ImmediateAddressing(byte[] binaries, int index)
		{
			if (binaries.Length <= index + 1)
			{
				return new AddressingCode("", "", "", "", "null");
			}
			
			string firstWord = binaries[index + 1].ToString();
			string ldmem = "ERRORImmediateAddressing";
			string stmem = "ERRORImmediateAddressing";
			string stmem2 = "ERRORImmediateAddressing";

			return new AddressingCode(firstWord, ldmem, stmem, stmem2, "null");
		}
		/// <summary>
		/// Reads a little-endian 16-bit operand, e.g. bytes 0x34 0x12 give 0x1234. The load and
		/// store code comes from the address's memory region. The jump form sets pc and continues
		/// the switch loop, and the source/target pair is recorded as a case parameter.
		/// </summary>
		public AddressingCode AbsoluteAddressing(byte[] binaries, int index)
		{
			if (index + 2 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = binaries[index + 1] | (binaries[index + 2] << 8);

			string ldmem = this.GetMemLdCd(constant);
			string stmem = this.GetMemStCd(constant);
			string stmem2 = stmem;
			string adr = "0x" + constant.ToString("X4");
			string adr2 = "pc = " + adr + "; continue";
			this.caseParams.Add(new CaseParam(index + this.orgAddress, constant));

			return new AddressingCode(ldmem, stmem, stmem2, adr2, adr);
		}
		/// <summary>
		/// Uses the operand as a direct index into work RAM; the store fragment keeps a
		/// &lt;DATA&gt; placeholder that ReplaceTags fills with the value expression.
		/// </summary>
		public AddressingCode ZeroPageAddressing(byte[] binaries, int index)
		{
			if (index + 1 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = binaries[index + 1];
			string ldmem = "wram[" + constant + "]";
			string stmem = "wram[" + constant + "] = <DATA>";
			string stmem2 = "wram[" + constant + "] = <DATA>";
			string adr = "ERRORZeroPageAddressing";

			return new AddressingCode(ldmem , stmem, stmem2, adr, constant.ToString());
		}

		/// <summary>
		/// The &amp; 0xFF keeps the indexed address inside the zero page, so base 0xF0 plus X =
		/// 0x20 reads wram[0x10].
		/// </summary>
		public AddressingCode ZeroPageXAddressing(byte[] binaries, int index)
		{
			if (index + 1 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = binaries[index + 1];
			string ldmem = "wram[(" + constant + " + X) & 0xFF]";
			string stmem = "wram[(" + constant + " + X) & 0xFF] = <DATA>";
			string stmem2 = "wram[(" + constant + " + X) & 0xFF] = <DATA>";
			string adr = "ERRORZeroPageXAddressing";

			return new AddressingCode(ldmem, stmem, stmem2, adr, "(" + constant + "+X) & 0xFF" );
		}

		public AddressingCode ZeroPageYAddressing(byte[] binaries, int index)
		{
			if (index + 1 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}
			int constant = binaries[index + 1];

			string ldmem = "wram[(" + constant + " + Y) & 0xFF]";
			string stmem = "wram[(" + constant + " + Y) & 0xFF] = <DATA>";
			string stmem2 = "wram[(" + constant + " + Y) & 0xFF] = <DATA>";
			string adr = "ERRORZeroPageYAddressing";

			return new AddressingCode(ldmem, stmem, stmem2, adr, "(" + constant + "+Y) & 0xFF");
		}

		/// <summary>
		/// Absolute indexed access goes through LdMemB and StMem at run time, because adding X can
		/// move the address into a different memory region.
		/// </summary>
		public AddressingCode AbsoluteXAddressing(byte[] binaries, int index)
		{
			if (index + 2 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = binaries[index + 1] | (binaries[index + 2] << 8);

			string ldmem = "LdMemB(" + constant + " + X)";
			string stmem = "StMem(" + constant + " + X, <DATA>)";
			string stmem2 = "StMem(" + constant + " + X, <DATA>)";
			string adr = "ERRORAbsoluteXAddressing";

			return new AddressingCode(ldmem, stmem, stmem2, adr, constant + "+X");
		}

		public AddressingCode AbsoluteYAddressing(byte[] binaries, int index)
		{
			if (index + 2 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = binaries[index + 1] | (binaries[index + 2] << 8);

			string ldmem = "LdMemB(" + constant + " + Y)";
			string stmem = "StMem(" + constant + " + Y, <DATA>)";
			string stmem2 = "StMem(" + constant + " + Y, <DATA>)";
			string adr = "ERRORAbsoluteYAddressing";

			return new AddressingCode(ldmem, stmem, stmem2, adr, constant + "+Y");
		}

		/// <summary>
		/// Branch target = address of the branch + 2 + signed offset. For the branch at offset 0x10
		/// (CPU 0x8010) with operand 0xFC, constant = -4 + 1 = -3 and the target is 0x8010 - 3 + 1
		/// = 0x800E. The pair is recorded as a case parameter.
		/// </summary>
		public AddressingCode RelativeAddressing(byte[] binaries, int index)
		{
			if (index + 1 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = (sbyte)binaries[index + 1] + 1;

			string ldmem = "ERRORRelativeAddressing";
			string stmem = "ERRORRelativeAddressing";
			string stmem2 = "ERRORRelativeAddressing";

			string adrInt = "0x" + (index + this.orgAddress + constant + 1).ToString("X4");

			string adr = "pc = " + adrInt + "; continue";
			this.caseParams.Add(new CaseParam(index + this.orgAddress, index + this.orgAddress + constant + 1));

			return new AddressingCode(ldmem, stmem, stmem2, adr, adrInt);
		}
		/// <summary>
		/// Pre-indexed indirect: adds X to the zero-page operand with wrap, reads a 16-bit pointer
		/// from work RAM there, then accesses memory through it.
		/// </summary>
		public AddressingCode IndirectXAddressing(byte[] binaries, int index)
		{
			if (index + 1 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = binaries[index + 1];

			string ldmem = string.Format("LdMemB(LdWramW(({0} + X) & 0xFF))", constant);
			string stmem = "ERRORIndirectXAddressing";
			string stmem2 = string.Format("StMem(LdWramW(({0} + X) & 0xFF), <DATA>)", constant);
			string adr = "ERRORIndirectXAddressing";

			return new AddressingCode(ldmem, stmem, stmem2, adr, string.Format("LdWramW(({0} + X) & 0xFF)", constant));
		}
		/// <summary>
		/// Post-indexed indirect: reads the 16-bit pointer at the zero-page operand first and adds
		/// Y to the pointer.
		/// </summary>
		public AddressingCode IndirectYAddressing(byte[] binaries, int index)
		{
			if (index + 1 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = binaries[index + 1];

			string ldmem = string.Format("LdMemB(LdWramW({0}) + Y)", constant);
			string stmem = "ERRORIndirectYAddressing";
			string stmem2 = string.Format("StMem(LdWramW({0}) + Y, <DATA>)", constant);
			string adr = "ERRORIndirectYAddressing";

			return new AddressingCode(ldmem, stmem, stmem2, adr, string.Format("LdWramW({0}) + Y", constant));
		}
		/// <summary>
		/// Only used for jumps: the target is read from memory at run time with LdMemW, so no case
		/// parameter can be recorded at translation time.
		/// </summary>
		public AddressingCode IndirectAddressing(byte[] binaries, int index)
		{
			if (index + 2 >= binaries.Length)
			{
				return new AddressingCode("", "", "", "", "null");
			}

			int constant = binaries[index + 1] | (binaries[index + 2] << 8);

			string ldmem = "ERRORIndirectAddressing";
			string stmem = "ERRORIndirectAddressing";
			string stmem2 = "ERRORIndirectAddressing";
			string adr = string.Format("pc = LdMemW({0}); continue", constant);

			return new AddressingCode(ldmem, stmem, stmem2, adr, string.Format("LdMemW({0})", constant));
		}

		/// <summary>
		/// Maps a constant address to a load expression by region. Up to 0x1FFF is mirrored work
		/// RAM (&amp; 0x7FF). 0x2000–0x3FFF repeats every 8 bytes, so 0x3FFA &amp; 7 = 2 still
		/// reads the status register. 0x4000–0x401F selects pads or sound by the low five bits.
		/// 0x4020–0x7FFF reads as 0, and from 0x8000 up reads program ROM.
		/// </summary>
		public string GetMemLdCd(int address)
		{
			if (address <= 0x1FFF)
			{
				return "wram[" + address + "  & 0x7FF]";
			}
			else if (address <= 0x3FFF)
			{
				int remainder = address & 0x7;

				switch (remainder)
				{
					case 2:
						return "ppu.GetStatusRegister()";
					case 7:
						return "ppu.GetPPUMemoryData()";
					default:
						return "0";

				}
			}
			else if (address <= 0x401F)
			{
				int remainder = address & 0x1F;
				switch (remainder)
				{
					case 0x16:
						return "pad.GetPad1()";
					case 0x17:
						return "pad.GetPad2()";
					default:
						return "nesApu.readReg()";
				}
			}
			else if (address <= 0x5FFF)
			{
				return "0";
			}
			else if (address <= 0x7FFF)
			{
				return "0";
			}
			else
			{
				return "prgRom[" + address + " & prgMask]";
			}
		}
		/// <summary>
		/// Builds a load for a base address plus an index-register expression, appended as given
		/// after the number. Low bases index wram without masking, bases up to 0x1EFF are masked to
		/// the 2 KB mirror, ROM bases are masked with prgMask, and the remaining ranges go to
		/// LdMemB or read as 0.
		/// </summary>
		public string GetMemLdCd2(int address, string indexReg)
		{
			if (address <= 0x00700)
			{
				return "wram[" + address + indexReg +  "]";
			}
			else if (address <= 0x01EFF)
			{
				return "wram[(" + address + indexReg + ") & 0x7FF]";
			}
			else if (address >= 0x2000 && address <= 0x3F00)
			{
				return "LdMemB(" + address + indexReg + ")";
			}
			else if (address >= 0x2000 && address <= 0x3F20)
			{
				return "LdMemB(" + address + indexReg + ")";
			}
			else if (address > 0x401F && address <= 0x5F00)
			{
				return "0";
			}
			else if (address > 0x5FFF && address <= 0x7F00)
			{
				return "0";
			}
			else if (address > 0x7FFF)
			{
				return "prgRom[(" + address + indexReg + ") & prgMask]";
			}
			else
			{
				return "LdMemB(" + address + indexReg + ")";
			}
		}

		/// <summary>
		/// Store counterpart of GetMemLdCd; the &lt;DATA&gt; placeholder is replaced later by the
		/// value being stored. Addresses with no mapping here yield an empty string, so the store
		/// emits no code.
		/// </summary>
		public string GetMemStCd(int address)
		{
			if (address <= 0x1FFF)
			{
				return "wram[" + address + " & 0x7FF] = <DATA>";
			}
			else if (address <= 0x3FFF)
			{
				int remainder = address & 0x7;

				switch (remainder)
				{
					case 0:
						return "ppu.SetControlRegister1(<DATA>)";
					case 1:
						return "ppu.SetControlRegister2(<DATA>)";
					case 2:
						return "";
					case 3:
						return "ppu.SetSpriteMemoryAddress(<DATA>)";
					case 4:
						return "ppu.SetSpriteMemoryData(<DATA>)";
					case 5:
						return "ppu.SetBGScrollOffset(<DATA>)";
					case 6:
						return "ppu.SetPPUMemoryAddress(<DATA>)";
					case 7:
						return "ppu.SetPPUMemoryData(<DATA>)";
					default:
						break;
				}
			}
			else if (address <= 0x401F)
			{
				switch (address & 0x1F)
				{
					case 0x14:
						// The sprite DMA write also charges 512 extra clocks in the generated
						// code.
						return "ppu.DMA(this, <DATA>); clk -= 512;";
					case 0x16:
						return "pad.SetPad1(<DATA>)";
					case 0x17:
						return ""; //--無視--
					default:
						return "nesApu.writeReg(0x" +  address.ToString("X") + " , <DATA>)";
				}
			}
			return "";
		}
		/// <summary>
		/// Indexed store by base range: small bases write wram directly, mid bases mask to the 2 KB
		/// mirror, and everything else goes through StMem at run time.
		/// </summary>
		public string GetMemStCd2(int address, string indexReg)
		{
			if (address <= 0x00700)
			{
				return "wram[" + address + indexReg + "] = <DATA>";
			}
			else if (address <= 0x01EFF)
			{
				return "wram[(" + address + indexReg + ") & 0x7FF] = <DATA>";
			}
			else
			{
				return "StMem(" + address + indexReg + ", <DATA>)";
			}
		}

		/// <summary>
		/// Templates use tags: &lt;LDMEM&gt;, &lt;STMEM&gt; and &lt;ADR&gt; are filled from the
		/// addressing mode, and text inside flag tags such as &lt;C&gt; or &lt;V&gt; is kept only
		/// when PreProcess marked that flag as needed. V keeps overflow in bit 7: a = 0x7F, m = 1,
		/// c = 0 gives t = 0x80 and (0x80^0x7F)&amp;(0x80^0x01) = 0x81.
		/// </summary>
		public string ADC()
		{
			return
@"
						m = <LDMEM>;
						t = a + m + c;
						<C>c = t >> 8;</C>
						<V>V = (t ^ a) & (t ^ m);</V>
						a = t &= 0xFF;";
		}
		/// <summary>
		/// Borrow is c ^ 1. Carry is the inverse of bit 8 of t: t = 5 gives c = 1, while t = -1
		/// gives ~t = 0 and c = 0.
		/// </summary>
		public string SBC()
		{
			return
@"
						m = <LDMEM>;
						t = a - m - (c ^ 1);
						<C>c = (~t >> 8) & 1;</C>
						<V>V = (a ^ t) & (a ^ m);</V>
						a = t &= 0xFF;";
		}
		/// <summary>
		/// The local t holds the last result for the N and Z flags; the branch templates test t
		/// instead of separate flag bits.
		/// </summary>
		public string AND()
		{
			return
@"
						<NZ>t = </NZ>a &= <LDMEM>;";
		}
		public string ORA()
		{
			return
@"
						<NZ>t = </NZ>a |= <LDMEM>;";
		}
		public string EOR()
		{
			return
@"
						<NZ>t = </NZ>a ^= <LDMEM>;";
		}
		public string ASL()
		{
			return
@"
						m = <LDMEM>;
						<C>c = m >> 7;</C>
						t = (m << 1) & 0xFF;
						<STMEM>t</STMEM>;";
		}
		public string ASL_A()
		{
			return
@"
						<C>c = a >> 7;</C>
						<NZ>t = </NZ>a = (a << 1) & 0xFF;";
		}
		public string LSR()
		{
			return 
@"
						m = <LDMEM>;
						<C>c = (m & 1);</C>
						t = m >> 1;
						<STMEM>t</STMEM>;";
		}
		public string LSR_A()
		{
			return 
@"
						<C>c = (a & 1);</C>
						<NZ>t = </NZ>a >>= 1;";
		}
		/// <summary>
		/// The new value uses the old carry, so t must be computed before c is overwritten with bit
		/// 7 of m.
		/// </summary>
		public string ROL()
		{
			return 
@"
						m = <LDMEM>;
						t = ((m << 1) | c) & 0xFF;
						<C>c = m >> 7;</C>
						<STMEM>t</STMEM>;";
		}
		/// <summary>
		/// The old accumulator is saved in m because a is overwritten before the carry is taken
		/// from its bit 7.
		/// </summary>
		public string ROL_A()
		{
			return 
@"
						m = a;
						<NZ>t = </NZ>a = ((a << 1) | c) & 0xFF;
						<C>c = m >> 7;</C>";
		}
		public string ROR()
		{
			return 
@"
						m = <LDMEM>;
						t = (m >> 1) | (c << 7);
						<C>c = (m & 1);</C>
						<STMEM>t</STMEM>;";
		}
		public string ROR_A()
		{
			return 
@"
						m = a;
						<NZ>t = </NZ>a = (a >> 1) | (c << 7);
						<C>c = (m & 1);</C>";
		}
		/// <summary>
		/// Taking the branch charges one extra clock, then runs the &lt;ADR&gt; jump code.
		/// </summary>
		public string BCC()
		{
			return
@"
						if (c == 0)
						{
							clk--;
							<ADR>;
						}";
		}
		public string BCS()
		{
			return
@"
						if (c != 0)
						{
							clk--;
							<ADR>;
						}";
		}
		/// <summary>
		/// Zero is detected as t &lt;= 0; a negative t also counts as zero, which BIT produces on
		/// purpose.
		/// </summary>
		public string BEQ()
		{
			return
@"
						if (t <= 0)
						{
							clk--;
							<ADR>;
						}";
		}
		public string BNE()
		{
			return
@"
						if (t > 0)
						{
							clk--;
							<ADR>;
						}";
		}
		public string BVC()
		{
			return
@"
						if ((V & 0x80) == 0)
						{
							clk--;
							<ADR>;
						}";
		}
		public string BVS()
		{
			return
@"
						if ((V & 0x80) != 0)
						{
							clk--;
							<ADR>;
						}";
		}
		/// <summary>
		/// N is bit 7 of t.
		/// </summary>
		public string BPL()
		{
			return 
@"
						if ((t & 0x80) == 0)
						{
							clk--;
							<ADR>;
						}";
		}
		public string BMI()
		{
			return
@"
						if ((t & 0x80) != 0)
						{
							clk--;
							<ADR>;
						}";
		}
		/// <summary>
		/// ORing in ~0x1FF when a &amp; t is zero makes t negative, so BEQ sees zero, while the low
		/// nine bits, including N from memory bit 7, are kept. V gets memory bit 6 shifted into bit
		/// 7.
		/// </summary>
		public string BIT()
		{
			return
@"
						t = <LDMEM>;
						<V>V = t << 1;</V>
						<Z>if ((a & t) == 0) t |= ~0x1FF;</Z>";
		}
		public string JMP()
		{
			return
@"
						<ADR>;";
		}
		/// <summary>
		/// Pushes the address of the last byte of the 3-byte JSR; RTS adds 1 back to reach the next
		/// instruction.
		/// </summary>
		public string JSR()
		{
			return
@"
						PushStackW(<OPCODEADR> + 2);
						<ADR>;";
		}
		public string RTS()
		{
			return
@"
						pc = PullStackW() + 1;
						continue;";
		}
		public string BRK()
		{
			return
@"
						if ((I & SFLG.I) == 0)
						{ 
							B = SFLG.B;
							PushStackW(<OPCODEADR> + 2);
							C = c;
							T = t;
							PushStackB(BindFlags());
							I = SFLG.I;
							pc = LdPrgRomW(0xfffe);
							continue;
						}";
		}
		/// <summary>
		/// Reverses BRK: restores the fields from the stacked status byte, then reloads the locals
		/// c and t from them.
		/// </summary>
		public string RTI()
		{
			return
@"
						UnbindFlags(PullStackB());
						c = C;
						t = T;
						pc = PullStackW();
						continue;";
		}
		/// <summary>
		/// Carry works as in SBC. The result is masked to 8 bits only when a later instruction
		/// needs N or Z.
		/// </summary>
		public string CMP()
		{
			return
@"
						t = a - <LDMEM>;
						<C>c = (~t >> 8) & 1;</C>
						<NZ>t &= 0xFF;</NZ>";
		}
		public string CPX()
		{
			return
@"
						t = X - <LDMEM>;
						<C>c = (~t >> 8) & 1;</C>
						<NZ>t &= 0xFF;</NZ>";
		}
		public string CPY()
		{
			return
@"
						t = Y - <LDMEM>;
						<C>c = (~t >> 8) & 1;</C>
						<NZ>t &= 0xFF;</NZ>";
		}
		public string INC()
		{
			return
@"
						t = (<LDMEM> + 1) & 0xFF;
						<STMEM>t</STMEM>;";
		}
		public string DEC()
		{
			return
@"
						t = (<LDMEM> - 1) & 0xFF;
						<STMEM>t</STMEM>;";
		}
		public string INX()
		{
			return
@"
						<NZ>t = </NZ>X = (X + 1) & 0xFF;";
		}
		public string DEX()
		{
			return
@"
						<NZ>t = </NZ>X = (X - 1) & 0xFF;";
		}
		public string INY()
		{
			return
@"
						<NZ>t = </NZ>Y = (Y + 1) & 0xFF;";
		}
		public string DEY()
		{
			return
@"
						<NZ>t = </NZ>Y = (Y - 1) & 0xFF;";
		}
		public string CLC()
		{
			return
@"
						c = 0;";
		}
		public string SEC()
		{
			return
@"
						c = 1;";
		}
		public string CLI()
		{
			return
@"
						I = 0;";
		}
		public string SEI()
		{
			return
@"
						I = SFLG.I;";
		}
		public string CLD()
		{
			return
@"
						D = 0;";
		}
		public string SED()
		{
			return
@"
						D = SFLG.D;";
		}
		public string CLV()
		{
			return
@"
						V = 0;";
		}
		public string LDA()
		{
			return
@"
						<NZ>t = </NZ>a = <LDMEM>;";
		}
		public string LDX()
		{
			return
@"
						<NZ>t = </NZ>X = <LDMEM>;";
		}
		public string LDY()
		{
			return
@"
						<NZ>t = </NZ>Y = <LDMEM>;";
		}
		public string STA()
		{
			return
@"
						<STMEM2>a</STMEM2>;";
		}
		public string STX()
		{
			return
@"
						<STMEM2>X</STMEM2>;";
		}
		public string STY()
		{
			return
@"
						<STMEM2>Y</STMEM2>;";
		}
		public string TAX()
		{
			return
@"
						<NZ>t = </NZ>X = a;";
		}
		public string TXA()
		{
			return
@"
						<NZ>t = </NZ>a = X;";
		}
		public string TAY()
		{
			return
@"
						<NZ>t = </NZ>Y = a;";
		}
		public string TYA()
		{
			return
@"
						<NZ>t = </NZ>a = Y;";
		}
		public string TSX()
		{
			return
@"
						<NZ>t = </NZ>X = SP;";
		}
		public string TXS()
		{
			return
@"
						SP = X;";
		}
		public string PHA()
		{
			return
@"
						PushStackB(a);";
		}
		public string PLA()
		{
			return
@"
						<NZ>t = </NZ>a = PullStackB();";
		}
		/// <summary>
		/// The locals c and t must be copied to C and T before BindFlags, and PLP copies them back
		/// after UnbindFlags.
		/// </summary>
		public string PHP()
		{
			return
@"
						C = c;
						T = t;
						PushStackB(BindFlags());";
		}
		public string PLP()
		{
			return
@"
						UnbindFlags(PullStackB());
						c = C;
						t = T;";
		}
		public string NOP()
		{
			return "";
		}

		public string NULL()
		{
			return "";
		}

		/// <summary>
		/// Walks each 1 KB block in byte order. For every flag an instruction reads, it marks the
		/// last instruction that wrote that flag in createFlags, then records this instruction as
		/// the writer of the flags it writes. Writer positions carry across blocks. It also chains
		/// translated instructions through gotoIndexes, using jumpInIndex as the previous
		/// translated instruction in the current run.
		/// </summary>
		public void PreProcess(NESFile nesFile, bool IsOptimRegFlg)
		{
			byte[] binaries = nesFile.PrgRom;

			createFlags = new int[binaries.Length];
			gotoIndexes = new int[binaries.Length];

			int jumpInIndex = -1;
			InstructionInfo stateFlags = new InstructionInfo();

			for (int index = 0; index < binaries.Length; )
			{
				int endIndex = index + divAddress;
				if (endIndex > binaries.Length)
				{
					endIndex = binaries.Length;
				}
				for (; index < endIndex; )
				{
					Instruction instruction;
					if (!Instructions.InstructionDictionary.TryGetValue(binaries[index], out instruction))
					{
						instruction = Instructions.NullInstruction;
					}

					if ((instruction.ReadFlags & Flag.C) != 0)
					{
						createFlags[stateFlags.AdrC] |= Flag.C;
					}
					if ((instruction.ReadFlags & Flag.Z) != 0)
					{
						createFlags[stateFlags.AdrZ] |= Flag.Z;
					}
					if ((instruction.ReadFlags & Flag.I) != 0)
					{
						createFlags[stateFlags.AdrI] |= Flag.I;
					}
					if ((instruction.ReadFlags & Flag.D) != 0)
					{
						createFlags[stateFlags.AdrD] |= Flag.D;
					}
					if ((instruction.ReadFlags & Flag.B) != 0)
					{
						createFlags[stateFlags.AdrB] |= Flag.B;
					}
					if ((instruction.ReadFlags & Flag.R) != 0)
					{
						createFlags[stateFlags.AdrR] |= Flag.R;
					}
					if ((instruction.ReadFlags & Flag.V) != 0)
					{
						createFlags[stateFlags.AdrV] |= Flag.V;
					}
					if ((instruction.ReadFlags & Flag.N) != 0)
					{
						createFlags[stateFlags.AdrN] |= Flag.N;
					}

					if ((instruction.WriteFlags & Flag.C) != 0)
					{
						stateFlags.AdrC = index;
					}
					if ((instruction.WriteFlags & Flag.Z) != 0)
					{
						stateFlags.AdrZ = index;
					}
					if ((instruction.WriteFlags & Flag.I) != 0)
					{
						stateFlags.AdrI = index;
					}
					if ((instruction.WriteFlags & Flag.D) != 0)
					{
						stateFlags.AdrD = index;
					}
					if ((instruction.WriteFlags & Flag.B) != 0)
					{
						stateFlags.AdrB = index;
					}
					if ((instruction.WriteFlags & Flag.R) != 0)
					{
						stateFlags.AdrR = index;
					}
					if ((instruction.WriteFlags & Flag.V) != 0)
					{
						stateFlags.AdrV = index;
					}
					if ((instruction.WriteFlags & Flag.N) != 0)
				    {
						stateFlags.AdrN = index;
					}

					// Without the profile arrays, every instruction counts as both a jump target
					// and hot.
					bool isJumpIn = this.jumpInCount == null || this.jumpInCount[index + this.orgAddress] > 0;
					bool isOptimize = this.executeCount == null || this.executeCount[index + this.orgAddress] > this.executeCountThreshold;
				
					// A translated jump target: the previous translated instruction stores this
					// index, which marks it as a point where pending clocks are flushed.
					if (isJumpIn && isOptimize)
					{
						if (jumpInIndex != -1)
						{
							this.gotoIndexes[jumpInIndex] = index;
						}
						jumpInIndex = index;
					}
					else if (isOptimize)
					{
						if (jumpInIndex != -1)
						{
							this.gotoIndexes[jumpInIndex] = -1;
						}
						jumpInIndex = index;
					}
					else
					{
						if (jumpInIndex != -1)
						{
							this.gotoIndexes[jumpInIndex] = -2;
							jumpInIndex = -1;
						}
					}
					
					index += instruction.Length;
				}

				// The last translated instruction in a block also gets -2, because control cannot
				// fall into the next block's method.
				if (jumpInIndex != -1)
				{
					this.gotoIndexes[jumpInIndex] = -2;
					jumpInIndex = -1;
				}
					

			}
		}
		
		/// <summary>
		/// Copies outputFile up to and including the marker line into outputFile_tmp. If the marker
		/// never appears, ReadLine eventually returns null, Contains throws, and the error is
		/// rethrown as an ApplicationException. It then appends the generated Java and replaces the
		/// original file with the temporary one.
		/// </summary>
		public void Execute(NESFile nesFile, string outputFile)
		{
			try
			{
				using (FileStream fs = new FileStream(outputFile, FileMode.Open))
				using (StreamReader sr = new StreamReader(fs, Encoding.GetEncoding("Shift_JIS")))
				using (FileStream fs2 = new FileStream(outputFile + "_tmp", FileMode.Create))
				using (StreamWriter sw2 = new StreamWriter(fs2, Encoding.GetEncoding("Shift_JIS")))
				{
					string str;
					do
					{
						str = sr.ReadLine();
						sw2.WriteLine(str);
					} while (!str.Contains("/*REMOVE AND INSERT TRANSLATED CODE*/"));
				}
			}
			catch (Exception ex)
			{
				throw new ApplicationException("/*REMOVE AND INSERT TRANSLATED CODE*/が見つかりません。" + ex.Message);
			}

			byte[] binaries = nesFile.PrgRom;

			using (FileStream fs = new FileStream(outputFile + "_tmp", FileMode.Append))
			using (StreamWriter sw = new StreamWriter(fs, Encoding.GetEncoding("Shift_JIS")))
			{
				// When the config flag is set, a fixed ID string is emitted; otherwise the
				// configured user ID is used.
				string userId = Config.Instance.IsDoJaFOMA ? "123456789ABCDEF1231F" : Config.Instance.UserId;

				sw.WriteLine("\tpublic static void LoadRom(NESFile nesFile)");
				sw.WriteLine("\t{");
				sw.WriteLine("\t\tnesFile.loadRom(\"" + Path.GetFileName(nesFile.FileName) +  "\");");
				sw.WriteLine("\t}"); 
				sw.WriteLine();
				sw.WriteLine("\tprotected final String getUSER_ID() {");
				sw.WriteLine("\t\treturn \"" + userId  + "\";");
				sw.WriteLine("\t}");
				sw.WriteLine();
				
				sw.WriteLine("\tpublic final void ExecuteFast()");
				sw.WriteLine("\t{\t\t");

				// The dispatcher picks a block method from PC. If that method consumed no clocks,
				// for example because PC had no case label, it falls back to ExecuteEmulation for
				// one step, which prevents an endless loop.
				sw.WriteLine("\t\twhile (CLK > 0) {");
				sw.WriteLine("\t\t\tint beforeClk = CLK;");
				sw.WriteLine($"\t\t\tswitch (PC >> {divAddressShift}) {{");
				// One case per 1 KB block. With orgAddress 0x8000 and a 32 KB ROM, this emits
				// cases 0x20 through 0x3F.
				for (int index = this.orgAddress; index < this.orgAddress + binaries.Length; index += divAddress)
				{
					sw.WriteLine($"\t\t\t\tcase 0x{index >> divAddressShift:X}: Execute{index >> divAddressShift:X}(); break;");
				}
				sw.WriteLine("\t\t\t}");
				sw.WriteLine("\t\t\t");
				sw.WriteLine("\t\t\tif (beforeClk == CLK) {");
				sw.WriteLine("\t\t\t\tExecuteEmulation();");
				sw.WriteLine("\t\t\t}");
				sw.WriteLine("\t\t}");
				sw.WriteLine("\t}");

				// The index is shared across blocks. An instruction that crosses a block end
				// pushes the next block's start past the boundary, and integer division still
				// names the method after the block it starts in.
				for (int index = 0; index < binaries.Length;)
				{
					sw.WriteLine();
					sw.WriteLine($"\tprotected final void Execute{(index + this.orgAddress) / divAddress:X}()");
					sw.WriteLine("\t{");
					// Hot registers are copied into locals for the loop and written back after it,
					// so everything the generated code changes must be in these locals or in
					// fields.
					sw.WriteLine("\t\tint clk = CLK;");
					sw.WriteLine("\t\tint t = T;");
					sw.WriteLine("\t\tint a = A;");
					sw.WriteLine("\t\tfinal int[] wram = this.wram;");
					sw.WriteLine("\t\tint pc = PC;");
					sw.WriteLine("\t\tint c = C;");
					sw.WriteLine("\t\tint m;");

					sw.WriteLine("\t\ttranslation_loop:");
					sw.WriteLine("\t\twhile (clk > 0) {");
					sw.WriteLine("\t\t\tswitch (pc) {");

					// Reset per block: the first instruction always gets a case label, and case
					// parameters are collected separately for each block method.
					this.caseParams = new List<CaseParam>();
					this.isCaseLabelRequired = true;

					int endIndex = index + divAddress;
					if (endIndex > binaries.Length)
					{
						endIndex = binaries.Length;
					}
					for (; index < endIndex; )
					{
						Instruction instruction;
						if (!Instructions.InstructionDictionary.TryGetValue(binaries[index], out instruction))
						{
							instruction = Instructions.NullInstruction;
						}

						if (this.executeCount == null || this.executeCount[index + this.orgAddress] > this.executeCountThreshold)
						{
							sw.WriteLine(this.GetSourceString(instruction, binaries, index, endIndex));
						}

						index += instruction.Length;
					}

					// A pc with no case in this block leaves the labelled loop, stores the locals
					// and returns to the dispatcher.
					sw.WriteLine("\t\t\t\t\tdefault: break translation_loop;");
					sw.WriteLine("\t\t\t}");
					sw.WriteLine("\t\t}");
					sw.WriteLine("\t\tCLK = clk;");
					sw.WriteLine("\t\tT = t;");
					sw.WriteLine("\t\tA = a;");
					sw.WriteLine("\t\tPC = pc;");
					sw.WriteLine("\t\tC = c;");
					sw.WriteLine("\t}");


					this.switchParams.Add(this.caseParams);
				}

				sw.WriteLine("}");
			}

			File.Copy(outputFile + "_tmp", outputFile, true);
			File.Delete(outputFile + "_tmp");
		}
		/// <summary>
		/// Emits one instruction as a single line. It adds a case label when needed and resolves
		/// the addressing and syntax methods by name through reflection, e.g. "Absolute" +
		/// "Addressing" and "LDA". It strips unneeded flag code, fills the tags, charges batched
		/// clocks, and adds explicit jumps where PreProcess marked the chain as broken.
		/// </summary>
		public string GetSourceString(Instruction instruction, byte[] binaries, int index, int endIndex)
		{
			StringBuilder sb = new StringBuilder();
			if (this.jumpInCount == null || this.jumpInCount[index + this.orgAddress] > 0 || this.isCaseLabelRequired)
			{
				sb.AppendFormat("\t\t\t\tcase 0x{0:X4}: ", index + orgAddress);
			}
			else
			{
				sb.Append("\t\t\t\t\t");
			}

			AddressingCode addressingCode = (AddressingCode) typeof(Translator).InvokeMember(instruction.AddressingMode + "Addressing", System.Reflection.BindingFlags.InvokeMethod, null, this, new object[] { binaries, index });

			// When the instruction's bytes reach the end of the ROM image, only continue is
			// emitted, so no operand bytes past the end are decoded.
			if (index + instruction.Length >= binaries.Length)
			{
				sb.Append("continue;");
				return sb.ToString();
			}

			this.clkSum += instruction.Clock;
			// Clocks are batched over straight-line code and charged only before a jump, a branch,
			// or a point that PreProcess did not mark -1, so every exit from a run has paid its
			// cycles.
			if (gotoIndexes[index] != -1 || instruction.IsJump || instruction.IsBranch)
			{
				if (this.clkSum > 0)
				{
					sb.AppendFormat("clk -= {0}; ", this.clkSum);
				}
				this.clkSum = 0;
			}
			var instructionSyntax = (string) typeof(Translator).InvokeMember(instruction.Syntax, System.Reflection.BindingFlags.InvokeMethod, null, this, null);
			if (this.IsGenerateWriteLogCode)
			{
				instructionSyntax = ReplaceFlagTagDebug(instructionSyntax, createFlags[index], index + this.orgAddress);
			}
			else
			{
				instructionSyntax = ReplaceFlagTag(instructionSyntax, createFlags[index]);
			}
			// Flag tags are resolved before the other tags and before whitespace is collapsed,
			// since the tag patterns assume the template's original text.
			instructionSyntax = ReplaceTags(instructionSyntax, addressingCode, index + this.orgAddress);
			instructionSyntax = ReplaceSpace(instructionSyntax);

			if (this.IsGenerateWriteLogCode)
			{
				sb.Append("InvokeTest(a,x,y,c,t,pc);");
			}
			sb.Append(instructionSyntax);
			// End of a chain: non-jump instructions get an explicit pc assignment to the next
			// instruction's address, recorded as a case parameter.
			if (gotoIndexes[index] == -2)
			{
				if (!instruction.IsJump)
				{
					this.caseParams.Add(new CaseParam(index + this.orgAddress, index + this.orgAddress + instruction.Length));
					sb.AppendFormat("pc = 0x{0:X4}; continue;", index + this.orgAddress + instruction.Length);
				}
			}
			else if (gotoIndexes[index] != -1)
			{
				if (!instruction.IsJump)
				{
					this.caseParams.Add(new CaseParam(index + this.orgAddress, -1));
				}
			}
			// continue で終わった後の命令には case が無いと届かない
			this.isCaseLabelRequired = sb.ToString().EndsWith("continue;");

			return sb.ToString();
		}

		/// <summary>
		/// Reads little-endian 32-bit counts, one per CPU address. The threshold is the count at
		/// position Count × CodeGenPercent/100 in the descending list: with 200 positive counts and
		/// 25 percent it is the 51st largest, and only counts above it are translated.
		/// </summary>
		public void LoadExecuteCountFile(string fileName)
		{
			using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			using (var br = new BinaryReader(fs))
			{
				this.executeCount = new int[fs.Length / 4];
				for (int i = 0; i < this.executeCount.Length; i++)
				{
					this.executeCount[i] = br.ReadInt32();
				}
			}

			List<int> vList = new List<int>();
			for (int index = 0; index < this.executeCount.Length; index++)
			{
				if (executeCount[index] > 0)
				{
					vList.Add(executeCount[index]);
				}
			}
			// With no executed addresses, the threshold keeps its previous value.
			if (vList.Count <= 0)
			{
				return;
			}
			
			vList.Sort();
			vList.Reverse();

			// 100 percent is handled separately because Count × 1.0 would index one past the end
			// of the list; a threshold of 0 translates everything executed at least once.
			if (Config.Instance.CodeGenPercent == 100)
			{
				this.executeCountThreshold = 0;
				return;
			}

			double percent = Config.Instance.CodeGenPercent / 100.0;
			this.executeCountThreshold = vList[(int)(vList.Count * percent)];

		}

		/// <summary>
		/// Same file format as the execution counts: one 32-bit jump-in count per CPU address.
		/// </summary>
		public void LoadJumpInCountFile(string fileName)
		{
			using (var fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			using (var br = new BinaryReader(fs))
			{
				this.jumpInCount = new int[fs.Length / 4];
				for (int i = 0; i < this.jumpInCount.Length; i++)
				{
					this.jumpInCount[i] = br.ReadInt32();
				}
			}
		}

		/// <summary>
		/// Builds one alternation regex over the five flag tags. A needed flag loses only its tag
		/// markers and keeps its code; an unneeded flag loses the tag together with its code. The
		/// non-greedy .*? does not cross line breaks, so each tagged span must sit on one template
		/// line, as all templates here do.
		/// </summary>
		public string ReplaceFlagTag(string str, int flags)
		{
			string regExpString = "";
			if ((flags & Flag.N) != 0)
			{
				regExpString += @"(\<N\>)|(<\/N\>)|";
			}
			else
			{
				regExpString += @"(\<N\>.*?\<\/N\>)|";
			}
			if ((flags & Flag.V) != 0)
			{
				regExpString += @"(\<V\>)|(<\/V\>)|";
			}
			else
			{
				regExpString += @"(\<V\>.*?\<\/V\>)|";
			}
			if ((flags & Flag.Z) != 0)
			{
				regExpString += @"(\<Z\>)|(<\/Z\>)|";
			}
			else
			{
				regExpString += @"(\<Z\>.*?\<\/Z\>)|";
			}
			if ((flags & Flag.C) != 0)
			{
				regExpString += @"(\<C\>)|(<\/C\>)|";
			}
			else
			{
				regExpString += @"(\<C\>.*?\<\/C\>)|";
			}
			if ((flags & Flag.NZ) != 0)
			{
				regExpString += @"(\<NZ\>)|(<\/NZ\>)|";
			}
			else
			{
				regExpString += @"(\<NZ\>.*?\<\/NZ\>)|";
			}
			str = str.TrimEnd('|');
			str = Regex.Replace(str, regExpString, "");
			return str;
		}
		/// <summary>
		/// Like ReplaceFlagTag, but unneeded flag code is replaced with statements that set an
		/// invalidFlg marker and the opcode address, so the generated program records when a
		/// removed computation was reached. The NZ tag maps to the T marker.
		/// </summary>
		public string ReplaceFlagTagDebug(string str, int flags, int opcodeAddress)
		{
			if ((flags & Flag.N) != 0)
			{
				str = Regex.Replace(str, @"(\<N\>)|(<\/N\>)", "");
			}
			else
			{
				str = Regex.Replace(str, @"(\<N\>.*?\<\/N\>)", "invalidFlgN = true;invalidFlgNAdr=0x" + opcodeAddress.ToString("X4") + ";");
			}
			if ((flags & Flag.V) != 0)
			{
				str = Regex.Replace(str, @"(\<V\>)|(<\/V\>)", "");
			}
			else
			{
				str = Regex.Replace(str, @"(\<V\>.*?\<\/V\>)", "invalidFlgV = true;invalidFlgVAdr=0x" + opcodeAddress.ToString("X4") + ";");
			}
			if ((flags & Flag.Z) != 0)
			{
				str = Regex.Replace(str, @"(\<Z\>)|(<\/Z\>)", "");
			}
			else
			{
				str = Regex.Replace(str, @"(\<Z\>.*?\<\/Z\>)", "invalidFlgZ = true;invalidFlgZAdr=0x" + opcodeAddress.ToString("X4") + ";");
			}
			if ((flags & Flag.C) != 0)
			{
				str = Regex.Replace(str, @"(\<C\>)|(<\/C\>)", "");
			}
			else
			{
				str = Regex.Replace(str, @"(\<C\>.*?\<\/C\>)", "invalidFlgC = true;invalidFlgCAdr=0x" + opcodeAddress.ToString("X4") + ";");
			}
			if ((flags & Flag.NZ) != 0)
			{
				str = Regex.Replace(str, @"(\<NZ\>)|(<\/NZ\>)", "");
			}
			else
			{
				str = Regex.Replace(str, @"(\<NZ\>.*?\<\/NZ\>)", "invalidFlgT = true;invalidFlgTAdr=0x" + opcodeAddress.ToString("X4") + ";");
			}
			return str;
		}
		/// <summary>
		/// Fills the remaining tags. For ASL on zero page 0x10, the text between the STMEM tags
		/// ("t") replaces &lt;DATA&gt; in the store fragment, giving "wram[16] = t".
		/// &lt;OPCODEADR&gt; becomes the instruction's own address in hex, and &lt;ADR&gt; becomes
		/// the jump or branch code.
		/// </summary>
		public string ReplaceTags(string str, AddressingCode addressingCode, int opcodeAddress)
		{
			str = Regex.Replace(str, @"\<LDMEM\>", addressingCode.LdMem);
			var mc = Regex.Match(str, @"\<STMEM\>(.+?)\<\/STMEM\>");
			if (mc.Success)
			{
				var value = Regex.Replace(addressingCode.StMem, @"\<DATA\>", mc.Groups[1].Value);
				str = Regex.Replace(str, @"\<STMEM\>.+?\<\/STMEM\>", value);
			}
			var mc2 = Regex.Match(str, @"\<STMEM2\>(.+?)\<\/STMEM2\>");
			if (mc2.Success)
			{
				var value = Regex.Replace(addressingCode.StMem2, @"\<DATA\>", mc2.Groups[1].Value);
				str = Regex.Replace(str, @"\<STMEM2\>.+?\<\/STMEM2\>", value);
			}

			str = Regex.Replace(str, @"\<OPCODEADR\>", "0x" + opcodeAddress.ToString("X4"));

			str = Regex.Replace(str, @"\<ADR\>", addressingCode.Adr);

			return str;
		}
		/// <summary>
		/// Collapses the multi-line template into one line so it fits after the case label.
		/// </summary>
		public string ReplaceSpace(string str)
		{
			return Regex.Replace(str, @"\s+", " ").Trim();
		}
	}
}
