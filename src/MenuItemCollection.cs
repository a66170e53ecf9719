/*
 * Keeps an ordered list of MenuItem objects on top of CollectionBase and turns it into a
 * JavaScript array literal by joining each item's own ToJavaScript output. The typed members pass
 * straight through to the underlying List, and the ArrayList constructor and ToArrayList convert
 * to and from untyped lists.
 */
using System;
using System.Text;
using System.Collections;

using System.Web.UI.WebControls;

namespace DayPilot.Web.Ui {
	public class MenuItemCollection : CollectionBase {
		public MenuItem this[int index] {
			get { return (MenuItem) this.List[index]; }
			set { this.List[index] = value; }
		}

		public ArrayList ToArrayList() {
			ArrayList result = new ArrayList();
			for (int i = 0; i < Count; i++) {
				result.Add(this[i]);
			}
			return result;
		}

		///<summary>
		/// Adds a menu item to the collection.
		///</summary>
		///<param name="value">A menu item.</param>
		///<returns>Index of the added item.</returns>
		public int Add(MenuItem value) {
			return List.Add(value);
		}

		public int IndexOf(MenuItem value) {
			return List.IndexOf(value);
		}

		public void Insert(int index, MenuItem value) {
			List.Insert(index, value);
		}

		public void Remove(MenuItem value) {
			List.Remove(value);
		}

		public bool Contains(MenuItem value) {
			return List.Contains(value);
		}

		/// <summary>
		/// Entries that are not MenuItem are skipped, so [item, "x", item2] yields a collection of
		/// two items.
		/// </summary>
		public MenuItemCollection(ArrayList items)
		{
			for (int i = 0; i < items.Count; i++) {
				if (items[i] is MenuItem) {
					this.Add((MenuItem) items[i]);
				}
			}
		}

		public MenuItemCollection() {
		}

		/// <summary>
		/// With items a and b the result is "[" + a + ",\n" + b + "]", where a comma and newline
		/// follow every item except the one at the final index; an empty collection gives "[]".
		/// </summary>
		public string ToJavaScript() {
			StringBuilder sb = new StringBuilder();
			sb.Append("[");
			foreach (MenuItem item in this) {
				sb.Append(item.ToJavaScript());
				bool last = this.IndexOf(item) == this.Count - 1;
				if (!last) {
					sb.AppendLine(",");
				}
			}
			sb.Append("]");
			return sb.ToString();
		}
	}
}
