/*
 * Lets callers read a named value from any data item by string: a public property of that name
 * wins, otherwise a string-keyed indexer is called.
 */
using System;
using System.Reflection;

namespace DayPilot.Web.Ui.Data
{
    public class DataItemWrapper
    {
        public object Source { get; private set; }

        public DataItemWrapper(object dataItem)
        {
            Source = dataItem;
        }

        public object this[string property] {
            get {
                return ReadPropertyValue(Source, property);
            }
        }

        private static object ReadPropertyValue(object o, string property)
        {
            // A null Source throws NullReferenceException here.
            Type t = o.GetType();
            PropertyInfo pi = t.GetProperty(property);
            if (pi != null)
            {
                return pi.GetValue(o, null);
            }
            // A C# indexer taking a string compiles to a method named get_Item, which this looks
            // up.
            MethodInfo mi = t.GetMethod("get_Item", new Type[] { typeof(string) });
            if (mi != null)
            {
                return mi.Invoke(o, new object[] { property });
            }
            throw new ArgumentException("Property or index not found.");
        }
    }
}
