/*
 * Checks the Comfortalk and Cst gateways in two states: the shared singletons, which the static
 * constructor creates once, and private instances that CreateWithoutSdk builds in an empty working
 * directory. With the SDK loaded, the tests read capabilities, round-trip settings, and observe
 * events or static SDK state. Without it, HasError is true and each query and setter tried returns
 * false.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface;
using Lorvolin.Cst.CstGatewaySdk_Interface;
using Xunit;
using CameraSettingType = Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.CameraSettingType;
using CstFunction = Lorvolin.Cst.CstGatewaySdk_Interface.Function;
using Function = Lorvolin.Comfortalk.ComfortalkGatewaySdk_Interface.Function;

namespace Lorvolin.Tests
{
    // The gateways load their SDK from Lorvolin/<Name>/ under the working directory (Mono): the test output folder
    // holds the stand-ins there; an empty folder holds none. The singletons load first, from the output folder.
    public class GatewayTests
    {
        static GatewayTests()
        {
            // The working directory is set before either GetInstance call. A static constructor
            // runs once, before any test of this class, so the singletons never see a temporary
            // folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            ComfortalkGateway.GetInstance();
            CstGateway.GetInstance();
        }

        /// <summary>
        /// Builds a separate gateway through its non-public parameterless constructor, bypassing
        /// GetInstance; the true argument is what lets Activator use a non-public constructor. The
        /// working directory is a freshly created random temp folder during construction. The
        /// finally block restores the previous directory even if the constructor throws, so later
        /// tests run in the original folder.
        /// </summary>
        private static T CreateWithoutSdk<T>()
        {
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            try
            {
                return (T)Activator.CreateInstance(typeof(T), true);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public async Task ComfortalkGateway_OnSdk()
        {
            IComfortalkGateway gateway = ComfortalkGateway.GetInstance();
            Assert.False(gateway.HasError());
            Assert.True(await gateway.GetCapabilityAsync(Function.InternalCameraFaceFraming));
            // An arbitrary value cast to Function reports no capability rather than throwing.
            Assert.False(await gateway.GetCapabilityAsync((Function)99));

            Assert.True(await gateway.SetCameraFaceFramingAsync(CameraSettingType.Enable));
            Assert.Equal(CameraSettingType.Enable, await gateway.GetCameraFaceFramingAsync());
            // Noise cancelling for the ASR direction is refused even with the SDK loaded.
            Assert.False(await gateway.SetNoiseCancelAsync(MicDirection.ASR, MicNoiseCancel.Enable));

            // Single throws unless exactly one loaded assembly has this name. EarphoneJackPlugged
            // is static, hence the null target passed to SetValue.
            var jack = AppDomain.CurrentDomain.GetAssemblies().Single(a => a.GetName().Name == "ComfortalkGatewaySdk")
                .GetType("Lorvolin.Comfortalk.ComfortalkGateway.COMFORTABLE.SdkV1_1").GetProperty("EarphoneJackPlugged");
            jack.SetValue(null, true);
            // While the jack reads as plugged, the equalizer reports Disable; unplugged, it
            // reports Standard. The last SetValue leaves the shared SDK property false for later
            // tests.
            Assert.Equal(SpeakerPreset.Disable, await gateway.GetSpeakerEqualizerAsync());
            Assert.True(gateway.GetIsEarphoneJackPlugged());
            jack.SetValue(null, false);
            Assert.Equal(SpeakerPreset.Standard, await gateway.GetSpeakerEqualizerAsync());
            Assert.False(gateway.GetIsEarphoneJackPlugged());
        }

        [Fact]
        public async Task ComfortalkGateway_WithoutSdk()
        {
            IComfortalkGateway gateway = CreateWithoutSdk<ComfortalkGateway>();
            Assert.True(gateway.HasError());
            Assert.False(await gateway.GetCapabilityAsync(Function.InternalMicEffect));
            Assert.False(await gateway.SetEffectAsync(MicDirection.Uni));
        }

        [Fact]
        public async Task CstGateway_OnSdk()
        {
            CstGateway gateway = CstGateway.GetInstance();
            Assert.False(gateway.HasError());
            Assert.True(await gateway.GetCapabilityAsync(CstFunction.Laps));
            Assert.False(await gateway.GetCapabilityAsync((CstFunction)99));

            // The callback keeps only the last event. NotNull shows that at least one event
            // arrived by the time the awaited get returned.
            Event received = null;
            await gateway.RegisterCallbackAsync(e => received = e);
            Assert.True(await gateway.SetLookAwayPowerSavingAsync(LookAwayPowerSavingSetting.On));
            Assert.Equal(LookAwayPowerSavingSetting.On, await gateway.GetLookAwayPowerSavingAsync());
            Assert.NotNull(received);
        }

        [Fact]
        public async Task CstGateway_WithoutSdk()
        {
            CstGateway gateway = CreateWithoutSdk<CstGateway>();
            Assert.True(gateway.HasError());
            Assert.False(await gateway.GetCapabilityAsync(CstFunction.Wal));
            Assert.False(await gateway.SetWalkAwayLockAsync(WalkAwayLockSetting.On));
        }
    }
}
