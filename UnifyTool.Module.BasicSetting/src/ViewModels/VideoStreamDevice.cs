namespace UnifyTool.Module.BasicSetting.ViewModels
{
	using Caliburn.Micro;
	using Honeywell.Application;
    using Honeywell.Application.Core;
    using Honeywell.Application.Helper;
    using Honeywell.Style.UiModel;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;

	/// <summary>
	/// Device extended with settings for three stream slots: unsuffixed, "1" and "2". No setter
	/// raises PropertyChanged, so a bound control picks up a value only when it reads the property
	/// again.
	/// </summary>
	public class VideoStreamDevice : Device
	{
		/// <summary>
		/// Encoding img
		/// </summary>
		private Visibility _EncodingImg;

		/// <summary>
		/// Encoding img
		/// </summary>
		public Visibility EncodingImg
		{
			// An unset Visibility field is Visible, because Visible is the enum's zero value. Only
			// the BitrateSelectedImg fields start Collapsed.
			get { return _EncodingImg; }
			set
			{
				_EncodingImg = value;
			}
		}

        /// <summary>
        /// Plain storage with three values per setting, one per slot. Nothing in this class reads
        /// or writes them.
        /// </summary>
        public string EncodingSelectedOld
        {
            get;
            set;
        }

        public string EncodingSelectedOld1
        {
            get;
            set;
        }

        public string EncodingSelectedOld2
        {
            get;
            set;
        }

        public string FrameRateSelectedOld
        {
            get;
            set;
        }

        public string FrameRateSelectedOld1
        {
            get;
            set;
        }

        public string FrameRateSelectedOld2
        {
            get;
            set;
        }

        public bool SmartCodecOld
        {
            get;
            set;
        }

        public bool SmartCodecOld1
        {
            get;
            set;
        }

        public bool SmartCodecOld2
        {
            get;
            set;
        }

        public string ResultionSelectedOld
        {
            get;
            set;
        }

        public string ResultionSelectedOld1
        {
            get;
            set;
        }

        public string ResultionSelectedOld2
        {
            get;
            set;
        }

        public int BitrateSelectedOld
        {
            get;
            set;
        }

        public int BitrateSelectedOld1
        {
            get;
            set;
        }

        public int BitrateSelectedOld2
        {
            get;
            set;
        }

		/// <summary>
		/// Encoding Source
		/// </summary>
		private string[] _EncodingSource;

		/// <summary>
		/// Encoding Source
		/// </summary>
		public string[] EncodingSource
		{
			// Holds the array reference as given, so later changes to that array show here.
			get { return _EncodingSource; }
			set
			{
				_EncodingSource = value;
			}
		}

		/// <summary>
		/// The Encoding is selected
		/// </summary>
		private string _EncodingSelected;

		/// <summary>
		/// The Encoding is selected
		/// </summary>
		public string EncodingSelected
		{
			get { return _EncodingSelected; }
			set
			{
				_EncodingSelected = value;
			}
		}

		/// <summary>
		/// Resultion img
		/// </summary>
		private Visibility _ResultionImg;

		/// <summary>
		/// Resultion img
		/// </summary>
		public Visibility ResultionImg
		{
			get { return _ResultionImg; }
			set
			{
				_ResultionImg = value;
			}
		}

		/// <summary>
		/// Resolution Source
		/// </summary>
		private string[] _ResultionSource;

		/// <summary>
		/// Resolution Source
		/// </summary>
		public string[] ResultionSource
		{
			get { return _ResultionSource; }
			set
			{
				_ResultionSource = value;
			}
		}

		/// <summary>
		/// The Resultion is selected
		/// </summary>
		private string _ResultionSelected;

		/// <summary>
		/// The Resultion is selected
		/// </summary>
		public string ResultionSelected
		{
			// Same "width*height" text that the view model splits on '*', for example "1280*720".
			get { return _ResultionSelected; }
			set
			{
				_ResultionSelected = value;
			}
		}

		/// <summary>
		/// Bitrate Selected
		/// </summary>
		private int _BitrateSelected;

		/// <summary>
		/// Bitrate Selected
		/// </summary>
		public int BitrateSelected
		{
			get { return _BitrateSelected; }
			set
			{
				_BitrateSelected = value;
			}
		}

		/// <summary>
		/// Bitrate Source
		/// </summary>
		private int[] _bitrateSource;

		/// <summary>
		/// Bitrate Source
		/// </summary>
		public int[] BitrateSource
		{
            // Plain storage. Nothing here ties this array to BitrateMin or BitrateMax.
            get { return _bitrateSource; }
            set
            {
                _bitrateSource = value;
            }
		}

		/// <summary>
		/// The expander is opened
		/// </summary>
		private bool _IsOpen;

		/// <summary>
		/// The expander is opened
		/// </summary>
		public bool IsOpen
		{
			get { return _IsOpen; }
			set
			{
				_IsOpen = value;
			}
		}

		/// <summary>
		/// Range of Bitrate
		/// </summary>
		private string _range = "";

		/// <summary>
		/// Range of Bitrate
		/// </summary>
		public string Range
		{
			// Starts as an empty string rather than null, so bound text shows nothing until a
			// range is set.
			get { return _range; }
			set
			{
				_range = value;
			}
		}

		/// <summary>
		/// Color of Bitrate
		/// </summary>
		private string _BitrateColor = "#E0E0E0";

		/// <summary>
		/// Color of Bitrate
		/// </summary>
		public string BitrateColor
		{
			// Color stored as hex text. Every slot starts at "#E0E0E0" until it is set.
			get { return _BitrateColor; }
			set
			{
				_BitrateColor = value;
			}
		}

		/// <summary>
		/// Maxmum of Bitarte
		/// </summary>
		private int _BitrateMax;

		/// <summary>
		/// Maxmum of Bitarte
		/// </summary>
		public int BitrateMax
		{
			// No check keeps BitrateMin at or below BitrateMax, or BitrateSelected inside that
			// range.
			get { return _BitrateMax; }
			set
			{
				_BitrateMax = value;
			}
		}

		/// <summary>
		/// Minmum of Bitrate
		/// </summary>
		private int _BitrateMin;

		/// <summary>
		/// Minimum of Bitrate
		/// </summary>
		public int BitrateMin
		{
			get { return _BitrateMin; }
			set
			{
				_BitrateMin = value;
			}
		}

		/// <summary>
		/// Frame Rate img
		/// </summary>
		private Visibility _FrameRateImg;

		/// <summary>
		/// Frame Rate img
		/// </summary>
		public Visibility FrameRateImg
		{
			get { return _FrameRateImg; }
			set
			{
				_FrameRateImg = value;
			}
		}

		/// <summary>
		/// Frame Rate Source
		/// </summary>
		private List<string> _FrameRateSource;

		/// <summary>
		/// Frame Rate Source
		/// </summary>
		public List<string> FrameRateSource
		{
			// Items must be integer text, because the chosen one is parsed with int.Parse when the
			// settings are applied.
			get { return _FrameRateSource; }
			set
			{
				_FrameRateSource = value;
			}
		}

		/// <summary>
		/// The Frame Rate is selected
		/// </summary>
		private string _FrameRateSelected;

		/// <summary>
		/// The Frame Rate is selected
		/// </summary>
		public string FrameRateSelected
		{
			get { return _FrameRateSelected; }
			set
			{
				_FrameRateSelected = value;
			}
		}

		/// <summary>
		/// DYNAMIC img
		/// </summary>
		private Visibility _DYNAMICImg;

		/// <summary>
		/// DYNAMIC img
		/// </summary>
		public Visibility DYNAMICImg
		{
			get { return _DYNAMICImg; }
			set
			{
				_DYNAMICImg = value;
			}
		}

		/// <summary>
		/// Smart Codec status
		/// </summary>
		private bool _SmartCodec;

		/// <summary>
		/// Smart Codec status
		/// </summary>
		public bool SmartCodec
		{
			get { return _SmartCodec; }
			set
			{
				_SmartCodec = value;
			}
		}

		/// <summary>
		/// Encoding img
		/// </summary>
		private Visibility _EncodingImg1;

		/// <summary>
		/// Encoding img
		/// </summary>
		public Visibility EncodingImg1
		{
			get { return _EncodingImg1; }
			set
			{
				_EncodingImg1 = value;
			}
		}

		/// <summary>
		/// Encoding Source
		/// </summary>
		private string[] _EncodingSource1;

		/// <summary>
		/// Encoding Source
		/// </summary>
		public string[] EncodingSource1
		{
			get { return _EncodingSource1; }
			set
			{
				_EncodingSource1 = value;
			}
		}

		/// <summary>
		/// The Encoding is selected
		/// </summary>
		private string _EncodingSelected1;

		/// <summary>
		/// The Encoding is selected
		/// </summary>
		public string EncodingSelected1
		{
			get { return _EncodingSelected1; }
			set
			{
				_EncodingSelected1 = value;
			}
		}

		/// <summary>
		/// Resultion img
		/// </summary>
		private Visibility _ResultionImg1;

		/// <summary>
		/// Resultion img
		/// </summary>
		public Visibility ResultionImg1
		{
			get { return _ResultionImg1; }
			set
			{
				_ResultionImg1 = value;
			}
		}

		/// <summary>
		/// Resolution Source
		/// </summary>
		private string[] _ResultionSource1;

		/// <summary>
		/// Resolution Source
		/// </summary>
		public string[] ResultionSource1
		{
			get { return _ResultionSource1; }
			set
			{
				_ResultionSource1 = value;
			}
		}

		/// <summary>
		/// The Resultion is selected
		/// </summary>
		private string _ResultionSelected1;

        /// <summary>
        /// The Resultion is selected
        /// </summary>
        public string ResultionSelected1
		{
			get { return _ResultionSelected1; }
			set
			{
				_ResultionSelected1 = value;
			}
		}

		/// <summary>
		/// Bitrate Selected
		/// </summary>
		private int _BitrateSelected1;

		/// <summary>
		/// Bitrate Selected
		/// </summary>
		public int BitrateSelected1
		{
			get { return _BitrateSelected1; }
			set
			{
				_BitrateSelected1 = value;
			}
		}

		/// <summary>
		/// The expander is opened
		/// </summary>
		private bool _IsOpen1;

		/// <summary>
		/// The expander is opened
		/// </summary>
		public bool IsOpen1
		{
			get { return _IsOpen1; }
			set
			{
				_IsOpen1 = value;
			}
		}

		/// <summary>
		/// Range of Bitrate
		/// </summary>
		private string _range1 = "";

		/// <summary>
		/// Range of Bitrate
		/// </summary>
		public string Range1
		{
			get { return _range1; }
			set
			{
				_range1 = value;
			}
		}

		/// <summary>
		/// Color of Bitrate
		/// </summary>
		private string _BitrateColor1 = "#E0E0E0";

		/// <summary>
		/// Color of Bitrate
		/// </summary>
		public string BitrateColor1
		{
			get { return _BitrateColor1; }
			set
			{
				_BitrateColor1 = value;
			}
		}

        /// <summary>
        /// Maxmum of Bitarte
        /// </summary>
        private int _BitrateMax1;

        /// <summary>
        /// Maxmum of Bitarte
        /// </summary>
        public int BitrateMax1
		{
			get { return _BitrateMax1; }
			set
			{
				_BitrateMax1 = value;
			}
		}

		/// <summary>
		/// Minmum of Bitrate
		/// </summary>
		private int _BitrateMin1;

        /// <summary>
        /// Minimum of Bitrate
        /// </summary>
        public int BitrateMin1
		{
			get { return _BitrateMin1; }
			set
			{
				_BitrateMin1 = value;
			}
		}

        /// <summary>
        /// Bitrate Source
        /// </summary>
        private int[] _bitrateSource1;

		/// <summary>
		/// Bitrate Source
		/// </summary>
		public int[] BitrateSource1
		{
			get { return _bitrateSource1; }
			set
			{
				_bitrateSource1 = value;
			}
		}

        /// <summary>
		/// Frame Rate img
		/// </summary>
		private Visibility _FrameRateImg1;

        /// <summary>
        /// Frame Rate img
        /// </summary>
        public Visibility FrameRateImg1
		{
			get { return _FrameRateImg1; }
			set
			{
				_FrameRateImg1 = value;
			}
		}

		/// <summary>
		/// Frame Rate Source
		/// </summary>
		private List<string> _FrameRateSource1;

        /// <summary>
        /// Frame Rate Source
        /// </summary>
        public List<string> FrameRateSource1
		{
			get { return _FrameRateSource1; }
			set
			{
				_FrameRateSource1 = value;
			}
		}

		/// <summary>
		/// The Frame Rate is selected
		/// </summary>
		private string _FrameRateSelected1;

        /// <summary>
        /// The Frame Rate is selected
        /// </summary>
        public string FrameRateSelected1
		{
			get { return _FrameRateSelected1; }
			set
			{
				_FrameRateSelected1 = value;
			}
		}

		/// <summary>
		/// DYNAMIC img
		/// </summary>
		private Visibility _DYNAMICImg1;

		/// <summary>
		/// DYNAMIC img
		/// </summary>
		public Visibility DYNAMICImg1
		{
			get { return _DYNAMICImg1; }
			set
			{
				_DYNAMICImg1 = value;
			}
		}

		/// <summary>
		/// Smart Codec status
		/// </summary>
		private bool _SmartCodec1;

		/// <summary>
		/// Smart Codec status
		/// </summary>
		public bool SmartCodec1
		{
			get { return _SmartCodec1; }
			set
			{
				_SmartCodec1 = value;
			}
		}

		/// <summary>
		/// Encoding img
		/// </summary>
		private Visibility _EncodingImg2;

		/// <summary>
		/// Encoding img
		/// </summary>
		public Visibility EncodingImg2
		{
			get { return _EncodingImg2; }
			set
			{
				_EncodingImg2 = value;
			}
		}

		/// <summary>
		/// Encoding Source
		/// </summary>
		private string[] _EncodingSource2;

		/// <summary>
		/// Encoding Source
		/// </summary>
        public string[] EncodingSource2
		{
			get { return _EncodingSource2; }
			set
			{
				_EncodingSource2 = value;
			}
		}

		/// <summary>
		/// Resultion img
		/// </summary>
		private Visibility _ResultionImg2;

		/// <summary>
		/// Resultion img
		/// </summary>
		public Visibility ResultionImg2
		{
			get { return _ResultionImg2; }
			set
			{
				_ResultionImg2 = value;
			}
		}

		/// <summary>
		/// The Encoding is selected
		/// </summary>
		private string _EncodingSelected2;

		/// <summary>
		/// The Encoding is selected
		/// </summary>
		public string EncodingSelected2
		{
			get { return _EncodingSelected2; }
			set
			{
				// Slot "2" mirrors the unsuffixed slot field for field and has no logic of its
				// own.
				_EncodingSelected2 = value;
			}
		}

		/// <summary>
		/// Resolution Source
		/// </summary>
		private string[] _ResultionSource2;

		/// <summary>
		/// Resolution Source
		/// </summary>
		public string[] ResultionSource2
		{
			get { return _ResultionSource2; }
			set
			{
				_ResultionSource2 = value;
			}
		}

		/// <summary>
		/// The Resultion is selected
		/// </summary>
		private string _ResultionSelected2;

		/// <summary>
		/// The Resultion is selected
		/// </summary>
		public string ResultionSelected2
		{
			get { return _ResultionSelected2; }
			set
			{
				_ResultionSelected2 = value;
			}
		}

		/// <summary>
		/// Bitrate Selected
		/// </summary>
		private int _BitrateSelected2;

		/// <summary>
		/// Bitrate Selected
		/// </summary>
		public int BitrateSelected2
		{
			get { return _BitrateSelected2; }
			set
			{
				_BitrateSelected2 = value;
			}
		}

		/// <summary>
		/// Bitrate Source
		/// </summary>
		private int[] _bitrateSource2;

		/// <summary>
		/// Bitrate Source
		/// </summary>
		public int[] BitrateSource2
		{
			get { return _bitrateSource2; }
			set
			{
				_bitrateSource2 = value;
			}
		}

		/// <summary>
		/// Frame Rate img
		/// </summary>
		private Visibility _FrameRateImg2;

		/// <summary>
		/// Frame Rate img
		/// </summary>
		public Visibility FrameRateImg2
		{
			get { return _FrameRateImg2; }
			set
			{
				_FrameRateImg2 = value;
			}
		}

		/// <summary>
		/// Frame Rate Source
		/// </summary>
		private List<string> _FrameRateSource2;

		/// <summary>
		/// Frame Rate Source
		/// </summary>
		public List<string> FrameRateSource2
		{
			get { return _FrameRateSource2; }
			set
			{
				_FrameRateSource2 = value;
			}
		}

		/// <summary>
		/// The Frame Rate is selected
		/// </summary>
		private string _FrameRateSelected2;

		/// <summary>
		/// The Frame Rate is selected
		/// </summary>
		public string FrameRateSelected2
		{
			get { return _FrameRateSelected2; }
			set
			{
				_FrameRateSelected2 = value;
			}
		}

		/// <summary>
		/// DYNAMIC img
		/// </summary>
		private Visibility _DYNAMICImg2;

		/// <summary>
		/// DYNAMIC img
		/// </summary>
		public Visibility DYNAMICImg2
		{
			get { return _DYNAMICImg2; }
			set
			{
				_DYNAMICImg2 = value;
			}
		}

		/// <summary>
		/// Smart Codec status
		/// </summary>
		private bool _SmartCodec2;

		/// <summary>
		/// Smart Codec status
		/// </summary>
		public bool SmartCodec2
		{
			get { return _SmartCodec2; }
			set
			{
				_SmartCodec2 = value;
			}
		}

		/// <summary>
		/// Selected
		/// </summary>
		private bool _Selected;

		/// <summary>
		/// Selected
		/// </summary>
		public bool Selected
		{
			// Separate from the inherited IsSelected. The view model's apply pass reads IsSelected
			// only.
			get { return _Selected; }
			set
			{
				_Selected = value;
			}
		}

		/// <summary>
		/// bitrate
		/// </summary>
		private Visibility _bitrateSelectedImg2 = Visibility.Collapsed;

		/// <summary>
		/// bitrate
		/// </summary>
		public Visibility BitrateSelectedImg2
		{
			// Starts Collapsed, unlike the other Visibility fields, which default to Visible.
			get { return _bitrateSelectedImg2; }
			set
			{
				_bitrateSelectedImg2 = value;
			}
		}

		/// <summary>
		/// bitrate
		/// </summary>
		private Visibility _bitrateSelectedImg1 = Visibility.Collapsed;

		/// <summary>
		/// bitrate
		/// </summary>
		public Visibility BitrateSelectedImg1
		{
			get { return _bitrateSelectedImg1; }
			set
			{
				_bitrateSelectedImg1 = value;
			}
		}

		/// <summary>
		/// bitrate
		/// </summary>
		private Visibility _bitrateSelectedImg = Visibility.Collapsed;

		/// <summary>
		/// bitrate
		/// </summary>
		public Visibility BitrateSelectedImg
		{
			get { return _bitrateSelectedImg; }
			set
			{
				_bitrateSelectedImg = value;
			}
		}

		/// <summary>
		/// The expander is opened
		/// </summary>
		private bool _IsOpen2;

		/// <summary>
		/// The expander is opened
		/// </summary>
		public bool IsOpen2
		{
			get { return _IsOpen2; }
			set
			{
				_IsOpen2 = value;
			}
		}

		/// <summary>
		/// Range of Bitrate
		/// </summary>
		private string _range2 = "";

		/// <summary>
		/// Range of Bitrate
		/// </summary>
		public string Range2
		{
			get { return _range2; }
			set
			{
				_range2 = value;
			}
		}

		/// <summary>
		/// Color of Bitrate
		/// </summary>
		private string _BitrateColor2 = "#E0E0E0";

		/// <summary>
		/// Color of Bitrate
		/// </summary>
		public string BitrateColor2
		{
			get { return _BitrateColor2; }
			set
			{
				_BitrateColor2 = value;
			}
		}

		/// <summary>
		/// Maxmum of Bitarte
		/// </summary>
		private int _BitrateMax2;

		/// <summary>
		/// Maxmum of Bitarte
		/// </summary>
		public int BitrateMax2
		{
			get { return _BitrateMax2; }
			set
			{
				_BitrateMax2 = value;
			}
		}

		/// <summary>
		/// Minmum of Bitrate
		/// </summary>
		private int _BitrateMin2;

		/// <summary>
		/// Minimum of Bitrate
		/// </summary>
		public int BitrateMin2
		{
			get { return _BitrateMin2; }
			set
			{
				_BitrateMin2 = value;
			}
		}
	}
}
