/*
 * Parses the header of a WSA animation file: frame count, position, size, frame rate, a table of
 * frame offsets and the 256-entry palette. The constructor checks that the file exists, stores its
 * length and reads the header immediately, and the getters only return the values parsed then.
 * Offsets are adjusted as they are read so they can be compared with the file length. Loops
 * depends on how that adjustment treats zero entries.
 */
using System;
using System.IO;

using palgen.domain.utilities;

namespace palgen.domain.filetypes
{
    public class WSAFile : PalettedFile
    {
        private string filename;
        private long fileLength;
        
        private int _frames;
        private int _xpos;
        private int _ypos;
        private int _width;
        private int _height;
        private int _framerate;
        private int[] _frameoffsets;
        private SixBitColor[] _palette;

        public int Frames
        {
            get { return _frames; }
        }

        public int Xpos
        {
            get { return _xpos; }
        }

        public int Ypos
        {
            get { return _ypos; }
        }

        public int Width
        {
            get { return _width; }
        }

        public int Height
        {
            get { return _height; }
        }

        public int Framerate
        {
            get { return _framerate; }
        }

        public int[] Frameoffsets
        {
            get { return _frameoffsets; }
        }

        public SixBitColor[] Palette
        {
            get { return _palette; }
        }

        public bool Loops
        {
            get
            {
                // The last offset is the loop frame's; it stays 0 when the animation has no loop
                // frame.
                return _frameoffsets[_frames + 1] != 0;
            }
        }

        public WSAFile(string filename)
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

                // Fields are read in file order: five two-byte little-endian values (frames, x, y,
                // width, height), then a four-byte frame rate. Reordering these reads would shift
                // every later field.
                Utils.ReadWholeArray(fs, bytes2);
                _frames = Utils.bytesToInt(bytes2);

                Utils.ReadWholeArray(fs, bytes2);
                _xpos = Utils.bytesToInt(bytes2);

                Utils.ReadWholeArray(fs, bytes2);
                _ypos = Utils.bytesToInt(bytes2);

                Utils.ReadWholeArray(fs, bytes2);
                _width = Utils.bytesToInt(bytes2);

                Utils.ReadWholeArray(fs, bytes2);
                _height = Utils.bytesToInt(bytes2);

                Utils.ReadWholeArray(fs, bytes4);
                _framerate = Utils.bytesToInt(bytes4);

                // The table holds two entries beyond the frame count, so 3 frames give 5 offsets,
                // and Loops inspects the last one.
                _frameoffsets = new int[this._frames + 2];

                for (int i = 0; i < _frameoffsets.Length; i++)
                {
                    Utils.ReadWholeArray(fs, bytes4);
                    _frameoffsets[i] = Utils.bytesToInt(bytes4);

                    // Fix values
                    if (i < this._frames || _frameoffsets[i] != 0)
                    {
                        // Offsets of real frames are always shifted by 768, which is the size of
                        // the 256 three-byte palette block read after the table. The two trailing
                        // entries are shifted only when they are non-zero, so a zero there stays 0
                        // and Loops can detect it. A stored 256 becomes 1024.
                        _frameoffsets[i] = _frameoffsets[i] + 768;
                    }

                    // Check value
                    if (_frameoffsets[i] > fileLength)
                    {
                        // Reached only when a shifted offset exceeds the file length; an offset
                        // may equal the length.
                        throw new ApplicationException("Illegal frame offsets in WSA header");
                    }
                }

                this._palette = new SixBitColor[256];
                for (int i = 0; i < 256; i++)
                {
                    Utils.ReadWholeArray(fs, bytes3);
                    if (bytes3[0] > 63 || bytes3[1] > 63 || bytes3[2] > 63)
                    {
                        throw new ApplicationException("Illegal colour palette values in WSA header");
                    }
                    SixBitColor col = new SixBitColor(bytes3[0], bytes3[1], bytes3[2]);
                    _palette[i] = col;
                }
            }
            catch (Exception ex)
            {
                // An EndOfStreamException from a truncated header is an IOException, so it
                // surfaces with the generic message. Range-check errors are rethrown unchanged.
                if (ex is IOException)
                {
                    throw new IOException("Error reading WSA header");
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
