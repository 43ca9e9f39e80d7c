/*
 * Builds an Excel XML (SpreadsheetML) worksheet from a data table and sends it as an .xls
 * download. ExportToExcelforExcel first scans each data column to decide whether it is numeric and
 * to sum it. It then writes header rows, captions, data rows, a totals row and footer rows, in
 * that order, through AddRows and AddRow. The numeric flags from the scan go only to the data and
 * totals rows.
 */
using System;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web;

public class ExcelFile
{
    private static void AddRow(StringBuilder sb, string[] cells, bool[] numeric)
    {
        sb.Append("<Row>");
        for (int i = 0; i < cells.Length; i++)
        {
            decimal d;
            // A cell becomes a Number only if its column is flagged and its text parses with the
            // invariant culture; anything else, including a blank cell, is written as an encoded
            // String cell.
            if (numeric != null && numeric[i] && decimal.TryParse(cells[i], NumberStyles.Number, CultureInfo.InvariantCulture, out d))
            {
                sb.Append("<Cell><Data ss:Type=\"Number\">" + d.ToString(CultureInfo.InvariantCulture) + "</Data></Cell>");
            }
            else
            {
                sb.Append("<Cell><Data ss:Type=\"String\">" + HttpUtility.HtmlEncode(cells[i]) + "</Data></Cell>");
            }
        }
        sb.Append("</Row>");
    }

    private static void AddRows(StringBuilder sb, DataTable dt, bool[] numeric)
    {
        foreach (DataRow dr in dt.Rows)
        {
            string[] cells = new string[dt.Columns.Count];
            for (int i = 0; i < cells.Length; i++)
            {
                cells[i] = Convert.ToString(dr[i], CultureInfo.InvariantCulture);
            }
            AddRow(sb, cells, numeric);
        }
    }

    public void ExportToExcelforExcel(DataTable data, string title, string totalLabel, DataTable header, DataTable footer)
    {
        int count = data.Columns.Count;
        bool[] numeric = new bool[count];
        string[] captions = new string[count];
        string[] totals = new string[count];
        for (int i = 0; i < count; i++)
        {
            captions[i] = data.Columns[i].ColumnName;
            decimal sum = 0;
            bool any = false;
            numeric[i] = true;
            foreach (DataRow dr in data.Rows)
            {
                string text = Convert.ToString(dr[i], CultureInfo.InvariantCulture).Trim();
                decimal d;
                // Blank cells are skipped, so they neither stop a column from being numeric nor
                // add to its sum.
                if (text == string.Empty)
                {
                    continue;
                }
                if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out d))
                {
                    numeric[i] = false;
                    break;
                }
                sum = sum + d;
                any = true;
            }
            // A column whose cells are all blank, or any column of an empty table, counts as text
            // and gets no total; for cells "10", "" and "2.5" the total is 12.5.
            numeric[i] = numeric[i] && any;
            totals[i] = numeric[i] ? sum.ToString(CultureInfo.InvariantCulture) : string.Empty;
        }
        // The label replaces the first column's total even when that column is numeric; if the
        // label does not parse, AddRow writes it as a String.
        totals[0] = totalLabel;
        StringBuilder sb = new StringBuilder();
        sb.Append("<?xml version=\"1.0\"?><?mso-application progid=\"Excel.Sheet\"?>");
        sb.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
        sb.Append("<Worksheet ss:Name=\"" + HttpUtility.HtmlEncode(title) + "\"><Table>");
        AddRows(sb, header, null);
        AddRow(sb, captions, null);
        AddRows(sb, data, numeric);
        AddRow(sb, totals, numeric);
        AddRows(sb, footer, null);
        sb.Append("</Table></Worksheet></Workbook>");
        HttpResponse response = HttpContext.Current.Response;
        response.Clear();
        response.ContentType = "application/vnd.ms-excel";
        response.AddHeader("Content-Disposition", "attachment; filename=\"" + title + ".xls\"");
        response.Write(sb.ToString());
        // Response.End ends the request, so no code after this call runs.
        response.End();
    }
}
