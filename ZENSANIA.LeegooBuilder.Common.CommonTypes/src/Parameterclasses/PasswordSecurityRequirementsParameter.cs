/*
 * Holds configurable password rules and checks passwords against them: a minimum length plus
 * minimum counts of lowercase, uppercase, digit and special characters. Setters clamp each value
 * into a fixed range. IsSatisfiedBy drains the lazy CheckRequirements sequence, which yields one
 * translated message per failed rule.
 */
using System.Runtime.Serialization;
using ZENSANIA.BasicHelpers.Extensions.ListExtensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using PrismCompatibility.ServiceLocator;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;

[DataContract]
public class PasswordSecurityRequirementsParameter
{
    /// <summary>
    /// Translator keys; each translated text becomes the format string whose first placeholder
    /// receives that rule's configured minimum.
    /// </summary>
    private const string MinimumLengthTranslationKey = "PasswordHintSecurityRequirementMinimumLength";
    private const string LowercaseTranslationKey = "PasswordHintSecurityRequirementLowercase";
    private const string UppercaseTranslationKey = "PasswordHintSecurityRequirementUppercase";
    private const string DigitsTranslationKey = "PasswordHintSecurityRequirementDigits";
    private const string SpecialCharactersTranslationKey = "PasswordHintSecurityRequirementSpecialCharacters";
    /// <summary>
    /// Clamping bounds: length stays within 5 to 64 and each character-class count within 0 to 32;
    /// length starts at 8, counts at 0.
    /// </summary>
    public const int MinimumPasswordLengthLowerBound = 5;
    public const int MinimumPasswordLengthUpperBound = 64;
    public const int MinimumCharacterUpperBound = 32;
    public const int DefaultMinimumPasswordLength = 8;

    private int _minimumPasswordLength = DefaultMinimumPasswordLength;
    private int _minimumLowercaseLetters;
    private int _minimumUppercaseLetters;
    private int _minimumSpecialCharacters;
    private int _minimumDigits;

    /// <summary>
    /// When false, no rule is checked and any password, even null, passes.
    /// </summary>
    [DataMember(Order = 10)]
    public bool IsEnabled { get; set; }

    [DataMember(Order = 20)]
    public int MinimumPasswordLength
    {
        get => _minimumPasswordLength;
        // Out-of-range values are clamped, not rejected: 3 is stored as 5, and 100 as 64.
        set => _minimumPasswordLength = NormalizeMinimumPasswordLength(value);
    }

    [DataMember(Order = 30)]
    public int MinimumLowercaseLetters
    {
        get => _minimumLowercaseLetters;
        // Negative counts become 0 and counts above 32 become 32; the other count setters behave
        // the same way.
        set => _minimumLowercaseLetters = NormalizeCharacterCount(value);
    }

    [DataMember(Order = 40)]
    public int MinimumUppercaseLetters
    {
        get => _minimumUppercaseLetters;
        set => _minimumUppercaseLetters = NormalizeCharacterCount(value);
    }

    [DataMember(Order = 50)]
    public int MinimumDigits
    {
        get => _minimumDigits;
        set => _minimumDigits = NormalizeCharacterCount(value);
    }

    [DataMember(Order = 60)]
    public int MinimumSpecialCharacters
    {
        get => _minimumSpecialCharacters;
        set => _minimumSpecialCharacters = NormalizeCharacterCount(value);
    }

    public static int NormalizeMinimumPasswordLength(int minimumPasswordLength)
    {
        return Math.Clamp(minimumPasswordLength, MinimumPasswordLengthLowerBound, MinimumPasswordLengthUpperBound);
    }

    public static int NormalizeCharacterCount(int minimumCharacterCount)
    {
        return Math.Clamp(minimumCharacterCount, 0, MinimumCharacterUpperBound);
    }

    public bool IsSatisfiedBy(string password, out List<string> validationMessages)
    {
        // ToList runs every check once, so all failing rules are reported, not only the first.
        validationMessages = CheckRequirements(password).ToList();
        return !validationMessages.HasItems();
    }

    public bool IsSatisfiedBy(string password)
    {
        return IsSatisfiedBy(password, out _);
    }

    /// <summary>
    /// Iterator: the enabled check and the translator lookup run only when the sequence is
    /// enumerated.
    /// </summary>
    private IEnumerable<string> CheckRequirements(string password)
    {
        if (!IsEnabled)
        {
            yield break;
        }

        // Resolved anew from the service locator on each enumeration.
        var translator = ServiceLocator.Current.GetInstance<ITranslator>();
        // A null password is checked as empty, so it fails the length rule and any non-zero
        // character minimum.
        var normalizedPassword = password ?? string.Empty;

        // Rules are checked independently; with the defaults, "abc" yields only the length
        // message, because the other minimums are 0.
        if (normalizedPassword.Length < MinimumPasswordLength)
        {
            yield return string.Format(Translate(MinimumLengthTranslationKey, translator), MinimumPasswordLength);
        }

        if (!EnoughLowercaseLetters(normalizedPassword))
        {
            yield return string.Format(Translate(LowercaseTranslationKey, translator), MinimumLowercaseLetters);
        }

        if (!EnoughUppercaseLetters(normalizedPassword))
        {
            yield return string.Format(Translate(UppercaseTranslationKey, translator), MinimumUppercaseLetters);
        }

        if (!EnoughDigits(normalizedPassword))
        {
            yield return string.Format(Translate(DigitsTranslationKey, translator), MinimumDigits);
        }

        if (!EnoughSpecialCharacters(normalizedPassword))
        {
            yield return string.Format(Translate(SpecialCharactersTranslationKey, translator), MinimumSpecialCharacters);
        }
    }

    private bool EnoughLowercaseLetters(string password)
    {
        // Counts Unicode lowercase letters, not only ASCII; the uppercase and digit checks work
        // the same way.
        return password.Count(char.IsLower) >= MinimumLowercaseLetters;
    }

    private bool EnoughUppercaseLetters(string password)
    {
        return password.Count(char.IsUpper) >= MinimumUppercaseLetters;
    }

    private bool EnoughDigits(string password)
    {
        return password.Count(char.IsDigit) >= MinimumDigits;
    }

    private bool EnoughSpecialCharacters(string password)
    {
        // Anything that is not a letter or digit counts, spaces included; "a b!" has two.
        return password.Count(c => !char.IsLetterOrDigit(c)) >= MinimumSpecialCharacters;
    }

	/// <summary>
	/// Falls back to the raw key if the translator is null or returns null.
	/// </summary>
	private static string Translate(string key, ITranslator translator) => translator?.Translate(key) ?? key;
}
