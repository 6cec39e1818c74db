using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// テスト用の小さなマッパー0のROM（PRG 16KB, CHR 8KB）をバイト列で作る。
    /// 1行目のタイルを水色で描き、スプライト0（赤）をパッドの左右キーで動かす。
    /// </summary>
    static class NesRom
    {
        public const int BgColor = 0x3fbfFF;     // パレット $21
        public const int SpriteColor = 0xDB2B00; // パレット $16
        public const int SpriteX = 0x20, SpriteY = 0x40;

        static readonly byte[] Program = {
            0x78,                   // C000 SEI
            0xA2, 0xFF,             // C001 LDX #$FF
            0x9A,                   // C003 TXS
            0xAD, 0x02, 0x20,       // C004 LDA $2002
            0x10, 0xFB,             // C007 BPL $C004
            0xA9, 0x3F,             // C009 LDA #$3F
            0x8D, 0x06, 0x20,       // C00B STA $2006
            0xA9, 0x00,             // C00E LDA #$00
            0x8D, 0x06, 0x20,       // C010 STA $2006
            0xA2, 0x00,             // C013 LDX #$00
            0xBD, 0x00, 0xC1,       // C015 LDA $C100,X
            0x8D, 0x07, 0x20,       // C018 STA $2007
            0xE8,                   // C01B INX
            0xE0, 0x20,             // C01C CPX #$20
            0xD0, 0xF5,             // C01E BNE $C015
            0xA9, 0x20,             // C020 LDA #$20
            0x8D, 0x06, 0x20,       // C022 STA $2006
            0xA9, 0x00,             // C025 LDA #$00
            0x8D, 0x06, 0x20,       // C027 STA $2006
            0xA9, 0x01,             // C02A LDA #$01
            0xA2, 0x20,             // C02C LDX #$20
            0x8D, 0x07, 0x20,       // C02E STA $2007
            0xCA,                   // C031 DEX
            0xD0, 0xFA,             // C032 BNE $C02E
            0xA9, SpriteY,          // C034 LDA #$40
            0x8D, 0x00, 0x02,       // C036 STA $0200
            0xA9, 0x01,             // C039 LDA #$01
            0x8D, 0x01, 0x02,       // C03B STA $0201
            0xA9, 0x00,             // C03E LDA #$00
            0x8D, 0x02, 0x02,       // C040 STA $0202
            0xA9, SpriteX / 8,      // C043 LDA #$04      4タイル目
            0x0A,                   // C045 ASL A
            0x0A,                   // C046 ASL A
            0x0A,                   // C047 ASL A         ×8
            0x8D, 0xFF, 0x1F,       // C048 STA $1FFF     $07FF のミラー
            0xAD, 0x02, 0x20,       // C04B LDA $2002
            0xA9, 0x00,             // C04E LDA #$00
            0x8D, 0x05, 0x20,       // C050 STA $2005
            0x8D, 0x05, 0x20,       // C053 STA $2005
            0xA9, 0x80,             // C056 LDA #$80
            0x8D, 0x00, 0x20,       // C058 STA $2000
            0xA9, 0x18,             // C05B LDA #$18
            0x8D, 0x01, 0x20,       // C05D STA $2001
            0x4C, 0x60, 0xC0,       // C060 JMP $C060
            // パッドの次のボタンをキャリーに返す
            0xAD, 0x16, 0x40,       // C063 LDA $4016
            0x4A,                   // C066 LSR A
            0x60,                   // C067 RTS
            // NMI
            0xA9, 0x01,             // C068 LDA #$01
            0x8D, 0x16, 0x40,       // C06A STA $4016
            0x4A,                   // C06D LSR A
            0x8D, 0x16, 0x40,       // C06E STA $4016
            0xA2, 0x06,             // C071 LDX #$06
            0x20, 0x63, 0xC0,       // C073 JSR $C063     A, B, セレクト, スタート, 上, 下
            0xCA,                   // C076 DEX
            0xD0, 0xFA,             // C077 BNE $C073
            0x20, 0x63, 0xC0,       // C079 JSR $C063     左
            0x90, 0x03,             // C07C BCC $C081
            0xCE, 0xFF, 0x07,       // C07E DEC $07FF
            0x20, 0x63, 0xC0,       // C081 JSR $C063     右
            0x90, 0x03,             // C084 BCC $C089
            0xEE, 0xFF, 0x07,       // C086 INC $07FF
            0xAD, 0xFF, 0x07,       // C089 LDA $07FF
            0x8D, 0x03, 0x02,       // C08C STA $0203
            0xA9, 0x02,             // C08F LDA #$02
            0x8D, 0x14, 0x40,       // C091 STA $4014
            0x40,                   // C094 RTI
        };

        /// <summary>
        /// ROMのバイト列（ベクタは NMI が $C068、RESET と IRQ が $C000）。
        /// </summary>
        public static byte[] Build(int mapper = 0)
        {
            byte[] rom = new byte[16 + 0x4000 + 0x2000];
            byte[] header = { 0x4E, 0x45, 0x53, 0x1A, 1, 1, (byte)((mapper & 0x0F) << 4), (byte)(mapper & 0xF0) };
            Array.Copy(header, rom, header.Length);
            for (int i = 16; i < 16 + 0x4000; i++) rom[i] = 0xFF;
            Array.Copy(Program, 0, rom, 16, Program.Length);
            byte[] palette = new byte[32];
            palette[1] = 0x21;
            palette[0x11] = 0x16;
            Array.Copy(palette, 0, rom, 16 + 0x100, 32);
            byte[] vectors = { 0x68, 0xC0, 0x00, 0xC0, 0x00, 0xC0 };
            Array.Copy(vectors, 0, rom, 16 + 0x3FFA, 6);
            for (int i = 0; i < 8; i++) rom[16 + 0x4000 + 0x10 + i] = 0xFF; // タイル1: 色1
            return rom;
        }

        public static string Write(string folder, string name, int mapper = 0)
        {
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, Build(mapper));
            return path;
        }

        /// <summary>
        /// 512バイトのトレーナー付きのROM。$2006 に1バイトだけ書いてから $2002 を読んでパレットを書き、
        /// スプライトは PRG ROM の $C200 ページから DMA する（X = $80 に止まる）。
        /// </summary>
        public static string WriteTrainerRom(string folder, string name)
        {
            byte[] rom = Build();
            new byte[] { 0x8D, 0x06, 0x20 }.CopyTo(rom, 16 + 0x01); // C001 STA $2006（LDX #$FF / TXS の代わり）
            rom[16 + 0x90] = 0xC2;                                  // C08F LDA #$C2
            Array.Clear(rom, 16 + 0x200, 0x100);
            new byte[] { SpriteY, 0x01, 0x00, 0x80 }.CopyTo(rom, 16 + 0x200);
            rom[6] |= 0x04;
            string path = Path.Combine(folder, name);
            using (FileStream fs = File.Create(path))
            {
                fs.Write(rom, 0, 16);
                fs.Write(new byte[512], 0, 512);
                fs.Write(rom, 16, rom.Length - 16);
            }
            return path;
        }

        /// <summary>
        /// テストごとの一時フォルダ（テストの終わりに消す）。
        /// </summary>
        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "fcc-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Directory.Delete(folder, true);
            return folder;
        }
    }
}
