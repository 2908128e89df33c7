namespace Midafen.MVVM.Enums
{
    /// <summary>
    /// How a view ended; a modal ShowView returns it.
    /// </summary>
    public enum ViewResult
    {
        /// <summary>No result.</summary>
        None,

        /// <summary>The view was not shown, was shown modeless, or closed normally.</summary>
        Normal,

        /// <summary>The view was accepted.</summary>
        Ok,

        /// <summary>The view was cancelled.</summary>
        Cancel,

        /// <summary>The view was answered with yes.</summary>
        Yes,

        /// <summary>The view was left without a result (the default of every view).</summary>
        Escape
    }

    /// <summary>
    /// The button a message box was closed with.
    /// </summary>
    public enum MessageResult
    {
        Ok,
        Cancel,
        Yes,
        No
    }

    /// <summary>
    /// The buttons a message box offers.
    /// </summary>
    public enum MessageButton
    {
        OK,
        OkCancel,
        YesNo,
        YesNoCancel
    }

    /// <summary>
    /// The icon a message box shows.
    /// </summary>
    public enum MessageIcon
    {
        Asterisk,
        Error,
        Exclamation,
        Hand,
        Information,
        Question,
        Stop,
        Warning
    }

    /// <summary>
    /// The state a view's window starts in.
    /// </summary>
    public enum ViewState
    {
        Normal,
        Maximized,
        Minimized
    }

    /// <summary>
    /// Where a view's window is placed: centred, or docked to a side of its owner (modeless only).
    /// </summary>
    public enum ViewStartupLocation
    {
        CenterScreen,
        CenterOwner,
        TopOwner,
        RightOwner,
        BottomOwner,
        LeftOwner
    }
}
