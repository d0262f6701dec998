/*
 * Board sizes counted as cells per side, and print resolutions in dots per inch.
 */
namespace BingoLogic
{
    public enum BoardSize
    {
        None,
        Sz3x3 = 3,
        Sz4x4 = 4,
        Sz5x5 = 5,
        Sz7x7 = 7
    }

    public enum Dpi
    {
        Medium = 300,
        High = 600,
        Superb = 1200
    }
}
