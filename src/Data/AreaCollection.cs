/*
 * Holds Area objects in a typed list, turns them into hashtables for JSON output, and builds a
 * SHA-1 hash of that JSON. GetHash serializes whatever GetList returns. For an empty collection
 * that is null, not an empty list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using DayPilot.Web.Ui.Json;

namespace DayPilot.Web.Ui.Data
{
    public class AreaCollection : CollectionBase
    {
        public Area this[int index]
        {
            get { return (Area)List[index]; }
            set { List[index] = value; }
        }

        public ArrayList ToArrayList()
        {
            var result = new ArrayList();
            for (int i = 0; i < Count; i++)
            {
                result.Add(this[i]);
            }
            return result;
        }

        public int Add(Area value)
        {
            return List.Add(value);
        }

        public int IndexOf(Area value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, Area value)
        {
            List.Insert(index, value);
        }

        public void Remove(Area value)
        {
            List.Remove(value);
        }

        public bool Contains(Area value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// Copies only the items whose runtime type is Area. Nulls and other types are skipped
        /// without error, so Count can be smaller than items.Count.
        /// </summary>
        public AreaCollection(ArrayList items)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] is Area)
                {
                    Add((Area)items[i]);
                }
            }
        }

        public AreaCollection()
        {
        }

        /// <summary>
        /// Returns null rather than an empty list when there are no areas. TimeHeaderCell checks
        /// Count before calling this, so it never stores a null "areas" entry.
        /// </summary>
        internal List<Hashtable> GetList()
        {
            if (Count == 0)
            {
                return null;
            }
            
            var result = new List<Hashtable>();
            foreach (Area a in this)
            {
                result.Add(a.ToHashtable());
            }
            return result;
        }

        /// <summary>
        /// Serializes the list, encodes it as ASCII and returns the Base64 SHA-1 digest.
        /// Encoding.ASCII turns each non-ASCII character into '?' before hashing.
        /// </summary>
        internal string GetHash()
        {
            var list = GetList();
            string s = SimpleJsonSerializer.Serialize(list);
            var code = Encoding.ASCII.GetBytes(s);
            using (var crypto = new SHA1CryptoServiceProvider())
                return Convert.ToBase64String(crypto.ComputeHash(code));

        }
    }
}
