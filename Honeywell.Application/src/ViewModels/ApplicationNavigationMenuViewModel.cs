/*
 * Manages the navigation menu: registers itself in the container as the menu service, builds menu
 * items from caption delegates, and gives each item a navigation handler whose caching depends on
 * ConductorModel. Choosing an item calls NavigateToScreen, which publishes a NavigateMenuEvent. A
 * single optional custom-zone screen is held as the conductor's active item. Unless an explicit
 * width has been assigned, Width is derived from the items, the custom zone and the collapse
 * state, so every method that changes these also raises Width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Honeywell.Application.Events;
using Honeywell.Application.Interfaces;
using Honeywell.Style.UiModel;
using Honeywell.Application.Core;
using Caliburn.Micro;

namespace Honeywell.Application.ViewModels
{
    public class ApplicationNavigationMenuViewModel : Conductor<Screen>, Honeywell.Style.Interfaces.INavigateMenuItem, IMenuService
    {

        #region Private Data
        private readonly Honeywell.Style.UiModel.NavigationMenu _navigationMenu;
        /// <summary>
        /// NaN means no explicit width has been set, so the Width getter computes one.
        /// </summary>
        private double _width = Double.NaN;
        private bool _isCustomZoneAtTop;
        private int _desiredWidth;

        private bool _isMenuCollapsible;
        private bool _isMenuCollapsed;

        #endregion

        #region public properties

        /// <summary>
        /// Sorted by Id on every enumeration, so the order is by Id and not by when items were
        /// registered.
        /// </summary>
        public IEnumerable<NavigationMenuItem> MenuItems => _navigationMenu.OrderBy(m=> m.Id);

        public ApplicationShellViewModel ShellViewModel { get; set; }

        public ConductorModel ConductorModel { get; set; }

        public bool IsCustomZoneAtTop
        {
            get
            {
                return _isCustomZoneAtTop;
            }
            set
            {
                if (value == _isCustomZoneAtTop)
                    return;
                _isCustomZoneAtTop = value;
                NotifyOfPropertyChange(()=> IsCustomZoneAtTop);
            }
        }
        public double Width
        {
            get
            {
                // For example, with no explicit width, one item and DesiredWidth 200, this gives
                // 200, or 55 when collapsed; with no items and no custom zone it gives 0.
                if (Double.IsNaN(_width))
                {
                    if (MenuItems.Any() || ActiveItem != null)
                    {
                        if (IsMenuCollapsed)
                            return 55;
                        return DesiredWidth;
                    }
                    return 0;
                }

                return _width;
            }
            set
            {
                // Changes under half a unit are ignored. Because any comparison with NaN is false,
                // the first assignment always goes through, and assigning NaN returns Width to the
                // computed value.
                if (System.Math.Abs(value - _width) < 0.5)
                    return;
                _width = value;
                NotifyOfPropertyChange(() => Width);
            }
        }

        public int DesiredWidth
        {
            get { return _desiredWidth; }
            set
            {
                if (value == _desiredWidth)
                    return;
                _desiredWidth = value;
                // Only Width is raised, because the computed width reads this value.
                NotifyOfPropertyChange(() => Width);
            }
        }

        public bool IsMenuCollapsible
        {
            get { return _isMenuCollapsible; }
            set
            {
                if (value == _isMenuCollapsible)
                    return;
                _isMenuCollapsible = value;
                // A menu that cannot collapse is forced back to the expanded state.
                if (!_isMenuCollapsible)
                    IsMenuCollapsed = false;
                NotifyOfPropertyChange(() => IsMenuCollapsible);
            }
        }

        public bool IsMenuCollapsed
        {
            get { return _isMenuCollapsed; }
            set
            {
                if (value == _isMenuCollapsed)
                    return;
                _isMenuCollapsed = value;
                NotifyOfPropertyChange(() => IsMenuCollapsed);
                // Width is raised as well, because the computed width switches between 55 and
                // DesiredWidth.
                NotifyOfPropertyChange(() => Width);
            }
        }
        #endregion

        #region constructors
        public ApplicationNavigationMenuViewModel()
        {
            _navigationMenu = new Honeywell.Style.UiModel.NavigationMenu();
            _navigationMenu.NavigationAction = NavigateToScreen;
            // Registration is skipped if the container lookup yields null.
            IoC.Get<SimpleContainer>()?.RegisterInstance(typeof(IMenuService), "IMenuService", this);
            IsMenuCollapsible = false;
        }
        #endregion

        #region IMenuService methods
        // Deprecated methods
        [Obsolete("Use the ToolTipInfo and MenuIcon variant")]
        public NavigationMenuItem RegisterMenuItem(Func<String> caption, Func<String> toolTip, Func<Screen> createScreen = null, Func<string> icon = null, String menuId = "", NavigationMenuItem parentMenuItem = null)
        {
            // Caption and tooltip are evaluated once here; RefreshAction evaluates the caption
            // again later.
            var menuItem = new NavigationMenuItem
            {
                DisplayName = caption(),
                ToolTip = new ToolTipInfo(toolTip(), null)
            };
            // A blank menuId leaves the item's default Id.
            if (!String.IsNullOrWhiteSpace(menuId))
                menuItem.Id = menuId;
            
            if (createScreen != null)
                SetScreenHandler(menuItem, createScreen);

            // RefreshMenuItems depends on this action to re-read the caption and update the
            // tooltip.
            menuItem.RefreshAction = () =>
            {
                menuItem.DisplayName = caption();
                menuItem.ToolTip.Update();
            };
            // With a parent, the item is added one level down as a sub-item; otherwise it is added
            // at top level.
            if (parentMenuItem != null)
            {
                _navigationMenu.AddSubItem(parentMenuItem, menuItem);
            }
            else
            {
                _navigationMenu.Add(menuItem);
            }
            // Width may move from 0 to a real width when the first item arrives.
            NotifyOfPropertyChange(() => MenuItems);
            NotifyOfPropertyChange(()=> Width);
            return menuItem;
        }
        // Recommended if you need a dynamic created screen
        public NavigationMenuItem RegisterMenuItem(Func<string> caption, ToolTipInfo toolTip, Func<Screen> createScreen= null, MenuIcon menuIcon = null, String menuId=null, NavigationMenuItem parentMenuItem = null)
        {
            // A plain font icon is wrapped with the brush name "NavigationTextBrush", so it is
            // drawn in that colour.
            if (menuIcon is FontIcon)
                 menuIcon= new ColorFontIcon((menuIcon as FontIcon), "NavigationTextBrush");
            var menuItem = new NavigationMenuItem
            {
                DisplayName = caption(),
                ToolTip = toolTip,
                Icon = menuIcon
            };
            if (!String.IsNullOrWhiteSpace(menuId))
                menuItem.Id = menuId;

            // Without createScreen, Navigate is left as it is and the item opens no screen of its
            // own.
            if (createScreen != null)
                SetScreenHandler(menuItem, createScreen);

            menuItem.RefreshAction = () =>
            {
                menuItem.DisplayName = caption();
                menuItem.ToolTip.Update();
            };
            if (parentMenuItem != null)
            {
                _navigationMenu.AddSubItem(parentMenuItem, menuItem);
            }
            else
            {
                _navigationMenu.Add(menuItem);
            }
            NotifyOfPropertyChange(() => MenuItems);
            NotifyOfPropertyChange(() => Width);
            return menuItem;
        }
        // Recommended if you want to set the type of menu screen, and therefore will be loaded from the IoC container
        // It takes a generic argument, and therefore doesn't nee a 'createScreen' function to get the screen
        public NavigationMenuItem RegisterMenuItem<T>(Func<string> caption, ToolTipInfo toolTip, MenuIcon menuIcon= null, String menuId=null, NavigationMenuItem parentMenuItem = null) where T : Screen
        {
            if (menuIcon is FontIcon)
                menuIcon = new ColorFontIcon((menuIcon as FontIcon), "NavigationTextBrush");
            var menuItem = new NavigationMenuItem
            {
                DisplayName = caption(),
                ToolTip = toolTip,
                Icon = menuIcon
            };
            if (!String.IsNullOrWhiteSpace(menuId))
                menuItem.Id = menuId;
            
            // The screen type is resolved from the IoC container, using the caching rules in
            // SetScreenHandler<T>.
            SetScreenHandler<T>(menuItem);

            menuItem.RefreshAction = () =>
            {
                menuItem.DisplayName = caption();
                menuItem.ToolTip.Update();
            };
            if (parentMenuItem != null)
            {
                _navigationMenu.AddSubItem(parentMenuItem, menuItem);
            }
            else
            {
                _navigationMenu.Add(menuItem);
            }
            NotifyOfPropertyChange(() => MenuItems);
            NotifyOfPropertyChange(() => Width);
            return menuItem;
        }

        public void RemoveMenuItem(NavigationMenuItem menuItem)
        {
            // Removal goes by Id, so another item with the same Id may be the one removed.
            RemoveMenuItem(menuItem.Id);
            NotifyOfPropertyChange(() => Width);
        }

        public void RemoveMenuItem(String menuId)
        {
            // Finds the first match in GetMenuItems order, searching top-level items and their
            // direct sub-items; an unknown Id does nothing.
            var menuItem = GetMenuItems(m=> m.Id == menuId).FirstOrDefault();
            
            if (menuItem != null)
            {
                _navigationMenu.Remove(menuItem);
                NotifyOfPropertyChange(() => MenuItems);
                NotifyOfPropertyChange(() => Width);
            }
        }

        public void SetCustomZone(Screen customScreen, bool atTop = false)
        {
            IsCustomZoneAtTop = atTop;
            // The custom zone is the active item, so Width stays non-zero even when there are no
            // menu items.
            ActivateItem(customScreen);
            NotifyOfPropertyChange(() => Width);
        }

        public void SetCustomZone<T>(bool atTop = false) where T: Screen
        {
            IsCustomZoneAtTop = atTop;
            ActivateItem(IoC.Get<T>());
            NotifyOfPropertyChange(() => Width);
        }

        public void SetCollapsible(bool collapsible = true)
        {
            IsMenuCollapsible = collapsible;
        }

        /// <summary>
        /// Covers two levels only, top-level items and their direct sub-items. Each item needs a
        /// RefreshAction, which the register methods always set.
        /// </summary>
        public void RefreshMenuItems()
        {
            foreach (NavigationMenuItem menuItem in _navigationMenu)
            {
                menuItem.RefreshAction();
                if (menuItem.HasSubItems)
                {
                    foreach (NavigationMenuItem subItem in menuItem.SubMenuItems)
                    {
                        subItem.RefreshAction();
                    }
                }
            }
        }

        /// <summary>
        /// A lazy iterator: each matching parent is yielded before its matching sub-items,
        /// following the Id order of MenuItems.
        /// </summary>
        public IEnumerable<NavigationMenuItem> GetMenuItems(Predicate<NavigationMenuItem> predicate)
        {
            foreach (NavigationMenuItem menuItem in this.MenuItems)
            {
                if (predicate(menuItem))
                    yield return menuItem;
                if (menuItem.HasSubItems)
                {
                    foreach (NavigationMenuItem subItem in menuItem.SubMenuItems)
                    {
                        if (predicate(subItem))
                            yield return subItem;
                    }
                }
            }
        }

        public void RemoveCustomZone()
        {
            // Activating null closes the current custom-zone screen and leaves ActiveItem null, so
            // Width can fall to 0.
            ActivateItem(null);
            NotifyOfPropertyChange(() => Width);
        }

        public void SetCollapsed(bool collapsed)
        {
            // Has no effect while the menu is not collapsible.
            if (IsMenuCollapsible)
            {
                IsMenuCollapsed = collapsed;
                // The items are told the new state as well, so they can change how they are drawn.
                _navigationMenu.CollapseItems(IsMenuCollapsed);
            }
        }

        public bool IsCollapsed()
        {
            return IsMenuCollapsed;
        }

        public bool IsCollapsible()
        {
            return IsMenuCollapsible;
        }
        #endregion

        #region Navigation
        /// <summary>
        /// Empty hook that subclasses may override; navigation itself goes through
        /// NavigateToScreen.
        /// </summary>
        public virtual void NavigateAction(NavigationMenuItem menuItem)
        {
        }

        /// <summary>
        /// Wired to NavigationAction in the constructor; the screen is handed on in a published
        /// NavigateMenuEvent.
        /// </summary>
        public virtual void NavigateToScreen(Screen screen)
        {
            var e = new NavigateMenuEvent()
            {
                Screen = screen
            };
            e.Publish();
        }

        /// <summary>
        /// ConductorModel is read at registration time, so changing it later does not affect items
        /// already registered. For PreLoad, ShellViewModel must be set before registration.
        /// </summary>
        private void SetScreenHandler(NavigationMenuItem menuItem, Func<Screen> createScreen)
        {
            switch (ConductorModel)
            {
                case ConductorModel.Screen:
                    // A new screen is created on every navigation.
                    menuItem.Navigate = createScreen;
                    break;
                case ConductorModel.Collection:
                // Unrecognised values fall through to the Collection behaviour.
                default:
                    // Created on first navigation and then reused through menuItem.Screen.
                    menuItem.Navigate = () => menuItem.Screen ?? (menuItem.Screen = createScreen());
                    break;
                case ConductorModel.CollectionPreLoad:
                    // Created immediately and pre-loaded in the shell, so the first navigation
                    // returns a screen that is already built.
                    menuItem.Screen = createScreen();
                    ShellViewModel.PreLoadScreen(menuItem.Screen);
                    menuItem.Navigate = () => menuItem.Screen;
                    break;
            }
        }

        /// <summary>
        /// Same three modes as the delegate version, but screens come from the IoC container.
        /// </summary>
        private void SetScreenHandler<T>(NavigationMenuItem menuItem) where T : Screen
        {
            switch (ConductorModel)
            {
                case ConductorModel.Screen:
                    menuItem.Navigate = () => IoC.Get<T>();
                    break;
                case ConductorModel.Collection:
                default:
                    menuItem.Navigate = () => menuItem.Screen ?? (menuItem.Screen = IoC.Get<T>());
                    break;
                case ConductorModel.CollectionPreLoad:
                    menuItem.Screen = IoC.Get<T>();
                    ShellViewModel.PreLoadScreen(menuItem.Screen);
                    menuItem.Navigate = () => menuItem.Screen;
                    break;
            }
        }

        /// <summary>
        /// Same three modes, but screens are built with the parameterless constructor instead of
        /// the container.
        /// </summary>
        private void AddScreenHandler<TScreen>(NavigationMenuItem menu) where TScreen : Screen, new()
        {
            switch (ConductorModel)
            {
                case ConductorModel.Screen:
                    menu.Navigate = () => new TScreen();
                    break;
                case ConductorModel.Collection:
                default:
                    menu.Navigate = () => menu.Screen ?? (menu.Screen = new TScreen());
                    break;
                case ConductorModel.CollectionPreLoad:
                    menu.Screen = new TScreen();
                    ShellViewModel.PreLoadScreen(menu.Screen);
                    menu.Navigate = () => menu.Screen;
                    break;
            }
        }

        public void DeselectAllMenuItems()
        {
            // Only the first selected item found is deselected; the menu's selection is then
            // cleared either way.
            var item = GetMenuItems(m=> m.IsSelected).FirstOrDefault();
            item?.Deselect();
            _navigationMenu.SelectedMenuItem = null;
        }
        #endregion

    }
}
