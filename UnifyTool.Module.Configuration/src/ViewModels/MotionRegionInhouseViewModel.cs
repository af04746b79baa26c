/*
 * Backs a WPF dialog where the user draws up to six rectangular motion zones over live camera
 * video, plus a max and a min object box for smart motion, and then writes them to the device as
 * motion rules. OnViewLoaded builds the zone list, the frame callback and a DispatcherTimer;
 * Timer_Tick then runs chkPolyePt to read each named rule into RectInfos and starts live video,
 * which dtRgbData paints into BackImage. Each zone keeps its four corners in its own set of thumb
 * properties, and every corner setter rebuilds that zone's outline PointCollection. So mouse drags
 * in DrawingArea_MouseMove and loads in ShowCurPoly and SelectionChanged redraw just by assigning
 * corners. SelectionChanged stores the zone being left with SaveCurPolygonAttr before it loads the
 * next one. Apply, Apply2 and Apply3 store the zone on screen the same way and then send every
 * named zone as percentages of the canvas, while Apply1 sends only the common smart-motion
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Caliburn.Micro;
using UnifyTool.Module.Configuration.Views;
using UnifyTool.Module.Maintenance.Views;
using Honeywell.Application.Core;
using System.Windows;
using System.Windows.Shapes;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.BasicSetting.Log;
using System.Windows.Input;
using System.Runtime.InteropServices;

using Honeywell.Application.Interfaces;
using System.ComponentModel;
using System.Windows.Threading;
using System.Reflection;
using System.Windows.Controls;

using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace UnifyTool.Module.Configuration.ViewModels
{
    /// <summary>
    /// Caliburn's Screen supplies GetView and the view lifecycle overrides used below. The dialog
    /// host is reached only through DialogParent, which SetDialogResult forwards to.
    /// </summary>
    [Honeywell.Application.Core.ViewModel]
    public class MotionRegionInhouseViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// BaseMotion loads and saves motion rules. SmartMotion loads smart-motion rules and common
        /// settings and opens on the object-box tab.
        /// </summary>
        public MotionRegionType ViewType = MotionRegionType.BaseMotion;
        /// <summary>
        /// When true, OnViewLoaded starts no load timer and UserControl_Unloaded leaves the video
        /// and bisexit untouched.
        /// </summary>
        public bool IsTabSubView = false;

        /// <summary>
        /// Only the RuleNames setter writes this, setting it to that array's length. It is static,
        /// so every instance shares it and the latest assignment on any instance wins. It bounds
        /// the zone indexes accepted by ShowCurPoly, SaveCurPolygonAttr and SelectionChanged. Above
        /// 5 it also makes OnViewLoaded add "Zone 6".
        /// </summary>
        private static int Max_Rect_Count;

        /// <summary>
        /// One entry per zone: indexes 0 to 4, plus 5 when Max_Rect_Count exceeds 5. Each zone
        /// index has its own corner properties and outline. 0 uses bThumb1/eThumb1 and FirPoints. 1
        /// uses bPoint/ePoint and Points. 2 uses bThumb2 and ThrdPoints. 3 uses bThumb3 and
        /// ForthPoints. 4 uses bThumb4 and FifthPoints. 5 uses bThumb5 and SixPoints. Index 7
        /// (bThumb7, SevenPoints) is the max object box and 8 (bThumb8, EightPoints) is the min
        /// box; those two live only in their thumb fields.
        /// </summary>
        private List<PolygonInfo> _rectInfos;
        /// <summary>
        /// As a C# struct it has sequential layout by default, so marshalling keeps the declared
        /// field order. Init must be called before use so that biSize holds the marshalled size.
        /// </summary>
        public struct BITMAPINFOHEADER
        {
            /// <summary>
            /// Byte size of the header. GDI reads it to tell which header layout it was given,
            /// which is why Init fills it from the actual marshalled size.
            /// </summary>
            public uint biSize;
            public int biWidth;
            /// <summary>
            /// Under the GDI convention a positive height describes a bottom-up bitmap and a
            /// negative one a top-down bitmap.
            /// </summary>
            public int biHeight;
            public ushort biPlanes;
            public ushort biBitCount;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;

            /// <summary>
            /// Structs cannot have parameterless constructors here, so this method fills in the
            /// size field after construction.
            /// </summary>
            public void Init()
            {
                // Marshal.SizeOf(this) boxes the struct and returns its unmanaged size, so biSize
                // always matches the fields declared above.
                biSize = (uint)Marshal.SizeOf(this);
            }
        }

        /// <summary>
        /// Public backing field. Writing it directly bypasses the RuleNames setter, so
        /// Max_Rect_Count would not follow the new length.
        /// </summary>
        public string[] _ruleNames = null;
        /// <summary>
        /// Must be assigned before OnViewLoaded, which reads Max_Rect_Count and passes these names
        /// to GetNickNames. Assigning null throws at value.Length.
        /// </summary>
        public string[] RuleNames
        {
            get { return _ruleNames; }
            set 
            {
                // The length is read before the array is stored, so a null value throws here and
                // leaves both the count and the array unchanged.
                Max_Rect_Count = value.Length;
                _ruleNames = value;
            }
        }
        private Visibility _isDetect ;
        private Visibility _isSmart ;
        private Visibility _itemsizeshow;
        /// <summary>
        /// IsDetect and IsSmart have no equality check, so every assignment raises a notification
        /// even when the value is unchanged.
        /// </summary>
        public Visibility IsDetect
        {
            get { return _isDetect; }
            set 
            {
                _isDetect = value;
                OnPropertyChanged("IsDetect");
            }
        }
        public Visibility IsSmart
        {
            get { return _isSmart; }
            set
            {
                _isSmart = value;
                OnPropertyChanged("IsSmart");
            }
        }

        /// <summary>
        /// Backing field of CurrentDevice. Timer_Tick, Timer_Tick1 and UserControl_Unloaded read it
        /// directly to start and stop live video on channel 0.
        /// </summary>
        Device _currentDevice;
        private int setCurPointCount = 0;
        private bool _bIsShow; 
        /// <summary>
        /// The view fetched in OnViewLoaded. Nearly every handler and save method dereferences it,
        /// so none of them may run before the view has loaded.
        /// </summary>
        MotionRegionInhouseView _locView;
        /// <summary>
        /// Holds the ImageBrush whose WriteableBitmap the frame callback keeps reusing while the
        /// frame size stays the same.
        /// </summary>
        private ImageBrush _backImg;
        /// <summary>
        /// Passed unchanged to every rule read and write on the device. The smart-motion rule
        /// lookup in chkPolyePt is the one call that does not take it, so the caller must set it
        /// before the first tick.
        /// </summary>
        public string Token;
        private Rectangle _rectngle;
        /// <summary>
        /// Environment.TickCount captured when a load timer starts. Timer_Tick compares against it
        /// so the rule load waits at least one second.
        /// </summary>
        long _start = 0;
        /// <summary>
        /// Set on unload or close so that the frame callback drops frames instead of drawing them.
        /// Timer_Tick clears it again when it restarts playback.
        /// </summary>
        public bool bisexit = false;


        private MediaPlyTimer _showImgTimer;
        private ImgBufVideoPool _showImgPool;

        /// <summary>
        /// Frame callback handed to StartPlayLiveVW. Keeping it in a field keeps the same delegate
        /// instance referenced for as long as this view model lives.
        /// </summary>
        private StreamCLR.OnRGBDataReady dtRgbData;
        private long test_cur_tick;

        /// <summary>
        /// One colour-table entry, laid out in blue, green, red, reserved byte order, as in the GDI
        /// structure of the same name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RGBQUAD
        {
            public byte rgbBlue;
            public byte rgbGreen;
            public byte rgbRed;
            public byte rgbReserved;
        }

        /// <summary>
        /// Header followed by its colour table, in sequential layout so the header comes first in
        /// memory.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct BITMAPINFO
        {
            public BITMAPINFOHEADER bmiHeader;

            /// <summary>
            /// ByValArray with SizeConst 1 makes the marshaller place exactly one RGBQUAD, four
            /// bytes, inline after the header.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, ArraySubType = UnmanagedType.Struct, SizeConst = 1)]
            public RGBQUAD[] bmiColors;
        }

        /// <summary>
        /// Windows GDI call that copies a device-independent bitmap into a rectangle of a device
        /// context, stretching or shrinking the source rectangle to fit. It returns the number of
        /// scan lines copied, or 0 when it fails.
        /// </summary>
        [DllImport("gdi32.dll")]
        static extern int StretchDIBits(IntPtr hdc, int XDest, int YDest, int nDestWidth,
            int nDestHeight, int XSrc, int YSrc, int nSrcWidth, int nSrcHeight, byte[] lpBits,
            [In] ref BITMAPINFO lpBitsInfo, uint iUsage, uint dwRop);

        /// <summary>
        /// Bindings subscribe through this override, and the private OnPropertyChanged at the end
        /// of the class raises it, which is why the setters call that helper.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Per-rule sensitivity shown in the editor. chkPolyePt loads it from zone 0's stored
        /// value, and Apply and Apply3 send this one value for every zone.
        /// </summary>
        private int _sensdata;
        public int SensData
        {
            get { return _sensdata; }
            set
            {
                if (value == _sensdata)
                {
                    return;
                }
                _sensdata = value;
                // Raises both Caliburn's notification and this class's own event; the other
                // setters use only the latter.
                NotifyOfPropertyChange(() => SensData);
                OnPropertyChanged("SensData");
            }
        }
        public Visibility ItemSizeShow
        {
            get { return _itemsizeshow; }
            set
            {
                if (value == _itemsizeshow)
                {
                    return;
                }
                _itemsizeshow = value;
                OnPropertyChanged("ItemSizeShow");
            }
        }

        /// <summary>
        /// Item size percentage of the selected zone. SaveCurPolygonAttr copies it into the zone's
        /// ItemSize, SelectionChanged loads it back, and the save methods send the stored value.
        /// </summary>
        private int _itemsize;
        public int CurItemSize
        {
            get { return _itemsize; }
            set
            {
                if (value == _itemsize)
                {
                    return;
                }
                _itemsize = value;
                OnPropertyChanged("CurItemSize");
                // ChangeItemSize reads _locView, so this value must not change before OnViewLoaded
                // has fetched the view.
                ChangeItemSize();
            }
        }
        /// <summary>
        /// Detection time of the selected zone in seconds. SaveCurPolygonAttr stores it per zone,
        /// and chkPolyePt fills it from the device interval.
        /// </summary>
        private double _detectTime;
        public double DetectTime
        {
            get { return _detectTime; }
            set
            {
                if (value == _detectTime)
                {
                    return;
                }
                _detectTime = value;
                OnPropertyChanged("DetectTime");
            }
        }
        /// <summary>
        /// Common smart-motion sensitivity, sent by Apply1 and read back by chkPolyePt. It is
        /// separate from SensData, which the basic-motion saves send with each rule.
        /// </summary>
        private int _sensitivityValue;
        public int SensitivityValue
        {
            get { return _sensitivityValue; }
            set
            {
                if (value == _sensitivityValue)
                {
                    return;
                }
                _sensitivityValue = value;
                OnPropertyChanged("SensitivityValue");
            }
        }

        List<CameraInfo> _mountInfos;
        public List<CameraInfo> MountInfos
        {
            get { return _mountInfos; }
            set
            {
                _mountInfos = value;
                OnPropertyChanged("MountInfos");
            }
        }
        /// <summary>
        /// The pet, vehicle and human flags are read only by Apply2, which turns them into one
        /// class filter shared by every zone it sends.
        /// </summary>
        bool _petCheck ;
        public bool PetCheck
        {
            get { return _petCheck; }
            set
            {
                _petCheck = value;
                OnPropertyChanged("PetCheck");
            }
        }
        bool _vehicleCheck = false;
        public bool VehicleCheck
        {
            get { return _vehicleCheck; }
            set
            {
                _vehicleCheck = value;
                OnPropertyChanged("VehicleCheck");
            }
        }
        bool _humanCheck = false;
        public bool HumanCheck
        {
            get { return _humanCheck; }
            set
            {
                _humanCheck = value;
                OnPropertyChanged("HumanCheck");
            }
        }
        /// <summary>
        /// Rebuilds the item-size box centred on the canvas, CurItemSize percent of the half-width
        /// and half-height on each side, corners clockwise from top-left. E.g. a 640x480 canvas at
        /// size 50 has centre (320,240) and offsets 160 and 120, giving corners (160,120),
        /// (480,120), (480,360), (160,360). Size 100 fills the canvas; 0 collapses it to the
        /// centre.
        /// </summary>
        private void ChangeItemSize()
        {
            // Canvas Width and Height are the explicitly set sizes, not ActualWidth or
            // ActualHeight, so the canvas must have them set or every corner computed here becomes
            // NaN. The same applies to every other method that reads them.
            var ncenterX = _locView.canvasDrawingArea.Width / 2;
            var ncenterY = _locView.canvasDrawingArea.Height / 2;
            // The multiplication runs in double before the division, so fractions are kept: a
            // centre of 240 at size 33 gives 79.2, not 79.
            var new_x = ncenterX * CurItemSize / 100;
            var new_y = ncenterY * CurItemSize / 100;

            Point _newPointFour = new Point();
            _newPointFour.X = ncenterX - new_x;
            _newPointFour.Y = ncenterY - new_y;

            Point _newPointOne = new Point();
            _newPointOne.X = ncenterX + new_x;
            _newPointOne.Y = ncenterY - new_y;

            Point _newPointThree = new Point();
            _newPointThree.X = ncenterX - new_x;
            _newPointThree.Y = ncenterY + new_y;

            Point _newPointTwo = new Point();
            _newPointTwo.X = ncenterX + new_x;
            _newPointTwo.Y = ncenterY + new_y;

            // Vertices are added clockwise from top-left, the same corner order that the zone
            // outlines use.
            PointCollection pc = new PointCollection();
            pc.Add(_newPointFour);
            pc.Add(_newPointOne);
            pc.Add(_newPointTwo);
            pc.Add(_newPointThree);
            ItemsPoints = pc;
        }

        /// <summary>
        /// Four-corner outline of the item-size box, rebuilt whenever CurItemSize changes.
        /// SizeSld_MouseEnter and SizeSld_MouseLeave only show and hide it.
        /// </summary>
        PointCollection _itempoits;
        public PointCollection ItemsPoints
        {
            get { return _itempoits; }
            set
            {
                _itempoits = value;
                OnPropertyChanged("ItemsPoints");
            }
        }
        /// <summary>
        /// Armed state of the selected zone in the editor. SaveCurPolygonAttr stores it as the
        /// zone's Armed, and SelectionChanged uses it to decide both visibility and highlight.
        /// </summary>
        bool _bdetect;
        public bool DetectFlag
        {
            get { return _bdetect; }
            set
            {
                if (value == _bdetect)
                {
                    return;
                }
                _bdetect = value;
                OnPropertyChanged("DetectFlag");
            }
        }
        /// <summary>
        /// Copied to and from each zone's ClassFilter by SaveCurPolygonAttr and SelectionChanged.
        /// </summary>
        string[] _classFilter;
        public string[] ClassFilter
        {
            get { return _classFilter; }
            set
            {
                // Compares references, so a new array with the same entries still notifies.
                if (value == _classFilter)
                {
                    return;
                }
                _classFilter = value;
                OnPropertyChanged("ClassFilter");
            }
        }
        /// <summary>
        /// Editor copy of the selected zone's name. SaveCurPolygonAttr writes it back, and
        /// CurNameTextChanged writes it back as soon as it is not blank.
        /// </summary>
        string _curNickName;
        public string Nickname
        {
            get { return _curNickName; }
            set
            {
                if (value == _curNickName)
                {
                    return;
                }
                _curNickName = value;
                OnPropertyChanged("Nickname");
            }
        }
        /// <summary>
        /// Index being edited: 0 to 5 for the zones, 7 and 8 for the max and min object boxes, and
        /// -1 before the first selection.
        /// </summary>
        int _curSelIntex;
        public int CurSelIndex
        {
            get { return _curSelIntex; }
            set
            {
                if (value == _curSelIntex)
                {
                    return;
                }
                _curSelIntex = value;
                OnPropertyChanged("CurSelIndex");
            }
        }
        /// <summary>
        /// Outline drawn with the highlighted look, or -1 for none. It follows CurSelIndex only
        /// while the selected zone is armed, or while an object box is chosen in ChOneModel.
        /// </summary>
        int _curActIntex;
        public int CurActIndex
        {
            get { return _curActIntex; }
            set
            {
                if (value == _curActIntex)
                {
                    return;
                }
                _curActIntex = value;
                OnPropertyChanged("CurActIndex");
            }
        }
        //初始隐藏
        Visibility _polygonVisible1;
        /// <summary>
        /// Outlines 1 to 6 show zone indexes 0 to 5, outline 7 the max object box and outline 8 the
        /// min box. The same numbering applies to the stroke, fill and opacity properties below.
        /// </summary>
        public Visibility CurPolygonVisb1
        {
            get { return _polygonVisible1; }
            set
            {
                if (value == _polygonVisible1)
                {
                    return;
                }
                _polygonVisible1 = value;
                OnPropertyChanged("CurPolygonVisb1");
            }
        }
        Visibility _polygonVisible2;
        public Visibility CurPolygonVisb2
        {
            get { return _polygonVisible2; }
            set
            {
                if (value == _polygonVisible2)
                {
                    return;
                }
                _polygonVisible2 = value;
                OnPropertyChanged("CurPolygonVisb2");
            }
        }
        Visibility _polygonVisible3;
        public Visibility CurPolygonVisb3
        {
            get { return _polygonVisible3; }
            set
            {
                if (value == _polygonVisible3)
                {
                    return;
                }
                _polygonVisible3 = value;
                OnPropertyChanged("CurPolygonVisb3");
            }
        }
        Visibility _polygonVisible4;
        public Visibility CurPolygonVisb4
        {
            get { return _polygonVisible4; }
            set
            {
                if (value == _polygonVisible4)
                {
                    return;
                }
                _polygonVisible4 = value;
                OnPropertyChanged("CurPolygonVisb4");
            }
        }
        Visibility _polygonVisible5;
        public Visibility CurPolygonVisb5
        {
            get { return _polygonVisible5; }
            set
            {
                if (value == _polygonVisible5)
                {
                    return;
                }
                _polygonVisible5 = value;
                OnPropertyChanged("CurPolygonVisb5");
            }
        }
        Visibility _polygonVisible6;
        public Visibility CurPolygonVisb6
        {
            get { return _polygonVisible6; }
            set
            {
                if (value == _polygonVisible6)
                {
                    return;
                }
                _polygonVisible6 = value;
                OnPropertyChanged("CurPolygonVisb6");
            }
        }
        Visibility _polygonVisible7;
        public Visibility CurPolygonVisb7
        {
            get { return _polygonVisible7; }
            set
            {
                if (value == _polygonVisible7)
                {
                    return;
                }
                _polygonVisible7 = value;
                OnPropertyChanged("CurPolygonVisb7");
            }
        }
        Visibility _polygonVisible8;
        public Visibility CurPolygonVisb8
        {
            get { return _polygonVisible8; }
            set
            {
                if (value == _polygonVisible8)
                {
                    return;
                }
                _polygonVisible8 = value;
                OnPropertyChanged("CurPolygonVisb8");
            }
        }
        /// <summary>
        /// A stroke of 1 is the plain look and 3 the highlighted one. ChangePolygonAttr,
        /// UnChangePolygonAttr, ChOneData and ChOneModel switch between them.
        /// </summary>
        int _StrokeThickness1;
        public int StrokeThickness1
        {
            get { return _StrokeThickness1; }
            set
            {
                if (value == _StrokeThickness1)
                {
                    return;
                }
                _StrokeThickness1 = value;
                OnPropertyChanged("StrokeThickness1");
            }
        }
        int _StrokeThickness2;
        public int StrokeThickness2
        {
            get { return _StrokeThickness2; }
            set
            {
                if (value == _StrokeThickness2)
                {
                    return;
                }
                _StrokeThickness2 = value;
                OnPropertyChanged("StrokeThickness2");
            }
        }
        int _StrokeThickness3;
        public int StrokeThickness3
        {
            get { return _StrokeThickness3; }
            set
            {
                if (value == _StrokeThickness3)
                {
                    return;
                }
                _StrokeThickness3 = value;
                OnPropertyChanged("StrokeThickness3");
            }
        }
        int _StrokeThickness4;
        public int StrokeThickness4
        {
            get { return _StrokeThickness4; }
            set
            {
                if (value == _StrokeThickness4)
                {
                    return;
                }
                _StrokeThickness4 = value;
                OnPropertyChanged("StrokeThickness4");
            }
        }
        int _StrokeThickness5;
        public int StrokeThickness5
        {
            get { return _StrokeThickness5; }
            set
            {
                if (value == _StrokeThickness5)
                {
                    return;
                }
                _StrokeThickness5 = value;
                OnPropertyChanged("StrokeThickness5");
            }
        }
        int _StrokeThickness6;
        public int StrokeThickness6
        {
            get { return _StrokeThickness6; }
            set
            {
                if (value == _StrokeThickness6)
                {
                    return;
                }
                _StrokeThickness6 = value;
                OnPropertyChanged("StrokeThickness6");
            }
        }
        int _StrokeThickness7;
        public int StrokeThickness7
        {
            get { return _StrokeThickness7; }
            set
            {
                if (value == _StrokeThickness7)
                {
                    return;
                }
                _StrokeThickness7 = value;
                OnPropertyChanged("StrokeThickness7");
            }
        }

        int _StrokeThickness8;
        public int StrokeThickness8
        {
            get { return _StrokeThickness8; }
            set
            {
                if (value == _StrokeThickness8)
                {
                    return;
                }
                _StrokeThickness8 = value;
                OnPropertyChanged("StrokeThickness8");
            }
        }
        private System.Windows.Media.Brush _brushFill1; //画笔,防止被垃圾回收;
        /// <summary>
        /// The fill is Transparent in the plain look and White in the highlighted look, where it is
        /// drawn at 0.2 opacity.
        /// </summary>
        public System.Windows.Media.Brush BrushFill1
        {
            get { return _brushFill1; }
            set
            {
                if (value == _brushFill1)
                {
                    return;
                }
                _brushFill1 = value;
                OnPropertyChanged("BrushFill1");
            }
        }
        private System.Windows.Media.Brush _brushFill2; //画笔,防止被垃圾回收;
        public System.Windows.Media.Brush BrushFill2
        {
            get { return _brushFill2; }
            set
            {
                if (value == _brushFill2)
                {
                    return;
                }
                _brushFill2 = value;
                OnPropertyChanged("BrushFill2");
            }
        }
        private System.Windows.Media.Brush _brushFill3; //画笔,防止被垃圾回收;
        public System.Windows.Media.Brush BrushFill3
        {
            get { return _brushFill3; }
            set
            {
                if (value == _brushFill3)
                {
                    return;
                }
                _brushFill3 = value;
                OnPropertyChanged("BrushFill3");
            }
        }
        private System.Windows.Media.Brush _brushFill4; //画笔,防止被垃圾回收;
        public System.Windows.Media.Brush BrushFill4
        {
            get { return _brushFill4; }
            set
            {
                if (value == _brushFill4)
                {
                    return;
                }
                _brushFill4 = value;
                OnPropertyChanged("BrushFill4");
            }
        }
        private System.Windows.Media.Brush _brushFill5; //画笔,防止被垃圾回收;
        public System.Windows.Media.Brush BrushFill5
        {
            get { return _brushFill5; }
            set
            {
                if (value == _brushFill5)
                {
                    return;
                }
                _brushFill5 = value;
                OnPropertyChanged("BrushFill5");
            }
        }
        private System.Windows.Media.Brush _brushFill6; //画笔,防止被垃圾回收;
        public System.Windows.Media.Brush BrushFill6
        {
            get { return _brushFill6; }
            set
            {
                if (value == _brushFill6)
                {
                    return;
                }
                _brushFill6 = value;
                OnPropertyChanged("BrushFill6");
            }
        }
        private System.Windows.Media.Brush _brushFill7; //画笔,防止被垃圾回收;
        public System.Windows.Media.Brush BrushFill7
        {
            get { return _brushFill7; }
            set
            {
                if (value == _brushFill7)
                {
                    return;
                }
                _brushFill7 = value;
                OnPropertyChanged("BrushFill7");
            }
        }
        private System.Windows.Media.Brush _brushFill8; //画笔,防止被垃圾回收;
        public System.Windows.Media.Brush BrushFill8
        {
            get { return _brushFill8; }
            set
            {
                if (value == _brushFill8)
                {
                    return;
                }
                _brushFill8 = value;
                OnPropertyChanged("BrushFill8");
            }
        }
        /// <summary>
        /// Opacity is 1 in the plain look and 0.2 when highlighted, so the white fill only tints
        /// the video under it.
        /// </summary>
        double _Opacity1;
        public double PolygonOpacity1
        {
            get { return _Opacity1; }
            set
            {
                if (value == _Opacity1)
                {
                    return;
                }
                _Opacity1 = value;
                OnPropertyChanged("PolygonOpacity1");
            }
        }
        double _Opacity2;
        public double PolygonOpacity2
        {
            get { return _Opacity2; }
            set
            {
                if (value == _Opacity2)
                {
                    return;
                }
                _Opacity2 = value;
                OnPropertyChanged("PolygonOpacity2");
            }
        }
        double _Opacity3;
        public double PolygonOpacity3
        {
            get { return _Opacity3; }
            set
            {
                if (value == _Opacity3)
                {
                    return;
                }
                _Opacity3 = value;
                OnPropertyChanged("PolygonOpacity3");
            }
        }
        double _Opacity4;
        public double PolygonOpacity4
        {
            get { return _Opacity4; }
            set
            {
                if (value == _Opacity4)
                {
                    return;
                }
                _Opacity4 = value;
                OnPropertyChanged("PolygonOpacity4");
            }
        }
        double _Opacity5;
        public double PolygonOpacity5
        {
            get { return _Opacity5; }
            set
            {
                if (value == _Opacity5)
                {
                    return;
                }
                _Opacity5 = value;
                OnPropertyChanged("PolygonOpacity5");
            }
        }
        double _Opacity6;
        public double PolygonOpacity6
        {
            get { return _Opacity6; }
            set
            {
                if (value == _Opacity6)
                {
                    return;
                }
                _Opacity6 = value;
                OnPropertyChanged("PolygonOpacity6");
            }
        }
        double _Opacity7;
        public double PolygonOpacity7
        {
            get { return _Opacity7; }
            set
            {
                if (value == _Opacity7)
                {
                    return;
                }
                _Opacity7 = value;
                OnPropertyChanged("PolygonOpacity7");
            }
        }
        double _Opacity8;
        public double PolygonOpacity8
        {
            get { return _Opacity8; }
            set
            {
                if (value == _Opacity8)
                {
                    return;
                }
                _Opacity8 = value;
                OnPropertyChanged("PolygonOpacity8");
            }
        }
        /// <summary>
        /// Outline of zone index 1. Unlike the other zones, it is driven by the bPoint and ePoint
        /// corner properties.
        /// </summary>
        PointCollection b;
        public System.Windows.Media.PointCollection Points
        {
            get { return b; }
            set
            {
                b = value;
                OnPropertyChanged("Points");
            }
        }
        /// <summary>
        /// Outline of zone index 0, rebuilt by Change1RolyPoint. DrawingArea_MouseLeftButtonDown
        /// reads its vertices 1 and 3 to find the zone's centre.
        /// </summary>
        PointCollection _firstb;
        public System.Windows.Media.PointCollection FirPoints
        {
            get { return _firstb; }
            set
            {
                _firstb = value;
                OnPropertyChanged("FirPoints");
            }
        }
        PointCollection _thrdb;
        public System.Windows.Media.PointCollection ThrdPoints
        {
            get { return _thrdb; }
            set
            {
                _thrdb = value;
                OnPropertyChanged("ThrdPoints");
            }
        }
        PointCollection _forthdb;
        public System.Windows.Media.PointCollection ForthPoints
        {
            get { return _forthdb; }
            set
            {
                _forthdb = value;
                OnPropertyChanged("ForthPoints");
            }
        }
        PointCollection _fifthdb;
        public System.Windows.Media.PointCollection FifthPoints
        {
            get { return _fifthdb; }
            set
            {
                _fifthdb = value;
                OnPropertyChanged("FifthPoints");
            }
        }
        PointCollection _sixdb;
        public System.Windows.Media.PointCollection SixPoints
        {
            get { return _sixdb; }
            set
            {
                _sixdb = value;
                OnPropertyChanged("SixPoints");
            }
        }
        /// <summary>
        /// Outline of the max object box, rebuilt by Change7RolyPoint.
        /// </summary>
        PointCollection _sevendb;
        public System.Windows.Media.PointCollection SevenPoints
        {
            get { return _sevendb; }
            set
            {
                _sevendb = value;
                OnPropertyChanged("SevenPoints");
            }
        }
        /// <summary>
        /// Outline of the min object box, rebuilt by Change8RolyPoint.
        /// </summary>
        PointCollection _eightdb;
        public System.Windows.Media.PointCollection EightPoints
        {
            get { return _eightdb; }
            set
            {
                _eightdb = value;
                OnPropertyChanged("EightPoints");
            }
        }
        
        /// <summary>
        /// The equality check compares references, so replacing the brush notifies. Writing pixels
        /// into the current bitmap goes around this setter and raises no notification.
        /// </summary>
        public ImageBrush BackImage
        {
            get { return _backImg; }
            set
            {
                if (value == _backImg)
                {
                    return;
                }
                _backImg = value;
                OnPropertyChanged("BackImage");
            }
        }

        /// <summary>
        /// True while the selected zone has a name. SelectionChanged, CurNameTextChanged and
        /// chkPolyePt keep it in step with the name box.
        /// </summary>
        bool _allowSave;
        public bool AllowSave
        {
            get { return _allowSave; }
            set
            {
                _allowSave = value;
                OnPropertyChanged("AllowSave");
            }
        }

        /// <summary>
        /// Colour string for the nickname box border: this grey while a name is present, "Red"
        /// while it is empty.
        /// </summary>
        String _borderNickname = "#808080";
        public String BorderNickname
        {
            get { return _borderNickname; }
            set
            {
                _borderNickname = value;
                OnPropertyChanged("BorderNickname");
            }
        }

        /// <summary>
        /// Corner fields for zone index 0: b... hold X and e... hold Y, numbered 1 to 4 clockwise
        /// from top-left. X starts at -20 to mark the zone as not drawn yet. DrawingArea_MouseMove
        /// tests corner 3 for -20 and 0 to decide whether a drag creates the rectangle or resizes
        /// it.
        /// </summary>
        double _bThumb1Point1 = -20d;
        double _bThumb1Point2 = -20d;
        double _bThumb1Point3 = -20d;
        double _bThumb1Point4 = -20d;
        double _eThumb1Point1 ;
        double _eThumb1Point2 ;
        double _eThumb1Point3 ;
        double _eThumb1Point4 ;
        /// <summary>
        /// Rebuilds FirPoints, the drawn outline of zone index 0, from its four thumb corners.
        /// Corners run clockwise: 1 top-left, 2 top-right, 3 bottom-right, 4 bottom-left. Each
        /// vertex is the thumb value shifted by +5 on X, and by +2, +3, +5, +5 on Y for corners 1
        /// to 4. E.g. a first thumb at (100, 75) gives the vertex (105, 77).
        /// </summary>
        private void Change1RolyPoint()
        {
            // An X still at its -20 start value gives -15 and fails this test. So the outline is
            // not replaced until every corner has been placed, and the previous FirPoints (null at
            // start) stays bound.
            if (bThumb1Point1 + 5 < 0 || eThumb1Point1 + 2 < 0 ||
                bThumb1Point2 + 5 < 0 || eThumb1Point2 + 3 < 0 ||
                bThumb1Point3 + 5 < 0 || eThumb1Point3 + 5 < 0 ||
                bThumb1Point4 + 5 < 0 || eThumb1Point4 + 5 < 0)
            {
                return;
            }
            Point _startPoint = new Point(bThumb1Point1 + 5 , eThumb1Point1 + 2  );
            Point _secondPoint = new Point(bThumb1Point2 + 5 , eThumb1Point2 + 3 );
            Point _thirdPoint = new Point(bThumb1Point3 + 5 , eThumb1Point3 + 5 );
            Point _fourthPoint = new Point(bThumb1Point4 + 5, eThumb1Point4 + 5);
            PointCollection pc = new PointCollection();
            pc.Add(_startPoint);
            pc.Add(_secondPoint);
            pc.Add(_thirdPoint);
            pc.Add(_fourthPoint);
            // A fresh collection is assigned so that the FirPoints setter raises its notification
            // for the bound outline.
            FirPoints = pc;
        }

        /// <summary>
        /// The corner setters have no equality check. Each assignment rebuilds the outline before
        /// notifying, so loading all eight values of a zone can build up to eight collections in a
        /// row.
        /// </summary>
        public double bThumb1Point1
        {
            get
            {
                return _bThumb1Point1;
            }
            set
            {
                _bThumb1Point1 = value;
                Change1RolyPoint();
                OnPropertyChanged("bThumb1Point1");
            }
        }
        public double eThumb1Point1
        {
            get
            {
                return _eThumb1Point1;
            }
            set
            {
                _eThumb1Point1 = value;
                Change1RolyPoint();
                OnPropertyChanged("eThumb1Point1");
            }
        }
        public double bThumb1Point2
        {
            get
            {
                return _bThumb1Point2;
            }
            set
            {
                _bThumb1Point2 = value;
                Change1RolyPoint();
                OnPropertyChanged("bThumb1Point2");
            }
        }
        public double eThumb1Point2
        {
            get
            {
                return _eThumb1Point2;
            }
            set
            {
                _eThumb1Point2 = value;
                Change1RolyPoint();
                OnPropertyChanged("eThumb1Point2");
            }
        }
        public double bThumb1Point3
        {
            get
            {
                return _bThumb1Point3;
            }
            set
            {
                _bThumb1Point3 = value;
                Change1RolyPoint();
                OnPropertyChanged("bThumb1Point3");
            }
        }
        public double eThumb1Point3
        {
            get
            {
                return _eThumb1Point3;
            }
            set
            {
                _eThumb1Point3 = value;
                Change1RolyPoint();
                OnPropertyChanged("eThumb1Point3");
            }
        }
        public double bThumb1Point4
        {
            get
            {
                return _bThumb1Point4;
            }
            set
            {
                _bThumb1Point4 = value;
                Change1RolyPoint();
                OnPropertyChanged("bThumb1Point4");
            }
        }
        public double eThumb1Point4
        {
            get
            {
                return _eThumb1Point4;
            }
            set
            {
                _eThumb1Point4 = value;
                Change1RolyPoint();
                OnPropertyChanged("eThumb1Point4");
            }
        }

        /// <summary>
        /// Corner fields for zone index 1, exposed as bPoint/ePoint through bPoint4/ePoint4 and
        /// drawn as Points. The -20 start rule of zone index 0 applies.
        /// </summary>
        double _bPoint1 = -20d;
        double _bPoint2 = -20d;
        double _bPoint3 = -20d;
        double _bPoint4 = -20d;
        double _ePoint1;
        double _ePoint2;
        double _ePoint3;
        double _ePoint4;
        /// <summary>
        /// Counterpart of Change1RolyPoint for zone index 1, writing Points. The guard reads the
        /// fields, while the vertices read the ePoint properties, which return the same fields.
        /// </summary>
        private void ChangeRolyPoint()
        {
            if (_bPoint1 + 5 < 0 || _ePoint1 + 2 < 0 ||
                _bPoint2 + 5 < 0 || _ePoint2 + 3 < 0 ||
                _bPoint3 + 5 < 0 || _ePoint3 + 5 < 0 ||
                _bPoint4 + 5 < 0 || _ePoint4 + 5 < 0)
            {
                return;
            }
            Point _startPoint = new Point(_bPoint1 + 5, ePoint + 2);
            Point _secondPoint = new Point(_bPoint2 + 5, ePoint2 + 3);
            Point _thirdPoint = new Point(_bPoint3 + 5, ePoint3 + 5);
            Point _fourthPoint = new Point(_bPoint4 + 5, ePoint4 + 5);
            PointCollection pc = new PointCollection();
            pc.Add(_startPoint);
            pc.Add(_secondPoint);
            pc.Add(_thirdPoint);
            pc.Add(_fourthPoint);
            Points = pc;
        }
        /// <summary>
        /// bPoint and ePoint are corner 1's X and Y. Corners 2 to 4 use the numbered names bPoint2
        /// to ePoint4.
        /// </summary>
        public double bPoint
        {
            get
            {
                return _bPoint1;
            }
            set
            {
                _bPoint1 = value;
                ChangeRolyPoint();
                OnPropertyChanged("bPoint");
            }
        }
        public double ePoint
        {
            get
            {
                return _ePoint1;
            }
            set
            {
                _ePoint1 = value;
                ChangeRolyPoint();
                OnPropertyChanged("ePoint");
            }
        }
        public double bPoint2
        {
            get
            {
                return _bPoint2;
            }
            set
            {
                _bPoint2 = value;
                ChangeRolyPoint();
                OnPropertyChanged("bPoint2");
            }
        }
        public double ePoint2
        {
            get
            {
                return _ePoint2;
            }
            set
            {
                _ePoint2 = value;
                ChangeRolyPoint();
                OnPropertyChanged("ePoint2");
            }
        }
        public double bPoint3
        {
            get
            {
                return _bPoint3;
            }
            set
            {
                _bPoint3 = value;
                ChangeRolyPoint();
                OnPropertyChanged("bPoint3");
            }
        }
        public double ePoint3
        {
            get
            {
                return _ePoint3;
            }
            set
            {
                _ePoint3 = value;
                ChangeRolyPoint();
                OnPropertyChanged("ePoint3");
            }
        }
        public double bPoint4
        {
            get
            {
                return _bPoint4;
            }
            set
            {
                _bPoint4 = value;
                ChangeRolyPoint();
                OnPropertyChanged("bPoint4");
            }
        }
        public double ePoint4
        {
            get
            {
                return _ePoint4;
            }
            set
            {
                _ePoint4 = value;
                ChangeRolyPoint();
                OnPropertyChanged("ePoint4");
            }
        }
        /// <summary>
        /// Corner fields for zone index 2, drawn as ThrdPoints. Same offsets and -20 start rule as
        /// zone index 0.
        /// </summary>
        double _bThumb2Point1 = -20d;
        double _bThumb2Point2 = -20d;
        double _eThumb2Point1 ;
        double _eThumb2Point2 = -20d;
        double _bThumb2Point3 = -20d;
        double _eThumb2Point3 ;
        double _bThumb2Point4 = -20d;
        double _eThumb2Point4 ;
        /// <summary>
        /// Writes ThrdPoints for zone index 2, with the same guard and offsets as Change1RolyPoint.
        /// </summary>
        private void Change2RolyPoint()
        {
            if (bThumb2Point1 + 5 < 0 || eThumb2Point1 + 2 < 0 ||
                bThumb2Point2 + 5 < 0 || eThumb2Point2 + 3 < 0 ||
                bThumb2Point3 + 5 < 0 || eThumb2Point3 + 5 < 0 ||
                bThumb2Point4 + 5 < 0 || eThumb2Point4 + 5 < 0)
            {
                return;
            }
            Point _startPoint = new Point(bThumb2Point1 + 5, eThumb2Point1 + 2);
            Point _secondPoint = new Point(bThumb2Point2 + 5, eThumb2Point2 + 3);
            Point _thirdPoint = new Point(bThumb2Point3 + 5, eThumb2Point3 + 5);
            Point _fourthPoint = new Point(bThumb2Point4 + 5, eThumb2Point4 + 5);
            PointCollection pc = new PointCollection();
            pc.Add(_startPoint);
            pc.Add(_secondPoint);
            pc.Add(_thirdPoint);
            pc.Add(_fourthPoint);
            ThrdPoints = pc;
        }

        public double bThumb2Point1
        {
            get
            {
                return _bThumb2Point1;
            }
            set
            {
                _bThumb2Point1 = value;
                Change2RolyPoint();
                OnPropertyChanged("bThumb2Point1");
            }
        }
        public double eThumb2Point1
        {
            get
            {
                return _eThumb2Point1;
            }
            set
            {
                _eThumb2Point1 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb2Point1");
            }
        }
        public double bThumb2Point2
        {
            get
            {
                return _bThumb2Point2;
            }
            set
            {
                _bThumb2Point2 = value;
                Change2RolyPoint();
                OnPropertyChanged("bThumb2Point2");
            }
        }
        public double eThumb2Point2
        {
            get
            {
                return _eThumb2Point2;
            }
            set
            {
                _eThumb2Point2 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb2Point2");
            }
        }
        public double bThumb2Point3
        {
            get
            {
                return _bThumb2Point3;
            }
            set
            {
                _bThumb2Point3 = value;
                Change2RolyPoint();
                OnPropertyChanged("bThumb2Point3");
            }
        }
        public double eThumb2Point3
        {
            get
            {
                return _eThumb2Point3;
            }
            set
            {
                _eThumb2Point3 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb2Point3");
            }
        }
        public double bThumb2Point4
        {
            get
            {
                return _bThumb2Point4;
            }
            set
            {
                _bThumb2Point4 = value;
                Change2RolyPoint();
                OnPropertyChanged("bThumb2Point4");
            }
        }
        public double eThumb2Point4
        {
            get
            {
                return _eThumb2Point4;
            }
            set
            {
                _eThumb2Point4 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb2Point4");
            }
        }

        /// <summary>
        /// Corner fields for zone index 3, drawn as ForthPoints. Same offsets and -20 start rule as
        /// zone index 0.
        /// </summary>
        double _bThumb3Point1 = -20d;
        double _bThumb3Point2 = -20d;
        double _eThumb3Point1 ;
        double _eThumb3Point2 ;
        double _bThumb3Point3 = -20d;
        double _eThumb3Point3;
        double _bThumb3Point4 = -20d;
        double _eThumb3Point4;
        /// <summary>
        /// Writes ForthPoints for zone index 3, with the same guard and offsets as
        /// Change1RolyPoint.
        /// </summary>
        private void Change3RolyPoint()
        {
            if (bThumb3Point1 + 5 < 0 || eThumb3Point1 + 2 < 0 ||
                bThumb3Point2 + 5 < 0 || eThumb3Point2 + 3 < 0 ||
                bThumb3Point3 + 5 < 0 || eThumb3Point3 + 5 < 0 ||
                bThumb3Point4 + 5 < 0 || eThumb3Point4 + 5 < 0)
            {
                return;
            }
            Point _startPoint = new Point(bThumb3Point1 + 5, eThumb3Point1 + 2);
            Point _secondPoint = new Point(bThumb3Point2 + 5, eThumb3Point2 + 3);
            Point _thirdPoint = new Point(bThumb3Point3 + 5, eThumb3Point3 + 5);
            Point _fourthPoint = new Point(bThumb3Point4 + 5, eThumb3Point4 + 5);
            PointCollection pc = new PointCollection();
            pc.Add(_startPoint);
            pc.Add(_secondPoint);
            pc.Add(_thirdPoint);
            pc.Add(_fourthPoint);
            ForthPoints = pc;
        }

        public double bThumb3Point1
        {
            get
            {
                return _bThumb3Point1;
            }
            set
            {
                _bThumb3Point1 = value;
                Change3RolyPoint();
                OnPropertyChanged("bThumb3Point1");
            }
        }
        public double eThumb3Point1
        {
            get
            {
                return _eThumb3Point1;
            }
            set
            {
                _eThumb3Point1 = value;
                Change3RolyPoint();
                OnPropertyChanged("eThumb3Point1");
            }
        }
        public double bThumb3Point2
        {
            get
            {
                return _bThumb3Point2;
            }
            set
            {
                _bThumb3Point2 = value;
                Change3RolyPoint();
                OnPropertyChanged("bThumb3Point2");
            }
        }
        public double eThumb3Point2
        {
            get
            {
                return _eThumb3Point2;
            }
            set
            {
                _eThumb3Point2 = value;
                Change3RolyPoint();
                OnPropertyChanged("eThumb3Point2");
            }
        }
        public double bThumb3Point3
        {
            get
            {
                return _bThumb3Point3;
            }
            set
            {
                _bThumb3Point3 = value;
                Change3RolyPoint();
                OnPropertyChanged("bThumb3Point3");
            }
        }
        public double eThumb3Point3
        {
            get
            {
                return _eThumb3Point3;
            }
            set
            {
                _eThumb3Point3 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb3Point3");
            }
        }

        public double bThumb3Point4
        {
            get
            {
                return _bThumb3Point4;
            }
            set
            {
                _bThumb3Point4 = value;
                Change3RolyPoint();
                OnPropertyChanged("bThumb3Point4");
            }
        }

        public double eThumb3Point4
        {
            get
            {
                return _eThumb3Point4;
            }
            set
            {
                _eThumb3Point4 = value;
                Change3RolyPoint();
                OnPropertyChanged("eThumb3Point4");
            }
        }
        /// <summary>
        /// Corner fields for zone index 4, drawn as FifthPoints. Same offsets and -20 start rule as
        /// zone index 0.
        /// </summary>
        double _bThumb4Point1 = -20d;
        double _bThumb4Point2 = -20d;
        double _eThumb4Point1 ;
        double _eThumb4Point2;
        double _bThumb4Point3 = -20d;
        double _eThumb4Point3;
        double _bThumb4Point4 = -20d;
        double _eThumb4Point4;
        /// <summary>
        /// Writes FifthPoints for zone index 4, with the same guard and offsets as
        /// Change1RolyPoint.
        /// </summary>
        private void Change4RolyPoint()
        {
            if (bThumb4Point1 + 5 < 0 || eThumb4Point1 + 2 < 0 ||
                bThumb4Point2 + 5 < 0 || eThumb4Point2 + 3 < 0 ||
                bThumb4Point3 + 5 < 0 || eThumb4Point3 + 5 < 0 ||
                bThumb4Point4 + 5 < 0 || eThumb4Point4 + 5 < 0)
            {
                return;
            }
            Point _startPoint = new Point(bThumb4Point1 + 5, eThumb4Point1 + 2);
            Point _secondPoint = new Point(bThumb4Point2 + 5, eThumb4Point2 + 3);
            Point _thirdPoint = new Point(bThumb4Point3 + 5, eThumb4Point3 + 5);
            Point _fourthPoint = new Point(bThumb4Point4 + 5, eThumb4Point4 + 5);
            PointCollection pc = new PointCollection();
            pc.Add(_startPoint);
            pc.Add(_secondPoint);
            pc.Add(_thirdPoint);
            pc.Add(_fourthPoint);
            FifthPoints = pc;
        }

        public double bThumb4Point1
        {
            get
            {
                return _bThumb4Point1;
            }
            set
            {
                _bThumb4Point1 = value;
                Change4RolyPoint();
                OnPropertyChanged("bThumb4Point1");
            }
        }
        public double eThumb4Point1
        {
            get
            {
                return _eThumb4Point1;
            }
            set
            {
                _eThumb4Point1 = value;
                Change4RolyPoint();
                OnPropertyChanged("eThumb4Point1");
            }
        }
        public double bThumb4Point2
        {
            get
            {
                return _bThumb4Point2;
            }
            set
            {
                _bThumb4Point2 = value;
                Change4RolyPoint();
                OnPropertyChanged("bThumb4Point2");
            }
        }
        public double eThumb4Point2
        {
            get
            {
                return _eThumb4Point2;
            }
            set
            {
                _eThumb4Point2 = value;
                Change4RolyPoint();
                OnPropertyChanged("eThumb4Point2");
            }
        }
        public double bThumb4Point3
        {
            get
            {
                return _bThumb4Point3;
            }
            set
            {
                _bThumb4Point3 = value;
                Change4RolyPoint();
                OnPropertyChanged("bThumb4Point3");
            }
        }
        public double eThumb4Point3
        {
            get
            {
                return _eThumb4Point3;
            }
            set
            {
                _eThumb4Point3 = value;
                Change4RolyPoint();
                OnPropertyChanged("eThumb4Point3");
            }
        }
        public double bThumb4Point4
        {
            get
            {
                return _bThumb4Point4;
            }
            set
            {
                _bThumb4Point4 = value;
                Change4RolyPoint();
                OnPropertyChanged("bThumb4Point4");
            }
        }

        public double eThumb4Point4
        {
            get
            {
                return _eThumb4Point4;
            }
            set
            {
                _eThumb4Point4 = value;
                Change4RolyPoint();
                OnPropertyChanged("eThumb4Point4");
            }
        }

        /// <summary>
        /// Corner fields for zone index 5, drawn as SixPoints. Same offsets and -20 start rule as
        /// zone index 0.
        /// </summary>
        double _bThumb5Point1 = -20d;
        double _bThumb5Point2 = -20d;
        double _eThumb5Point1 ;
        double _eThumb5Point2 ;
        double _bThumb5Point3 = -20d;
        double _eThumb5Point3 ;
        double _bThumb5Point4 = -20d;
        double _eThumb5Point4;
        /// <summary>
        /// Writes SixPoints for zone index 5, with the same guard and offsets as Change1RolyPoint.
        /// </summary>
        private void Change5RolyPoint()
        {
            if (bThumb5Point1 + 5 < 0 || eThumb5Point1 + 2 < 0 ||
                bThumb5Point2 + 5 < 0 || eThumb5Point2 + 3 < 0 ||
                bThumb5Point3 + 5 < 0 || eThumb5Point3 + 5 < 0 ||
                bThumb5Point4 + 5 < 0 || eThumb5Point4 + 5 < 0)
            {
                return;
            }
            Point _startPoint = new Point(bThumb5Point1 + 5, eThumb5Point1 + 2);
            Point _secondPoint = new Point(bThumb5Point2 + 5, eThumb5Point2 + 3);
            Point _thirdPoint = new Point(bThumb5Point3 + 5, eThumb5Point3 + 5);
            Point _fourthPoint = new Point(bThumb5Point4 + 5, eThumb5Point4 + 5);
            PointCollection pc = new PointCollection();
            pc.Add(_startPoint);
            pc.Add(_secondPoint);
            pc.Add(_thirdPoint);
            pc.Add(_fourthPoint);
            SixPoints = pc;
        }

        public double bThumb5Point1
        {
            get
            {
                return _bThumb5Point1;
            }
            set
            {
                _bThumb5Point1 = value;
                Change5RolyPoint();
                OnPropertyChanged("bThumb5Point1");
            }
        }
        public double eThumb5Point1
        {
            get
            {
                return _eThumb5Point1;
            }
            set
            {
                _eThumb5Point1 = value;
                Change5RolyPoint();
                OnPropertyChanged("eThumb5Point1");
            }
        }
        public double bThumb5Point2
        {
            get
            {
                return _bThumb5Point2;
            }
            set
            {
                _bThumb5Point2 = value;
                Change5RolyPoint();
                OnPropertyChanged("bThumb5Point2");
            }
        }
        public double eThumb5Point2
        {
            get
            {
                return _eThumb5Point2;
            }
            set
            {
                _eThumb5Point2 = value;
                Change5RolyPoint();
                OnPropertyChanged("eThumb5Point2");
            }
        }
        public double bThumb5Point3
        {
            get
            {
                return _bThumb5Point3;
            }
            set
            {
                _bThumb5Point3 = value;
                Change5RolyPoint();
                OnPropertyChanged("bThumb5Point3");
            }
        }
        public double eThumb5Point3
        {
            get
            {
                return _eThumb5Point3;
            }
            set
            {
                _eThumb5Point3 = value;
                Change5RolyPoint();
                OnPropertyChanged("eThumb5Point3");
            }
        }
        public double bThumb5Point4
        {
            get
            {
                return _bThumb5Point4;
            }
            set
            {
                _bThumb5Point4 = value;
                Change5RolyPoint();
                OnPropertyChanged("bThumb5Point4");
            }
        }
        public double eThumb5Point4
        {
            get
            {
                return _eThumb5Point4;
            }
            set
            {
                _eThumb5Point4 = value;
                Change5RolyPoint();
                OnPropertyChanged("eThumb5Point4");
            }
        }
        
        /// <summary>
        /// Max object box (index 7), drawn as SevenPoints; Apply1 sends its size as _Max_width and
        /// _Max_height.
        /// </summary>
        double _bThumb7Point1 = -20d;
        double _bThumb7Point2 = -20d;
        double _eThumb7Point1 ;
        double _eThumb7Point2 ;
        double _bThumb7Point3 = -20d;
        double _eThumb7Point3 ;
        double _bThumb7Point4 = -20d;
        double _eThumb7Point4;
        /// <summary>
        /// Writes SevenPoints for the max box. Apply1 measures this box from the thumb values, not
        /// from these offset vertices, so the offsets affect only the drawing.
        /// </summary>
        private void Change7RolyPoint()
        {
            if (bThumb7Point1 + 5 < 0 || eThumb7Point1 + 2 < 0 ||
                bThumb7Point2 + 5 < 0 || eThumb7Point2 + 3 < 0 ||
                bThumb7Point3 + 5 < 0 || eThumb7Point3 + 5 < 0 ||
                bThumb7Point4 + 5 < 0 || eThumb7Point4 + 5 < 0)
            {
                return;
            }
            Point _startPoint = new Point(bThumb7Point1 + 5, eThumb7Point1 + 2);
            Point _secondPoint = new Point(bThumb7Point2 + 5, eThumb7Point2 + 3);
            Point _thirdPoint = new Point(bThumb7Point3 + 5, eThumb7Point3 + 5);
            Point _fourthPoint = new Point(bThumb7Point4 + 5, eThumb7Point4 + 5);
            PointCollection pc = new PointCollection();
            pc.Add(_startPoint);
            pc.Add(_secondPoint);
            pc.Add(_thirdPoint);
            pc.Add(_fourthPoint);
            SevenPoints = pc;
        }

        #region bThumb7Point1 属性
        public double bThumb7Point1
        {
            get
            {
                return _bThumb7Point1;
            }
            set
            {
                _bThumb7Point1 = value;
                Change7RolyPoint();
                OnPropertyChanged("bThumb7Point1");
            }
        }
        #endregion
        #region eThumb7Point1 属性
        public double eThumb7Point1
        {
            get
            {
                return _eThumb7Point1;
            }
            set
            {
                _eThumb7Point1 = value;
                Change7RolyPoint();
                OnPropertyChanged("eThumb7Point1");
            }
        }
        #endregion
        #region bThumb7Point2 属性
        public double bThumb7Point2
        {
            get
            {
                return _bThumb7Point2;
            }
            set
            {
                _bThumb7Point2 = value;
                Change7RolyPoint();
                OnPropertyChanged("bThumb7Point2");
            }
        }
        #endregion
        #region eThumb7Point2 属性
        public double eThumb7Point2
        {
            get
            {
                return _eThumb7Point2;
            }
            set
            {
                _eThumb7Point2 = value;
                Change7RolyPoint();
                OnPropertyChanged("eThumb7Point2");
            }
        }
        #endregion
        #region bThumb7Point3 属性
        public double bThumb7Point3
        {
            get
            {
                return _bThumb7Point3;
            }
            set
            {
                _bThumb7Point3 = value;
                Change7RolyPoint();
                OnPropertyChanged("bThumb7Point3");
            }
        }
        #endregion
        #region eThumb7Point3 属性
        public double eThumb7Point3
        {
            get
            {
                return _eThumb7Point3;
            }
            set
            {
                _eThumb7Point3 = value;
                Change7RolyPoint();
                OnPropertyChanged("eThumb7Point3");
            }
        }

        public double bThumb7Point4
        {
            get
            {
                return _bThumb7Point4;
            }
            set
            {
                _bThumb7Point4 = value;
                Change7RolyPoint();
                OnPropertyChanged("bThumb7Point4");
            }
        }

        public double eThumb7Point4
        {
            get
            {
                return _eThumb7Point4;
            }
            set
            {
                _eThumb7Point4 = value;
                Change7RolyPoint();
                OnPropertyChanged("eThumb7Point4");
            }
        }
        #endregion

        /// <summary>
        /// Min object box (index 8), drawn as EightPoints; Apply1 sends its size as _Min_width and
        /// _Min_height.
        /// </summary>
        double _bThumb8Point1 = -20d;
        double _bThumb8Point2 = -20d;
        double _eThumb8Point1 ;
        double _eThumb8Point2 ;
        double _bThumb8Point3 = -20d;
        double _eThumb8Point3 ;
        double _bThumb8Point4 = -20d;
        double _eThumb8Point4 ;
        /// <summary>
        /// Writes EightPoints for the min box, with the same guard and offsets as the other
        /// outlines.
        /// </summary>
        private void Change8RolyPoint()
        {
            if (bThumb8Point1 + 5 < 0 || eThumb8Point1 + 2 < 0 ||
                bThumb8Point2 + 5 < 0 || eThumb8Point2 + 3 < 0 ||
                bThumb8Point3 + 5 < 0 || eThumb8Point3 + 5 < 0 ||
                bThumb8Point4 + 5 < 0 || eThumb8Point4 + 5 < 0)
            {
                return;
            }
            Point _startPoint = new Point(bThumb8Point1 + 5, eThumb8Point1 + 2);
            Point _secondPoint = new Point(bThumb8Point2 + 5, eThumb8Point2 + 3);
            Point _thirdPoint = new Point(bThumb8Point3 + 5, eThumb8Point3 + 5);
            Point _fourthPoint = new Point(bThumb8Point4 + 5, eThumb8Point4 + 5);
            PointCollection pc = new PointCollection();
            pc.Add(_startPoint);
            pc.Add(_secondPoint);
            pc.Add(_thirdPoint);
            pc.Add(_fourthPoint);
            EightPoints = pc;
        }

        public double bThumb8Point1
        {
            get
            {
                return _bThumb8Point1;
            }
            set
            {
                _bThumb8Point1 = value;
                Change8RolyPoint();
                OnPropertyChanged("bThumb8Point1");
            }
        }
        public double eThumb8Point1
        {
            get
            {
                return _eThumb8Point1;
            }
            set
            {
                _eThumb8Point1 = value;
                Change8RolyPoint();
                OnPropertyChanged("eThumb8Point1");
            }
        }
        public double bThumb8Point2
        {
            get
            {
                return _bThumb8Point2;
            }
            set
            {
                _bThumb8Point2 = value;
                Change8RolyPoint();
                OnPropertyChanged("bThumb8Point2");
            }
        }
        public double eThumb8Point2
        {
            get
            {
                return _eThumb8Point2;
            }
            set
            {
                _eThumb8Point2 = value;
                Change8RolyPoint();
                OnPropertyChanged("eThumb8Point2");
            }
        }
        public double bThumb8Point3
        {
            get
            {
                return _bThumb8Point3;
            }
            set
            {
                _bThumb8Point3 = value;
                Change8RolyPoint();
                OnPropertyChanged("bThumb8Point3");
            }
        }
        public double eThumb8Point3
        {
            get
            {
                return _eThumb8Point3;
            }
            set
            {
                _eThumb8Point3 = value;
                Change8RolyPoint();
                OnPropertyChanged("eThumb8Point3");
            }
        }

        public double bThumb8Point4
        {
            get
            {
                return _bThumb8Point4;
            }
            set
            {
                _bThumb8Point4 = value;
                Change8RolyPoint();
                OnPropertyChanged("bThumb8Point4");
            }
        }

        public double eThumb8Point4
        {
            get
            {
                return _eThumb8Point4;
            }
            set
            {
                _eThumb8Point4 = value;
                Change8RolyPoint();
                OnPropertyChanged("eThumb8Point4");
            }
        }

        /// <summary>
        /// Must be set before the view loads. OnViewLoaded, ShowCurPoly and
        /// DrawingArea_MouseLeftButtonDown call IsVVTKFirmware on it without a null check, while
        /// the save methods and chkPolyePt return early when it is null.
        /// </summary>
        public Device CurrentDevice
        {
            get { return _currentDevice; }
            set
            {
                _currentDevice = value;
                OnPropertyChanged("CurrentDevice");
            }
        }

        /// <summary>
        /// ChOneModel sets it to 0 when the min box is chosen and to 1 when the max box is chosen.
        /// </summary>
        int modelRegion = -1;

        /// <summary>
        /// No setup happens here. Fields start at their declared values, and everything that needs
        /// the view is built in OnViewLoaded.
        /// </summary>
        public MotionRegionInhouseViewModel()
        {
        }
        /// <summary>
        /// The visibility fields are written directly, so no notification is raised for them here;
        /// stroke, fill and opacity go through the setters and do notify. All eight outlines get
        /// the plain look: thickness 1, transparent fill, full opacity.
        /// </summary>
        private void InitPolygonAttr()
        {
            _polygonVisible1 = Visibility.Visible;
            _polygonVisible2 = Visibility.Visible;
            _polygonVisible3 = Visibility.Visible;
            _polygonVisible4 = Visibility.Visible;
            _polygonVisible5 = Visibility.Visible;
            _polygonVisible6 = Visibility.Visible;
            _polygonVisible7 = Visibility.Visible;
            _polygonVisible8 = Visibility.Visible;

            PolygonOpacity1 = 1d;
            StrokeThickness1 = 1;
            BrushFill1 = System.Windows.Media.Brushes.Transparent;

            PolygonOpacity2 = 1d;
            StrokeThickness2 = 1;
            BrushFill2 = System.Windows.Media.Brushes.Transparent;

            PolygonOpacity3 = 1d;
            StrokeThickness3 = 1;
            BrushFill3 = System.Windows.Media.Brushes.Transparent;

            PolygonOpacity4 = 1d;
            StrokeThickness4 = 1;
            BrushFill4 = System.Windows.Media.Brushes.Transparent;

            PolygonOpacity5 = 1d;
            StrokeThickness5 = 1;
            BrushFill5 = System.Windows.Media.Brushes.Transparent;

            PolygonOpacity6 = 1d;
            StrokeThickness6 = 1;
            BrushFill6 = System.Windows.Media.Brushes.Transparent;

            PolygonOpacity7 = 1d;
            StrokeThickness7 = 1;
            BrushFill7 = System.Windows.Media.Brushes.Transparent;

            PolygonOpacity8 = 1d;
            StrokeThickness8 = 1;
            BrushFill8 = System.Windows.Media.Brushes.Transparent;
        }
        IntPtr _showhwnd;
        /// <summary>
        /// RuleNames (and so Max_Rect_Count) and CurrentDevice must be set before this runs. The
        /// zone list, nicknames and firmware branch are derived here, and CurrentDevice is
        /// dereferenced without a check.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);//必须调用;
            // Cleared so the frame callback draws again if this instance's view is loaded a second
            // time after an unload has set the flag.
            bisexit = false;
            //初始选择项为-1，给用户预留选择项,设置为-1之后才能初始化框中数据;
            _curSelIntex = -1;
            // GetView(null) returns the view attached under the default context. The cast gives
            // null for any other view type, and the next line would then throw.
            _locView = GetView(null) as MotionRegionInhouseView;
            // Set explicitly so the view's bindings resolve against this instance.
            _locView.DataContext = this;
            //显示区
            _showImgPool = new ImgBufVideoPool();

            // The firmware kind sets the editing mode. For VVTK firmware the nickname box is
            // disabled and ShowCurPoly enables the thumbs zone by zone. Otherwise names can be
            // typed, and thumb sets thm2 to thm6 are disabled below.
            var bVVTKFireWare = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);

            // _tmpName is the same array reference as RuleNames, not a copy.
            var _tmpName = RuleNames;

            if (bVVTKFireWare == false)
            {
                _locView.curName.IsEnabled = true;
            }
            else if (bVVTKFireWare == true)
            {
                _locView.curName.IsEnabled = false;
            }
            //框框显示;

            InitPolygonAttr();

            // The list is built locally and assigned to RectInfos in one step, so the bindings
            // receive a single RectInfos notification.
            List<PolygonInfo> _listtmp = new List<PolygonInfo>();

            PolygonInfo _lsitem = new PolygonInfo();
            _lsitem.StrName = "Zone 1";
            // With the name box enabled, the nickname comes from RuleNames and may be empty. An
            // empty nickname marks the zone as not configured, so ShowCurPoly and every Apply
            // method skip it.
            _lsitem.NickName = _locView.curName.IsEnabled == true ? GetNickNames(_tmpName, "Zone 1", 0) : "Zone 1";
            // The zone colours in order are red, orange, green, deep sky blue and deep pink, with
            // medium purple for a sixth zone.
            System.Windows.Media.Brush _tmp = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            _lsitem.ItmColor = _tmp;
            // CurrentSetData stays false until chkPolyePt loads a device rule into this slot.
            _lsitem.CurrentSetData = false;
            _listtmp.Add(_lsitem);

            PolygonInfo _lsitem1 = new PolygonInfo();
            System.Windows.Media.Brush _tmp1 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Orange);
            _lsitem1.ItmColor = _tmp1;
            _lsitem1.CurrentSetData = false;
            _lsitem1.StrName = "Zone 2";
            _lsitem1.NickName = _locView.curName.IsEnabled == true ? GetNickNames(_tmpName, "Zone 2", 1) : "Zone 2";
            _listtmp.Add(_lsitem1);

            PolygonInfo _lsitem2 = new PolygonInfo();
            System.Windows.Media.Brush _tmp2 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Green);
            _lsitem2.ItmColor = _tmp2;
            _lsitem2.StrName = "Zone 3";
            _lsitem2.NickName = _locView.curName.IsEnabled == true ? GetNickNames(_tmpName, "Zone 3", 2) : "Zone 3";
            _lsitem2.CurrentSetData = false;
            _listtmp.Add(_lsitem2);

            PolygonInfo _lsitem3 = new PolygonInfo();
            System.Windows.Media.Brush _tmp3 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DeepSkyBlue);
            _lsitem3.ItmColor = _tmp3;
            _lsitem3.StrName = "Zone 4";
            _lsitem3.NickName = _locView.curName.IsEnabled == true ? GetNickNames(_tmpName, "Zone 4", 3) : "Zone 4";
            _lsitem3.CurrentSetData = false;
            _listtmp.Add(_lsitem3);

            PolygonInfo _lsitem4 = new PolygonInfo();
            System.Windows.Media.Brush _tmp4 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.DeepPink);
            _lsitem4.ItmColor = _tmp4;
            _lsitem4.StrName = "Zone 5";
            _lsitem4.NickName = _locView.curName.IsEnabled == true ? GetNickNames(_tmpName, "Zone 5", 4) : "Zone 5";
            _lsitem4.CurrentSetData = false;
            _listtmp.Add(_lsitem4);

            // A sixth zone exists only when RuleNames has more than five entries.
            if (Max_Rect_Count > 5)
            {
                PolygonInfo _lsitem5 = new PolygonInfo();
                System.Windows.Media.Brush _tmp5 = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.MediumPurple);
                _lsitem5.ItmColor = _tmp5;
                _lsitem5.StrName = "Zone 6";
                _lsitem5.NickName = _locView.curName.IsEnabled == true ? GetNickNames(_tmpName, "Zone 6", 5) : "Zone 6";
                _lsitem5.CurrentSetData = false;
                _listtmp.Add(_lsitem5);
            }
            RectInfos = _listtmp;

            // CurItemSize is still 0 here, so the item box collapses to the canvas centre.
            ChangeItemSize();
            ItemSizeShow = Visibility.Collapsed; //默认隐藏
            // At start no outline is highlighted. chkPolyePt later highlights zone 0 if it is
            // armed.
            CurActIndex = -1;

            // _curSelIntex was written as -1 through the field above, so this assignment differs
            // from the stored value and raises the notification.
            CurSelIndex = 0;
            _locView.cboSelRegion.SelectedIndex = CurSelIndex;

            // Native handle of the video panel. WPF cannot draw the zones over a native window,
            // so Timer_Tick plays the live video into dtRgbData, which paints it as BackImage.
            _showhwnd = _locView.pl_Content.Handle;
            // Dispatcher.Invoke runs the copy on the view's UI thread and blocks the calling
            // thread until it finishes, so the frame buffer is read only while the callback is
            // still running.
            dtRgbData = (data, width, height) => _locView.Dispatcher.Invoke(() =>
            {
                // After an unload or close, frames are dropped here instead of drawn.
                if (bisexit)
                {
                    return;
                }
                var bitmap = BackImage?.ImageSource as WriteableBitmap;
                // A new bitmap is made only for the first frame or when the frame size changes;
                // otherwise pixels go into the existing one. For example, 1280x720 frames keep one
                // bitmap until a 640x480 frame arrives, which replaces it.
                if (bitmap == null || bitmap.PixelWidth != width || bitmap.PixelHeight != height)
                {
                    // Bgr32 at 96 DPI uses four bytes per pixel, with the fourth byte unused, so
                    // data must hold at least width * height * 4 bytes.
                    BackImage = new ImageBrush(bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgr32, null));
                }
                // The stride is width * 4 bytes. A 640-wide frame therefore has 2560-byte rows,
                // and a 480-row frame needs 1,228,800 bytes.
                bitmap.WritePixels(new Int32Rect(0, 0, width, height), data, width * 4, 0);
            });

            //显示视频的时候会卡，所以设置慢点显示;
            
            if (!IsTabSubView)
            {
                // While enabled, the timer is kept alive by the dispatcher, not by this local.
                // Timer_Tick disables it after the load runs.
                DispatcherTimer timer;
                //Set Timer
                timer = new DispatcherTimer();
                // Ticks every 500 ms, but Timer_Tick acts only once 1000 ms have passed since
                // _start, so the device read and video start happen around the second tick. A tab
                // sub-view skips this and relies on OnShowView to start the same timer.
                timer.Interval = TimeSpan.FromMilliseconds(500);
                _start = System.Environment.TickCount;
                timer.Tick += new System.EventHandler(Timer_Tick);
                timer.IsEnabled = true;
            }
            
            // Thumb set thm1 stays enabled here. ShowCurPoly disables it later for zone 0 once
            // that zone has a name.
            if (bVVTKFireWare == false)
            {
                DisableThumbPoint2();
                DisableThumbPoint3();
                DisableThumbPoint4();
                DisableThumbPoint5();
                DisableThumbPoint6();
            }
            // The smart-motion view opens on the object-box tab: only boxes 7 and 8 are shown and
            // CurActIndex is cleared. TabIndex 0 matches ChTag, so clicking tab "0" again changes
            // nothing.
            if (ViewType == MotionRegionType.SmartMotion)
            {
                TabIndex = 0;
                CurActIndex = -1;
                CurPolygonVisb7 = Visibility.Visible;
                CurPolygonVisb8 = Visibility.Visible;
                CurPolygonVisb1 = Visibility.Collapsed;
                CurPolygonVisb2 = Visibility.Collapsed;
                CurPolygonVisb3 = Visibility.Collapsed;
                CurPolygonVisb4 = Visibility.Collapsed;
                CurPolygonVisb5 = Visibility.Collapsed;
                CurPolygonVisb6 = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns an empty string when the array is null, shorter than i + 1, or blank at i. The
        /// zone then stays unnamed, which later code treats as not configured.
        /// </summary>
        private static string GetNickNames(string[] NickNames,string compare,int i)
        {
            string _Name = string.Empty;
            if (NickNames == null || NickNames.Length <= i || string.IsNullOrWhiteSpace(NickNames[i]))
            {
                return _Name;
            }
            else if (NickNames.Length > i + 1)
            {
                return _Name;
            }
            else if (NickNames[i].Equals(compare))
            {
                _Name = NickNames[i];
                return _Name;
            }
            else if (NickNames[i].Length > 0)
            {
                _Name = NickNames[i];
                return _Name;
            }
            return _Name;
        }

        /// <summary>
        /// Only forwards to the base, so Caliburn's ready handling runs unchanged.
        /// </summary>
        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }

        /// <summary>
        /// Only forwards to the base, so Caliburn's deactivation runs unchanged. Device playback is
        /// stopped in UserControl_Unloaded.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Cancel, CloseAction and Cancel1 to Cancel3 all report Cancel to the dialog parent.
        /// </summary>
        public  void Cancel()
        {
            SetDialogResult(Honeywell.Application.DialogResult.Cancel);
        }
        

        /// <summary>
        /// Stops frame drawing through bisexit but does not stop device playback;
        /// UserControl_Unloaded does that.
        /// </summary>
        public void OnUnLoaded()
        {
            bisexit = true;
            if (_showImgTimer != null)
            {
                _showImgTimer.Stop();
            }
        }
        /// <summary>
        /// Places the max box (7) at (100,75)-(400,400) and the min box (8) at (600,300)-(700,400)
        /// in canvas units. These are fixed values not read from the device; Apply1 turns whatever
        /// they end up as into percentages.
        /// </summary>
        private void ShowModelPoly()
        {
            // X values are set first. The first outline is built when bThumb7Point4 is assigned,
            // because every Y still holds 0 and passes the guard, and each Y assignment after that
            // rebuilds it.
            bThumb7Point1 = 100;
            bThumb7Point2 = 400;
            bThumb7Point3 = 400;
            bThumb7Point4 = 100;
            eThumb7Point1 = 75;
            eThumb7Point2 = 75;
            eThumb7Point3 = 400;
            eThumb7Point4 = 400;
            CurPolygonVisb7 = Visibility.Visible;

            // Box 8 is 100 by 100 units and box 7 is 300 by 325. Apply1 turns these sizes into
            // percentages of the canvas.
            bThumb8Point1 = 600;
            bThumb8Point2 = 700;
            bThumb8Point3 = 700;
            bThumb8Point4 = 600;
            eThumb8Point1 = 300;
            eThumb8Point2 = 300;
            eThumb8Point3 = 400;
            eThumb8Point4 = 400;
            CurPolygonVisb8 = Visibility.Visible;
        }

        /// <summary>
        /// Copies one zone's stored corners into its thumb properties, which redraws its outline.
        /// Indexes outside 0 to Max_Rect_Count - 1 and zones without a nickname are skipped.
        /// Without VVTK firmware the four points are read unchecked, so a named zone must hold at
        /// least four points. In that case the outline is only ever hidden (when not armed), never
        /// made visible, and its thumbs are disabled. With VVTK firmware the thumbs are enabled and
        /// points are copied only when there are exactly four. Visibility then follows Armed,
        /// though for zone 0 only when those four points are present.
        /// </summary>
        private void ShowCurPoly(int curIndex)
        {
            if (Max_Rect_Count <= curIndex || curIndex < 0)
            {
                return;
            }
            var _recinfo = RectInfos[curIndex];
            if (string.IsNullOrEmpty(_recinfo.NickName))
            {
                return;
            }
            // The firmware check runs again on every call, so chkPolyePt evaluates it once per
            // zone.
            var bVVTKFireWare = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);
            if (curIndex == 0)
            {
                if (bVVTKFireWare == false)
                {
                    // Every named zone shown sets the shared name box here, so during the redraw
                    // loop in chkPolyePt the last zone shown decides its state until the zone 0
                    // block there sets it again.
                    _locView.curName.IsEnabled = true;
                    bThumb1Point1 = _recinfo.LstPoints[0].X;
                    bThumb1Point2 = _recinfo.LstPoints[1].X;
                    bThumb1Point3 = _recinfo.LstPoints[2].X;
                    bThumb1Point4 = _recinfo.LstPoints[3].X;
                    eThumb1Point1 = _recinfo.LstPoints[0].Y;
                    eThumb1Point2 = _recinfo.LstPoints[1].Y;
                    eThumb1Point3 = _recinfo.LstPoints[2].Y;
                    eThumb1Point4 = _recinfo.LstPoints[3].Y;

                    if (!_recinfo.Armed)
                    {
                        CurPolygonVisb1 = Visibility.Collapsed;
                    }
                    DisableThumbPoint1();
                }
                else if (bVVTKFireWare == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint1();
                    if (_recinfo.LstPoints != null && _recinfo.LstPoints.Count == 4)
                    {
                        bThumb1Point1 = _recinfo.LstPoints[0].X;
                        bThumb1Point2 = _recinfo.LstPoints[1].X;
                        bThumb1Point3 = _recinfo.LstPoints[2].X;
                        bThumb1Point4 = _recinfo.LstPoints[3].X;
                        eThumb1Point1 = _recinfo.LstPoints[0].Y;
                        eThumb1Point2 = _recinfo.LstPoints[1].Y;
                        eThumb1Point3 = _recinfo.LstPoints[2].Y;
                        eThumb1Point4 = _recinfo.LstPoints[3].Y;

                        CurPolygonVisb1 = _recinfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
            //第二个框框;
            if (curIndex == 1)
            {
                if (bVVTKFireWare == false)
                {
                    _locView.curName.IsEnabled = true;

                    bPoint = _recinfo.LstPoints[0].X;
                    ePoint = _recinfo.LstPoints[0].Y;
                    bPoint2 = _recinfo.LstPoints[1].X;
                    ePoint2 = _recinfo.LstPoints[1].Y;
                    bPoint3 = _recinfo.LstPoints[2].X;
                    ePoint3 = _recinfo.LstPoints[2].Y;
                    bPoint4 = _recinfo.LstPoints[3].X;
                    ePoint4 = _recinfo.LstPoints[3].Y;

                    if (!_recinfo.Armed)
                    {
                        CurPolygonVisb2 = Visibility.Collapsed;
                    }
                    DisableThumbPoint2();
                }
                else if (bVVTKFireWare == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint2();

                    if (_recinfo.LstPoints != null && _recinfo.LstPoints.Count == 4)
                    {
                        if (_recinfo.LstPoints != null && _recinfo.LstPoints.Count == 4)
                        {
                            bPoint = _recinfo.LstPoints[0].X;
                            ePoint = _recinfo.LstPoints[0].Y;
                            bPoint2 = _recinfo.LstPoints[1].X;
                            ePoint2 = _recinfo.LstPoints[1].Y;
                            bPoint3 = _recinfo.LstPoints[2].X;
                            ePoint3 = _recinfo.LstPoints[2].Y;
                            bPoint4 = _recinfo.LstPoints[3].X;
                            ePoint4 = _recinfo.LstPoints[3].Y;
                        }
                        // As with zone 0, zone 1's visibility is set only when four points were
                        // loaded.
                        CurPolygonVisb2 = _recinfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
            if (curIndex == 2)
            {
                if (bVVTKFireWare == false)
                {
                    _locView.curName.IsEnabled = true;
                    bThumb2Point1 = _recinfo.LstPoints[0].X;
                    eThumb2Point1 = _recinfo.LstPoints[0].Y;
                    bThumb2Point2 = _recinfo.LstPoints[1].X;
                    eThumb2Point2 = _recinfo.LstPoints[1].Y;
                    bThumb2Point3 = _recinfo.LstPoints[2].X;
                    eThumb2Point3 = _recinfo.LstPoints[2].Y;
                    bThumb2Point4 = _recinfo.LstPoints[3].X;
                    eThumb2Point4 = _recinfo.LstPoints[3].Y;

                    if (!_recinfo.Armed)
                    {
                        CurPolygonVisb3 = Visibility.Collapsed;
                    }
                    DisableThumbPoint3();
                }
                else if (bVVTKFireWare == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint3();
                    if (_recinfo.LstPoints != null && _recinfo.LstPoints.Count == 4)
                    {
                        bThumb2Point1 = _recinfo.LstPoints[0].X;
                        eThumb2Point1 = _recinfo.LstPoints[0].Y;
                        bThumb2Point2 = _recinfo.LstPoints[1].X;
                        eThumb2Point2 = _recinfo.LstPoints[1].Y;
                        bThumb2Point3 = _recinfo.LstPoints[2].X;
                        eThumb2Point3 = _recinfo.LstPoints[2].Y;
                        bThumb2Point4 = _recinfo.LstPoints[3].X;
                        eThumb2Point4 = _recinfo.LstPoints[3].Y;
                    }

                    // For zones 2 to 5, visibility follows Armed even when fewer than four points
                    // were loaded.
                    CurPolygonVisb3 = _recinfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            if (curIndex == 3)
            {
                if (bVVTKFireWare == false)
                {
                    _locView.curName.IsEnabled = true;
                    bThumb3Point1 = _recinfo.LstPoints[0].X;
                    eThumb3Point1 = _recinfo.LstPoints[0].Y;
                    bThumb3Point2 = _recinfo.LstPoints[1].X;
                    eThumb3Point2 = _recinfo.LstPoints[1].Y;
                    bThumb3Point3 = _recinfo.LstPoints[2].X;
                    eThumb3Point3 = _recinfo.LstPoints[2].Y;
                    bThumb3Point4 = _recinfo.LstPoints[3].X;
                    eThumb3Point4 = _recinfo.LstPoints[3].Y;

                    if (!_recinfo.Armed)
                    {
                        CurPolygonVisb4 = Visibility.Collapsed;
                    }
                    DisableThumbPoint4();
                }
                else if (bVVTKFireWare == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint4();
                    if (_recinfo.LstPoints != null && _recinfo.LstPoints.Count == 4)
                    {
                        bThumb3Point1 = _recinfo.LstPoints[0].X;
                        eThumb3Point1 = _recinfo.LstPoints[0].Y;
                        bThumb3Point2 = _recinfo.LstPoints[1].X;
                        eThumb3Point2 = _recinfo.LstPoints[1].Y;
                        bThumb3Point3 = _recinfo.LstPoints[2].X;
                        eThumb3Point3 = _recinfo.LstPoints[2].Y;
                        bThumb3Point4 = _recinfo.LstPoints[3].X;
                        eThumb3Point4 = _recinfo.LstPoints[3].Y;
                    }

                    CurPolygonVisb4 = _recinfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                }

            }
            if (curIndex == 4)
            {
                if (bVVTKFireWare == false)
                {
                    _locView.curName.IsEnabled = true;
                    bThumb4Point1 = _recinfo.LstPoints[0].X;
                    eThumb4Point1 = _recinfo.LstPoints[0].Y;
                    bThumb4Point2 = _recinfo.LstPoints[1].X;
                    eThumb4Point2 = _recinfo.LstPoints[1].Y;
                    bThumb4Point3 = _recinfo.LstPoints[2].X;
                    eThumb4Point3 = _recinfo.LstPoints[2].Y;
                    bThumb4Point4 = _recinfo.LstPoints[3].X;
                    eThumb4Point4 = _recinfo.LstPoints[3].Y;

                    if (!_recinfo.Armed)
                    {
                        CurPolygonVisb5 = Visibility.Collapsed;
                    }
                    DisableThumbPoint5();
                }
                else if (bVVTKFireWare == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint5();
                    if (_recinfo.LstPoints != null && _recinfo.LstPoints.Count == 4)
                    {
                        bThumb4Point1 = _recinfo.LstPoints[0].X;
                        eThumb4Point1 = _recinfo.LstPoints[0].Y;
                        bThumb4Point2 = _recinfo.LstPoints[1].X;
                        eThumb4Point2 = _recinfo.LstPoints[1].Y;
                        bThumb4Point3 = _recinfo.LstPoints[2].X;
                        eThumb4Point3 = _recinfo.LstPoints[2].Y;
                        bThumb4Point4 = _recinfo.LstPoints[3].X;
                        eThumb4Point4 = _recinfo.LstPoints[3].Y;
                    }

                    CurPolygonVisb5 = _recinfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            if (curIndex == 5)
            {
                if (bVVTKFireWare == false)
                {
                    _locView.curName.IsEnabled = true;
                    bThumb5Point1 = _recinfo.LstPoints[0].X;
                    eThumb5Point1 = _recinfo.LstPoints[0].Y;
                    bThumb5Point2 = _recinfo.LstPoints[1].X;
                    eThumb5Point2 = _recinfo.LstPoints[1].Y;
                    bThumb5Point3 = _recinfo.LstPoints[2].X;
                    eThumb5Point3 = _recinfo.LstPoints[2].Y;
                    bThumb5Point4 = _recinfo.LstPoints[3].X;
                    eThumb5Point4 = _recinfo.LstPoints[3].Y;

                    if (!_recinfo.Armed)
                    {
                        CurPolygonVisb6 = Visibility.Collapsed;
                    }
                    DisableThumbPoint6();
                }
                else if (bVVTKFireWare == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint6();
                    if (_recinfo.LstPoints != null && _recinfo.LstPoints.Count == 4)
                    {
                        bThumb5Point1 = _recinfo.LstPoints[0].X;
                        eThumb5Point1 = _recinfo.LstPoints[0].Y;
                        bThumb5Point2 = _recinfo.LstPoints[1].X;
                        eThumb5Point2 = _recinfo.LstPoints[1].Y;
                        bThumb5Point3 = _recinfo.LstPoints[2].X;
                        eThumb5Point3 = _recinfo.LstPoints[2].Y;
                        bThumb5Point4 = _recinfo.LstPoints[3].X;
                        eThumb5Point4 = _recinfo.LstPoints[3].Y;
                    }

                    CurPolygonVisb6 = _recinfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Disables the four corner thumbs of outline 1. The EnableThumbPointN and
        /// DisableThumbPointN pairs do the same for outlines 1 to 6, which show zone indexes 0 to
        /// 5.
        /// </summary>
        private void DisableThumbPoint1()
        {
            _locView.thm1First.IsEnabled = false;
            _locView.thm1Snd.IsEnabled = false;
            _locView.thm1Thrd.IsEnabled = false;
            _locView.thm1Forth.IsEnabled = false;
        }
        private void EnableThumbPoint1()
        {
            _locView.thm1First.IsEnabled = true;
            _locView.thm1Snd.IsEnabled = true;
            _locView.thm1Thrd.IsEnabled = true;
            _locView.thm1Forth.IsEnabled = true;
        }
        private void DisableThumbPoint2()
        {
            _locView.thm2First.IsEnabled = false;
            _locView.thm2Snd.IsEnabled = false;
            _locView.thm2Thrd.IsEnabled = false;
            _locView.thm2Forth.IsEnabled = false;
        }
        private void EnableThumbPoint2()
        {
            _locView.thm2First.IsEnabled = true;
            _locView.thm2Snd.IsEnabled = true;
            _locView.thm2Thrd.IsEnabled = true;
            _locView.thm2Forth.IsEnabled = true;
        }
        private void DisableThumbPoint3()
        {
            _locView.thm3First.IsEnabled = false;
            _locView.thm3Snd.IsEnabled = false;
            _locView.thm3Thrd.IsEnabled = false;
            _locView.thm3Forth.IsEnabled = false;
        }
        private void EnableThumbPoint3()
        {
            _locView.thm3First.IsEnabled = true;
            _locView.thm3Snd.IsEnabled = true;
            _locView.thm3Thrd.IsEnabled = true;
            _locView.thm3Forth.IsEnabled = true;
        }
        private void DisableThumbPoint4()
        {
            
            _locView.thm4First.IsEnabled = false;
            _locView.thm4Snd.IsEnabled = false;
            _locView.thm4Thrd.IsEnabled = false;
            _locView.thm4Forth.IsEnabled = false;
        }
        private void EnableThumbPoint4()
        {
            _locView.thm4First.IsEnabled = true;
            _locView.thm4Snd.IsEnabled = true;
            _locView.thm4Thrd.IsEnabled = true;
            _locView.thm4Forth.IsEnabled = true;
        }
        private void DisableThumbPoint5()
        {
            _locView.thm5First.IsEnabled = false;
            _locView.thm5Snd.IsEnabled = false;
            _locView.thm5Thrd.IsEnabled = false;
            _locView.thm5Forth.IsEnabled = false;
        }
        private void EnableThumbPoint5()
        {
            _locView.thm5First.IsEnabled = true;
            _locView.thm5Snd.IsEnabled = true;
            _locView.thm5Thrd.IsEnabled = true;
            _locView.thm5Forth.IsEnabled = true;
        }
        private void DisableThumbPoint6()
        {
            _locView.thm6First.IsEnabled = false;
            _locView.thm6Snd.IsEnabled = false;
            _locView.thm6Thrd.IsEnabled = false;
            _locView.thm6Forth.IsEnabled = false;
        }
        private void EnableThumbPoint6()
        {
            _locView.thm6First.IsEnabled = true;
            _locView.thm6Snd.IsEnabled = true;
            _locView.thm6Thrd.IsEnabled = true;
            _locView.thm6Forth.IsEnabled = true;
        }
        public void CloseAction()
        {
            SetDialogResult(Honeywell.Application.DialogResult.Cancel);
        }
        /// <summary>
        /// Stretches the selected zone over the whole canvas, with thumbs at 0 and at width - 6 /
        /// height - 6. The +5 offset turns that into outline X from 5 to width - 1; e.g. on a
        /// 640-wide canvas the right thumbs sit at 634 and the outline at 639. Only zone indexes 0
        /// to 5 react, and unlike dragging, no 5-unit margin is kept.
        /// </summary>
        public void CoverImage()
        {
            // Acts on CurSelIndex, not CurActIndex, so the selected zone is stretched even while
            // it is unarmed and hidden.
            var nCurSelId = CurSelIndex;
            var width = _locView.canvasDrawingArea.Width;
            var height = _locView.canvasDrawingArea.Height;
            switch (nCurSelId)
            {
                case 0:
                    bThumb1Point1 = 0;
                    eThumb1Point1 = 0;
                    bThumb1Point2 = width - 6;
                    eThumb1Point2 = 0;
                    bThumb1Point3 = width - 6;
                    eThumb1Point3 = height - 6;
                    bThumb1Point4 = 0;
                    eThumb1Point4 = height - 6;
                    break;
                case 1:
                    bPoint = 0;
                    ePoint = 0;
                    bPoint2 = width - 6;
                    ePoint2 = 0;
                    bPoint3 = width - 6;
                    ePoint3 = height - 6;
                    bPoint4 = 0;
                    ePoint4 = height - 6;
                    break;
                case 2:
                    bThumb2Point1 = 0;
                    eThumb2Point1 = 0;
                    bThumb2Point2 = width - 6;
                    eThumb2Point2 = 0;
                    bThumb2Point3 = width - 6;
                    eThumb2Point3 = height - 6;
                    bThumb2Point4 = 0;
                    eThumb2Point4 = height - 6;
                    break;
                case 3:
                    bThumb3Point1 = 0;
                    eThumb3Point1 = 0;
                    bThumb3Point2 = width - 6;
                    eThumb3Point2 = 0;
                    bThumb3Point3 = width - 6;
                    eThumb3Point3 = height - 6;
                    bThumb3Point4 = 0;
                    eThumb3Point4 = height - 6;
                    break;
                case 4:
                    bThumb4Point1 = 0;
                    eThumb4Point1 = 0;
                    bThumb4Point2 = width - 6;
                    eThumb4Point2 = 0;
                    bThumb4Point3 = width - 6;
                    eThumb4Point3 = height - 6;
                    bThumb4Point4 = 0;
                    eThumb4Point4 = height - 6;
                    break;
                case 5:
                    bThumb5Point1 = 0;
                    eThumb5Point1 = 0;
                    bThumb5Point2 = width - 6;
                    eThumb5Point2 = 0;
                    bThumb5Point3 = width - 6;
                    eThumb5Point3 = height - 6;
                    bThumb5Point4 = 0;
                    eThumb5Point4 = height - 6;
                    break;
                default:
                    break;
            }
        }

        public void Minimal_Checked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.RadioButton _TmpRadio = sender as System.Windows.Controls.RadioButton;
            if (_TmpRadio == null)
            {
                return;
            }
            if (_TmpRadio.IsChecked == false)
            {

            }
        }
        public void Maximal_Checked(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.RadioButton _TmpRadio = sender as System.Windows.Controls.RadioButton;
            if (_TmpRadio == null)
            {
                return;
            }
            if (_TmpRadio.IsChecked == false)
            {

            }
        }

        #region Region_1
        public void Cancel1()
        {
            SetDialogResult(Honeywell.Application.DialogResult.Cancel);
        }
        /// <summary>
        /// Saves the smart-motion common settings: mount view from cboSelMount, SensitivityValue,
        /// and the min and max object boxes (8 and 7) as percentages of the canvas.
        /// </summary>
        public void Apply1()
        {
            // Returns silently, writing no log entry, when no device is set.
            if (CurrentDevice == null)
            {
                return;
            }
            try
            {
                // The canvas size is read inside the try, so if the view is missing the exception
                // is caught and logged as a failure.
                double _Width = this._locView.canvasDrawingArea.Width;
                double _height = this._locView.canvasDrawingArea.Height;

                //Add log
                Guid logGuid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                    LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogMotionDetectStratRes"));

                int handle = -1;
                DeviceCLR.InhouseSMCommonSetting tmpInhouseSMCommonSetting = new DeviceCLR.InhouseSMCommonSetting();
                // The mount combo index is sent as the view value, and chkPolyePt writes the
                // device's value back into the same index, so the combo items must follow the
                // device's numbering.
                tmpInhouseSMCommonSetting._View = _locView.cboSelMount.SelectedIndex;
                tmpInhouseSMCommonSetting._Sensitivity = this.SensitivityValue;
                // Sizes are whole percentages of the canvas, truncated by the int cast. E.g. the
                // default min box is 100 units wide, which on an 800-wide canvas gives 100 * 100 /
                // 800 = 12.5, sent as 12. Heights use corners 1 and 3 and widths use corners 1 and
                // 2, so each box is taken as axis-aligned.
                tmpInhouseSMCommonSetting._Min_height = (int)((eThumb8Point3 - eThumb8Point1) * 100 / _height);
                tmpInhouseSMCommonSetting._Min_width = (int)((bThumb8Point2 - bThumb8Point1) * 100 / _Width);
                tmpInhouseSMCommonSetting._Max_height = (int)((eThumb7Point3 - eThumb7Point1) * 100 / _height);
                tmpInhouseSMCommonSetting._Max_width = (int)((bThumb7Point2 - bThumb7Point1) * 100 / _Width);

                // handle is the device result code, and only 0 counts as success. The log entry
                // above was opened as success and each result is added to it as a detail. An
                // exception instead adds a separate failure entry in the catch.
                CurrentDevice.ModifyInhouseSMCommonSettings(this.Token, tmpInhouseSMCommonSetting, out handle);
                if (handle == 0)
                {
                    LogDetail detail = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_SUCCESS,
                        LogInterface.GetDynamicResByKey("LogMotionConfigSuccRes"));
                    List<LogDetail> lstDetails = new List<LogDetail>();
                    lstDetails.Add(detail);
                    LogInterface.GetInstance().AddLogDetails(logGuid, lstDetails);
                }
                else
                {
                    LogDetail _detail = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_FAIL,
                        LogInterface.GetDynamicResByKey("LogMotionConfigFailRes"));
                    List<LogDetail> lstDetails = new List<LogDetail>();
                    lstDetails.Add(_detail);
                    LogInterface.GetInstance().AddLogDetails(logGuid, lstDetails);
                }

                // timer_ShowRsult hides the result banner again after 2000 ms; each save starts
                // its own timer.
                this._locView.showResult.Visibility = Visibility.Visible;
                DispatcherTimer timer;
                //Set Timer
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(2000);
                timer.Tick += new EventHandler(timer_ShowRsult);
                timer.IsEnabled = true;
                
            }
            catch (Exception)
            {
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                    LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogMotionDetectStratFailRes"));
            }
        }
        #endregion
        #region Region_2
        public void Cancel2()
        {
            SetDialogResult(Honeywell.Application.DialogResult.Cancel);
        }
        /// <summary>
        /// Writes every named zone as a smart-motion region rule. SaveCurPolygonAttr runs first so
        /// edits to the zone on screen are included; the other zones were saved when the selection
        /// moved away from them.
        /// </summary>
        public void Apply2()
        {
            if (CurrentDevice == null)
            {
                return;
            }
            SaveCurPolygonAttr(this.CurSelIndex);
            // The canvas size is read outside the try, so if the view is missing the exception
            // reaches the caller instead of being logged.
            double _Width = this._locView.canvasDrawingArea.Width;
            double _height = this._locView.canvasDrawingArea.Height;
            try
            {
                int j = 0;
                int k = 0;

                //Add log
                Guid logGuid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                    LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogMotionDetectStratRes"));
                // Zones are sent one at a time. A zone the device rejects is logged and the loop
                // goes on, but an exception stops the remaining zones and is logged as a failure
                // of the whole save.
                for (int i = 0; i < this.RectInfos.Count; i++)
                {
                    j++;
                    var _recinfo = this.RectInfos[i];

                    // Unnamed zones are neither sent nor counted in k.
                    if (!string.IsNullOrEmpty(_recinfo.NickName))
                    {
                        DeviceCLR.InhouseSMMotionRegion _inhCli = new DeviceCLR.InhouseSMMotionRegion();
                        // Armed and the name come from RectInfos, so edits to a zone count only
                        // once SaveCurPolygonAttr or CurNameTextChanged has stored them there.
                        _inhCli._Armed = _recinfo.Armed;
                        // Exactly four points are sent; any further stored points are ignored.
                        _inhCli._Polygon = new DeviceCLR.Point[4];
                        for (int mi = 0; mi < 4; mi++)
                        {
                            _inhCli._Polygon[mi] = new DeviceCLR.Point();
                            // Converts canvas units to percent; e.g. X 320 on a 640-wide canvas is
                            // sent as 50. These are the thumb coordinates from LstPoints, not the
                            // offset outline vertices, and chkPolyePt converts them back the same
                            // way. A named zone must hold at least four points.
                            _inhCli._Polygon[mi]._x = (float)(_recinfo.LstPoints[mi].X * 100 / _Width);
                            _inhCli._Polygon[mi]._y = (float)(_recinfo.LstPoints[mi].Y * 100 / _height);
                        }
                        _inhCli._RuleName = _recinfo.NickName;

                        // The class filter comes from the three checkboxes and is the same for
                        // every zone; the per-zone ClassFilter is not used here.
                        string _filter = string.Empty;
                        if (this.PetCheck)
                        {
                            _filter = _filter+"Pet;";
                        }
                        if (this.VehicleCheck)
                        {
                            _filter = _filter + "Vehicle;";
                        }
                        if (this.HumanCheck)
                        {
                            _filter = _filter + "Human;";
                        }
                        // Drops the trailing ';' so Split yields no empty last entry. E.g. Pet and
                        // Human checked gives "Pet;Human" and then {"Pet", "Human"}. With no box
                        // checked the string is empty and Substring throws, so the catch logs the
                        // whole save as failed.
                        _filter = _filter.Substring(0,_filter.Length - 1);
                        _inhCli._ClassFilter = _filter.Split(';');

                        int handle = -1;
                        // k counts only named zones, so RuleNames is matched by position among the
                        // named zones, not by zone index i. An empty entry means there is no rule
                        // in that position yet, and a new one is created.
                        if (!string.IsNullOrEmpty(this.RuleNames[k]))
                        {
                            CurrentDevice.ModifyInhouseSMRegionRule(this.Token, _inhCli, out handle);
                        }
                        else
                        {
                            CurrentDevice.CreateInhouseSMMotionRule(this.Token, _inhCli, out handle);
                        }
                        k++;
                        // Each zone adds one detail line, success or failure, to the same log
                        // entry opened before the loop.
                        if (handle == 0)
                        {
                            LogDetail detail = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_SUCCESS,
                                LogInterface.GetDynamicResByKey("LogMotionConfigSuccRes"));
                            List<LogDetail> lstDetails = new List<LogDetail>();
                            lstDetails.Add(detail);
                            LogInterface.GetInstance().AddLogDetails(logGuid, lstDetails);
                        }
                        else
                        {
                            LogDetail detail = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_FAIL,
                                LogInterface.GetDynamicResByKey("LogMotionConfigFailRes"));
                            List<LogDetail> lstDetails = new List<LogDetail>();
                            lstDetails.Add(detail);
                            LogInterface.GetInstance().AddLogDetails(logGuid, lstDetails);
                        }
                    }
                }
                // The banner is shown after the loop whatever the per-zone results were, so it
                // marks that a save ran, not that it succeeded.
                this._locView.showResult.Visibility = Visibility.Visible;
                DispatcherTimer timer;
                //Set Timer
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(2000);
                timer.Tick += new EventHandler(timer_ShowRsult);
                timer.IsEnabled = true;

            }
            catch (Exception)
            {
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                    LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogMotionDetectStratFailRes"));
            }
        }
        #endregion
        #region Region_3
        public void Cancel3()
        {
            SetDialogResult(Honeywell.Application.DialogResult.Cancel);
        }
        /// <summary>
        /// Sends each named zone as a motion rule that includes its detection interval, after
        /// SaveCurPolygonAttr has stored the zone on screen. Apply is the same save without the
        /// interval and with a different modify call for views other than the base motion view.
        /// </summary>
        public void Apply3()
        {
            if (CurrentDevice == null)
            {
                return;
            }
            SaveCurPolygonAttr(this.CurSelIndex);
            double _Width = this._locView.canvasDrawingArea.Width;
            double _height = this._locView.canvasDrawingArea.Height;
            // The firmware kind is read once per save and decides, for every zone, whether the
            // rule is modified or created.
            var bVVTKFireWare = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);
            try
            {
                int j = 0;
                int k = 0;

                //Add log
                Guid logGuid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                    LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogMotionDetectStratRes"));
                for (int i = 0; i < this.RectInfos.Count; i++)
                {
                    j++;
                    var _recinfo = this.RectInfos[i];

                    if (!string.IsNullOrEmpty(_recinfo.NickName))
                    {
                        DeviceCLR.MotionRegion _inhCli = new DeviceCLR.MotionRegion();
                        _inhCli._Armed = _recinfo.Armed;
                        // ItemSize is sent as stored. SaveCurPolygonAttr copied it from
                        // CurItemSize for the zone on screen.
                        _inhCli._ItemSize = _recinfo.ItemSize;
                        _inhCli._Polygon = new DeviceCLR.Point[4];
                        // DetectTime in seconds becomes milliseconds rounded down to a multiple of
                        // 100; e.g. 1.25 s gives 1250 and then 1200.
                        _inhCli._Interval_msec = ((int)(_recinfo.DetectTime *1000))/100*100;
                        for (int mi = 0; mi < 4; mi++)
                        {
                            _inhCli._Polygon[mi] = new DeviceCLR.Point();
                            _inhCli._Polygon[mi]._x = (float)(_recinfo.LstPoints[mi].X * 100 / _Width);
                            _inhCli._Polygon[mi]._y = (float)(_recinfo.LstPoints[mi].Y * 100 / _height);
                        }
                        _inhCli._RuleName = _recinfo.NickName;
                        // The editor's SensData is sent for every zone, rather than a sensitivity
                        // stored per zone.
                        _inhCli._Sensitivity = this.SensData;

                        int handle = -1;
                        // VVTK firmware always modifies the existing rule. Otherwise an existing
                        // rule is modified only in the base motion view; in any other view handle
                        // stays -1 and the zone is logged as failed.
                        if (bVVTKFireWare == true)
                        {
                            this.CurrentDevice.ModifyMotionRule(this.Token, _inhCli, out handle);
                        }
                        else if (bVVTKFireWare == false)
                        {
                            if (!string.IsNullOrEmpty(this.RuleNames[k]))
                            {
                                if (this.ViewType == MotionRegionType.BaseMotion)
                                {
                                    this.CurrentDevice.ModifyMotionRule(this.Token, _inhCli, out handle);
                                }
                            }
                            else
                            {
                                // An empty RuleNames entry at position k makes the device create
                                // the rule. RuleNames must have at least as many entries as there
                                // are named zones, or indexing it throws and the catch logs the
                                // save as failed.
                                this.CurrentDevice.CreateMotionRule(this.Token, _inhCli, out handle);
                            }
                        }
                        k++;

                        if (handle == 0)
                        {
                            LogDetail detail = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_SUCCESS,
                                LogInterface.GetDynamicResByKey("LogMotionConfigSuccRes"));
                            List<LogDetail> lstDetails = new List<LogDetail>();
                            lstDetails.Add(detail);
                            LogInterface.GetInstance().AddLogDetails(logGuid, lstDetails);
                        }
                        else
                        {
                            LogDetail detail = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_FAIL,
                                LogInterface.GetDynamicResByKey("LogMotionConfigFailRes"));
                            List<LogDetail> lstDetails = new List<LogDetail>();
                            lstDetails.Add(detail);
                            LogInterface.GetInstance().AddLogDetails(logGuid, lstDetails);
                        }
                    }
                }
                this._locView.showResult.Visibility = Visibility.Visible;
                DispatcherTimer timer;
                //Set Timer
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(2000);
                timer.Tick += new EventHandler(timer_ShowRsult);
                timer.IsEnabled = true;
            }
            catch (Exception)
            {
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                    LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogMotionDetectStratFailRes"));
            }
        }
        #endregion
        /// <summary>
        /// Same save as Apply3, except that no detection interval is sent and an existing rule in a
        /// non-base view goes through ModifyCellMotionRule.
        /// </summary>
        public void Apply()
        {
            if (CurrentDevice == null)
            {
                return;
            }
            SaveCurPolygonAttr(this.CurSelIndex);
            double _Width = this._locView.canvasDrawingArea.Width;
            double _height = this._locView.canvasDrawingArea.Height;

            var bVVTKFireWare = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);
            try
            {
                int j = 0;
                int k = 0;

                //Add log
                Guid logGuid = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                    LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogMotionDetectStratRes"));
                for (int i = 0; i < this.RectInfos.Count; i++)
                {
                    j++;
                    var _recinfo = this.RectInfos[i];

                    if (!string.IsNullOrEmpty(_recinfo.NickName))
                    {
                        DeviceCLR.MotionRegion _inhCli = new DeviceCLR.MotionRegion();
                        _inhCli._Armed = _recinfo.Armed;
                        _inhCli._ItemSize = _recinfo.ItemSize;
                        _inhCli._Polygon = new DeviceCLR.Point[4];
                        for (int mi = 0; mi < 4; mi++)
                        {
                            _inhCli._Polygon[mi] = new DeviceCLR.Point();
                            _inhCli._Polygon[mi]._x = (float)(_recinfo.LstPoints[mi].X * 100 / _Width);
                            _inhCli._Polygon[mi]._y = (float)(_recinfo.LstPoints[mi].Y * 100 / _height);
                        }
                        _inhCli._RuleName = _recinfo.NickName;
                        _inhCli._Sensitivity = this.SensData;

                        int handle = -1;
                        if (bVVTKFireWare == true)
                        {
                            this.CurrentDevice.ModifyMotionRule(this.Token, _inhCli, out handle);
                        }
                        else if (bVVTKFireWare == false)
                        {
                            if (!string.IsNullOrEmpty(this.RuleNames[k]))
                            {
                                if (this.ViewType == MotionRegionType.BaseMotion)
                                {
                                    this.CurrentDevice.ModifyMotionRule(this.Token, _inhCli, out handle);
                                }
                                else
                                {
                                    this.CurrentDevice.ModifyCellMotionRule(this.Token, _inhCli, out handle);
                                }
                            }
                            else
                            {
                                this.CurrentDevice.CreateMotionRule(this.Token, _inhCli, out handle);
                            }
                        }
                        k++;

                        if (handle == 0)
                        {
                            LogDetail detail = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_SUCCESS,
                                LogInterface.GetDynamicResByKey("LogMotionConfigSuccRes"));
                            List<LogDetail> lstDetails = new List<LogDetail>();
                            lstDetails.Add(detail);
                            LogInterface.GetInstance().AddLogDetails(logGuid, lstDetails);
                        }
                        else
                        {
                            LogDetail detail = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_FAIL,
                                LogInterface.GetDynamicResByKey("LogMotionConfigFailRes"));
                            List<LogDetail> lstDetails = new List<LogDetail>();
                            lstDetails.Add(detail);
                            LogInterface.GetInstance().AddLogDetails(logGuid, lstDetails);
                        }
                    }
                }
                this._locView.showResult.Visibility = Visibility.Visible;
                DispatcherTimer timer;
                //Set Timer
                timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(2000);
                timer.Tick += new EventHandler(timer_ShowRsult);
                timer.IsEnabled = true;

            }
            catch (Exception)
            {
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                    LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogMotionDetectStratFailRes"));
            }
        }

        /// <summary>
        /// Hides the banner and stops its own timer, so it fires once.
        /// </summary>
        private void timer_ShowRsult(object sender, EventArgs e)
        {
            // Hidden rather than Collapsed keeps the banner's layout space, so the surrounding
            // controls do not shift when it appears and disappears.
            this._locView.showResult.Visibility = Visibility.Hidden;
            ((DispatcherTimer)sender).IsEnabled = false;
        }

        /// <summary>
        /// Otherwise StopPlayLiveVm(0) ends the live video that Timer_Tick started with the same 0
        /// argument.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (IsTabSubView == true)
            {
                return;
            }
            //界面关闭
            bisexit = true;
            //关闭显示视频;
            if (this._currentDevice != null)
            {
                this._currentDevice.StopPlayLiveVm(0);
                this._bIsShow = true;
            }
        }

        /// <summary>
        /// The item-size box is shown only while the pointer is over the size slider.
        /// </summary>
        public void SizeSld_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ItemSizeShow = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// 防区大小的Visibility
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SizeSld_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            ItemSizeShow = System.Windows.Visibility.Collapsed;
        }

        public void SizeSld_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// The callback is never invoked, so a Caliburn close request that asks CanClose does not
        /// go ahead from here.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {
        }

        /// <summary>
        /// The base method is not called, so this only sets bisexit and does not close the screen.
        /// </summary>
        public override void TryClose(bool? dialogResult = default(bool?))
        {
            //界面关闭
            bisexit = true;
        }

        /// <summary>
        /// 0 for the object-box tab and 1 for the zone tab; ChTag compares it with the TabItem Tag
        /// as a string.
        /// </summary>
        private int TabIndex = 0;
        /// <summary>
        /// 改变tag属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="Tag"></param>
        public void ChTag(object sender, string Tag)
        {
            System.Windows.Controls.TabItem _trum = sender as System.Windows.Controls.TabItem;
            if (_trum == null)
            {
                return;
            }
            // The TabItem must carry a Tag, and a repeated click on the current tab changes
            // nothing. Tag "0" shows only boxes 7 and 8; any other Tag shows the six zone outlines
            // and hides the boxes. Either way CurActIndex is cleared.
            if (this.TabIndex.ToString() == _trum.Tag.ToString())
            {
                return;
            }
            if (_trum.Tag.ToString() == "0")
            {
                this.TabIndex = 0;
                this.CurActIndex = -1;
                this.CurPolygonVisb7 = Visibility.Visible;
                this.CurPolygonVisb8 = Visibility.Visible;
                this.CurPolygonVisb1 = Visibility.Collapsed;
                this.CurPolygonVisb2 = Visibility.Collapsed;
                this.CurPolygonVisb3 = Visibility.Collapsed;
                this.CurPolygonVisb4 = Visibility.Collapsed;
                this.CurPolygonVisb5 = Visibility.Collapsed;
                this.CurPolygonVisb6 = Visibility.Collapsed;
            }
            else
            {
                // Any Tag other than "0" counts as the zone tab and is stored as 1.
                this.TabIndex = 1;

                this.CurPolygonVisb7 = Visibility.Collapsed;
                this.CurPolygonVisb8 = Visibility.Collapsed;
                this.CurActIndex = -1;
                this.CurPolygonVisb1 = Visibility.Visible;
                this.CurPolygonVisb2 = Visibility.Visible;
                this.CurPolygonVisb3 = Visibility.Visible;
                this.CurPolygonVisb4 = Visibility.Visible;
                this.CurPolygonVisb5 = Visibility.Visible;
                this.CurPolygonVisb6 = Visibility.Visible;
            }
        }
        /// <summary>
        /// Picks which object box the mouse edits. Unchecked events are ignored, so only the radio
        /// button that becomes checked acts. CurSelIndex becomes 7 or 8, the values
        /// DrawingArea_MouseMove uses for the max and min boxes.
        /// </summary>
        public void ChOneModel(object sender, string Tag)
        {
            System.Windows.Controls.RadioButton _trum = sender as System.Windows.Controls.RadioButton;
            if (_trum == null)
            {
                return;
            }
            if (_trum.IsChecked == false)
            {
                return;
            }
              //框框矩形;
            if (_trum.Tag.ToString() == "8")
            {
                // Tag "8" highlights the min box and resets the max box; any other Tag does the
                // reverse.
                this.StrokeThickness7 = 1;
                this.BrushFill7 = System.Windows.Media.Brushes.Transparent;
                this.PolygonOpacity7 = 1d;

                this.StrokeThickness8 = 3;
                this.BrushFill8 = System.Windows.Media.Brushes.White;
                this.PolygonOpacity8 = 0.2d;
                // Both indexes become 8, so DrawingArea_MouseMove edits box 8 and
                // DrawingArea_MouseLeftButtonDown picks the dragged corner from EightPoints.
                CurActIndex = 8;
                this.CurSelIndex = 8; //选中当前选中UI
                this.modelRegion = 0;
            }
            else
            {
                this.StrokeThickness8 = 1;
                this.BrushFill8 = System.Windows.Media.Brushes.Transparent;
                this.PolygonOpacity8 = 1d;

                this.StrokeThickness7 = 3;
                this.BrushFill7 = System.Windows.Media.Brushes.White;
                this.PolygonOpacity7 = 0.2d;
                CurActIndex = 7;
                this.CurSelIndex = 7; //选中当前选中UI
                this.modelRegion = 1;
            }
        }
        /// <summary>
        /// 点击复选框显示;
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            // A three-state checkbox whose IsChecked is null counts as checked below.
            System.Windows.Controls.CheckBox _chkBx = sender as System.Windows.Controls.CheckBox;
            if (_chkBx == null)
            {
                return;
            }
            //选择某一个;
            bool benable = _chkBx.IsChecked == false ? false : true;
            // The checkbox arms or disarms the selected zone's outline. Checked shows it and makes
            // it the active one. Unchecked hides it and, if it was active, restores the plain look
            // and clears CurActIndex. The final ChangePolygonAttr call highlights whatever
            // CurActIndex then holds; -1 changes nothing.
            if (this.CurSelIndex == 0)//选中当前选中UI
            {
                this.CurPolygonVisb1 = benable ? Visibility.Visible : Visibility.Collapsed;
                if (!benable)
                {
                    if (this.CurActIndex == this.CurSelIndex)
                    {
                        this.CurActIndex = -1;
                        this.StrokeThickness1 = 1;
                        this.BrushFill1 = System.Windows.Media.Brushes.Transparent;
                        this.PolygonOpacity1 = 1d;
                    }
                }
                else
                {
                    this.CurActIndex = 0;
                }
            }
            else if (this.CurSelIndex == 1)//选中当前选中UI
            {
                if (!benable)
                {
                    if (this.CurActIndex == this.CurSelIndex)
                    {
                        this.CurActIndex = -1;
                        this.StrokeThickness2 = 1;
                        this.BrushFill2 = System.Windows.Media.Brushes.Transparent;
                        this.PolygonOpacity2 = 1d;
                    }
                }
                else
                {
                    this.CurActIndex = this.CurSelIndex;
                }
                this.CurPolygonVisb2 = benable ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (this.CurSelIndex == 2)//选中当前选中UI
            {
                if (!benable)
                {
                    if (this.CurActIndex == this.CurSelIndex)
                    {
                        this.CurActIndex = -1;
                        this.StrokeThickness3 = 1;
                        this.BrushFill3 = System.Windows.Media.Brushes.Transparent;
                        this.PolygonOpacity3 = 1d;
                    }
                }
                else
                {
                    this.CurActIndex = this.CurSelIndex;
                }
                this.CurPolygonVisb3 = benable ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (this.CurSelIndex == 3)//选中当前选中UI
            {
                if (!benable)
                {
                    if (this.CurActIndex == this.CurSelIndex)
                    {
                        this.CurActIndex = -1;
                        this.StrokeThickness4 = 1;
                        this.BrushFill4 = System.Windows.Media.Brushes.Transparent;
                        this.PolygonOpacity4 = 1d;
                    }
                }
                else
                {
                    this.CurActIndex = this.CurSelIndex;
                }
                this.CurPolygonVisb4 = benable ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (this.CurSelIndex == 4)//选中当前选中UI
            {
                if (!benable)
                {
                    if (this.CurActIndex == this.CurSelIndex)
                    {
                        this.CurActIndex = -1;
                        this.StrokeThickness5 = 1;
                        this.BrushFill5 = System.Windows.Media.Brushes.Transparent;
                        this.PolygonOpacity5 = 1d;
                    }
                }
                else
                {
                    this.CurActIndex = this.CurSelIndex;
                }
                this.CurPolygonVisb5 = benable ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (this.CurSelIndex == 5)//选中当前选中UI
            {
                if (!benable)
                {
                    if (this.CurActIndex == this.CurSelIndex)
                    {
                        this.CurActIndex = -1;
                        this.StrokeThickness6 = 1;
                        this.BrushFill5 = System.Windows.Media.Brushes.Transparent;
                        this.PolygonOpacity6 = 1d;
                    }
                }
                else
                {
                    this.CurActIndex = this.CurSelIndex;
                }
                this.CurPolygonVisb6 = benable ? Visibility.Visible : Visibility.Collapsed;
            }
            this.ChangePolygonAttr(CurActIndex);
        }
        /// <summary>
        /// 选中后改变矩形属性;
        /// </summary>
        /// <param name="nCurInd"></param>
        private void ChangePolygonAttr(int nCurInd)
        {
            //选中UI属性变化
            if (nCurInd == 0)
            {
                // Highlighted look: stroke 3 and white fill at 0.2 opacity. Indexes outside 0 to
                // 5, including -1, change nothing.
                this.StrokeThickness1 = 3;
                this.BrushFill1 = System.Windows.Media.Brushes.White;
                this.PolygonOpacity1 = 0.2d;
            }
            else if (nCurInd == 1)
            {
                this.StrokeThickness2 = 3;
                this.BrushFill2 = System.Windows.Media.Brushes.White;
                this.PolygonOpacity2 = 0.2d;
            }
            else if (nCurInd == 2)
            {
                this.StrokeThickness3 = 3;
                this.BrushFill3 = System.Windows.Media.Brushes.White;
                this.PolygonOpacity3 = 0.2d;
            }
            else if (nCurInd == 3)
            {
                this.StrokeThickness4 = 3;
                this.BrushFill4 = System.Windows.Media.Brushes.White;
                this.PolygonOpacity4 = 0.2d;
            }
            else if (nCurInd == 4)
            {
                this.StrokeThickness5 = 3;
                this.BrushFill5 = System.Windows.Media.Brushes.White;
                this.PolygonOpacity5 = 0.2d;
            }
            else if (nCurInd == 5)
            {
                this.StrokeThickness6 = 3;
                this.BrushFill6 = System.Windows.Media.Brushes.White;
                this.PolygonOpacity6 = 0.2d;
            }
        }
        /// <summary>
        /// Restores the plain look: stroke 1, transparent fill, full opacity. Indexes outside 0 to
        /// 5, including -1, change nothing.
        /// </summary>
        private void UnChangePolygonAttr(int nCurInd)
        {
            //选中UI属性变化
            if (nCurInd == 0)
            {
                this.StrokeThickness1 = 1;
                this.BrushFill1 = System.Windows.Media.Brushes.Transparent;
                this.PolygonOpacity1 = 1d;
            }
            else if (nCurInd == 1)
            {
                this.StrokeThickness2 = 1;
                this.BrushFill2 = System.Windows.Media.Brushes.Transparent;
                this.PolygonOpacity2 = 1d;
            }
            else if (nCurInd == 2)
            {
                this.StrokeThickness3 = 1;
                this.BrushFill3 = System.Windows.Media.Brushes.Transparent;
                this.PolygonOpacity3 = 1d;
            }
            else if (nCurInd == 3)
            {
                this.StrokeThickness4 = 1;
                this.BrushFill4 = System.Windows.Media.Brushes.Transparent;
                this.PolygonOpacity4 = 1d;
            }
            else if (nCurInd == 4)
            {
                this.StrokeThickness5 = 1;
                this.BrushFill5 = System.Windows.Media.Brushes.Transparent;
                this.PolygonOpacity5 = 1d;
            }
            else if (nCurInd == 5)
            {
                this.StrokeThickness6 = 1;
                this.BrushFill6 = System.Windows.Media.Brushes.Transparent;
                this.PolygonOpacity6 = 1d;
            }
        }

        /// <summary>
        /// Copies the editor fields and the thumb corners of one zone back into RectInfos. Indexes
        /// outside 0 to Max_Rect_Count - 1 are ignored, such as -1. Every caller passes
        /// CurSelIndex, so nCurInd and CurSelIndex name the same entry here. It must run while
        /// CurSelIndex still names the zone being left, since the thumb properties hold that zone's
        /// corners.
        /// </summary>
        private void SaveCurPolygonAttr(int nCurInd)
        {
            if (Max_Rect_Count > nCurInd && nCurInd >= 0)
            {
                this.RectInfos[nCurInd].DetectTime = this.DetectTime; //行为最小时间;
                this.RectInfos[nCurInd].ItemSize = this.CurItemSize;
                // Unlike CurNameTextChanged, this copies an empty Nickname as well, so after a
                // save the zone's stored name always matches the editor.
                this.RectInfos[this.CurSelIndex].NickName = this.Nickname;
                this.RectInfos[nCurInd].Armed = this.DetectFlag; //检测开关
                this.RectInfos[nCurInd].ClassFilter = this.ClassFilter;

                // The existing PointCollection is cleared and refilled rather than replaced, so
                // anything holding that instance sees the new points.
                if (this.RectInfos[this.CurSelIndex].LstPoints != null)
                {
                    this.RectInfos[this.CurSelIndex].LstPoints.Clear();
                }
                else
                {
                    this.RectInfos[this.CurSelIndex].LstPoints = new System.Windows.Media.PointCollection();
                }
                // Points are stored in thumb coordinates without the outline offsets, in corner
                // order 1 to 4, which is the order ShowCurPoly, SelectionChanged and the save
                // methods read back.
                if (nCurInd == 0)
                {
                    Point _newPoint = new Point();
                    _newPoint.X = this.bThumb1Point1;
                    _newPoint.Y = this.eThumb1Point1;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint);

                    Point _newPoint1 = new Point();
                    _newPoint1.X = this.bThumb1Point2;
                    _newPoint1.Y = this.eThumb1Point2;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint1);

                    Point _newPoint2 = new Point();
                    _newPoint2.X = this.bThumb1Point3;
                    _newPoint2.Y = this.eThumb1Point3;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint2);

                    Point _newPoint3 = new Point();
                    _newPoint3.X = this.bThumb1Point4;
                    _newPoint3.Y = this.eThumb1Point4;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint3);
                }
                else if (nCurInd == 1)
                {
                    Point _newPoint = new Point();
                    _newPoint.X = this.bPoint;
                    _newPoint.Y = this.ePoint;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint);

                    Point _newPoint1 = new Point();
                    _newPoint1.X = this.bPoint2;
                    _newPoint1.Y = this.ePoint2;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint1);

                    Point _newPoint2 = new Point();
                    _newPoint2.X = this.bPoint3;
                    _newPoint2.Y = this.ePoint3;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint2);

                    Point _newPoint3 = new Point();
                    _newPoint3.X = this.bPoint4;
                    _newPoint3.Y = this.ePoint4;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint3);
                }
                else if (nCurInd == 2)
                {
                    Point _newPoint = new Point();
                    _newPoint.X = this.bThumb2Point1;
                    _newPoint.Y = this.eThumb2Point1;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint);

                    Point _newPoint1 = new Point();
                    _newPoint1.X = this.bThumb2Point2;
                    _newPoint1.Y = this.eThumb2Point2;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint1);

                    Point _newPoint2 = new Point();
                    _newPoint2.X = this.bThumb2Point3;
                    _newPoint2.Y = this.eThumb2Point3;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint2);

                    Point _newPoint3 = new Point();
                    _newPoint3.X = this.bThumb2Point4;
                    _newPoint3.Y = this.eThumb2Point4;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint3);
                }
                else if (nCurInd == 3)
                {
                    Point _newPoint = new Point();
                    _newPoint.X = this.bThumb3Point1;
                    _newPoint.Y = this.eThumb3Point1;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint);

                    Point _newPoint1 = new Point();
                    _newPoint1.X = this.bThumb3Point2;
                    _newPoint1.Y = this.eThumb3Point2;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint1);

                    Point _newPoint2 = new Point();
                    _newPoint2.X = this.bThumb3Point3;
                    _newPoint2.Y = this.eThumb3Point3;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint2);

                    Point _newPoint3 = new Point();
                    _newPoint3.X = this.bThumb3Point4;
                    _newPoint3.Y = this.eThumb3Point4;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint3);
                }
                else if (nCurInd == 4)
                {
                    Point _newPoint = new Point();
                    _newPoint.X = this.bThumb4Point1;
                    _newPoint.Y = this.eThumb4Point1;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint);

                    Point _newPoint1 = new Point();
                    _newPoint1.X = this.bThumb4Point2;
                    _newPoint1.Y = this.eThumb4Point2;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint1);

                    Point _newPoint2 = new Point();
                    _newPoint2.X = this.bThumb4Point3;
                    _newPoint2.Y = this.eThumb4Point3;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint2);

                    Point _newPoint3 = new Point();
                    _newPoint3.X = this.bThumb4Point4;
                    _newPoint3.Y = this.eThumb4Point4;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint3);
                }
                else if (nCurInd == 5)
                {
                    Point _newPoint = new Point();
                    _newPoint.X = this.bThumb5Point1;
                    _newPoint.Y = this.eThumb5Point1;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint);

                    Point _newPoint1 = new Point();
                    _newPoint1.X = this.bThumb5Point2;
                    _newPoint1.Y = this.eThumb5Point2;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint1);

                    Point _newPoint2 = new Point();
                    _newPoint2.X = this.bThumb5Point3;
                    _newPoint2.Y = this.eThumb5Point3;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint2);

                    Point _newPoint3 = new Point();
                    _newPoint3.X = this.bThumb5Point4;
                    _newPoint3.Y = this.eThumb5Point4;
                    this.RectInfos[this.CurSelIndex].LstPoints.Add(_newPoint3);
                }
            }
        }
        #region 区域选择
        /// <summary>
        /// 下拉选择类型变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            System.Windows.Controls.ComboBox _cbx = sender as System.Windows.Controls.ComboBox;
            if (_cbx == null)
            {
                return;
            }
            // Saves the zone being left before CurSelIndex changes. Reversing these two steps
            // would write the old corners into the newly selected zone.
            if (Max_Rect_Count > this.CurSelIndex && this.CurSelIndex >= 0)
            {
                SaveCurPolygonAttr(this.CurSelIndex);
            }

            // The combo index is used directly as the zone index, so combo item N must be zone N.
            this.CurSelIndex = _cbx.SelectedIndex; //选中当前选中UI

            // Indexes at or beyond Max_Rect_Count load nothing into the editor.
            if (Max_Rect_Count <= this.CurSelIndex)
            {
                return;
            }


            var _secRect = this.RectInfos[this.CurSelIndex];
            //赋值;
            this.CurItemSize = _secRect.ItemSize;
            this.DetectTime = _secRect.DetectTime;
            this.Nickname = _secRect.NickName;
            this.DetectFlag = _secRect.Armed;
            this.ClassFilter = _secRect.ClassFilter;
            if (this.ClassFilter != null)
            {
                foreach (var nfilter in this.ClassFilter)
                {
                    if (nfilter == "0")
                    {

                    }
                }
            }

            // A named zone locks its name box. An unnamed one must be given a name before
            // AllowSave turns true.
            if (!string.IsNullOrEmpty(this.Nickname))
            {
                AllowSave = true;
                _locView.curName.IsEnabled = false;
                BorderNickname = "#808080";
            }
            else
            {
                AllowSave = false;
                _locView.curName.IsEnabled = true;
                BorderNickname = "Red";
            }
            // Corners are loaded only when exactly four points are stored; otherwise the thumbs
            // keep the previous zone's values.
            if (this.CurSelIndex == 0)//选中当前选中UI
            {
                if (_secRect.LstPoints != null)
                {
                    if (_secRect.LstPoints.Count == 4)
                    {
                        this.bThumb1Point1 = _secRect.LstPoints[0].X;
                        this.eThumb1Point1 = _secRect.LstPoints[0].Y;
                        this.bThumb1Point2 = _secRect.LstPoints[1].X;
                        this.eThumb1Point2 = _secRect.LstPoints[1].Y;
                        this.bThumb1Point3 = _secRect.LstPoints[2].X;
                        this.eThumb1Point3 = _secRect.LstPoints[2].Y;
                        this.bThumb1Point4 = _secRect.LstPoints[3].X;
                        this.eThumb1Point4 = _secRect.LstPoints[3].Y;
                    }
                }
            }
            else if (this.CurSelIndex == 1)//选中当前选中UI
            {
                if (_secRect.LstPoints != null)
                {
                    if (_secRect.LstPoints.Count == 4)
                    {
                        this.bPoint = _secRect.LstPoints[0].X;
                        this.ePoint = _secRect.LstPoints[0].Y;
                        this.bPoint2 = _secRect.LstPoints[1].X;
                        this.ePoint2 = _secRect.LstPoints[1].Y;
                        this.bPoint3 = _secRect.LstPoints[2].X;
                        this.ePoint3 = _secRect.LstPoints[2].Y;
                        this.bPoint4 = _secRect.LstPoints[3].X;
                        this.ePoint4 = _secRect.LstPoints[3].Y;
                    }
                }
                this.CurPolygonVisb2 = this.DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (this.CurSelIndex == 2)//选中当前选中UI
            {
                if (_secRect.LstPoints != null)
                {
                    if (_secRect.LstPoints.Count == 4)
                    {
                        this.bThumb2Point1 = _secRect.LstPoints[0].X;
                        this.eThumb2Point1 = _secRect.LstPoints[0].Y;
                        this.bThumb2Point2 = _secRect.LstPoints[1].X;
                        this.eThumb2Point2 = _secRect.LstPoints[1].Y;
                        this.bThumb2Point3 = _secRect.LstPoints[2].X;
                        this.eThumb2Point3 = _secRect.LstPoints[2].Y;
                        this.bThumb2Point4 = _secRect.LstPoints[3].X;
                        this.eThumb2Point4 = _secRect.LstPoints[3].Y;
                    }
                }
                this.CurPolygonVisb3 = this.DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (this.CurSelIndex == 3)//选中当前选中UI
            {
                if (_secRect.LstPoints != null)
                {
                    if (_secRect.LstPoints.Count == 4)
                    {
                        this.bThumb3Point1 = _secRect.LstPoints[0].X;
                        this.eThumb3Point1 = _secRect.LstPoints[0].Y;
                        this.bThumb3Point2 = _secRect.LstPoints[1].X;
                        this.eThumb3Point2 = _secRect.LstPoints[1].Y;
                        this.bThumb3Point3 = _secRect.LstPoints[2].X;
                        this.eThumb3Point3 = _secRect.LstPoints[2].Y;
                        this.bThumb3Point4 = _secRect.LstPoints[3].X;
                        this.eThumb3Point4 = _secRect.LstPoints[3].Y;
                    }
                }
                this.CurPolygonVisb4 = this.DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (this.CurSelIndex == 4)//选中当前选中UI
            {
                if (_secRect.LstPoints != null)
                {
                    if (_secRect.LstPoints.Count == 4)
                    {
                        this.bThumb4Point1 = _secRect.LstPoints[0].X;
                        this.eThumb4Point1 = _secRect.LstPoints[0].Y;
                        this.bThumb4Point2 = _secRect.LstPoints[1].X;
                        this.eThumb4Point2 = _secRect.LstPoints[1].Y;
                        this.bThumb4Point3 = _secRect.LstPoints[2].X;
                        this.eThumb4Point3 = _secRect.LstPoints[2].Y;
                        this.bThumb4Point4 = _secRect.LstPoints[3].X;
                        this.eThumb4Point4 = _secRect.LstPoints[3].Y;
                    }
                }
                this.CurPolygonVisb5 = this.DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (this.CurSelIndex == 5)//选中当前选中UI
            {
                if (_secRect.LstPoints != null)
                {
                    if (_secRect.LstPoints.Count == 4)
                    {
                        this.bThumb5Point1 = _secRect.LstPoints[0].X;
                        this.eThumb5Point1 = _secRect.LstPoints[0].Y;
                        this.bThumb5Point2 = _secRect.LstPoints[1].X;
                        this.eThumb5Point2 = _secRect.LstPoints[1].Y;
                        this.bThumb5Point3 = _secRect.LstPoints[2].X;
                        this.eThumb5Point3 = _secRect.LstPoints[2].Y;
                        this.bThumb5Point4 = _secRect.LstPoints[3].X;
                        this.eThumb5Point4 = _secRect.LstPoints[3].Y;
                    }
                }
                this.CurPolygonVisb6 = this.DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            // Removes the highlight from the previously active outline, then highlights the new
            // zone only if it is armed.
            UnChangePolygonAttr(CurActIndex);
            if (this.DetectFlag)
            {
                this.CurActIndex = this.CurSelIndex; //选中当前选中UI
                 ChangePolygonAttr(CurActIndex);
            }
            else
            {
                this.CurActIndex = -1;
            }
        }
        /// <summary>
        /// 画面区点击右键选择
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DrawingArea_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            double _X = e.GetPosition(_locView.canvasDrawingArea).X;
            double _Y = e.GetPosition(_locView.canvasDrawingArea).Y;
            //选中对应的矩形框之间的关系;
            int _maxCount = Max_Rect_Count;
            int _CurSelKind = this.CurSelIndex;
        }
        #endregion

        /// <summary>
        /// A blank name is not copied into RectInfos, so clearing the box keeps the stored
        /// nickname. AllowSave and the border follow the text box itself.
        /// </summary>
        public void CurNameTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(this.Nickname))
            {
                // Writes the name into the selected zone at once, so the name counts for saving
                // even before the selection moves.
                this.RectInfos[this.CurSelIndex].NickName = this.Nickname;
            }
            // sender is cast directly, so this handler must be attached only to a TextBox.
            if (!string.IsNullOrEmpty(((System.Windows.Controls.TextBox)sender).Text))
            {
                AllowSave = true;
                BorderNickname = "#808080";
            }
            else
            {
                AllowSave = false;
                BorderNickname = "Red";
            }
        }

        public void DrawingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Records where a drag starts and, without VVTK firmware, which corner it will move. The
        /// centre of the selected outline is the midpoint of vertex 4 (bottom-left) and vertex 2
        /// (top-right), and the click's quadrant relative to it picks the corner. E.g. thumbs from
        /// (100,75) to (400,400) give vertices (405,78) and (105,405), so the centre is (255,
        /// 241.5); a click at (300,100) then gives "_RightTop".
        /// </summary>
        public void DrawingArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // StartPoint is relative to the canvas. It is also the fixed corner for the first drag
            // of an undrawn zone in DrawingArea_MouseMove.
            this.StartPoint = e.GetPosition(_locView.canvasDrawingArea);


            var bVVTKFireWare = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);

            // For VVTK firmware no corner is chosen and pointLocal keeps whatever value it last
            // had.
            if (bVVTKFireWare == false)
            {
                Point _tmpPoint = new Point();
                Point _tmpDownPoint = new Point();
                Point _tmpUpPoint = new Point();
                switch (this.CurSelIndex)
                {
                    case 0:
                        if(FirPoints != null)
                        {
                            _tmpDownPoint = FirPoints[3];
                            _tmpUpPoint = FirPoints[1];
                        }
                       break;
                   case 1:
                        if (this.Points != null)
                        {
                            _tmpDownPoint = this.Points[3];
                            _tmpUpPoint = this.Points[1];
                        }
                        break;
                    case 2:
                        if (ThrdPoints != null)
                        {
                            _tmpDownPoint = ThrdPoints[3];
                            _tmpUpPoint = ThrdPoints[1];
                        }
                        break;
                    case 3:
                        if (ForthPoints != null)
                        {
                            _tmpDownPoint = ForthPoints[3];
                            _tmpUpPoint = ForthPoints[1];
                        }
                        break;
                    case 4:
                        if (FifthPoints != null)
                        {
                            _tmpDownPoint = FifthPoints[3];
                            _tmpUpPoint = FifthPoints[1];
                        }
                        break;
                    case 5:
                        if (SixPoints != null)
                        {
                            _tmpDownPoint = SixPoints[3];
                            _tmpUpPoint = SixPoints[1];
                        }
                        break;
                    case 7:
                        if (SevenPoints != null)
                        {
                            _tmpDownPoint = SevenPoints[3];
                            _tmpUpPoint = SevenPoints[1];
                        }
                        break;
                    case 8:
                        if (EightPoints != null)
                        {
                            _tmpDownPoint = EightPoints[3];
                            _tmpUpPoint = EightPoints[1];
                        }
                        break;
                    default:
                        break;
                }
                // With no outline yet, both points stay at (0,0), so any click inside the canvas
                // picks "_RightBottom". A click exactly on a centre line matches no case and
                // leaves pointLocal empty, so a later drag moves no corner.
                _tmpPoint.X = ((_tmpUpPoint.X - _tmpDownPoint.X) / 2) + _tmpDownPoint.X;
                // The Y midpoint is written from the other end, but gives the same value; vertex Y
                // values of 405 and 78 give 241.5 either way.
                _tmpPoint.Y = ((_tmpDownPoint.Y - _tmpUpPoint.Y) / 2) + _tmpUpPoint.Y;
                // Cleared before the tests so a corner chosen for an earlier drag does not carry
                // over into this one.
                pointLocal = string.Empty;

                if (StartPoint.X > _tmpPoint.X)
                {
                    if (StartPoint.Y > _tmpPoint.Y)
                    {
                        pointLocal = "_RightBottom";
                        return;
                    }
                }
                if (StartPoint.X < _tmpPoint.X)
                {
                    if (StartPoint.Y > _tmpPoint.Y)
                    {
                        pointLocal = "_LeftBottom";
                        return;
                    }
                }
                if (StartPoint.X < _tmpPoint.X)
                {
                    if (StartPoint.Y < _tmpPoint.Y)
                    {
                        pointLocal = "_LeftTop";
                        return;
                    }
                }
                if (StartPoint.X > _tmpPoint.X)
                {
                    if (StartPoint.Y < _tmpPoint.Y)
                    {
                        pointLocal = "_RightTop";
                    }
                }
            }
        }

        /// <summary>
        /// Corner chosen on button-down: "_RightBottom", "_RightTop", "_LeftBottom", "_LeftTop" or
        /// empty. DrawingArea_MouseMove compares it against these exact strings.
        /// </summary>
        string pointLocal;

        /// <summary>
        /// Drag handler for the selected zone or box. The name box stays enabled only while the
        /// selected zone has no nickname, and moves count only while the left button is held.
        /// </summary>
        public void DrawingArea_MouseMove(object sender, MouseEventArgs e)
        {
            // Runs on every move, pressed or not, so the name box's enabled state follows Nickname
            // even while the pointer is only hovering.
            if (!string.IsNullOrEmpty(this.Nickname))
            {
                _locView.curName.IsEnabled = false;
            }
            else
            {
                _locView.curName.IsEnabled = true;
            }

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

                // nLeft and nHeight hold the smaller and larger X of the start point and pointer;
                // nRight and nWidth hold the smaller and larger Y. The first drag of an undrawn
                // zone uses them as its rectangle.
                Point BackWindow = e.GetPosition(_locView.canvasDrawingArea);

                //计算是起始点的水平距离或者垂直距离，如果是右边开始，就是LEFT，否则就是right;
                double nLeft = Math.Min(BackWindow.X, StartPoint.X);
                //这里计算是起始点的水平距离或者垂直距离，如果是右边开始，就是LEFT，否则就是right;
                double nRight = Math.Min(BackWindow.Y, StartPoint.Y);

                double nHeight = Math.Max(BackWindow.X, StartPoint.X);
                //这里计算是起始点的水平距离或者垂直距离，如果是右边开始，就是LEFT，否则就是right;
                double nWidth = Math.Max(BackWindow.Y, StartPoint.Y);
                //判断是否超出了列表框;

                if (nHeight > _locView.canvasDrawingArea.Width - 5 || nWidth > _locView.canvasDrawingArea.Height - 5)
                {
                    // Stops the update once the rectangle would come within 5 units of the right
                    // or bottom edge; the pointer check below does the same for left and top.
                    // chkPolyePt clamps device points to the same 5-unit margin.
                    return;
                }
                if (BackWindow.X < 5 || BackWindow.Y < 5)
                {
                    return;
                }
                // Writes the pointer position to the console on every move that passes the margin
                // checks.
                System.Console.WriteLine(BackWindow.X + "," + BackWindow.Y);

                // Corner 3 still at its start values (-20, 0) means this zone was never drawn, so
                // the drag defines the whole rectangle. Otherwise the corner chosen on button-down
                // follows the pointer while the opposite corner stays fixed. Each move applies
                // only while the moved corner stays on its side of the fixed one. Offsets differ
                // per corner: "_RightBottom" uses the pointer as is, "_RightTop" lowers only Y by
                // 6, and "_LeftBottom" and "_LeftTop" lower both X and Y by 6.
                if (CurSelIndex == 0)//选中当前选中UI
                {
                    //是否已经画了;
                    if (this.bThumb1Point3 == -20 && this.eThumb1Point3 == 0)
                    {
                        // Only the first move of a drag on an undrawn zone lands here, because it
                        // moves corner 3 off -20. Later moves take the resize branch, where the
                        // "_RightBottom" chosen for an undrawn zone makes corner 3 follow the
                        // pointer. For example, start (50,40) and a first move to (60,50) give
                        // corners (50,40), (60,40), (60,50) and (50,50).
                        bThumb1Point1 = nLeft;
                        eThumb1Point1 = nRight;
                        bThumb1Point2 = nHeight;
                        eThumb1Point2 = nRight;
                        bThumb1Point3 = nHeight;
                        eThumb1Point3 = nWidth;
                        bThumb1Point4 = nLeft;
                        eThumb1Point4 = nWidth;
                    }
                    else
                    {

                        if (pointLocal == "_RightBottom")
                        {
                            // Corners 2, 3 and 4 follow the pointer, and only while it stays right
                            // of and below corner 1. With corner 1 at (50,40), a pointer at
                            // (45,60) is ignored.
                            if (BackWindow.X > bThumb1Point1 && BackWindow.Y > eThumb1Point1)
                            {
                                this.bThumb1Point2 = BackWindow.X;
                                this.bThumb1Point3 = BackWindow.X;
                                this.eThumb1Point3 = BackWindow.Y;
                                this.eThumb1Point4 = BackWindow.Y;
                            }
                        }

                        if (pointLocal == "_RightTop")
                        {
                            // Corner 2 follows the pointer with Y lowered by 6. A pointer at
                            // (300,100) sets corner 2 to (300,94), corner 1's Y to 94 and corner
                            // 3's X to 300.
                            if (BackWindow.X > bThumb1Point4 && BackWindow.Y - 6 < eThumb1Point4)
                            {
                                this.eThumb1Point1 = BackWindow.Y - 6;
                                this.bThumb1Point2 = BackWindow.X;
                                this.eThumb1Point2 = BackWindow.Y - 6;
                                this.bThumb1Point3 = BackWindow.X;
                            }
                        }
                        if (pointLocal == "_LeftBottom")
                        {
                            if (BackWindow.X - 6 < bThumb1Point2 && BackWindow.Y - 6 > eThumb1Point2)
                            {
                                // Corner 4 moves to the pointer minus 6 on both axes; a pointer at
                                // (80,300) gives (74,294), and corners 1 and 3 follow on their
                                // shared axis.
                                this.bThumb1Point1 = BackWindow.X - 6;
                                this.eThumb1Point3 = BackWindow.Y - 6;
                                this.bThumb1Point4 = BackWindow.X - 6;
                                this.eThumb1Point4 = BackWindow.Y - 6;
                            }
                        }
                        if (pointLocal == "_LeftTop")
                        {
                            if (BackWindow.X < bThumb1Point3 && BackWindow.Y - 6 < eThumb1Point3)
                            {
                                // Corner 1 moves to the pointer minus 6. The test compares the raw
                                // X but the shifted Y with corner 3.
                                this.bThumb1Point1 = BackWindow.X - 6;
                                this.eThumb1Point1 = BackWindow.Y - 6;
                                this.eThumb1Point2 = BackWindow.Y - 6;
                                this.bThumb1Point4 = BackWindow.X - 6;
                            }
                        }
                    }
                }
                else if (CurSelIndex == 1)//选中当前选中UI
                {
                    //是否已经画了;
                    if (this.bPoint3 == -20 && this.ePoint3 == 0)
                    {
                        // Zones 1 to 5 and boxes 7 and 8 repeat the zone 0 logic on their own
                        // corner properties.
                        bPoint = nLeft;
                        ePoint = nRight;
                        bPoint2 = nHeight;
                        ePoint2 = nRight;
                        bPoint3 = nHeight;
                        ePoint3 = nWidth;
                        bPoint4 = nLeft;
                        ePoint4 = nWidth;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom")
                        {
                            if (BackWindow.X > bPoint && BackWindow.Y > ePoint)
                            {
                                this.bPoint2 = BackWindow.X;
                                this.bPoint3 = BackWindow.X;
                                this.ePoint3 = BackWindow.Y;
                                this.ePoint4 = BackWindow.Y;
                            }
                        }

                        if (pointLocal == "_RightTop")
                        {
                            if (BackWindow.X > bPoint4 && BackWindow.Y - 6 < ePoint4)
                            {
                                this.ePoint = BackWindow.Y - 6;
                                this.bPoint2 = BackWindow.X;
                                this.ePoint2 = BackWindow.Y - 6;
                                this.bPoint3 = BackWindow.X;
                            }
                        }
                        if (pointLocal == "_LeftBottom")
                        {
                            if (BackWindow.X - 6 < bPoint2 && BackWindow.Y - 6 > ePoint2)
                            {
                                this.bPoint = BackWindow.X - 6;
                                this.ePoint3 = BackWindow.Y - 6;
                                this.bPoint4 = BackWindow.X - 6;
                                this.ePoint4 = BackWindow.Y - 6;
                            }
                        }
                        if (pointLocal == "_LeftTop")
                        {
                            if (BackWindow.X < bPoint3 && BackWindow.Y - 6 < ePoint3)
                            {
                                this.bPoint = BackWindow.X - 6;
                                this.ePoint = BackWindow.Y - 6;
                                this.ePoint2 = BackWindow.Y - 6;
                                this.bPoint4 = BackWindow.X - 6;
                            }
                        }
                    }
                }
                else if (CurSelIndex == 2)//选中当前选中UI
                {
                    //是否已经画了;
                    if (this.bThumb2Point3 == -20 && this.eThumb2Point3 == 0)
                    {
                        bThumb2Point1 = nLeft;
                        eThumb2Point1 = nRight;
                        bThumb2Point2 = nHeight;
                        eThumb2Point2 = nRight;
                        bThumb2Point3 = nHeight;
                        eThumb2Point3 = nWidth;
                        bThumb2Point4 = nLeft;
                        eThumb2Point4 = nWidth;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom")
                        {
                            if (BackWindow.X > bThumb2Point1 && BackWindow.Y > eThumb2Point1)
                            {
                                this.bThumb2Point2 = BackWindow.X;
                                this.bThumb2Point3 = BackWindow.X;
                                this.eThumb2Point3 = BackWindow.Y;
                                this.eThumb2Point4 = BackWindow.Y;
                            }
                        }

                        if (pointLocal == "_RightTop")
                        {
                            if (BackWindow.X > bThumb2Point4 && BackWindow.Y - 6 < eThumb2Point4)
                            {
                                this.eThumb2Point1 = BackWindow.Y - 6;
                                this.bThumb2Point2 = BackWindow.X;
                                this.eThumb2Point2 = BackWindow.Y - 6;
                                this.bThumb2Point3 = BackWindow.X;
                            }
                        }
                        if (pointLocal == "_LeftBottom")
                        {
                            if (BackWindow.X - 6 < bThumb2Point2 && BackWindow.Y - 6 > eThumb2Point2)
                            {
                                this.bThumb2Point1 = BackWindow.X - 6;
                                this.eThumb2Point3 = BackWindow.Y - 6;
                                this.bThumb2Point4 = BackWindow.X - 6;
                                this.eThumb2Point4 = BackWindow.Y - 6;
                            }
                        }
                        if (pointLocal == "_LeftTop")
                        {
                            if (BackWindow.X < bThumb2Point3 && BackWindow.Y - 6 < eThumb2Point3)
                            {
                                this.bThumb2Point1 = BackWindow.X - 6;
                                this.eThumb2Point1 = BackWindow.Y - 6;
                                this.eThumb2Point2 = BackWindow.Y - 6;
                                this.bThumb2Point4 = BackWindow.X - 6;
                            }
                        }
                    }
                }
                else if (CurSelIndex == 3)//选中当前选中UI
                {
                    //是否已经画了;
                    if (this.bThumb3Point3 == -20 && this.eThumb3Point3 == 0)
                    {
                        bThumb3Point1 = nLeft;
                        eThumb3Point1 = nRight;
                        bThumb3Point2 = nHeight;
                        eThumb3Point2 = nRight;
                        bThumb3Point3 = nHeight;
                        eThumb3Point3 = nWidth;
                        bThumb3Point4 = nLeft;
                        eThumb3Point4 = nWidth;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom")
                        {
                            if (BackWindow.X > bThumb3Point1 && BackWindow.Y > eThumb3Point1)
                            {
                                this.bThumb3Point2 = BackWindow.X;
                                this.bThumb3Point3 = BackWindow.X;
                                this.eThumb3Point3 = BackWindow.Y;
                                this.eThumb3Point4 = BackWindow.Y;
                            }
                        }

                        if (pointLocal == "_RightTop")
                        {
                            if (BackWindow.X > bThumb3Point4 && BackWindow.Y - 6 < eThumb3Point4)
                            {
                                this.eThumb3Point1 = BackWindow.Y - 6;
                                this.bThumb3Point2 = BackWindow.X;
                                this.eThumb3Point2 = BackWindow.Y - 6;
                                this.bThumb3Point3 = BackWindow.X;
                            }
                        }
                        if (pointLocal == "_LeftBottom")
                        {
                            if (BackWindow.X - 6 < bThumb3Point2 && BackWindow.Y - 6 > eThumb3Point2)
                            {
                                this.bThumb3Point1 = BackWindow.X - 6;
                                this.eThumb3Point3 = BackWindow.Y - 6;
                                this.bThumb3Point4 = BackWindow.X - 6;
                                this.eThumb3Point4 = BackWindow.Y - 6;
                            }
                        }
                        if (pointLocal == "_LeftTop")
                        {
                            if (BackWindow.X < bThumb3Point3 && BackWindow.Y - 6 < eThumb3Point3)
                            {
                                this.bThumb3Point1 = BackWindow.X - 6;
                                this.eThumb3Point1 = BackWindow.Y - 6;
                                this.eThumb3Point2 = BackWindow.Y - 6;
                                this.bThumb3Point4 = BackWindow.X - 6;
                            }
                        }
                    }
                }
                else if (CurSelIndex == 4)//选中当前选中UI
                {
                    //是否已经画了;
                    if (this.bThumb4Point3 == -20 && this.eThumb4Point3 == 0)
                    {
                        bThumb4Point1 = nLeft;
                        eThumb4Point1 = nRight;
                        bThumb4Point2 = nHeight;
                        eThumb4Point2 = nRight;
                        bThumb4Point3 = nHeight;
                        eThumb4Point3 = nWidth;
                        bThumb4Point4 = nLeft;
                        eThumb4Point4 = nWidth;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom")
                        {
                            if (BackWindow.X > bThumb4Point1 && BackWindow.Y > eThumb4Point1)
                            {
                                this.bThumb4Point2 = BackWindow.X;
                                this.bThumb4Point3 = BackWindow.X;
                                this.eThumb4Point3 = BackWindow.Y;
                                this.eThumb4Point4 = BackWindow.Y;
                            }
                        }
                        if (pointLocal == "_RightTop")
                        {
                            if (BackWindow.X > bThumb4Point4 && BackWindow.Y - 6 < eThumb4Point4)
                            {
                                this.eThumb4Point1 = BackWindow.Y - 6;
                                this.bThumb4Point2 = BackWindow.X;
                                this.eThumb4Point2 = BackWindow.Y - 6;
                                this.bThumb4Point3 = BackWindow.X;
                            }
                        }
                        if (pointLocal == "_LeftBottom")
                        {
                            if (BackWindow.X - 6 < bThumb4Point2 && BackWindow.Y - 6 > eThumb4Point2)
                            {
                                this.bThumb4Point1 = BackWindow.X - 6;
                                this.eThumb4Point3 = BackWindow.Y - 6;
                                this.bThumb4Point4 = BackWindow.X - 6;
                                this.eThumb4Point4 = BackWindow.Y - 6;
                            }
                        }
                        if (pointLocal == "_LeftTop")
                        {
                            if (BackWindow.X < bThumb4Point3 && BackWindow.Y - 6 < eThumb4Point3)
                            {
                                this.bThumb4Point1 = BackWindow.X - 6;
                                this.eThumb4Point1 = BackWindow.Y - 6;
                                this.eThumb4Point2 = BackWindow.Y - 6;
                                this.bThumb4Point4 = BackWindow.X - 6;
                            }
                        }
                    }
                }
                else if (CurSelIndex == 5)//选中当前选中UI
                {
                    //是否已经画了;
                    if (this.bThumb5Point3 == -20 && this.eThumb5Point3 == 0)
                    {
                        bThumb5Point1 = nLeft;
                        eThumb5Point1 = nRight;
                        bThumb5Point2 = nHeight;
                        eThumb5Point2 = nRight;
                        bThumb5Point3 = nHeight;
                        eThumb5Point3 = nWidth;
                        bThumb5Point4 = nLeft;
                        eThumb5Point4 = nWidth;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom")
                        {
                            if (BackWindow.X > bThumb5Point1 && BackWindow.Y > eThumb5Point1)
                            {
                                this.bThumb5Point2 = BackWindow.X;
                                this.bThumb5Point3 = BackWindow.X;
                                this.eThumb5Point3 = BackWindow.Y;
                                this.eThumb5Point4 = BackWindow.Y;
                            }
                        }
                        if (pointLocal == "_RightTop")
                        {
                            if (BackWindow.X > bThumb5Point4 && BackWindow.Y - 6 < eThumb5Point4)
                            {
                                this.eThumb5Point1 = BackWindow.Y - 6;
                                this.bThumb5Point2 = BackWindow.X;
                                this.eThumb5Point2 = BackWindow.Y - 6;
                                this.bThumb5Point3 = BackWindow.X;
                            }
                        }
                        if (pointLocal == "_LeftBottom")
                        {
                            if (BackWindow.X - 6 < bThumb5Point2 && BackWindow.Y - 6 > eThumb5Point2)
                            {
                                this.bThumb5Point1 = BackWindow.X - 6;
                                this.eThumb5Point3 = BackWindow.Y - 6;
                                this.bThumb5Point4 = BackWindow.X - 6;
                                this.eThumb5Point4 = BackWindow.Y - 6;
                            }
                        }
                        if (pointLocal == "_LeftTop")
                        {
                            if (BackWindow.X < bThumb5Point3 && BackWindow.Y - 6 < eThumb5Point3)
                            {
                                this.bThumb5Point1 = BackWindow.X - 6;
                                this.eThumb5Point1 = BackWindow.Y - 6;
                                this.eThumb5Point2 = BackWindow.Y - 6;
                                this.bThumb5Point4 = BackWindow.X - 6;
                            }
                        }
                    }
                }
                else if (CurSelIndex == 7)//选中当前选中UI
                {
                    //是否已经画了;
                    if (this.bThumb7Point3 == -20 && this.eThumb7Point3 == 0)
                    {
                        // The boxes reach this branch only while undrawn. In smart motion,
                        // ShowModelPoly places them first, so their drags always resize.
                        bThumb7Point1 = nLeft;
                        eThumb7Point1 = nRight;
                        bThumb7Point2 = nHeight;
                        eThumb7Point2 = nRight;
                        bThumb7Point3 = nHeight;
                        eThumb7Point3 = nWidth;
                        bThumb7Point4 = nLeft;
                        eThumb7Point4 = nWidth;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom")
                        {
                            if (BackWindow.X > bThumb7Point1 && BackWindow.Y > eThumb7Point1)
                            {
                                this.bThumb7Point2 = BackWindow.X;
                                this.bThumb7Point3 = BackWindow.X;
                                this.eThumb7Point3 = BackWindow.Y;
                                this.eThumb7Point4 = BackWindow.Y;
                            }
                        }
                        if (pointLocal == "_RightTop")
                        {
                            if (BackWindow.X > bThumb7Point4 && BackWindow.Y - 6 < eThumb7Point4)
                            {
                                this.eThumb7Point1 = BackWindow.Y - 6;
                                this.bThumb7Point2 = BackWindow.X;
                                this.eThumb7Point2 = BackWindow.Y - 6;
                                this.bThumb7Point3 = BackWindow.X;
                            }
                        }
                        if (pointLocal == "_LeftBottom")
                        {
                            if (BackWindow.X - 6 < bThumb7Point2 && BackWindow.Y - 6 > eThumb7Point2)
                            {
                                this.bThumb7Point1 = BackWindow.X - 6;
                                this.eThumb7Point3 = BackWindow.Y - 6;
                                this.bThumb7Point4 = BackWindow.X - 6;
                                this.eThumb7Point4 = BackWindow.Y - 6;
                            }
                        }
                        if (pointLocal == "_LeftTop")
                        {
                            if (BackWindow.X < bThumb7Point3 && BackWindow.Y - 6 < eThumb7Point3)
                            {
                                this.bThumb7Point1 = BackWindow.X - 6;
                                this.eThumb7Point1 = BackWindow.Y - 6;
                                this.eThumb7Point2 = BackWindow.Y - 6;
                                this.bThumb7Point4 = BackWindow.X - 6;
                            }
                        }
                    }
                }
                else if (CurSelIndex == 8)//选中当前选中UI
                {
                    //是否已经画了;
                    if (this.bThumb8Point3 == -20 && this.eThumb8Point3 == 0)
                    {
                        bThumb8Point1 = nLeft;
                        eThumb8Point1 = nRight;
                        bThumb8Point2 = nHeight;
                        eThumb8Point2 = nRight;
                        bThumb8Point3 = nHeight;
                        eThumb8Point3 = nWidth;
                        bThumb8Point4 = nLeft;
                        eThumb8Point4 = nWidth;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom")
                        {
                            if (BackWindow.X > bThumb8Point1 && BackWindow.Y > eThumb8Point1)
                            {
                                this.bThumb8Point2 = BackWindow.X;
                                this.bThumb8Point3 = BackWindow.X;
                                this.eThumb8Point3 = BackWindow.Y;
                                this.eThumb8Point4 = BackWindow.Y;
                            }
                        }
                        if (pointLocal == "_RightTop")
                        {
                            if (BackWindow.X > bThumb8Point4 && BackWindow.Y - 6 < eThumb8Point4)
                            {
                                this.eThumb8Point1 = BackWindow.Y - 6;
                                this.bThumb8Point2 = BackWindow.X;
                                this.eThumb8Point2 = BackWindow.Y - 6;
                                this.bThumb8Point3 = BackWindow.X;
                            }
                        }
                        if (pointLocal == "_LeftBottom")
                        {
                            if (BackWindow.X - 6 < bThumb8Point2 && BackWindow.Y - 6 > eThumb8Point2)
                            {
                                this.bThumb8Point1 = BackWindow.X - 6;
                                this.eThumb8Point3 = BackWindow.Y - 6;
                                this.bThumb8Point4 = BackWindow.X - 6;
                                this.eThumb8Point4 = BackWindow.Y - 6;
                            }
                        }
                        if (pointLocal == "_LeftTop")
                        {
                            if (BackWindow.X < bThumb8Point3 && BackWindow.Y - 6 < eThumb8Point3)
                            {
                                this.bThumb8Point1 = BackWindow.X - 6;
                                this.eThumb8Point1 = BackWindow.Y - 6;
                                this.eThumb8Point2 = BackWindow.Y - 6;
                                this.bThumb8Point4 = BackWindow.X - 6;
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// Right-clicking outline N selects zone index N - 1 in the combo box.
        /// </summary>
        public void Polygon1_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _locView.cboSelRegion.SelectedIndex = 0;
        }
        public void Polygon2_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _locView.cboSelRegion.SelectedIndex = 1;
        }
        public void Polygon3_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _locView.cboSelRegion.SelectedIndex = 2;
        }
        public void Polygon4_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _locView.cboSelRegion.SelectedIndex = 3;
        }
        public void Polygon5_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _locView.cboSelRegion.SelectedIndex = 4;
        }
        public void Polygon6_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            _locView.cboSelRegion.SelectedIndex = 5;
        }

        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Replaced as a whole only in OnViewLoaded. Other code edits the PolygonInfo entries in
        /// place, which raises no RectInfos notification.
        /// </summary>
        public List<PolygonInfo> RectInfos
        {
            get { return _rectInfos; }
            set
            {
                _rectInfos = value;
                OnPropertyChanged("RectInfos");
            }
        }
        private Point _startPoint;
        /// <summary>
        /// No change notification is raised; only the mouse handlers read it.
        /// </summary>
        public Point StartPoint
        {
            get
            {
                return _startPoint;
            }
            set
            {
                _startPoint = value;

            }
        }

        /// <summary>
        /// Without a DialogParent the result is dropped and nothing closes.
        /// </summary>
        public void SetDialogResult(Honeywell.Application.DialogResult result)
        {
            if (DialogParent != null)
            {
                DialogParent.SetDialogResult(result);
            }
        }
        
        /// <summary>
        /// Loads the current rules into RectInfos and redraws them; Timer_Tick runs it once. Null
        /// RuleNames entries are skipped without taking a slot, so the remaining rules fill zones
        /// 0, 1, 2 and so on in order. Each point read is converted from percent to canvas units
        /// and clamped to 5..size-5. E.g. x 50 on a 640-wide canvas gives 320, and x 100 gives 640,
        /// clamped to 635.
        /// </summary>
        private void chkPolyePt()
        {
            if (CurrentDevice == null)
            {
                return;
            }
            // VideoProfileCurr is read after GetProfile; HaveStreamCount keeps its old value when
            // it is null.
            CurrentDevice.GetProfile();
            if (CurrentDevice.VideoProfileCurr != null)
            {
                HaveStreamCount = CurrentDevice.VideoProfileCurr.Length;
            }

            double _Width = this._locView.canvasDrawingArea.Width;
            double _height = this._locView.canvasDrawingArea.Height;

            #region 获取当前情况

            // A null or empty RuleNames loads nothing, but the zones are still redrawn and zone 0
            // is still loaded into the editor below.
            if (this.RuleNames != null && this.RuleNames.Length > 0)
            {
                int ni = 0;
                foreach (var _index in this.RuleNames)
                {
                    if (_index != null)
                    {
                        if (this.ViewType == MotionRegionType.BaseMotion)
                        {
                            DeviceCLR.MotionRegion _mtdr = null;
                            _mtdr = CurrentDevice.GetMotionRuleByName(Token, _index);
                            // No zone slot is left, so the remaining rule names are ignored.
                            if (Max_Rect_Count <= ni)
                            {
                                break;
                            }

                            var _single = this.RectInfos[ni];

                            // The zone takes the device's rule name, which may differ from the
                            // RuleNames entry used to look it up.
                            _single.NickName = _mtdr._RuleName;

                            if (_single.LstPoints == null)
                            {
                                _single.LstPoints = new System.Windows.Media.PointCollection();
                            }
                            else
                            {
                                // The collection is cleared and refilled in place, as
                                // SaveCurPolygonAttr does.
                                _single.LstPoints.Clear();
                            }
                            foreach (var _point in _mtdr._Polygon)
                            {
                                Point _newPoint = new Point();
                                // Percent is converted to canvas units. For example, x 25.5 on an
                                // 800-wide canvas gives 204, and y 50 on a 600-high canvas gives
                                // 300.
                                _newPoint.X = (_point._x / 100f) * _Width;
                                _newPoint.Y = ((_point._y) * _height) / 100;
                                // Upper bounds are applied before lower bounds, so on a canvas
                                // under 10 units wide the lower bound of 5 wins.
                                if (_newPoint.X > _Width - 5)
                                {
                                    _newPoint.X = _Width - 5;
                                }
                                if (_newPoint.Y > _height - 5)
                                {
                                    _newPoint.Y = _height - 5;
                                }
                                if (_newPoint.X < 5)
                                {
                                    _newPoint.X = 5;
                                }
                                if (_newPoint.Y < 5)
                                {
                                    _newPoint.Y = 5;
                                }
                                _single.LstPoints.Add(_newPoint);
                            }
                            // Marks the slot as loaded from the device.
                            _single.CurrentSetData = true;
                            // The stored sensitivity reaches the editor only for zone 0, in the
                            // block at the end of this method.
                            _single.Sensitivityame = _mtdr._Sensitivity;
                            _single.ItemSize = _mtdr._ItemSize;
                            _single.Armed = _mtdr._Armed;
                            // The interval arrives in milliseconds; e.g. 1200 becomes 1.2 s in
                            // DetectTime.
                            _single.DetectTime = (double)_mtdr._Interval_msec / 1000;
                            ni++;
                        }
                        else if (this.ViewType == MotionRegionType.SmartMotion)
                        {
                            // In smart motion, the common settings are read again for every rule
                            // name, so the mount view and SensitivityValue end with the last read.
                            // Only name, polygon and Armed come from the rule itself.
                            DeviceCLR.InhouseSMCommonSetting _commonSetting = CurrentDevice.GetSMCommonSetting();
                            _locView.cboSelMount.SelectedIndex = _commonSetting._View;
                            this.SensitivityValue = _commonSetting._Sensitivity;

                            DeviceCLR.InhouseSMMotionRegion _smRegion = null;
                            // The smart-motion rule is looked up by name alone, without Token,
                            // unlike the basic-motion read.
                            _smRegion = CurrentDevice.GetSMMotionRuleByName(_index);
                            if (Max_Rect_Count <= ni)
                            {
                                break;
                            }

                            var _single = this.RectInfos[ni];
                            _single.NickName = _smRegion._RuleName;

                            if (_single.LstPoints == null)
                            {
                                _single.LstPoints = new System.Windows.Media.PointCollection();
                            }
                            else
                            {
                                _single.LstPoints.Clear();
                            }
                            foreach (var _point in _smRegion._Polygon)
                            {
                                Point _newPoint = new Point();
                                _newPoint.X = (_point._x / 100f) * _Width;
                                _newPoint.Y = ((_point._y) * _height) / 100;
                                if (_newPoint.X > _Width - 5)
                                {
                                    _newPoint.X = _Width - 5;
                                }
                                if (_newPoint.Y > _height - 5)
                                {
                                    _newPoint.Y = _height - 5;
                                }
                                if (_newPoint.X < 5)
                                {
                                    _newPoint.X = 5;
                                }
                                if (_newPoint.Y < 5)
                                {
                                    _newPoint.Y = 5;
                                }
                                _single.LstPoints.Add(_newPoint);
                            }
                            _single.CurrentSetData = true;
                            _single.Armed = _smRegion._Armed;
                            ni++;
                        }
                    }
                }
            }

            // Redraws all zones after loading, then the fixed object boxes for smart motion. The
            // editor fields are filled only when zone 0 is selected.
            int nj = 0;
            foreach (var _nforeach in RectInfos)
            {
                ShowCurPoly(nj);
                nj++;
            }
            if (this.ViewType == MotionRegionType.SmartMotion)
            {
                ShowModelPoly();
            }
            if (CurSelIndex == 0)//选中当前选中UI
            {
                var _secRect = this.RectInfos[this.CurSelIndex];
                //赋值;
                this.SensData = _secRect.Sensitivityame;
                this.CurItemSize = _secRect.ItemSize;
                this.DetectTime = _secRect.DetectTime;
                this.Nickname = _secRect.NickName;
                this.DetectFlag = _secRect.Armed;
                // Unlike SelectionChanged, an unarmed zone 0 leaves CurActIndex as it was rather
                // than setting it to -1.
                if (this.DetectFlag)
                {
                    this.CurActIndex = this.CurSelIndex; //选中当前选中UI
                    ChangePolygonAttr(CurActIndex);
                }

                if (!string.IsNullOrEmpty(this.Nickname))
                {
                    AllowSave = true;
                    _locView.curName.IsEnabled = false;
                }
                else
                {
                    AllowSave = false;
                    _locView.curName.IsEnabled = true;
                }

            }
            #endregion
        }

        /// <summary>
        /// Starts the same delayed load as OnViewLoaded. A tab sub-view, which skips that timer,
        /// depends on this call to load rules and start the video.
        /// </summary>
        public void OnShowView()
        {
            DispatcherTimer timer;
            //Set Timer
            timer = new DispatcherTimer();
            // Each call creates another timer, so calling this twice runs the load and the video
            // restart twice.
            timer.Interval = TimeSpan.FromMilliseconds(500);
            _start = System.Environment.TickCount;
            timer.Tick += new EventHandler(Timer_Tick);
            timer.IsEnabled = true;
        }

        /// <summary>
        /// Runs once. After the 1000 ms check passes, it loads the rules, restarts the live video
        /// into dtRgbData and disables its own timer.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            if ((System.Environment.TickCount - _start >= 1000))//起始时间已过1秒
            {
                // The rules are loaded before playback restarts, so the first video frame waits
                // until the device reads have finished.
                chkPolyePt();
                //显示视频图像;
                if (this._currentDevice != null)
                {
                    //先关闭显示，然后再开始显示;
                    this._currentDevice.StopPlayLiveVm(0);
                    // Waits 1 ms between stopping and restarting playback on channel 0; the wait
                    // blocks the UI thread.
                    System.Threading.Thread.Sleep(1);
                    this._currentDevice.StartPlayLiveVW(0, dtRgbData);
                    this._bIsShow = true;
                    bisexit = false;
                }
                ((DispatcherTimer)sender).IsEnabled = false;
                // Reapplied after chkPolyePt because ShowCurPoly there sets zone visibility from
                // Armed. In the smart-motion view only boxes 7 and 8 must stay visible.
                if (this.ViewType == MotionRegionType.SmartMotion)
                {
                    this.TabIndex = 0;
                    this.CurActIndex = -1;
                    this.CurPolygonVisb7 = Visibility.Visible;
                    this.CurPolygonVisb8 = Visibility.Visible;
                    this.CurPolygonVisb1 = Visibility.Collapsed;
                    this.CurPolygonVisb2 = Visibility.Collapsed;
                    this.CurPolygonVisb3 = Visibility.Collapsed;
                    this.CurPolygonVisb4 = Visibility.Collapsed;
                    this.CurPolygonVisb5 = Visibility.Collapsed;
                    this.CurPolygonVisb6 = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Stops playback on channel 0 and disables the timer that raised the tick, so it acts
        /// once.
        /// </summary>
        private void Timer_Tick1(object sender, EventArgs e)
        {
            if (this._currentDevice != null)
            {
                this._currentDevice.StopPlayLiveVm(0);
            }
            ((DispatcherTimer)sender).IsEnabled = false;
        }

        /// <summary>
        /// Number of video profiles the device reported, set in chkPolyePt after GetProfile.
        /// </summary>
        public int HaveStreamCount { get; set; }

        /// <summary>
        /// Raises this class's PropertyChanged override; with no subscriber, the null-conditional
        /// call does nothing.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
