namespace Midafen.MVVM
{
    /// <summary>
    /// The one view service of the application, through which every view model registers, shows
    /// and closes its views and asks for message boxes and file names.
    /// </summary>
    public class ViewService : ViewServiceBase
    {
        private static readonly ViewService mInstance = new ViewService();

        private ViewService()
        {
        }

        /// <summary>
        /// Gets the single instance.
        /// </summary>
        public static ViewService Instance
        {
            get { return mInstance; }
        }
    }
}
