/*
 * Generates, as one string, the C# source of a data-access class for the table described by the
 * inherited Name, Count, Fields, Primary and Prefix. ToString walks Fields in several passes. The
 * first pass emits private members and gathers the Operated columns, the next emits matching
 * properties, and later passes build Insert, Update, Delete, Load and Top. At run time the emitted
 * methods choose between inline SQL and an EXEC of a procedure named Prefix plus a suffix, by the
 * OperationMethod field. They rely on a SQLHelper base that has ExecuteReader and ExecuteSql.
 */
using System;
using System.Web;
using System.Text;

namespace Elvitra.PrileRa {
	/// <summary>
	/// 数据表结构转C#类。
	/// </summary>
	public class SQLEntity : SQLTable {

		public SQLEntity() {}

		#region 格式转换
		/// <summary>
		/// 快速转换为C#成员变量
		/// </summary>
		public new string ToString() {
			// Declared with new rather than override, so it hides the inherited ToString. A call
			// through an SQLEntity reference gets the generated code, while a call through object
			// or SQLTable gets the base method.
			if (Name == "") return "没有定义数据库表！";
			if (Count == 0) return "数据库表没有字段！";

			StringBuilder sb = new StringBuilder();

			sb.AppendLine("");
			sb.AppendLine("using System;");
			sb.AppendLine("using System.Text;");
			sb.AppendLine("using System.Data;");
			sb.AppendLine("using System.Data.SqlClient;");
			sb.AppendLine("");
			sb.AppendLine("// 引用基础类，保存于 SQLHelper.cs");
			sb.AppendLine("// 将本程序保存于/App_Code/" + Name + ".cs即可在相关程序中使用");
			sb.AppendLine("");
			sb.AppendLine("namespace MySpace.Entity");
			sb.AppendLine("{");
			// The table name is pasted unchanged into class and identifier text, so it must be a
			// valid C# identifier for the output to compile.
			sb.AppendLine("   public class Class_" + Name + " : SQLHelper");
			sb.AppendLine("   {");
			sb.AppendLine("      // 完整的数据库名称");
			sb.AppendLine("      private string Database = \"[dbo].[" + Name + "]\";");
			sb.AppendLine("      // 数据操作方式 sql or sp，可设置");
			sb.AppendLine("      public string OperationMethod = \"sql\";");
			sb.AppendLine("");
			sb.AppendLine("      #region 数据单元的成员(表的字段)");
			sb.AppendLine("");

			string strColumns = "";
			string remark;
			SQLField field;
			// Starts at Count-1 and ends as the index of the last Operated field; every value list
			// below adds a comma after an entry only when its index is below iSEnd. For example,
			// with A and B Operated and C not, iSEnd becomes 1, so A gets a comma and B does not.
			int iSEnd = Count - 1;		// 标识Operated=true的最后一个字段序号
			for (int i = 0; i < Count; i++){
				field = Fields[i];

				remark = "";
				if (field.Name != field.Title){
					remark = " // " + field.Title;
				}

				// The type flags are tested independently, so a field gets one member per flag it
				// has set and none if no flag matches; IsString and IsText both map to string.
				if (field.IsDigital) {
					sb.AppendLine("      private int _" + field.Name + " = 0;\t\t\t" + remark);
				}
				if (field.IsFloat) {
					sb.AppendLine("      private double _" + field.Name + " = 0.0;\t\t\t" + remark);
				}
				if (field.IsString || field.IsText) {
					sb.AppendLine("      private string _" + field.Name + " = String.Empty;\t\t\t" + remark);
				}
				if (field.IsDateTime) {
					// DateTime.Now is evaluated each time the emitted class is constructed, so an
					// unset date member holds its construction time.
					sb.AppendLine("      private DateTime _" + field.Name + " = System.DateTime.Now;\t\t\t" + remark);
				}
	
				// The comparison is exact and case-sensitive, so only the string "true" marks a
				// column as written by Insert and Update.
				if (field.Operated == "true"){
					iSEnd = i;
					strColumns += field.Name + ",";
				}
			}
			// Drops the trailing comma. If no field is Operated, strColumns is empty and
			// Substring(0, -1) throws, so at least one Operated field is required.
			strColumns = strColumns.Substring(0, strColumns.Length - 1);

			sb.AppendLine("");
			sb.AppendLine("      #endregion");
			sb.AppendLine("");
			sb.AppendLine("      public Class_" + Name + "()");
			sb.AppendLine("      {");
			sb.AppendLine("      }");
			sb.AppendLine("");
		
			sb.AppendLine("      #region 定义结构各成员的属性(所有的字段变成了类的属性)");
			// Uses the same flag tests as the member pass, so each private _Name gets a public
			// Name accessor.
			for (int i = 0; i < Count; i++){
				field = Fields[i];

				if (field.IsDigital) {
					sb.AppendLine("      public int " + field.Name + " { set { _" + field.Name + " = (int)value; } get { return _" + field.Name + "; } }");
				}
				if (field.IsFloat) {
					sb.AppendLine("      public double " + field.Name + " { set { _" + field.Name + " = Double.Parse(value.ToString()); } get { return _" + field.Name + "; } }");
				}
				if (field.IsString || field.IsText) {
					sb.AppendLine("      public string " + field.Name + " { set { _" + field.Name + " = (string)value; } get { return _" + field.Name + "; } }");
				}
				if (field.IsDateTime) {
					sb.AppendLine("      public DateTime " + field.Name + " { set { _" + field.Name + " = (DateTime)value; } get { return _" + field.Name + "; } }");
				}
			}
			sb.AppendLine("      #endregion");

			sb.AppendLine("");
			sb.AppendLine("      #region 数据操作系列函数");
			sb.AppendLine("");
			sb.AppendLine("      /// <summary>");
			sb.AppendLine("      /// 新增记录Insert ");
			sb.AppendLine("      /// </summary>");
			sb.AppendLine("      /// <return>成功返回最新ID，失败返回0</return>");
			sb.AppendLine("      public int Insert()");
			sb.AppendLine("      {");
			sb.AppendLine("         StringBuilder sql = new StringBuilder();");
			sb.AppendLine("         if(OperationMethod==\"sql\")");
			sb.AppendLine("         {");
			sb.AppendLine("            sql.Append(\"INSERT INTO \" + Database + \" \");");
			// The column list comes from strColumns, so columns and the VALUES entries below match
			// one to one and in field order.
			sb.AppendLine("            sql.Append(\"(" + strColumns + ") \");");
			sb.AppendLine("            sql.Append(\"VALUES (\");");
			// Each conjoint is a C# expression ending inside an open string literal, which the
			// appended text closes. Numbers go in unquoted; other values are single-quoted with
			// embedded quotes doubled. An int Age that is not last emits
			// sql.Append(_Age.ToString() + ","); and a string Name emits sql.Append("'" +
			// _Name.ToString().Replace("'", "''") + "',"); so O'Neil becomes 'O''Neil'.
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				if (field.Operated == "true") {
					string conjoint;
					if (field.IsDigital || field.IsFloat)
						conjoint = "_" + field.Name + ".ToString() + \"";
					else
						conjoint = "\"'\" + _" + field.Name + ".ToString().Replace(\"'\", \"''\") + \"'";
					if (i < iSEnd)
						conjoint += ",";
					sb.AppendLine("            sql.Append(" + conjoint + "\");");
				}
			}
			// The identity query runs in the same batch right after the INSERT, so the first
			// column of the reader's first row is the new key that Insert returns.
			sb.AppendLine("            sql.Append(\");SELECT @@IDENTITY;\");");
			sb.AppendLine("         }");
			sb.AppendLine("         else");
			sb.AppendLine("         {");
			// The procedure gets the same values positionally without parentheses, so its
			// parameter order must follow the field order of the Operated columns.
			sb.AppendLine("            sql.Append(\"EXEC [dbo].[" + Prefix + "_Insert] \");");
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				if (field.Operated == "true") {
					string conjoint;
					if (field.IsDigital || field.IsFloat)
						conjoint = "_" + field.Name + ".ToString() + \"";
					else
						conjoint = "\"'\" + _" + field.Name + ".ToString().Replace(\"'\", \"''\") + \"'";
					if (i < iSEnd)
						conjoint += ",";
					sb.AppendLine("            sql.Append(" + conjoint + "\");");
				}
			}
			sb.AppendLine("         }");
			sb.AppendLine("         int rsl = 0;");
			// The reader is disposed on every path; if Read() fails 0 is returned as the failure value.
			sb.AppendLine("         using (SqlDataReader sr = SQLHelper.ExecuteReader(sql.ToString()))");
			sb.AppendLine("         if(sr.Read())");
			sb.AppendLine("         {");
			sb.AppendLine("            rsl = Int32.Parse(sr[0].ToString());");
			sb.AppendLine("            sr.Close();");
			sb.AppendLine("         }");
			sb.AppendLine("         return rsl;");
			sb.AppendLine("      }");
			sb.AppendLine("");
			sb.AppendLine("      /// <summary>");
			sb.AppendLine("      /// 修改记录Update ");
			sb.AppendLine("      /// </summary>");
			sb.AppendLine("      /// <return>成功返回1，失败返回0</return>");
			sb.AppendLine("      public int Update()");
			sb.AppendLine("      {");
			// The emitted comparison needs a numeric key member for the class to compile. A key of
			// 0 or less, the default for a new object, returns 0 without touching the database;
			// Delete and Load use the same guard.
			sb.AppendLine("         if(_" + Primary + "<=0) return 0;");
			sb.AppendLine("         StringBuilder sql = new StringBuilder();");
			sb.AppendLine("         if(OperationMethod==\"sql\")");
			sb.AppendLine("         {");
			sb.AppendLine("            sql.Append(\"UPDATE \" + Database + \" SET \");");
			// Each Operated field becomes a column=value pair ending in a space, such as
			// sql.Append("Age=" + _Age.ToString() + " ,"); the comma follows iSEnd, and the space
			// keeps the last pair apart from WHERE.
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				string conjoint;
				if (field.IsDigital || field.IsFloat)
					conjoint = "\"" + field.Name + "=\" + _" + field.Name + ".ToString() + \" ";
				else
					conjoint = "\"" + field.Name + "='\" + _" + field.Name + ".ToString().Replace(\"'\", \"''\") + \"' ";
				if (i < iSEnd)
					conjoint += ",";
				if (field.Operated == "true") {
					sb.AppendLine("            sql.Append(" + conjoint + "\");");
				}
			}
			sb.AppendLine("            sql.Append(\"WHERE " + Primary + "=\" + _" + Primary + ".ToString());");
			sb.AppendLine("         }");
			sb.AppendLine("         else");
			sb.AppendLine("         {");
			sb.AppendLine("            sql.Append(\"EXEC [dbo].[" + Prefix + "_Update] \");");
			// The key goes first when it is not among the Operated values, so the procedure knows
			// which row to update.
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				if (field.Name == Primary && field.Operated != "true") {
					sb.AppendLine("            sql.Append(_" + Primary + ".ToString() + \",\");");
				}
			}
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				string conjoint;
				if (field.IsDigital || field.IsFloat)
					conjoint = "_" + field.Name + ".ToString() + \"";
				else
					conjoint = "\"'\" + _" + field.Name + ".ToString().Replace(\"'\", \"''\") + \"'";
				if (i < iSEnd)
					conjoint += ",";
				if (field.Operated == "true") {
					sb.AppendLine("            sql.Append(" + conjoint + "\");");
				}
			}
			sb.AppendLine("         }");
			// Any exception from ExecuteSql becomes 0, so 1 means only that the statement ran
			// without error, not that a row changed.
			sb.AppendLine("         try {");
			sb.AppendLine("            SQLHelper.ExecuteSql(sql.ToString());");
			sb.AppendLine("            return 1;");
			sb.AppendLine("         }");
			sb.AppendLine("         catch (Exception e) { return 0; }");
			sb.AppendLine("      }");

			sb.AppendLine("");
			sb.AppendLine("      /// <summary>");
			sb.AppendLine("      /// 删除记录Delete(事先指定" + Primary + ") ");
			sb.AppendLine("      /// </summary>");
			sb.AppendLine("      /// <return>成功返回1，失败返回0</return>");
			sb.AppendLine("      public int Delete()");
			sb.AppendLine("      {");
			sb.AppendLine("         if(_" + Primary + "<=0) return 0;");
			sb.AppendLine("         string sql = \"\";");
			sb.AppendLine("         if(OperationMethod==\"sql\")");
			sb.AppendLine("         {");
			sb.AppendLine("            sql += \"DELETE FROM \" + Database + \" \";");
			sb.AppendLine("            sql += \"WHERE " + Primary + "=\" + _" + Primary + ".ToString();");
			sb.AppendLine("         }");
			sb.AppendLine("         else");
			sb.AppendLine("         {");
			// The delete procedure receives only the key value.
			sb.AppendLine("            sql = \"EXEC [dbo].[" + Prefix + "_Delete] \" + _" + Primary + ".ToString();");
			sb.AppendLine("         }");
			sb.AppendLine("         try {");
			sb.AppendLine("            SQLHelper.ExecuteSql(sql.ToString());");
			sb.AppendLine("            return 1;");
			sb.AppendLine("         }");
			sb.AppendLine("         catch (Exception e) { return 0; }");
			sb.AppendLine("      }");
			sb.AppendLine("");
			sb.AppendLine("      /// <summary>");
			sb.AppendLine("      /// 读取单个记录Load(事先指定" + Primary + ") ");
			sb.AppendLine("      /// </summary>");
			sb.AppendLine("      /// <return>成功与否</return>");
			sb.AppendLine("      public bool Load()");
			sb.AppendLine("      {");
			sb.AppendLine("         if(_" + Primary + "<=0) return false;");
			sb.AppendLine("         string sql = \"\";");
			sb.AppendLine("         if(OperationMethod==\"sql\")");
			sb.AppendLine("         {");
			sb.AppendLine("            sql += \"SELECT * FROM \" + Database + \" \";");
			sb.AppendLine("            sql += \"WHERE " + Primary + "=\" + _" + Primary + ".ToString();");
			sb.AppendLine("         }");
			sb.AppendLine("         else");
			sb.AppendLine("         {");
			// For key column ID and prefix P this emits sql = "EXEC [dbo].[P_List] ID," +
			// _ID.ToString() + ",'',''"; which passes the key column name, the key value and two
			// empty strings.
			sb.AppendLine("            sql = \"EXEC [dbo].[" + Prefix + "_List] " + Primary + ",\" + _" + Primary + ".ToString() + \",'','" + "'" + "\";");
			sb.AppendLine("         }");
			// The reader is disposed on every path, also when no row matches.
			sb.AppendLine("         using (SqlDataReader sr = SQLHelper.ExecuteReader(sql))");
			sb.AppendLine("         if(sr.Read())");
			sb.AppendLine("         {");
			// Columns are read by field name, so every field must appear in the result that the
			// query or procedure returns.
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				// A NULL number or date keeps the member's default, as Parse cannot read it.
				string notNull = "if(sr[\"" + field.Name + "\"] != DBNull.Value) ";
				if (field.IsDigital) {
					sb.AppendLine("            " + notNull + "_" + field.Name + " = Int32.Parse(sr[\"" + field.Name + "\"].ToString());");
				}
				if (field.IsFloat) {
					sb.AppendLine("            " + notNull + "_" + field.Name + " = Double.Parse(sr[\"" + field.Name + "\"].ToString());");
				}
				if (field.IsString || field.IsText) {
					// Text fields need no null check because DBNull.Value.ToString() gives an
					// empty string.
					sb.AppendLine("            _" + field.Name + " = sr[\"" + field.Name + "\"].ToString();");
				}
				if (field.IsDateTime) {
					sb.AppendLine("            " + notNull + "_" + field.Name + " = DateTime.Parse(sr[\"" + field.Name + "\"].ToString());");
				}
			}
			sb.AppendLine("            sr.Close();");
			sb.AppendLine("            return true;");
			sb.AppendLine("         }");
			sb.AppendLine("         return false;");
			sb.AppendLine("      }");
			sb.AppendLine("");
			sb.AppendLine("      /// <summary>");
			sb.AppendLine("      /// 最新信息显示");
			sb.AppendLine("      /// </summary>");
			sb.AppendLine("      /// <param name=\"Count\">数量</param>");
			sb.AppendLine("      /// <return>string</return>");
			// Returns an HTML table of the iCount rows with the highest key, newest first. It
			// always uses inline SQL, whatever OperationMethod holds, and it closes its reader
			// explicitly rather than through using.
			sb.AppendLine("      public string Top(int iCount)");
			sb.AppendLine("      {");
			sb.AppendLine("         StringBuilder sb = new StringBuilder();");
			sb.AppendLine("         string sql = \"SELECT TOP \" + iCount + \" * FROM \" + Database + \" ORDER BY  " + Primary + " DESC\";");
			sb.AppendLine("         SqlDataReader sr = SQLHelper.ExecuteReader(sql);");
			sb.AppendLine("         sb.AppendLine(\"<table width=918 cellspacing=0 cellpadding=0 border=1 bordercolor=\\\"#666666\\\" style=\\\"border-collapse:collapse;padding:4px;\\\">\");");
			sb.AppendLine("         sb.AppendLine(\"<tr>\");");
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				sb.AppendLine("         sb.AppendLine(\"<td>" + field.Name + "</td>\");");
			}
			sb.AppendLine("         sb.AppendLine(\"</tr>\");");
			sb.AppendLine("         while(sr.Read())");
			sb.AppendLine("         {");
			sb.AppendLine("            sb.AppendLine(\"<tr>\");");
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				// Cell values pass through HttpUtility.HtmlEncode, while header cells carry the
				// field names as written.
				sb.AppendLine("            sb.AppendLine(\"<td>\" + System.Web.HttpUtility.HtmlEncode(sr[\"" + field.Name + "\"].ToString()) + \"</td>\");");
			}
			sb.AppendLine("            sb.AppendLine(\"</tr>\");");
			sb.AppendLine("         }");
			sb.AppendLine("         sr.Close();");
			// The header row of field names is emitted again after the data, so the table shows
			// column names at the top and bottom.
			sb.AppendLine("         sb.AppendLine(\"<tr>\");");
			for (int i = 0; i < Count; i++) {
				field = Fields[i];
				sb.AppendLine("         sb.AppendLine(\"<td>" + field.Name + "</td>\");");
			}
			sb.AppendLine("         sb.AppendLine(\"</tr>\");");
			sb.AppendLine("         sb.AppendLine(\"</table>\");");
			sb.AppendLine("         return sb.ToString();");
			sb.AppendLine("      }");
			sb.AppendLine("      #endregion");
			sb.AppendLine("   }");
			sb.AppendLine("}");

			return sb.ToString();
		}

		#endregion

	}
}
