/*
 * Parses the text of a SQL Server CREATE TABLE script into an SQLTable that holds one SQLField per
 * recognised column. Execute walks the script line by line. The CREATE line sets the table name
 * and Prefix, each column line becomes a field whose size, identity flag, validation kind and
 * default come from its tokens, and the first line starting with ')' ends the walk. Add then picks
 * the primary-key column and marks the columns the database fills itself as not operated. The Is*
 * properties on SQLField classify the lowercase Typename that Execute stores, and they decide
 * those defaults.
 */
using System;
using System.Web;

using Microsoft.Office.Interop.Word;
using Microsoft.Win32;

namespace Elvitra.PrileRa
{
    /// <remarks>
    /// SQL Server中的数据类型
    /// 整数型数据 bigint（INT88）\int（INT4）\smallint（INT2）\tinyint（INT1）\bit—— 不能为空|默认值
    /// 浮点型数据 float（倍精度）\real/decimal（numeric）\money——
    /// 二进制数据 binary（binary(50)）、varbinary(N) 可变长度二进制数据，二进制数据经常用于替换定长2的n次方数据，长度可达N，主要用于存储一些二进型信息，如字符串的MD5值、特定的标志等；
    /// \image ——  图像信息数据类型。
    /// 字符型数据 char、varchar（N）、 ntext Unicode 的全部字符数据，为Unicode的NVARCHAR数据类型
    /// nvarchar N Unicode的变长字符串，长度可达N个字母字符，可分为－N前缀和不加－N前缀的不同情况。
    /// 日期时间型数据 smalldatetime 精确到年月日，小时和分钟的日期时间数据， 四个字浆  1980—2079年
    /// datetime 精确到1/300秒，小时和分钟的日期时间数据， 四个字浆   1753-9999年         float  
    /// 
    /// </remarks>
    public class SQLField
    {
        /// <summary>
        /// 字段名称
        /// </summary>
        public string Name;
        /// <summary>
        /// 中文显示
        /// </summary>
        public string Title;
        /// <summary>
        /// 变量类型
        /// </summary>
        public string Typename;
        /// <summary>
        /// 变量大小
        /// </summary>
        public string Bytes;
        /// <summary>
        /// 是否自动增加值
        /// </summary>
        public string IsIdentity;
        /// <summary>
        /// 是否说读写
        /// </summary>
        public string Operated;
        public string Validate;
        public string DefaultValue;

        /// <summary>
        /// The defaults describe a writable, non-identity varchar column. Execute overwrites Name,
        /// Title, Typename and Bytes, and only some types replace Validate and DefaultValue.
        /// </summary>
        public SQLField()
        {
            Name = "";
            Title = "";
            Typename = "varchar";
            Bytes = "0";
            IsIdentity = "false";
            Operated = "true";
            Validate = "integer";
            DefaultValue = "";
        }
        
        /// <summary>
        /// The comparisons are exact and case-sensitive, so Typename must already be lowercase, as
        /// Execute stores it. An empty or unknown type name gives false here and in the other Is*
        /// properties.
        /// </summary>
        public bool IsDigital
        {
            get
            {
                if (Typename=="smallint") return true;
                else if (Typename=="int") return true;
                else if (Typename=="tinyint") return true;
                else if (Typename=="bit") return true;
                else if (Typename=="bigint") return true;
                
                return false;
            }
        }

        public bool IsFloat
        {
            get 
            {
                if (Typename=="float") return true;
                else if (Typename=="money") return true;
                else if (Typename=="numeric") return true;
                else if (Typename=="decimal") return true;
                else if (Typename=="real") return true;
                return false;
            }
        }

        public bool IsString
        {
            get
            {
                if (Typename=="char") return true;
                else if (Typename=="varchar") return true;
                else if (Typename=="nchar") return true;
                else if (Typename=="nvarchar") return true;
				else if (Typename=="uniqueidentifier") return true;
                return false;
            }
        }

        public bool IsBinary
        {
            get
            {
                if (Typename=="binary") return true;
                else if (Typename=="varbinay") return true;
                else if (Typename=="image") return true;
                else if (Typename=="variant") return true;
                return false;
            }
        }

