// Stand-in for Plugin.Maui.Audio: a player for a sound file stands for the phone's speaker and
// reports to the phone stand-in which file plays or stops; disposing it closes its stream.
using Phone;

namespace Plugin.Maui.Audio;

public interface IAudioPlayer : IDisposable
{
    void Play();
    void Stop();
}

public class AudioManager
{
    public static AudioManager Current { get; } = new AudioManager();

    public IAudioPlayer CreatePlayer(Stream audioStream) => new SpeakerPlayer(audioStream);

    sealed class SpeakerPlayer(Stream audioStream) : IAudioPlayer
    {
        readonly string sound = Path.GetFileName((audioStream as FileStream)?.Name) ?? "a sound stream";
        bool IsPlaying;

        public void Play()
        {
            IsPlaying = true;
            Handset.Report($"sound plays {sound}");
        }

        public void Stop()
        {
            if (!IsPlaying)
                return;
            IsPlaying = false;
            Handset.Report($"sound stops {sound}");
        }

        public void Dispose()
        {
            Stop();
            audioStream.Dispose();
        }
    }
}
