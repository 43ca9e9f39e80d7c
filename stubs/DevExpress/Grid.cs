// Stand-in for the DevExpress ASP.NET controls: ASPxGridView, its columns, settings and event args.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Data.Filtering;
using DevExpress.Web.ASPxClasses;
using DevExpress.Web.Data;

namespace DevExpress.Web.ASPxGridView
{
    public class GridViewColumn
    {
        string caption;
        public string Caption { get => caption ?? (this as GridViewDataColumn)?.FieldName ?? ""; set => caption = value; }
        public bool Visible { get; set; } = true;
    }

    public class GridViewDataColumn : GridViewColumn
    {
        string editFormCaption;
        public string FieldName { get; set; } = "";
        public string EditFormCaption { get => editFormCaption ?? Caption; set => editFormCaption = value; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewDataItemTemplateContainer))]
        public ITemplate DataItemTemplate { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty), TemplateContainer(typeof(GridViewHeaderTemplateContainer))]
        public ITemplate HeaderTemplate { get; set; }
    }

    public class GridViewDataTextColumn : GridViewDataColumn { }

    public class GridViewDataDateColumn : GridViewDataColumn { }

    public class GridViewCommandColumn : GridViewColumn
    {
        public bool ShowDeleteButton { get; set; }
    }

    public class GridViewColumnCollection : Collection<GridViewColumn> { }

    public class GridViewDataItemTemplateContainer : Control, IDataItemContainer, INamingContainer
    {
        public object DataItem { get; internal set; }
        public object KeyValue { get; internal set; }
        public int VisibleIndex { get; internal set; }
        int IDataItemContainer.DataItemIndex => VisibleIndex;
        int IDataItemContainer.DisplayIndex => VisibleIndex;
    }

    public class GridViewHeaderTemplateContainer : Control, INamingContainer { }

    public class ASPxGridViewSettings
    {
        readonly StateBag state;
        internal ASPxGridViewSettings(StateBag state) { this.state = state; }
        public bool ShowFilterRow { get => (bool?)state["SFR"] ?? false; set => state["SFR"] = value; }
    }

    public class ASPxGridViewText
    {
        public string ConfirmDelete { get; set; } = "";
    }

    public class ASPxGridViewCustomCallbackEventArgs : EventArgs
    {
        public ASPxGridViewCustomCallbackEventArgs(string parameters) { Parameters = parameters; }
        public string Parameters { get; }
    }

    public delegate void ASPxGridViewCustomCallbackEventHandler(object sender, ASPxGridViewCustomCallbackEventArgs e);

    public class ASPxGridViewClientJSPropertiesEventArgs : CustomJSPropertiesEventArgs
    {
        public ASPxGridViewClientJSPropertiesEventArgs(Dictionary<string, object> properties) : base(properties) { }
    }

    public delegate void ASPxGridViewClientJSPropertiesEventHandler(object sender, ASPxGridViewClientJSPropertiesEventArgs e);

    public class ASPxGridViewAutoFilterEventArgs : EventArgs
    {
        public ASPxGridViewAutoFilterEventArgs(GridViewDataColumn column, string value, CriteriaOperator criteria) { Column = column; Value = value; Criteria = criteria; }
        public GridViewDataColumn Column { get; }
        public string Value { get; set; }
        public CriteriaOperator Criteria { get; set; }
    }

    public delegate void ASPxGridViewAutoFilterEventHandler(object sender, ASPxGridViewAutoFilterEventArgs e);

    public class ASPxGridViewCommandButtonEventArgs : EventArgs
    {
        public ASPxGridViewCommandButtonEventArgs(int visibleIndex) { VisibleIndex = visibleIndex; }
        public int VisibleIndex { get; }
        public bool Enabled { get; set; } = true;
    }

    public delegate void ASPxGridViewCommandButtonEventHandler(object sender, ASPxGridViewCommandButtonEventArgs e);

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxGridView : WebControl, IPostBackEventHandler, INamingContainer
    {
        DataTable data;
        DataView view;
        bool bound;
        readonly List<bool> deleteEnabled = new List<bool>();
        readonly Dictionary<string, Control> templates = new Dictionary<string, Control>();

        public ASPxGridView() { Settings = new ASPxGridViewSettings(ViewState); }

        public string ClientInstanceName { get; set; }
        public string KeyFieldName { get; set; } = "";
        public string DataSourceID { get; set; } = "";
        public object DataSource { get; set; }
        public bool AutoGenerateColumns { get; set; } = true;
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewSettings Settings { get; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ASPxGridViewText SettingsText { get; } = new ASPxGridViewText();
        public Dictionary<string, object> JSProperties { get; } = new Dictionary<string, object>();

        public string FilterExpression
        {
            get => (string)ViewState["FE"] ?? "";
            set
            {
                ViewState["FE"] = value;
                if (value == "") ViewState["FT"] = ViewState["FC"] = null;
                view = null;
            }
        }

        public event ASPxGridViewCustomCallbackEventHandler CustomCallback;
        public event ASPxGridViewClientJSPropertiesEventHandler CustomJSProperties;
        public event ASPxGridViewAutoFilterEventHandler ProcessColumnAutoFilter;
        public event ASPxGridViewCommandButtonEventHandler CommandButtonInitialize;
        public event ASPxDataDeletingEventHandler RowDeleting;
        public event ASPxDataDeletedEventHandler RowDeleted;

        /// <summary>
        /// This stub does nothing here, unlike DevExpress, whose ClearSort removes the sort from
        /// every column. The stub never sorts rows at all.
        /// </summary>
        public void ClearSort() { }

        public object GetRowValues(int visibleIndex, string fieldName) => Rows[visibleIndex][fieldName];

        public override void DataBind()
        {
            var source = DataSourceID != "" && DataSource == null ? (IDataSource)Dx.Find(this, DataSourceID) : null;
            // as .NET's SqlDataSource, one with no SelectCommand yet selects nothing (Mono's throws)
            if (source != null && !(source is SqlDataSource sql && sql.SelectCommand == ""))
                source.GetView("").Select(DataSourceSelectArguments.Empty, d => SetData(d));
            else SetData(DataSource);
        }

        void SetData(object d)
        {
            data = d is DataTable t ? t : d is DataView v ? v.ToTable() : new DataTable();
            view = null;
            bound = true;
            var cols = data.Columns.Cast<DataColumn>();
            ViewState["R"] = new object[] {
                cols.Select(c => c.ColumnName).ToArray(),
                cols.Select(c => c.DataType.FullName).ToArray(),
                new ArrayList(data.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(x => x == DBNull.Value ? null : x).ToArray()).ToList()) };
        }

        DataTable Data
        {
            get
            {
                if (data != null) return data;
                data = new DataTable();
                if (ViewState["R"] is object[] p)
                {
                    var names = (string[])p[0];
                    var types = (string[])p[1];
                    for (int i = 0; i < names.Length; i++) data.Columns.Add(names[i], Type.GetType(types[i]));
                    foreach (object[] r in (ArrayList)p[2]) data.Rows.Add(r.Select(x => x ?? DBNull.Value).ToArray());
                }
                return data;
            }
        }

        DataView seen;

        protected override void LoadViewState(object state)
        {
            base.LoadViewState(state);
            seen = Rows;
        }

        /// <summary>
        /// This stub filters through DataView.RowFilter and rewrites each "[field] Like" to compare
        /// the column converted to text. DevExpress instead evaluates the criteria with its own
        /// engine.
        /// </summary>
        DataView Rows => view ?? (view = new DataView(Data) { RowFilter = Regex.Replace(FilterExpression, @"\[([^\]]+)\] Like", "Convert([$1], 'System.String') Like") });

        List<GridViewColumn> VisibleColumns => (Columns.Count == 0 && AutoGenerateColumns
            ? Data.Columns.Cast<DataColumn>().Select(c => (GridViewColumn)new GridViewDataTextColumn { FieldName = c.ColumnName })
            : Columns).Where(c => c.Visible).ToList();

        internal DataView ExportRows
        {
            get
            {
                if (!bound && DataSourceID != "") DataBind();
                return Rows;
            }
        }

        internal List<GridViewDataColumn> ExportColumns => VisibleColumns.OfType<GridViewDataColumn>().ToList();

        /// <summary>
        /// Here every post-back argument other than the DXFILTER and DXDELETE forms raises
        /// CustomCallback, so full page post-backs stand in for the client callbacks on which
        /// DevExpress raises that event.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument)
        {
            var a = (eventArgument ?? "").Split('|');
            if (a[0] == "DXFILTER" && a.Length > 2) Filter(a[1], string.Join("|", a.Skip(2)));
            else if (a[0] == "DXDELETE" && a.Length == 2) Delete(int.Parse(a[1]));
            else CustomCallback?.Invoke(this, new ASPxGridViewCustomCallbackEventArgs(eventArgument));
        }

        Hashtable Table(string key) => (Hashtable)ViewState[key] ?? new Hashtable(StringComparer.OrdinalIgnoreCase);

        void Filter(string field, string text)
        {
            var col = Columns.OfType<GridViewDataColumn>().FirstOrDefault(c => string.Equals(c.FieldName, field, StringComparison.OrdinalIgnoreCase))
                ?? new GridViewDataTextColumn { FieldName = field };
            var texts = Table("FT");
            var criteria = Table("FC");
            texts[col.FieldName] = text;
            var e = new ASPxGridViewAutoFilterEventArgs(col, text, text == "" ? null : CriteriaOperator.Parse("[" + col.FieldName + "] Like '%" + text.Replace("'", "''") + "%'"));
            ProcessColumnAutoFilter?.Invoke(this, e);
            if (e.Criteria == null) criteria.Remove(col.FieldName);
            else criteria[col.FieldName] = e.Criteria.ToString();
            ViewState["FT"] = texts;
            ViewState["FC"] = criteria;
            ViewState["FE"] = string.Join(" And ", criteria.Values.Cast<string>());
            view = null;
        }

        void Delete(int visibleIndex)
        {
            var row = (seen ?? Rows)[visibleIndex];
            var keys = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);
            var values = new OrderedDictionary(StringComparer.OrdinalIgnoreCase);
            if (KeyFieldName != "") keys[KeyFieldName] = row[KeyFieldName];
            foreach (DataColumn c in row.DataView.Table.Columns) values[c.ColumnName] = row[c.ColumnName];
            var e = new ASPxDataDeletingEventArgs(keys, values);
            RowDeleting?.Invoke(this, e);
            if (DataSourceID == "") return;
            if (!e.Cancel)
                ((IDataSource)Dx.Find(this, DataSourceID)).GetView("").Delete(keys, values, (n, ex) =>
                {
                    RowDeleted?.Invoke(this, new ASPxDataDeletedEventArgs(n, keys, values));
                    return ex == null;
                });
            DataBind();
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!bound && DataSourceID != "") DataBind();
            Dx.Register(this);
            var cols = VisibleColumns;
            var rows = Rows;
            bool delete = cols.OfType<GridViewCommandColumn>().Any(c => c.ShowDeleteButton);
            Controls.Clear();
            templates.Clear();
            deleteEnabled.Clear();
            for (int j = 0; j < cols.Count; j++)
            {
                if (!(cols[j] is GridViewDataColumn c) || c.HeaderTemplate == null) continue;
                Instantiate(c.HeaderTemplate, new GridViewHeaderTemplateContainer { ID = "h" + j, EnableViewState = false });
            }
            for (int i = 0; i < rows.Count; i++)
            {
                var a = new ASPxGridViewCommandButtonEventArgs(i);
                if (delete) CommandButtonInitialize?.Invoke(this, a);
                deleteEnabled.Add(a.Enabled);
                for (int j = 0; j < cols.Count; j++)
                {
                    if (!(cols[j] is GridViewDataColumn c) || c.DataItemTemplate == null) continue;
                    var t = new GridViewDataItemTemplateContainer { ID = "t" + i + "_" + j, DataItem = rows[i], VisibleIndex = i, EnableViewState = false };
                    if (KeyFieldName != "") t.KeyValue = rows[i][KeyFieldName];
                    Instantiate(c.DataItemTemplate, t);
                }
            }
            CustomJSProperties?.Invoke(this, new ASPxGridViewClientJSPropertiesEventArgs(JSProperties));
        }

        void Instantiate(ITemplate template, Control container)
        {
            template.InstantiateIn(container);
            Controls.Add(container);
            container.DataBind();
            templates[container.ID] = container;
        }

        /// <summary>
        /// This stub writes every row into one plain table with no pager, unlike the DevExpress
        /// grid, which splits rows into pages by default.
        /// </summary>
        protected override void Render(HtmlTextWriter w)
        {
            var cols = VisibleColumns;
            var rows = Rows;
            AddAttributesToRender(w);
            w.RenderBeginTag("table");
            w.Write("<tr>");
            for (int j = 0; j < cols.Count; j++)
            {
                w.Write("<th>");
                if (templates.TryGetValue("h" + j, out var h)) h.RenderControl(w);
                else w.Write(HttpUtility.HtmlEncode(cols[j].Caption));
                w.Write("</th>");
            }
            w.Write("</tr>");
            if (Settings.ShowFilterRow)
            {
                var texts = Table("FT");
                w.Write("<tr class=\"dxgvFilterRow\">");
                foreach (var c in cols)
                    w.Write(c is GridViewDataColumn d
                        ? "<td><input type=\"text\" value=\"" + HttpUtility.HtmlAttributeEncode((string)texts[d.FieldName] ?? "") + "\" onkeydown=\"if(event.keyCode==13){this.onchange();return false;}\" onchange=\""
                          + HttpUtility.HtmlAttributeEncode("__doPostBack('" + UniqueID + "','" + HttpUtility.JavaScriptStringEncode("DXFILTER|" + d.FieldName + "|") + "'+this.value)") + "\" /></td>"
                        : "<td></td>");
                w.Write("</tr>");
            }
            for (int i = 0; i < rows.Count; i++)
            {
                w.Write("<tr>");
                for (int j = 0; j < cols.Count; j++)
                {
                    w.Write("<td>");
                    if (cols[j] is GridViewCommandColumn cc)
                    {
                        if (cc.ShowDeleteButton && !deleteEnabled[i]) w.Write("<span class=\"dxDisabled\">Delete</span>");
                        else if (cc.ShowDeleteButton)
                        {
                            var post = "__doPostBack('" + UniqueID + "','DXDELETE|" + i + "')";
                            var confirm = SettingsText.ConfirmDelete == "" ? "" : "if(confirm('" + HttpUtility.JavaScriptStringEncode(SettingsText.ConfirmDelete) + "'))";
                            w.Write("<a href=\"javascript:void(0)\" onclick=\"" + HttpUtility.HtmlAttributeEncode(confirm + post) + "\">Delete</a>");
                        }
                    }
                    else if (templates.TryGetValue("t" + i + "_" + j, out var t)) t.RenderControl(w);
                    else w.Write(HttpUtility.HtmlEncode(Convert.ToString(rows[i][((GridViewDataColumn)cols[j]).FieldName])));
                    w.Write("</td>");
                }
                w.Write("</tr>");
            }
            w.RenderEndTag();
            Dx.Write(w, this, ClientInstanceName, JSProperties);
        }
    }
}
