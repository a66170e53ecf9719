/*
 * A server control that renders a span with an optional image link and a text link. Both links
 * call show() on a client-side object. It also registers the scripts that create that object.
 * Settings live in ViewState, and their getters supply defaults when a value is unset. OnLoad
 * resolves TargetID to a Label or TextBox and stores it in Target, before Render runs. OnLoad also
 * registers three embedded script files. Render writes the markup and then registers a startup
 * script built by JsInitDatePicker from this control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DayPilot.Web.Ui.Ajax;
using DayPilot.Web.Ui.Design;

namespace DayPilot.Web.Ui
{
    [DefaultProperty(null)]
    [ToolboxBitmap(typeof(Calendar))]
    [Themeable(true)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level=AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level=AspNetHostingPermissionLevel.Minimal)]
    public class DayPilotDatePicker : Control
    {
        [Description("JavaScript instance name on the client side. If it is not specified the control ClientID will be used.")]
        public string ClientObjectName
        {
            get
            {
                // A null or empty stored value falls back to ClientID at run time and to null in
                // the designer.
                if (String.IsNullOrEmpty(ViewState["ClientObjectName"] as string))
                    return DesignMode ? null : ClientID;
                return (string) ViewState["ClientObjectName"];
            }
            set { ViewState["ClientObjectName"] = value; }
        }

        [Description("ID of the target control (Label or TextBox) that holds the selected date.")]
        [Category("Behavior")]
        [TypeConverter(typeof(DatePickerControlConverter))]
        [IDReferenceProperty(typeof(Control))]
        public string TargetID
        {
            // Returns null when no target has been set.
            get { return (ViewState["TargetID"] == null) ? null : (string)ViewState["TargetID"]; }
            set 
            {
                ViewState["TargetID"] = value;
            }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        public bool ResetTarget
        {
            get
            {
                // Returns true when the value has never been set.
                if (ViewState["ResetTarget"] == null)
                    return true;
                return (bool) ViewState["ResetTarget"];
            }
            set
            {
                ViewState["ResetTarget"] = value;
            }
        }


        [Description("Javascript code that is executed when the users selectes a time range.")]
        [Category("Events")]
        public string TimeRangeSelectedJavaScript
        {
            get
            {
                // Returns an empty string, not null, when unset.
                if (ViewState["TimeRangeSelectedJavaScript"] == null)
                    return "";
                else
                    return (string)ViewState["TimeRangeSelectedJavaScript"];
            }
            set
            {
                ViewState["TimeRangeSelectedJavaScript"] = value;
            }
        }


        [Category("Behavior")]
        [DefaultValue("Select")]
        public string Text
        {
            get
            {
                // Returns "Select" when unset; this is the text of the link that opens the picker.
                if (ViewState["Text"] == null)
                    return ("Select");
                else
                    return (string)ViewState["Text"];
            }
            set
            {
                ViewState["Text"] = value;
            }
        }

        [Obsolete("Use Theme property instead.")]
        [Description("Specifies the prefix of the CSS classes that contain style definitions for the elements of this control.")]
        [Category("Appearance")]
        public string CssClassPrefix
        {
            // Reads and writes the same "Theme" ViewState entry as Theme, so the two properties
            // always agree.
            get { return Theme; }
            set { Theme = value; }
        }

        [Category("Appearance")]
        [Description("Specifies the CSS theme.")]
        public string Theme
        {
            // Returns null when unset; no default is supplied.
            get { return (string) ViewState["Theme"]; }
            set { ViewState["Theme"] = value; }
        }


        [Category("Appearance")]
        [Description("Specifies the URL of the date picker image.")]
        public string ImageUrl
        {
            // Render outputs the image link only when this is non-empty.
            get { return (string)ViewState["ImageUrl"]; }
            set { ViewState["ImageUrl"] = value; }
        }

        [Description("Specifies the vertical-align style of the image. The default value is 'text-bottom'.")]
        [DefaultValue("text-bottom")]
        [Category("Appearance")]
        public string ImageVerticalAlign
        {
            // Returns "text-bottom" when unset.
            get { return ViewState["ImageVerticalAlign"] == null ? "text-bottom" : (string)ViewState["ImageVerticalAlign"]; }
            set { ViewState["ImageVerticalAlign"] = value; }
        }
        
        /// <summary>
        /// Set in OnLoad from TargetID and not kept in ViewState, so it is resolved again on every
        /// request. It is null when TargetID is empty.
        /// </summary>
        internal Control Target;

        [Category("Appearance")]
        [Description("Specifies the date format.")]
        public string Pattern
        {
            get { return (string) ViewState["Pattern"]; }
            set { ViewState["Pattern"] = value; }
        }


        /// <summary>
        /// Writes a span whose id is ClientID and that holds an optional image link followed by a
        /// text link. It then registers the startup script under the key ClientID + "object", which
        /// is distinct for each control instance.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            output.RenderBeginTag(HtmlTextWriterTag.Span);

            if (!String.IsNullOrEmpty(ImageUrl))
            {
                output.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + ClientObjectName + ".show();");
                output.AddStyleAttribute("margin-right", "2px");
                output.RenderBeginTag(HtmlTextWriterTag.A);

                output.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrlSafe(ImageUrl));
                output.AddStyleAttribute("vertical-align", ImageVerticalAlign);
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.RenderEndTag();
                
                output.RenderEndTag();
            }
            
            // The text link is always rendered, even when the image link is present.
            output.AddAttribute(HtmlTextWriterAttribute.Href, "javascript:" + ClientObjectName + ".show();");
            output.RenderBeginTag(HtmlTextWriterTag.A);
            // Write outputs Text without HTML encoding, so any markup in Text appears as markup.
            output.Write(Text);
            output.RenderEndTag();

            output.RenderEndTag();
            JsInitDatePicker js = new JsInitDatePicker(this);
            ScriptManagerHelper.RegisterStartupScript(this, typeof(DayPilotDatePicker), ClientID + "object", js.GetCode(), false);
        }

        /// <summary>
        /// Maps null to null and an empty string to an empty string. Any other value goes to
        /// ResolveUrl, which expands an app-relative path such as "~/img/pick.png".
        /// </summary>
        public String ResolveUrlSafe(string url)
        {
            if (url == null)
                return null;
            if (string.IsNullOrEmpty(url))
                return string.Empty;
            return ResolveUrl(url);
        }

        protected override void OnLoad(EventArgs e)
        {
            
            // Throws ArgumentException during load if TargetID names a control that is missing or
            // of the wrong type.
            Target = FindTarget(TargetID);
            // common.js is registered first and under the DayPilotBubble type, while the other two
            // scripts use this control's type.
            ScriptManagerHelper.RegisterClientScriptInclude(this, typeof(DayPilotBubble), "common.js", GetResourceUrl("Common.js"));
            ScriptManagerHelper.RegisterClientScriptInclude(this, typeof(DayPilotDatePicker), "navigator.js", GetResourceUrl("Navigator.js"));
            ScriptManagerHelper.RegisterClientScriptInclude(this, typeof(DayPilotDatePicker), "datepicker.js", GetResourceUrl("Datepicker.js"));

            base.OnLoad(e);
            
        }

        /// <summary>
        /// Returns null when id is null or empty. Otherwise it returns the match if it is a Label
        /// or TextBox, and throws ArgumentException in every other case. A control that is not
        /// found counts as the wrong type, because null is neither Label nor TextBox.
        /// </summary>
        Control FindTarget(string id)
        {
            Control result = null;

            if (!String.IsNullOrEmpty(id))
            {
                // The search starts at the naming container rather than at the page.
                result = RecursiveFind(NamingContainer, id);

                if (result is Label)
                    return result;
                if (result is TextBox)
                    return result;

                throw new ArgumentException("The control specified in TargetID is not of a supported target type.");
            }
            return null;
        }

        /// <summary>
        /// Searches depth first. At each level it tries FindControl first and then recurses into
        /// the children, which reaches controls inside nested naming containers. The first match
        /// found is returned.
        /// </summary>
        static Control RecursiveFind(Control parent, string id)
        {
            Control result = parent.FindControl(id);
            if (result != null)
            {
                return result;
            }
            foreach (Control child in parent.Controls)
            {
                result = RecursiveFind(child, id);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        internal string GetResourceUrl(string file)
        {
            // The resource name is the fixed prefix plus the file name, so "Common.js" becomes
            // "DayPilot.Resources.Common.js". The lookup is done against the DayPilotBubble type.
            return Page.ClientScript.GetWebResourceUrl(typeof(DayPilotBubble), "DayPilot.Resources." + file);
        }
    }
}
