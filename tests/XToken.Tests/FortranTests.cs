/*
 * Checks Fortran77_C.Execute, which takes a line limit and fixed-form FORTRAN 77 source and
 * returns C# text, or a single message starting with "!" when it refuses the input. Tests strip
 * carriage returns before matching, so the expected fragments use bare "\n". These fragments pin
 * exact spacing, such as two spaces around relational operators and after an IF condition, so any
 * change to output layout must update them.
 */
using Elvitra.Transfer.Fortran;
using Xunit;

namespace XToken.Tests
{
    public class FortranTests
    {
        /// <summary>
        /// Fixed form: statements start in column 7, labels sit in the first columns, and a "C" in
        /// column 1 marks a comment. Form1Tests also draws this subroutine as a chart.
        /// </summary>
        internal const string ASum = "      SUBROUTINE ASUM(A, N, S)\n"
            + "      REAL A(100)\n"
            + "      INTEGER N\n"
            + "      REAL S\n"
            + "C     ABSOLUTE SUM\n"
            + "      S = 0.0\n"
            + "      DO 10 I=1,N\n"
            + "         IF (A(I) .GT. 0.0) THEN\n"
            + "            S = S + A(I)\n"
            + "         ELSE\n"
            + "            S = S - A(I)\n"
            + "         END IF\n"
            + "   10 CONTINUE\n"
            + "      RETURN\n"
            + "      END\n";

        [Fact]
        public void ExecuteTranslatesASubroutine()
        {
            // Carriage returns are removed so the expected text can use "\n" alone.
            string cs = new Fortran77_C().Execute(1000, ASum).Replace("\r", "");
            Assert.Contains("/// 子程序ASUM\n", cs);
            // The parameters are declared by the signature alone.
            Assert.Contains("public void ASUM(double[] A,int N,double S)\n{\n    // ABSOLUTE SUM\n", cs);
            Assert.Contains("    // ABSOLUTE SUM\n    S = 0.0;\n", cs);
            Assert.Contains("    for(int I=1; I<=N; I++) {\n"
                + "        if(A[I]  >  0.0)  {\n"
                + "            S = S + A[I];\n"
                + "        }\n"
                + "        else {\n"
                + "            S = S - A[I];\n"
                + "        }\n"
                + "    }\n", cs);
            Assert.DoesNotContain("翻译过程错误", cs);
        }

        [Fact]
        public void ExecuteRefusesWhatItCannotTranslate()
        {
            // ASum has 15 lines, more than the limit of 10, so only the error comes back.
            Assert.Equal("!您输入了太多行的程序,请不要超过10行!", new Fortran77_C().Execute(10, ASum));
            // Comments and blank lines do not count as program lines.
            Assert.Equal("!您没有输入任何有效程序!", new Fortran77_C().Execute(1000, "C     ONLY A COMMENT\n\n"));
            // Only SUBROUTINE or FUNCTION may open the program.
            Assert.Equal("!输入的程序必须是SUBROUTINE或FUNCTION开始!", new Fortran77_C().Execute(1000, "      PROGRAM MAIN\n      END\n"));
            // A statement that starts before column 7 is not fixed form.
            Assert.Equal("!语句必须从第7列开始,前5列只能是标号: END!", new Fortran77_C().Execute(1000, "      SUBROUTINE S(X)\n      X = 1.0\nEND\n"));
            Assert.StartsWith("!语句必须从第7列开始", new Fortran77_C().Execute(1000, "      SUBROUTINE S(X)\nIF (X .GT. 0.0) X = 1.0\n      END\n"));
        }

        [Fact]
        public void EachTypeStatementDeclaresItsVariablesOnceWithCSharpTypes()
        {
            string cs = new Fortran77_C().Execute(1000, "      SUBROUTINE DECL(M, L, Z, S)\n"
                + "      LOGICAL L\n"
                + "      COMPLEX Z\n"
                + "      DOUBLE PRECISION S, T\n"
                + "      INTEGER I\n"
                + "      CHARACTER NAME*20\n"
                + "      DO 10 I = 1, M\n"
                + "         T = T + I\n"
                + "   10 CONTINUE\n"
                + "      S = T\n"
                + "      RETURN\n"
                + "      END\n").Replace("\r", "");
            // M has no type statement, so it is INTEGER by its first letter.
            Assert.Contains("public void DECL(int M,bool L,Complex Z,double S)\n{\n"
                + "    double T = 0.0;\n"
                + "    int I = 0;\n"
                + "    String NAME = String.Empty;\n"
                + "    for(I=1; I<=M; I++) {\n", cs);
        }

        [Fact]
        public void JumpsAndBranchesBecomeCSharpControlFlow()
        {
            // Covers a computed GO TO, a jump inside a loop, intrinsic names such as DSQRT and
            // ALOG becoming Math calls, and an IF/ELSEIF chain.
            string cs = new Fortran77_C().Execute(1000, "      SUBROUTINE JUMP(K, A, N, S)\n"
                + "      INTEGER K, N\n"
                + "      REAL A(100), S\n"
                + "      GO TO (10, 20) K\n"
                + "   10 S = 1.0\n"
                + "      GOTO 30\n"
                + "   20 S = 2.0\n"
                + "   30 CONTINUE\n"
                + "      DO 40 I = 1, N\n"
                + "         IF (A(I) .LT. 0.0) GOTO 40\n"
                + "         S = S + DSQRT(A(I))\n"
                + "   40 CONTINUE\n"
                + "      S = ALOG(S)\n"
                + "   50 CONTINUE\n"
                + "      IF (S .GT. 1.0) THEN\n"
                + "         S = 1.0\n"
                + "      ELSEIF (S .LT. 0.0) THEN\n"
                + "         S = 0.0\n"
                + "      ENDIF\n"
                + "      RETURN\n"
                + "      END\n").Replace("\r", "");
            // Each label in the GO TO list becomes a case holding the statement at that label,
            // followed by break.
            Assert.Contains("    switch(K) {\n"
                + "        case 10:\n        S = 1.0;\n        break;\n"
                + "        case 20:\n        S = 2.0;\n        break;\n"
                + "    }\n", cs);
            // A jump to the loop's own label goes on with the next turn.
            Assert.Contains("        if(A[I]  <  0.0)  continue; /* GOTO 40 */;\n"
                + "        S = S + Math.Sqrt(A[I]);\n", cs);
            // A CONTINUE that ends no loop does nothing.
            Assert.Contains("    S = Math.Log(S);\n    // CONTINUE\n", cs);
            // ELSEIF becomes "else if", with the same spacing as IF.
            Assert.Contains("    }\n    else if(S  <  0.0)  {\n        S = 0.0;\n    }\n", cs);
        }

        [Fact]
        public void ADoLoopWithSpacesKeepsItsBounds()
        {
            // Spaces around "=" and after commas do not change the bounds, and a third bound
            // becomes the step: "1, N, 2" gives I+=2.
            string cs = new Fortran77_C().Execute(1000, ASum.Replace("DO 10 I=1,N", "DO 10 I = 1, N"));
            Assert.Contains("for(int I=1; I<=N; I++) {", cs);
            cs = new Fortran77_C().Execute(1000, ASum.Replace("DO 10 I=1,N", "DO 10 I = 1, N, 2"));
            Assert.Contains("for(int I=1; I<=N; I+=2) {", cs);
        }
    }
}
