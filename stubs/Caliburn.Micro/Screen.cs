// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Caliburn.Micro
{
    /// <summary>
    /// A view model with a life cycle (initialize once, activate, deactivate or close) and the
    /// views it is shown in. Views are held as object: nothing here needs WPF until a view exists.
    /// </summary>
    public class Screen : PropertyChangedBase
    {
        private static readonly object DefaultContext = new object();
        private readonly Dictionary<object, object> _views = new Dictionary<object, object>();
        private string _displayName;
        private bool _isInitialized;
        private bool _isActive;

        public virtual string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
                NotifyOfPropertyChange(nameof(DisplayName));
            }
        }

        internal bool IsActive => _isActive;

        /// <summary>
        /// Runs OnInitialize the first time, then OnActivate; does nothing while active.
        /// </summary>
        public void Activate()
        {
            if (_isActive)
                return;

            if (!_isInitialized)
            {
                _isInitialized = true;
                OnInitialize();
            }

            _isActive = true;
            OnActivate();
        }

        /// <summary>
        /// Runs OnDeactivate when active; closing also forgets the views.
        /// </summary>
        public void Deactivate(bool close)
        {
            if (_isActive)
            {
                _isActive = false;
                OnDeactivate(close);
            }

            if (close)
                _views.Clear();
        }

        /// <summary>
        /// The view attached under the context, or null.
        /// </summary>
        public virtual object GetView(object context = null)
        {
            object view;
            return _views.TryGetValue(context ?? DefaultContext, out view) ? view : null;
        }

        public virtual void CanClose(Action<bool> callback)
        {
            callback(true);
        }

        /// <summary>
        /// Closes the window the screen is shown in (setting its DialogResult when it is a dialog);
        /// a screen with no window of its own is closed (deactivated) directly.
        /// </summary>
        public virtual void TryClose(bool? dialogResult = null)
        {
            var views = _views.Values.ToList();
            if (views.Count == 0 || !ViewCloser.TryClose(views, dialogResult))
                Deactivate(true);
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate(bool close)
        {
        }

        protected virtual void OnViewLoaded(object view)
        {
        }

        protected virtual void OnViewReady(object view)
        {
        }

        internal void AttachView(object view, object context)
        {
            _views[context ?? DefaultContext] = view;
        }

        internal void RaiseViewLoaded(object view)
        {
            OnViewLoaded(view);
        }

        internal void RaiseViewReady(object view)
        {
            OnViewReady(view);
        }
    }
}
