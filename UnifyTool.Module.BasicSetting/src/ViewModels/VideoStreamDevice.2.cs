/*
 * Holds the video stream settings of one device for three parallel groups: the unsuffixed group,
 * suffix 1 and suffix 2. Each group is a set of plain get/set properties over private fields:
 * option lists, the current selection, bitrate bounds, a range text, a bitrate color string, an
 * open flag, a SmartCodec flag and several Visibility values. A separate block of Old properties
 * has one slot per group for encoding, frame rate, SmartCodec, Resultion and bitrate. Every
 * accessor only stores or returns its field, so calls need no order and no value is checked,
 * converted or copied from one property to another here.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
    /// <summary>
    /// Extends Device with state only. The members of the three groups share names and differ only
    /// by suffix, so a change made to one group's members usually has to be repeated for the other
    /// two.
    /// </summary>
    public class VideoStreamDevice : Device
    {

        /// <summary>
        /// Visibility is a WPF enum whose zero value is Visible, so this field and the other Img
        /// fields with no initializer start as Visible, not Collapsed.
        /// </summary>
        private Visibility _EncodingImg;
        public Visibility EncodingImg
        {
            get
            {
                return _EncodingImg;
            }
            set
            {
                _EncodingImg = value;
            }
        }
        /// <summary>
        /// The Old properties are auto-properties with no tie to EncodingSelected and the other
        /// current values; they change only when a caller assigns them, and each string one starts
        /// as null.
        /// </summary>
        public string EncodingSelectedOld { get; set; }
        public string EncodingSelectedOld1 { get; set; }
        public string EncodingSelectedOld2 { get; set; }
        public string FrameRateSelectedOld { get; set; }
        public string FrameRateSelectedOld1 { get; set; }
        public string FrameRateSelectedOld2 { get; set; }
        /// <summary>
        /// The SmartCodecOld slots default to false, the same default as the SmartCodec flags they
        /// sit beside.
        /// </summary>
        public bool SmartCodecOld { get; set; }
        public bool SmartCodecOld1 { get; set; }
        public bool SmartCodecOld2 { get; set; }
        public string ResultionSelectedOld { get; set; }
        public string ResultionSelectedOld1 { get; set; }
        public string ResultionSelectedOld2 { get; set; }
        /// <summary>
        /// The BitrateSelectedOld slots are ints, so they start at 0 rather than null, unlike the
        /// string slots above.
        /// </summary>
        public int BitrateSelectedOld { get; set; }
        public int BitrateSelectedOld1 { get; set; }
        public int BitrateSelectedOld2 { get; set; }

        /// <summary>
        /// The getter returns the stored array itself, so a caller that changes an element changes
        /// the list this object holds; assign a new array to replace it.
        /// </summary>
        private string[] _EncodingSource;
        public string[] EncodingSource
        {
            get
            {
                return _EncodingSource;
            }
            set
            {
                _EncodingSource = value;
            }
        }
        /// <summary>
        /// Any string is accepted, including one that is not in EncodingSource, because no check is
        /// made against the option list.
        /// </summary>
        private string _EncodingSelected;
        public string EncodingSelected
        {
            get
            {
                return _EncodingSelected;
            }
            set
            {
                _EncodingSelected = value;
            }
        }

        /// <summary>
        /// Like EncodingImg, this starts as Visible because the field has no initializer.
        /// </summary>
        private Visibility _ResultionImg;
        public Visibility ResultionImg
        {
            get
            {
                return _ResultionImg;
            }
            set
            {
                _ResultionImg = value;
            }
        }
        /// <summary>
        /// This is an array like EncodingSource, while the frame rate options further down are a
        /// List&lt;string&gt;, so code that fills these lists must use matching types.
        /// </summary>
        private string[] _ResultionSource;
        public string[] ResultionSource
        {
            get
            {
                return _ResultionSource;
            }
            set
            {
                _ResultionSource = value;
            }
        }
        /// <summary>
        /// This stays null until it is assigned; nothing here picks a default from ResultionSource.
        /// </summary>
        private string _ResultionSelected;
        public string ResultionSelected
        {
            get
            {
                return _ResultionSelected;
            }
            set
            {
                _ResultionSelected = value;
            }
        }
        /// <summary>
        /// Any int is stored as given: nothing here ties it to BitrateMin, BitrateMax or
        /// BitrateSource. For example, with BitrateMin 0 and BitrateMax 0 (their defaults), a value
        /// of 4096 is still kept.
        /// </summary>
        private int _BitrateSelected;
        public int BitrateSelected
        {
            get
            {
                return _BitrateSelected;
            }
            set
            {
                _BitrateSelected = value;
            }
        }
        /// <summary>
        /// These are int options that pair with the int BitrateSelected, unlike the string options
        /// used for encoding and Resultion.
        /// </summary>
        private int[] _bitrateSource;
        public int[] BitrateSource
        {
            get
            {
                return _bitrateSource;
            }
            set
            {
                _bitrateSource = value;
            }
        }
        /// <summary>
        /// This defaults to false, and setting it has no effect inside this class.
        /// </summary>
        private bool _IsOpen;
        public bool IsOpen
        {
            get
            {
                return _IsOpen;
            }
            set
            {
                _IsOpen = value;
            }
        }
        /// <summary>
        /// This starts as an empty string, so a reader gets a non-null value until something
        /// assigns null.
        /// </summary>
        private string _range = "";
        public string Range
        {
            get
            {
                return _range;
            }
            set
            {
                _range = value;
            }
        }
        /// <summary>
        /// This starts as a hex color string. Any text can be assigned, and nothing here checks its
        /// format.
        /// </summary>
        private string _BitrateColor = "#E0E0E0";
        public string BitrateColor
        {
            get
            {
                return _BitrateColor;
            }
            set
            {
                _BitrateColor = value;
            }
        }

        /// <summary>
        /// This and BitrateMin both start at 0. No code here keeps BitrateMin below BitrateMax, so
        /// either can be assigned in any order.
        /// </summary>
        private int _BitrateMax;
        public int BitrateMax
        {
            get
            {
                return _BitrateMax;
            }
            set
            {
                _BitrateMax = value;
            }
        }
        /// <summary>
        /// This is the lower bound that goes with BitrateMax; it is stored as given.
        /// </summary>
        private int _BitrateMin;
        public int BitrateMin
        {
            get
            {
                return _BitrateMin;
            }
            set
            {
                _BitrateMin = value;
            }
        }

        /// <summary>
        /// This starts as Visible, like the other Img values that have no initializer.
        /// </summary>
        private Visibility _FrameRateImg;
        public Visibility FrameRateImg
        {
            get
            {
                return _FrameRateImg;
            }
            set
            {
                _FrameRateImg = value;
            }
        }
        /// <summary>
        /// The getter returns the same List instance, so Add or Remove calls by a caller change
        /// this object's frame rate options.
        /// </summary>
        private List<string> _FrameRateSource;
        public List<string> FrameRateSource
        {
            get
            {
                return _FrameRateSource;
            }
            set
            {
                _FrameRateSource = value;
            }
        }
        /// <summary>
        /// Frame rates are selected as strings, not numbers, so comparing this with numeric values
        /// needs parsing outside this class.
        /// </summary>
        private string _FrameRateSelected;
        public string FrameRateSelected
        {
            get
            {
                return _FrameRateSelected;
            }
            set
            {
                _FrameRateSelected = value;
            }
        }

        /// <summary>
        /// This defaults to Visible and is independent of SmartCodec; setting one does not update
        /// the other.
        /// </summary>
        private Visibility _DYNAMICImg;
        public Visibility DYNAMICImg
        {
            get
            {
                return _DYNAMICImg;
            }
            set
            {
                _DYNAMICImg = value;
            }
        }

        /// <summary>
        /// This defaults to false. It holds the live flag for the unsuffixed group, while
        /// SmartCodecOld is a separate slot.
        /// </summary>
        private bool _SmartCodec;
        public bool SmartCodec
        {
            get
            {
                return _SmartCodec;
            }
            set
            {
                _SmartCodec = value;
            }
        }


        /// <summary>
        /// This begins the suffix 1 group. Its members mirror the unsuffixed group one for one and
        /// share no fields with it.
        /// </summary>
        private Visibility _EncodingImg1;
        public Visibility EncodingImg1
        {
            get
            {
                return _EncodingImg1;
            }
            set
            {
                _EncodingImg1 = value;
            }
        }
        /// <summary>
        /// As with EncodingSource, the array reference is returned directly.
        /// </summary>
        private string[] _EncodingSource1;
        public string[] EncodingSource1
        {
            get
            {
                return _EncodingSource1;
            }
            set
            {
                _EncodingSource1 = value;
            }
        }
        /// <summary>
        /// This is not validated against EncodingSource1 and starts as null.
        /// </summary>
        private string _EncodingSelected1;
        public string EncodingSelected1
        {
            get
            {
                return _EncodingSelected1;
            }
            set
            {
                _EncodingSelected1 = value;
            }
        }

        /// <summary>
        /// This starts as Visible because the field has no initializer.
        /// </summary>
        private Visibility _ResultionImg1;
        public Visibility ResultionImg1
        {
            get
            {
                return _ResultionImg1;
            }
            set
            {
                _ResultionImg1 = value;
            }
        }
        /// <summary>
        /// This array is separate from ResultionSource; assigning one leaves the other unchanged.
        /// </summary>
        private string[] _ResultionSource1;
        public string[] ResultionSource1
        {
            get
            {
                return _ResultionSource1;
            }
            set
            {
                _ResultionSource1 = value;
            }
        }
        /// <summary>
        /// This is stored as given and starts as null.
        /// </summary>
        private string _ResultionSelected1;
        public string ResultionSelected1
        {
            get
            {
                return _ResultionSelected1;
            }
            set
            {
                _ResultionSelected1 = value;
            }
        }
        /// <summary>
        /// Like BitrateSelected, this is not clamped to BitrateMin1 or BitrateMax1.
        /// </summary>
        private int _BitrateSelected1;
        public int BitrateSelected1
        {
            get
            {
                return _BitrateSelected1;
            }
            set
            {
                _BitrateSelected1 = value;
            }
        }

        /// <summary>
        /// This open flag for group 1 defaults to false.
        /// </summary>
        private bool _IsOpen1;
        public bool IsOpen1
        {
            get
            {
                return _IsOpen1;
            }
            set
            {
                _IsOpen1 = value;
            }
        }
        /// <summary>
        /// This starts as an empty string, the same as Range.
        /// </summary>
        private string _range1 = "";
        public string Range1
        {
            get
            {
                return _range1;
            }
            set
            {
                _range1 = value;
            }
        }
        /// <summary>
        /// This has its own copy of the starting color string, so changing it leaves BitrateColor
        /// and BitrateColor2 untouched.
        /// </summary>
        private string _BitrateColor1 = "#E0E0E0";
        public string BitrateColor1
        {
            get
            {
                return _BitrateColor1;
            }
            set
            {
                _BitrateColor1 = value;
            }
        }

        /// <summary>
        /// This and BitrateMin1 default to 0 and are not kept in order.
        /// </summary>
        private int _BitrateMax1;
        public int BitrateMax1
        {
            get
            {
                return _BitrateMax1;
            }
            set
            {
                _BitrateMax1 = value;
            }
        }
        /// <summary>
        /// This is stored as given, with no check against BitrateMax1.
        /// </summary>
        private int _BitrateMin1;
        public int BitrateMin1
        {
            get
            {
                return _BitrateMin1;
            }
            set
            {
                _BitrateMin1 = value;
            }
        }

        /// <summary>
        /// In this group the bitrate options are declared after the bounds, while in the unsuffixed
        /// group they come before. Declaration order has no effect on behavior.
        /// </summary>
        private int[] _bitrateSource1;
        public int[] BitrateSource1
        {
            get
            {
                return _bitrateSource1;
            }
            set
            {
                _bitrateSource1 = value;
            }
        }

        /// <summary>
        /// This starts as Visible.
        /// </summary>
        private Visibility _FrameRateImg1;
        public Visibility FrameRateImg1
        {
            get
            {
                return _FrameRateImg1;
            }
            set
            {
                _FrameRateImg1 = value;
            }
        }
        /// <summary>
        /// This is a List&lt;string&gt; like FrameRateSource, and its instance is shared with
        /// callers.
        /// </summary>
        private List<string> _FrameRateSource1;
        public List<string> FrameRateSource1
        {
            get
            {
                return _FrameRateSource1;
            }
            set
            {
                _FrameRateSource1 = value;
            }
        }
        /// <summary>
        /// This is a string selection for group 1, stored without checks.
        /// </summary>
        private string _FrameRateSelected1;
        public string FrameRateSelected1
        {
            get
            {
                return _FrameRateSelected1;
            }
            set
            {
                _FrameRateSelected1 = value;
            }
        }

        /// <summary>
        /// This defaults to Visible and is not linked to SmartCodec1.
        /// </summary>
        private Visibility _DYNAMICImg1;
        public Visibility DYNAMICImg1
        {
            get
            {
                return _DYNAMICImg1;
            }
            set
            {
                _DYNAMICImg1 = value;
            }
        }

        /// <summary>
        /// This live flag for group 1 defaults to false; SmartCodecOld1 is a separate slot.
        /// </summary>
        private bool _SmartCodec1;
        public bool SmartCodec1
        {
            get
            {
                return _SmartCodec1;
            }
            set
            {
                _SmartCodec1 = value;
            }
        }


        /// <summary>
        /// This begins the suffix 2 group. It has the same members as the other two groups, though
        /// some are declared in a different order.
        /// </summary>
        private Visibility _EncodingImg2;
        public Visibility EncodingImg2
        {
            get
            {
                return _EncodingImg2;
            }
            set
            {
                _EncodingImg2 = value;
            }
        }
        /// <summary>
        /// The array reference is returned directly, as in the other groups.
        /// </summary>
        private string[] _EncodingSource2;
        public string[] EncodingSource2
        {
            get
            {
                return _EncodingSource2;
            }
            set
            {
                _EncodingSource2 = value;
            }
        }

        /// <summary>
        /// This starts as Visible. It is declared before EncodingSelected2, but member order does
        /// not change behavior.
        /// </summary>
        private Visibility _ResultionImg2;
        public Visibility ResultionImg2
        {
            get
            {
                return _ResultionImg2;
            }
            set
            {
                _ResultionImg2 = value;
            }
        }
        /// <summary>
        /// This is not validated against EncodingSource2 and starts as null.
        /// </summary>
        private string _EncodingSelected2;
        public string EncodingSelected2
        {
            get
            {
                return _EncodingSelected2;
            }
            set
            {
                _EncodingSelected2 = value;
            }
        }
        /// <summary>
        /// This array is separate from the Resultion arrays of the other groups.
        /// </summary>
        private string[] _ResultionSource2;
        public string[] ResultionSource2
        {
            get
            {
                return _ResultionSource2;
            }
            set
            {
                _ResultionSource2 = value;
            }
        }
        /// <summary>
        /// This is stored as given and starts as null.
        /// </summary>
        private string _ResultionSelected2;
        public string ResultionSelected2
        {
            get
            {
                return _ResultionSelected2;
            }
            set
            {
                _ResultionSelected2 = value;
            }
        }
        /// <summary>
        /// This is not clamped to BitrateMin2, BitrateMax2 or BitrateSource2.
        /// </summary>
        private int _BitrateSelected2;
        public int BitrateSelected2
        {
            get
            {
                return _BitrateSelected2;
            }
            set
            {
                _BitrateSelected2 = value;
            }
        }
        /// <summary>
        /// These are the int options for group 2, returned by reference.
        /// </summary>
        private int[] _bitrateSource2;
        public int[] BitrateSource2
        {
            get
            {
                return _bitrateSource2;
            }
            set
            {
                _bitrateSource2 = value;
            }
        }

        /// <summary>
        /// This starts as Visible.
        /// </summary>
        private Visibility _FrameRateImg2;
        public Visibility FrameRateImg2
        {
            get
            {
                return _FrameRateImg2;
            }
            set
            {
                _FrameRateImg2 = value;
            }
        }
        /// <summary>
        /// This is a List&lt;string&gt;, and a caller holding it can change its contents in place.
        /// </summary>
        private List<string> _FrameRateSource2;
        public List<string> FrameRateSource2
        {
            get
            {
                return _FrameRateSource2;
            }
            set
            {
                _FrameRateSource2 = value;
            }
        }
        /// <summary>
        /// This is a string selection for group 2, stored without checks.
        /// </summary>
        private string _FrameRateSelected2;
        public string FrameRateSelected2
        {
            get
            {
                return _FrameRateSelected2;
            }
            set
            {
                _FrameRateSelected2 = value;
            }
        }

        /// <summary>
        /// This defaults to Visible and is independent of SmartCodec2.
        /// </summary>
        private Visibility _DYNAMICImg2;
        public Visibility DYNAMICImg2
        {
            get
            {
                return _DYNAMICImg2;
            }
            set
            {
                _DYNAMICImg2 = value;
            }
        }

        /// <summary>
        /// This live flag for group 2 defaults to false, separate from SmartCodecOld2.
        /// </summary>
        private bool _SmartCodec2;
        public bool SmartCodec2
        {
            get
            {
                return _SmartCodec2;
            }
            set
            {
                _SmartCodec2 = value;
            }
        }


        /// <summary>
        /// This single flag applies to the whole device, not to one group, and defaults to false.
        /// </summary>
        private bool _Selected;
        public bool Selected
        {
            get
            {
                return _Selected;
            }
            set
            {
                _Selected = value;
            }
        }


        /// <summary>
        /// Unlike the other Visibility fields, the three BitrateSelectedImg fields start as
        /// Collapsed through an explicit initializer, so they read as hidden until they are set.
        /// </summary>
        private Visibility _bitrateSelectedImg2= Visibility.Collapsed;
        public Visibility BitrateSelectedImg2
        {
            get
            {
                return _bitrateSelectedImg2;
            }
            set
            {
                _bitrateSelectedImg2 = value;
            }
        }
     
        /// <summary>
        /// This is the group 1 counterpart; it also starts as Collapsed.
        /// </summary>
        private Visibility _bitrateSelectedImg1 = Visibility.Collapsed;
        public Visibility BitrateSelectedImg1
        {
            get
            {
                return _bitrateSelectedImg1;
            }
            set
            {
                _bitrateSelectedImg1 = value;
            }
        }
   
        /// <summary>
        /// This is the unsuffixed group's counterpart; it starts as Collapsed like the two above.
        /// </summary>
        private Visibility _bitrateSelectedImg = Visibility.Collapsed;
        public Visibility BitrateSelectedImg
        {
            get
            {
                return _bitrateSelectedImg;
            }
            set
            {
                _bitrateSelectedImg = value;
            }
        }
        /// <summary>
        /// This open flag for group 2 defaults to false. It is declared after the shared Selected
        /// flag, apart from the rest of group 2.
        /// </summary>
        private bool _IsOpen2;
        public bool IsOpen2
        {
            get
            {
                return _IsOpen2;
            }
            set
            {
                _IsOpen2 = value;
            }
        }
        /// <summary>
        /// This starts as an empty string, matching Range and Range1.
        /// </summary>
        private string _range2 = "";
        public string Range2
        {
            get
            {
                return _range2;
            }
            set
            {
                _range2 = value;
            }
        }
        /// <summary>
        /// This has its own starting color string, independent of the other two groups.
        /// </summary>
        private string _BitrateColor2 = "#E0E0E0";
        public string BitrateColor2
        {
            get
            {
                return _BitrateColor2;
            }
            set
            {
                _BitrateColor2 = value;
            }
        }

        /// <summary>
        /// This and BitrateMin2 both start at 0.
        /// </summary>
        private int _BitrateMax2;
        public int BitrateMax2
        {
            get
            {
                return _BitrateMax2;
            }
            set
            {
                _BitrateMax2 = value;
            }
        }
        /// <summary>
        /// This is the last member of group 2. It is stored as given, and nothing here orders it
        /// against BitrateMax2.
        /// </summary>
        private int _BitrateMin2;
        public int BitrateMin2
        {
            get
            {
                return _BitrateMin2;
            }
            set
            {
                _BitrateMin2 = value;
            }
        }
    }
}
