/*
 * Stores Resource rows in CollectionBase's inner list and exposes typed add, insert, remove,
 * lookup and index access. The TypeConverter attribute links it to ResourceCollectionConverter for
 * ViewState persistence. The ArrayList constructor and ToArrayList move rows between this type and
 * untyped lists.
 */
using System;
using System.Collections;
using System.ComponentModel;
using DayPilot.Web.Ui.Serialization;

namespace DayPilot.Web.Ui {
	/// <summary>
	/// Typed Resource wrapper over CollectionBase. ViewState keeps it through ResourceCollectionConverter.
	/// </summary>
	[TypeConverter(typeof(ResourceCollectionConverter))]
	public class ResourceCollection : CollectionBase {
		internal bool designMode;

		public Resource this[int index] {
			// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the inner
			// list.
			get { return (Resource) this.List[index]; }
			set { this.List[index] = value; }
		}

		/// <summary>
		/// The new list holds the same Resource references, so changing a row through either list
		/// changes it in both.
		/// </summary>
		public ArrayList ToArrayList() {
			ArrayList result = new ArrayList();
			for (int i = 0; i < Count; i++) {
				result.Add(this[i]);
			}
			return result;
		}

		public int Add(Resource value) {
			// This returns the zero-based position at which the row was added.
			return List.Add(value);
		}

		public int IndexOf(Resource value) {
			return List.IndexOf(value);
		}

		public void Insert(int index, Resource value) {
			List.Insert(index, value);
		}

		public void Remove(Resource value) {
			List.Remove(value);
		}

		public bool Contains(Resource value) {
			return List.Contains(value);
		}

		public ResourceCollection(ArrayList items) {
			for (int i = 0; i < items.Count; i++) {
				// Items that are not Resource objects, nulls included, are skipped silently; the
				// remaining rows keep their order.
				if (items[i] is Resource) {
					this.Add((Resource) items[i]);
				}
			}
		}

		public ResourceCollection() {
		}
	}
}
