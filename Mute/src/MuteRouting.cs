/*
 * Temporarily unmutes system audio and later restores the mute. muteOff clears the mute through
 * MultimediaAPI on XP, or on the default multimedia playback endpoint otherwise, and sets a shared
 * flag only if audio was muted. muteOn mutes again only while that flag is set, then clears it, so
 * a second call changes nothing.
 */
using System;
using CoreAudioApi;


namespace Mute
{
    public static class MuteRouting
    {
        private static MMDevice device;

        public static void muteOff()
        {
            if (Util.osVersion.getOsVersion().Equals("XP"))
            {
                if (MultimediaAPI.MuteApi.getMute())
                {
                    MultimediaAPI.MuteApi.setMute(false);
                    muteOffed = true;
                }
            }
            else
            {
                MMDeviceEnumerator deviceEnumerator = new MMDeviceEnumerator();
                // Kept in the field so muteOn can reach this endpoint later.
                device = deviceEnumerator.GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia);

                // Audio that is already unmuted leaves the flag false, so muteOn will not mute it
                // afterwards.
                if (device.AudioEndpointVolume.Mute == true)
                {
                    device.AudioEndpointVolume.Mute = false;
                    muteOffed = true;
                }
            }
        }

        //mute를 다시 해야하는지 알아보는 변수 
        private static Boolean muteOffed = false;

        public static void muteOn()
        {
            if (muteOffed)
            {
                if (Util.osVersion.getOsVersion().Equals("XP"))
                {
                    MultimediaAPI.MuteApi.setMute(true);
                }
                else
                {
                    // Mutes the device that muteOff unmuted, even if another one is the default now.
                    device.AudioEndpointVolume.Mute = true;
                    muteOffed = false;
                }

                muteOffed = false;
                
            }
        }
    }
}
