using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Caliburn.Micro;

using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Application.Helper;

using System.Threading.Tasks;
using System.Timers;

using Timer = System.Timers.Timer;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// 网络扫描 ViewModel
    /// </summary>
    public class NetScanViewModel : Screen, IDialogScreen
    {
        private readonly IDialogManager _dialogManager;

        public IDialogParentScreen DialogParent { get; set; }

        public void SetDialogResult(DialogResult result)
        {
            this.DialogParent.SetDialogResult(result);
        }

        public NetScanViewModel(IDialogManager dialogManager)
        {
            _dialogManager = dialogManager;
            // The busy indicator starts as soon as the view model is constructed. The constructor
            // returns at the first await.
            StartLongProcess();
        }



        public void Rotate()
        {
            Storyboard stsr = new Storyboard();
            DoubleAnimation dbar = new DoubleAnimation();
            RotateTransform rtsr = new RotateTransform();
        }



        /// <summary>
        /// This is async void, so the caller cannot await it, and exceptions here never reach the
        /// constructor. The indicator is disposed when the using block ends, after about 5 s.
        /// </summary>
        public async void StartLongProcess()
        {
            using (new BusyScreenIndicator(this, "Scanning the network...", false))
            {
                // Your long run process code in here, separated with any UI code if possible.
                await Task.Delay(TimeSpan.FromSeconds(5.0));  // Dummy code for long run process
            }
            // User custom code in the ViewModel or Main thread, and can be used if the UI was updated.
            await Task.Delay(0);
        }


        /// <summary>
        /// 确认按钮
        /// </summary>
        public void Ok()
        {
            this.SetDialogResult(DialogResult.OK);
        }

    }
}
