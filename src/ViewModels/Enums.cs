/*
 * Declares the enums the view models use for navigation, menus, prizes, wheel values, cell states
 * and game outcomes.
 */
namespace PirateTreasure.ViewModels;

public enum Navigation
{
    Game1,
    Game2,
    Game3,
    Game4
}

public enum MenuState
{
    Game1,
    Game2,
    Game3,
    Game4
}

public enum Prize
{
    Zero,
    Fifty,
    OneHundred,
    Double,
    Triple
}

public enum WheelValue
{
    Zero,
    OneHundred,
    ThreeHundred,
    FourHundred,
    FiveHundred,
    SixHundred,
    SevenHundred,
    EightHundred
}

public enum State
{
    None,
    Blue,
    Yellow
}

/// <summary>
/// The outcome is a draw or one of eight winning lines on a three-by-three grid: three rows, three
/// columns and two diagonals.
/// </summary>
public enum GameResult
{
    Draw,
    Horizontal1,
    Horizontal2,
    Horizontal3,
    Vertical1,
    Vertical2,
    Vertical3,
    DiagonalTopLeft,
    DiaginalTopRight
}
