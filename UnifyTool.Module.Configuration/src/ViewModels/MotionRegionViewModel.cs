/*
 * Lets the user draw up to six four-cornered motion zones over a live camera picture and send them
 * to a device as motion rules. OnViewLoaded builds the zone list and starts a delayed timer. Its
 * Timer_Tick loads the device's rules through chkPolyePt and restarts the stream, whose frames
 * reach OnRGBDataBack and ShowImage. Each zone owns eight coordinate properties whose setters
 * rebuild the PointCollection its polygon binds to, and the mouse handlers draw and resize zones
 * through them. SaveCurPolygonAttr copies the editor back into RectInfos before SelectionChanged
 * switches zones and before Apply sends percentages, while bisexit gates all frame handling.
 */
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using StreamCLR;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.BasicSetting.Log;
using UnifyTool.Module.Configuration.Views;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;
using DrawingVisual = System.Windows.Media.DrawingVisual;
using MessageBox = System.Windows.MessageBox;
using PixelFormat = System.Windows.Media.PixelFormat;
using Point = System.Windows.Point;
using WriteableBitmap = System.Windows.Media.Imaging.WriteableBitmap;

namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class MotionRegionViewModel : Caliburn.Micro.Screen, IDialogScreen
    {
        #region member tyle

        /// <summary>
        /// Chooses the rule family. Video uses the Token-based ModifyMotionRule and
        /// GetMotionRuleByName, and any other value uses the cell-motion calls. CreateMotionRule is
        /// used for either.
        /// </summary>
        public MotionRegionType ViewType;
        /// <summary>
        /// When true, OnViewLoaded starts no load timer, so OnShowView must be called to load the
        /// rules and start the stream. UserControl_Unloaded then also leaves the stream running.
        /// </summary>
        public bool IsTabSubView;
        /// <summary>
        /// Backing array for RuleNames; write it only through the setter so Max_Rect_Count stays in
        /// step with its length.
        /// </summary>
        public string[] _ruleNames;

        /// <summary>
        /// One entry per zone slot. Its length caps how many zones every index check in this class
        /// accepts, and Apply also reads it to choose between creating and modifying a rule.
        /// </summary>
        public string[] RuleNames
        {
            set
            {
                // Length is read first, so a null array throws here. Max_Rect_Count is static, so
                // the last array set on any instance decides the limit for all of them; six names,
                // for example, allow index 5 and make OnViewLoaded add Zone 6.
                Max_Rect_Count = value.Length;
                _ruleNames = value;
            }
            get { return _ruleNames; }
        }

        #endregion

        #region BitmapInfo

        /// <summary>
        /// Sequential layout keeps the fields in declared order so the struct can be passed inside
        /// BITMAPINFO to GDI's StretchDIBits.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct BITMAPINFOHEADER
        {
            public uint biSize;
            public int biWidth;
            public int biHeight;
            public ushort biPlanes;
            public ushort biBitCount;
            public uint biSizeImage;
            public int biXPelsPerMeter;
            public int biYPelsPerMeter;
            public uint biClrUsed;
            public uint biClrImportant;

            public void Init()
            {
                // Init must run before the header is passed on, because biSize records the
                // marshaled size of this struct.
                biSize = (uint)Marshal.SizeOf(this);
            }
        }

        /// <summary>
        /// One colour-table entry, laid out blue, green, red, reserved as GDI expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RGBQUAD
        {
            public byte rgbBlue;
            public byte rgbGreen;
            public byte rgbRed;
            public byte rgbReserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct BITMAPINFO
        {
            public BITMAPINFOHEADER bmiHeader;

            /// <summary>
            /// ByValArray with SizeConst 1 marshals bmiColors as a single inline RGBQUAD placed
            /// right after the header rather than as a pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1, ArraySubType = UnmanagedType.Struct)]
            public RGBQUAD[] bmiColors;
        }

        #endregion

        #region Native methods

        /// <summary>
        /// Win32 GDI call that scales a device-independent bitmap from lpBits onto a device
        /// context; iUsage selects how the colour table is read and dwRop the raster operation.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern int StretchDIBits(
            IntPtr hdc,
            int XDest,
            int YDest,
            int nDestWidth,
            int nDestHeight,
            int XSrc,
            int YSrc,
            int nSrcWidth,
            int nSrcHeight,
            byte[] lpBits,
            [In] ref BITMAPINFO lpBitsInfo,
            uint iUsage,
            uint dwRop
        );

        /// <summary>
        /// Binds the C runtime memcpy with the cdecl convention it uses; count is in bytes.
        /// </summary>
        [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr memcpy(IntPtr dest, IntPtr src, UIntPtr count);

        #endregion

        #region Events

        /// <summary>
        /// Overrides the Screen base event; OnPropertyChanged raises this one, and most properties
        /// below notify through it.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Zone limit, set only by the RuleNames setter. ShowCurPoly, SaveCurPolygonAttr,
        /// SelectionChanged and chkPolyePt ignore or stop at indices at or above it. Until
        /// RuleNames is set it is 0 or the value another instance left.
        /// </summary>
        private static int Max_Rect_Count;
        /// <summary>
        /// One PolygonInfo per zone: indices 0 to 4 always, and 5 when Max_Rect_Count exceeds 5. It
        /// holds the stored state that the editor properties are loaded from and saved back into.
        /// </summary>
        private List<PolygonInfo> _rectInfos;
        public List<PolygonInfo> RectInfos
        {
            get { return _rectInfos; }
            set
            {
                _rectInfos = value;
                OnPropertyChanged("RectInfos");
            }
        }

        /// <summary>
        /// Assigned in OnViewLoaded. Every method that reads the canvas size or a control's state
        /// needs it, so those methods must run after the view has loaded.
        /// </summary>
        private UnifyTool.Module.Configuration.Views.MotionRegionView _locView;
        private Device _currentDevice;
        private ImageBrush _backImg;
        private System.Windows.Shapes.Rectangle _rectngle;
        /// <summary>
        /// Where the left button went down; DrawingArea_MouseMove measures drags from it.
        /// </summary>
        private Point _startPoint;
        private int setCurPointCount;
        private bool _bIsShow;
        /// <summary>
        /// Profile token passed with every Video-type rule call and with CreateMotionRule.
        /// </summary>
        public string Token;
        /// <summary>
        /// The stream (index of the device's profiles) shown behind the zones; a channel editor of
        /// a multichannel camera shows its channel's first stream.
        /// </summary>
        public int CurShowIndex;
        /// <summary>
        /// Environment.TickCount when the load timer began; Timer_Tick waits until 1000 ms have
        /// passed from it.
        /// </summary>
        private long _start;
        /// <summary>
        /// OnUnLoaded, UserControl_Unloaded and TryClose set it true so that frame callbacks return
        /// without drawing; OnViewLoaded and Timer_Tick clear it.
        /// </summary>
        public bool bisexit;
        /// <summary>
        /// Its Timer event runs TimShow; OnUnLoaded stops it.
        /// </summary>
        private MediaPlyTimer _showImgTimer;
        /// <summary>
        /// Source of decoded frames that TimShow pulls with GetBitmapInfo.
        /// </summary>
        private ImgBufVideoPool _showImgPool;
        private int _sensdata;
        private Visibility _itemsizeshow;
        private int _itemsize;
        private PointCollection _itempoits;
        private bool _bdetect;
        private string _curNickName;
        /// <summary>
        /// _curSelIntex is the zone open in the editor. _curActIntex is the zone drawn highlighted,
        /// or -1 when none is.
        /// </summary>
        private int _curSelIntex;
        private int _curActIntex;
        /// <summary>
        /// Visibility of the six zone polygons. Suffix 1 belongs to zone index 0, up to suffix 6
        /// for index 5, and the stroke, fill and opacity groups below follow the same numbering.
        /// </summary>
        private Visibility _polygonVisible1;
        private Visibility _polygonVisible2;
        private Visibility _polygonVisible3;
        private Visibility _polygonVisible4;
        private Visibility _polygonVisible5;
        private Visibility _polygonVisible6;
        private int _StrokeThickness1;
        private int _StrokeThickness2;
        private int _StrokeThickness3;
        private int _StrokeThickness4;
        private int _StrokeThickness5;
        private int _StrokeThickness6;
        private Brush _brushFill1;
        private Brush _brushFill2;
        private Brush _brushFill3;
        private Brush _brushFill4;
        private Brush _brushFill5;
        private Brush _brushFill6;
        private double _Opacity1;
        private double _Opacity2;
        private double _Opacity3;
        private double _Opacity4;
        private double _Opacity5;
        private double _Opacity6;
        /// <summary>
        /// Grey border for the nickname box; SelectionChanged and CurNameTextChanged switch it to
        /// Red while the selected zone has no name.
        /// </summary>
        private string _borderNickname = "#808080";
        private IntPtr _showhwnd;
        private MyPoint _eb1;
        private Point _eb3;
        /// <summary>
        /// Corner coordinates of the zones, b for X and e for Y. Index 0 uses bThumb1/eThumb1,
        /// index 1 uses bPoint1..4/ePoint1..4, and indices 2 to 5 use bThumb2 to bThumb5. X values
        /// start at -20 and most Y values at 0. DrawingArea_MouseMove treats that pair on corner 3
        /// as the mark of an undrawn zone.
        /// </summary>
        private double _bThumb1Point1 = -20;
        private double _bThumb1Point2 = -20;
        private double _bThumb1Point3 = -20;
        private double _bThumb1Point4 = -20;
        private double _bPoint1 = -20;
        private double _bPoint2 = -20;
        private double _bPoint3 = -20;
        private double _bPoint4 = -20;
        private double _bThumb2Point1 = -20;
        private double _bThumb2Point2 = -20;
        /// <summary>
        /// Starts at -20 rather than 0, so zone index 2 also fails the Change2RolyPoint guard on
        /// this Y until it is set.
        /// </summary>
        private double _eThumb2Point2 = -20;
        private double _bThumb2Point3 = -20;
        private double _bThumb2Point4 = -20;
        private double _bThumb3Point1 = -20;
        private double _bThumb3Point2 = -20;
        private double _bThumb3Point3 = -20;
        private double _bThumb3Point4 = -20;
        private double _bThumb4Point1 = -20;
        private double _bThumb4Point2 = -20;
        private double _bThumb4Point3 = -20;
        private double _bThumb4Point4 = -20;
        private double _bThumb5Point1 = -20;
        private double _bThumb5Point2 = -20;
        private double _bThumb5Point3 = -20;
        private double _bThumb5Point4 = -20;
        private PolygonInfo _pp1;
        /// <summary>
        /// Vertex collections bound to the six polygons: b (Points) for zone index 1, _firstb for
        /// 0, _thrdb for 2, _forthdb for 3, _fifthdb for 4 and _sixdb for 5.
        /// </summary>
        private PointCollection b;
        private PointCollection _firstb;
        private PointCollection _thrdb;
        private PointCollection _forthdb;
        private PointCollection _fifthdb;
        private PointCollection _sixdb;
        /// <summary>
        /// True while the selected zone has a nickname.
        /// </summary>
        private bool _allowSave;
        private double _eThumb1Point1;
        private double _eThumb1Point2;
        private double _eThumb1Point3;
        private double _eThumb1Point4;
        private double _ePoint1;
        private double _ePoint2;
        private double _ePoint3;
        private double _ePoint4;
        private double _eThumb2Point1;
        private double _eThumb2Point3;
        private double _eThumb2Point4;
        private double _eThumb3Point1;
        private double _eThumb3Point2;
        private double _eThumb3Point3;
        private double _eThumb3Point4;
        private double _eThumb4Point1;
        private double _eThumb4Point2;
        private double _eThumb4Point3;
        private double _eThumb4Point4;
        private double _eThumb5Point1;
        private double _eThumb5Point2;
        private double _eThumb5Point3;
        private double _eThumb5Point4;
        /// <summary>
        /// Created once in OnViewLoaded and handed to StartPlayLiveVW. Holding it in a field keeps
        /// the same delegate instance referenced for as long as this view model lives.
        /// </summary>
        private OnRGBDataReady dtRgbData;
        private long test_cur_tick;
        /// <summary>
        /// Quadrant recorded by DrawingArea_MouseLeftButtonDown: _RightBottom, _LeftBottom,
        /// _LeftTop, _RightTop or empty. DrawingArea_MouseMove resizes only in the branch that
        /// matches it.
        /// </summary>
        private string pointLocal;
        /// <summary>
        /// One bitmap shared by both GetWriteableBitmap overloads and TD_UpdateWritableBitmap. It
        /// is replaced only when the frame size changes, so the brush on screen keeps showing the
        /// same object while its pixels are rewritten.
        /// </summary>
        private WriteableBitmap _drawBitmap;

        public string BorderNickname
        {
            get { return _borderNickname; }
            set
            {
                _borderNickname = value;
                OnPropertyChanged("BorderNickname");
            }
        }

        public MyPoint eb1
        {
            get { return _eb1; }
            set
            {
                _eb1 = value;
                var p1 = new Point(_bPoint1, ePoint);
                var p2 = new Point(_eb1.XPoint, _eb1.YPoint);
                var p3 = new Point(400, 130);
                var p4 = new Point(150, 500);
                PointCollection mc;
                mc = new PointCollection();
                mc.Add(p1);
                mc.Add(p2);
                mc.Add(p3);
                mc.Add(p4);
                Points = mc;
                OnPropertyChanged("eb1");
            }
        }

        public Point eb3
        {
            get { return _eb3; }
            set { _eb3 = value; }
        }

        /// <summary>
        /// Rebuilds FirPoints, the polygon of zone index 0, shifting each vertex right by 5 and
        /// down by 2, 3, 5 and 5. It returns while any shifted value is negative, which covers the
        /// -20 X start (-20 + 5 = -15). Corners (100, 50), (300, 50), (300, 200), (100, 200) give
        /// (105, 52), (305, 53), (305, 205), (105, 205).
        /// </summary>
        private void Change1RolyPoint()
        {
            if ((bThumb1Point1 + 5 < 0) || (eThumb1Point1 + 2 < 0) || (bThumb1Point2 + 5 < 0) || (eThumb1Point2 + 3 < 0) || (bThumb1Point3 + 5 < 0) || (eThumb1Point3 + 5 < 0) || (bThumb1Point4 + 5 < 0) || (eThumb1Point4 + 5 < 0))
            {
                return;
            }

            var p1 = new Point(bThumb1Point1 + 5, eThumb1Point1 + 2);
            var p2 = new Point(bThumb1Point2 + 5, eThumb1Point2 + 3);
            var p3 = new Point(bThumb1Point3 + 5, eThumb1Point3 + 5);
            var p4 = new Point(bThumb1Point4 + 5, eThumb1Point4 + 5);

            PointCollection mc;
            mc = new PointCollection();
            mc.Add(p1);
            mc.Add(p2);
            mc.Add(p3);
            mc.Add(p4);
            // A new collection is assigned instead of editing the old one, so the setter raises
            // FirPoints and the bound polygon redraws.
            FirPoints = mc;
        }

        /// <summary>
        /// Each of the eight setters stores its value and rebuilds the polygon at once. Assigning
        /// all eight in turn can therefore build several intermediate polygons, and only the one
        /// after the last assignment reflects every new value.
        /// </summary>
        public double bThumb1Point1
        {
            get { return _bThumb1Point1; }
            set
            {
                _bThumb1Point1 = value;
                Change1RolyPoint();
                OnPropertyChanged("bThumb1Point1");
            }
        }

        public double eThumb1Point1
        {
            get { return _eThumb1Point1; }
            set
            {
                _eThumb1Point1 = value;
                Change1RolyPoint();
                OnPropertyChanged("eThumb1Point1");
            }
        }

        public double bThumb1Point2
        {
            get { return _bThumb1Point2; }
            set
            {
                _bThumb1Point2 = value;
                Change1RolyPoint();
                OnPropertyChanged("bThumb1Point2");
            }
        }

        public double eThumb1Point2
        {
            get { return _eThumb1Point2; }
            set
            {
                _eThumb1Point2 = value;
                Change1RolyPoint();
                OnPropertyChanged("eThumb1Point2");
            }
        }

        public double bThumb1Point3
        {
            get { return _bThumb1Point3; }
            set
            {
                _bThumb1Point3 = value;
                Change1RolyPoint();
                OnPropertyChanged("bThumb1Point3");
            }
        }

        public double eThumb1Point3
        {
            get { return _eThumb1Point3; }
            set
            {
                _eThumb1Point3 = value;
                Change1RolyPoint();
                OnPropertyChanged("eThumb1Point3");
            }
        }

        public double bThumb1Point4
        {
            get { return _bThumb1Point4; }
            set
            {
                _bThumb1Point4 = value;
                Change1RolyPoint();
                OnPropertyChanged("bThumb1Point4");
            }
        }

        public double eThumb1Point4
        {
            get { return _eThumb1Point4; }
            set
            {
                _eThumb1Point4 = value;
                Change1RolyPoint();
                OnPropertyChanged("eThumb1Point4");
            }
        }

        /// <summary>
        /// Same rebuild for zone index 1, writing Points. Its guard reads the backing fields
        /// directly, and the vertices come through the ePoint properties, which return those same
        /// fields.
        /// </summary>
        private void ChangeRolyPoint()
        {
            if ((_bPoint1 + 5 < 0) || (_ePoint1 + 2 < 0) || (_bPoint2 + 5 < 0) || (_ePoint2 + 3 < 0) || (_bPoint3 + 5 < 0) || (_ePoint3 + 5 < 0) || (_bPoint4 + 5 < 0) || (_ePoint4 + 5 < 0))
            {
                return;
            }

            var p1 = new Point(_bPoint1 + 5, ePoint + 2);
            var p2 = new Point(_bPoint2 + 5, ePoint2 + 3);
            var p3 = new Point(_bPoint3 + 5, ePoint3 + 5);
            var p4 = new Point(_bPoint4 + 5, ePoint4 + 5);

            PointCollection mc;
            mc = new PointCollection();
            mc.Add(p1);
            mc.Add(p2);
            mc.Add(p3);
            mc.Add(p4);
            Points = mc;
        }

        /// <summary>
        /// bPoint and ePoint are corner 1 of zone index 1; its other corners carry the suffixes 2
        /// to 4.
        /// </summary>
        public double bPoint
        {
            get { return _bPoint1; }
            set
            {
                _bPoint1 = value;
                ChangeRolyPoint();
                OnPropertyChanged("bPoint");
            }
        }

        public double ePoint
        {
            get { return _ePoint1; }
            set
            {
                _ePoint1 = value;
                ChangeRolyPoint();
                OnPropertyChanged("ePoint");
            }
        }

        public double bPoint2
        {
            get { return _bPoint2; }
            set
            {
                _bPoint2 = value;
                ChangeRolyPoint();
                OnPropertyChanged("bPoint2");
            }
        }

        public double ePoint2
        {
            get { return _ePoint2; }
            set
            {
                _ePoint2 = value;
                ChangeRolyPoint();
                OnPropertyChanged("ePoint2");
            }
        }

        public double bPoint3
        {
            get { return _bPoint3; }
            set
            {
                _bPoint3 = value;
                ChangeRolyPoint();
                OnPropertyChanged("bPoint3");
            }
        }

        public double ePoint3
        {
            get { return _ePoint3; }
            set
            {
                _ePoint3 = value;
                ChangeRolyPoint();
                OnPropertyChanged("ePoint3");
            }
        }

        public double bPoint4
        {
            get { return _bPoint4; }
            set
            {
                _bPoint4 = value;
                ChangeRolyPoint();
                OnPropertyChanged("bPoint4");
            }
        }

        public double ePoint4
        {
            get { return _ePoint4; }
            set
            {
                _ePoint4 = value;
                ChangeRolyPoint();
                OnPropertyChanged("ePoint4");
            }
        }

        /// <summary>
        /// Rebuilds ThrdPoints, the polygon of zone index 2, with the same offsets and
        /// negative-value guard as Change1RolyPoint.
        /// </summary>
        private void Change2RolyPoint()
        {
            if ((bThumb2Point1 + 5 < 0) || (eThumb2Point1 + 2 < 0) || (bThumb2Point2 + 5 < 0) || (eThumb2Point2 + 3 < 0) || (bThumb2Point3 + 5 < 0) || (eThumb2Point3 + 5 < 0) || (bThumb2Point4 + 5 < 0) || (eThumb2Point4 + 5 < 0))
            {
                return;
            }

            var p1 = new Point(bThumb2Point1 + 5, eThumb2Point1 + 2);
            var p2 = new Point(bThumb2Point2 + 5, eThumb2Point2 + 3);
            var p3 = new Point(bThumb2Point3 + 5, eThumb2Point3 + 5);
            var p4 = new Point(bThumb2Point4 + 5, eThumb2Point4 + 5);

            PointCollection mc;
            mc = new PointCollection();
            mc.Add(p1);
            mc.Add(p2);
            mc.Add(p3);
            mc.Add(p4);
            ThrdPoints = mc;
        }

        /// <summary>
        /// Coordinates of zone index 2; each setter runs Change2RolyPoint before notifying.
        /// </summary>
        public double bThumb2Point1
        {
            get { return _bThumb2Point1; }
            set
            {
                _bThumb2Point1 = value;
                Change2RolyPoint();
                OnPropertyChanged("bThumb2Point1");
            }
        }

        public double eThumb2Point1
        {
            get { return _eThumb2Point1; }
            set
            {
                _eThumb2Point1 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb2Point1");
            }
        }

        public double bThumb2Point2
        {
            get { return _bThumb2Point2; }
            set
            {
                _bThumb2Point2 = value;
                Change2RolyPoint();
                OnPropertyChanged("bThumb2Point2");
            }
        }

        public double eThumb2Point2
        {
            get { return _eThumb2Point2; }
            set
            {
                _eThumb2Point2 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb2Point2");
            }
        }

        public double bThumb2Point3
        {
            get { return _bThumb2Point3; }
            set
            {
                _bThumb2Point3 = value;
                Change2RolyPoint();
                OnPropertyChanged("bThumb2Point3");
            }
        }

        public double eThumb2Point3
        {
            get { return _eThumb2Point3; }
            set
            {
                _eThumb2Point3 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb2Point3");
            }
        }

        public double bThumb2Point4
        {
            get { return _bThumb2Point4; }
            set
            {
                _bThumb2Point4 = value;
                Change2RolyPoint();
                OnPropertyChanged("bThumb2Point4");
            }
        }

        public double eThumb2Point4
        {
            get { return _eThumb2Point4; }
            set
            {
                _eThumb2Point4 = value;
                Change2RolyPoint();
                OnPropertyChanged("eThumb2Point4");
            }
        }

        /// <summary>
        /// Rebuilds ForthPoints, the polygon of zone index 3, with the same offsets and guard.
        /// </summary>
        private void Change3RolyPoint()
        {
            if ((bThumb3Point1 + 5 < 0) || (eThumb3Point1 + 2 < 0) || (bThumb3Point2 + 5 < 0) || (eThumb3Point2 + 3 < 0) || (bThumb3Point3 + 5 < 0) || (eThumb3Point3 + 5 < 0) || (bThumb3Point4 + 5 < 0) || (eThumb3Point4 + 5 < 0))
            {
                return;
            }

            var p1 = new Point(bThumb3Point1 + 5, eThumb3Point1 + 2);
            var p2 = new Point(bThumb3Point2 + 5, eThumb3Point2 + 3);
            var p3 = new Point(bThumb3Point3 + 5, eThumb3Point3 + 5);
            var p4 = new Point(bThumb3Point4 + 5, eThumb3Point4 + 5);

            PointCollection mc;
            mc = new PointCollection();
            mc.Add(p1);
            mc.Add(p2);
            mc.Add(p3);
            mc.Add(p4);
            ForthPoints = mc;
        }

        /// <summary>
        /// Coordinates of zone index 3; each setter runs Change3RolyPoint before notifying.
        /// </summary>
        public double bThumb3Point1
        {
            get { return _bThumb3Point1; }
            set
            {
                _bThumb3Point1 = value;
                Change3RolyPoint();
                OnPropertyChanged("bThumb3Point1");
            }
        }

        public double eThumb3Point1
        {
            get { return _eThumb3Point1; }
            set
            {
                _eThumb3Point1 = value;
                Change3RolyPoint();
                OnPropertyChanged("eThumb3Point1");
            }
        }

        public double bThumb3Point2
        {
            get { return _bThumb3Point2; }
            set
            {
                _bThumb3Point2 = value;
                Change3RolyPoint();
                OnPropertyChanged("bThumb3Point2");
            }
        }

        public double eThumb3Point2
        {
            get { return _eThumb3Point2; }
            set
            {
                _eThumb3Point2 = value;
                Change3RolyPoint();
                OnPropertyChanged("eThumb3Point2");
            }
        }

        public double bThumb3Point3
        {
            get { return _bThumb3Point3; }
            set
            {
                _bThumb3Point3 = value;
                Change3RolyPoint();
                OnPropertyChanged("bThumb3Point3");
            }
        }

        public double eThumb3Point3
        {
            get { return _eThumb3Point3; }
            set
            {
                _eThumb3Point3 = value;
                Change3RolyPoint();
                OnPropertyChanged("eThumb3Point3");
            }
        }

        public double bThumb3Point4
        {
            get { return _bThumb3Point4; }
            set
            {
                _bThumb3Point4 = value;
                Change3RolyPoint();
                OnPropertyChanged("bThumb3Point4");
            }
        }

        public double eThumb3Point4
        {
            get { return _eThumb3Point4; }
            set
            {
                _eThumb3Point4 = value;
                Change3RolyPoint();
                OnPropertyChanged("eThumb3Point4");
            }
        }

        /// <summary>
        /// Rebuilds FifthPoints, the polygon of zone index 4, with the same offsets and guard.
        /// </summary>
        private void Change4RolyPoint()
        {
            if ((bThumb4Point1 + 5 < 0) || (eThumb4Point1 + 2 < 0) || (bThumb4Point2 + 5 < 0) || (eThumb4Point2 + 3 < 0) || (bThumb4Point3 + 5 < 0) || (eThumb4Point3 + 5 < 0) || (bThumb4Point4 + 5 < 0) || (eThumb4Point4 + 5 < 0))
            {
                return;
            }

            var p1 = new Point(bThumb4Point1 + 5, eThumb4Point1 + 2);
            var p2 = new Point(bThumb4Point2 + 5, eThumb4Point2 + 3);
            var p3 = new Point(bThumb4Point3 + 5, eThumb4Point3 + 5);
            var p4 = new Point(bThumb4Point4 + 5, eThumb4Point4 + 5);

            PointCollection mc;
            mc = new PointCollection();
            mc.Add(p1);
            mc.Add(p2);
            mc.Add(p3);
            mc.Add(p4);
            FifthPoints = mc;
        }

        /// <summary>
        /// Coordinates of zone index 4; each setter runs Change4RolyPoint before notifying.
        /// </summary>
        public double bThumb4Point1
        {
            get { return _bThumb4Point1; }
            set
            {
                _bThumb4Point1 = value;
                Change4RolyPoint();
                OnPropertyChanged("bThumb4Point1");
            }
        }

        public double eThumb4Point1
        {
            get { return _eThumb4Point1; }
            set
            {
                _eThumb4Point1 = value;
                Change4RolyPoint();
                OnPropertyChanged("eThumb4Point1");
            }
        }

        public double bThumb4Point2
        {
            get { return _bThumb4Point2; }
            set
            {
                _bThumb4Point2 = value;
                Change4RolyPoint();
                OnPropertyChanged("bThumb4Point2");
            }
        }

        public double eThumb4Point2
        {
            get { return _eThumb4Point2; }
            set
            {
                _eThumb4Point2 = value;
                Change4RolyPoint();
                OnPropertyChanged("eThumb4Point2");
            }
        }

        public double bThumb4Point3
        {
            get { return _bThumb4Point3; }
            set
            {
                _bThumb4Point3 = value;
                Change4RolyPoint();
                OnPropertyChanged("bThumb4Point3");
            }
        }

        public double eThumb4Point3
        {
            get { return _eThumb4Point3; }
            set
            {
                _eThumb4Point3 = value;
                Change4RolyPoint();
                OnPropertyChanged("eThumb4Point3");
            }
        }

        public double bThumb4Point4
        {
            get { return _bThumb4Point4; }
            set
            {
                _bThumb4Point4 = value;
                Change4RolyPoint();
                OnPropertyChanged("bThumb4Point4");
            }
        }

        public double eThumb4Point4
        {
            get { return _eThumb4Point4; }
            set
            {
                _eThumb4Point4 = value;
                Change4RolyPoint();
                OnPropertyChanged("eThumb4Point4");
            }
        }

        /// <summary>
        /// Rebuilds SixPoints, the polygon of zone index 5, with the same offsets and guard.
        /// </summary>
        private void Change5RolyPoint()
        {
            if ((bThumb5Point1 + 5 < 0) || (eThumb5Point1 + 2 < 0) || (bThumb5Point2 + 5 < 0) || (eThumb5Point2 + 3 < 0) || (bThumb5Point3 + 5 < 0) || (eThumb5Point3 + 5 < 0) || (bThumb5Point4 + 5 < 0) || (eThumb5Point4 + 5 < 0))
            {
                return;
            }

            var p1 = new Point(bThumb5Point1 + 5, eThumb5Point1 + 2);
            var p2 = new Point(bThumb5Point2 + 5, eThumb5Point2 + 3);
            var p3 = new Point(bThumb5Point3 + 5, eThumb5Point3 + 5);
            var p4 = new Point(bThumb5Point4 + 5, eThumb5Point4 + 5);

            PointCollection mc;
            mc = new PointCollection();
            mc.Add(p1);
            mc.Add(p2);
            mc.Add(p3);
            mc.Add(p4);
            SixPoints = mc;
        }

        /// <summary>
        /// Coordinates of zone index 5; each setter runs Change5RolyPoint before notifying.
        /// </summary>
        public double bThumb5Point1
        {
            get { return _bThumb5Point1; }
            set
            {
                _bThumb5Point1 = value;
                Change5RolyPoint();
                OnPropertyChanged("bThumb5Point1");
            }
        }

        public double eThumb5Point1
        {
            get { return _eThumb5Point1; }
            set
            {
                _eThumb5Point1 = value;
                Change5RolyPoint();
                OnPropertyChanged("eThumb5Point1");
            }
        }

        public double bThumb5Point2
        {
            get { return _bThumb5Point2; }
            set
            {
                _bThumb5Point2 = value;
                Change5RolyPoint();
                OnPropertyChanged("bThumb5Point2");
            }
        }

        public double eThumb5Point2
        {
            get { return _eThumb5Point2; }
            set
            {
                _eThumb5Point2 = value;
                Change5RolyPoint();
                OnPropertyChanged("eThumb5Point2");
            }
        }

        public double bThumb5Point3
        {
            get { return _bThumb5Point3; }
            set
            {
                _bThumb5Point3 = value;
                Change5RolyPoint();
                OnPropertyChanged("bThumb5Point3");
            }
        }

        public double eThumb5Point3
        {
            get { return _eThumb5Point3; }
            set
            {
                _eThumb5Point3 = value;
                Change5RolyPoint();
                OnPropertyChanged("eThumb5Point3");
            }
        }

        public double bThumb5Point4
        {
            get { return _bThumb5Point4; }
            set
            {
                _bThumb5Point4 = value;
                Change5RolyPoint();
                OnPropertyChanged("bThumb5Point4");
            }
        }

        public double eThumb5Point4
        {
            get { return _eThumb5Point4; }
            set
            {
                _eThumb5Point4 = value;
                Change5RolyPoint();
                OnPropertyChanged("eThumb5Point4");
            }
        }

        /// <summary>
        /// Brush holding the live picture. ShowImage replaces it only when GetWriteableBitmap
        /// allocates a new bitmap, and later frames repaint through the same brush. The reference
        /// check skips notification when the same brush is assigned again.
        /// </summary>
        public ImageBrush BackImage
        {
            set
            {
                if (value == _backImg) return;
                _backImg = value;
                OnPropertyChanged("BackImage");
            }
            get { return _backImg; }
        }

        /// <summary>
        /// One sensitivity for all zones: Apply writes it into every rule, and chkPolyePt loads it
        /// from zone index 0 only.
        /// </summary>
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
                // Notifies through both the Screen base mechanism and this class's own
                // PropertyChanged event.
                NotifyOfPropertyChange(() => SensData);
                OnPropertyChanged("SensData");
            }
        }

        /// <summary>
        /// Visibility of the item-size preview, shown while the pointer is over the size slider.
        /// </summary>
        public Visibility ItemSizeShow
        {
            set
            {
                if (value == _itemsizeshow) return;
                _itemsizeshow = value;
                OnPropertyChanged("ItemSizeShow");
            }
            get { return _itemsizeshow; }
        }

        /// <summary>
        /// Item size as a percentage of half the canvas. A changed value rebuilds the preview
        /// square through ChangeItemSize, which reads _locView, so a new value can only be set once
        /// the view has loaded.
        /// </summary>
        public int CurItemSize
        {
            set
            {
                if (value == _itemsize) return;
                _itemsize = value;
                OnPropertyChanged("CurItemSize");

                ChangeItemSize();
            }
            get { return _itemsize; }
        }

        /// <summary>
        /// Centres a rectangle on the canvas whose half-width and half-height are CurItemSize
        /// percent of half the canvas. On a 640 by 360 canvas at 50, oriW is 320 and newW 160, oriH
        /// is 180 and newH 90, so corners run from (160, 90) to (480, 270). At 100 the rectangle
        /// fills the canvas, and at 0 every corner sits at the centre.
        /// </summary>
        private void ChangeItemSize()
        {
            var w = _locView.canvasDrawingArea.Width;
            var h = _locView.canvasDrawingArea.Height;

            var oriW = w / 2;
            var oriH = h / 2;

            var newW = oriW * CurItemSize / 100;
            var newH = oriH * CurItemSize / 100;


            Point p1;
            p1 = new Point();
            p1.X = oriW - newW;
            p1.Y = oriH - newH;

            Point p2;
            p2 = new Point();
            p2.X = oriW + newW;
            p2.Y = oriH - newH;

            Point p3;
            p3 = new Point();
            p3.X = oriW - newW;
            p3.Y = oriH + newH;

            Point p4;
            p4 = new Point();
            p4.X = oriW + newW;
            p4.Y = oriH + newH;


            // Corners are added top-left, top-right, bottom-right, bottom-left, so the polygon
            // follows the outline instead of crossing itself.
            var pointss = new PointCollection();
            pointss.Add(p1);
            pointss.Add(p2);
            pointss.Add(p4);
            pointss.Add(p3);

            ItemsPoints = pointss;
        }

        public PointCollection ItemsPoints
        {
            set
            {
                _itempoits = value;
                OnPropertyChanged("ItemsPoints");
            }
            get { return _itempoits; }
        }

        /// <summary>
        /// Armed state of the selected zone; SelectionChanged uses it to decide whether the zone
        /// gets highlighted.
        /// </summary>
        public bool DetectFlag
        {
            set
            {
                if (value == _bdetect) return;
                _bdetect = value;
                OnPropertyChanged("DetectFlag");
            }
            get { return _bdetect; }
        }

        public string Nickname
        {
            set
            {
                if (value == _curNickName) return;
                _curNickName = value;
                OnPropertyChanged("Nickname");
            }
            get { return _curNickName; }
        }

        /// <summary>
        /// Index of the zone in the editor; re-selecting the same index raises nothing.
        /// </summary>
        public int CurSelIndex
        {
            set
            {
                if (value == _curSelIntex) return;
                _curSelIntex = value;
                OnPropertyChanged("CurSelIndex");
            }
            get { return _curSelIntex; }
        }

        /// <summary>
        /// Index of the highlighted zone, or -1. ChOneData and SelectionChanged keep it equal to
        /// CurSelIndex while that zone is armed.
        /// </summary>
        public int CurActIndex
        {
            set
            {
                if (value == _curActIntex) return;
                _curActIntex = value;
                OnPropertyChanged("CurActIndex");
            }
            get { return _curActIntex; }
        }

        /// <summary>
        /// Visibility of zone index 0's polygon; CurPolygonVisb2 to 6 serve indices 1 to 5.
        /// </summary>
        public Visibility CurPolygonVisb1
        {
            set
            {
                if (value == _polygonVisible1) return;
                _polygonVisible1 = value;
                OnPropertyChanged("CurPolygonVisb1");
            }
            get { return _polygonVisible1; }
        }

        public Visibility CurPolygonVisb2
        {
            set
            {
                if (value == _polygonVisible2) return;
                _polygonVisible2 = value;
                OnPropertyChanged("CurPolygonVisb2");
            }
            get { return _polygonVisible2; }
        }

        public Visibility CurPolygonVisb3
        {
            set
            {
                if (value == _polygonVisible3) return;
                _polygonVisible3 = value;
                OnPropertyChanged("CurPolygonVisb3");
            }
            get { return _polygonVisible3; }
        }

        public Visibility CurPolygonVisb4
        {
            set
            {
                if (value == _polygonVisible4) return;
                _polygonVisible4 = value;
                OnPropertyChanged("CurPolygonVisb4");
            }
            get { return _polygonVisible4; }
        }

        public Visibility CurPolygonVisb5
        {
            set
            {
                if (value == _polygonVisible5) return;
                _polygonVisible5 = value;
                OnPropertyChanged("CurPolygonVisb5");
            }
            get { return _polygonVisible5; }
        }

        public Visibility CurPolygonVisb6
        {
            set
            {
                if (value == _polygonVisible6) return;
                _polygonVisible6 = value;
                OnPropertyChanged("CurPolygonVisb6");
            }
            get { return _polygonVisible6; }
        }

        /// <summary>
        /// Outline width of zone index 0's polygon: 1 normally, 3 while ChangePolygonAttr
        /// highlights it.
        /// </summary>
        public int StrokeThickness1
        {
            set
            {
                if (value == _StrokeThickness1) return;
                _StrokeThickness1 = value;
                OnPropertyChanged("StrokeThickness1");
            }
            get { return _StrokeThickness1; }
        }

        public int StrokeThickness2
        {
            set
            {
                if (value == _StrokeThickness2) return;
                _StrokeThickness2 = value;
                OnPropertyChanged("StrokeThickness2");
            }
            get { return _StrokeThickness2; }
        }

        public int StrokeThickness3
        {
            set
            {
                if (value == _StrokeThickness3) return;
                _StrokeThickness3 = value;
                OnPropertyChanged("StrokeThickness3");
            }
            get { return _StrokeThickness3; }
        }

        public int StrokeThickness4
        {
            set
            {
                if (value == _StrokeThickness4) return;
                _StrokeThickness4 = value;
                OnPropertyChanged("StrokeThickness4");
            }
            get { return _StrokeThickness4; }
        }

        public int StrokeThickness5
        {
            set
            {
                if (value == _StrokeThickness5) return;
                _StrokeThickness5 = value;
                OnPropertyChanged("StrokeThickness5");
            }
            get { return _StrokeThickness5; }
        }

        public int StrokeThickness6
        {
            set
            {
                if (value == _StrokeThickness6) return;
                _StrokeThickness6 = value;
                OnPropertyChanged("StrokeThickness6");
            }
            get { return _StrokeThickness6; }
        }

        /// <summary>
        /// Fill of zone index 0's polygon: transparent normally, white while highlighted.
        /// </summary>
        public Brush BrushFill1
        {
            set
            {
                if (value == _brushFill1) return;
                _brushFill1 = value;
                OnPropertyChanged("BrushFill1");
            }
            get { return _brushFill1; }
        }

        public Brush BrushFill2
        {
            set
            {
                if (value == _brushFill2) return;
                _brushFill2 = value;
                OnPropertyChanged("BrushFill2");
            }
            get { return _brushFill2; }
        }

        public Brush BrushFill3
        {
            set
            {
                if (value == _brushFill3) return;
                _brushFill3 = value;
                OnPropertyChanged("BrushFill3");
            }
            get { return _brushFill3; }
        }

        public Brush BrushFill4
        {
            set
            {
                if (value == _brushFill4) return;
                _brushFill4 = value;
                OnPropertyChanged("BrushFill4");
            }
            get { return _brushFill4; }
        }

        public Brush BrushFill5
        {
            set
            {
                if (value == _brushFill5) return;
                _brushFill5 = value;
                OnPropertyChanged("BrushFill5");
            }
            get { return _brushFill5; }
        }

        public Brush BrushFill6
        {
            set
            {
                if (value == _brushFill6) return;
                _brushFill6 = value;
                OnPropertyChanged("BrushFill6");
            }
            get { return _brushFill6; }
        }

        /// <summary>
        /// Opacity of zone index 0's polygon: 1.0 normally and 0.2 while highlighted, so the
        /// highlighted polygon, white fill included, is drawn at one fifth opacity.
        /// </summary>
        public double PolygonOpacity1
        {
            set
            {
                if (value == _Opacity1) return;
                _Opacity1 = value;
                OnPropertyChanged("PolygonOpacity1");
            }
            get { return _Opacity1; }
        }

        public double PolygonOpacity2
        {
            set
            {
                if (value == _Opacity2) return;
                _Opacity2 = value;
                OnPropertyChanged("PolygonOpacity2");
            }
            get { return _Opacity2; }
        }

        public double PolygonOpacity3
        {
            set
            {
                if (value == _Opacity3) return;
                _Opacity3 = value;
                OnPropertyChanged("PolygonOpacity3");
            }
            get { return _Opacity3; }
        }

        public double PolygonOpacity4
        {
            set
            {
                if (value == _Opacity4) return;
                _Opacity4 = value;
                OnPropertyChanged("PolygonOpacity4");
            }
            get { return _Opacity4; }
        }

        public double PolygonOpacity5
        {
            set
            {
                if (value == _Opacity5) return;
                _Opacity5 = value;
                OnPropertyChanged("PolygonOpacity5");
            }
            get { return _Opacity5; }
        }

        public double PolygonOpacity6
        {
            set
            {
                if (value == _Opacity6) return;
                _Opacity6 = value;
                OnPropertyChanged("PolygonOpacity6");
            }
            get { return _Opacity6; }
        }

        public PolygonInfo PP1
        {
            set
            {
                _pp1 = value;
                OnPropertyChanged("PP1");
            }
            get { return _pp1; }
        }

        /// <summary>
        /// Vertices of zone index 1's polygon, set by ChangeRolyPoint;
        /// DrawingArea_MouseLeftButtonDown reads its vertices 1 and 3.
        /// </summary>
        public PointCollection Points
        {
            set
            {
                b = value;

                OnPropertyChanged("Points");
            }
            get { return b; }
        }

        /// <summary>
        /// Vertices of zone index 0's polygon, set by Change1RolyPoint.
        /// </summary>
        public PointCollection FirPoints
        {
            set
            {
                _firstb = value;

                OnPropertyChanged("FirPoints");
            }
            get { return _firstb; }
        }

        /// <summary>
        /// Vertices of zone index 2's polygon, set by Change2RolyPoint.
        /// </summary>
        public PointCollection ThrdPoints
        {
            set
            {
                _thrdb = value;

                OnPropertyChanged("ThrdPoints");
            }
            get { return _thrdb; }
        }

        /// <summary>
        /// Vertices of zone index 3's polygon, set by Change3RolyPoint.
        /// </summary>
        public PointCollection ForthPoints
        {
            set
            {
                _forthdb = value;

                OnPropertyChanged("ForthPoints");
            }
            get { return _forthdb; }
        }

        /// <summary>
        /// Vertices of zone index 4's polygon, set by Change4RolyPoint.
        /// </summary>
        public PointCollection FifthPoints
        {
            set
            {
                _fifthdb = value;

                OnPropertyChanged("FifthPoints");
            }
            get { return _fifthdb; }
        }

        /// <summary>
        /// Vertices of zone index 5's polygon, set by Change5RolyPoint.
        /// </summary>
        public PointCollection SixPoints
        {
            set
            {
                _sixdb = value;
                OnPropertyChanged("SixPoints");
            }
            get { return _sixdb; }
        }

        /// <summary>
        /// True while the selected zone has a nickname; SelectionChanged and CurNameTextChanged set
        /// it from the name.
        /// </summary>
        public bool AllowSave
        {
            set
            {
                _allowSave = value;
                OnPropertyChanged("AllowSave");
            }
            get { return _allowSave; }
        }

        #endregion

        /// <summary>
        /// Frame callback passed to StartPlayLiveVW through dtRgbData. It may run on the stream's
        /// own thread, so ShowImage moves the drawing onto the canvas dispatcher. Only IOException
        /// is caught here; ShowImage catches its own exceptions around the dispatcher call.
        /// </summary>
        public void OnRGBDataBack(byte[] data, int width, int height)
        {
            try
            {
                // Frames that arrive after the view has closed are dropped.
                if (bisexit)
                {
                    return;
                }

                ShowImage(data, width, height);
            }
            catch (IOException ex)
            {
                Console.WriteLine(ex.Message + "\n Cannot create file.");
            }
        }

        #region Methods

        /// <summary>
        /// Puts all six polygons in their normal, unhighlighted look. The visibility fields are
        /// written without notification, but Visible is the enum's zero value, so on a fresh
        /// instance they already held it. Stroke, fill and opacity go through their setters, which
        /// notify because their defaults are 0 and null.
        /// </summary>
        private void InitPolygonAttr()
        {
            _polygonVisible1 = Visibility.Visible;
            _polygonVisible2 = Visibility.Visible;
            _polygonVisible3 = Visibility.Visible;
            _polygonVisible4 = Visibility.Visible;
            _polygonVisible5 = Visibility.Visible;
            _polygonVisible6 = Visibility.Visible;

            PolygonOpacity1 = 1.0;
            StrokeThickness1 = 1;
            BrushFill1 = Brushes.Transparent;

            PolygonOpacity2 = 1.0;
            StrokeThickness2 = 1;
            BrushFill2 = Brushes.Transparent;

            PolygonOpacity3 = 1.0;
            StrokeThickness3 = 1;
            BrushFill3 = Brushes.Transparent;

            PolygonOpacity4 = 1.0;
            StrokeThickness4 = 1;
            BrushFill4 = Brushes.Transparent;

            PolygonOpacity5 = 1.0;
            StrokeThickness5 = 1;
            BrushFill5 = Brushes.Transparent;

            PolygonOpacity6 = 1.0;
            StrokeThickness6 = 1;
            BrushFill6 = Brushes.Transparent;

        }

        /// <summary>
        /// Builds the editor once the view exists: it reads the view, sets up the frame timer and
        /// pool, chooses the name-editing mode, creates the zone list and starts the delayed load.
        /// CurrentDevice must be set before this runs, since it is read without a null check.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            bisexit = false;
            // The field is written without notification, so the CurSelIndex = 0 below differs and
            // raises a change. If SelectionChanged runs when the combo box index is set, the -1
            // makes it save nothing for a zone not yet shown.
            _curSelIntex = -1;
            // The view must be a MotionRegionView; any other type leaves _locView null and the
            // next line throws.
            _locView = GetView() as MotionRegionView;
            _locView.DataContext = this;

            _showImgTimer = new MediaPlyTimer();
            _showImgTimer.Timer += TimShow;
            _showImgPool = new ImgBufVideoPool();

            // Nullable result. False and true pick the two editing modes used throughout this
            // class; when it is null neither branch runs and curName keeps its current enabled
            // state.
            var ifVVTK = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);
            var nickNames = RuleNames;

            if (ifVVTK != null && (bool)ifVVTK == false)
            {
                _locView.curName.IsEnabled = true;
            }
            else if (ifVVTK != null && (bool)ifVVTK == true)
            {
                _locView.curName.IsEnabled = false;
            }

            InitPolygonAttr();

            dtRgbData = new OnRGBDataReady(OnRGBDataBack);

            // Zones 1 to 5 are always created, each with its own outline colour. A zone's NickName
            // comes from RuleNames when the name box is enabled; otherwise it is the fixed label.
            var lstItmInfo = new List<PolygonInfo>();
            PolygonInfo p;
            p = new PolygonInfo();
            p.StrName = "Zone 1";
            p.NickName = _locView.curName.IsEnabled ? GetNickNames(nickNames, "Zone 1", 0) : "Zone 1";
            Brush MyBrush = new SolidColorBrush(Colors.Red);
            p.ItmColor = MyBrush;
            p.CurrentSetData = false;
            lstItmInfo.Add(p);

            PolygonInfo p1;
            p1 = new PolygonInfo();
            Brush MyBrush1 = new SolidColorBrush(Colors.Orange);
            p1.ItmColor = MyBrush1;
            p1.CurrentSetData = false;
            p1.StrName = "Zone 2";
            p1.NickName = _locView.curName.IsEnabled ? GetNickNames(nickNames, "Zone 2", 1) : "Zone 2";
            lstItmInfo.Add(p1);

            PolygonInfo p2;
            p2 = new PolygonInfo();
            Brush MyBrush2 = new SolidColorBrush(Colors.Green);
            p2.ItmColor = MyBrush2;
            p2.StrName = "Zone 3";
            p2.NickName = _locView.curName.IsEnabled ? GetNickNames(nickNames, "Zone 3", 2) : "Zone 3";
            p2.CurrentSetData = false;
            lstItmInfo.Add(p2);

            PolygonInfo p3;
            p3 = new PolygonInfo();
            Brush MyBrush3 = new SolidColorBrush(Colors.DeepSkyBlue);
            p3.ItmColor = MyBrush3;
            p3.StrName = "Zone 4";
            p3.NickName = _locView.curName.IsEnabled ? GetNickNames(nickNames, "Zone 4", 3) : "Zone 4";
            p3.CurrentSetData = false;
            lstItmInfo.Add(p3);

            PolygonInfo p4;
            p4 = new PolygonInfo();
            Brush MyBrush4 = new SolidColorBrush(Colors.DeepPink);
            p4.ItmColor = MyBrush4;
            p4.StrName = "Zone 5";
            p4.NickName = _locView.curName.IsEnabled ? GetNickNames(nickNames, "Zone 5", 4) : "Zone 5";
            p4.CurrentSetData = false;
            lstItmInfo.Add(p4);

            // Six or more rule names add Zone 6; with five or fewer, index 5 does not exist in
            // RectInfos.
            if (Max_Rect_Count > 5)
            {
                PolygonInfo p5;
                p5 = new PolygonInfo();
                Brush MyBrush5 = new SolidColorBrush(Colors.MediumPurple);
                p5.ItmColor = MyBrush5;
                p5.StrName = "Zone 6";
                p5.NickName = _locView.curName.IsEnabled ? GetNickNames(nickNames, "Zone 6", 5) : "Zone 6";
                p5.CurrentSetData = false;
                lstItmInfo.Add(p5);
            }

            RectInfos = lstItmInfo;

            // CurItemSize is still 0 here, so ChangeItemSize puts all four preview corners at the
            // canvas centre, which is (320, 180) on a 640 by 360 canvas.
            ChangeItemSize();

            ItemSizeShow = Visibility.Collapsed;
            // No zone is highlighted until chkPolyePt loads an armed zone 0.
            CurActIndex = -1;
            _locView.cboSelRegion.SelectedIndex = 0;
            CurSelIndex = 0;

            // Native window handle of the content panel. The live stream is not played into it,
            // since WPF cannot draw the zones over a native window: Timer_Tick hands dtRgbData.
            _showhwnd = _locView.pl_Content.Handle;
            // A tab sub-view starts this timer from OnShowView instead. With the 500 ms interval,
            // Timer_Tick skips the tick at about 500 ms and does its work at about 1000 ms.
            if (!IsTabSubView)
            {
                var timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(500);
                _start = Environment.TickCount;
                timer.Tick += Timer_Tick;

                timer.IsEnabled = true;
            }

            // In this mode the corner controls of zones 1 to 5 start disabled; ShowCurPoly
            // disables zone 0's when it shows that zone.
            if (ifVVTK != null && (bool)ifVVTK == false)
            {
                DisableThumbPoint2();
                DisableThumbPoint3();
                DisableThumbPoint4();
                DisableThumbPoint5();
                DisableThumbPoint6();
            }
        }

        /// <summary>
        /// A null array or a blank entry at index i gives an empty name. An empty NickName makes
        /// ShowCurPoly skip the zone and makes Apply send nothing for it.
        /// </summary>
        private static string GetNickNames(string[] NickNames, string compare, int i)
        {
            string str = string.Empty;
            if (NickNames == null || string.IsNullOrWhiteSpace(NickNames[i]))
            {
                return str;
            }
            if (NickNames.Length > i + 1)
            {
                return str;
            }
            if (NickNames[i].Equals(compare))
            {
                str = NickNames[i];
            }
            else if (NickNames[i].Length > 0)
            {
                str = NickNames[i];
            }
            return str;
        }

        /// <summary>
        /// Copies a Bgr32 frame straight into _drawBitmap's back buffer. The bitmap is created at
        /// the first call's size and is not resized afterwards, so byt must be no longer than Width
        /// × Height × 4 bytes of that first size; 1920 by 1080 gives 8,294,400.
        /// </summary>
        private void TD_UpdateWritableBitmap(byte[] byt, int Width, int Height)
        {
            Dispatcher.CurrentDispatcher.Invoke(() =>
            {
                try
                {
                    if (_drawBitmap == null)
                    {
                        _drawBitmap = new WriteableBitmap(Width, Height, 96, 96, PixelFormats.Bgr32, null);
                    }
                    // The Unlock in finally pairs with this Lock on every path, including the
                    // early return for a null buffer.
                    _drawBitmap.Lock();
                    if (byt == null)
                    {
                        return;
                    }

                    Marshal.Copy(byt, 0, _drawBitmap.BackBuffer, byt.Length);

                    // Marking the whole frame dirty makes WPF re-render it once the bitmap is
                    // unlocked.
                    _drawBitmap.AddDirtyRect(new Int32Rect(0, 0, Width, Height));
                }
                finally
                {
                    _drawBitmap.Unlock();
                }
            });
        }

        /// <summary>
        /// Runs Code at once on the calling thread and discards any exception it throws.
        /// </summary>
        public void UIThreadInvoke(Control control, Action Code)
        {
            try
            {
                Code();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs Code at once on the calling thread; exceptions reach the caller.
        /// </summary>
        public void UIThreadBeginInvoke(Control control, Action Code)
        {
            Code();
        }

        /// <summary>
        /// Handler of _showImgTimer. On the view's dispatcher it takes the next decoded frame from
        /// _showImgPool and writes it into _drawBitmap. It sets a fresh ImageBrush as the canvas
        /// background only when a new bitmap was allocated; otherwise the bitmap already on screen
        /// was rewritten in place.
        /// </summary>
        private void TimShow(object sender, EventArgs e)
        {
            if (bisexit)
            {
                return;
            }

            // Invoke blocks the timer's thread until the UI thread has drawn the frame.
            _locView.Dispatcher.Invoke(() =>
            {
                if (_showImgPool != null)
                {
                    var bitmapInfo = _showImgPool.GetBitmapInfo();
                    if (bitmapInfo != null)
                    {
                        var wb = GetWriteableBitmap(bitmapInfo, out bool bnewimg);
                        if (bnewimg)
                        {
                            var brush = new ImageBrush();
                            brush.ImageSource = wb;
                            _locView.canvasDrawingArea.Background = brush;
                        }
                    }
                }
            });
        }

        public void RGBTOBITMAP(byte[] bits, int width, int height)
        {
        }

        /// <summary>
        /// Writes the image as PNG; FileMode.Create replaces any file already at filePath.
        /// </summary>
        public static void SaveBitmapImageIntoFile(BitmapImage bitmapImage, string filePath)
        {
            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmapImage));
            using (var fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
            {
                encoder.Save(fileStream);
            }
        }

        /// <summary>
        /// Decodes an encoded image that System.Drawing can read. Null or empty input returns null,
        /// and so does undecodable data, whose exception is written to the console.
        /// </summary>
        public static System.Drawing.Bitmap ConvertByteArrayToBitmap(byte[] bytes)
        {
            System.Drawing.Bitmap bmpReturn = null;

            try
            {
                if ((bytes != null) && (bytes.Length > 0))
                {
                    // The MemoryStream is left open, because a System.Drawing.Bitmap built from a
                    // stream needs that stream for as long as the bitmap is used.
                    bmpReturn = new System.Drawing.Bitmap(new MemoryStream(bytes));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            return bmpReturn;
        }

        /// <summary>
        /// Draws one raw 32-bit frame as BackImage on the canvas's dispatcher. rgbImage must hold
        /// at least rawStride × height bytes in Bgr32 order, which is 7680 × 1080 = 8,294,400 bytes
        /// for 1920 by 1080.
        /// </summary>
        private void ShowImage(byte[] rgbImage, int width, int height)
        {
            if (rgbImage == null)
            {
                return;
            }

            if (bisexit)
            {
                return;
            }

            var n1Time1 = DateTime.Now.Ticks;
            var pixelFormat = PixelFormats.Bgra32;
            // Bgra32 and the Bgr32 format used by GetWriteableBitmap both have 32 bits per pixel,
            // so this is width × 4: (1920 × 32 + 7) / 8 = 7680.
            var rawStride = (width * pixelFormat.BitsPerPixel + 7) / 8;
            var bnewimg = false;
            try
            {
                // Invoke is synchronous, so the stream's thread waits until the UI thread has
                // written the pixels and rgbImage is not read after ShowImage returns.
                _locView.canvasDrawingArea.Dispatcher.Invoke(() =>
                {
                    var n1Time2 = DateTime.Now.Ticks;

                    var wb = GetWriteableBitmap(rgbImage, width, height, rawStride, out bnewimg);
                    // A new bitmap appears only for the first frame or after a size change.
                    // Binding it once through BackImage is enough, because later WritePixels calls
                    // update the same bitmap.
                    if (bnewimg)
                    {
                        var n1Time3 = DateTime.Now.Ticks;
                        var brush = new ImageBrush();
                        brush.ImageSource = wb;
                        BackImage = brush;
                    }
                });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Alternative frame path that builds an immutable BitmapSource per frame and sets it
        /// directly as the canvas background.
        /// </summary>
        private void ShowImage2(byte[] rgbImage, int width, int height)
        {
            if (rgbImage == null)
            {
                return;
            }

            if (bisexit)
            {
                return;
            }

            var n1Time1 = DateTime.Now.Ticks;
            var pixelFormat = PixelFormats.Bgra32;
            var rawStride = (width * pixelFormat.BitsPerPixel + 7) / 8;

            var data = new byte[rgbImage.Length];
            // Copying under a lock on the array gives a private snapshot, so the producer may
            // refill its buffer afterwards. The lock only excludes other code that locks the same
            // array.
            lock (rgbImage)
            {
                Array.Copy(rgbImage, data, rgbImage.Length);
            }

            var n1Time2 = DateTime.Now.Ticks;
            var s = BitmapSource.Create(width, height, 96, 96, System.Windows.Media.PixelFormats.Bgr32, null, data, rawStride);
            var b = BitmapSource.Create(width, height, 96, 96, System.Windows.Media.PixelFormats.Bgr32, null, data, rawStride);

            var brush = new ImageBrush();
            brush.ImageSource = s;
            // Only the background assignment is marshalled to the UI thread.
            _locView.Dispatcher.Invoke(() =>
            {
                _locView.canvasDrawingArea.Background = brush;
            });

            var n1Time3 = (DateTime.Now.Ticks - n1Time1) / TimeSpan.TicksPerMillisecond;
        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }

        /// <summary>
        /// Prefixes imgBGR with a 14-byte BMP file header and decodes the result with
        /// System.Drawing, so imgBGR must begin with a 40-byte DIB header followed by the pixels.
        /// </summary>
        public System.Drawing.Bitmap BGR24ToBitmap(byte[] imgBGR)
        {
            var strBGRAFormat = (1920 * PixelFormats.Bgra32.BitsPerPixel + 7) / 8;

            try
            {
                BitmapSource.Create(1920, 1080, 96, 96, System.Windows.Media.PixelFormats.Bgr32, null, imgBGR, strBGRAFormat);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1920, 1080, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            using (var m = new MemoryStream(imgBGR))
            {
                var br = new BinaryReader(m);

                var dibSize = 40;
                var srcSize = m.Length - dibSize;
                // The file size is the whole input plus the file header: for an input of 8,294,440
                // bytes, srcSize is 8,294,400 and fileSize is 8,294,454.
                var fileSize = dibSize + 14 + srcSize;

                var ms = new MemoryStream((int)fileSize);
                var bw = new BinaryWriter(ms);

                // File header: the 'BM' signature, the file size, four reserved zero bytes, and
                // the pixel offset 14 + 40 = 54.
                bw.Write((Byte)'B');
                bw.Write((Byte)'M');
                Int32 bfSize = (int)fileSize;
                bw.Write(bfSize);
                bw.Write((int)0);
                bfSize = 14 + dibSize;
                bw.Write(bfSize);

                m.Position = 0;
                byte[] bytedibdata = new byte[m.Length];
                var lg = m.Read(bytedibdata, 0, (int)m.Length);
                // The whole input, DIB header included, follows the file header.
                bw.Write(bytedibdata, 0, bytedibdata.Length);

                ms.Position = 0;
                // Replaces the 1920 by 1080 bitmap created above. ms stays open because the
                // returned bitmap reads from it.
                bitmap = new System.Drawing.Bitmap(ms);
            }
            return bitmap;
        }

        /// <summary>
        /// Shows a fixed 1920 by 1080 Bgr32 frame as the canvas background. It touches _locView
        /// directly, so it must run on the UI thread. The stride is 7680, so byt needs 8,294,400
        /// bytes; the exception from a shorter buffer is only printed.
        /// </summary>
        void changebyyetoimg(byte[] byt)
        {
            var n1Time1 = DateTime.Now.Ticks;
            var n1Time2 = DateTime.Now.Ticks;
            var n1Time3 = (DateTime.Now.Ticks - n1Time1) / TimeSpan.TicksPerMillisecond;

            var pixelFormat = PixelFormats.Bgra32;
            var rawStride = (1920 * pixelFormat.BitsPerPixel + 7) / 8;
            try
            {
                var bitmapsource = BitmapSource.Create(1920, 1080, 96, 96, System.Windows.Media.PixelFormats.Bgr32, null, byt, rawStride);

                var brush = new ImageBrush();
                brush.ImageSource = bitmapsource;
                _locView.canvasDrawingArea.Background = brush;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }


            var n1Time4 = (DateTime.Now.Ticks - n1Time1) / TimeSpan.TicksPerMillisecond;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Closes the dialog with No through DialogParent; with no parent set, nothing happens.
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.No);
        }

        /// <summary>
        /// Stops frame display: bisexit makes OnRGBDataBack, ShowImage and TimShow return, and the
        /// display timer is stopped. The live stream itself is not stopped here.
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
        /// Pushes a stored zone's corners into that zone's coordinate properties, which redraws its
        /// polygon, and sets its visibility and corner controls. Out-of-range indices and unnamed
        /// zones are skipped. When IsVVTKFirmware returns false the four corners are read without a
        /// count check, so a named zone must then hold at least four points; in the true mode only
        /// a zone with exactly four is drawn.
        /// </summary>
        private void ShowCurPoly(int curIndex)
        {
            if (curIndex >= Max_Rect_Count || curIndex < 0)
            {
                return;
            }

            var curPoly = RectInfos[curIndex];

            if (string.IsNullOrEmpty(curPoly.NickName))
            {
                return;
            }

            // Asked again for each zone; a null result leaves the zone undrawn.
            var ifVVTK = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);
            if (curIndex == 0)
            {
                if (ifVVTK != null && (bool)ifVVTK == false)
                {
                    _locView.curName.IsEnabled = true;
                    this.bThumb1Point1 = curPoly.LstPoints[0].X;
                    this.bThumb1Point2 = curPoly.LstPoints[1].X;
                    this.bThumb1Point3 = curPoly.LstPoints[2].X;
                    this.bThumb1Point4 = curPoly.LstPoints[3].X;

                    this.eThumb1Point1 = curPoly.LstPoints[0].Y;
                    this.eThumb1Point2 = curPoly.LstPoints[1].Y;
                    this.eThumb1Point3 = curPoly.LstPoints[2].Y;
                    this.eThumb1Point4 = curPoly.LstPoints[3].Y;

                    // In this mode an unarmed zone is hidden, but an armed one keeps whatever
                    // visibility it already had; the true branch below sets it both ways.
                    if (curPoly.Armed == false)
                    {
                        CurPolygonVisb1 = Visibility.Collapsed;
                    }

                    // Together with OnViewLoaded disabling thm2 to thm6, this leaves no corner
                    // control enabled in this mode once zone 0 is shown.
                    DisableThumbPoint1();
                }
                else if (ifVVTK != null && (bool)ifVVTK == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint1();

                    if (curPoly.LstPoints != null && curPoly.LstPoints.Count == 4)
                    {
                        this.bThumb1Point1 = curPoly.LstPoints[0].X;
                        this.bThumb1Point2 = curPoly.LstPoints[1].X;
                        this.bThumb1Point3 = curPoly.LstPoints[2].X;
                        this.bThumb1Point4 = curPoly.LstPoints[3].X;

                        this.eThumb1Point1 = curPoly.LstPoints[0].Y;
                        this.eThumb1Point2 = curPoly.LstPoints[1].Y;
                        this.eThumb1Point3 = curPoly.LstPoints[2].Y;
                        this.eThumb1Point4 = curPoly.LstPoints[3].Y;

                        // The zone is visible only when it is armed.
                        CurPolygonVisb1 = (curPoly.Armed == true) ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
            else if (curIndex == 1)
            {
                // Zone index 1 feeds the bPoint/ePoint set, CurPolygonVisb2 and the thm2 controls.
                if (ifVVTK != null && (bool)ifVVTK == false)
                {
                    _locView.curName.IsEnabled = true;
                    this.bPoint = curPoly.LstPoints[0].X;
                    this.ePoint = curPoly.LstPoints[0].Y;
                    this.bPoint2 = curPoly.LstPoints[1].X;
                    this.ePoint2 = curPoly.LstPoints[1].Y;
                    this.bPoint3 = curPoly.LstPoints[2].X;
                    this.ePoint3 = curPoly.LstPoints[2].Y;
                    this.bPoint4 = curPoly.LstPoints[3].X;
                    this.ePoint4 = curPoly.LstPoints[3].Y;

                    if (curPoly.Armed == false)
                    {
                        CurPolygonVisb2 = Visibility.Collapsed;
                    }

                    DisableThumbPoint2();
                }
                else if (ifVVTK != null && (bool)ifVVTK == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint2();

                    if (curPoly.LstPoints != null && curPoly.LstPoints.Count == 4)
                    {
                        if (curPoly.LstPoints != null && curPoly.LstPoints.Count == 4)
                        {
                            this.bPoint = curPoly.LstPoints[0].X;
                            this.ePoint = curPoly.LstPoints[0].Y;
                            this.bPoint2 = curPoly.LstPoints[1].X;
                            this.ePoint2 = curPoly.LstPoints[1].Y;
                            this.bPoint3 = curPoly.LstPoints[2].X;
                            this.ePoint3 = curPoly.LstPoints[2].Y;
                            this.bPoint4 = curPoly.LstPoints[3].X;
                            this.ePoint4 = curPoly.LstPoints[3].Y;
                        }
                        CurPolygonVisb2 = (curPoly.Armed == true) ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
            else if (curIndex == 2)
            {
                // Zone index 2 feeds the bThumb2 set, CurPolygonVisb3 and the thm3 controls.
                if (ifVVTK != null && (bool)ifVVTK == false)
                {
                    _locView.curName.IsEnabled = true;
                    this.bThumb2Point1 = curPoly.LstPoints[0].X;
                    this.eThumb2Point1 = curPoly.LstPoints[0].Y;
                    this.bThumb2Point2 = curPoly.LstPoints[1].X;
                    this.eThumb2Point2 = curPoly.LstPoints[1].Y;
                    this.bThumb2Point3 = curPoly.LstPoints[2].X;
                    this.eThumb2Point3 = curPoly.LstPoints[2].Y;
                    this.bThumb2Point4 = curPoly.LstPoints[3].X;
                    this.eThumb2Point4 = curPoly.LstPoints[3].Y;
                    if (curPoly.Armed == false)
                    {
                        CurPolygonVisb3 = Visibility.Collapsed;
                    }

                    DisableThumbPoint3();
                }
                else if (ifVVTK != null && (bool)ifVVTK == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint3();
                    if (curPoly.LstPoints != null && curPoly.LstPoints.Count == 4)
                    {
                        this.bThumb2Point1 = curPoly.LstPoints[0].X;
                        this.eThumb2Point1 = curPoly.LstPoints[0].Y;
                        this.bThumb2Point2 = curPoly.LstPoints[1].X;
                        this.eThumb2Point2 = curPoly.LstPoints[1].Y;
                        this.bThumb2Point3 = curPoly.LstPoints[2].X;
                        this.eThumb2Point3 = curPoly.LstPoints[2].Y;
                        this.bThumb2Point4 = curPoly.LstPoints[3].X;
                        this.eThumb2Point4 = curPoly.LstPoints[3].Y;
                    }
                    CurPolygonVisb3 = (curPoly.Armed == true) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            else if (curIndex == 3)
            {
                // Zone index 3 feeds the bThumb3 set, CurPolygonVisb4 and the thm4 controls.
                if (ifVVTK != null && (bool)ifVVTK == false)
                {
                    _locView.curName.IsEnabled = true;
                    this.bThumb3Point1 = curPoly.LstPoints[0].X;
                    this.eThumb3Point1 = curPoly.LstPoints[0].Y;
                    this.bThumb3Point2 = curPoly.LstPoints[1].X;
                    this.eThumb3Point2 = curPoly.LstPoints[1].Y;
                    this.bThumb3Point3 = curPoly.LstPoints[2].X;
                    this.eThumb3Point3 = curPoly.LstPoints[2].Y;
                    this.bThumb3Point4 = curPoly.LstPoints[3].X;
                    this.eThumb3Point4 = curPoly.LstPoints[3].Y;
                    if (curPoly.Armed == false)
                    {
                        CurPolygonVisb4 = Visibility.Collapsed;
                    }
                    DisableThumbPoint4();
                }
                else if (ifVVTK != null && (bool)ifVVTK == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint4();
                    if (curPoly.LstPoints != null && curPoly.LstPoints.Count == 4)
                    {
                        this.bThumb3Point1 = curPoly.LstPoints[0].X;
                        this.eThumb3Point1 = curPoly.LstPoints[0].Y;
                        this.bThumb3Point2 = curPoly.LstPoints[1].X;
                        this.eThumb3Point2 = curPoly.LstPoints[1].Y;
                        this.bThumb3Point3 = curPoly.LstPoints[2].X;
                        this.eThumb3Point3 = curPoly.LstPoints[2].Y;
                        this.bThumb3Point4 = curPoly.LstPoints[3].X;
                        this.eThumb3Point4 = curPoly.LstPoints[3].Y;
                    }
                    CurPolygonVisb4 = (curPoly.Armed == true) ? Visibility.Visible : Visibility.Collapsed;
                }

            }
            else if (curIndex == 4)
            {
                // Zone index 4 feeds the bThumb4 set, CurPolygonVisb5 and the thm5 controls.
                if (ifVVTK != null && (bool)ifVVTK == false)
                {
                    _locView.curName.IsEnabled = true;
                    this.bThumb4Point1 = curPoly.LstPoints[0].X;
                    this.eThumb4Point1 = curPoly.LstPoints[0].Y;
                    this.bThumb4Point2 = curPoly.LstPoints[1].X;
                    this.eThumb4Point2 = curPoly.LstPoints[1].Y;
                    this.bThumb4Point3 = curPoly.LstPoints[2].X;
                    this.eThumb4Point3 = curPoly.LstPoints[2].Y;
                    this.bThumb4Point4 = curPoly.LstPoints[3].X;
                    this.eThumb4Point4 = curPoly.LstPoints[3].Y;
                    if (curPoly.Armed == false)
                    {
                        CurPolygonVisb5 = Visibility.Collapsed;
                    }

                    DisableThumbPoint5();
                }
                else if (ifVVTK != null && (bool)ifVVTK == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint5();
                    if (curPoly.LstPoints != null && curPoly.LstPoints.Count == 4)
                    {
                        this.bThumb4Point1 = curPoly.LstPoints[0].X;
                        this.eThumb4Point1 = curPoly.LstPoints[0].Y;
                        this.bThumb4Point2 = curPoly.LstPoints[1].X;
                        this.eThumb4Point2 = curPoly.LstPoints[1].Y;
                        this.bThumb4Point3 = curPoly.LstPoints[2].X;
                        this.eThumb4Point3 = curPoly.LstPoints[2].Y;
                        this.bThumb4Point4 = curPoly.LstPoints[3].X;
                        this.eThumb4Point4 = curPoly.LstPoints[3].Y;
                    }
                    CurPolygonVisb5 = (curPoly.Armed == true) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
            else if (curIndex == 5)
            {
                // Zone index 5 feeds the bThumb5 set, CurPolygonVisb6 and the thm6 controls.
                if (ifVVTK != null && (bool)ifVVTK == false)
                {
                    _locView.curName.IsEnabled = true;
                    this.bThumb5Point1 = curPoly.LstPoints[0].X;
                    this.eThumb5Point1 = curPoly.LstPoints[0].Y;
                    this.bThumb5Point2 = curPoly.LstPoints[1].X;
                    this.eThumb5Point2 = curPoly.LstPoints[1].Y;
                    this.bThumb5Point3 = curPoly.LstPoints[2].X;
                    this.eThumb5Point3 = curPoly.LstPoints[2].Y;
                    this.bThumb5Point4 = curPoly.LstPoints[3].X;
                    this.eThumb5Point4 = curPoly.LstPoints[3].Y;
                    if (curPoly.Armed == false)
                    {
                        CurPolygonVisb6 = Visibility.Collapsed;
                    }

                    DisableThumbPoint6();
                }
                else if (ifVVTK != null && (bool)ifVVTK == true)
                {
                    _locView.curName.IsEnabled = false;
                    EnableThumbPoint6();
                    if (curPoly.LstPoints != null && curPoly.LstPoints.Count == 4)
                    {
                        this.bThumb5Point1 = curPoly.LstPoints[0].X;
                        this.eThumb5Point1 = curPoly.LstPoints[0].Y;
                        this.bThumb5Point2 = curPoly.LstPoints[1].X;
                        this.eThumb5Point2 = curPoly.LstPoints[1].Y;
                        this.bThumb5Point3 = curPoly.LstPoints[2].X;
                        this.eThumb5Point3 = curPoly.LstPoints[2].Y;
                        this.bThumb5Point4 = curPoly.LstPoints[3].X;
                        this.eThumb5Point4 = curPoly.LstPoints[3].Y;
                    }
                    CurPolygonVisb6 = (curPoly.Armed == true) ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The thm1 controls belong to zone index 0; throughout, thmN serves zone index N - 1.
        /// </summary>
        private void DisableThumbPoint1()
        {
            _locView.thm1First.IsEnabled = false;
            _locView.thm1Snd.IsEnabled = false;
            _locView.thm1Thrd.IsEnabled = false;
            _locView.thm1Forth.IsEnabled = false;
        }

        /// <summary>
        /// Enable counterpart that ShowCurPoly uses when IsVVTKFirmware returns true.
        /// </summary>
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

        #endregion

        #region Commands

        /// <summary>
        /// Same as Cancel: reports No to DialogParent.
        /// </summary>
        public void CloseAction()
        {
            SetDialogResult(DialogResult.No);
        }

        /// <summary>
        /// Saves the editor into the selected zone, then sends every named four-point zone to the
        /// device with its coordinates converted to percentages, logging one detail per zone under
        /// a single start entry. A result badge then shows for 2000 ms. If an exception ends the
        /// loop, a failure entry is logged instead, and zones not yet reached are not sent.
        /// </summary>
        public void Apply()
        {
            if (CurrentDevice == null)
            {
                return;
            }

            // Without this step the latest edits to the selected zone would exist only in the
            // coordinate properties and would not be sent.
            SaveCurPolygonAttr(CurSelIndex);

            var w = _locView.canvasDrawingArea.Width;
            var h = _locView.canvasDrawingArea.Height;

            // A null result means no device call is made for any zone; each applyMotionRuleLog
            // then stays -1 and is logged as a failure.
            var ifVVTK = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);

            try
            {
                var ruleIndex = 0;
                var existrulesIndex = 0;
                var applyLog = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                        LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogMotionDetectStratRes"));

                foreach (var poly in RectInfos)
                {
                    ruleIndex++;

                    // A zone without a name, or without four corner points, is not sent and does
                    // not advance existrulesIndex.
                    if (string.IsNullOrEmpty(poly.NickName) || poly.LstPoints == null || poly.LstPoints.Count < 4)
                        continue;

                    var motionRegion = new DeviceCLR.MotionRegion();
                    motionRegion._Armed = poly.Armed;
                    motionRegion._ItemSize = poly.ItemSize;
                    motionRegion._Polygon = new DeviceCLR.Point[4];
                    // Only zones with at least four points reach this loop.
                    for (var i = 0; i < 4; i++)
                    {
                        motionRegion._Polygon[i] = new DeviceCLR.Point();
                        // Canvas units become percentages of the canvas: X 320 on a 640-wide
                        // canvas gives 50, and Y 90 on a 360-high canvas gives 25. chkPolyePt
                        // applies the inverse when loading.
                        motionRegion._Polygon[i]._x = (float)(poly.LstPoints[i].X * 100 / w);
                        motionRegion._Polygon[i]._y = (float)(poly.LstPoints[i].Y * 100 / h);
                    }
                    motionRegion._RuleName = poly.NickName;
                    // Every zone gets the same SensData.
                    motionRegion._Sensitivity = SensData;

                    var applyMotionRuleLog = -1;
                    // In this mode every named zone modifies an existing rule of the view's kind;
                    // none is created.
                    if (ifVVTK != null && (bool)ifVVTK == true)
                    {
                        if (ViewType == MotionRegionType.Video)
                        {
                            CurrentDevice.ModifyMotionRule(Token, motionRegion, out applyMotionRuleLog);
                        }
                        else
                        {
                            CurrentDevice.ModifyCellMotionRule(motionRegion, ref applyMotionRuleLog);
                        }
                    }
                    else if (ifVVTK != null && (bool)ifVVTK == false)
                    {
                        // RuleNames is indexed by the count of zones sent so far, not by the
                        // zone's own index. An index past the array's end throws into the catch
                        // below. An empty name at that position creates a new rule; a non-empty
                        // one modifies the existing rule.
                        if (!string.IsNullOrEmpty(RuleNames[existrulesIndex]))
                        {
                            if (ViewType == MotionRegionType.Video)
                            {
                                CurrentDevice.ModifyMotionRule(Token, motionRegion, out applyMotionRuleLog);
                            }
                            else
                            {
                                CurrentDevice.ModifyCellMotionRule(motionRegion, ref applyMotionRuleLog);
                            }
                        }
                        else
                        {
                            CurrentDevice.CreateMotionRule(Token, motionRegion, out applyMotionRuleLog);
                        }
                    }

                    existrulesIndex++;

                    #region Apply Detect Zone Log

                    // A return of 0 from the device call counts as success; any other value,
                    // including the initial -1, counts as failure.
                    if (applyMotionRuleLog == 0)
                    {
                        var logDetails = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_SUCCESS,
                            LogInterface.GetDynamicResByKey("LogMotionConfigSuccRes"));
                        var listDetails = new List<LogDetail>();
                        listDetails.Add(logDetails);
                        LogInterface.GetInstance().AddLogDetails(applyLog, listDetails);
                    }
                    else
                    {
                        LogDetail logDetails =
                            new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_FAIL,
                            LogInterface.GetDynamicResByKey("LogMotionConfigFailRes"));
                        var listDetails = new List<LogDetail>();
                        listDetails.Add(logDetails);
                        LogInterface.GetInstance().AddLogDetails(applyLog, listDetails);
                    }

                    #endregion

                }

                // Shows the result badge; timer_ShowRsult hides it after 2000 ms.
                _locView.showResult.Visibility = Visibility.Visible;
                var timer = new DispatcherTimer();
                timer.Interval = TimeSpan.FromMilliseconds(2000);
                timer.Tick += timer_ShowRsult;
                timer.IsEnabled = true;
            }
            catch (Exception ex)
            {
                // Logged as a separate failure entry; details already added under applyLog stay.
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save,
                        LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogMotionDetectStratFailRes"));
            }
        }

        /// <summary>
        /// Hides the badge and disables the timer that raised it, so the timer fires once.
        /// </summary>
        private void timer_ShowRsult(object sender, EventArgs e)
        {
            _locView.showResult.Visibility = Visibility.Collapsed;
            var timer = (DispatcherTimer)sender;
            timer.IsEnabled = false;
        }

        /// <summary>
        /// A tab sub-view keeps its stream running. Otherwise frames are ignored from now on and
        /// live stream 0 is stopped.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (IsTabSubView)
            {
                return;
            }

            bisexit = true;
            if (_currentDevice != null)
            {
                _currentDevice.StopPlayLiveVm(0);
                _bIsShow = true;
            }
        }

        /// <summary>
        /// Shows the item-size preview while the pointer is over the slider; MouseLeave hides it
        /// again.
        /// </summary>
        public void SizeSld_MouseEnter(object sender, MouseEventArgs e)
        {
            ItemSizeShow = Visibility.Visible;
        }

        public void SizeSld_MouseLeave(object sender, MouseEventArgs e)
        {
            ItemSizeShow = Visibility.Collapsed;
        }

        public void SizeSld_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Empty override; the callback is not called.
        /// </summary>
        public override void CanClose(Action<bool> callback)
        {

        }

        /// <summary>
        /// Does not call the base TryClose; it only sets bisexit so that frame callbacks stop
        /// drawing.
        /// </summary>
        public override void TryClose(bool? dialogResult = null)
        {
            bisexit = true;
        }

        /// <summary>
        /// Armed check box handler for the selected zone. Checking shows the zone's polygon and
        /// makes it the highlighted zone. Unchecking hides it and, if it was highlighted, clears
        /// CurActIndex and restores its normal look. ChangePolygonAttr then highlights CurActIndex
        /// and does nothing for -1.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            var ckHDetect = sender as CheckBox;

            if (ckHDetect == null)
                return;

            // IsChecked is a nullable bool; only false counts as unchecked, so an indeterminate
            // box counts as checked.
            var isDetect = ckHDetect.IsChecked != false;
            if (CurSelIndex == 0)
            {
                CurPolygonVisb1 = isDetect == true ? Visibility.Visible : Visibility.Collapsed;

                if (isDetect == false)
                {
                    if (CurActIndex == CurSelIndex)
                    {
                        CurActIndex = -1;
                        StrokeThickness1 = 1;
                        BrushFill1 = Brushes.Transparent;
                        PolygonOpacity1 = 1;
                    }
                }
                else
                {
                    CurActIndex = 0;
                }
            }
            else if (CurSelIndex == 1)
            {
                if (isDetect == false)
                {
                    if (CurActIndex == 1)
                    {
                        CurActIndex = -1;
                        StrokeThickness2 = 1;
                        BrushFill2 = Brushes.Transparent;
                        PolygonOpacity2 = 1;
                    }
                }
                else
                {
                    CurActIndex = 1;
                }

                CurPolygonVisb2 = isDetect == true ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 2)
            {
                if (isDetect == false)
                {
                    if (CurActIndex == 2)
                    {
                        CurActIndex = -1;
                        StrokeThickness3 = 1;
                        BrushFill3 = Brushes.Transparent;
                        PolygonOpacity3 = 1;
                    }
                }
                else
                {
                    CurActIndex = CurSelIndex;
                }

                CurPolygonVisb3 = isDetect == true ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 3)
            {
                if (isDetect == false)
                {
                    if (CurActIndex == 3)
                    {
                        CurActIndex = -1;
                        StrokeThickness4 = 1;
                        BrushFill4 = Brushes.Transparent;
                        PolygonOpacity4 = 1;
                    }
                }
                else
                {
                    CurActIndex = CurSelIndex;
                }

                CurPolygonVisb4 = isDetect == true ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 4)
            {
                if (isDetect == false)
                {
                    if (CurActIndex == 4)
                    {
                        CurActIndex = -1;
                        StrokeThickness5 = 1;
                        BrushFill5 = Brushes.Transparent;
                        PolygonOpacity5 = 1;
                    }
                }
                else
                {
                    CurActIndex = CurSelIndex;
                }

                CurPolygonVisb5 = isDetect == true ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 5)
            {
                if (isDetect == false)
                {
                    if (CurActIndex == 5)
                    {
                        CurActIndex = -1;
                        StrokeThickness6 = 1;
                        BrushFill6 = Brushes.Transparent;
                        PolygonOpacity6 = 1;
                    }
                }
                else
                {
                    CurActIndex = CurSelIndex;
                }

                CurPolygonVisb6 = isDetect == true ? Visibility.Visible : Visibility.Collapsed;
            }

            ChangePolygonAttr(CurActIndex);
        }

        /// <summary>
        /// Highlights one zone with outline 3, white fill and opacity 0.2. Indices outside 0 to 5,
        /// including -1, change nothing.
        /// </summary>
        private void ChangePolygonAttr(int ncurInd)
        {
            if (ncurInd == 0)
            {
                StrokeThickness1 = 3;
                BrushFill1 = Brushes.White;
                PolygonOpacity1 = 0.2;
            }
            else if (ncurInd == 1)
            {
                StrokeThickness2 = 3;
                BrushFill2 = Brushes.White;
                PolygonOpacity2 = 0.2;
            }
            else if (ncurInd == 2)
            {
                StrokeThickness3 = 3;
                BrushFill3 = Brushes.White;
                PolygonOpacity3 = 0.2;
            }
            else if (ncurInd == 3)
            {
                StrokeThickness4 = 3;
                BrushFill4 = Brushes.White;
                PolygonOpacity4 = 0.2;
            }
            else if (ncurInd == 4)
            {
                StrokeThickness5 = 3;
                BrushFill5 = Brushes.White;
                PolygonOpacity5 = 0.2;
            }
            else if (ncurInd == 5)
            {
                StrokeThickness6 = 3;
                BrushFill6 = Brushes.White;
                PolygonOpacity6 = 0.2;
            }
        }

        /// <summary>
        /// Reverts a zone to outline 1, transparent fill and opacity 1. SelectionChanged calls it
        /// for the previous CurActIndex before highlighting the newly selected zone.
        /// </summary>
        private void UnChangePolygonAttr(int ncurInd)
        {
            if (ncurInd == 0)
            {
                StrokeThickness1 = 1;
                BrushFill1 = Brushes.Transparent;
                PolygonOpacity1 = 1;
            }
            else if (ncurInd == 1)
            {
                StrokeThickness2 = 1;
                BrushFill2 = Brushes.Transparent;
                PolygonOpacity2 = 1;
            }
            else if (ncurInd == 2)
            {
                StrokeThickness3 = 1;
                BrushFill3 = Brushes.Transparent;
                PolygonOpacity3 = 1;
            }
            else if (ncurInd == 3)
            {
                StrokeThickness4 = 1;
                BrushFill4 = Brushes.Transparent;
                PolygonOpacity4 = 1;
            }
            else if (ncurInd == 4)
            {
                StrokeThickness5 = 1;
                BrushFill5 = Brushes.Transparent;
                PolygonOpacity5 = 1;
            }
            else if (ncurInd == 5)
            {
                StrokeThickness6 = 1;
                BrushFill6 = Brushes.Transparent;
                PolygonOpacity6 = 1;
            }
        }

        /// <summary>
        /// Copies the editor's item size, name, armed flag and the zone's four current corners into
        /// RectInfos. Every caller in this class passes CurSelIndex, so ncurInd and CurSelIndex
        /// name the same entry. Corners are stored as raw coordinate values, without the display
        /// offsets the Change*RolyPoint methods add. Sensitivity is not stored per zone.
        /// </summary>
        private void SaveCurPolygonAttr(int ncurInd)
        {
            if (ncurInd >= Max_Rect_Count || ncurInd < 0)
            {
                return;
            }

            RectInfos[ncurInd].ItemSize = this.CurItemSize;
            RectInfos[CurSelIndex].NickName = this.Nickname;
            RectInfos[ncurInd].Armed = this.DetectFlag;
            // The existing LstPoints collection is cleared and refilled rather than replaced, so
            // any other reference to it sees the new corners.
            if (RectInfos[CurSelIndex].LstPoints != null)
            {
                RectInfos[CurSelIndex].LstPoints.Clear();
            }
            else
            {
                RectInfos[CurSelIndex].LstPoints = new PointCollection();
            }

            // Corners are added in the order 1 to 4, which the drag handlers give as top-left,
            // top-right, bottom-right, bottom-left.
            if (ncurInd == 0)
            {
                Point pp1;
                pp1 = new Point();
                pp1.X = bThumb1Point1;
                pp1.Y = eThumb1Point1;
                RectInfos[CurSelIndex].LstPoints.Add(pp1);

                Point pp2;
                pp2 = new Point();
                pp2.X = bThumb1Point2;
                pp2.Y = eThumb1Point2;
                RectInfos[CurSelIndex].LstPoints.Add(pp2);

                Point pp3;
                pp3 = new Point();
                pp3.X = bThumb1Point3;
                pp3.Y = eThumb1Point3;
                RectInfos[CurSelIndex].LstPoints.Add(pp3);

                Point pp4;
                pp4 = new Point();
                pp4.X = bThumb1Point4;
                pp4.Y = eThumb1Point4;
                RectInfos[CurSelIndex].LstPoints.Add(pp4);
            }
            else if (ncurInd == 1)
            {
                Point pp1;
                pp1 = new Point();
                pp1.X = bPoint;
                pp1.Y = ePoint;
                RectInfos[CurSelIndex].LstPoints.Add(pp1);

                Point pp2;
                pp2 = new Point();
                pp2.X = bPoint2;
                pp2.Y = ePoint2;
                RectInfos[CurSelIndex].LstPoints.Add(pp2);

                Point pp3;
                pp3 = new Point();
                pp3.X = bPoint3;
                pp3.Y = ePoint3;
                RectInfos[CurSelIndex].LstPoints.Add(pp3);

                Point pp4;
                pp4 = new Point();
                pp4.X = bPoint4;
                pp4.Y = ePoint4;
                RectInfos[CurSelIndex].LstPoints.Add(pp4);
            }
            else if (ncurInd == 2)
            {
                Point pp1;
                pp1 = new Point();
                pp1.X = bThumb2Point1;
                pp1.Y = eThumb2Point1;
                RectInfos[CurSelIndex].LstPoints.Add(pp1);

                Point pp2;
                pp2 = new Point();
                pp2.X = bThumb2Point2;
                pp2.Y = eThumb2Point2;
                RectInfos[CurSelIndex].LstPoints.Add(pp2);

                Point pp3;
                pp3 = new Point();
                pp3.X = bThumb2Point3;
                pp3.Y = eThumb2Point3;
                RectInfos[CurSelIndex].LstPoints.Add(pp3);

                Point pp4;
                pp4 = new Point();
                pp4.X = bThumb2Point4;
                pp4.Y = eThumb2Point4;
                RectInfos[CurSelIndex].LstPoints.Add(pp4);
            }
            else if (ncurInd == 3)
            {
                Point pp1;
                pp1 = new Point();
                pp1.X = bThumb3Point1;
                pp1.Y = eThumb3Point1;
                RectInfos[CurSelIndex].LstPoints.Add(pp1);

                Point pp2;
                pp2 = new Point();
                pp2.X = bThumb3Point2;
                pp2.Y = eThumb3Point2;
                RectInfos[CurSelIndex].LstPoints.Add(pp2);

                Point pp3;
                pp3 = new Point();
                pp3.X = bThumb3Point3;
                pp3.Y = eThumb3Point3;
                RectInfos[CurSelIndex].LstPoints.Add(pp3);

                Point pp4;
                pp4 = new Point();
                pp4.X = bThumb3Point4;
                pp4.Y = eThumb3Point4;
                RectInfos[CurSelIndex].LstPoints.Add(pp4);
            }
            else if (ncurInd == 4)
            {
                Point pp1;
                pp1 = new Point();
                pp1.X = bThumb4Point1;
                pp1.Y = eThumb4Point1;
                RectInfos[CurSelIndex].LstPoints.Add(pp1);

                Point pp2;
                pp2 = new Point();
                pp2.X = bThumb4Point2;
                pp2.Y = eThumb4Point2;
                RectInfos[CurSelIndex].LstPoints.Add(pp2);

                Point pp3;
                pp3 = new Point();
                pp3.X = bThumb4Point3;
                pp3.Y = eThumb4Point3;
                RectInfos[CurSelIndex].LstPoints.Add(pp3);

                Point pp4;
                pp4 = new Point();
                pp4.X = bThumb4Point4;
                pp4.Y = eThumb4Point4;
                RectInfos[CurSelIndex].LstPoints.Add(pp4);
            }
            else if (ncurInd == 5)
            {
                Point pp1;
                pp1 = new Point();
                pp1.X = bThumb5Point1;
                pp1.Y = eThumb5Point1;
                RectInfos[CurSelIndex].LstPoints.Add(pp1);

                Point pp2;
                pp2 = new Point();
                pp2.X = bThumb5Point2;
                pp2.Y = eThumb5Point2;
                RectInfos[CurSelIndex].LstPoints.Add(pp2);

                Point pp3;
                pp3 = new Point();
                pp3.X = bThumb5Point3;
                pp3.Y = eThumb5Point3;
                RectInfos[CurSelIndex].LstPoints.Add(pp3);

                Point pp4;
                pp4 = new Point();
                pp4.X = bThumb5Point4;
                pp4.Y = eThumb5Point4;
                RectInfos[CurSelIndex].LstPoints.Add(pp4);
            }
        }

        /// <summary>
        /// Zone selector handler. It saves the zone being left, loads the chosen zone's size, name,
        /// armed flag and corners into the editor, and moves the highlight to that zone if it is
        /// armed.
        /// </summary>
        public void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var combSelRegion = sender as ComboBox;

            if (combSelRegion == null)
                return;

            // The guard makes sure the -1 set in OnViewLoaded, or an index beyond the zone limit,
            // writes nothing.
            if (Max_Rect_Count > CurSelIndex && CurSelIndex >= 0)
            {
                SaveCurPolygonAttr(CurSelIndex);
            }

            CurSelIndex = combSelRegion.SelectedIndex;
            // CurSelIndex already holds the new index when this returns, so later saves for it are
            // skipped by SaveCurPolygonAttr's own range check.
            if (CurSelIndex >= Max_Rect_Count)
            {
                return;
            }

            var curpp = RectInfos[CurSelIndex];
            // Through the setter this also rebuilds the item-size preview.
            CurItemSize = curpp.ItemSize;
            Nickname = curpp.NickName;
            DetectFlag = curpp.Armed;
            // A named zone locks the name box and shows a grey border. An unnamed one unlocks the
            // box, shows a red border and disables saving.
            if (!string.IsNullOrEmpty(Nickname))
            {
                AllowSave = true;
                _locView.curName.IsEnabled = false;
                this.BorderNickname = "#808080";
            }
            else
            {
                AllowSave = false;
                _locView.curName.IsEnabled = true;
                this.BorderNickname = "Red";
            }
            // Corners load only from a stored list of exactly four points; otherwise the
            // properties keep the values they already had.
            if (CurSelIndex == 0)
            {
                if (curpp.LstPoints != null && curpp.LstPoints.Count == 4)
                {
                    this.bThumb1Point1 = curpp.LstPoints[0].X;
                    this.eThumb1Point1 = curpp.LstPoints[0].Y;
                    this.bThumb1Point2 = curpp.LstPoints[1].X;
                    this.eThumb1Point2 = curpp.LstPoints[1].Y;
                    this.bThumb1Point3 = curpp.LstPoints[2].X;
                    this.eThumb1Point3 = curpp.LstPoints[2].Y;
                    this.bThumb1Point4 = curpp.LstPoints[3].X;
                    this.eThumb1Point4 = curpp.LstPoints[3].Y;
                }
            }
            else if (CurSelIndex == 1)
            {
                if (curpp.LstPoints != null && curpp.LstPoints.Count == 4)
                {
                    this.bPoint = curpp.LstPoints[0].X;
                    this.ePoint = curpp.LstPoints[0].Y;
                    this.bPoint2 = curpp.LstPoints[1].X;
                    this.ePoint2 = curpp.LstPoints[1].Y;

                    this.bPoint3 = curpp.LstPoints[2].X;
                    this.ePoint3 = curpp.LstPoints[2].Y;

                    this.bPoint4 = curpp.LstPoints[3].X;
                    this.ePoint4 = curpp.LstPoints[3].Y;
                }
                // Zones 1 to 5 take their visibility from the armed flag here; zone 0's visibility
                // is left as it was.
                CurPolygonVisb2 = (DetectFlag == true) ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 2)
            {
                if (curpp.LstPoints != null && curpp.LstPoints.Count == 4)
                {
                    this.bThumb2Point1 = curpp.LstPoints[0].X;
                    this.eThumb2Point1 = curpp.LstPoints[0].Y;
                    this.bThumb2Point2 = curpp.LstPoints[1].X;
                    this.eThumb2Point2 = curpp.LstPoints[1].Y;
                    this.bThumb2Point3 = curpp.LstPoints[2].X;
                    this.eThumb2Point3 = curpp.LstPoints[2].Y;
                    this.bThumb2Point4 = curpp.LstPoints[3].X;
                    this.eThumb2Point4 = curpp.LstPoints[3].Y;
                }
                CurPolygonVisb3 = (DetectFlag == true) ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 3)
            {
                if (curpp.LstPoints != null && curpp.LstPoints.Count == 4)
                {
                    this.bThumb3Point1 = curpp.LstPoints[0].X;
                    this.eThumb3Point1 = curpp.LstPoints[0].Y;
                    this.bThumb3Point2 = curpp.LstPoints[1].X;
                    this.eThumb3Point2 = curpp.LstPoints[1].Y;
                    this.bThumb3Point3 = curpp.LstPoints[2].X;
                    this.eThumb3Point3 = curpp.LstPoints[2].Y;
                    this.bThumb3Point4 = curpp.LstPoints[3].X;
                    this.eThumb3Point4 = curpp.LstPoints[3].Y;
                }
                CurPolygonVisb4 = (DetectFlag == true) ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 4)
            {
                if (curpp.LstPoints != null && curpp.LstPoints.Count == 4)
                {
                    this.bThumb4Point1 = curpp.LstPoints[0].X;
                    this.eThumb4Point1 = curpp.LstPoints[0].Y;
                    this.bThumb4Point2 = curpp.LstPoints[1].X;
                    this.eThumb4Point2 = curpp.LstPoints[1].Y;
                    this.bThumb4Point3 = curpp.LstPoints[2].X;
                    this.eThumb4Point3 = curpp.LstPoints[2].Y;
                    this.bThumb4Point4 = curpp.LstPoints[3].X;
                    this.eThumb4Point4 = curpp.LstPoints[3].Y;
                }
                CurPolygonVisb5 = (DetectFlag == true) ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 5)
            {
                if (curpp.LstPoints != null && curpp.LstPoints.Count == 4)
                {
                    this.bThumb5Point1 = curpp.LstPoints[0].X;
                    this.eThumb5Point1 = curpp.LstPoints[0].Y;
                    this.bThumb5Point2 = curpp.LstPoints[1].X;
                    this.eThumb5Point2 = curpp.LstPoints[1].Y;
                    this.bThumb5Point3 = curpp.LstPoints[2].X;
                    this.eThumb5Point3 = curpp.LstPoints[2].Y;
                    this.bThumb5Point4 = curpp.LstPoints[3].X;
                    this.eThumb5Point4 = curpp.LstPoints[3].Y;
                }
                CurPolygonVisb6 = (DetectFlag == true) ? Visibility.Visible : Visibility.Collapsed;
            }

            // The previous highlight is always removed first, so at most one polygon is
            // highlighted after the switch.
            UnChangePolygonAttr(CurActIndex);
            if (DetectFlag)
            {
                CurActIndex = CurSelIndex;
                ChangePolygonAttr(CurActIndex);
            }
            else
            {
                CurActIndex = -1;
            }
        }

        public void DrawingArea_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var x1 = e.GetPosition(_locView.canvasDrawingArea).X;
            var y1 = e.GetPosition(_locView.canvasDrawingArea).Y;
            int rectcout = Max_Rect_Count;
        }

        /// <summary>
        /// Name box handler. It copies a non-blank Nickname into the selected zone and sets
        /// AllowSave and the border colour from the box's own text. sender must be a TextBox, or
        /// the cast throws.
        /// </summary>
        public void CurNameTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(Nickname))
            {
                RectInfos[CurSelIndex].NickName = Nickname;
            }
            if (!string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                AllowSave = true;
                this.BorderNickname = "#808080";
            }
            else
            {
                AllowSave = false;
                this.BorderNickname = "Red";
            }
        }

        public void DrawingArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Records the press point for DrawingArea_MouseMove. When IsVVTKFirmware returns false, it
        /// also notes which quadrant of the selected zone was pressed, measured from the midpoint
        /// of vertex 3 (bottom-left) and vertex 1 (top-right) of that zone's polygon. In the other
        /// modes pointLocal keeps its previous value.
        /// </summary>
        public void DrawingArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            StartPoint = e.GetPosition(_locView.canvasDrawingArea);

            var ifVVTK = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);
            if (ifVVTK != null && (bool)ifVVTK == false)
            {
                Point pointCenter;
                pointCenter = new Point();
                Point pointLeft, pointRight;
                pointLeft = new Point();
                pointRight = new Point();

                switch (CurSelIndex)
                {
                    case 0:
                        if (FirPoints != null)
                        {
                            pointLeft = FirPoints[3];
                            pointRight = FirPoints[1];
                        }
                        break;
                    case 1:
                        if (Points != null)
                        {
                            pointLeft = Points[3];
                            pointRight = Points[1];
                        }
                        break;
                    case 2:
                        if (ThrdPoints != null)
                        {
                            pointLeft = ThrdPoints[3];
                            pointRight = ThrdPoints[1];
                        }
                        break;
                    case 3:
                        if (ForthPoints != null)
                        {
                            pointLeft = ForthPoints[3];
                            pointRight = ForthPoints[1];
                        }
                        break;
                    case 4:
                        if (FifthPoints != null)
                        {
                            pointLeft = FifthPoints[3];
                            pointRight = FifthPoints[1];
                        }
                        break;
                    case 5:
                        if (SixPoints != null)
                        {
                            pointLeft = SixPoints[3];
                            pointRight = SixPoints[1];
                        }
                        break;
                    default:
                        break;
                }
                // Vertex 3 at (105, 205) and vertex 1 at (305, 53) give a centre of (205, 129), so
                // a press at (300, 200) is _RightBottom. A press whose X or Y equals the centre's
                // matches no branch and leaves pointLocal empty. If the zone's collection is null,
                // both points stay (0, 0), so any press inside the canvas counts as _RightBottom.
                pointCenter.X = ((pointRight.X - pointLeft.X) / 2) + pointLeft.X;
                pointCenter.Y = ((pointLeft.Y - pointRight.Y) / 2) + pointRight.Y;

                pointLocal = string.Empty;
                if (StartPoint.X > pointCenter.X && StartPoint.Y > pointCenter.Y)
                {
                    pointLocal = "_RightBottom";
                }
                else if (StartPoint.X < pointCenter.X && StartPoint.Y > pointCenter.Y)
                {
                    pointLocal = "_LeftBottom";
                }
                else if (StartPoint.X < pointCenter.X && StartPoint.Y < pointCenter.Y)
                {
                    pointLocal = "_LeftTop";
                }
                else if (StartPoint.X > pointCenter.X && StartPoint.Y < pointCenter.Y)
                {
                    pointLocal = "_RightTop";
                }
            }
        }

        /// <summary>
        /// Drag handler for the selected zone. An undrawn zone becomes the axis-aligned rectangle
        /// between the press point and the pointer. A drawn zone is resized by moving the edges of
        /// the quadrant recorded at press.
        /// </summary>
        public void DrawingArea_MouseMove(object sender, MouseEventArgs e)
        {
            // This runs on every move, with or without a button held, and locks the name box
            // whenever the zone has a name.
            if (!string.IsNullOrEmpty(Nickname))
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

            var current = e.GetPosition(_locView.canvasDrawingArea);
            // Min and Max let the drag go in any direction: press (100, 80) and pointer (40, 200)
            // give x1 40, y1 80, x2 100, y2 200.
            var x1 = Math.Min(current.X, StartPoint.X);
            var y1 = Math.Min(current.Y, StartPoint.Y);
            var x2 = Math.Max(current.X, StartPoint.X);
            var y2 = Math.Max(current.Y, StartPoint.Y);

            // Moves that would put the far edge within 5 units of the canvas's right or bottom
            // side, or the pointer within 5 of its left or top side, are ignored. This keeps the
            // zone inside the same margin chkPolyePt clamps to.
            if ((x2 > _locView.canvasDrawingArea.Width - 5) || (y2 > _locView.canvasDrawingArea.Height - 5))
            {
                return;
            }

            if ((current.X < 5) || (current.Y < 5))
            {
                return;
            }

            Console.WriteLine(current.X + "," + current.Y);
            switch (CurSelIndex)
            {
                case 0:
                    // X -20 with Y 0 on corner 3 is the fields' starting state, so only a zone
                    // never drawn or loaded takes this branch. Corners go top-left, top-right,
                    // bottom-right, bottom-left; the example above gives (40, 80), (100, 80),
                    // (100, 200), (40, 200). Change1RolyPoint first builds a polygon when
                    // bThumb1Point4 is set, with corner 4's Y still 0, and the last setter
                    // completes it.
                    if (bThumb1Point3 == -20 && eThumb1Point3 == 0)
                    {
                        bThumb1Point1 = x1;
                        eThumb1Point1 = y1;
                        bThumb1Point2 = x2;
                        eThumb1Point2 = y1;
                        bThumb1Point3 = x2;
                        eThumb1Point3 = y2;
                        bThumb1Point4 = x1;
                        eThumb1Point4 = y2;
                    }
                    else
                    {
                        // _RightBottom moves the right edge (corners 2 and 3) and the bottom edge
                        // (corners 3 and 4) to the pointer, only while the pointer stays right of
                        // and below corner 1.
                        if (pointLocal == "_RightBottom" && (current.X > bThumb1Point1) && (current.Y > eThumb1Point1))
                        {
                            this.bThumb1Point2 = current.X;
                            this.bThumb1Point3 = current.X;
                            this.eThumb1Point3 = current.Y;
                            this.eThumb1Point4 = current.Y;
                        }
                        // _RightTop moves the top edge to 6 units above the pointer and the right
                        // edge to the pointer, while the pointer is right of corner 4 and the new
                        // top stays above corner 4's Y.
                        if (pointLocal == "_RightTop" && (current.X > bThumb1Point4) && (current.Y - 6 < eThumb1Point4))
                        {
                            this.eThumb1Point1 = current.Y - 6;
                            this.bThumb1Point2 = current.X;
                            this.eThumb1Point2 = current.Y - 6;
                            this.bThumb1Point3 = current.X;
                        }
                        // _LeftBottom moves the left edge (corners 1 and 4) and the bottom edge
                        // (corners 3 and 4) to 6 units left of and above the pointer, while that
                        // point stays left of corner 2 and below it.
                        if (pointLocal == "_LeftBottom" && (current.X - 6 < bThumb1Point2) && (current.Y - 6 > eThumb1Point2))
                        {
                            this.bThumb1Point1 = current.X - 6;
                            this.eThumb1Point3 = current.Y - 6;
                            this.bThumb1Point4 = current.X - 6;
                            this.eThumb1Point4 = current.Y - 6;
                        }
                        // _LeftTop moves the left and top edges to 6 units left of and above the
                        // pointer, while the pointer is left of corner 3 and the new top stays
                        // above it.
                        if (pointLocal == "_LeftTop" && (current.X < bThumb1Point3) && (current.Y - 6 < eThumb1Point3))
                        {
                            this.bThumb1Point1 = current.X - 6;
                            this.eThumb1Point1 = current.Y - 6;
                            this.eThumb1Point2 = current.Y - 6;
                            this.bThumb1Point4 = current.X - 6;
                        }
                    }
                    break;
                // Zone index 1 repeats the same rules with the bPoint/ePoint set, and the later
                // cases do the same with bThumb2 to bThumb5.
                case 1:
                    if (bPoint3 == -20 && ePoint3 == 0)
                    {
                        bPoint = x1;
                        ePoint = y1;
                        bPoint2 = x2;
                        ePoint2 = y1;
                        bPoint3 = x2;
                        ePoint3 = y2;
                        bPoint4 = x1;
                        ePoint4 = y2;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom" && (current.X > bPoint) && (current.Y > ePoint))
                        {
                            this.bPoint2 = current.X;
                            this.bPoint3 = current.X;
                            this.ePoint3 = current.Y;
                            this.ePoint4 = current.Y;
                        }
                        if (pointLocal == "_RightTop" && (current.X > bPoint4) && (current.Y - 6 < ePoint4))
                        {
                            this.ePoint = current.Y - 6;
                            this.bPoint2 = current.X;
                            this.ePoint2 = current.Y - 6;
                            this.bPoint3 = current.X;
                        }
                        if (pointLocal == "_LeftBottom" && (current.X - 6 < bPoint2) && (current.Y - 6 > ePoint2))
                        {
                            this.bPoint = current.X - 6;
                            this.ePoint3 = current.Y - 6;
                            this.bPoint4 = current.X - 6;
                            this.ePoint4 = current.Y - 6;
                        }
                        if (pointLocal == "_LeftTop" && (current.X < bPoint3) && (current.Y - 6 < ePoint3))
                        {
                            this.bPoint = current.X - 6;
                            this.ePoint = current.Y - 6;
                            this.ePoint2 = current.Y - 6;
                            this.bPoint4 = current.X - 6;
                        }
                    }
                    break;
                case 2:
                    if (bThumb2Point3 == -20 && eThumb2Point3 == 0)
                    {
                        bThumb2Point1 = x1;
                        eThumb2Point1 = y1;
                        bThumb2Point2 = x2;
                        eThumb2Point2 = y1;
                        bThumb2Point3 = x2;
                        eThumb2Point3 = y2;
                        bThumb2Point4 = x1;
                        eThumb2Point4 = y2;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom" && (current.X > bThumb2Point1) && (current.Y > eThumb2Point1))
                        {
                            this.bThumb2Point2 = current.X;
                            this.bThumb2Point3 = current.X;
                            this.eThumb2Point3 = current.Y;
                            this.eThumb2Point4 = current.Y;
                        }
                        if (pointLocal == "_RightTop" && (current.X > bThumb2Point4) && (current.Y - 6 < eThumb2Point4))
                        {
                            this.eThumb2Point1 = current.Y - 6;
                            this.bThumb2Point2 = current.X;
                            this.eThumb2Point2 = current.Y - 6;
                            this.bThumb2Point3 = current.X;
                        }
                        if (pointLocal == "_LeftBottom" && (current.X - 6 < bThumb2Point2) && (current.Y - 6 > eThumb2Point2))
                        {
                            this.bThumb2Point1 = current.X - 6;
                            this.eThumb2Point3 = current.Y - 6;
                            this.bThumb2Point4 = current.X - 6;
                            this.eThumb2Point4 = current.Y - 6;
                        }
                        if (pointLocal == "_LeftTop" && (current.X < bThumb2Point3) && (current.Y - 6 < eThumb2Point3))
                        {
                            this.bThumb2Point1 = current.X - 6;
                            this.eThumb2Point1 = current.Y - 6;
                            this.eThumb2Point2 = current.Y - 6;
                            this.bThumb2Point4 = current.X - 6;
                        }
                    }
                    break;
                case 3:
                    if (bThumb3Point3 == -20 && eThumb3Point3 == 0)
                    {
                        bThumb3Point1 = x1;
                        eThumb3Point1 = y1;
                        bThumb3Point2 = x2;
                        eThumb3Point2 = y1;
                        bThumb3Point3 = x2;
                        eThumb3Point3 = y2;
                        bThumb3Point4 = x1;
                        eThumb3Point4 = y2;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom" && (current.X > bThumb3Point1) && (current.Y > eThumb3Point1))
                        {
                            this.bThumb3Point2 = current.X;
                            this.bThumb3Point3 = current.X;
                            this.eThumb3Point3 = current.Y;
                            this.eThumb3Point4 = current.Y;
                        }
                        if (pointLocal == "_RightTop" && (current.X > bThumb3Point4) && (current.Y - 6 < eThumb3Point4))
                        {
                            this.eThumb3Point1 = current.Y - 6;
                            this.bThumb3Point2 = current.X;
                            this.eThumb3Point2 = current.Y - 6;
                            this.bThumb3Point3 = current.X;
                        }
                        if (pointLocal == "_LeftBottom" && (current.X - 6 < bThumb3Point2) && (current.Y - 6 > eThumb3Point2))
                        {
                            this.bThumb3Point1 = current.X - 6;
                            this.eThumb3Point3 = current.Y - 6;
                            this.bThumb3Point4 = current.X - 6;
                            this.eThumb3Point4 = current.Y - 6;
                        }
                        if (pointLocal == "_LeftTop" && (current.X < bThumb3Point3) && (current.Y - 6 < eThumb3Point3))
                        {
                            this.bThumb3Point1 = current.X - 6;
                            this.eThumb3Point1 = current.Y - 6;
                            this.eThumb3Point2 = current.Y - 6;
                            this.bThumb3Point4 = current.X - 6;
                        }
                    }
                    break;
                case 4:
                    if (bThumb4Point3 == -20 && eThumb4Point3 == 0)
                    {
                        bThumb4Point1 = x1;
                        eThumb4Point1 = y1;
                        bThumb4Point2 = x2;
                        eThumb4Point2 = y1;
                        bThumb4Point3 = x2;
                        eThumb4Point3 = y2;
                        bThumb4Point4 = x1;
                        eThumb4Point4 = y2;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom" && (current.X > bThumb4Point1) && (current.Y > eThumb4Point1))
                        {
                            this.bThumb4Point2 = current.X;
                            this.bThumb4Point3 = current.X;
                            this.eThumb4Point3 = current.Y;
                            this.eThumb4Point4 = current.Y;
                        }
                        if (pointLocal == "_RightTop" && (current.X > bThumb4Point4) && (current.Y - 6 < eThumb4Point4))
                        {
                            this.eThumb4Point1 = current.Y - 6;
                            this.bThumb4Point2 = current.X;
                            this.eThumb4Point2 = current.Y - 6;
                            this.bThumb4Point3 = current.X;
                        }
                        if (pointLocal == "_LeftBottom" && (current.X - 6 < bThumb4Point2) && (current.Y - 6 > eThumb4Point2))
                        {
                            this.bThumb4Point1 = current.X - 6;
                            this.eThumb4Point3 = current.Y - 6;
                            this.bThumb4Point4 = current.X - 6;
                            this.eThumb4Point4 = current.Y - 6;
                        }
                        if (pointLocal == "_LeftTop" && (current.X < bThumb4Point3) && (current.Y - 6 < eThumb4Point3))
                        {
                            this.bThumb4Point1 = current.X - 6;
                            this.eThumb4Point1 = current.Y - 6;
                            this.eThumb4Point2 = current.Y - 6;
                            this.bThumb4Point4 = current.X - 6;
                        }
                    }
                    break;
                case 5:
                    if (bThumb5Point3 == -20 && eThumb5Point3 == 0)
                    {
                        bThumb5Point1 = x1;
                        eThumb5Point1 = y1;
                        bThumb5Point2 = x2;
                        eThumb5Point2 = y1;
                        bThumb5Point3 = x2;
                        eThumb5Point3 = y2;
                        bThumb5Point4 = x1;
                        eThumb5Point4 = y2;
                    }
                    else
                    {
                        if (pointLocal == "_RightBottom" && (current.X > bThumb5Point1) && (current.Y > eThumb5Point1))
                        {
                            this.bThumb5Point2 = current.X;
                            this.bThumb5Point3 = current.X;
                            this.eThumb5Point3 = current.Y;
                            this.eThumb5Point4 = current.Y;
                        }
                        if (pointLocal == "_RightTop" && (current.X > bThumb5Point4) && (current.Y - 6 < eThumb5Point4))
                        {
                            this.eThumb5Point1 = current.Y - 6;
                            this.bThumb5Point2 = current.X;
                            this.eThumb5Point2 = current.Y - 6;
                            this.bThumb5Point3 = current.X;
                        }
                        if (pointLocal == "_LeftBottom" && (current.X - 6 < bThumb5Point2) && (current.Y - 6 > eThumb5Point2))
                        {
                            this.bThumb5Point1 = current.X - 6;
                            this.eThumb5Point3 = current.Y - 6;
                            this.bThumb5Point4 = current.X - 6;
                            this.eThumb5Point4 = current.Y - 6;
                        }
                        if (pointLocal == "_LeftTop" && (current.X < bThumb5Point3) && (current.Y - 6 < eThumb5Point3))
                        {
                            this.bThumb5Point1 = current.X - 6;
                            this.eThumb5Point1 = current.Y - 6;
                            this.eThumb5Point2 = current.Y - 6;
                            this.bThumb5Point4 = current.X - 6;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Right-clicking a zone's polygon selects that zone in cboSelRegion; Polygon1 to Polygon6
        /// pick indices 0 to 5.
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

        public IDialogParentScreen DialogParent
        {
            get;
            set;
        }

        public Point StartPoint
        {
            get { return _startPoint; }
            set
            {
                _startPoint = value;
            }
        }
        /// <summary>
        /// Forwards to DialogParent; with none set, the call does nothing.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent?.SetDialogResult(result);
        }

        /// <summary>
        /// Loads the device's rules into RectInfos and shows them. Each non-null name in RuleNames
        /// is looked up, its percentage polygon is scaled to canvas units and clamped, and its
        /// sensitivity, item size and armed flag are copied. Every zone is then drawn through
        /// ShowCurPoly, and if zone 0 is selected the editor is filled from it.
        /// </summary>
        private void chkPolyePt()
        {
            if (CurrentDevice == null)
            {
                return;
            }

            // Refreshes the profiles; HaveStreamCount keeps its previous value when none are
            // present.
            CurrentDevice.GetProfile();
            if (CurrentDevice.VideoProfileCurr != null)
            {
                HaveStreamCount = CurrentDevice.VideoProfileCurr.Length;
            }

            var w = _locView.canvasDrawingArea.Width;
            var h = _locView.canvasDrawingArea.Height;

            var ruleNames = RuleNames;
            if (ruleNames != null && ruleNames.Length > 0)//给绘图区域赋值
            {
                int existrulesIndex = 0;
                foreach (var RuleName in ruleNames)//循环规则，给相应编号绘图区域赋值
                {
                    // A null name is skipped without advancing existrulesIndex, so rules fill
                    // zones in the order of the non-null names: names A, null, B put A in zone 0
                    // and B in zone 1.
                    if (RuleName != null)
                    {
                        DeviceCLR.MotionRegion motionRegion = null;
                        if (ViewType == MotionRegionType.Video)
                        {
                            motionRegion = CurrentDevice.GetMotionRuleByName(Token, RuleName);
                        }
                        else
                        {
                            motionRegion = CurrentDevice.GetCellMotionRuleByName(RuleName);
                        }

                        // Stops once every zone slot below Max_Rect_Count is filled.
                        if (existrulesIndex >= Max_Rect_Count)
                        {
                            break;
                        }

                        var rectInfo = RectInfos[existrulesIndex];

                        // The rule name from the device becomes the zone's nickname, which marks
                        // the zone as named for ShowCurPoly and Apply.
                        rectInfo.NickName = motionRegion._RuleName;
                        if (rectInfo.LstPoints == null)
                        {
                            rectInfo.LstPoints = new PointCollection();
                        }
                        else
                        {
                            rectInfo.LstPoints.Clear();
                        }

                        foreach (var polygonPt in motionRegion._Polygon)
                        {
                            Point pointx;
                            pointx = new Point();
                            // Inverse of Apply's conversion: _x 25 on a 640-wide canvas gives 160.
                            pointx.X = (polygonPt._x * 1.0f / 100) * w;
                            pointx.Y = polygonPt._y * h * 1.0 / 100;

                            // Points are clamped into a margin of 5 on every side: with w 640, X
                            // 700 becomes 635 and X 2 becomes 5.
                            if (pointx.X > w - 5)
                            {
                                pointx.X = w - 5;
                            }

                            if (pointx.Y > h - 5)
                            {
                                pointx.Y = h - 5;
                            }

                            if (pointx.X < 5)
                            {
                                pointx.X = 5;
                            }

                            if (pointx.Y < 5)
                            {
                                pointx.Y = 5;
                            }

                            rectInfo.LstPoints.Add(pointx);
                        }
                        rectInfo.CurrentSetData = true;
                        rectInfo.Sensitivityame = motionRegion._Sensitivity;
                        rectInfo.ItemSize = motionRegion._ItemSize;
                        rectInfo.Armed = motionRegion._Armed;

                        existrulesIndex++;
                    }
                }
            }

            var i = 0;
            // ShowCurPoly runs for every entry, including unnamed ones, which it skips.
            foreach (var itmInfo in RectInfos)
            {
                ShowCurPoly(i);
                i++;
            }

            // OnViewLoaded leaves zone 0 selected, so the first load fills the editor from it, and
            // SensData comes from zone 0 alone.
            if (CurSelIndex == 0)
            {
                var curInfo = RectInfos[CurSelIndex];
                SensData = curInfo.Sensitivityame;
                CurItemSize = curInfo.ItemSize;

                Nickname = curInfo.NickName;
                DetectFlag = curInfo.Armed;
                if (DetectFlag)
                {
                    CurActIndex = CurSelIndex;
                    ChangePolygonAttr(CurActIndex);
                }

                if (!string.IsNullOrEmpty(Nickname))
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
        }

        /// <summary>
        /// Delayed start after the view is shown. Loads the rules, restarts live stream
        /// CurShowIndex with its frames going to OnRGBDataBack (painted as BackImage under the
        /// zones) and re-enables frame drawing, then stops its timer so it runs only once.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // With the 500 ms interval, the tick at about 500 ms returns here and the one at about
            // 1000 ms proceeds, or the next tick if that one comes a little early.
            if (Environment.TickCount - _start < 1000)
                return;

            // Rules load before the stream restarts, so the zones are in place when the first
            // frame arrives.
            chkPolyePt();
            var curbmp = _showImgTimer;

            if (_currentDevice != null)
            {
                // Stops the stream before starting it again with this view's frame callback, with a
                // 1 ms pause in between.
                _currentDevice.StopPlayLiveVm(CurShowIndex);
                Thread.Sleep(1);
                _currentDevice.StartPlayLiveVW(CurShowIndex, dtRgbData);
                _bIsShow = true;

                // Clears the flag that OnUnLoaded, UserControl_Unloaded or TryClose may have set,
                // so frames are drawn again.
                bisexit = false;
            }

            var timer = (DispatcherTimer)sender;
            timer.IsEnabled = false;
        }

        /// <summary>
        /// One-shot handler that stops live stream 0 and disables the timer that raised it.
        /// </summary>
        private void Timer_Tick1(object sender, EventArgs e)
        {
            if (_currentDevice != null)
            {
                _currentDevice.StopPlayLiveVm(0);
            }

            var timer = (DispatcherTimer)sender;
            timer.IsEnabled = false;
        }

        /// <summary>
        /// Times the drawing of ten identical dots into a DrawingGroup and a DrawingVisual, then
        /// renders the visual into an 800 by 480 RenderTargetBitmap, printing each elapsed time.
        /// The Sleep calls hold the calling thread for four seconds in all.
        /// </summary>
        private void Draw()
        {
            var stopwatch = Stopwatch.StartNew();
            var drawingGroup = new DrawingGroup();
            using (var drawingContext = drawingGroup.Append())
            {
                for (int i = 0; i < 10; i++)
                {
                    drawingContext.DrawEllipse(Brushes.Black, new System.Windows.Media.Pen(Brushes.Black, 1),
                        new System.Windows.Point(800, 480), 4, 4);
                }
            }
            stopwatch.Stop();

            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawDrawing(drawingGroup);
            }
            stopwatch.Stop();
            Console.WriteLine("绘制：{0}", stopwatch.Elapsed);
            System.Threading.Thread.Sleep(1000);

            stopwatch = Stopwatch.StartNew();
            var bitmap = new RenderTargetBitmap(800, 480, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);
            bitmap.Freeze();
            stopwatch.Stop();
            Console.WriteLine("构造：{0}", stopwatch.Elapsed);
            System.Threading.Thread.Sleep(1000);

            stopwatch = Stopwatch.StartNew();
            stopwatch.Stop();
            Console.WriteLine("显示：{0}\r\n", stopwatch.Elapsed);
            System.Threading.Thread.Sleep(2000);
        }

        /// <summary>
        /// Writes a decoded frame into _drawBitmap, allocating a new Bgr32 bitmap when there is
        /// none or the frame size differs; newBitmap tells the caller to rebind. At 96 DPI a
        /// WriteableBitmap's Width and Height equal its pixel size, so comparing them with CurSize
        /// works. RgbData is read at the bitmap's own BackBufferStride, for example 5120 bytes per
        /// row for 1280 pixels.
        /// </summary>
        public WriteableBitmap GetWriteableBitmap(BmpDecodeInfo bitmapInfo, out bool newBitmap)
        {
            if ((_drawBitmap == null) || (_drawBitmap.Width != bitmapInfo.CurSize.Width) || (_drawBitmap.Height != bitmapInfo.CurSize.Height))
            {
                newBitmap = true;
                _drawBitmap = new WriteableBitmap(bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height, 96, 96, System.Windows.Media.PixelFormats.Bgr32, null);
                _drawBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height),
                    bitmapInfo.RgbData, _drawBitmap.BackBufferStride, 0);
                return _drawBitmap;
            }

            newBitmap = false;
            // An exception on the update path is swallowed, and the bitmap keeps its previous
            // contents.
            try
            {
                _drawBitmap.Lock();
                _drawBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, bitmapInfo.CurSize.Width, bitmapInfo.CurSize.Height),
                    bitmapInfo.RgbData, _drawBitmap.BackBufferStride, 0);
                _drawBitmap.Unlock();
            }
            catch (Exception ex)
            {
            }

            return _drawBitmap;
        }
        /// <summary>
        /// Same allocation rule for raw frames, using the caller's stride, which must be at least
        /// width × 4 with enough bytes for height rows. Exceptions are not caught here and reach
        /// ShowImage's handler.
        /// </summary>
        public WriteableBitmap GetWriteableBitmap(byte[] bitmapInfo, int width, int height, int strind, out bool newBitmap)
        {
            if ((_drawBitmap == null) || (_drawBitmap.Width != width) || (_drawBitmap.Height != height))
            {
                newBitmap = true;
                _drawBitmap = new WriteableBitmap(width, height, 96, 96, System.Windows.Media.PixelFormats.Bgr32, null);
                _drawBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height),
                    bitmapInfo, strind, 0);
                return _drawBitmap;
            }

            newBitmap = false;
            _drawBitmap.WritePixels(new System.Windows.Int32Rect(0, 0, width, height),
                    bitmapInfo, strind, 0);

            return _drawBitmap;
        }

        #endregion

        /// <summary>
        /// Device whose rules and stream this view edits. OnViewLoaded, ShowCurPoly and
        /// DrawingArea_MouseLeftButtonDown read it without a null check, so it must be set before
        /// the view loads.
        /// </summary>
        public Device CurrentDevice
        {
            get
            {
                return _currentDevice;
            }

            set
            {
                _currentDevice = value;
                OnPropertyChanged("CurrentDevice");
            }
        }

        /// <summary>
        /// The event is copied into a local first, so a handler removed on another thread between
        /// the null check and the call cannot cause a NullReferenceException.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Number of profiles the device reported, set by chkPolyePt.
        /// </summary>
        public int HaveStreamCount { get; set; }
        /// <summary>
        /// Starts the same delayed load as OnViewLoaded, for tab sub-views that skip it there. Each
        /// call creates a new timer, so calling it twice loads the rules and restarts the stream
        /// twice.
        /// </summary>
        public void OnShowView()
        {
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(500);
            _start = Environment.TickCount;

            timer.Tick += Timer_Tick;

            timer.IsEnabled = true;
        }
    }
}
