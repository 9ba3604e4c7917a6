/*
 * Loads a raw palette file of exactly 768 bytes, holding 256 three-byte colour entries and no
 * header. The constructor rejects a missing file or a wrong length before reading anything. The
 * palette is then either filled completely or an exception is thrown.
 */
using System;
using System.IO;

using palgen.domain.utilities;

namespace palgen.domain.filetypes
{
    public class PaletteFile : PalettedFile
    {
        private string filename;
        private long fileLength;

        private SixBitColor[] _palette;

        public SixBitColor[] Palette
        {
            get { return _palette; }
        }

        public PaletteFile(string filename)
        {
            this.filename = filename;

            if (filename == null || !File.Exists(filename))
            {
                throw new ArgumentException("File not found");
            }

            fileLength = new FileInfo(filename).Length;

            // 768 is 256 entries of three bytes each; a file of any other size is refused without
            // being opened.
            if (fileLength != 768)
            {
                throw new ArgumentException("File is not a correct C&C palette file");
            }

            readFile();
        }

        private void readFile()
        {
            FileStream fs = File.OpenRead(filename);
            try
            {
                byte[] bytes3 = new byte[3];
                _palette = new SixBitColor[256];

                for (int i = 0; i < 256; i++)
                {
                    Utils.ReadWholeArray(fs, bytes3);
                    // Channels above 63 do not fit the six-bit range and abort the load.
                    if (bytes3[0] > 63 || bytes3[1] > 63 || bytes3[2] > 63)
                    {
                        throw new ApplicationException("Illegal colour palette values");
                    }
                    SixBitColor col = new SixBitColor(bytes3[0], bytes3[1], bytes3[2]);
                    _palette[i] = col;
                }
            }
            catch (Exception ex)
            {
                // Short reads and other I/O errors are replaced by one IOException, while the
                // range-check exception is rethrown as it is.
                if (ex is IOException)
                {
                    throw new IOException("Error reading palette file");
                }
                else throw;
            }
            finally
            {
                fs.Close();
            }
        }
    }
}
