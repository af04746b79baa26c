using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Helper;
using Honeywell.Application.Interfaces;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using System.Threading.Tasks;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    public class NetScanViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// Gets or sets the DialogParent
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Sets the dialog result
        /// </summary>
        /// <param name="result">Result</param>
        public void SetDialogResult(DialogResult result)
        {
            // DialogParent must be assigned before this runs.
            DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Represents the screen to manage all the messages
        /// </summary>
        private IDialogManager _dialogManager;
        /// <summary>
        /// Initializes a new instance of the NetScanViewModel
        /// </summary>
        /// <param name="dialogManager">Screen to handle the errors</param>
        public NetScanViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
            // Started from the constructor, so the busy indicator is already running when the
            // dialog is first shown.
            StartLongProcess();
        }

        public void Rotate()
        {
            Storyboard storyboard = new Storyboard();
            DoubleAnimation RotateTransformAngle = new DoubleAnimation();
            RotateTransform rtransform = new RotateTransform();

        }

        /// <summary>
        /// Runs fire-and-forget because it is async void. The constructor returns at the first
        /// await, and no caller can await the scan or observe its completion.
        /// </summary>
        public async void StartLongProcess()
        {
            // Disposing the indicator when the block exits after the delay hides it, so it stays
            // visible for about five seconds.
            using (new BusyScreenIndicator(this, "Scanning the network...", false))
            {
                // Simulated 5s delay
                await Task.Delay(TimeSpan.FromSeconds(5));
            }

            await Task.Delay(0);
        }

        public void Ok()
        {
            SetDialogResult(DialogResult.Ok);
        }

    }
}
