/*
 * Passes script registrations from a control to the ClientScriptManager of its page, so the
 * control must already be placed on a page; each registration is identified by its type and key
 * pair.
 */
using System;
using System.Web.UI;

namespace DayPilot.Web.Ui.Ajax
{
    /// <summary>
    /// Registers client scripts with the page that holds the control.
    /// </summary>
    internal class ScriptManagerHelper
    {
        internal static void RegisterClientScriptInclude(Control control, Type type, string key, string url)
        {
            control.Page.ClientScript.RegisterClientScriptInclude(type, key, url);
        }

        internal static void RegisterStartupScript(Control control, Type type, string key, string script, bool addScriptTags)
        {
            // With addScriptTags false, the script text has to carry its own script tags.
            control.Page.ClientScript.RegisterStartupScript(type, key, script, addScriptTags);
        }
    }
}
