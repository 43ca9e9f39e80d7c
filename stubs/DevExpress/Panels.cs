// Stand-in for the DevExpress ASP.NET controls: ASPxCallbackPanel and ASPxPopupControl.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxCallbackPanel
{
    public class ASPxCallbackPanel : Panel, IPostBackEventHandler
    {
        public string ClientInstanceName { get; set; }
        public Dictionary<string, object> JSProperties { get; } = new Dictionary<string, object>();
        public event CallbackEventHandlerBase Callback;
        public event CustomJSPropertiesEventHandler CustomJSProperties;

        public void RaisePostBackEvent(string eventArgument) => Callback?.Invoke(this, new CallbackEventArgsBase(eventArgument));

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Dx.Register(this);
            CustomJSProperties?.Invoke(this, new CustomJSPropertiesEventArgs(JSProperties));
        }

        protected override void Render(HtmlTextWriter w)
        {
            base.Render(w);
            Dx.Write(w, this, ClientInstanceName, JSProperties);
        }
    }
}

namespace DevExpress.Web.ASPxPopupControl
{
    public class PopupControlContentControl : Control { }

    public class ContentControlCollection : Collection<PopupControlContentControl>
    {
        readonly Control owner;
        internal ContentControlCollection(Control owner) { this.owner = owner; }

        protected override void InsertItem(int index, PopupControlContentControl item)
        {
            base.InsertItem(index, item);
            owner.Controls.Add(item);
        }
    }

    [ParseChildren(true), PersistChildren(false)]
    public class ASPxPopupControl : WebControl
    {
        public ASPxPopupControl() { ContentCollection = new ContentControlCollection(this); }

        public string ClientInstanceName { get; set; }
        public string HeaderText { get; set; } = "";
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ContentControlCollection ContentCollection { get; }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Dx.Register(this);
        }

        protected override void Render(HtmlTextWriter w)
        {
            w.AddStyleAttribute("display", "none");
            AddAttributesToRender(w);
            w.RenderBeginTag("div");
            w.Write("<div class=\"dxpcHeader\">" + System.Web.HttpUtility.HtmlEncode(HeaderText) + "</div>");
            RenderChildren(w);
            w.RenderEndTag();
            var el = "document.getElementById('" + ClientID + "').style.display=";
            // Show and Hide only switch the display style, with none of the positioning, dragging
            // or modal behaviour of the DevExpress popup.
            Dx.Write(w, this, ClientInstanceName, new Dictionary<string, object>(), "Show:function(){" + el + "'block';},Hide:function(){" + el + "'none';},");
        }
    }
}
