/*
 * Checks the bit tests behind flag helpers. IsFlaged needs every target bit, IsSupport needs any
 * shared bit, and TSMgrLibDef's Succeeded and Failed disagree for each code tried.
 */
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
        public void IsFlagedNeedsEveryTargetBit(uint value, uint target, bool expected)
        {
            // 3 is binary 11 and holds target bit 1, while 1 lacks bit 2 of target 3.
            Assert.Equal(expected, value.IsFlaged(target));
        }

        [Theory]
        [InlineData(6u, true)]
        [InlineData(2u, false)]
        public void InputIsSupportNeedsAnySharedBit(uint mode, bool expected)
        {
            // supportMode 5 is binary 101. Mode 6 (110) shares 100, while mode 2 (010) shares
            // nothing.
            var vm = new InputViewModel { supportMode = 5u };
            Assert.Equal(expected, vm.IsSupport(mode));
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
