using System;
using System.Text;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Json;

namespace DayPilot.Web.Ui {
	/// <summary>
	/// An item of DayPilotMenu.
	/// </summary>
	public class MenuItem {
		public string Text { get; set; }

		public MenuItemAction Action { get; set; }

		public string Command { get; set; }

		public string JavaScript { get; set; }

		/// <summary>
		/// One client item: {text, action, command, js: function(e) {JavaScript}}.
		/// </summary>
		public string ToJavaScript() {
			StringBuilder sb = new StringBuilder();
			sb.Append("{text: ");
			sb.Append(SimpleJsonSerializer.Serialize(Text));
			sb.Append(", action: ");
			sb.Append(SimpleJsonSerializer.Serialize(Action));
			sb.Append(", command: ");
			sb.Append(SimpleJsonSerializer.Serialize(Command));
			sb.Append(", js: function(e) {");
			sb.Append(JavaScript);
			sb.Append("}}");
			return sb.ToString();
		}
	}
}
