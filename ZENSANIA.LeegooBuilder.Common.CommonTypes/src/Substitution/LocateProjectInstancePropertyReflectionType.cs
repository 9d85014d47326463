/*
 * Turns a dotted placeholder into text for one project. It trims and splits the placeholder, lets
 * GetSysCodesSubstituteModeEnumClass strip a mode suffix and set the mode, then picks a branch
 * from the number and names of the parts left. Two-part paths go to
 * SubstituteProject.GetProjectField or to the caller's favourites delegate. Longer paths starting
 * with PROJECT go to SubstituteCompany for Company1 or Company2, or read the owner, creator or
 * modifier from the caller's user hashtable. For those users the code answers FullName,
 * FullNameExtended and LoginName itself and passes every other field to SubstitutePerson. The
 * method writes into shared objects: it sets Owner on the project and Person on user instances
 * held in the hashtable, so repeated calls with the same project and table skip those lookups.
 */
using System;
using System.Collections;
using System.Linq;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    /// <summary>
    /// Resolves a dotted placeholder such as "Project.Owner.FullName" to text for one project.
    /// </summary>
    public class LocateProjectInstancePropertyReflectionType
    {
        /// <summary>
        /// Within this class it is only passed on to SubstituteProject.GetProjectField, for
        /// two-part paths; company and user fields do not use it.
        /// </summary>
        protected readonly IIdentityService _identityService;


        /// <summary>
        /// The identity service is kept as given and read on every two-part field lookup.
        /// </summary>
        public LocateProjectInstancePropertyReflectionType(IIdentityService identityService)
        {

            _identityService = identityService;
        }

        /// <summary>
        /// Returns an empty string for a null project or an unknown path. Any exception is turned
        /// into a result of "Error: " plus its message, not thrown.
        /// </summary>
        public string GetValueFromProjectSubProperty(Project project,  SysCodes sysCodes, string propertyName, 
                                                        Hashtable hashtableUsers,
                                        Func<Guid, FavoritesInfo> getFavorites,
                                        Guid loginUserID)
        {
            // The result stays empty for any path no branch matches, for example
            // "Project.Unknown.Name", a first part other than PROJECT with three or more parts, or
            // a user id missing from the table.
            var rv = string.Empty;

            // This check runs before propertyName is read, so a null project returns an empty
            // string even when propertyName is null.
            if (project == null)
            {
                return rv;
            }

            // An optional mode suffix is removed first, so "Project.Company1.Country.ToShortText"
            // is handled as three parts.
            var substituteField = propertyName.Trim().SplitText(".").ToArray();

            // The mode is held as System.Enum so it can be passed by ref to the helper, which can
            // replace it while returning the remaining parts; it is cast back to SubstituteMode
            // before being compared.
            System.Enum sysCodesSubstituteMode = SysCodesSubstituteModeEnums.SubstituteMode.Default;
            substituteField = GetSysCodesSubstituteModeEnumClass.GetSysCodesSubstituteModeEnumFromProperty(substituteField, ref sysCodesSubstituteMode);

            // Trimming, splitting and mode removal run above this block, so an exception from
            // them, such as Trim on a null propertyName, reaches the caller instead of becoming an
            // "Error: " text.
            try
            {
                // With two parts, the second part names a project field, or ISFAVORITE.
                if (substituteField.Length == 2)
                {
                    // The first part is not checked for two-part paths, so "Anything.ISFAVORITE"
                    // and "Project.isFavorite" give the same answer.
                    if (substituteField[1].Equals("ISFAVORITE",System.StringComparison.OrdinalIgnoreCase))
                    {
                        // A null delegate gives null favourites, the same outcome as a missing
                        // favourites object, so rv becomes null rather than empty.
                        var favorites = getFavorites?.Invoke(loginUserID);
                        // Gives "True" or "False", or null when there is no favourites data.
                        rv = favorites?.ProjectFavorites?.Any(item => item.Id == project.InternalProjectID).ToString();
                    }
                    else
                    {
                        // The result is turned into text with ToString, so a null field value
                        // would throw and come back as an error text instead of an empty string.
                        rv = SubstituteProject.GetProjectField(_identityService, substituteField[1], project, sysCodes, 
                            sysCodesSubstituteMode, null).ToString();
                    }
                }
                else
                {
                    // With three or more parts only the third part is read. A path with one part
                    // throws and comes back as an error text.
                    if (substituteField[0].Equals("PROJECT", System.StringComparison.OrdinalIgnoreCase))
                    {
                        // Organisation
                        if (substituteField[1].Equals("COMPANY1", System.StringComparison.OrdinalIgnoreCase))
                        {
                            // A mode given in the path overrides the country rule below: the
                            // helper maps it to a nullable flag, and that flag is used for every
                            // company field, country included.
                            if ((SysCodesSubstituteModeEnums.SubstituteMode)sysCodesSubstituteMode != SysCodesSubstituteModeEnums.SubstituteMode.Default)
                            {
                                bool? shortText = GetSysCodesSubstituteModeClass.GetBooleanFromSysCodesSubstituteMode(sysCodesSubstituteMode);

                                // Company1 is passed as stored on the project; how a null company
                                // is answered is left to SubstituteCompany.
                                rv = SubstituteCompany.GetProjectCompanyField(substituteField[2], project.Company1, sysCodes, project, shortText, true).ToString();
                            }
                            else
                            {
                                // With no mode given, country is written as long text and every
                                // other company field as short text.
                                var shortText = substituteField[2].Equals("COUNTRY",StringComparison.OrdinalIgnoreCase) ? false : true;
                                rv = SubstituteCompany.GetProjectCompanyField(substituteField[2], project.Company1, sysCodes, project, shortText, true).ToString();
                            }
                        }
                        else
                        {
                            // Company2
                            if (substituteField[1].Equals("COMPANY2", System.StringComparison.OrdinalIgnoreCase))
                            {
                                // Same handling as Company1, reading Company2: an explicit mode
                                // decides short or long text, otherwise only COUNTRY is written as
                                // long text.
                                if ((SysCodesSubstituteModeEnums.SubstituteMode)sysCodesSubstituteMode != SysCodesSubstituteModeEnums.SubstituteMode.Default)
                                {
                                    bool? shortText = GetSysCodesSubstituteModeClass.GetBooleanFromSysCodesSubstituteMode(sysCodesSubstituteMode);

                                    rv = SubstituteCompany.GetProjectCompanyField(substituteField[2], project.Company2, sysCodes, project, shortText, true).ToString();
                                }
                                else
                                {
                                    var shortText = substituteField[2].Equals("COUNTRY", StringComparison.OrdinalIgnoreCase) ? false : true;
                                    rv = SubstituteCompany.GetProjectCompanyField(substituteField[2], project.Company2, sysCodes, project, shortText, true).ToString();
                                }
                            }
                            else
                            {
                                // Owner
                                if (project.OwnerID.HasValue && substituteField[1].Equals("OWNER", System.StringComparison.OrdinalIgnoreCase))
                                {
                                    // This branch is reached only when OwnerID has a value; an
                                    // OWNER path without one fails the CREATOR and MODIFIER tests
                                    // too and returns an empty string.
                                    if (project.Owner == null)
                                    {
                                        // The user from the table is stored on the project, so
                                        // later calls reuse it without a lookup.
                                        project.Owner = hashtableUsers[project.OwnerID] as LBUser;
                                    }
                                    // A key missing from the table, or an entry that is not an
                                    // LBUser, leaves Owner null, so the result stays empty. A null
                                    // table throws and comes back as error text.
                                    if (project.Owner != null)
                                    {
                                        if (substituteField[2].Equals("FULLNAME", System.StringComparison.OrdinalIgnoreCase))
                                        {
                                            // The person is loaded before reading FullName, which
                                            // is built from the person record.
                                            if (project.Owner.Person == null)
                                            {
                                                // PersonID.Value throws when the owner has no person
                                                // id, and that ends as an "Error: " text. The loaded
                                                // person is stored on Owner, so later FullName or
                                                // FullNameExtended requests skip the load.
                                                project.Owner.Person = DataRepository.Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(project.Owner.PersonID.Value, true);
                                            }
                                            rv = project.Owner.FullName;
                                        }

                                        // This is an else if, so for FULLNAME the else branch below
                                        // does not run and rv keeps the full name.
                                        else if (substituteField[2].Equals("FullNameExtended",StringComparison.OrdinalIgnoreCase))
                                        {
                                            if (project.Owner.Person == null)
                                            {
                                                project.Owner.Person = DataRepository.Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(project.Owner.PersonID.Value, true);
                                            }

                                            // The field name is compared ignoring case, so
                                            // "FULLNAMEEXTENDED" also reaches this branch.
                                            rv = project.Owner.FullNameExtended;
                                        }
                                        else if (substituteField[2].Equals("LOGINNAME", System.StringComparison.OrdinalIgnoreCase))
                                        {
                                            // The login name is held on the user itself, so no
                                            // person record is loaded here.
                                            rv = project.Owner.LoginName;
                                        }
                                        else
                                        {
                                            // Fields other than the three above are passed with
                                            // the substitute mode, so a suffix such as ToShortText
                                            // still applies to them.
                                            rv = SubstitutePerson.GetLBUserField(substituteField[2], project.Owner, sysCodes, false, sysCodesSubstituteMode);
                                        }
                                    }
                                }
                                else
                                {
                                    // Creator
                                    if (project.CreatorID.HasValue && substituteField[1].Equals("CREATOR", System.StringComparison.OrdinalIgnoreCase))
                                    {
                                        // Unlike the owner, the creator found in the table is not
                                        // stored on the project, so each call looks it up again.
                                        LBUser creator = new LBUser();
                                        // The hashtable indexer gives null for a missing id and
                                        // "as" gives null for a non-LBUser entry; either way the
                                        // checks below are skipped.
                                        creator = hashtableUsers[project.CreatorID] as LBUser;

                                        if (creator != null)
                                        {
                                            if (substituteField[2].Equals("FULLNAME", System.StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (creator.Person == null)
                                                {
                                                    // The creator is the instance the hashtable holds,
                                                    // so although it is not kept on the project, the
                                                    // Person loaded here stays on that table entry and
                                                    // is reused by later calls with the same table.
                                                    creator.Person = DataRepository.Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(creator.PersonID.Value, true);
                                                }
                                                rv = creator.FullName;
                                            }
                                            // Same chain as for the owner: for FULLNAME the
                                            // else branch does not replace the full name.
                                            else if (substituteField[2].Equals("FullNameExtended", StringComparison.OrdinalIgnoreCase))
                                            {
                                                if (creator.Person == null)
                                                {
                                                    creator.Person = DataRepository.Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(creator.PersonID.Value, true);
                                                }
                                                // FullNameExtended is read only after the person is
                                                // present, as for the owner.
                                                rv = creator.FullNameExtended;
                                            }
                                            else if (substituteField[2].Equals("LOGINNAME", System.StringComparison.OrdinalIgnoreCase))
                                            {
                                                rv = creator.LoginName;
                                            }
                                            else
                                            {
                                                // Unknown creator fields go to SubstitutePerson with
                                                // the same false flag and mode as for the owner.
                                                rv = SubstitutePerson.GetLBUserField(substituteField[2], creator, sysCodes, false, sysCodesSubstituteMode);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Modifier
                                        if (project.Modifier.HasValue && substituteField[1].Equals("MODIFIER", System.StringComparison.OrdinalIgnoreCase))
                                        {
                                            LBUser modifier = new LBUser();
                                            if (project.Modifier.HasValue)
                                            {
                                                // The table is keyed by the user id held in
                                                // Modifier.
                                                modifier = hashtableUsers[project.Modifier] as LBUser;
                                            }

                                            // A missing or non-LBUser entry leaves modifier null,
                                            // and the result stays empty.
                                            if (modifier != null)
                                            {
                                                if (substituteField[2].Equals("FULLNAME", System.StringComparison.OrdinalIgnoreCase))
                                                {
                                                    if (modifier.Person == null)
                                                    {
                                                        // As for the creator, the person is written onto the
                                                        // shared table instance, and a missing PersonID
                                                        // throws and ends as error text.
                                                        modifier.Person = DataRepository.Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(modifier.PersonID.Value, true);
                                                    }
                                                    rv = modifier.FullName;
                                                }
                                                // Same chain as for the owner and creator.
                                                else if (substituteField[2].Equals("FullNameExtended", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    if (modifier.Person == null)
                                                    {
                                                        modifier.Person = DataRepository.Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(modifier.PersonID.Value, true);
                                                    }
                                                    rv = modifier.FullNameExtended;
                                                }
                                                else if (substituteField[2].Equals("LOGINNAME", System.StringComparison.OrdinalIgnoreCase))
                                                {
                                                    rv = modifier.LoginName;
                                                }
                                                else
                                                {
                                                    // Remaining modifier fields go to SubstitutePerson
                                                    // in the same way as for owner and creator.
                                                    rv =  SubstitutePerson.GetLBUserField(substituteField[2], modifier, sysCodes, false, sysCodesSubstituteMode);
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception type and stack trace are dropped, so
                // callers see this text in place of a value.
                return "Error: " + ex.Message;
            }
            // rv may be the resolved text, an empty string for an unmatched path, or null from the
            // ISFAVORITE branch.
            return rv;
        }
    }
}
