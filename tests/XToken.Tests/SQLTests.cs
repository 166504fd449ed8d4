/*
 * Checks the code that SQLEntity and SQLPage generate from a SQL Server CREATE TABLE script by
 * searching the generated text for expected fragments, not by comparing it whole. Each test makes
 * a new generator and calls Execute with a script before it reads ToString, or ToVB for the VB
 * page. The shared Games script has an identity column id and five other columns, so the tests can
 * check that the identity becomes the key and is left out of the written columns and the form
 * inputs.
 */
using Elvitra.PrileRa;
using Xunit;

namespace XToken.Tests
{
    public class SQLTests
    {
        // The sample of XHelper.Memo, as SQL Server writes it.
        internal const string Games = "CREATE TABLE [dbo].[tblGAMES_PLAY] (\n"
            + "   [id] [int] IDENTITY (1, 1) NOT NULL ,\n"
            + "   [idMode] [int] NULL ,\n"
            + "   [cGamename] [varchar] (16) COLLATE Chinese_PRC_CI_AS NULL ,\n"
            + "   [idPlaymode] [int] NULL ,\n"
            + "   [cPlayname] [varchar] (16) COLLATE Chinese_PRC_CI_AS NULL ,\n"
            + "   [cCommand] [varchar] (16) COLLATE Chinese_PRC_CI_AS NULL\n"
            + ") ON [PRIMARY]\n";

        [Fact]
        public void SQLEntityWritesAClassWhoseIdentityIsThePrimaryKey()
        {
            SQLEntity entity = new SQLEntity();
            entity.Execute(Games);
            string code = entity.ToString();
            Assert.Contains("public class Class_GAMES_PLAY : SQLHelper", code);
            // An int column becomes a private field that starts at 0, and a varchar column becomes
            // a string property that casts on set.
            Assert.Contains("private int _id = 0;", code);
            Assert.Contains("public string cGamename { set { _cGamename = (string)value; } get { return _cGamename; } }", code);
            // The identity column is the key and is not written.
            Assert.Contains("sql.Append(\"(idMode,cGamename,idPlaymode,cPlayname,cCommand) \");", code);
            // Carriage returns are removed so that the fragment matches whatever newline the
            // generator writes; the twelve spaces after the newline make the generated indentation
            // part of the check.
            Assert.Contains("sql.Append(\"VALUES (\");\n            sql.Append(_idMode.ToString() + \",\");", code.Replace("\r", ""));
            Assert.Contains("sql.Append(\"WHERE id=\" + _id.ToString());", code);
            // A text value is quoted and its single quotes are doubled, so it's becomes 'it''s' in
            // the SQL.
            Assert.Contains("sql.Append(\"'\" + _cCommand.ToString().Replace(\"'\", \"''\") + \"'\");", code);
        }

        [Fact]
        public void SQLEntityPassesTheKeyReportsFailuresAndReadsRowsSafely()
        {
            SQLEntity entity = new SQLEntity();
            entity.Execute(Games);
            string code = entity.ToString();
            // The update procedure is told the row: the key comes before the written columns.
            Assert.Contains("sql.Append(\"EXEC [dbo].[xsp_GAMES_PLAY_Update] \");\n            sql.Append(_id.ToString() + \",\");\n            sql.Append(_idMode.ToString() + \",\");",
                code.Replace("\r", ""));
            Assert.Contains("public int Update()", code);
            Assert.Contains("public int Delete()", code);
            // A failing call must return 0 rather than fall into an empty catch.
            Assert.Contains("catch (Exception e) { return 0; }", code);
            Assert.DoesNotContain("catch (Exception e) { }", code);
            // The reader is closed also when no row matches, and a NULL number is not parsed.
            Assert.Contains("using (SqlDataReader sr = SQLHelper.ExecuteReader(sql))", code);
            // The DBNull check keeps Int32.Parse from being given the empty text of a NULL column.
            Assert.Contains("if(sr[\"idMode\"] != DBNull.Value) _idMode = Int32.Parse(sr[\"idMode\"].ToString());", code);
            // Stored text is encoded before it goes into the HTML of Top.
            Assert.Contains("sb.AppendLine(\"<td>\" + System.Web.HttpUtility.HtmlEncode(sr[\"cCommand\"].ToString()) + \"</td>\");", code);
        }

