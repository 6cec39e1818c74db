using System;
using System.Collections.Generic;
using System.IO;

namespace TRS
{
    public class DirectJumpRewriter
    {
        public DirectJumpRewriter()
        {
        }

        public void ExecuteRewrite(List<List<CaseParam>> switchParams, string fileName)
        {
            byte[] byteCode = File.ReadAllBytes(fileName); // .classファイルを取得する

            int fileIndex = 0;

            for (int i = 0; i < byteCode.Length - 16; i++)
            {
                if (byteCode[i] == 0xaa) // tableswitchの命令コードを見つける
                {
                    List<CaseParam> switchParam = switchParams[fileIndex]; // tableswitchの情報のリスト
                    int numberOfCases = switchParam.Count;
                    int firstPC = switchParam[0].PC;
                    int fixedPC = switchParam[numberOfCases - 1].PC;
                    int index;
                    int tableIndex = -1;

                    for (int j = 1; j <= 4; j++) // 空き領域を挿入するため、パディングは可変となる
                    {
                        index = ByteToInt(byteCode, i + 4 + j); // キースタート値を取得する i....命令コードのバイト番号

                        if (index == firstPC) // キースタート値検出
                        {
                            tableIndex = i + 4 + j;
                            break;
                        }
                    }

                    if (tableIndex != -1)
                    {
                        index = ByteToInt(byteCode, tableIndex += 4);

                        if (index == fixedPC) // キー終了値検出
                        {
                            int[] DestPC = new int[numberOfCases];

                            for (int j = 0; j < numberOfCases; j++)
                            {
                                tableIndex += 4;
                                DestPC[j] = ByteToInt(byteCode, tableIndex) + i; // ジャンプ先のＰＣを配列に格納する
                            }

                            for (int j = 0; j < numberOfCases - 1; j++) // ケース数分繰り返し
                            {
                                int dstPC = switchParam[j].GotoPC; // gotoのターゲット先

                                if (dstPC != -1)
                                {
                                    int srcPC = DestPC[j + 1] - 3; // goto命令のＰＣ - 1 - gotoのサイズ

                                    if (byteCode[srcPC] == 0xa7)
                                    {
                                        int flg = -1;

                                        for (int k = 0; k < numberOfCases; k++)
                                        {
                                            if (dstPC == switchParam[k].PC)
                                            {
                                                flg = k;
                                                break;
                                            }
                                        }

                                        if (flg != -1)
                                        {
                                            int disp = DestPC[flg] - srcPC; // dstPC - srcPC

                                            byteCode[srcPC + 1] = (byte)(disp >> 8); // disp上位
                                            byteCode[srcPC + 2] = (byte)(disp & 0xff); // disp下位
                                        }
                                    }
                                } // goto命令が存在すれば書き換え
                            } // case全探索のループ

                            fileIndex++;
                            // ByteCodeの書き換え終了
                            if (fileIndex >= switchParams.Count)
                            {
                                break;
                            }
                        } // Keyの終了値の検出
                    } // Keyの開始値の検出
                }
            } // ByteCodeサーチ

            File.WriteAllBytes(fileName, byteCode);     //書き換え結果を保存する
        } // ExecuteRewrite

        /// <summary>
        /// 4バイトを符号付き整数にする関数
        /// </summary>
        private int ByteToInt(byte[] byteCode, int index)
        {
            return (byteCode[index]) << 24 | (byteCode[index + 1]) << 16 | (byteCode[index + 2]) << 8 | byteCode[index + 3];
        }
    }
}
