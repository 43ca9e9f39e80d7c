/*
 * Opens a SQL Server connection, using the DBConnectionDefault app setting when the given string
 * is null or empty; the caller must dispose it.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    public static class DataConnection
    {
        public static SqlConnection Open(string connectionString)
        {
            SqlConnection con = new SqlConnection(string.IsNullOrEmpty(connectionString) ? ConfigurationManager.AppSettings["DBConnectionDefault"] : connectionString);
            con.Open();
            return con;
        }
    }
}
