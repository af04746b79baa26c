/*
 * Edits five rectangular motion zones over a live video picture and writes them to a device as
 * motion rules. OnViewLoaded builds the zone records in RectInfos and starts a timer whose tick
 * runs chkPolyePt, which turns device percentages into canvas pixels, and restarts video into a
 * bitmap brush. Drags and the zone combo box edit one zone at a time through its eight corner
 * properties, each of which redraws that zone's outline. SaveCurPolygonAttr copies the editor back
 * into RectInfos on selection change and in Apply, which converts named zones to percentages and
 * creates or modifies their rules.
 */
using Caliburn.Micro;

using Honeywell.Application;
using Honeywell.Application.Core;
using UnifyTool.Module.Configuration.Views;
using System.ComponentModel.Composition;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using System.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using UnifyTool.Module.BasicSetting;
using UnifyTool.Module.BasicSetting.Views;
using UnifyTool.Module.BasicSetting.Log;
using System.Windows.Threading;
using System.Linq.Expressions;
using ComboBox = System.Windows.Controls.ComboBox;
using System.Xml.Linq;
using System.Xaml;

namespace UnifyTool.Module.Configuration.ViewModels
{
    /// <summary>
    /// View model for the motion-zone editor. Each of the five zones keeps its geometry in eight
    /// bound doubles and an outline PointCollection, while RectInfos holds the stored copy that
    /// Apply sends to the device. Index 0 to 4 in RectInfos, the combo box and CurSelIndex all
    /// refer to the same zone.
    /// </summary>
    [ViewModel]
    public class MotionRegionMultisensorViewModel : Screen, IDialogScreen
    {
        /// <summary>
        /// Chooses which device query chkPolyePt uses to read rules.
        /// </summary>
        public MotionRegionType ViewType=MotionRegionType.NORMAL;
        /// <summary>
        /// When true, OnViewLoaded does not start the load timer and UserControl_Unloaded leaves
        /// playback running. Loading and video then start only when OnShowView is called, and they
        /// restart on each such call.
        /// </summary>
        public bool IsTabSubView;
        /// <summary>
        /// Set only by the RuleNames setter and 0 until then. While it is 0, ShowCurPoly,
        /// SaveCurPolygonAttr and SelectionChanged treat every zone index as out of range and
        /// return without touching RectInfos or the bound fields.
        /// </summary>
        private static int Max_Rect_Count;
        /// <summary>
        /// Backing list for RectInfos. OnViewLoaded always replaces it with five fresh entries, so
        /// a list assigned before the view loads does not survive into the editor.
        /// </summary>
        private List<PolygonInfo> _rectInfos;
        /// <summary>
        /// Assigned in OnViewLoaded from GetView. Nearly every handler and helper below reads it
        /// without a null check, so none of them can run before the view has loaded.
        /// </summary>
        MotionRegionMultisensorView locView;
        private Device _currentDevice;
    
        /// <summary>
        /// Channel whose live video is played into the panel.
        /// </summary>
        public int CurShowIndex=0;

        /// <summary>
        /// Passed to the device rule reads and writes for NORMAL rules.
        /// </summary>
        public string Token;
        /// <summary>
        /// Tick count taken when a load timer is created. Timer_Tick compares Environment.TickCount
        /// against it, and OnShowView resets it, so the newest timer start sets the wait for every
        /// pending timer.
        /// </summary>
        private long _start;
        /// <summary>
        /// True while the view is unloaded or closing. The frame callback returns at once while it
        /// is set, so frames that arrive after unload are dropped instead of being drawn into
        /// BackImage.
        /// </summary>
        public bool bisexit=false;
        private MediaPlyTimer _showImgTimer;
        private ImgBufVideoPool _showImgPool;
        private bool _bIsShow = false;
        private System.Windows.Point _startPoint;
        /// <summary>
        /// Border colour of the name box: grey when the zone has a name, red when it is missing.
        /// </summary>
        private string _borderNickname = "#808080";
        /// <summary>
        /// Public, so code that assigns this field directly bypasses the RuleNames setter and
        /// leaves Max_Rect_Count unchanged.
        /// </summary>
        public string[] _ruleNames;
        /// <summary>
        /// Names the corner that a drag of an already drawn zone moves. DrawingArea_MouseMove
        /// compares it with "_RightBottom", "_RightTop", "_LeftBottom" and "_LeftTop", and any
        /// other value moves nothing.
        /// </summary>
        private string pointLocal;

        //灵敏度
        private int _sensdata;

        /// <summary>
        /// One rule name per zone, in zone order. chkPolyePt fetches one device rule for each
        /// non-null entry, GetNickNames reads it when the view loads, and Apply uses an entry to
        /// choose between modifying and creating a rule.
        /// </summary>
        public string[] RuleNames
        {
            get { return _ruleNames; }
            set
            {
                // Max_Rect_Count is static, so assigning RuleNames on any instance changes the
                // zone limit for every instance. value must not be null, since its Length is read.
                // The index checks in this class, except the one in chkPolyePt, compare against
                // this count, while RectInfos always holds five zones.
                Max_Rect_Count = value.Length;
                _ruleNames = value;
            }
        }

        /// <summary>
        /// A single sensitivity for the whole editor rather than one per zone. chkPolyePt fills it
        /// from zone 0's stored Sensitivityame.
        /// </summary>
        public int SensData
        {
            get { return _sensdata; }

            set
            {
                // The equality guard keeps a bound control that writes back an unchanged value
                // from raising the change event a second time.
                if (value == _sensdata)
                    return;

                _sensdata = value;

                // This property is raised through both Caliburn's NotifyOfPropertyChange and the
                // local OnPropertyChanged; the other properties use only the local one.
                NotifyOfPropertyChange(() => SensData);
                OnPropertyChanged("SensData");
            }
        }

        private Visibility _itemsizeshow;
        private int _itemsize;
        private PointCollection _itempoits;

        /// <summary>
        /// Visibility of the object-size preview. OnViewLoaded starts it collapsed, and the size
        /// slider's mouse enter and leave handlers switch it on and off.
        /// </summary>
        public Visibility ItemSizeShow
        {
            get { return _itemsizeshow; }
            set
            {
                if (value == _itemsizeshow)
                    return;
                _itemsizeshow = value;

                OnPropertyChanged("ItemSizeShow");
            }
        }

        /// <summary>
        /// Object size of the selected zone. ChangeItemSize reads it as a percentage where 100
        /// fills the canvas, but no range is enforced here. SaveCurPolygonAttr stores it as
        /// ItemSize, and Apply sends it to the device unchanged.
        /// </summary>
        public int CurItemSize
        {
            get { return _itemsize; }
            set
            {
                // Because of this guard, setting the same size again skips both the notification
                // and the preview rebuild below.
                if (value == _itemsize)
                    return;
                _itemsize = value;
                OnPropertyChanged("CurItemSize");
                // Redraws the size preview, which reads locView; this value must not change before
                // OnViewLoaded.
                ChangeItemSize();
            }

        }

        /// <summary>
        /// Outline of the object-size preview built by ChangeItemSize.
        /// </summary>
        public PointCollection ItemsPoints
        {
            get { return _itempoits; }
            set { _itempoits = value; OnPropertyChanged("ItemsPoints"); }
        }

        /// <summary>
        /// Builds the square preview of the object size, centred on the canvas. CurItemSize is a
        /// percentage of the half-width and half-height: a 400 x 300 canvas with size 50 gives cx
        /// 200, cy 150, dw 100, dh 75, so corners (100, 75), (300, 75), (300, 225), (100, 225).
        /// Size 0 collapses to the centre point and 100 fills the canvas. It reads locView, so it
        /// cannot run before the view has loaded.
        /// </summary>
        private void ChangeItemSize()
        {
            // Width and Height are the canvas's set size properties, not its rendered size. The
            // view must give them explicit values, or they read as NaN and every point built here
            // is NaN. Apply and chkPolyePt read the same two properties.
            double cx = locView.canvasDrawingArea.Width / 2;
            double cy = locView.canvasDrawingArea.Height / 2;
            // cx is a double, so the product is computed in double arithmetic and odd sizes are
            // not truncated. A size of 33 on a 400-wide canvas gives 200 * 33 / 100 = 66.
            double dw = cx * CurItemSize / 100 ;
            double dh = cy * CurItemSize / 100 ;

            System.Windows.Point p1 = new System.Windows.Point
            {
                X = cx - dw,
                Y = cy - dh
            };
            System.Windows.Point p2 = new System.Windows.Point
            {
                X = cx+dw,
                Y = cy-dh
            };
            System.Windows.Point p3 = new System.Windows.Point
            {
                X = cx - dw,
                Y = cy + dh
            };
            System.Windows.Point p4 = new System.Windows.Point
            {
                X = cx + dw,
                Y = cy + dh
            };

            // Points are added as p1, p2, p4, p3 so the polygon runs round the square instead of
            // crossing itself.
            PointCollection newPoint = new PointCollection();
            newPoint.Add(p1);
            newPoint.Add(p2);
            newPoint.Add(p4);
            newPoint.Add(p3);
            // A new collection is assigned each time instead of editing the old one in place, so
            // the setter raises ItemsPoints and the bound preview redraws.
            ItemsPoints = newPoint;
        }
        private bool _bdetect;

