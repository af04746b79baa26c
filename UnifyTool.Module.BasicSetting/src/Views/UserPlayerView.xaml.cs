/*
 * Displays decoded video frames on a WPF canvas. Raw 4-byte-per-pixel frames arrive through
 * OnRGBDataBack, which is exposed as the DtRgbData delegate, and ShowImage marshals them to the UI
 * thread. They are written into one WriteableBitmap that is reused while the frame size stays the
 * same. A new ImageBrush is assigned only when that bitmap is recreated, because later writes
 * change the image the current brush already shows. TimShow takes frames paced by ImgBufVideoPool
 * on MediaPlyTimer ticks, and the BIsexit flag, set on unload, cuts off both paths. Static GDI
 * helpers read screen size and DPI, which are used to scale pl_Content on resize.
 */
using StreamCLR;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;

namespace UnifyTool.Module.BasicSetting.Views
{
    /// <summary>
    /// UserPlayerView.xaml 的交互逻辑
    /// </summary>
    public partial class UserPlayerView : UserControl
    {
        /// <summary>
        /// 视频显示数据
        /// </summary>
        private OnRGBDataReady dtRgbData;
        public OnRGBDataReady DtRgbData 
        { get { return dtRgbData; } set { dtRgbData = value; } }

        /// <summary>
        /// 退出标识
        /// </summary>
        private bool bIsexit;
        public bool BIsexit 
        { get { return bIsexit; } set { bIsexit = value; } }

        private MediaPlyTimer _mdplayTime;
        private ImgBufVideoPool _showImgPool;
        private WriteableBitmap _drawBitmap;

        /// <summary>
        /// 构造方法
        /// </summary>
        public UserPlayerView()
        {
            InitializeComponent();
            dtRgbData = new OnRGBDataReady(OnRGBDataBack);
            BIsexit = false;
            this._mdplayTime = new MediaPlyTimer();
            this._mdplayTime.Timer += new EventHandler(this.TimShow);

            this._showImgPool = new ImgBufVideoPool();
        }

        /// <summary>
        /// 定时显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TimShow(object sender, EventArgs e)
        {
            // Checked before marshalling so that ticks arriving after unload do no UI-thread work.
            if (BIsexit)
                return;
            // Invoke blocks the timer thread until the frame has been drawn on the UI thread.
            this.Dispatcher.Invoke(() =>
            {
                if (this._showImgPool == null)
                    return;
                BmpDecodeInfo bitmapInfo = this._showImgPool.GetBitmapInfo();
                if (bitmapInfo == null)
                    return;
                bool newBitmap;
                BitmapSource writeableBitmap = this.GetWriteableBitmap(bitmapInfo, out newBitmap);
                // When the bitmap is reused, WritePixels has already updated the image behind the
                // existing brush, so nothing more is needed.
                if (!newBitmap)
                    return;
                System.Windows.Media.ImageBrush imageBrush = new System.Windows.Media.ImageBrush();
                imageBrush.ImageSource = writeableBitmap;
                this.canvasDrawingArea.Background = imageBrush;
            });
        }

        /// <summary>
        /// 鼠标事件
        /// </summary>
        [System.ComponentModel.Category("自定义")]
        [System.ComponentModel.Description("双击事件")]
        [System.ComponentModel.Browsable(true)]
        public event EventHandler ctrBasePlayerDoubleClickEvent;

        /// <summary>
        /// 响应双击事件，然后向委托传递
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserPlayerView_OnDoubleClick(object sender, EventArgs e)
        {
            if (this.ctrBasePlayerDoubleClickEvent == null)
                return;
            this.ctrBasePlayerDoubleClickEvent(this, e);
        }

