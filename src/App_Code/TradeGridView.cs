/*
 * A GridView whose DeleteRow only raises RowDeleting and does no other delete work.
 */
using System.Web.UI.WebControls;

namespace MonoFix
{
    public class TradeGridView : GridView
    {
        public override void DeleteRow(int rowIndex)
        {
            OnRowDeleting(new GridViewDeleteEventArgs(rowIndex));
        }
    }
}
