// Replaces Caliburn.Micro 3.x for this project, because that package is not available.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Caliburn.Micro
{
    /// <summary>
    /// A screen that owns one active item: the item is active while the conductor is.
    /// </summary>
    public abstract class ActiveItemConductor<T> : Screen where T : class
    {
        private T _activeItem;

        /// <summary>
        /// Setting it activates the item.
        /// </summary>
        public T ActiveItem
        {
            get { return _activeItem; }
            set { ActivateItem(value); }
        }

        public abstract void ActivateItem(T item);

        /// <summary>
        /// Deactivates (or closes) the previous item, then activates the new one if the conductor
        /// is active.
        /// </summary>
        protected virtual void ChangeActiveItem(T newItem, bool closePrevious)
        {
            (_activeItem as Screen)?.Deactivate(closePrevious);

            _activeItem = newItem;
            if (IsActive)
                (newItem as Screen)?.Activate();

            NotifyOfPropertyChange(nameof(ActiveItem));
        }

        protected override void OnActivate()
        {
            (_activeItem as Screen)?.Activate();
        }

        protected override void OnDeactivate(bool close)
        {
            (_activeItem as Screen)?.Deactivate(close);
        }
    }

    /// <summary>
    /// Conducts a single item: activating another closes the previous one.
    /// </summary>
    public class Conductor<T> : ActiveItemConductor<T> where T : class
    {
        public override void ActivateItem(T item)
        {
            if (item != null && ReferenceEquals(item, ActiveItem))
            {
                if (IsActive)
                    (item as Screen)?.Activate();
                return;
            }

            ChangeActiveItem(item, true);
        }

        public class Collection
        {
            /// <summary>
            /// Keeps every item in Items; one of them is active, the others are deactivated.
            /// </summary>
            public class OneActive : ActiveItemConductor<T>
            {
                public ObservableCollection<T> Items { get; } = new ObservableCollection<T>();

                public override void ActivateItem(T item)
                {
                    if (item != null && ReferenceEquals(item, ActiveItem))
                    {
                        if (IsActive)
                            (item as Screen)?.Activate();
                        return;
                    }

                    ChangeActiveItem(item, false);
                }

                protected override void ChangeActiveItem(T newItem, bool closePrevious)
                {
                    base.ChangeActiveItem(EnsureItem(newItem), closePrevious);
                }

                /// <summary>
                /// Adds the item to Items unless it is null or already there.
                /// </summary>
                protected T EnsureItem(T newItem)
                {
                    if (newItem != null && !Items.Contains(newItem))
                        Items.Add(newItem);
                    return newItem;
                }

                public IEnumerable<T> GetChildren()
                {
                    return Items;
                }

                protected override void OnDeactivate(bool close)
                {
                    if (!close)
                    {
                        base.OnDeactivate(false);
                        return;
                    }

                    foreach (var item in Items.ToList())
                        (item as Screen)?.Deactivate(true);
                    Items.Clear();
                }
            }
        }
    }
}
