using System;
using System.Collections;

namespace DayPilot.Web.Ui.Data
{
    /// <summary>
    /// An active area placed inside an event or a cell. Nothing renders areas in this version.
    /// </summary>
    [Serializable]
    public class Area
    {
        public int? Left { get; set; }

        public int? Top { get; set; }

        public int? Right { get; set; }

        public int? Bottom { get; set; }

        public int? Width { get; set; }

        public int? Height { get; set; }

        public string Html { get; set; }

        public string CssClass { get; set; }

        /// <summary>
        /// Only the properties that are set.
        /// </summary>
        internal Hashtable ToHashtable()
        {
            Hashtable result = new Hashtable();
            if (Left != null) result["left"] = Left.Value;
            if (Top != null) result["top"] = Top.Value;
            if (Right != null) result["right"] = Right.Value;
            if (Bottom != null) result["bottom"] = Bottom.Value;
            if (Width != null) result["width"] = Width.Value;
            if (Height != null) result["height"] = Height.Value;
            if (Html != null) result["html"] = Html;
            if (CssClass != null) result["cssClass"] = CssClass;
            return result;
        }
    }
}
