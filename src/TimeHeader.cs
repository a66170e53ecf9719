/*
 * Describes one row of time headers: how cells are grouped, an optional display format and an
 * optional height. ToJson and FromJson map it to and from a JSON node, writing optional values
 * only when they are set.
 */
using DayPilot.Web.Ui.Serialization.JSON;

using DayPilot.Json;
using DayPilot.Utils;
using DayPilot.Web.Ui.Enums;


namespace DayPilot.Web.Ui
{
    [System.Serializable]
    public class TimeHeader {

        public GroupByEnum GroupBy { get; set; }

        public string Format { get; set; }

        public int? Height { get; set; }

        public TimeHeader() {
        }

        public TimeHeader(GroupByEnum groupBy) {
            GroupBy = groupBy;
        }

        public TimeHeader(GroupByEnum groupBy, string format) {
            this.GroupBy = groupBy;
            this.Format = format;
        }

        public JsonData ToJson() {
            JsonData json = new JsonData();
            // The enum name is written, which FromJson reads back through GroupByEnumParser.
            json["groupBy"] = GroupBy.ToString();
            // An empty or null format is left out of the JSON entirely.
            if (!string.IsNullOrEmpty(Format))
            {
                json["format"] = Format;
            }
            if (Height.HasValue) {
                json["height"] = Height.Value;
            }
            return json;
        }

        public static TimeHeader FromJson(JsonData node) {
            TimeHeader result = new TimeHeader();
            result.GroupBy = GroupByEnumParser.Parse((string) node["groupBy"]);
            result.Format = (string) node["format"];
            JsonData heightNode = node["height"];
            // Height is read only when the node exists and is not JSON null, so {"groupBy":"Day"}
            // leaves Height null.
            if (heightNode != null && !heightNode.IsNull) {
                result.Height = (int) node["height"];
            }
            return result;
        }

    }
}
