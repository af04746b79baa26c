/*
 * Runs a start/stop toggle around a DispatcherTimer that advances m_Percent from 0 toward 1 in
 * steps of 0.01. Button_Click either stops the timer or resets the percentage and starts it, and
 * each path calls StartChange with the new state. The tick handler stops everything itself once
 * the value passes 1, and closing the window stops the timer.
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting.ViewModels;


namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// NetScanView.xaml 的交互逻辑
    /// </summary>
    public partial class NetScanView
    {
        DispatcherTimer m_Timer1 = new DispatcherTimer();
        double m_Percent = 0.0;
        bool m_IsStart = false;
        public NetScanView()
        {
            InitializeComponent();
        }

        void M_Timer1_Tick(object sender, EventArgs e)
        {
            m_Percent += 0.01;
            // Clamped to 1 so a finished run reads exactly full; getting here takes about a
            // hundred ticks.
            if (m_Percent > 1)
            {
                m_Percent = 1;
                m_Timer1.Stop();
                m_IsStart = false;
                StartChange(m_IsStart);
            }
        }
        private void StartChange(bool bState)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (m_IsStart)
            {
                m_Timer1.Stop();
                m_IsStart = false;
            }
            else
            {
                m_Percent = 0;
                m_Timer1.Start();
                m_IsStart = true;
            }

            StartChange(m_IsStart);
        }
        //窗体关闭，停止定时器
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            m_Timer1.Stop();
        }
    }

}
