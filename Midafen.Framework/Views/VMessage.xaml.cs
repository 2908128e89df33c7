/*
 * VMessage sets its window title from the Caption.Value property each time its data context
 * changes.
 */
namespace Midafen.Framework.Views {
    using System.Windows;
    using Midafen.MVVM;

    /// <summary>
    /// Interaction logic for VMessage.xaml
    /// </summary>
    public partial class VMessage : ViewBase {
        #region Constructor
        public VMessage() {
            InitializeComponent();
            DataContextChanged += Message_SetTitle;
        }
        #endregion
        #region Private methods

        private void Message_SetTitle(object sender, DependencyPropertyChangedEventArgs e) {
            // If the lookup yields nothing or a non-string, the as cast leaves Title null.
            Title = GetProperty("Caption.Value") as string;
        }

        #endregion
    }
}
