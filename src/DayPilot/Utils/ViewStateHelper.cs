using System.Collections;
using System.Web.UI;

namespace DayPilot.Utils
{
    public class ViewStateHelper
    {
        /// <summary>
        /// Each key of the bag with its value.
        /// </summary>
        public static Hashtable ToHashtable(StateBag bag)
        {
            Hashtable result = new Hashtable();
            foreach (string key in bag.Keys)
            {
                result[key] = bag[key];
            }
            return result;
        }
    }
}
