/*
 * Provides the colour arithmetic behind palette generation: averaging two colours, finding the
 * nearest palette entry, building a 256×256 blend lookup table, converting between six-bit and
 * eight-bit palettes, and choosing a contrasting border colour. GenerateInterlacePalette drives
 * the others. It averages each pair of entries and maps the result back to a palette index through
 * GetClosestPaletteIndexMatch.
 */
using System;
using System.Collections.Generic;

namespace palgen.domain.utilities
{
    public static class ColorTools
    {
        private static byte[] GetAverageColor(byte[] col1, byte[] col2)
        {
            // Adding half the difference to the smaller value gives the rounded-down midpoint
            // without summing first; for example, 10 and 15 give 10 + 2 = 12.
            byte R = (byte)(Math.Min(col1[0], col2[0]) + (Math.Abs(col1[0] - col2[0]) / 2));
            byte G = (byte)(Math.Min(col1[1], col2[1]) + (Math.Abs(col1[1] - col2[1]) / 2));
            byte B = (byte)(Math.Min(col1[2], col2[2]) + (Math.Abs(col1[2] - col2[2]) / 2));

            return new byte[] { R, G, B };
        }

        /// <summary>
        /// Returns the average of two given colors as a SixBitColor object
        /// </summary>
        /// <param name="col1">Color 1</param>
        /// <param name="col2">Color 2</param>
        /// <returns>Average color</returns>
        public static SixBitColor GetAverageColor(SixBitColor col1, SixBitColor col2)
        {
            byte[] byteArray = GetAverageColor(col1.asByteArray(), col2.asByteArray());

            return new SixBitColor(byteArray[0], byteArray[1], byteArray[2]);
        }

        /// <summary>
        /// Returns the average of two given colors as a Color object
        /// </summary>
        /// <param name="col1">Color 1</param>
        /// <param name="col2">Color 2</param>
        /// <returns>Average color</returns>
        public static System.Drawing.Color GetAverageColor(System.Drawing.Color col1, System.Drawing.Color col2)
        {
            byte[] byteArray = GetAverageColor(new byte[] { col1.R, col1.G, col1.B }, new byte[] { col2.R, col2.G, col2.B });

            return System.Drawing.Color.FromArgb(byteArray[0], byteArray[1], byteArray[2]);
        }

        /// <summary>
        /// Returns the index with the smallest squared RGB distance, skipping excluded indexes.
        /// Only a strictly smaller distance replaces the current best, so ties keep the lowest
        /// index, and a distance of 0 ends the search early. If every index is excluded the result
        /// stays 0. excludedindexes must not be null, since Contains is called on it.
        /// </summary>
        public static int GetClosestPaletteIndexMatch(SixBitColor col, SixBitColor[] colorPalette, List<int> excludedindexes)
        {
            int closestMatch = 0;
            int min = int.MaxValue;

            int r = col.R;
            int g = col.G;
            int b = col.B;

            for (int i = 0; i < colorPalette.Length; i++)
            {
                if (!excludedindexes.Contains(i))
                {
                    int rdif = colorPalette[i].R - r;
                    int gdif = colorPalette[i].G - g;
                    int bdif = colorPalette[i].B - b;

                    int diff = rdif * rdif + gdif * gdif + bdif * bdif;

                    if (diff < min)
                    {
                        closestMatch = i;
                        min = diff;
                        if (diff == 0)
                        {
                            // exact match found, end this search
                            return i;
                        }
                    }
                }
            }
            return closestMatch;

        }

