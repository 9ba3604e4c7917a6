/*
 * Reads the header of a CPS image file and keeps its 256-entry palette. The constructor checks
 * that the file exists, records its length and then parses the header at once. A constructed
 * object therefore always holds a full palette, because any header mismatch throws instead.
 */
using System;
using System.IO;

using palgen.domain.utilities;

namespace palgen.domain.filetypes
{
    public class CPSFile : PalettedFile
    {
        private string filename;
        private long fileLength;

        private SixBitColor[] _palette;

        public SixBitColor[] Palette
        {
            get { return _palette; }
        }

        public CPSFile(string filename)
        {
            this.filename = filename;

            if (filename == null || !File.Exists(filename))
            {
                throw new ArgumentException("File not found");
            }

            fileLength = new FileInfo(filename).Length;

            readHeader();
        }

        private void readHeader()
        {
            FileStream fs = File.OpenRead(filename);
            try
            {
                byte[] bytes2 = new byte[2];
                byte[] bytes3 = new byte[3];
                byte[] bytes4 = new byte[4];

                Utils.ReadWholeArray(fs, bytes2);
                // The first word must equal the file length minus these two bytes, so a 1000-byte
                // file needs the value 998.
                if (Utils.bytesToInt(bytes2) + 2 != fileLength)
                {
                    throw new ApplicationException("File is not a correct C&C palette file");
                }

                Utils.ReadWholeArray(fs, bytes2);
                if (Utils.bytesToInt(bytes2) != 4)
                {
                    throw new ApplicationException("Unknown CPS version");
                }

                Utils.ReadWholeArray(fs, bytes2);
                if (Utils.bytesToInt(bytes2) != 64000)
                {
                    throw new ApplicationException("Incorrect image size in CPS header");
                }

                Utils.ReadWholeArray(fs, bytes4);
                // The four-byte field must hold exactly 50331648; any other value means the file
                // is treated as having no palette.
                if (Utils.bytesToInt(bytes4) != 50331648)
                {
                    throw new ApplicationException("This CPS image contains no palette");
                }

                this._palette = new SixBitColor[256];
                for (int i = 0; i < 256; i++)
                {
                    Utils.ReadWholeArray(fs, bytes3);
                    // Each channel must fit in six bits (0–63), and one bad triple rejects the
                    // whole file.
                    if (bytes3[0] > 63 || bytes3[1] > 63 || bytes3[2] > 63)
                    {
                        throw new ApplicationException("Illegal colour palette values in CPS header");
                    }
                    SixBitColor col = new SixBitColor(bytes3[0], bytes3[1], bytes3[2]);
                    _palette[i] = col;
                }
            }
            catch (Exception ex)
            {
                // Read failures, including EndOfStreamException from a short file, become one
                // generic IOException. ApplicationExceptions from the checks above pass through
                // unchanged.
                if (ex is IOException)
                {
                    throw new IOException("Error reading CPS header");
                }
                else throw;
            }
            finally
            {
                // This runs on every path, so the file handle is released even when a check
                // throws.
                fs.Close();
            }
        }
    }
}
