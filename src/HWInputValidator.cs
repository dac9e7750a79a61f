/*
 * At Start, installs a per-character filter on the UIInput on the same object, and the input then
 * calls Validate with the current text and each typed character. Returning the zero character
 * rejects that character. The logic field picks the rule, and Username uses the static
 * ValidateRegisterNameChar, which other code can call directly.
 */
using UnityEngine;

public class HWInputValidator : MonoBehaviour {

	public enum HWValidation
	{
		None,
		Integer,
		Float,
		Alphanumeric,
		Username
	}

	public HWValidation logic;

	// Use this for initialization
	void Start () {
		UIInput	input = GetComponent<UIInput>();
		input.validator = new UIInput.Validator(Validate);
	}

	/// <summary>
	/// With None, or with this component disabled, every character passes. Integer and Float allow
	/// a minus only as the first character, and Float allows a single dot.
	/// </summary>
	char Validate (string text, char ch)
	{
		if (logic == HWValidation.None || !enabled) return ch;

		if (logic == HWValidation.Integer)
		{
			if (ch >= '0' && ch <= '9') return ch;
			if (ch == '-' && text.Length == 0) return ch;
		}
		else if (logic == HWValidation.Float)
		{
			if (ch >= '0' && ch <= '9') return ch;
			if (ch == '-' && text.Length == 0) return ch;
			if (ch == '.' && !text.Contains(".")) return ch;
		}
		else if (logic == HWValidation.Alphanumeric)
		{
			if (ch >= 'A' && ch <= 'Z') return ch;
			if (ch >= 'a' && ch <= 'z') return ch;
			if (ch >= '0' && ch <= '9') return ch;
		}
		else if (logic == HWValidation.Username)
		{
			return ValidateRegisterNameChar (ch);
		}
		return (char)0;
	}

	/// <summary>
	/// Rejects any character in the listed punctuation set and accepts everything else, including
	/// letters of any script and spaces.
	/// </summary>
	public static char ValidateRegisterNameChar (char ch)
	{
		string NameChars = "`~!@#$%^&*-+=|\\:;\"',.?/";
		char[] NameCharsArray = NameChars.ToCharArray();

		bool findUnExpectedChar = false;
		for (int i=0; i<NameCharsArray.Length; ++i) {
			char c = NameCharsArray[i];
			if( ch == c)
			{
				findUnExpectedChar = true ;
				break;
			}
		}

		if ( findUnExpectedChar )
			return (char)0;
		return ch;
		
	}
}
