/*
 * Represents one menu entry: either a leaf that supplies a screen through Navigate, or a group
 * that holds child entries in SubMenuItems. Its flags raise property-change notifications for
 * binding, and NavigationMenu sets them when an item is chosen. A child entry copies its Menu from
 * the group it is added to and gets that group as Parent. So a group must already belong to a menu
 * before children are added, or their Menu stays null and SelectMenuItem on them cannot reach a
 * menu.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Caliburn.Micro;
using Honeywell.Style.Interfaces;
// ReSharper disable ExplicitCallerInfoArgument

// ReSharper disable once CheckNamespace

namespace Honeywell.Style.UiModel
{
    public class NavigationMenuItem : Screen, IHaveSubItems
    {
        private bool _isSelected;
        private bool _isExpanded;
        private ObservableCollection<NavigationMenuItem> _subMenuItems;
        private ToolTipInfo _toolTip;
        private bool _isCollapsed;

        public string Id { get; set; }
        public int Index { get; set; }

        public bool IsCollapsed
        {
            get { return _isCollapsed; }
            set
            {
                if (value == _isCollapsed) return;
                _isCollapsed = value;
                NotifyOfPropertyChange(() => IsCollapsed);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            // Unlike the other flags, this setter raises a notification even when the value is
            // unchanged.
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value == _isExpanded) return;
                _isExpanded = value;
                NotifyOfPropertyChange(() => IsExpanded);
            }
        }

        public ToolTipInfo ToolTip
        {
            get { return _toolTip; }
            set
            {
                if (ReferenceEquals(value, _toolTip)) return;
                _toolTip = value;
                NotifyOfPropertyChange(() => ToolTip);
            }
        }

        public MenuIcon Icon { get; set; }
        public Action RefreshAction { get; set; }

        public Func<Screen> Navigate { get; set; }
        public Screen Screen { get; set; }
        public NavigationMenu Menu { get; set; }

        public ObservableCollection<NavigationMenuItem> SubMenuItems
        {
            get { return _subMenuItems; }
            set
            {
                if (Equals(value, _subMenuItems)) return;
                _subMenuItems = value;
                NotifyOfPropertyChange(() => SubMenuItems);
            }
        }

        public bool HasSubItems
        {
            // False when SubMenuItems is null, since the lifted comparison null > 0 yields false.
            get { return SubMenuItems?.Count > 0; }
        }

        public bool HasSelectedSubItem
        {
            // Checks direct children only, not deeper descendants.
            get { return SubMenuItems?.Any(i => i.IsSelected) == true; }
        }

        public NavigationMenuItem Parent { get; set; }

        public NavigationMenuItem()
        {
            // Each instance gets a fresh GUID string, which callers may overwrite.
            Id = Guid.NewGuid().ToString();
        }

        public void SelectMenuItem()
        {
            // Requires Menu to be set, which happens when the item is inserted into a
            // NavigationMenu or added under a group.
            Menu.SelectItem(this);
        }

#pragma warning disable 108,114
        void IHaveSubItems.AddSubMenuItem(NavigationMenuItem item)
#pragma warning restore 108,114
        {
            if (SubMenuItems == null)
                SubMenuItems = new ObservableCollection<NavigationMenuItem>();
            SubMenuItems.Add(item);
            item.Menu = Menu;
            item.Parent = this;
            // HasSubItems is computed, so its change is announced here by hand.
            NotifyOfPropertyChange(() => HasSubItems);
        }

        public void Deselect()
        {
            IsSelected = false;
            if (HasSubItems && IsExpanded)
            {
                IsExpanded = false;
            }
        }
    }
}
