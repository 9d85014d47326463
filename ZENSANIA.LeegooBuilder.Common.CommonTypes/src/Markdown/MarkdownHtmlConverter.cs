/*
 * Converts Markdown to HTML through Markdig and HTML back to Markdown through ReverseMarkdown. The
 * shared Markdig pipeline disables raw HTML, so markup typed into Markdown shows as text. Before
 * the reverse step, regular expressions rewrite the HTML in a fixed order: strike tags become del,
 * headings become plain text, style-block classes are inlined, and span and font elements become
 * strong, em, del or code by their CSS.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Markdig;
using ReverseMarkdown;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Markdown;

public class MarkdownHtmlConverter
{
	private static readonly MarkdownPipeline Pipeline = new MarkdownPipelineBuilder()
		.UseEmphasisExtras(Markdig.Extensions.EmphasisExtras.EmphasisExtraOptions.Default)
		.UseAutoLinks()
		.DisableHtml()
		.Build();

	private readonly Converter _reverse;

	private static readonly Regex StyleAttributeRegex = new("\\bstyle\\s*=\\s*(?:\"(?<value>[^\"]*)\"|'(?<value>[^']*)')", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
	/// <summary>
	/// The leading \s keeps names such as data-class from matching; group 1 holds the class list.
	/// </summary>
	private static readonly Regex ClassAttributeRegex = new("\\sclass\\s*=\\s*[\"']([^\"']+)[\"']", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
	/// <summary>
	/// Matches a span whose content opens no other span, so only innermost spans match; group 1 is
	/// the attribute text and group 2 the content. The font pattern below has the same shape.
	/// </summary>
	private static readonly Regex InnermostSpanRegex = new("<span\\b([^>]*)>((?:(?!<span\\b).)*?)</span>", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
	private static readonly Regex InnermostFontRegex = new("<font\\b([^>]*)>((?:(?!<font\\b).)*?)</font>", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
	private static readonly Regex HeadingRegex = new("<h([1-6])\\b[^>]*>(.*?)</h\\1>", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
	private static readonly Regex StyleBlockRegex = new("<style\\b[^>]*>(.*?)</style>", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
	private static readonly Regex CssRuleRegex = new("\\.([A-Za-z0-9_-]+)\\s*\\{([^}]*)\\}", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
	private static readonly Regex OpeningTagWithClassRegex = new("<(?<tag>[A-Za-z][A-Za-z0-9]*)(?<attrs>[^>]*\\sclass\\s*=\\s*[\"'][^\"']+[\"'][^>]*)>", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
	private static readonly Regex TagRegex = new("<[^>]+>", RegexOptions.Compiled | RegexOptions.CultureInvariant);

	/// <summary>
	/// Unknown tags are dropped while their content is still converted, and HTML comments are
	/// removed.
	/// </summary>
	public MarkdownHtmlConverter()
	{
		_reverse = new Converter(new Config
		{
			GithubFlavored = true,
			RemoveComments = true,
			SmartHrefHandling = true,
			UnknownTags = Config.UnknownTagsOption.Bypass,
			CleanupUnnecessarySpaces = true,
		});
	}

	/// <summary>
	/// A substring test on the lowercased HTML, so the markers also count inside text or attribute
	/// values; blank input reports false.
	/// </summary>
	public bool ContainsUnsupportedFormatting(string html)
	{
		if (string.IsNullOrWhiteSpace(html))
		{
			return false;
		}

		string normalized = html.ToLowerInvariant();
		return normalized.Contains("<table", StringComparison.Ordinal) || normalized.Contains("<img", StringComparison.Ordinal) || normalized.Contains("mso-", StringComparison.Ordinal);
	}

	public string ToHtml(string markdown)
	{
		return "<html><body>" + ToHtmlFragment(markdown) + "</body></html>";
	}

	public string ToHtmlFragment(string markdown)
	{
		return Markdig.Markdown.ToHtml(markdown ?? string.Empty, Pipeline);
	}

	public string ToMarkdown(string html)
	{
		// Blank input gives an empty string, and trailing whitespace of the result is trimmed.
		if (string.IsNullOrWhiteSpace(html))
		{
			return string.Empty;
		}

		var normalized = NormalizeRichEditHtml(html);
		return _reverse.Convert(normalized).TrimEnd();
	}

	private static string NormalizeRichEditHtml(string html)
	{
		// Only bare tags are replaced, so an <s> with attributes stays as it is.
		var normalized = html
			.Replace("<s>", "<del>", StringComparison.OrdinalIgnoreCase)
			.Replace("</s>", "</del>", StringComparison.OrdinalIgnoreCase)
			.Replace("<strike>", "<del>", StringComparison.OrdinalIgnoreCase)
			.Replace("</strike>", "</del>", StringComparison.OrdinalIgnoreCase);

		// Headings are flattened before classes are inlined, so styled spans inside headings lose
		// their formatting. ConvertCssInlines runs last because it reads the style attributes that
		// InlineCssClasses writes.
		normalized = FlattenHeadings(normalized);
		normalized = InlineCssClasses(normalized);
		normalized = ConvertCssInlines(normalized);
		return normalized;
	}

	/// <summary>
	/// Example: &lt;h2 class="x"&gt;&lt;b&gt;A&lt;/b&gt;&amp;amp;  B&lt;/h2&gt; becomes &lt;h2&gt;A
	/// &amp;amp; B&lt;/h2&gt;. Tags become spaces, entities are decoded, whitespace collapses and
	/// is trimmed, and the text is re-encoded.
	/// </summary>
	private static string FlattenHeadings(string html) => HeadingRegex.Replace(html, match =>
		{
			string level = match.Groups[1].Value;
			string raw = match.Groups[2].Value;
			string text = TagRegex.Replace(raw, " ");
			text = Regex.Replace(WebUtility.HtmlDecode(text), @"\s+", " ").Trim();
			return $"<h{level}>{WebUtility.HtmlEncode(text)}</h{level}>";
		});

	private static string GetStyleAttribute(string attributes)
	{
		var match = StyleAttributeRegex.Match(attributes);
		return match.Success ? match.Groups["value"].Value : string.Empty;
	}

	private static bool HasCssToken(string style, string pattern)
	{
		return Regex.IsMatch(style, pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
	}

	/// <summary>
	/// Collects .class rules from all style blocks and removes the blocks. It then merges each
	/// tag's known classes into its style attribute and drops the class attribute. A class defined
	/// twice gets both declaration lists joined with ';'.
	/// </summary>
	private static string InlineCssClasses(string html)
	{
		var classes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		var withoutStyles = StyleBlockRegex.Replace(html, match =>
		{
			foreach (Match rule in CssRuleRegex.Matches(match.Groups[1].Value))
			{
				string name = rule.Groups[1].Value;
				string declarations = rule.Groups[2].Value.Trim();
				if (classes.TryGetValue(name, out var existing))
				{
					classes[name] = existing + ";" + declarations;
				}
				else
				{
					classes[name] = declarations;
				}
			}
			return string.Empty;
		});
		if (classes.Count == 0)
		{
			return withoutStyles;
		}

		return OpeningTagWithClassRegex.Replace(withoutStyles, match =>
		{
			string tag = match.Groups["tag"].Value;
			string attributes = match.Groups["attrs"].Value;
			var classMatch = ClassAttributeRegex.Match(attributes);
			if (!classMatch.Success)
			{
				return match.Value;
			}

			var cssParts = new StringBuilder();
			// Classes are merged in listed order; unknown ones are skipped, and if none is known
			// the tag is returned unchanged.
			foreach (string name in classMatch.Groups[1].Value.Split([' ', '\t', '\r', '\n'], StringSplitOptions.RemoveEmptyEntries))
			{
				if (classes.TryGetValue(name, out var declarations) && !string.IsNullOrWhiteSpace(declarations))
				{
					if (cssParts.Length > 0)
					{
						cssParts.Append(';');
					}
					cssParts.Append(declarations.Trim().TrimEnd(';'));
				}
			}

			if (cssParts.Length == 0)
			{
				return match.Value;
			}

			string existingStyle = GetStyleAttribute(attributes);
			// Example: style="color:red;" with a class rule font-weight:bold gives
			// color:red;font-weight:bold.
			string combined = string.IsNullOrEmpty(existingStyle) ? cssParts.ToString() : $"{existingStyle.Trim().TrimEnd(';')};{cssParts}";
			combined = combined.Replace("\"", "'", StringComparison.Ordinal);
			attributes = ClassAttributeRegex.Replace(attributes, " ");
			attributes = StyleAttributeRegex.Replace(attributes, " ");
			return $"<{tag}{attributes} style=\"{combined}\">";
		});
	}

	/// <summary>
	/// Each pass unwraps the innermost span and font elements, so nesting dissolves from the inside
	/// out, one level per pass, until nothing changes. After 32 passes the current text is returned
	/// as it stands.
	/// </summary>
	private static string ConvertCssInlines(string html)
	{
		string current = html;
		for (int pass = 0; pass < 32; pass++)
		{
			string next = InnermostSpanRegex.Replace(current, match => WrapByCss(match.Groups[1].Value, match.Groups[2].Value));
			next = InnermostFontRegex.Replace(next, match => WrapByCss(match.Groups[1].Value, match.Groups[2].Value));
			if (next == current)
			{
				return next;
			}
			current = next;
		}
		return current;
	}

	/// <summary>
	/// Drops the element's tags and rebuilds formatting from its whole attribute text, not only
	/// style; empty attributes just unwrap. A Consolas font-family yields code and wins over all
	/// else; otherwise strong wraps em, and line-through wraps everything in del. Example:
	/// font-weight:700;font-style:italic;text-decoration:line-through gives
	/// &lt;del&gt;&lt;strong&gt;&lt;em&gt;x&lt;/em&gt;&lt;/strong&gt;&lt;/del&gt;.
	/// </summary>
	private static string WrapByCss(string attributes, string inner)
	{
		// Decoding lets entity-encoded quotes, as in font-family:&quot;Consolas, still match the
		// pattern.
		string style = WebUtility.HtmlDecode(attributes);
		if (string.IsNullOrWhiteSpace(style))
		{
			return inner;
		}

		if (HasCssToken(style, @"font-family\s*:\s*['\""]?Consolas"))
		{
			return $"<code>{inner}</code>";
		}

		string result = inner;
		bool bold = HasCssToken(style, @"font-weight\s*:\s*(bold|700)\b");
		bool italic = HasCssToken(style, @"font-style\s*:\s*italic\b");
		if (bold && italic)
		{
			result = $"<strong><em>{result}</em></strong>";
		}
		else if (bold)
		{
			result = $"<strong>{result}</strong>";
		}
		else if (italic)
		{
			result = $"<em>{result}</em>";
		}

		if (HasCssToken(style, @"text-decoration[^;]*line-through"))
		{
			result = $"<del>{result}</del>";
		}

		return result;
	}
}
