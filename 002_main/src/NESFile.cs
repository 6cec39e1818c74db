/*
 * Reads a cartridge image with a 16-byte header into two page counts, two flag bytes and the PRG
 * and CHR byte arrays, and exposes sizes and flag bits as properties computed from those fields.
 * Load must run first, because every property and SaveChrRomToGif read the fields it fills, and
 * settings stays null until then. SaveChrRomToGif draws the CHR data as tile sheets and saves them
 * as GIFs beside the loaded file. CreateTestCode builds a new image from fixed file names: it
 * keeps one image's header and CHR data and replaces its PRG data with another file's bytes.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace FCC
{
    public class NESFile
    {
        /// <summary>
        /// These page counts come straight from header bytes 4 and 5, and PrgSize and ChrSize scale
        /// them to byte counts.
        /// </summary>
        private byte prgPageSize;
        private byte chrPageSize;
        /// <summary>
        /// Holds the two header flag bytes; the flag properties and Mapper each test bits of these.
        /// </summary>
        private byte[] settings;
        private byte[] prgRom;
        private byte[] chrRom;
        private string fileName;

        public int PrgSize
        {
            get
            {
                // One PRG page is 0x4000 (16384) bytes, so 2 pages give 32768.
                return prgPageSize * 0x4000;
            }
        }

        public int ChrSize
        {
            get
            {
                return chrPageSize * 0x2000;
            }
        }

        public bool IsHorizontalMirror
        {
            get
            {
                // Bit 0 clear reports horizontal, and bit 0 set reports not horizontal.
                return (settings[0] & 0x01 ) == 0;
            }
        }

        public bool IsBatteryBackup
        {
            get
            {
                return (settings[0] & 0x02) != 0;
            }
        }


        public bool IsTrainer
        {
            get
            {
                return (settings[0] & 0x04 ) != 0;
            }
        }

        public bool IsOneScreen
        {
            get
            {
                return (settings[0] & 0x08 ) != 0;
            }
        }

        public int Mapper
        {
            get
            {
                // The high nibble comes from the second flag byte and the low nibble from the
                // first byte's high nibble; for example, settings 0x10 and 0x40 give 0x40 | 0x01 =
                // 65.
                return (settings[1] & 0xF0) | ( settings[0] >> 4);
            }
        }

        public byte[] PrgRom
        {
            get
            {
                return prgRom;
            }
        }

        public byte[] ChrRom
        {
            get
            {
                return chrRom;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }
        }

        public void Load(string fileName)
        {
            this.fileName = fileName;
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader br = new BinaryReader(fs))
                {
                    byte[] dataN = br.ReadBytes(4);
                    // A wrong signature stops the load before any size is read. A file shorter
                    // than four bytes makes ReadBytes return a shorter array, so this indexing
                    // throws instead.
                    if (dataN[0] != 0x4E || dataN[1] != 0x45 || dataN[2] != 0x53 || dataN[3] != 0x1A)
                    {
                        throw new ApplicationException( "指定したファイルは、NESファイルではありません。" );
                    }
                    prgPageSize = br.ReadByte();
                    chrPageSize = br.ReadByte();
                    settings = br.ReadBytes(2);
                    // The rest of the header is skipped, so the stream sits at offset 16.
                    br.ReadBytes(8);
                    if (IsTrainer)
                    {
                        // The 512-byte trainer block lies between the header and the PRG data, and
                        // it is discarded.
                        br.ReadBytes(512);
                    }
                    // BinaryReader.ReadBytes returns a shorter array at end of stream, so a
                    // truncated file yields short arrays rather than an exception.
                    prgRom = br.ReadBytes(PrgSize);
                    chrRom = br.ReadBytes(ChrSize);
                }
            }
        }

        public void SaveChrRomToGif()
        {
            // The sheet is 32 tiles of 8 pixels across, and each 8KB page holds 512 tiles, which
            // is 16 rows of 8 pixels. Zero pages still give one blank sheet 128 pixels high. A
            // width of 256 keeps the row stride equal to the width, which the flat copy below
            // relies on.
            Bitmap bmp = new Bitmap(32 * 8, 16 * 8 * Math.Max(1, (int)chrPageSize), PixelFormat.Format8bppIndexed);
            ColorPalette pal = bmp.Palette;

            for (int i = 0; i < pal.Entries.Length; i++)
            {
                // The indices repeat four grey levels, 0, 85, 170 and 255, across all 256 entries.
                int c = 85 * (i & 0x03);
                pal.Entries[i] = Color.FromArgb(c, c, c);
            }
            bmp.Palette = pal;
            byte[] data = new byte[bmp.Height * bmp.Width];

            // Nine sheets are written, each offsetting the pixel indices by 4*k; under this
            // palette those offsets map to the same four greys.
            for (int k = 0; k <= 8; k++)
            {
                int j = 0;
                int i = 0;
                while (i < chrRom.Length)
                {
                    for (int x = 0; x < 32; x++)
                    {
                        for (int y = 0; y < 8; y++)
                        {
                            // Each 16-byte tile holds eight bytes of one bit plane followed by
                            // eight of the other. Shifting this byte left puts its bit at position
                            // 1, so d is that bit times two plus the other plane's bit, a value
                            // from 0 to 3.
                            int data0 = chrRom[i + y] << 1;
                            int data1 = chrRom[i + y + 8];
                            // Bits are taken from the least significant end, so bit 0 lands in the
                            // rightmost column, b = 7.
                            for (int b = 7; b >= 0; b--)
                            {
                                int d = (data0 & 2) + (data1 & 1);
                                data[j + b + (y * 256)] = (byte)(d + (k << 2));
                                data0 = data0 >> 1;
                                data1 = data1 >> 1;
                            }

                        }
                        j += 8;
                        i += 16;
                    }
                    // After 32 tiles j has advanced 256, which is one pixel row. Adding 1792 makes
                    // 2048, or eight rows, so tile 32 (i = 512) starts the next row of tiles at j
                    // = 2048.
                    j += 1792;

                }

                Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
                BitmapData bmpd = bmp.LockBits(rect, ImageLockMode.ReadWrite, bmp.PixelFormat);
                IntPtr ptr = bmpd.Scan0;
                Marshal.Copy(data, 0, ptr, data.Length);
                bmp.UnlockBits(bmpd);
                // Each sheet is saved in the directory of the file passed to Load.
                bmp.Save(Path.Combine(Path.GetDirectoryName(fileName),"CHRROM" + k + ".gif" ), ImageFormat.Gif);
            }
            bmp.Dispose();
        }

        public void CreateTestCode()
        {
            using (FileStream fsc = new FileStream("testcode.bin", FileMode.Open, FileAccess.Read))
            {
                using (BinaryReader brc = new BinaryReader(fsc))
                {
                    using (FileStream fs = new FileStream("smb.nes", FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader br = new BinaryReader(fs))
                        {
                            using (FileStream fsn = new FileStream("test.nes", FileMode.Create, FileAccess.Write))
                            {
                                using (BinaryWriter bw = new BinaryWriter(fsn))
                                {
                                    bw.Write(br.ReadBytes(4));
                                    byte prg;
                                    // The page counts are captured as they are copied, so the skip
                                    // and copy below know the sizes.
                                    bw.Write(prg = br.ReadByte());
                                    byte chr;
                                    bw.Write(chr = br.ReadByte());
                                    bw.Write(br.ReadBytes(2));
                                    bw.Write(br.ReadBytes(8));
                                    // The source PRG data is skipped and 0x8000 (32768) bytes from
                                    // the test code file are written in its place, while the
                                    // copied header keeps the source PRG count.
                                    br.ReadBytes(prg * 0x4000);
                                    bw.Write(brc.ReadBytes(0x8000));
                                    bw.Write(br.ReadBytes(chr * 0x2000));
                                }
                            }
                        }
                    }
                }
            }                
                
        }
    }
}
