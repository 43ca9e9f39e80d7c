// Stand-in for the DevExpress ASP.NET controls: shared event args, client script objects, data-event args and criteria text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.UI;

namespace DevExpress.Web.ASPxClasses
{
    public class CallbackEventArgsBase : EventArgs
    {
        public CallbackEventArgsBase(string parameter) { Parameter = parameter; }
        public string Parameter { get; }
    }

    public delegate void CallbackEventHandlerBase(object source, CallbackEventArgsBase e);

    public class CustomJSPropertiesEventArgs : EventArgs
    {
        public CustomJSPropertiesEventArgs(Dictionary<string, object> properties) { Properties = properties; }
        public Dictionary<string, object> Properties { get; }
    }

    public delegate void CustomJSPropertiesEventHandler(object sender, CustomJSPropertiesEventArgs e);

    internal static class Dx
    {
        public static Control Find(Control from, string id)
        {
            for (var c = from.NamingContainer; c != null; c = c.NamingContainer)
            {
                var f = c.FindControl(id);
                if (f != null) return f;
            }
            return null;
        }

        public static void Register(Control c) => c.Page.ClientScript.GetPostBackEventReference(c, "");

        public static void Write(HtmlTextWriter w, Control c, string name, Dictionary<string, object> props, string extra = "")
        {
            var parts = props.Select(p => p.Key + ":" + (p.Value == null ? "null" : "'" + HttpUtility.JavaScriptStringEncode(p.Value.ToString()) + "'"));
            // PerformCallback here posts the whole page back through __doPostBack, unlike
            // DevExpress, where a callback is an asynchronous request that refreshes only the
            // control.
            w.Write("<script>window['" + HttpUtility.JavaScriptStringEncode(string.IsNullOrEmpty(name) ? c.ID : name) + "']={"
                + string.Concat(parts.Select(p => p + ",")) + extra + "PerformCallback:function(p){__doPostBack('" + c.UniqueID + "',p);}};</script>");
        }
    }
}

namespace DevExpress.Web.Data
{
    public class ASPxDataDeletingEventArgs : EventArgs
    {
        public ASPxDataDeletingEventArgs(OrderedDictionary keys, OrderedDictionary values) { Keys = keys; Values = values; }
        public OrderedDictionary Keys { get; }
        public OrderedDictionary Values { get; }
        public bool Cancel { get; set; }
    }

    public delegate void ASPxDataDeletingEventHandler(object sender, ASPxDataDeletingEventArgs e);

    public class ASPxDataDeletedEventArgs : EventArgs
    {
        public ASPxDataDeletedEventArgs(int affectedRecords, OrderedDictionary keys, OrderedDictionary values) { AffectedRecords = affectedRecords; Keys = keys; Values = values; }
        public int AffectedRecords { get; }
        public OrderedDictionary Keys { get; }
        public OrderedDictionary Values { get; }
    }

    public delegate void ASPxDataDeletedEventHandler(object sender, ASPxDataDeletedEventArgs e);
}

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Data.Filtering
{
    public class CriteriaOperator
    {
        readonly string text;
        CriteriaOperator(string text) { this.text = text; }
        /// <summary>
        /// Parse stores the text as given and never rejects malformed criteria, unlike DevExpress,
        /// which parses it into an operator tree.
        /// </summary>
        public static CriteriaOperator Parse(string criteria) => new CriteriaOperator(criteria);
        public override string ToString() => text;
    }
}
