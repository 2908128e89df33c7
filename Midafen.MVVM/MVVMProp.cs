using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Midafen.MVVM
{
    /// <summary>
    /// A bindable value (bound as <c>X.Value</c>) with a validation flag and message. It is a
    /// plain notifying object, so worker threads may set it.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class MVVMProp<T> : INotifyPropertyChanged
    {
        private readonly Action mChanged;
        private T mValue;
        private bool mHasError;
        private string mMessage;

        /// <summary>
        /// Initializes a new instance of the <see cref="MVVMProp{T}"/> class.
        /// </summary>
        /// <param name="value">The initial value.</param>
        public MVVMProp(T value)
            : this(value, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MVVMProp{T}"/> class that calls
        /// <paramref name="changed"/> after each change of <see cref="Value"/> (not for the initial value).
        /// </summary>
        /// <param name="value">The initial value.</param>
        /// <param name="changed">Called after the value changed.</param>
        public MVVMProp(T value, Action changed)
        {
            mValue = value;
            mChanged = changed;
        }

        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the value. A new value clears <see cref="HasError"/>, which described the
        /// old one, and then calls the change callback, which may set it again.
        /// </summary>
        public T Value
        {
            get
            {
                return mValue;
            }

            set
            {
                if (EqualityComparer<T>.Default.Equals(mValue, value))
                {
                    return;
                }

                mValue = value;
                NotifyPropertyChanged("Value");
                HasError = false;
                if (mChanged != null)
                {
                    mChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the value is invalid.
        /// </summary>
        public bool HasError
        {
            get
            {
                return mHasError;
            }

            set
            {
                if (mHasError == value)
                {
                    return;
                }

                mHasError = value;
                NotifyPropertyChanged("HasError");
            }
        }

        /// <summary>
        /// Gets or sets the validation or hint text (null for none).
        /// </summary>
        public string Message
        {
            get
            {
                return mMessage;
            }

            set
            {
                mMessage = value;
                NotifyPropertyChanged("Message");
            }
        }

        private void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
