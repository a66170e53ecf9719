/*
 * An ASP.NET server control that sets up a client-side DayPilot.Bubble object and supplies its
 * HTML content on demand through ASP.NET client callbacks. Each setting lives in ViewState, and
 * its getter falls back to a fixed default when no value is stored. OnLoad registers the script
 * files, an init script that creates the JavaScript object, and the page's callback support.
 * Render then registers a config script that copies the current property values onto that object,
 * or draws a plain placeholder div in design mode. On a callback, the JSON argument is parsed into
 * typed event args by its "type" field, the matching Render*Bubble event is raised, and the
 * InnerHTML left on the args is returned as the callback result.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;


using System.Reflection;

using DayPilot.Web.Ui.Events.Bubble;
using DayPilot.Web.Ui.Enums.Bubble;
using DayPilot.Json;
using DayPilot.Utils;
using DayPilot.Web.Ui.Json;

namespace DayPilot.Web.Ui
{
    [ToolboxBitmap(typeof(View))]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(System.Security.Permissions.SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [Themeable(true)]
    public class DayPilotBubble : Control, ICallbackEventHandler
    {
        /// <summary>
        /// Carries the HTML from RaiseCallbackEvent to GetCallbackResult within the same callback
        /// request; ASP.NET calls those two in that order.
        /// </summary>
        private string callbackResult = String.Empty;

        /// <summary>
        /// Raised for every bubble type, before the typed event below. Because both handlers get
        /// the same args object, a typed handler runs later and its InnerHTML wins.
        /// </summary>
        [Obsolete("Use a specific Render*Bubble event instead.")]
        public event RenderEventHandler RenderContent;
        public event RenderCellBubbleHandler RenderCellBubble;
        public event RenderEventBubbleHandler RenderEventBubble;
        public event RenderTimeBubbleHandler RenderTimeBubble;
        public event RenderResourceBubbleHandler RenderResourceBubble;

        [Description("JavaScript instance name on the client-side. If it is not specified the control ClientID will be used.")]
        public string ClientObjectName
        {
            set { ViewState["ClientObjectName"] = value; }
            // Unset or empty falls back to ClientID, except in design mode, which gives null. The
            // value is pasted unencoded into generated script as a variable name, so it must be a
            // valid JavaScript identifier.
            get
            {
                // The "as string" cast makes a non-string ViewState entry count as unset instead
                // of throwing.
                if (string.IsNullOrEmpty(ViewState["ClientObjectName"] as string))
                {
                    if (DesignMode)
                        return null;
                    else
                        return ClientID;
                }
                else return (string)ViewState["ClientObjectName"];
            }
        }

        [DefaultValue("Loading...")]
        [Description("Text that appear while loading the content from the server.")]
        public string LoadingText
        {
            set { ViewState["LoadingText"] = value; }
            // Storing null restores the "Loading..." default, but an empty string is kept and
            // shown as empty.
            get
            {
                if (ViewState["LoadingText"] == null)
                    return "Loading...";
                else return (string)ViewState["LoadingText"];
            }
        }

        [TypeConverter(typeof(WebColorConverter))]
        [Description("Color of the bubble background.")]
        [Category("Appearance")]
        public Color BackColor
        {
            set { ViewState["BackColor"] = value; }
            // Stored in ViewState as a Color value; white is used until one is set. It feeds both
            // the client config and the design-time preview.
            get
            {
                if (ViewState["BackColor"] == null)
                    return ColorTranslator.FromHtml("#FFFFFF");
                else return (Color)ViewState["BackColor"];
            }
        }

        [TypeConverter(typeof(WebColorConverter))]
        [Category("Appearance")]
        [Description("Color of the bubble border.")]
        public Color BorderColor
        {
            set { ViewState["BorderColor"] = value; }
            get
            {
                if (ViewState["BorderColor"] == null)
                    return ColorTranslator.FromHtml("#000000");
                else return (Color)ViewState["BorderColor"];
            }
        }

        [Category("Appearance")]
        [Description("Width of the bubble in pixels (height is adjusted automatically).")]
        public int Width
        {
            set { ViewState["Width"] = value; }
            // A value of 0 suppresses the width entirely, both in the client config and in the
            // design-time div.
            get
            {
                if (ViewState["Width"] == null)
                    return 200;
                else return (int)ViewState["Width"];
            }
        }
        [Description("Should the bubble have a shadow?")]
        [Category("Appearance")]
        public bool UseShadow
        {
            set { ViewState["UseShadow"] = value; }
            get
            {
                if (ViewState["UseShadow"] == null)
                    return true;
                else return (bool)ViewState["UseShadow"];
            }
        }
        [Description("Should the bubble have a border?")]
        [Category("Appearance")]
        public bool UseBorder
        {
            set { ViewState["UseBorder"] = value; }
            get
            {
                if (ViewState["UseBorder"] == null)
                    return true;
                else return (bool)ViewState["UseBorder"];
            }
        }
        /// <summary>
        /// Sent to the client as showLoadingLabel, true by default.
        /// </summary>
        [Category("Behavior")]
        [Description("Should the bubble have a border?")]
        public bool ShowLoadingLabel
        {
            set { ViewState["ShowLoadingLabel"] = value; }
            get
            {
                if (ViewState["ShowLoadingLabel"] == null)
                    return true;
                else return (bool)ViewState["ShowLoadingLabel"];
            }
        }
        [Category("Appearance")]
        [Description("Milliseconds to wait before the bubble appears (after mouseovering the events).")]
        public int ShowAfter
        {
            // Emitted into the config script as a quoted string, for example '500', not as a
            // number; HideAfter is emitted the same way.
            set { ViewState["ShowAfter"] = value; }
            get
            {
                if (ViewState["ShowAfter"] == null)
                    return 500;
                else return (int)ViewState["ShowAfter"];
            }
        }
        [Category("Appearance")]
        [Description("Milliseconds to wait before the bubble disappears (after mousouting the event or the bubble).")]
        public int HideAfter
        {
            set { ViewState["HideAfter"] = value; }
            get
            {
                if (ViewState["HideAfter"] == null)
                    return 500;
                else return (int)ViewState["HideAfter"];
            }
        }
        [Description("Whether the resources (.js and image files) should be loaded statically (from a directory specified in ResourcesPath.")]
        [DefaultValue(false)]
        public bool ResourcesStatic
        {
            set { ViewState["ResourcesStatic"] = value; }
            get
            {
                if (ViewState["ResourcesStatic"] == null)
                    return false;
                else return (bool)ViewState["ResourcesStatic"];
            }
        }

        [Description("Directory part of the URL where static resources are located (ending with a slash). E.g. '/resources/'.")]
        public string ResourcesPath
        {
            set { ViewState["ResourcesPath"] = value; }
            // Has no default. GetResourceUrl treats null or empty as "./" and adds a trailing
            // slash when it is missing.
            get { return (string)ViewState["ResourcesPath"]; }
        }

        [Category("Behavior")]
        [Description("Z-index of the bubble.")]
        [DefaultValue(10)]
        public int ZIndex
        {
            set { ViewState["ZIndex"] = value; }
            get
            {
                if (ViewState["ZIndex"] == null)
                    return 10;
                else return (int)ViewState["ZIndex"];
            }
        }
        [Description("Corner look: regular or rounded. Rounded corners are not supported in IE up to IE 8.")]
        [Category("Appearance")]
        [DefaultValue(CornerShape.Regular)]
        public CornerShape Corners
        {
            set { ViewState["Corners"] = value; }
            get
            {
                if (ViewState["Corners"] == null)
                    return CornerShape.Regular;
                else return (CornerShape)ViewState["Corners"];
            }
        }
        [Description("Preferred position of the bubble. 'EventTop' places the bubble above the event if there is enough space, otherwise below the event. 'Mouse' places the bubble at the current mouse position.")]
        [Category("Behavior")]
        [DefaultValue(BubblePosition.EventTop)]
        public BubblePosition Position
        {
            set { ViewState["Position"] = value; }
            get
            {
                if (ViewState["Position"] == null)
                    return BubblePosition.EventTop;
                else return (BubblePosition)ViewState["Position"];
            }
        }
    
        [Obsolete("The CssOnly mode is always enabled since 8.0.")]
        [DefaultValue(true)]
        [Description("Whether to ignore all style properties. Only CSS styling will be used.")]
        [Category("Appearance")]
        public bool CssOnly
        {
            // The getter ignores whatever the setter stored and always reports true.
            get { return true; }     
            set { ViewState["CssOnly"] = value; }
        }

        [Obsolete("Use Theme property instead.")]
        [Description("Specifies the prefix of the CSS classes that contain style definitions for the elements of this control.")]
        [Category("Appearance")]
        public string CssClassPrefix
        {
            // An alias for Theme, so reading or writing either property touches the same ViewState
            // entry.
            get { return Theme; }                
            set { Theme = value; }
        }

        [DefaultValue("bubble_default")]
        [Description("Specifies the CSS theme.")]
        [Category("Appearance")]
        public string Theme
        {
            get{
                // The theme name is sent to the client as-is; "bubble_default" applies until
                // another value is set.
                if (ViewState["Theme"] == null)
                    return "bubble_default";
                else
                    return (string)ViewState["Theme"];
            }

            set { ViewState["Theme"] = value; }
        }

        [DefaultValue(true)]
        [Category("Behavior")]
        [Description("Whether an animation is used during bubble popup. Disables loading label (regardless of ShowLoadingLabel value).")]
        public bool Animated
        {
            get
            {
                if (ViewState["Animated"] == null)
                    return true;
                else
                    return (bool)ViewState["Animated"];
            }
            set { ViewState["Animated"] = value; }
        }

        [Category("Behavior")]
        [DefaultValue(BubbleAnimation.Fast)]
        [Description("Animation type.")]
        public BubbleAnimation Animation
        {
            get
            {
                if (ViewState["Animation"] == null)
                    return BubbleAnimation.Fast;
                else
                    return (BubbleAnimation)ViewState["Animation"];
            }
            set { ViewState["Animation"] = value; }
        }


        /// <summary>
        /// Common.js is registered before Bubble.js. The init script is keyed by ClientID, so
        /// several bubble controls on one page each get their own registration.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            DayPilot.Web.Ui.Ajax.ScriptManagerHelper.RegisterClientScriptInclude(this, typeof(DayPilotBubble), "common.js", GetResourceUrl("Common.js"));
            DayPilot.Web.Ui.Ajax.ScriptManagerHelper.RegisterClientScriptInclude(this, typeof(DayPilotBubble), "bubble.js", GetResourceUrl("Bubble.js"));

            DayPilot.Web.Ui.Ajax.ScriptManagerHelper.RegisterStartupScript(this, typeof(DayPilotBubble), ClientID + "_init", JsInit(), false);
            // The returned reference is discarded. Calling GetCallbackEventReference still makes
            // ASP.NET emit its client callback script, which the bubble needs in order to call
            // back for content.
            Page.ClientScript.GetCallbackEventReference(this, null, null, null, null, true);
        }

        /// <summary>
        /// Static mode example: ResourcesPath "/res" becomes "/res/", then "/res/Bubble.js", which
        /// is passed through ResolveUrl. Otherwise the file must be an embedded resource named
        /// "DayPilot.Resources." plus the file name, such as "DayPilot.Resources.Common.js".
        /// </summary>
        internal string GetResourceUrl(string file)
        {
            if (ResourcesStatic)
            {
                string resourcePath = ResourcesPath;
                if (String.IsNullOrEmpty(resourcePath))
                {
                    resourcePath = "./";
                }

                if (!resourcePath.EndsWith("/"))
                    resourcePath += '/';

                return ResolveUrl(resourcePath + file);
            }
            else
                return Page.ClientScript.GetWebResourceUrl(typeof(DayPilotBubble), "DayPilot.Resources." + file);
        }

        /// <summary>
        /// With ClientObjectName "bubble1", the emitted line is "var bubble1 = (typeof bubble1 !==
        /// 'object') ? new DayPilot.Bubble() : bubble1;". If an object of that name already exists
        /// it is reused, so registering twice does not replace it.
        /// </summary>
        internal string JsInit()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<script type='text/javascript'>");
            sb.AppendLine(String.Format("/* DayPilotPro: {0} */", Assembly.GetExecutingAssembly().FullName));

            sb.AppendLine(String.Format("var {0} = (typeof {0} !== 'object') ? new DayPilot.Bubble() : {0};", this.ClientObjectName));
            sb.AppendLine("</script>");

            return sb.ToString();
        }

        /// <summary>
        /// This is registered in Render, after the init script from OnLoad, so each assignment
        /// lands on the object JsInit created. It is rebuilt on every render, so property changes
        /// made during the request are reflected.
        /// </summary>
        private string JsConfig()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<script type='text/javascript'>");
            sb.AppendLine(String.Format("/* DayPilotPro: {0} */", Assembly.GetExecutingAssembly().FullName));
            
            // Boolean values are lower-cased so they become the JavaScript literals true and
            // false.
            sb.AppendLine(ClientObjectName + ".animated = " + Animated.ToString().ToLower() + ";");
            // Animation is lower-cased, but Corners and Position below keep their enum names as
            // written, for example 'Regular' and 'EventTop'.
            sb.AppendLine(ClientObjectName + ".animation = '" + Animation.ToString().ToLower() + "';");
            sb.AppendLine(ClientObjectName + ".uniqueID = '" + this.UniqueID + "';");
            sb.AppendLine(ClientObjectName + ".theme = '" + Theme + "';");
            sb.AppendLine(ClientObjectName + ".clientObjectName = '" + ClientObjectName + "';");

            sb.AppendLine(ClientObjectName + ".corners = '" + Corners + "';");
            sb.AppendLine(ClientObjectName + ".showLoadingLabel = " + ShowLoadingLabel.ToString().ToLower() + ";");
            // JavaScriptStringEncode keeps quotes and line breaks in the text from ending the
            // single-quoted literal.
            sb.AppendLine(ClientObjectName + ".loadingText = '" + HttpUtility.JavaScriptStringEncode(LoadingText) + "';");
            sb.AppendLine(ClientObjectName + ".useShadow = " + UseShadow.ToString().ToLower() + ";");
            sb.AppendLine(ClientObjectName + ".position = '" + Position + "';");
            // Fixed at false, with no property controlling it.
            sb.AppendLine(ClientObjectName + ".showArrow = false;");
            sb.AppendLine(ClientObjectName + ".showAfter = '" + ShowAfter + "';");
            sb.AppendLine(ClientObjectName + ".hideAfter = '" + HideAfter + "';");
            sb.AppendLine(ClientObjectName + ".zIndex = " + ZIndex + ";");
            // The width is sent as a CSS length; the default of 200 becomes '200px'.
            if (Width != 0)
                sb.AppendLine(ClientObjectName + ".width = '" + String.Format("{0}px", Width) + "';");
            // When UseBorder is false, no border line is sent, so the client keeps whatever border
            // it has by default.
            if (this.UseBorder)
                sb.AppendLine(ClientObjectName + ".border = '" + String.Format("1px solid {0}", ColorTranslator.ToHtml(BorderColor)) + "';");
            sb.AppendLine(ClientObjectName + ".backgroundColor = '" + ColorTranslator.ToHtml(BackColor) + "';");
            
            sb.AppendLine("</script>");

            return sb.ToString();
        }

        /// <summary>
        /// Outside design mode, the control writes no markup of its own. The bubble exists only as
        /// the client object set up by the scripts.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (!DesignMode)
            {
                DayPilot.Web.Ui.Ajax.ScriptManagerHelper.RegisterStartupScript(this, typeof(DayPilotBubble), ClientID + "_config", JsConfig(), false);
            }
            else
            {
                // The design-time preview is a div styled from the same properties the client
                // config uses, with LoadingText as sample content and 4px padding.
                writer.AddAttribute("id", ClientID);
                if (Width != 0)
                    writer.AddStyleAttribute("width", String.Format("{0}px", Width));
                writer.AddStyleAttribute("background-color", ColorTranslator.ToHtml(BackColor));
                if (UseBorder)
                    writer.AddStyleAttribute("border", String.Format("1px solid {0}", ColorTranslator.ToHtml(BorderColor)));
                writer.AddStyleAttribute("padding", "4px");
                writer.AddStyleAttribute("cursor", "default");
                writer.RenderBeginTag("div");
                writer.Write(LoadingText);
                writer.RenderEndTag();
            }
        }

        #region Events/Callbacks

        /// <summary>
        /// A type value that ExtractArgumentsJSON does not recognise throws before any handler
        /// runs. If no handler is attached, the result is whatever InnerHTML the args object was
        /// created with.
        /// </summary>
        public void RaiseCallbackEvent(string eventArgument)
        {
            RenderEventArgs e = ExtractArgumentsJSON(eventArgument);

            if (RenderContent != null)
            {
                this.RenderContent(this, e);
            }
            // Only the event that matches the parsed args type is raised. If that event has no
            // handler, nothing beyond RenderContent runs.
            if (e is RenderCellBubbleEventArgs && RenderCellBubble != null)
            {
                this.RenderCellBubble(this, (RenderCellBubbleEventArgs)e);
            }
            else if (e is RenderEventBubbleEventArgs && this.RenderEventBubble != null)
            {
                this.RenderEventBubble(this, (RenderEventBubbleEventArgs)e);
            }
            else if (e is RenderResourceBubbleEventArgs && this.RenderResourceBubble != null)
            {
                this.RenderResourceBubble(this, (RenderResourceBubbleEventArgs)e);
            }
            else if (e is RenderTimeBubbleEventArgs && this.RenderTimeBubble != null)
            {
                this.RenderTimeBubble(this, (RenderTimeBubbleEventArgs)e);
            }

            // Whatever the handlers left in InnerHTML is saved for GetCallbackResult, which the
            // client receives as the bubble content.
            callbackResult = e.InnerHTML;
        }

        /// <summary>
        /// The whole parsed JSON object is handed to the args constructor, which reads its own
        /// fields. For example, {"type":"Cell",...} yields a RenderCellBubbleEventArgs.
        /// </summary>
        private RenderEventArgs ExtractArgumentsJSON(string ea)
        {
            JsonData e = SimpleJsonDeserializer.Deserialize(ea);
            // The switch is case-sensitive on the exact strings "Event", "Resource", "Cell" and
            // "Time".
            switch ((string)e["type"])
            {
                case "Event":
                    return new RenderEventBubbleEventArgs(e);
                case "Resource":
                    return new RenderResourceBubbleEventArgs(e);
                case "Cell":
                    return new RenderCellBubbleEventArgs(e); 
                case "Time":
                    return new RenderTimeBubbleEventArgs(e);
            }
            // Any other type value reaches this line, and the exception fails the callback.
            throw new Exception("Unrecognized bubble type.");
        }

        /// <summary>
        /// Returns the HTML stored by RaiseCallbackEvent earlier in the same callback, or an empty
        /// string if that was never set.
        /// </summary>
        public string GetCallbackResult()
        {
            return callbackResult;
        }

        #endregion

    }
}
