using Midafen.MVVM;

namespace Midafen.Framework.Views
{
    /// <summary>
    /// The <see cref="VSynchronize"/> view: the status line of the running database sync.
    /// </summary>
    internal partial class VSynchronize : ViewBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VSynchronize" /> class.
        /// </summary>
        public VSynchronize()
        {
            InitializeComponent();
        }
    }
}
