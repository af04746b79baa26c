/*
 * Declares a selection action that receives a breadcrumb.
 */
using Honeywell.Style.UiModel;

namespace Honeywell.Style.Interfaces
{
	public interface IBreadCrumbList
	{
		void SelectBreadCrumbAction(BreadCrumb crumb);
	}
}
