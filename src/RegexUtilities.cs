using System.Text.RegularExpressions;

public class RegexUtilities
{
	/// <summary>
	/// Something@domain.tld with no spaces and a single '@'.
	/// </summary>
	public bool IsValidEmail (string strIn)
	{
		return Regex.IsMatch (strIn, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}
}
