/*
 * Turns source text into a listing with one space between tokens, and for the Fortran languages it
 * rewrites dotted operators into C# ones. Execute splits the text into lines and sorts each
 * nonblank line into a comment, a preprocessor directive or code, based on LanguageName, and
 * carries a flag between lines while a block comment is open. Code lines pass through
 * Line_Removemark, Line_Preprocess, Line_Token and Line_Print in that order. The first token of
 * each line is printed either as a five-digit label or after a six-space indent. The Word_ lookups
 * read hashWords, a table of Words entries keyed by upper-case name.
 */
using System;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;


namespace Elvitra.Transfer
{    
    /// <summary>
    /// One entry of the keyword table; the Word_Is methods compare Type against "RESERVED",
    /// "DIMENSION", "PROGRAM" and "FUNCTION".
    /// </summary>
    public class Words
    {
        public string Name = "";
        public string Replace = "";
        public string Type = "";
    }

	public class Tokener
	{

        /// <summary>
        /// Keys are compared after ToUpper in every Word_Is method, so entries only match if their
        /// keys are stored in upper case.
        /// </summary>
        private Hashtable hashWords;	// same as Access Collection

        public string SubroutineName = "";
        public string SubroutineReturn = "";

        /// <summary>
        /// Most checks compare this value exactly, while some test a substring ("FORTRAN", "JAVA",
        /// "C"); with the default "TEXT" no comment or directive rules apply and code lines are
        /// only trimmed.
        /// </summary>
        public string LanguageName = "TEXT";
        public string LanguageOutput = "C#";


        public Tokener()
        {
            hashWords = new Hashtable();
        }


