using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Midafen.Languages;
using Midafen.MVVM.Enums;

namespace Midafen.MVVM
{
    /// <summary>
    /// The root of every view. It owns the language manager the view translates with, and holds
    /// the settings the view service reads when it shows the view in a window.
    /// </summary>
    public class ViewBase : UserControl
    {
        /// <summary>
        /// The resource key under which each view offers its language manager to its bindings
        /// (e.g. as the Source of a LanguageBinding).
        /// </summary>
        private const string LanguageResourceKey = "languageDataProvider";

        private readonly LanguageManager mLanguageManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewBase"/> class. The language manager
        /// reads the language files of <see cref="LanguageIdentification"/> and starts with the
        /// first language found.
        /// </summary>
        public ViewBase()
        {
            mLanguageManager = new LanguageManager();
            if (!String.IsNullOrEmpty(LanguageIdentification))
            {
                mLanguageManager.Identification = LanguageIdentification;
                var languages = mLanguageManager.GetLanguages();
                if (languages != null)
                {
                    mLanguageManager.Language = languages.FirstOrDefault();
                }
            }

            Resources.Add(LanguageResourceKey, mLanguageManager);
            ResizeMode = ResizeMode.CanResize;
            ShowInTaskbar = true;
            ViewResult = ViewResult.Escape;
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Raised by <see cref="SetLanguage"/> when asked to, so the view service can switch every
        /// other open view.
        /// </summary>
        public event EventHandler<LanguageArgs> LanguageChanged;

        /// <summary>
        /// Gets or sets the root element name of the application's language files (the
        /// Identification of every view's language manager). Set it at the start, before the
        /// first view is created.
        /// </summary>
        public static string LanguageIdentification { get; set; }

        /// <summary>
        /// Gets or sets the language key of the window title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the language key of the window subtitle.
        /// </summary>
        public string SubTitle { get; set; }

        /// <summary>
        /// Gets or sets the result a modal ShowView returns; until a Close sets it, it is
        /// <see cref="Enums.ViewResult.Escape"/>, the result of a window closed by other means.
        /// </summary>
        public ViewResult ViewResult { get; set; }

        /// <summary>
        /// Gets or sets whether the view is shown without blocking its caller.
        /// </summary>
        public bool Modeless { get; set; }

        /// <summary>
        /// Gets or sets whether the minimized window goes to a tray icon.
        /// </summary>
        public bool MinimizeToTray { get; set; }

        /// <summary>
        /// Gets or sets whether the window has the big title bar.
        /// </summary>
        public bool BigTitleBar { get; set; }

        /// <summary>
        /// Gets or sets whether the window has no frame (and cannot be resized).
        /// </summary>
        public bool Frameless { get; set; }

        /// <summary>
        /// Gets or sets whether the window is a tool window.
        /// </summary>
        public bool Toolbox { get; set; }

        /// <summary>
        /// Gets or sets the resize mode of the window (resizable by default).
        /// </summary>
        public ResizeMode ResizeMode { get; set; }

        /// <summary>
        /// Gets or sets the state the window starts in.
        /// </summary>
        public ViewState ViewState { get; set; }

        /// <summary>
        /// Gets or sets where the window is placed.
        /// </summary>
        public ViewStartupLocation StartupLocation { get; set; }

        /// <summary>
        /// Gets or sets whether the window shows in the taskbar (true by default).
        /// </summary>
        public bool ShowInTaskbar { get; set; }

        /// <summary>
        /// Gets or sets whether the window stays on top.
        /// </summary>
        public bool AlwaysOnTop { get; set; }

        /// <summary>
        /// Switches the view's language manager to the language.
        /// </summary>
        /// <param name="language">The language name (a LanguageName of the language files).</param>
        /// <param name="raiseEvent">True to raise <see cref="LanguageChanged"/>.</param>
        public void SetLanguage(string language, bool raiseEvent)
        {
            mLanguageManager.Language = language;
            var handler = LanguageChanged;
            if (raiseEvent && handler != null)
            {
                handler(this, new LanguageArgs(language));
            }
        }

        /// <summary>
        /// Returns the text of a language key in the view's language (the key itself when unknown).
        /// </summary>
        public string GetText(string key)
        {
            return mLanguageManager.GetText(key);
        }

        /// <summary>
        /// Returns the names of the available languages.
        /// </summary>
        public List<string> GetLanguages()
        {
            var languages = mLanguageManager.GetLanguages();
            return languages == null ? new List<string>() : languages.ToList();
        }

        /// <summary>
        /// Reads a dotted property path on the DataContext, e.g. "Caption.Value".
        /// </summary>
        /// <returns>The value, or null when the path does not resolve.</returns>
        public object GetProperty(string path)
        {
            object target;
            PropertyInfo property;
            return FindProperty(path, out target, out property) ? property.GetValue(target, null) : null;
        }

        /// <summary>
        /// Writes a dotted property path on the DataContext, e.g. "Password.Value"; a path that
        /// does not resolve is ignored.
        /// </summary>
        public void SetProperty(string path, object value)
        {
            object target;
            PropertyInfo property;
            if (FindProperty(path, out target, out property))
            {
                property.SetValue(target, value, null);
            }
        }

        /// <summary>
        /// Called when the DataContext changes; a new view model gets the view's language manager.
        /// </summary>
        protected virtual void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.NewValue as ViewModelBase;
            if (viewModel != null)
            {
                viewModel.InitializeLanguageManager(mLanguageManager);
            }
        }

        /// <summary>
        /// Finds the last property of a dotted path and the object that holds it.
        /// </summary>
        private bool FindProperty(string path, out object target, out PropertyInfo property)
        {
            target = DataContext;
            property = null;
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }

            var names = path.Split('.');
            for (var i = 0; i < names.Length; i++)
            {
                if (target == null)
                {
                    return false;
                }

                property = target.GetType().GetProperty(names[i]);
                if (property == null)
                {
                    return false;
                }

                if (i < names.Length - 1)
                {
                    target = property.GetValue(target, null);
                }
            }

            return true;
        }
    }
}
