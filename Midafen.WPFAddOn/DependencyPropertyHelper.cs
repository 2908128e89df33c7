using System.Windows;

namespace Midafen.WPFAddOn
{
    /// <summary>
    /// Holds one value of type <typeparamref name="T"/> in a dependency property, so a class that
    /// is not a dependency object itself can keep a value that WPF can bind to and observe.
    /// </summary>
    /// <typeparam name="T">The type of the held value.</typeparam>
    public class DependencyPropertyHelper<T> : DependencyObject
    {
        /// <summary>
        /// The dependency property behind <see cref="Value"/>; each closed type registers its own.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(T), typeof(DependencyPropertyHelper<T>), new PropertyMetadata(default(T)));

        /// <summary>
        /// Gets or sets the held value; it is the default of <typeparamref name="T"/> until set.
        /// </summary>
        public T Value
        {
            get { return (T)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
