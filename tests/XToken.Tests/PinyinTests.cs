using Elvitra.Transfer;
using Xunit;

namespace XToken.Tests
{
    public class PinyinTests
    {
        [Fact]
        public void ConvertSpellsEachHanziAndKeepsLettersAndDigits()
        {
            // 重 reads Chong in 重庆 and 重新, Zhong alone.
            Assert.Equal(" Chong Qing abc12 Chong Xin   Zhong ", Pinyin.Convert("重庆abc12重新 重"));
            Assert.Equal("zgrm", Pinyin.FirstLetter("中国人民"));
            Assert.Equal(" Lve ", Pinyin.Convert("略"));
        }

        [Fact]
        public void SignsOutsideTheSyllableTable()
        {
            // 、 is a GB2312 sign with no reading.
            Assert.Equal("?", Pinyin.MakeSpellCode("、", "", SpellOptions.TranslateUnknowWordToInterrogation));
            Assert.Equal("", Pinyin.MakeSpellCode("、", "", 0));
            // A full-width letter gives its ASCII letter.
            Assert.Equal(" A ", Pinyin.Convert("Ａ"));
            // A full-width mark is kept when unicode letters are, as its ASCII mark is.
            Assert.Equal(" Ni , Hao ", Pinyin.Convert("你，好"));
            Assert.Equal("", Pinyin.MakeSpellCode("，", "", 0));
            // The numbered signs of row 162 give the text they stand for.
            Assert.Equal(" (1) 3 XII ", Pinyin.Convert("⑴③Ⅻ"));
        }
    }
}
