/*
 * Converts text to pinyin by encoding it as GB2312 and walking the bytes. Single bytes below 129
 * pass through as ASCII characters. Two-byte pairs are looked up in the static tables to get a
 * syllable, which is appended with a separator. MakeSpellCode does all the work, and the three
 * public wrappers only fix its separator and options. The read-only tables are shared by every
 * call.
 */
namespace Elvitra.Transfer
{
	using System;

	/// <summary>
	/// Pinyin处理工具
	/// </summary>
	public static partial class Pinyin
	{
		private static readonly string[] _spellSyllables;

		/// <summary>
		/// Indexed by [lead byte − 129, trail byte − 64], so rows run 0–125 and columns 0–190. Each
		/// entry is one above an index into _spellSyllables, and a result of 0 or less means the
		/// character has no reading.
		/// </summary>
		private static readonly int[,] _spellCodeIndex;

		/// <summary>
		/// Looked up only for lead byte 162, at trail byte − 160.
		/// </summary>
		private static readonly string[] _charIndex;

		private static readonly string[] _charIndex2;



		/// <summary>
		/// 将字符串转换为汉语拼音码
		/// </summary>
		/// <param name="strChinese">要转换的字符串</param>
		/// <param name="spaceString">拼音码之间的分隔符</param>
		/// <param name="options">拼音选项</param>
		/// <returns>拼音码</returns>
		public static string MakeSpellCode(string strChinese, string spaceString, SpellOptions options)
		{
			// These words are rewritten to use 崇, so they take that character's reading instead of
			// the single table reading for 重. This must run before the GB2312 encoding below.
			strChinese = strChinese.Replace("重庆", "崇庆");

			strChinese = strChinese.Replace("重复", "崇复");

			strChinese = strChinese.Replace("重新", "崇新");

			var spellCode = new System.Text.StringBuilder();

			var word = string.Empty;

			// Empty at the start, after an ASCII character, or after an empty syllable. While it
			// is empty, the next syllable gets an extra leading separator, so "a中" through Convert
			// yields "a Zhong ".
			var lastUsage = string.Empty;

			// On .NET Core and later, GB2312 is only available once a code-page encoding provider
			// has been registered.
			var encoding = System.Text.Encoding.GetEncoding("GB2312");

			var bytes = encoding.GetBytes(strChinese);

			for (var i = 0; i < bytes.Length; i++)
			{
				//non chinese
				if (bytes[i] < 129)
				{
					var isDigit = (bytes[i] >= 48 && bytes[i] <= 57);
					var isLower = (bytes[i] >= 97 && bytes[i] <= 122);
					var isUpper = (bytes[i] >= 65 && bytes[i] <= 90);
					var isUnicode = ((options & SpellOptions.EnableUnicodeLetter) == SpellOptions.EnableUnicodeLetter);
					if (isUnicode == false && !(isDigit || isLower || isUpper))
					{
						continue;
					}

					spellCode.Append(((char)(bytes[i])).ToString());
					lastUsage = string.Empty;

					continue;
				}

				//chinese
				if (i < bytes.Length - 1)
				{
					// A trail byte below 64 does not form a valid pair. The lead byte is at least
					// 129, so the letter checks below all fail, and it is kept only with
					// EnableUnicodeLetter. The loop does not skip ahead, so the trail byte is
					// handled next as its own byte. A lone lead byte at the very end of the input
					// is dropped.
					if (bytes[i + 1] < 64)
					{
						var isDigit = (bytes[i] >= 48 && bytes[i] <= 57);
						var isLower = (bytes[i] >= 97 && bytes[i] <= 122);
						var isUpper = (bytes[i] >= 65 && bytes[i] <= 90);
						var isUnicode = ((options & SpellOptions.EnableUnicodeLetter) == SpellOptions.EnableUnicodeLetter);
						if (isUnicode || isDigit || isLower || isUpper)
						{
							spellCode.Append(((char)(bytes[i])).ToString());
							lastUsage = string.Empty;
						}

						continue;
					}

					int k = bytes[i];
					int j;
					switch (k)
					{
						case 163:
							if (bytes[i + 1] >= 128)
							{
								//全角字母和数字
								word = ((char)(bytes[i + 1] - 128)).ToString();
								var c = word[0];
								var isLetterOrDigit = (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9');
								if ((options & SpellOptions.EnableUnicodeLetter) != SpellOptions.EnableUnicodeLetter && !isLetterOrDigit)
								{
									word = string.Empty;
								}
							}
							break;

						case 162:
							if (bytes[i + 1] > 160)
							{
								word = _charIndex[bytes[i + 1] - 160];
							}
							else if ((options & SpellOptions.TranslateUnknowWordToInterrogation) == SpellOptions.TranslateUnknowWordToInterrogation)
							{
								word = "?";
							}
							else
							{
								word = string.Empty;
							}
							break;

						case 166:
							// Lead byte 166 yields no text, but the separator is still appended.
							word = string.Empty;
							break;

						default:
							var row = bytes[i] - 129;
							var column = bytes[i + 1] - 64;
							if (row < 0 || column < 0 || row > 125 || column > 190)
							{
								j = 0;
							}
							else
							{
								j = _spellCodeIndex[row, column] - 1;
							}

							// Table entries of 0 and 1 both end up here, so index 0 of
							// _spellSyllables is never used.
							if (!(j > 0))
							{
								j = 0;
							}

							if (j == 0)
							{
								if ((options & SpellOptions.TranslateUnknowWordToInterrogation) == SpellOptions.TranslateUnknowWordToInterrogation)
								{
									word = "?";
								}
								else
								{
									word = string.Empty;
								}
							}
							else
							{
								if ((options & SpellOptions.FirstLetterOnly) == SpellOptions.FirstLetterOnly)
								{
									word = _spellSyllables[j].Substring(0, 1);
								}
								else
								{
									word = _spellSyllables[j];
								}
							}
							break;
					}

					if ((options & SpellOptions.FirstLetterUpper) == SpellOptions.FirstLetterUpper)
					{
						if (word.Length > 1)
						{
							word = word.Substring(0, 1).ToUpper() + word.Substring(1, word.Length - 1);
						}
						else
						{
							word = word.ToUpper();
						}
					}

					if (lastUsage == string.Empty)
					{
						spellCode.Append(spaceString);
					}

					spellCode.Append(word + spaceString);

					lastUsage = word;

					// Skips the trail byte that has just been consumed.
					i++;
				}
			}
			return spellCode.ToString();
		}


		/// <summary>
		/// 将字符串转换为汉语拼音码
		/// </summary>
		/// <param name="chineseString">汉字字符串</param>
		/// <returns>转换得出的拼音码</returns>
		public static string Convert(string chineseString)
		{
			return MakeSpellCode(chineseString, " ", SpellOptions.EnableUnicodeLetter | SpellOptions.FirstLetterUpper);
		}


		/// <summary>
		/// 将字符串转换为汉语拼音码
		/// </summary>
		/// <param name="chineseString">汉字字符串</param>
		/// <returns>转换得出的拼音码</returns>
		public static string Convert2(string chineseString)
		{
			// Uses the same options as Convert, so both return identical output.
			return MakeSpellCode(chineseString, " ", SpellOptions.EnableUnicodeLetter | SpellOptions.FirstLetterUpper);
		}


		/// <summary>
		/// 获得首字母
		/// </summary>
		/// <param name="chineseString">输入字符</param>
		/// <returns>首字母</returns>
		public static string FirstLetter(string chineseString)
		{
			// Uses no separator, so each syllable contributes only its first letter and the
			// letters run together.
			return MakeSpellCode(chineseString, "", SpellOptions.FirstLetterOnly | SpellOptions.EnableUnicodeLetter);
		}
	}

}
