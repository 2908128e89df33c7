using System;
using System.Windows;
using Midafen.MVVM;
using Melmeno.ViewModels;
using Melmeno.Views;

namespace Melmeno
{
    /// <summary>
    /// The program start: registers the Melmeno views, creates the main view model and shows the
    /// main window. The application ends when the main window closes.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Root element name of the language files in the Languages folder.
        /// </summary>
        public const string LanguageIdentification = "Melmeno";

        [STAThread]
        public static void Main()
        {
            // The Application object gives the views the pack:// scheme and the dispatcher they
            // post to.
            var application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            application.Startup += (sender, e) =>
            {
                // Every view's language manager reads the Languages folder next to
                // Midafen.Languages.dll and keeps the files whose root element is this name.
                ViewBase.LanguageIdentification = LanguageIdentification;

                ViewService.Instance.AddView(Melmeno.Common.Enums.Views.Main, typeof(VMain));
                ViewService.Instance.AddView(Melmeno.Common.Enums.Views.Settings, typeof(VSettings));
                ViewService.Instance.AddView(Melmeno.Common.Enums.Views.ProcessConditions, typeof(VProcessConditions));
                ViewService.Instance.AddView(Melmeno.Common.Enums.Views.About, typeof(VAbout));
                ViewService.Instance.AddView(Melmeno.Common.Enums.Views.LogGrid, typeof(VLogGrid));

                // VMMain captures the current dispatcher, so it is created on this UI thread. The
                // main view is modal: ShowView returns once the main window has closed.
                var mainViewModel = new VMMain();
                ViewService.Instance.ShowView(Melmeno.Common.Enums.Views.Main, mainViewModel);
                application.Shutdown();
            };
            application.Run();
        }
    }
}
