using Midafen.MVVM;

namespace Melmeno.Views
{
    /// <summary>
    /// The settings dialog (Views.Settings): the applied and the new value of every setting, Load, Save, Ok and Cancel.
    /// </summary>
    public partial class VSettings : ViewBase
    {
        public VSettings()
        {
            InitializeComponent();
        }
    }
}
