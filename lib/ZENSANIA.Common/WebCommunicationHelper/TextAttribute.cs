namespace ZENSANIA.WebCommunicationHelper;

/// <summary>Gives a member a display text for web requests and answers.</summary>
[AttributeUsage(AttributeTargets.All)]
public sealed class TextAttribute : Attribute
{
    public TextAttribute(string text)
    {
        Text = text;
    }

    public string Text { get; }
}
