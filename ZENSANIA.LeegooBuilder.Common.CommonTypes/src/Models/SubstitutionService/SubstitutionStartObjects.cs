using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService
{
	/// <summary>
	/// Holds the objects a text substitution run starts from. Every property is nullable, so any
	/// subset may be set and consumers must check each one before use.
	/// </summary>
	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
	public class SubstitutionStartObjects
	{
		#region Properties

		/// <summary>
		/// Gets or sets the project.
		/// </summary>
		/// <value>
		/// The project.
		/// </value>
		public Project? Project { get; set; }

		/// <summary>
		/// Gets or sets the proposal.
		/// </summary>
		/// <value>
		/// The proposal.
		/// </value>
		public Proposal? Proposal { get; set; }

		/// <summary>
		/// Gets or sets the configuration item.
		/// </summary>
		/// <value>
		/// The configuration item.
		/// </value>
		public ConfigurationItem? ConfigurationItem { get; set; }

		/// <summary>
		/// Gets or sets the template.
		/// </summary>
		/// <value>
		/// The template.
		/// </value>
		public Template? Template { get; set; }

		/// <summary>
		/// Gets or sets the template set.
		/// </summary>
		/// <value>
		/// The template set.
		/// </value>
		public TemplateSet? TemplateSet { get; set; }

		/// <summary>
		/// Gets or sets the serial print.
		/// </summary>
		/// <value>
		/// The serial print.
		/// </value>
		public SerialPrint? SerialPrint { get; set; }

		/// <summary>
		/// Gets or sets the user.
		/// </summary>
		/// <value>
		/// The user.
		/// </value>
		public LBUser? User { get; set; }
		#endregion Properties
	}
}
