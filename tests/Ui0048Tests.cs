using Dashboard.HModeDll;
using Dashboard.TouchscreenManager;
using Ui0048;
using Xunit;

namespace Lorvolin.Tests
{
    public class Ui0048Tests
    {
        [Theory]
        [InlineData(3u, 1u, true)]
        [InlineData(1u, 3u, false)]
        [InlineData(5u, 0u, true)]
        public void IsFlagedNeedsEveryTargetBit(uint value, uint target, bool expected)
        {
            Assert.Equal(expected, value.IsFlaged(target));
        }

        [Theory]
        [InlineData(6u, true)]
        [InlineData(2u, false)]
        [InlineData(0u, false)]
        public void InputIsSupportNeedsAnySharedBit(uint mode, bool expected)
        {
            var vm = new InputViewModel { supportMode = 5u };
            Assert.Equal(expected, vm.IsSupport(mode));
        }

        [Fact]
        public void TouchModeSupportBitIsOneShiftedByItsMode()
        {
            var pairs = new[]
            {
                (TouchModes.Touch, TouchModeSupportBit.Touch, HModeDllWrapper.SUPPORT_MODE_TOUCH),
                (TouchModes.Pen, TouchModeSupportBit.Pen, HModeDllWrapper.SUPPORT_MODE_PEN),
                (TouchModes.PenTouch, TouchModeSupportBit.PenTouch, HModeDllWrapper.SUPPORT_MODE_PENTOUCH),
                (TouchModes.Glove, TouchModeSupportBit.Glove, HModeDllWrapper.SUPPORT_MODE_GLOVE),
                (TouchModes.Water, TouchModeSupportBit.Water, HModeDllWrapper.SUPPORT_MODE_WATER),
                (TouchModes.Auto, TouchModeSupportBit.Auto, 1u << (int)TouchModes.Auto),
            };
            uint all = 0;
            foreach (var (mode, bit, dllBit) in pairs)
            {
                Assert.Equal(1u << (int)mode, bit);
                Assert.Equal(dllBit, bit);
                all |= bit;
            }
            Assert.Equal(0x7Eu, all);
        }

        [Theory]
        [InlineData(1u, true)]
        [InlineData(TSMgrLibDef.TSMGRLIB_NOTSUPPORTED, false)]
        public void TSMgrLibStatusFailsOnTheHighBit(uint code, bool succeeded)
        {
            Assert.Equal(succeeded, TSMgrLibDef.Succeeded(code));
            Assert.Equal(!succeeded, TSMgrLibDef.Failed(code));
        }
    }
}