        ///////////////////////////////////////////////////////////////////
        // Line definition (Utilized by Line)
        ///////////////////////////////////////////////////////////////////
        private string Line_Preprocess(string v)
        {
            // For any language containing FORTRAN, the line is upper-cased and dotted operators
            // become spaced C# operators, so "IF (A.LT.B)" becomes "IF (A < B)" and the tokenizer
            // splits around them.
            string s = v;

            if (LanguageName.Contains("FORTRAN"))
            {
                // A tab would otherwise become a one-character token in Line_Token, because
                // Char_IsSpliter accepts only ' '.
                if (LanguageName == "FORTRAN77") s = s.Replace("\t", "      ");
                // Upper-casing comes first so the upper-case patterns below also match lower-case
                // source; GO TO, ELSE IF and END IF are merged so each is a single token.
                s = s.ToUpper();
                s = s.Replace("GO TO ","GOTO ");
                s = s.Replace("ELSE IF", "ELSEIF");
                s = s.Replace("END IF", "ENDIF");
                //
                s = s.Replace(".LT.", " < "); //less than
                s = s.Replace(".LE.", " <= "); //less than or equal
                s = s.Replace(".EQ.", " == "); //equal
                s = s.Replace(".NE.", " != "); //not equal
                s = s.Replace(".GT.", " > "); //greater than
                s = s.Replace(".GE.", " >= "); //greater than or equal
                //
                s = s.Replace(".EQV.", " == "); //equivalent
                s = s.Replace(".NEQV.", " != "); // != not equivalent
                //
                s = s.Replace(".AND.", " && "); // &&  logical and
                s = s.Replace(".NOT.", " ! "); // ! logical not
                s = s.Replace(".OR.", " || "); // || logical or
                //
                s = s.Replace(".TRUE.", " true ");
                s = s.Replace(".FALSE.", " false ");
                // The Fortran branch skips Trim; the added padding is harmless because
                // Line_TokenAdd drops empty tokens.
                return s;
            }

            return s.Trim();
        }
        private string Line_Removemark(string v)
        {
            int p;

            if (LanguageName == "C#" || LanguageName == "C" || LanguageName == "JAVA" || LanguageName == "JAVASCRIPT")
            {
                if (v.Contains("/*") && v.EndsWith("*/"))
                {
                    p = v.IndexOf("/*");
                    if (p == 0) return "";
                    else return v.Substring(0, p);
                }
  
            }
            if (LanguageName == "PASCAL")
            {
                if (v.Contains("{") && v.EndsWith("}"))
                {
                    p = v.IndexOf("{");
                    if (p == 0) return "";
                    else return v.Substring(0, p);
                }
                        
                if (v.Contains("(*") && v.EndsWith("*)"))
                {
                    p = v.IndexOf("(*");
                    if (p == 0) return "";
                    else return v.Substring(0, p);
                }

            }
            if (LanguageName.Contains("FORTRAN"))
            {
                if (v.Contains("!"))
                {
                    p = v.IndexOf("!");
                    if (p == 0) return "";
                    else return v.Substring(0, p);
                }                
                
            }
            return v;
        }
        private bool Line_MarkLine(string v)
        {
            // Execute passes the untrimmed line for FORTRAN77, so only a 'C' or '*' in column 1
            // marks a comment, and an indented statement beginning with C is still code; the line
            // is nonblank, so Substring(0,1) has a character to read.
            if (LanguageName == "FORTRAN77") if (v.Substring(0,1).ToUpper() == "C" || v.Substring(0, 1) == "*") return true;

            if (LanguageName == "C#") if (v.StartsWith("///") || v.StartsWith("//")) return true;
            if (LanguageName == "C") if (v.StartsWith("//")) return true;
            if (LanguageName == "JAVA") if (v.StartsWith("//")) return true;
            if (LanguageName == "JAVASCRIPT") if (v.StartsWith("//")) return true;
            if (LanguageName == "PASCAL") if (v.StartsWith("//")) return true;
            
            // For ASP and VB an apostrophe or REM in any case at the start makes the whole line a
            // comment.
            if (LanguageName == "ASP") if (v.StartsWith("'") || v.ToUpper().StartsWith("REM")) return true;
            if (LanguageName == "VB") if (v.StartsWith("'") || v.ToUpper().StartsWith("REM")) return true;

            return false;
        }
        /// <summary>
        /// Only an opener at the very start of the trimmed line counts; Execute then checks
        /// Line_MarkBlockEnd on the same line to decide whether block mode stays on.
        /// </summary>
        private bool Line_MarkBlockBegin(string v)
        {            
            if (LanguageName == "C#") if (v.StartsWith("/*")) return true;
            if (LanguageName == "C") if (v.StartsWith("/*")) return true;
            if (LanguageName == "JAVA") if (v.StartsWith("/*")) return true;
            if (LanguageName == "JAVASCRIPT") if (v.StartsWith("/*")) return true;
            if (LanguageName == "PASCAL") if (v.StartsWith("{") || v.StartsWith("(*")) return true;

            return false;
        }
        private bool Line_MarkBlockEnd(string v)
        {
            // Only the end of the trimmed line is tested, so a closer followed by code does not
            // end block mode.
            if (LanguageName == "C#") if (v.EndsWith("*/")) return true;
            if (LanguageName == "C") if (v.EndsWith("*/")) return true;
            if (LanguageName == "JAVA") if (v.EndsWith("*/")) return true;
            if (LanguageName == "JAVASCRIPT") if (v.EndsWith("*/")) return true;
            if (LanguageName == "PASCAL") if (v.EndsWith("}") || v.EndsWith("*)")) return true;

            return false;
        }
        private bool Line_Precompiler(string v)
        {

            // Lines starting with '#' are copied through by Execute unchanged and never tokenized.
            if (LanguageName == "C#") if (v.StartsWith("#")) return true;
            if (LanguageName == "C") if (v.StartsWith("#")) return true;
            return false;
        }

        ///////////////////////////////////////////////////////////////////
        // Character definition (Constant used by Line)
        ///////////////////////////////////////////////////////////////////
        private bool Char_IsSpliter(char v)
        {
            // Only a plain space separates tokens; tabs and other whitespace fall into
            // Line_Token's single-character branch.
            if (v == ' ') return true;            
            return false;
        }
        private bool Char_IsAlpha(char v)
        {
            // Only ASCII letters and '_' count, so any other letter becomes its own one-character
            // token.
            if (v >= 'a' && v <= 'z') return true;
            if (v >= 'A' && v <= 'Z') return true;
            if (v == '_') return true;
            return false;
        }
        private bool Char_IsDigital(char v)
        {
            if (v >= '0' && v <= '9') return true;
            return false;
        }

        private bool Char_IsEscape(char v)
        {
            // Contains("JAVA") matches both JAVA and JAVASCRIPT.
            if (LanguageName == "C#" || LanguageName == "C" || LanguageName.Contains("JAVA"))
                if (v == '\\') return true;

            return false;
        }
        private bool Char_IsString(char v)
        {
            // Either quote opens a literal, but Line_Token closes it only with the same kind,
            // tracked in cp.
            if (v == '\'') return true;
            if (v == '\"') return true;           
            return false;
        }

