using System.Windows.Controls;

namespace Melmeno.Views
{
    /// <summary>
    /// The diagnostics tab: the AGC value chosen from VMMain's AGC chart types, per path over the
    /// health-check observations, with the Perform health check command and whether a result is
    /// available. Its DataContext is the main view's VMMain.
    /// </summary>
    public partial class VUSMDiag : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VUSMDiag"/> class.
        /// </summary>
        public VUSMDiag()
        {
            InitializeComponent();
        }
    }
}
