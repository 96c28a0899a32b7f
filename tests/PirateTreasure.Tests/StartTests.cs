using System.Net;
using System.Net.Sockets;
using Microsoft.Maui.Controls;
using Phone;
using PirateTreasure.PartialMethods;
using PirateTreasure.ViewModels;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class StartTests
{
    [Fact]
    public void Start_RefusesTheLicence_ShowsTheBannerLoading_AndReadsTheDisplay()
    {
        // A service that takes the request and never answers keeps the banner loading.
        using var silent = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to build
        // the banner address.
        silent.Start();
        var mark = Mark;
        Start($"http://127.0.0.1:{((IPEndPoint)silent.LocalEndpoint).Port}/welcomeScreen");

        // Checked straight after Start, with no wait, while the banner is still loading.
        Assert.Equal("BannerPage", Shown);
        Assert.Contains("animation loading.json playing", PhoneApp.Show());
        Assert.Contains("licence: key refused, the app runs unlicensed", EventsSince(mark));
        // 1080 and 2400 pixels over a density of 2.75 give 392.7 and 872.7, kept as 392 and 872;
        // 10 dp times 2.75 gives 27.5, kept as 27.
        Assert.Equal(392, Screen.WidthDP);
        Assert.Equal(872, Screen.HeightDP);
        Assert.Equal(27, Screen.GetPixelSize(10));
    }

    [Fact]
    public void Background_FollowsTheStoredNumber_AndFallsBackToTheFirst()
    {
        Start(NoService, ("BackgroundNumber", 3));
        Assert.Equal("background3.png", NavigationVM.Background);
        // 7 has no matching background, so the plain first background is used.
        Start(NoService, ("BackgroundNumber", 7));
        Assert.Equal("background.png", NavigationVM.Background);
    }

    [Fact]
    public void MainActivity_KeepsTheScreenOn_AndHidesTheBarsFromApiLevel30()
    {
        var mark = Mark;
        Start();
        Assert.Contains("window flags: KeepScreenOn", EventsSince(mark));
        Assert.Contains("system bars hidden", EventsSince(mark));

        mark = Mark;
        // Below API level 30 the screen is still kept on, but the bars stay shown.
        Handset.ApiLevel = 29;
        Restart();
        Assert.Contains("window flags: KeepScreenOn", EventsSince(mark));
        Assert.DoesNotContain("system bars hidden", EventsSince(mark));
    }

    [Fact]
    public void AnExceptionThatEscapesTheApp_IsLoggedAsError_AndEndsTheApp()
    {
        StartAtMenu();
        var mark = Mark;
        // The throw runs from the UI thread queue, outside any app handler, so it escapes the app.
        Handset.UiThread.Enqueue(() => throw new InvalidOperationException("broken tap"));
        WaitUntil(() => Handset.Crash != null);
        Assert.Contains(EventsSince(mark), e => e.StartsWith("log D/ERROR: System.InvalidOperationException: broken tap"));
    }

    [Fact]
    public void WithNoBannerService_TheBannerGoesToPrivacy_ThenToTheMenuOncePrivacyIsAccepted()
    {
        // With no banner service and no stored privacy choice, the banner moves on to the privacy
        // page.
        Start();
        WaitFor("PrivacyPage");
        Start(NoService, ("PrivacyWaits", false));
        WaitFor("MenuPage");
    }

    [Fact]
    public void Privacy_OpensThePolicy_AndAcceptIsKeptAfterARestart()
    {
        Start();
        WaitFor("PrivacyPage");
        var mark = Mark;
        PhoneApp.Tap("PrivacyUrl");
        Assert.Contains("browser opens https://privacy.example/", EventsSince(mark));

        // Accept stores PrivacyWaits as false, so the restart below skips privacy.
        PhoneApp.Tap("Accept");
        WaitFor("MenuPage");
        Assert.False(Stored("PrivacyWaits", true));

        Restart();
        WaitFor("MenuPage");
    }
}
