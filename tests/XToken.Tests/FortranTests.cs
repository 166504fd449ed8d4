using Elvitra.Transfer.Fortran;
using Xunit;

namespace XToken.Tests
{
    public class FortranTests
    {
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
            string cs = new Fortran77_C().Execute(1000, ASum).Replace("\r", "");
            Assert.Contains("/// 子程序ASUM\n", cs);
            Assert.Contains("public void ASUM(double[] A,int N,double S)\n{\n", cs);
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
            Assert.Equal("!您输入了太多行的程序,请不要超过10行!", new Fortran77_C().Execute(10, ASum));
            Assert.Equal("!您没有输入任何有效程序!", new Fortran77_C().Execute(1000, "C     ONLY A COMMENT\n\n"));
            Assert.Equal("!输入的程序必须是SUBROUTINE或FUNCTION开始!", new Fortran77_C().Execute(1000, "      PROGRAM MAIN\n      END\n"));
        }

        [Fact]
        public void ADoLoopWithSpacesKeepsItsBounds()
        {
            string cs = new Fortran77_C().Execute(1000, ASum.Replace("DO 10 I=1,N", "DO 10 I = 1, N"));
            Assert.Contains("for(int I=1; I<=N; I++) {", cs);
            cs = new Fortran77_C().Execute(1000, ASum.Replace("DO 10 I=1,N", "DO 10 I = 1, N, 2"));
            Assert.Contains("for(int I=1; I<=N; I+=2) {", cs);
        }
    }
}
