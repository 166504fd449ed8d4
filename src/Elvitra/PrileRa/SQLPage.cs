/*
 * Builds, as one string, the source of an ASP.NET page that adds, edits and deletes rows of one
 * database table. ToString writes the page in C# and ToVB writes it in Visual Basic. Both read
 * Name, Primary, Count and Fields from the SQLTable base and emit the same steps. First comes
 * server code that loads, fills and saves a Class_ entity named after the table, then an HTML form
 * with one text box per field. Only fields whose Operated value is the string "true" appear in the
 * form or in the posted-data step. The two loops use that same test, so every text box has a
 * matching read.
 */
using System;
using System.Text;

namespace Elvitra.PrileRa
{
    /// <summary>
    /// Keeps no state of its own, so each call rebuilds the whole page from the table data current
    /// at that moment.
    /// </summary>
    public class SQLPage : SQLTable
    {
        public SQLPage()
        {
        }

        /// <summary>
        /// Declared without override, so it runs only when called through an SQLPage reference. A
        /// call through an SQLTable or object reference does not reach it.
        /// </summary>
        public string ToString()
        {
            // A table with an empty Name or no fields gets a short message instead of page text. A
            // null Name is not caught here and is joined into the output as empty text.
            if(this.Name == "") return "没有定义数据库表！";
            if(this.Count == 0) return "数据库表没有字段！";
            StringBuilder oCS = new StringBuilder(); 
            oCS.AppendLine("<!--数据库表" + this.Name + "的数据输入,删除,修改页面" + this.Name + ".aspx-->");
            oCS.AppendLine("<%@ Page Language=\"C#\" AutoEventWireup=\"true\" %>");
            oCS.AppendLine("<%@ Import Namespace=\"MySpace.Entity\" %>");
            oCS.AppendLine("<script language=\"C#\" runat=\"server\">");
            oCS.AppendLine("");
            // The generated operation field is written into the hidden TableOperation input. The
            // "update" set during a load therefore comes back with the next post and selects
            // Update over Insert.
            oCS.AppendLine("public string operation = \"\";");
            oCS.AppendLine("// 下面一行的基类存储于/App_Code/" + this.Name + ".cs文件中");
            oCS.AppendLine("public Class_" + this.Name + " entity;");
            oCS.AppendLine("protected void Page_Load(object sender, EventArgs e)");
            oCS.AppendLine("{");
            oCS.AppendLine("   entity = new Class_" + this.Name + "();");
            oCS.AppendLine("   int " + this.Primary + " = 0;");
            oCS.AppendLine("   if(Request.QueryString[\"" + this.Primary + "\"] != null) {");
            // In the generated page, a key that is not a whole number makes Int32.Parse throw. A
            // missing key leaves the entity's key as the entity class sets it.
            oCS.AppendLine("      entity." + this.Primary + " = Int32.Parse(Request.QueryString[\"" + this.Primary + "\"].ToString());");
            oCS.AppendLine("   }");
            oCS.AppendLine("   // 删除信息");
            // Delete runs before the load step, so a delete request with a positive key still goes
            // on to Load afterwards.
            oCS.AppendLine("   if(Request.QueryString[\"opr\"] != null) {");
            oCS.AppendLine("      if(Request.QueryString[\"opr\"].ToString() == \"delete\") {");
            oCS.AppendLine("         entity.Delete();");
            oCS.AppendLine("      }");
            oCS.AppendLine("   }");
            oCS.AppendLine("   // 调入数据");
            // Loading comes before the posted fields are read, so posted values overwrite loaded
            // ones before Update. For example, a post with key 5 and TableOperation "update" loads
            // record 5, copies each posted box over it and updates it. A request with key 0 skips
            // the load and renders operation empty, so its next post inserts.
            oCS.AppendLine("   if(entity." + this.Primary + " > 0) { entity.Load(); operation=\"update\"; } ");
            oCS.AppendLine("   // 读取提交数据");
            for(int i = 0; i < Count; i++)
            {
                if(this.Fields[i].Operated == "true")
                {
                    SQLField field = this.Fields[i];
                    oCS.AppendLine("   if(Request.Form[\"" + this.Fields[i].Name + "\"] != null) {");
                    // The type flags are tested one by one, not as else-if. A field with none set
                    // gets an empty if block, and one with several set gets several assignments.
                    // In the generated page, text that does not parse as the field's type throws.
                    if(field.IsDigital)
                        oCS.AppendLine("      entity." + field.Name + " = Int32.Parse(Request.Form[\"" + this.Fields[i].Name + "\"].ToString());");
                    if(field.IsFloat)
                        oCS.AppendLine("      entity." + field.Name + " = Double.Parse(Request.Form[\"" + this.Fields[i].Name + "\"].ToString());");
                    if(field.IsString || field.IsText)
                        oCS.AppendLine("      entity." + field.Name + " = Request.Form[\"" + field.Name + "\"].ToString();");
                    if(field.IsDateTime)
                        oCS.AppendLine("      entity." + field.Name + " = DateTime.Parse(Request.Form[\"" + this.Fields[i].Name + "\"].ToString());");
                    oCS.AppendLine("   }");
                }
            }
            oCS.AppendLine("   // 执行修改或添加操作");
            // Any posted TableOperation value other than "update" leads to Insert.
            oCS.AppendLine("   if(Request.Form[\"TableOperation\"] != null) {");
            oCS.AppendLine("      if(Request.Form[\"TableOperation\"].ToString() == \"update\") entity.Update();");
            oCS.AppendLine("      else entity.Insert();");
            oCS.AppendLine("   }");
            oCS.AppendLine("}");
            oCS.AppendLine("");
            oCS.AppendLine("</script>");
            oCS.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            oCS.AppendLine("<html>");
            oCS.AppendLine("<head>");
            oCS.AppendLine("<title>" + this.Name + "数据维护</title>");
            oCS.AppendLine("<meta name=\"description\" content=\"Contoso\" />");
            oCS.AppendLine("<meta name=\"keywords\" content=\"Contoso\" />");
            oCS.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\" />");
            oCS.AppendLine("<meta http-equiv=\"content-language\" content=\"zh-cn\" />");
            oCS.AppendLine("</head>");
            oCS.AppendLine("<body topmargin=\"0\" style=\"background-color:#C7C39D;\">");
            oCS.AppendLine("<center>");
            oCS.AppendLine("");
            oCS.AppendLine("<div style=\"width:918px;padding:20px;padding-top:10px;text-align:left;font-size:12px;font-family:verdana,宋体;color:#000033;background-color:#FFFFFF;\">");
            oCS.AppendLine("<table width=\"918\" cellpadding=\"0\" cellspacing=\"0\" border=\"1\" bordercolor=\"#666666\" style=\"border-collapse:collapse;padding:4px;\">");
            // The form posts back to the same page with the record's key, so Page_Load handles both
            // showing and saving, and an edited record is loaded and updated.
            oCS.AppendLine("<form id=\"form1\" name=\"form1\" action=\"" + this.Name + ".aspx?" + this.Primary + "=<% =entity." + this.Primary + " %>\" method=\"post\">");
            // The link in this row reopens the page without a key. That leaves operation empty, so
            // the next save becomes an insert.
            oCS.AppendLine("<tr><td></td><td><a href=\"" + this.Name + ".aspx\">新建</a><input type=\"hidden\" id=\"TableOperation\" name=\"TableOperation\" value=\"<% =operation %>\"></td></tr>");
            for(int i = 0; i < Count; i++)
            {
                if(this.Fields[i].Operated == "true")
                {
                    oCS.AppendLine("<tr>");
                    oCS.AppendLine("<td align=\"right\" valign=\"top\" >" + this.Fields[i].Title + "：</td>");
                    // Each box shows the current entity value through Server.HtmlEncode, so quotes
                    // and angle brackets in the data are encoded and do not end the value
                    // attribute.
                    oCS.AppendLine("<td><input type=\"text\" id=\"" + this.Fields[i].Name + "\" name=\"" + this.Fields[i].Name + "\" value=\"<% =Server.HtmlEncode(entity." + this.Fields[i].Name + ".ToString()) %>\"></td>");
                    oCS.AppendLine("</tr>");
                }
            }
            // A form of several text boxes is sent only through a submit button.
            oCS.AppendLine("<tr><td></td><td><input type=\"submit\" value=\"保存\"></td></tr>");
            oCS.AppendLine("</form>");
            oCS.AppendLine("</table>");
            oCS.AppendLine("<br>");
            // Whatever entity.Top(20) returns is written below the form on every request, after
            // any delete, update or insert done in Page_Load.
            oCS.AppendLine("<% =entity.Top(20) %>");
            oCS.AppendLine("</div>");
            oCS.AppendLine("");
            oCS.AppendLine("</center>");
            oCS.AppendLine("</body>");
            oCS.AppendLine("</html>");
            return oCS.ToString();
        }

