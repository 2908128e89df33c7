/*
 * Checks GasComposition's text form and its AGA8 array. The round trip writes under a
 * decimal-comma culture and reads under a decimal-point one, so the text must not depend on the
 * current culture. The thread culture is restored in finally so that other tests are unaffected.
 * The mixture uses values with long or unending decimals, so any precision lost in the text shows
 * up as inequality.
 */
using System.Globalization;
using System.Threading;
using Melmeno.Common.GasData;
using StoredGas = Melmeno.Common.GasData.Gas;
using Xunit;

namespace Melmeno.Tests.Gas
{
    public class GasCompositionTests
    {
        [Fact]
        public void SerializedListRoundTripsAcrossCultures()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            try
            {
                // Written under a decimal-comma culture, read back under a decimal-point one.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                GasComposition composition = Mixture();
                string serialized = composition.SerializedGasList();

                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                GasComposition restored = new GasComposition();
                restored.DeSerializeGasList(serialized);

                // Exact equality with no tolerance means the text must carry full double
                // precision.
                Assert.Equal(composition.Aga8Compositions, restored.Aga8Compositions);
                for (int i = 0; i < composition.Gases.Count; i++)
                {
                    Assert.Equal(composition.Gases[i].MolPct, restored.Gases[i].MolPct);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
        }

        [Fact]
        public void Aga8CompositionsFollowThe1994OrderAndJoinThePentanes()
        {
            // Mole percent becomes mole fraction, so 90.123456789 % gives 0.90123456789 at index
            // 0.
            double[] x = Mixture().Aga8Compositions;

            // The array has 21 entries even though only six components are set.
            Assert.Equal(21, x.Length);
            Assert.Equal(0.90123456789, x[0], 12);
            Assert.Equal(0.001, x[5], 12);
            // Normal pentane and neopentane share one slot, and their fractions are added.
            Assert.Equal(0.003 + 0.002, x[13], 12);
            Assert.Equal(0.0005, x[20], 12);
        }

        /// <summary>
        /// A composition whose values do not print exactly in few digits.
        /// </summary>
        private static GasComposition Mixture()
        {
            GasComposition composition = new GasComposition();
            Set(composition, GasComponents.Methane, 90.123456789);
            Set(composition, GasComponents.Ethane, 100.0 / 3);
            Set(composition, GasComponents.Water, 0.1);
            Set(composition, GasComponents.NPentane, 0.3);
            Set(composition, GasComponents.NeoPentane, 0.2);
            Set(composition, GasComponents.Argon, 0.05);
            return composition;
        }

        /// <summary>
        /// The entry is read, changed and assigned back to its GasId slot, so the change reaches
        /// the list whether Gas is a class or a struct.
        /// </summary>
        private static void Set(GasComposition composition, StoredGas component, double molPct)
        {
            StoredGas gas = composition.Gases[component.GasId];
            gas.MolPct = molPct;
            composition.Gases[component.GasId] = gas;
        }
    }
}
