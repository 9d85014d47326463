/*
 * Sets up the CRM gateway service and the reflection helpers that link its mapping configuration
 * to Project and Proposal objects. GetClassPropertyTreeItems walks entity types by reflection and
 * builds a tree of mappable properties, and GetCustomDefinitionsToDataItems adds each configured
 * custom definition as a leaf with a nullable CLR type. GetCrmProperty and GetInternalProperty
 * find items in the configured CRM and local data models by dotted path. ReadInternalPropertyValue
 * and SetInternalPropertyValue follow such a path from a Project or Proposal root to read or write
 * one value. AddObjects and DeleteObjects pass work straight to CurrentClient.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Text.Json;
using Autofac;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using StringBuilder = System.Text.StringBuilder;
using Project = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects.Project;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;
using LBUser = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
using CompanyItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.CompanyItem;
using PersonItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.PersonItem;
using RegionProfile = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.RegionProfile;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
	public partial class CrmGatewayService : ServiceBase, ICrmGatewayService
	{
		private readonly NLog.Logger _logger = NLog.LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Stores each injected service in its own field for the other members of this partial
		/// class, and clears LatestImportedProposal so a new instance starts with no imported
		/// proposal.
		/// </summary>
		public CrmGatewayService(IComponentContext componentContext, IProjectService projectService, IProposalService proposalService, ILBUsersService lbUsersService, ICustomDefinitionsService customDefinitionsService, IDynamicEntitiesService dynamicEntitiesService, IClientCommunicationService client, ILBUsersService usersService, ICompaniesAndPersonsService companiesAndPersonsService, IProgramEventService programEventService, IClientCommunicationService clientCommunicationService, LeegooContextFactory dbFactory, IIdentityService identityService, ICachingService cachingService, ISecurityService securityService) : base(identityService)
		{
			_componentContext = componentContext;
			_projectService = projectService;
			_proposalService = proposalService;
			_lbUsersService = lbUsersService;
			_customDefinitionsService = customDefinitionsService;
			_dynamicEntitiesService = dynamicEntitiesService;
			_client = client;
			_usersService = usersService;
			_companiesAndPersonsService = companiesAndPersonsService;
			_programEventService = programEventService;
			_clientCommunicationService = clientCommunicationService;
			_dbFactory = dbFactory;
			_cachingService = cachingService;
			_securityService = securityService;
			LatestImportedProposal = null;
		}

		/// <summary>
		/// Returns CurrentClient's result unchanged and adds no checks of its own.
		/// </summary>
		public AddObjectsResults AddObjects(List<CrmObject> objectsToBeAdded)
		{
			return CurrentClient.AddObjects(objectsToBeAdded);
		}

		/// <summary>
		/// Adds one node per kept public property of classType under a parent node, sorted by name,
		/// and recurses into company, user and person types. Returns null without adding anything
		/// when a node in parentTreeItem.ParentList() already has DataType equal to classType, so a
		/// type that refers back to itself cannot recurse forever.
		/// </summary>
		private TreeStructureItem<CrmGatewayLeegooBuilderDataItem> GetClassPropertyTreeItems(Type classType, string className, TreeStructureItem<CrmGatewayLeegooBuilderDataItem> parentTreeItem, bool doNotCreateParentNode = false)
		{
			if (parentTreeItem.ParentList().Any(item => item.Value.DataType == classType))
			{
				return null;
			}

			var usedParentTreeItem = parentTreeItem;

			// Recursive calls pass true because the node for the property already exists, so the
			// nested properties attach directly under it and no extra class node is added.
			if (!doNotCreateParentNode)
			{
				var dataItem = new CrmGatewayLeegooBuilderDataItem
				{
					PropertyName = className											
				};
				usedParentTreeItem = parentTreeItem.Children.Add(dataItem);
			}

			classType.GetProperties().OrderBy(prop => prop.Name).ForEach(prop =>
			{
				// The dotted path is built from the parent node's path so the suffix checks below
				// can exclude back-references such as ".Project" or ".ParentCompany" by their
				// position in the tree, not only by their type.
				var fullyQualifiedPropertyName = usedParentTreeItem.Value.FullyQualifiedPropertyName + "." + prop.Name;
				// Filters out collection types, byte arrays, read-only properties, plain object,
				// user, document and configuration types, change trackers, and DataAccess.Core
				// types whose name contains "Repository". These would either recurse deeply or
				// cannot be assigned from a single mapped value.
				if (prop.PropertyType == typeof(DataAccess.Core.Projects.Projects) ||
					prop.PropertyType == typeof(DataAccess.Core.Proposals.Proposals) ||
					prop.PropertyType == typeof(Companies) ||
					prop.PropertyType == typeof(Persons) ||
					prop.PropertyType == typeof(DataAccess.Core.Elements.Elements) ||
					prop.PropertyType == typeof(byte[]) ||
					!prop.CanWrite ||
					prop.PropertyType == typeof(object) ||					
					prop.PropertyType == typeof(FavoriteProjects) ||
					prop.PropertyType == typeof(FavoriteProposals) ||
					prop.PropertyType == typeof(TemplateSetMatrix) ||
					prop.PropertyType == typeof(ConfigEntries) ||
					prop.PropertyType == typeof(ElementDocuments) ||
					prop.PropertyType == typeof(SystemViewSchema) ||
					prop.PropertyType == typeof(RegionProfile) ||
					prop.PropertyType == typeof(LBUsergroupAssignments) ||
					prop.PropertyType == typeof(DataAccess.Core.System.UserSettings) ||
					prop.PropertyType == typeof(SystemViewSchema) ||
					prop.PropertyType == typeof(ProjectDocuments) ||
					prop.PropertyType == typeof(ProposalDocuments) ||
					prop.PropertyType == typeof(LBUsers) ||
					fullyQualifiedPropertyName.EndsWith(".Company.ParentCompany", StringComparison.InvariantCultureIgnoreCase) ||
					fullyQualifiedPropertyName.EndsWith(".PersonItem.LBuser", StringComparison.InvariantCultureIgnoreCase) ||
					fullyQualifiedPropertyName.EndsWith(".PersonItem.Company", StringComparison.InvariantCultureIgnoreCase) ||
					fullyQualifiedPropertyName.EndsWith(".Proposal.ProjectPersons", StringComparison.InvariantCultureIgnoreCase) ||
					fullyQualifiedPropertyName.EndsWith(".Proposal.GlobalAttributes", StringComparison.InvariantCultureIgnoreCase) ||
					fullyQualifiedPropertyName.EndsWith(".Proposal.LocalAttributes", StringComparison.InvariantCultureIgnoreCase) ||
					fullyQualifiedPropertyName.EndsWith(".ParentCompany", StringComparison.InvariantCultureIgnoreCase) ||
					fullyQualifiedPropertyName.EndsWith(".Project", StringComparison.InvariantCultureIgnoreCase) ||
					fullyQualifiedPropertyName.EndsWith(".CompaniesPersonsAndOwnersAlreadyLoaded", StringComparison.InvariantCultureIgnoreCase) ||
					prop.PropertyType.ToString().StartsWith("ZENSANIA.LeegooBuilder.Server.DataAccess.Core", StringComparison.InvariantCultureIgnoreCase) &&
					prop.PropertyType.ToString().Contains("Repository", StringComparison.InvariantCultureIgnoreCase) ||
					prop.PropertyType == typeof(ObjectChangeTracker)
					)
				{
					if (!prop.PropertyType.ImplementsInterface<ICompanyItem>() ||
					 	!prop.PropertyType.ImplementsInterface<IPersonItem>() ||
						 prop.PropertyType != typeof(LBUser))
					{
						return;
					}
				}

				// Each property that passes the filter becomes a node, and the node is kept as the
				// parent for the expansions that follow.
				var tree = usedParentTreeItem.Children.Add(PropertyInfoToDataItem(prop));

				// Company, user and person properties are expanded in place (doNotCreateParentNode
				// true). The ancestor check at the top of the method stops the expansion once a
				// type repeats along the path.
				if (prop.PropertyType == typeof(CompanyItem))
				{
					GetClassPropertyTreeItems(typeof(CompanyItem), "Company", tree, true);
				}

				if (prop.PropertyType == typeof(LBUser))
				{
					GetClassPropertyTreeItems(typeof(LBUser), "User", tree, true);
				}

				if (prop.PropertyType == typeof(PersonItem))
				{
					GetClassPropertyTreeItems(typeof(PersonItem), "Person", tree, true);
				}

				// Custom definition value containers have no useful reflected properties, so their
				// children come from the configured definitions for the matching table type.
				if (prop.PropertyType == typeof(ProjectCustomDefinitionValues))
				{
					GetCustomDefinitionsToDataItems(CustomDefinitionTableType.Project, tree);
				}
				if (prop.PropertyType == typeof(CompanyCustomDefinitionValues))
				{
					GetCustomDefinitionsToDataItems(CustomDefinitionTableType.Company, tree);
				}
				if (prop.PropertyType == typeof(ProposalCustomDefinitionValues))
				{
					GetCustomDefinitionsToDataItems(CustomDefinitionTableType.Proposal, tree);
				}
			});

			return usedParentTreeItem;
		}

		/// <summary>
		/// Breadth-first, case-insensitive match on the full dotted path in the CRM-side model.
		/// Returns null when there is no configuration, no model or no match.
		/// </summary>
		private CrmGatewayImportDataItem GetCrmProperty(string fullyQualifiedPropertyName)
		{
			return CurrentConfiguration?.CrmGatewayCrmDataModel
				?.FindInBreadth(item => item.Value.FullyQualifiedPropertyName.Equals(fullyQualifiedPropertyName, StringComparison.InvariantCultureIgnoreCase))?.Value;
		}

		/// <summary>
		/// Adds one leaf per custom definition of the table type, sorted by CustomPropertyName,
		/// under the given node.
		/// </summary>
		private void GetCustomDefinitionsToDataItems(CustomDefinitionTableType tableType, TreeStructureItem<CrmGatewayLeegooBuilderDataItem> parentTreeItem)
		{
			_customDefinitionsService.GetCustomDefinitionsInfos(tableType, false).OrderBy(customDefinition =>  customDefinition.CustomPropertyName).ForEach(customDefinition =>
			{
				var dataItem = new CrmGatewayLeegooBuilderDataItem
				{
					PropertyName = customDefinition.CustomPropertyName
				};
				// The path is set here explicitly from the parent's path, for example a parent
				// path "A.B" and name "Foo" give "A.B.Foo", so that GetInternalProperty can find
				// these leaves by exact path.
				dataItem.FullyQualifiedPropertyName = parentTreeItem.Value.FullyQualifiedPropertyName + "." + dataItem.PropertyName;
				// Maps the stored SQL type name, case-insensitively, to a nullable CLR type. DATE
				// and DATETIME both map to DateTime?. An unlisted type name leaves DataType and
				// TypeDescription unset, but the leaf is still added.
				switch (customDefinition.CustomDataType.ToUpper())
				{
					case "BOOLEAN":
						dataItem.DataType = typeof(bool?);
						dataItem.TypeDescription = "Boolean?";
						break;
					case "DATETIME":
						dataItem.DataType = typeof(DateTime?);
						dataItem.TypeDescription = "DateTime?";
						break;
					case "DATE":
						dataItem.DataType = typeof(DateTime?);
						dataItem.TypeDescription = "DateTime?";
						break;
					case "NVARCHAR":
						dataItem.DataType = typeof(string);
						dataItem.TypeDescription = "String";
						break;
					case "FLOAT":
						dataItem.DataType = typeof(double?);
						dataItem.TypeDescription = "Double?";
						break;
					case "INT":
						dataItem.DataType = typeof(int?);
						dataItem.TypeDescription = "Int32?";
						break;
				}
				parentTreeItem.Children.Add(dataItem);
			});
		}

		/// <summary>
		/// Returns CurrentClient's result unchanged.
		/// </summary>
		public DeleteObjectsResult DeleteObjects(List<CrmObject> objectsToBeDeleted)
		{
			return CurrentClient.DeleteObjects(objectsToBeDeleted);
		}

		/// <summary>
		/// Same lookup as GetCrmProperty, but in the local LeegooBuilder-side model.
		/// </summary>
		private CrmGatewayLeegooBuilderDataItem GetInternalProperty(string fullyQualifiedPropertyName)
		{
			return CurrentConfiguration?.LocalGatewayCrmDataModel
				?.FindInBreadth(item => item.Value.FullyQualifiedPropertyName.Equals(fullyQualifiedPropertyName, StringComparison.InvariantCultureIgnoreCase))?.Value;
		}

		/// <summary>
		/// Builds a tree leaf from a reflected property with a short type name for display. The
		/// dotted path is not set here.
		/// </summary>
		private CrmGatewayLeegooBuilderDataItem PropertyInfoToDataItem(PropertyInfo propertyInfo)
		{
			var dataItem = new CrmGatewayLeegooBuilderDataItem
			{
				PropertyName = propertyInfo.Name,
				DataType = propertyInfo.PropertyType
			};

			var typeDescription = propertyInfo.PropertyType.ToString();

			// Example: for a Nullable<int> property, ToString gives
			// "System.Nullable`1[System.Int32]", so the name is taken from the generic argument
			// instead, "System.Int32" plus "?", which the split below shortens to "Int32?".
			if (propertyInfo.PropertyType.IsNullable())
			{
				typeDescription = propertyInfo.PropertyType
										.GenericTypeArguments[0]
										.FullName + (propertyInfo.PropertyType.IsNullable() ? "?" : string.Empty);
			}
			// Keeps only the text after the last dot, so "System.String" becomes "String".
			if (typeDescription.Contains('.'))
			{
				typeDescription = typeDescription.Split(".").Last();
			}
			dataItem.TypeDescription = typeDescription;

			return dataItem;
		}

		/// <summary>
		/// Reads one direct property of the root object and returns it as a string, or null when
		/// the value or the property is missing.
		/// </summary>
		private string ReadInternalPropertyValue(CrmGatewayLeegooBuilderDataItem internalProperty, Project project, Proposal proposal)
		{
			var path = internalProperty?.FullyQualifiedPropertyName.Split(".");
			// The first path segment is a model root and is dropped. For "X.Proposal.Name" the
			// list becomes ["Proposal", "Name"], so the second segment is the root and the third
			// is the property. Deeper segments are not followed here.
			var objectNameList = path?.Skip(1).Take(path.Length - 1) ?? new List<string>();
			var objectNames = new List<string>(objectNameList);
			TypeInfo typeInfo = null;
			object targetObject = null;
			if (objectNames.First().Equals("Proposal", StringComparison.InvariantCultureIgnoreCase))
			{
				typeInfo = typeof(Proposal).GetTypeInfo();
				targetObject = proposal;
			}
			else if (objectNames.First().Equals("Project", StringComparison.InvariantCultureIgnoreCase))
			{
				typeInfo = typeof(Project).GetTypeInfo();
				targetObject = project;
			}
			var propertyName = objectNames[1];

			var value = typeInfo?.GetProperty(propertyName)?.GetValue(targetObject);
			return value?.ToString();
		}

		/// <summary>
		/// Writes a mapped input string into the property at the internal item's path, walking from
		/// the Project or Proposal root. It creates a missing proposal on the way and returns the
		/// object that owns the property. ouputValue receives the converted value when a write
		/// happens, and the raw input otherwise.
		/// </summary>
		private object SetInternalPropertyValue(CrmGatewayAssignedDataItem assignedDataItem, string inputValue, Project project, Proposal proposal, IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems, out object ouputValue)
		{
			var externalDataItem = assignedDataItem.ExternalItem;
			var internalDataItem = (CrmGatewayDataItemBase)assignedDataItem.InternalItem;

			var dataValue = inputValue;
			// The raw input is stored on the mapping item before any comparison or conversion, so
			// it is recorded even when the property is left unchanged.
			internalDataItem.DataValue = dataValue;
			// Setting the path to the very property to be set
			var path = internalDataItem.FullyQualifiedPropertyName.Split(".");
			// Drops the root segment and the property name. For "X.Proposal.Company.Name" this
			// yields ["Proposal", "Company"] with propertyName "Name".
			var objectNameList = new List<string>(path.Take(path.Length - 1).Skip(1));
			var propertyName = path.Last();

			TypeInfo typeInfo;
			object targetObject;
			if (objectNameList.First().Equals("Proposal", StringComparison.InvariantCultureIgnoreCase))
			{
				typeInfo = typeof(Proposal).GetTypeInfo();
				targetObject = proposal;
			}
			else if (objectNameList.First().Equals("Project", StringComparison.InvariantCultureIgnoreCase))
			{
				typeInfo = typeof(Project).GetTypeInfo();
				targetObject = project;
			}
			else
			{
				throw new NotSupportedException($"Object '{objectNameList.First()}' is not supported");
			}

			var parentObj = targetObject;
			var previousObj = targetObject;
			string relatedInstance = null;
			
			// Follows each intermediate segment, updating both the current object and its declared
			// type, so the final lookup uses the declared property type even when the value was
			// null.
			objectNameList.Skip(1).ForEach(objectName =>
			{
				previousObj = targetObject;
				targetObject = typeInfo.GetProperty(objectName).GetValue(targetObject);
				typeInfo = typeInfo.GetProperty(objectName).PropertyType.GetTypeInfo();
				if (targetObject == null)
				{
					// Das umliegende OBJEKT ist nicht gesetzt, also soll ein neues erstellt werden.
					if (typeInfo.Name == "Proposal")
					{
						// Erstellt wird aber nicht das Proposallokal (weil es das zwangsweise wohl noch nicht gibt)
						//    sondern das übergeordnete Project ggf. mit vollständiger 
						//    Proposal- und VersionModelHierarchie.
						if (project.ProjectAdmin.InternalNumber == null)
						{
							// Reassigning project and proposal changes only this method's copies.
							// The caller sees a newly created proposal only through the returned
							// target object.
							project = CreateAnother(project, _projectService);
							proposal = project.LatestProposal;
						}

						var projectModelID = project.BorrowedModelID;
						var projectModelColorVariantID = project.BorrowedModelColorVariantID;
						var projectModelShowroomVariantID = project.BorrowedModelShowroomVariantID;
					
						var newProposal = _proposalService.CreateNewProposal(project, projectModelID, projectModelColorVariantID, projectModelShowroomVariantID, DateTime.Now.AddDays(1000));
						
						project.ProposalsToProject_L.Add(newProposal);
						
						var projects = new List<Project>{project};
						// The project with the added proposal is saved at once through the project
						// service, before the property value itself is set.
						_projectService.SetProjects(projects);

						targetObject = newProposal;
					}
				}
			});

			var propInfo = typeInfo.GetProperty(propertyName);
			var val = propInfo?.GetValue(targetObject);

			// When the name is not a reflected property, it is treated as a custom definition key
			// on the root object (parentObj), not on the object reached by walking the path.
			if (propInfo == null)
			{
				switch (parentObj)
				{
					case Proposal parentProposal :
						val = parentProposal.CustomDefinitionValues[propertyName].StringValue;
						break;
					case Project parentProject :
						val = parentProject.CustomDefinitionValues[propertyName].StringValue;
						break;
				}
			}

			ouputValue = inputValue;
			// Writes only when the value changes: null current value and non-empty input, or a
			// string form that differs in an exact invariant comparison. Equal values leave the
			// object untouched.
			if ((val == null && !string.IsNullOrEmpty(inputValue)) ||
				(val != null && val.ToString()?.Equals(inputValue, StringComparison.InvariantCulture) == false))
			{
				object value;
				try
				{
					if (propInfo == null)
					{
						value = inputValue;
					}
					else 
					{
						// Tries conversions in order: the exact "MM/dd/yyyy HH:mm:ss" pattern,
						// then a general invariant parse for DateTime or DateTimeOffset sources,
						// then int with NumberStyles.Any (so "1,234" gives 1234), and finally
						// Convert.ChangeType to the property's underlying type.
						value = externalDataItem.DataType == typeof(DateTime) &&
								DateTime.TryParseExact(inputValue, "MM/dd/yyyy HH:mm:ss",
													   CultureInfo.InvariantCulture,
													   DateTimeStyles.AssumeUniversal, out var typedDateValue)
										? typedDateValue
										: (externalDataItem.DataType == typeof(DateTime) ||
										   externalDataItem.DataType == typeof(DateTimeOffset)) &&
											DateTime.TryParse(inputValue, CultureInfo.InvariantCulture,
															  DateTimeStyles.AssumeUniversal, out var typedDateValue2)
												? typedDateValue2
												: (propInfo.PropertyType == typeof(int) ||
												   propInfo.PropertyType == typeof(int?)) &&
													int.TryParse(inputValue, NumberStyles.Any,
																 CultureInfo.InvariantCulture, out var typedIntValue)
														? typedIntValue
														: Convert.ChangeType(inputValue, Nullable.GetUnderlyingType(propInfo.PropertyType) ?? propInfo.PropertyType,
																			 CultureInfo.InvariantCulture);
					}
				}
				catch
				{
					// Any conversion failure results in null being written, so input that cannot
					// be parsed clears the value.
					value = null;
				}

				if (propInfo != null)
				{
					propInfo.SetValue(targetObject, value);
				}
				else
				{
					switch (parentObj)
					{
						case Proposal parentProposal:
							// Custom definition values are stored as strings, so the converted
							// value is written back through ToString.
							parentProposal.CustomDefinitionValues[propertyName].StringValue	= value == null ? null : value.ToString();
							break;
						case Project parentProject :
							parentProject.CustomDefinitionValues[propertyName].StringValue	= value == null ? null : value.ToString();
							break;
					}

					relatedInstance = null;
				}

				ouputValue = value;
			}

			if (relatedInstance != null && propInfo != null)
			{
				UpdateRelatedObject(relatedInstance, propertyName, inputValue);
			}

			return targetObject;
		}
	}
}