        private void UserPlayerView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.ctrBasePlayerDoubleClickEvent == null)
                return;
            this.ctrBasePlayerDoubleClickEvent(this, e);
        }

        /// <summary>
        /// 获取播放句柄
        /// </summary>
        /// <returns></returns>
        public IntPtr GetPlayHandle()
        {
            // Returns the native window handle of pl_Content.
            return this.pl_Content.Handle;
        }

        /// <summary>
        /// 鼠标响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pl_Content_DoubleClick(object sender, EventArgs e)
        {
            if (this.ctrBasePlayerDoubleClickEvent == null)
                return;
            this.ctrBasePlayerDoubleClickEvent(this, e);
        }

        /// <summary>
        /// 数据返回之
        /// </summary>
        /// <param name="data"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void OnRGBDataBack(byte[] data, int width, int height)
        {
            // IOException is ignored here; any other exception raised inside the dispatched work
            // is caught in ShowImage.
            try
            {
                if (BIsexit)
                    return;
                this.ShowImage(data, width, height);
            }
            catch (System.IO.IOException)
            {
            }
        }

        /// <summary>
        /// 获取位图
        /// </summary>
        /// <param name="bitmapInfo"></param>
        /// <param name="newBitmap"></param>
        /// <returns></returns>
        public WriteableBitmap GetWriteableBitmap(BmpDecodeInfo bitmapInfo, out bool newBitmap)
        {
            // The bitmap is created at 96 dpi, so its Width and Height equal its pixel size and
            // can be compared directly with CurSize.
            if (this._drawBitmap == null || this._drawBitmap.Width != bitmapInfo.CurSize.Width || this._drawBitmap.Height != bitmapInfo.CurSize.Height)
            {
                newBitmap = true;
                this._drawBitmap = new WriteableBitmap(bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height, 96.0, 96.0, PixelFormats.Bgr32, null);
                // The stride comes from the bitmap (4 bytes per pixel for Bgr32), so a 640x480
                // frame needs at least 1,228,800 bytes in RgbData.
                this._drawBitmap.WritePixels(new Int32Rect(0, 0, bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height), bitmapInfo.RgbData, this._drawBitmap.BackBufferStride, 0);
                return this._drawBitmap;
            }
            newBitmap = false;
            this._drawBitmap.WritePixels(new Int32Rect(0, 0, bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height), bitmapInfo.RgbData, this._drawBitmap.BackBufferStride, 0);
            return this._drawBitmap;
        }

        /// <summary>
        /// 获取位图
        /// </summary>
        /// <param name="bitmapInfo"></param>
        /// <param name="newBitmap"></param>
        /// <returns></returns>
        public WriteableBitmap GetWriteableBitmap(byte[] bitmapInfo, int width, int height, int strind, out bool newBitmap)
        {
            // On the exit path this returns null with newBitmap true and drops the cached bitmap,
            // so ShowImage assigns a brush with no image and the canvas goes blank.
            newBitmap = true;
            if (BIsexit)
            {
                _drawBitmap = null;
                return null;
            }

            // Any change in frame size replaces the bitmap, and the caller then has to attach it
            // through a new brush.
            if (this._drawBitmap == null || this._drawBitmap.Width != width || this._drawBitmap.Height != height)
            {
                newBitmap = true;
                this._drawBitmap = new WriteableBitmap(width, height, 96.0, 96.0, PixelFormats.Bgr32, null);
                // strind is the caller's row stride; ShowImage passes width * 4.
                this._drawBitmap.WritePixels(new Int32Rect(0, 0, width, height), bitmapInfo, strind, 0);
                return this._drawBitmap;
            }
            if (BIsexit)
                return null;

            newBitmap = false;
            try
            {
                // If the write fails, for example because the buffer is shorter than the region,
                // the exception is ignored and the bitmap keeps its previous frame.
                this._drawBitmap.WritePixels(new Int32Rect(0, 0, width, height), bitmapInfo, strind, 0);
            }
            catch (Exception ex)
            {
            }
            return this._drawBitmap;
        }

        /// <summary>
        /// 显示图像
        /// </summary>
        /// <param name="rgbImage"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void ShowImage(byte[] rgbImage, int width, int height)
        {
            if (rgbImage == null)
                return;
            if (BIsexit)
                return;
            long ticks1 = DateTime.Now.Ticks;
            PixelFormat pf = PixelFormats.Bgra32;
            // 32 bits per pixel gives (width * 32 + 7) / 8 = width * 4, e.g. 1920 gives 7680 bytes
            // per row. This matches the Bgr32 bitmap, which also uses 4 bytes per pixel.
            int rawStride = (width * pf.BitsPerPixel + 7) / 8;
            bool bnewimg = false;
            try
            {
                // Synchronous Invoke makes the decoder thread wait, so rgbImage has been copied
                // into the bitmap before OnRGBDataBack returns.
                this.canvasDrawingArea.Dispatcher.Invoke(() =>
                {
                    long ticks2 = DateTime.Now.Ticks;
                    WriteableBitmap writeableBitmap = this.GetWriteableBitmap(rgbImage, width, height, rawStride, out bnewimg);
                    if (!bnewimg)
                        return;
                    long ticks3 = DateTime.Now.Ticks;
                    System.Windows.Media.ImageBrush imageBrush = new System.Windows.Media.ImageBrush();
                    imageBrush.ImageSource = writeableBitmap;
                    this.canvasDrawingArea.Background = imageBrush;
                });
            }
            catch (Exception ex)
            {
            }
            long num3 = (DateTime.Now.Ticks - ticks1) / 10000L;
        }

        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Later frame callbacks and ticks see the flag and return early; Stop does nothing if
            // the timer was never started.
            BIsexit = true;
            if (_mdplayTime == null)
                return;
            this._mdplayTime.Stop();
        }

        /// <summary>
        /// 获取控件的播放区域的分辨率
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr ptr);

        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(
            IntPtr hdc,      // handle to DC
            int nIndex       // index of capability
            );

        [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
        private static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDc);

        // horizontal/vertical resolution in pixels);
        private const int HORZRES = 8;
        private const int VERTRES = 10;
        // logical pixels/inch in X);
        private const int LOGPIXELSX = 88;
        // logical pixels/inch in Y);
        private const int LOGPIXELSY = 90;
        // Physical Height in device units);
        private const int DESKTOPVERTRES = 117;
        // Physical Width in device units);
        private const int DESKTOPHORZRES = 118;

        // 得到当前桌面区域的大小
        public static Size WorkingArea
        {
            get
            {
                // IntPtr.Zero gives the DC of the whole screen, which must be handed back with
                // ReleaseDC once the values have been read.
                IntPtr hdc = GetDC(IntPtr.Zero);
                Size size = new System.Windows.Size(GetDeviceCaps(hdc, HORZRES),
                    GetDeviceCaps(hdc, VERTRES));
                ReleaseDC(IntPtr.Zero, hdc);
                return size;
            }
        }

        public static int DpiX
        {
            get
            {
                IntPtr hdc = GetDC(IntPtr.Zero);
                int dpi = GetDeviceCaps(hdc, LOGPIXELSX);
                ReleaseDC(IntPtr.Zero, hdc);
                return dpi;
            }
        }

        public static int DpiY
        {
            get
            {
                IntPtr hdc = GetDC(IntPtr.Zero);
                int dpi = GetDeviceCaps(hdc, LOGPIXELSY);
                ReleaseDC(IntPtr.Zero, hdc);
                return dpi;
            }
        }

        /// <summary>
        /// Falls back to 96, the WPF unit density, if reading the DPI throws, so resizing then
        /// scales by 1.
        /// </summary>
        public static float getLogPiex()
        {
            float devDpi = 96;
            try
            {
                devDpi = DpiX;
            }
            catch (Exception)
            {
                devDpi = 96;
            }

            return devDpi;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            float devDpi = getLogPiex();

            // 计算要调整的大小;
            double width = e.NewSize.Width * devDpi / 96;
            double height = e.NewSize.Height * devDpi / 96;
            // 调整大小
            pl_Content.Width = (int)width;
            pl_Content.Height = (int)height;
        }
    }
}
