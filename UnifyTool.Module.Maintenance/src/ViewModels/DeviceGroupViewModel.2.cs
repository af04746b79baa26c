/*
 * A Caliburn.Micro screen marked with the ViewModel attribute. It writes a separator line to the
 * console when it is constructed and again when it is initialized. Activation is passed straight
 * to the base screen. BrowseCodeAction, ChkAll and ChOneData can be called but take no action.
 */
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Application.UiModel;
using Honeywell.Style.AttachedProperties;
using Honeywell.Style.Interfaces;
using Microsoft.Win32;
using Newtonsoft.Json;
using Org.BouncyCastle.Asn1.X509;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using UnifyTool.Core.Entity;
using UnifyTool.DeviceCommunication.Common;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Constants;
using UnifyTool.Module.Maintenance;
using UnifyTool.Module.Maintenance.Services.Interface;
using UnifyTool.Module.Maintenance.Views;
using UnifyTool.Module.Maintenance.WinSCP;
using UnifyTool.Module.Maintenance.WinSCP.Constants;
using UnifyTool.Module.Maintenance.WinSCP.Extensions;
using UnifyTool.Module.Maintenance.WinSCP.Util;
using UnifyTool.Module.Security.Service.Helper;
using UnifyTool.Module.WinScp;
using UnifyTool.Util;
using UnifyTool.Util.Constants.Device;
using YamlDotNet.Serialization;

namespace UnifyTool.Module.Maintenance.ViewModels
{
    /// <summary>
    /// The class implements INotifyPropertyChanged directly, and Screen already supplies it through
    /// its base classes. It declares no properties of its own.
    /// </summary>
    [ViewModel]
    public class DeviceGroupViewModel : Screen, INotifyPropertyChanged
    {
        public DeviceGroupViewModel()
        {
            Console.WriteLine("========================");
        }

        protected override void OnInitialize()
        {
            Console.WriteLine("========================");
            // Calling the base keeps Caliburn.Micro's screen lifecycle and its initialization
            // state intact.
            base.OnInitialize();
        }



        protected override void OnActivate()
        {
            base.OnActivate();
        }



        public void BrowseCodeAction()
        {
            
        }


        /// <summary>
        /// The sender and EventArgs signature matches an event handler, so this can be wired to a
        /// check box event. It ignores both arguments.
        /// </summary>
        public void ChkAll(object sender, EventArgs
            e)
        {

        }


        public void ChOneData(object sender, EventArgs e)
        {

           
        }

    }
}
