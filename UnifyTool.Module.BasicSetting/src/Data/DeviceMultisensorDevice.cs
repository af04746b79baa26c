/*
 * Describes one row of encoding settings for a device channel, holding two streams of settings in
 * parallel. For each stream it keeps the choices offered (encodings, resolutions, bitrates, frame
 * rates), the current choice, bitrate bounds, and Visibility flags for markers beside each field.
 * Members without a suffix belong to the first stream and members ending in 1 to the second. The
 * class raises no change notification, so a view bound to it does not pick up values set after
 * binding unless the binding is refreshed. It validates nothing: a selection need not appear in
 * its source list, and a bitrate need not lie between its min and max.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace UnifyTool.Module.BasicSetting.Data
{
    public class DeviceMultisensorDevice
    {
        /// <summary>
        /// Channel identifier kept as text; nothing here parses it.
        /// </summary>
        private string _Channel;
        public string Channel
        {
            get { return _Channel; }
            set { _Channel = value; }
        }

        /// <summary>
        /// Every Img flag starts Collapsed, so no marker shows until a caller sets it to Visible.
        /// </summary>
        private Visibility _EncodingImg = Visibility.Collapsed;
        public Visibility EncodingImg
        {
            get { return _EncodingImg; }
            set { _EncodingImg = value; }
        }

        /// <summary>
        /// Option arrays are null until assigned; a list bound to a null source shows no items.
        /// </summary>
        private string[] _EncodingSource;
        public string[] EncodingSource
        {
            get { return _EncodingSource; }
            set { _EncodingSource = value; }
        }

        private string _EncodingSelected;
        public string EncodingSelected
        {
            get { return _EncodingSelected; }
            set { _EncodingSelected = value; }
        }

        /// <summary>
        /// Two earlier values kept beside EncodingSelected. Nothing in this class fills or compares
        /// them, so the code editing the row must copy values in itself. The same pair pattern
        /// repeats for resolution, bitrate, frame rate and SmartCodec.
        /// </summary>
        public string EncodingSelectedOld { get; set; }

        public string EncodingSelectedOld1 { get; set; }

        private Visibility _ResultionImg = Visibility.Collapsed;
        public Visibility ResultionImg
        {
            get { return _ResultionImg; }
            set { _ResultionImg = value; }
        }

        private string[] _ResultionSource;
        public string[] ResultionSource
        {
            get { return _ResultionSource; }
            set { _ResultionSource = value; }
        }

        private string _ResultionSelected;
        public string ResultionSelected
        {
            get { return _ResultionSelected; }
            set { _ResultionSelected = value; }
        }

        public string ResultionSelectedOld { get; set; }

        public string ResultionSelectedOld1 { get; set; }
         
        /// <summary>
        /// Bounds for the first stream's bitrate. BitrateSelected is not clamped to them: with min
        /// 512 and max 4096, a selection of 8000 is stored as given.
        /// </summary>
        private int _BitrateMax;
        public int BitrateMax
        {
            get { return _BitrateMax; }
            set { _BitrateMax = value; }
        }

        private int _BitrateMin;
        public int BitrateMin
        {
            get { return _BitrateMin; }
            set { _BitrateMin = value; }
        }

        private int _BitrateSelected;
        public int BitrateSelected
        {
            get { return _BitrateSelected; }
            set { _BitrateSelected = value; }
        }

        public int BitrateSelectedOld { get; set; }

        public int BitrateSelectedOld1 { get; set; }

        /// <summary>
        /// Bitrate choices are ints, unlike the string arrays used for encoding and resolution.
        /// </summary>
        private int[] _bitrateSource;
        public int[] BitrateSource
        {
            get { return _bitrateSource; }
            set { _bitrateSource = value; }
        }

        private Visibility _bitrateSelectedImg1 = Visibility.Collapsed;
        public Visibility BitrateSelectedImg1
        {
            get { return _bitrateSelectedImg1; }
            set { _bitrateSelectedImg1 = value; }
        }

        /// <summary>
        /// A second bitrate marker flag with its own field; it is independent of
        /// BitrateSelectedImg1 and also starts Collapsed.
        /// </summary>
        private Visibility _bitrateSelectedImg = Visibility.Collapsed;
        public Visibility BitrateSelectedImg
        {
            get { return _bitrateSelectedImg; }
            set { _bitrateSelectedImg = value; }
        }

        private Visibility _FrameRateImg = Visibility.Collapsed;
        public Visibility FrameRateImg
        {
            get { return _FrameRateImg; }
            set { _FrameRateImg = value; }
        }

        /// <summary>
        /// Frame rates are held in a List of strings rather than an array.
        /// </summary>
        private List<string> _FrameRateSource;
        public List<string> FrameRateSource
        {
            get { return _FrameRateSource; }
            set { _FrameRateSource = value; }
        }

        private string _FrameRateSelected;
        public string FrameRateSelected
        {
            get { return _FrameRateSelected; }
            set { _FrameRateSelected = value; }
        }

        public string FrameRateSelectedOld { get; set; }

        public string FrameRateSelectedOld1 { get; set; }

        private Visibility _DYNAMICImg = Visibility.Collapsed;
        public Visibility DYNAMICImg
        {
            get { return _DYNAMICImg; }
            set { _DYNAMICImg = value; }
        }

        private bool _IsOpen;
        public bool IsOpen
        {
            get { return _IsOpen; }
            set { _IsOpen = value; }
        }

        /// <summary>
        /// Starts as an empty string rather than null, so it can be shown or concatenated before it
        /// is set without null handling; Range1 starts the same way.
        /// </summary>
        private string _range = "";
        public string Range
        {
            get { return _range; }
            set { _range = value; }
        }

        /// <summary>
        /// Colour stored as a "#RRGGBB" hex string, defaulting to light gray. Because it is text,
        /// whatever displays it must convert it to a brush.
        /// </summary>
        private string _BitrateColor = "#E0E0E0";
        public string BitrateColor
        {
            get { return _BitrateColor; }
            set { _BitrateColor = value; }
        }

        /// <summary>
        /// SmartCodec switch for the first stream; false by default.
        /// </summary>
        private bool _SmartCodec;
        public bool SmartCodec
        {
            get { return _SmartCodec; }
            set { _SmartCodec = value; }
        }

        public bool SmartCodecOld { get; set; }

        public bool SmartCodecOld1 { get; set; }

        /// <summary>
        /// Second-stream settings begin here. They mirror the first stream under the same names
        /// with a 1 suffix, including their own range text, colour and bitrate bounds.
        /// </summary>
        private Visibility _EncodingImg1 = Visibility.Collapsed;
        public Visibility EncodingImg1
        {
            get { return _EncodingImg1; }
            set { _EncodingImg1 = value; }
        }

        private string[] _EncodingSource1;
        public string[] EncodingSource1
        {
            get { return _EncodingSource1; }
            set { _EncodingSource1 = value; }
        }

        private string _EncodingSelected1;
        public string EncodingSelected1
        {
            get { return _EncodingSelected1; }
            set { _EncodingSelected1 = value; }
        }

        private Visibility _ResultionImg1 = Visibility.Collapsed;
        public Visibility ResultionImg1
        {
            get { return _ResultionImg1; }
            set { _ResultionImg1 = value; }
        }

        private string[] _ResultionSource1;
        public string[] ResultionSource1
        {
            get { return _ResultionSource1; }
            set { _ResultionSource1 = value; }
        }

        private string _ResultionSelected1;
        public string ResultionSelected1
        {
            get { return _ResultionSelected1; }
            set { _ResultionSelected1 = value; }
        }

        private int _BitrateSelected1;
        public int BitrateSelected1
        {
            get { return _BitrateSelected1; }
            set { _BitrateSelected1 = value; }
        }

        private int[] _bitrateSource1;
        public int[] BitrateSource1
        {
            get { return _bitrateSource1; }
            set { _bitrateSource1 = value; }
        }

        private Visibility _FrameRateImg1 = Visibility.Collapsed;
        public Visibility FrameRateImg1
        {
            get { return _FrameRateImg1; }
            set { _FrameRateImg1 = value; }
        }

        private List<string> _FrameRateSource1;
        public List<string> FrameRateSource1
        {
            get { return _FrameRateSource1; }
            set { _FrameRateSource1 = value; }
        }

        private string _FrameRateSelected1;
        public string FrameRateSelected1
        {
            get { return _FrameRateSelected1; }
            set { _FrameRateSelected1 = value; }
        }

        private Visibility _DYNAMICImg1 = Visibility.Collapsed;
        public Visibility DYNAMICImg1
        {
            get { return _DYNAMICImg1; }
            set { _DYNAMICImg1 = value; }
        }

        private bool _SmartCodec1;
        public bool SmartCodec1
        {
            get { return _SmartCodec1; }
            set { _SmartCodec1 = value; }
        }

        /// <summary>
        /// Selected and IsCheced are separate flags that nothing here links, so setting one leaves
        /// the other unchanged.
        /// </summary>
        private bool _Selected;
        public bool Selected
        {
            get { return _Selected; }
            set { _Selected = value; }
        }

        private bool _IsCheced;
        public bool IsCheced
        {
            get { return _IsCheced; }
            set { _IsCheced = value; }
        }

        /// <summary>
        /// Open flag for the second stream, kept apart from IsOpen.
        /// </summary>
        private bool _IsOpen1;
        public bool IsOpen1
        {
            get { return _IsOpen1; }
            set { _IsOpen1 = value; }
        }

        private string _range1 = "";
        public string Range1
        {
            get { return _range1; }
            set { _range1 = value; }
        }

        private string _BitrateColor1 = "#E0E0E0";
        public string BitrateColor1
        {
            get { return _BitrateColor1; }
            set { _BitrateColor1 = value; }
        }

        /// <summary>
        /// Bounds for the second stream; like the first stream's bounds, they are not enforced
        /// against BitrateSelected1.
        /// </summary>
        private int _BitrateMax1;
        public int BitrateMax1
        {
            get { return _BitrateMax1; }
            set { _BitrateMax1 = value; }
        }

        private int _BitrateMin1;
        public int BitrateMin1
        {
            get { return _BitrateMin1; }
            set { _BitrateMin1 = value; }
        }
    }
}
