/*
 * Builds the page's whole visual tree in code: a full-bleed background behind a five-row grid that
 * holds a top bar with a push counter, a board of 24 pop buttons, balance and win labels, and the
 * bet and round controls. Each button's Clicked event is wired to a handler of the class. The
 * named controls are kept in fields so those handlers can update them later.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp.Extended.UI.Controls;

namespace PirateTreasure.Views;

public partial class Game3Page : ContentPage
{
    /// <summary>
    /// Shared by the push counter and the win row, so both use the same gold text.
    /// </summary>
    private static readonly Color Gold = Color.FromArgb("#FDC300");

    // The named elements that InitializeComponent builds.
    private Image BackImg;
    private Grid MainGrid;
    private ImageButton Home, Settings, Restart, Minus, Plus, Go;
    private Label PushNumber, BalanceValue, WinValue, Bet;
    private ImageButton Pop1, Pop2, Pop3, Pop4, Pop5, Pop6, Pop7, Pop8, Pop9, Pop10, Pop11, Pop12, Pop13, Pop14, Pop15, Pop16, Pop17, Pop18, Pop19, Pop20, Pop21, Pop22, Pop23, Pop24;
    private Label Prize1, Prize2, Prize3, Prize4, Prize5, Prize6, Prize7, Prize8, Prize9, Prize10, Prize11, Prize12, Prize13, Prize14, Prize15, Prize16, Prize17, Prize18, Prize19, Prize20, Prize21, Prize22, Prize23, Prize24;
    private Border A1Сontainer, A2Сontainer, A3Сontainer, A4Сontainer, A5Сontainer, A6Сontainer, A7Сontainer, A8Сontainer, A9Сontainer, A10Сontainer, A11Сontainer, A12Сontainer, A13Сontainer, A14Сontainer, A15Сontainer, A16Сontainer, A17Сontainer, A18Сontainer, A19Сontainer, A20Сontainer, A21Сontainer, A22Сontainer, A23Сontainer, A24Сontainer;
    private SKLottieView Animation1, Animation2, Animation3, Animation4, Animation5, Animation6, Animation7, Animation8, Animation9, Animation10, Animation11, Animation12, Animation13, Animation14, Animation15, Animation16, Animation17, Animation18, Animation19, Animation20, Animation21, Animation22, Animation23, Animation24;

    /// <summary>
    /// The named fields stay null until this runs and assigns them. It also hides the Shell
    /// navigation bar and replaces Content with the new root grid.
    /// </summary>
    private void InitializeComponent()
    {
        Shell.SetNavBarIsVisible(this, false);

        var root = new Grid();

        BackImg = new Image { Source = "background.png", Aspect = Aspect.AspectFill };
        root.Children.Add(BackImg);

        MainGrid = new Grid();
        MainGrid.RowDefinitions.Add(new RowDefinition(new GridLength(80)));
        MainGrid.RowDefinitions.Add(new RowDefinition(new GridLength(500)));
        MainGrid.RowDefinitions.Add(new RowDefinition(GridLength.Star));
        MainGrid.RowDefinitions.Add(new RowDefinition(new GridLength(80)));
        MainGrid.RowDefinitions.Add(new RowDefinition(new GridLength(120)));

        // Top bar
        var topBar = new Grid();
        topBar.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(90)));
        topBar.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        topBar.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(90)));
        topBar.RowDefinitions.Add(new RowDefinition(new GridLength(90)));

        Home = new ImageButton
        {
            Source = "menu_home.png",
            HeightRequest = 80,
            VerticalOptions = LayoutOptions.Center
        };
        Home.Clicked += Home_Clicked;
        topBar.Children.Add(Home);

        var pushesStack = new VerticalStackLayout
        {
            Spacing = 0,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(pushesStack, 1);
        pushesStack.Children.Add(new Label
        {
            Text = "You have",
            TextColor = Colors.White,
            FontSize = 20,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.End
        });
        var pushesRow = new HorizontalStackLayout
        {
            Spacing = 5,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Start
        };
        PushNumber = new Label { TextColor = Gold, Text = "8", FontSize = 20 };
        pushesRow.Children.Add(PushNumber);
        pushesRow.Children.Add(new Label { TextColor = Gold, Text = " pushes", FontSize = 20 });
        pushesStack.Children.Add(pushesRow);
        topBar.Children.Add(pushesStack);

        Settings = new ImageButton
        {
            Source = "menu_settings.png",
            HeightRequest = 80,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(Settings, 2);
        Settings.Clicked += Settings_Clicked;
        topBar.Children.Add(Settings);

        MainGrid.Children.Add(topBar);

        // Board
        var boardGrid = new Grid { Padding = new Thickness(10) };
        Grid.SetRow(boardGrid, 1);
        boardGrid.Children.Add(new Image { Source = "board.png", VerticalOptions = LayoutOptions.Start });

        var popLayout = new AbsoluteLayout
        {
            HeightRequest = 400,
            VerticalOptions = LayoutOptions.Start
        };
        var popBackground = new Image
        {
            Source = "popit_background.png",
            HorizontalOptions = LayoutOptions.Center
        };
        AbsoluteLayout.SetLayoutBounds(popBackground, new Rect(50, -5, 300, 360));
        popLayout.Children.Add(popBackground);

        AddPop(popLayout, 87, 5, "popit_red.png", Pop1_Clicked, out Pop1, out Prize1, out A1Сontainer, out Animation1);
        AddPop(popLayout, 142, 5, "popit_red.png", Pop2_Clicked, out Pop2, out Prize2, out A2Сontainer, out Animation2);
        AddPop(popLayout, 198, 5, "popit_red.png", Pop3_Clicked, out Pop3, out Prize3, out A3Сontainer, out Animation3);
        AddPop(popLayout, 253, 5, "popit_red.png", Pop4_Clicked, out Pop4, out Prize4, out A4Сontainer, out Animation4);
        AbsoluteLayout.SetLayoutBounds(Animation4, new Rect(253, 5, 60, 60));
        AddPop(popLayout, 87, 62, "popit_orange.png", Pop5_Clicked, out Pop5, out Prize5, out A5Сontainer, out Animation5);
        AddPop(popLayout, 142, 62, "popit_orange.png", Pop6_Clicked, out Pop6, out Prize6, out A6Сontainer, out Animation6);
        AbsoluteLayout.SetLayoutBounds(Animation6, new Rect(142, 62, 60, 60));
        AddPop(popLayout, 198, 62, "popit_orange.png", Pop7_Clicked, out Pop7, out Prize7, out A7Сontainer, out Animation7);
        AddPop(popLayout, 253, 62, "popit_orange.png", Pop8_Clicked, out Pop8, out Prize8, out A8Сontainer, out Animation8);
        AddPop(popLayout, 87, 118, "popit_yellow.png", Pop9_Clicked, out Pop9, out Prize9, out A9Сontainer, out Animation9);
        AddPop(popLayout, 142, 118, "popit_yellow.png", Pop10_Clicked, out Pop10, out Prize10, out A10Сontainer, out Animation10);
        AddPop(popLayout, 198, 118, "popit_yellow.png", Pop11_Clicked, out Pop11, out Prize11, out A11Сontainer, out Animation11);
        AddPop(popLayout, 253, 118, "popit_yellow.png", Pop12_Clicked, out Pop12, out Prize12, out A12Сontainer, out Animation12);
        AddPop(popLayout, 87, 174, "popit_green.png", Pop13_Clicked, out Pop13, out Prize13, out A13Сontainer, out Animation13);
        AddPop(popLayout, 142, 174, "popit_green.png", Pop14_Clicked, out Pop14, out Prize14, out A14Сontainer, out Animation14);
        AddPop(popLayout, 198, 174, "popit_green.png", Pop15_Clicked, out Pop15, out Prize15, out A15Сontainer, out Animation15);
        AddPop(popLayout, 253, 174, "popit_green.png", Pop16_Clicked, out Pop16, out Prize16, out A16Сontainer, out Animation16);
        AddPop(popLayout, 87, 229, "popit_blue.png", Pop17_Clicked, out Pop17, out Prize17, out A17Сontainer, out Animation17);
        AddPop(popLayout, 142, 229, "popit_blue.png", Pop18_Clicked, out Pop18, out Prize18, out A18Сontainer, out Animation18);
        AddPop(popLayout, 198, 229, "popit_blue.png", Pop19_Clicked, out Pop19, out Prize19, out A19Сontainer, out Animation19);
        AddPop(popLayout, 253, 229, "popit_blue.png", Pop20_Clicked, out Pop20, out Prize20, out A20Сontainer, out Animation20);
        AddPop(popLayout, 87, 284, "popit_purple.png", Pop21_Clicked, out Pop21, out Prize21, out A21Сontainer, out Animation21);
        AddPop(popLayout, 142, 284, "popit_purple.png", Pop22_Clicked, out Pop22, out Prize22, out A22Сontainer, out Animation22);
        AddPop(popLayout, 198, 284, "popit_purple.png", Pop23_Clicked, out Pop23, out Prize23, out A23Сontainer, out Animation23);
        AddPop(popLayout, 253, 284, "popit_purple.png", Pop24_Clicked, out Pop24, out Prize24, out A24Сontainer, out Animation24);

        boardGrid.Children.Add(popLayout);
        MainGrid.Children.Add(boardGrid);

        // Balance and win
        var scoreGrid = new Grid();
        Grid.SetRow(scoreGrid, 3);
        scoreGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(150)));
        scoreGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        scoreGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(150)));

        var balanceStack = new HorizontalStackLayout
        {
            Spacing = 20,
            Margin = new Thickness(20, 0, 0, 10),
            VerticalOptions = LayoutOptions.End
        };
        balanceStack.Children.Add(new Label { Text = "Balance", TextColor = Colors.White, FontSize = 20 });
        BalanceValue = new Label { TextColor = Colors.White, FontSize = 20 };
        balanceStack.Children.Add(BalanceValue);
        scoreGrid.Children.Add(balanceStack);

        var winStack = new HorizontalStackLayout
        {
            Spacing = 20,
            Margin = new Thickness(0, 0, 20, 10),
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.End
        };
        Grid.SetColumn(winStack, 2);
        winStack.Children.Add(new Label { Text = "WIN", TextColor = Gold, FontSize = 20 });
        WinValue = new Label { TextColor = Gold, FontSize = 20 };
        winStack.Children.Add(WinValue);
        scoreGrid.Children.Add(winStack);

        MainGrid.Children.Add(scoreGrid);

        // Bottom controls
        var bottomGrid = new Grid();
        Grid.SetRow(bottomGrid, 4);
        bottomGrid.Children.Add(new Image
        {
            Source = "bottom_plank.png",
            Aspect = Aspect.AspectFill,
            VerticalOptions = LayoutOptions.End
        });

        var controlsGrid = new Grid();
        controlsGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(120)));
        controlsGrid.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        controlsGrid.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(120)));
        controlsGrid.RowDefinitions.Add(new RowDefinition(new GridLength(120)));

        Restart = new ImageButton
        {
            HeightRequest = 70,
            Source = "restart_round.png",
            Margin = new Thickness(10)
        };
        Restart.Clicked += Restart_Clicked;
        controlsGrid.Children.Add(Restart);

        var betGrid = new Grid
        {
            HeightRequest = 60,
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(betGrid, 1);
        betGrid.Children.Add(new Image { Source = "betback.png" });

        var betControls = new Grid();
        betControls.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(50)));
        betControls.ColumnDefinitions.Add(new ColumnDefinition(GridLength.Star));
        betControls.ColumnDefinitions.Add(new ColumnDefinition(new GridLength(50)));
        betControls.RowDefinitions.Add(new RowDefinition(new GridLength(60)));

        Minus = new ImageButton
        {
            HeightRequest = 35,
            Source = "minus.png",
            Margin = new Thickness(10, 0, 0, 0)
        };
        Minus.Clicked += Minus_Clicked;
        betControls.Children.Add(Minus);

        Bet = new Label
        {
            Text = "100",
            TextColor = Colors.White,
            FontSize = 20,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        Grid.SetColumn(Bet, 1);
        betControls.Children.Add(Bet);

        Plus = new ImageButton
        {
            HeightRequest = 35,
            Source = "plus.png",
            Margin = new Thickness(0, 0, 10, 0)
        };
        Grid.SetColumn(Plus, 2);
        Plus.Clicked += Plus_Clicked;
        betControls.Children.Add(Plus);

        betGrid.Children.Add(betControls);
        controlsGrid.Children.Add(betGrid);

        Go = new ImageButton
        {
            HeightRequest = 90,
            Source = "play_round.png",
            Margin = new Thickness(10, 10, 20, 10)
        };
        Grid.SetColumn(Go, 2);
        Go.Clicked += Go_Clicked;
        controlsGrid.Children.Add(Go);

        bottomGrid.Children.Add(controlsGrid);
        MainGrid.Children.Add(bottomGrid);

        root.Children.Add(MainGrid);
        Content = root;
    }

    /// <summary>
    /// Creates one board cell: a button, a hidden prize label, and a hidden animation wrapped in a
    /// Border, added in that order so the container is added last.
    /// </summary>
    private static void AddPop(AbsoluteLayout layout, double x, double y, string source, EventHandler clicked,
        out ImageButton pop, out Label prize, out Border container, out SKLottieView animation)
    {
        // All three controls share this 60x60 rect. For Pop1 at (87, 5) it spans x 87–147 and y
        // 5–65.
        var bounds = new Rect(x, y, 60, 60);

        pop = new ImageButton { Source = source };
        AbsoluteLayout.SetLayoutBounds(pop, bounds);
        pop.Clicked += clicked;
        layout.Children.Add(pop);

        prize = new Label
        {
            IsVisible = false,
            TextColor = Colors.White,
            FontSize = 18,
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        AbsoluteLayout.SetLayoutBounds(prize, bounds);
        layout.Children.Add(prize);

        // Starts hidden and not playing. RepeatCount 0 means the pop file plays once without
        // repeating.
        animation = new SKLottieView
        {
            IsVisible = false,
            IsAnimationEnabled = false,
            Source = new SKFileLottieImageSource { File = "pop.json" },
            RepeatCount = 0
        };

        container = new Border
        {
            StrokeThickness = 0,
            Content = animation
        };
        AbsoluteLayout.SetLayoutBounds(container, bounds);
        layout.Children.Add(container);
    }
}
