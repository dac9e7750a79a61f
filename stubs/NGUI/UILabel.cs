// Part of the stand-in for NGUI: UILabel, a text widget (text, font, effect, size of the text).
using UnityEngine;

/// <summary>Keeps its text, font and effect; relativeSize is reckoned from the text.</summary>
public class UILabel : UIWidget
{
    public enum Effect
    {
        None,
        Shadow,
        Outline,
    }

    [SerializeField] string mText = "";
    [SerializeField] UIFont mFont;
    [SerializeField] Effect mEffectStyle = Effect.None;
    [SerializeField] Color mEffectColor = Color.black;

    /// <summary>The text; null is kept as empty, so a read never gives null.</summary>
    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }

    public UIFont font
    {
        get { return mFont; }
        set { mFont = value; }
    }

    public Effect effectStyle
    {
        get { return mEffectStyle; }
        set { mEffectStyle = value; }
    }

    public Color effectColor
    {
        get { return mEffectColor; }
        set { mEffectColor = value; }
    }

    /// <summary>
    /// Size of the text in units of the font size (the label's scale): x is the widest line, with
    /// a full-width (CJK) character 1 and any other 0.5; y is the number of lines. Colour codes
    /// such as [ff0000] and [-] take no room. Empty text has no size.
    /// </summary>
    public override Vector2 relativeSize
    {
        get
        {
            if (string.IsNullOrEmpty(mText))
            {
                return Vector2.zero;
            }
            string plain = System.Text.RegularExpressions.Regex.Replace(mText, @"\[([0-9a-fA-F]{6}|-)\]", "");
            string[] lines = plain.Split('\n');
            float widest = 0f;
            foreach (string line in lines)
            {
                float width = 0f;
                foreach (char ch in line)
                {
                    if (ch == '\r')
                    {
                        continue;
                    }
                    width += ch < 0x2E80 ? 0.5f : 1f;
                }
                widest = Mathf.Max(widest, width);
            }
            return new Vector2(widest, lines.Length);
        }
    }
}
