/*
 * Tests Tokener.Execute, which rewrites source in the language set by LanguageName as tokens
 * separated by single spaces. Code lines come out indented six spaces, the #include line is kept
 * whole, and comment text comes out on lines that start with //. With both flags false, comments
 * and blank lines are kept; with both true, they are dropped. Two-character operators are split,
 * so <= becomes "< =".
 */
using Elvitra.Transfer;
using Xunit;

namespace XToken.Tests
{
    public class TokenerTests
    {
        /// <summary>
        /// The source has a block comment over two lines, a line comment, a block comment after
        /// code and a string with an escape.
        /// </summary>
        const string Source = "#include <stdio.h>\n/* sum\n   of i */\nint main() {\n\n  // loop\n  for (i = 0; i <= 10; i++) s += i; /* add */\n  printf(\"%d\\n\", s);\n}\n";

        [Fact]
        public void ExecuteSplitsCIntoTokensAndKeepsComments()
        {
            Tokener tokener = new Tokener();
            tokener.LanguageName = "C";
            Assert.Equal(TextTransferTests.Lines("#include <stdio.h>",
                "//  sum",
                "// of i ",
                "      int main ( ) { ",
                "",
                "// // loop",
                "      for ( i = 0 ; i < = 10 ; i + + ) s + = i ; ",
                "      printf ( \"%d\\n\" , s ) ; ",
                "      } ",
                ""), tokener.Execute(Source, false, false));
        }

        [Fact]
        public void ExecuteDropsCommentsAndBlankLines()
        {
            Tokener tokener = new Tokener();
            tokener.LanguageName = "C";
            Assert.Equal(TextTransferTests.Lines("#include <stdio.h>",
                "      int main ( ) { ",
                "      for ( i = 0 ; i < = 10 ; i + + ) s + = i ; ",
                "      printf ( \"%d\\n\" , s ) ; ",
                "      } "), tokener.Execute(Source, true, true));
        }

        [Fact]
        public void CSharpBlockCommentsAreCommentsAndAnAtStartsAWord()
        {
            Tokener tokener = new Tokener();
            tokener.LanguageName = "C#";
            // C# block comments are dropped, the @ is its own token, and the number that is too
            // long for an int stays one token.
            Assert.Equal(TextTransferTests.Lines("      @ \"c:\\dir\" ; ", "      x = 99999999999 ; "),
                tokener.Execute("/* path\n   x = 1; */\n@\"c:\\dir\";\nx = 99999999999;\n", true, true));
        }

        [Fact]
        public void FortranOperatorsAndPascalBackslashesKeepTheRestOfTheLine()
        {
            Tokener tokener = new Tokener();
            tokener.LanguageName = "FORTRAN77";
            // The FORTRAN operators .NE., .AND. and .NOT. are written as ! =, & & and !.
            Assert.Equal(TextTransferTests.Lines("      IF ( A ! = B & & ! L ) X = 1 "),
                tokener.Execute("      IF (A .NE. B .AND. .NOT. L) X = 1\n", true, true));
            tokener.LanguageName = "PASCAL";
            // The backslash does not escape the closing quote in Pascal, so the statement after
            // 'c:\' is still split into tokens.
            Assert.Equal(TextTransferTests.Lines("      s : = 'c:\\' ; x : = 1 ; "), tokener.Execute("s := 'c:\\'; x := 1;\n", true, true));
        }
    }
}