        ///////////////////////////////////////////////////////////////////
        // Word definition (Collection used by Line)
        ///////////////////////////////////////////////////////////////////
        private void Word_Load()
        {

        }
        private bool Word_IsReserved(string v)
        {
            // The Hashtable indexer returns null for a missing key, so an unknown word gives
            // false.
            if (hashWords[v.ToUpper()] != null)
            {
                Words w = (Words)hashWords[v.ToUpper()];
                if (w.Type == "RESERVED") return true;
            }
            return false;
        }
        private bool Word_IsDimension(string v)
        {
            if (hashWords[v.ToUpper()] != null)
            {
                Words w = (Words)hashWords[v.ToUpper()];
                if (w.Type == "DIMENSION") return true;
            }
            else return false;

            return false;
        }
        private bool Word_IsProgram(string v)
        {
            if (hashWords[v.ToUpper()] != null)
            {
                Words w = (Words)hashWords[v.ToUpper()];
                if (w.Type == "PROGRAM") return true;
            }
            return false;
        }        
        private bool Word_IsFunction(string v)
        {
            if (hashWords[v.ToUpper()] != null)
            {
                Words w = (Words)hashWords[v.ToUpper()];
                if (w.Type == "FUNCTION") return true;
            }
            return false;
        }
        private string Word_PureNumber(string v)
        {
            // Deletes every character that is not a digit or '@', so "A12" gives "12";
            // Line_TokenAdd compares the result with the input to test for an all-digit token.
            return Regex.Replace(v, @"[^\d@]", "");
        }

        ///////////////////////////////////////////////////////////////////
        // Line Definition (Main analyze method used by Source)
        ///////////////////////////////////////////////////////////////////
        private string Line_TokenAdd(ref ArrayList tk, string str)
        {
            // Always returns "", so callers write ts = Line_TokenAdd(...) to clear their buffer.
            // tk.Count == 1 means only the index is present, so this is the line's first token:
            // "10" is stored as "00010", while "X" becomes "      X", the same width as a label
            // plus its separating space.
            if (str != "")
            {
                if (tk.Count == 1)
                {
                    // Word_PureNumber keeps only digits and '@', so "1.5" yields "15", does not
                    // match, and is treated as a word; so are "@" and numbers too large for an int.
                    int label;
                    if (Word_PureNumber(str) == str && int.TryParse(str, out label))
                        tk.Add(string.Format("{0:D5}", label));
                    else
                        tk.Add("      " + str);
                    return "";
                }
                tk.Add(str);
            }                
            return "";
        }
        /// <summary>
        /// Builds [index, tokens...]. A run of letters, digits and '.' forms one token, a quoted
        /// literal stays whole with its quotes, and every other character is a token of its own, so
        /// "X=Y+1" yields X, =, Y, +, 1.
        /// </summary>
        private ArrayList Line_Token(int idx, string v)
        {
            // Comments are cut first, so the '!' that .NE. and .NOT. turn into is not taken
            // for a Fortran comment.
            v = Line_Removemark(v);
            v = Line_Preprocess(v);

            char[] cs = v.ToCharArray();
            ArrayList tk = new ArrayList();
            // The index sits at tk[0], which is what makes Line_TokenAdd's Count == 1 test mean
            // "first real token".
            tk.Add(string.Format("{0:D5}", idx));

            char cp = ' ';
            string ts = "";

            for (int i = 0; i < cs.Length; i++)
            {

                if (Char_IsSpliter(cs[i]))
                {
                    ts = Line_TokenAdd(ref tk, ts);
                    cp = ' ';
                }
                else if (Char_IsAlpha(cs[i]))
                {
                    ts += cs[i].ToString();
                }
                else if (Char_IsDigital(cs[i]))
                {
                    ts += cs[i].ToString();
                }
                else if (Char_IsString(cs[i]))
                {
                    // Any pending word is flushed, the literal starts with its opening quote, and
                    // i moves past the quote.
                    ts = Line_TokenAdd(ref tk, ts);
                    ts = cs[i].ToString();
                    cp = cs[i];
                    i++;
                    while (i < cs.Length)
                    {
                        // For C#, C and the JAVA languages, a backslash and the next character are
                        // taken as a pair, so an escaped quote does not close the literal.
                        if (Char_IsEscape(cs[i]) && i + 1 < cs.Length)
                        {
                            ts = ts + cs[i].ToString() + cs[i + 1].ToString();
                            i += 2;
                            continue;
                        }

                        // On the matching quote the whole literal is added and the loop breaks
                        // with i on the quote; the for loop's i++ then moves past it.
                        if (cs[i] == cp)
                        {
                            ts += cs[i].ToString();
                            ts = Line_TokenAdd(ref tk, ts);
                            break;
                        }
                        else
                        {
                            ts += cs[i].ToString();
                            i++;
                        }

                    }
                    // After a break ts is already "", so this only adds a literal that reached the
                    // end of the line unclosed.
                    ts = Line_TokenAdd(ref tk, ts);
                    cp = ' ';
                }
                else if (cs[i] == '.')
                {
                    // A '.' joins the current token, so numbers such as 1.5 and any dotted words
                    // left over stay whole.
                    ts += cs[i].ToString();
                }
                else
                {
                    // Any other character ends the pending token and is added as a token of its
                    // own.
                    ts = Line_TokenAdd(ref tk, ts);
                    ts = cs[i].ToString(); 
                    ts = Line_TokenAdd(ref tk, ts);
                    cp = ' ';
                }

            }

            // Flushes whatever token is still open at the end of the line.
            ts = Line_TokenAdd(ref tk, ts);            
            return tk;
        }

