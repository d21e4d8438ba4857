using System.Text.RegularExpressions;

public class RegexUtilities
{
	/// <summary>
	/// Something@domain.tld with no spaces and a single '@'.
	/// </summary>
	public bool IsValidEmail (string strIn)
	{
		if (string.IsNullOrEmpty (strIn))
			return false;
		return Regex.IsMatch (strIn, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
	}
}
