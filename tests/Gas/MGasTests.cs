/*
 * Exercises MGas saving and loading gas composition files in a temporary folder. A saved
 * two-component composition must load back with no error key and with the same ids and
 * percentages. Each kind of bad input must leave its own GasMessages key in ErrLangMan.
 */
using System;
using System.IO;
using System.Linq;
using Melmeno.Common.Enums;
using Melmeno.Common.GasData;
using StoredGas = Melmeno.Common.GasData.Gas;
using Melmeno.GasModel;
using Xunit;

namespace Melmeno.Tests.Gas
{
    public class MGasTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "MGasTests-" + Guid.NewGuid().ToString("N"));

        public MGasTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void SavedCompositionLoadsBack()
        {
            GasComposition composition = new GasComposition();
            // Entries are replaced at their GasId slots, so the comparison after loading covers
            // the whole list and not only these two.
            composition.Gases[GasComponents.Methane.GasId] = new StoredGas(0, GasComponents.Methane.Name, "CH4", 95.5);
            composition.Gases[GasComponents.Nitrogen.GasId] = new StoredGas(1, GasComponents.Nitrogen.Name, "N2", 4.5);
            string path = Path.Combine(this.folder, "gas.csv");

            Assert.Equal(EProcessResult.Success, new MGas().Save(composition, path));
            GasComposition loaded = new MGas().Load(path);

            // An empty error key means the load succeeded.
            Assert.Equal(string.Empty, loaded.ErrLangMan);
            Assert.Equal(composition.Gases.Select(g => g.GasId), loaded.Gases.Select(g => g.GasId));
            Assert.Equal(composition.Gases.Select(g => g.MolPct), loaded.Gases.Select(g => g.MolPct));
        }

        [Fact]
        public void LoadErrorsGiveTheirKeys()
        {
            // A CSV that is not a gas file must be told apart from a gas file whose MolPct cell
            // does not parse as a number, and each case gives its own key.
            string other = Path.Combine(this.folder, "report.csv");
            File.WriteAllText(other, "Healthcheck Report\nPath 1,12.5\n");
            string broken = Path.Combine(this.folder, "broken.csv");
            File.WriteAllText(broken, "Component,Symbol,MolPct\nMethane,CH4,ninety\n");

            Assert.Equal(GasMessages.ErrLoadGasFileNotFound, new MGas().Load(Path.Combine(this.folder, "none.csv")).ErrLangMan);
            Assert.Equal(GasMessages.ErrLoadGasInvalidGasFile, new MGas().Load(other).ErrLangMan);
            Assert.Equal(GasMessages.ErrLoadStandardGasFile, new MGas().Load(broken).ErrLangMan);
        }
    }
}
