/*
 * Binds a child window to its owner's moves. Binding records the owner's position and attaches a
 * LocationChanged handler that shifts the child by each change. It also stores, under the view
 * model, an action that detaches the handler, and RemoveChildView runs that action and forgets it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Honeywell.Application.Interfaces;

namespace Honeywell.Application.Helper
{
    /// <summary>
    /// A bound child window moves with its owner window: each move of the owner shifts the child
    /// by the same distance.
    /// </summary>
    public class WindowsPositionManager : IWindowsPositionManager
    {
        private readonly Dictionary<object, Action> _unbindActions = new Dictionary<object, Action>();

        public void BindChildView(object viewModel, Window window)
        {
            // A window that is null or has no owner is not bound and gets no stored action.
            var owner = window?.Owner;
            if (owner == null)
            {
                return;
            }

            // The handler captures these values and updates them after each move, so each shift
            // covers only the distance since the last move. If the owner goes from 100 to 130, the
            // child moves 30 to the right.
            var left = owner.Left;
            var top = owner.Top;
            EventHandler follow = (s, e) =>
            {
                window.Left += owner.Left - left;
                window.Top += owner.Top - top;
                left = owner.Left;
                top = owner.Top;
            };
            owner.LocationChanged += follow;
            // Keyed by view model, so a second bind for the same view model replaces the stored
            // action.
            _unbindActions[viewModel] = () => owner.LocationChanged -= follow;
        }

        public void RemoveChildView(object viewModel, Window window)
        {
            // A view model that was never bound, or was already removed, does nothing.
            if (_unbindActions.TryGetValue(viewModel, out var unbind))
            {
                unbind();
                _unbindActions.Remove(viewModel);
            }
        }
    }
}
