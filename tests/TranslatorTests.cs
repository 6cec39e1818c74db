using System.IO;
using FCC;
using TRS;
using Xunit;

namespace Tests
{
    public class TranslatorTests
    {
        readonly string folder = NesRom.NewFolder();
        Translator tr;

        string Translate(string rom, string executeCountFile = null, string jumpInCountFile = null)
        {
            NESFile nesFile = new NESFile();
            nesFile.Load(rom);
            tr = new Translator();
            tr.OrgAddress = 0x10000 - nesFile.PrgSize;
            if (executeCountFile != null) tr.LoadExecuteCountFile(executeCountFile);
            if (jumpInCountFile != null) tr.LoadJumpInCountFile(jumpInCountFile);
            string java = Path.Combine(folder, "NES.java");
            File.WriteAllText(java, "public class NES {\n\tint kept;\n\t/*REMOVE AND INSERT TRANSLATED CODE*/\n}\n");
            tr.PreProcess(nesFile, true);
            tr.Execute(nesFile, java);
            return File.ReadAllText(java, System.Text.Encoding.GetEncoding("Shift_JIS"));
        }

        [Fact]
        public void InstructionsAreWrittenFromTheirTemplates()
        {
            string java = Translate(NesRom.Write(folder, "ゲーム.nes"));

            Assert.StartsWith("public class NES {\n\tint kept;\n\t/*REMOVE AND INSERT TRANSLATED CODE*/\n", java.Replace("\r", ""));
            // 後ろに足す部分も、前の部分と同じ Shift_JIS
            Assert.Contains("nesFile.loadRom(\"ゲーム.nes\");", java);
            Assert.Contains("case 0x30: Execute30(); break;", java);
            Assert.Contains("protected final void Execute3F()", java);
            // 読み込み（N は後の BPL が読む）、PPUレジスタへの書き込み、分岐、JMP
            Assert.Contains("case 0xC004: clk -= 4; t = a = ppu.GetStatusRegister();", java);
            Assert.Contains("case 0xC00B: clk -= 4; ppu.SetPPUMemoryAddress(a);", java);
            Assert.Contains("case 0xC007: clk -= 2; if ((t & 0x80) == 0) { clk--; pc = 0xC004; continue; }", java);
            Assert.Contains("case 0xC060: clk -= 3; pc = 0xC060; continue;", java);
            Assert.Contains("case 0xC091: clk -= 4; ppu.DMA(this, a); clk -= 512;", java);
            // $07FF のミラー $1FFF への書き込みは WRAM へ
            Assert.Contains("case 0xC048: clk -= 4; wram[8191 & 0x7FF] = a;", java);
            // LSR A のキャリーは RTS の先で読むので残し、次の ASL A が書き直すキャリーは落とす
            Assert.Contains("case 0xC066: clk -= 2; c = (a & 1); t = a >>= 1;", java);
            Assert.Contains("case 0xC045: clk -= 2; a = (a << 1) & 0xFF;", java);
            Assert.Contains("case 0xC047: clk -= 2; c = a >> 7; a = (a << 1) & 0xFF;", java);
            Assert.EndsWith("\t}\n}\n", java.Replace("\r", ""));
        }

        [Fact]
        public void SwitchParamsHoldTheJumpTargets()
        {
            Translate(NesRom.Write(folder, "rom.nes"));
            // DirectJumpRewriter が goto を書き換える飛び先は、JMP も分岐も飛び先のPC
            var caseParams = System.Linq.Enumerable.SelectMany(tr.SwitchParams, p => p);
            Assert.Contains(caseParams, p => p.PC == 0xC060 && p.GotoPC == 0xC060);
            Assert.Contains(caseParams, p => p.PC == 0xC007 && p.GotoPC == 0xC004);
            Assert.Contains(caseParams, p => p.PC == 0xC07C && p.GotoPC == 0xC081);
        }

        [Fact]
        public void TemplateWithoutMarkerIsRejected()
        {
            NESFile nesFile = new NESFile();
            nesFile.Load(NesRom.Write(folder, "rom.nes"));
            string java = Path.Combine(folder, "Empty.java");
            File.WriteAllText(java, "class NES {\n}\n");
            Translator tr = new Translator();
            tr.PreProcess(nesFile, true);
            System.ApplicationException ex = Assert.Throws<System.ApplicationException>(() => tr.Execute(nesFile, java));
            Assert.StartsWith("/*REMOVE AND INSERT TRANSLATED CODE*/が見つかりません。", ex.Message);
        }

        [Fact]
        public void ProfileFromFccLimitsTheTranslatedCode()
        {
            string rom = NesRom.Write(folder, "prof.nes");
            FCC.FormMain form = FccTests.LoadForm(rom);
            for (int i = 0; i < 5; i++) form.Render();
            typeof(FCC.FormMain).GetMethod("FormMain_FormClosing", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form, new object[] { form, new System.Windows.Forms.FormClosingEventArgs(System.Windows.Forms.CloseReason.UserClosing, false) });

            string java = Translate(rom, rom + "executeCount.bin", rom + "jumpIn.bin");
            // 飛び込まれない命令に case は無く、クロックは分岐でまとめて引く
            Assert.DoesNotContain("case 0xC001:", java);
            Assert.Contains("clk -= 6; if ((t & 0x80) == 0) { clk--; pc = 0xC004; continue; }", java);
            // 実行されない命令（右キーで動かす INC、パレットのデータ）は書かず、そこへは pc を渡して抜ける
            Assert.DoesNotContain("case 0xC086:", java);
            Assert.Contains("if (c == 0) { clk--; pc = 0xC089; continue; }pc = 0xC086; continue;", java);
            Assert.DoesNotContain("0xC100", java);
            // continue の後の命令は case が無いと届かない（javac が拒む）
            Assert.Contains("case 0xC068: a = 1;", java);
        }
    }
}
