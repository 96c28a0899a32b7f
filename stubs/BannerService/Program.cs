// Starts the banner service stand-in: BannerService [--port N] [--welcome-param URL]
using BannerService;

var port = 5080;
string welcomeParam = null;
for (var i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port")
        port = int.Parse(args[i + 1]);
    else if (args[i] == "--welcome-param")
        welcomeParam = args[i + 1];
}
using var server = new BannerServer(port, welcomeParam);
Console.WriteLine($"banner service at {server.WelcomeScreen}; start the phone with BANNER_SERVICE_URL={server.WelcomeScreen}");
Console.WriteLine("press Ctrl+C to stop");
await Task.Delay(Timeout.Infinite);
