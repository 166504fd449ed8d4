/*
 * Builds fixed help texts. Welcome returns the program's feature list, and Memo returns a
 * description of one conversion chosen by a source format psrc and an output format pout. Both
 * collect lines in a StringBuilder and return its text, with the line breaks that AppendLine adds.
 * In Memo a local skip flag records whether any description was written, so the generic fallback
 * text is added only when no recognised format pair matched. A common footer is appended in every
 * case.
 */
using System.Text;

namespace XToken
{
	public static class XHelper
	{
		/// <summary>
		/// The text is constant and uses no state. Its numbered groups cover the text, database,
		/// translation, code-reading and extraction features.
		/// </summary>
		public static string Welcome()
		{
			StringBuilder s = new StringBuilder();
			s.AppendLine("明远工作室出品的《万能程序代码转换软件》是程序员的好帮手。");
			s.AppendLine("《万能程序代码转换软件》的主要功能有：");
			s.AppendLine("");
			s.AppendLine("1 文本类信息的转换");
			s.AppendLine("1.1 能将文本转换为Javascript,C#,ASP,PHP,Perl,JSP,SWS程序代码；");
			s.AppendLine("1.2 能将文本转换为HTML页面描述；");
			s.AppendLine("1.3 能将规则的文本转换为HTML的Table格式描述；");
			s.AppendLine("1.4 预处理可自动删除行号及代码折行；");
			s.AppendLine("1.5 能提取WORD,EXCEL,POWERPOINT内文本；");
			s.AppendLine("1.6 能提取EXCEL并自动生成HTML表格；");
			s.AppendLine("1.7 能生成字符串的MD5加密与BASE64加密结果；");
			s.AppendLine("1.8 能翻译UBB为标准HTML；");
			s.AppendLine("1.9 能翻译中文为拼音；");
			s.AppendLine("1.A 能自动提取文本信息的中文关键字列表；");
			s.AppendLine("");
			s.AppendLine("2 数据库信息的自动生成");
			s.AppendLine("2.1 能将SQL描述的数据结构自动生成存储过程SP代码；");
			s.AppendLine("2.2 能将SQL描述的数据库表结构自动生成相关ASPX页面代码；");
			s.AppendLine("");
			s.AppendLine("3 程序代码的翻译[企业版本]");
			s.AppendLine("3.1 能将FORTRAN77/90/95程序逐行翻译为C#代码；");
			s.AppendLine("3.2 能将VB,ASP,PHP,Javascript,Perl,C/C++,PASCAL翻译为C#代码；");
            s.AppendLine("");
			s.AppendLine("4 阅读与理解程序的高级助手[企业版本]");
			s.AppendLine("4.1 能从源程序自动提取并生成类图，UML图，函数调用关系；");
			s.AppendLine("4.2 能自动生成变量、常量、类、属性、方法等的技术文档；");
			s.AppendLine("");
			s.AppendLine("5 信息提取");
			s.AppendLine("5.1 能从HTML中提取标题、文本和所有链接信息；");
			s.AppendLine("5.2 能进行HTML瘦身并排版美化；");
			s.AppendLine("5.3 能提取WORD,EXCEL,POWERPOINT内文本并生成HTML；");
            s.AppendLine("");
            s.AppendLine("明远工作室 2010");
			s.AppendLine("网址: HTTP://WWW.STUDIO.EXAMPLE");
			s.AppendLine("邮箱: SERVICE@STUDIO.EXAMPLE");

			return s.ToString();
		}

