using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;

namespace FCC {
    // CPUクラス
    sealed class CPU {
		/// <summary>
		/// Per-address counters kept by the pc and _pc setters. An entry goes up whenever the
		/// program counter lands on that address by anything other than a forward step of 0 to 3
		/// bytes, so it counts arrivals by jump, taken branch, call, return or interrupt. The array
		/// has 0x10000 entries, so every value written to the program counter must stay in
		/// 0..0xFFFF.
		/// </summary>
		public uint[] jumpInCount = new uint[0x10000];
		/// <summary>
		/// Incremented on every write to the program counter, including the steps past operand
		/// bytes. An entry therefore counts how often the counter was set to that address, not only
		/// how often an instruction started there.
		/// </summary>
		public uint[] executeCount = new uint[0x10000];
		// なんかデバッグ関係
		[Conditional("OUTPUT_TRACE_LOG")]
		public void CloseLog() {
			// Closes the writer first, then the buffered stream, then the file stream. Because of
			// the Conditional attribute, calls to CloseLog are dropped from any build where
			// OUTPUT_TRACE_LOG is not defined at the call site.
			swLog.Close();
			bsLog.Close();
			fsLog.Close();
		}
		/// <summary>
		/// Folder in which the *Test methods create their result files; it ends in a separator, so
		/// file names are simply appended to it.
		/// </summary>
		const string outputDir = @"C:\Documents and Settings\fennenor\デスクトップ\トレースログ\";

		// デバッグ用フラグ
		int C {
			// C, V and T guard their reads: while the matching invalidFlg field is true, the
			// getter throws ApplicationException with the stored address in four hex digits, and
			// any assignment clears the mark. Code that must read a flag without this check, such
			// as BindFlagsNonException, PrintRegister and CompareRegister, uses the _C, _V and _T
			// fields instead.
			get {
				if(invalidFlgC)
					throw new ApplicationException("invalid C flg reference:" + invalidFlgCAdr.ToString("X4"));
				return _C;
			}
			set {
				_C = value;
				invalidFlgC = false;
			}
		}
		int V {
			get {
				if(invalidFlgV)
					throw new ApplicationException("invalid V flg reference:" + invalidFlgVAdr.ToString("X4"));
				return _V;
			}
			set {
				_V = value;
				invalidFlgV = false;
			}
		}
		int T {
			// T is the last result and serves both Z and N: Z counts as set when T is zero or
			// negative, and N is bit 7. BIT and UnbindFlags store negative values to mark Z while
			// keeping bit 7 for N, so T is not always a plain byte.
			get {
				if(invalidFlgT) {
					throw new ApplicationException("invalid N flg reference:" + invalidFlgTAdr.ToString("X4"));
				}
				return _T;
			}
			set {
				_T = value;
				invalidFlgT = false;
			}
		}
		/// <summary>
		/// Counting view of the program counter used by ExecuteFast. It reads and writes the same
		/// __pc field as _pc, so both names see one counter.
		/// </summary>
		int pc {
			get {
				return __pc;
			}
			set {
				// A write counts as a jump when the new value is below the old one or more than 3
				// bytes ahead. For example, pc++ from 0x8000 moves by 1 and only bumps
				// executeCount, while a jump from 0x8003 back to 0x8000 also bumps
				// jumpInCount[0x8000].
				if(value - __pc < 0 || 3 < value - __pc) {
					jumpInCount[value]++;
				}
				__pc = value;
				executeCount[value]++;
			}
		}
		/// <summary>
		/// Same setter as pc. The helpers and the two other interpreters use this name, so the
		/// counters are filled whichever interpreter runs.
		/// </summary>
		int _pc {
			get {
				return __pc;
			}
			set {
				if(value - __pc < 0 || 3 < value - __pc) {
					jumpInCount[value]++;
				}
				__pc = value;
				executeCount[value]++;
			}
		}


        // レジスタ
        int A;		// アキュムレータ
        /// <summary>
        /// Remaining cycle budget. Every interpreter runs while it is above zero and subtracts each
        /// instruction's cost, so it usually ends at zero or below, and the remainder is left here.
        /// </summary>
        int CLK;	// カウンタレジスタ
        int X;		// インデックスレジスタ
        int Y;		// インデックスレジスタ
        /// <summary>
        /// Stack pointer inside page 1 (wram 0x100–0x1FF). Being a byte, it wraps from 0x00 to 0xFF
        /// on a push and from 0xFF to 0x00 on a pull.
        /// </summary>
        byte SP;	// スタックレジスタ

		// デバッグ用
		bool invalidFlgC;
		bool invalidFlgV;
		bool invalidFlgT;
		/// <summary>
		/// Address formatted into the exception message when a flag marked invalid is read.
		/// </summary>
		int invalidFlgCAdr;
		int invalidFlgVAdr;
		int invalidFlgTAdr;


        // ステータスレジスタ
        int _C;	// キャリーフラグ
        /// <summary>
        /// I, D, B and R hold either zero or their own SFLG mask, not 0 or 1, so BindFlags can OR
        /// them straight into the status byte. SEI, SED, BRK, NMI, IRQ, the constructor and
        /// UnbindFlags all keep to that rule.
        /// </summary>
        int I;	// 割り込みフラグ
        int D;	// デシマルフラグ
        int B;	// ブレークフラグ
        int R;	// -
        /// <summary>
        /// Overflow lives in bit 7 of this value. ADC and SBC leave the sign bit of their XOR
        /// expression here, BIT and UnbindFlags shift bit 6 up into it, and BVC, BVS and BindFlags
        /// test only 0x80.
        /// </summary>
        int _V;	// オーバーフローフラグ
        /// <summary>
        /// Backing field for T; ExecuteFast loads it into a local on entry and stores it back on
        /// exit.
        /// </summary>
        int _T;	// ゼロフラグ

        // 周辺機器
        readonly PAD pad;

        // オペコードのエイリアス用プロパティ
        public int opcode;		// 　実行中のオペコード
        /// <summary>
        /// Address of the opcode being executed. Only ExecuteFast sets it, together with opcode.
        /// </summary>
        public int firstPc;		// 　実行中のオペコードのアドレス
        public string adrString;

		// メモリ
        readonly int prgMask;	// 　PRGメモリのサイズ-1
        /// <summary>
        /// 2 KB of work RAM. The whole 0x0000–0x1FFF range folds onto it with address &amp; 0x7FF,
        /// and its first two pages serve as zero page and stack.
        /// </summary>
        readonly byte[] wram;	// 　WRAM
        /// <summary>
        /// PRG data from the loaded file; CPU reads from 0x8000 up index it with address &amp;
        /// prgMask.
        /// </summary>
        readonly byte[] prgRom;	// 　PRG-ROM

        // BackGround
        readonly byte[] chrRom;	// 　PPU-CHRメモリ
        /// <summary>
        /// 4 KB of name-table memory, room for four 1 KB screens. PPU addresses 0x2000–0x3EFF fold
        /// onto it with &amp; 0xFFF, and DrawBG picks a screen with controlRegister1 bits 0–1.
        /// </summary>
        readonly byte[] vram;		// 　PPU-VRAM
        /// <summary>
        /// 32 palette entries: the background reads indexes 0x00–0x0F and sprites read 0x10–0x1F.
        /// Each entry is an index into paletteData.
        /// </summary>
        readonly byte[] palette;	// 　パレット
        /// <summary>
        /// 64 sprites of 4 bytes each, stored as Y, tile number, attributes, X, which is the order
        /// DrawSprite reads them in.
        /// </summary>
        readonly byte[] spriteRam;	// 　スプライトメモリ

        /// <summary>
        /// Value last written to 0x2000. Bits 0–1 pick the name table, bit 2 makes the PPU address
        /// step 32 instead of 1, bits 3 and 4 pick the 0x1000 pattern half for sprites and
        /// background, and bit 7 lets SetVBlank raise NMI.
        /// </summary>
        int controlRegister1;
        /// <summary>
        /// Value last written to 0x2001. Render draws sprites only when bit 4 (0x10) is set and the
        /// background only when bit 3 (0x08) is set.
        /// </summary>
        int controlRegister2;
        /// <summary>
        /// Bit 7 is VBlank and bit 6 is sprite-zero hit; a read through 0x2002 returns both and
        /// then clears them.
        /// </summary>
        int statusRegister;
        int spriteMemoryAddress;
        int bgScrollOffsetH;
        int bgScrollOffsetV;
        /// <summary>
        /// Toggle for the paired 0x2005 writes: true means the next write sets the horizontal
        /// offset. A 0x2002 read resets it to true.
        /// </summary>
        bool isBGScrollOffsetH;
        /// <summary>
        /// Address used by 0x2007 reads and writes, built from two 0x2006 writes with the high byte
        /// first.
        /// </summary>
        int ppuMemoryAddress;
        /// <summary>
        /// Toggled between 0 and 8 before each 0x2006 write is applied, so a write that finds it at
        /// 0 becomes the high byte. A 0x2002 read resets it to 0.
        /// </summary>
        int ppuMemoryAddressShift;
		/// <summary>
		/// While true, the next 0x2007 read returns 0 and leaves the address where it is; every
		/// 0x2006 write sets it again.
		/// </summary>
		bool isPpuReadFirst = true;
        /// <summary>
        /// 256×256 pixels as 0x00RRGGBB ints in row-major order, so pixel (x, y) is at (y &lt;&lt;
        /// 8) + x. Render fills it and the Bitmap property copies it out.
        /// </summary>
        readonly int[] buffer;
        Bitmap bitmap;
		/// <summary>
		/// Cycles owed for sprite DMA. DMA adds 512 per transfer, and ExecuteFast takes them from
		/// its budget after each block and resets this to zero.
		/// </summary>
		int DMAClk;

		// デバッグ用ログ出力
		FileStream fsLog;
		BufferedStream bsLog;
		StreamWriter swLog;

		// スペシャル・リファレンス
		private int __pc;
		/// <summary>
		/// Second CPU that InvokeTest steps and compares against; it must be set before InvokeTest
		/// runs.
		/// </summary>
		private CPU referenceCPU;

        // コンストラクタ
        public CPU(PAD pad, NESFile nesFile) {
			// The stack starts at the top of page 1, wram 0x1FF.
			SP = 0xFF;

            CLK = 0;

            wram = new byte[0x0800];
            // prgRom and prgMask must be set before the reset vector is read at the end, because
            // LdMemB serves 0xFFFC and 0xFFFD from prgRom through prgMask. The mask wraps
            // correctly only when PrgSize is a power of two: 0x8000 gives 0x7FFF, so 0xFFFC reads
            // prgRom[0x7FFC].
            prgRom = nesFile.PrgRom;
            prgMask = nesFile.PrgSize - 1;

            chrRom = nesFile.ChrRom;
            vram = new byte[0x1000];
            palette = new byte[0x0020];
            spriteRam = new byte[0x0100];
            statusRegister = 0;
            isBGScrollOffsetH = true;
            // One int per pixel for 256×256 pixels, matching the Format32bppRgb bitmap so that
            // Bitmap can copy it in one call.
            buffer = new int[0x10000];
            bitmap = new Bitmap(256, 256, System.Drawing.Imaging.PixelFormat.Format32bppRgb);

            this.pad = pad;

            // R starts as its mask, so status bytes built by BindFlags carry that bit until a
            // pulled status byte replaces it.
            R = SFLG.R;

            // リセットベクタ
            _pc = LdMemB(0xFFFD) << 8 | LdMemB(0xFFFC);
        }

        // プロパティ
        public int Clk {
            // Setting a positive value lets the next execute call run that many cycles; afterwards
            // the property holds what is left, zero or below.
            get {
                return CLK;
            }
            set {
                CLK = value;
            }
        }

        // アドレッシングモード
        int FetchImmediateAddressing() {
            // Returns the address of the operand byte itself, so the helper's LdMemB reads the
            // immediate value, and steps the counter past it.
            return _pc++;
        }

        int FetchAbsoluteAddressing() {
            // Reads a little-endian 16-bit operand with the low byte first, so bytes 0x34 0x12
            // give 0x1234.
            int adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
            _pc += 2;
            return adr;
        }

        int FetchZeroPageAddressing() {
            // The single operand byte is the address, always 0x00–0xFF.
            return LdMemB(_pc++);
        }

        int FetchZeroPageXAddressing() {
            // The sum wraps inside page zero, so operand 0xF0 with X = 0x20 gives 0x10.
            return (LdMemB(_pc++) + X) & 0xFF;
        }

        int FetchZeroPageYAddressing() {
            return (LdMemB(_pc++) + Y) & 0xFF;
        }

