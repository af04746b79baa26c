/*
 * A frame buffer that paces video playback. Producers queue frames with PutBitmap, and a caller
 * polling GetBitmapInfo gets at most one frame each time a virtual clock has moved on by the
 * current per-frame span. A multimedia timer started in the constructor adds 20 ms to that clock
 * on every tick through OnTimeout. After each enqueue and each dequeue, SetCutPoolStage compares
 * the queue depth with the minimum, maximum and target counts. SetPoolStage then lengthens or
 * shortens the span, which slows or speeds the drain.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace UnifyTool.Module.BasicSetting.Views
{
    public class BmpDecodeInfo
    {
        public byte[] RgbData { get; internal set; }

        public int ClientTag;

        public Size OrginSize;

        /// <summary>
        /// Pixel size of RgbData; UserPlayerView sizes its WriteableBitmap from this, so RgbData
        /// must hold at least 4 * Width * Height bytes.
        /// </summary>
        public Size CurSize;

        public int Framerate;
    }
    public class ImgBufVideoPool
    {
        private MediaPlyTimer _showImgTimer;
        /// <summary>
        /// Base milliseconds per frame, set by SetFramerate; _spanPerFrameCur is the value
        /// GetBitmapInfo actually compares against.
        /// </summary>
        public long _spanPerFrame = 30;
        public long _spanPerFrameCur = 30;
        private long _playImageCount;
        private long _lastPlayerTime;
        /// <summary>
        /// Virtual playback clock in ms, advanced only by timer ticks; _lastPlayerTime records its
        /// value when the last frame was handed out.
        /// </summary>
        private long _curPlayerTime;
        private ImgBufVideoPool.EN_PoolStage _poolStage;

        private Queue<BmpDecodeInfo> _listVideoStream = new Queue<BmpDecodeInfo>();
        /// <summary>
        /// Target depth: the stage returns to normal only when the count is exactly 50, not merely
        /// between 10 and 80.
        /// </summary>
        private int _framePoolCount = 50;
        private int _framePoolCountMax = 80;
        private int _framePoolCountMin = 10;

        private void timer_Tick(object sender, EventArgs e)
        {
            OnTimeout(20);
        }
        public ImgBufVideoPool()
        {
            this._showImgTimer = new MediaPlyTimer();
            this._showImgTimer.Timer += new EventHandler(this.timer_Tick);
            this._showImgTimer.Start(20U, true);
        }

        /// <summary>
        /// 设置帧率
        /// </summary>
        /// <param name="framerate"></param>
        public void SetFramerate(int framerate)
        {
            // Integer division, e.g. 25 fps gives 40 ms and 30 fps gives 33 ms; a framerate of 0
            // throws DivideByZeroException.
            _spanPerFrame = 1000 / framerate;
            _spanPerFrameCur = this._spanPerFrame;
        }

        /// <summary>
        /// 获取buff中的帧图像
        /// </summary>
        /// <param name="image"></param>
        public void PutBitmap(BmpDecodeInfo image)
        {
            this._listVideoStream.Enqueue(image);
            // Caps the queue at 160 frames (twice the max) by dropping the oldest frame once the
            // 161st arrives.
            if (this._listVideoStream.Count > this._framePoolCountMax * 2)
                this._listVideoStream.Dequeue();
            this.SetCutPoolStage();
        }

        /// <summary>
        /// 图像池子中的图像个数
        /// </summary>
        public int ImagePoolCount
        {
            get
            {
                return this._listVideoStream.Count;
            }
        }

        /// <summary>
        /// 播放图像个数
        /// </summary>
        public long PlayImageCount
        {
            get
            {
                return this._playImageCount;
            }
        }

        /// <summary>
        /// 设置池子阶段
        /// </summary>
        private void SetCutPoolStage()
        {
            // Below 10 frames the pool slows output to refill; above 80 it speeds up. Between
            // these, only a count of exactly 50 resets to normal, and any other count leaves the
            // stage as it was.
            if (_listVideoStream.Count < _framePoolCountMin)
            {
                this.SetPoolStage(EN_PoolStage.up_to_normal);
            }
            else
            
                if (_listVideoStream.Count > this._framePoolCountMax)
                {
                    this.SetPoolStage(EN_PoolStage.down_to_normal);
                }

                else
                if (_listVideoStream.Count == _framePoolCount)
                {
                    this.SetPoolStage(EN_PoolStage.normal);
                }
        }

        internal void OnTimeout(int spanMs)
        {
            this._curPlayerTime += spanMs;
        }

        /// <summary>
        /// 获取图像
        /// </summary>
        /// <returns></returns>
        public BmpDecodeInfo GetBitmapInfo()
        {
            if (this._listVideoStream.Count == 0)
                return null;
            // Because the clock moves in 20 ms steps, a 30 ms span releases a frame every second
            // tick (40 ms), and a 40 ms span also releases one every 40 ms.
            if ((int)(this._curPlayerTime - this._lastPlayerTime) < this._spanPerFrameCur)
                return null;
            BmpDecodeInfo bmpDecodeInfo = this._listVideoStream.Dequeue();
            // Only a real frame advances _lastPlayerTime and the play count; a queued null is
            // returned without touching them.
            if (bmpDecodeInfo != null)
            {
                this.SetCutPoolStage();
                this._lastPlayerTime = this._curPlayerTime;
                ++this._playImageCount;
            }
            return bmpDecodeInfo;
        }

        /// <summary>
        /// 设置池子状态
        /// </summary>
        /// <param name="stag"></param>
        private void SetPoolStage(ImgBufVideoPool.EN_PoolStage stag)
        {
            // The span changes only when the same stage is reported on two calls in a row; the
            // first call after a change just records the new stage.
            bool flag = this._poolStage == stag;
            this._poolStage = stag;
            if (!flag)
                return;
            switch (this._poolStage)
            {
                case ImgBufVideoPool.EN_PoolStage.up_to_normal: //减速
                    // E.g. a 40 ms base becomes 48 ms here and 32 ms in the speed-up case; the
                    // cast truncates the fraction.
                    this._spanPerFrameCur = (long)(this._spanPerFrame * 1.2);
                    break;
                case ImgBufVideoPool.EN_PoolStage.down_to_normal://加速
                    this._spanPerFrameCur = (long)(this._spanPerFrame * 0.8);
                    break;
                case ImgBufVideoPool.EN_PoolStage.normal://正常
                    this._spanPerFrameCur = this._spanPerFrame;
                    break;
            }
        }
        /// <summary>
        /// normal is value 0, so a new pool starts in the normal stage.
        /// </summary>
        private enum EN_PoolStage
        {
            normal,
            up_to_normal,
            down_to_normal,
        }
    }
}
