/*
 * Formats dates and decimals as text with fixed en-US patterns, and turns a DataTable into DataSet
 * XML; the methods are independent and share only the culture field.
 */
using System;
using System.Data;
using System.Globalization;

public class Converter
{
    CultureInfo us = new CultureInfo("en-US");

    public string GetDateFormat(string type)
    {
        return "dd-MM-yyyy";
    }

    public string ArrangeDate2(string date)
    {
        return Convert.ToDateTime(date).ToString("dd-MMM-yyyy", us);
    }

    public string formatmoneyinUs(decimal value)
    {
        return value.ToString("#,##0.00", us);
    }

    public string getFormattedvalueWithounDecimalPlace(decimal value)
    {
        return value.ToString("#,##0", us);
    }

    public string getFormattedvalueWithounDecimalPlaceOriginalSign(decimal value)
    {
        // Rounds to a whole number with no group separators and keeps the sign, so -1234.6 gives
        // "-1235".
        return value.ToString("0", us);
    }

    public string ConvertDataTableToXML(DataTable dt)
    {
        // The table is copied because a DataTable can belong to only one DataSet, and renaming it
        // would also change the caller's table.
        DataTable table = dt.Copy();
        table.TableName = "Table";
        DataSet ds = new DataSet("NewDataSet");
        ds.Tables.Add(table);
        return ds.GetXml();
    }
}
