/*
 * Builds SQL text from table, column, filter and ordering fragments supplied by the caller, and
 * runs it on a connection opened for each call from the stored connection string. Results come
 * back as a DataTable, as the first row as strings, or as an affected-row count. Every query goes
 * through Select and every statement through Execute, and both attach the caller's SqlParameters
 * to the command. Two helpers act on the current web request: one fills a combo box, and one sends
 * the user to the login page when the session holds no user id.
 */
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

    private DataTable Select(string table, string columns, string where, string orderBy, params SqlParameter[] parameters)
    {
        string sql = "select " + columns + " from " + table;
        // Only a null filter drops the where clause, while orderBy is dropped when it is either
        // null or empty.
        if (where != null)
        {
            sql = sql + " where " + where;
        }
        if (!string.IsNullOrEmpty(orderBy))
        {
            sql = sql + " order by " + orderBy;
        }
        DataTable dt = new DataTable();
        // The adapter fills the table before the using block disposes the connection, so the
        // returned DataTable holds its rows with no open connection behind it.
        using (SqlConnection con = DataConnection.Open(strConnection))
        {
            SqlDataAdapter adapter = new SqlDataAdapter(sql, con);
            AddParameters(adapter.SelectCommand, parameters);
            adapter.Fill(dt);
        }
        return dt;
    }

    private int Execute(string sql, params SqlParameter[] parameters)
    {
        using (SqlConnection con = DataConnection.Open(strConnection))
        {
            SqlCommand cmd = new SqlCommand(sql, con);
            AddParameters(cmd, parameters);
            // ExecuteNonQuery returns the number of rows the statement affected, and each public
            // update, insert and delete method passes that count straight back.
            return cmd.ExecuteNonQuery();
        }
    }

    // each call gets copies, so one parameter array can serve several statements
    private static void AddParameters(SqlCommand cmd, SqlParameter[] parameters)
    {
        foreach (SqlParameter p in parameters)
        {
            cmd.Parameters.Add((SqlParameter)((ICloneable)p).Clone());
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

    public DataTable GetDataTable(string table, string columns, string where, string orderBy, SqlParameter[] parameters)
    {
        return Select(table, columns, where, orderBy, parameters);
    }

    public string[,] GetFieldValue(string table, string columns, string where, int n)
    {
        return FirstRow(Select(table, columns, where, null));
    }

    public string[,] GetFieldValue(string table, string columns, string where, int n, string orderBy)
    {
        return FirstRow(Select(table, columns, where, orderBy));
    }

    public string[,] GetFieldValue(string table, string columns, string where, int n, SqlParameter[] parameters)
    {
        return FirstRow(Select(table, columns, where, null, parameters));
    }

    /// <summary>
    /// The result always has exactly one row and as many columns as the query returned. With no
    /// rows, only [0,0] is set, to "n", and every other cell stays null. For example, three columns
    /// and no match give {"n", null, null}, which callers test by comparing [0,0] with "n".
    /// </summary>
    private static string[,] FirstRow(DataTable dt)
    {
        string[,] values = new string[1, dt.Columns.Count];
        if (dt.Rows.Count == 0)
        {
            values[0, 0] = "n";
            return values;
        }
        for (int i = 0; i < dt.Columns.Count; i++)
        {
            // A database NULL turns into "" here, because DBNull.ToString returns an empty string.
            values[0, i] = dt.Rows[0][i].ToString();
        }
        return values;
    }

    /// <summary>
    /// Flattens the single row from GetFieldValue into a one-dimensional array, so a lookup that
    /// finds nothing gives an array whose first element is "n".
    /// </summary>
    public string[] GetFieldValue1(string table, string columns, string where, int n)
    {
        string[,] values = GetFieldValue(table, columns, where, n);
        string[] row = new string[values.GetLength(1)];
        for (int i = 0; i < row.Length; i++)
        {
            row[i] = values[0, i];
        }
        return row;
    }

    /// <summary>
    /// These statements take no parameters, so any values inside setList, valueList or where must
    /// already be written as SQL literals.
    /// </summary>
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

    public int DeleteValue(string table, string where, SqlParameter[] parameters)
    {
        return Execute("delete from " + table + " where " + where, parameters);
    }

    /// <summary>
    /// The time comes from the database server's clock, not the web server's.
    /// </summary>
    public DateTime GetDate()
    {
        using (SqlConnection con = DataConnection.Open(strConnection))
        {
            return Convert.ToDateTime(new SqlCommand("select getdate()", con).ExecuteScalar());
        }
    }

    public void AddDataToDropDownListToAspx(string[,] items, DevExpress.Web.ASPxEditors.ASPxComboBox combo, bool flag)
    {
        // The list is cleared first, so calling this again replaces the items instead of appending
        // to them.
        combo.Items.Clear();
        for (int i = 0; i < items.GetLength(0); i++)
        {
            // Column 0 of each row becomes the item's value and column 1 its display text.
            combo.Items.Add(items[i, 1], items[i, 0]);
        }
    }

    public void Call_CheckPageaccessebility(string url)
    {
        if (HttpContext.Current.Session["userid"] == null)
        {
            // The login page reads the encoded ReturnUrl when it redirects after sign-in. Redirect
            // with only a URL also ends the response, so the rest of the page does not run for a
            // user without a session.
            HttpContext.Current.Response.Redirect("~/Login.aspx?ReturnUrl=" + HttpUtility.UrlEncode(url));
        }
    }
}
