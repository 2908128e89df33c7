using Midafen.MVVM;

namespace Melmeno.Views
{
    /// <summary>
    /// The observation grid (Views.LogGrid): the health-check observations, one row each.
    /// </summary>
    public partial class VLogGrid : ViewBase
    {
        public VLogGrid()
        {
            InitializeComponent();
        }
    }
}