        /// <summary>
        /// Prints every token after the index, each followed by a space, so
        /// ["00003","00010","CONTINUE"] gives "00010 CONTINUE " with a trailing space.
        /// </summary>
        private string Line_Print(ArrayList tk)
        {
            StringBuilder sb = new StringBuilder();

            for (int j = 1; j < tk.Count; j++)  // don't print j=0 'IDX'
            {
                sb.Append(tk[j] + " ");
            }

            return sb.ToString();
        }

        ///////////////////////////////////////////////////////////////////
        // Internal mark transfer. used by Source
        ///////////////////////////////////////////////////////////////////   
        string Transfer_Marks(string v)
        {
            if (LanguageName.Contains("C"))
            {
                if (v.StartsWith("///")) return v;
                else
                {
                    v = v.Replace("/*", "");
                    v = v.Replace("*/", "");
                    return "// " + v;
                }
            }
            else if (LanguageName == "FORTRAN77")
            {
                return "// " + v.Substring(1);
            }
            else return v;
        }
        ///////////////////////////////////////////////////////////////////
        // Main analyze method
        ///////////////////////////////////////////////////////////////////   
        public string Execute(string Source, bool delSpace, bool delMarks)
        {            
            // The text is split on '\n' only; a '\r' left at the end of a line is removed by the
            // Trim calls below.
            string[] v = Source.Split(new char[] { '\n' });                                              

            StringBuilder buf = new StringBuilder();
            // While true, lines are only echoed as comments, and this is tested before everything
            // else, so text inside a block comment is never tokenized or taken as a directive.
            bool marksmodel;   //block mark model
            // Counts only the lines sent to Line_Token, starting at 1; comment, directive and
            // blank lines do not advance it.
            int k = 1;
            
            marksmodel = false;
            foreach (string Lin in v)
            {
                if (Lin.Trim() != "")
                {                    
                    string t = Lin.Trim();
                    string q = t;
                    if (LanguageName == "FORTRAN77") q = Lin;   //fmt issue
                    if (marksmodel)
                    {
                        // The closing line is still emitted as a comment before block mode ends.
                        if (Line_MarkBlockEnd(t)) marksmodel = false;
                        if (!delMarks) buf.AppendLine(Transfer_Marks(t));                        
                    }
                    else if (Line_MarkLine(q))  //mark line comment   
                    {
                        if (!delMarks) buf.AppendLine(Transfer_Marks(t));                        
                    }                    
                    else if (Line_Precompiler(t))  //#define
                    {
                        // Directives are kept even when delMarks is set.
                        buf.AppendLine(t);
                    }                    
                    else if (Line_MarkBlockBegin(t))   // block comment begin
                    {                        
                        if (!delMarks) buf.AppendLine(Transfer_Marks(t));
                        // When the opener and closer are on the same line, block mode is never
                        // entered.
                        if (Line_MarkBlockEnd(t))  // *//
                        {
                            marksmodel = false;
                        }
                        else marksmodel = true;
                        
                    }                    
                    else      // Analyze by token
                    {                          
                        ArrayList tk = Line_Token(k,t);
                        buf.AppendLine(Line_Print(tk));
                        k++;
                    }
                }
                else // blank line
                {
                    // Lines holding only whitespace also count as blank here.
                    if (!delSpace) buf.AppendLine("");
                }
                
            }
            return buf.ToString();
        }       
        
	}
}