        /// <summary>
        /// Armed state of the selected zone. SaveCurPolygonAttr stores it as Armed,
        /// SelectionChanged uses it to decide zone visibility and highlight, and chkPolyePt loads
        /// it for zone 0.
        /// </summary>
        public bool DetectFlag
        {
            get
            {
                return _bdetect;
            }
            set
            {
                if (value == _bdetect)
                    return;

                _bdetect = value;
                OnPropertyChanged("DetectFlag");
            }
        }
        private string _curNickName;
        /// <summary>
        /// Name of the selected zone as edited. SaveCurPolygonAttr and CurNameTextChanged copy it
        /// into RectInfos. A zone whose stored name is empty is skipped by ShowCurPoly and Apply.
        /// </summary>
        public string Nickname
        {
            get
            {
                return this._curNickName;
            }
            set
            {
                if (value == this._curNickName)
                {
                    return;
                }
                this._curNickName = value;
                this.OnPropertyChanged("Nickname");
            }
        }
        private int _curSelIntex;
        /// <summary>
        /// Index of the zone being edited, matching the combo box and RectInfos. OnViewLoaded sets
        /// it to -1 through the field before the combo box is set, then to 0.
        /// </summary>
        public int CurSelIndex
        {
            get
            {
                return this._curSelIntex;
            }
            set
            {
                if (value == this._curSelIntex)
                {
                    return;
                }
                this._curSelIntex = value;
                this.OnPropertyChanged("CurSelIndex");
            }
        }
        private int _curActIntex;
        /// <summary>
        /// Index of the single zone drawn with the highlight style, or -1 for none.
        /// ChangePolygonAttr and UnChangePolygonAttr take it to restyle one zone at a time.
        /// </summary>
        public int CurActIndex
        {
            get
            {
                return this._curActIntex;
            }
            set
            {
                if (value == this._curActIntex)
                {
                    return;
                }
                this._curActIntex = value;
                this.OnPropertyChanged("CurActIndex");
            }
        }
        private Visibility _polygonVisible1;
        /// <summary>
        /// Polygon visibility for each zone, numbered 1 to 5 for indices 0 to 4. A collapsed zone
        /// keeps its stored corners, and Apply still writes it when it has a name, with its Armed
        /// flag as stored.
        /// </summary>
        public Visibility CurPolygonVisb1
        {
            get
            {
                return this._polygonVisible1;
            }
            set
            {
                if (value == this._polygonVisible1)
                {
                    return;
                }
                this._polygonVisible1 = value;
                this.OnPropertyChanged("CurPolygonVisb1");
            }
        }
        private Visibility _polygonVisible2;
        public Visibility CurPolygonVisb2
        {
            get
            {
                return this._polygonVisible2;
            }
            set
            {
                if (value == this._polygonVisible2)
                {
                    return;
                }
                this._polygonVisible2 = value;
                this.OnPropertyChanged("CurPolygonVisb2");
            }
        }
        private Visibility _polygonVisible3;
        public Visibility CurPolygonVisb3
        {
            get
            {
                return this._polygonVisible3;
            }
            set
            {
                if (value == this._polygonVisible3)
                {
                    return;
                }
                this._polygonVisible3 = value;
                this.OnPropertyChanged("CurPolygonVisb3");
            }
        }
        private Visibility _polygonVisible4;
        public Visibility CurPolygonVisb4
        {
            get
            {
                return this._polygonVisible4;
            }
            set
            {
                if (value == this._polygonVisible4)
                {
                    return;
                }
                this._polygonVisible4 = value;
                this.OnPropertyChanged("CurPolygonVisb4");
            }
        }
        private Visibility _polygonVisible5;
        public Visibility CurPolygonVisb5
        {
            get
            {
                return this._polygonVisible5;
            }
            set
            {
                if (value == this._polygonVisible5)
                {
                    return;
                }
                this._polygonVisible5 = value;
                this.OnPropertyChanged("CurPolygonVisb5");
            }
        }
        private int _StrokeThickness1;
        /// <summary>
        /// Stroke, fill and opacity are stored per zone as the highlight style. In this class only
        /// InitPolygonAttr, ChOneData, ChangePolygonAttr and UnChangePolygonAttr write them.
        /// </summary>
        public int StrokeThickness1
        {
            get
            {
                return this._StrokeThickness1;
            }
            set
            {
                if (value == this._StrokeThickness1)
                {
                    return;
                }
                this._StrokeThickness1 = value;
                this.OnPropertyChanged("StrokeThickness1");
            }
        }
        private int _StrokeThickness2;
        public int StrokeThickness2
        {
            get
            {
                return this._StrokeThickness2;
            }
            set
            {
                if (value == this._StrokeThickness2)
                {
                    return;
                }
                this._StrokeThickness2 = value;
                this.OnPropertyChanged("StrokeThickness2");
            }
        }
        private int _StrokeThickness3;
        public int StrokeThickness3
        {
            get
            {
                return this._StrokeThickness3;
            }
            set
            {
                if (value == this._StrokeThickness3)
                {
                    return;
                }
                this._StrokeThickness3 = value;
                this.OnPropertyChanged("StrokeThickness3");
            }
        }
        private int _StrokeThickness4;
        public int StrokeThickness4
        {
            get
            {
                return this._StrokeThickness4;
            }
            set
            {
                if (value == this._StrokeThickness4)
                {
                    return;
                }
                this._StrokeThickness4 = value;
                this.OnPropertyChanged("StrokeThickness4");
            }
        }
        private int _StrokeThickness5;
        public int StrokeThickness5
        {
            get
            {
                return this._StrokeThickness5;
            }
            set
            {
                if (value == this._StrokeThickness5)
                {
                    return;
                }
                this._StrokeThickness5 = value;
                this.OnPropertyChanged("StrokeThickness5");
            }
        }
        private Brush _brushFill1;
        public Brush BrushFill1
        {
            get
            {
                return this._brushFill1;
            }
            set
            {
                if (value == this._brushFill1)
                {
                    return;
                }
                this._brushFill1 = value;
                this.OnPropertyChanged("BrushFill1");
            }
        }
        private Brush _brushFill2;
        public Brush BrushFill2
        {
            get
            {
                return this._brushFill2;
            }
            set
            {
                if (value == this._brushFill2)
                {
                    return;
                }
                this._brushFill2 = value;
                this.OnPropertyChanged("BrushFill2");
            }
        }
        private Brush _brushFill3;
        public Brush BrushFill3
        {
            get
            {
                return this._brushFill3;
            }
            set
            {
                if (value == this._brushFill3)
                {
                    return;
                }
                this._brushFill3 = value;
                this.OnPropertyChanged("BrushFill3");
            }
        }
        private Brush _brushFill4;
        public Brush BrushFill4
        {
            get
            {
                return this._brushFill4;
            }
            set
            {
                if (value == this._brushFill4)
                {
                    return;
                }
                this._brushFill4 = value;
                this.OnPropertyChanged("BrushFill4");
            }
        }
        private Brush _brushFill5;
        public Brush BrushFill5
        {
            get
            {
                return this._brushFill5;
            }
            set
            {
                if (value == this._brushFill5)
                {
                    return;
                }
                this._brushFill5 = value;
                this.OnPropertyChanged("BrushFill5");
            }
        }
        private double _Opacity1;
        /// <summary>
        /// Exact double comparison is enough here, because this class writes only the literals 1
        /// and 0.2.
        /// </summary>
        public double PolygonOpacity1
        {
            get
            {
                return this._Opacity1;
            }
            set
            {
                if (value == this._Opacity1)
                {
                    return;
                }
                this._Opacity1 = value;
                this.OnPropertyChanged("PolygonOpacity1");
            }
        }
        private double _Opacity2;
        public double PolygonOpacity2
        {
            get
            {
                return this._Opacity2;
            }
            set
            {
                if (value == this._Opacity2)
                {
                    return;
                }
                this._Opacity2 = value;
                this.OnPropertyChanged("PolygonOpacity2");
            }
        }
        private double _Opacity3;
        public double PolygonOpacity3
        {
            get
            {
                return this._Opacity3;
            }
            set
            {
                if (value == this._Opacity3)
                {
                    return;
                }
                this._Opacity3 = value;
                this.OnPropertyChanged("PolygonOpacity3");
            }
        }
        private double _Opacity4;
        public double PolygonOpacity4
        {
            get
            {
                return this._Opacity4;
            }
            set
            {
                if (value == this._Opacity4)
                {
                    return;
                }
                this._Opacity4 = value;
                this.OnPropertyChanged("PolygonOpacity4");
            }
        }
        private double _Opacity5;
        public double PolygonOpacity5
        {
            get
            {
                return this._Opacity5;
            }
            set
            {
                if (value == this._Opacity5)
                {
                    return;
                }
                this._Opacity5 = value;
                this.OnPropertyChanged("PolygonOpacity5");
            }
        }
        /// <summary>
        /// Raises no change notification. DrawingArea_MouseLeftButtonDown sets it, and
        /// DrawingArea_MouseMove reads it back directly as the anchor of a new zone.
        /// </summary>
        public System.Windows.Point StartPoint
        {
            get
            {
                return this._startPoint;
            }
            set
            {
                this._startPoint = value;
            }
        }
        /// <summary>
        /// Panel handle captured once in OnViewLoaded. Timer_Tick passes it to StopPlayLiveVm
        /// before starting frame delivery again.
        /// </summary>
        private IntPtr _showhwnd;
        /// <summary>
        /// Holds the frame callback built in OnViewLoaded. Timer_Tick hands this same delegate
        /// object to StartPlayLiveVW every time it restarts playback.
        /// </summary>
        private StreamCLR.OnRGBDataReady dtRgbData;
        /// <summary>
        /// Backing brush for BackImage. The frame callback replaces it only when a frame's size
        /// differs from the current bitmap.
        /// </summary>
        private ImageBrush _backImg;
        /// <summary>
        /// The live picture, shown under the zones.
        /// </summary>
        public ImageBrush BackImage
        {
            get { return _backImg; }
            set { _backImg = value; OnPropertyChanged("BackImage"); }
        }
        private PointCollection _linePoints;
        /// <summary>
        /// Outline of zone 2 (index 1). FirPoints, Points, ThrdPoints, ForthPoints and FifthPoints
        /// hold zones 1 to 5 in that order, and each is rebuilt by its own Change...RolyPoint
        /// method.
        /// </summary>
        public PointCollection Points
        {
            get { return _linePoints; }
            set { _linePoints = value; OnPropertyChanged("Points"); }
        }
        private PointCollection _firstlinePoints;
        public PointCollection FirPoints
        {
            get { return _firstlinePoints; }
            set { _firstlinePoints = value; OnPropertyChanged("FirPoints"); }
        }
        private PointCollection _thrdlinePoints;
        public PointCollection ThrdPoints
        {
            get { return _thrdlinePoints; }
            set { _thrdlinePoints = value; OnPropertyChanged("ThrdPoints"); }
        }
        private PointCollection _foorthlinePoints;
        public PointCollection ForthPoints
        {
            get { return _foorthlinePoints; }
            set { _foorthlinePoints = value; OnPropertyChanged("ForthPoints"); }
        }
        private PointCollection _fifthlinePoints;
        public PointCollection FifthPoints
        {
            get
            {
                return _fifthlinePoints;
            }
            set
            {
                _fifthlinePoints = value;
                OnPropertyChanged("FifthPoints");
            }
        }
        private PointCollection _sixthlinePoints;
        public PointCollection SixPoints {
            get
            {
                return _sixthlinePoints;
            }
            set
            {
                _sixthlinePoints = value;
                OnPropertyChanged("SixPoints");
            }
        }
        private bool _allowSave = false;

        /// <summary>
        /// False while the selected zone has no name.
        /// </summary>
        public bool AllowSave
        {
            get { return _allowSave; }
            set { _allowSave = value; OnPropertyChanged("AllowSave"); }
        }
        /// <summary>
        /// Corner fields of zone 1 (index 0): b is X and e is Y, corners run top-left, top-right,
        /// bottom-right, bottom-left. A third corner still at (-20, 0) is how DrawingArea_MouseMove
        /// tells that the zone has not been drawn yet.
        /// </summary>
        private double _bThumb1Point1 = -20;
        private double _bThumb1Point2 = -20;
        private double _bThumb1Point3 = -20;
        private double _bThumb1Point4 = -20;
        private double _eThumb1Point1;
        private double _eThumb1Point2;
        private double _eThumb1Point3;
        private double _eThumb1Point4;

        public string BorderNickname
        {
            get { return _borderNickname; }
            set { _borderNickname = value; OnPropertyChanged("BorderNickname"); }
        }

