using System.ComponentModel;

namespace Melmeno.ViewModels.GasData
{
    /// <summary>
    /// An editable gas component row of the gas composition dialog. Changing MolPct raises
    /// PropertyChanged.
    /// </summary>
    public class Gas : INotifyPropertyChanged
    {
        private double mMolPct;

        /// <summary>
        /// Initializes a new instance of the <see cref="Gas"/> class.
        /// </summary>
        /// <param name="gasId">The component id.</param>
        /// <param name="name">The component name.</param>
        /// <param name="symbol">The chemical symbol.</param>
        /// <param name="molPct">The mole percentage.</param>
        public Gas(int gasId, string name, string symbol, double molPct)
        {
            this.GasId = gasId;
            this.Name = name;
            this.Symbol = symbol;
            this.mMolPct = molPct;
        }

        /// <summary>
        /// Raised when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the component id.
        /// </summary>
        public int GasId { get; private set; }

        /// <summary>
        /// Gets the component name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the chemical symbol.
        /// </summary>
        public string Symbol { get; private set; }

        /// <summary>
        /// Gets or sets the mole percentage.
        /// </summary>
        public double MolPct
        {
            get
            {
                return this.mMolPct;
            }

            set
            {
                this.mMolPct = value;
                PropertyChangedEventHandler handler = this.PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs("MolPct"));
                }
            }
        }
    }
}
