/*
 * Loads a welcome banner by asking a JSON service for an image link and an optional action link,
 * then downloading that image and exposing it as an ImageSource. Get returns whether it finished,
 * and raises Done so listeners can react. Each failure path raises Done and returns false.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PirateTreasure.PartialMethods;

namespace PirateTreasure.Models;

public static class Banner
{
    static Stream ImgStream { get; set; }
    static byte[] ImgBytes { get; set; }
    public static ImageSource ImgSource { get; set; }
    public static string ImgUrl { get; set; }
    public static string ActionUrl { get; set; }
    // The setting BANNER_SERVICE_URL points the banner at another service; unset, this one is asked.
    static string RestBase => Environment.GetEnvironmentVariable("BANNER_SERVICE_URL") ?? "https://banner-service.example/welcomeScreen";

    public static event EventHandler Done;

    /// <summary>
    /// Values from an earlier call stay in the properties when a later call fails before
    /// overwriting them.
    /// </summary>
    public static async Task<bool> Get()
    {
        try {
            // Pooled connections last at most ten seconds, and each request times out after ten
            // seconds, so a slow service ends in the catch below.
            using var socketHandler = new SocketsHttpHandler {
                PooledConnectionIdleTimeout = TimeSpan.FromSeconds(10),
                PooledConnectionLifetime = TimeSpan.FromSeconds(10)
            };
            var client = new HttpClient(socketHandler);
            client.Timeout = TimeSpan.FromSeconds(10);

            var result = await client.GetAsync(RestBase);
            if (!result.IsSuccessStatusCode) {
                Done?.Invoke(null, EventArgs.Empty);
                return false;
            }

            var json = JsonConvert.DeserializeObject<JObject>(await result.Content.ReadAsStringAsync());

            // ActionUrl keeps its earlier value when the reply lacks welcomeParam.
            if (json.ContainsKey("welcomeParam"))
                ActionUrl = json["welcomeParam"].Value<string>();
            // A missing or null thumb ends with false, either in the check below or in the catch.
            ImgUrl = json["thumb"].Value<string>();

            if (String.IsNullOrEmpty(ImgUrl)) {
                Done?.Invoke(null, EventArgs.Empty);
                return false;
            }

            result = await client.GetAsync(ImgUrl);
            // Only status 200 counts here, so other success codes such as 204 go to the else
            // branch and return false.
            if (result.StatusCode == HttpStatusCode.OK) {
                ImgBytes = await result.Content.ReadAsByteArrayAsync();
                if (ImgBytes != null) {
                    ImgStream = new MemoryStream(ImgBytes);
                    // Each load gets its own stream over the bytes, as a load reads its stream to
                    // the end and disposes it.
                    ImgSource = ImageSource.FromStream(() => new MemoryStream(ImgBytes));
                    Done?.Invoke(null, EventArgs.Empty);
                }
            }
            else {
                Done?.Invoke(null, EventArgs.Empty);
                return false;
            }
        }
        catch (Exception) {
            // Timeouts, network errors and unreadable JSON all end here.
            Done?.Invoke(null, EventArgs.Empty);
            return false;
        }
        return true;
    }
}