        public bool IsText
        {
            get
            {
                if (Typename=="text") return true;
				else if (Typename=="ntext") return true;
                return false;
            }
        }

        /// <summary>
        /// A true result makes Execute set DefaultValue to getdate(), which in turn makes Add mark
        /// the column as not operated.
        /// </summary>
        public bool IsDateTime 
        {
            get
            {
                if (Typename=="date") return true;
                else if (Typename=="time") return true;
                else if (Typename=="datetime") return true;
                else if (Typename=="smalldatetime") return true;
                else if (Typename=="timestamp") return true;
                else if (Typename=="datetimestamp") return true;
                return false;
            }
        }
    }

    /// <summary>
    /// Fields is a fixed 200-slot array filled from index 0. Count is both the number of stored
    /// fields and the index of the next free slot, so callers read only Fields[0] to
    /// Fields[Count-1].
    /// </summary>
    public class SQLTable
    {
        public string Name;
        /// <summary>
        /// Name of the key column chosen by Add; it stays empty until an identity column or an int
        /// or bigint column is added.
        /// </summary>
        public string Primary;
        public string Prefix;
        public SQLField[] Fields;
        public int Count;

        public SQLTable()
        {
            Count = 0;
            Fields = new SQLField[200];
            Name = "";
            Primary = "";
            Prefix = "xsp_";
        }

        //---------[ UTILITY   ]-------------------------------------------------------

        public void Add(SQLField field)
        {
            // An identity column always becomes Primary and replaces any earlier pick. Otherwise
            // the first int or bigint column is used, and only while Primary is still empty.
            // Example: adding idMode int and then id int IDENTITY gives Primary idMode, then id.
            if (field.IsIdentity=="true")
	    		{
                Primary = field.Name;
	    		} else 
	    		{
				if (Primary=="" && (field.Typename=="int" || field.Typename=="bigint"))
	  	  		{
                    Primary = field.Name;
		    		}
	    		}
			// Identity columns and columns that default to getdate() get their values from the
			// database, so Operated is set to false for them.
			if (field.IsIdentity=="true") field.Operated="false";
			if (field.DefaultValue=="getdate()") field.Operated="false";

            Fields[Count] = field;
            Count++;
        }

		/// <summary>
		/// Strips bracket, punctuation, tab, newline and '--' characters from a token. '[dbo].[' is
		/// removed before the lone '[' and ']', because once those are gone the longer pattern
		/// could no longer match and 'dbo.' would remain. Example: '(16)' becomes '16'.
		/// </summary>
		private string Normalize(string szInput)
		{
			string szTitle = szInput;
			szTitle = szTitle.Replace( "[dbo].[", "" );
			szTitle = szTitle.Replace( "]", "" );
			szTitle = szTitle.Replace( "\n", "" );
			szTitle = szTitle.Replace( "\t", "" );
			szTitle = szTitle.Replace( "[", "" );
			szTitle = szTitle.Replace( "--", "" );
			szTitle = szTitle.Replace( "{", "" );
			szTitle = szTitle.Replace( "}", "" );
			szTitle = szTitle.Replace( "(", "" );
			szTitle = szTitle.Replace( ")", "" );
			szTitle = szTitle.Replace( ",", "" );
            return szTitle;
		}

		/// <summary>
		/// Looks up a lowercase type name in the name,size table and returns its size. A result of
		/// -1 means the type is not recognised, and Execute then drops the column. A size of 0
		/// marks types whose length comes from the declaration, such as varchar (16). Example:
		/// 'datetime' gives 8 and 'nvarchar' gives 0.
		/// </summary>
		private int ValidDataType( string fname )
		{
            string[] dt = { "varchar,0",
                            "smallint,4",
                            "int,4",
                            "tinyint,2",
                            "bit,1",
                            "float,8",
                            "money,8",
                            "decimal,8",
                            "numeric,8",
                            "real,8",
                            "date,8",
                            "time,8",
                            "datetime,8",
                            "smalldatetime,4",
                            "binary,0",
                            "variant,0",
                            "varbinay,0",
                            "uniqueidentifier,4",
                            "image,0",
                            "text,4",
                            "char,0",   
			                "varchar,0",
                            "nchar,0",
                            "nvarchar,0",
                            "bigint,8",		
                            /* 关键字判断 */
                            "datetimestamp,8",
                            "timestamp,8",
                            "ntext,0"};
			
            foreach(String i in dt)
            {
                string[] t = i.Split(',');
                if (fname == t[0])
                    return int.Parse(t[1]);
            };
            return -1;
		}

