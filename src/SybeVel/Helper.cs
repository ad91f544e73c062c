using System.Text;

namespace SybeVel
{
	public static class Helper
	{
		/// <summary>
		/// Keeps digits, '.', '-' and the backspace, return and newline control characters, so a
		/// numeric input still sees its editing keys. "a-1.5\b" gives "-1.5\b".
		/// </summary>
		public static string FilterNumeric(string input)
		{
			StringBuilder sb = new StringBuilder(input.Length);

			foreach (char c in input)
			{
				if ((c >= '0' && c <= '9') || c == '.' || c == '-' || c == '\b' || c == '\r' || c == '\n')
				{
					sb.Append(c);
				}
			}

			return sb.ToString();
		}
	}
}
