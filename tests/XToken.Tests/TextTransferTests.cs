/*
 * Tests the static TextTransfer converters, which take text (most also take a delSpace flag) and
 * return it as script, HTML, a table, a hash, DES-encrypted Base64 or tidied text, and the readers
 * that turn Office files into text or HTML. Lines builds each expected result with
 * Environment.NewLine after every line, the last one included, because the converters end lines
 * that way; TokenerTests also uses it. The Office test writes plain text files with Office
 * extensions into a temporary directory and deletes that directory in finally.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Elvitra.Transfer;
using Xunit;

namespace XToken.Tests
{
    public class TextTransferTests
    {
        /// <summary>
        /// Lines("a", "b") gives "a", a newline, "b" and a newline.
        /// </summary>
        internal static string Lines(params string[] lines)
        {
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        [Fact]
        public void Text2JavascriptWritesEachLineEscaped()
        {
            // The source holds quotes, a blank line and a backslash; JavaScript output escapes the
            // quotes, doubles the backslash and ends every line, the blank one too, with <br>.
            string src = "say \"hi\"\n\nc:\\dir";
            Assert.Equal(Lines("<script language=\"javascript\">",
                "document.write(\"say \\\"hi\\\"<br>\");",
                "document.write(\"<br>\");",
                "document.write(\"c:\\\\dir<br>\");",
                "</script>"), TextTransfer.Text2Javascript(false, src));
            // delSpace drops the blank line.
            Assert.Equal(Lines("<script language=\"javascript\">",
                "document.write(\"say \\\"hi\\\"<br>\");",
                "document.write(\"c:\\\\dir<br>\");",
                "</script>"), TextTransfer.Text2Javascript(true, src));
            // VBScript doubles the quotes and leaves backslashes alone.
            Assert.Equal(Lines("<%", "Response.Write(\"say \"\"hi\"\"<br>\")", "Response.Write(\"c:\\dir<br>\")", "%>"),
                TextTransfer.Text2ASP(true, src));
        }

        [Fact]
        public void Text2PHPAndPerlEndStatementsAndPrintDollarsAndAtsAsText()
        {
            // Dollars are escaped, and in Perl so are at signs, so that the printed string is not
            // interpolated.
            Assert.Equal(Lines("echo \"price \\$x<br>\";", "echo \"b<br>\";"), TextTransfer.Text2PHP(false, "price $x\nb"));
            Assert.Equal(Lines("print \"a\\@b.com \\$x<br>\";", "print \"b<br>\";"), TextTransfer.Text2Perl(false, "a@b.com $x\nb"));
        }

        [Fact]
        public void Text2HtmlEndsEachLineWithBreak()
        {
            Assert.Equal(Lines("a<br>", "<br>", "b<br>"), TextTransfer.Text2Html(false, "a\n\nb"));
        }

        [Fact]
        public void Text2TableMakesARowPerLineAndACellPerWord()
        {
            // Even with delSpace false, the blank line makes no row, runs of spaces separate
            // cells, and leading or trailing spaces make no empty cell.
            Assert.Equal(Lines("<table width=\"100%\" cellpadding=0 cellspacing=0 style=\"border-collapse:collapse;padding:3px;\">",
                "   <tr>", "      <td>T01</td>", "      <td>T02</td>", "   </tr>",
                "   <tr>", "      <td>A11</td>", "      <td>A12</td>", "   </tr>",
                "</table>"), TextTransfer.Text2Table(false, "T01 T02\n\n  A11   A12 \n"));
        }

        [Fact]
        public void Text2MD5()
        {
            // This is the well-known MD5 of "abc", written as lowercase hex.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", TextTransfer.Text2MD5("abc"));
        }

        [Fact]
        public void Text2BASE64EncryptsTheSecondLineWithTheFirst()
        {
            string text = "本行是需要被加密为BASE64字符串的内容。";
            // The first line is the key line and the rest is the text; the check decrypts with the
            // first eight characters of the key line as the DES key, and uses the default mode of
            // the provider.
            string result = TextTransfer.Text2BASE64("6jkjf8sfskln\n" + text);
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] data = Convert.FromBase64String(result);
            // The public key (IV) is the one that XHelper.Memo tells the user.
            byte[] iv = { 0x21, 0x43, 0x65, 0x87, 0xA0, 0xAB, 0xCD, 0xEF };
            byte[] plain = des.CreateDecryptor(Encoding.UTF8.GetBytes("6jkjf8sf"), iv).TransformFinalBlock(data, 0, data.Length);
            Assert.Equal(text, Encoding.UTF8.GetString(plain));

            // A lone key line gives one message and a key line shorter than eight characters gives
            // another, and neither is encrypted output.
            Assert.Equal("请输入私钥与加密字符串", TextTransfer.Text2BASE64("6jkjf8sfskln"));
            Assert.Equal("第1行输入的私钥必须超过8个字母", TextTransfer.Text2BASE64("short\ntext"));
            // Eight hanzi make a key of 24 bytes, which DES refuses: the text must not come back as if encrypted.
            Assert.StartsWith("加密失败:", TextTransfer.Text2BASE64("密码密码密码密码\ntext"));
        }

        [Fact]
        public void Text2TextTrimsAndDropsBlankLines()
        {
            // The output starts with an empty line and a box-drawn heading; the tab and spaces are
            // trimmed and the blank line is gone.
            Assert.Equal(Lines("", "┌─┬───────┐", "│２│瘦身＋排版文本│", "└─┴───────┘", "a", "b"),
                TextTransfer.Text2Text("  a  \n\n\tb\n"));
        }

        [Fact]
        public void Html2HtmlIndentsNestedBlocksAndKeepsScripts()
        {
            string html = "<html>\n<table>\n  <tr><td>a</td></tr>\n<div>\n<div>\ntext\n</div>\n</div>\n</table>\n<script>\n  if (a) {\n      b();\n  }\n</script>\n</html>\n";
            // Each nested block is indented three spaces, a div that holds one line of text is
            // folded onto a single line, and the script keeps its own indentation.
            Assert.Equal("\n<html>\n<table>\n   <tr><td>a</td></tr>\n   <div>\n      <div>text</div>\n   </div>\n</table>"
                + "\n<script>\n  if (a) {\n      b();\n  }\n</script>\n</html>",
                TextTransfer.Html2Html(false, html).Replace("\r", ""));
            // Lines of text that follow each other keep a space between them.
            Assert.Equal("\n<div>line one line two</div>", TextTransfer.Html2Html(false, "<div>\nline one\nline two\n</div>\n").Replace("\r", ""));
        }

        [Fact]
        public void Office2TextAndHtmlReadWordExcelAndPowerpointFiles()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            try
            {
                // The files are plain text, so the extension decides how each is read; the
                // upper-case .XLS is still taken as a sheet.
                string doc = Path.Combine(dir, "a.doc"), xls = Path.Combine(dir, "a.XLS"), ppt = Path.Combine(dir, "a.ppt");
                File.WriteAllText(doc, "第一段 \n第二段\n");
                File.WriteAllText(xls, "名称\t数量\n苹果\t3\n梨\n");
                File.WriteAllText(ppt, "标题\n第一页\n\n第二页\n");
                string column = Path.Combine(dir, "b.xls");
                File.WriteAllText(column, "甲\n乙\n");

                Assert.Equal(Lines("第一段", "第二段"), TextTransfer.Office2Text(doc));
                // Cells are joined by spaces with one after the last, and the short row 梨 is
                // padded to the two cells of the header, which gives two trailing spaces.
                Assert.Equal(Lines("名称 数量 ", "苹果 3 ", "梨  "), TextTransfer.Office2Text(xls));
                // The blank line is dropped from the text, but in the HTML it starts a new
                // Presentation div.
                Assert.Equal(Lines("标题", "第一页", "第二页"), TextTransfer.Office2Text(ppt));

                Assert.Contains(Lines("<body>", "第一段<br>", "第二段<br>", "</body>"), TextTransfer.Office2Html(doc));
                Assert.Contains(Lines("<tr>", "<td>梨</td>", "<td></td>", "</tr>", "</table>"), TextTransfer.Office2Html(xls));
                // A sheet of one column is a table too.
                Assert.Contains(Lines("<tr>", "<td>甲</td>", "</tr>", "<tr>", "<td>乙</td>", "</tr>", "</table>"), TextTransfer.Office2Html(column));
                Assert.Contains(Lines("<div id=\"Presentation\">", "标题", "第一页", "</div>", "<div id=\"Presentation\">", "第二页", "</div>"),
                    TextTransfer.Office2Html(ppt));

                string missing = Path.Combine(dir, "none.doc");
                // A missing file gives a message that holds its path, and an extension that is not
                // an Office one gives an empty string.
                Assert.Equal("没有找到" + missing + "文件!", TextTransfer.Office2Text(missing));
                Assert.Equal("", TextTransfer.Office2Html(Path.Combine(dir, "a.txt")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
