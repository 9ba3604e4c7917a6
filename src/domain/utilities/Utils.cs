/*
 * Low-level helpers for the file readers and writers: little-endian integer decoding, exact-length
 * stream reads, and writing palette and blend-table files.
 */
using System;
using System.IO;

namespace palgen.domain.utilities
{
    public static class Utils
    {
        public static int bytesToInt(byte[] bytes)
        {
            // Decodes little-endian byte arrays of length 1–4, and other lengths return -1. For
            // {0x10, 0x01} the result is 16 + 256 = 272.
            if (bytes.Length == 0 || bytes.Length > 4)
            {
                return -1;
            }
            else if (bytes.Length == 1)
            {
                return bytes[0];
            }
            else
            {
                int result = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    result += (int)Math.Pow(256D, i) * bytes[i];
                }
                return result;
            }
        }

        public static void ReadWholeArray(Stream stream, byte[] data)
        {
            int offset = 0;
            int remaining = data.Length;
            while (remaining > 0)
            {
                // Stream.Read may return fewer bytes than requested, so reading repeats until the
                // array is full. A return of 0 means the stream ended early.
                int read = stream.Read(data, offset, remaining);
                if (read <= 0)
                    throw new EndOfStreamException
                        (String.Format("End of stream reached with {0} bytes left to read", remaining));
                remaining -= read;
                offset += read;
            }
        }

        public static void writeStretchPalFile(SixBitColor[] palette, string palfilename, int[] excludedindexes)
        {
            // A palette that does not have 256 entries gives null here, and the write below then
            // throws.
            byte[] bytes = ColorTools.GenerateInterlacePalette(palette, excludedindexes);

            FileStream fs = new FileStream(palfilename, FileMode.Create, FileAccess.Write);
            using (BinaryWriter binwriter = new BinaryWriter(fs))
                binwriter.Write(bytes);
        }

        public static void writePaletteFile(SixBitColor[] palette, string palfilename)
        {
            // Entries are written as consecutive R, G, B bytes with no header, so 256 entries give
            // the 768-byte layout that PaletteFile reads. Channel values are not range-checked
            // here.
            byte[] bytes = new byte[palette.Length * 3];
            for (int i = 0; i < palette.Length; i++)
            {
                int index = i * 3;
                bytes[index] = palette[i].R;
                bytes[index + 1] = palette[i].G;
                bytes[index + 2] = palette[i].B;
            }

            FileStream fs = new FileStream(palfilename, FileMode.Create, FileAccess.Write);
            BinaryWriter binwriter = new BinaryWriter(fs);

            binwriter.Write(bytes);
            binwriter.Close();
        }
    }
}
