/*
 * A Caliburn.Micro screen whose only visible effect is console output. The constructor writes one
 * separator line and the first initialization writes another.
 */
using System;
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Style.UiModel;
using System.Windows.Controls;
using System.Windows;
using UnifyTool.Module.BasicSetting.Log;
using System.CodeDom.Compiler;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    /// <summary>
    /// The actions are empty. The screen only writes a separator line to the console at
    /// construction and at initialization.
    /// </summary>
    [ViewModel]
    public class DeviceGroupViewModel : Screen
    {
        #region ctor
        public DeviceGroupViewModel()
        {
            System.Console.WriteLine("========================");
        }
        #endregion

        #region override

        /// <summary>
        /// Caliburn.Micro runs OnInitialize once, on the first activation, so the second separator
        /// appears once per instance and not on later activations.
        /// </summary>
        protected override void OnInitialize()
        {
            System.Console.WriteLine("========================");
            // The separator is written before the base initialization runs.
            base.OnInitialize();
        }

        protected override void OnActivate()
        {
            // Only calls the base class, so every activation behaves like a plain Screen.
            base.OnActivate();
        }

        #endregion

        #region method

        public void BrowseCodeAction()
        {

        }

        public void ChkAll(object sender, EventArgs e)
        {

        }

        public void ChOneData(object sender, EventArgs e)
        {

        }

        #endregion
    }
}
