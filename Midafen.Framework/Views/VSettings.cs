using Midafen.MVVM;

namespace Midafen.Framework.Views
{
    /// <summary>
    /// The <see cref="VSettings"/> view: name and language of the signed-in user.
    /// </summary>
    internal partial class VSettings : ViewBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VSettings" /> class.
        /// </summary>
        public VSettings()
        {
            InitializeComponent();
        }
    }
}
