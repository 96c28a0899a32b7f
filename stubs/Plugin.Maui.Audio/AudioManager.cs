// Stand-in for Plugin.Maui.Audio: a player for a sound file stands for the phone's speaker and
// reports to the phone stand-in which file plays or stops.
using Phone;

namespace Plugin.Maui.Audio;

public interface IAudioPlayer
{
    void Play();
    void Stop();
}

public class AudioManager
{
    public static AudioManager Current { get; } = new AudioManager();

    public IAudioPlayer CreatePlayer(Stream audioStream) =>
        new SpeakerPlayer(Path.GetFileName((audioStream as FileStream)?.Name) ?? "a sound stream");

    sealed class SpeakerPlayer(string sound) : IAudioPlayer
    {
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
    }
}
