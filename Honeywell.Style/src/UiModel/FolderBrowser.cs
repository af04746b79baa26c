/*
 * Wraps the Windows Forms folder picker as a bindable location: BrowseAction opens the dialog
 * preset from the description, root folder, new-folder switch and current location, and writes the
 * chosen path back only on OK.
 */
using System;
using System.Linq.Expressions;
using Caliburn.Micro;
using Honeywell.Style.Interfaces;

namespace Honeywell.Style.UiModel
{
    [Obsolete("Please use the BrowserControl in xaml")]
    public class FolderBrowser : PropertyChangedBase, IBrowseable
    {
        private string _location;

        public string Location
        {
            get { return _location; }
            set
            {
                // Equal strings are ignored, so picking the same folder again raises no
                // notification.
                if (value == _location) return;
                _location = value;
                NotifyOfPropertyChange(() => Location);
            }
        }

        public string Description { get; set; }
        public Environment.SpecialFolder RootFolder { get; set; }

        public void BrowseAction(FolderBrowser obj)
        {
            // The using block disposes the dialog whether or not a folder was chosen.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog
            {
                Description = Description,
                RootFolder = RootFolder,
                ShowNewFolderButton = ShowNewFolderButton,
                SelectedPath = Location
            })
            {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    Location = dialog.SelectedPath;
                }
            }
        }

        public bool ShowNewFolderButton { get; set; }
    }
}
