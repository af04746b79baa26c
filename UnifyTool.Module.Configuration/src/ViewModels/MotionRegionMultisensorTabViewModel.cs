/*
 * Shows four multisensor motion-region editors as tabs of one dialog page and switches the active
 * editor when the selected tab changes. The constructor creates the four
 * MotionRegionMultisensorViewModel instances and gives each the device and sub-view flag, with
 * this object as dialog parent. It then selects tab 0, which shows the first editor right away.
 * OnViewLoaded collapses the third and fourth tabs when their editors have no Token, so tokens
 * must be set before the view loads. UserControl_Unloaded marks every editor with bisexit and
 * stops live playback.
 */
using UnifyTool.Module.BasicSetting;
using Honeywell.Application;
using Honeywell.Application.Core;
using Honeywell.Application.Interfaces;
using System.ComponentModel;
using System.Windows;
using Caliburn.Micro;
using UnifyTool.Module.Configuration.Views;


namespace UnifyTool.Module.Configuration.ViewModels
{
    [ViewModel]
    public class MotionRegionMultisensorTabViewModel : Screen, IDialogScreen, IDialogParentScreen
    {
        /// <summary>
        /// Passed to all four editors; UserControl_Unloaded uses it only when it is not null.
        /// </summary>
        public Device CurrentDevice;

        public override event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The tab control must hold at least four items, because Items[2] and Items[3] are read by
        /// position. The first and second tabs always stay visible.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            MotionRegionMultisensorTabView VMC = view as MotionRegionMultisensorTabView;
            if (ThirdMotionView.Token == null)
            {
                (VMC.tabControl.Items[2] as System.Windows.Controls.TabItem).Visibility = System.Windows.Visibility.Collapsed;
            }
            
            if (FourMotionView.Token == null) {
                (VMC.tabControl.Items[3] as System.Windows.Controls.TabItem).Visibility = System.Windows.Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Receives results forwarded by SetDialogResult and must be set before that is called.
        /// </summary>
        public IDialogParentScreen DialogParent { get; set; }
        /// <summary>
        /// Starts at 0; the constructor sets it again through the property so that the first editor
        /// is shown.
        /// </summary>
        private int _selectedTabIndex = 0;
        private MotionRegionMultisensorViewModel _firstMotionView = null;
        private MotionRegionMultisensorViewModel _secondMotionView = null;
        private MotionRegionMultisensorViewModel _thirdMotionView = null;
        private MotionRegionMultisensorViewModel _fourMotionView = null;

        
        public MotionRegionMultisensorTabViewModel(Device device)
        {
            _firstMotionView = new MotionRegionMultisensorViewModel();
            _secondMotionView = new MotionRegionMultisensorViewModel();
            _thirdMotionView = new MotionRegionMultisensorViewModel();
            _fourMotionView = new MotionRegionMultisensorViewModel();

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

            // Goes through the setter rather than the field, so the first editor gets CurShowIndex
            // 0 and OnShowView runs during construction.
            SelectedTabIndex = 0;
        }

        public MotionRegionMultisensorViewModel FirstMotionView
        {
            get
            {
                return _firstMotionView;
            }
        }


        public MotionRegionMultisensorViewModel SecondMotionView
        {
            get
            {
                return _secondMotionView;
            }
        }


        public MotionRegionMultisensorViewModel ThirdMotionView
        {
            get
            {
                return _thirdMotionView;
            }
        }


        public MotionRegionMultisensorViewModel FourMotionView
        {
            get
            {
                return _fourMotionView;
            }
        }


        public void SetDialogResult(DialogResult result)
        {
            this.DialogParent.SetDialogResult(result);
        }

        /// <summary>
        /// Without a device nothing is done, not even setting bisexit.
        /// </summary>
        public void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (this.CurrentDevice != null)
            {
                _firstMotionView.bisexit = true;
                _secondMotionView.bisexit = true;
                _thirdMotionView.bisexit = true;
                _fourMotionView.bisexit = true;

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
        /// Does not raise PropertyChanged, and does not unload the editors or stop playback before
        /// showing the next one.
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            set
            {
                _selectedTabIndex = value;

                // Replaced by the editor for tabs 0 to 3, where tab i gets CurShowIndex 2i (tab 2
                // gives 4); any other index leaves this new instance, and OnShowView runs on it.
                MotionRegionMultisensorViewModel MsvM = new MotionRegionMultisensorViewModel();

                switch (_selectedTabIndex)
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

                // bisexit is set on all four editors, including the one about to be shown, before
                // its OnShowView call.
                _firstMotionView.bisexit = true;
                _secondMotionView.bisexit = true;
                _thirdMotionView.bisexit = true;
                _fourMotionView.bisexit = true;

                MsvM.OnShowView();
            }
        }
    }
}
