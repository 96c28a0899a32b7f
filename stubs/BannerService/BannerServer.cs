// Stand-in for the welcome-banner web service: on loopback, /welcomeScreen answers with the JSON
// that Models/Banner.cs reads ("thumb", the banner image's address, and "welcomeParam" when one
// was given), and /banner.png serves that image.
using System.Net;
using System.Text.Json;

namespace BannerService;

public sealed class BannerServer : IDisposable
{
    readonly HttpListener listener = new();
    readonly string welcomeParam;

    public BannerServer(int port, string welcomeParam)
    {
        this.welcomeParam = welcomeParam;
        Root = $"http://127.0.0.1:{port}/";
        listener.Prefixes.Add(Root);
        listener.Start();
        _ = Serve();
    }

    public string Root { get; }

    /// <summary>The address that the app's banner setting (BANNER_SERVICE_URL) points at.</summary>
    public string WelcomeScreen => Root + "welcomeScreen";

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception e) when (e is HttpListenerException or ObjectDisposedException) { return; }
            var response = context.Response;
            byte[] body;
            switch (context.Request.Url!.AbsolutePath)
            {
                case "/welcomeScreen":
                    var answer = new Dictionary<string, string> { ["thumb"] = Root + "banner.png" };
                    if (welcomeParam != null)
                        answer["welcomeParam"] = welcomeParam;
                    body = JsonSerializer.SerializeToUtf8Bytes(answer);
                    response.ContentType = "application/json";
                    break;
                case "/banner.png":
                    body = await File.ReadAllBytesAsync(Path.Combine(AppContext.BaseDirectory, "banner.png"));
                    response.ContentType = "image/png";
                    break;
                default:
                    body = [];
                    response.StatusCode = 404;
                    break;
            }
            await response.OutputStream.WriteAsync(body);
            response.Close();
        }
    }

    public void Dispose() => listener.Close();
}
