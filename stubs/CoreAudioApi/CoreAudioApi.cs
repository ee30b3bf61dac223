// Stand-in for the CoreAudioApi library (the Windows Core Audio endpoint, a device).
// It holds the mute state of one default render endpoint in memory, unmuted at start, so that
// Mute.MuteRouting runs where there is no Core Audio. It makes and silences no sound.
namespace CoreAudioApi
{
    public enum EDataFlow
    {
        eRender
    }

    public enum ERole
    {
        eMultimedia
    }

    public class MMDeviceEnumerator
    {
        // Every enumerator hands out the same default endpoint, as the system has only one.
        private static readonly MMDevice defaultEndpoint = new MMDevice();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            return defaultEndpoint;
        }
    }

    public class MMDevice
    {
        private readonly AudioEndpointVolume volume = new AudioEndpointVolume();

        public AudioEndpointVolume AudioEndpointVolume
        {
            get { return volume; }
        }
    }

    public class AudioEndpointVolume
    {
        public bool Mute { get; set; }
    }
}