        /// <summary>
        /// Rebuilds the outline of zone 1 (index 0) from its eight corner fields. While any shifted
        /// coordinate is negative the outline is left as it was; the X fields start at -20, so an
        /// undrawn zone gives -15 and nothing is shown. Example: a first corner stored as X 100, Y
        /// 50 is drawn at (105, 52). Only the drawn outline carries these offsets;
        /// SaveCurPolygonAttr stores the unshifted fields.
        /// </summary>
        private void Change1RolyPoint()
        {
            // The offsets differ by corner. Every X gets +5, while Y gets +2 on the first corner,
            // +3 on the second and +5 on the last two. This check tests the same shifted values
            // that are drawn below, so an outline is never built from a negative point.
            if (bThumb1Point1 + 5 < 0 || eThumb1Point1 + 2 < 0 || bThumb1Point2 + 5 < 0 || eThumb1Point2 + 3 < 0 || bThumb1Point3 + 5 < 0
                || eThumb1Point3 + 5 < 0 || bThumb1Point4 + 5 < 0 || eThumb1Point4 + 5 < 0)
            {
                return;
            }
            System.Windows.Point startPoint = new System.Windows.Point(bThumb1Point1 + 5, eThumb1Point1 + 2);
            System.Windows.Point endPoint = new System.Windows.Point(bThumb1Point2 + 5, eThumb1Point2 + 3);
            System.Windows.Point endPointThree = new System.Windows.Point(bThumb1Point3 + 5, eThumb1Point3 + 5);
            System.Windows.Point endPointFour = new System.Windows.Point(bThumb1Point4 + 5, eThumb1Point4 + 5);

            // A new collection is assigned rather than editing FirPoints in place, so the property
            // setter raises its change event and the bound polygon redraws.
            PointCollection pcollection = new PointCollection();
            pcollection.Add(startPoint);
            pcollection.Add(endPoint);
            pcollection.Add(endPointThree);
            pcollection.Add(endPointFour);
            FirPoints = pcollection;
        }
        /// <summary>
        /// Every corner setter rebuilds the outline at once, so loading a zone fires
        /// Change1RolyPoint eight times and the intermediate outlines mix old and new corners.
        /// </summary>
        public double bThumb1Point1
        {
            get { return _bThumb1Point1; }
            set
            {
                // These corner setters have no equality guard, so assigning an unchanged value
                // still rebuilds the outline and raises the event.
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
        /// Corner fields of zone 2 (index 1), with the same corner order and -20 start as zone 1.
        /// </summary>
        private double _bPoint1 = -20;
        private double _bPoint2 = -20;
        private double _bPoint3 = -20;
        private double _bPoint4 = -20;
        private double _ePoint1;
        private double _ePoint2;
        private double _ePoint3;
        private double _ePoint4;

        /// <summary>
        /// Same as Change1RolyPoint for zone 2 (index 1), which uses the bPoint/ePoint fields and
        /// Points; its first corner is exposed as bPoint and ePoint without a digit.
        /// </summary>
        private void ChangeRolyPoint()
        {
            if (_bPoint1 + 5 < 0 || _ePoint1 + 2 < 0 || _bPoint2 + 5 < 0 || _ePoint2 + 3 < 0 || _bPoint3 + 5 < 0
                || _ePoint3 + 5 < 0 || _bPoint4 + 5 < 0 || _ePoint4 + 5 < 0)
            {
                return;
            }

            // ePoint is the property over _ePoint1, so this reads the same value the check above
            // tested.
            System.Windows.Point startPoint = new System.Windows.Point(_bPoint1 + 5, ePoint + 2);
            System.Windows.Point endPoint = new System.Windows.Point(_bPoint2 + 5, ePoint2 + 3);
            System.Windows.Point endPointThree = new System.Windows.Point(_bPoint3 + 5, ePoint3 + 5);
            System.Windows.Point endPointFour = new System.Windows.Point(_bPoint4 + 5, ePoint4 + 5);

            PointCollection pcollection = new PointCollection();
            pcollection.Add(startPoint);
            pcollection.Add(endPoint);
            pcollection.Add(endPointThree);
            pcollection.Add(endPointFour);
            Points = pcollection;
        }

        /// <summary>
        /// Exposes _bPoint1. There is no bPoint1 property, so zone 2's first corner is bPoint and
        /// ePoint in every handler below.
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
        /// Corner fields of zone 3 (index 2). Here the second corner's Y also starts at -20.
        /// </summary>
        private double _bThumb2Point1 = -20;
        private double _bThumb2Point2 = -20;
        private double _bThumb2Point3 = -20;
        private double _bThumb2Point4 = -20;
        private double _eThumb2Point1;
        private double _eThumb2Point2 = -20;
        private double _eThumb2Point3;
        private double _eThumb2Point4;

        /// <summary>
        /// Same as Change1RolyPoint for zone 3 (index 2), using the bThumb2/eThumb2 fields and
        /// ThrdPoints.
        /// </summary>
        private void Change2RolyPoint()
        {
            if (bThumb2Point1 + 5 < 0 || eThumb2Point1 + 2 < 0 || bThumb2Point2 + 5 < 0 || eThumb2Point2 + 3 < 0 || bThumb2Point3 + 5 < 0
                || eThumb2Point3 + 5 < 0 || bThumb2Point4 + 5 < 0 || eThumb2Point4 + 5 < 0) 
            {
                return;
            }

            System.Windows.Point startPoint = new System.Windows.Point(bThumb2Point1 + 5, eThumb2Point1 + 2);
            System.Windows.Point endPoint = new System.Windows.Point(bThumb2Point2 + 5, eThumb2Point2 + 3);
            System.Windows.Point endPointThree = new System.Windows.Point(bThumb2Point3 + 5, eThumb2Point3 + 5);
            System.Windows.Point endPointFour = new System.Windows.Point(bThumb2Point4 + 5, eThumb2Point4 + 5);

            PointCollection pcollection = new PointCollection();
            pcollection.Add(startPoint);
            pcollection.Add(endPoint);
            pcollection.Add(endPointThree);
            pcollection.Add(endPointFour);
            ThrdPoints = pcollection;
        }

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
        /// Corner fields of zone 4 (index 3).
        /// </summary>
        private double _bThumb3Point1 = -20;
        private double _bThumb3Point2 = -20;
        private double _bThumb3Point3 = -20;
        private double _bThumb3Point4 = -20;
        private double _eThumb3Point1;
        private double _eThumb3Point2;
        private double _eThumb3Point3;
        private double _eThumb3Point4;

        /// <summary>
        /// Same as Change1RolyPoint for zone 4 (index 3), using the bThumb3/eThumb3 fields and
        /// ForthPoints.
        /// </summary>
        private void Change3RolyPoint()
        {
            if (bThumb3Point1 + 5 < 0 || eThumb3Point1 + 2 < 0 || bThumb3Point2 + 5 < 0 || eThumb3Point2 + 3 < 0 || bThumb3Point3 + 5 < 0 || eThumb3Point3 + 5 < 0 || bThumb3Point4 + 5 < 0 || eThumb3Point4 + 5 < 0)
            {
                return;
            }

            System.Windows.Point startPoint = new System.Windows.Point(bThumb3Point1 + 5, eThumb3Point1 + 2);
            System.Windows.Point endPoint = new System.Windows.Point(bThumb3Point2 + 5, eThumb3Point2 + 3);
            System.Windows.Point endPointThree = new System.Windows.Point(bThumb3Point3 + 5, eThumb3Point3 + 5);
            System.Windows.Point endPointFour = new System.Windows.Point(bThumb3Point4 + 5, eThumb3Point4 + 5);

            PointCollection pcollection = new PointCollection();
            pcollection.Add(startPoint);
            pcollection.Add(endPoint);
            pcollection.Add(endPointThree);
            pcollection.Add(endPointFour);
            ForthPoints = pcollection;
        }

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
        /// Corner fields of zone 5 (index 4).
        /// </summary>
        private double _bThumb4Point1 = -20;
        private double _bThumb4Point2 = -20;
        private double _bThumb4Point3 = -20;
        private double _bThumb4Point4 = -20;
        private double _eThumb4Point1;
        private double _eThumb4Point2;
        private double _eThumb4Point3;
        private double _eThumb4Point4;

        /// <summary>
        /// Same as Change1RolyPoint for zone 5 (index 4), using the bThumb4/eThumb4 fields and
        /// FifthPoints.
        /// </summary>
        private void Change4RolyPoint()
        {
            if (bThumb4Point1 + 5 < 0 || eThumb4Point1 + 2 < 0 || bThumb4Point2 + 5 < 0 || eThumb4Point2 + 3 < 0 || bThumb4Point3 + 5 < 0 || eThumb4Point3 + 5 < 0 || bThumb4Point4 + 5 < 0 || eThumb4Point4 + 5 < 0)
            {
                return;
            }

            System.Windows.Point startPoint = new System.Windows.Point(bThumb4Point1 + 5, eThumb4Point1 + 2);
            System.Windows.Point endPoint = new System.Windows.Point(bThumb4Point2 + 5, eThumb4Point2 + 3);
            System.Windows.Point endPointThree = new System.Windows.Point(bThumb4Point3 + 5, eThumb4Point3 + 5);
            System.Windows.Point endPointFour = new System.Windows.Point(bThumb4Point4 + 5, eThumb4Point4 + 5);

            PointCollection pcollection = new PointCollection();
            pcollection.Add(startPoint);
            pcollection.Add(endPoint);
            pcollection.Add(endPointThree);
            pcollection.Add(endPointFour);
            FifthPoints = pcollection;
        }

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
        /// The device through which every read, write and playback call goes. Apply and chkPolyePt
        /// return early when it is null, while OnViewLoaded and ShowCurPoly call into it directly.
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
        /// Host that receives the dialog result from SetDialogResult, and through it from Cancel
        /// and CloseAction.
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// Five PolygonInfo entries, index i holding zone i + 1. SaveCurPolygonAttr, chkPolyePt and
        /// CurNameTextChanged edit the entries in place, so the list itself is replaced only in
        /// OnViewLoaded.
        /// </summary>
        public List<PolygonInfo> RectInfos
        {
            get { return _rectInfos; }
            set { _rectInfos = value; OnPropertyChanged("RectInfos"); }
        }

        /// <summary>
        /// Without a DialogParent the result is dropped.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            DialogParent?.SetDialogResult(result);
        }


        /// <summary>
        /// OnPropertyChanged below raises this overridden event directly rather than going through
        /// NotifyOfPropertyChange.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event with whatever name is passed. Nothing checks that the name matches a
        /// property, so a misspelt name leaves the matching binding stale.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }



        /// <summary>
        /// Does nothing. All setup happens in OnViewLoaded, which needs both the view and
        /// CurrentDevice.
        /// </summary>
        public MotionRegionMultisensorViewModel()
        {
            
        }

        /// <summary>
        /// Resets all five zones to visible and unhighlighted. Visibility is written to the backing
        /// fields, so no change notification is raised for it.
        /// </summary>
        private void InitPolygonAttr()
        {
            _polygonVisible1 = Visibility.Visible;
            _polygonVisible2 = Visibility.Visible;
            _polygonVisible3 = Visibility.Visible;
            _polygonVisible4 = Visibility.Visible;
            _polygonVisible5 = Visibility.Visible;
            PolygonOpacity1 = 1;
            StrokeThickness1 = 1;
            BrushFill1 = Brushes.Transparent;
            PolygonOpacity2 = 1;
            StrokeThickness2 = 1;
            BrushFill2 = Brushes.Transparent;
            PolygonOpacity3 = 1;
            StrokeThickness3 = 1;
            BrushFill3 = Brushes.Transparent;
            PolygonOpacity4 = 1;
            StrokeThickness4 = 1;
            BrushFill4 = Brushes.Transparent;
            PolygonOpacity5 = 1;
            StrokeThickness5 = 1;
            BrushFill5 = Brushes.Transparent;
        }

        /// <summary>
        /// Builds the five zones with default names and colours, wires the view and, unless hosted
        /// as a tab, starts the timer that loads rules and live video. Rule data is not read here;
        /// chkPolyePt fills it in later. CurrentDevice must be set before the view loads.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Cleared so that frames are drawn again when the same instance is shown after an
            // earlier unload set it.
            bisexit = false;
            // Written to the field so that the guard in SelectionChanged skips saving while no
            // zone has been selected yet.
            _curSelIntex = -1;
            // The cast gives null for any other view type, and the next line then throws
            // NullReferenceException.
            locView = GetView() as MotionRegionMultisensorView;
            // Makes this instance the view's DataContext, so the view's bindings read the
            // properties above.
            locView.DataContext = this;
            // The firmware check is tri-state. For null neither branch below runs and the name box
            // keeps the state the view gave it.
            bool? isVvtk = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);
            // Read once, before the zones are built. If RuleNames is still null, GetNickNames
            // returns empty names, so every zone starts unnamed when the name box is editable.
            string[] names = RuleNames;

            // For a bool? the comparison already excludes null, so each branch runs only for a
            // definite firmware result.
            if (isVvtk != null && isVvtk == false)
            {
                locView.curName.IsEnabled = true;
            }
            else if(isVvtk != null && isVvtk == true)
            {
                locView.curName.IsEnabled = false;
            }
            InitPolygonAttr();
            // Zones get fixed outline colours by index: red, orange, green, deep sky blue and deep
            // pink for indices 0 to 4.
            List<PolygonInfo> polygonInfos = new List<PolygonInfo>();
            PolygonInfo ptwo = new PolygonInfo();
            ptwo.StrName = "Zone 1";
            // Names come from RuleNames only when the name box is editable; otherwise the fixed
            // label is used. An empty result leaves the zone unnamed, and ShowCurPoly and Apply
            // skip it.
            ptwo.NickName = (locView.curName.IsEnabled == true ? GetNickNames(names, "Zone 1", 0) : "Zone 1");
            System.Windows.Media.Brush brushTwo = new SolidColorBrush(System.Windows.Media.Colors.Red);
            ptwo.ItmColor = brushTwo;
            // Stays false until chkPolyePt fills this zone from a device rule.
            ptwo.CurrentSetData = false;
            polygonInfos.Add(ptwo);

            PolygonInfo p1 = new PolygonInfo();
            System.Windows.Media.Brush brusrOne = new SolidColorBrush(System.Windows.Media.Colors.Orange);
            p1.ItmColor = brusrOne;
            p1.CurrentSetData = false;
            p1.StrName = "Zone 2";
            p1.NickName = (locView.curName.IsEnabled == true ? GetNickNames(names, "Zone 2", 1) : "Zone 2");
            polygonInfos.Add(p1);

            PolygonInfo p3 = new PolygonInfo();
            System.Windows.Media.Brush brush2 = new SolidColorBrush(System.Windows.Media.Colors.Green);
            p3.ItmColor = brush2;
            p3.StrName = "Zone 3";
            p3.NickName = (locView.curName.IsEnabled == true ? GetNickNames(names,"Zone 3",2) : "Zone 3");
            p3.CurrentSetData = false;
            polygonInfos.Add(p3);

