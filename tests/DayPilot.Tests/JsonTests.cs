/*
 * Tests the JSON layer both ways. SimpleJsonDeserializer parses text into a JsonData tree, which
 * is read through string and integer indexers and explicit casts. SimpleJsonSerializer writes
 * Hashtables, lists, arrays, enums and JsonData back to text. TagCollection pairs name and value
 * arrays and converts to and from a JSON object. Each test builds or parses text and asserts on
 * what comes back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DayPilot.Json;
using DayPilot.Web.Ui;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Json;
using Xunit;

namespace DayPilot.Tests
{
    public class JsonTests
    {
        [Fact]
        public void ReadsWhatTheClientSends()
        {
            JsonData json = SimpleJsonDeserializer.Deserialize(
                "{\"header\":{\"scrollX\":30,\"startDate\":\"2026-12-14T00:00:00\",\"resources\":[\"A\",\"B\"]},\"data\":null,\"ok\":true}");

            Assert.Equal(30, (int)json["header"]["scrollX"]);
            Assert.Equal(new DateTime(2026, 12, 14), (DateTime)json["header"]["startDate"]);
            // The date node casts both to DateTime and to its raw string, so the text is kept
            // exactly as sent.
            Assert.Equal("2026-12-14T00:00:00", (string)json["header"]["startDate"]);
            Assert.True(json["header"]["resources"].IsArray);
            Assert.Equal(2, json["header"]["resources"].Count);
            Assert.Equal("B", (string)json["header"]["resources"][1]);
            Assert.True((bool)json["ok"]);
            // An explicit JSON null is a node whose IsNull is true and whose string cast is null.
            Assert.True(json["data"].IsNull);
            Assert.Null((string)json["data"]);
            // A key that is absent returns null itself rather than a null node, so readers must
            // handle both cases.
            Assert.Null(json["missing"]);
            Assert.Null((string)json["missing"]);

            List<string> items = new List<string>();
            // Enumerating an array node yields JsonData elements whose ToString gives the bare
            // value without quotes.
            foreach (JsonData item in json["header"]["resources"])
            {
                items.Add(item.ToString());
            }
            Assert.Equal(new[] { "A", "B" }, items);
        }

        [Fact]
        public void BadJsonThrows()
        {
            // Truncated input, trailing text after the value and empty input must all throw, of
            // any exception type.
            Assert.ThrowsAny<Exception>(() => SimpleJsonDeserializer.Deserialize("{\"a\":"));
            Assert.ThrowsAny<Exception>(() => SimpleJsonDeserializer.Deserialize("{} x"));
            Assert.ThrowsAny<Exception>(() => SimpleJsonDeserializer.Deserialize(""));
        }

        [Fact]
        public void WritesWhatTheScriptsRead()
        {
            Hashtable h = new Hashtable();
            h["UpdateType"] = CallBackUpdateType.Full;
            h["Start"] = new DateTime(2026, 1, 2, 3, 4, 5);
            // A string array nested in an object array, with an apostrophe, checks that nesting
            // and quoting survive the round trip.
            h["Colors"] = new object[] { new string[] { "#fff", "it's" } };
            // An empty Hashtable inside a list comes back as an object with Count 0.
            h["Rows"] = new List<Hashtable> { new Hashtable() };
            h["Data"] = null;
            h["Width"] = 30;
            h["Visible"] = false;

            JsonData back = SimpleJsonDeserializer.Deserialize(SimpleJsonSerializer.Serialize(h));
            Assert.Equal("Full", (string)back["UpdateType"]);
            Assert.Equal("2026-01-02T03:04:05", (string)back["Start"]);
            Assert.Equal("it's", (string)back["Colors"][0][1]);
            Assert.Equal(0, back["Rows"][0].Count);
            Assert.True(back["Data"].IsNull);
            Assert.Equal(30, (int)back["Width"]);
            Assert.False((bool)back["Visible"]);
            // Serializing null itself gives the literal null.
            Assert.Equal("null", SimpleJsonSerializer.Serialize(null));
        }

        [Fact]
        public void BuildsObjectsAndTags()
        {
            JsonData data = new JsonData();
            data["id"] = "1";
            data["count"] = 2;
            data["none"] = (string)null;
            // Names and values are matched by position, so owner gets Ann and room gets A&B.
            TagCollection tag = new TagCollection(new[] { "owner", "room" }, new[] { "Ann", "A&B" });
            data["tag"] = tag.ToJson();

            string text = SimpleJsonSerializer.Serialize(data);
            // Keys keep insertion order and the ampersand is not escaped, so the text can be
            // compared exactly.
            Assert.Equal("{\"id\":\"1\",\"count\":2,\"none\":null,\"tag\":{\"owner\":\"Ann\",\"room\":\"A&B\"}}", text);

            TagCollection back = new TagCollection(SimpleJsonDeserializer.Deserialize(text)["tag"]);
            Assert.Equal("A&B", back["room"]);
            Assert.Null(back["absent"]);
            // A null JsonData or a null name array still builds a collection, and lookups on it
            // return null.
            Assert.Null(new TagCollection((JsonData)null)["owner"]);
            Assert.Null(new TagCollection(null, new[] { "x" })["owner"]);
        }
    }
}
