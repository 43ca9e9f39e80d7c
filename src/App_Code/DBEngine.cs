using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using DataAccessLayer;

public class DBEngine
{
    string strConnection;

    public DBEngine(string connectionString)
    {
        strConnection = connectionString;
    }

    private DataTable Select(string table, string columns, string where, string orderBy)
    {
        string sql = "select " + columns + " from " + table;
        if (where != null)
        {
            sql = sql + " where " + where;
        }
        if (!string.IsNullOrEmpty(orderBy))
        {
            sql = sql + " order by " + orderBy;
        }
        DataTable dt = new DataTable();
        using (SqlConnection con = DataConnection.Open(strConnection))
        {
            new SqlDataAdapter(sql, con).Fill(dt);
        }
        return dt;
    }

    private int Execute(string sql)
    {
        using (SqlConnection con = DataConnection.Open(strConnection))
        {
            return new SqlCommand(sql, con).ExecuteNonQuery();
        }
    }

    public DataTable GetDataTable(string table, string columns, string where)
    {
        return Select(table, columns, where, null);
    }

    public DataTable GetDataTable(string table, string columns, string where, string orderBy)
    {
        return Select(table, columns, where, orderBy);
    }

    public string[,] GetFieldValue(string table, string columns, string where, int n)
    {
        return GetFieldValue(table, columns, where, n, null);
    }

    public string[,] GetFieldValue(string table, string columns, string where, int n, string orderBy)
    {
        DataTable dt = Select(table, columns, where, orderBy);
        string[,] values = new string[1, dt.Columns.Count];
        if (dt.Rows.Count == 0)
        {
            values[0, 0] = "n";
            return values;
        }
        for (int i = 0; i < dt.Columns.Count; i++)
        {
            values[0, i] = dt.Rows[0][i].ToString();
        }
        return values;
    }

    public string[] GetFieldValue1(string table, string columns, string where, int n)
    {
        string[,] values = GetFieldValue(table, columns, where, n, null);
        string[] row = new string[values.GetLength(1)];
        for (int i = 0; i < row.Length; i++)
        {
            row[i] = values[0, i];
        }
        return row;
    }

    public int SetFieldValue(string table, string setList, string where)
    {
        return Execute("update " + table + " set " + setList + " where " + where);
    }

    public int InsurtFieldValue(string table, string columnList, string valueList)
    {
        return Execute("insert into " + table + " (" + columnList + ") values(" + valueList + ")");
    }

    public int DeleteValue(string table, string where)
    {
        return Execute("delete from " + table + " where " + where);
    }

    public DateTime GetDate()
    {
        using (SqlConnection con = DataConnection.Open(strConnection))
        {
            return Convert.ToDateTime(new SqlCommand("select getdate()", con).ExecuteScalar());
        }
    }

    public void AddDataToDropDownListToAspx(string[,] items, DevExpress.Web.ASPxEditors.ASPxComboBox combo, bool flag)
    {
        combo.Items.Clear();
        for (int i = 0; i < items.GetLength(0); i++)
        {
            combo.Items.Add(items[i, 1], items[i, 0]);
        }
    }

    public void Call_CheckPageaccessebility(string url)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            HttpContext.Current.Response.Redirect("~/Login.aspx?ReturnUrl=" + HttpUtility.UrlEncode(url));
        }
    }
}
