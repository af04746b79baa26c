/*
 * Dialog view model for the startup splash that the shell shows. It sets itself as its view's data
 * context. Apply writes an empty log.txt in the working directory when NotShown is set, then
 * reports OK to the dialog parent. CloseAction ends the whole process.
 */
using System;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using Honeywell.Application.UiModels;
using UnifyTool.Module.BasicSetting.Log;
using Honeywell.Style.UiModel;
using System.Windows;
using UnifyTool.Views;
using System.IO;

namespace UnifyTool.ViewModels
{
	[ViewModel]
	public class SplashViewModel : Screen, IDialogScreen
	{
		public SplashViewModel()
		{
		}

		public bool NotShown { get; set; }

        public IDialogParentScreen DialogParent { get; set; }

        private string strVersionInfo ;
        public string VersionInfo {
            get { return strVersionInfo; }
            set { strVersionInfo = value; }
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            (view as SplashView).DataContext = this;
        }

        public void SetDialogResult(DialogResult result)
        {
            DialogParent.SetDialogResult(result);
        }

        public void Apply()
        {
            if (NotShown)
            {
                // FileInfo.Create replaces any existing log.txt with an empty file.
                FileInfo fileInfo = new FileInfo(Environment.CurrentDirectory + @"\log.txt");
                // Create returns an open stream, which is disposed here so the file handle
                // is released at once.
                fileInfo.Create().Dispose();
            }
            SetDialogResult(DialogResult.OK);
        }

        public void CloseAction()
        {
            // Exit ends the process with code 0, so this action closes the whole application and
            // not only the dialog.
            System.Environment.Exit(0);
            TryClose();
        }
    }
}
