// Stands in for the camera SDK's live streaming (StreamCLR) and for the cameras' video: frames
// are computed from the simulated camera (its stream's resolution and frame rate, its PTZ
// position) and handed out from a timer until the stream is stopped.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using DeviceCLR;

namespace StreamCLR
{
    /// <summary>
    /// Receives one decoded frame: 4 bytes a pixel (blue, green, red, unused), width * height
    /// pixels row by row.
    /// </summary>
    public delegate void OnRGBDataReady(byte[] data, int width, int height);

    /// <summary>
    /// One running live stream of a simulated camera.
    /// </summary>
    internal class LiveStream : IDisposable
    {
        private readonly SimCamera camera;
        private readonly SimProfile profile;
        private readonly OnRGBDataReady callback;
        private readonly IntPtr window;
        private readonly Timer timer;
        private readonly DateTime start = DateTime.Now;
        private int busy;
        private volatile bool stopped;

        /// <summary>
        /// Starts sending frames to the callback, or, when it is null, painting them into the
        /// Windows Forms control whose handle is window.
        /// </summary>
        public LiveStream(SimCamera camera, SimProfile profile, OnRGBDataReady callback, IntPtr window)
        {
            this.camera = camera;
            this.profile = profile;
            this.callback = callback;
            this.window = window;
            int period = 1000 / Math.Max(1, Math.Min(profile.FrameRate, 10));
            timer = new Timer(Tick, null, 0, period);
        }

        /// <summary>
        /// Stops the stream: no frame is handed out once this has returned, bar one already being
        /// drawn.
        /// </summary>
        public void Dispose()
        {
            stopped = true;
            timer.Dispose();
        }

        private void Tick(object state)
        {
            if (stopped || Interlocked.Exchange(ref busy, 1) == 1)
            {
                return;
            }
            try
            {
                int width = profile.Width;
                int height = profile.Height;
                byte[] frame = Render(width, height);
                if (stopped)
                {
                    return;
                }
                if (callback != null)
                {
                    callback(frame, width, height);
                }
                else
                {
                    Paint(frame, width, height);
                }
            }
            catch (Exception)
            {
                // a viewer that went away ends nothing else
            }
            finally
            {
                Interlocked.Exchange(ref busy, 0);
            }
        }

        /// <summary>
        /// A frame: a colour field from the camera's MAC, shifted by pan and tilt and scaled by
        /// zoom, with a bar that crosses the picture every four seconds.
        /// </summary>
        private byte[] Render(int width, int height)
        {
            double pan, tilt, zoom, focus;
            camera.GetPosition(out pan, out tilt, out zoom, out focus);
            int hash = camera.Mac.GetHashCode();
            byte red = (byte)(64 + (hash & 0x7f));
            double scale = 1 + zoom / 25;
            int offsetX = (int)(pan * width / 100);
            int offsetY = (int)((tilt - 50) * height / 100);
            double seconds = (DateTime.Now - start).TotalSeconds;
            int barX = (int)(seconds % 4 / 4 * width);
            int barWidth = Math.Max(2, width / 40);
            byte[] data = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                int sy = (int)((y + offsetY) / scale);
                byte green = (byte)(((sy % height) + height) % height * 255 / height);
                int row = y * width * 4;
                for (int x = 0; x < width; x++)
                {
                    int i = row + x * 4;
                    if (x >= barX && x < barX + barWidth)
                    {
                        data[i] = data[i + 1] = data[i + 2] = 255;
                        continue;
                    }
                    int sx = (int)((x + offsetX) / scale);
                    data[i] = (byte)(sx % width * 255 / width);
                    data[i + 1] = green;
                    data[i + 2] = red;
                }
            }
            return data;
        }

        private void Paint(byte[] frame, int width, int height)
        {
            System.Windows.Forms.Control control = System.Windows.Forms.Control.FromHandle(window);
            if (control == null || control.IsDisposed)
            {
                return;
            }
            var bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb);
            BitmapData bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(frame, y * width * 4, bits.Scan0 + y * bits.Stride, width * 4);
            }
            bitmap.UnlockBits(bits);
            control.BeginInvoke((Action)(() =>
            {
                Image old = control.BackgroundImage;
                control.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
                control.BackgroundImage = bitmap;
                if (old != null)
                {
                    old.Dispose();
                }
            }));
        }
    }
}
