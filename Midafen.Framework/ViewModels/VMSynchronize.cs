/*
 * Drives the synchronisation view. On startup a background worker runs the requested syncs while a
 * second worker animates the Status text. When the first worker finishes, the view is closed with
 * a Yes result. The framework's own databases are synced first when the system flag is set, which
 * needs a non-null model, and every sync result is ignored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using Midafen.Framework.Enums;
using Midafen.Framework.Models;
using Midafen.MVVM;
using Midafen.MVVM.Enums;

namespace Midafen.Framework.ViewModels
{
    public class VMSynchronize : ViewModelBase
    {
        private readonly MFramework mModel;
        private readonly List<DatabaseParameters> mDbParameters;
        /// <summary>
        /// When true, the model syncs the framework's three databases before the listed ones.
        /// </summary>
        private readonly bool mSystem;

        //VIEW STATE PROPERTIES
        public MVVMProp<string> Status { get; private set; }

        //COMMAND PROPERTIES
        public ViewModelCommand Verify { get; set; }

        public VMSynchronize(MFramework model, List<DatabaseParameters> parameters, bool system)
        {
            mModel = model;
            mDbParameters = parameters;
            mSystem = system;

            Status = new MVVMProp<string>(string.Empty);
        }

        public override void OnStartup()
        {
            try
            {
                var backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += DoSynchronize;
                backgroundWorker.RunWorkerCompleted += OnSynchronizeComplete;
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        /// <summary>
        /// Runs on a worker thread. Entries that lack an agent, a connection or a sync id are
        /// skipped, and the dot worker is cancelled only after the loop.
        /// </summary>
        private void DoSynchronize(object sender, DoWorkEventArgs e)
        {
            try
            {
                var showSynchronizeWorker = new BackgroundWorker();
                showSynchronizeWorker.DoWork += ShowSynchronizing;
                showSynchronizeWorker.WorkerSupportsCancellation = true;
                showSynchronizeWorker.RunWorkerAsync();

                if (mSystem)
                    mModel.Synchronize();

                foreach (var parameters in mDbParameters)
                {
                    if (parameters.SyncAgent == null || parameters.LocalConnection == null || string.IsNullOrEmpty(parameters.SyncId))
                        continue;

                    Synchronization.Synchronize(parameters.SyncAgent, parameters.LocalConnection, parameters.SyncId);
                }

                showSynchronizeWorker.CancelAsync();
            }
            catch (Exception ex)
            {
                Logging.LogException(ex);
            }
        }

        private void OnSynchronizeComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised after DoSynchronize returns, even when it has logged an exception.
            ViewService.Instance.Close(EEntityViews.Synchronize, ViewResult.Yes);
        }

        /// <summary>
        /// Appends a dot every 200 ms and resets to the bare text after ten, so the status shows 1
        /// to 10 dots and each cycle takes 2 s. It clears Status once cancellation is requested.
        /// </summary>
        private void ShowSynchronizing(object sender, DoWorkEventArgs e)
        {
            //show dots behind 'Sync Databases ......'
            var worker = sender as BackgroundWorker;
            if (worker == null)
                return;

            var status = "Synchronizing databases";
            // Uses the localised text when a language manager is available, and otherwise the
            // English default.
            if (LanguageManager != null)
                status = LanguageManager.GetText("StatusSynchronizing", new object[] { });

            Status.Value = status;

            var counter = 0;
            while (!worker.CancellationPending)
            {
                if (counter >= 10)
                {
                    Status.Value = status;
                    counter = 0;
                }
                Status.Value += ".";
                counter++;
                Thread.Sleep(200);
            }

            Status.Value = string.Empty;
        }
    }
}
