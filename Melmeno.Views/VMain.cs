/*
 * Hosts the main view: a tab control whose tabs are switched only from code, a Language menu built
 * from the available languages, and keyboard and focus handling. Its constructor fills the menu
 * and tabs, then waits for a view model to arrive through DataContextChanged, which loads the
 * shared style dictionary and stores the VMMain. Button handlers move between the Start,
 * Connection, Online, Diag and Reports tabs, and the Home handler consults the static
 * VMMain.ReportSaved flag before leaving the Reports tab.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using Midafen.MVVM;
using Melmeno.ViewModels;
using System.Reflection;
using System.Windows;
using Melmeno.ViewModels.Enums;
using Midafen.MVVM.Enums;
using System.Windows.Input;
using System.Windows.Controls;
using Melmeno.Common;

namespace Melmeno.Views
{
    public partial class VMain : Midafen.MVVM.ViewBase
    {
        public VMMain MainViewModel { get; set; }
        /// <summary>
        /// Compared against every preview key press in OnPreviewKeyDown.
        /// </summary>
        private KeyGesture simulatorShortcut = new KeyGesture(Key.I, ModifierKeys.Control);
        /// <summary>
        /// Set by ViewBase_GotFocus; until then each layout pass pushes focus to HomeButton.
        /// </summary>
        private bool gotFocus = false;

        public VMain()
        {
            // Set before the handler is attached, so this self-assignment does not run
            // MainViewDataContextChanged; XAML bindings resolve against the view until a view
            // model replaces it.
            DataContext = this;
            InitializeComponent();
            InitializeLanguages();
            DataContextChanged += MainViewDataContextChanged;

            InitializeTabControl();

            PreferencesShortcut = new ViewModelCommand(DoPrefShortcut);

            // Make sure the view has the focus at start up.
            this.Focusable = true;
            this.Focusable = false;
            this.Focus();
        }

        private void InitializeTabControl()
        {
            // Every tab header is disabled, so the tab changes come from the click handlers below
            // through ActivateTab.
            TabStart.IsEnabled = false;
            TabConnection.IsEnabled = false;
            TabUSMOnline.IsEnabled = false;
            TabUSMDiag.IsEnabled = false;
            TabReports.IsEnabled = false;

            ActivateTab(TabStart);

        }

        void MainViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This runs before MainViewModel is assigned. It reads DataContext itself and does nothing
            // unless the new context is a ViewModelBase.
            this.InitializeAddIns();
            this.MainViewModel = e.NewValue as VMMain;

            // Make sure the view has the focus at start up.
            this.Focus();
        }

        private void InitializeLanguages()
        {
            try
            {
                // Each language name becomes a menu item header, which ChangeLanguage later reads
                // back as the language to set. An exception is only written to debug output,
                // leaving the menu with whatever items were added.
                List<string> languages = GetLanguages();
                foreach (string language in languages)
                {
                    MenuItem item = new MenuItem() { Header = language };
                    item.Click += ChangeLanguage;
                    MenuLanguage.Items.Add(item);
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }

        private void InitializeAddIns()
        {
            try
            {
                // Styles are loaded on each change to a ViewModelBase context; other contexts,
                // including the view itself, are ignored.
                ViewModelBase vmBase = this.DataContext as ViewModelBase;
                if (vmBase == null)
                    return;

                // Load the style file
                Assembly.LoadFrom(@"Midafen.Styles.dll");
                // The styles assembly is loaded first so that this pack URI can resolve; a failure
                // in either step only reaches debug output and leaves the service's resources as
                // they were.
                ResourceDictionary dictStyles = new ResourceDictionary();
                dictStyles.Source = new Uri("pack://application:,,,/Midafen.Styles;component/Styles.xaml");
                // Every window the service shows takes this dictionary as its resources.
                ViewService.Instance.Resources = dictStyles;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.Message);
            }
        }

        private void ChangeLanguage(object sender, RoutedEventArgs e)
        {
            try
            {
                // Handles only menu items; the header text is the language name added in
                // InitializeLanguages.
                MenuItem item = sender as MenuItem;
                if (item == null)
                    return;
                SetLanguage(item.Header.ToString(), true);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private static void ActivateTab(TabItem tabItem)
        {
            tabItem.IsSelected = true;
        }

        private void FunctionStartClick(object sender, RoutedEventArgs e)
        {
            VMMain vm = (VMMain)DataContext;
            if (vm != null)
            {
                // Only the live-meter function goes through the Connection tab. Other functions
                // leave the selected tab unchanged.
                if (vm.SelectedFunction == EFunctionTypes.EAnalyzeIssData)
                    ActivateTab(TabConnection);
            }
        }


        private void HomeButtonClick(object sender, RoutedEventArgs e)
        {
            VMMain vm = MainViewModel;
            
            // ReportSaved is static, so it is shared by every VMMain. Example: on the Reports tab
            // with ReportSaved false, a Cancel result goes to Start with GoHome true; any other
            // result stays put with GoHome false. Every branch clears ReportSaved.
            if (TabReports.IsSelected && !VMMain.ReportSaved)
            {
                if (vm.ShowSaveMessage() == MessageResult.Cancel)
                {
                    ActivateTab(TabStart);
                    vm.GoHome = true;
                    VMMain.ReportSaved = false;
                }
                else
                {
                    vm.GoHome = false;
                    VMMain.ReportSaved = false;
                }
            }
            else
            {
                ActivateTab(TabStart);
                vm.GoHome = true;
                VMMain.ReportSaved = false;
            }
        }

        /// <summary>
        /// This handler and the next two select their tab regardless of the current one.
        /// </summary>
        private void FunctionStartCaptureClick(object sender, RoutedEventArgs e)
        {
            ActivateTab(TabUSMOnline);
        }

        private void PerformHealthCheckClick(object sender, RoutedEventArgs e)
        {
            ActivateTab(TabUSMDiag);
        }

        private void ShowReportClick(object sender, RoutedEventArgs e)
        {
            ActivateTab(TabReports);
        }
        //--------------------------------------------------------------
        public ViewModelCommand PreferencesShortcut { get; set; }

        private void DoPrefShortcut(object notused)
        {
            // Forwards the shortcut to the view model's OpenSettings command with no parameter.
            VMMain vm = (VMMain)DataContext;
            vm.OpenSettings.Execute(null);
        }
        private void ViewBase_KeyDown(object sender, KeyEventArgs e)
        {

        }

        // Hidden shortcut: Ctrl+I selects the simulator port
        protected override void OnPreviewKeyDown(KeyEventArgs args)
        {
            base.OnPreviewKeyDown(args);

            // With a null target, only the key and modifiers are compared. Only the shortcut is
            // marked handled; every other key goes on to the view's controls.
            if (simulatorShortcut.Matches(null, args))
            {
                args.Handled = true;
                VMMain vm = (VMMain)DataContext;
                // The port name is set directly on the applied settings, then ShowSettingsChanged
                // is called to report the change.
                vm.AppliedSetting.SelectedPort = "SIMULATOR";
                vm.ShowSettingsChanged();
            }
        }

        private void ViewBase_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void ViewBase_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void ViewBase_LayoutUpdated(object sender, EventArgs e)
        {
            // LayoutUpdated fires on every layout pass, so HomeButton keeps taking focus until the
            // view reports GotFocus.
            if (!gotFocus)
            {
                this.HomeButton.Focus();
            }
        }

        private void ViewBase_Initialized(object sender, EventArgs e)
        {
        }

        private void ViewBase_TargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
        }

        private void ViewBase_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void ViewBase_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus is routed, so focus reaching any child element also sets this.
            gotFocus = true;
        }
        //-------------------------------------------------------------
    }
}
