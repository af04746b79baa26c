/*
 * Coordinates four motion-region editors, one per channel, behind a channel combo box in one
 * dialog tab. The constructor builds the four MotionRegionViewModel instances and gives each the
 * same device, region type and sub-view flag, with this object as dialog parent. SetTokens then
 * fills each editor's Token by position. OnViewLoaded lists a combo entry for the first editor
 * plus each later editor whose Token is set. Choosing an entry sets SelectedIndex, which maps the
 * entry to its editor, unloads every editor through OnUnload and shows the chosen one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnifyTool.Module.BasicSetting;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;


namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class MotionRegionMultiChTabViewModel : Screen, IDialogScreen, IDialogParentScreen
    {
        /// <summary>
        /// Passed to all four editors by the constructor; UserControl_Unloaded and OnUnload stop
        /// its live playback.
        /// </summary>
        public Device CurrentDevice;

        public IDialogParentScreen DialogParent { get; set; }

        /// <summary>
        /// The four channel editors are assigned only in the constructor, so the read-only
        /// properties below always return the same instances.
        /// </summary>
        private MotionRegionViewModel _firstMotionView = null;
        private MotionRegionViewModel _secondMotionView = null;
        private MotionRegionViewModel _thirdMotionView = null;
        private MotionRegionViewModel _fourMotionView = null;

        // Editor number (0 to 3) for each combo entry, in list order.
        private List<int> _listedEditors = null;

        /// <summary>
        /// Overrides the base Screen event so that OnPropertyChanged raises it directly for the
        /// string properties and SelectedIndex.
        /// </summary>
        public override event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Every editor gets identical settings here; only Token, set by SetTokens, and
        /// CurShowIndex, set by SelectedIndex, differ between them.
        /// </summary>
        public MotionRegionMultiChTabViewModel(Device device, MotionRegionType type)
        {
            _firstMotionView = new MotionRegionViewModel();
            _secondMotionView = new MotionRegionViewModel();
            _thirdMotionView = new MotionRegionViewModel();
            _fourMotionView = new MotionRegionViewModel();

            _firstMotionView.ViewType = type;
            _secondMotionView.ViewType = type;
            _thirdMotionView.ViewType = type;
            _fourMotionView.ViewType = type;

            CurrentDevice = device;

            FirstMotionView.CurrentDevice = device;
            SecondMotionView.CurrentDevice = device;
            ThirdMotionView.CurrentDevice = device;
            FourMotionView.CurrentDevice = device;

            _firstMotionView.IsTabSubView = true;
            _secondMotionView.IsTabSubView = true;
            _thirdMotionView.IsTabSubView = true;
            _fourMotionView.IsTabSubView = true;

            _firstMotionView.DialogParent = this;
            _secondMotionView.DialogParent = this;
            _thirdMotionView.DialogParent = this;
            _fourMotionView.DialogParent = this;

        }

        public MotionRegionViewModel FirstMotionView
        {
            get
            {
                return _firstMotionView;
            }
        }


        public MotionRegionViewModel SecondMotionView
        {
            get
            {
                return _secondMotionView;
            }
        }


        public MotionRegionViewModel ThirdMotionView
        {
            get
            {
                return _thirdMotionView;
            }
        }


        public MotionRegionViewModel FourMotionView
        {
            get
            {
                return _fourMotionView;
            }
        }


        /// <summary>
        /// Forwards to the owning dialog, so DialogParent must be set before this is called.
        /// </summary>
        public void SetDialogResult(DialogResult result)
        {
            this.DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Calls StopPlayLiveVm with 0 only when a device is present.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.CurrentDevice != null)
            {
                this.CurrentDevice.StopPlayLiveVm(0);
            }
        }

        /// <summary>
        /// Each of these label setters raises PropertyChanged with its own property name.
        /// </summary>
        private string _firstMotion;
        public string FirstMotion
        {
            get
            {
                return _firstMotion;
            }
            set
            {
                _firstMotion = value;
                OnPropertyChanged("FirstMotion");
            }
        }

        private string _secondMotion;
        public string SecondMotion
        {
            get
            {
                return _secondMotion;
            }
            set
            {
                _secondMotion = value;
                OnPropertyChanged("SecondMotion");
            }
        }

        private string _thirdMotion;
        public string ThirdMotion
        {
            get
            {
                return _thirdMotion;
            }
            set
            {
                _thirdMotion = value;
                OnPropertyChanged("ThirdMotion");
            }
        }

        private string _fourMotion;
        public string FourMotion
        {
            get
            {
                return _fourMotion;
            }
            set
            {
                _fourMotion = value;
                OnPropertyChanged("FourMotion");
            }
        }

        /// <summary>
        /// Starts at -1, which matches no editor case.
        /// </summary>
        private int _selectedIndex = -1;
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;

                OnPropertyChanged("SelectedIndex");

                // This instance is replaced when the mapped value is 0 to 3; any other mapped
                // value leaves it in place, and OnShowView runs on it. If the second token is
                // null, the combo lists CH0Res and CH4Res, so _listedEditors is [0, 2]; selecting
                // index 1 then picks editor 2, the third view, with CurShowIndex 4. Before the
                // view loads, _listedEditors is null and the raw index is used instead.
                MotionRegionViewModel MsvM = new MotionRegionViewModel();

                // Editor n maps to CurShowIndex 2n (for example, 2 gives 4), matching the
                // CH0Res, CH2Res, CH4Res and CH6Res entries.
                switch (_listedEditors != null && _selectedIndex >= 0 && _selectedIndex < _listedEditors.Count ? _listedEditors[_selectedIndex] : _selectedIndex)
                {
                    case 0:
                        {
                            MsvM = _firstMotionView;
                            MsvM.CurShowIndex = 0;
                            break;
                        }
                    case 1:
                        {
                            MsvM = _secondMotionView;
                            MsvM.CurShowIndex = 2;
                            break;
                        }
                    case 2:
                        {
                            MsvM = _thirdMotionView;
                            MsvM.CurShowIndex = 4;
                            break;
                        }
                    case 3:
                        {
                            MsvM = _fourMotionView;
                            MsvM.CurShowIndex = 6;
                            break;
                        }
                }
                // All editors are unloaded and playback stopped before the chosen editor shows, so
                // the previously shown channel does not stay active.
                OnUnload();
                MsvM.OnShowView();
            }
        }

        /// <summary>
        /// Stops live playback, then sets bisexit on every editor before calling each one's
        /// OnUnLoaded. It calls through CurrentDevice without a null check, so a device must be
        /// set.
        /// </summary>
        public void OnUnload() {
            CurrentDevice.StopPlayLiveVm(0);
            _firstMotionView.bisexit = true;
            _secondMotionView.bisexit = true;
            _thirdMotionView.bisexit = true;
            _fourMotionView.bisexit = true;
            _firstMotionView.OnUnLoaded();
            _secondMotionView.OnUnLoaded();
            _thirdMotionView.OnUnLoaded();
            _fourMotionView.OnUnLoaded();
            
        }

        /// <summary>
        /// SetTokens must run before the view loads, because editors two to four get an entry only
        /// when their Token is not null. The view must be a MotionRegionMultiChTabView, since the
        /// cast result is used without a check.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            Views.MotionRegionMultiChTabView VMcC = view as Views.MotionRegionMultiChTabView;
            // An entry's position in this list becomes SelectedIndex, which _listedEditors maps
            // to that entry's editor.
            List<string> list = new List<string>();
            _listedEditors = new List<int>();
            list.Add(VMcC.FindResource("CH0Res").ToString());
            _listedEditors.Add(0);
            if (SecondMotionView.Token != null) {
                list.Add(VMcC.FindResource("CH2Res").ToString());
                _listedEditors.Add(1);
            }
            if (ThirdMotionView.Token != null) {
                list.Add(VMcC.FindResource("CH4Res").ToString());
                _listedEditors.Add(2);
            }
            if (FourMotionView.Token != null) {
                list.Add(VMcC.FindResource("CH6Res").ToString());
                _listedEditors.Add(3);
            }
            VMcC.comboChannels.ItemsSource = list;
            // With only the first channel listed there is nothing to choose, so the combo is
            // collapsed.
            if (list.Count() <= 1) {
                VMcC.comboChannels.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Assigns tokens by position to editors one to four. Entries past the fourth are ignored,
        /// and editors past the array length keep their current Token. For example, two tokens set
        /// only the first and second editors. A null array throws when Length is read.
        /// </summary>
        public void SetTokens(String[] tokens)
        {
            for (int i = 0; i < tokens.Length; i++)
            {
                switch(i){
                    case 0:
                        _firstMotionView.Token = tokens[i];
                        break;
                    case 1:
                        _secondMotionView.Token = tokens[i];
                        break;
                    case 2:
                        _thirdMotionView.Token = tokens[i];
                        break;
                    case 3:
                        _fourMotionView.Token = tokens[i];
                        break;
                }
                
            }
            
        }
    }
}