            PolygonInfo p4 = new PolygonInfo();
            System.Windows.Media.Brush brush3 = new SolidColorBrush(System.Windows.Media.Colors.DeepSkyBlue);
            p4.ItmColor = brush3;
            p4.StrName = "Zone 4";
            p4.NickName = (locView.curName.IsEnabled == true ? GetNickNames(names, "Zone 4", 3) : "Zone 4");
            p4.CurrentSetData = false;
            polygonInfos.Add(p4);

            PolygonInfo p5 = new PolygonInfo();
            System.Windows.Media.Brush brush4 = new SolidColorBrush(System.Windows.Media.Colors.DeepPink);
            p5.ItmColor = brush4;
            p5.StrName = "Zone 5";
            p5.NickName = (locView.curName.IsEnabled == true ? GetNickNames(names, "Zone 5", 4) : "Zone 5");
            p5.CurrentSetData = false;
            polygonInfos.Add(p5);

            // The list is assigned once, after all five entries are built, so RectInfos raises its
            // change event a single time.
            RectInfos = polygonInfos;

            // CurItemSize is 0 at this point, so the preview starts as four points on the canvas
            // centre. Size 0 on a 400 x 300 canvas puts all four at (200, 150).
            ChangeItemSize();
            ItemSizeShow = Visibility.Collapsed;
            // -1 means no zone is highlighted.
            CurActIndex = -1;
            locView.cboSelRegion.SelectedIndex = 0;
            // Also set directly, so CurSelIndex is 0 whether or not setting the combo box raised a
            // selection change.
            CurSelIndex = 0;
            // Native handle of the video panel. WPF cannot draw the zones over a native window,
            // so Timer_Tick plays the live video into dtRgbData, which paints it as BackImage.
            _showhwnd = locView.pl_Content.Handle;
            // Each frame is marshalled to the UI thread with Invoke, which blocks the calling
            // thread until the frame has been copied into the bitmap.
            dtRgbData = (data, width, height) => locView.Dispatcher.Invoke(() =>
            {
                if (bisexit)
                {
                    return;
                }
                // A new bitmap is made only for the first frame or when the frame size changes.
                // Otherwise the pixels go into the existing bitmap, and BackImage is not
                // reassigned for each frame.
                var bitmap = BackImage?.ImageSource as WriteableBitmap;
                if (bitmap == null || bitmap.PixelWidth != width || bitmap.PixelHeight != height)
                {
                    // 96 DPI makes one bitmap pixel one device-independent unit. Bgr32 stores four
                    // bytes per pixel with no alpha.
                    BackImage = new ImageBrush(bitmap = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgr32, null));
                }
                // Stride is width * 4 bytes because Bgr32 uses four bytes per pixel. A 640-wide
                // frame gives 2560 bytes per row, so data must hold at least height rows of that
                // size.
                bitmap.WritePixels(new Int32Rect(0, 0, width, height), data, width * 4, 0);
            });

            // As a tab sub-view the timer is not started here; OnShowView starts it instead.
            if (!IsTabSubView)
            {
                // The timer is held only in a local. An enabled DispatcherTimer is kept alive by
                // the dispatcher, and Timer_Tick stops it through sender.
                DispatcherTimer _timer = new DispatcherTimer();
                // Ticks every 500 ms, but Timer_Tick acts only once 1000 ms have passed since
                // _start.
                _timer.Interval = TimeSpan.FromMilliseconds(500);
                // _start is taken when the timer is created, so the first load runs about one
                // second after the view loads.
                _start = Environment.TickCount;
                _timer.Tick += Timer_Tick;
                _timer.IsEnabled = true;
            }

