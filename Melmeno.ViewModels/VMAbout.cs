/*
 * Empty view model for the About view, adding nothing to ViewModelBase.
 */
using Midafen.MVVM;

namespace Melmeno.ViewModels
{
    public class VMAbout : ViewModelBase
    {
        public VMAbout()
            : base()
        {
        }
    }
}
