/*
 * Returns val in title case by the current culture's rules; words that are entirely uppercase are
 * left unchanged by ToTitleCase.
 */
using System.Windows.Forms;
using System.Globalization;

namespace Ayuda.Functions
{
	/// <summary>
	/// Title Case（単語の先頭文字を大文字にして他は小文字）を返す
	/// </summary>
	internal class TitleCaseFnc : BaseFnc
	{
		public override string function(string val)
		{
			return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(val);
		}

	}
}
