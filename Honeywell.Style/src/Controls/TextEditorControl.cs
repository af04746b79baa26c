using System.Windows.Forms;

namespace Honeywell.Style.Controls
{
    /// <summary>
    /// Wrapper for the Windows Forms text box
    /// </summary>
    public class TextEditorControl : TextBox
    {
    }
}
