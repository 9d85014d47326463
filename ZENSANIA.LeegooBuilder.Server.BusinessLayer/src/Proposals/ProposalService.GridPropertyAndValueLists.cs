/*
 * Builds the rows of the proposal list grid: each proposal becomes a ProposalInfo whose value
 * dictionary is keyed by property paths with the dots removed. The values come either from the
 * configured ProposalList system view columns or from a fixed set of thirteen default properties.
 * GetProposalsGridPropertyAndValueList resolves the column templates once and lets the
 * LoadProposals program event filter the proposal set. It then hands each proposal to
 * GetProposalGridPropertyAndValueLists, which reads custom definition values, reflected properties
 * or computed fields and formats them through InsertPropertyToPropertyAndValueList. BeginUpdate
 * and EndUpdate share a nesting counter around change collection, and ClearAllLocksForUser
 * releases the proposal locks recorded for one client process.
 */
#region Using Directives

using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Business.Contracts;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;

#endregion Using Directives



namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals
{
	using Proposals = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposals;

	public partial class ProposalService: ServiceBase, IProposalService
	{
		#region Methods

		/// <summary>
		/// Returns one ProposalInfo per proposal, ordered by ProposalID, or only the proposals
		/// whose InternalProposalID equals internalProposalID when that is given. When
		/// loadedProposals is null, the cached LoadedProposals set is used instead, and the
		/// possibly filtered result is cached again at the end for later calls.
		/// </summary>
		public List<ProposalInfo> GetProposalsGridPropertyAndValueList(ProposalGridPropertyAndValueListSettings settings, Guid? internalProposalID, Proposals loadedProposals)
		{
			#region copy settings

			// The settings are unpacked into locals so the rest of the method and the per-proposal
			// helper can receive them as plain arguments.
			CustomDefinitionInfos customDefinitionInfos = settings.CustomDefinitionInfos;
			DataAccess.Core.System.SystemViews proposalListSystemViewColumnTemplates = settings.SystemViewColumnTemplateItemList;
			Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemProposalViewColumnTemplates = settings.DictionarySystemProposalViewColumnTemplates;
			SysCodes sysCodes = settings.SysCodes;
			string loginCultureInfoName = settings.LoginCultureInfoName;

			#endregion copy settings


			LBUsers userInfos = _lbUsersService.GetAllLBUsers();
			// GetCultureInfo throws for an unknown culture name, so the login culture name must be
			// valid before any proposal is processed.
			CultureInfo loginCultureInfo = CultureInfo.GetCultureInfo(loginCultureInfoName);

			// The lookup table is keyed by UserID and keeps the first user seen for each ID, so
			// duplicate IDs never make Add throw. The same table is passed to every per-proposal
			// call and to the reflection helper.
			Hashtable hashtableUsers = new Hashtable();
			foreach(LBUser userInfo in userInfos)
			{
				if(!hashtableUsers.ContainsKey(userInfo.UserID))
				{
					hashtableUsers.Add(userInfo.UserID, userInfo);
				}
			}

			List<ProposalInfo> proposalInfoList = new List<ProposalInfo>();

			// A single reflection helper is created here and reused for every proposal in the loop
			// below.
			LocateProposalInstancePropertyReflectionType locateProposalInstancePropertyReflectionType = new LocateProposalInstancePropertyReflectionType(IdentityService);

			// loadDefaultProperty is set only when templates exist but none of them resolves to a
			// column. It tells the per-proposal method to ignore the templates and fall back to
			// the default properties.
			bool loadDefaultProperty = false;
			List<string> propertyNameList = new List<string>();
			List<SystemView> systemViews = null;
			if(proposalListSystemViewColumnTemplates != null && proposalListSystemViewColumnTemplates.Count > 0)
			{
				// Only views of the ProposalList module are used, sorted by SequentialNumber. The
				// same ordered list is passed to the per-proposal method so its columns are
				// processed in this order.
				systemViews = proposalListSystemViewColumnTemplates.Where(x => x.ModuleName == "ProposalList").OrderBy(item => item.SequentialNumber).ToList();
				foreach(SystemView item in systemViews)
				{
					if (string.IsNullOrEmpty(item.FieldName))
					{
						continue;
					}

					// Field names that already contain the Proposal. prefix are used as they
					// stand. Any other name is resolved against the template dictionary, and a
					// null result means the column is skipped.
					string formattedAndCheckPropertyName = item.FieldName.Contains("Proposal.") ? item.FieldName : FormatAndCheckPropertyName.CheckPropertyName(item.FieldName, dictionarySystemProposalViewColumnTemplates);
					SystemViewColumnTemplateItem systemViewColumnTemplate = formattedAndCheckPropertyName != null && dictionarySystemProposalViewColumnTemplates.TryGetValue(formattedAndCheckPropertyName, out SystemViewColumnTemplateItem systemViewColumnTemplateItem) ? systemViewColumnTemplateItem : null;
					if (systemViewColumnTemplate != null)
					{
						string formattedPropertyName = systemViewColumnTemplate.PropertyPath;
						propertyNameList.Add(formattedPropertyName);
						// The resolved name is stored on the shared template item itself.
						// GetProposalGridPropertyAndValueLists later matches custom definitions
						// against FormattedAndCheckedPropertyName, so this loop must run before
						// any proposal is processed.
						systemViewColumnTemplate.FormattedAndCheckedPropertyName = FormatAndCheckPropertyName.GetProperty(systemViewColumnTemplate.PropertyPath, 2, dictionarySystemProposalViewColumnTemplates);
					}
				}

				// When templates exist but none of them resolved, the default property list is
				// used and loadDefaultProperty is raised.
				if(propertyNameList.Count == 0)
				{
					InsertDefaultPropertyList(propertyNameList);
					loadDefaultProperty = true;
				}
			}
			else
			{
				// With no templates at all, systemViews stays null. That alone sends every
				// proposal down the default-property branch, so loadDefaultProperty is not needed
				// here.
				InsertDefaultPropertyList(propertyNameList);
			}

			// The queryable built from this set is only handed to the LoadProposals event; the
			// loop below iterates the proposals object instead.
			Proposals proposals = loadedProposals ?? LoadedProposals;
			var proposalsQuery = proposals.AsQueryable();

			//event OnLoadProposals
			LoadProposalsReturnArgs loadProposalsReturnArgs;
			DisposeScriptContextDelegate methodDisposeScriptContext;
			// A script handler may return FilteredProposals. The set is replaced only when the
			// event reports no errors and a filtered set is actually returned; otherwise the
			// unfiltered set is kept.
			if (ProgramEventService.LoadProposals(new LoadProposalsArgs { Proposals = proposalsQuery, LoadedProjectInfos = settings.LoadedProjectInfos }, out loadProposalsReturnArgs, out methodDisposeScriptContext).HasErrors is false)
			{
				if(loadProposalsReturnArgs?.FilteredProposals != null)
				{
					proposals = new Proposals(loadProposalsReturnArgs.FilteredProposals);
				}
			}
			// The script context is disposed whatever the event outcome, and this happens before
			// the loop, so no scripting context stays open while rows are built.
			methodDisposeScriptContext();

			//proposalsQuery is not used anymore after calling LoadProposals!

			foreach(Proposal proposal in proposals.OrderBy(item => item.ProposalID))
			{
				// When a single internal proposal ID is requested, the whole set is still walked
				// and only matching proposals produce a row.
				if(internalProposalID != null)
				{
					if(proposal.InternalProposalID == internalProposalID)
					{
						GetProposalGridPropertyAndValueLists(customDefinitionInfos,
							systemViews, dictionarySystemProposalViewColumnTemplates, sysCodes, proposal, propertyNameList, hashtableUsers,
							loadDefaultProperty, locateProposalInstancePropertyReflectionType, proposalInfoList, loginCultureInfo);
					}
				}
				else
				{
					GetProposalGridPropertyAndValueLists(customDefinitionInfos,
							systemViews, dictionarySystemProposalViewColumnTemplates, sysCodes, proposal, propertyNameList, hashtableUsers,
							loadDefaultProperty, locateProposalInstancePropertyReflectionType, proposalInfoList, loginCultureInfo);
				}
			}

			//if not overloaded then save loaded proposals for later worklist calls.
			if (loadedProposals == null)
			{
				// The stored set is the one after event filtering, so later calls that rely on
				// LoadedProposals see the filtered proposals.
				LoadedProposals = proposals;
			}

			return proposalInfoList;
		}

		/// <summary>
		/// Loads custom definition values through the proposals repository only when none are
		/// loaded yet, so repeated calls on the same proposal hit the repository once.
		/// </summary>
		public void LoadCustomDefinitionValues(Proposal proposal)
		{
			if(proposal.ProposalCustomDefinitionValues == null)
			{
				IdentityService.Repository<IProposalsRepository>().LoadCustomDefinitionValues(proposal);
			}
		}

		#region static methods

		/// <summary>
		/// Fills the fallback column paths. These thirteen paths must match the keys of
		/// InsertPropertyList, which holds the same paths together with their data types.
		/// </summary>
		private static void InsertDefaultPropertyList(List<string> propertyNameList)
		{
			propertyNameList.Add("Proposal.ProposalID");
			propertyNameList.Add("Proposal.Title");
			propertyNameList.Add("Proposal.Owner1.LoginName");
			propertyNameList.Add("Proposal.CreationDate");
			propertyNameList.Add("Proposal.Company1.Name1");
			propertyNameList.Add("Proposal.Company2.Name1");
			propertyNameList.Add("Proposal.ProductCode");
			propertyNameList.Add("Proposal.VariantCode");
			propertyNameList.Add("Proposal.StatusFixed");
			propertyNameList.Add("Proposal.ReleaseDate");
			propertyNameList.Add("Proposal.ProposalType");
			propertyNameList.Add("Proposal.StatusBA");
			propertyNameList.Add("Proposal.StatusGK");
		}

        /// <summary>
        /// Maps the same thirteen default paths to data type names. The datetime entries make
        /// InsertPropertyToPropertyAndValueList reformat CreationDate and ReleaseDate for the login
        /// culture. Dictionary.Add throws on a repeated key, so each path may appear only once.
        /// </summary>
        private static void InsertPropertyList(Dictionary<string, string> propertyList)
        {
            propertyList.Add("Proposal.ProposalID", "string");
            propertyList.Add("Proposal.Title", "string");
            propertyList.Add("Proposal.Owner1.LoginName", "string");
            propertyList.Add("Proposal.CreationDate", "datetime");
            propertyList.Add("Proposal.Company1.Name1", "string");
            propertyList.Add("Proposal.Company2.Name1", "string");
            propertyList.Add("Proposal.ProductCode", "string");
            propertyList.Add("Proposal.VariantCode", "string");
            propertyList.Add("Proposal.StatusFixed", "int16");
            propertyList.Add("Proposal.ReleaseDate", "datetime");
            propertyList.Add("Proposal.ProposalType", "int16");
            propertyList.Add("Proposal.StatusBA", "int16");
            propertyList.Add("Proposal.StatusGK", "int16");
        }

        /// <summary>
        /// Stores one cell under the property name with all dots removed, for example
        /// Owner1.LoginName becomes Owner1LoginName, and records its data type under the same key.
        /// Both Add calls throw on duplicate keys, so callers check the value list first.
        /// </summary>
        private static void InsertPropertyToPropertyAndValueList(SysCodes sysCodes, Dictionary<string, string> propertyFieldTypeList, string propertyName, string fieldDataType, string stringValue, BaseCustomDefinitionInfo customDefinitionInfo, Dictionary<string, string> propertyAndValueList, CultureInfo loginCultureInfo)
		{
			string propertyNameWithoutDots = propertyName.Replace(".", "");
			propertyFieldTypeList.Add(propertyNameWithoutDots, fieldDataType);
			// Only DATETIME strings longer than ten characters are reparsed with
			// Convert.ToDateTime. A value whose time of day is exactly midnight is shown with the
			// short date pattern d, and any other time uses the general pattern G.
			if(fieldDataType.Equals("DATETIME", StringComparison.OrdinalIgnoreCase) && stringValue.Length > 10)
			{
				DateTime dateTime = Convert.ToDateTime(stringValue);
				string format = dateTime.TimeOfDay.TotalSeconds > 0 ? "G" : "d";
				stringValue = dateTime.ToString(format, loginCultureInfo);
			}
			//try find code if necessary
			if(customDefinitionInfo != null && !string.IsNullOrEmpty(customDefinitionInfo.DataGroup) && !string.IsNullOrEmpty(stringValue) && (fieldDataType.Equals("INT32", StringComparison.OrdinalIgnoreCase) || fieldDataType.Equals("INT", StringComparison.OrdinalIgnoreCase) || customDefinitionInfo.IsInteger))
			{
				// The value must parse as an Int32, because Convert.ToInt32 throws otherwise. The
				// number is replaced by its SysCodes text from the definition's DataGroup.
				stringValue = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(Convert.ToInt32(stringValue), sysCodes, customDefinitionInfo.DataGroup, false, null);
			}

			propertyAndValueList.Add(propertyNameWithoutDots, stringValue);
		}

		#endregion static methods

		/// <summary>
		/// For the seven listed flag properties, an exact case-sensitive path match turns 1 into
		/// True, and 0, null or empty into False. Any other value of those properties, and every
		/// value of other properties, is returned unchanged.
		/// </summary>
		private object CheckPropertyIsBoolean(object value, string property)
		{

			List<string> booleanString = new List<string>();
			booleanString.Add("Proposal.ShowIncoTerms");
			booleanString.Add("Proposal.StatusFixed");
			booleanString.Add("Proposal.IsTechnicalReleased");
			booleanString.Add("Proposal.HasConcurrentEngineering");
			booleanString.Add("Proposal.IsLockedByTravelMode");
			booleanString.Add("Proposal.HasPricingRequirementInheritance");
			booleanString.Add("Proposal.IsFavorite");

			foreach (var booleanProperty in booleanString)
			{
				if (booleanProperty == property)
				{
					if (value?.ToString() == "1")
					{
						return "True";
					}
					else if (String.IsNullOrEmpty(value?.ToString()))
					{
						return "False";
					}
					else if (value?.ToString() == "0")
					{
						return "False";
					}
				}
			}
			return value;
		}


		/// <summary>
		/// Builds one ProposalInfo for a proposal and appends it to proposalInfoList. The columns
		/// come from the resolved system view templates, or from the default properties when there
		/// are no templates, no property names, or loadDefaultProperty is set.
		/// </summary>
		private void GetProposalGridPropertyAndValueLists(CustomDefinitionInfos customDefinitionInfos, List<SystemView> proposalListSystemViewColumnTemplates, Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemProposalViewColumnTemplates, SysCodes sysCodes, Proposal proposal, List<string> propertyNameList, Hashtable hashtableUsers, bool loadDefaultProperty, LocateProposalInstancePropertyReflectionType locateProposalInstancePropertyReflectionType, List<ProposalInfo> proposalInfoList, CultureInfo loginCultureInfo)
		{
            // This is called before any value is read, with the same property name list used for
            // every proposal.
            LoadCompaniesPersonsAndOwnersForProposalView(proposal, propertyNameList, customDefinitionInfos, hashtableUsers);

            Dictionary<string, string> proposalPropertyAndValueList = new Dictionary<string, string>();
			Dictionary<string, string> propertyFieldTypeList = new Dictionary<string, string>();
			if(proposalListSystemViewColumnTemplates != null && proposalListSystemViewColumnTemplates.Count > 0 && propertyNameList.Count > 0 && !loadDefaultProperty)
			{
				#region ProposalViewColumnTemplates



                // Computed fields are fetched lazily, on the first column that has no usable
                // template. While the result is non-null it is reused for the remaining columns of
                // this proposal.
                List<ProposalComputedField> computedValues = null;
                foreach (SystemView item in proposalListSystemViewColumnTemplates)
				{
					if (string.IsNullOrEmpty(item.FieldName))
					{
						continue;
					}

					string formattedAndCheckPropertyName = item.FieldName.Contains("Proposal.") ? item.FieldName : FormatAndCheckPropertyName.CheckPropertyName(item.FieldName, dictionarySystemProposalViewColumnTemplates);
					SystemViewColumnTemplateItem systemViewColumnTemplate = formattedAndCheckPropertyName != null && dictionarySystemProposalViewColumnTemplates.TryGetValue(formattedAndCheckPropertyName, out SystemViewColumnTemplateItem systemViewColumnTemplateItem) ? systemViewColumnTemplateItem : null;

					// A template with a ClassName is read as a custom definition or a reflected
					// property. Any other column, including one with no template, falls through to
					// the computed-field branch.
					if(systemViewColumnTemplate != null && !string.IsNullOrEmpty(systemViewColumnTemplate.ClassName))
					{
						string fieldDataType = systemViewColumnTemplate.FieldDataTypeAsString;

						#region CustomDefinition
                        //load codes and convert
                        BaseCustomDefinitionInfo customDefinitionInfo = customDefinitionInfos.SingleOrDefault<BaseCustomDefinitionInfo>(item =>
                        {
                                    return item.CustomPropertyName == systemViewColumnTemplate.FormattedAndCheckedPropertyName;
                                });

                        string stringValue = string.Empty;

                        if(customDefinitionInfo != null)
                        {
                            string propertyName = customDefinitionInfo.CustomPropertyName;
                            
                            ProposalCustomDefinitionValueItem propertyValueInfo = null;

                            // Custom values are loaded on demand and only once per proposal; later
                            // columns find the collection already filled.
                            if(proposal.ProposalCustomDefinitionValues == null)
                            {
                                IdentityService.Repository<IProposalsRepository>().LoadCustomDefinitionValues(proposal);
                            }

                            if(proposal.ProposalCustomDefinitionValues != null)
                            {
                                propertyValueInfo = proposal.ProposalCustomDefinitionValues.FirstOrDefault<ProposalCustomDefinitionValueItem>(item =>
                                {
                                        return item.ProposalCustomDefinitionItem.CustomPropertyName == propertyName;
                                    });
                            }

                            if(propertyValueInfo != null)
                            {
                                #region CustomDefinitions have value
                                switch(customDefinitionInfo.CustomDataType)
                                {
                                    case "DATETIME":
                                    case "DATE":
                                        if(!string.IsNullOrEmpty(propertyValueInfo.StringValue))
                                        {
                                            DateTime? time = CommonUtils.ConvertCustomValueStringToDateTime(propertyValueInfo.StringValue);
                                            // For example, a stored value with a non-zero time of
                                            // day is shown with the G pattern, while a value at
                                            // midnight or one that fails to convert uses d. A
                                            // failed conversion yields null, which is reset to
                                            // empty just below.
                                            string format = time != null && time.Value.TimeOfDay.TotalSeconds > 0 ? "G" : "d";

                                            stringValue = time?.ToString(format, loginCultureInfo);
                                        }

                                        break;

                                    default:
                                        stringValue = propertyValueInfo.StringValue;
                                        break;
                                }


                                if(stringValue == null)
                                {
                                    stringValue = string.Empty;
                                }

                                #region BooleanCustomDefinition

                                // For BOOLEAN definitions, the entity's ValueAsBooleanString
                                // replaces whatever the switch produced.
                                if(propertyValueInfo != null && customDefinitionInfo.CustomDataType.Equals("BOOLEAN", StringComparison.OrdinalIgnoreCase))
                                {
                                    stringValue = propertyValueInfo.ValueAsBooleanString;
                                }

                                #endregion BooleanCustomDefinition

                                // The value is passed with its custom definition so integer codes
                                // can be substituted from SysCodes. Only the first column for a
                                // given property name is stored.
                                if(!proposalPropertyAndValueList.ContainsKey(propertyName))
                                {
                                    InsertPropertyToPropertyAndValueList(sysCodes, propertyFieldTypeList, propertyName, fieldDataType, stringValue, customDefinitionInfo, proposalPropertyAndValueList, loginCultureInfo);
                                }

                                #endregion CustomDefinitions have value
                            }
                            else if(!proposalPropertyAndValueList.ContainsKey(propertyName))
                            {
                                #region CustomDefinitions have no value

                                // A definition without a stored value still gets an empty cell, so
                                // every configured column has an entry.
                                InsertPropertyToPropertyAndValueList(sysCodes, propertyFieldTypeList, propertyName, fieldDataType, stringValue, customDefinitionInfo, proposalPropertyAndValueList, loginCultureInfo);

                                #endregion CustomDefinitions have no value
                            }
                        }
                        else
                        {

                            string sysCodesFuctionFromView;
                            //load codes a create new sysFunction with Code and convert
                            if(item.IsSysCodeColumn)
                            {
                                Enum substituteMode = SysCodesSubstituteModeEnums.SubstituteMode.WithCode;
                                GetSysCodesSubstituteModeEnumClass.GetSysCodesSubstituteModeEnumFromProperty(systemViewColumnTemplate.PropertyPath.Split('.'), ref substituteMode);
                                if((SysCodesSubstituteModeEnums.SubstituteMode)substituteMode == SysCodesSubstituteModeEnums.SubstituteMode.WithCode)
                                {
                                    string functionName = SystemViewHelper.ToFunctionName(item.SysCodeFunction);
                                    sysCodesFuctionFromView = systemViewColumnTemplate.PropertyPath + (string.IsNullOrEmpty(functionName) ? "" : "." + functionName);
                                }
                                else
                                {
                                    sysCodesFuctionFromView = systemViewColumnTemplate.PropertyPath;
                                }
                            }
                            else
                            {
                                sysCodesFuctionFromView = systemViewColumnTemplate.PropertyPath;
                            }

                            // The reflection helper resolves the path against the proposal and
                            // receives the user table, the favorites lookup and the current user
                            // ID.
                            object value = locateProposalInstancePropertyReflectionType.GetValueFromProposalSubProperty(proposal, sysCodes, sysCodesFuctionFromView, hashtableUsers, FavoritesService.GetFavorites, CurrentLBUser.UserID);
                            value = CheckPropertyIsBoolean(value, systemViewColumnTemplate.PropertyPath);
                            stringValue = value != null ? value.ToString() : string.Empty;
                            // Substring(9) strips the nine-character Proposal. prefix, so
                            // PropertyPath must start with it. For example, Proposal.Title is
                            // stored under the key Title.
                            string property = systemViewColumnTemplate.PropertyPath.Substring(9);
                            if(!proposalPropertyAndValueList.ContainsKey(property.Replace(".", "")))
                            {
                                InsertPropertyToPropertyAndValueList(sysCodes, propertyFieldTypeList, property, fieldDataType, stringValue, null, proposalPropertyAndValueList, loginCultureInfo);
                            }
                        }
                        #endregion CustomDefinition
                    }
                    else
                    {
                        string stringValue = string.Empty;
                        // Computed cells are always typed Float, regardless of what the computed
                        // value holds.
                        string fieldDataType = "Float";

                        string computedPropertyName = FormatAndCheckPropertyName.GetProperty(item.FieldName, 2, dictionarySystemProposalViewColumnTemplates);

                        List<ProposalControlItemInfo> proposalControlItemList = null;
                        computedValues ??= ProgramEventService.ComputeProposalFields(proposal, null, null, out proposalControlItemList);
                        var computedItem = computedValues?.Find(item => item.PropertyName == computedPropertyName);
                        if(computedItem != null)
                        {
                            // The formatted value is preferred, and the raw PropertyValue is used
                            // when no formatted one exists. A missing computed item leaves the
                            // cell empty.
                            stringValue = computedItem.FormattedPropertyValue ?? computedItem.PropertyValue;
                        }

                        InsertPropertyToPropertyAndValueList(sysCodes, propertyFieldTypeList, computedPropertyName, fieldDataType, stringValue, null, proposalPropertyAndValueList, loginCultureInfo);
                    }
                }

                #endregion ProposalViewColumnTemplates
            }
            else
            {
                #region Default properties

                // The default branch reads each of the thirteen paths by reflection and passes the
                // type from InsertPropertyList, so the date entries get culture formatting.
                Dictionary<string, string> propertyList = new Dictionary<string, string>();
                InsertPropertyList(propertyList);

                foreach (KeyValuePair<string, string> item in propertyList)
				{
					string stringValue = string.Empty;
					string property = item.Key;
					object value = locateProposalInstancePropertyReflectionType.GetValueFromProposalSubProperty(proposal, sysCodes, property, hashtableUsers, FavoritesService.GetFavorites, CurrentLBUser.UserID);

					#region BooleanCustomDefinition

					// StatusFixed becomes True only for 1; every other value, including null,
					// becomes False.
					if(!string.IsNullOrEmpty(property) && property.Equals("PROPOSAL.STATUSFIXED", StringComparison.OrdinalIgnoreCase))
					{
						if(value?.ToString() == "1")
						{
							value = "True";
						}
						else
						{
							value = "False";
						}
					}

					#endregion BooleanCustomDefinition

					if(value != null)
					{
						stringValue = value.ToString();
					}
					else
					{
						stringValue = string.Empty;
					}

					// Substring(9) removes the Proposal. prefix, so a key such as
					// Proposal.Company1.Name1 is stored as Company1Name1.
					InsertPropertyToPropertyAndValueList(sysCodes, propertyFieldTypeList, item.Key.Substring(9), item.Value, stringValue, null, proposalPropertyAndValueList, loginCultureInfo);
				}

				#endregion Default properties
			}

			ProposalInfo proposalInfo = new ProposalInfo();
			proposalInfo.InternalProposalID = proposal.InternalProposalID;
			proposalInfo.ProposalID = proposal.ProposalID;
			proposalInfo.InternalProjectId = proposal.InternalProjectID;
			proposalInfo.Description = proposal.ToString();

			Guid? userId = IdentityService.LoginUserID;
			// A lock held by the logged-in user is not reported as locked to that user; every
			// other lock keeps the proposal's own flag.
			if(proposal.StatusLK == userId)
			{
				proposalInfo.IsLockedByUser = false;
			}
			else
			{
				proposalInfo.IsLockedByUser = proposal.IsLockedByUser;
			}

			proposalInfo.PropertyFieldTypeList = propertyFieldTypeList;

			// StatusFixed is copied only when set, so a null leaves the ProposalInfo default in
			// place.
			if(proposal.StatusFixed != null)
			{
				proposalInfo.StatusFixed = proposal.StatusFixed.Value;
			}

			proposalInfo.ProposalType = proposal.ProposalType;
			proposalInfo.StatusBA = proposal.StatusBA;
			proposalInfo.StatusGK = proposal.StatusGK;
			proposalInfo.IncoTerms = proposal.IncoTerms;
			proposalInfo.BusinessField = proposal.BusinessField;
			proposalInfo.InstallationCountry = proposal.InstallationCountry;

			string isFavorite;
			// IsFavorite is taken from the IsFavorite cell, which exists only when a
			// Proposal.IsFavorite column was configured. CheckPropertyIsBoolean has already mapped
			// 1 or 0 to True or False, and True is matched case-insensitively.
			if(proposalPropertyAndValueList.TryGetValue(nameof(ProposalInfo.IsFavorite), out isFavorite))
			{
				proposalInfo.IsFavorite = isFavorite.Equals(bool.TrueString, StringComparison.OrdinalIgnoreCase);
			}
			proposalInfo.ProposalPropertyAndValueList = proposalPropertyAndValueList;
			proposalInfoList.Add(proposalInfo);
		}

		//start proposalChanges
		public void BeginUpdate(Proposal proposal)
		{
			//call before changes
			if(BeginUpdateCount == 0)
			{
				// Collecting starts only on the outermost call, so nested BeginUpdate calls share
				// one change set.
				ProposalChangesCollector.StartCollecting(proposal);
			}
			//add to count
			BeginUpdateCount = BeginUpdateCount + 1;
		}

		/// <summary>
		/// Each EndUpdate must pair with one BeginUpdate. Only the call that brings the counter
		/// back to zero stops collecting and returns the change set; inner calls return null.
		/// </summary>
		public ProposalChangeSet EndUpdate(Proposal proposal)
		{
			//next reduce count
			BeginUpdateCount = BeginUpdateCount - 1;
			//check and collect changes
			if(BeginUpdateCount == 0)
			{
				return ProposalChangesCollector.StopCollecting();
			}

			return null;
		}

		/// <summary>
		/// Releases the locks this user holds on proposals that the SYS_LOG records as locked from
		/// the given client process. It returns null on success or a CoreErrorInfo wrapping any
		/// exception.
		/// </summary>
		public CoreErrorInfo ClearAllLocksForUser(Guid userId, ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers.ClientDetails currentClientDetails)
		{
			using (var ctx = _dbFactory.Create())
			{
				try
				{
					// The process key joins ProcessId and HostName with a pipe and must match how
					// DATA_2 was written for LockProposal log entries.
					var processId = $"{currentClientDetails.ProcessId}|{currentClientDetails.HostName}";

					// Both the event name and the process key are compared upper-cased, making the
					// match case-insensitive. DATA_1 of each matching entry holds an internal
					// proposal ID as text.
					List<string> relevantProposals = ctx.SYS_LOG.Where(item => item.EVENT.ToUpper() == "LockProposal".ToUpper() && item.DATA_2.ToUpper() == processId.ToUpper())?.Select(item => item.DATA_1).ToList();

					// A lock is cleared only when it belongs to userId and the proposal's ID
					// string appears in the log list, so locks taken from other processes stay in
					// place.
					ctx.Proposal.Where(x => x.StatusLK == userId && relevantProposals.Contains(x.InternalProposalID.ToString())).ToList().ForEach(x => x.StatusLK = null);
					ctx.SaveChanges();
					return null;
				}
				catch (Exception exception)
				{
					return new CoreErrorInfo(exception);
				}
			}
		}
		#endregion Methods
	}
}