		/// <summary>
		/// The format checks are separate if statements, not an else chain, so one call can append
		/// several descriptions: psrc SQL with pout UML gets the SQL text and then the UML line.
		/// Format names are compared exactly, so 'text' does not match 'TEXT'.
		/// </summary>
		public static string Memo(string psrc, string pout)
		{
            StringBuilder s = new StringBuilder();
			bool skip = false;

			// For TEXT or HTML sources a header naming the pair is written first, then a
			// description of the specific pair if one matches.
			if (psrc=="TEXT" || psrc=="HTML") 
			{
				s.AppendLine("功能：" + psrc + " -> " + pout);
				if (psrc=="HTML" && pout=="TEXT")
				{
					s.AppendLine("简述：从HTML信息中提取标题，文本和所有链接信息。");
					skip = true;
				}
				if (psrc=="TEXT" && pout=="PINYIN")
				{
					s.AppendLine("简述：中文转为拼音。");
					skip = true;
				}
				if (psrc=="TEXT" && pout=="TEXT")
				{
					s.AppendLine("简述：中文文本瘦身、自动排版、自动提取关键词表。");
					skip = true;
				}
				if (psrc=="HTML" && pout=="HTML")
				{
					s.AppendLine("简述：HTML瘦身与排版。");
					skip = true;
				}
				// The TEXT to TABLE help shows four space-separated sample rows and the HTML they
				// correspond to, with one tr per line and one td per token.
				if (psrc=="TEXT" && pout=="TABLE")
				{
					s.AppendLine("简述：将规则的文本转换为HTML之TABLE描述。");
					s.AppendLine("实例：");
					s.AppendLine("T01 T02 T03 T04");
					s.AppendLine("A11 A12 A13 A14");
					s.AppendLine("A21 A22 A23 A24");
					s.AppendLine("A31 A32 A33 A34");
					s.AppendLine("结果：");
					s.AppendLine("<table width=\"100%\" cellpadding=0 cellspacing=0 style=\"border-collapse:collapse;padding:3px;\">");
					s.AppendLine("   <tr>");
					s.AppendLine("      <td>T01</td>");
					s.AppendLine("      <td>T02</td>");
					s.AppendLine("      <td>T03</td>");
					s.AppendLine("      <td>T04</td>");
					s.AppendLine("   </tr>");
					s.AppendLine("   <tr>");
					s.AppendLine("      <td>A11</td>");
					s.AppendLine("      <td>A12</td>");
					s.AppendLine("      <td>A13</td>");
					s.AppendLine("      <td>A14</td>");
					s.AppendLine("   </tr>");
					s.AppendLine("   <tr>");
					s.AppendLine("      <td>A21</td>");
					s.AppendLine("      <td>A22</td>");
					s.AppendLine("      <td>A23</td>");
					s.AppendLine("      <td>A24</td>");
					s.AppendLine("   </tr>");
					s.AppendLine("   <tr>");
					s.AppendLine("      <td>A31</td>");
					s.AppendLine("      <td>A32</td>");
					s.AppendLine("      <td>A33</td>");
					s.AppendLine("      <td>A34</td>");
					s.AppendLine("   </tr>");
                    s.AppendLine("</table>");
   					skip = true;
				}
				// The MD5 and BASE64 checks look only at pout, so they apply to both TEXT and HTML
				// sources.
				if (pout=="MD5")
				{
					s.AppendLine("简述：生成MD5加密串");
					skip = true;
				}
				// The BASE64 example asks for a key string longer than eight letters on the first
				// input line and the text to encode on the second.
				if (pout=="BASE64")
				{
					s.AppendLine("简述：生成BASE64加密串(公钥为0x21, 0x43, 0x65, 0x87, 0xA0, 0xAB, 0xCD, 0xEF)");
					s.AppendLine("实例：请在第一行输入私钥字符串（超过8个字母），第二行输入需要加密的字符串。比如：");
					s.AppendLine("6jkjf8sfskln" );
					s.AppendLine("本行是需要被加密为BASE64字符串的内容。");
					skip = true;
				}

				// No specific pair matched, so a generic description is written. Example: psrc
				// TEXT and pout C# describe turning text into C# statements that output it.
				if (skip==false)
				{
					s.AppendLine("简述：将" + psrc + "格式的程序转换为" + pout + "格式的程序语句，用于在程序中输出文本；");
					skip = true;
				}
				// skip is set whatever the inner branches did, so the final fallback never fires
				// for TEXT or HTML sources.
				skip = true;
			}
			// OFFICE sources have descriptions only for TEXT and HTML outputs. Any other OFFICE
			// pair falls through to the generic fallback unless pout is UML.
			if (psrc=="OFFICE" && pout=="TEXT")
			{
				s.AppendLine("简述：从OFFICE类文件(WORD,EXCEL,PPT)中提取文本信息。");
				skip = true;
			}
			if (psrc=="OFFICE" && pout=="HTML")
			{
				s.AppendLine("简述：从OFFICE类文件(WORD,EXCEL,PPT)中提取文本信息并自动转为HTML。");
				s.AppendLine("特色：如果是从EXCEL提取信息，可自动转为HTML的表格形式。");
				skip = true;
			}
			// The SQL help ignores pout and lists all four SQL targets. It then gives a sample
			// CREATE TABLE script in the bracketed, one-column-per-line form that SQLTable.Execute
			// parses, closed by a line that starts with ')'.
			if (psrc=="SQL")
			{
				s.AppendLine("综述：依据您拷贝过来的SQL描述的数据库表TABLE的定义信息");
				s.AppendLine("");
				s.AppendLine("功能：" + psrc + " -> C#");
				s.AppendLine("简述：自动生成相应的C#基类。");
				s.AppendLine("");
				s.AppendLine("功能：" + psrc + " -> StoredProcedure");
				s.AppendLine("简述：自动生成存储过程。");
				s.AppendLine("");
				s.AppendLine("功能：" + psrc + " -> ASPX");
				s.AppendLine("简述：自动生成C#编码的数据输入、修改、删除的页面及相应代码。");
				s.AppendLine("");
				s.AppendLine("功能：" + psrc + " -> VB.NET");
				s.AppendLine("简述：自动生成VB.NET编码的数据输入、修改、删除的页面及相应代码。");
				s.AppendLine("");
				s.AppendLine("实例：请参照下面的格式从SQL Server中生成或编写数据库表TABLE的描述。");
				s.AppendLine("");
				s.AppendLine("CREATE TABLE [dbo].[tblGAMES_PLAY] (");
            s.AppendLine("   [id] [int] IDENTITY (1, 1) NOT NULL ,");
            s.AppendLine("   [idMode] [int] NULL ,");
            s.AppendLine("   [cGamename] [varchar] (16) COLLATE Chinese_PRC_CI_AS NULL ,");
            s.AppendLine("   [idPlaymode] [int] NULL ,");
            s.AppendLine("   [cPlayname] [varchar] (16) COLLATE Chinese_PRC_CI_AS NULL ,");
            s.AppendLine("   [cCommand] [varchar] (16) COLLATE Chinese_PRC_CI_AS NULL");
            s.AppendLine(") ON [PRIMARY]");
				s.AppendLine("");
				s.AppendLine("如果您已经设计了数据库表，从SQL Server中自动生成该代码即可。");
				s.AppendLine("");
				// After the sample, the source of a small SQL helper class is appended as text for
				// the user to copy; it is not compiled here.
				s.AppendLine("/*******************************************************/");
				s.AppendLine("/* App_Code/SQLHelper.cs简化版本,全面的版本上网即可查到 */");
				s.AppendLine("/*******************************************************/");
				s.AppendLine("/// <summary>");
				s.AppendLine("/// MSSQL数据库操作基础类");
				s.AppendLine("/// </summary>");
				s.AppendLine("public abstract class SQLHelper");
				s.AppendLine("{");
				s.AppendLine("    /// <summary>");
				s.AppendLine("    /// 数据库链接字符串");
				s.AppendLine("    /// 需要在web.config中以 ConnectionString=\"...\"加以设置");
				s.AppendLine("    /// </summary>");
				s.AppendLine("    private static string connectionString = \"\";");
                s.AppendLine("    /// <summary>");
                s.AppendLine("    /// 构造函数");
                s.AppendLine("    /// 对DES加密的 connectionString 进行解密");
                s.AppendLine("    /// </summary>");
                s.AppendLine("    public SQLHelper()");
                s.AppendLine("    {");
                s.AppendLine("        connectionString = ConfigurationManager.AppSettings[\"ConnectionString\"];");
                s.AppendLine("    }");
				s.AppendLine("    /// <summary>");
				s.AppendLine("    /// 执行SQL语句，返回影响的记录数");
				s.AppendLine("    /// </summary>");
				s.AppendLine("    /// <param name=\"SQLString\">SQL语句</param>");
				s.AppendLine("    /// <returns>影响的记录数</returns>");
				s.AppendLine("    public static int ExecuteSql(string strSQL)");
				s.AppendLine("    {");
				// The emitted ExecuteSql disposes its connection and command through using blocks,
				// so the connection is closed once the affected row count is returned.
				s.AppendLine("        using (SqlConnection connection = new SqlConnection(connectionString))");
				s.AppendLine("        {");
				s.AppendLine("            using (SqlCommand cmd = new SqlCommand(strSQL, connection))");
				s.AppendLine("            {");
				s.AppendLine("                try");
				s.AppendLine("                {");
				s.AppendLine("                    connection.Open();");
				s.AppendLine("                    int rows = cmd.ExecuteNonQuery();");
				s.AppendLine("                    return rows;");
				s.AppendLine("                }");
				s.AppendLine("                catch (System.Data.SqlClient.SqlException e)");
				s.AppendLine("                {");
				s.AppendLine("                    connection.Close();");
				s.AppendLine("                    throw e;");
				s.AppendLine("                }");
				s.AppendLine("            }");
				s.AppendLine("        }");
				s.AppendLine("    }");
				s.AppendLine("    /// <summary>");
				s.AppendLine("    /// 执行查询语句，返回SqlDataReader");
				s.AppendLine("    /// 注意：调用该方法后，一定要对SqlDataReader进行Close");
				s.AppendLine("    /// </summary>");
				s.AppendLine("    /// <param name=\"strSQL\">查询语句</param>");
				s.AppendLine("    /// <returns>SqlDataReader数据集</returns>");
				s.AppendLine("    public static SqlDataReader ExecuteReader(string strSQL)");
				s.AppendLine("    {");
				s.AppendLine("        SqlConnection connection = new SqlConnection(connectionString);");
				s.AppendLine("        SqlCommand cmd = new SqlCommand(strSQL, connection);");
				s.AppendLine("        try");
				s.AppendLine("        {");
				s.AppendLine("            connection.Open();");
				// The emitted ExecuteReader passes CommandBehavior.CloseConnection, so closing the
				// returned reader also closes its connection, which is why the template's note
				// asks callers to close it.
				s.AppendLine("            SqlDataReader myReader = cmd.ExecuteReader(CommandBehavior.CloseConnection);");
				s.AppendLine("            return myReader;");
				s.AppendLine("        }");
				s.AppendLine("        catch (System.Data.SqlClient.SqlException e)");
				s.AppendLine("        {");
				s.AppendLine("            throw e;");
				s.AppendLine("        }");
				s.AppendLine("    }");
				s.AppendLine("}");
				skip = true;
			}
			// VB.NET and ASP sources are described as converting to C# whatever pout is; a UML
			// pout adds its own line after this one.
			if (psrc=="VB.NET" || psrc=="ASP")
			{
				s.AppendLine("功能：" + psrc + " -> C#.NET");
				s.AppendLine("简述：自动转换" + psrc + "编写的页面与程序为C#编写的页面与程序。" );
				skip = true;
			}
			if (pout=="UML")
			{
				s.AppendLine("功能：绘制" + psrc + "程序的UML流程图");
				skip = true;
			}

			// Reached with skip false only for sources other than TEXT, HTML, SQL, VB.NET and ASP,
			// or for OFFICE pairs other than TEXT and HTML, and only when pout is not UML.
			// Example: psrc FORTRAN and pout C# gives the header, a generic description and the
			// usage limits.
			if (skip==false)
			{
				s.AppendLine("功能：" + psrc + " -> " + pout);
				s.AppendLine("简述：自动转换" + psrc + "程序为" + pout + "程序。" );
				s.AppendLine("使用：仅限于拷贝或读入单个Function,Sub,Subroutine程序代码块进行转换。");
				s.AppendLine("限制：您使用的这个版本仅限于FORTRAN77的转换,后续版本将不断推陈出新，敬请关注。");
				skip = true;
			}

			// The footer about the enterprise edition and later versions is appended for every
			// pair.
			s.AppendLine("");
			s.AppendLine("--------------------------------------------------------------------------------");
			s.AppendLine("更多：企业版本软件可指定入口目录，一次性转换全部源代码。");
                        s.AppendLine("　　　企业版本软件可自动提取Header,Include类的基础信息用于分析。");
                        s.AppendLine("　　　企业版本软件可自动绘制UML类图、函数调用关系图、流程图。");
                        s.AppendLine("　　　企业版本软件对于程序理解更加准确。");
			s.AppendLine("");
			s.AppendLine("期许：软件的改进随着您的期望，请持续关注明远工作室网站获取最新改进版本");
                        s.AppendLine("　　　HTTP://WWW.STUDIO.EXAMPLE");
			return s.ToString();
		}	

    }
}
