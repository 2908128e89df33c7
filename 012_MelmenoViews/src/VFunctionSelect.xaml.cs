using Midafen.MVVM;

namespace Melmeno.Views
{
    public partial class VFunctionSelect : ViewBase
    {
        public VFunctionSelect()
        {
            // This loads the two radio buttons declared in the XAML and does no other setup.
            InitializeComponent();
        }
    }
}
