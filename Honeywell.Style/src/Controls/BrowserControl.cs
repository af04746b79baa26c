using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace Honeywell.Style.Controls
{
    /// <summary>
    /// Wrapper control to present a inline browse window for selecting file paths
    /// </summary>
    [TemplatePart(Name = PART_BrowseButton, Type = typeof(Button))]
    public class BrowserControl : TextBox
    {
        /// <summary>
        /// Button used to open the file browser
        /// </summary>
        private const string PART_BrowseButton = "PART_BrowseButton";

        /// <summary>
        /// Text used on initial call of the dialog browser
        /// </summary>
        private const string SelectFolderLabel = "[Select Folder]";

        /// <summary>
        /// Dependency property of Selection Mode
        /// </summary>
        public static readonly DependencyProperty SelectionProperty =
            DependencyProperty.Register("Selection", typeof(SelectionMode), typeof(BrowserControl),
                                        new FrameworkPropertyMetadata(SelectionMode.Folder, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
            
        /// <summary>
        /// Depdnency property of initial file browsing directory
        /// </summary>
        public static readonly DependencyProperty InitialDirectoryProperty =
            DependencyProperty.Register("InitialDirectory", typeof(string), typeof(BrowserControl),
                                        new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Define the selection mode for this control
        /// </summary>
        public enum SelectionMode
        {
            /// <summary>
            /// Browse for a file
            /// </summary>
            File,

            /// <summary>
            /// Browse for a folder
            /// </summary>
            Folder
        }       
        /// <summary>
        /// Kept so the Click handler can be detached when the template is applied again.
        /// </summary>
        private Button _buttonBrowse;

        /// <summary>
        /// Selection mode property for either file or folder browsing the file system with the provided file path
        /// </summary>
        public SelectionMode Selection
        {
            get { return (SelectionMode)GetValue(SelectionProperty); }
            set { SetValue(SelectionProperty, value); }
        }
        
        /// <summary>
        /// The initial directory to start with while the control is idle
        /// </summary>
        public string InitialDirectory
        {
            get { return (string)GetValue(InitialDirectoryProperty); }
            set { SetValue(InitialDirectoryProperty, value); }
        }

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Unhooks the previous template's button, so a re-templated control does not open two
            // dialogs per click.
            if (_buttonBrowse != null)
            {
                _buttonBrowse.Click -= OnBrowse;
            }

            _buttonBrowse = GetTemplateChild(PART_BrowseButton) as Button;

            if (_buttonBrowse != null)
            {
                _buttonBrowse.Click += OnBrowse;
            }
        }

        /// <summary>
        /// Open file browser for either selecting a folder or a file
        /// </summary>
        /// <param name="sender">Func sender, i.e. the browse button</param>
        /// <param name="e">Routed Event Args</param>
        private void OnBrowse(object sender, RoutedEventArgs e)
        {
            try
            {
                // An empty InitialDirectory falls back to the user's Documents folder.
                var initialDirectory = string.IsNullOrWhiteSpace(InitialDirectory) ? Environment.GetFolderPath(Environment.SpecialFolder.Personal) : InitialDirectory;
                OpenFileDialog fileBrowser;
                bool? file;
                // Comparing a nullable bool with true treats both false and null from ShowDialog
                // as a cancel.
                const bool valid = true;

                if (Selection == SelectionMode.Folder)
                {
                    // OpenFileDialog is used as a folder picker. File checks are off and a
                    // placeholder file name is set, so the user can confirm inside a folder
                    // without picking a file.
                    fileBrowser = new OpenFileDialog
                    {
                        CheckPathExists = true,
                        CheckFileExists = false,
                        ValidateNames = false,
                        InitialDirectory = string.IsNullOrWhiteSpace(Text) ? initialDirectory : Path.GetFullPath(Text),
                        FileName = SelectFolderLabel
                    };
                    file = fileBrowser.ShowDialog();

                    if (file == valid)
                    {
                        var filePath = fileBrowser.FileName;
                        // Only the folder part is kept. For example, C:\Data\[Select Folder]
                        // becomes C:\Data.
                        filePath = Path.GetDirectoryName(filePath);
                        Text = filePath ?? string.Empty;
                    }
                }
                else
                {
                    // File mode starts in the folder of the current text and preselects that file
                    // name.
                    fileBrowser = new OpenFileDialog()
                    {
                        CheckPathExists = true,
                        CheckFileExists = false,
                        ValidateNames = false,
                        InitialDirectory = string.IsNullOrWhiteSpace(Text) ? initialDirectory : Path.GetDirectoryName(Text) ?? string.Empty,
                        FileName = string.IsNullOrWhiteSpace(Text) ? "" : Text
                    };
                    file = fileBrowser.ShowDialog();

                    if (file == valid)
                    {
                        // Setting Text updates any binding on the TextBox.
                        Text = fileBrowser.FileName;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
