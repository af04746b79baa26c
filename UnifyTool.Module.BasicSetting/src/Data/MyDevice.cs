/*
 * MyDevice adds per-device state to Device for a device list. Four of its flags and the conflict
 * id list raise OnPropertyChanged with the property's own name on every set, so bound views
 * refresh. The ten package columns and their presence flags are plain auto-properties and raise no
 * notification.
 */
namespace UnifyTool.Module.BasicSetting.Data
{
    using System.Collections.Generic;
    public class MyDevice : Device
    {
        /// <summary>
        /// Defaults to true, so a new device starts checkable; the other flags start false and
        /// ConflictId starts null.
        /// </summary>
        private bool _isAllowCheck = true;
        private bool _isExists;
        private bool _isConflict;
        private int? _conflictId;
        private bool _indataBase;
        /// <summary>
        /// This public field backs ConflictIds. Writing to the field directly skips the change
        /// notification that the property setter raises.
        /// </summary>
        public List<string> _conflictIds;

        public bool IsExists
        {
            get
            {
                return _isExists;
            }
            set
            {
                _isExists = value;
                // The event fires on every assignment, even when the value is unchanged. The
                // string must match the property name exactly, or bindings will not refresh.
                OnPropertyChanged("IsExists");
            }
        }

        /// <summary>
        /// 是否冲突
        /// </summary>
        public bool IsConflict
        {
            get
            {
                return _isConflict;
            }
            set
            {
                _isConflict = value;
                OnPropertyChanged("IsConflict");
            }
        }

        public bool IsAllowCheck
        {
            get
            {
                return _isAllowCheck;
            }
            set
            {
                _isAllowCheck = value;
                OnPropertyChanged("IsAllowCheck");
            }
        }

        public int? ConflictId
        {
            get
            {
                return _conflictId;
            }
            set
            {
                _conflictId = value;
                OnPropertyChanged("ConflictId");
            }
        }

        public bool IndataBase
        {
            get
            {
                return _indataBase;
            }
            set
            {
                _indataBase = value;
                OnPropertyChanged("IndataBase");
            }
        }

        /// <summary>
        /// Starts null until a list is assigned. Only replacing the list notifies; adding items to
        /// the current list raises nothing.
        /// </summary>
        public List<string> ConflictIds
        {
            get
            {
                return _conflictIds;
            }
            set
            {
                _conflictIds = value; 
                OnPropertyChanged("ConflictIds"); 
            }
        }

        /// <summary>
        /// The Remove VA columns: the "vaGuid;deviceGuid" tag of the device's package shown in
        /// each of the ten package columns (null where the device lacks it), and whether it has
        /// one in columns 2 to 10.
        /// </summary>
        public string first_id { get; set; }
        /// <summary>
        /// These raise no change notification, so a view already bound to them will not update if
        /// they change after binding.
        /// </summary>
        public string second_id { get; set; }
        public string three_id { get; set; }
        public string four_id { get; set; }
        public string five_id { get; set; }
        public string six_id { get; set; }
        public string seven_id { get; set; }
        public string eight_id { get; set; }
        public string nine_id { get; set; }
        public string ten_id { get; set; }

        /// <summary>
        /// There is no flag for the first column. Nothing here keeps these flags in step with the
        /// matching string properties; callers set each one themselves.
        /// </summary>
        public bool is_second_id { get; set; }
        public bool is_three_id { get; set; }
        public bool is_four_id { get; set; }
        public bool is_five_id { get; set; }
        public bool is_six_id { get; set; }
        public bool is_seven_id { get; set; }
        public bool is_eight_id { get; set; }
        public bool is_nine_id { get; set; }
        public bool is_ten_id { get; set; }
    }
}
