using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Collections;
using Melmeno.ViewModels.GasData;

namespace Melmeno.ViewModels.ProcessData
{
    /// <summary>
    /// This class is a list of gases.
    /// 
    /// <remarks>GasList is a list of all the gases. It notifies when a property of a contained gas changes.</remarks>
    /// </summary>
    public sealed class GasList : IList<Gas>
    {
        /// <summary>
        /// Only gases added through Add or the indexer are subscribed to change notification.
        /// </summary>
        private readonly List<Gas> mGasList; 

                /// <summary>
        /// Called when gas property change.
        /// </summary>
        public event Action GasUpdated;
        
        /// <summary>
        /// Constructor of GasList.
        /// </summary>
        public GasList()
        {
            mGasList = new List<Gas>();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        public IEnumerator<Gas> GetEnumerator()
        {
            return mGasList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">The object to add to the collection.</param>
        public void Add(Gas item)
        {
            mGasList.Add(item);
            // Subscribing here is what makes GasUpdated fire for this gas. A null item is stored
            // first and then throws a NullReferenceException, leaving it in the list without a
            // subscription.
            item.PropertyChanged += ItemChanged;
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            // Unsubscribed first, so cleared gases no longer raise GasUpdated.
            foreach (Gas gas in mGasList)
            {
                gas.PropertyChanged -= ItemChanged;
            }

            mGasList.Clear();
        }

        /// <summary>
        /// Determines whether the collection contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>true if item is found in the collection; otherwise, false.</returns>
        public bool Contains(Gas item)
        {
            return mGasList.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the collection to an array, starting at a particular index.
        /// </summary>
        /// <param name="array">
        /// The one-dimensional <see cref="System.Array">Array</see> that is the destination of
        /// the elements copied from collection. The Array must have zero-based indexing.
        /// </param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Gas[] array, int arrayIndex)
        {
            mGasList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the collection.
        /// </summary>
        public int Count
        {
            get { return mGasList.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="item">The object to locate in the collection.</param>
        /// <returns>The index of item if found in the list; otherwise, -1.</returns>
        public int IndexOf(Gas item)
        {
            return mGasList.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the collection.</param>
        public void Insert(int index, Gas item)
        {
            mGasList.Insert(index, item);
        }

        /// <summary>
        /// Removes the collection item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            mGasList.RemoveAt(index);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the collection.
        /// </summary>
        /// <param name="item">The object to remove from the collection.</param>
        /// <returns>
        /// true if item was successfully removed from the collection; otherwise, false.
        /// This method also returns false if item is not found in the collection.
        /// </returns>
        public bool Remove(Gas item)
        {
            // Unsubscribing happens before the removal, even when the item is not in the list.
            // Without it, a removed gas would keep raising GasUpdated and stay reachable from this
            // list's handler.
            item.PropertyChanged -= ItemChanged;
            return mGasList.Remove(item);
        }

        /// <summary>
        /// Gets the gas with the specified gas id, or sets the list entry at the specified index.
        /// </summary>
        /// <param name="index">The gas id when getting; the list index when setting.</param>
        /// <returns>The gas with the gas id <c>index</c>, or null if none is found.</returns>
        public Gas this[int index]
        {
            // The getter looks up by gas id, not by position, while the setter writes by list
            // index. list[i] = list[i] can therefore write a different gas, or null, into slot i.
            // Indexing by position is only available through the enumerator or CopyTo.
            get { return Find(index); }
            set
            {
                // The replaced gas is unsubscribed and the new one subscribed, as Remove and Add do;
                // a null is stored and then throws, as in Add.
                mGasList[index].PropertyChanged -= ItemChanged;
                mGasList[index] = value;
                value.PropertyChanged += ItemChanged;
            }
        }

        /// <summary>
        /// Locates a Gas with the specified id.
        /// </summary>
        /// <param name="gasId">The gas id.</param>
        /// <returns>Returns the Gas found. If no gas is found, null is returned.</returns>
        public Gas Find(int gasId)
        {
            // Returns the first gas in list order with this id, or null if none has it. Ids are
            // not checked for duplicates on add or insert.
            return mGasList.Find(g => g.GasId == gasId);
        }
        
        /// <summary>
        /// Locates a Gas with the specified name.
        /// </summary>
        /// <param name="gasName">The gas name.</param>
        /// <returns>Returns the Gas found. If no gas is found, null is returned.</returns>
        public Gas Find(string gasName)
        {
            // Matching ignores case under the current culture, so "oxygen" finds "Oxygen". The
            // first match in list order wins, and a gas whose Name is null throws during the
            // search.
            return mGasList.Find(g => g.Name.Equals(gasName, StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// Every property change of any subscribed gas raises one parameterless GasUpdated.
        /// Listeners cannot tell which gas or property changed, so they should refresh the whole
        /// view.
        /// </summary>
        private void ItemChanged(object sender, PropertyChangedEventArgs e)
        {
            // The null check keeps a list with no listeners from throwing when a contained gas
            // changes.
            if (GasUpdated != null)
            {
                GasUpdated();
            }
        }
    }
}
