/*
 * Turns a dot-separated path such as Proposal.Company1.Country into the string value taken from a
 * proposal, for text substitution. The path is split on dots, and a mode helper returns the
 * segments to use and may set a substitute mode. Two-segment paths go to favourites, the status
 * user table or the generic proposal field lookup. Paths whose first segment is Proposal pick a
 * related object by the second segment and one of its fields by the third. Missing persons,
 * profiles and projects are loaded on demand and written back onto the objects they were read
 * from, and projects are also cached per instance. Exceptions thrown inside the main lookup become
 * an "Error: " text result instead of reaching the caller.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System.Linq;
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using System.Collections;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using Z.ExtensionMethods;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;

/// <summary>
/// Class that maps a similar named .NET class to a proposal instances
/// </summary>
public class LocateProposalInstancePropertyReflectionType
{
    #region Fields

    /// <summary>
    /// Main system identity service
    /// </summary>
    protected readonly IIdentityService _identityService;

    /// <summary>
    /// Project lookup cache.
    /// Keyed by InternalProjectID; persists for the lifetime of this instance.
    /// </summary>
    private Dictionary<Guid, Project> _projectCache;

    #endregion

    #region Constructors
    /// <summary>
    /// Initializes the <see cref="LocateProposalInstancePropertyReflectionType"/> interface class with DI injection of identity service
    /// </summary>
    /// <param name="identityService">Main system identity service</param>
    public LocateProposalInstancePropertyReflectionType(IIdentityService identityService)
    {
        // Only the project field lookup uses the identity service; no other member here reads it.
        _identityService = identityService;
    }
    #endregion
    #region Methods

    /// <summary>
    /// По подадените атрибути извлича стойност от обект от тип Proposal, като следва подадения път
    /// </summary>
    /// <param name="proposal">Proposal object with proposal data for the substitution</param>
    /// <param name="sysCodes">Another system code object for the substitution</param>
    /// <param name="propertyName">Property name for extraction</param>
    /// <param name="hashtableUsers">Hashtable list of users</param>
    /// <param name="getFavorites">Lambda function for getting profile favorites</param>
    /// <param name="loginUserID">Login user id</param>
    /// <returns>Return string with substituted value defined with source in path </returns>
    public string GetValueFromProposalSubProperty(Proposal proposal, SysCodes sysCodes,  string propertyName, Hashtable hashtableUsers, Func<Guid, Models.FavoritesInfo> getFavorites, Guid loginUserID)
    {

        string[] proposalProperties;
        string outputString = string.Empty;
        // Both flags stay false for the whole call. Whichever of the two names a company or person
        // lookup is given, it receives false.
        bool isProtected = false;
        bool isSecured = false;
        // Set from outputString or from the error text. The Profile path is the one exception,
        // because it can return early without touching this variable.
        string result;

        // Trim removes only outer whitespace, so segments keep any inner spaces. A null path
        // throws here, before the try block, so that exception reaches the caller unchanged.
        proposalProperties = propertyName.Trim().Split('.');

        // Substitute mode Default as default
        Enum mode = SysCodesSubstituteModeEnums.SubstituteMode.Default;
        // The length checks below see the array this helper returns, not the raw split. The mode
        // stays Default unless the helper sets it, and the chosen mode is passed on to the field
        // lookups.
        proposalProperties = GetSysCodesSubstituteModeEnumClass.GetSysCodesSubstituteModeEnumFromProperty(proposalProperties, ref mode);

        try
        {
            // A path with two segments never has its first segment inspected, so X.ISFAVORITE and
            // Proposal.ISFAVORITE give the same result. Longer paths are resolved only when
            // proposal is not null and the first segment is exactly Proposal, matched
            // case-sensitively. Any other path leaves the empty string.
            if (proposalProperties.Length == 2)
            {
                // The keyword is matched case-insensitively, so IsFavorite and isfavorite both
                // qualify.
                if (proposalProperties[1].Equals("ISFAVORITE", StringComparison.OrdinalIgnoreCase))
                {
                    // The result is the text True or False. The null-conditional chain yields null
                    // instead when getFavorites is null, when it returns no profile, or when the
                    // profile has no favourites list. In those cases the method returns null
                    // rather than an empty string.
                    var favoritesProfile = getFavorites?.Invoke(loginUserID);
                    // A proposal is a favourite if its ID appears in the list of favourites. 
                    outputString = favoritesProfile?.ProposalFavorites?.Any(item => item.Id == proposal.InternalProposalID).ToString();
                }
                else if (proposal.StatusLK != null && proposalProperties[1].Equals("StatusLK", StringComparison.OrdinalIgnoreCase) && hashtableUsers != null && hashtableUsers.ContainsKey(proposal.StatusLK.Value))
                {
                    // ContainsKey was given StatusLK.Value, while this indexer gets the nullable
                    // itself. Boxing a nullable that has a value boxes the underlying value, so
                    // both calls address the same entry. A stored object that is not an LBUser
                    // turns into null through the as cast.
                    var user = hashtableUsers[proposal.StatusLK] as ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
                    outputString = user?.FullName;
                }
                else
                {
                    // Handles every other second segment, and also StatusLK when the status is
                    // empty, the user table is null or the user is missing. A null field value
                    // becomes an empty string here.
                    outputString = SubstituteProposal.GetProposalField(proposalProperties[1], proposal, sysCodes, mode, null)?.ToString() ?? "";
                }
            }

            else if (proposal != null && proposalProperties[0]=="Proposal")
            {

                //Company1 
                if (proposal.Company1 != null && proposalProperties[1] == "Company1")
                {
                    // The second segment is compared case-sensitively, unlike CREATOR and MODIFIER
                    // below. A mode given in the path is passed through unchanged. In Default
                    // mode, company fields use ToShortText, except COUNTRY, which uses ToLongText.
                    // For example, Proposal.Company1.Country gives ToLongText and
                    // Proposal.Company1.City gives ToShortText.
                    if ((SysCodesSubstituteModeEnums.SubstituteMode)mode != SysCodesSubstituteModeEnums.SubstituteMode.Default)
                    {
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.Company1, sysCodes, proposal, isProtected, mode, null).ToString();
                    }
                    else
                    {
                        Enum inmode = SysCodesSubstituteModeEnums.SubstituteMode.ToShortText;
                        // COUNTRY is matched in any letter case.
                        if (proposalProperties[2].Equals("COUNTRY", StringComparison.OrdinalIgnoreCase))
                        {
                            inmode = SysCodesSubstituteModeEnums.SubstituteMode.ToLongText;
                        }
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.Company1, sysCodes, proposal, isProtected, inmode, null).ToString();
                    }

                }

                //Company2
                if (proposal.Company2 != null && proposalProperties[1] == "Company2")
                {
                    // This is the same mode selection as for Company1, written out again for each
                    // numbered company. A change to the rule must be repeated in all four blocks.
                    if ((SysCodesSubstituteModeEnums.SubstituteMode)mode != SysCodesSubstituteModeEnums.SubstituteMode.Default)
                    {
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.Company2, sysCodes, proposal, isProtected, mode, null).ToString();
                    }
                    else
                    {
                        Enum inmode = SysCodesSubstituteModeEnums.SubstituteMode.ToShortText;
                        if (proposalProperties[2].Equals("COUNTRY", StringComparison.OrdinalIgnoreCase))
                        {
                            inmode = SysCodesSubstituteModeEnums.SubstituteMode.ToLongText;
                        }
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.Company2, sysCodes,proposal, isSecured, inmode, null).ToString();
                    }

                }

                //Company3
                if (proposal.Company3 != null && proposalProperties[1] == "Company3")
                {
                    // Same rules as Company1, applied to the third company.
                    if ((SysCodesSubstituteModeEnums.SubstituteMode)mode != SysCodesSubstituteModeEnums.SubstituteMode.Default)
                    {
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.Company3, sysCodes, proposal, isProtected, mode, null).ToString();
                    }
                    else
                    {
                        Enum inmode = SysCodesSubstituteModeEnums.SubstituteMode.ToShortText;
                        if (proposalProperties[2].Equals("COUNTRY", StringComparison.OrdinalIgnoreCase))
                        {
                            inmode = SysCodesSubstituteModeEnums.SubstituteMode.ToLongText;
                        }
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.Company3, sysCodes, proposal,  isSecured, inmode, null).ToString();
                    }

                }

                //Company4
                if (proposal.Company4 != null && proposalProperties[1] == "Company4")
                {
                    // Same rules as Company1, applied to the fourth company.
                    if ((SysCodesSubstituteModeEnums.SubstituteMode)mode != SysCodesSubstituteModeEnums.SubstituteMode.Default)
                    {
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.Company4, sysCodes, proposal, isProtected, mode, null).ToString();
                    }
                    else
                    {
                        Enum inmode = SysCodesSubstituteModeEnums.SubstituteMode.ToShortText;
                        if (proposalProperties[2].Equals("COUNTRY", StringComparison.OrdinalIgnoreCase))
                        {
                            inmode = SysCodesSubstituteModeEnums.SubstituteMode.ToLongText;
                        }
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.Company4, sysCodes, proposal,  isSecured, inmode, null).ToString();
                    }

                }

                // Representative Company
                if (proposal.RepresentativeCompany != null && proposalProperties[1] == "RepresentativeCompany")
                {
                    // Unlike the numbered companies, Default mode here always uses ToShortText,
                    // and COUNTRY gets no long-text exception.
                    if ((SysCodesSubstituteModeEnums.SubstituteMode)mode != SysCodesSubstituteModeEnums.SubstituteMode.Default)
                    {
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.RepresentativeCompany, sysCodes, proposal, isProtected, mode, null).ToString();
                    }
                    else
                    {
                        outputString = SubstituteCompany.GetCompanyField(proposalProperties[2], proposal.RepresentativeCompany, sysCodes, proposal, isSecured, SysCodesSubstituteModeEnums.SubstituteMode.ToShortText, null).ToString();
                    }

                }



                //Person1
                if (proposal.Person1 != null && proposalProperties[1] == "Person1")
                {
                    // Person fields receive the path's mode as it is, with no Default-mode
                    // replacement as in the company blocks.
                    outputString = SubstitutePerson.GetPersonField(proposalProperties[2], proposal.Person1, sysCodes, isProtected, mode).ToString();
                }
                //Person2
                if (proposal.Person2 != null && proposalProperties[1] == "Person2")
                {
                    outputString = SubstitutePerson.GetPersonField(proposalProperties[2], proposal.Person2, sysCodes, isSecured, mode).ToString();
                }
                //Person3
                if (proposal.Person3 != null && proposalProperties[1] == "Person3")
                {
                    outputString = SubstitutePerson.GetPersonField(proposalProperties[2], proposal.Person3, sysCodes, isSecured, mode).ToString();
                }
                //Person4
                if (proposal.Person4 != null && proposalProperties[1] == "Person4")
                {
                    outputString = SubstitutePerson.GetPersonField(proposalProperties[2], proposal.Person4, sysCodes, isSecured, mode).ToString();
                }
                // Owner1
                if (proposal.Owner1ID != null && proposalProperties[1] == "Owner1")
                {
                    // FULLNAME and FullNameExtended need the linked person record. When it is
                    // missing, it is loaded by PersonID and stored on the owner object, so later
                    // calls on the same proposal reuse it. If PersonID is null, reading its Value
                    // throws and the result becomes the error text. LoginName is matched
                    // case-sensitively here, unlike in the creator and modifier blocks.
                    if (proposalProperties[2].Equals("FULLNAME", StringComparison.OrdinalIgnoreCase))
                    {
                        if (proposal.Owner1.Person == null)
                        {
                            proposal.Owner1.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(proposal.Owner1.PersonID.Value, true);
                        }
                        outputString = proposal.Owner1.FullName;
                    }
                    // This is an else if, so after a FULLNAME match the branches below do not
                    // run and the full name just set is kept.
                    else if (proposalProperties[2].Equals("FullNameExtended", StringComparison.OrdinalIgnoreCase))
                    {
                        if (proposal.Owner1.Person == null)
                        {
                            proposal.Owner1.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(proposal.Owner1.PersonID.Value, true);
                        }
                        outputString = proposal.Owner1.FullNameExtended;
                    }
                    else if (proposalProperties[2] == "LoginName")
                    {
                        outputString = proposal.Owner1.LoginName;
                    }
                    else
                    {
                        // All remaining fields go to the user field lookup, which returns a string
                        // directly, so no ToString call is needed.
                        outputString = SubstitutePerson.GetLBUserField(proposalProperties[2], proposal.Owner1, sysCodes, isProtected, mode);
                    }
                }
                // Owner2
                if (proposal.Owner2 != null && proposalProperties[1] == "Owner2")
                {
                    // Same field handling as Owner1, except that this block is entered when the
                    // Owner2 object is present, not when an ID is present.
                    if (proposalProperties[2].Equals("FULLNAME", StringComparison.OrdinalIgnoreCase))
                    {
                        if (proposal.Owner2.Person == null)
                        {
                            proposal.Owner2.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(proposal.Owner2.PersonID.Value, true);
                        }
                        outputString = proposal.Owner2.FullName;
                    }
                    else if (proposalProperties[2].Equals("FullNameExtended", StringComparison.OrdinalIgnoreCase))
                    {
                        if (proposal.Owner2.Person == null)
                        {
                            proposal.Owner2.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(proposal.Owner2.PersonID.Value, true);
                        }
                        outputString = proposal.Owner2.FullNameExtended;
                    }
                    else if (proposalProperties[2] == "LoginName")
                    {
                        outputString = proposal.Owner2.LoginName;
                    }
                    else
                    {
                        outputString = SubstitutePerson.GetLBUserField(proposalProperties[2], proposal.Owner2, sysCodes, isProtected, mode);
                    }
                }
                // Owner3
                if (proposal.Owner3 != null && proposalProperties[1] == "Owner3")
                {
                    // Same field handling as Owner2, applied to the third owner.
                    if (proposalProperties[2].Equals("FULLNAME", StringComparison.OrdinalIgnoreCase))
                    {
                        if (proposal.Owner3.Person == null)
                        {
                            proposal.Owner3.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(proposal.Owner3.PersonID.Value, true);
                        }
                        outputString = proposal.Owner3.FullName;
                    }
                    else if (proposalProperties[2].Equals("FullNameExtended", StringComparison.OrdinalIgnoreCase))
                    {
                        if (proposal.Owner3.Person == null)
                        {
                            proposal.Owner3.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(proposal.Owner3.PersonID.Value, true);
                        }
                        outputString = proposal.Owner3.FullNameExtended;
                    }
                    else if (proposalProperties[2] == "LoginName")
                    {
                        outputString = proposal.Owner3.LoginName;
                    }
                    else
                    {
                        outputString = SubstitutePerson.GetLBUserField(proposalProperties[2], proposal.Owner3, sysCodes, isProtected, mode);
                    }
                }
                //PersonSignature1
                if (proposal.PersonSignature1 != null && proposalProperties[1] == "PersonSignature1")
                {
                    // Signature persons are resolved like the numbered persons, with the path's
                    // mode passed through.
                    outputString = SubstitutePerson.GetPersonField(proposalProperties[2], proposal.PersonSignature1, sysCodes, isProtected, mode).ToString();
                }
                //PersonSignature2
                if (proposal.PersonSignature2 != null && proposalProperties[1] == "PersonSignature2")
                {
                    outputString = SubstitutePerson.GetPersonField(proposalProperties[2], proposal.PersonSignature2, sysCodes, isProtected, mode).ToString();
                }



                // Representative Person
                if (proposal.RepresentativePerson != null && proposalProperties[1] == "RepresentativePerson")
                {
                    // The representative person follows the same person field rules.
                    outputString = SubstitutePerson.GetPersonField(proposalProperties[2], proposal.RepresentativePerson, sysCodes, isProtected, mode).ToString();
                }

                //Profile 
                if (proposalProperties[1] == "Profile")
                {
                    // Without a profile ID the method returns an empty string at once, skipping
                    // the result assignment and the code after it.
                    if (proposal.ProfileID == null) { return string.Empty; };

                    // A loaded profile is stored on the proposal, so later Profile paths for the
                    // same proposal do not load it again.
                    if (proposal.Profile == null) { proposal.Profile = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.IRegionProfilesRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(proposal.ProfileID.Value); }
                    // Only Name, in any case, and Description, exact case, produce text. Any other
                    // profile field leaves the empty string.
                    if (proposalProperties[2].Equals("Name", StringComparison.OrdinalIgnoreCase))
                    {
                        outputString = proposal.Profile.Name;
                    }
                    else if (proposalProperties[2] == "Description")
                    {
                        outputString = proposal.Profile.Description;
                    }
                }

                //Project (cached project lookups)
                if (proposalProperties[1] == "Project")
                {
                    // A proposal without a project ID leaves the empty string for every Project
                    // field.
                    if (proposal?.InternalProjectID != null)
                    {
                        // The cache is created on the first project request and then kept for the
                        // lifetime of this instance, shared by all later calls.
                        if (_projectCache == null)
                        {
                            _projectCache = new Dictionary<Guid, Project>();
                        }
                        // On a miss, the project is loaded and stored, even when the load returns
                        // null, so this instance never requests the same ID again. A project
                        // changed elsewhere after loading is still served from the cache.
                        if (!_projectCache.TryGetValue(proposal.InternalProjectID.Value, out var cachedProject))
                        {
                            cachedProject = DataRepository.Repository<IProjectsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(proposal.InternalProjectID.Value, false);
                            _projectCache.Add(proposal.InternalProjectID.Value, cachedProject);
                        }
                        // The cached object is assigned onto the proposal, so proposals with the
                        // same project ID end up sharing one Project instance.
                        proposal.Project = cachedProject;
                        outputString = SubstituteProject.GetProjectField(_identityService, proposalProperties[2], proposal.Project, sysCodes, mode, null).ToString();
                    }
                }

                // Creator and modifier are resolved only through the supplied user table. When the
                // table is null, these paths give the empty string.
                if (hashtableUsers != null)
                {
                    //Creator
                    if (proposal.Creator != null && proposalProperties[1].Equals("CREATOR", StringComparison.OrdinalIgnoreCase))
                    {
                        // The Hashtable indexer returns null for an absent key, and the as cast
                        // gives null for a non-LBUser. Either case skips the block below and
                        // leaves the empty string.
                        ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser creator = hashtableUsers[proposal.Creator] as ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
                        if (creator != null)
                        {

                            // A person loaded here is stored on the user object held in the table,
                            // so later lookups that use the same table reuse it.
                            if (proposalProperties[2].Equals("FULLNAME", StringComparison.OrdinalIgnoreCase))
                            {

                                if (creator.Person == null)
                                {
                                    creator.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(creator.PersonID.Value, true);
                                }
                                outputString = creator.FullName;
                            }
                            // As for the owners, a FULLNAME match skips the branches below, so
                            // the full name just set is kept.
                            else if (proposalProperties[2].Equals("FullNameExtended", StringComparison.OrdinalIgnoreCase))
                            {
                                if (creator.Person == null)
                                {
                                    creator.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(creator.PersonID.Value, true);
                                }
                                outputString = creator.FullNameExtended;
                            }
                            else if (proposalProperties[2].Equals("LOGINNAME", StringComparison.OrdinalIgnoreCase))
                            {
                                outputString = creator.LoginName;
                            }
                            else
                            {
                                // False is passed directly here, matching the value the local
                                // flags hold everywhere else.
                                outputString = SubstitutePerson.GetLBUserField(proposalProperties[2], creator, sysCodes, false, mode);
                            }
                        }
                    }


                    //Modifier
                    if (proposal.Modifier != null && proposalProperties[1].Equals("MODIFIER", StringComparison.OrdinalIgnoreCase))
                    {
                        // The modifier is resolved exactly like the creator: found through the
                        // user table, with FULLNAME, FullNameExtended and LOGINNAME handled
                        // directly and other fields sent to the user field lookup.
                        ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser modifier = hashtableUsers[proposal.Modifier] as ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.LBUser;
                        if (modifier != null)
                        {

                            if (proposalProperties[2].Equals("FULLNAME", StringComparison.OrdinalIgnoreCase))
                            {

                                if (modifier.Person == null)
                                {
                                    modifier.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(modifier.PersonID.Value, true);
                                }
                                outputString = modifier.FullName;
                            }
                            else if (proposalProperties[2].Equals("FullNameExtended", StringComparison.OrdinalIgnoreCase))
                            {
                                if (modifier.Person == null)
                                {
                                    modifier.Person = DataRepository.Repository<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData.IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(modifier.PersonID.Value, true);
                                }
                                outputString = modifier.FullNameExtended;
                            }
                            else if (proposalProperties[2].Equals("LOGINNAME", StringComparison.OrdinalIgnoreCase))
                            {
                                outputString = modifier.LoginName;
                            }
                            else
                            {
                                outputString = SubstitutePerson.GetLBUserField(proposalProperties[2], modifier, sysCodes, false, mode);
                            }
                        }
                    }
                }

            }

            // When no branch matched, outputString still holds its initial empty string, and that
            // becomes the result.
            result = outputString;
        }
        catch (Exception ex)
        {
            // Any failure inside the lookup becomes a visible text value instead of an exception.
            // For example, the single segment Proposal passes the branch test but has no second
            // segment, so indexing it throws and the result is "Error: " followed by the exception
            // message.
            result = "Error: " + ex.Message;
        }

        // The caller receives the field text, an empty string, null from the favourites check, or
        // the error text.
        return result;
    }


    #endregion
}
