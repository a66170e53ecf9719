/*
 * Server control for a client-side context menu: it writes no menu markup itself and instead
 * registers script includes and two startup scripts built by a JsInitMenu helper. OnLoad creates
 * the helper and registers Common.js, Menu.js and the script that creates the client object.
 * Render then registers the configuration script, so OnLoad must run before Render. Settings live
 * in ViewState and fall back to defaults when unset, and the item list is filled from child markup
 * through MenuItems.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI.Design;
using System.Security.Permissions;
using System.Drawing.Design;

namespace DayPilot.Web.Ui
{
    /// <summary>
    /// Provides a simple context menu.
    /// </summary>
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level=AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [ToolboxBitmap(typeof(Menu))]
    [Designer(typeof(ControlDesigner))]
    [PersistChildren(false)]
    [Themeable(true)]

    [ParseChildren(true, "MenuItems")]
    [DefaultProperty(null)]
    public class DayPilotMenu : Control
    {
        protected override void OnLoad(EventArgs e)
        {
            // The helper is created before base.OnLoad, which raises the Load event, so it already
            // exists when any Load handler runs.
            _jsi = new JsInitMenu(this);

            base.OnLoad(e);

            // Common.js is keyed by the DayPilotBubble type. Other controls registering the same
            // type and key share one include per page. It is registered before Menu.js, and
            // includes are emitted in registration order.
            DayPilot.Web.Ui.Ajax.ScriptManagerHelper.RegisterClientScriptInclude(this, typeof(DayPilotBubble), "common.js", GetResourceUrl("Common.js"));
            // Keyed by this control's type and a fixed name, so several menus on one page share a
            // single Menu.js include.
            DayPilot.Web.Ui.Ajax.ScriptManagerHelper.RegisterClientScriptInclude(this, typeof(DayPilotMenu), "menu.js", GetResourceUrl("Menu.js"));

            // The key includes ClientID, so each menu on the page registers its own object script.
            DayPilot.Web.Ui.Ajax.ScriptManagerHelper.RegisterStartupScript(this, typeof(DayPilotMenu), ClientID + "object", _jsi.GetObject(), false); 
        }

        /// <summary>
        /// Outside design mode nothing is written to the writer; the menu exists only as client
        /// script.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.DesignMode)
            {
                // Design mode shows only a bordered placeholder labelled with the control ID.
                writer.AddStyleAttribute("border", "1px solid black");
                writer.RenderBeginTag("div");
                writer.Write("DayPilotMenu Placeholder: "+this.ID);
                writer.RenderEndTag();
            }
            else 
            {
                // Registered during Render, after the OnLoad registrations, and it needs the _jsi
                // created there; the "config" suffix keeps its key apart from the object script.
                DayPilot.Web.Ui.Ajax.ScriptManagerHelper.RegisterStartupScript(this, typeof(DayPilotMenu), ClientID + "config", _jsi.GetConfig(), false); 
            }
        }

        /// <summary>
        /// InnerDefaultProperty persistence together with ParseChildren(true, "MenuItems") means
        /// item elements written inside the control tag are parsed into this collection.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public MenuItemCollection MenuItems
        {
            // No setter: the same collection instance lives as long as the control, so callers add
            // or remove items instead of replacing it.
            get { return _items; }
        }

        /// <summary>
        /// JavaScript instance name on the client-side. If it is not specified the control <see cref="Control.ClientID"/> will be used.
        /// </summary>
        [Description("JavaScript instance name on the client-side. If it is not specified the control ClientID will be used.")]
        public string ClientObjectName
        {
            get
            {
                // Null or empty falls back to ClientID, or to null in design mode; e.g. an unset
                // value on a control whose ClientID is "menu1" yields "menu1".
                return string.IsNullOrEmpty(ViewState["ClientObjectName"] as string) ? (DesignMode ? null : ClientID) : (string)ViewState["ClientObjectName"];
            }
            set
            {
                ViewState["ClientObjectName"] = value;
            }
        }

        /// <summary>
        /// Builds the URL of a script or image file, either under ResourcesPath or as an embedded
        /// web resource.
        /// </summary>
        internal string GetResourceUrl(string file)
        {
            if (this.ResourcesStatic)
            {
                string path = this.ResourcesPath;
                if (String.IsNullOrEmpty(path))
                {
                    // ResolveUrl treats "./" relative to the directory of the page or user control
                    // holding the menu.
                    path = "./";
                }
                if (!path.EndsWith("/"))
                {
                    // Example: ResourcesPath "/res" becomes "/res/", so Menu.js resolves to
                    // "/res/Menu.js".
                    path = path + '/';
                }
                return this.ResolveUrl(path + file);
            }
            else
            {
                // Embedded resources are looked up in the assembly of DayPilotBubble under
                // "DayPilot.Resources." plus the file name, e.g. "DayPilot.Resources.Menu.js".
                return this.Page.ClientScript.GetWebResourceUrl(typeof (DayPilotBubble), "DayPilot.Resources." + file);
            }
        }

        // resources

        /// <summary>
        /// Whether the resources (.js and image files) should be loaded statically (from a directory specified in <see cref="ResourcesPath"/>.
        /// </summary>
        [DefaultValue(false)]
        [Description(
            "Whether the resources (.js and image files) should be loaded statically (from a directory specified in ResourcesPath."
            )]
        public bool ResourcesStatic
        {
            // Like the other ViewState-backed settings, an unset key returns the default, and a
            // set value is carried across postbacks while view state is enabled.
            get { return ViewState["ResourcesStatic"] == null ? false : (bool)ViewState["ResourcesStatic"]; }
            set { ViewState["ResourcesStatic"] = value; }
        }

        [Description("Whether the menu should be hidden on mouseout.")]
        [DefaultValue(false)]
        public bool HideOnMouseOut
        {
            get { return ViewState["HideOnMouseOut"] == null ? false : (bool)ViewState["HideOnMouseOut"]; }
            set { ViewState["HideOnMouseOut"] = value; }
        }

        /// <summary>
        /// Directory part of the URL where static resources are located (ending with a slash). E.g. '/resources/'.
        /// </summary>
        [Description(
            "Directory part of the URL where static resources are located (ending with a slash). E.g. '/resources/'."
            )]
        public string ResourcesPath
        {
            // May be null; GetResourceUrl then uses "./" and adds any missing trailing slash
            // itself.
            get { return (string)ViewState["ResourcesPath"]; }
            set { ViewState["ResourcesPath"] = value; }
        }

        /// <summary>
        /// Z-index of the menu.
        /// </summary>
        [DefaultValue(10)]
        [Category("Behavior")]
        [Description("Z-index of the menu.")]
        public int ZIndex
        {
            get { return ViewState["ZIndex"] == null ? 10 : (int)ViewState["ZIndex"]; }
            set { ViewState["ZIndex"] = value; }
        }

        /// <summary>
        /// Whether the menu uses a shadow.
        /// </summary>
        [DefaultValue(true)]
        [Category("Appearance")]
        [Description("Z-index of the menu.")]
        public bool UseShadow
        {
            get { return ViewState["UseShadow"] == null ? true : (bool)ViewState["UseShadow"]; }
            set { ViewState["UseShadow"] = value; }
        }

        /// <summary>
        /// Specifies the prefix of the CSS classes that contain style definitions for the elements of this control.
        /// </summary>
        [Category("Appearance"), Description("Specifies the prefix of the CSS classes that contain style definitions for the elements of this control."), Obsolete("Use Theme property instead.")]
        public string CssClassPrefix
        {
            // Alias of Theme: both read and write the same "Theme" ViewState entry, so setting
            // either changes the other.
            get { return Theme; }
            set { Theme = value; }
        }

        /// <summary>
        /// Specifies the CSS theme.
        /// </summary>
        [Category("Appearance"), Description("Specifies the CSS theme.")]
        public string Theme
        {
            get { return (string)ViewState["Theme"]; }
            set { ViewState["Theme"] = value; }
        }
        
        /// <summary>
        /// Title of the context menu (appears in the menu header).
        /// </summary>
        [DefaultValue("Event")]
        [Category("Appearance")]
        [Description("Title of the context menu (appears in the menu header).")]
        public string MenuTitle
        {
            get { return ViewState["MenuTitle"] == null ? "Event" : (string)ViewState["MenuTitle"]; }
            set { ViewState["MenuTitle"] = value; }
        }

        /// <summary>
        /// Color of the menu border.
        /// </summary>
        [Obsolete("This property is ignored. Use CssClassPrefix to style the menu.")]
        [Category("Appearance")]
        [Description("Color of the menu border.")]
        [TypeConverter(typeof (WebColorConverter))]
        public Color MenuBorderColor
        {
            get
            {
                // While unset, each read builds the default Color from its HTML hex string; a set
                // value is stored in ViewState as a Color.
                return ViewState["MenuBorderColor"] == null
                           ? ColorTranslator.FromHtml("#ACA899")
                           : (Color)ViewState["MenuBorderColor"];
            }
            set { ViewState["MenuBorderColor"] = value; }
        }

        /// <summary>
        /// Color of the menu background.
        /// </summary>
        [Obsolete("This property is ignored. Use CssClassPrefix to style the menu.")]
        [Category("Appearance")]
        [Description("Color of the menu background.")]
        [TypeConverter(typeof (WebColorConverter))]
        public Color MenuBackColor
        {
            get
            {
                return ViewState["MenuBackColor"] == null
                           ? ColorTranslator.FromHtml("#FFFFFF")
                           : (Color)ViewState["MenuBackColor"];
            }
            set { ViewState["MenuBackColor"] = value; }
        }

        /// <summary>
        /// Color of the menu header background.
        /// </summary>
        [Obsolete("This property is ignored. Menu title can be styled using CSS.")]
        [Category("Appearance")]
        [Description("Color of the menu header background.")]
        [TypeConverter(typeof (WebColorConverter))]
        public Color MenuTitleBackColor
        {
            get
            {
                return ViewState["MenuTitleBackColor"] == null
                           ? ColorTranslator.FromHtml("#ECE9D8")
                           : (Color)ViewState["MenuTitleBackColor"];
            }
            set { ViewState["MenuTitleBackColor"] = value; }
        }

        /// <summary>
        /// Enables or disables context menu title.
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        [Description("Enables or disables context menu title.")]
        public bool ShowMenuTitle
        {
            get { return ViewState["ShowMenuTitle"] == null ? false : (bool)ViewState["ShowMenuTitle"]; }
            set { ViewState["ShowMenuTitle"] = value; }
        }

        /// <summary>
        /// Size of the menu font, e.g. "8pt".
        /// </summary>
        [DefaultValue("8pt")]
        [Category("Appearance")]
        [Description("Size of the menu font, e.g. \"8pt\".")]
        [Obsolete("This property is ignored. Use CssClassPrefix to style the menu.")]
        public string MenuFontSize
        {
            get { return ViewState["MenuFontSize"] == null ? "8pt" : (string)ViewState["MenuFontSize"]; }
            set { ViewState["MenuFontSize"] = value; }
        }

        /// <summary>
        /// Menu font family, e.g. "Tahoma".
        /// </summary>
        [DefaultValue("Tahoma")]
        [Category("Appearance")]
        [Description("Menu font family, e.g. \"Tahoma\".")]
        [Obsolete("This property is ignored. Use CssClassPrefix to style the menu.")]
        public string MenuFontFamily
        {
            get { return ViewState["MenuFontFamily"] == null ? "Tahoma" : (string)ViewState["MenuFontFamily"]; }
            set { ViewState["MenuFontFamily"] = value; }
        }

        /// <summary>
        /// Color of the menu item text.
        /// </summary>
        [Category("Appearance")]
        [Description("Color of the menu item text.")]
        [TypeConverter(typeof (WebColorConverter))]
        [Obsolete("This property is ignored. Use CssClassPrefix to style the menu.")]
        public Color MenuItemColor
        {
            get
            {
                return ViewState["MenuItemColor"] == null
                           ? ColorTranslator.FromHtml("#2859AB")
                           : (Color)ViewState["MenuItemColor"];
            }
            set { ViewState["MenuItemColor"] = value; }
        }

        /// <summary>
        /// Created once with the control and exposed without a setter through MenuItems.
        /// </summary>
        private readonly MenuItemCollection _items = new MenuItemCollection();
        /// <summary>
        /// Assigned in OnLoad and used again in Render; it is null until OnLoad runs.
        /// </summary>
        private JsInitMenu _jsi;
    }
}
