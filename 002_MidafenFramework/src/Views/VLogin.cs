using System.Windows.Media;

using Midafen.Crypto;
using Midafen.MVVM;

namespace Midafen.Framework.Views
{
    /// <summary>
    /// The <see cref="VLogin"/> view.
    /// </summary>
    internal partial class VLogin : ViewBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VLogin" /> class.
        /// </summary>
        public VLogin()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Moves the keyboard focus to the login name when the view is rendered.
        /// </summary>
        /// <param name="drawingContext">The drawing context.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // OnRender runs on every render pass, not only the first, so focus is pulled back to
            // the login name each time the view is redrawn.
            TextBoxLoginName.Focus();
        }


        
        private void ChangeLanguage(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The cast yields null for non-string items; these and empty strings are ignored, so
            // the language stays unchanged.
            var selectedItem = ComboBoxLanguages.SelectedItem as string;
            if (!string.IsNullOrEmpty(selectedItem))
            {
                SetLanguage(selectedItem, true);
            }
        }
        private void PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            // PasswordBox.Password cannot be data-bound, so each change is pushed to the property
            // by name here.
            SetProperty("Password.Value", PassWordBox.Password);
        }
    }
}
