/*
 * Translates one fixed-form Fortran 77 SUBROUTINE or FUNCTION into C# source text by running a
 * series of passes over one shared line buffer, CodeBuffer. Execute uppercases the input, joins
 * continuation lines, turns comment lines into // comments and records where each statement label
 * sits. It then scans the declarations and the other statements to build the variable table.
 * Transfer rewrites each statement by its leading keyword, and the DO and computed GOTO handlers
 * also edit the lines their labels point at, so both tables must be complete before translation
 * starts. Later passes insert local declarations, split multi-line results, add semicolons and
 * array brackets, and turn some GOTOs into continue; ToString then indents the lines and appends
 * the errors and notes collected in Err.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;


namespace Elvitra.Transfer.Fortran
{
    /// <summary>
    /// Fortran77 语言代码到 C# 的翻译类
    /// </summary>
    public class Fortran77_C
    {
        #region 构造
        /// <summary>
        /// Builds the keyword and intrinsic-function tables once, together with empty variable and
        /// label tables. Execute resets only the line count, so variables, labels and Err messages
        /// from an earlier call on the same instance are still there. CodeBuffer has 10000 slots,
        /// and every buffer line, including the extra lines that LINES_SPLIT creates, must fit in
        /// them.
        /// </summary>
        public Fortran77_C()
        {
            Err = new StringBuilder();
            InitKeys();
            InitFunctions();
            InitVars();
            hashOfloops = new Hashtable();
            hashOflabels = new Hashtable();
            CodeBuffer = new CodeInfo[10000];
        }

        #endregion

        #region 初始化内部参数
        /// <summary>
        /// 源代码中关键词
        /// </summary>
        private Hashtable hashOfkeys;
        /// <summary>
        /// 源代码中使用的相关函数
        /// </summary>
        private Hashtable hashOffunctions;
        /// <summary>
        /// 源代码中的变量
        /// </summary>
        private Hashtable hashOfvars;
        /// <summary>
        /// 循环结构
        /// </summary>
        private Hashtable hashOfloops;
        /// <summary>
        /// 标号行
        /// </summary>
        private Hashtable hashOflabels;
        /// <summary>
        /// Fortran 77版的关键词 建议没有必要修改
        /// </summary>
        private void InitKeys()
        {
            // The keywords are held as one comma-separated list and then split. The trailing comma
            // yields an empty entry, which the check below drops. Each entry must be unique,
            // because Hashtable.Add throws on a repeated key, and lookups are case-sensitive,
            // which works because Execute uppercases all input.
            StringBuilder keys = new StringBuilder();
            keys.Append("ASSIGN,");
            keys.Append("BACKSPACE,");
            keys.Append("COMMON,");
            keys.Append("BLANK,");
            keys.Append("BLOCK_DATA,");
            keys.Append("BN,");
            keys.Append("CALL,");
            keys.Append("CHARACTER,");
            keys.Append("CLOSE,");
            keys.Append("COMPLEX,");
            keys.Append("CONTINUE,");
            keys.Append("DATA,");
            keys.Append("DIMENSION,");
            keys.Append("DIRECT,");
            keys.Append("DO,");
            keys.Append("DOUBLE_PRECISION,");
            keys.Append("ELSE,");
            keys.Append("ELSEIF,");
            keys.Append("END,");
            keys.Append("ENDFILE,");
            keys.Append("ENTRY,");
            keys.Append("EQUIVALENCE,");
            keys.Append("ERR,");
            keys.Append("EXTERNAL,");
            keys.Append("FORMAT,");
            keys.Append("FUNCTION,");
            keys.Append("GOTO,");
            keys.Append("IF,");
            keys.Append("IMPLICIT,");
            keys.Append("INQUIRE,");
            keys.Append("INTEGER,");
            keys.Append("LOGICAL,");
            keys.Append("OPEN,");
            keys.Append("PARAMETER,");
            keys.Append("PRINT,");
            keys.Append("PROGRAM,");
            keys.Append("READ,");
            keys.Append("REAL,");
            keys.Append("RETURN,");
            keys.Append("REWIND,");
            keys.Append("SAVE,");
            keys.Append("STOP,");
            keys.Append("SUBROUTINE,");
            keys.Append("THEN,");
            keys.Append("WHILE,");
            keys.Append("UNTIL,");
            keys.Append("WRITE,");
            String hash = keys.ToString();
            hashOfkeys = new Hashtable();
            foreach (string str in hash.Split(','))
            {
                if (str != "") hashOfkeys.Add(str, str);
            }
        }
        /// <summary>
        /// Case-sensitive membership test; a missing key reads back as null. In WordsCheck and in
        /// the identifier scan in Execute this test runs before IsFunction, so REAL, which is in
        /// both tables, is treated as a keyword there and is never renamed.
        /// </summary>
        private bool IsKey(string v)
        {
            if (hashOfkeys[v] != null) return true;
            return false;
        }
        /// <summary>
        /// 源代码中常用的函数 建议没有必要修改
        /// </summary>
        private void InitFunctions()
        {
            // Each entry has the form "FORTRAN_NAME,CsharpName;" and becomes a FunctionInfo keyed
            // by the Fortran name; WordsCheck swaps a name that stands right before "(" for its
            // ReplaceName. Names must be unique for Hashtable.Add and must not contain ',' or ';',
            // since those characters separate the fields and the entries.
            StringBuilder Functions = new StringBuilder();
            Functions.Append("ABS,Math.Abs;"); // 绝对值  
            Functions.Append("IABS,Math.Abs;"); // 绝对值 
            Functions.Append("DABS,Math.Abs;"); // 绝对值 
            Functions.Append("CABS,Math.Abs;"); // 绝对值 

            Functions.Append("AINT,Int32.Parse;"); // 整型截断为实型
            Functions.Append("DINT,Int32.Parse;"); // 整型截断为双精度实型
            Functions.Append("ANINT,Int32.Parse;"); // 实型四舍五入为实型
            Functions.Append("DNINT,Int32.Parse;"); // 双精度实型四舍五入为双精度实型
            Functions.Append("NINT,Int32.Parse;"); // 实型四舍五入为整型
            Functions.Append("IDNINT,Int32.Parse;"); // 双精度实型四舍五入为整型

            Functions.Append("MOD,XMath.Mod;"); // 求余函数  
            Functions.Append("AMOD,XMath.Mod;"); // AMOD(a1,a2) = MOD(a1,a2) 
            Functions.Append("DMOD,XMath.Mod;"); // DMOD(d1,d2) = MOD(d1,d2)

            Functions.Append("SIGN,XMath.Sign;"); // 根据第二个参数的正负，定义第一个参数的正负
            Functions.Append("ISIGN,XMath.Sign;"); // ISIGN(i1,i2) = SIGN(i1,i2)
            Functions.Append("DSIGN,XMath.Sign;"); // DSIGN(d1,d2) = SIGN(d1,d2)

            Functions.Append("DIM,XMath.Dim;"); // 参数1和参数2的差,当参数1>参数2,否则为0 
            Functions.Append("IDIM,XMath.Dim;"); // IDIM(i1,i2) = DIM(i1,i2)
            Functions.Append("DDIM,XMath.Dim;"); // DDIM(d1,d2) = DIM(d1,d2) 

            Functions.Append("DPROD,XMath.Prod;"); // 等于参数1乘以参数2

            Functions.Append("MAX,Math.Max;"); // 比较参数大小,返回较大的数 
            Functions.Append("MAX0,Math.Max;"); // MAX0(i1,i2) = MAX(i1,i2) 
            Functions.Append("AMAX1,Math.Max;"); // AMAX1(r1, r2) = MAX(r1, r2) 
            Functions.Append("DMAX1,Math.Max;"); // DMAX1(d1, d2) = MAX(d1, d2)
            Functions.Append("AMAX0,Math.Max;"); // AMAX0(i1, i2) = REAL(MAX(i1, i2))
            Functions.Append("MAX1,Math.Min;"); // MAX1(r1, r2) = INT(MAX(r1, r2))

            Functions.Append("MIN,Math.Min;"); // 比较参数大小,返回较小的数
            Functions.Append("MIN0,Math.Min;"); // MIN0(i1,i2) = MIN(i1,i2)
            Functions.Append("AMIN1,Math.Min;"); // AMIN1(r1, r2) = MIN(r1, r2)
            Functions.Append("DMIN1,Math.Min;"); // DMIN1(d1, d2) = MIN(d1, d2)
            Functions.Append("AMIN0,Math.Min;"); // AMIN0(i1, i2) = REAL(MIN(i1, i2))
            Functions.Append("MIN1,Math.Min;"); // MIN1(r1, r2) = INT(MIN(r1, r2))

            Functions.Append("INT,Int32.Parse;"); // 整型转换函数
            Functions.Append("IFIX,Int32.Parse;"); // IFIX(x) = INT(x)
            Functions.Append("IDINT,Int32.Parse;"); // IDINT(x) = INT(x)

            Functions.Append("REAL,Complex.Real;"); // 实型数转换函数 
            Functions.Append("FLOAT,Double.Parse;"); // FLOAT(x) = REAL(x) = FLOATI(x)
            Functions.Append("SNGL,Double.Parse;"); // SNGL(x) = REAL(x)
            Functions.Append("DBLE,Double.Parse;"); // DBLE(x) = DFLOAT(x) = DFLOATK(x)
            Functions.Append("DFLOAT,Double.Parse;"); // 同DBLE
            Functions.Append("DFLOATK,Double.Parse;"); // 同DBLE

            Functions.Append("CMPLX,Complex;"); // 复数函数
            Functions.Append("DCMPLX,Complex;"); // 同CMPLX
            Functions.Append("QCMPLX,Complex;"); // 同CMPLX

            Functions.Append("SIN,Math.Sin;"); // 正弦函数
            Functions.Append("DSIN,Math.Sin;"); // 同SIN
            Functions.Append("CSIN,Math.Sin;"); // 同SIN

            Functions.Append("COS,Math.Cos;"); // 余弦函数
            Functions.Append("DCOS,Math.Cos;"); // 同COS
            Functions.Append("CCOS,Math.Cos;"); // 同COS

            Functions.Append("TAN,Math.Tan;"); // 正切函数
            Functions.Append("DTAN,Math.Tan;"); // 同TAN

            Functions.Append("ASIN,Math.Asin;"); // 反正弦函数
            Functions.Append("DASIN,Math.Asin;"); // 同ASIN

            Functions.Append("ACOS,Math.Acos;"); // 反余弦函数
            Functions.Append("DACOS,Math.Acos;"); // 同ACOS

            Functions.Append("ATAN,Math.Atan;"); // 反正切函数
            Functions.Append("DATAN,Math.Atan;"); // 同ATAN

            Functions.Append("ATAN2,Math.Atan2;"); // ATAN2(X,Y) = Atan(X/Y)
            Functions.Append("DATAN2,Math.Atan2;"); // 同ATAN2

            Functions.Append("SINH,Math.Sinh;"); // 双曲正弦函数
            Functions.Append("DSINH,Math.Sinh;"); // 同SINH
      
            Functions.Append("COSH,Math.Cosh;"); // 双曲余弦函数
            Functions.Append("DCOSH,Math.Cosh;"); // 同COSH

            Functions.Append("TANH,Math.Tanh;"); // 双曲正切函数
            Functions.Append("DTANH,Math.Tanh;"); // 同TANH

            Functions.Append("IMAG,Complex.Image;"); // 返回复数的虚部
            Functions.Append("AIMAG,Complex.Image;"); // 同IMAG

            Functions.Append("CONJG,Complex.Conjg;"); // 复数共轭 

            Functions.Append("SQRT,Math.Sqrt;"); // 根函数
            Functions.Append("DSQRT,Math.Sqrt;"); // 同SQRT
            Functions.Append("CSQRT,Math.Sqrt;"); // 同SQRT

            Functions.Append("CBRT,XMath.Cbrt;"); // 立方根

            Functions.Append("EXP,Math.Exp;"); // 指数函数 e ^ x
            Functions.Append("DEXP,Math.Exp;"); // 同EXP
            Functions.Append("CEXP,Math.Exp;"); // 同EXP

            Functions.Append("LOG,Math.Log;"); // 自然对数
            Functions.Append("DLOG,Math.Log;"); // 同LOG
            Functions.Append("ALOG,Math.Log;"); // 同LOG
            Functions.Append("CLOG,Math.Log;"); // 同LOG

            Functions.Append("LOG10,Math.Log10;"); // 以10为底的对数
            Functions.Append("ALOG10,Math.Log10;"); // 同LOG10
            Functions.Append("DLOG10,Math.Log10;"); // 同LOG10

            // Splitting on ';' leaves an empty entry after the final ';', which is skipped; every
            // other entry needs a comma so that str2[1] exists.
            string hash = Functions.ToString();
            hashOffunctions = new Hashtable();
            foreach (string str in hash.Split(';'))
            {
                if (str != "")
                {
                    string[] str2 = str.Split(',');
                    FunctionInfo fi = new FunctionInfo();
                    fi.Name = str2[0];
                    fi.ReplaceName = str2[1];
                    hashOffunctions.Add(fi.Name, fi);
                }
            }
        }
        /// <summary>
        /// Case-sensitive. The mixed-case parts of a C# name that WordsCheck inserts, such as Abs
        /// in Math.Abs, therefore never match again.
        /// </summary>
        private bool IsFunction(string v)
        {
            if (hashOffunctions[v] != null) return true;
            return false;
        }
        /// <summary>
        /// True for any name that the identifier scan or a type statement put into hashOfvars,
        /// whether it has a type or not.
        /// </summary>
        private bool IsVar(string v)
        {
            if (hashOfvars[v] != null) return true;
            return false;
        }
        private void InitVars()
        {
            hashOfvars = new Hashtable();
        }
        /// <summary>
        /// Takes one declarator that VarDimension has already flattened to "NAME" or "NAME dims",
        /// such as "A 10,1:5", and creates or updates the VarsInfo for NAME. An empty defaultType,
        /// as DIMENSION passes, keeps any type set by a type statement, so INTEGER A and DIMENSION
        /// A(10) give an int array in either order.
        /// </summary>
        private void VarAttributes(string defaultType,string dim)
        {
            string name = dim.Split(' ')[0];
            VarsInfo vi = (VarsInfo)hashOfvars[name];
            bool oldvar = true;
            if (vi == null)
            {
                oldvar = false;
                vi = new VarsInfo();
                vi.Name = name;
            }
            if (defaultType != "") vi.Type = defaultType;
            // Each dimension is written as "upper" or "lower:upper", and a bare upper bound gets
            // the lower bound "0". For "A 10,1:5" the rows become (0,10) and (1,5), and
            // ArrayLength is 2.
            if (dim.Split(' ').Length > 1)
            {
                string[] ds = dim.Split(' ')[1].Split(',');
                if (ds.Length > 0)
                {
                    vi.Array = "yes";
                    vi.ArrayLength = ds.Length;
                }
                // idx counts only the rows that are filled; any row past it keeps the "0","0"
                // defaults from the VarsInfo constructor.
                int idx = 0;
                foreach (string d in ds)
                {
                    if (d.Trim() != "")
                    {
                        string[] ss = d.Split(':');
                        if (ss.Length > 1)
                        {
                            vi.ArrayNumbers[idx, 0] = ss[0];
                            vi.ArrayNumbers[idx, 1] = ss[1];
                            idx++;
                        }
                        else
                        {
                            vi.ArrayNumbers[idx, 0] = "0";
                            vi.ArrayNumbers[idx, 1] = ss[0];
                            idx++;
                        }
                    }
                }
            }
            // A new entry is added only once it is fully filled; an existing entry was already
            // updated in place through the reference.
            if (!oldvar)
            {
                hashOfvars.Add(vi.Name, vi);
            }
        }
        /// <summary>
        /// Returns the C# declaration for one declarator. It returns "" for an unknown name or a
        /// routine parameter, because the signature declares parameters. Only the upper bound of
        /// each dimension is used, plus one, so indexes 0 to upper are valid: for an int A with
        /// bounds 10 and N the text is "int[,] A = new int[11,N+1];". Setting Declared keeps
        /// LINES_VARS from declaring the name a second time.
        /// </summary>
        private string VarDeclare(string dim)
        {
            string outs = "";
            string name = "";
            name = dim.Split(' ')[0];
            VarsInfo vi = (VarsInfo)hashOfvars[name];
            if (vi != null && !vi.IsParams)
            {
                if (vi.Array == "yes")
                {
                    vi.Declared = true;
                    if (vi.Type == "int") outs += "int[";
                    if (vi.Type == "double") outs += "double[";
                    if (vi.Type == "complex") outs += "Complex[";
                    if (vi.Type == "string") outs += "String[";
                    if (vi.Type == "boolean") outs += "bool[";
                    // ArrayLength - 1 commas give the rank, for example "[,]" for two dimensions.
                    for (int i = 0; i < (vi.ArrayLength - 1); i++) outs += ",";
                    outs = outs + "] " + name + " = new ";
                    if (vi.Type == "int") outs += "int[";
                    if (vi.Type == "double") outs += "double[";
                    if (vi.Type == "complex") outs += "Complex[";
                    if (vi.Type == "string") outs += "String[";
                    if (vi.Type == "boolean") outs += "bool[";
                    // PureNumber(x) == x holds when the bound is made only of digits. Such a
                    // literal bound is incremented here, while any other bound, such as N, gets
                    // "+1" appended as text.
                    for (int i = 0; i < vi.ArrayLength; i++) { if (PureNumber(vi.ArrayNumbers[i, 1]) == vi.ArrayNumbers[i, 1]) { outs = outs + (int.Parse(vi.ArrayNumbers[i, 1]) + 1) + ","; } else { outs = outs + vi.ArrayNumbers[i, 1] + "+1,"; } }
                    // Every dimension leaves a trailing ",", so a "*" marker is appended and ",*]"
                    // then collapses to "]": "new int[11,N+1,*]" becomes "new int[11,N+1]".
                    outs += "*];\r\n";
                    outs = outs.Replace(",*]", "]");
                }
                else
                {
                    // A scalar gets the zero value of its type. A type outside these five,
                    // including an empty one, produces no text.
                    vi.Declared = true;
                    if (vi.Type == "int") outs = outs + "int " + name + " = 0;\r\n";
                    if (vi.Type == "double") outs = outs + "double " + name + " = 0.0;\r\n";
                    if (vi.Type == "complex") outs = outs + "Complex " + name + " = new Complex(0.0,0.0);\r\n";
                    if (vi.Type == "string") outs = outs + "String " + name + " = String.Empty;\r\n";
                    if (vi.Type == "boolean") outs = outs + "bool " + name + " = false;\r\n";
                }
            }
            return outs;
        }
        /// <summary>
        /// Splits a declaration list at the commas that sit outside parentheses, tracked by lp, and
        /// passes each declarator to VarAttributes with its parentheses turned into one space. For
        /// example, "A(10,20),B,C(1:5)" gives "A 10,20", "B" and "C 1:5". This only registers names
        /// and shapes; LINE_DIMENSION produces the declaration text later, in Transfer.
        /// </summary>
        private void VarDimension(string inputString, string defaultType)
        {
            string instr = inputString;
            string outstr = "";
            int lp = 0;
            // 剥离数组下标中的逗号
            for (int i = 0; i < instr.Length; i++)
            {
                if (instr.Substring(i, 1) == ",")
                {
                    if (lp == 0)
                    {
                        outstr = outstr.Replace("(", " ").Replace(")", "").Trim();
                        VarAttributes(defaultType, outstr);
                        outstr = "";
                    }
                    else
                    {
                        outstr += ",";
                    }
                }
                else
                {
                    if (instr.Substring(i, 1) == "(") lp++;
                    if (instr.Substring(i, 1) == ")") lp--;
                    outstr += instr.Substring(i, 1);
                }
            }
            // The last declarator has no comma after it, so it is flushed here.
            if (outstr != "")
            {
                outstr = outstr.Replace("(", " ").Replace(")", "").Trim();
                VarAttributes(defaultType, outstr);
            }
        }

        private void LINE_IMPLICIT(string inputString)
        {
            string instr = inputString.Replace("IMPLICIT ","");
            string[] types = instr.Split(' ');
            instr = types[1].Replace("(", "").Replace(")", "");
            foreach (string d in instr.Split(','))
            {
                if (d.Trim() != "")
                {
                    foreach (DictionaryEntry de in hashOfvars)
                    {
                        VarsInfo vi = (VarsInfo)de.Value;
                        if (vi.Type != "function")
                        {
                            if (vi.Name.Substring(0, 1) == d.Substring(0, 1))
                            {
                                if (types[0] == "REAL" || types[0] == "DOUBLE" || types[0] == "DOUBLE_PRECISION") vi.Type = "double";
                                if (types[0] == "INTEGER") vi.Type = "int";
                                if (types[0] == "LOGICAL") vi.Type = "boolean";
                                if (types[0] == "COMPLEX") vi.Type = "complex";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same depth-0 comma splitting as VarDimension, but emits declarations. Variables
        /// used as parameters are declared by the signature, so VarDeclare gives them no text.
        /// </summary>
        private string LINE_DIMENSION(string inputString, string defaultType)
        {
            string outstr = "";
            string instr = inputString;
            string str = "";
            int lp = 0;
            // 剥离数组下标中的逗号
            for (int i = 0; i < instr.Length; i++)
            {
                if (instr.Substring(i, 1) == ",")
                {
                    if (lp == 0)
                    {
                        str = str.Replace("(", " ").Replace(")", "").Trim();
                        outstr += VarDeclare(str);
                        str = "";
                    }
                    else
                    {
                        str += ",";
                    }
                }
                else
                {
                    if (instr.Substring(i, 1) == "(") lp++;
                    if (instr.Substring(i, 1) == ")") lp--;
                    str += instr.Substring(i, 1);
                }
            }
            if (str != "")
            {
                str = str.Replace("(", " ").Replace(")", "").Trim();
                outstr += VarDeclare(str);
            }
            // The line break after the last declaration is dropped; LINES_SPLIT later turns the
            // remaining breaks into separate buffer lines.
            if (outstr.Length >= 2)
                if (outstr.Substring(outstr.Length - 2) == "\r\n") outstr = outstr.Substring(0, outstr.Length - 2);
            return outstr;
        }

        /// <summary>
        /// Writes into an existing buffer line. An empty slot is reported in Err together with
        /// CodeCurrent, the statement being translated at that moment.
        /// </summary>
        private void BufferSet(int idx, string value)
        {
            CodeInfo ci = CodeBuffer[idx];
            if (ci != null) ci.Buffer = value;
            else Err.AppendLine("// 错误:SET没有对应的" + idx + "行代码(" + CodeCurrent + ")");
        }
        /// <summary>
        /// Returns "" for an empty slot after logging it, so callers such as LINE_DO carry on as if
        /// the line were empty.
        /// </summary>
        private string BufferGet(int idx)
        {
            CodeInfo ci = CodeBuffer[idx];
            if (ci != null) return ci.Buffer;
            Err.AppendLine("// 错误:GET没有对应的" + idx + "行代码(" + CodeCurrent + ")");
            return "";
        }
        /// <summary>
        /// Stores on a DO line the label number that ends its loop. LINES_SPLIT copies this value
        /// to the line's pieces, and LINES_GOTO_OPTIMIZATION compares GOTO targets against it.
        /// </summary>
        private void BufferGoto(int idx, int number)
        {
            CodeInfo ci = CodeBuffer[idx];
            if (ci != null) ci.Goto = number;
            else Err.AppendLine("// 错误:GOTO没有对应的" + idx + "行代码(" + CodeCurrent + ")");
        }

        /// <summary>
        /// Rewrites the dotted Fortran operators and constants as C# with spaces around them, so
        /// "A.GT.B.AND..NOT.C" becomes "A &gt; B &amp;&amp;  ! C". The replacements work on the
        /// whole line as text, quoted strings included. .EQV. and .NEQV. are left alone by the .EQ.
        /// and .NE. replacements, because those need a '.' directly after EQ or NE.
        /// </summary>
        private string FormatLogical(string inputString)
        {
            string outstr = inputString;
            outstr = outstr.Replace(".LT.", " < ");
            outstr = outstr.Replace(".LE.", " <= ");
            outstr = outstr.Replace(".EQ.", " == ");
            outstr = outstr.Replace(".NE.", " != ");
            outstr = outstr.Replace(".GT.", " > ");
            outstr = outstr.Replace(".GE.", " >= ");
            outstr = outstr.Replace(".EQV.", " == ");
            outstr = outstr.Replace(".NEQV.", " != ");
            outstr = outstr.Replace(".AND.", " && ");
            outstr = outstr.Replace(".NOT.", " ! ");
            outstr = outstr.Replace(".OR.", " || ");
            outstr = outstr.Replace(".TRUE.", " true ");
            outstr = outstr.Replace(".FALSE.", " false ");
            return outstr;
        }

        /// <summary>
        /// Turns every character that is not a letter, a digit or '@' into a space, so the length
        /// does not change. Callers test PureWords(c) == c to ask whether a character belongs to a
        /// word, or split the result on spaces to get tokens.
        /// </summary>
        public string PureWords(string inputString)
        {
            Regex r = new Regex("[^0-9A-Z@]", RegexOptions.IgnoreCase); //定义一个Regex对象实例
            string rs = r.Replace(inputString, " ");    //去除所有非数字和非字母
            return rs;
        }

        /// <summary>
        /// Keeps only digits and '@' and turns everything else into spaces; callers use
        /// PureNumber(s) == s as the test for a numeric label, bound or GOTO target.
        /// </summary>
        public string PureNumber(string inputString)
        {
            Regex r = new Regex("[^0-9@]", RegexOptions.IgnoreCase); //定义一个Regex对象实例
            string rs = r.Replace(inputString, " ");    //去除所有非数字
            return rs;
        }

        /// <summary>
        /// Turns the SUBROUTINE or FUNCTION header into XML doc lines and a C# signature. For
        /// "SUBROUTINE SOLVE(A,N,X)" the cleanup yields the tokens SOLVE, A, N, X and ")". With A a
        /// two-dimensional REAL array, the result ends in "public void SOLVE(double[,] A,int
        /// N,double X)" followed by "{". Parameters are marked IsParams and Declared, so VarDeclare
        /// and LINES_VARS emit nothing for them.
        /// </summary>
        private string LINE_SUBROUTINE(string inputString)
        {
            string instr = "";
            string outstr = "/// <summary>\r\n";
            string pub = "public void ";
            if (inputString.StartsWith("FUNCTION"))
            {
                pub = "public double ";
                Err.AppendLine("// 提示：您翻译的是函数FUNCTION，系统默认其返回值类型为double，如不是，请修改。");
            }
            instr = inputString.Replace("(", " ");
            instr = instr.Replace("SUBROUTINE ", "");
            instr = instr.Replace("FUNCTION ", "");
            instr = instr.Replace(")", " )");
            instr = instr.Replace(",", " ");
            string[] ss = instr.Split(' ');
            pub = pub + ss[0] + "(";
            if (inputString.StartsWith("SUBROUTINE")) outstr = outstr + "/// 子程序" + ss[0] + "\r\n";
            if (inputString.StartsWith("FUNCTION")) outstr = outstr + "/// 函数" + ss[0] + "\r\n";
            outstr = outstr + "/// </summary>\r\n";
            // The identifier scan in Execute registered the routine name. Marking it Declared
            // keeps LINES_VARS from emitting a local variable of that name.
            VarsInfo vif = (VarsInfo)hashOfvars[ss[0]];
            vif.Declared = true;
            vif.Type = "function";
            for (int i = 1; i < ss.Length; i++)
            {
                if (ss[i] != "")
                {
                    // The ")" token added by the cleanup ends the parameter list, so anything
                    // after it on the line is ignored.
                    if (ss[i] == ")")
                    {
                        break;
                    }
                    VarsInfo vi = (VarsInfo)hashOfvars[ss[i]];
                    if (vi != null)
                    {
                        vi.IsParams = true;
                        vi.Declared = true;
                        // An untyped parameter is INTEGER when its name starts with I to N, else REAL.
                        if (vi.Type == "") vi.Type = "IJKLMN".IndexOf(vi.Name.Substring(0, 1)) >= 0 ? "int" : "double";
                        // Converts the internal type names to C# spellings: boolean becomes bool,
                        // complex becomes Complex, and int, double and string stay as they are.
                        string type = vi.Type == "boolean" ? "bool" : (vi.Type == "complex" ? "Complex" : vi.Type);
                        // An array parameter gets its rank from ArrayLength, from one to five
                        // dimensions; no bounds are written, since the array arrives from the
                        // caller.
                        if (vi.Array == "yes")
                        {
                            if (vi.Name != "*")
                            {
                                if (vi.ArrayLength == 1) pub = pub + type + "[] " + vi.Name + ",";
                                if (vi.ArrayLength == 2) pub = pub + type + "[,] " + vi.Name + ",";
                                if (vi.ArrayLength == 3) pub = pub + type + "[,,] " + vi.Name + ",";
                                if (vi.ArrayLength == 4) pub = pub + type + "[,,,] " + vi.Name + ",";
                                if (vi.ArrayLength == 5) pub = pub + type + "[,,,,] " + vi.Name + ",";
                                outstr = outstr + "/// <param name=\"" + ss[i] + "\">" + vi.Type + "型数组</param>\r\n";
                            }
                        }
                        else
                        {
                            pub = pub + type + " " + vi.Name + ",";
                            outstr = outstr + "/// <param name=\"" + ss[i] + "\">" + vi.Type + "型</param>\r\n";
                        }
                    }
                    else
                    {
                        // A name with no variable entry, such as one that is also a keyword or an
                        // intrinsic name, cannot be typed, so "void" and a doc note mark it for
                        // editing by hand.
                        pub = pub + "void " + ss[i] + ",";
                        outstr = outstr + "/// <param name=\"" + ss[i] + "\">无法确定类型，请修改!</param>\r\n";
                    }
                }
            }
            // Every parameter leaves a trailing comma, and ",)" collapses it. With no parameters,
            // "SOLVE(" is followed directly by ")".
            pub += ")\r\n{";
            return outstr + pub.Replace(",)", ")");
        }

        /// <summary>
        /// Translates a counted DO such as "DO 10 I=1,N,2". With '=' and ',' turned into spaces,
        /// the tokens are DO, 10, I, 1, N and 2, which gives "for(int I=1; I&lt;=N; I+=2) {". Each
        /// bound must be a single token without spaces or commas, because the token positions are
        /// fixed. The statement labelled 10 must close the block, so that line is edited here,
        /// before the loop reaches it.
        /// </summary>
        private string LINE_DO(string inputString, int index)
        {
            string instr = inputString.Replace("=", " ");
            instr = instr.Replace(",", " ");
            string[] strs = PureLine(instr).Split(' ');
            VarsInfo vf = (VarsInfo)hashOfvars[strs[2]];
            string step = "1";
            // Six tokens means a step was given; otherwise the step is 1 and the loop uses "++".
            if (strs.Length == 6) step = strs[5];
            // The label table is keyed by int, so the label text is parsed first. li.Line is the
            // buffer index of the labelled statement.
            LabelInfo li = (LabelInfo)hashOflabels[int.Parse(strs[1])];
            if (li != null)
            {
                int bufferIndex = li.Line;
                // Recording the end label on this DO line lets LINES_GOTO_OPTIMIZATION turn a
                // "GOTO 10" inside the loop into continue.
                BufferGoto(index, li.Index);
                // Only a positive buffer index is edited; a LabelInfo that was never placed keeps
                // Line at -1.
                if (bufferIndex > 0)
                {
                    // DO 语句占用的行必须以'}'结尾
                    if (BufferGet(bufferIndex).StartsWith("CONTINUE")) {
                        BufferSet(bufferIndex, "}\r\n");
                    }
                    else
                    {
                        // A line that another DO ending on the same label already turned into "}"
                        // gets a second brace here, so "}" becomes "}", line break, "}".
                        if (BufferGet(bufferIndex).StartsWith("}"))
                        {
                            BufferSet(bufferIndex, "}\r\n" + BufferGet(bufferIndex));
                        }
                        else
                        {
                            // Any other labelled statement stays inside the loop body, with the
                            // brace placed after it: "X=X+1" becomes "X=X+1", line break, "}".
                            BufferSet(bufferIndex, BufferGet(bufferIndex) + "\r\n}\r\n");
                        }
                    }
                }
            }
            else
            {
                Err.AppendLine("// 错误:没有找到第" + index + "行DO循环对应的标号 " + strs[1] + "");
            }
            // vf is null only when the identifier scan skipped the name, and then the for
            // statement declares the variable itself.
            if (vf == null)
            {
                string o1 = "";
                if (step == "1") o1 = "for(int " + strs[2] + "=" + strs[3] + "; " + strs[2] + "<=" + strs[4] + "; " + strs[2] + "++) {";
                else o1 = "for(int " + strs[2] + "=" + strs[3] + "; " + strs[2] + "<=" + strs[4] + "; " + strs[2] + "+=" + step + ") {";
                return o1;
            }
            else
            {
                // Declared keeps LINES_VARS from emitting a separate local for the loop variable.
                vf.Declared = true;
                // A parameter, or a variable that a type statement declared, already exists, so
                // "int" is left out to avoid a redeclaration in the method scope.
                if (vf.IsParams || vf.Type != "")
                {
                    string o1 = "";
                    if (step == "1") o1 = "for(" + strs[2] + "=" + strs[3] + "; " + strs[2] + "<=" + strs[4] + "; " + strs[2] + "++) {";
                    else o1 = "for(" + strs[2] + "=" + strs[3] + "; " + strs[2] + "<=" + strs[4] + "; " + strs[2] + "+=" + step + ") {";
                    return o1;
                }
                else
                {
                    // An untyped loop variable is declared by the for statement itself, as in
                    // "for(int I=1; ...".
                    string o2 = "";
                    if (step == "1") o2 = "for(int " + strs[2] + "=" + strs[3] + "; " + strs[2] + "<=" + strs[4] + "; " + strs[2] + "++) {";
                    else o2 = "for(int " + strs[2] + "=" + strs[3] + "; " + strs[2] + "<=" + strs[4] + "; " + strs[2] + "+=" + step + ") {";
                    return o2;
                }
            }
        }

        /// <summary>
        /// Handles "DO 10 WHILE(cond)" with the same end-label bookkeeping as LINE_DO. Dropping "DO
        /// " and the label leaves " WHILE(cond)", which becomes " while(cond) {". The condition was
        /// already converted by FormatLogical.
        /// </summary>
        private string LINE_DO_WHILE(string inputString, int index)
        {
            string s = inputString;
            string[] strs = inputString.Split(' ');
            LabelInfo li = (LabelInfo)hashOflabels[int.Parse(strs[1])];
            if (li != null)
            {
                int bufferIndex = li.Line;
                BufferGoto(index, li.Index);
                if (bufferIndex > 0)
                {
                    // DO 语句占用的行必须以'}'结尾
                    if (BufferGet(bufferIndex).StartsWith("CONTINUE"))
                    {
                        BufferSet(bufferIndex, "}\r\n");
                    }
                    else
                    {
                        if (BufferGet(bufferIndex).StartsWith("}"))
                        {
                            BufferSet(bufferIndex, "}\r\n" + BufferGet(bufferIndex));
                        }
                        else
                        {
                            BufferSet(bufferIndex, BufferGet(bufferIndex) + "\r\n}\r\n");
                        }
                    }
                }
            }
            else
            {
                Err.AppendLine("// 错误:没有找到第" + index + "行DO循环对应的标号 " + strs[1] + "");
            }
            s = s.Substring(strs[1].Length + 3);
            s += " {";
            return s.Replace("WHILE(", "while(");
        }

        private string LINE_DO_UNTIL(string inputString, int index)
        {
            string s = inputString;
            string[] strs = inputString.Split(' ');
            LabelInfo li = (LabelInfo)hashOflabels[int.Parse(strs[1])];
            if (li != null)
            {
                int bufferIndex = li.Line;
                BufferGoto(index, li.Index);
                if (bufferIndex > 0)
                {
                    // DO 语句占用的行必须以'}'结尾
                    if (BufferGet(bufferIndex).StartsWith("CONTINUE"))
                    {
                        BufferSet(bufferIndex, "}\r\n");
                    }
                    else
                    {
                        if (BufferGet(bufferIndex).StartsWith("}"))
                        {
                            BufferSet(bufferIndex, "}\r\n" + BufferGet(bufferIndex));
                        }
                        else
                        {
                            BufferSet(bufferIndex, BufferGet(bufferIndex) + "\r\n}\r\n");
                        }
                    }
                }
            }
            else
            {
                Err.AppendLine("// 错误:没有找到第" + index + "行DO循环对应的标号 " + strs[1] + "");
            }
            s = s.Substring(strs[1].Length + 3);
            // "DO 10 UNTIL(X > 0)" becomes " while(!(X > 0)) {". The replacement opens the
            // negation and the appended ")" closes it, so the loop runs while the condition is
            // false.
            return s.Replace("UNTIL(", "while(!(") + ") {";
        }

        /// <summary>
        /// Substring(3) drops the "IF(" prefix that Transfer guaranteed, and "if(" takes its place.
        /// "IF(X &gt; 0) THEN" becomes "if(X &gt; 0)  {", and "IF(X &gt; 0) RETURN" becomes "if(X
        /// &gt; 0)  return;". Any other logical IF keeps its statement as text for the later
        /// passes, for example a GOTO that LINES_GOTO_OPTIMIZATION or Publish_GOTO handles.
        /// </summary>
        private string LINE_IF(string inputString,int index)
        {
            string s = "if(" + inputString.Trim().Substring(3);
            s = s.Replace("THEN", " {");
            s = s.Replace("RETURN", " return;");
            return s;
        }

        private string LINE_IF_ELSE(string inputString, int index)
        {
            // The previous block is closed before the else opens. ELSE IF and ELSEIF are tested
            // earlier in Transfer, so only a plain ELSE reaches this.
            string s=inputString.Replace("ELSE","}\r\nelse {");
            return s;
        }

        private string LINE_IF_ELSE_IF(string inputString, int index)
        {
            // Both spellings are brought to "ELSE IF" first, so a single replacement closes the
            // previous block and opens the new one. "ELSEIF(A > B) THEN" becomes "}", line break,
            // "else if(A > B)  {", and LINES_SPLIT later puts these on two lines.
            string s = inputString.Replace("ELSEIF", "ELSE IF").Replace("ELSE IF", "}\r\nelse if");
            s = s.Replace("THEN", " {");
            return s;
        }

        private string LINE_IF_END_IF(string inputString, int index)
        {
            // Execute already folded END IF into ENDIF, so this one form covers both spellings.
            string s = inputString.Replace("ENDIF", "}");
            return s;
        }

        /// <summary>
        /// Translates a computed GOTO written as three space-separated parts, such as "GOTO
        /// (10,20,30) I", into "switch(I) {" and writes a case line above the statement of each
        /// listed label. When the line does not have three parts it comes back unchanged, and
        /// Publish_GOTO later comments out its GOTO.
        /// </summary>
        private string LINE_GOTO(string inputString, int index)
        {
            string outstr = "";
            string[] strs = inputString.Split(' ');
            if (strs.Length != 3)
            {
                // 说明  GOTO(10,20,30),I 格式
                return inputString;
            }
            outstr = "switch(" + strs[2] + ") {";
            foreach (string data in strs[1].Replace("(", "").Replace(")", "").Split(','))
            {
                LabelInfo li = (LabelInfo)hashOflabels[int.Parse(data)];
                if (li != null)
                {
                    // The labelled statement stays under its case line, so a statement "X=2"
                    // labelled 20 becomes "case 20:" followed by "X=2".
                    BufferSet(li.Line, "case " + data + ":\r\n   " + BufferGet(li.Line));
                }
                else
                {
                    Err.AppendLine("// 错误：无法找到 " + inputString + " 行对应的标号");
                }
            }
            // The last label in the list is found. Scanning backward from just above its line, the
            // first plain GOTO is taken as the common exit. Its target line becomes the last
            // "break;" and the closing "}", and every "GOTO exit" from the switch down to it
            // becomes "break;".
            int lastIndex = int.Parse(strs[1].Replace("(", "").Replace(")", "").Split(',')[strs[1].Replace("(", "").Replace(")", "").Split(',').Length-1]);
            LabelInfo last = (LabelInfo)hashOflabels[lastIndex];
            if (last != null)
            {
                // With labels 10, 20 and 30, and "GOTO 40" as the first plain GOTO above label
                // 30's line, label 40's statement is replaced by "break;" and "}", and each "GOTO
                // 40" from the switch down to it becomes "break;". The lines edited here may still
                // be untranslated, because Transfer reaches them later.
                int gotoLine = 0;
                for (int i = last.Line - 1; i > index; i--)
                { 
                    string line = BufferGet(i);
                    if (line.Length <= 5) continue;
                    if (line.StartsWith("//")) continue;
                    if (line.StartsWith("GOTO "))
                    {
                        gotoLine = i;
                        break;
                    }
                }
                if (gotoLine > 0)
                {
                    string line2 = BufferGet(gotoLine).Trim();
                    string[] strs2 = line2.Split(' ');
                    LabelInfo lastcase = (LabelInfo)hashOflabels[int.Parse(strs2[1])];
                    if (lastcase != null)
                    {
                        // The last case needs its break before the switch closes.
                        BufferSet(lastcase.Line, "break;\r\n}");
                        for (int i = index; i < lastcase.Line; i++)
                        {
                            BufferSet(i, BufferGet(i).Replace("GOTO " + strs2[1], "break;"));
                        }
                    }
                }
                else Err.AppendLine("// 错误:没有找到最后一个分支标号上面的第一个GOTO");
            }
            else Err.AppendLine("// 错误:没有找到最后一个分支标号对应的行");
            return outstr;
        }

        /// <summary>
        /// Turns "DATA A,B/1.0,2/" into one declaration per value. Items found in hashOfvars are
        /// names; the other items are values, assigned to the names in order. With A REAL and B
        /// INTEGER, this gives "double A = 1.0;" and "int B = 2;". An implied-DO list, which starts
        /// with "(", and a repeat count written with "*" are left as comments. When nothing is
        /// produced, the line without "DATA " is returned.
        /// </summary>
        private string LINE_DATA(string inputString, int index)
        {
            string outstr = inputString.Replace("DATA ", "");
            if (outstr.Substring(0, 1) == "(") return "// 本行未翻译 " + inputString;
            if (outstr.IndexOf("*") > 0) return "// 本行未翻译 " + inputString;

            string outdata = outstr;
            outstr = "";
            string[] datas = inputString.Replace("DATA ", "").Split('/');
            string[] names = new string[100];
            for (int i = 0; i < 100; i++) names[i] = "";
            int nameidx = 0;
            int dataselect = 0;
            foreach (string data in datas)
            {
                if (data.Trim() != "")
                {
                    foreach (string s in data.Split(','))
                    {
                        if (s.Trim() != "")
                        {
                            VarsInfo vi = (VarsInfo)hashOfvars[s];
                            if (vi != null)
                            {
                                names[nameidx] = vi.Name;
                                nameidx++;
                            }
                            else
                            {
                                if (names[dataselect].Trim() != "")
                                {
                                    VarsInfo vi2 = (VarsInfo)hashOfvars[names[dataselect]];
                                    if (vi2 != null)
                                    {
                                        outstr += vi2.Type + " " + names[dataselect] + " = " + s + ";\r\n";
                                    }
                                    dataselect++;
                                }
                            }
                        }
                    }
                }
            }
            if (outstr != "") return outstr;
            return outdata;
        }

        /// <summary>
        /// Chooses a handler by the statement's leading keyword. The order of the tests matters: DO
        /// WHILE and DO UNTIL must be tested before plain DO, and ELSE IF before ELSE. Header,
        /// declaration and DATA lines set FirstValidLine to the next index; lines are translated in
        /// order, so it ends just past the last of them, where LINES_VARS puts the local
        /// declarations. An unmatched statement, such as an assignment, is returned unchanged.
        /// </summary>
        private string Transfer(string inputString, int index)
        {
            // Removing the space before "(" lets "IF (" and "GOTO (" match the "IF(" and "GOTO("
            // prefix tests below; LINE_GOTO gets its space back.
            inputString = inputString.Replace(" (", "(");
            if (inputString.StartsWith("SUBROUTINE "))
            {
                FirstValidLine = index + 1;
                return LINE_SUBROUTINE(inputString);
            }
            else if (inputString.StartsWith("FUNCTION "))
            {
                FirstValidLine = index + 1;
                return LINE_SUBROUTINE(inputString);
            }
            else if (inputString.StartsWith("DIMENSION "))
            {
                FirstValidLine = index + 1;
                // DIMENSION passes no type, so VarDeclare uses the type a type statement recorded
                // for each array.
                return LINE_DIMENSION(inputString.Replace("DIMENSION ", ""), "");
            }
            else if (inputString.StartsWith("IMPLICIT "))
            {
                FirstValidLine = index + 1;
                return LINE_DIMENSION(inputString.Replace("IMPLICIT ", ""), "");
            }
            else if (inputString.StartsWith("REAL "))
            {
                FirstValidLine = index + 1;
                return LINE_DIMENSION(inputString.Replace("REAL ", ""),"double");
            }
            else if (inputString.StartsWith("INTEGER "))
            {
                FirstValidLine = index + 1;
                return LINE_DIMENSION(inputString.Replace("INTEGER ", ""), "int");
            }
            else if (inputString.StartsWith("DOUBLE "))
            {
                FirstValidLine = index + 1;
                // Execute shortened "DOUBLE PRECISION " to "DOUBLE ", so this branch covers both
                // spellings.
                return LINE_DIMENSION(inputString.Replace("DOUBLE ", ""), "double");
            }
            else if (inputString.StartsWith("CHARACTER") && inputString.Contains("*"))
            {
                FirstValidLine = index + 1;
                // A length written after a name ("NAME*20") is dropped with its '*'; a length
                // after CHARACTER is the first word and is skipped.
                string instr = inputString.Replace("CHARACTER", "");
                instr = Regex.Replace(instr, @"(\w)\*\d+", "$1").Replace("*", "").Trim();
                int ds = instr.IndexOf(" ");
                // With no space left, IndexOf returns -1 and Substring(0) keeps everything.
                // "CHARACTER NAME*20" leaves "NAME", while "CHARACTER*10 NAME,CODE*4" becomes "10
                // NAME,CODE" and then "NAME,CODE".
                instr = instr.Substring(ds + 1);
                return LINE_DIMENSION(instr.Trim(), "string");
            }
            else if (inputString.StartsWith("LOGICAL "))
            {
                FirstValidLine = index + 1;
                return LINE_DIMENSION(inputString.Replace("LOGICAL ", ""), "boolean");
            }
            else if (inputString.StartsWith("COMPLEX "))
            {
                FirstValidLine = index + 1;
                return LINE_DIMENSION(inputString.Replace("COMPLEX ", ""), "complex");
            }
            else if (inputString.StartsWith("DO ") && inputString.IndexOf("WHILE(") > 0)
            {
                return LINE_DO_WHILE(inputString, index);
            }
            else if (inputString.StartsWith("DO ") && inputString.IndexOf("UNTIL(") > 0)
            {
                return LINE_DO_UNTIL(inputString, index);
            }
            else if(inputString.StartsWith("DO "))
            {
                return LINE_DO(inputString, index);
            }
            else if (inputString.StartsWith("IF("))
            {
                return LINE_IF(inputString, index);
            }
            else if (inputString.StartsWith("ELSE IF(") || inputString.StartsWith("ELSEIF("))
            {
                return LINE_IF_ELSE_IF(inputString, index);
            }
            else if (inputString.StartsWith("ELSE"))
            {
                return LINE_IF_ELSE(inputString, index);
            }
            else if (inputString.StartsWith("ENDIF"))
            {
                return LINE_IF_END_IF(inputString, index);
            }
            else if (inputString.StartsWith("CALL "))
            {
                // "CALL SUB" becomes "SUB();". For "CALL SUB(A,B)" the text "SUB(A,B)();" is
                // reduced to "SUB(A,B);" in ToString.
                string outstr = inputString.Replace("CALL ", "");
                outstr += "();";
                return outstr;
            }
            else if (inputString.StartsWith("DATA "))
            {
                FirstValidLine = index + 1;
                return LINE_DATA(inputString, index);
            }
            else if (inputString.StartsWith("GOTO("))
            {
                return LINE_GOTO(inputString.Replace("GOTO(", "GOTO ("), index);
            }
            else if (inputString == "END")
            {
                // Only the exact word END closes the routine's opening brace.
                return "}";
            }
            else if (inputString == "RETURN")
            {
                // LINES_PUBLISH later blanks this return when it falls in the last two buffer
                // lines.
                return "return;";
            }
            else return inputString;
        }

        /// <summary>
        /// Walks the line one character at a time and examines each word that stands directly
        /// before "(". Digit-only words, lowercase words, keywords and names that are not variables
        /// are left alone. An intrinsic is renamed from the function table, and a scalar variable
        /// is marked as a function. For an array, its "(" and the matching ")" become brackets, so
        /// with A and B arrays "A(I,J) = B(K+1)" becomes "A[I,J] = B[K+1]".
        /// </summary>
        private string WordsCheck(string inputString)
        {
            string instr = inputString;
            // Signature lines, one-character lines, and lines with "new " after the start, such as
            // the array declarations from VarDeclare, are returned unchanged.
            if (inputString.StartsWith("public ")) return instr;
            if (inputString.Trim().Length < 2) return instr;
            if (inputString.Length > 4)
            {
                if (inputString.IndexOf("new ") > 0) return instr;
            }
            string word="";
            for (int i = 0; i < instr.Length; i++)
            {
                string strc = instr.Substring(i, 1);
                if (strc == " ")
                {
                    word = "";
                    continue;
                }
                // A letter, a digit or '@' extends the current word.
                if (strc == PureWords(strc))
                {
                    word += strc;
                    continue;
                }
                // Any other character ends the word, except "(", which is the only character that
                // goes on to the checks below.
                if (word == "") continue;
                if (strc != "(")
                {
                    word = "";
                    continue;
                }
                if (PureNumber(word)==word)
                {
                    word = "";
                    continue;
                }
                // Lowercase words come from C# text already produced, such as if(, for(, while(
                // and switch(, because Execute uppercased all the Fortran input.
                if (word.ToLower() == word)
                {
                    word = "";
                    continue;
                }
                if (IsKey(word))
                {
                    word = "";
                    continue;
                }
                if (IsFunction(word.Trim()))
                {
                    var fi = (FunctionInfo)hashOffunctions[word];
                    if (fi != null)
                    {
                        // The name is replaced from the table, so ABS and DSQRT become Math.Abs and
                        // Math.Sqrt.
                        instr = instr.Substring(0, i - word.Length) + fi.ReplaceName + "(" + instr.Substring(i+1);
                    }
                    // After a rename, i points inside the inserted name. For "X=ABS(Y);", which
                    // becomes "X=Math.Abs(Y);", scanning resumes at index 5, and the word Abs
                    // before the next "(" is passed over because it is not lowercase, not a
                    // keyword, not an intrinsic and not a variable.
                    word = "";
                    continue;
                }
                if(!IsVar(word))
                {
                    word = "";
                    continue;
                }
                VarsInfo vi = (VarsInfo)hashOfvars[word];
                if (vi == null)
                {
                    word = "";
                    continue;
                }
                // A call to a scalar name, such as a user FUNCTION, keeps its parentheses, and the
                // name is marked as a function. LINES_VARS has already run, so this marking does
                // not change the declarations.
                if (vi.Array != "yes")
                {
                    vi.Type = "function";
                    vi.Declared = true;
                    word = "";
                    continue;
                }
                // The opening parenthesis becomes "[", and n tracks nested parentheses so that
                // only the matching ")" becomes "]". In "A(M(K))" with A an array, the inner pair
                // is skipped by n and the outer ")" is changed.
                instr = instr.Substring(0, i) + "[" + instr.Substring(i + 1);
                int n = 0;
                for (int j = i + 1; j < instr.Length; j++)
                {
                    if (instr.Substring(j, 1) == ")")
                    {
                        if (n == 0)
                        {
                            instr = instr.Substring(0, j) + "]" + instr.Substring(j + 1);
                            break;
                        }
                        else
                        {
                            n--;
                        }
                    }
                    if (instr.Substring(j, 1) == "(")
                    {
                        n++;
                    }
                }
                word = "";
            }
            return instr;
        }

        /// <summary>
        /// Multi-line results from Transfer become one CodeInfo per line, and each copy keeps the
        /// original Label and Goto. The temporary buffer holds as many lines as CodeBuffer.
        /// </summary>
        private void LINES_SPLIT()
        {
            CodeInfo[] newbuffer = new CodeInfo[CodeBuffer.Length];
            int NewLines = 0;
            for (int i = 0; i < CodeLines; i++)
            {
                var ci = CodeBuffer[i];
                // Splitting on '\r' and '\n' separately leaves empty pieces between them, which
                // are dropped below.
                string[] lines=ci.Buffer.Split('\r','\n');
                foreach (string s in lines)
                {
                    if (s.Trim() == "") continue;
                    var nci = new CodeInfo();
                    nci.Index = NewLines;
                    nci.Label=ci.Label;
                    nci.Buffer = s.Trim();
                    nci.Type = ci.Type;
                    nci.Goto = ci.Goto;
                    newbuffer[NewLines] = nci;
                    NewLines++;
                }
            }
            // CodeBuffer is refilled from the start. hashOflabels still holds the positions from
            // before the split, but every user of it ran during translation.
            CodeLines = 0;
            for (int i = 0; i < NewLines; i++)
            {
                CodeBuffer[i] = newbuffer[i];
                CodeLines++;
            }
        }

        /// <summary>
        /// Runs after LINES_SPLIT, so each piece of a multi-line result is a separate line. A
        /// statement that ends in none of "{", "}", ":" or ";" and is not a signature gets a ";",
        /// so "X = Y + 1" becomes "X = Y + 1;". WordsCheck then converts array indexing and
        /// intrinsic names.
        /// </summary>
        private void LINES_ARRAY()
        {
            for (int i = 0; i < CodeLines; i++)
            {
                string s = BufferGet(i);
                if (s.Trim() == "") continue;
                // Doc comments, comments, a lone ";" and a bare "}" need neither a semicolon nor
                // WordsCheck.
                if (s.Trim().StartsWith("///") || s.Trim().StartsWith("//") || s.Trim()==";" || s=="}") { continue; }
                bool b = false;
                if (s.EndsWith("{")) b = true;
                if (s.EndsWith("}")) b = true;
                if (s.EndsWith(":")) b = true;
                if (s.EndsWith(";")) b = true;
                if (s.StartsWith("public ")) b = true;
                if (!b) s = s + ";";
                s = WordsCheck(s);
                BufferSet(i, s);
            }
        }

        /// <summary>
        /// Does the final per-line cleanup before ToString. Lines ending in "{", the last "}", a
        /// lone ";", doc comments and signatures are passed over. A leftover "CONTINUE;" becomes a
        /// comment, a "return;" in the last two lines is blanked, and lines containing WRITE( or
        /// READ( get a note. ToString does the indenting.
        /// </summary>
        private void LINES_PUBLISH()
        {
            string tabs = "";
            for (int i = 0; i < CodeLines; i++)
            {
                string s = BufferGet(i);
                if (s == "") continue;
                if (s.EndsWith("{"))
                {
                    tabs = tabs + "";
                    continue;
                }
                if (s == "}" && i >= CodeLines - 1)
                {
                    continue;
                }
                if (s == ";" || s.Trim() == ";") continue;
                if (s.StartsWith("///"))
                {
                    continue;
                }
                if (s.StartsWith("public "))
                {
                    continue;
                }
                // A DO loop's CONTINUE became "}" already; any other does nothing.
                if (s == "CONTINUE;") { s = "// CONTINUE"; }
                if (s.StartsWith("return;") && i >= CodeLines - 2)
                {
                    s = "";
                    BufferSet(i, "");
                    continue;
                }
                if (s != "")
                {
                    if (s.Length > 7 && !s.StartsWith("//"))
                    {
                        // UnTreated already turned lines containing WRITE(, and lines starting
                        // with READ(, into comments. The READ( check here therefore catches READ(
                        // later in a line, such as after a logical IF.
                        if (s.Contains("WRITE(")) s = s + " // 本行可能需要修改";
                        if (s.Contains("READ(")) s = s + " // 本行可能需要修改";
                    }
                    BufferSet(i, tabs + s);
                }
            }
        }

        private void LINES_GOTO_OPTIMIZATION()
        {
            for (int i = 0; i < CodeLines; i++)
            {
                CodeInfo ci = CodeBuffer[i];
                if (ci.Buffer.StartsWith("//")) continue;
                if (ci.Buffer.Length < 6) continue;
                int n = ci.Buffer.IndexOf("GOTO ");
                if (n < 0) continue;
                // Only a purely numeric target qualifies, apart from the ";" that LINES_ARRAY added.
                if (ci.Buffer.Substring(n + 5).Replace(";", "") != PureNumber(ci.Buffer.Substring(n + 5).Replace(";", ""))) continue;
                int number = int.Parse(ci.Buffer.Substring(n + 5).Replace(";",""));
                for (int j = i-1; j >0; j--)
                {
                    if (CodeBuffer[j].Buffer.StartsWith("for("))
                    {
                        if (number == CodeBuffer[j].Goto)
                        {
                            ci.Buffer = ci.Buffer.Replace("GOTO " + number, " continue; /* GOTO " + number + " */");
                            break;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Declares every variable not yet Declared as a local with the zero value of its type,
        /// inside a #region placed in front of line FirstValidLine. This runs before LINES_SPLIT,
        /// so the whole block sits in one buffer entry and is split into lines afterwards. A type
        /// outside the five handled here, including an empty one, emits nothing.
        /// </summary>
        private void LINES_VARS()
        {
            if (FirstValidLine == 0) return;
            string outstr = "";
            foreach (DictionaryEntry de in hashOfvars)
            {
                VarsInfo vi = (VarsInfo)de.Value;
                if (vi.Declared) continue;
                if (vi.Name == "*") continue;
                if (PureNumber(vi.Name) == vi.Name) continue;
                // FormatLogical produces the lowercase words true and false, and the identifier
                // scan registers them as names, so they are skipped here.
                if (vi.Name == "true" || vi.Name == "false") continue;
                if (vi.Type == "int") outstr = outstr + "int " + vi.Name + " = 0;\r\n";
                if (vi.Type == "double") outstr = outstr + "double " + vi.Name + " = 0.0;\r\n";
                if (vi.Type == "complex") outstr = outstr + "Complex " + vi.Name + " = Complex(0.0,0.0);\r\n";
                if (vi.Type == "string") outstr = outstr + "string " + vi.Name + " = String.Empty;\r\n";
                if (vi.Type == "boolean") outstr = outstr + "bool " + vi.Name + " = false;\r\n";
            }
            if (outstr != "")
            {
                string strs = "\r\n#region 定义本程序内用到的局部变量\r\n";
                strs = strs + outstr + "#endregion 局部变量定义结束\r\n\r\n";
                // The block is prepended, so it follows the last header or declaration line and
                // comes before the first executable statement.
                BufferSet(FirstValidLine, strs + BufferGet(FirstValidLine));
            }
        }

        /// <summary>
        /// Collapses runs of spaces into one, removes the space after each comma and trims, so "DO
        /// 10  I = 1, N" becomes "DO 10 I = 1,N". LINE_DO, LINE_DO_WHILE and LINE_GOTO split on
        /// single spaces and depend on this.
        /// </summary>
        private string PureLine(string inputString)
        {
            string outstr = inputString.Replace("  ", " ");
            while (outstr.IndexOf("  ") >= 0)
            {
                outstr = outstr.Replace("  ", " ");
            }
            outstr = outstr.Replace(", ", ",");
            return outstr.Trim();
        }

        /// <summary>
        /// Four spaces per level; a level of zero or below gives no indent.
        /// </summary>
        private string TabSpace(int tab)
        {
            string outstr = "";
            for (int i = 0; i < tab; i++) outstr += "    ";
            return outstr;
        }

        /// <summary>
        /// Any GOTO left over is commented out inside the statement, so the output still compiles.
        /// A GOTO that LINES_GOTO_OPTIMIZATION turned into continue already keeps it in a comment.
        /// </summary>
        private string Publish_GOTO(string v)
        {
            string outStr = v;
            if (!v.Contains("GOTO ") || v.Contains("continue;")) return outStr;
            outStr = outStr.Replace("GOTO ", "/* GOTO ");
            outStr = outStr.Replace(";", " */;");
            return outStr;
        }

        #endregion

        #region 主公共方法
        /// <summary>
        /// 获取输出结果字符串
        /// </summary>
        /// <returns>已经翻译的程序代码</returns>
        private string ToString()
        {
            // Builds the final text from the buffer. Each line is trimmed, leftover Fortran
            // spellings are patched (")();" from CALL, "THEN;", "IF(", "CALL "), and single quotes
            // become double quotes outside comments. Indentation follows the braces: a line ending
            // in "{" raises the level after it, and a line ending in "}" lowers it first. Err is
            // appended in its own region.
            StringBuilder outStr = new StringBuilder();
            int tab = 0;
            for (int i = 0; i < CodeLines; i++)
            {
                CodeInfo ci = CodeBuffer[i];
                string line = ci.Buffer.Trim();
                if (line == "") continue;
                if (line.Contains("[] *")) continue;
                line = line.Replace(")();", ");");
                line = line.Replace("THEN;", " {");
                line = line.Replace("IF(", "if(");
                line = line.Replace("IF (", "if(");
                line = line.Replace("CALL ", " ");
                if (line.StartsWith("///"))
                {
                    outStr.AppendLine(line);
                    continue;
                }
                // Fortran character constants use single quotes, so the swap makes C# string
                // literals: 'DONE' becomes "DONE".
                if (!line.StartsWith("//")) line = line.Replace("'", "\"");
                // LINES_ARRAY added ";" to the #region and #endregion lines, and it is removed
                // here.
                if (line.StartsWith("#")) line = line.Replace(";", "");
                if (line.StartsWith("#region")) outStr.AppendLine("");
                if (line.EndsWith("{"))
                {
                    outStr.AppendLine(TabSpace(tab) + line);
                    tab++;
                }
                else if (line.EndsWith("}"))
                {
                    // The level drops before printing, so a closing brace lines up with the line
                    // that opened its block.
                    tab--;
                    outStr.AppendLine(TabSpace(tab) + line);
                }
                else
                {
                    outStr.AppendLine(TabSpace(tab) + Publish_GOTO(line));
                    if (line.StartsWith("#endregion")) outStr.AppendLine("");
                }
            }
            if (Err.ToString() != "")
            {
                outStr.AppendLine("#region 翻译过程错误或提示");
                outStr.AppendLine(Err.ToString());
                outStr.AppendLine("#endregion");
            }
            return outStr.ToString();
        }

        /// <summary>
        /// Lists the statements that stay as comments: I/O, FORMAT, STOP, file handling and PAUSE.
        /// Execute calls this after PureLine, so each prefix assumes one space after the keyword.
        /// WRITE( is matched anywhere in the line, so a logical IF that contains a WRITE also
        /// becomes a comment.
        /// </summary>
        private bool UnTreated(string inputString)
        {
            if (inputString.Contains("WRITE(")) return true;
            if (inputString.StartsWith("WRITE(")) return true;
            if (inputString.StartsWith("READ(")) return true;
            if (inputString.StartsWith("PRINT ")) return true;
            if (inputString.StartsWith("FORMAT(")) return true;
            if (inputString.Trim() == "STOP") return true;
            if (inputString.StartsWith("CLOSE ")) return true;
            if (inputString.StartsWith("OPEN ")) return true;
            if (inputString.StartsWith("REWIND ")) return true;
            if (inputString.StartsWith("BACKSPACE ")) return true;
            if (inputString.StartsWith("PAUSE ")) return true;
            return false;
        }

        /// <summary>
        /// 执行翻译程序
        /// </summary>
        /// <param name="maxlines">输入的程序行数不能超过这个数值</param>
        /// <param name="inputString">被翻译的程序代码字符串,程序之间用\r\n分隔</param>
        /// <returns>翻译完成的C#代码</returns>
        public string Execute(int maxlines, string inputString)
        {
            // Uppercasing first makes every later case-sensitive test, including the keyword and
            // function lookups, work on uppercase text; quoted strings are uppercased too. Each
            // early error returns a message wrapped in "!" instead of code, and the same message
            // goes to Err.
            string instr = inputString.ToUpper();
            string[] lines = instr.Split('\r', '\n');
            StringBuilder sb = new StringBuilder();
            string line = "";
            string firstValidLine = "";
            int lineNumbers = 0;
            foreach (string str in lines)
            {
                if (str.Trim() == "") continue;
                // Lines with fewer than three visible characters, including a lone "C", are
                // dropped entirely and not counted.
                if (str.Trim().Length < 3) continue;
                // In fixed form, a 'C' or '*' in column 1 marks a comment, and after ToUpper a
                // lowercase 'c' counts as well. A pending statement is flushed first, so the
                // comment keeps its place.
                if ((str.Substring(0, 1) == "C") || (str.Substring(0, 1) == "*"))
                {
                    if (line != "")
                    {
                        sb.AppendLine(line);
                        line = "";
                    }
                    sb.AppendLine("// " + str.Substring(1).Trim());
                }
                else
                {
                    // Columns 1 to 6 hold the label and the continuation mark, so the first
                    // statement text starts at index 6; a shorter line, or text in the label
                    // columns, is not fixed form.
                    if (str.Length < 7 || str.Substring(0, 5).Trim() != PureNumber(str.Substring(0, 5)).Trim())
                    {
                        Err.AppendLine("// 错误:语句必须从第7列开始,前5列只能是标号: " + str.Trim());
                        return "!语句必须从第7列开始,前5列只能是标号: " + str.Trim() + "!";
                    }
                    // Only the first statement's text is kept, and the check below requires it to
                    // start with SUBROUTINE or FUNCTION.
                    if (firstValidLine == "") firstValidLine = str.Substring(6).Trim();
                    // A character other than a space or '0' in column 6 marks a continuation, and
                    // columns 7 onward are appended to the pending statement. So "      X = A +"
                    // followed by "     &    B" joins as "      X = A +    B".
                    if ((str.Substring(5, 1) != " ") && str.Substring(5, 1) != "0")
                    {
                        line = line + str.Substring(6);
                    }
                    else
                    {
                        if (line != "")
                        {
                            sb.AppendLine(line);
                            line = "";
                        }
                        // A new statement keeps all its columns, so the second pass can read the
                        // label in columns 1 to 5.
                        line = str;
                    }
                }
                // Comment lines and statement lines both count toward maxlines.
                lineNumbers++;
            }
            if (line != "")
            {
                sb.AppendLine(line);
                line = "";
            }
            if (lineNumbers > maxlines)
            {
                Err.AppendLine("// 错误:您输入了太多行的程序,请不要超过" + maxlines + "行!");
                return "!您输入了太多行的程序,请不要超过" + maxlines + "行!";
            }
            if (firstValidLine == "")
            {
                Err.AppendLine("// 错误:您没有输入任何有效程序!");
                return "!您没有输入任何有效程序!";
            }
            if (!firstValidLine.StartsWith("SUBROUTINE ") && !firstValidLine.StartsWith("FUNCTION "))
            {
                Err.AppendLine("// 错误:输入的程序必须是SUBROUTINE或FUNCTION开始!");
                return "!输入的程序必须是SUBROUTINE或FUNCTION开始!";
            }
            CodeLines = 0;
            // Each joined line is now either a "//" comment or a statement at least seven
            // characters long, so Substring(6) below is in range.
            string[] nLines2 = sb.ToString().Split('\r', '\n');
            foreach (string str in nLines2)
            {
                if (str.Trim() == "") continue;
                CodeInfo ci = new CodeInfo();
                ci.Index = CodeLines;
                // Comment lines get the Comment style and keep their text. They are never labelled
                // and never translated.
                if (str.StartsWith("//") || str.Trim().Length < 1)
                {
                    ci.Type = (int)CodeStyle.Comment;
                    ci.Buffer = str.Trim();
                }
                else
                {
                    // Columns 7 onward hold the statement. PureLine normalizes the spacing before
                    // the prefix tests here and in Transfer.
                    ci.Buffer = PureLine(str.Substring(6));
                    if (UnTreated(ci.Buffer)) ci.Buffer = "// 本行未处理 " + ci.Buffer;
                    else
                    {
                        // Two-word spellings are folded into the single-word forms that Transfer
                        // and the handlers test for.
                        ci.Buffer = ci.Buffer.Replace("GO TO ", "GOTO ");
                        ci.Buffer = ci.Buffer.Replace("END IF", "ENDIF");
                        ci.Buffer = ci.Buffer.Replace("BLOCK DATA ", "BLOCK_DATA ");
                        ci.Buffer = ci.Buffer.Replace("DOUBLE PRECISION ", "DOUBLE ");
                        ci.Buffer = FormatLogical(ci.Buffer);
                    }
                    // Non-blank label columns mean a label, and columns 1 to 6 are parsed as an
                    // int. Only the first statement with a given label is kept in hashOflabels,
                    // and li.Line is its buffer index at this point.
                    if (str.Substring(0, 6) != "      ")
                    {
                        ci.Label = int.Parse(str.Substring(0, 6).Trim());
                        LabelInfo li = new LabelInfo();
                        li.Index = ci.Label;
                        li.Line = CodeLines;
                        li.Loop = 0;
                        li.Statement = ci.Buffer;
                        if (hashOflabels[li.Index] == null)
                        {
                            hashOflabels.Add(li.Index, li);
                        }
                    }
                }
                // Comment lines and statements alike take the next buffer slot, so label positions
                // match buffer indexes until LINES_SPLIT runs.
                CodeBuffer[CodeLines] = ci;
                CodeLines++;
            }
            // 处理数组变量
            for (int i = 0; i < CodeLines; i++)
            {
                // This identifier pass must finish before translation, because LINE_SUBROUTINE,
                // LINE_DO, LINE_DATA and WordsCheck all look names up in hashOfvars.
                string strInput = BufferGet(i);
                if (strInput.StartsWith("//")) continue;
                strInput = strInput.Trim();
                if (strInput.StartsWith("DIMENSION ")) VarDimension(strInput.Trim().Replace("DIMENSION ", ""), "");
                else if (strInput.StartsWith("REAL ")) VarDimension(strInput.Trim().Replace("REAL ", ""), "double");
                else if (strInput.StartsWith("INTEGER ")) VarDimension(strInput.Trim().Replace("INTEGER ", ""), "int");
                else if (strInput.StartsWith("DOUBLE ")) VarDimension(strInput.Trim().Replace("DOUBLE ", ""), "double");
                else if (strInput.StartsWith("LOGICAL ")) VarDimension(strInput.Trim().Replace("LOGICAL ", ""), "boolean");
                else if (strInput.StartsWith("COMPLEX ")) VarDimension(strInput.Trim().Replace("COMPLEX ", ""), "complex");
                else if (strInput.StartsWith("CHARACTER") && strInput.Contains("*"))
                {
                    // instr is reused as scratch space; the uppercased input is no longer needed.
                    instr = strInput.Trim().Replace("CHARACTER", "");
                    instr = Regex.Replace(instr, @"(\w)\*\d+", "$1").Replace("*", "").Trim();
                    int ds = instr.IndexOf(" ");
                    instr = instr.Substring(ds + 1);
                    VarDimension(instr.Trim(), "string");
                }
                else
                {
                    // Any other statement contributes each word that is not a keyword, an
                    // intrinsic, a known variable or a number and does not start with a digit;
                    // each such word is added as an untyped variable. In "X = ALPHA*1.5E3", X and
                    // ALPHA are added, while 1 and 5E3 are skipped.
                    string strLine2 = PureWords(strInput);
                    foreach (string str2 in strLine2.Split(' '))
                    {
                        if (str2.Trim() == "") continue;
                        if (IsKey(str2.Trim())) continue;
                        if (IsFunction(str2.Trim())) continue;
                        if (IsVar(str2.Trim())) continue;
                        if (PureNumber(str2.Trim()) == str2.Trim()) continue;
                        if (PureNumber(str2.Trim().Substring(0, 1)) == str2.Trim().Substring(0, 1)) continue;
                        VarsInfo vi = new VarsInfo();
                        vi.Name = str2.Trim();
                        hashOfvars.Add(vi.Name, vi);
                    }
                }
            }
            // 翻译所有行
            for (int i = 0; i < CodeLines; i++)
            {
                // Comment lines are skipped, and every other line is replaced by its translation.
                // The DO and computed GOTO handlers may also rewrite later labelled lines before
                // this loop reaches them.
                string strInput = BufferGet(i);
                if (strInput.StartsWith("//")) continue;
                // CodeCurrent names the current statement in the buffer error messages.
                CodeCurrent = strInput;
                BufferSet(i, Transfer(strInput, i));
            }
            // The remaining passes run in a fixed order. Declarations are inserted before the
            // split; semicolons and brackets are added once each piece is a line of its own; GOTOs
            // are examined after they end in ";"; and LINES_PUBLISH tidies the lines before
            // ToString indents them.
            LINES_VARS();
            LINES_SPLIT();
            LINES_ARRAY();
            LINES_GOTO_OPTIMIZATION();
            LINES_PUBLISH();
            return ToString();
        }


        #endregion

        #region 变量定义


        /// <summary>
        /// 翻译过程中的有效代码就存放在这个数组中
        /// </summary>
        private CodeInfo[] CodeBuffer;

        /// <summary>
        /// 输入或者的代码中有效代码的行数
        /// </summary>
        private int CodeLines = 0;

        /// <summary>
        /// 可以插入新定义变量的第一行
        /// </summary>
        private int FirstValidLine = -1;

        /// <summary>
        /// 当前正在处理的代码行
        /// </summary>
        private string CodeCurrent = "";

        /// <summary>
        /// 代码翻译过程中产生的错误
        /// </summary>
        public StringBuilder Err;

        #endregion

    }
}
