using Midafen.MVVM;

namespace Melmeno.Views
{
    /// <summary>
    /// The process conditions and gas composition dialog (Views.ProcessConditions): mole percents, pressures, temperatures and the AGA results.
    /// </summary>
    public partial class VProcessConditions : ViewBase
    {
        public VProcessConditions()
        {
            InitializeComponent();
        }
    }
}
