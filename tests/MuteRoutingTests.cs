/*
 * These tests check that MuteRouting.muteOff followed by muteOn leaves the default endpoint's mute
 * as it was found.
 */
using CoreAudioApi;
using Mute;
using Xunit;

namespace Tests
{
    public class MuteRoutingTests
    {
        /// <summary>
        /// Each call fetches the default render endpoint for the multimedia role.
        /// </summary>
        private static AudioEndpointVolume defaultEndpoint()
        {
            return new MMDeviceEnumerator().GetDefaultAudioEndpoint(EDataFlow.eRender, ERole.eMultimedia).AudioEndpointVolume;
        }

        [Fact]
        public void mutedEndpointIsUnmutedForPlayAndMutedAgain()
        {
            // Each test sets the starting mute state itself, so the result does not depend on the
            // order the tests run in.
            defaultEndpoint().Mute = true;
            MuteRouting.muteOff();
            Assert.False(defaultEndpoint().Mute);
            MuteRouting.muteOn();
            Assert.True(defaultEndpoint().Mute);
        }

        [Fact]
        public void endpointThatWasNotMutedStaysUnmuted()
        {
            defaultEndpoint().Mute = false;
            MuteRouting.muteOff();
            MuteRouting.muteOn();
            Assert.False(defaultEndpoint().Mute);
        }
    }
}