        public static byte[] GenerateInterlacePalette(SixBitColor[] colorPalette, int[] excludedindexes)
        {
            // The table is sized for exactly 256 entries, so a palette of any other length yields
            // null.
            if (colorPalette.Length != 256)
            {
                return null;
            }

            List<int> ignoredindexes;

            if (excludedindexes != null)
            {
                ignoredindexes = new List<int>(excludedindexes);
            }
            else
            {
                ignoredindexes = new List<int>();
            }

            SixBitColor[] generationPalette = new SixBitColor[colorPalette.Length];
            // Searches run on this copy, in which excluded entries take the colour of entry 0,
            // while the averages below still use the original colours. Each excluded index must
            // lie within 0–255, or the assignment throws.
            colorPalette.CopyTo(generationPalette, 0);

            foreach (int ignoreIndex in ignoredindexes)
            {
                generationPalette[ignoreIndex] = colorPalette[0];
            }

            // Entry i * 256 + j holds the palette index to use for the blend of colours i and j.
            byte[] bytes = new byte[65536];

            for (int i = 0; i < 256; i++)
            {
                // Starting j at i computes each pair only once, and the value is mirrored to j *
                // 256 + i; for example, pair (1, 2) fills both 258 and 513.
                for (int j = i; j < 256; j++)
                {
                    // Any pair that touches an excluded index maps to 0, and a colour paired with
                    // itself maps to its own index.
                    if (ignoredindexes.Contains(i) || ignoredindexes.Contains(j))
                    {
                        bytes[i * 256 + j] = 0;
                    }
                    else if (i == j)
                    {
                        bytes[i * 256 + j] = (byte)i;
                    }
                    else
                    {
                        bytes[i * 256 + j] =
                            (byte)GetClosestPaletteIndexMatch(GetAverageColor(colorPalette[i], colorPalette[j]), generationPalette, ignoredindexes);
                    }
                    bytes[j * 256 + i] = bytes[i * 256 + j];

                }
            }

            return bytes;
        }

        public static System.Drawing.Color[] Get8bitColorPalette(SixBitColor[] sixbitpalette)
        {
            System.Drawing.Color[] eightbitpalette = new System.Drawing.Color[sixbitpalette.Length];

            for (int i = 0; i < sixbitpalette.Length; i++)
            {
                SixBitColor col = sixbitpalette[i];
                // Six-bit channels are scaled by 4, so 63 becomes 252 and the top of the eight-bit
                // range is never reached.
                eightbitpalette[i] = System.Drawing.Color.FromArgb(col.R * 4, col.G * 4, col.B * 4);
            }

            return eightbitpalette;
        }

        public static SixBitColor[] Get6bitColorPalette(System.Drawing.Color[] eightbitpalette)
        {
            SixBitColor[] sixbitpalette = new SixBitColor[eightbitpalette.Length];

            for (int i = 0; i < eightbitpalette.Length; i++)
            {
                System.Drawing.Color col = eightbitpalette[i];
                // Integer division drops the low two bits, so 255 and 252 both give 63, and a
                // round trip through Get8bitColorPalette loses those bits.
                sixbitpalette[i] = new SixBitColor((byte)(col.R / 4), (byte)(col.G / 4), (byte)(col.B / 4));
            }

            return sixbitpalette;
        }

        public static System.Drawing.Color getVisibleBorderColor(System.Drawing.Color color)
        {
            if (color.GetSaturation() < 0.16d) {
                // color can not be clearly categorized in to a color, 
                // display a black or white border around it instead 
                // depending on how bright it is.
                if (color.GetBrightness() < 0.5f)
                {
                    return System.Drawing.Color.White;
                }
                else
                {
                    return System.Drawing.Color.Black;
                }
            }
            else
            {
                // inverting the chosen color, as that color should be
                // something quite different and therefore clearly visible.
                return getInvertedColor(color);
            }
        }

        public static System.Drawing.Color getInvertedColor(System.Drawing.Color color)
        {
            // XOR with 0xFFFFFF flips only the red, green and blue bytes and leaves alpha
            // unchanged; for example, opaque red FFFF0000 becomes FF00FFFF, which is cyan.
            return System.Drawing.Color.FromArgb(0xFFFFFF ^ color.ToArgb());
        }
    }
}
