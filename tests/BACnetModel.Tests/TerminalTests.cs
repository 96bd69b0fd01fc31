/*
 * Inserts I/O terminal clamps into a configured device and checks that their binary-input objects
 * get hardware identifiers that follow clamp position order. It also checks that moving or
 * removing a clamp renumbers the positions and identifiers. Clamp sets the article number,
 * position and DI channel count. HardwareIds collects the instance part of each object's hardware
 * identifier and sorts it, so the assertions do not depend on enumeration order.
 */
using System.Collections.Generic;
using BACnetModel;
using Xunit;

namespace BACnetModel.Tests
{
    public class TerminalTests
    {
        private static CIO_Clamp Clamp(string article, uint pos, uint di)
        {
            CIO_Clamp c = new CIO_Clamp();
            c.ArticleNumber = article;
            c.ClampPosition = pos;
            c.NumberDIChannel = di;
            return c;
        }

        private static List<uint> HardwareIds(CIO_Clamp clamp)
        {
            List<uint> ids = new List<uint>();
            foreach (CBacObj o in clamp)
                ids.Add(CObjIdentifierBacVal.UintToInst(o.HardwareIdentifier));
            ids.Sort();
            return ids;
        }

        [Fact]
        public void TerminalsGetObjectsAndKeepHardwareIdsInPositionOrderWhenMoved()
        {
            CConfigBacDev dev = new CConfigBacDev(1, "Dev");
            CIO_Clamp a = Clamp("750-430", 0, 4);
            CIO_Clamp b = Clamp("750-400", 1, 2);
            Assert.True(dev.Insert(a, true));
            Assert.True(dev.Insert(b, true));

            // Clamp a sits at position 0 with 4 channels and takes ids 0 to 3. Clamp b at position
            // 1 with 2 channels continues at 4 to 5, so the device holds 4 + 2 = 6 binary inputs.
            Assert.Equal(new List<uint> { 0, 1, 2, 3 }, HardwareIds(a));
            Assert.Equal(new List<uint> { 4, 5 }, HardwareIds(b));
            int inputs = 0;
            foreach (CBacObj o in dev)
                if (o.Type == E_OBJS.BINARY_INPUT) inputs++;
            Assert.Equal(6, inputs);

            // Moving the clamp at position 1 up swaps the two clamps. Now b comes first, so its
            // ids restart at 0 and 1, and a's shift to 2 to 5.
            Assert.True(dev.MoveTerminalUp(1));
            Assert.Equal(0u, b.ClampPosition);
            Assert.Equal(1u, a.ClampPosition);
            Assert.Equal(new List<uint> { 0, 1 }, HardwareIds(b));
            Assert.Equal(new List<uint> { 2, 3, 4, 5 }, HardwareIds(a));

            // The clamp now at position 0 is b, and moving it down restores a's ids 0 to 3.
            Assert.True(dev.MoveTerminalDown(0));
            Assert.Equal(new List<uint> { 0, 1, 2, 3 }, HardwareIds(a));
        }

        [Fact]
        public void RemovingATerminalMovesEveryFollowingTerminalUp()
        {
            CConfigBacDev dev = new CConfigBacDev(1, "Dev");
            CIO_Clamp a = Clamp("750-430", 0, 2);
            CIO_Clamp b = Clamp("750-430", 1, 2);
            CIO_Clamp c = Clamp("750-430", 2, 2);
            Assert.True(dev.Insert(a, true) && dev.Insert(b, true) && dev.Insert(c, true));

            // Removing a from position 0 shifts b from 1 to 0 and c from 2 to 1.
            Assert.True(dev.Remove(a, true));
            Assert.Equal(0u, b.ClampPosition);
            Assert.Equal(1u, c.ClampPosition);
        }
    }
}
