namespace Melmeno.Common.GasData
{
    /// <summary>
    /// The 22 gas components the application knows, each with a fixed id, name and symbol.
    /// </summary>
    public static class GasComponents
    {
        /// <summary>
        /// The first argument is the GasId and must equal this component's position in All, because
        /// lookups index All by id. Ids run 0 to 21 with no gaps or repeats. Every component passes
        /// 0 as the last argument.
        /// </summary>
        public static readonly Gas Methane = new Gas(0, "Methane", "CH4", 0);
        public static readonly Gas Nitrogen = new Gas(1, "Nitrogen", "N2", 0);
        public static readonly Gas CarbonDioxide = new Gas(2, "Carbon Dioxide", "CO2", 0);
        public static readonly Gas Ethane = new Gas(3, "Ethane", "C2H6", 0);
        public static readonly Gas Propane = new Gas(4, "Propane", "C3H8", 0);
        public static readonly Gas Water = new Gas(5, "Water", "H2O", 0);
        public static readonly Gas HydrogenSulphide = new Gas(6, "Hydrogen Sulphide", "H2S", 0);
        public static readonly Gas Hydrogen = new Gas(7, "Hydrogen", "H2", 0);
        public static readonly Gas CarbonMonoxide = new Gas(8, "Carbon Monoxide", "CO", 0);
        public static readonly Gas Oxygen = new Gas(9, "Oxygen", "O2", 0);
        public static readonly Gas IButane = new Gas(10, "i-Butane", "i-C4H10", 0);
        public static readonly Gas NButane = new Gas(11, "n-Butane", "n-C4H10", 0);
        public static readonly Gas IPentane = new Gas(12, "i-Pentane", "i-C5H12", 0);
        public static readonly Gas NPentane = new Gas(13, "n-Pentane", "n-C5H12", 0);
        public static readonly Gas NeoPentane = new Gas(14, "neo-Pentane", "neo-C5H12", 0);
        public static readonly Gas NHexane = new Gas(15, "n-Hexane", "C6H14", 0);
        public static readonly Gas NHeptane = new Gas(16, "n-Heptane", "C7H16", 0);
        public static readonly Gas NOctane = new Gas(17, "n-Octane", "C8H18", 0);
        public static readonly Gas NNonane = new Gas(18, "n-Nonane", "C9H20", 0);
        public static readonly Gas NDecane = new Gas(19, "n-Decane", "C10H22", 0);
        /// <summary>
        /// Helium and Argon come after the decanes, so their ids continue at 20 and 21. A new
        /// component takes id 22 and must also be appended at the end of All.
        /// </summary>
        public static readonly Gas Helium = new Gas(20, "Helium", "He", 0);
        public static readonly Gas Argon = new Gas(21, "Argon", "Ar", 0);

        /// <summary>
        /// All components, the index of each equal to its GasId.
        /// </summary>
        public static readonly Gas[] All =
        {
            Methane, Nitrogen, CarbonDioxide, Ethane, Propane, Water, HydrogenSulphide, Hydrogen,
            CarbonMonoxide, Oxygen, IButane, NButane, IPentane, NPentane, NeoPentane, NHexane,
            NHeptane, NOctane, NNonane, NDecane, Helium, Argon
        };
    }
}
