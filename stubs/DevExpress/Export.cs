// Stand-in for the DevExpress ASP.NET controls: ASPxGridViewExporter writing CSV, SpreadsheetML, RTF and PDF downloads.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System.Web.UI;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxGridView.Export
{
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; } = "";

        List<object[]> Table()
        {
            var grid = (ASPxGridView)Dx.Find(this, GridViewID);
            var rows = grid.ExportRows;
            var cols = grid.ExportColumns;
            var table = new List<object[]> { cols.Select(c => (object)c.Caption).ToArray() };
            table.AddRange(rows.Cast<DataRowView>().Select(r => cols.Select(c => r[c.FieldName]).ToArray()));
            return table;
        }

        static string S(object v) => Convert.ToString(v);

        void Send(string ext, string type, byte[] body)
        {
            var r = Page.Response;
            r.Clear();
            r.ContentType = type;
            r.AddHeader("Content-Disposition", "attachment; filename=" + ID + "." + ext);
            r.BinaryWrite(body);
            r.End();
        }

        public void WriteCsvToResponse()
        {
            var sb = new StringBuilder();
            foreach (var line in Table())
                sb.Append(string.Join(",", line.Select(v => S(v).IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? S(v) : "\"" + S(v).Replace("\"", "\"\"") + "\""))).Append("\r\n");
            Send("csv", "text/csv", Encoding.UTF8.GetBytes(sb.ToString()));
        }

        /// <summary>
        /// Writes SpreadsheetML XML under an .xls name, unlike DevExpress, which writes a binary
        /// XLS workbook.
        /// </summary>
        public void WriteXlsToResponse()
        {
            var sb = new StringBuilder("<?xml version=\"1.0\"?>\r\n<?mso-application progid=\"Excel.Sheet\"?>\r\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n<Worksheet ss:Name=\"Sheet1\"><Table>\r\n");
            foreach (var line in Table())
            {
                sb.Append("<Row>");
                foreach (var v in line)
                {
                    var code = Convert.GetTypeCode(v);
                    bool number = code >= TypeCode.SByte && code <= TypeCode.Decimal;
                    sb.Append("<Cell><Data ss:Type=\"" + (number ? "Number" : "String") + "\">" + SecurityElement.Escape(number ? Convert.ToString(v, CultureInfo.InvariantCulture) : S(v)) + "</Data></Cell>");
                }
                sb.Append("</Row>\r\n");
            }
            sb.Append("</Table></Worksheet>\r\n</Workbook>\r\n");
            Send("xls", "application/vnd.ms-excel", Encoding.UTF8.GetBytes(sb.ToString()));
        }

        public void WriteRtfToResponse()
        {
            var table = Table();
            int n = Math.Max(table[0].Length, 1);
            var sb = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0\\fs18\r\n");
            foreach (var line in table)
            {
                sb.Append("\\trowd");
                for (int i = 1; i <= n; i++) sb.Append("\\cellx" + i * 9000 / n);
                foreach (var v in line)
                    sb.Append("\\pard\\intbl " + string.Concat(S(v).Select(c => c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? "\\u" + (short)c + "?" : c.ToString())) + "\\cell");
                sb.Append("\\row\r\n");
            }
            sb.Append("}\r\n");
            Send("rtf", "application/rtf", Encoding.ASCII.GetBytes(sb.ToString()));
        }

        /// <summary>
        /// Writes each row as one line of plain text, 50 lines per page, rather than the laid-out
        /// table that DevExpress produces.
        /// </summary>
        public void WritePdfToResponse()
        {
            var lines = Table().Select(l => string.Join("    ", l.Select(S))).ToList();
            var pages = new List<string>();
            for (int i = 0; i == 0 || i < lines.Count; i += 50)
                pages.Add("BT /F1 9 Tf 12 TL 36 756 Td " + string.Concat(lines.Skip(i).Take(50).Select(l => "("
                    + string.Concat(l.Select(c => c == '\\' || c == '(' || c == ')' ? "\\" + c : c < 32 || c > 255 ? "?" : c.ToString())) + ") Tj T* ")) + "ET");
            var objs = new List<string> {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, k) => (4 + 2 * k) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            for (int k = 0; k < pages.Count; k++)
            {
                objs.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * k) + " 0 R >>");
                objs.Add("<< /Length " + pages[k].Length + " >>\nstream\n" + pages[k] + "\nendstream");
            }
            var sb = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objs.Count; i++)
            {
                offsets.Add(sb.Length);
                sb.Append(i + 1).Append(" 0 obj\n").Append(objs[i]).Append("\nendobj\n");
            }
            int xref = sb.Length;
            sb.Append("xref\n0 " + (objs.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var o in offsets) sb.Append(o.ToString("D10") + " 00000 n \n");
            sb.Append("trailer\n<< /Size " + (objs.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            Send("pdf", "application/pdf", Encoding.GetEncoding("iso-8859-1").GetBytes(sb.ToString()));
        }
    }
}
