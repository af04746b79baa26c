/*
 * Shows a live video stream by painting raw 32-bit pixel frames from a StreamCLR callback onto a
 * canvas background. OnRGBDataBack receives each frame and passes it to ShowImage, which moves to
 * the UI thread, writes the pixels into a WriteableBitmap that is kept between frames, and swaps
 * the ImageBrush only when a new bitmap had to be made. The BIsexit flag is set on Unloaded, and
 * once it is set later frames are dropped. The control also reads the screen DPI through GDI to
 * size pl_Content in pixels, and it forwards three double-click sources to one public event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using StreamCLR;
using System.ComponentModel;
using System.Windows.Media.Media3D;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// UserPlayerView.xaml 的交互逻辑
    /// </summary>
    public partial class UserPlayerView : UserControl
    {
        public UserPlayerView()
        {
            InitializeComponent();
            // The delegate is held in a field and exposed through DtRgbData, so it stays reachable
            // for as long as this control does.
            dtRgbData = new OnRGBDataReady(OnRGBDataBack);
            BIsexit = false;
        }

        #region H264回调 为实时头

        /// <summary>
        /// StreamCLR delegate type that frame producers call with (data, width, height).
        /// </summary>
        private OnRGBDataReady dtRgbData;

        public OnRGBDataReady DtRgbData
        {
            get { return dtRgbData; }
            set { dtRgbData = value; }
        }

        /// <summary>
        /// Only the constructor clears this flag and only UserControl_Unloaded sets it; every frame
        /// path checks it before drawing.
        /// </summary>
        private bool bIsexit;

        public bool BIsexit
        {
            get { return bIsexit; }
            set { bIsexit = value; }
        }
        #region  解析数据显示
        /// <summary>
        ///VGA WriteableBitmap;
        /// </summary>
        private WriteableBitmap _drawBitmap = null;

        /// <summary>
        /// 定义回调接口处理实时头RGB数据
        /// </summary>
        public void OnRGBDataBack(byte[] data, int width, int height)
        {
            try
            {
                // Returning here drops frames that arrive after the control has been unloaded.
                if (BIsexit)
                {
                    return;
                }
                ShowImage(data, width, height);
            }
            catch (System.IO.IOException e)
            {

            }

        }
        /// <summary>
        /// 解码数据
        /// </summary>
        /// <param name="bitmapInfo"></param>
        /// <param name="newBitmap"></param>
        /// <returns></returns>
        public WriteableBitmap GetWriteableBitmap(BmpDecodeInfo bitmapInfo, out bool newBitmap)
        {

            // The bitmap is made at 96 DPI, so its Width and Height in device-independent units
            // equal its pixel counts and can be compared with the frame size.
            if (_drawBitmap == null || _drawBitmap.Width != bitmapInfo.CurSize.Width || _drawBitmap.Height != bitmapInfo.CurSize.Height)
            {
                newBitmap = true;
                _drawBitmap = new WriteableBitmap(bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height, 96, 96, PixelFormats.Bgr32, null);
                // The bitmap's own BackBufferStride is used as the source stride, so RgbData must
                // hold rows packed at exactly that stride.
                _drawBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height), bitmapInfo.RgbData, _drawBitmap.BackBufferStride, 0);
                return _drawBitmap;
            }

            else
            {
                newBitmap = false;
                _drawBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height), bitmapInfo.RgbData, _drawBitmap.BackBufferStride, 0);
                return _drawBitmap;
            }
        }

        public WriteableBitmap GetWriteableBitmap(byte[] bitmapInfo, int width, int height, int strind, out bool newBitmap)
        {

            // Assigned first so the out parameter is set on every return; on the exit paths the
            // caller gets null with newBitmap true.
            newBitmap = true;
            if (BIsexit)
            {
                // Dropping the cached bitmap means a fresh one is made if frames resume.
                _drawBitmap = null;
                return null;
            }
            if (_drawBitmap == null || _drawBitmap.Width != width || _drawBitmap.Height != height)
            {
                newBitmap = true;
                _drawBitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgr32, null);
                _drawBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), bitmapInfo, strind, 0);
                return _drawBitmap;
            }

            else if (BIsexit)
            {
                return null;
            }
            else
            {
                // Same size, so the existing bitmap is updated in place and the brush that already
                // points to it shows the new frame.
                newBitmap = false;
                try
                {
                    _drawBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height), bitmapInfo, strind, 0);
                }
                catch (Exception err)
                {
                   
                }
                
                return _drawBitmap;
            }
        }

        private void ShowImage(byte[] rgbImage, int width, int height)
        {
            if (rgbImage == null)
            {
                return;
            }
            if (BIsexit)
            {
                return;
            }

            var starTime = DateTime.Now.Ticks;
            PixelFormat _pixelFormat = PixelFormats.Bgra32;
            // Bytes per row, rounded up to whole bytes: width 640 gives (640*32+7)/8 = 2560.
            // Bgra32 and the Bgr32 bitmap both use 32 bits per pixel, so the stride fits either
            // one.
            int rawStride = (width * _pixelFormat.BitsPerPixel + 7) / 8;
            bool bnewimg = false;

            try
            {
                // WriteableBitmap and the canvas belong to the UI thread, so the write runs there
                // through a synchronous Invoke, and the caller waits until the frame is drawn.
                canvasDrawingArea.Dispatcher.Invoke(() =>
                {
                    var startTime1 = DateTime.Now.Ticks;
                    var bitmapSource = GetWriteableBitmap(rgbImage,
                    width, height, rawStride, out bnewimg);
                    //将bitmapSource 设置到刷子;
                    if (bnewimg)
                    {
                        var fft1 = DateTime.Now.Ticks;
                        ImageBrush imageBrush = new ImageBrush();
                        imageBrush.ImageSource = bitmapSource;
                        canvasDrawingArea.Background = imageBrush;
                    }
                });
            }
            catch (Exception err)
            { }
            var _time = (DateTime.Now.Ticks - starTime) / 10000;
        }

        #endregion
        #endregion

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Stops all further drawing from callbacks still in flight.
            BIsexit = true;
        }

        #region 测试DPI

        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "GetDC")]

        private static extern IntPtr GetDC(IntPtr ptr);
        [System.Runtime.InteropServices.DllImportAttribute("gdi32.dll", EntryPoint = "GetDeviceCaps")]

        private static extern int GetDeviceCaps(
        IntPtr hdc, // handle to DC
        int nIndex // index of capability
        );
        // ==============调用系统API函数=============
        #region 系统API函数
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "ReleaseDC")]

        private static extern IntPtr ReleaseDC(
        IntPtr hWnd, // handle to window
        IntPtr hDc // handle to device context
        );
        /// <summary>
        /// Index values passed to GetDeviceCaps.
        /// </summary>
        private const int HORZRES = 8;//屏幕水平分辨率；单位：像素
        private const int VERTRES = 10;//屏幕垂直分辨率；单位：像素
        private const int LOGPIXELSX = 88;//水平每逻辑英寸的像素个数；单位：1/96英
        private const int LOGPIXELSY = 90;//垂直每逻辑英寸的像素个数；单位：1/96英寸
        private const int DESKTOPVERTRES = 117;//桌面垂直分辨率；单位：像素
        private const int DESKTOPHORZRES = 118;//桌面水平分辨率；单位：像素
        #endregion
        // ==============获取屏幕分辨率=============
        /// <summary>
        /// 
        ///获取屏幕分辨率
        /// </summary>
        public static System.Windows.Size WorkingArea
        {
            get
            {
                // GetDC with a null window returns the device context for the whole screen, which
                // must be given back with ReleaseDC.
                IntPtr hdc = GetDC(IntPtr.Zero);

                System.Windows.Size workingArea = new System.Windows.Size();
                workingArea.Width = GetDeviceCaps(hdc, HORZRES);
                workingArea.Height = GetDeviceCaps(hdc, VERTRES);
                ReleaseDC(IntPtr.Zero, hdc);
                return workingArea;
            }
        }
        // ==============获取屏幕DPI=============
        /// <summary>
        /// 
        ///获取屏幕DPI值
        /// </summary>
        public static int DpiX
        {
            get
            {
                IntPtr hdc = GetDC(IntPtr.Zero);
                int dpix = GetDeviceCaps(hdc, LOGPIXELSX);
                ReleaseDC(IntPtr.Zero, hdc);
                return dpix;
            }
        }
        /// <summary>
        /// 
        ///获取屏幕DPI值
        /// </summary>
        public static int DpiY
        {
            get
            {
                IntPtr hdc = GetDC(IntPtr.Zero);
                int dpiy = GetDeviceCaps(hdc, LOGPIXELSY);
                ReleaseDC(IntPtr.Zero, hdc);
                return dpiy;
            }
        }
        public static float getLogPiex()
        {
            float px = 96;
            try
            {
                // Falls back to the standard 96 if the native call throws.
                px = DpiX;
            }
            catch (Exception err)
            {
                px = 96;
            }
            return px;
        }
        #endregion

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            float px = getLogPiex();
            // Turns WPF device-independent size into pixels: 800 units wide at 144 DPI gives
            // 800*144/96 = 1200. The int cast truncates.
            pl_Content.Width = (int)(e.NewSize.Width * px / 96);
            pl_Content.Height = (int)(e.NewSize.Height * px / 96);
        }

        #region 播放界面的双击事件
        /// <summary>
        /// 现在使用的
        /// </summary>
        [Category("自定义")]
        [Description("双击事件")]
        [Browsable(true)]
        public event EventHandler ctrBasePlayerDoubleClickEvent;

        /// <summary>
        /// All three double-click handlers raise the same event with this control as sender and
        /// pass the original event args through.
        /// </summary>
        private void UserPlayerView_OnDoubleClick(object sender,EventArgs e)
        {
            if (ctrBasePlayerDoubleClickEvent != null)
            {
                ctrBasePlayerDoubleClickEvent(this, e);
            }
        }

        private void UserPlayerView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ctrBasePlayerDoubleClickEvent != null)
            {
                ctrBasePlayerDoubleClickEvent(this, e);
            }
        }

        /// <summary>
        /// Gives callers the native handle of pl_Content.
        /// </summary>
        public IntPtr GetPlayHandle()
        {

            return pl_Content.Handle;
        }

        private void Pl_Content_DoubleClick(object sender, EventArgs e)
        {
            if (ctrBasePlayerDoubleClickEvent != null)
            {
                ctrBasePlayerDoubleClickEvent(this, e);
            }
        }




        #endregion
    }

    /// <summary>
    /// Frame container for the BmpDecodeInfo overload of GetWriteableBitmap, which reads CurSize
    /// and RgbData.
    /// </summary>
    public class BmpDecodeInfo
    {
        public int ClientTag;
        public byte[] RgbData { get; internal set; }
        public System.Drawing.Size OrginSize;
        public System.Drawing.Size CurSize;
        public int Framerate;
    }
}
