using System.Reflection;
using Caliburn.Micro;
using Honeywell.Application;
using Honeywell.Application.ViewModels;
using Xunit;

namespace UnifyTool.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// A custom screen's answer reaches the dialog the caller reads; a screen answering Accept
        /// is read as OK, as its callers compare it.
        /// </summary>
        [Fact]
        public void CustomScreenHandsItsResultToTheDialog()
        {
            var dialog = new ModalDialogViewModel(new EventAggregator());
            var screen = new CustomDialogBase();
            dialog.CustomScreen = screen;

            screen.SetDialogResult(DialogResult.Accept);

            Assert.Equal(DialogResult.OK, dialog.Result);
        }

        /// <summary>
        /// A custom dialog gets no host buttons, so no default OK closes it before the screen's
        /// own buttons run.
        /// </summary>
        [Fact]
        public void ACustomDialogShowsOnlyItsScreensButtons()
        {
            var dialog = new ModalDialogViewModel(new EventAggregator()) { CustomScreen = new CustomDialogBase() };

            typeof(ModalDialogViewModel).GetMethod("OnViewLoaded", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { null });

            Assert.Empty(dialog.Buttons);
        }
    }
}