        [Fact]
        public void SQLPageWritesCSharpAndVBPagesWithoutTheIdentityInput()
        {
            SQLPage page = new SQLPage();
            page.Execute(Games);
            string cs = page.ToString();
            // The key comes from the query string, while the other columns come from the posted
            // form.
            Assert.Contains("entity.id = Int32.Parse(Request.QueryString[\"id\"].ToString());", cs);
            Assert.Contains("entity.idMode = Int32.Parse(Request.Form[\"idMode\"].ToString());", cs);
            Assert.Contains("<input type=\"text\" id=\"cPlayname\" name=\"cPlayname\"", cs);
            Assert.DoesNotContain("name=\"id\"", cs);
            // The form is sent with a button, to the record's own address, and its hidden field is the one read.
            Assert.Contains("<form id=\"form1\" name=\"form1\" action=\"GAMES_PLAY.aspx?id=<% =entity.id %>\" method=\"post\">", cs);
            Assert.Contains("<input type=\"submit\"", cs);
            Assert.Contains("name=\"TableOperation\"", cs);
            Assert.Contains("if(Request.Form[\"TableOperation\"] != null) {", cs);
            // The VB text has its carriage returns removed because the fragments below end in a
            // bare newline.
            string vb = page.ToVB().Replace("\r", "");
            Assert.Contains("<%@ Page Language=\"VB\" AutoEventWireup=\"true\" %>", vb);
            Assert.Contains("Dim id As Integer", vb);
            Assert.Contains("entity.cGamename = Request.Form(\"cGamename\")", vb);
            Assert.Contains("   operation = \"\"\n", vb);
            Assert.Contains("entity.idMode = CInt(Request.Form(\"idMode\"))\n", vb);
            Assert.Contains("If Not Request.Form(\"TableOperation\") Is Nothing Then", vb);
            Assert.Contains("action=\"GAMES_PLAY.aspx?id=<% =entity.id %>\"", vb);
            Assert.DoesNotContain("name=\"id\"", vb);
        }

        [Fact]
        public void AnEmptyTableGivesAMessage()
        {
            // ToString before any Execute gives the no-table message, while a table that has no
            // columns gives a different one.
            Assert.Equal("没有定义数据库表！", new SQLEntity().ToString());
            SQLPage page = new SQLPage();
            page.Execute("CREATE TABLE [dbo].[tblEMPTY] (\n) ON [PRIMARY]");
            Assert.Equal("数据库表没有字段！", page.ToString());
        }

        [Fact]
        public void UnicodeStringAndRealColumnsGetMembersAndInputs()
        {
            // The nvarchar and nchar columns must map to string like varchar does, and real must
            // map to double.
            const string news = "CREATE TABLE [dbo].[tblNEWS] (\n"
                + "   [id] [int] IDENTITY (1, 1) NOT NULL ,\n"
                + "   [cTitle] [nvarchar] (40) NULL ,\n"
                + "   [cCode] [nchar] (4) NULL ,\n"
                + "   [fRate] [real] NULL\n"
                + ") ON [PRIMARY]\n";
            SQLEntity entity = new SQLEntity();
            entity.Execute(news);
            string code = entity.ToString();
            Assert.Contains("private string _cTitle = String.Empty;", code);
            Assert.Contains("private string _cCode = String.Empty;", code);
            Assert.Contains("private double _fRate = 0.0;", code);
            Assert.Contains("public double fRate { set { _fRate = Double.Parse(value.ToString()); } get { return _fRate; } }", code);
            SQLPage page = new SQLPage();
            page.Execute(news);
            string cs = page.ToString();
            Assert.Contains("<input type=\"text\" id=\"cTitle\" name=\"cTitle\"", cs);
            Assert.Contains("<input type=\"text\" id=\"cCode\" name=\"cCode\"", cs);
            Assert.Contains("entity.fRate = Double.Parse(Request.Form[\"fRate\"].ToString());", cs);
            Assert.Contains("entity.fRate = CDbl(Request.Form(\"fRate\"))", page.ToVB());
        }

        [Fact]
        public void AGuidIsTextAndALastColumnMayHaveNoNullClause()
        {
            SQLEntity entity = new SQLEntity();
            // iCount is the last column, and it has no NULL clause before the closing parenthesis.
            entity.Execute("CREATE TABLE [dbo].[tblKEYS] (\n   [id] [int] IDENTITY (1, 1) NOT NULL ,\n   [gKey] [uniqueidentifier] NULL ,\n   [iCount] [int]\n) ON [PRIMARY]\n");
            string code = entity.ToString();
            Assert.Contains("private string _gKey = String.Empty;", code);
            Assert.Contains("private int _iCount = 0;", code);
        }
    }
}
