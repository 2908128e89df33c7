using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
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

        /// <summary>
        /// The inherited DataContext is VMain's view model, which translates with VMain's language
        /// manager (the one the Language menu switches); this nested view does not hand on its own.
        /// </summary>
        protected override void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }

    /// <summary>
    /// Checks a radio button when the bound function equals the button's ConverterParameter, and
    /// selects that function when the button is checked.
    /// </summary>
    public class FunctionCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // An unchecked button leaves the function to the button that was checked.
            return true.Equals(value) ? parameter : Binding.DoNothing;
        }
    }
}
