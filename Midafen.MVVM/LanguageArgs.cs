using System;

namespace Midafen.MVVM
{
    /// <summary>
    /// The arguments of <see cref="ViewBase.LanguageChanged"/>: the language a view switched to.
    /// </summary>
    public class LanguageArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageArgs"/> class.
        /// </summary>
        /// <param name="language">The name of the new language.</param>
        public LanguageArgs(string language)
        {
            Language = language;
        }

        /// <summary>
        /// Gets the name of the new language.
        /// </summary>
        public string Language { get; private set; }
    }
}
