namespace TRS
{
    /// <summary>
    /// アドレッシングモード
    /// （名前は Translator の 〜Addressing メソッド名に対応する）
    /// </summary>
    enum AddressingMode
    {
        Accumulator,
        Implied,
        Immediate,
        Absolute,
        ZeroPage,
        ZeroPageX,
        ZeroPageY,
        AbsoluteX,
        AbsoluteY,
        Relative,
        IndirectX,
        IndirectY,
        Indirect
    }
}