        int FetchAbsoluteXAddressing() {
            // The index is added to the full 16-bit base with no wrap mask, so 0x0200 plus X =
            // 0x05 gives 0x0205. No extra cycle is charged for crossing a page.
            int adr = (LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X;
            _pc += 2;
            return adr;
        }

        int FetchAbsoluteYAddressing() {
            int adr = (LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y;
            _pc += 2;
            return adr;
        }

        int FetchRelativeAddressing() {
            // The target is the address after the operand plus the signed offset. With the operand
            // at 0x8010, byte 0x05 gives 0x8016, and byte 0xFE (−2) gives 0x800F, the branch
            // opcode itself.
            int adr = (_pc + (sbyte)LdMemB(_pc) + 1);
            _pc += 1;
            return adr;
        }

        int FetchIndirectXAddressing() {
            // Both pointer bytes are read from page zero with wrap, so operand 0xFE with X = 1
            // takes the pointer from 0xFF and 0x00.
            int adr = LdMemB(_pc++) + X; 			// fetch (zero page) address
            adr = LdMemB(adr & 0xFF) | LdMemB((adr + 1) & 0xFF) << 8;	// fetch true address
            return adr;
        }

        int FetchIndirectYAddressing() {
            // The pointer is read from page zero, and its high byte wraps, so operand 0xFF uses
            // 0xFF and 0x00. Y is then added to the 16-bit result: pointer 0x0300 with Y = 0x10
            // gives 0x0310.
            int adr = LdMemB(_pc++);
            adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
            return adr;
        }

        int FetchIndirectAddressing() {
            // The operand is a pointer; the value returned is the 16-bit word stored at it, which
            // JMP then loads into the counter.
            int adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8; // fetch (absolute) address
            int value = LdMemB(adr) | LdMemB(adr + 1) << 8;		// fetch true address
            _pc += 2;
            return value;
        }

        // 演算命令
        void ADC(int adr) {
            int val = LdMemB(adr);
            // A, the operand and the carry are summed without a mask, so bit 8 survives as the new
            // carry. For example, A = 0x50, M = 0x50, C = 0 gives T = 0xA0 and C = 0, and V gets
            // bit 7 set because the result's sign differs from both inputs.
            T = A + val + C;           
			C = T >> 8;        
			V = (T ^ A) & (T ^ val);          
			// Masking after the flags are taken keeps A and T as bytes, so Z and N come from the
			// stored 8-bit result.
			A = T = T & 0xFF;        
        }

        void SBC(int adr) {
            int val = LdMemB(adr);
            // The borrow is the inverted carry, so C = 1 subtracts nothing extra. For example, A =
            // 0x50, M = 0xB0, C = 1 gives T = −0x60, C becomes 0 (borrow), the stored result is
            // 0xA0, and V has bit 7 set.
            T = A - val - (C ^ 1);            
			// For T ≥ 0 the complement shifted right is all ones, giving C = 1 (no borrow); for T
			// < 0 it is zero, giving C = 0.
			C = (~T) >> 8 & 1;        
			// Overflow is set when A and the operand differ in sign and the result's sign differs
			// from A.
			V = (A ^ T) & (A ^ val);          
			A = T = T & 0xFF;         
        }

        void AND(int adr) {
            int val = LdMemB(adr);
            // AND, ORA and EOR set only T (and so Z and N) and leave C and V as they were.
            T = A = A & val;
        }

        void ORA(int adr) {
            int val = LdMemB(adr);
            T = A = A | val;
        }

        void EOR(int adr) {
            int val = LdMemB(adr);
            T = A = A ^ val;
        }

        void ASL(int adr) {
            int val = LdMemB(adr);
            // Bit 7 goes to the carry before the shift drops it. The masked result is written back
            // through StMem, so a target in the PPU or pad range runs that register's read and
            // write handlers.
            C = val >> 7;
            T = (val << 1) & 0xFF;
            StMem(adr, T);
        }
        
        void ASL() {
            // Works on A in place: A = 0x81 gives C = 1 and A = 0x02.
            C = A >> 7;
            T = A = (A << 1) & 0xFF;
        }

        void LSR(int adr) {
            int val = LdMemB(adr);
            // Bit 0 goes to the carry. The result is always below 0x80, so N is always clear after
            // this shift.
            C = val & 1;
            T = val >> 1;
            StMem(adr, T);
        }

        void LSR() {
            C = A & 1;
            // A = 0x01 gives A = 0 with Z set and C = 1.
            T = A = A >> 1;
        }

        void ROL(int adr) {
            int val = LdMemB(adr);
            // The new value is built from the old carry before C is overwritten; swapping these
            // two lines would rotate in the new carry instead. For example, M = 0x80, C = 1 gives
            // T = 0x01 and C = 1.
            T = ((val << 1) | C) & 0xFF;
            C = val >> 7;
            StMem(adr, T);
        }

        void ROL() {
            // A is overwritten first here, so its old value is saved to supply the outgoing carry
            // from bit 7.
            int _A = A;
            T = A = ((A << 1) | C) & 0xFF;
            C = _A >> 7;
        }

        void ROR(int adr) {
            int val = LdMemB(adr);
            // The old carry enters bit 7 and the old bit 0 leaves to C. While C is 0 or 1 the
            // result stays within a byte, so no mask is needed. For example, M = 0x01, C = 0 gives
            // T = 0 (Z set) and C = 1.
            T = (val >> 1) | (C << 7);
            C = val & 1;
            StMem(adr, T);
        }

        void ROR() {
            // A is saved for the same reason as in ROL().
            int _A = A;
            T = A = (A >> 1) | (C << 7);
            C = _A & 1;
        }

        void BCC(int adr) {
            // A taken branch costs one more cycle: the helper takes one here and the dispatch
            // takes 2 more, 3 in total, while a branch not taken costs 2. FetchRelativeAddressing
            // has already moved past the operand, so the not-taken path needs no change to the
            // counter.
            if(C == 0) {
                CLK--;
				_pc = adr;
            }
        }

        void BCS(int adr) {
            if(C != 0) {
				CLK--;
                _pc = adr;
            }
        }

        void BEQ(int adr) {
            // Zero test on the lazy T: zero, or any negative value as stored by BIT and
            // UnbindFlags, counts as equal.
            if(T <= 0) {
				CLK--;
                _pc = adr;
            }
        }

        void BNE(int adr) {
			if(T > 0) {
				CLK--;
                _pc = adr;
            }
        }

        void BVC(int adr) {
            // Overflow is tested in bit 7 of V, where every writer of V puts it.
            if((V & 128) == 0) {
				CLK--;
                _pc = adr;
            }
        }

        void BVS(int adr) {
            if((V & 128) != 0) {
				CLK--;
                _pc = adr;
            }
        }

        void BPL(int adr) {
            // N is bit 7 of T. It stays valid even when T has been made negative for Z, because
            // those negative values keep the low byte.
            if((T & 128) == 0) {
				CLK--;
                _pc = adr;
            }
        }

        void BMI(int adr) {
            if((T & 128) != 0) {
				CLK--;
                _pc = adr;
            }
        }

        void BIT(int adr) {
            // The memory byte stays in T so that N reads its bit 7, bit 6 is shifted into bit 7 of
            // V, and T is made negative when A AND the byte is zero, so Z reads as set. For
            // example, A = 0x01, M = 0xC0 gives N = 1, V = 1 and Z = 1.
            T = LdMemB(adr);
            V = (T << 1);
            // OR with −512 sets every bit from 9 upward and keeps bits 0–8, so T becomes ≤ 0 while
            // bit 7, and so N, is untouched.
            if((A & T) == 0)
                T |= -512;
        }

        // 分岐命令
        void JMP(int adr) {
            // Only moves the counter; through _pc the move is counted in jumpInCount.
            _pc = adr;
        }

        void JSR(int adr) {
            // Pushes the address of the call's last operand byte, the counter minus one, and RTS
            // adds the one back. A call at 0x8000 leaves the counter at 0x8003, pushes 0x8002, and
            // RTS resumes at 0x8003.
            PushStackW(_pc - 1);
            _pc = adr;
        }

        void RTS() {
            _pc = PullStackW() + 1;
        }

        void BRK() {
            if((I & SFLG.I) != 0)
                return;
            B = SFLG.B;
            PushStackW(_pc + 1);
            PushStackB(BindFlags());
            I = SFLG.I;
            // The vector is read little-endian from 0xFFFE and 0xFFFF, which LdMemB serves from
            // the end of prgRom.
            _pc = LdMemB(0xFFFE) | LdMemB(0xFFFF) << 8;
        }

        void RTI() {
            // The status is pulled before the counter, the reverse of the push order, and unlike
            // RTS nothing is added to the pulled address.
            UnbindFlags(PullStackB());
            _pc = PullStackW();
        }

        // 比較命令
        void CMP(int adr) {
            // C is 1 when the register is not smaller than the operand as unsigned bytes, Z is set
            // when they are equal, and N comes from bit 7 of the 8-bit difference; V is untouched.
            // For example, A = 0x10, M = 0x20 gives C = 0 and T = 0xF0, so N is set.
            T = A - LdMemB(adr);
            C = (~T >> 8 & 1);
            T &= 0xFF;
        }

        void CPX(int adr) {
            T = X - LdMemB(adr);
            C = (~T >> 8 & 1);
            T &= 0xFF;
        }

        void CPY(int adr) {
            T = Y - LdMemB(adr);
            C = (~T >> 8 & 1);
            T &= 0xFF;
        }

        // INC系
        void INC(int adr) {
            // The value is masked to a byte before both the store and T, so 0xFF becomes 0x00 with
            // Z set; DEC likewise turns 0x00 into 0xFF with N set.
            StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
        }

        void DEC(int adr) {
            StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
        }

        void INX() {
            // X and Y wrap the same way: INX at 0xFF gives 0, and DEX at 0 gives 0xFF with N set.
            T = X = (X + 1) & 0xFF;
        }

        void DEX() {
            T = X = (X - 1) & 0xFF;
        }

        void INY() {
            T = Y = (Y + 1) & 0xFF;
        }

        void DEY() {
            T = Y = (Y - 1) & 0xFF;
        }

        // フラグ命令
        void CLC() {
            C = 0;
        }

        void SEC() {
            C = 1;
        }

        void CLI() {
            I = 0;
        }

        void SEI() {
            I = SFLG.I;
        }

        void CLD() {
            D = 0;
        }

        void SED() {
            D = SFLG.D;
        }

        void CLV() {
            // Clears all of V, including bit 7, which BVC, BVS and BindFlags read.
            V = 0;
        }

        void LDA(int adr) {
            T = A = LdMemB(adr);
        }

        void LDX(int adr) {
            T = X = LdMemB(adr);
        }

        void LDY(int adr) {
            T = Y = LdMemB(adr);
        }

        void STA(int adr) {
            StMem(adr, A);
        }

        void STX(int adr) {
            StMem(adr, X);
        }

        void STY(int adr) {
            StMem(adr, Y);
        }

        void TAX() {
            T = X = A;
        }

        void TXA() {
            T = A = X;
        }

        void TAY() {
            T = Y = A;
        }

        void TYA() {
            T = A = Y;
        }

        void TSX() {
            T = X = SP;
        }

        void TXS() {
            // Changes only SP: the cast keeps the low byte of X, and unlike TSX it leaves T, so Z
            // and N keep their previous values.
            SP = (byte)X;
        }

        void PHA() {
            PushStackB(A);
        }

        void PLA() {
            // Pulling into A also sets T, so Z and N follow the pulled byte; PHA changes no flags.
            T = A = PullStackB();
        }

        void PHP() {
            // Pushes the packed status with whatever B currently holds.
            PushStackB(BindFlags());
        }

        void PLP() {
            // Restores every flag from the pulled byte, including B and R.
            UnbindFlags(PullStackB());
        }

        void NOP() {
            // operands no problem
        }

        // 割り込み
        public void NMI() {
            B = 0;
            PushStackW(_pc);
            // The packing reads the backing fields, so an interrupt taken while a flag is marked
            // invalid does not throw.
            PushStackB(BindFlagsNonException());
            I = SFLG.I;
            // The NMI vector is at 0xFFFA/0xFFFB, read low byte first.
            _pc = LdMemB(0xFFFB) << 8 | LdMemB(0xFFFA);
        }

        public void IRQ() {
            if((I & SFLG.I) != 0)
                return;
            B = 0;
            PushStackW(_pc);
            PushStackB(BindFlags());
            I = SFLG.I;
            _pc = (LdMemB(0xFFFF) << 8) | LdMemB(0xFFFE);
        }

        // flagをレジスタに押し込む
        int BindFlags() {
            // Packs the lazy flags into a status byte. C goes in as stored, Z is set when T ≤ 0, V
            // and N come from bit 7 of V and of T, and I, D, B, R are ORed in as their stored
            // masks. For example, C = 1, T = 0x80, V = 0 with the other four zero gives only the C
            // and N bits.
            return C | (T <= 0 ? SFLG.Z : 0) |
                    I | D | B | R |
                    ((V & 0x80) != 0 ? SFLG.V : 0) |
                    ((T & 0x80) != 0 ? SFLG.N : 0);
        }

        // レジスタをflagにすりこむ
        void UnbindFlags(int p) {
            // C, I, D, B and R take their masked bits from the pulled byte directly.
            C = (p & SFLG.C);
            I = (p & SFLG.I);
            D = (p & SFLG.D);
            B = (p & SFLG.B);
            R = (p & SFLG.R);
            // Shifting left moves status bit 6 into bit 7 of V, where BVC, BVS and BindFlags look
            // for overflow.
            V = (p << 1);
            // Rebuilds T so that Z and N read back as they were pushed. Bit 0x02 set gives a
            // negative T, because that bit is moved to bit 31; bit 0x02 clear gives a positive
            // 0x02 or 0x82; bit 0x80 passes through for N. For example, p = 0x02 gives T =
            // 0x80000000 (Z set, N clear), and p = 0x80 gives 0x82 (Z clear, N set).
            T = ((p & 0x82) ^ 0x02) | ((p & 0x02) << 30);
        }

        int BindFlagsNonException() {
            // Same packing as BindFlags, but read from _C, _T and _V, skipping the invalid-flag
            // checks so that NMI can always run.
            return _C | (_T <= 0 ? SFLG.Z : 0) |
                    I | D | B | R |
                    ((_V & 0x80) != 0 ? SFLG.V : 0) |
                    ((_T & 0x80) != 0 ? SFLG.N : 0);
        }

        /////////////////////////////////////////////////
        //　JITリファレンス
        /////////////////////////////////////////////////
        public bool CompareInner(int A,int T,int CLK,int X,int Y,byte SP,int _pc,int C,int I,int D,int B,int R,int V) {
            // Compares every register and flag with the values passed in. This object's C, T and V
            // are read through their properties, so an invalid mark on this CPU throws here
            // instead of reporting a mismatch.
            return this.A == A &&
				this.T == T &&
                this.CLK == CLK &&
                this.X == X &&
                this.Y == Y &&
                this.SP == SP &&
                this._pc == _pc &&
                this.C == C &&
                this.I == I &&
                this.D == D &&
                this.B == B &&
                this.R == R &&
                this.V == V;
        }
        /// <summary>
        /// Passes this CPU's thirteen values, also read through the checked properties, to the
        /// other CPU's CompareInner; true means all of them match.
        /// </summary>
        public bool Compare(CPU cpu) {
            return cpu.CompareInner(A,T,CLK, X, Y, SP, _pc, C, I, D, B, R, V);
        }
		public string PrintRegister() {
            // Reads the backing fields _T, _C and _V, so printing never throws on an invalid flag.
            return string.Format("A={0}, T={1}, CLK={2}, X={3}, Y={4}, SP={5}, _pc={6}, C={7}, I={8}, D={9}, B={10}, R={11}, V={12}", A, _T, CLK, X, Y, SP,_pc,_C,I,D,B,R,_V);
		}
		// デバッグ用
		public void ExecuteFast_() {
			// Runs ExecuteEmulation on the current budget and adds the cycles it used to
			// Summary.EmulationExecuteClock. For example, a budget of 100 that ends at −2 adds
			// 102.
			int start = CLK;
			ExecuteEmulation();
			// エミュレーション(非ベース)で実行された分の
			// クロック数を記録
			Summary.EmulationExecuteClock += start - CLK;
		}
		public CPU ReferenceCPU {
			get {
				return referenceCPU;
			}
			set {
				referenceCPU = value;
			}
		}
		private void InvokeTest(int pA,int pX,int pY,int pC,int pT,int p_pc) {
			// Checks the reference CPU against the values passed in, with SP, I, D, B, R and V
			// taken from this CPU, and lets a flag marked invalid here be skipped. It then gives
			// the reference a budget of 1, so its loop stops after the first instruction that
			// costs cycles.
			if(! referenceCPU.CompareRegister(pA,pT,pX,pY,SP,p_pc,pC,I,D,B,R,_V,invalidFlgC,invalidFlgV,invalidFlgT))
				throw new Exception("相違点が検出されました。");
			// A budget of 1 means any charged instruction drops CLK to zero or below and ends the
			// reference's run.
			referenceCPU.CLK = 1;
			referenceCPU.ExecuteEmulation();
		}
		public bool CompareRegister(int pA,int pT,int pX,int pY,byte pSP ,int p_pc,int pC,int pI,int pD,int pB,int pR,int pV,bool pinvalidFlgC,bool pinvalidFlgV,bool pinvalidFlgT) {
			// All nested checks must hold. C, T and V are compared only when the caller's invalid
			// mark for them is false, and this CPU's backing fields are used, so nothing here
			// throws.
			if(A == pA)
				if(pinvalidFlgT || _T == pT)
					if(X == pX)
						if(Y == pY)
							if(SP == pSP)
								if(_pc == p_pc)
									if(pinvalidFlgC || _C == pC)
										if(I == pI)
											if(D == pD)
												if(B == pB)
													if(R == pR)
														if(pinvalidFlgV || _V == pV)
															return true;
			return false;
		}

        // エミュレーション
        public void ExecuteFast() {
            // Copies the hot registers into locals that shadow the fields and properties of the
            // same names. Inside this method A, T, CLK, C, X and Y are locals, while V, I, D, B,
            // R, SP and pc still go to the object. The locals are written back only at the two
            // exits, so the cases pack and unpack the status inline; calling BindFlags or
            // UnbindFlags would use the out-of-date fields.
            int A = this.A;
            int T = this._T;
            int CLK = this.CLK;
            int C = this._C;
            int X = this.X;
            int Y = this.Y;

			// The watermark is the CLK value at which an interpreter block was entered. Starting
			// it one below CLK makes the first outer pass take the else branch, which aligns it
			// with CLK.
			int clkHighWatermark = CLK - 1;

			byte[] wram = this.wram;

            // The budget is checked only here, between blocks, so a block may run CLK well below
            // zero before control comes back.
            while(CLK > 0) {
				if(CLK == clkHighWatermark) {
					// Interpreter block: it ends only at a taken branch, JMP, JSR, RTS, a BRK that
					// acts, RTI, or an opcode with no case.
					while(true) {
					// The opcode is fetched through LdMemB_PRG, which tests the ROM range first,
					// and its address is kept in firstPc.
					opcode = LdMemB_PRG(firstPc = pc++);
					switch(opcode) {
						// Straight-line instructions end with continue, which stays in this block
						// and fetches the next opcode without checking CLK.
						case 0x69:
							int val;
							val = LdMemB(pc++);
							T = A + val + C;
							C = T >> 8;
							V = (T ^ A) & (T ^ val);
							A = T = T & 0xFF;
							CLK -= 2;
							continue;
						case 0x65:
							// Zero-page operands index wram directly. Addresses 0x00–0xFF always
							// map to wram, so the result matches LdMemB without its range tests.
							val = wram[LdMemB_PRG(pc++)];
							T = A + val + C;
							C = T >> 8;
							V = (T ^ A) & (T ^ val);
							A = T = T & 0xFF;
						    CLK -= 3;
							continue;
						case 0x75:
							// In C#, + binds tighter than &, so this reads wram[(operand + X) &
							// 0xFF] and keeps the zero-page wrap.
							val = wram[LdMemB_PRG(pc++) + X & 0xFF];
							T = A + val + C;
							C = T >> 8;
							V = (T ^ A) & (T ^ val);
							A = T = T & 0xFF;
							CLK -= 4;
							continue;
						case 0x6D:
							// LdMemW reads both operand bytes in one call, and the counter is then
							// stepped past them separately.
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
							// Both pointer bytes come straight from wram with the page-zero wrap,
							// as in FetchIndirectXAddressing.
							int adr = LdMemB_PRG(pc++) + X;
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
							// The pointer is read from page zero with its high byte wrapped, and Y
							// is added afterwards, as in FetchIndirectYAddressing.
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
						// A taken branch costs 3 and leaves the block with break, so the budget
						// and DMA cycles are settled before the target runs; a branch not taken
						// costs 2 and stays in the block. The new counter is the operand address
						// plus the signed offset plus 1, as in FetchRelativeAddressing.
						case 0x90:
							if(C == 0) {
								CLK -= 3;
								pc = pc + (sbyte)LdMemB_PRG(pc) + 1;
								break;
							} else {
								pc += 1;
								CLK -= 2;
								continue;
							}
						case 0xB0:
							if(C != 0) {
								CLK -= 3;
								pc = pc + (sbyte)LdMemB_PRG(pc) + 1;
								break;
							} else {
								pc += 1;
								CLK -= 2;
								continue;
							}
						case 0xF0:
							if(T <= 0) {
								CLK -= 3;
								pc = pc + (sbyte)LdMemB_PRG(pc) + 1;
								break;
							} else {
								pc += 1;
								CLK -= 2;
								continue;
							}
						case 0xD0:
							if(T > 0) {
								CLK -= 3;
								pc = pc + (sbyte)LdMemB_PRG(pc) + 1;
								break;
							} else {
								pc += 1;
								CLK -= 2;
								continue;
							}
						case 0x50:
							if((V & 128) == 0) {
								CLK -= 3;
								pc = pc + (sbyte)LdMemB_PRG(pc) + 1;
								break;
							} else {
								pc += 1;
								CLK -= 2;
								continue;
							}
						case 0x70:
							if((V & 128) != 0) {
								CLK -= 3;
								pc = pc + (sbyte)LdMemB_PRG(pc) + 1;
								break;
							} else {
								pc += 1;
								CLK -= 2;
								continue;
							}
						case 0x10:
							if((T & 128) == 0) {
								CLK -= 3;
								pc = pc + (sbyte)LdMemB_PRG(pc) + 1;
								break;
							} else {
								pc += 1;
								CLK -= 2;
								continue;
							}
						case 0x30:
							if((T & 128) != 0) {
								CLK -= 3;
								pc = pc + (sbyte)LdMemB_PRG(pc) + 1;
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
							if((A & val) == 0)
								T |= -512;
							CLK -= 3;
							continue;
						case 0x2C:
							val = LdMemB(LdMemW(pc));
							pc += 2;
							T = val;
							V = val << 1;
							if((A & val) == 0)
								T |= -512;
							CLK -= 4;
							continue;
						// Jumps, calls and returns always break out and end the block.
						case 0x4C:
							pc = LdMemW(pc);
							CLK -= 3;
							break;
						// Indirect jump: LdMemW reads the target word stored at the operand
						// address.
						case 0x6C:
							adr = LdMemW(pc);
							pc = LdMemW(adr);
							CLK -= 5;
							break;
						case 0x20:
							adr = LdMemW(pc);
							pc += 2;
							// Same convention as JSR: the pushed value is the address of the last
							// operand byte, and RTS adds one.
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
							if((I & SFLG.I) != 0)
								continue;
							B = SFLG.B;
							PushStackW(pc+1);
							// Inline copy of BindFlags that uses the local C and T.
							PushStackB(C | ((T <= 0) ? SFLG.Z : 0) | I | D | B | R | (((V & 0x80) != 0) ? SFLG.V : 0) | (((T & 0x80) != 0) ? SFLG.N : 0));
							I = SFLG.I;
							pc = LdMemW(0xFFFE);
							break;
						case 0x40:
							// Inline copy of UnbindFlags that writes the local C and T; the
							// counter comes off the stack after the status byte.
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
							// The compare cases follow CMP: C = 1 when the register is not below
							// the operand, and T keeps the 8-bit difference for Z and N.
							int _A = A;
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
							int _X = X;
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
							int _Y = Y;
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
						// Stores, zero page included, go through StMem, whose first branch writes
						// the same wram slot that the direct zero-page reads use.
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
						// Like TXS elsewhere, this leaves T, so Z and N are unchanged.
						case 0x9A:
							SP = (byte)X;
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
						// Inline copy of BindFlags using the local C and T; B goes in as currently
						// held.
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
						// An opcode with no case leaves the block with pc already one past it and
						// no cycles charged.
						default:
							break;
					}
					// Reached only from the cases that end with break; it leaves the inner loop.
					break;
					}
					// Cycles spent since the block was entered are added to the emulation total.
					Summary.EmulationExecuteClock += clkHighWatermark - CLK;
					// DMA cycles collected by StMem during the block are charged now, once per
					// block, and then cleared.
					CLK -= DMAClk;
					DMAClk = 0;

					// Budget spent: the cached registers are written back before returning, while
					// V, I, D, B, R and SP never left the object.
					if(CLK <= 0) {
						this._pc = pc;
						this.A = A;
						this.X = X;
						this.Y = Y;
						this._T = T;
						this._C = C;
						this.CLK = CLK;
						return;
					}
				} else {
					// Taken only when CLK differs from the watermark, as on the first pass; the
					// difference is added to the translation total.
					Summary.TranslationExecuteClock += clkHighWatermark - CLK;
				}
                // From here on CLK equals the watermark, so the next pass enters the interpreter
                // block.
                clkHighWatermark = CLK;
            }

			// Reached only when ExecuteFast starts with CLK ≤ 0. The locals are stored back
			// unchanged, and pending DMA cycles are taken from the budget.
			this.A = A;
			this.X = X;
			this.Y = Y;
			this._T = T;
			this._C = C;
			this.CLK = CLK - DMAClk;
			DMAClk = 0;
        }

        // エミュレーション
        public void ExecuteEmulation() {
            // Runs one instruction per pass until the budget is spent. Each case calls an
            // addressing helper, which moves _pc past the operand and returns an address, then an
            // instruction helper, then charges the base cycle count. An opcode with no case is
            // skipped after its fetch and charges nothing.
            while(CLK > 0) {
                int opcode;

                // This local shadows the public opcode field, so the field keeps the value
                // ExecuteFast last stored.
                opcode = LdMemB(_pc++);

                switch(opcode) {
                    case 0x69:
                        // The addressing helper runs as the argument, so _pc is already past the
                        // operand before the instruction reads memory.
                        ADC(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0x65:
                        ADC(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0x75:
                        ADC(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0x6D:
                        ADC(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0x7D:
                        ADC(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0x79:
                        ADC(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0x61:
                        ADC(FetchIndirectXAddressing());
                        CLK -= 6;
                        break;

                    case 0x71:
                        ADC(FetchIndirectYAddressing());
                        CLK -= 5;
                        break;

                    case 0xE9:
                        SBC(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0xE5:
                        SBC(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0xF5:
                        SBC(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0xED:
                        SBC(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0xFD:
                        SBC(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0xF9:
                        SBC(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0xE1:
                        SBC(FetchIndirectXAddressing());
                        CLK -= 6;
                        break;

                    case 0xF1:
                        SBC(FetchIndirectYAddressing());
                        CLK -= 5;
                        break;

                    case 0x29:
                        AND(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0x25:
                        AND(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0x35:
                        AND(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0x2D:
                        AND(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0x3D:
                        AND(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0x39:
                        AND(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0x21:
                        AND(FetchIndirectXAddressing());
                        CLK -= 6;
                        break;

                    case 0x31:
                        AND(FetchIndirectYAddressing());
                        CLK -= 5;
                        break;

                    case 0x09:
                        ORA(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0x05:
                        ORA(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0x15:
                        ORA(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0x0D:
                        ORA(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0x1D:
                        ORA(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0x19:
                        ORA(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0x01:
                        ORA(FetchIndirectXAddressing());
                        CLK -= 6;
                        break;

                    case 0x11:
                        ORA(FetchIndirectYAddressing());
                        CLK -= 5;
                        break;

                    case 0x49:
                        EOR(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0x45:
                        EOR(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0x55:
                        EOR(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0x4D:
                        EOR(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0x5D:
                        EOR(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0x59:
                        EOR(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0x41:
                        EOR(FetchIndirectXAddressing());
                        CLK -= 6;
                        break;

                    case 0x51:
                        EOR(FetchIndirectYAddressing());
                        CLK -= 5;
                        break;

                    case 0x0A:
                        ASL();
                        CLK -= 2;
                        break;

                    case 0x06:
                        ASL(FetchZeroPageAddressing());
                        CLK -= 5;
                        break;

                    case 0x16:
                        ASL(FetchZeroPageXAddressing());
                        CLK -= 6;
                        break;

                    case 0x0E:
                        ASL(FetchAbsoluteAddressing());
                        CLK -= 6;
                        break;

                    case 0x1E:
                        ASL(FetchAbsoluteXAddressing());
                        CLK -= 6;
                        break;

                    case 0x4A:
                        LSR();
                        CLK -= 2;
                        break;

                    case 0x46:
                        LSR(FetchZeroPageAddressing());
                        CLK -= 5;
                        break;

                    case 0x56:
                        LSR(FetchZeroPageXAddressing());
                        CLK -= 6;
                        break;

                    case 0x4E:
                        LSR(FetchAbsoluteAddressing());
                        CLK -= 6;
                        break;

                    case 0x5E:
                        LSR(FetchAbsoluteXAddressing());
                        CLK -= 6;
                        break;

                    case 0x2A:
                        ROL();
                        CLK -= 2;
                        break;

                    case 0x26:
                        ROL(FetchZeroPageAddressing());
                        CLK -= 5;
                        break;

                    case 0x36:
                        ROL(FetchZeroPageXAddressing());
                        CLK -= 6;
                        break;

                    case 0x2E:
                        ROL(FetchAbsoluteAddressing());
                        CLK -= 6;
                        break;

                    case 0x3E:
                        ROL(FetchAbsoluteXAddressing());
                        CLK -= 6;
                        break;

                    case 0x6A:
                        ROR();
                        CLK -= 2;
                        break;

                    case 0x66:
                        ROR(FetchZeroPageAddressing());
                        CLK -= 5;
                        break;

                    case 0x76:
                        ROR(FetchZeroPageXAddressing());
                        CLK -= 6;
                        break;

                    case 0x6E:
                        ROR(FetchAbsoluteAddressing());
                        CLK -= 6;
                        break;

                    case 0x7E:
                        ROR(FetchAbsoluteXAddressing());
                        CLK -= 6;
                        break;

                    case 0x90:
                        // The branch helpers take one extra cycle when the branch is taken, so
                        // these cases cost 2 or 3 in total.
                        BCC(FetchRelativeAddressing());
                        CLK -= 2;
                        break;

                    case 0xB0:
                        BCS(FetchRelativeAddressing());
                        CLK -= 2;
                        break;

                    case 0xF0:
                        BEQ(FetchRelativeAddressing());
                        CLK -= 2;
                        break;

                    case 0xD0:
                        BNE(FetchRelativeAddressing());
                        CLK -= 2;
                        break;

                    case 0x50:
                        BVC(FetchRelativeAddressing());
                        CLK -= 2;
                        break;

                    case 0x70:
                        BVS(FetchRelativeAddressing());
                        CLK -= 2;
                        break;

                    case 0x10:
                        BPL(FetchRelativeAddressing());
                        CLK -= 2;
                        break;

                    case 0x30:
                        BMI(FetchRelativeAddressing());
                        CLK -= 2;
                        break;

                    case 0x24:
                        BIT(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0x2C:
                        BIT(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0x4C:
                        JMP(FetchAbsoluteAddressing());
                        CLK -= 3;
                        break;

                    case 0x6C:
                        JMP(FetchIndirectAddressing());
                        CLK -= 5;
                        break;

                    case 0x20:
                        JSR(FetchAbsoluteAddressing());
                        CLK -= 6;
                        break;

                    case 0x60:
                        RTS();
                        CLK -= 6;
                        break;

                    case 0x00:
                        BRK();
                        CLK -= 7;
                        break;

                    case 0x40:
                        RTI();
                        CLK -= 6;
                        break;

                    case 0xC9:
                        CMP(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0xC5:
                        CMP(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0xD5:
                        CMP(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0xCD:
                        CMP(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0xDD:
                        CMP(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0xD9:
                        CMP(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0xC1:
                        CMP(FetchIndirectXAddressing());
                        CLK -= 6;
                        break;

                    case 0xD1:
                        CMP(FetchIndirectYAddressing());
                        CLK -= 5;
                        break;

                    case 0xE0:
                        CPX(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0xE4:
                        CPX(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0xEC:
                        CPX(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0xC0:
                        CPY(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0xC4:
                        CPY(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0xCC:
                        CPY(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0xE6:
                        INC(FetchZeroPageAddressing());
                        CLK -= 5;
                        break;

                    case 0xF6:
                        INC(FetchZeroPageXAddressing());
                        CLK -= 6;
                        break;

                    case 0xEE:
                        INC(FetchAbsoluteAddressing());
                        CLK -= 6;
                        break;

                    case 0xFE:
                        INC(FetchAbsoluteXAddressing());
                        CLK -= 6;
                        break;

                    case 0xC6:
                        DEC(FetchZeroPageAddressing());
                        CLK -= 5;
                        break;

                    case 0xD6:
                        DEC(FetchZeroPageXAddressing());
                        CLK -= 6;
                        break;

                    case 0xCE:
                        DEC(FetchAbsoluteAddressing());
                        CLK -= 6;
                        break;

                    case 0xDE:
                        DEC(FetchAbsoluteXAddressing());
                        CLK -= 6;
                        break;

                    case 0xE8:
                        INX();
                        CLK -= 2;
                        break;

                    case 0xCA:
                        DEX();
                        CLK -= 2;
                        break;

                    case 0xC8:
                        INY();
                        CLK -= 2;
                        break;

                    case 0x88:
                        DEY();
                        CLK -= 2;
                        break;

                    case 0x18:
                        CLC();
                        CLK -= 2;
                        break;

                    case 0x38:
                        SEC();
                        CLK -= 2;
                        break;

                    case 0x58:
                        CLI();
                        CLK -= 2;
                        break;

                    case 0x78:
                        SEI();
                        CLK -= 2;
                        break;

                    case 0xD8:
                        CLD();
                        CLK -= 2;
                        break;

                    case 0xF8:
                        SED();
                        CLK -= 2;
                        break;

                    case 0xB8:
                        CLV();
                        CLK -= 2;
                        break;

                    case 0xA9:
                        LDA(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0xA5:
                        LDA(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0xB5:
                        LDA(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0xAD:
                        LDA(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0xBD:
                        LDA(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0xB9:
                        LDA(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0xA1:
                        LDA(FetchIndirectXAddressing());
                        CLK -= 6;
                        break;

                    case 0xB1:
                        LDA(FetchIndirectYAddressing());
                        CLK -= 5;
                        break;

                    case 0xA2:
                        LDX(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0xA6:
                        LDX(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0xB6:
                        LDX(FetchZeroPageYAddressing());
                        CLK -= 4;
                        break;

                    case 0xAE:
                        LDX(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0xBE:
                        LDX(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0xA0:
                        LDY(FetchImmediateAddressing());
                        CLK -= 2;
                        break;

                    case 0xA4:
                        LDY(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0xB4:
                        LDY(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0xAC:
                        LDY(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0xBC:
                        LDY(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0x85:
                        STA(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0x95:
                        STA(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0x8D:
                        STA(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0x9D:
                        STA(FetchAbsoluteXAddressing());
                        CLK -= 4;
                        break;

                    case 0x99:
                        STA(FetchAbsoluteYAddressing());
                        CLK -= 4;
                        break;

                    case 0x81:
                        STA(FetchIndirectXAddressing());
                        CLK -= 6;
                        break;

                    case 0x91:
                        STA(FetchIndirectYAddressing());
                        CLK -= 5;
                        break;

                    case 0x86:
                        STX(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0x96:
                        STX(FetchZeroPageYAddressing());
                        CLK -= 4;
                        break;

                    case 0x8E:
                        STX(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0x84:
                        STY(FetchZeroPageAddressing());
                        CLK -= 3;
                        break;

                    case 0x94:
                        STY(FetchZeroPageXAddressing());
                        CLK -= 4;
                        break;

                    case 0x8C:
                        STY(FetchAbsoluteAddressing());
                        CLK -= 4;
                        break;

                    case 0xAA:
                        TAX();
                        CLK -= 2;
                        break;

                    case 0x8A:
                        TXA();
                        CLK -= 2;
                        break;

                    case 0xA8:
                        TAY();
                        CLK -= 2;
                        break;

                    case 0x98:
                        TYA();
                        CLK -= 2;
                        break;

                    case 0x9A:
                        TXS();
                        CLK -= 2;
                        break;

                    case 0xBA:
                        TSX();
                        CLK -= 2;
                        break;

                    case 0x48:
                        PHA();
                        CLK -= 3;
                        break;

                    case 0x68:
                        PLA();
                        CLK -= 4;
                        break;

                    case 0x08:
                        PHP();
                        CLK -= 3;
                        break;

                    case 0x28:
                        PLP();
                        CLK -= 4;
                        break;

                    case 0xEA:
                        NOP();
                        CLK -= 2;
                        break;
				}
            }
        }

        // エミュレーション(命令展開版)
        public void ExecuteEmulation_() {
            // Same dispatch with every addressing and instruction helper inlined. It works on the
            // object's own registers, so the checks on C, V and T still run on each access.
            while(CLK > 0) {
                int adr;
                int val;
                int opcode = LdMemB(_pc++);

                switch(opcode) {
                    case 0x69:
                        val = LdMemB(_pc++);
                        T = A + val + C;
                        C = T >> 8;
                        V = (T ^ A) & (T ^ val);
                        A = T = T & 0xFF;
                        CLK -= 2;
                        break;
                    case 0x65:
                        val = LdMemB(LdMemB(_pc++));
                        T = A + val + C;
                        C = T >> 8;
                        V = (T ^ A) & (T ^ val);
                        A = T = T & 0xFF;
                        CLK -= 3;
                        break;
                    case 0x75:
                        val = LdMemB(LdMemB(_pc++) + X & 0xFF);
                        T = A + val + C;
                        C = T >> 8;
                        V = (T ^ A) & (T ^ val);
                        A = T = T & 0xFF;
                        CLK -= 4;
                        break;
                    case 0x6D:
                        val = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        T = A + val + C;
                        C = T >> 8;
                        V = (T ^ A) & (T ^ val);
                        A = T = T & 0xFF;
                        CLK -= 4;
                        break;
                    case 0x7D:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X);
                        _pc += 2;
                        T = A + val + C;
                        C = T >> 8;
                        V = (T ^ A) & (T ^ val);
                        A = T = T & 0xFF;
                        CLK -= 4;
                        break;
                    case 0x79:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y);
                        _pc += 2;
                        T = A + val + C;
                        C = T >> 8;
                        V = (T ^ A) & (T ^ val);
                        A = T = T & 0xFF;
                        CLK -= 4;
                        break;
                    case 0x61:
                        // In C#, + binds tighter than &, so the pointer address is (operand + X) &
                        // 0xFF, wrapped inside page zero before the two reads.
                        adr = LdMemB(_pc++) + X & 0xFF;
                        adr = LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8;
                        val = LdMemB(adr);
                        T = A + val + C;
                        C = T >> 8;
                        V = (T ^ A) & (T ^ val);
                        A = T = T & 0xFF;
                        CLK -= 6;
                        break;
                    case 0x71:
                        adr = LdMemB(_pc++);
                        adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
                        val = LdMemB(adr);
                        T = A + val + C;
                        C = T >> 8;
                        V = (T ^ A) & (T ^ val);
                        A = T = T & 0xFF;
                        CLK -= 5;
                        break;
                    case 0xE9:
                        val = LdMemB(_pc++);
                        T = A - val - (C ^ 1);
                        C = (~T) >> 8 & 1;
                        V = (A ^ T) & (A ^ val);
                        A = T = T & 0xFF;
                        CLK -= 2;
                        break;
                    case 0xE5:
                        val = LdMemB(LdMemB(_pc++));
                        T = A - val - (C ^ 1);
                        C = (~T) >> 8 & 1;
                        V = (A ^ T) & (A ^ val);
                        A = T = T & 0xFF;
                        CLK -= 3;
                        break;
                    case 0xF5:
                        val = LdMemB(LdMemB(_pc++) + X & 0xFF);
                        T = A - val - (C ^ 1);
                        C = (~T) >> 8 & 1;
                        V = (A ^ T) & (A ^ val);
                        A = T = T & 0xFF;
                        CLK -= 4;
                        break;
                    case 0xED:
                        val = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        T = A - val - (C ^ 1);
                        C = (~T) >> 8 & 1;
                        V = (A ^ T) & (A ^ val);
                        A = T = T & 0xFF;
                        CLK -= 4;
                        break;
                    case 0xFD:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X);
                        _pc += 2;
                        T = A - val - (C ^ 1);
                        C = (~T) >> 8 & 1;
                        V = (A ^ T) & (A ^ val);
                        A = T = T & 0xFF;
                        CLK -= 4;
                        break;
                    case 0xF9:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y);
                        _pc += 2;
                        T = A - val - (C ^ 1);
                        C = (~T) >> 8 & 1;
                        V = (A ^ T) & (A ^ val);
                        A = T = T & 0xFF;
                        CLK -= 4;
                        break;
                    case 0xE1:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        adr = LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8;
                        val = LdMemB(adr);
                        T = A - val - (C ^ 1);
                        C = (~T) >> 8 & 1;
                        V = (A ^ T) & (A ^ val);
                        A = T = T & 0xFF;
                        CLK -= 6;
                        break;
                    case 0xF1:
                        adr = LdMemB(_pc++);
                        adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
                        val = LdMemB(adr);
                        T = A - val - (C ^ 1);
                        C = (~T) >> 8 & 1;
                        V = (A ^ T) & (A ^ val);
                        A = T = T & 0xFF;
                        CLK -= 5;
                        break;
                    case 0x29:
                        val = LdMemB(_pc++);
                        T = A = A & val;
                        CLK -= 2;
                        break;
                    case 0x25:
                        val = LdMemB(LdMemB(_pc++));
                        T = A = A & val;
                        CLK -= 3;
                        break;
                    case 0x35:
                        val = LdMemB(LdMemB(_pc++) + X & 0xFF);
                        T = A = A & val;
                        CLK -= 4;
                        break;
                    case 0x2D:
                        val = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        T = A = A & val;
                        CLK -= 4;
                        break;
                    case 0x3D:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X);
                        _pc += 2;
                        T = A = A & val;
                        CLK -= 4;
                        break;
                    case 0x39:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y);
                        _pc += 2;
                        T = A = A & val;
                        CLK -= 4;
                        break;
                    case 0x21:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        adr = LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8;
                        val = LdMemB(adr);
                        T = A = A & val;
                        CLK -= 6;
                        break;
                    case 0x31:
                        adr = LdMemB(_pc++);
                        adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
                        val = LdMemB(adr);
                        T = A = A & val;
                        CLK -= 5;
                        break;
                    case 0x09:
                        val = LdMemB(_pc++);
                        T = A = A | val;
                        CLK -= 2;
                        break;
                    case 0x05:
                        val = LdMemB(LdMemB(_pc++));
                        T = A = A | val;
                        CLK -= 3;
                        break;
                    case 0x15:
                        val = LdMemB(LdMemB(_pc++) + X & 0xFF);
                        T = A = A | val;
                        CLK -= 4;
                        break;
                    case 0x0D:
                        val = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        T = A = A | val;
                        CLK -= 4;
                        break;
                    case 0x1D:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X);
                        _pc += 2;
                        T = A = A | val;
                        CLK -= 4;
                        break;
                    case 0x19:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y);
                        _pc += 2;
                        T = A = A | val;
                        CLK -= 4;
                        break;
                    case 0x01:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        adr = LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8;
                        val = LdMemB(adr);
                        T = A = A | val;
                        CLK -= 6;
                        break;
                    case 0x11:
                        adr = LdMemB(_pc++);
                        adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
                        val = LdMemB(adr);
                        T = A = A | val;
                        CLK -= 5;
                        break;
                    case 0x49:
                        val = LdMemB(_pc++);
                        T = A = A ^ val;
                        CLK -= 2;
                        break;
                    case 0x45:
                        val = LdMemB(LdMemB(_pc++));
                        T = A = A ^ val;
                        CLK -= 3;
                        break;
                    case 0x55:
                        val = LdMemB(LdMemB(_pc++) + X & 0xFF);
                        T = A = A ^ val;
                        CLK -= 4;
                        break;
                    case 0x4D:
                        val = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        T = A = A ^ val;
                        CLK -= 4;
                        break;
                    case 0x5D:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X);
                        _pc += 2;
                        T = A = A ^ val;
                        CLK -= 4;
                        break;
                    case 0x59:
                        val = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y);
                        _pc += 2;
                        T = A = A ^ val;
                        CLK -= 4;
                        break;
                    case 0x41:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        adr = LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8;
                        val = LdMemB(adr);
                        T = A = A ^ val;
                        CLK -= 6;
                        break;
                    case 0x51:
                        adr = LdMemB(_pc++);
                        adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
                        val = LdMemB(adr);
                        T = A = A ^ val;
                        CLK -= 5;
                        break;

                    case 0x0A:
                        C = A >> 7;
                        T = A = (A << 1) & 0xFF;
                        CLK -= 2;
                        break;
                    case 0x06:
                        adr = LdMemB(_pc++);
                        val = LdMemB(adr);
                        C = val >> 7;
                        T = (val << 1) & 0xFF;
                        StMem(adr, T);
                        CLK -= 5;
                        break;
                    case 0x16:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        val = LdMemB(adr);
                        C = val >> 7;
                        T = (val << 1) & 0xFF;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x0E:
                        adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        _pc += 2;
                        val = LdMemB(adr);
                        C = val >> 7;
                        T = (val << 1) & 0xFF;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x1E:
                        adr = (LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X;
                        _pc += 2;
                        val = LdMemB(adr);
                        C = val >> 7;
                        T = (val << 1) & 0xFF;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x4A:
                        C = A & 1;
                        T = A = A >> 1;
                        CLK -= 2;
                        break;
                    case 0x46:
                        adr = LdMemB(_pc++);
                        val = LdMemB(adr);
                        C = val & 1;
                        T = val >> 1;
                        StMem(adr, T);
                        CLK -= 5;
                        break;
                    case 0x56:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        val = LdMemB(adr);
                        C = val & 1;
                        T = val >> 1;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x4E:
                        adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        _pc += 2;
                        val = LdMemB(adr);
                        C = val & 1;
                        T = val >> 1;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x5E:
                        adr = (LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X;
                        _pc += 2;
                        val = LdMemB(adr);
                        C = val & 1;
                        T = val >> 1;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x2A:
                        val = A;
                        T = A = ((A << 1) | C) & 0xFF;
                        C = val >> 7;
                        CLK -= 2;
                        break;
                    case 0x26:
                        adr = LdMemB(_pc++);
                        val = LdMemB(adr);
                        T = ((val << 1) | C) & 0xFF;
                        C = val >> 7;
                        StMem(adr, T);
                        CLK -= 5;
                        break;
                    case 0x36:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        val = LdMemB(adr);
                        T = ((val << 1) | C) & 0xFF;
                        C = val >> 7;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x2E:
                        adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        _pc += 2;
                        val = LdMemB(adr);
                        T = ((val << 1) | C) & 0xFF;
                        C = val >> 7;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x3E:
                        adr = (LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X;
                        _pc += 2;
                        val = LdMemB(adr);
                        T = ((val << 1) | C) & 0xFF;
                        C = val >> 7;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x6A:
                        val = A;
                        T = A = (A >> 1) | (C << 7);
                        C = val & 1;
                        CLK -= 2;
                        break;
                    case 0x66:
                        adr = LdMemB(_pc++);
                        val = LdMemB(adr);
                        T = (val >> 1) | (C << 7);
                        C = val & 1;
                        StMem(adr, T);
                        CLK -= 5;
                        break;
                    case 0x76:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        val = LdMemB(adr);
                        T = (val >> 1) | (C << 7);
                        C = val & 1;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x6E:
                        adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        _pc += 2;
                        val = LdMemB(adr);
                        T = (val >> 1) | (C << 7);
                        C = val & 1;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x7E:
                        adr = (LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X;
                        _pc += 2;
                        val = LdMemB(adr);
                        T = (val >> 1) | (C << 7);
                        C = val & 1;
                        StMem(adr, T);
                        CLK -= 6;
                        break;
                    case 0x90:
                        // The taken path charges its extra cycle before the shared 2; the offset
                        // byte sits at _pc, and either path leaves _pc past it.
                        if(C == 0) {
                            CLK--;
                            _pc = _pc + (sbyte)LdMemB(_pc) + 1;
                        } else {
                            _pc += 1;
                        }
                        CLK -= 2;
                        break;
                    case 0xB0:
                        if(C != 0) {
                            CLK--;
                            _pc = _pc + (sbyte)LdMemB(_pc) + 1;
                        } else {
                            _pc += 1;
                        }
                        CLK -= 2;
                        break;
                    case 0xF0:
                        if(T <= 0) {
                            CLK--;
                            _pc = _pc + (sbyte)LdMemB(_pc) + 1;
                        } else {
                            _pc += 1;
                        }
                        CLK -= 2;
                        break;
                    case 0xD0:
                        if(T > 0) {
                            CLK--;
                            _pc = _pc + (sbyte)LdMemB(_pc) + 1;
                        } else {
                            _pc += 1;
                        }
                        CLK -= 2;
                        break;
                    case 0x50:
                        if((V & 128) == 0) {
                            CLK--;
                            _pc = _pc + (sbyte)LdMemB(_pc) + 1;
                        } else {
                            _pc += 1;
                        }
                        CLK -= 2;
                        break;
                    case 0x70:
                        if((V & 128) != 0) {
                            CLK--;
                            _pc = _pc + (sbyte)LdMemB(_pc) + 1;
                        } else {
                            _pc += 1;
                        }
                        CLK -= 2;
                        break;
                    case 0x10:
                        if((T & 128) == 0) {
                            CLK--;
                            _pc = _pc + (sbyte)LdMemB(_pc) + 1;
                        } else {
                            _pc += 1;
                        }
                        CLK -= 2;
                        break;
                    case 0x30:
                        if((T & 128) != 0) {
                            CLK--;
                            _pc = _pc + (sbyte)LdMemB(_pc) + 1;
                        } else {
                            _pc += 1;
                        }
                        CLK -= 2;
                        break;
                    case 0x24:
                        T = LdMemB(LdMemB(_pc++));
                        V = T << 1;
                        if((A & T) == 0)
                            T |= -512;
                        CLK -= 3;
                        break;
                    case 0x2C:
                        T = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        V = T << 1;
                        if((A & T) == 0)
                            T |= -512;
                        CLK -= 4;
                        break;
                    case 0x4C:
                        _pc = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        CLK -= 3;
                        break;
                    case 0x6C:
                        adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        _pc = LdMemB(adr) | LdMemB(adr + 1) << 8;
                        CLK -= 5;
                        break;
                    case 0x20:
                        adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        _pc += 2;
                        PushStackW(_pc - 1);
                        _pc = adr;
                        CLK -= 6;
                        break;
                    case 0x60:
                        _pc = PullStackW() + 1;
                        CLK -= 6;
                        break;
                    case 0x00:
                        // Cycles are charged first, so a blocked BRK still costs 7. The counter is
                        // stepped past the byte after the opcode before it is pushed.
                        CLK -= 7;
                        if((I & SFLG.I) == 0) {
                            B = SFLG.B;
                            _pc += 1;
                            PushStackW(_pc);
                            PushStackB(BindFlags());
                            I = SFLG.I;
                            _pc = LdMemB(0xFFFF) << 8 | LdMemB(0xFFFE);
                        }
                        break;
                    case 0x40:
                        UnbindFlags(PullStackB());
                        _pc = PullStackW();
                        CLK -= 6;
                        break;
                    case 0xC9:
                        T = A - LdMemB(_pc++);
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 2;
                        break;
                    case 0xC5:
                        T = A - LdMemB(LdMemB(_pc++));
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 3;
                        break;
                    case 0xD5:
                        T = A - LdMemB(LdMemB(_pc++) + X & 0xFF);
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 4;
                        break;
                    case 0xCD:
                        T = A - LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 4;
                        break;
                    case 0xDD:
                        T = A - LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X);
                        _pc += 2;
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 4;
                        break;
                    case 0xD9:
                        T = A - LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y);
                        _pc += 2;
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 4;
                        break;
                    case 0xC1:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        adr = LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8;
                        T = A - LdMemB(adr);
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 6;
                        break;
                    case 0xD1:
                        adr = LdMemB(_pc++);
                        adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
                        T = A - LdMemB(adr);
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 5;
                        break;
                    case 0xE0:
                        T = X - LdMemB(_pc++);
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 2;
                        break;
                    case 0xE4:
                        T = X - LdMemB(LdMemB(_pc++));
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 3;
                        break;
                    case 0xEC:
                        T = X - LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 4;
                        break;
                    case 0xC0:
                        T = Y - LdMemB(_pc++);
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 2;
                        break;
                    case 0xC4:
                        T = Y - LdMemB(LdMemB(_pc++));
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 3;
                        break;
                    case 0xCC:
                        T = Y - LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        C = (~T >> 8 & 1);
                        T &= 0xFF;
                        CLK -= 4;
                        break;
                    case 0xE6:
                        adr = LdMemB(_pc++);
                        StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
                        CLK -= 5;
                        break;
                    case 0xF6:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
                        CLK -= 6;
                        break;
                    case 0xEE:
                        adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        _pc += 2;
                        StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
                        CLK -= 6;
                        break;
                    case 0xFE:
                        adr = (LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X;
                        _pc += 2;
                        StMem(adr, T = (LdMemB(adr) + 1) & 0xFF);
                        CLK -= 6;
                        break;
                    case 0xC6:
                        adr = LdMemB(_pc++);
                        StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
                        CLK -= 5;
                        break;
                    case 0xD6:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
                        CLK -= 6;
                        break;
                    case 0xCE:
                        adr = LdMemB(_pc) | LdMemB(_pc + 1) << 8;
                        _pc += 2;
                        StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
                        CLK -= 6;
                        break;
                    case 0xDE:
                        adr = (LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X;
                        _pc += 2;
                        StMem(adr, T = (LdMemB(adr) - 1) & 0xFF);
                        CLK -= 6;
                        break;
                    case 0xE8:
                        T = X = (X + 1) & 0xFF;
                        CLK -= 2;
                        break;
                    case 0xCA:
                        T = X = (X - 1) & 0xFF;
                        CLK -= 2;
                        break;
                    case 0xC8:
                        T = Y = (Y + 1) & 0xFF;
                        CLK -= 2;
                        break;
                    case 0x88:
                        T = Y = (Y - 1) & 0xFF;
                        CLK -= 2;
                        break;
                    case 0x18:
                        C = 0;
                        CLK -= 2;
                        break;
                    case 0x38:
                        C = 1;
                        CLK -= 2;
                        break;
                    case 0x58:
                        I = 0;
                        CLK -= 2;
                        break;
                    case 0x78:
                        I = SFLG.I;
                        CLK -= 2;
                        break;
                    case 0xD8:
                        D = 0;
                        CLK -= 2;
                        break;
                    case 0xF8:
                        D = SFLG.D;
                        CLK -= 2;
                        break;
                    case 0xB8:
                        V = 0;
                        CLK -= 2;
                        break;
                    case 0xA9:
                        T = A = LdMemB(_pc++);
                        CLK -= 2;
                        break;
                    case 0xA5:
                        T = A = LdMemB(LdMemB(_pc++));
                        CLK -= 3;
                        break;
                    case 0xB5:
                        T = A = LdMemB(LdMemB(_pc++) + X & 0xFF);
                        CLK -= 4;
                        break;
                    case 0xAD:
                        T = A = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0xBD:
                        T = A = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0xB9:
                        T = A = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0xA1:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        adr = LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8;
                        T = A = LdMemB(adr);
                        CLK -= 6;
                        break;
                    case 0xB1:
                        adr = LdMemB(_pc++);
                        adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
                        T = A = LdMemB(adr);
                        CLK -= 5;
                        break;
                    case 0xA2:
                        T = X = LdMemB(_pc++);
                        CLK -= 2;
                        break;
                    case 0xA6:
                        T = X = LdMemB(LdMemB(_pc++));
                        CLK -= 3;
                        break;
                    case 0xB6:
                        T = X = LdMemB(LdMemB(_pc++) + Y & 0xFF);
                        CLK -= 4;
                        break;
                    case 0xAE:
                        T = X = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0xBE:
                        T = X = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0xA0:
                        T = Y = LdMemB(_pc++);
                        CLK -= 2;
                        break;
                    case 0xA4:
                        T = Y = LdMemB(LdMemB(_pc++));
                        CLK -= 3;
                        break;
                    case 0xB4:
                        T = Y = LdMemB(LdMemB(_pc++) + X & 0xFF);
                        CLK -= 4;
                        break;
                    case 0xAC:
                        T = Y = LdMemB(LdMemB(_pc) | LdMemB(_pc + 1) << 8);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0xBC:
                        T = Y = LdMemB((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0x85:
                        StMem(LdMemB(_pc++), A);
                        CLK -= 3;
                        break;
                    case 0x95:
                        StMem(LdMemB(_pc++) + X & 0xFF, A);
                        CLK -= 4;
                        break;
                    case 0x8D:
                        StMem(LdMemB(_pc) | LdMemB(_pc + 1) << 8, A);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0x9D:
                        StMem((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + X, A);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0x99:
                        StMem((LdMemB(_pc) | LdMemB(_pc + 1) << 8) + Y, A);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0x81:
                        adr = LdMemB(_pc++) + X & 0xFF;
                        adr = LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8;
                        StMem(adr, A);
                        CLK -= 6;
                        break;
                    case 0x91:
                        adr = LdMemB(_pc++);
                        adr = (LdMemB(adr) | LdMemB((adr + 1) & 0xFF) << 8) + Y;
                        StMem(adr, A);
                        CLK -= 5;
                        break;
                    case 0x86:
                        StMem(LdMemB(_pc++), X);
                        CLK -= 3;
                        break;
                    case 0x96:
                        StMem(LdMemB(_pc++) + Y & 0xFF, X);
                        CLK -= 4;
                        break;
                    case 0x8E:
                        StMem(LdMemB(_pc) | LdMemB(_pc + 1) << 8, X);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0x84:
                        StMem(LdMemB(_pc++), Y);
                        CLK -= 3;
                        break;
                    case 0x94:
                        StMem(LdMemB(_pc++) + X & 0xFF, Y);
                        CLK -= 4;
                        break;
                    case 0x8C:
                        StMem(LdMemB(_pc) | LdMemB(_pc + 1) << 8, Y);
                        _pc += 2;
                        CLK -= 4;
                        break;
                    case 0xAA:
                        T = X = A;
                        CLK -= 2;
                        break;
                    case 0x8A:
                        T = A = X;
                        CLK -= 2;
                        break;
                    case 0xA8:
                        T = Y = A;
                        CLK -= 2;
                        break;
                    case 0x98:
                        T = A = Y;
                        CLK -= 2;
                        break;
                    case 0x9A:
                        SP = (byte)X;
                        CLK -= 2;
                        break;
                    case 0xBA:
                        T = X = SP;
                        CLK -= 2;
                        break;
                    case 0x48:
                        PushStackB(A);
                        CLK -= 3;
                        break;
                    case 0x68:
                        T = A = PullStackB();
                        CLK -= 4;
                        break;
                    case 0x08:
                        PushStackB(BindFlags());
                        CLK -= 3;
                        break;
                    case 0x28:
                        UnbindFlags(PullStackB());
                        CLK -= 4;
                        break;
                    case 0xEA:
                        CLK -= 2;
                        break;
                }
            }
        }

        public void Render() {
            // Painter's order: sprites with attribute bit 0x20 set are drawn first, the background
            // covers them except where its pixel is transparent, and sprites with the bit clear go
            // on top.
            Array.Clear(buffer, 0, buffer.Length);

            // Each pass is gated by controlRegister2, 0x10 for sprites and 0x08 for the
            // background; with both clear, the frame stays all zero.
            if((controlRegister2 & 0x10) != 0) { DrawSprite(32); }
            if((controlRegister2 & 0x08) != 0) { DrawBG(); }
            if((controlRegister2 & 0x10) != 0) { DrawSprite(0); }
			
			// 上描きクリア
			for (int i = 0xF000 ; i < 0x10000 ; i++) buffer[i] = 0;

			// Index 0xF000 is row 240 (240 << 8). The loop above zeroes rows 240–255, where
			// wrapped scroll and sprite coordinates can land although DrawBG covers only 30 tile
			// rows, and this call clears 0xFFF entries of that same band.
			Array.Clear(buffer, 0xF000, 0xFFF);
        }

        public Bitmap Bitmap {
            get {
                // Copies the whole buffer into the bitmap: 256 pixels of 4 bytes make a 1024-byte
                // row, and the 0x10000 ints fill the locked area in one Marshal.Copy. The same
                // Bitmap object is returned on every call.
                System.Drawing.Imaging.BitmapData bmpdt = bitmap.LockBits(new Rectangle(0, 0, 256, 256),
                                        System.Drawing.Imaging.ImageLockMode.WriteOnly,
                                        System.Drawing.Imaging.PixelFormat.Format32bppRgb); Marshal.Copy(buffer, 0, bmpdt.Scan0, buffer.Length);
                bitmap.UnlockBits(bmpdt);
                return bitmap;
            }
        }

        public void SetSpriteZeroHit() {
            // Sets bit 6 of the status register; it stays set until ClearSpriteZeroHit or a 0x2002
            // read clears it.
            statusRegister = statusRegister | 0x40;
        }

        public void ClearSpriteZeroHit() {
            statusRegister = statusRegister & ~0x40;
        }

        public void SetVBlank() {
            // Bit 7 is set before NMI is called, and NMI only redirects the counter to the
            // handler. A 0x2002 read made by that handler therefore sees VBlank. NMI is raised
            // only when controlRegister1 bit 7 is set.
            statusRegister = statusRegister | 0x80;
            if((controlRegister1 & 0x80) != 0) {
                NMI();
            }
        }

        public void ClearVBlank() {
            // Clears bit 7 only; the & 0xFF also keeps the register within a byte.
            statusRegister = statusRegister & 0xFF & ~0x80;
        }

        int LdPPU(int address) {
            // PPU read map: 0x0000–0x1FFF reads CHR data, and 0x2000–0x3EFF reads vram folded with
            // & 0xFFF, so 0x2400 and 0x3400 both give vram[0x400]. 0x3F00–0x3FFF reads the palette
            // folded with & 0x1F, and anything higher reads 0.
            if(address <= 0xFFF) {
                return chrRom[address];
            } else if(address <= 0x1FFF) {
                return chrRom[address];
            } else if(address <= 0x3EFF) {
                return vram[address & 0xFFF];
            } else if(address <= 0x3FFF) {
                return palette[address & 0x1F];
            } else
                return 0;
        }

        void StPPU(int address, int val) {
            // Writes below 0x2000 are ignored, so the CHR data stays as loaded.
            if(address <= 0x0FFF) {
            } else if(address <= 0x1FFF) {
            } else if(address <= 0x3EFF) {
                vram[address & 0xFFF] = (byte)val;
            } else if(address <= 0x3FFF) {
                address = address & 0x1F;
                // Entries whose index is a multiple of 4 (0x00, 0x04 … 0x1C) are never written and
                // stay 0. The renderers never read them, because they draw only colours whose low
                // two bits are non-zero.
                if((address & 3) == 0)
                    return;
                palette[address] = (byte)val;
            }
        }

        // 0x2000
        void SetControlRegister1(int val) {
            controlRegister1 = val;
        }

        // 0x2001
        void SetControlRegister2(int val) {
            controlRegister2 = val;
        }

        // 0x2002
        int GetStatusRegister() {
            // Reading the status resets both write toggles, so the next 0x2005 write is horizontal
            // and the next 0x2006 write is the high byte. The value returned is taken before bits
            // 7 and 6 are cleared.
            isBGScrollOffsetH = true;
            ppuMemoryAddressShift = 0;
            int res = statusRegister;
            statusRegister &= 0x3F;
            return res;
        }

        // 0x2003
        void SetSpriteMemoryAddress(int val) {
            spriteMemoryAddress = val;
        }

        // 0x2004
        void SetSpriteMemoryData(int val) {
            // Each 0x2004 write stores one byte and moves to the next, wrapping from 0xFF to 0x00,
            // so 256 writes fill the whole table.
            spriteRam[spriteMemoryAddress] = (byte)val;
            spriteMemoryAddress = (spriteMemoryAddress + 1) & 0xFF;
        }

        // 0x2005
        void SetBGScrollOffset(int val) {
            // Writes alternate, so 0x10 followed by 0x20 gives H = 0x10 and V = 0x20.
            if(isBGScrollOffsetH) {
                bgScrollOffsetH = val;
            } else {
                bgScrollOffsetV = val;
            }
            isBGScrollOffsetH = !isBGScrollOffsetH;
        }

        // 0x2006
        void SetPPUMemoryAddress(int val) {
            // Two writes build the address, high byte first. The first keeps the old low byte and
            // ORs in val << 8; the second keeps that high byte and ORs in val. For example, writes
            // of 0x23 then 0xC0 give 0x23C0.
            ppuMemoryAddress = ppuMemoryAddress & ((0xFF) << ppuMemoryAddressShift);
            ppuMemoryAddressShift = ppuMemoryAddressShift ^ 8;
            ppuMemoryAddress = ppuMemoryAddress | (val << ppuMemoryAddressShift);
			// A new address means the next 0x2007 read returns 0 instead of data.
			isPpuReadFirst = true;
        }

        // 0x2007
        int GetPPUMemoryData() {
			// The read right after an address write returns 0 and does not advance, so data starts
			// with the second read. For example, address 0x2000 followed by three reads gives 0,
			// vram[0x000], vram[0x001].
			if(isPpuReadFirst) {
				isPpuReadFirst = false;
				return 0;
			}
			int res = LdPPU(ppuMemoryAddress);
			// The step is 32 when controlRegister1 bit 2 is set, which walks down a name-table
			// column of 32-tile rows; otherwise it is 1. The address wraps at 0xFFFF.
			if((controlRegister1 & 0x04) == 0)
				ppuMemoryAddress = (ppuMemoryAddress + 1) & 0xFFFF;
			else
				ppuMemoryAddress = (ppuMemoryAddress + 32) & 0xFFFF;
			return res;
        }

        void SetPPUMemoryData(int val) {
            // Writes use the same step rule as reads but have no dummy first access.
            StPPU(ppuMemoryAddress, val);
            if((controlRegister1 & 0x04) == 0) {
                ppuMemoryAddress = (ppuMemoryAddress + 1) & 0xFFFF;
            } else {
                ppuMemoryAddress = (ppuMemoryAddress + 32) & 0xFFFF;
            }

        }


        // 0x4014
        void DMA(int address) {
            // The value written to 0x4014 is a page number. Pages 0x00–0x1F copy from wram with
            // the 0x7FF mirror, so page 0x0A reads from 0x200. Pages 0x80 and up copy from prgRom
            // through prgMask. The rest go byte by byte through LdMemB, so register reads in that
            // range run their side effects.
            if(address <= 0x1F) {
                address = (address << 8) & 0x7FF;
                for(int i = 0x000; i < 0x100; i++) {
                    // Four bytes per pass: the body steps i three times and the loop header once,
                    // so 64 passes copy 256 bytes.
                    spriteRam[i] = wram[address + i];
                    i++;
                    spriteRam[i] = wram[address + i];
                    i++;
                    spriteRam[i] = wram[address + i];
                    i++;
                    spriteRam[i] = wram[address + i];
                }
            } else if(address >= 0x80) {
                address = (address << 8) & prgMask;
                for(int i = 0x000; i < 0x100; i++) {
                    spriteRam[i] = prgRom[address + i];
                    i++;
                    spriteRam[i] = prgRom[address + i];
                    i++;
                    spriteRam[i] = prgRom[address + i];
                    i++;
                    spriteRam[i] = prgRom[address + i];
                }
            } else {
                address = (address << 8);
                for(int i = 0; i < 0x100; i++) {
                    spriteRam[i] = (byte)LdMemB(address + i);
                    i++;
                    spriteRam[i] = (byte)LdMemB(address + i);
                    i++;
                    spriteRam[i] = (byte)LdMemB(address + i);
                    i++;
                    spriteRam[i] = (byte)LdMemB(address + i);
                }
            }
			// Each transfer owes 512 cycles, which ExecuteFast later takes from its budget.
			DMAClk += 512;
        }

        // BackGroundの描画
        void DrawBG() {
            // The background is drawn as 32×30 tiles of 8×8 pixels; bit 4 of controlRegister1
            // picks which 4 KB half of the CHR data holds the patterns.
            int bgmemoffset = 0;
            if((controlRegister1 & 0x10) != 0) {
                bgmemoffset = 0x1000;
            }
            for(int tiley = 0; tiley < 30; tiley++) {
                for(int tilex = 0; tilex < 32; tilex++) {
                    // Bits 0–1 pick one of four 1 KB name tables in vram; within it, tile (tilex,
                    // tiley) sits at tiley × 32 + tilex.
                    int scnmemoffset = (controlRegister1 & 0x3) * 0x400;
                    int nmadr = tiley << 5;
                    int nmofs = tilex;
                    int tileNumber = vram[scnmemoffset + nmadr + nmofs];
                    // The attribute table starts 0x3C0 into the name table, with one byte per 4×4
                    // tiles and eight such bytes per row of blocks.
                    int attribute = vram[scnmemoffset + 0x3C0 + (tiley >> 2) * 8 + (tilex >> 2)];
                    // Picks the 2-bit field for the 2×2-tile quadrant. For example, tilex = 6 and
                    // tiley = 3 give (2 << 1) + 2 = 6, which selects bits 6–7, the bottom-right
                    // quadrant.
                    int attributeShiftNumber = ((tiley & 2) << 1) + (tilex & 2);
                    attribute = (attribute >> attributeShiftNumber) & 3;
                    for(int j = 0; j < 8; j++) {
                        // Each pattern is 16 bytes: row j of the low bit plane is at offset j, and
                        // row j of the high plane is at j + 8.
                        int left = chrRom[bgmemoffset + (tileNumber << 4) + j];
                        int right = chrRom[bgmemoffset + (tileNumber << 4) + j + 8];
                        for(int i = 0; i < 8; i++) {
                            // Colour index = attribute × 4 + high bit × 2 + low bit. Pixel i is
                            // taken from bit 7 − i, so the leftmost pixel is the top bit. For
                            // example, attribute 2, high 1, low 0 gives 10.
                            int col = (attribute << 2) | (((right >> (7 - i)) & 1) << 1) | ((left >> (7 - i)) & 1);
                            // Colour 0 of each group is transparent and leaves whatever the back
                            // sprites drew.
                            if((col & 3) != 0) {
                                // The scroll offsets move the picture left and up, and both axes
                                // wrap at 256, so pixels pushed off one edge reappear on the
                                // other.
                                int x = ((tilex << 3) + i - bgScrollOffsetH) & 0xFF;
                                int y = ((tiley << 3) + j - bgScrollOffsetV) & 0xFF;
                                // The palette byte is masked to 0–63 to index the 64-entry
                                // paletteData table of RGB values.
                                int paletteIndex = palette[col] & 0x3F;
                                buffer[(y << 8) + x] = paletteData[paletteIndex];
                            }
                        }
                    }
                }
            }
        }

        // Spriteの描画(priorityによって優先順位をかえて描画する)
        void DrawSprite(int priority) {
            // Bit 3 of controlRegister1 picks the pattern half for sprites; every sprite is 8×8.
            int spritememoffset = 0;
            if((controlRegister1 & 8) != 0) {
                spritememoffset = 0x1000;
            }
            // Sprites are visited from 0 to 63, and later ones overwrite earlier ones, so a
            // lower-numbered sprite ends up underneath any overlapping one drawn in the same pass.
            for(int c = 0; c < 64; c++) {
                int address = (c << 2);
                int y = spriteRam[address + 0x00];
                int tileNumber = spriteRam[address + 0x01];
                int attribute = spriteRam[address + 0x02];
                int x = spriteRam[address + 0x03];
                // Only sprites whose priority bit (0x20) equals the argument, 0 or 32, are drawn
                // in this pass.
                if((attribute & 0x20) == priority) {

                    for(int j = 0; j < 8; j++) {
                        int left = chrRom[spritememoffset + (tileNumber << 4) + j];
                        int right = chrRom[spritememoffset + (tileNumber << 4) + j + 8];
                        for(int i = 0; i < 8; i++) {
                            int col = ((attribute & 3) << 2) | (((right >> (7 - i)) & 1) << 1) | ((left >> (7 - i)) & 1);
                            if((col & 3) != 0) {
                                int dx;
                                // Bit 6 mirrors the sprite horizontally, drawing column i at x + 7
                                // − i, and bit 7 mirrors it vertically; both coordinates wrap at
                                // 256.
                                if((attribute & 0x40) == 0)
                                    dx = (x + i) & 0xFF;
                                else
                                    dx = (x + 7 - i) & 0xFF;
                                int dy;
                                if((attribute & 0x80) == 0)
                                    dy = (y + j) & 0xFF;
                                else
                                    dy = (y + 7 - j) & 0xFF;
                                // Sprite colours come from the upper half of palette, at 0x10 +
                                // colour, with the attribute's low two bits picking the group.
                                int paletteIndex = palette[0x10 + col] & 0x3F;
                                buffer[(dy << 8) + dx] = paletteData[paletteIndex];
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GetN, GetV and GetZ turn the lazy flags into 0 or 1 for the test tables.
        /// </summary>
        int GetN() {
            if((T & 0x80) == 0)
                return 0;
            return 1;
        }

        /// <summary>
        /// Overflow is reported from bit 7 of V, matching BVC and BVS.
        /// </summary>
        int GetV() {
            if((V & 0x80) == 0)
                return 0;
            return 1;
        }

        /// <summary>
        /// Any T ≤ 0 reports Z = 1, which covers the negative values left by BIT.
        /// </summary>
        int GetZ() {
            if(T > 0)
                return 0;
            return 1;
        }

        /// <summary>
        /// Writes one line per combination of A, operand and carry-in, 256 × 256 × 2 = 131072
        /// lines, each with the resulting A and N, V, Z, C. The operand is stored at address 0 so
        /// that ADC(0) reads it through LdMemB; running this overwrites A, C, T, V and wram[0] of
        /// the live CPU.
        /// </summary>
        public void ADCTest() {
            using(FileStream fs = new FileStream(outputDir + "adc_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a +M +C = a  N V Z C");
                    for(int x = 0; x <= 0xFF; x++)
                        for(int y = 0; y <= 0xFF; y++) {
                            C = 0;
                            A = x;
                            // Address 0 is in wram, so the stored byte is read back unchanged by
                            // the helper.
                            StMem(0, y);
                            ADC(0);
                            sw.WriteLine(string.Format("{0:X2} {1:X2} {2} = {3:X2} {4} {5} {6} {7}", x, y, 0, A, GetN(), GetV(), GetZ(), C));
                            C = 1;
                            A = x;
                            StMem(0, y);
                            ADC(0);
                            sw.WriteLine(string.Format("{0:X2} {1:X2} {2} = {3:X2} {4} {5} {6} {7}", x, y, 1, A, GetN(), GetV(), GetZ(), C));
                        }
                }
        }

        /// <summary>
        /// Same layout as ADCTest, for SBC. The carry column is the carry before the subtraction,
        /// where 1 means no borrow.
        /// </summary>
        public void SBCTest() {
            using(FileStream fs = new FileStream(outputDir + "sbc_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a -M -C = a  N V Z C");
                    for(int x = 0; x <= 0xFF; x++)
                        for(int y = 0; y <= 0xFF; y++) {
                            C = 0;
                            A = x;
                            StMem(0, y);
                            SBC(0);
                            sw.WriteLine(string.Format("{0:X2} {1:X2} {2} = {3:X2} {4} {5} {6} {7}", x, y, 0, A, GetN(), GetV(), GetZ(), C));
                            C = 1;
                            A = x;
                            StMem(0, y);
                            SBC(0);
                            sw.WriteLine(string.Format("{0:X2} {1:X2} {2} = {3:X2} {4} {5} {6} {7}", x, y, 1, A, GetN(), GetV(), GetZ(), C));
                        }
                }
        }

        /// <summary>
        /// 65536 lines, each with N and Z only, because AND leaves C and V alone; ORATest and
        /// EORTest below use the same layout.
        /// </summary>
        public void ANDTest() {
            using(FileStream fs = new FileStream(outputDir + "and_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a  M   = a  N Z");
                    for(int x = 0; x <= 0xFF; x++)
                        for(int y = 0; y <= 0xFF; y++) {
                            A = x;
                            StMem(0, y);
                            AND(0);
                            sw.WriteLine(string.Format("{0:X2} {1:X2}  = {2:X2} {3} {4}", x, y, A, GetN(), GetZ()));
                        }
                }
        }

        public void ORATest() {
            using(FileStream fs = new FileStream(outputDir + "ora_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a  M   = a  N Z");
                    for(int x = 0; x <= 0xFF; x++)
                        for(int y = 0; y <= 0xFF; y++) {
                            A = x;
                            StMem(0, y);
                            ORA(0);
                            sw.WriteLine(string.Format("{0:X2} {1:X2}  = {2:X2} {3} {4}", x, y, A, GetN(), GetZ()));
                        }
                }
        }

        public void EORTest() {
            using(FileStream fs = new FileStream(outputDir + "eor_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a  M   = a  N Z");
                    for(int x = 0; x <= 0xFF; x++)
                        for(int y = 0; y <= 0xFF; y++) {
                            A = x;
                            StMem(0, y);
                            EOR(0);
                            sw.WriteLine(string.Format("{0:X2} {1:X2}  = {2:X2} {3} {4}", x, y, A, GetN(), GetZ()));
                        }
                }
        }

        /// <summary>
        /// One line per A value, 256 in all; the shift takes no carry in, so there is no carry-in
        /// column.
        /// </summary>
        public void ASLTest() {
            using(FileStream fs = new FileStream(outputDir + "asl_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a   = a  N Z C");
                    for(int x = 0; x <= 0xFF; x++) {
                        A = x;
                        ASL();
                        sw.WriteLine(string.Format("{0:X2}  = {1:X2} {2} {3} {4}", x, A, GetN(), GetZ(), C));

                    }
                }
        }

        public void LSRTest() {
            using(FileStream fs = new FileStream(outputDir + "lsr_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a   = a  N Z C");
                    for(int x = 0; x <= 0xFF; x++) {
                        A = x;
                        LSR();
                        sw.WriteLine(string.Format("{0:X2}  = {1:X2} {2} {3} {4}", x, A, GetN(), GetZ(), C));
                    }
                }
        }

        /// <summary>
        /// Two lines per A value, with carry-in 0 then 1, because ROL feeds the old carry into bit
        /// 0.
        /// </summary>
        public void ROLTest() {
            using(FileStream fs = new FileStream(outputDir + "rol_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a  C = a  N Z C");
                    for(int x = 0; x <= 0xFF; x++) {
                        C = 0;
                        A = x;
                        ROL();
                        sw.WriteLine(string.Format("{0:X2} {1} = {2:X2} {3} {4} {5}", x, 0, A, GetN(), GetZ(), C));
                        C = 1;
                        A = x;
                        ROL();
                        sw.WriteLine(string.Format("{0:X2} {1} = {2:X2} {3} {4} {5}", x, 1, A, GetN(), GetZ(), C));
                    }
                }
        }

        public void RORTest() {
            using(FileStream fs = new FileStream(outputDir + "ror_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a  C = a  N Z C");
                    for(int x = 0; x <= 0xFF; x++) {
                        C = 0;
                        A = x;
                        ROR();
                        sw.WriteLine(string.Format("{0:X2} {1} = {2:X2} {3} {4} {5}", x, 0, A, GetN(), GetZ(), C));
                        C = 1;
                        A = x;
                        ROR();
                        sw.WriteLine(string.Format("{0:X2} {1} = {2:X2} {3} {4} {5}", x, 1, A, GetN(), GetZ(), C));
                    }
                }
        }

        /// <summary>
        /// BIT leaves A unchanged, so the A column repeats the input. N and V show the operand's
        /// bits 7 and 6, and Z shows whether A AND operand is zero.
        /// </summary>
        public void BITTest() {
            using(FileStream fs = new FileStream(outputDir + "bit_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a  M   = a  N V Z");
                    for(int x = 0; x <= 0xFF; x++)
                        for(int y = 0; y <= 0xFF; y++) {
                            A = x;
                            StMem(0, y);
                            BIT(0);

                            sw.WriteLine(string.Format("{0:X2} {1:X2}  = {2:X2} {3} {4} {5}", x, y, A, GetN(), GetV(), GetZ()));
                        }
                }
        }

        /// <summary>
        /// CMP leaves A unchanged; the flags compare A with the operand as unsigned bytes.
        /// </summary>
        public void CMPTest() {
            using(FileStream fs = new FileStream(outputDir + "cmp_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("a  M   = a  N Z C");
                    for(int x = 0; x <= 0xFF; x++)
                        for(int y = 0; y <= 0xFF; y++) {
                            A = x;
                            StMem(0, y);
                            CMP(0);

                            sw.WriteLine(string.Format("{0:X2} {1:X2}  = {2:X2} {3} {4} {5}", x, y, A, GetN(), GetZ(), C));
                        }
                }
        }

        /// <summary>
        /// Stores each value at address 0, increments it, and prints the stored result with N and
        /// Z, so input 0xFF prints as 00 with Z = 1.
        /// </summary>
        public void INCTest() {
            using(FileStream fs = new FileStream(outputDir + "inc_ore.txt", FileMode.Create, FileAccess.Write))
                using(StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine("X  = N Z");
                    for(int x = 0; x <= 0xFF; x++) {
                        StMem(0, x);
                        INC(0);
                        sw.WriteLine(string.Format("{0:X2}  = {1} {2}", LdMemB(0), GetN(), GetZ()));
                    }
                }
        }

        //--------
        int LdMemB(int address) {
            // CPU read map: 0x0000–0x1FFF is wram mirrored every 0x800 bytes, 0x8000 and up is
            // PRG-ROM through prgMask, 0x2000–0x3FFF repeats the eight PPU registers, 0x4016 and
            // 0x4017 read the pads, and everything else reads 0. The later branches test only an
            // upper bound, so each relies on the earlier ones having removed lower and ROM
            // addresses.
            if(address <= 0x1FFF) {
                return wram[address & 0x7FF];
            } else if(address >= 0x8000) {
                // With a 16 KB ROM, prgMask is 0x3FFF, so 0x8000 and 0xC000 both read prgRom[0].
                return prgRom[address & prgMask];
            } else if(address <= 0x3FFF) {
                // Reads of registers 2 and 7 change state (status bits, write toggles, PPU
                // address), so any read of these addresses, whether by DMA or by a
                // read-modify-write instruction, has effects.
                switch(address & 7) {
                    case 2: return GetStatusRegister();
                    case 7: return GetPPUMemoryData();
                    default: return 0;
                }
            } else if(address <= 0x401F) {
                // address & 31 is 22 for 0x4016 and 23 for 0x4017.
                switch(address & 31) {
                    case 22: return pad.GetPad1();
                    case 23: return pad.GetPad2();
                    default: return 0;
                }
            } else if(address <= 0x5FFF) {
                return 0;
            } else if(address <= 0x7FFF) {
                return 0;
            } else {
                return 0;
            }
        }

        /// <summary>
        /// Same map as LdMemB, with the ROM test first. ExecuteFast uses it for opcode and operand
        /// fetches, so code running from ROM skips the other tests.
        /// </summary>
        int LdMemB_PRG(int address) {
            if(address >= 0x8000) {
                return prgRom[address & prgMask];
            } else if(address <= 0x1FFF) {
                return wram[address & 0x7FF];
            } else if(address <= 0x3FFF) {
                switch(address & 7) {
                    case 2: return GetStatusRegister();
                    case 7: return GetPPUMemoryData();
                    default: return 0;
                }
            } else if(address <= 0x401F) {
                switch(address & 31) {
                    case 22: return pad.GetPad1();
                    case 23: return pad.GetPad2();
                    default: return 0;
                }
            } else if(address <= 0x5FFF) {
                return 0;
            } else if(address <= 0x7FFF) {
                return 0;
            } else {
                return 0;
            }
        }

        /// <summary>
        /// The fast paths read both bytes from prgRom or wram, masking each byte on its own. Other
        /// addresses fall back to two LdMemB calls, low byte first, so register side effects happen
        /// in that order.
        /// </summary>
        int LdMemW(int address) {
            if(address >= 0x8000) {
                return prgRom[address & prgMask] | prgRom[(address + 1) & prgMask] << 8;
            } else if(address <= 0x1FFF) {
                return wram[address & 0x7FF] | wram[(address + 1) & 0x7FF] << 8;
            } else
                return LdMemB(address) | LdMemB(address + 1) << 8;
        }

        /// <summary>
        /// CPU write map: wram mirrored, the eight PPU registers by address &amp; 7 with writes to
        /// register 2 ignored, 0x4014 starting sprite DMA and 0x4016 going to the pad. Writes
        /// anywhere else, ROM included, are dropped.
        /// </summary>
        void StMem(int address, int val) {
            if(address <= 0x1FFF) {
                wram[address & 0x7FF] = (byte)val;
            } else if(address <= 0x3FFF) {
                // 0x2000 + n and every mirror 8 bytes apart reach the same handler, so 0x3FFE goes
                // to register 6.
                switch(address & 7) {
                    case 0: SetControlRegister1(val); break;
                    case 1: SetControlRegister2(val); break;
                    case 2: break;
                    case 3: SetSpriteMemoryAddress(val); break;
                    case 4: SetSpriteMemoryData(val); break;
                    case 5: SetBGScrollOffset(val); break;
                    case 6: SetPPUMemoryAddress(val); break;
                    case 7: SetPPUMemoryData(val); break;
                }
            } else if(address <= 0x401F) {
                // 20 is 0x4014 (DMA) and 22 is 0x4016 (pad); 21 and 23 are ignored.
                switch(address & 31) {
                    case 20: DMA(val); break;
                    case 22: pad.SetPad1(val); break;
                    case 21:
                    case 23: break;
                }
            } else if(address <= 0x5FFF) {
            } else if(address <= 0x7FFF) {
            } else if(address <= 0xBFFF) {

            }
        }

        // デバッグ用(起動ベクタの読み込み)
        int LdWramW(int address) {
            // Reads a little-endian word from wram with the same mirror as LdMemB. The high byte
            // wraps too, so address 0x7FF pairs with wram[0].
            return wram[address & 0x7FF] | wram[(address + 1) & 0x7FF] << 8;
        }

        /////////////////
        // スタック操作
        /////////////////

        // push
        void PushStackB(int val) {
            // Post-decrement push: the byte is stored at 0x100 + SP and then SP moves down,
            // wrapping from 0x00 to 0xFF as a byte.
            wram[SP + 0x100] = (byte)val;
            SP--;
        }

        // pull
        int PullStackB() {
            // Pre-increment pull mirrors the push, so a push followed by a pull returns the same
            // byte and leaves SP as it was.
            SP++;
            return wram[SP + 0x100];
        }

        // push 
        void PushStackW(int val) {
            // The high byte goes first, leaving the low byte at the lower address. For example, SP
            // = 0xFD and value 0x8123 store 0x81 at 0x1FD and 0x23 at 0x1FC, with SP ending at
            // 0xFB.
            wram[SP + 0x100] = (byte)(val >> 8);
            SP--;
            wram[SP + 0x100] = (byte)(val & 0xFF);
            SP--;
        }

        // pull
        int PullStackW() {
            // Reads low then high, undoing PushStackW: from SP = 0xFB it takes 0x23 from 0x1FC and
            // 0x81 from 0x1FD, returning 0x8123 with SP = 0xFD.
            SP++;
            int val = wram[SP + 0x100];
            SP++;
            val |= wram[SP + 0x100] << 8;
            return val;
        }

        // PaletteData
        static readonly int[] paletteData = {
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
}
