using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;

/// <summary>
/// A single finding reported by a template analyzer.
/// </summary>
[DataContract]
public class TemplateAnalysisIssue
{
	/// <summary>
	/// The Order values leave gaps, so new members can be inserted between existing ones without
	/// renumbering.
	/// </summary>
	[DataMember(Order = 10)]
	public string Id { get; set; } = "";

	[DataMember(Order = 30)]
	public TemplateAnalysisSeverity Severity { get; set; }

	[DataMember(Order = 40)]
	public string Title { get; set; } = "";

	[DataMember(Order = 50)]
	public string Description { get; set; } = "";

	[DataMember(Order = 70)]
	public bool CanAutoFix { get; set; }

	/// <summary>
	/// Where the issue is.
	/// </summary>
	[DataMember(Order = 80)]
	public string Location { get; set; } = "";

	/// <summary>
	/// Context for producing the fix of a <see cref="CanAutoFix"/> issue.
	/// </summary>
	[DataMember(Order = 90)]
	public string FixContext { get; set; } = "";
}

[DataContract]
public class TemplateAnalysisReport
{
	[DataMember(Order = 10)]
	public string DocumentTitle { get; set; } = "";

	[DataMember(Order = 20)]
	public TimeSpan CheckDuration { get; set; }

	/// <summary>
	/// Starts as an empty list, so callers can add issues without a null check.
	/// </summary>
	[DataMember(Order = 30)]
	public List<TemplateAnalysisIssue> Issues { get; set; } = new();
}
