using System.Collections.Generic;

namespace TRS
{
    /// <summary>
    /// 6502の命令表
    /// （クロック数は FCC の CPU.ExecuteEmulation と同じ）
    /// </summary>
    static class Instructions
    {
        /// <summary>
        /// オペコードをキーにした命令表
        /// </summary>
        public static readonly Dictionary<int, Instruction> InstructionDictionary = new Dictionary<int, Instruction>();

        /// <summary>
        /// 未定義のオペコード
        /// </summary>
        public static readonly Instruction NullInstruction = new Instruction(-1, 1, 0, 0, 0, AddressingMode.Implied, "NULL", false, false, false, 0, 0);

        static Instructions()
        {
            Add(new Instruction(0x00, 1, 7, 0, 0, AddressingMode.Implied, "BRK", true, false, true, Flag.C | Flag.Z | Flag.I | Flag.D | Flag.B | Flag.R | Flag.V | Flag.N, Flag.B | Flag.I));
            Add(new Instruction(0x01, 2, 6, 0, 0, AddressingMode.IndirectX, "ORA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x05, 2, 3, 0, 0, AddressingMode.ZeroPage, "ORA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x06, 2, 5, 0, 0, AddressingMode.ZeroPage, "ASL", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x08, 1, 3, 0, 0, AddressingMode.Implied, "PHP", false, false, false, Flag.C | Flag.Z | Flag.I | Flag.D | Flag.B | Flag.R | Flag.V | Flag.N, 0));
            Add(new Instruction(0x09, 2, 2, 0, 0, AddressingMode.Immediate, "ORA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x0A, 1, 2, 0, 0, AddressingMode.Accumulator, "ASL_A", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x0D, 3, 4, 0, 0, AddressingMode.Absolute, "ORA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x0E, 3, 6, 0, 0, AddressingMode.Absolute, "ASL", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x10, 2, 2, 0, 1, AddressingMode.Relative, "BPL", false, true, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x11, 2, 5, 1, 0, AddressingMode.IndirectY, "ORA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x15, 2, 4, 0, 0, AddressingMode.ZeroPageX, "ORA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x16, 2, 6, 0, 0, AddressingMode.ZeroPageX, "ASL", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x18, 1, 2, 0, 0, AddressingMode.Implied, "CLC", false, false, false, 0, Flag.C));
            Add(new Instruction(0x19, 3, 4, 1, 0, AddressingMode.AbsoluteY, "ORA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x1D, 3, 4, 1, 0, AddressingMode.AbsoluteX, "ORA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x1E, 3, 6, 0, 0, AddressingMode.AbsoluteX, "ASL", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x20, 3, 6, 0, 0, AddressingMode.Absolute, "JSR", true, false, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x21, 2, 6, 0, 0, AddressingMode.IndirectX, "AND", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x24, 2, 3, 0, 0, AddressingMode.ZeroPage, "BIT", false, false, false, 0, Flag.N | Flag.V | Flag.Z));
            Add(new Instruction(0x25, 2, 3, 0, 0, AddressingMode.ZeroPage, "AND", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x26, 2, 5, 0, 0, AddressingMode.ZeroPage, "ROL", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x28, 1, 4, 0, 0, AddressingMode.Implied, "PLP", false, false, false, 0, Flag.C | Flag.Z | Flag.I | Flag.D | Flag.B | Flag.R | Flag.V | Flag.N));
            Add(new Instruction(0x29, 2, 2, 0, 0, AddressingMode.Immediate, "AND", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x2A, 1, 2, 0, 0, AddressingMode.Accumulator, "ROL_A", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x2C, 3, 4, 0, 0, AddressingMode.Absolute, "BIT", false, false, false, 0, Flag.N | Flag.V | Flag.Z));
            Add(new Instruction(0x2D, 3, 4, 0, 0, AddressingMode.Absolute, "AND", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x2E, 3, 6, 0, 0, AddressingMode.Absolute, "ROL", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x30, 2, 2, 0, 1, AddressingMode.Relative, "BMI", false, true, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x31, 2, 5, 1, 0, AddressingMode.IndirectY, "AND", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x35, 2, 4, 0, 0, AddressingMode.ZeroPageX, "AND", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x36, 2, 6, 0, 0, AddressingMode.ZeroPageX, "ROL", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x38, 1, 2, 0, 0, AddressingMode.Implied, "SEC", false, false, false, 0, Flag.C));
            Add(new Instruction(0x39, 3, 4, 1, 0, AddressingMode.AbsoluteY, "AND", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x3D, 3, 4, 1, 0, AddressingMode.AbsoluteX, "AND", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x3E, 3, 6, 0, 0, AddressingMode.AbsoluteX, "ROL", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x40, 1, 6, 0, 0, AddressingMode.Implied, "RTI", true, false, false, 0, Flag.C | Flag.Z | Flag.I | Flag.D | Flag.B | Flag.R | Flag.V | Flag.N));
            Add(new Instruction(0x41, 2, 6, 0, 0, AddressingMode.IndirectX, "EOR", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x45, 2, 3, 0, 0, AddressingMode.ZeroPage, "EOR", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x46, 2, 5, 0, 0, AddressingMode.ZeroPage, "LSR", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x48, 1, 3, 0, 0, AddressingMode.Implied, "PHA", false, false, false, 0, 0));
            Add(new Instruction(0x49, 2, 2, 0, 0, AddressingMode.Immediate, "EOR", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x4A, 1, 2, 0, 0, AddressingMode.Accumulator, "LSR_A", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x4C, 3, 3, 0, 0, AddressingMode.Absolute, "JMP", true, false, false, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x4D, 3, 4, 0, 0, AddressingMode.Absolute, "EOR", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x4E, 3, 6, 0, 0, AddressingMode.Absolute, "LSR", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x50, 2, 2, 0, 1, AddressingMode.Relative, "BVC", false, true, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x51, 2, 5, 1, 0, AddressingMode.IndirectY, "EOR", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x55, 2, 4, 0, 0, AddressingMode.ZeroPageX, "EOR", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x56, 2, 6, 0, 0, AddressingMode.ZeroPageX, "LSR", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x58, 1, 2, 0, 0, AddressingMode.Implied, "CLI", false, false, false, 0, Flag.I));
            Add(new Instruction(0x59, 3, 4, 1, 0, AddressingMode.AbsoluteY, "EOR", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x5D, 3, 4, 1, 0, AddressingMode.AbsoluteX, "EOR", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x5E, 3, 6, 0, 0, AddressingMode.AbsoluteX, "LSR", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x60, 1, 6, 0, 0, AddressingMode.Implied, "RTS", true, false, false, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x61, 2, 6, 0, 0, AddressingMode.IndirectX, "ADC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0x65, 2, 3, 0, 0, AddressingMode.ZeroPage, "ADC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0x66, 2, 5, 0, 0, AddressingMode.ZeroPage, "ROR", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x68, 1, 4, 0, 0, AddressingMode.Implied, "PLA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x69, 2, 2, 0, 0, AddressingMode.Immediate, "ADC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0x6A, 1, 2, 0, 0, AddressingMode.Accumulator, "ROR_A", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x6C, 3, 5, 0, 0, AddressingMode.Indirect, "JMP", true, false, false, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x6D, 3, 4, 0, 0, AddressingMode.Absolute, "ADC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0x6E, 3, 6, 0, 0, AddressingMode.Absolute, "ROR", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x70, 2, 2, 0, 1, AddressingMode.Relative, "BVS", false, true, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x71, 2, 5, 1, 0, AddressingMode.IndirectY, "ADC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0x75, 2, 4, 0, 0, AddressingMode.ZeroPageX, "ADC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0x76, 2, 6, 0, 0, AddressingMode.ZeroPageX, "ROR", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x78, 1, 2, 0, 0, AddressingMode.Implied, "SEI", false, false, false, 0, Flag.I));
            Add(new Instruction(0x79, 3, 4, 1, 0, AddressingMode.AbsoluteY, "ADC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0x7D, 3, 4, 1, 0, AddressingMode.AbsoluteX, "ADC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0x7E, 3, 6, 0, 0, AddressingMode.AbsoluteX, "ROR", false, false, false, Flag.C, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0x81, 2, 6, 0, 0, AddressingMode.IndirectX, "STA", false, false, false, 0, 0));
            Add(new Instruction(0x84, 2, 3, 0, 0, AddressingMode.ZeroPage, "STY", false, false, false, 0, 0));
            Add(new Instruction(0x85, 2, 3, 0, 0, AddressingMode.ZeroPage, "STA", false, false, false, 0, 0));
            Add(new Instruction(0x86, 2, 3, 0, 0, AddressingMode.ZeroPage, "STX", false, false, false, 0, 0));
            Add(new Instruction(0x88, 1, 2, 0, 0, AddressingMode.Implied, "DEY", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x8A, 1, 2, 0, 0, AddressingMode.Implied, "TXA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x8C, 3, 4, 0, 0, AddressingMode.Absolute, "STY", false, false, false, 0, 0));
            Add(new Instruction(0x8D, 3, 4, 0, 0, AddressingMode.Absolute, "STA", false, false, false, 0, 0));
            Add(new Instruction(0x8E, 3, 4, 0, 0, AddressingMode.Absolute, "STX", false, false, false, 0, 0));
            Add(new Instruction(0x90, 2, 2, 0, 1, AddressingMode.Relative, "BCC", false, true, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0x91, 2, 5, 0, 0, AddressingMode.IndirectY, "STA", false, false, false, 0, 0));
            Add(new Instruction(0x94, 2, 4, 0, 0, AddressingMode.ZeroPageX, "STY", false, false, false, 0, 0));
            Add(new Instruction(0x95, 2, 4, 0, 0, AddressingMode.ZeroPageX, "STA", false, false, false, 0, 0));
            Add(new Instruction(0x96, 2, 4, 0, 0, AddressingMode.ZeroPageY, "STX", false, false, false, 0, 0));
            Add(new Instruction(0x98, 1, 2, 0, 0, AddressingMode.Implied, "TYA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0x99, 3, 4, 0, 0, AddressingMode.AbsoluteY, "STA", false, false, false, 0, 0));
            Add(new Instruction(0x9A, 1, 2, 0, 0, AddressingMode.Implied, "TXS", false, false, false, 0, 0));
            Add(new Instruction(0x9D, 3, 4, 0, 0, AddressingMode.AbsoluteX, "STA", false, false, false, 0, 0));
            Add(new Instruction(0xA0, 2, 2, 0, 0, AddressingMode.Immediate, "LDY", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xA1, 2, 6, 0, 0, AddressingMode.IndirectX, "LDA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xA2, 2, 2, 0, 0, AddressingMode.Immediate, "LDX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xA4, 2, 3, 0, 0, AddressingMode.ZeroPage, "LDY", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xA5, 2, 3, 0, 0, AddressingMode.ZeroPage, "LDA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xA6, 2, 3, 0, 0, AddressingMode.ZeroPage, "LDX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xA8, 1, 2, 0, 0, AddressingMode.Implied, "TAY", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xA9, 2, 2, 0, 0, AddressingMode.Immediate, "LDA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xAA, 1, 2, 0, 0, AddressingMode.Implied, "TAX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xAC, 3, 4, 0, 0, AddressingMode.Absolute, "LDY", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xAD, 3, 4, 0, 0, AddressingMode.Absolute, "LDA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xAE, 3, 4, 0, 0, AddressingMode.Absolute, "LDX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xB0, 2, 2, 0, 1, AddressingMode.Relative, "BCS", false, true, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0xB1, 2, 5, 1, 0, AddressingMode.IndirectY, "LDA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xB4, 2, 4, 0, 0, AddressingMode.ZeroPageX, "LDY", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xB5, 2, 4, 0, 0, AddressingMode.ZeroPageX, "LDA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xB6, 2, 4, 0, 0, AddressingMode.ZeroPageY, "LDX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xB8, 1, 2, 0, 0, AddressingMode.Implied, "CLV", false, false, false, 0, Flag.V));
            Add(new Instruction(0xB9, 3, 4, 1, 0, AddressingMode.AbsoluteY, "LDA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xBA, 1, 2, 0, 0, AddressingMode.Implied, "TSX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xBC, 3, 4, 1, 0, AddressingMode.AbsoluteX, "LDY", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xBD, 3, 4, 1, 0, AddressingMode.AbsoluteX, "LDA", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xBE, 3, 4, 1, 0, AddressingMode.AbsoluteY, "LDX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xC0, 2, 2, 0, 0, AddressingMode.Immediate, "CPY", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xC1, 2, 6, 0, 0, AddressingMode.IndirectX, "CMP", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xC4, 2, 3, 0, 0, AddressingMode.ZeroPage, "CPY", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xC5, 2, 3, 0, 0, AddressingMode.ZeroPage, "CMP", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xC6, 2, 5, 0, 0, AddressingMode.ZeroPage, "DEC", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xC8, 1, 2, 0, 0, AddressingMode.Implied, "INY", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xC9, 2, 2, 0, 0, AddressingMode.Immediate, "CMP", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xCA, 1, 2, 0, 0, AddressingMode.Implied, "DEX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xCC, 3, 4, 0, 0, AddressingMode.Absolute, "CPY", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xCD, 3, 4, 0, 0, AddressingMode.Absolute, "CMP", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xCE, 3, 6, 0, 0, AddressingMode.Absolute, "DEC", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xD0, 2, 2, 0, 1, AddressingMode.Relative, "BNE", false, true, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0xD1, 2, 5, 1, 0, AddressingMode.IndirectY, "CMP", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xD5, 2, 4, 0, 0, AddressingMode.ZeroPageX, "CMP", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xD6, 2, 6, 0, 0, AddressingMode.ZeroPageX, "DEC", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xD8, 1, 2, 0, 0, AddressingMode.Implied, "CLD", false, false, false, 0, Flag.D));
            Add(new Instruction(0xD9, 3, 4, 1, 0, AddressingMode.AbsoluteY, "CMP", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xDD, 3, 4, 1, 0, AddressingMode.AbsoluteX, "CMP", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xDE, 3, 6, 0, 0, AddressingMode.AbsoluteX, "DEC", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xE0, 2, 2, 0, 0, AddressingMode.Immediate, "CPX", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xE1, 2, 6, 0, 0, AddressingMode.IndirectX, "SBC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0xE4, 2, 3, 0, 0, AddressingMode.ZeroPage, "CPX", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xE5, 2, 3, 0, 0, AddressingMode.ZeroPage, "SBC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0xE6, 2, 5, 0, 0, AddressingMode.ZeroPage, "INC", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xE8, 1, 2, 0, 0, AddressingMode.Implied, "INX", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xE9, 2, 2, 0, 0, AddressingMode.Immediate, "SBC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0xEA, 1, 2, 0, 0, AddressingMode.Implied, "NOP", false, false, false, 0, 0));
            Add(new Instruction(0xEC, 3, 4, 0, 0, AddressingMode.Absolute, "CPX", false, false, false, 0, Flag.N | Flag.Z | Flag.C));
            Add(new Instruction(0xED, 3, 4, 0, 0, AddressingMode.Absolute, "SBC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0xEE, 3, 6, 0, 0, AddressingMode.Absolute, "INC", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xF0, 2, 2, 0, 1, AddressingMode.Relative, "BEQ", false, true, true, Flag.N | Flag.V | Flag.Z | Flag.C, 0));
            Add(new Instruction(0xF1, 2, 5, 1, 0, AddressingMode.IndirectY, "SBC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0xF5, 2, 4, 0, 0, AddressingMode.ZeroPageX, "SBC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0xF6, 2, 6, 0, 0, AddressingMode.ZeroPageX, "INC", false, false, false, 0, Flag.N | Flag.Z));
            Add(new Instruction(0xF8, 1, 2, 0, 0, AddressingMode.Implied, "SED", false, false, false, 0, Flag.D));
            Add(new Instruction(0xF9, 3, 4, 1, 0, AddressingMode.AbsoluteY, "SBC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0xFD, 3, 4, 1, 0, AddressingMode.AbsoluteX, "SBC", false, false, false, Flag.C | Flag.D, Flag.N | Flag.V | Flag.Z | Flag.C));
            Add(new Instruction(0xFE, 3, 6, 0, 0, AddressingMode.AbsoluteX, "INC", false, false, false, 0, Flag.N | Flag.Z));
        }

        private static void Add(Instruction instruction)
        {
            InstructionDictionary.Add(instruction.Opcode, instruction);
        }
    }
}
