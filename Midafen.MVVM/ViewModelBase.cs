using System.ComponentModel;
using Midafen.Languages;
using Midafen.MVVM.Enums;

namespace Midafen.MVVM
{
    /// <summary>
    /// The base of every view model: change notification, the language manager it translates
    /// with, and the hooks the view service calls when its window starts and closes.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the language manager the view model translates with. The view that gets this view
        /// model as its DataContext hands on its own; <see cref="InitializeLanguageManager"/>
        /// replaces it.
        /// </summary>
        public LanguageManager LanguageManager { get; private set; }

        /// <summary>
        /// Sets the language manager the view model translates with.
        /// </summary>
        /// <param name="languageManager">The language manager.</param>
        public void InitializeLanguageManager(LanguageManager languageManager)
        {
            LanguageManager = languageManager;
        }

        /// <summary>
        /// Called once, after the window that shows the view model first rendered.
        /// </summary>
        public virtual void OnStartup()
        {
        }

        /// <summary>
        /// Called when the window that shows the view model is about to close.
        /// </summary>
        /// <param name="result">The result the view ends with.</param>
        /// <returns>False to keep the window open.</returns>
        public virtual bool OnClose(ViewResult result)
        {
            return true;
        }

        /// <summary>
        /// Called after <see cref="OnClose"/> agreed, while the window closes.
        /// </summary>
        /// <param name="result">The result the view ends with.</param>
        public virtual void Close(ViewResult result)
        {
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/> for the named property.
        /// </summary>
        /// <param name="propertyName">The name of the changed property.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
