/*
 * Holds the display metrics shared across the app, which ScreenSize.GetInfo fills in.
 */
namespace PirateTreasure.PartialMethods;

public static class Screen
{

    public static int WidthDP { get; set; }
    public static int HeightDP { get; set; }
    public static int WidthPX { get; set; }
    public static int HeightPX { get; set; }
    public static double Density { get; set; }

    /// <summary>
    /// The result is truncated, so 10 dp at density 2.75 gives 27 px.
    /// </summary>
    public static int GetPixelSize(int dp)
    {
        return (int)(dp * Density);
    }
}
