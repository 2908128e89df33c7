using System;
using System.Windows.Input;

namespace Midafen.MVVM
{
    /// <summary>
    /// A command that runs an action of its view model while <see cref="ExecuteEnable"/> is set.
    /// </summary>
    public class ViewModelCommand : ICommand
    {
        private readonly Action<object> mExecute;
        private bool mExecuteEnable = true;

        /// <summary>
        /// Initializes a new, enabled instance of the <see cref="ViewModelCommand"/> class.
        /// </summary>
        /// <param name="execute">The action to run; it gets the command parameter.</param>
        public ViewModelCommand(Action<object> execute)
        {
            mExecute = execute;
        }

        /// <summary>
        /// Raised when <see cref="ExecuteEnable"/> changes, so bound controls enable or disable.
        /// </summary>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Gets or sets whether the command can run.
        /// </summary>
        public bool ExecuteEnable
        {
            get
            {
                return mExecuteEnable;
            }

            set
            {
                if (mExecuteEnable == value)
                {
                    return;
                }

                mExecuteEnable = value;
                var handler = CanExecuteChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Returns <see cref="ExecuteEnable"/>.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return mExecuteEnable;
        }

        /// <summary>
        /// Runs the action with the parameter, unless the command is disabled.
        /// </summary>
        public void Execute(object parameter)
        {
            if (mExecuteEnable && mExecute != null)
            {
                mExecute(parameter);
            }
        }
    }
}
