using Elvitra.Transfer;
using Xunit;

namespace XToken.Tests
{
    public class TokenerTests
    {
        const string Source = "#include <stdio.h>\n/* sum\n   of i */\nint main() {\n\n  // loop\n  for (i = 0; i <= 10; i++) s += i; /* add */\n  printf(\"%d\\n\", s);\n}\n";

        [Fact]
        public void ExecuteSplitsCIntoTokensAndKeepsComments()
        {
            Tokener tokener = new Tokener();
            tokener.LanguageName = "C";
            Assert.Equal(TextTransferTests.Lines("#include <stdio.h>",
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
    }
}
