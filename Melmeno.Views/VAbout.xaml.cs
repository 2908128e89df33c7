using Midafen.MVVM;

namespace Melmeno.Views
{
    /// <summary>
    /// The about box (Views.About).
    /// </summary>
    public partial class VAbout : ViewBase
    {
        public VAbout()
        {
            InitializeComponent();
        }
    }
}
