/*
 * Hosts a set of information pages as child screens, one active at a time, and shows the first
 * page once the view has loaded. A close request asks each page in turn and stops at the first
 * refusal, optionally switching to that page. Closing the overlay is done by publishing an event
 * rather than by closing this conductor.
 */
using System;
using System.Linq;
using Caliburn.Micro;
using Honeywell.Application.Core;
using Honeywell.Application.Events;

namespace Honeywell.Application.ViewModels
{
    [ViewModel]
    public class ApplicationInfoViewModel: Conductor<ApplicationInfoPageViewModel>.Collection.OneActive
    {

        public bool OnCloseIssueGotoPage { get; set; }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            var activeItem = GetChildren().FirstOrDefault();
            ActivateItem(activeItem);
        }


        public override void CanClose(System.Action<bool> callback)
        {
            bool canClose = true;
            foreach (var childModel in GetChildren())
            {
                // The answer is read straight after the call, so a page only counts if it invokes
                // the callback before returning.
                childModel.CanClose(b => canClose = b);
                if (canClose == false)
                {
                    if (OnCloseIssueGotoPage)
                        ChangeActiveItem(childModel, false);
                    break;
                }
            }
            callback(canClose);
        }

        public void ShowPageAction(ApplicationInfoPageViewModel page)
        {
            ChangeActiveItem(page,false);
        }

        public void CloseAction()
        {
            new ShowOverlayEvent
            {
                Hide = true
            }.Publish();
        }
        public void AddPage<T>() where T: ApplicationInfoPageViewModel
        {
            // Resolves the page from the container and adds it only if it is not already among the
            // children.
            EnsureItem(IoC.Get<T>());
        }
    }
}
