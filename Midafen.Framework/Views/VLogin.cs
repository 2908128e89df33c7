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
        private bool mFocused;

        /// <summary>
        /// Initializes a new instance of the <see cref="VLogin" /> class.
        /// </summary>
        public VLogin()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Moves the keyboard focus to the login name when the view is first rendered.
        /// </summary>
        /// <param name="drawingContext">The drawing context.</param>
        protected override void OnRender(DrawingContext drawingContext)
        {
            // OnRender runs on every render pass, not only the first, so the focus is set once;
            // later passes (a resize, a layout change) leave it where the user put it.
            if (!mFocused)
            {
                mFocused = true;
                TextBoxLoginName.Focus();
            }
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