		/// <summary>
		/// Returns the text of the first token that contains '--'. A bare '--' gives the token
		/// after it; any other token is returned through Normalize, so '--Name' gives 'Name'.
		/// Returns '?' when no token contains '--'.
		/// </summary>
		private string FieldTitle( string[] elems )
		{
			for ( int k=0; k<elems.Length; k++ )
			{
				if ( elems[k].IndexOf( "--" ) >= 0 ) 
				{
					if (elems[k].Length == 2) return elems[k+1] + "";
					return Normalize( elems[k] );
				}
			}
			return "?";
		}

		//---------[ MAIN ]-------------------------------------------------------
		public void Execute( string sql )
		{
			// Count is reset so that a second call fills Fields again from slot 0. Brackets and
			// 'dbo.' are removed from the whole script first, so later token positions don't
			// depend on how SQL Server quoted the names.
			Count=0;
			sql = sql.Replace("[","");
			sql = sql.Replace("]","");
			sql = sql.Replace("dbo.","");
            string[] lines = sql.Split('\n');
            string sin;
            string[] elems;
            SQLField field;

            foreach(String l in lines)
            {
                // sin, with its tabs removed, is used only for the empty check and the CREATE and
                // ')' tests. The tokens are split from the trimmed original line.
                sin = l.Trim();
                sin = sin.Replace("\t","");
				if (sin.Length<1) continue;
                
				// 分割字符串
                elems = l.Trim().Split(' ');

                // 判断表
                if ( sin.StartsWith("CREATE ") )
                {
					// For 'CREATE TABLE tblGAMES_PLAY (' the third token is the table name.
					// Replace removes every 'tbl' in it, which gives Name GAMES_PLAY and Prefix
					// xsp_GAMES_PLAY.
					Name = elems[2];

                    if ( Name.StartsWith("tbl") ) Name = Name.Replace("tbl","");
                    Prefix = "xsp_" + Name;
                    continue;
                }

                // 判断表的尾部(建表开始)
                if (sin.StartsWith(")"))
                {
					// The ')' that closes the column list ends parsing, so anything after it,
					// including a second CREATE statement, is ignored.
					return;
                }

				if (elems.Length < 2) continue;

                // 处理字段
                field = new SQLField();
				field.Name = elems[0];
                field.Typename = elems[1].ToLower();
				field.Title = field.Name;
				// Lines whose second token is not a known type, such as constraint clauses, are
				// skipped without adding a field.
				if (ValidDataType( field.Typename ) < 0 ) continue;

				// Only types with a nonzero size from the table are checked for IDENTITY as their
				// third token. Example: 'id int IDENTITY (1, 1) NOT NULL ,' gives Bytes 4 and
				// IsIdentity true.
				field.Bytes = ValidDataType( field.Typename ).ToString();
				if (field.Bytes != "0")
				{
					field.IsIdentity = "false";
					if (elems.Length > 2 && Normalize(elems[2]).ToUpper()=="IDENTITY")
					{
                        field.IsIdentity = "true";
					}
				} else if (elems.Length > 2)
				{
                    // Sized types take the third token: "cGamename varchar (16) ..." gives Bytes
                    // "16"; a line without it keeps Bytes "0".
                    field.Bytes = Normalize(elems[2]);
				}
                
				// Integer columns default to 0, and identity columns to 1. A type in none of the
				// classes below, such as text or image, keeps the constructor's Validate of
				// integer. Float columns get no default value.
				if ( field.IsDigital )
				{
					field.Validate = "integer";
					field.DefaultValue = "0";
					if (field.IsIdentity=="true") field.DefaultValue = "1";
				}
			    if ( field.IsFloat ) field.Validate = "float";
				if ( field.IsString ) field.Validate = "string";
				if ( field.IsDateTime ) field.DefaultValue = "getdate()";
                Add( field );
            }

        }
    }
}
