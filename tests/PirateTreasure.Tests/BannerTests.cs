/*
 * Checks the welcome banner against a live local service. Each test asks FreePort for an unused
 * loopback port, serves the banner there through BannerServer or its own HttpListener, and starts
 * the app at that address. WaitForTheBanner then polls until the BannerImage view is visible. When
 * the service fails or answers with nothing usable, the app is expected to go on to the privacy
 * page on a first run.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using BannerService;
using Microsoft.Maui.Controls;
using Phone;
using Xunit;
using static PirateTreasure.Tests.Phone;

namespace PirateTreasure.Tests;

public class BannerTests
{
    /// <summary>
    /// Binding port 0 lets the system pick an unused port, and the using block stops the listener,
    /// which frees that port for the server the test starts on it.
    /// </summary>
    static int FreePort()
    {
        using var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        return ((IPEndPoint)probe.LocalEndpoint).Port;
    }

    static void WaitForTheBanner() => WaitUntil(() => PhoneApp.Find<VisualElement>("BannerImage").IsVisible);

    [Fact]
    public void TheBannerImage_ReplacesTheLoadingView()
    {
        using var service = new BannerServer(FreePort(), null);
        Start(service.WelcomeScreen);
        WaitForTheBanner();
        var image = Assert.IsType<StreamImageSource>(PhoneApp.Find<ImageButton>("BannerImage").Source);
        // The image may be loaded again, as when its view is drawn anew; each load reads and
        // disposes its stream, and each gets the whole image.
        long Load()
        {
            using var stream = image.Stream(CancellationToken.None).Result;
            using var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            return bytes.Length;
        }
        var first = Load();
        Assert.True(first > 0);
        Assert.Equal(first, Load());
        Assert.False(PhoneApp.Find<VisualElement>("StartGrid").IsVisible);
        Assert.False(PhoneApp.Find<VisualElement>("BackgroundImage").IsVisible);
    }

    [Fact]
    public void TappingTheBanner_OpensItsAddress_OrGoesOnWhenItHasNone()
    {
        using (var service = new BannerServer(FreePort(), "https://welcome.example/offer"))
        {
            Start(service.WelcomeScreen);
            WaitForTheBanner();
            // The mark is taken just before the tap, so the check looks only at the events that
            // follow it.
            var mark = Mark;
            PhoneApp.Tap("BannerImage");
            Assert.Contains("browser opens https://welcome.example/offer", EventsSince(mark));
            Assert.Equal("BannerPage", Shown);
        }
        using (var service = new BannerServer(FreePort(), null))
        {
            // With PrivacyWaits false, a tap on a banner with no address is expected to lead to
            // the menu rather than the privacy page.
            Start(service.WelcomeScreen, ("PrivacyWaits", false));
            WaitForTheBanner();
            PhoneApp.Tap("BannerImage");
            WaitFor("MenuPage");
        }
    }

    [Fact]
    public void Go_LeadsPastTheBanner_ToPrivacyOnAFirstRun_ElseToTheMenu()
    {
        using var service = new BannerServer(FreePort(), "https://welcome.example/offer");
        Start(service.WelcomeScreen);
        WaitForTheBanner();
        PhoneApp.Tap("Go");
        WaitFor("PrivacyPage");
        PhoneApp.Tap("Accept");
        WaitFor("MenuPage");
        Restart(service.WelcomeScreen);
        WaitForTheBanner();
        PhoneApp.Tap("Go");
        WaitFor("MenuPage");
    }

    /// <summary>
    /// The three cases are a 500 status, a 200 answer whose JSON has no thumb, and a thumb that
    /// points back at this server, where the image path gets a 404 with an empty body.
    /// </summary>
    [Theory]
    [InlineData(500, "{\"thumb\":\"http://127.0.0.1:9/x.png\"}")]
    [InlineData(200, "{\"welcomeParam\":\"https://welcome.example/\"}")]
    [InlineData(200, "{\"thumb\":\"ROOTmissing.png\"}")]
    public void AServiceError_AnAnswerWithoutThumb_OrAMissingImage_LeadsOnAsWithNoService(int status, string body)
    {
        using var listener = new HttpListener();
        var root = $"http://127.0.0.1:{FreePort()}/";
        listener.Prefixes.Add(root);
        listener.Start();
        _ = Task.Run(async () =>
        {
            // The banner's address answers as given; any other, such as the image's, is not found.
            while (true)
            {
                var context = await listener.GetContextAsync();
                var asked = context.Request.Url!.AbsolutePath == "/welcomeScreen";
                context.Response.StatusCode = asked ? status : 404;
                await context.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(asked ? body.Replace("ROOT", root) : ""));
                context.Response.Close();
            }
        });
        Start(root + "welcomeScreen");
        WaitFor("PrivacyPage");
    }
}
