/*
 * Runs stored procedures on a connection opened from the default connection string. The results
 * come back as a DataTable or a DataSet, or as the procedure's integer return value. All three
 * public methods build their command through Procedure, which turns parallel arrays of names, type
 * codes, values and optional sizes into parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using DataAccessLayer;

public static class SQLProcedures
{
    private static SqlCommand Procedure(SqlConnection con, string proc, string[] names, string[] types, string[] values, string[] sizes)
    {
        SqlCommand cmd = new SqlCommand(proc, con);
        cmd.CommandType = CommandType.StoredProcedure;
        // The arrays are read in step, and the first null name ends the list, so they may be
        // longer than needed with trailing nulls; type "I" makes an Int parameter, and any other
        // code a VarChar.
        for (int i = 0; i < names.Length && names[i] != null; i++)
        {
            if (types[i] == "I")
            {
                cmd.Parameters.Add("@" + names[i], SqlDbType.Int).Value = Convert.ToInt32(values[i]);
            }
            else
            {
                SqlParameter p = cmd.Parameters.Add("@" + names[i], SqlDbType.VarChar);
                if (sizes != null && !string.IsNullOrEmpty(sizes[i]))
                {
                    p.Size = Convert.ToInt32(sizes[i]);
                }
                p.Value = values[i];
            }
        }
        return cmd;
    }

    public static DataTable SelectProcedureArr(string proc, string[] names, string[] types, string[] values)
    {
        DataTable dt = new DataTable();
        using (SqlConnection con = DataConnection.Open(string.Empty))
        {
            // Fill uses the connection that is already open, and the using block closes it
            // afterwards.
            new SqlDataAdapter(Procedure(con, proc, names, types, values, null)).Fill(dt);
        }
        return dt;
    }

    public static DataSet SelectProcedureArrDS(string proc, string[] names, string[] types, string[] values)
    {
        DataSet ds = new DataSet();
        using (SqlConnection con = DataConnection.Open(string.Empty))
        {
            new SqlDataAdapter(Procedure(con, proc, names, types, values, null)).Fill(ds);
        }
        return ds;
    }

    public static int Execute_Return_StoreProcedure(string proc, string[] names, string[] types, string[] values, string[] sizes)
    {
        using (SqlConnection con = DataConnection.Open(string.Empty))
        {
            SqlCommand cmd = Procedure(con, proc, names, types, values, sizes);
            // It is added after the caller's parameters and receives the value of the procedure's
            // RETURN statement.
            SqlParameter ret = cmd.Parameters.Add("@ReturnValue", SqlDbType.Int);
            ret.Direction = ParameterDirection.ReturnValue;
            cmd.ExecuteNonQuery();
            return Convert.ToInt32(ret.Value);
        }
    }
}
