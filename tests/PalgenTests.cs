/*
 * Tests build small palette, WSA and CPS files byte by byte, load them through the palgen file
 * classes, and check the decoded headers and 6-bit palettes. They also check that truncated or
 * out-of-range input is rejected. Other tests cover the 256x256 stretch table, saving and
 * reloading a palette, colour conversion, border colour choice and building both forms. Each
 * fixture instance creates one temporary directory in its constructor and deletes it with its
 * contents in Dispose, and every test writes its inputs there through write.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;
using palgen;
using palgen.domain;
using palgen.domain.filetypes;
using palgen.domain.utilities;

namespace palgen.Tests
{
    public class PalgenTests : IDisposable
    {
        /// <summary>
        /// xUnit constructs the class anew for each test, so each test gets its own directory and
        /// never sees another's files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "palgen-" + Guid.NewGuid().ToString("N"));

        public PalgenTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string write(string name, byte[] bytes)
        {
            // Returns the full path so it can go straight to a file class constructor; a file of
            // the same name is overwritten.
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>
        /// 768 palette bytes where entry i is (i % 64, i / 4, 63 - i % 64).
        /// </summary>
        private static byte[] paletteBytes()
        {
            byte[] bytes = new byte[768];
            for (int i = 0; i < 256; i++)
            {
                bytes[i * 3] = (byte)(i % 64);
                bytes[i * 3 + 1] = (byte)(i / 4);
                bytes[i * 3 + 2] = (byte)(63 - i % 64);
            }
            return bytes;
        }

        /// <summary>
        /// Entry 5 gives (5, 5/4=1, 63-5=58) and entry 255 gives (255%64=63, 255/4=63, 0), so both
        /// ends of the paletteBytes pattern are checked.
        /// </summary>
        private static void assertPalette(SixBitColor[] palette)
        {
            Assert.Equal(256, palette.Length);
            Assert.Equal(new byte[] { 5, 1, 58 }, palette[5].asByteArray());
            Assert.Equal(new byte[] { 63, 63, 0 }, palette[255].asByteArray());
        }

        /// <summary>
        /// Three frames at (10,20), 64x48: header, frames + 2 offsets, palette, frame data.
        /// </summary>
        private static byte[] wsaBytes(bool loops)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // Five 16-bit words (frame count, x, y, width, height) make 10 bytes; the int written
            // next brings the header to 14.
            foreach (ushort word in new ushort[] { 3, 10, 20, 64, 48 })
                bw.Write(word);
            bw.Write(100);
            // Frames + 2 = 5 four-byte offsets end the header at byte 34, the first offset. The
            // test expects Loops to be true only when the last offset is non-zero.
            foreach (int offset in new int[] { 34, 44, 54, 64, loops ? 74 : 0 })
                bw.Write(offset);
            bw.Write(paletteBytes());
            // 40 bytes cover the four 10-byte spans between offsets 34 and 74.
            bw.Write(new byte[40]);
            return ms.ToArray();
        }

        [Fact]
        public void MainWindowOpensWithItsIcon()
        {
            using (frmPalGenerator form = new frmPalGenerator())
                Assert.NotNull(form.Icon);
        }

        [Fact]
        public void LoadWsaFile()
        {
            WSAFile file = new WSAFile(write("a.wsa", wsaBytes(false)));
            Assert.Equal(new int[] { 3, 10, 20, 64, 48 }, new int[] { file.Frames, file.Xpos, file.Ypos, file.Width, file.Height });
            assertPalette(file.Palette);
            Assert.False(file.Loops);
            Assert.True(new WSAFile(write("loop.wsa", wsaBytes(true))).Loops);

            // 12 bytes keep the five header words and half of the following int, and reading that
            // must throw IOException.
            byte[] cut = new byte[12];
            Array.Copy(wsaBytes(false), cut, cut.Length);
            Assert.Throws<IOException>(() => new WSAFile(write("cut.wsa", cut)));
        }

        [Fact]
        public void LoadColourPalette()
        {
            assertPalette(new PaletteFile(write("a.pal", paletteBytes())).Palette);

            Assert.Throws<ArgumentException>(() => new PaletteFile(write("short.pal", new byte[767])));
            byte[] bytes = paletteBytes();
            // 64 is one past the largest 6-bit channel value 63, so the file is rejected even
            // though its length is right.
            bytes[100] = 64;
            Assert.Throws<ApplicationException>(() => new PaletteFile(write("bad.pal", bytes)));
        }

        [Fact]
        public void LoadCpsFile()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            // The first word counts the bytes after it: 8 for the four words, 768 of palette and
            // 10 of data, 786 in a 788-byte file.
            bw.Write((ushort)(8 + 768 + 10));
            foreach (ushort word in new ushort[] { 4, 64000, 0, 768 })
                bw.Write(word);
            bw.Write(paletteBytes());
            bw.Write(new byte[10]);
            byte[] bytes = ms.ToArray();
            assertPalette(new CPSFile(write("a.cps", bytes)).Palette);

            // Raising the count to 787 is the only change, and CPSFile must then reject the file.
            bytes[0]++;
            Assert.Throws<ApplicationException>(() => new CPSFile(write("bad.cps", bytes)));
        }

        [Fact]
        public void GenerateStretchingTable()
        {
            // White everywhere but black at 1, grey 20 at 2, grey 10 at 3 and grey 11 at 4.
            byte[] bytes = new byte[768];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = 63;
            byte[] greys = { 0, 20, 10, 11 };
            for (int i = 0; i < greys.Length; i++)
                bytes[3 + i * 3] = bytes[4 + i * 3] = bytes[5 + i * 3] = greys[i];
            PaletteFile pal = new PaletteFile(write("greys.pal", bytes));

            string table = Path.Combine(dir, "table.pal");
            Utils.writeStretchPalFile(pal.Palette, table, new int[] { 3 });
            byte[] t = File.ReadAllBytes(table);

            // One byte per ordered pair of indices, row i and column j at i * 256 + j.
            Assert.Equal(65536, t.Length);
            for (int i = 0; i < 256; i++)
            {
                // Blending an entry with itself gives back its own index, even though most indices
                // share white. The exception is the excluded index 3, whose row and column hold 0.
                Assert.Equal(i == 3 ? 0 : i, t[i * 256 + i]);
                Assert.Equal(0, t[i * 256 + 3]);
                for (int j = 0; j < 256; j++)
                    Assert.Equal(t[i * 256 + j], t[j * 256 + i]);
            }
            // The average of 1 and 2 is grey 10, which is ignored, so grey 11 is nearest.
            Assert.Equal(4, t[1 * 256 + 2]);

            Assert.Equal("map1.pal", ProgramConstants.getSuggestedName("GreyErth.WSA"));
            Assert.Null(ProgramConstants.getSuggestedName("unknown.wsa"));
        }

        [Fact]
        public void ViewEditAndSavePalette()
        {
            string path = write("a.pal", paletteBytes());
            PaletteFile pal = new PaletteFile(path);
            // For this 256-entry palette the form must hold exactly 256 + 2 child controls.
            using (frmPalette form = new frmPalette(pal, path))
                Assert.Equal(256 + 2, form.Controls.Count);

            // Converting to six bits must give 63, 32, 1 here, as integer division by 4 would:
            // 255→63, 128→32, 7→1.
            pal.Palette[7] = new SixBitColor(Color.FromArgb(255, 128, 7));
            Assert.Equal(new byte[] { 63, 32, 1 }, pal.Palette[7].asByteArray());

            string saved = Path.Combine(dir, "saved.pal");
            // Writing the edited palette and loading it back must reproduce every entry, including
            // the changed entry 7.
            Utils.writePaletteFile(pal.Palette, saved);
            SixBitColor[] back = new PaletteFile(saved).Palette;
            for (int i = 0; i < 256; i++)
                Assert.Equal(pal.Palette[i].asByteArray(), back[i].asByteArray());

            // Dark grey expects a white border and light grey a black one. Pure red expects cyan,
            // so the choice is more than a black-or-white threshold.
            Assert.Equal(Color.White.ToArgb(), ColorTools.getVisibleBorderColor(Color.FromArgb(40, 40, 40)).ToArgb());
            Assert.Equal(Color.Black.ToArgb(), ColorTools.getVisibleBorderColor(Color.FromArgb(200, 200, 200)).ToArgb());
            Assert.Equal(Color.FromArgb(0, 255, 255).ToArgb(), ColorTools.getVisibleBorderColor(Color.FromArgb(255, 0, 0)).ToArgb());
        }
    }
}
