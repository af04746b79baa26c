/*
 * Holds the top-level items of a navigation menu and keeps each item's Menu back-reference in step
 * with the collection. SelectItem tracks one selected leaf and one expanded group. It opens or
 * closes groups. For a leaf, it selects the leaf, expands the leaf's parent and passes the screen
 * from the item's Navigate factory to NavigationAction. Sub-items live in their parent's
 * SubMenuItems, not in this collection, and are attached through AddSubItem.
 */
using System;
using System.Collections.ObjectModel;
using Caliburn.Micro;
using Honeywell.Style.Interfaces;

namespace Honeywell.Style.UiModel
{
    public class NavigationMenu : ObservableCollection<NavigationMenuItem>
    {
        public NavigationMenuItem SelectedMenuItem { get; set; }

        public NavigationMenuItem ExpandedMenuItem { get; set; }

        public Action<Screen> NavigationAction { get; set; }

        protected override void InsertItem(int index, NavigationMenuItem item)
        {
            base.InsertItem(index, item);
            item.Menu = this;
        }

        protected override void SetItem(int index, NavigationMenuItem item)
        {
            base.SetItem(index, item);
            item.Menu = this;
        }

        protected override void RemoveItem(int index)
        {
            if (index < Items.Count && index >= 0)
                Items[index].Menu = null;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in Items)
                item.Menu = null;
            base.ClearItems();
        }

        public void SelectItem(NavigationMenuItem menuItem)
        {
            // Reselecting the current leaf does nothing, so navigation is not repeated.
            if (menuItem == SelectedMenuItem) return;

            if (menuItem.HasSubItems)
            {
                // only select/expand first level sub items if the item
                // is not already selected
                if (menuItem.IsExpanded)
                {
                    // only close the item if its sub-items are not selected
                    if (!menuItem.HasSelectedSubItem)
                    {
                        menuItem.IsExpanded = false;
                        ExpandedMenuItem = null;
                    }
                    return;
                }

                // Only one group is open at a time, so opening a group closes the previous one.
                if (ExpandedMenuItem != null)
                    ExpandedMenuItem.IsExpanded = false;
                ExpandedMenuItem = menuItem;
                ExpandedMenuItem.IsExpanded = true;
                return;
            }


            if (SelectedMenuItem != null)
                SelectedMenuItem.IsSelected = false;
            SelectedMenuItem = menuItem;
            menuItem.IsSelected = true;

            // The recursive call takes the group branch: a closed parent is expanded, and an open
            // parent stays open because it now has a selected sub-item.
            if (menuItem.Parent != null)
                SelectItem(menuItem.Parent);

            // E.g. group A is expanded and top-level leaf B is selected: A has no selected
            // sub-item, so it is collapsed and cleared.
            if (ExpandedMenuItem != null && !ExpandedMenuItem.HasSelectedSubItem)
            {
                ExpandedMenuItem.IsExpanded = false;
                ExpandedMenuItem = null;
            }

            // Both delegates may be null; with no Navigate factory the action receives null.
            NavigationAction?.Invoke(menuItem.Navigate?.Invoke());
        }

        /// <summary>
        /// The cast is needed because AddSubMenuItem is implemented explicitly on the item.
        /// </summary>
        public void AddSubItem(NavigationMenuItem rootItem, NavigationMenuItem subMenuItem)
        {
            ((IHaveSubItems) rootItem).AddSubMenuItem(subMenuItem);
        }

        public void CollapseItems(bool collapse)
        {
            foreach (NavigationMenuItem menuItem in this)
                menuItem.IsCollapsed = collapse;
        }
    }
}
