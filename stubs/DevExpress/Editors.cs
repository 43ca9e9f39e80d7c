// Stand-in for the DevExpress ASP.NET controls: ASPxComboBox, ListEditItem and ASPxDateEdit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxEditors
{
    public class ListEditItem
    {
        public ListEditItem() { }
        public ListEditItem(string text, object value) { Text = text; Value = value; }
        public string Text { get; set; } = "";
        [TypeConverter(typeof(StringConverter))]
        public object Value { get; set; }
    }

    public class ListEditItemCollection : List<ListEditItem>
    {
        public ListEditItem Add(string text, object value)
        {
            var item = new ListEditItem(text, value);
            Add(item);
            return item;
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxComboBox : WebControl, IPostBackEventHandler, IPostBackDataHandler
    {
        public string ClientInstanceName { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ListEditItemCollection Items { get; } = new ListEditItemCollection();
        public Dictionary<string, object> JSProperties { get; } = new Dictionary<string, object>();
        public event CallbackEventHandlerBase Callback;
        public event CustomJSPropertiesEventHandler CustomJSProperties;

        public int SelectedIndex { get => (int?)ViewState["SI"] ?? -1; set => ViewState["SI"] = value; }
        public ListEditItem SelectedItem { get => SelectedIndex >= 0 && SelectedIndex < Items.Count ? Items[SelectedIndex] : null; set => SelectedIndex = Items.IndexOf(value); }
        public object Value { get => SelectedItem?.Value; set => SelectedIndex = Find(Convert.ToString(value)); }

        int Find(string value) => Items.FindIndex(i => Convert.ToString(i.Value) == value);

        protected override object SaveViewState() => new Pair(base.SaveViewState(), new ArrayList(Items.Select(i => new Pair(i.Text, i.Value)).ToList()));

        protected override void LoadViewState(object savedState)
        {
            var p = (Pair)savedState;
            base.LoadViewState(p.First);
            Items.Clear();
            foreach (Pair i in (ArrayList)p.Second) Items.Add((string)i.First, i.Second);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            SelectedIndex = Find(postCollection[postDataKey]);
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        public void RaisePostBackEvent(string eventArgument) => Callback?.Invoke(this, new CallbackEventArgsBase(eventArgument));

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Dx.Register(this);
            CustomJSProperties?.Invoke(this, new CustomJSPropertiesEventArgs(JSProperties));
        }

        /// <summary>
        /// Renders a native select element, unlike the DevExpress combo box, which renders its own
        /// scripted editor and dropdown list.
        /// </summary>
        protected override void Render(HtmlTextWriter w)
        {
            w.AddAttribute("name", UniqueID);
            AddAttributesToRender(w);
            w.RenderBeginTag("select");
            if (SelectedItem == null) w.Write("<option value=\"\" selected=\"selected\"></option>");
            for (int i = 0; i < Items.Count; i++)
                w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(Convert.ToString(Items[i].Value)) + "\"" + (i == SelectedIndex ? " selected=\"selected\"" : "") + ">" + HttpUtility.HtmlEncode(Items[i].Text) + "</option>");
            w.RenderEndTag();
            Dx.Write(w, this, ClientInstanceName, JSProperties);
        }
    }

    public enum EditFormat { Date, DateTime, Time, Custom }

    public class ASPxDateEdit : WebControl, IPostBackDataHandler
    {
        public string ClientInstanceName { get; set; }
        public EditFormat EditFormat { get; set; }
        public string EditFormatString { get => (string)ViewState["EFS"] ?? ""; set => ViewState["EFS"] = value; }
        public object Value { get => ViewState["V"]; set => ViewState["V"] = value is string s ? Parse(s) : value; }
        public DateTime Date { get => Value is DateTime d ? d : DateTime.MinValue; set => Value = value; }

        string Format => EditFormatString != "" ? EditFormatString : EditFormat == EditFormat.DateTime ? "g" : EditFormat == EditFormat.Time ? "t" : "d";

        object Parse(string s) => s == "" ? null
            : DateTime.TryParseExact(s, Format, CultureInfo.CurrentCulture, DateTimeStyles.None, out var d) || DateTime.TryParse(s, out d) ? (object)d : s;

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            Value = postCollection[postDataKey];
            return false;
        }

        public void RaisePostDataChangedEvent() { }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Dx.Register(this);
        }

        /// <summary>
        /// Renders a plain text input with no calendar dropdown, unlike the DevExpress date editor.
        /// </summary>
        protected override void Render(HtmlTextWriter w)
        {
            w.AddAttribute("type", "text");
            w.AddAttribute("name", UniqueID);
            w.AddAttribute("value", Value is DateTime d ? d.ToString(Format) : Convert.ToString(Value));
            AddAttributesToRender(w);
            w.RenderBeginTag("input");
            w.RenderEndTag();
            Dx.Write(w, this, ClientInstanceName, new Dictionary<string, object>());
        }
    }
}
