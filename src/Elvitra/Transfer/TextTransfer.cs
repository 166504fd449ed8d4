/*
 * Turns plain text into code that prints it line by line in several web and scripting languages,
 * or into HTML, an HTML table, a tidied listing, an MD5 hex digest or a DES-encrypted Base64
 * string, and pulls text or HTML out of Word, Excel and PowerPoint files through Office COM
 * automation. Each language generator splits its input on '\n', can skip blank lines, passes each
 * line through PureLine to escape it for a double-quoted literal, and wraps it in that language's
 * output statement. Office2Text and Office2Html pick a private reader by file extension; the
 * reader starts the Office application, walks paragraphs, cells or slide shapes, then closes it.
 * Html2Html re-indents HTML in two passes and leaves script and style bodies as they are. The only
 * shared field is the fixed byte array used as the encryption IV.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Excel = Microsoft.Office.Interop.Excel;
using Word = Microsoft.Office.Interop.Word;
using PowerP = Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;

namespace Elvitra.Transfer
{
    public static class TextTransfer
    {
        /// <summary>
        /// Eight bytes passed as the DES initialization vector in Text2BASE64; DES works on 8-byte
        /// blocks, so the IV must be exactly this length.
        /// </summary>
        static byte[] PublicKeys = { 0x21, 0x43, 0x65, 0x87, 0xA0, 0xAB, 0xCD, 0xEF };

        #region 私有函数
        /// <summary>
        /// Escapes one line so it can sit inside a double-quoted string literal of the named
        /// language. Language keys other than "asp" and "vb.net" ("js", "jsp", "c#", "sws", "php",
        /// "perl") all take the backslash branch.
        /// </summary>
        static string PureLine(string language, string v)
        {
            string s = v;
            // VBScript and VB.NET escape a quote by doubling it, so `say "hi"` becomes `say
            // ""hi""`.
            if (language == "asp" || language == "vb.net") s = s.Replace("\"", "\"\"");
            else
            {
                // Backslashes are doubled before quotes get escaped; in the reverse order, the
                // backslash added before each quote would be doubled too, and `a"b` would come out
                // as `a\\"b`.
                s = s.Replace("\\", "\\\\");
                s = s.Replace("\"", "\\\"");
            }
            // PHP和Perl的双引号字符串会展开$变量，Perl还会展开@数组
            if (language == "php" || language == "perl") s = s.Replace("$", "\\$");
            // Runs after the backslash step, so the backslashes added here are not doubled again;
            // `a@b $x` becomes `a\@b \$x` for Perl.
            if (language == "perl") s = s.Replace("@", "\\@");
            // Splitting CRLF text on '\n' leaves a '\r' on each piece; removing it here keeps a
            // carriage return out of the generated literal, and TrimEnd then drops trailing
            // whitespace.
            s = s.Replace("\r", "");
            return s.TrimEnd();
        }
        #endregion

        // 文本中回车为分隔符进行拆分
        // 各种语言
        #region 各种语言
        // 1 Javascript
        public static string Text2Javascript(bool delSpace, string src)
        {
            // Split only on '\n'. Empty input still gives one empty element, so without delSpace
            // the output holds one statement that writes just "<br>".
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<script language=\"javascript\">");
            foreach (string i in a)
            {
                // With delSpace, empty and whitespace-only lines produce nothing; without it they
                // still emit a "<br>" write, which keeps the vertical spacing.
                if (delSpace && i.Trim() == "") continue;
                // Example: the line `He said "hi"` becomes document.write("He said \"hi\"<br>");
                sb.AppendLine("document.write(\"" + PureLine("js", i) + "<br>\");");
            }
            sb.AppendLine("</script>");
            return sb.ToString();
        }

        // 2 ASP(VBScript)
        public static string Text2ASP(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<%");
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // Example: `say "hi"` becomes Response.Write("say ""hi""<br>") using VBScript
                // quote doubling.
                sb.AppendLine("Response.Write(\"" + PureLine("asp", i) + "<br>\")");
            }
            sb.AppendLine("%>");
            return sb.ToString();
        }

        // 3 PHP
        public static string Text2PHP(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // Example: `cost $5` becomes echo "cost \$5<br>"; so PHP does not expand $5 as a
                // variable.
                sb.AppendLine("echo \"" + PureLine("php", i) + "<br>\";");
            }
            return sb.ToString();
        }

        // 4 JSP
        public static string Text2JSP(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // Uses the backslash escaping, since "jsp" is not one of the quote-doubling keys.
                sb.AppendLine("out.println(\"" + PureLine("jsp", i) + "<br>\");");
            }
            return sb.ToString();
        }

        // 5 Perl
        public static string Text2Perl(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // Both $ and @ are escaped here, so Perl interpolates neither scalars nor arrays
                // in the printed line.
                sb.AppendLine("print \"" + PureLine("perl", i) + "<br>\";");
            }
            return sb.ToString();
        }

        // 6 VBNET
        public static string Text2VBNET(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // Same quote doubling as Text2ASP, because PureLine treats "vb.net" like "asp".
                sb.AppendLine("Response.Write(\"" + PureLine("vb.net", i) + "<br>\")");
            }
            return sb.ToString();
        }

        // 7 CSHARP
        public static string Text2CSharp(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // Unlike Text2ASPX, no "<br>" is added, so consecutive lines run together in the
                // rendered page.
                sb.AppendLine("Response.Write(\"" + PureLine("c#", i) + "\");");
            }
            return sb.ToString();
        }

        // 8 ASPX
        public static string Text2ASPX(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // Same C# escaping as Text2CSharp, plus a "<br>" after each line.
                sb.AppendLine("Response.Write(\"" + PureLine("c#", i) + "<br>\");");
            }
            return sb.ToString();
        }

        // 9 函数方式
        public static string Text2Function(bool delSpace, string src)
        {
            // Wraps the lines in the source of a C# method named Echo that rebuilds the text with
            // a StringBuilder and returns it.
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("public string Echo()");
            sb.AppendLine("{");
            sb.AppendLine("   StringBuilder sb = new StringBuilder();");
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // The generated code calls AppendLine, so Echo's result keeps one line break per
                // input line and has no HTML breaks.
                sb.AppendLine("   sb.AppendLine(\"" + PureLine("c#", i) + "\");");
            }
            sb.AppendLine("   return sb.ToString();");
            sb.AppendLine("}");
            return sb.ToString();
        }

        // 10 SWS
        public static string Text2SWS(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // "sws" falls into PureLine's backslash branch, so quotes come out as \" here.
                sb.AppendLine("STRING \"" + PureLine("sws", i) + "<br>\"");
            }
            return sb.ToString();
        }

        // 11 HTML
        public static string Text2Html(bool delSpace, string src)
        {
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string i in a)
            {
                if (delSpace && i.Trim() == "") continue;
                // The line is neither escaped nor trimmed, so markup in the input reaches the
                // output as is, and a trailing '\r' from CRLF input stays just before "<br>".
                sb.AppendLine(i + "<br>");
            }
            return sb.ToString();
        }

        // 12 Table
        public static string Text2Table(bool delSpace, string src)
        {
            // No delSpace flag: blank lines are always skipped, and each remaining line becomes
            // one table row.
            string[] a = src.Split('\n');
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<table width=\"100%\" cellpadding=0 cellspacing=0 style=\"border-collapse:collapse;padding:3px;\">");
            foreach (string i in a)
            {
                if (i.Trim() == "") continue;
                // Splits on single spaces only; tabs do not separate cells, and rows may end up
                // with different cell counts.
                string[] s = i.Trim().Split(' ');
                sb.AppendLine("   <tr>");
                foreach (string j in s)
                {
                    // Runs of spaces give empty pieces, and skipping them makes the run act as one
                    // separator: "a  b" splits into "a", "", "b" and yields two cells.
                    if (j == "") continue;
                    sb.AppendLine("      <td>" + j + "</td>");
                }
                sb.AppendLine("   </tr>");
            }
            sb.AppendLine("</table>");
            return sb.ToString();
        }

        // 13 MD5 编码
        /// <summary>
        /// MD5编码
        /// </summary>
        public static string Text2MD5(string inputString)
        {
            MD5 md5 = MD5.Create();
            // Encoding.Default depends on the runtime and system code page, so non-ASCII text can
            // hash differently on different machines. BitConverter gives "AB-CD-..." in uppercase;
            // removing the hyphens and lowercasing leaves 32 lowercase hex characters.
            string hash = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(inputString))).Replace("-", "");
            return hash.ToLower();
     
        }

        // 13 BASE64 编码
        public static string Text2BASE64(string src)
        {
            try
            {
                // The first line holds the key and the second the plaintext; any further lines are
                // ignored. Problems come back as message strings, not exceptions.
                string[] a = src.Split('\n');
                if (a.Length < 2) return "请输入私钥与加密字符串";
                string privateKey = a[0].Trim();
                // Keys shorter than 8 characters are turned away with a message.
                if (privateKey.Length < 8) return "第1行输入的私钥必须超过8个字母";
                string plainText = a[1].Trim();
                // Only the first 8 characters are used. If they include non-ASCII characters, the
                // UTF-8 bytes exceed 8, DES rejects the key in CreateEncryptor, and the catch
                // below turns that into a failure message.
                byte[] mKey = System.Text.Encoding.UTF8.GetBytes(privateKey.Substring(0, 8));
                byte[] mInitVector = PublicKeys;
                byte[] mData = System.Text.Encoding.UTF8.GetBytes(plainText);

                // DESCryptoServiceProvider defaults to CBC mode with PKCS7 padding, so the
                // ciphertext length is the plaintext byte count rounded up to the next multiple of
                // 8, always adding at least one byte.
                DESCryptoServiceProvider mProvider = new DESCryptoServiceProvider();
                MemoryStream mStream = new MemoryStream();
                CryptoStream mCStream = new CryptoStream(mStream, mProvider.CreateEncryptor(mKey, mInitVector), CryptoStreamMode.Write);

                mCStream.Write(mData, 0, mData.Length);
                // FlushFinalBlock writes the last padded block; without it mStream would lack the
                // final 8 bytes. Example: 5 plaintext bytes give 8 cipher bytes (12 Base64
                // characters), and 8 bytes give 16 (24 characters).
                mCStream.FlushFinalBlock();

                return Convert.ToBase64String(mStream.ToArray());
            }catch (Exception f){
                // Any failure returns this prefixed message in place of ciphertext, so a caller
                // can tell the two apart only by the content.
                return "加密失败:" + f.Message;
            }
            
        }

        // 14 整理页面代码
        public static string Text2Text(string inputString)
        {
            // Prepends a small boxed banner, then keeps each non-blank line trimmed on both sides,
            // so leading indentation is lost.
            string[] a = inputString.Split('\n');
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("");
            sb.AppendLine("┌─┬───────┐");
            sb.AppendLine("│２│瘦身＋排版文本│");
            sb.AppendLine("└─┴───────┘");
       
            foreach (string i in a)
            {
                if (i.Trim() == "") continue;
                sb.AppendLine(i.Trim());
            }
            return sb.ToString();
        }

        #endregion

        // 公共函数
        #region 公共函数
        // Word代码转为Text格式
        static string Word2Text(object fileName)
        {
            // The parameter is object because Documents.Open takes its file name by ref object. A
            // missing file returns a message string instead of throwing.
            if (!File.Exists((string)fileName)) return "没有找到" + fileName + "文件!";
            StringBuilder sb = new StringBuilder();
            object missing = System.Type.Missing;
            try
            {
                // Starts a separate, hidden Word instance on each call.
                Word._Application app = new Word.ApplicationClass();
                app.Visible = false;
                Word._Document doc = app.Documents.Open(
                        ref fileName, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing);
                // Word collections are 1-based, hence Paragraphs[i + 1] for i running from 0.
                for (int i = 0; i < doc.Paragraphs.Count; i++)
                {
                    try
                    {
                        // Range.Text includes the paragraph mark, which Trim removes. If one
                        // paragraph throws, its exception text goes into the output and the loop
                        // moves on.
                        if (doc.Paragraphs[i + 1].Range != null) sb.AppendLine(doc.Paragraphs[i + 1].Range.Text.Trim());
                    }
                    catch (Exception f)
                    {
                        sb.AppendLine(f.ToString());
                    }


                }

                // The same save option goes to both Close and Quit. Both calls sit inside the try,
                // so an exception during Open skips them and only the exception text is returned.
                object saveOption = Word.WdSaveOptions.wdPromptToSaveChanges;
                doc.Close(ref saveOption, ref missing, ref missing);
                app.Quit(ref saveOption, ref missing, ref missing);

            }
            catch (Exception f)
            {
                sb.AppendLine(f.ToString());
            }
            return sb.ToString();
        }

        // Excel代码转为Text格式
        static string Excel2Text(string fileName)
        {
            // Unlike the Word and PowerPoint readers, this method has try/finally with no catch,
            // so Excel errors reach the caller once cleanup has run.
            if (!File.Exists(fileName)) return "没有找到" + fileName + "文件!";
            StringBuilder sb = new StringBuilder();
            Excel.Application excel = null;
            Excel.Workbooks wbss = null;
            Excel.Workbook wbs = null;
            Excel.Worksheet sheet = null;
            Excel.Range vRange = null;
            object missing = System.Reflection.Missing.Value;
            try
            {
                excel = new Excel.ApplicationClass();
                // DisplayAlerts = false keeps Excel from showing dialogs that would block the
                // automated session.
                excel.UserControl = true;
                excel.DisplayAlerts = false;
                excel.Application.Workbooks.Open(fileName,
                missing, missing, missing, missing, missing, missing, missing, missing
                , missing, missing, missing, missing, missing, missing);
                wbss = excel.Workbooks;
                // Takes the first workbook (1-based) of the application's collection after the
                // Open call.
                wbs = wbss[1];

                // Worksheets are indexed from 1, hence i + 1.
                for (int i = 0; i < wbs.Worksheets.Count; i++)
                {
                    sheet = (Excel.Worksheet)wbs.Worksheets[i + 1];
                    if (sheet == null) break;
                    int rows = sheet.UsedRange.Rows.Count;
                    int columns = sheet.UsedRange.Columns.Count;
                    // A sheet reporting no rows or columns ends the whole sheet loop, so no later
                    // sheet is read.
                    if (rows < 1 || columns < 1) break;


                    // Cells are addressed from A1; with counts of 3 rows and 2 columns the loops
                    // read A1 through B3.
                    for (int r = 0; r < rows; r++)
                    {
                        for (int n = 0; n < columns; n++)
                        {
                            // Passing the same cell as both corners yields a one-cell range; Text
                            // is the cell's displayed, formatted text.
                            vRange = sheet.get_Range(sheet.Cells[r + 1, n + 1], sheet.Cells[r + 1, n + 1]);
                            if (vRange != null)
                            {
                                // Each cell is followed by one space and each row by a line break,
                                // so a row holding "1" and "x" gives "1 x " and a newline.
                                sb.Append(vRange.Text + " ");
                            }
                            else
                            {
                                sb.Append(" ");
                            }

                        }
                        sb.AppendLine("");
                    }

                }

            }
            finally
            {
                // Cleanup nests from the application inward and releases objects innermost first
                // (range, sheet, workbook, workbook collection, application), each only when the
                // object that contains it was created.
                if (excel != null)
                {
                    if (wbss != null)
                    {
                        if (wbs != null)
                        {
                            if (sheet != null)
                            {
                                if (vRange != null)
                                {
                                    if (Marshal.IsComObject(vRange)) Marshal.ReleaseComObject(vRange);
                                    vRange = null;
                                }
                                if (Marshal.IsComObject(sheet)) Marshal.ReleaseComObject(sheet);
                                sheet = null;
                            }
                            // Closes the workbook without saving (SaveChanges = false).
                            wbs.Close(false, missing, missing);
                            if (Marshal.IsComObject(wbs)) Marshal.ReleaseComObject(wbs);
                            wbs = null;
                        }
                        wbss.Close();
                        if (Marshal.IsComObject(wbss)) Marshal.ReleaseComObject(wbss);
                        wbss = null;
                    }
                    excel.Application.Workbooks.Close();
                    excel.Quit();
                    if (Marshal.IsComObject(excel)) Marshal.ReleaseComObject(excel);
                    excel = null;
                    // Forces a collection so runtime callable wrappers that were not released
                    // explicitly are finalized as well.
                    GC.Collect();
                }
            }
            return sb.ToString();
        }

        // Powerpoint 代码转为Text格式
        static string Powerpoint2Text(string fileName)
        {
            if (!File.Exists(fileName)) return "没有找到" + fileName + "文件!";
            StringBuilder sb = new StringBuilder();
            try
            {
                PowerP.Application ppApp = new PowerP.ApplicationClass();
                // The arguments are ReadOnly, Untitled and WithWindow, so the presentation opens
                // read-only with no window.
                PowerP.Presentation ppPres = ppApp.Presentations.Open(fileName, MsoTriState.msoCTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
                foreach (PowerP.Slide slide in ppPres.Slides)
                {
                    // Shapes without a text frame, such as pictures, and text frames with no text
                    // are skipped; text is taken in the slide and shape order of the collections.
                    foreach (PowerP.Shape shape in slide.Shapes)
                        if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                            if (shape.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                sb.AppendLine(shape.TextFrame.TextRange.Text);
                            }
                }
                ppPres.Close();
                ppApp.Quit();
            }
            catch (Exception f)
            {
                sb.AppendLine(f.ToString());
            }
            return sb.ToString();
        }


        // Word代码转为Html格式
        static string Word2Html(object fileName)
        {
            // A missing file returns a plain message, not an HTML page.
            if (!File.Exists((string)fileName)) return "没有找到" + fileName + "文件!";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            sb.AppendLine("<title>" + fileName + "</title>");
            // The page declares gb2312, so whatever writes this string out should encode it to
            // match.
            sb.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\" />");
            sb.AppendLine("<meta name=\"generator\" content=\"Codingrapg of generator.example\">");
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");
            object missing = System.Type.Missing;
            // Word is started outside the try, so a failure to launch it reaches the caller
            // instead of being appended to the page.
            Word._Application app = new Word.ApplicationClass();
            app.Visible = false;
            try
            {
                Word._Document doc = app.Documents.Open(
                        ref fileName, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing, ref missing, ref missing,
                        ref missing);
                for (int i = 0; i < doc.Paragraphs.Count; i++)
                {

                    try
                    {
                        // Each paragraph ends with "<br>"; there is no Range null check here, but
                        // the per-paragraph catch keeps the loop going.
                        sb.AppendLine(doc.Paragraphs[i + 1].Range.Text.Trim() + "<br>");
                    }
                    catch (Exception f)
                    {
                        sb.AppendLine(f.ToString());
                    }

                }

                object saveOption = Word.WdSaveOptions.wdPromptToSaveChanges;
                doc.Close(ref saveOption, ref missing, ref missing);
                app.Quit(ref saveOption, ref missing, ref missing);

            }
            catch (Exception f)
            {
                sb.AppendLine(f.ToString());
            }
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }

        // Excel代码转为Html格式
        static string Excel2Html(string fileName)
        {
            // Same flow as Excel2Text, but each sheet becomes its own bordered HTML table.
            if (!File.Exists(fileName)) return "没有找到" + fileName + "文件!";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            sb.AppendLine("<title>" + fileName + "</title>");
            sb.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\" />");
            sb.AppendLine("<meta name=\"generator\" content=\"Codingrapg of generator.example\">");
            sb.AppendLine("</head>");
            sb.AppendLine("<body>");

            Excel.Application excel = null;
            Excel.Workbooks wbss = null;
            Excel.Workbook wbs = null;
            Excel.Worksheet sheet = null;
            Excel.Range vRange = null;
            object missing = System.Reflection.Missing.Value;
            try
            {
                excel = new Excel.ApplicationClass();
                excel.UserControl = true;
                excel.DisplayAlerts = false;
                excel.Application.Workbooks.Open(fileName,
                missing, missing, missing, missing, missing, missing, missing, missing
                , missing, missing, missing, missing, missing, missing);
                wbss = excel.Workbooks;
                wbs = wbss[1];

                for (int i = 0; i < wbs.Worksheets.Count; i++)
                {
                    sheet = (Excel.Worksheet)wbs.Worksheets[i + 1];
                    if (sheet == null) break;
                    int rows = sheet.UsedRange.Rows.Count;
                    int columns = sheet.UsedRange.Columns.Count;
                    if (rows < 1 || columns < 1) break;

                    // One table per sheet, followed by a "<br>" to separate the tables.
                    sb.AppendLine("<table width=\"100%\" cellpadding=0 cellspacing=0 border=1 bordercolor=\"#888888\" style=\"border-collapse:collapse;padding:4px;\">");

                    for (int r = 0; r < rows; r++)
                    {
                        sb.AppendLine("<tr>");
                        for (int n = 0; n < columns; n++)
                        {
                            // One "<td>" per cell over the same A1-based grid; an empty cell gives
                            // an empty td with no placeholder.
                            vRange = sheet.get_Range(sheet.Cells[r + 1, n + 1], sheet.Cells[r + 1, n + 1]);
                            if (vRange != null)
                            {
                                sb.AppendLine("<td>" + vRange.Text + "</td>");
                            }
                            else
                            {
                                sb.AppendLine("<td></td>");
                            }

                        }
                        sb.AppendLine("</tr>");
                    }
                    sb.AppendLine("</table>");
                    sb.AppendLine("<br>");
                }

            }
            finally
            {
                // Same release order as Excel2Text. The closing body and html tags below are added
                // only when no exception escapes, since this try also has no catch.
                if (excel != null)
                {
                    if (wbss != null)
                    {
                        if (wbs != null)
                        {
                            if (sheet != null)
                            {
                                if (vRange != null)
                                {
                                    if (Marshal.IsComObject(vRange)) Marshal.ReleaseComObject(vRange);
                                    vRange = null;
                                }
                                if (Marshal.IsComObject(sheet)) Marshal.ReleaseComObject(sheet);
                                sheet = null;
                            }
                            wbs.Close(false, missing, missing);
                            if (Marshal.IsComObject(wbs)) Marshal.ReleaseComObject(wbs);
                            wbs = null;
                        }
                        wbss.Close();
                        if (Marshal.IsComObject(wbss)) Marshal.ReleaseComObject(wbss);
                        wbss = null;
                    }
                    excel.Application.Workbooks.Close();
                    excel.Quit();
                    if (Marshal.IsComObject(excel)) Marshal.ReleaseComObject(excel);
                    excel = null;
                    GC.Collect();
                }
            }
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }

        // Powerpoint 代码转为Html格式
        static string Powerpoint2Html(string fileName)
        {
            if (!File.Exists(fileName)) return "没有找到" + fileName + "文件!";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">");
            sb.AppendLine("<html>");
            sb.AppendLine("<head>");
            sb.AppendLine("<title>" + fileName + "</title>");
            sb.AppendLine("<meta http-equiv=\"content-type\" content=\"text/html; charset=gb2312\" />");
            sb.AppendLine("<meta name=\"generator\" content=\"Codingrapg of generator.example\">");
            sb.AppendLine("</head>");
            sb.AppendLine("<style>");
            // The style targets the id that each slide's div carries, giving every slide a fixed
            // 640x480 box.
            sb.AppendLine("#Presentation { width:640px;height:480px;font-size:14px;line-height:20px;padding:10px;margin-top:20px; }");
            sb.AppendLine("</style>");
            sb.AppendLine("<body>");
            try
            {
                PowerP.Application ppApp = new PowerP.ApplicationClass();
                PowerP.Presentation ppPres = ppApp.Presentations.Open(fileName, MsoTriState.msoCTrue, MsoTriState.msoFalse, MsoTriState.msoFalse);
                foreach (PowerP.Slide slide in ppPres.Slides)
                {
                    // Each slide becomes one div; its text shapes go inside as raw text lines, one
                    // per shape.
                    sb.AppendLine("<div id=\"Presentation\">");
                    foreach (PowerP.Shape shape in slide.Shapes)
                        if (shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                            if (shape.TextFrame.HasText == Microsoft.Office.Core.MsoTriState.msoTrue)
                            {
                                sb.AppendLine(shape.TextFrame.TextRange.Text);
                            }
                    sb.AppendLine("</div>");
                }
                ppPres.Close();
                ppApp.Quit();
            }
            catch (Exception f)
            {
                sb.AppendLine(f.ToString());
            }
            sb.AppendLine("</body>");
            sb.AppendLine("</html>");
            return sb.ToString();
        }



        #endregion

        #region 页面预览
        // 15 全体转为Text格式
        public static string Office2Text(object file)
        {
            // The cast throws if file is not a string. ToUpper makes the extension check
            // case-insensitive: "report.Doc" goes to Word2Text, while "report.docx" matches none
            // of the three and returns an empty string.
            string fileName = (string)file;
            // word操作
            if (fileName.ToUpper().EndsWith(".DOC")) return Word2Text(fileName);
            // excel
            else if (fileName.ToUpper().EndsWith(".XLS")) return Excel2Text(fileName);
            // powerpoint
            else if (fileName.ToUpper().EndsWith(".PPT")) return Powerpoint2Text(fileName);
            else return "";
        }

        // 16 文档word,ppt,xls全部转换到 Html 格式
        public static string Office2Html(object file)
        {
            // Same case-insensitive dispatch as Office2Text, but to the HTML readers; other
            // extensions return an empty string.
            string fileName = (string)file;
            // word操作
            if (fileName.ToUpper().EndsWith(".DOC")) return Word2Html(fileName);
            // excel
            else if (fileName.ToUpper().EndsWith(".XLS")) return Excel2Html(fileName);
            // powerpoint
            else if (fileName.ToUpper().EndsWith(".PPT")) return Powerpoint2Html(fileName);
            else return "";
        }

        // 17 对 Html 和 Javascript 代码的优化排版
        public static string Html2Html(bool delSpace, string inputString)
        {
            string[] a = inputString.Split('\n');
            StringBuilder sb = new StringBuilder();
            // True between an opening script or style line and its closing line; lines in that
            // span are passed through without reformatting.
            bool HtmlScript = false;
            string v,n,t,s;
            int i;

            // =============
            // 第1次预处理
            // =============
            foreach (string w in a)
            {
                if (w.Trim() == "") continue;
                // Lowercased and stripped of spaces so "< SCRIPT" and "<Style" match the checks; w
                // itself is appended unchanged.
                v = w.ToLower().Replace(" ", "");

                // 处理 <script开始行
                if (v.StartsWith("<script"))
                {
                    HtmlScript = true;
                    // Every branch of this first pass appends the line unchanged, so the net
                    // effect is dropping blank lines.
                    sb.AppendLine(w);
                }
                // 处理 </script>开始行
                else if (v.StartsWith("</script>"))
                {
                    HtmlScript = false;
                    sb.AppendLine(w);
                } // style
                else if (v.StartsWith("<style"))
                {
                    HtmlScript = true;
                    sb.AppendLine(w);
                }// style
                else if (v.StartsWith("</style>"))
                {
                    HtmlScript = false;
                    sb.AppendLine(w);
                }
                else if (HtmlScript)
                {
                    sb.AppendLine(w);
                }
                else
                {
                    sb.AppendLine(w);
                }
            }

            // =============
            // 第2次预处理
            // =============
            string r = sb.ToString();
            // AppendLine ends lines with Environment.NewLine, so on Windows each piece split on
            // '\n' keeps a trailing '\r'; the tag and text branches below trim it off, while
            // script and style lines keep it.
            string[] b = r.Split('\n');

            sb.Remove(0, sb.Length);
            HtmlScript = false;
            // t is "A" when the last item written was text and "" after a tag; s is the current
            // indent, three spaces per open table or div.
            t = "";
            s = "";
            for (i = 0; i < b.Length; i++)
            {
                if (b[i].Trim() == "") continue;
                string w = b[i];
                v = b[i].Trim().ToLower().Replace(" ", "");
                // 处理 <script开始行
                if (v.StartsWith("<script"))
                {
                    HtmlScript = true;
                    sb.Append("\n" + w);
                    // A script opened and closed on one line clears the flag at once, so the lines
                    // after it are formatted again.
                    if (v.EndsWith("</script>")) HtmlScript = false;
                }
                    // 处理 </script>开始行
                else if (v.StartsWith("</script>"))
                {
                    HtmlScript = false;
                    sb.Append("\n" + w);
                } // style
                else if (v.StartsWith("<style"))
                {
                    HtmlScript = true;
                    sb.Append("\n" + w);
                    if (v.EndsWith("</style>")) HtmlScript = false;
                }// style
                else if (v.StartsWith("</style>"))
                {
                    HtmlScript = false;
                    sb.Append("\n" + w);
                }
                else if (HtmlScript)
                {
                    // Script and style lines keep their original indentation and each starts on a
                    // new line.
                    sb.Append("\n" + w);
                }
                else
                {
                    // 预处理
                    w = b[i].Trim();
                    n = w.Replace(" ", "").ToLower();
                    if (n.StartsWith("<"))
                    {
                        if (n.StartsWith("</table") || n.StartsWith("</div"))
                        {
                            // Closing table and div tags drop one indent level before writing, so
                            // they line up with their opening tags; the indent never goes below
                            // empty.
                            if (s.Length > 3) s = s.Substring(0, s.Length - 3); else s = "";
                        }
                        // A tag starts a new indented line only after another tag; after text it
                        // is appended directly. Example: "<div>", "Hello", "world", "</div>" give
                        // "\n<div>Hello world</div>", because text after a tag is also appended
                        // without a line break.
                        if (t == "") sb.Append("\n" + s + w); else sb.Append(w);
                        // Opening table and div tags raise the indent only after they are written,
                        // so their children go one level deeper; "</table" does not match
                        // "<table", so closing tags never raise it.
                        if (n.StartsWith("<table") || n.StartsWith("<div")) s += "   ";
                        t = "";
                    }
                    else
                    {
                        // 连续的文本行之间以空格分开
                        if (t == "A") sb.Append(" ");
                        sb.Append(w);
                        t = "A";
                    }
                }
            }
            // The result usually starts with "\n", because each new line is begun by prepending a
            // line break rather than ending the previous one.
            return sb.ToString();
        }
        #endregion
    }
}
