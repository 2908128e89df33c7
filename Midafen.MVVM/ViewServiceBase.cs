/*
 * Maps enum keys to view types, creates a view for a key on request and hosts it in either a
 * styled MidafenWindow or a plain WPF Window, shown modally or modelessly. Window events drive the
 * rest: once a window's content is rendered it joins the list of started windows and its view
 * model gets OnStartup; closing asks the view model first; closed windows leave the list. That
 * list is shared state: it chooses the owner of new windows, is what Close searches by key, and
 * receives language changes. One tray icon field and one stored window state serve tray-enabled
 * windows. Message boxes, file dialogs and printing are thin wrappers that turn WPF results into
 * the library's own result types.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Midafen.MVVM.Enums;
using Midafen.Styles.Window;
using MessageBox = System.Windows.MessageBox;
using OpenFileDialog = Microsoft.Win32.OpenFileDialog;
using SaveFileDialog = Microsoft.Win32.SaveFileDialog;
using PrintDialog = System.Windows.Controls.PrintDialog;

namespace Midafen.MVVM
{
    /// <summary>
    /// The instance carries state across calls (registered views, open windows, language, tray
    /// icon), so every view should be shown through the same service for ownership, Close and
    /// language changes to reach it.
    /// </summary>
    public class ViewServiceBase
    {
        #region Fields

        /// <summary>
        /// Pairs of key name and view type, searched in order, so the first pair whose name matches
        /// a key is the one used.
        /// </summary>
        private readonly List<KeyValuePair<string, Type>> mViews = new List<KeyValuePair<string, Type>>();
        /// <summary>
        /// Holds only windows whose content has rendered and whose view has a ViewModelBase data
        /// context, from ContentRendered until Closed; other windows are never listed.
        /// </summary>
        private readonly List<Window> mStartedWindows = new List<Window>();
        /// <summary>
        /// The last language any view reported, applied to views created later; it stays empty
        /// until the first change.
        /// </summary>
        private string mLanguage;
        private NotifyIcon mNotifyIcon;
        /// <summary>
        /// The last non-minimized state of a tray window, restored on a tray click; its default
        /// value is WindowState.Normal.
        /// </summary>
        private WindowState mStoredWindowState;
        private CultureInfo mUserCulture;

        #endregion

        #region Properties

        public ResourceDictionary Resources { get; set; }

        /// <summary>
        /// The culture used to fill message placeholders; it is read from
        /// CultureInfo.CurrentCulture on first access and kept, so later changes to the thread
        /// culture don't reach it unless a value is set here.
        /// </summary>
        public CultureInfo UserCulture
        {
            get
            {
                if (mUserCulture == null)
                {
                    mUserCulture = CultureInfo.CurrentCulture;
                }

                return mUserCulture;
            }
            set
            {
                mUserCulture = value;
            }
        }

        /// <summary>
        /// The window and tray icon; both hosts read Icon.UriSource, so an image set here should be
        /// created from a URI.
        /// </summary>
        public BitmapImage Icon { get; set; }

        public BitmapImage BigIconNormal { get; set; }

        public BitmapImage BigIconHover { get; set; }

        public BitmapImage BigIconPressed { get; set; }

        public BitmapImage SubIcon { get; set; }

        /// <summary>
        /// A Windows Forms host form; when set and no started window is active, its handle becomes
        /// the owner of new windows.
        /// </summary>
        public Form MainForm { get; set; }

        #endregion

        #region Methods

        // Constructors

        public ViewServiceBase()
        {
            mViews = new List<KeyValuePair<string, Type>>();
            mStartedWindows = new List<Window>();
            // An empty language makes CreateView skip the SetLanguage call.
            mLanguage = String.Empty;
        }

        // Methods

        public void AddView(Enum key, Type view)
        {
            try
            {
                // CreateView returns a view only for a key that is already registered with a type
                // yielding a ViewBase, so the pair is added only otherwise and the first
                // registration of a key stays in force; the probe builds a throwaway view with no
                // data context.
                if (CreateView(key, null) == null)
                {
                    mViews.Add(new KeyValuePair<string, Type>(key.ToString(), view));
                }
            }
            catch (Exception)
            {
            }
        }

        public ViewResult ShowView(Enum key, ViewModelBase viewModel, bool midafenWindow = true, string title = null)
        {
            try
            {
                // The default images are loaded once, on the first ShowView, and kept in the
                // properties, so images set before that first call are never replaced.
                if (Icon == null)
                {
                    Icon = new BitmapImage(new Uri("pack://application:,,,/Midafen.MVVM;component/Resources/DefaultIcon.png"));
                }

                if (SubIcon == null)
                {
                    SubIcon = new BitmapImage(new Uri("pack://application:,,,/Midafen.MVVM;component/Resources/DefaultSubIcon.png"));
                }

                if (BigIconNormal == null)
                {
                    BigIconNormal = new BitmapImage(new Uri("pack://application:,,,/Midafen.MVVM;component/Resources/DefaultIcon.png"));
                }

                if (BigIconHover == null)
                {
                    BigIconHover = new BitmapImage(new Uri("pack://application:,,,/Midafen.MVVM;component/Resources/DefaultIcon.png"));
                }

                if (BigIconPressed == null)
                {
                    BigIconPressed = new BitmapImage(new Uri("pack://application:,,,/Midafen.MVVM;component/Resources/DefaultIcon.png"));
                }

                var viewBase = CreateView(key, viewModel);

                if (viewBase == null)
                {
                    // An unregistered key, or a type that isn't a ViewBase, opens nothing and
                    // yields Normal, the same value an exception or a modeless window gives.
                    return ViewResult.Normal;
                }

                if (midafenWindow)
                {
                    return ShowMidafenWindow(viewBase, title);
                }
                else
                {
                    return ShowNormalWindow(viewBase, title);
                }
            }
            catch (Exception)
            {
            }

            return ViewResult.Normal;
        }

        public void Close(Enum key, ViewResult viewResult)
        {
            try
            {
                // Closing a window raises Closed, which removes it from mStartedWindows, so the
                // loop runs over a copy; walking the live list while it shrinks would throw.
                foreach (var window in new List<Window>(mStartedWindows))
                {
                    // Window.Tag holds the enum key set in CreateView, and keys are compared by
                    // name, so members of different enum types with the same name match each
                    // other; all matching windows close.
                    if (window.Tag.ToString() == key.ToString())
                    {
                        var view = GetView(window);

                        if (view != null)
                        {
                            // The result is stored on the view before closing so that
                            // HostWindowClosing passes it to the view model and a modal ShowDialog
                            // caller reads it once ShowDialog returns.
                            view.ViewResult = viewResult;
                        }

                        window.Close();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private ViewBase CreateView(Enum key, ViewModelBase viewModel)
        {
            foreach (var item in mViews)
            {
                if (item.Key == key.ToString())
                {
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // view type; a missing one throws, which callers swallow.
                    var view = Activator.CreateInstance(item.Value) as ViewBase;

                    if (view == null)
                    {
                        return null;
                    }

                    // Storing the key in Tag is how windows are later matched to keys, since the
                    // hosts copy it to Window.Tag.
                    view.Tag = key;
                    // Every created view reports language changes here, which then spreads the
                    // language to all started windows.
                    view.LanguageChanged += ViewLanguageChanged;

                    if (!String.IsNullOrEmpty(mLanguage))
                    {
                        view.SetLanguage(mLanguage, false);
                    }

                    view.DataContext = viewModel;

                    return view;
                }
            }

            return null;
        }

        private ViewResult ShowMidafenWindow(ViewBase viewBase, string title)
        {
            try
            {
                if (viewBase == null)
                {
                    return ViewResult.Normal;
                }

                // The styled window sizes itself by hand: ViewBaseSizeChanged sets its size from
                // the view's first layout, hence SizeToContent.Manual.
                var window = new MidafenWindow();
                window.NormalIcon = Icon;
                window.BigIconNormal = BigIconNormal;
                window.BigIconHover = BigIconHover;
                window.BigIconPressed = BigIconPressed;
                window.SubIcon = SubIcon;
                window.SizeToContent = SizeToContent.Manual;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                // No break: when more than one started window reports IsActive, the last one in
                // the list becomes the owner.
                foreach (var startedWindow in mStartedWindows)
                {
                    if (startedWindow.IsActive)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        window.Owner = startedWindow;
                    }
                }

                // A Windows Forms form can't be a WPF Owner, so its handle is set through
                // WindowInteropHelper; window.Owner stays null, which means SetStartupLocation and
                // the side placements that need Owner don't apply here.
                if (window.Owner == null && MainForm != null)
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    var helper = new WindowInteropHelper(window);
                    helper.Owner = MainForm.Handle;

                    // Keyboard input to a WPF window shown without a dialog from Windows Forms
                    // needs this interop call.
                    ElementHost.EnableModelessKeyboardInterop(window);
                }

                window.SizeChanged += HostWindowSizeChanged;
                window.ContentRendered += HostWindowActivated;
                window.Closing += HostWindowClosing;
                window.Closed += HostWindowClosed;
                viewBase.SizeChanged += ViewBaseSizeChanged;

                // Only one tray icon field exists per service, so a second tray-enabled window
                // replaces the first icon's reference, and only closing the window of the current
                // icon disposes it.
                if (viewBase.MinimizeToTray)
                {
                    // The icon is converted from the WPF image to a GDI bitmap by encoding it as
                    // BMP into a memory stream and reading it back, since NotifyIcon takes only a
                    // System.Drawing.Icon.
                    mNotifyIcon = new NotifyIcon();
                    mNotifyIcon.Text = viewBase.Title;

                    MemoryStream outStream = new MemoryStream();
                    BmpBitmapEncoder enc = new BmpBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(Icon.UriSource));
                    enc.Save(outStream);
                    System.Drawing.Bitmap bitmap = System.Drawing.Image.FromStream(outStream) as System.Drawing.Bitmap;

                    if (bitmap != null)
                    {
                        mNotifyIcon.Icon = System.Drawing.Icon.FromHandle(bitmap.GetHicon());
                    }

                    // The window is kept in the icon's Tag so NotifyIconClick and
                    // HostWindowClosing can tell which window the icon belongs to.
                    mNotifyIcon.Tag = window;
                    mNotifyIcon.Click += NotifyIconClick;
                    // A tray window is always shown modelessly, because a hidden modal dialog
                    // would block its owner; its ShowView call therefore returns Normal at once.
                    viewBase.Modeless = true;
                    window.StateChanged += HostWindowStateChanged;
                    window.IsVisibleChanged += HostWindowIsVisibleChanged;
                }

                window.MidafenContent = viewBase;
                window.BigTitleBar = viewBase.BigTitleBar;
                // The view's own resources apply only when the service has none; a service-wide
                // dictionary replaces them entirely rather than merging.
                window.Resources = viewBase.Resources;

                if (Resources != null)
                {
                    window.Resources = Resources;
                }

                window.Tag = viewBase.Tag;
                window.ResizeMode = viewBase.ResizeMode;

                // Frameless forces NoResize, so the switch below then hides all three caption
                // buttons whatever ResizeMode the view asked for.
                if (viewBase.Frameless)
                {
                    window.WindowStyle = WindowStyle.None;
                    window.ResizeMode = ResizeMode.NoResize;
                }

                switch (window.ResizeMode)
                {
                    case ResizeMode.CanMinimize:
                    if (window.MaximizeButton != null)
                    {
                        window.MaximizeButton.Visibility = Visibility.Collapsed;
                    }

                    if (window.RestoreButton != null)
                    {
                        window.RestoreButton.Visibility = Visibility.Collapsed;
                    }

                    break;

                    case ResizeMode.NoResize:
                    if (window.MinimizeButton != null)
                    {
                        window.MinimizeButton.Visibility = Visibility.Collapsed;
                    }

                    if (window.MaximizeButton != null)
                    {
                        window.MaximizeButton.Visibility = Visibility.Collapsed;
                    }

                    if (window.RestoreButton != null)
                    {
                        window.RestoreButton.Visibility = Visibility.Collapsed;
                    }

                    break;
                }

                switch (viewBase.ViewState)
                {
                    case ViewState.Normal:
                    window.WindowState = WindowState.Normal;
                    break;

                    // A window that opens maximized offers Restore instead of Maximize, even when
                    // the resize switch above had collapsed both.
                    case ViewState.Maximized:
                    window.WindowState = WindowState.Maximized;

                    if (window.MaximizeButton != null)
                    {
                        window.MaximizeButton.Visibility = Visibility.Collapsed;
                    }

                    if (window.RestoreButton != null)
                    {
                        window.RestoreButton.Visibility = Visibility.Visible;
                    }

                    break;

                    case ViewState.Minimized:
                    window.WindowState = WindowState.Minimized;
                    break;
                }

                window.ShowInTaskbar = viewBase.ShowInTaskbar;
                window.Topmost = viewBase.AlwaysOnTop;

                // An explicit title wins over the view's localized Title, though
                // ViewBaseLanguageChanged replaces it with the localized Title on the next
                // language change.
                if (String.IsNullOrEmpty(title))
                {
                    window.Title = viewBase.GetText(viewBase.Title);
                }
                else
                {
                    window.Title = title;
                }

                viewBase.LanguageChanged += ViewBaseLanguageChanged;
                window.SubTitle = viewBase.GetText(viewBase.SubTitle);

                // Set after the frameless step, so a view that is both Toolbox and Frameless gets
                // a tool window frame with NoResize.
                if (viewBase.Toolbox)
                {
                    window.WindowStyle = WindowStyle.ToolWindow;
                }

                if (viewBase.Modeless)
                {
                    window.Show();

                    return ViewResult.Normal;
                }
                else
                {
                    // ShowDialog blocks until the window closes; the result is then read from the
                    // view, where Close or the view itself left it.
                    window.ShowDialog();

                    var view = GetView(window);

                    if (view != null)
                    {
                        return view.ViewResult;
                    }
                }
            }
            catch (Exception)
            {
            }

            return ViewResult.Normal;
        }

        /// <summary>
        /// Differs from the styled host in sizing and chrome: the window sizes to its content, has
        /// no caption buttons to adjust and no subtitle, and ViewBaseSizeChanged ignores it, so
        /// SetStartupLocation never runs for it.
        /// </summary>
        private ViewResult ShowNormalWindow(ViewBase viewBase, string title)
        {
            try
            {
                if (viewBase == null)
                {
                    return ViewResult.Normal;
                }

                var window = new Window();
                // Icon.UriSource must be set; an image built without a URI throws here and the
                // exception makes the call return Normal.
                window.Icon = BitmapFrame.Create(Icon.UriSource);
                window.SizeToContent = SizeToContent.WidthAndHeight;
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

                foreach (var startedWindow in mStartedWindows)
                {
                    if (startedWindow.IsActive)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        window.Owner = startedWindow;
                    }
                }

                if (window.Owner == null && MainForm != null)
                {
                    window.WindowStartupLocation = WindowStartupLocation.CenterOwner;

                    var helper = new WindowInteropHelper(window);
                    helper.Owner = MainForm.Handle;

                    ElementHost.EnableModelessKeyboardInterop(window);
                }

                window.SizeChanged += HostWindowSizeChanged;
                window.ContentRendered += HostWindowActivated;
                window.Closing += HostWindowClosing;
                window.Closed += HostWindowClosed;
                viewBase.SizeChanged += ViewBaseSizeChanged;

                if (viewBase.MinimizeToTray)
                {
                    mNotifyIcon = new NotifyIcon();
                    mNotifyIcon.Text = viewBase.Title;

                    MemoryStream outStream = new MemoryStream();
                    BmpBitmapEncoder enc = new BmpBitmapEncoder();
                    enc.Frames.Add(BitmapFrame.Create(Icon.UriSource));
                    enc.Save(outStream);
                    System.Drawing.Bitmap bitmap = System.Drawing.Image.FromStream(outStream) as System.Drawing.Bitmap;

                    if (bitmap != null)
                    {
                        mNotifyIcon.Icon = System.Drawing.Icon.FromHandle(bitmap.GetHicon());
                    }

                    mNotifyIcon.Tag = window;
                    mNotifyIcon.Click += NotifyIconClick;
                    viewBase.Modeless = true;
                    window.StateChanged += HostWindowStateChanged;
                    window.IsVisibleChanged += HostWindowIsVisibleChanged;
                }

                window.Content = viewBase;
                window.Resources = viewBase.Resources;

                if (Resources != null)
                {
                    window.Resources = Resources;
                }

                window.Tag = viewBase.Tag;
                window.ResizeMode = viewBase.ResizeMode;

                if (viewBase.Frameless)
                {
                    window.WindowStyle = WindowStyle.None;
                    window.ResizeMode = ResizeMode.NoResize;
                }

                switch (viewBase.ViewState)
                {
                    case ViewState.Normal:
                    window.WindowState = WindowState.Normal;
                    break;

                    case ViewState.Maximized:
                    window.WindowState = WindowState.Maximized;
                    break;

                    case ViewState.Minimized:
                    window.WindowState = WindowState.Minimized;
                    break;
                }

                window.ShowInTaskbar = viewBase.ShowInTaskbar;
                window.Topmost = viewBase.AlwaysOnTop;

                if (String.IsNullOrEmpty(title))
                {
                    window.Title = viewBase.GetText(viewBase.Title);
                }
                else
                {
                    window.Title = title;
                }

                viewBase.LanguageChanged += ViewBaseLanguageChanged;

                if (viewBase.Toolbox)
                {
                    window.WindowStyle = WindowStyle.ToolWindow;
                }

                if (viewBase.Modeless)
                {
                    window.Show();

                    return ViewResult.Normal;
                }
                else
                {
                    window.ShowDialog();
                    var view = GetView(window);

                    if (view != null)
                    {
                        return view.ViewResult;
                    }
                }
            }
            catch (Exception)
            {
            }

            return ViewResult.Normal;
        }

        /// <summary>
        /// Places a window from the view's StartupLocation once its size is known; only the two
        /// centring modes are handled here, the side placements are in HostWindowSizeChanged.
        /// </summary>
        private void SetStartupLocation(Window window)
        {
            var viewBase = GetView(window);

            if (viewBase == null)
            {
                return;
            }

            switch (viewBase.StartupLocation)
            {
                case ViewStartupLocation.CenterScreen:
                window.WindowStartupLocation = WindowStartupLocation.Manual;

                // Single screen: centred in the working area, e.g. width 1920 and window 800 give
                // Left = (1920 - 800) / 2 = 560; the area's own offset is not added.
                if (Screen.AllScreens.Length == 1)
                {
                    window.Left = (Screen.AllScreens[0].WorkingArea.Width - window.Width) / 2;
                    window.Top = (Screen.AllScreens[0].WorkingArea.Height - window.Height) / 2;
                }
                else
                {
                    // Several screens: widths are summed in AllScreens order, and each sum the
                    // cursor X exceeds moves to the next screen and its left edge, treating the
                    // screens as a left-to-right row starting at X 0.
                    var screen = 0;
                    var width = 0;
                    var left = 0;
                    var point = new Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y);

                    foreach (var scr in Screen.AllScreens)
                    {
                        width += scr.Bounds.Width;

                        if (point.X > width)
                        {
                            screen++;
                            left = width;
                        }
                    }

                    // Example: two 1920-wide screens, cursor X 2500: after the first screen width
                    // is 1920 and 2500 > 1920, so screen is 1 and left is 1920; after the second
                    // the sum is 3840 and nothing changes, so Left = 1920 + (1920 - 800) / 2 =
                    // 2480.
                    window.Left = left + (Screen.AllScreens[screen].WorkingArea.Width - window.Width) / 2;
                    window.Top = (Screen.AllScreens[screen].WorkingArea.Height - window.Height) / 2;
                }

                break;

                case ViewStartupLocation.CenterOwner:
                var owner = window.Owner;

                if (owner == null)
                {
                    // Without a WPF owner, which includes the MainForm case, the position set
                    // earlier stays.
                    return;
                }

                window.WindowStartupLocation = WindowStartupLocation.Manual;
                // Example: owner Left 100 and Width 1000 with a 400-wide window give Left = 100 +
                // (1000 - 400) / 2 = 400.
                window.Left = owner.Left + (owner.Width - window.Width) / 2;
                window.Top = owner.Top + (owner.Height - window.Height) / 2;
                break;
            }
        }

        // Events

        private void HostWindowSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Only the first sizing, from (0, 0), places the window; later resizes leave it
                // where the user put it.
                if (e.PreviousSize != new Size(0, 0))
                {
                    return;
                }

                var window = sender as Window;

                if (window == null)
                {
                    return;
                }

                var viewBase = GetView(window);

                if (viewBase == null)
                {
                    return;
                }

                switch (viewBase.StartupLocation)
                {
                    case ViewStartupLocation.TopOwner:
                    // The side placements apply only to modeless windows with a WPF owner, docking
                    // them against the owner's edge using the new ActualWidth or ActualHeight.
                    if (window.Owner != null && viewBase.Modeless)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = window.Owner.Left;
                        // Example: owner Top 300 and window ActualHeight 200 give Top = 100, so
                        // the window's bottom touches the owner's top.
                        window.Top = window.Owner.Top - window.ActualHeight;
                    }

                    break;

                    case ViewStartupLocation.RightOwner:
                    if (window.Owner != null && viewBase.Modeless)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = window.Owner.Left + window.Owner.ActualWidth;
                        window.Top = window.Owner.Top;
                    }

                    break;

                    case ViewStartupLocation.BottomOwner:
                    if (window.Owner != null && viewBase.Modeless)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = window.Owner.Left;
                        window.Top = window.Owner.Top + window.Owner.ActualHeight;
                    }

                    break;

                    case ViewStartupLocation.LeftOwner:
                    if (window.Owner != null && viewBase.Modeless)
                    {
                        window.WindowStartupLocation = WindowStartupLocation.Manual;
                        window.Left = window.Owner.Left - window.ActualWidth;
                        window.Top = window.Owner.Top;
                    }

                    break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles ContentRendered, which WPF raises once per window, so each window is listed and
        /// started at most once.
        /// </summary>
        private void HostWindowActivated(object sender, EventArgs e)
        {
            try
            {
                var window = sender as Window;

                if (window == null)
                {
                    return;
                }

                var viewModel = GetViewModel(window);

                if (viewModel == null)
                {
                    return;
                }

                // Windows without a ViewModelBase return above and are never listed, so they can't
                // become owners, Close by key can't find them and language changes skip them.
                mStartedWindows.Add(window);
                viewModel.OnStartup();
            }
            catch(Exception)
            {
            }
        }

        private void HostWindowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                var window = sender as Window;

                if (window == null)
                {
                    return;
                }

                var viewModel = GetViewModel(window);
                var viewBase = GetView(window);

                if (viewModel == null)
                {
                    return;
                }

                // OnClose can veto the close by returning false; only when it agrees does
                // Close(result) run on the view model, so a vetoed close calls nothing further.
                if (!viewModel.OnClose(viewBase.ViewResult))
                {
                    e.Cancel = true;
                }
                else
                {
                    viewModel.Close(viewBase.ViewResult);
                }

                // Only a close that goes ahead removes the tray icon, and only the icon of this
                // window, so a vetoed close or another window's close keeps it.
                if (!e.Cancel && mNotifyIcon != null && mNotifyIcon.Tag == window)
                {
                    mNotifyIcon.Dispose();
                    mNotifyIcon = null;
                }
            }
            catch (Exception)
            {
            }
        }

        private void HostWindowClosed(object sender, EventArgs e)
        {
            try
            {
                var window = sender as Window;

                if (window == null)
                {
                    return;
                }

                // Leaving the list here, after Closed, is why a closed window no longer serves as
                // owner or receives languages.
                mStartedWindows.Remove(window);
            }
            catch (Exception)
            {
            }
        }

        private void HostWindowStateChanged(object sender, EventArgs e)
        {
            // Without a current tray icon, minimizing behaves as usual.
            if (mNotifyIcon == null)
            {
                return;
            }

            var window = sender as Window;

            if (window == null)
            {
                return;
            }

            if (window.WindowState == WindowState.Minimized)
            {
                // Minimizing a tray window hides it instead, and the hide makes
                // HostWindowIsVisibleChanged show the tray icon.
                window.Hide();
            }
            else
            {
                // Normal or Maximized is stored so a tray click can bring the window back in the
                // state it had before it was minimized.
                mStoredWindowState = window.WindowState;
            }
        }

        private void HostWindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (mNotifyIcon == null)
            {
                return;
            }

            var window = sender as Window;

            if (window != null)
            {
                // The icon is shown exactly while its window is hidden, so the window and its tray
                // icon are never both visible.
                mNotifyIcon.Visible = !window.IsVisible;
            }
        }

        private void NotifyIconClick(object sender, EventArgs e)
        {
            if (mNotifyIcon == null)
            {
                return;
            }

            // The icon's Tag names its window, and it is the window that last created the shared
            // icon.
            var window = mNotifyIcon.Tag as Window;

            if (window != null)
            {
                // Showing the window first raises IsVisibleChanged, which hides the icon; the
                // stored state then undoes the minimize that hid it.
                window.Show();
                window.WindowState = mStoredWindowState;
            }
        }

        private void ViewBaseSizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                // Only the view's first layout sizes the window; the size reset at the end raises
                // SizeChanged again, which stops here because the previous size is no longer (0,
                // 0).
                if (e.PreviousSize != new Size(0, 0))
                {
                    return;
                }

                var viewBase = sender as ViewBase;

                if (viewBase == null)
                {
                    return;
                }

                var window = Window.GetWindow(viewBase);
                var midafenWindow = window as MidafenWindow;

                // Only a MidafenWindow hosting this very view is sized here; a plain Window sizes
                // itself through SizeToContent.
                if (midafenWindow == null || midafenWindow.MidafenContent != viewBase)
                {
                    return;
                }

                var width = viewBase.Width;

                // A view without a set Width (NaN) uses the width it measured instead.
                if (Double.IsNaN(width) || Double.IsInfinity(width))
                {
                    width = viewBase.DesiredSize.Width;
                }

                var height = viewBase.Height;

                if (Double.IsNaN(height) || Double.IsInfinity(height))
                {
                    height = viewBase.DesiredSize.Height;
                }

                // The window gets the view's size plus its frame: e.g. a 600 by 400 view with
                // BorderSize 5 and TitleBarSize 30 gives 600 + 2 * 5 = 610 wide and 400 + 5 + 30 =
                // 435 high, the title bar taking the place of the top border.
                midafenWindow.Width = width + 2 * midafenWindow.BorderSize;
                midafenWindow.Height = height + midafenWindow.BorderSize + midafenWindow.TitleBarSize;
                // Clearing the view's fixed size lets it stretch with the window when the user
                // resizes it later.
                viewBase.Height = Double.NaN;
                viewBase.Width = Double.NaN;

                // Runs after the window size is set, because the centring arithmetic reads
                // window.Width and window.Height.
                SetStartupLocation(midafenWindow);
            }
            catch (Exception)
            {
            }
        }

        private void ViewBaseLanguageChanged(object sender, LanguageArgs e)
        {
            var viewBase = sender as ViewBase;

            if (viewBase == null)
            {
                return;
            }

            var window = Window.GetWindow(viewBase);

            if (window == null)
            {
                return;
            }

            // The title is read from the view's Title key again through GetText, now in the new
            // language.
            window.Title = viewBase.GetText(viewBase.Title);
            var midafenWindow = window as MidafenWindow;

            if (midafenWindow == null)
            {
                return;
            }

            if (midafenWindow.MinimizeButton != null)
            {
                // The caption button tooltips come from fixed text keys looked up in the view, so
                // each view that uses a MidafenWindow needs those keys for translated tooltips.
                midafenWindow.MinimizeButton.ToolTip = viewBase.GetText("MinimizeToolTip");
            }

            if (midafenWindow.MaximizeButton != null)
            {
                midafenWindow.MaximizeButton.ToolTip = viewBase.GetText("MaximizeToolTip");
            }

            if (midafenWindow.RestoreButton != null)
            {
                midafenWindow.RestoreButton.ToolTip = viewBase.GetText("RestoreToolTip");
            }

            if (midafenWindow.CloseButton != null)
            {
                midafenWindow.CloseButton.ToolTip = viewBase.GetText("CloseToolTip");
            }
        }

        // Dialogs

        /// <summary>
        /// Fills the placeholders of a message text with its arguments, when any are given.
        /// </summary>
        private string FormatMessageText(string text, object[] textArgs)
        {
            return textArgs != null && textArgs.Length > 0 ? String.Format(UserCulture, text, textArgs) : text;
        }

        public virtual MessageResult ShowMessage(string text, string caption, params object[] textArgs)
        {
            // The textArgs, when given, fill the placeholders of the text.
            var result = MessageBox.Show(FormatMessageText(text, textArgs), caption);

            // A box closed without a button (None) and any unmapped result both count as Ok.
            switch (result)
            {
                case MessageBoxResult.None:
                {
                    return MessageResult.Ok;
                }

                case MessageBoxResult.OK:
                {
                    return MessageResult.Ok;
                }

                case MessageBoxResult.Cancel:
                {
                    return MessageResult.Cancel;
                }

                case MessageBoxResult.Yes:
                {
                    return MessageResult.Yes;
                }

                case MessageBoxResult.No:
                {
                    return MessageResult.No;
                }

                default:
                {
                    return MessageResult.Ok;
                }
            }
        }

        public virtual MessageResult ShowMessage(string text, string caption, MessageButton button, params object[] textArgs)
        {
            // OK is the default, so a MessageButton value not listed below shows a single OK
            // button.
            var buttons = MessageBoxButton.OK;

            switch (button)
            {
                case MessageButton.OkCancel:
                {
                    buttons = MessageBoxButton.OKCancel;
                    break;
                }

                case MessageButton.YesNo:
                {
                    buttons = MessageBoxButton.YesNo;
                    break;
                }

                case MessageButton.YesNoCancel:
                {
                    buttons = MessageBoxButton.YesNoCancel;
                    break;
                }
            }

            var result = MessageBox.Show(FormatMessageText(text, textArgs), caption, buttons);

            switch (result)
            {
                case MessageBoxResult.None:
                {
                    return MessageResult.Ok;
                }

                case MessageBoxResult.OK:
                {
                    return MessageResult.Ok;
                }

                case MessageBoxResult.Cancel:
                {
                    return MessageResult.Cancel;
                }

                case MessageBoxResult.Yes:
                {
                    return MessageResult.Yes;
                }

                case MessageBoxResult.No:
                {
                    return MessageResult.No;
                }

                default:
                {
                    return MessageResult.Ok;
                }
            }
        }

        public virtual MessageResult ShowMessage(string text, string caption, MessageButton button, MessageIcon icon, params object[] textArgs)
        {
            var buttons = MessageBoxButton.OK;

            switch (button)
            {
                case MessageButton.OkCancel:
                {
                    buttons = MessageBoxButton.OKCancel;
                    break;
                }

                case MessageButton.YesNo:
                {
                    buttons = MessageBoxButton.YesNo;
                    break;
                }

                case MessageButton.YesNoCancel:
                {
                    buttons = MessageBoxButton.YesNoCancel;
                    break;
                }
            }
            // A MessageIcon value not listed below shows no image; Error, Hand and Stop share one
            // image, as do Information and Asterisk, and Warning and Exclamation.
            var messageImage = MessageBoxImage.None;

            switch (icon)
            {
                case MessageIcon.Asterisk:
                {
                    messageImage = MessageBoxImage.Asterisk;
                    break;
                }

                case MessageIcon.Error:
                {
                    messageImage = MessageBoxImage.Hand;
                    break;
                }

                case MessageIcon.Exclamation:
                {
                    messageImage = MessageBoxImage.Exclamation;
                    break;
                }

                case MessageIcon.Hand:
                {
                    messageImage = MessageBoxImage.Hand;
                    break;
                }

                case MessageIcon.Information:
                {
                    messageImage = MessageBoxImage.Asterisk;
                    break;
                }

                case MessageIcon.Question:
                {
                    messageImage = MessageBoxImage.Question;
                    break;
                }

                case MessageIcon.Stop:
                {
                    messageImage = MessageBoxImage.Hand;
                    break;
                }

                case MessageIcon.Warning:
                {
                    messageImage = MessageBoxImage.Exclamation;
                    break;
                }
            }

            var result = MessageBox.Show(FormatMessageText(text, textArgs), caption, buttons, messageImage);

            switch (result)
            {
                case MessageBoxResult.None:
                {
                    return MessageResult.Ok;
                }

                case MessageBoxResult.OK:
                {
                    return MessageResult.Ok;
                }

                case MessageBoxResult.Cancel:
                {
                    return MessageResult.Cancel;
                }

                case MessageBoxResult.Yes:
                {
                    return MessageResult.Yes;
                }

                case MessageBoxResult.No:
                {
                    return MessageResult.No;
                }

                default:
                {
                    return MessageResult.Ok;
                }
            }
        }

        public string OpenFile(string initialDirectory, string defaultFileName, string extension, string filter)
        {
            try
            {
                var dialog = new OpenFileDialog();
                dialog.InitialDirectory = initialDirectory;
                dialog.FileName = defaultFileName;
                dialog.DefaultExt = extension;
                dialog.Filter = filter;
                // ShowDialog returns a nullable bool, so comparing with true counts both false and
                // null as a cancel.
                var result = dialog.ShowDialog();

                if (result == true)
                {
                    return dialog.FileName;
                }
            }
            catch (Exception)
            {
            }

            // Cancel and any exception both return an empty string, so callers test for empty
            // rather than null.
            return String.Empty;
        }

        public string SaveFile(string initialDirectory, string defaultFileName, string extension, string filter)
        {
            try
            {
                var dialog = new SaveFileDialog();
                dialog.InitialDirectory = initialDirectory;
                dialog.FileName = defaultFileName;
                dialog.DefaultExt = extension;
                dialog.Filter = filter;
                var result = dialog.ShowDialog();

                if (result == true)
                {
                    return dialog.FileName;
                }
            }
            catch (Exception)
            {
            }

            // An empty string means the user cancelled or the dialog failed; nothing is written
            // here, only the chosen path is returned.
            return String.Empty;
        }

        public void PrintText(DocumentPaginator paginator, string jobDescription)
        {
            try
            {
                var dialog = new PrintDialog();
                // All pages are selected at first, but the user may enter a page range in the
                // dialog.
                dialog.PageRangeSelection = PageRangeSelection.AllPages;
                dialog.UserPageRangeEnabled = true;
                var result = dialog.ShowDialog();

                // Printing happens only when the user confirms; a cancelled dialog or a print
                // error prints nothing and reports nothing.
                if (result == true)
                {
                    dialog.PrintDocument(paginator, jobDescription);
                }
            }
            catch (Exception)
            {
            }
        }

        public void PrintVisual(Visual visual, string jobDescription)
        {
            try
            {
                var dialog = new PrintDialog();
                dialog.PageRangeSelection = PageRangeSelection.AllPages;
                dialog.UserPageRangeEnabled = true;
                var result = dialog.ShowDialog();

                // The visual is sent as one print job under the given description once the user
                // confirms.
                if (result == true)
                {
                    dialog.PrintVisual(visual, jobDescription);
                }
            }
            catch (Exception)
            {
            }
        }

        // Misc

        private ViewBase GetView(Window window)
        {
            // Styled windows host the view in MidafenContent; plain windows host it in Content.
            if (window is MidafenWindow)
            {
                // MidafenContent is read through the MidafenWindow cast, not through
                // Window.Content.
                return (window as MidafenWindow).MidafenContent as ViewBase;
            }

            return window.Content as ViewBase;
        }

        private ViewModelBase GetViewModel(Window window)
        {
            // Null is returned when the window holds no ViewBase or the view's DataContext isn't a
            // ViewModelBase; callers treat either case as no view model.
            var viewBase = GetView(window);

            if (viewBase == null)
            {
                return null;
            }

            return viewBase.DataContext as ViewModelBase;
        }

        private void ViewLanguageChanged(object sender, LanguageArgs e)
        {
            // Stored first so views created afterwards, through CreateView, start in this language
            // too.
            mLanguage = e.Language;

            foreach (var window in mStartedWindows)
            {
                var viewBase = GetView(window);

                if (viewBase != null)
                {
                    // The view that raised the change is itself in the list when started, so it
                    // gets SetLanguage again with the same language.
                    viewBase.SetLanguage(mLanguage, false);
                    // So every window's title and caption tooltips are renewed, not only those of
                    // the view that switched.
                    ViewBaseLanguageChanged(viewBase, e);
                }
            }
        }

        #endregion
    }
}
