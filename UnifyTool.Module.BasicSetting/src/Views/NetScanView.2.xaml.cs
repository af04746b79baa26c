/*
 * Runs a timer-driven progress value from 0 to 1 that a button starts and stops. Each tick adds
 * 0.01 to m_Percent, so reaching the cap takes about 100 ticks. At the cap the timer stops itself
 * and m_IsStart goes back to false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// NetScanView.xaml 的交互逻辑
    /// </summary>
    public partial class NetScanView : UserControl
    {
        public NetScanView()
        {
            InitializeComponent();
        }
        DispatcherTimer m_Timer1 = new DispatcherTimer();
        double m_Percent = 0.0;
        Boolean m_IsStart = false;

        private void M_Timer1_Tick(object sender, EventArgs e)
        {
            m_Percent += 0.01;
            if (m_Percent > 1)
            {
                m_Percent = 1;
                m_Timer1.Stop();
                m_IsStart = false;
                StartChange(m_IsStart);
            }

        }
        private void StartChange(Boolean bState)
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
                // Starting again resets progress to zero; stopping leaves m_Percent where it was.
                m_Percent = 0.0;
                m_Timer1.Start();
                m_IsStart = true;
            }
            StartChange(m_IsStart);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the timer so no ticks run after closing.
            m_Timer1.Stop();
        }
    }
}