        /// <summary>
        /// Emits the same page in Visual Basic. Unlike ToString it has no empty-name or zero-field
        /// check, so such a table still gets page text.
        /// </summary>
        public string ToVB()
        {
            StringBuilder oCS = new StringBuilder(); 
            oCS.AppendLine("<!--数据库表" + this.Name + "的数据输入,删除,修改页面" + this.Name + ".aspx-->");
            oCS.AppendLine("<%@ Page Language=\"VB\" AutoEventWireup=\"true\" %>");
            oCS.AppendLine("<%@ Import Namespace=\"MySpace.Entity\" %>");
            oCS.AppendLine("<script language=\"VB\" runat=\"server\">");
            oCS.AppendLine("");
            oCS.AppendLine("Dim operation As String");
            oCS.AppendLine("Dim entity As New Class_" + this.Name + "()");
            oCS.AppendLine("Private Sub Page_Load(ByVal sender As System.Object, ByVal e As System.EventArgs)");
            oCS.AppendLine("   operation = \"\"");
            oCS.AppendLine("   entity = new Class_" + this.Name + "()");
            oCS.AppendLine("   Dim " + this.Primary + " As Integer");
            oCS.AppendLine("   " + this.Primary + " = 0");
            // In VB, a string compared with "" also equals Nothing, so a missing key and an empty
            // key both skip the CInt conversion.
            oCS.AppendLine("   If (Request.QueryString(\"" + this.Primary + "\") <> \"\") then");
            oCS.AppendLine("      entity." + this.Primary + " = CInt(Request.QueryString(\"" + this.Primary + "\"))");
            oCS.AppendLine("   End If");
            oCS.AppendLine("   ' 删除信息");
            oCS.AppendLine("   If(Request.QueryString(\"opr\") <> \"\") Then");
            oCS.AppendLine("      If(Request.QueryString(\"opr\") = \"delete\") Then");
            oCS.AppendLine("         entity.Delete()");
            oCS.AppendLine("      End If");
            oCS.AppendLine("   End If");
            oCS.AppendLine("   ' 调入数据");
            oCS.AppendLine("   If(entity." + this.Primary + " > 0) Then");
            oCS.AppendLine("      entity.Load()");
            oCS.AppendLine("      operation=\"update\"");
            oCS.AppendLine("   End If");
            oCS.AppendLine("   ' 读取提交数据");
            for(int i = 0; i < Count; i++)
            {
                if(this.Fields[i].Operated == "true")
                {
                    SQLField field = this.Fields[i];
                    // By the same VB rule, an empty text box is skipped and keeps the loaded
                    // value. The C# page instead reads every box that was posted, even an empty
                    // one.
                    oCS.AppendLine("   If(Request.Form(\"" + this.Fields[i].Name + "\") <> \"\") Then");
                    if(field.IsDigital)
                        oCS.AppendLine("      entity." + field.Name + " = CInt(Request.Form(\"" + this.Fields[i].Name + "\"))");
                    if(field.IsFloat)
                        oCS.AppendLine("      entity." + field.Name + " = CDbl(Request.Form(\"" + this.Fields[i].Name + "\"))");
                    if(field.IsString || field.IsText)
                        oCS.AppendLine("      entity." + field.Name + " = Request.Form(\"" + field.Name + "\")");
                    if(field.IsDateTime)
                        oCS.AppendLine("      entity." + field.Name + " = CDate(Request.Form(\"" + this.Fields[i].Name + "\"))");
                    oCS.AppendLine("   End If");
                }
            }

            oCS.AppendLine("   ' 执行修改或添加操作");
            // An empty TableOperation value passes this Is Nothing test and reaches the Else, so
            // it inserts, as in the C# page.
            oCS.AppendLine("   If Not Request.Form(\"TableOperation\") Is Nothing Then");
            oCS.AppendLine("      If Request.Form(\"TableOperation\") = \"update\" Then ");
            oCS.AppendLine("         entity.Update()");
            oCS.AppendLine("      Else");
            oCS.AppendLine("         entity.Insert()");
            oCS.AppendLine("      End If");
            oCS.AppendLine("   End If");
            oCS.AppendLine("End Sub");
            oCS.AppendLine("");
            oCS.AppendLine("</script>");
            oCS.AppendLine("<!DOCTYPE html PUBLIC \"-//W3C//DTD XHTML 1.0 Transitional//EN\" \"http://www.w3.org/TR/xhtml1/DTD/xhtml1-transitional.dtd\">");
            oCS.AppendLine("<html>");
            oCS.AppendLine("<head>");
            oCS.AppendLine("<title>" + this.Name + "数据维护</title>");
            oCS.AppendLine("<meta name=\"description\" content=\"Contoso\" />");
            oCS.AppendLine("<meta name=\"keywords\" content=\"Contoso\" />");
            oCS.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\" />");
            oCS.AppendLine("<meta http-equiv=\"content-language\" content=\"zh-cn\" />");
            oCS.AppendLine("</head>");
            oCS.AppendLine("<body topmargin=\"0\" style=\"background-color:#C7C39D;\">");
            oCS.AppendLine("<center>");
            oCS.AppendLine("");
            oCS.AppendLine("<div style=\"width:918px;padding:20px;padding-top:10px;text-align:left;font-size:12px;font-family:verdana,宋体;color:#000033;background-color:#FFFFFF;\">");
            oCS.AppendLine("<table width=\"918\" cellpadding=\"0\" cellspacing=\"0\" border=\"1\" bordercolor=\"#666666\" style=\"border-collapse:collapse;padding:4px;\">");
            oCS.AppendLine("<form id=\"form1\" name=\"form1\" action=\"" + this.Name + ".aspx?" + this.Primary + "=<% =entity." + this.Primary + " %>\" method=\"post\">");
            oCS.AppendLine("<tr><td></td><td><a href=\"" + this.Name + ".aspx\">新建</a><input type=\"hidden\" id=\"TableOperation\" name=\"TableOperation\" value=\"<% =operation %>\"></td></tr>");
            for(int i = 0; i < Count; i++)
            {
                if(this.Fields[i].Operated == "true")
                {
                    oCS.AppendLine("<tr>");
                    oCS.AppendLine("<td align=\"right\" valign=\"top\" >" + this.Fields[i].Title + "：</td>");
                    // Convert.ToString turns Nothing into an empty string, whereas the C# page
                    // calls ToString on the value directly.
                    oCS.AppendLine("<td><input type=\"text\" id=\"" + this.Fields[i].Name + "\" name=\"" + this.Fields[i].Name + "\" value=\"<% =Server.HtmlEncode(Convert.ToString(entity." + this.Fields[i].Name + ")) %>\"></td>");
                    oCS.AppendLine("</tr>");
                }
            }
            oCS.AppendLine("<tr><td></td><td><input type=\"submit\" value=\"保存\"></td></tr>");
            oCS.AppendLine("</form>");
            oCS.AppendLine("</table>");
            oCS.AppendLine("<br>");
            oCS.AppendLine("<% =entity.Top(20) %>");
            oCS.AppendLine("</div>");
            oCS.AppendLine("");
            oCS.AppendLine("</center>");
            oCS.AppendLine("</body>");
            oCS.AppendLine("</html>");
            return oCS.ToString();
        }
    }
}
