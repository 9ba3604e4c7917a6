/*
 * Common read-only palette access shared by the CPS, WSA and palette file readers.
 */
namespace palgen.domain.filetypes
{
    public interface PalettedFile
    {
        SixBitColor[] Palette { get; }
    }
}