            // When isVvtk is false the corner handles of zones 2 to 5 are disabled here; zone 1's
            // are disabled by ShowCurPoly.
            if (isVvtk != null && isVvtk == false)
            {
                DisableThumbPoint2();
                DisableThumbPoint3();
                DisableThumbPoint4();
                DisableThumbPoint5();
            }
        }

        /// <summary>
        /// Returns NickNames[i] only when i is the last index of the array and that entry is not
        /// blank; in every other case it returns an empty string. Example: with five entries, i = 4
        /// returns entry 4 and i = 0 to 3 return "". Both branches below return the same entry, so
        /// compare does not change the result.
        /// </summary>
        private static string GetNickNames(string[] NickNames,string compare,int i)
        {
            string strRes = (string.Empty);
            if(NickNames == null || NickNames.Length <= i || string.IsNullOrWhiteSpace(NickNames[i]))
            {
                return strRes;
            }
            else if(NickNames.Length>i+1)
            {
                return strRes;
            }

            if(NickNames[i].Equals(compare))
            {
                strRes = NickNames[i];
                return strRes;
            }
            else if(NickNames[i].Length>0)
            {
                strRes = NickNames[i];
                return strRes;
            }

            return strRes;
        }

        protected override void OnViewReady(object view)
        {
            base.OnViewReady(view);
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Reports Cancel to the dialog host. Edits held in RectInfos or the bound fields are not
        /// sent to the device.
        /// </summary>
        public void Cancel()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Loads the stored corners of zone curIndex into its bound fields and sets its visibility
        /// and handle state; zones with no name are skipped. With isVvtk false, LstPoints must hold
        /// four points since they are read unchecked, the handles are disabled, and an unarmed zone
        /// is hidden while an armed one keeps its current visibility. With isVvtk true the handles
        /// are enabled, corners are copied only when four points exist, and visibility follows
        /// Armed both ways. With isVvtk null nothing is loaded.
        /// </summary>
        private void ShowCurPoly(int curIndex)
        {
            // The upper bound is Max_Rect_Count, not RectInfos.Count. chkPolyePt calls this for
            // all five entries, so zones at or beyond RuleNames.Length are not loaded into the
            // editor.
            if (Max_Rect_Count <= curIndex || curIndex<0)
                return;

            PolygonInfo PolyInfo = RectInfos[curIndex];

            if (string.IsNullOrEmpty(PolyInfo.NickName))
            {
                return;
            }

            // Queried again on each call, so one chkPolyePt load runs the firmware check up to
            // five times, once per named zone.
            bool? isVvtk = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);
            if (curIndex == 0)
            {
                if (isVvtk != null && isVvtk == false)
                {
                    locView.curName.IsEnabled = true;
                    // In this branch the points are indexed without checks. A list with fewer than
                    // four points throws an index error, and a null list throws
                    // NullReferenceException. Zones 2 to 5 below read their points the same way.
                    bThumb1Point1 = PolyInfo.LstPoints[0].X;
                    bThumb1Point2 = PolyInfo.LstPoints[1].X;
                    bThumb1Point3 = PolyInfo.LstPoints[2].X;
                    bThumb1Point4 = PolyInfo.LstPoints[3].X;


                    eThumb1Point1 = PolyInfo.LstPoints[0].Y;
                    eThumb1Point2 = PolyInfo.LstPoints[1].Y;
                    eThumb1Point3 = PolyInfo.LstPoints[2].Y;
                    eThumb1Point4 = PolyInfo.LstPoints[3].Y;
                    if (!PolyInfo.Armed)
                    {
                        CurPolygonVisb1 = Visibility.Collapsed;
                    }
                    DisableThumbPoint1();
                } else if (isVvtk != null && isVvtk == true)
                {
                    locView.curName.IsEnabled = false;
                    EnableThumbPoint1();
                    if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                    {
                        if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                        {
                            bThumb1Point1 = PolyInfo.LstPoints[0].X;
                            bThumb1Point2 = PolyInfo.LstPoints[1].X;
                            bThumb1Point3 = PolyInfo.LstPoints[2].X;
                            bThumb1Point4 = PolyInfo.LstPoints[3].X;
                            eThumb1Point1 = PolyInfo.LstPoints[0].Y;
                            eThumb1Point2 = PolyInfo.LstPoints[1].Y;
                            eThumb1Point3 = PolyInfo.LstPoints[2].Y;
                            eThumb1Point4 = PolyInfo.LstPoints[3].Y;
                        }
                        // For zones 1 and 2 the visibility is set only when four points exist, so
                        // a zone without stored corners keeps its previous visibility.
                        CurPolygonVisb1 = PolyInfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                    }
                }

            }
            else if (curIndex == 1)
            {
                // The outer null test wraps both firmware branches, which behave as they do for
                // zone 1. Zones 3 and 4 use the same layout.
                if (isVvtk != null)
                {
                    if (isVvtk != null && isVvtk == false)
                    {
                        locView.curName.IsEnabled = true;
                        bPoint = PolyInfo.LstPoints[0].X;
                        ePoint = PolyInfo.LstPoints[0].Y;
                        bPoint2 = PolyInfo.LstPoints[1].X;
                        ePoint2 = PolyInfo.LstPoints[1].Y;
                        bPoint3 = PolyInfo.LstPoints[2].X;
                        ePoint3 = PolyInfo.LstPoints[2].Y;
                        bPoint4 = PolyInfo.LstPoints[3].X;
                        ePoint4 = PolyInfo.LstPoints[3].Y;
                        if (!PolyInfo.Armed)
                        {
                            CurPolygonVisb2 = Visibility.Collapsed;
                        }
                        DisableThumbPoint2();
                    } else if (isVvtk != null && isVvtk == true)
                    {
                        locView.curName.IsEnabled = false;
                        EnableThumbPoint2();
                        if ((PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4))
                        {
                            if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                            {
                                bPoint = PolyInfo.LstPoints[0].X;
                                ePoint = PolyInfo.LstPoints[0].Y;
                                bPoint2 = PolyInfo.LstPoints[1].X;
                                ePoint2 = PolyInfo.LstPoints[1].Y;
                                bPoint3 = PolyInfo.LstPoints[2].X;
                                ePoint3 = PolyInfo.LstPoints[2].Y;
                                bPoint4 = PolyInfo.LstPoints[3].X;
                                ePoint4 = PolyInfo.LstPoints[3].Y;

                            }

                            CurPolygonVisb2 = PolyInfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                        }
                    }
                }
                
            }
            else if (curIndex == 2)
            {
                if (isVvtk != null)
                {
                    if (isVvtk != null && isVvtk == false)
                    {
                        locView.curName.IsEnabled = true;
                        bThumb2Point1 = PolyInfo.LstPoints[0].X;
                        eThumb2Point1 = PolyInfo.LstPoints[0].Y;
                        bThumb2Point2 = PolyInfo.LstPoints[1].X;
                        eThumb2Point2 = PolyInfo.LstPoints[1].Y;
                        bThumb2Point3 = PolyInfo.LstPoints[2].X;
                        eThumb2Point3 = PolyInfo.LstPoints[2].Y;
                        bThumb2Point4 = PolyInfo.LstPoints[3].X;
                        eThumb2Point4 = PolyInfo.LstPoints[3].Y;
                        if (!PolyInfo.Armed)
                        {
                            CurPolygonVisb3 = Visibility.Collapsed;
                        }
                        DisableThumbPoint3();
                    } else if (isVvtk != null && isVvtk == true)
                    {
                        locView.curName.IsEnabled = false;
                        EnableThumbPoint3();
                        if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                        {
                            bThumb2Point1 = PolyInfo.LstPoints[0].X;
                            eThumb2Point1 = PolyInfo.LstPoints[0].Y;
                            bThumb2Point2 = PolyInfo.LstPoints[1].X;
                            eThumb2Point2 = PolyInfo.LstPoints[1].Y;
                            bThumb2Point3 = PolyInfo.LstPoints[2].X;
                            eThumb2Point3 = PolyInfo.LstPoints[2].Y;
                            bThumb2Point4 = PolyInfo.LstPoints[3].X;
                            eThumb2Point4 = PolyInfo.LstPoints[3].Y;
                        }
                        // Unlike zones 1 and 2, visibility here follows Armed even when no corners
                        // were copied. The same holds for zones 4 and 5.
                        CurPolygonVisb3 = PolyInfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
            else if (curIndex == 3)
            {
                if (isVvtk != null)
                {
                    if (isVvtk != null && isVvtk == false)
                    {
                        locView.curName.IsEnabled = true;
                        bThumb3Point1 = PolyInfo.LstPoints[0].X;
                        eThumb3Point1 = PolyInfo.LstPoints[0].Y;
                        bThumb3Point2 = PolyInfo.LstPoints[1].X;
                        eThumb3Point2 = PolyInfo.LstPoints[1].Y;
                        bThumb3Point3 = PolyInfo.LstPoints[2].X;
                        eThumb3Point3 = PolyInfo.LstPoints[2].Y;
                        bThumb3Point4 = PolyInfo.LstPoints[3].X;
                        eThumb3Point4 = PolyInfo.LstPoints[3].Y;
                        if (!PolyInfo.Armed)
                        {
                            CurPolygonVisb4 = Visibility.Collapsed;
                        }
                        DisableThumbPoint4();
                    }else if (isVvtk != null && isVvtk == true)
                    {
                        locView.curName.IsEnabled = false;
                        EnableThumbPoint4();
                        if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                        {
                            bThumb3Point1 = PolyInfo.LstPoints[0].X;
                            eThumb3Point1 = PolyInfo.LstPoints[0].Y;
                            bThumb3Point2 = PolyInfo.LstPoints[1].X;
                            eThumb3Point2 = PolyInfo.LstPoints[1].Y;
                            bThumb3Point3 = PolyInfo.LstPoints[2].X;
                            eThumb3Point3 = PolyInfo.LstPoints[2].Y;
                            bThumb3Point4 = PolyInfo.LstPoints[3].X;
                            eThumb3Point4 = PolyInfo.LstPoints[3].Y;
                        }
                        CurPolygonVisb4 = PolyInfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                    }
                }
            }
            else if (curIndex == 4)
            {
                if (isVvtk != null && isVvtk == false)
                {
                    locView.curName.IsEnabled = true;
                    bThumb4Point1 = PolyInfo.LstPoints[0].X;
                    eThumb4Point1 = PolyInfo.LstPoints[0].Y;
                    bThumb4Point2 = PolyInfo.LstPoints[1].X;
                    eThumb4Point2 = PolyInfo.LstPoints[1].Y;
                    bThumb4Point3 = PolyInfo.LstPoints[2].X;
                    eThumb4Point3 = PolyInfo.LstPoints[2].Y;
                    bThumb4Point4 = PolyInfo.LstPoints[3].X;
                    eThumb4Point4 = PolyInfo.LstPoints[3].Y;
                    if (!PolyInfo.Armed)
                    {
                        CurPolygonVisb5 = Visibility.Collapsed;
                    }
                    DisableThumbPoint5();
                } else if(isVvtk != null && isVvtk == true)
                {
                    locView.curName.IsEnabled = false;
                    EnableThumbPoint5();
                    if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                    {
                        bThumb4Point1 = PolyInfo.LstPoints[0].X;
                        eThumb4Point1 = PolyInfo.LstPoints[0].Y;
                        bThumb4Point2 = PolyInfo.LstPoints[1].X;
                        eThumb4Point2 = PolyInfo.LstPoints[1].Y;
                        bThumb4Point3 = PolyInfo.LstPoints[2].X;
                        eThumb4Point3 = PolyInfo.LstPoints[2].Y;
                        bThumb4Point4 = PolyInfo.LstPoints[3].X;
                        eThumb4Point4 = PolyInfo.LstPoints[3].Y;
                    }
                    CurPolygonVisb5 = PolyInfo.Armed ? Visibility.Visible : Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Corner handles: thm1 belongs to zone index 0, thm2 to index 1 and so on up to thm5 for
        /// index 4.
        /// </summary>
        private void DisableThumbPoint1()
        {
            // Only IsEnabled changes. The handles stay visible and keep their positions.
            locView.thm1First.IsEnabled = false;
            locView.thm1Snd.IsEnabled = false;
            locView.thm1Thrd.IsEnabled = false;
            locView.thm1Forth.IsEnabled = false;
        }

        private void EnableThumbPoint1()
        {
            locView.thm1First.IsEnabled = true;
            locView.thm1Snd.IsEnabled = true;
            locView.thm1Thrd.IsEnabled = true;
            locView.thm1Forth.IsEnabled = true;
        }

        private void DisableThumbPoint2()
        {
            locView.thm2First.IsEnabled = false;
            locView.thm2Snd.IsEnabled = false;
            locView.thm2Thrd.IsEnabled = false;
            locView.thm2Forth.IsEnabled = false;
        }

        private void EnableThumbPoint2()
        {
            locView.thm2First.IsEnabled = true;
            locView.thm2Snd.IsEnabled = true;
            locView.thm2Thrd.IsEnabled = true;
            locView.thm2Forth.IsEnabled = true;
        }

        private void DisableThumbPoint3()
        {
            locView.thm3First.IsEnabled = false;
            locView.thm3Snd.IsEnabled = false;
            locView.thm3Thrd.IsEnabled = false;
            locView.thm3Forth.IsEnabled = false;
        }
        private void EnableThumbPoint3()
        {
            locView.thm3First.IsEnabled = true;
            locView.thm3Snd.IsEnabled = true;
            locView.thm3Thrd.IsEnabled = true;
            locView.thm3Forth.IsEnabled = true;
        }

        private void DisableThumbPoint4()
        {
            locView.thm4First.IsEnabled = false;
            locView.thm4Snd.IsEnabled = false;
            locView.thm4Thrd.IsEnabled = false;
            locView.thm4Forth.IsEnabled = false;
        }
        private void EnableThumbPoint4()
        {
            locView.thm4First.IsEnabled = true;
            locView.thm4Snd.IsEnabled = true;
            locView.thm4Thrd.IsEnabled = true;
            locView.thm4Forth.IsEnabled = true;
        }

        private void DisableThumbPoint5()
        {
            locView.thm5First.IsEnabled = false;
            locView.thm5Snd.IsEnabled = false;
            locView.thm5Thrd.IsEnabled = false;
            locView.thm5Forth.IsEnabled = false;
        }
        private void EnableThumbPoint5()
        {
            locView.thm5First.IsEnabled = true;
            locView.thm5Snd.IsEnabled = true;
            locView.thm5Thrd.IsEnabled = true;
            locView.thm5Forth.IsEnabled = true;
        }

        /// <summary>
        /// Has the same result as Cancel. Nothing is saved or sent.
        /// </summary>
        public void CloseAction()
        {
            SetDialogResult(DialogResult.Cancel);
        }

        /// <summary>
        /// Writes every named zone to the device and logs the outcome; without a device nothing
        /// happens.
        /// </summary>
        public void Apply()
        {
            if (CurrentDevice == null)
                return;

            // The selected zone's edits live only in the bound fields until the selection changes,
            // so they are copied into RectInfos first or they would not be written.
            SaveCurPolygonAttr(CurSelIndex);

            // Read once so every zone converts against the same canvas size.
            double width = locView.canvasDrawingArea.Width;
            double height = locView.canvasDrawingArea.Height;

            bool? isVvtk = CurrentDevice.IsVVTKFirmware(CurrentDevice.FirmwareVersion);

            try
            {
                int i = 0, nIndex = 0;
                // One parent log entry is created as a success before any zone is written, and
                // each zone adds its own success or failure detail under it. An exception adds a
                // separate failure entry and leaves the parent as it is.
                Guid uLog = LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogMotionDetectStratRes"));

                // Zones are visited in list order, index 0 to 4, so rules are written and their
                // log details added in zone order.
                foreach (PolygonInfo rect in RectInfos)
                {
                    i++;

                    // Zones with an empty name, or without four corner points, are treated as
                    // unused and are neither created nor modified.
                    if (!string.IsNullOrEmpty(rect.NickName) && rect.LstPoints != null && rect.LstPoints.Count >= 4)
                    {

                        // A fresh rule object is made for each zone. Only the armed flag, size,
                        // polygon, name and sensitivity are filled in.
                        DeviceCLR.MotionRegion p = new DeviceCLR.MotionRegion();
                        p._Armed = rect.Armed;
                        p._ItemSize = rect.ItemSize;
                        // Exactly four corners are sent even if LstPoints holds more. Points after
                        // the fourth are ignored.
                        p._Polygon = new DeviceCLR.Point[4];
                        for (int ne = 0; ne < 4; ne++)
                        {
                            p._Polygon[ne] = new DeviceCLR.Point();
                            // Canvas pixels become percent of the canvas size; chkPolyePt applies
                            // the inverse when reading. Example: width 640 and X 160 give 160 *
                            // 100 / 640 = 25.0. Only zones with at least four points in
                            // LstPoints reach this point.
                            p._Polygon[ne]._x = (float)(rect.LstPoints[ne].X * 100.0 / width);
                            p._Polygon[ne]._y = (float)(rect.LstPoints[ne].Y * 100.0 / height);
                        }
                        // The zone's name becomes the rule name. chkPolyePt later copies a fetched
                        // rule's name back into NickName.
                        p._RuleName = rect.NickName;
                        // Every zone is written with the same sensitivity, the single SensData
                        // value.
                        p._Sensitivity = SensData;
                        // er starts at -1 and only the device calls overwrite it. When the
                        // firmware check returns null neither call is made, so the zone is logged
                        // as a failure.
                        int er = -1;
                        // With this firmware result every named zone goes through
                        // ModifyMotionRule, and CreateMotionRule is not used.
                        if (isVvtk != null && isVvtk == true)
                        {
                            CurrentDevice.ModifyMotionRule(Token, p, out er);
                        }
                        else if (isVvtk != null && isVvtk == false)
                        {
                            // nIndex advances only for zones that have a name, so RuleNames is
                            // read by the count of named zones handled so far, not by the zone's
                            // position in RectInfos. A non-empty entry means the rule is modified;
                            // an empty one means it is created. An index past the end of RuleNames
                            // throws and lands in the catch.
                            if(!string.IsNullOrEmpty(RuleNames[nIndex]))
                            {
                                CurrentDevice.ModifyMotionRule(Token, p, out er);

                            }
                            else { CurrentDevice.CreateMotionRule(Token, p, out er);   }
                        }

                        // Incremented for every named zone that reaches this point, including
                        // zones whose write failed.
                        nIndex++;

                        // Only 0 counts as success. The -1 start value and every other code are
                        // logged as failures.
                        if (er == 0)
                        {
                            LogDetail ld = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_SUCCESS, LogInterface.GetDynamicResByKey("LogMotionConfigSuccRes"));
                            List<LogDetail> llog1 = new List<LogDetail>();
                            llog1.Add(ld);
                            LogInterface.GetInstance().AddLogDetails(uLog, llog1);
                        }
                        else
                        {
                            LogDetail ld = new LogDetail(CurrentDevice, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogMotionConfigFailRes"));
                            List<LogDetail> llog1 = new List<LogDetail>();
                            llog1.Add(ld);
                            LogInterface.GetInstance().AddLogDetails(uLog, llog1);
                        }
                    }
                }

                // The result banner is hidden again after 2 seconds by timer_ShowRsult, which
                // stops its own timer so it fires once.
                locView.showResult.Visibility = Visibility.Visible;
                // A new timer is made on each Apply. Two quick presses start two timers, and the
                // first to fire hides the banner for both.
                System.Windows.Threading.DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();
                _timer.Interval = TimeSpan.FromMilliseconds(2000);
                _timer.Tick += timer_ShowRsult;
                _timer.IsEnabled = true;
            }
            catch (Exception)
            {
                // Any exception ends the loop, including an index past the end of RuleNames. Zones
                // after the failing one are not written, and the result banner is not shown.
                LogInterface.GetInstance().AddLogToSys(LogInterface.GetInstance().Region_INFO_Save, LogInterface.GetInstance().RESULTE_FAIL, LogInterface.GetDynamicResByKey("LogMotionDetectStratFailRes"));
            }
        }

        private void timer_ShowRsult(object sender, System.EventArgs e)
        {
            locView.showResult.Visibility = Visibility.Collapsed; 
            ((System.Windows.Threading.DispatcherTimer)sender).IsEnabled = false;
        }

        /// <summary>
        /// Tab-hosted views keep playback running when unloaded; otherwise playback is stopped and
        /// bisexit is set.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (IsTabSubView)
                return;

            bisexit = true;

            if (_currentDevice != null)
            {
                // Uses the one-argument stop for channel 0, while Timer_Tick stops and starts
                // CurShowIndex together with the panel handle.
                _currentDevice.StopPlayLiveVm(0);
                _bIsShow = true;
            }
        }

        /// <summary>
        /// The size preview shows only while the pointer is over the size slider.
        /// SizeSld_MouseLeave collapses it again.
        /// </summary>
        public void SizeSld_MouseEnter(object sender, MouseEventArgs e)
        {
            ItemSizeShow = Visibility.Visible;
        }

        public void SizeSld_MouseLeave(object sender, MouseEventArgs e)
        {
            ItemSizeShow = Visibility.Collapsed;
        }

        /// <summary>
        /// base.TryClose is not called, so this only sets bisexit; closing goes through
        /// SetDialogResult.
        /// </summary>
        public override void TryClose(bool? dialogResult = default(bool?))
        {
            bisexit = true;
        }

        /// <summary>
        /// Handler for the armed checkbox of the selected zone. Checking shows the zone and makes
        /// it the highlighted one; unchecking hides it and, if it was highlighted, drops the
        /// highlight and sets CurActIndex to -1.
        /// </summary>
        public void ChOneData(object sender, EventArgs e)
        {
            CheckBox s = sender as CheckBox;
            if (s == null)
                return;

            // A null IsChecked, from a three-state box, counts as checked.
            bool bVisibel = s.IsChecked == false ? false : true; ;
            // This handler does not write Armed. RectInfos gets the armed value only when
            // SaveCurPolygonAttr copies DetectFlag. Example: zone 2 is highlighted and zone 3 is
            // selected and unchecked. CurActIndex stays 1, and the final call re-applies zone 2's
            // highlight.
            if (CurSelIndex == 0)
            {
                // Zone 1 sets visibility before the highlight change and the other zones set it
                // after. The end state is the same.
                CurPolygonVisb1 = bVisibel ? Visibility.Visible : Visibility.Collapsed;
                if(bVisibel)
                {
                   CurActIndex = 0;
                }
                else
                {
                    if (CurActIndex == CurSelIndex)
                    {
                        CurActIndex = -1;
                        StrokeThickness1 = 1;
                        BrushFill1 = Brushes.Transparent;
                        PolygonOpacity1 = 1;
                    }
                }
            }
            else if (CurSelIndex == 1)
            {
                if (!bVisibel)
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
                CurPolygonVisb2 = bVisibel ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 2)
            {
                if (!bVisibel)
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
                    CurActIndex = (CurSelIndex);
                }
                CurPolygonVisb3 = bVisibel ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 3)
            {
                if (!bVisibel)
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
                    CurActIndex = (CurSelIndex);
                }
                CurPolygonVisb4 = bVisibel ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 4)
            {
                if (!bVisibel)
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
                    CurActIndex = (CurSelIndex);
                }
                CurPolygonVisb5 = bVisibel ? Visibility.Visible : Visibility.Collapsed;
            }

            // With CurActIndex at -1 this changes nothing.
            ChangePolygonAttr(CurActIndex);
        }
        /// <summary>
        /// Highlight style is stroke 3 with a white fill at 0.2 opacity; UnChangePolygonAttr
        /// restores stroke 1, transparent fill and opacity 1. Indices outside 0 to 4 change
        /// nothing.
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
        }
        /// <summary>
        /// Passing -1 matches no branch, so SelectionChanged can call this safely while no zone is
        /// highlighted.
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

        }
        /// <summary>
        /// Copies the editor fields of one zone back into RectInfos. Size and armed flag go to
        /// ncurInd, name and corners to CurSelIndex; both callers pass CurSelIndex, so they reach
        /// the same zone. Corners are stored in order top-left, top-right, bottom-right,
        /// bottom-left.
        /// </summary>
        private void SaveCurPolygonAttr(int ncurInd)
        {
            if (Max_Rect_Count <= ncurInd || ncurInd<0 )
                return;


            // ItemSize and Armed come from the editor's current CurItemSize and DetectFlag, so the
            // values on screen when the selection changes or Apply runs are what gets stored.
            RectInfos[ncurInd].ItemSize = CurItemSize;
            RectInfos[CurSelIndex].NickName = Nickname;
            RectInfos[ncurInd].Armed = DetectFlag;
            // An existing list is cleared in place rather than replaced.
            if (RectInfos[CurSelIndex].LstPoints != null)
            {
                RectInfos[CurSelIndex].LstPoints.Clear();
            }
            else
            {
                RectInfos[CurSelIndex].LstPoints = new PointCollection();
            }

            if (ncurInd == 0)
            {
                System.Windows.Point p1 = new System.Windows.Point();
                // An undrawn zone still holds its initial X of -20 and Y of 0. If such a zone has
                // a name, Apply sends X = -20 * 100 / 640 = -3.125 percent on a 640-wide canvas.
                p1.X = bThumb1Point1;
                p1.Y = eThumb1Point1;
                RectInfos[CurSelIndex].LstPoints.Add(p1);

                System.Windows.Point p2 = new System.Windows.Point();
                p2.X = bThumb1Point2;
                p2.Y = eThumb1Point2;
                RectInfos[CurSelIndex].LstPoints.Add(p2);

                System.Windows.Point p3 = new System.Windows.Point();
                p3.X = bThumb1Point3;
                p3.Y = eThumb1Point3;
                RectInfos[CurSelIndex].LstPoints.Add(p3);

                System.Windows.Point p4 = new System.Windows.Point();
                p4.X = bThumb1Point4;
                p4.Y = eThumb1Point4;
                RectInfos[CurSelIndex].LstPoints.Add(p4);
            }
            else if (ncurInd == 1)
            {
                System.Windows.Point p1 = new System.Windows.Point();
                p1.X = bPoint;
                p1.Y = ePoint;
                RectInfos[CurSelIndex].LstPoints.Add(p1);

                System.Windows.Point p2 = new System.Windows.Point();
                p2.X = bPoint2;
                p2.Y = ePoint2;
                RectInfos[CurSelIndex].LstPoints.Add(p2);

                System.Windows.Point p3 = new System.Windows.Point();
                p3.X = bPoint3;
                p3.Y = ePoint3;
                RectInfos[CurSelIndex].LstPoints.Add(p3);

                System.Windows.Point p4 = new System.Windows.Point();
                p4.X = bPoint4;
                p4.Y = ePoint4;
                RectInfos[CurSelIndex].LstPoints.Add(p4);
            }
            else if (ncurInd == 2)
            {
                System.Windows.Point p1 = new System.Windows.Point();
                p1.X = bThumb2Point1;
                p1.Y = eThumb2Point1;
                RectInfos[CurSelIndex].LstPoints.Add(p1);

                System.Windows.Point p2 = new System.Windows.Point();
                p2.X = bThumb2Point2;
                p2.Y = eThumb2Point2;
                RectInfos[CurSelIndex].LstPoints.Add(p2);

                System.Windows.Point p3 = new System.Windows.Point();
                p3.X = bThumb2Point3;
                p3.Y = eThumb2Point3;
                RectInfos[CurSelIndex].LstPoints.Add(p3);

                System.Windows.Point p4 = new System.Windows.Point();
                p4.X = bThumb2Point4;
                p4.Y = eThumb2Point4;
                RectInfos[CurSelIndex].LstPoints.Add(p4);

            }
            else if (ncurInd == 3)
            {
                System.Windows.Point p1 = new System.Windows.Point();
                p1.X = bThumb3Point1;
                p1.Y = eThumb3Point1;
                RectInfos[CurSelIndex].LstPoints.Add(p1);

                System.Windows.Point p2 = new System.Windows.Point();
                p2.X = bThumb3Point2;
                p2.Y = eThumb3Point2;
                RectInfos[CurSelIndex].LstPoints.Add(p2);

                System.Windows.Point p3 = new System.Windows.Point();
                p3.X = bThumb3Point3;
                p3.Y = eThumb3Point3;
                RectInfos[CurSelIndex].LstPoints.Add(p3);

                System.Windows.Point p4 = new System.Windows.Point();
                p4.X = bThumb3Point4;
                p4.Y = eThumb3Point4;
                RectInfos[CurSelIndex].LstPoints.Add(p4);

            }
            else if (ncurInd == 4)
            {
                System.Windows.Point p1 = new System.Windows.Point();
                p1.X = bThumb4Point1;
                p1.Y = eThumb4Point1;
                RectInfos[CurSelIndex].LstPoints.Add(p1);

                System.Windows.Point p2 = new System.Windows.Point();
                p2.X = bThumb4Point2;
                p2.Y = eThumb4Point2;
                RectInfos[CurSelIndex].LstPoints.Add(p2);

                System.Windows.Point p3 = new System.Windows.Point();
                p3.X = bThumb4Point3;
                p3.Y = eThumb4Point3;
                RectInfos[CurSelIndex].LstPoints.Add(p3);

                System.Windows.Point p4 = new System.Windows.Point();
                p4.X = bThumb4Point4;
                p4.Y = eThumb4Point4;
                RectInfos[CurSelIndex].LstPoints.Add(p4);
            }
        }

        /// <summary>
        /// The outgoing zone is saved before CurSelIndex changes, otherwise its edits would be
        /// lost. The incoming zone is then loaded into the editor: a named zone locks the name box
        /// and allows saving, an unnamed one unlocks it, marks its border red and blocks saving.
        /// </summary>
        public void SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a ComboBox sender is handled. Any other sender returns before anything is
            // saved.
            ComboBox item = sender as ComboBox;
            if (item == null)
                return;

            if (Max_Rect_Count > CurSelIndex && CurSelIndex >= 0)
                SaveCurPolygonAttr(CurSelIndex);

            CurSelIndex = item.SelectedIndex;

            if (Max_Rect_Count <= CurSelIndex)
                return;

            PolygonInfo PolyInfo = RectInfos[CurSelIndex];
            // CurItemSize's setter rebuilds the size preview at once, so the preview matches the
            // incoming zone.
            CurItemSize = PolyInfo.ItemSize;
            Nickname = PolyInfo.NickName;
            DetectFlag = PolyInfo.Armed;
            if (!string.IsNullOrEmpty(Nickname))
            {
                AllowSave = true;
                locView.curName.IsEnabled = false;
                BorderNickname = "#808080";
            }
            else
            {
                AllowSave = false;
                locView.curName.IsEnabled = true;
                BorderNickname = "Red";
            }

            // Unlike ShowCurPoly, this ignores the firmware result. Corners are loaded whenever
            // four points exist, and handle enablement is left as it was.
            if (CurSelIndex == 0)
            {
                // Corners are copied only when four points exist; otherwise the fields keep their
                // previous values.
                if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                {
                    bThumb1Point1 = PolyInfo.LstPoints[0].X;
                    eThumb1Point1 = PolyInfo.LstPoints[0].Y;
                    bThumb1Point2 = PolyInfo.LstPoints[1].X;
                    eThumb1Point2 = PolyInfo.LstPoints[1].Y;
                    bThumb1Point3 = PolyInfo.LstPoints[2].X;
                    eThumb1Point3 = PolyInfo.LstPoints[2].Y;
                    bThumb1Point4 = PolyInfo.LstPoints[3].X;
                    eThumb1Point4 = PolyInfo.LstPoints[3].Y;
                }
            }
            else if (CurSelIndex == 1)
            {
                if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                {
                    bPoint = PolyInfo.LstPoints[0].X;
                    ePoint = PolyInfo.LstPoints[0].Y;
                    bPoint2 = PolyInfo.LstPoints[1].X;
                    ePoint2 = PolyInfo.LstPoints[1].Y;
                    bPoint3 = PolyInfo.LstPoints[2].X;
                    ePoint3 = PolyInfo.LstPoints[2].Y;
                    bPoint4 = PolyInfo.LstPoints[3].X;
                    ePoint4 = PolyInfo.LstPoints[3].Y;
                }
                // Zone 1's branch sets no visibility, while zones 2 to 5 follow DetectFlag here.
                CurPolygonVisb2 = DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 2)
            {
                if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                {
                    bThumb2Point1 = PolyInfo.LstPoints[0].X;
                    eThumb2Point1 = PolyInfo.LstPoints[0].Y;
                    bThumb2Point2 = PolyInfo.LstPoints[1].X;
                    eThumb2Point2 = PolyInfo.LstPoints[1].Y;
                    bThumb2Point3 = PolyInfo.LstPoints[2].X;
                    eThumb2Point3 = PolyInfo.LstPoints[2].Y;
                    bThumb2Point4 = PolyInfo.LstPoints[3].X;
                    eThumb2Point4 = PolyInfo.LstPoints[3].Y;
                }
                CurPolygonVisb3 = DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 3)
            {
                if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                {
                    bThumb3Point1 = PolyInfo.LstPoints[0].X;
                    eThumb3Point1 = PolyInfo.LstPoints[0].Y;
                    bThumb3Point2 = PolyInfo.LstPoints[1].X;
                    eThumb3Point2 = PolyInfo.LstPoints[1].Y;
                    bThumb3Point3 = PolyInfo.LstPoints[2].X;
                    eThumb3Point3 = PolyInfo.LstPoints[2].Y;
                    bThumb3Point4 = PolyInfo.LstPoints[3].X;
                    eThumb3Point4 = PolyInfo.LstPoints[3].Y;
                }
                CurPolygonVisb4 = DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (CurSelIndex == 4)
            {
                if (PolyInfo.LstPoints != null && PolyInfo.LstPoints.Count == 4)
                {
                    bThumb4Point1 = PolyInfo.LstPoints[0].X;
                    eThumb4Point1 = PolyInfo.LstPoints[0].Y;
                    bThumb4Point2 = PolyInfo.LstPoints[1].X;
                    eThumb4Point2 = PolyInfo.LstPoints[1].Y;
                    bThumb4Point3 = PolyInfo.LstPoints[2].X;
                    eThumb4Point3 = PolyInfo.LstPoints[2].Y;
                    bThumb4Point4 = PolyInfo.LstPoints[3].X;
                    eThumb4Point4 = PolyInfo.LstPoints[3].Y;
                }
                CurPolygonVisb5 = DetectFlag ? Visibility.Visible : Visibility.Collapsed;
            }
            // The old highlight is cleared first so at most one zone is highlighted; the new zone
            // is highlighted only when armed.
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
            double width = e.GetPosition(locView.canvasDrawingArea).X;
            double height = e.GetPosition(locView.canvasDrawingArea).Y;
            int rectCount = Max_Rect_Count;

            int nCurSel = CurSelIndex;
        }

        /// <summary>
        /// The blank check uses Nickname while the save flag uses the box's Text. Clearing the box
        /// leaves the previous name in RectInfos while saving is blocked, and a whitespace-only
        /// text enables saving without copying a name.
        /// </summary>
        public void CurNameTextChanged(object sender, TextChangedEventArgs e)
        {
            if(!string.IsNullOrWhiteSpace(Nickname))
            {
                RectInfos[CurSelIndex].NickName = Nickname;
            }

            if (!string.IsNullOrEmpty(((TextBox)sender).Text))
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
        
        public void DrawingArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Anchor for the first drag of an undrawn zone.
            StartPoint = e.GetPosition(locView.canvasDrawingArea);
        }

        public void DrawingArea_MouseMove(object sender, MouseEventArgs e)
        {
            // The name box is locked for named zones on every pointer move, with or without a
            // button pressed.
            if (!string.IsNullOrEmpty(Nickname))
            {
                locView.curName.IsEnabled = false;
            }
            else
            {
                locView.curName.IsEnabled = true;
            }

            // Only drags with the left button change geometry; StartPoint was set when that button
            // went down.
            if (e.LeftButton != MouseButtonState.Pressed)
               return;

            // Positions are relative to the canvas, the same space as the stored corners and the
            // canvas Width and Height checks below.
            var endPoint = e.GetPosition(locView.canvasDrawingArea);

            // x and y are the top-left and w and h the bottom-right of the box spanned by the
            // anchor and the pointer, whichever way the drag goes. Anchor (300, 200) and pointer
            // (100, 50) give x 100, y 50, w 300, h 200.
            var x = Math.Min(endPoint.X, StartPoint.X);
            var y = Math.Min(endPoint.Y, StartPoint.Y);
            var w = Math.Max(endPoint.X, StartPoint.X);
            var h = Math.Max(endPoint.Y, StartPoint.Y);

            // The drag is ignored while its right or bottom edge is within 5 pixels of the canvas
            // edge, or the pointer is within 5 pixels of the left or top, keeping zones in the
            // same [5, size - 5] band that chkPolyePt clamps to.
            if (w > locView.canvasDrawingArea.Width - 5 || h > locView.canvasDrawingArea.Height - 5)
                return;

            if (endPoint.X < 5 || endPoint.Y < 5)
                return;

            // Writes each accepted pointer position to the console.
            Console.WriteLine(endPoint.X.ToString()+","+endPoint.Y.ToString());

            // Zone index to field set: 0 uses bThumb1, 1 uses bPoint, 2 uses bThumb2, 3 uses
            // bThumb3, 4 uses bThumb4. Any other index changes nothing.
            switch (CurSelIndex)
            {
                case 0:
                    {
                        // A third corner still at its initial (-20, 0) means the zone has never
                        // been drawn, so this drag defines the whole rectangle from StartPoint to
                        // the pointer. w and h are the right and bottom edges, not a width and
                        // height.
                        if(bThumb1Point3 == -20 && eThumb1Point3 == 0)
                        {
                            // Only the first accepted move takes this branch: it sets
                            // bThumb1Point3 to w, so later moves in the same drag go to the corner
                            // branch. Anchor (100, 100) and a first move to (103, 102) give a 3 by
                            // 2 rectangle. The outline first appears on the seventh assignment,
                            // when bThumb1Point4 leaves -20.
                            bThumb1Point1 = x;
                            eThumb1Point1 = y;
                            bThumb1Point2 = w;
                            eThumb1Point2 = y;
                            bThumb1Point3 = w;
                            eThumb1Point3 = h;
                            bThumb1Point4 = x;
                            eThumb1Point4 = h;
                        }
                        else
                        {
                            // Once drawn, a drag moves only the corner that pointLocal names and
                            // moves the neighbouring coordinates with it so the shape stays an
                            // upright rectangle; with any other value of pointLocal nothing
                            // changes. A move is accepted only while the corner stays on its own
                            // side of the opposite corner.
                            if (pointLocal == "_RightBottom")
                            {
                                 // _RightBottom keeps the top-left corner fixed, and the pointer
                                 // must stay right of and below it. With top-left (100, 50),
                                 // pointer (300, 200) sets the right edge to 300 and the bottom
                                 // edge to 200.
                                 if (endPoint.X > bThumb1Point1 && endPoint.Y > eThumb1Point1)
                                {
                                    bThumb1Point2 = endPoint.X;
                                    bThumb1Point3 = endPoint.X;
                                    eThumb1Point3 = endPoint.Y;
                                    eThumb1Point4 = endPoint.Y;
                                }

                            }
                            if (pointLocal == "_RightTop")
                            {
                              // _RightTop keeps the bottom-left corner fixed. The pointer X must
                              // pass bThumb1Point4 and the stored top, Y - 6, must stay above
                              // eThumb1Point4. Pointer (300, 56) stores top 50 and right 300.
                              if (endPoint.X > bThumb1Point4 && endPoint.Y - 6 < eThumb1Point4)
                                {
                                    // For top and left edges the stored value is 6 pixels less
                                    // than the pointer position, while right and bottom edges take
                                    // the pointer position unchanged.
                                    eThumb1Point1 = endPoint.Y - 6;
                                    bThumb1Point2 = endPoint.X;
                                    eThumb1Point2 = endPoint.Y - 6;
                                    bThumb1Point3 = endPoint.X;
                                }
                            }
                            if (pointLocal == "_LeftBottom")
                            {
                                   // _LeftBottom keeps the top-right corner fixed, and both edges
                                   // it sets are shifted by 6. Pointer (106, 206) stores left 100
                                   // and bottom 200, accepted while 100 is left of bThumb1Point2
                                   // and 200 is below eThumb1Point2.
                                   if (endPoint.X - 6 < bThumb1Point2 && endPoint.Y - 6 > eThumb1Point2)
                                   {
                                       bThumb1Point1 = endPoint.X - 6;
                                       eThumb1Point3 = endPoint.Y - 6;
                                       bThumb1Point4 = endPoint.X - 6;
                                       eThumb1Point4 = endPoint.Y - 6;
                                   }
                            }
                            if (pointLocal == "_LeftTop")
                            {
                                    // _LeftTop keeps the bottom-right corner fixed. Its X test
                                    // uses the raw pointer while the stored left edge is X - 6, so
                                    // pointer (56, 46) stores left 50 and top 40.
                                    if (endPoint.X < bThumb1Point3 && endPoint.Y - 6 < eThumb1Point3)
                                    {
                                        bThumb1Point1 = endPoint.X - 6;
                                        eThumb1Point1 = endPoint.Y - 6;
                                        eThumb1Point2 = endPoint.Y - 6;
                                        bThumb1Point4 = endPoint.X - 6;
                                    }
                            }

                        }
                    }
                    break;
                // Zone 2 repeats zone 1's drag rules on the bPoint and ePoint fields. Cases 2 to 4
                // do the same on the bThumb2, bThumb3 and bThumb4 fields.
                case 1:
                    {
                        if (bPoint3 == -20 && ePoint3 == 0)
                        {
                            bPoint = x;
                            ePoint = y;
                            bPoint2 = w;
                            ePoint2 = y;
                            bPoint3 = w;
                            ePoint3 = h;
                            bPoint4 = x;
                            ePoint4 = h;
                        }
                        else
                        {
                            if (pointLocal == "_RightBottom")
                            {
                                if (endPoint.X > bPoint && endPoint.Y > ePoint)
                                {
                                    bPoint2 = endPoint.X;
                                    bPoint3 = endPoint.X;
                                    ePoint3 = endPoint.Y;
                                    ePoint4 = endPoint.Y;
                                }

                            }
                            if (pointLocal == "_RightTop")
                            {
                                if (endPoint.X > bPoint4 && endPoint.Y - 6 < ePoint4)
                                {
                                    ePoint = endPoint.Y - 6;
                                    bPoint2 = endPoint.X;
                                    ePoint2 = endPoint.Y - 6;
                                    bPoint3 = endPoint.X;
                                }
                            }
                            if (pointLocal == "_LeftBottom")
                            {
                                if (endPoint.X - 6 < bPoint2 && endPoint.Y - 6 > ePoint2)
                                {
                                    bPoint = endPoint.X - 6;
                                    ePoint3 = endPoint.Y - 6;
                                    bPoint4 = endPoint.X - 6;
                                    ePoint4 = endPoint.Y - 6;
                                }
                            }
                            if (pointLocal == "_LeftTop")
                            {
                                if (endPoint.X < bPoint3 && endPoint.Y - 6 < ePoint3)
                                {
                                    bPoint = endPoint.X - 6;
                                    ePoint = endPoint.Y - 6;
                                    ePoint2 = endPoint.Y - 6;
                                    bPoint4 = endPoint.X - 6;
                                }
                            }

                        }
                    }
                    break;
                case 2:
                    {
                        if (bThumb2Point3 == -20 && eThumb2Point3 == 0)
                        {
                            bThumb2Point1 = x;
                            eThumb2Point1 = y;
                            bThumb2Point2 = w;
                            eThumb2Point2 = y;
                            bThumb2Point3 = w;
                            eThumb2Point3 = h;
                            bThumb2Point4 = x;
                            eThumb2Point4 = h;
                        }
                        else
                        {
                            if (pointLocal == "_RightBottom")
                            {
                                if (endPoint.X > bThumb2Point1 && endPoint.Y > eThumb2Point1)
                                {
                                    bThumb2Point2 = endPoint.X;
                                    bThumb2Point3 = endPoint.X;
                                    eThumb2Point3 = endPoint.Y;
                                    eThumb2Point4 = endPoint.Y;
                                }

                            }
                            if (pointLocal == "_RightTop")
                            {
                                if (endPoint.X > bThumb2Point4 && endPoint.Y - 6 < eThumb2Point4)
                                {
                                    eThumb2Point1 = endPoint.Y - 6;
                                    bThumb2Point2 = endPoint.X;
                                    eThumb2Point2 = endPoint.Y - 6;
                                    bThumb2Point3 = endPoint.X;
                                }
                            }
                            if (pointLocal == "_LeftBottom")
                            {
                                if (endPoint.X - 6 < bThumb2Point2 && endPoint.Y - 6 > eThumb2Point2)
                                {
                                    bThumb2Point1 = endPoint.X - 6;
                                    eThumb2Point3 = endPoint.Y - 6;
                                    bThumb2Point4 = endPoint.X - 6;
                                    eThumb2Point4 = endPoint.Y - 6;
                                }
                            }
                            if (pointLocal == "_LeftTop")
                            {
                                if (endPoint.X < bThumb2Point3 && endPoint.Y - 6 < eThumb2Point3)
                                {
                                    bThumb2Point1 = endPoint.X - 6;
                                    eThumb2Point1 = endPoint.Y - 6;
                                    eThumb2Point2 = endPoint.Y - 6;
                                    bThumb2Point4 = endPoint.X - 6;
                                }
                            }

                        }
                    }
                    break;
                case 3:
                    {
                        if (bThumb3Point3 == -20 && eThumb3Point3 == 0)
                        {
                            bThumb3Point1 = x;
                            eThumb3Point1 = y;
                            bThumb3Point2 = w;
                            eThumb3Point2 = y;
                            bThumb3Point3 = w;
                            eThumb3Point3 = h;
                            bThumb3Point4 = x;
                            eThumb3Point4 = h;
                        }
                        else
                        {
                            if (pointLocal == "_RightBottom")
                            {
                                if (endPoint.X > bThumb3Point1 && endPoint.Y > eThumb3Point1)
                                {
                                    bThumb3Point2 = endPoint.X;
                                    bThumb3Point3 = endPoint.X;
                                    eThumb3Point3 = endPoint.Y;
                                    eThumb3Point4 = endPoint.Y;
                                }

                            }
                            if (pointLocal == "_RightTop")
                            {
                                if (endPoint.X > bThumb3Point4 && endPoint.Y - 6 < eThumb3Point4)
                                {
                                    eThumb3Point1 = endPoint.Y - 6;
                                    bThumb3Point2 = endPoint.X;
                                    eThumb3Point2 = endPoint.Y - 6;
                                    bThumb3Point3 = endPoint.X;
                                }
                            }
                            if (pointLocal == "_LeftBottom")
                            {
                                if (endPoint.X - 6 < bThumb3Point2 && endPoint.Y - 6 > eThumb3Point2)
                                {
                                    bThumb3Point1 = endPoint.X - 6;
                                    eThumb3Point3 = endPoint.Y - 6;
                                    bThumb3Point4 = endPoint.X - 6;
                                    eThumb3Point4 = endPoint.Y - 6;
                                }
                            }
                            if (pointLocal == "_LeftTop")
                            {
                                if (endPoint.X < bThumb3Point3 && endPoint.Y - 6 < eThumb3Point3)
                                {
                                    bThumb3Point1 = endPoint.X - 6;
                                    eThumb3Point1 = endPoint.Y - 6;
                                    eThumb3Point2 = endPoint.Y - 6;
                                    bThumb3Point4 = endPoint.X - 6;
                                }
                            }

                        }
                    }
                    break;
                case 4:
                    {
                        if (bThumb4Point3 == -20 && eThumb4Point3 == 0)
                        {
                            bThumb4Point1 = x;
                            eThumb4Point1 = y;
                            bThumb4Point2 = w;
                            eThumb4Point2 = y;
                            bThumb4Point3 = w;
                            eThumb4Point3 = h;
                            bThumb4Point4 = x;
                            eThumb4Point4 = h;
                        }
                        else
                        {
                            if (pointLocal == "_RightBottom")
                            {
                                if (endPoint.X > bThumb4Point1 && endPoint.Y > eThumb4Point1)
                                {
                                    bThumb4Point2 = endPoint.X;
                                    bThumb4Point3 = endPoint.X;
                                    eThumb4Point3 = endPoint.Y;
                                    eThumb4Point4 = endPoint.Y;
                                }

                            }
                            if (pointLocal == "_RightTop")
                            {
                                if (endPoint.X > bThumb4Point4 && endPoint.Y - 6 < eThumb4Point4)
                                {
                                    eThumb4Point1 = endPoint.Y - 6;
                                    bThumb4Point2 = endPoint.X;
                                    eThumb4Point2 = endPoint.Y - 6;
                                    bThumb4Point3 = endPoint.X;
                                }
                            }
                            if (pointLocal == "_LeftBottom")
                            {
                                if (endPoint.X - 6 < bThumb4Point2 && endPoint.Y - 6 > eThumb4Point2)
                                {
                                    bThumb4Point1 = endPoint.X - 6;
                                    eThumb4Point3 = endPoint.Y - 6;
                                    bThumb4Point4 = endPoint.X - 6;
                                    eThumb4Point4 = endPoint.Y - 6;
                                }
                            }
                            if (pointLocal == "_LeftTop")
                            {
                                if (endPoint.X < bThumb4Point3 && endPoint.Y - 6 < eThumb4Point3)
                                {
                                    bThumb4Point1 = endPoint.X - 6;
                                    eThumb4Point1 = endPoint.Y - 6;
                                    eThumb4Point2 = endPoint.Y - 6;
                                    bThumb4Point4 = endPoint.X - 6;
                                }
                            }

                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Selects the zone by changing the combo box's SelectedIndex rather than CurSelIndex.
        /// Polygon2 to Polygon5 do the same for indices 1 to 4.
        /// </summary>
        public void Polygon1_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            locView.cboSelRegion.SelectedIndex = (0);
        }

        public void Polygon2_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            locView.cboSelRegion.SelectedIndex = (1);
        }

        public void Polygon3_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            locView.cboSelRegion.SelectedIndex = (2);
        }

        public void Polygon4_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            locView.cboSelRegion.SelectedIndex = (3);
        }

        public void Polygon5_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            locView.cboSelRegion.SelectedIndex = (4);
        }
        public void Polygon6_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            locView.cboSelRegion.SelectedIndex = (5);
        }

        /// <summary>
        /// Refreshes the profile, reads each named rule from the device into RectInfos, then
        /// redraws all zones. Null names are skipped without leaving a gap, so rules fill zones
        /// from index 0 in order. Every fetched rule must be non-null because its fields are read
        /// directly.
        /// </summary>
        private void chkPolyePt()
        {
            if (CurrentDevice != null)
            {

                // The profile is refreshed on every load, before any rule is read.
                CurrentDevice.GetProfile();

                // Read once, so every point of every rule is converted against the same width and
                // height.
                double width = locView.canvasDrawingArea.Width;
                double height = locView.canvasDrawingArea.Height;

                string[] names = RuleNames;

                if (names != null && names.Length > 0)
                {
                    int i = 0;
                    // i counts only non-null names, so a null entry shifts later rules down one
                    // zone. Names [A, null, B] fill zone 0 with A and zone 1 with B.
                    foreach (var name in names)
                    {
                        if (name != null)
                        {
                            DeviceCLR.MotionRegion des = null;
                            // NORMAL rules are looked up with Token; other view types use the cell
                            // query, which takes only the name.
                            if (ViewType == MotionRegionType.NORMAL)
                            {
                                des = CurrentDevice.GetMotionRuleByName(Token, name);
                            }
                            else
                            {
                                des = CurrentDevice.GetCellMotionRuleByName(name);
                            }

                            // This check comes after the device query, so a sixth non-null name is
                            // still fetched before the loop ends.
                            if (RectInfos.Count <= i)
                                break;

                            PolygonInfo PolyInfo = RectInfos[i];
                            // The zone's name is replaced by the rule's own name, overwriting the
                            // name OnViewLoaded gave it.
                            PolyInfo.NickName = des._RuleName;
                            if (PolyInfo.LstPoints == null)
                            {
                                PolyInfo.LstPoints = new PointCollection();
                            }
                            else
                            {
                                PolyInfo.LstPoints.Clear();
                            }
                            // Every polygon point of the rule is copied, not just four. A rule
                            // with another point count leaves the zone with that many points, and
                            // ShowCurPoly's unchecked reads then index into it.
                            foreach (var pItem in des._Polygon)
                            {
                                System.Windows.Point itemPoint = new System.Windows.Point();
                                // Percent from the device goes back to canvas pixels and is then
                                // clamped into [5, size - 5]. Example: width 640 and _x 25 give
                                // 160; _x 100 gives 640, which is clamped to 635. The 5-pixel
                                // margin is the same band DrawingArea_MouseMove keeps drawn zones
                                // inside.
                                itemPoint.X = pItem._x / 100.0 * width;
                                itemPoint.Y = pItem._y * height / 100.0;
                                if (itemPoint.X > width - 5)
                                {
                                    itemPoint.X = width - 5;
                                }
                                if (itemPoint.Y > height - 5)
                                {
                                    itemPoint.Y = height - 5;
                                }
                                if (itemPoint.X < 5)
                                {
                                    itemPoint.X = 5;
                                }
                                if (itemPoint.Y < 5)
                                {
                                    itemPoint.Y = 5;
                                }
                                PolyInfo.LstPoints.Add(itemPoint);
                            }

                            // Marks the zone as loaded from the device.
                            PolyInfo.CurrentSetData = true;
                            // Each zone keeps its own sensitivity in Sensitivityame, but only zone
                            // 0's reaches the editor below.
                            PolyInfo.Sensitivityame = des._Sensitivity;
                            PolyInfo.ItemSize = des._ItemSize;
                            PolyInfo.Armed = des._Armed;

                            i++;
                        }
                    }
                }

                // Redraws every zone index. ShowCurPoly skips unnamed zones and indices at or
                // beyond Max_Rect_Count.
                int ne = 0;
                foreach (var rect in RectInfos)
                {
                    ShowCurPoly(ne);
                    ne++;
                }
                // Only when zone 0 is selected are its settings loaded into the editor. SensData
                // is taken from zone 0's rule only, and Apply writes that one value to every zone.
                if (CurSelIndex == 0)
                {
                    PolygonInfo PolyInfo = RectInfos[CurSelIndex];
                    SensData = PolyInfo.Sensitivityame;
                    CurItemSize = PolyInfo.ItemSize;
                    Nickname = PolyInfo.NickName;
                    DetectFlag = PolyInfo.Armed;
                    // If zone 0 is not armed, CurActIndex keeps its previous value, which is -1 on
                    // the first load.
                    if (DetectFlag)
                    {
                        CurActIndex = CurSelIndex;
                        ChangePolygonAttr(CurActIndex);
                    }
                    // Uses the same name-box rule as SelectionChanged, but BorderNickname is not
                    // updated here.
                    if (!string.IsNullOrEmpty(Nickname))
                    {
                        AllowSave = true;
                        locView.curName.IsEnabled = false;
                    }
                    else
                    {
                        AllowSave = false;
                        locView.curName.IsEnabled = true;
                    }
                }


            }
        }

        /// <summary>
        /// Acts once: after at least 1000 ms since _start it loads the zones, restarts live video
        /// for CurShowIndex into dtRgbData and stops the timer. Earlier ticks do nothing.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // TickCount is an int of milliseconds. The unchecked subtraction still gives the
            // elapsed time when the counter wraps. With 500 ms ticks, the second or third tick is
            // the first one to act.
            if (Environment.TickCount - _start >= 1000)
            {
                chkPolyePt();

                if (_currentDevice != null)
                {
                    // Stops any playback on CurShowIndex that uses the panel handle, then starts
                    // delivering frames for that channel to dtRgbData.
                    _currentDevice.StopPlayLiveVm(CurShowIndex, _showhwnd);
                    _currentDevice.StartPlayLiveVW(CurShowIndex, dtRgbData);
                    _bIsShow = true;
                    // Cleared after the restart so the callback draws frames again, even if an
                    // unload set it while the timer was pending.
                    bisexit = false;
                }
                
                ((DispatcherTimer)sender).IsEnabled = false;
              
            }
        }

        /// <summary>
        /// Stops channel 0 and disables the timer that raised the tick.
        /// </summary>
        private void Timer_Tick1(object sender, EventArgs e)
        {
            if (_currentDevice != null)
            {
                _currentDevice.StopPlayLiveVm(0);
            }
           ((DispatcherTimer)sender).IsEnabled = false;
        }

        /// <summary>
        /// Entry point for the tab-hosted case, where OnViewLoaded does not start the timer; each
        /// call reloads the zones and restarts the video.
        /// </summary>
        public void OnShowView()
        {
            // A new timer is made on each call. A second call before the first acts leaves two
            // timers, both waiting on the newest _start, and each runs a full load once.
            DispatcherTimer _timer = new DispatcherTimer();
            _timer.Interval = TimeSpan.FromMilliseconds(500);
            _start = Environment.TickCount;
            _timer.Tick += Timer_Tick;
            _timer.IsEnabled = true;
        }
    }
}
