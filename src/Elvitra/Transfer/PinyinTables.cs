namespace Elvitra.Transfer
{
	using System;
	using System.IO;
	using System.Text;

	/// <summary>
	/// Pinyin的码表
	/// </summary>
	public static partial class Pinyin
	{
		/// <summary>
		/// Fills the tables from the embedded Pinyin.txt, which holds one line per toneless
		/// syllable followed by every GB2312 hanzi read that way (ü written v).
		/// </summary>
		static Pinyin()
		{
			var encoding = Encoding.GetEncoding("GB2312");

			string[] lines;
			using (var reader = new StreamReader(typeof(Pinyin).Assembly.GetManifestResourceStream("Elvitra.Transfer.Pinyin.txt"), Encoding.UTF8))
			{
				lines = reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			}

			// Index 0 stays unused: MakeSpellCode takes j <= 0 as unknown.
			_spellSyllables = new string[lines.Length + 1];
			_spellCodeIndex = new int[126, 191];
			for (var j = 1; j <= lines.Length; j++)
			{
				var parts = lines[j - 1].Trim().Split(' ');
				_spellSyllables[j] = parts[0];

				var bytes = encoding.GetBytes(parts[1]);
				for (var i = 0; i < bytes.Length - 1; i += 2)
				{
					_spellCodeIndex[bytes[i] - 129, bytes[i + 1] - 64] = j + 1;
				}
			}

			// Lead byte 162 holds the numbered signs (⒈ ⑴ ① ㈠ Ⅰ ...); each stands for the text
			// that its compatibility form gives, so "⑴" gives "(1)".
			_charIndex = new string[95];
			for (var trail = 161; trail <= 254; trail++)
			{
				_charIndex[trail - 160] = encoding.GetString(new byte[] { 162, (byte)trail }).Normalize(NormalizationForm.FormKC);
			}
		}
	}
}
