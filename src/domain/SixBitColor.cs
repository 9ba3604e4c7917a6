/*
 * Holds one palette colour with components in 0–63, converting to and from 8-bit Color by a factor
 * of 4.
 */
using System;
using System.Drawing;

namespace palgen.domain
{
    public class SixBitColor
    {
        public Byte R { get; set; }

        public Byte G { get; set; }

        public Byte B { get; set; }

        public SixBitColor(Byte red, Byte green, Byte blue)
        {
            R = red;
            G = green;
            B = blue;
        }

        /// <summary>
        /// Integer division drops the low two bits: 255 becomes 63 and 130 becomes 32, which
        /// convert back to 252 and 128.
        /// </summary>
        public SixBitColor(Color color)
            : this ((Byte)(color.R / 4), (Byte)(color.G / 4), (Byte)(color.B / 4))
        {
        }

        public Color getAsColor()
        {
            // A component above 63 would give more than 255, and FromArgb throws on that.
            return Color.FromArgb(R * 4, G * 4, B * 4);
        }

        public Byte[] asByteArray()
        {
            return new Byte[] { this.R, this.G, this.B };
        }
    }
}
