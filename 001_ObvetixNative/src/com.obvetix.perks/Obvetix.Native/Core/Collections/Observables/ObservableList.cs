using System.Collections.Generic;
using System.Collections.ObjectModel;

using DynamicData;

namespace Obvetix.Native.Core.Collections.Observables
{
    /// <summary>
    /// Represents a bindable list (<see cref="IObservableList{T}"/>) that extends the <see cref="ObservableCollection{T}"/> type.
    /// </summary>
    /// <typeparam name="T">The type of elements in the list.</typeparam>
    /// <seealso cref="ObservableCollection{T}" />
    /// <seealso cref="IObservableList{T}" />
    public class ObservableList<T> : ObservableCollection<T>, IObservableList<T>
    {
        #region Fields

        private IObservableCache<T, int>? _observableCash;
        private ISourceList<T>? _sourceList;

        #endregion

        #region Ctor & dtor

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableList{T}"/> class.
        /// </summary>
        public ObservableList()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObservableList{T}"/> class.
        /// </summary>
        /// <param name="contents">The contents.</param>
        public ObservableList(IEnumerable<T> contents)
            : base(contents)
        {
        }

        #endregion

        #region Properties

        /// <inheritdoc />
        public IObservableCache<T, int> ObservableCache
        {
            get
            {
                // The source list and the cache are both created lazily on first access, and the
                // cache is built from the source list.
                _sourceList ??= new SourceList<T>();
                _observableCash ??= _sourceList.Connect().AsObservableCache();
                return _observableCash;
            }
        }

        /// <inheritdoc />
        public ISourceList<T> SourceList
        {
            get
            {
                _sourceList ??= new SourceList<T>();
                return _sourceList;
            }
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        public void Add(IEnumerable<T>? items)
        {
            if (items != null)
                items.ForEach(item => Add(item));
            else
                ObservableCache.Connect().Bind(this);
        }

        /// <inheritdoc />
        public void AddRange(IEnumerable<T>? items)
        {
            if (items is not null)
                items.ForEach(item => Add(item));
            else
                ObservableCache.Connect().Bind(this);
        }

        /// <inheritdoc />
        protected override void InsertItem(int index, T item)
        {
            // Whether the list was empty is recorded before inserting, so the binding happens only
            // when the list goes from empty to one item.
            var isExist = base.Count > 0;
            base.InsertItem(index, item);
            if (!isExist)
                ObservableCache.Connect().Bind(this);
            // Changes are mirrored to the source list only once it exists. Items added before the
            // first access to SourceList or ObservableCache are not copied into it.
            _sourceList?.Add(item);
        }

        /// <inheritdoc />
        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            // Replacement and removal use the same index in both lists, which relies on the two
            // holding items in the same order.
            _sourceList?.ReplaceAt(index, item);
        }

        /// <inheritdoc />
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _sourceList?.RemoveAt(index);
        }

        /// <inheritdoc />
        protected override void ClearItems()
        {
            base.ClearItems();
            _sourceList?.Clear();
        }

        #endregion
    }
}
