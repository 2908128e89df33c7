using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Melmeno.Common.GasData
{
    /// <summary>
    /// A gas composition: the mole percentage of each of the components in
    /// <see cref="GasComponents"/>.
    /// </summary>
    public class GasComposition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GasComposition"/> class with all
        /// components, 100 % methane.
        /// </summary>
        public GasComposition()
        {
            this.Gases = new List<Gas>(GasComponents.All);
            this.ErrLangMan = string.Empty;
            Gas methane = this.Gases[GasComponents.Methane.GasId];
            methane.MolPct = 100;
            this.Gases[GasComponents.Methane.GasId] = methane;
        }

        /// <summary>
        /// Gets or sets the components.
        /// </summary>
        public List<Gas> Gases { get; set; }

        /// <summary>
        /// Gets or sets the language key of the error of the last load; empty when it went well.
        /// </summary>
        public string ErrLangMan { get; set; }

        /// <summary>
        /// Gets the 21 mole fractions in the order of the 1994 AGA8 Detail method: CH4, N2, CO2,
        /// C2H6, C3H8, H2O, H2S, H2, CO, O2, i-C4, n-C4, i-C5, n-C5 (with neo-C5), C6, C7, C8, C9,
        /// C10, He, Ar.
        /// </summary>
        public double[] Aga8Compositions
        {
            get
            {
                return new[]
                {
                    this.Fraction(GasComponents.Methane), this.Fraction(GasComponents.Nitrogen),
                    this.Fraction(GasComponents.CarbonDioxide), this.Fraction(GasComponents.Ethane),
                    this.Fraction(GasComponents.Propane), this.Fraction(GasComponents.Water),
                    this.Fraction(GasComponents.HydrogenSulphide), this.Fraction(GasComponents.Hydrogen),
                    this.Fraction(GasComponents.CarbonMonoxide), this.Fraction(GasComponents.Oxygen),
                    this.Fraction(GasComponents.IButane), this.Fraction(GasComponents.NButane),
                    this.Fraction(GasComponents.IPentane),
                    this.Fraction(GasComponents.NPentane) + this.Fraction(GasComponents.NeoPentane),
                    this.Fraction(GasComponents.NHexane), this.Fraction(GasComponents.NHeptane),
                    this.Fraction(GasComponents.NOctane), this.Fraction(GasComponents.NNonane),
                    this.Fraction(GasComponents.NDecane), this.Fraction(GasComponents.Helium),
                    this.Fraction(GasComponents.Argon)
                };
            }
        }

        /// <summary>
        /// Writes the mole percentages as "id=value" pairs joined by ';', culture-invariant and
        /// exact (G17).
        /// </summary>
        /// <returns>The serialized composition.</returns>
        public string SerializedGasList()
        {
            StringBuilder text = new StringBuilder();
            foreach (Gas gas in this.Gases)
            {
                if (text.Length > 0)
                {
                    text.Append(';');
                }

                text.Append(gas.GasId.ToString(CultureInfo.InvariantCulture)).Append('=')
                    .Append(gas.MolPct.ToString("G17", CultureInfo.InvariantCulture));
            }

            return text.ToString();
        }

        /// <summary>
        /// Reads a string written by <see cref="SerializedGasList"/> into the mole percentages of
        /// the components with the same ids. Unknown ids and unreadable pairs are skipped.
        /// </summary>
        /// <param name="serialized">The serialized composition.</param>
        public void DeSerializeGasList(string serialized)
        {
            foreach (string pair in serialized.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split('=');
                int id;
                double molPct;
                if (parts.Length == 2
                    && int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id)
                    && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out molPct))
                {
                    int index = this.Gases.FindIndex(g => g.GasId == id);
                    if (index >= 0)
                    {
                        Gas gas = this.Gases[index];
                        gas.MolPct = molPct;
                        this.Gases[index] = gas;
                    }
                }
            }
        }

        /// <summary>
        /// The mole fraction of a component, found by name; 0 when it is not in the list.
        /// </summary>
        private double Fraction(Gas component)
        {
            Gas found = this.Gases.Find(g => string.Equals(g.Name, component.Name, StringComparison.OrdinalIgnoreCase));
            return found.MolPct / 100;
        }
    }
}
