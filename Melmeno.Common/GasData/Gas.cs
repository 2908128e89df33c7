namespace Melmeno.Common.GasData
{
    /// <summary>
    /// One component of a stored gas composition. It is a value type, so a changed copy must be
    /// written back into its list.
    /// </summary>
    public struct Gas
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Gas"/> struct.
        /// </summary>
        /// <param name="gasId">The component id (its index in the full component list).</param>
        /// <param name="name">The component name.</param>
        /// <param name="symbol">The chemical symbol.</param>
        /// <param name="molPct">The mole percentage.</param>
        public Gas(int gasId, string name, string symbol, double molPct)
            : this()
        {
            this.GasId = gasId;
            this.Name = name;
            this.Symbol = symbol;
            this.MolPct = molPct;
        }

        /// <summary>
        /// Gets or sets the component id.
        /// </summary>
        public int GasId { get; set; }

        /// <summary>
        /// Gets or sets the component name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the chemical symbol.
        /// </summary>
        public string Symbol { get; set; }

        /// <summary>
        /// Gets or sets the mole percentage (0 to 100).
        /// </summary>
        public double MolPct { get; set; }
    }
}
