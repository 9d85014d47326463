/*
 * Turns a dictionary of project filter control values into a FilterProject query object, and
 * classifies filter property names by kind. Keys are dotted names: the second segment picks the
 * Project property and the optional third segment picks a sub-property. BuildProjectFilter walks
 * every entry. It sends non-empty int lists to multi-select entries and other values to typed
 * FilterProject members, and reports the separate show-favorites switch through an out flag. The
 * Is...Property checks compare against names built by FullPropertyName and feed CheckPropertyType,
 * which the user-settings load passes as a callback together with PrefixFilter.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    public static class ProjectFilterHelper
    {
        /// <summary>
        /// Prefix handed to the shared user-settings helper both when reading and when writing
        /// project filter values.
        /// </summary>
        public const string PrefixFilter = "Filter_";

        /// <summary>
        /// BuildProjectFilter matches this key as a whole, not as a dotted name. IsBoolProperty
        /// lists it bare, without the Project prefix.
        /// </summary>
        public const string MustShowFavoritesAlwaysControlName = "ShowFavoritesAlways";

        /// <summary>
        /// Returns null rather than an empty filter when the dictionary is null or empty, so
        /// callers must handle null. The out flag is cleared first, so it has a value on every
        /// path. Example: {"Project.ProjectID": "P1", "ShowFavoritesAlways": true} gives a filter
        /// with ProjectID "P1" and sets mustShowFavoritesAlways to true.
        /// </summary>
        public static FilterProject BuildProjectFilter(Dictionary<string, object> projectFilterValues, Guid loginUserId, out bool mustShowFavoritesAlways)
        {
            // Init.
            mustShowFavoritesAlways = false;

            // Check.
            if (projectFilterValues == null || !projectFilterValues.Any())
            {
                return null;
            }

            // Filter.
            var filter = new FilterProject();

            // Process.
            foreach (var kvpFilter in projectFilterValues)
            {
                // Check Favorites.
                if (kvpFilter.Key.Equals(MustShowFavoritesAlwaysControlName))
                {
                    // Only a boxed true turns the flag on. Null, false or the string "true" all
                    // leave it false, and the entry never reaches the property switch below.
                    mustShowFavoritesAlways = CheckBoolFilterValue(kvpFilter.Value);
                    continue;
                }

                // Split name.
                var filterPropertyInfoSplit = kvpFilter.Key.Split(".");
                // The first segment is dropped without being checked. A key with no dot, such as
                // "Note", has no second segment and is skipped.
                var filterPropertyName = filterPropertyInfoSplit.ElementAtOrDefault(1);
                if (string.IsNullOrEmpty(filterPropertyName))
                {
                    continue;
                }

                // Null values are skipped only after the name check. This guard is what keeps the
                // later ToString call from seeing null.
                if (kvpFilter.Value == null)
                {
                    continue;
                }

                // Check SubProperty.
                var customDefinitionDataType = filterPropertyInfoSplit.ElementAtOrDefault(2);

                // A non-empty List<int> is treated as a multi-select. An empty list falls through
                // to the normal branch, where it counts as an empty string.
                if (kvpFilter.Value is List<int> filterParameterAsIntList && filterParameterAsIntList.Count() > 0)
                {
                    // MultiSelect.
                    if (filter.MultiSelectValues == null)
                    {
                        // Created on first use, so MultiSelectValues stays null when no entry
                        // holds a non-empty int list.
                        filter.MultiSelectValues = new List<Server.DataAccess.Core.FilterBase.MultiSelectIntegerValueList>();
                    }

                    // The property name defaults to the second key segment. The two company
                    // country cases and custom definitions rename it to the FilterProject member
                    // that holds those values. Example: "Project.Company2.Country" with [3, 5]
                    // gives PropertyName CustomerCountry, SubPropertyName "Country" and Values [3,
                    // 5].
                    var propertyName = filterPropertyName;
                    if (filterPropertyName.Equals(nameof(Project.Company1)) && customDefinitionDataType.Equals(nameof(Server.DataAccess.Core.AddressData.CompanyItem.Country)))
                    {
                        propertyName = nameof(FilterProject.SupplierCountry);
                    }

                    if (filterPropertyName.Equals(nameof(Project.Company2)) && customDefinitionDataType.Equals(nameof(Server.DataAccess.Core.AddressData.CompanyItem.Country)))
                    {
                        propertyName = nameof(FilterProject.CustomerCountry);
                    }

                    // Here only the third segment becomes SubPropertyName. The normal branch
                    // instead keys custom definitions by every segment after the second, so "A.B"
                    // deeper names differ between the two branches.
                    if (filterPropertyName.Equals(nameof(Project.CustomDefinition)))
                    {
                        propertyName = nameof(FilterProject.CustomDefinitionValues);
                    }

                    var multiSelect = new Server.DataAccess.Core.FilterBase.MultiSelectIntegerValueList()
                    {
                        PropertyName = propertyName,
                        SubPropertyName = customDefinitionDataType,
                        Values = filterParameterAsIntList
                    };

                    filter.MultiSelectValues.Add(multiSelect);
                }
                else
                {
                    // Normal filter.
                    var filterParameterAsString = kvpFilter.Value is List<int> ? string.Empty : kvpFilter.Value.ToString();
                    // Nothing follows this switch in the loop body, so break and continue both
                    // move on to the next entry. Property names without a case are ignored
                    // silently. An empty int list arrives here as an empty string, so the string
                    // cases skip it.
                    switch (filterPropertyName)
                    {
                        case nameof(Server.DataAccess.Core.Projects.Project.IsFavorite):
                            // Only a boxed true adds the favorites restriction, using the caller's
                            // user id. False adds nothing, so it does not filter for
                            // non-favorites.
                            if (CheckBoolFilterValue(kvpFilter.Value))
                            {
                                filter.FavoriteUserID = loginUserId;
                            }
                            break;
                        case nameof(Server.DataAccess.Core.Projects.Project.SFNoReport):
                            // Boolean switches set 1 when on and leave the member untouched
                            // otherwise. This method never writes 0 to SFNoReport or SFPriority.
                            if (CheckBoolFilterValue(kvpFilter.Value))
                            {
                                filter.SFNoReport = 1; // NoReport.
                            }
                            break;

                        case nameof(Server.DataAccess.Core.Projects.Project.SFPriority):
                            if (CheckBoolFilterValue(kvpFilter.Value))
                            {
                                filter.SFPriority = 1; // Priority.
                            }
                            break;
                        // Text filters take the value's ToString text, so a non-string value is
                        // matched in its text form; for example, a boxed 42 becomes "42". Empty
                        // text sets nothing.
                        case nameof(Server.DataAccess.Core.Projects.Project.ProjectID):
                            if (string.IsNullOrEmpty(filterParameterAsString))
                            {
                                continue;
                            }

                            filter.ProjectID = filterParameterAsString;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.Description):
                            if (string.IsNullOrEmpty(filterParameterAsString))
                            {
                                continue;
                            }

                            filter.Description = filterParameterAsString;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.ProjectCode):
                            if (string.IsNullOrEmpty(filterParameterAsString))
                            {
                                continue;
                            }

                            filter.ProjectCode = filterParameterAsString;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.Note):
                            if (string.IsNullOrEmpty(filterParameterAsString))
                            {
                                continue;
                            }

                            filter.Note = filterParameterAsString;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.Description2):
                            if (string.IsNullOrEmpty(filterParameterAsString))
                            {
                                continue;
                            }

                            filter.Description2 = filterParameterAsString;
                            continue;
                        // Int filters accept any value whose text int.TryParse accepts, so a boxed
                        // 7 and the string "7" both give 7. A value such as "abc" leaves the
                        // member unset.
                        case nameof(Server.DataAccess.Core.Projects.Project.ProjectType):
                            if (!int.TryParse(filterParameterAsString, out var resultProjectType))
                            {
                                continue;
                            }

                            filter.ProjectType = resultProjectType;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.BusinessField):
                            if (!int.TryParse(filterParameterAsString, out var resultBusinessField))
                            {
                                continue;
                            }

                            filter.BusinessField = resultBusinessField;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.InstallationCountry):
                            if (!int.TryParse(filterParameterAsString, out var resultInstallationCountry))
                            {
                                continue;
                            }

                            filter.InstallationCountry = resultInstallationCountry;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.SFPhase):
                            if (!int.TryParse(filterParameterAsString, out var resultPhase))
                            {
                                continue;
                            }

                            filter.SFPhase = resultPhase;
                            continue;
                        // Date bounds come only from actual DateTime values. A date given as text
                        // fails the as-cast and sets the member to null.
                        case nameof(Server.DataAccess.Core.Projects.Project.ProjectDateFrom):
                            filter.ProjectDateFrom = kvpFilter.Value as DateTime?;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.ProjectDateUntil):
                            filter.ProjectDateUntil = kvpFilter.Value as DateTime?;
                            continue;
                        // Matched by literal text rather than nameof. IsDateTimeProperty uses the
                        // same literals, so the two must be changed together.
                        case "CreateDateFrom":
                            filter.CreateDateFrom = kvpFilter.Value as DateTime?;
                            continue;
                        // The upper create-date bound is moved one day later, so a midnight value
                        // for day D becomes midnight of D+1. The project date upper bound gets no
                        // such shift.
                        case "CreateDateUntil":
                            filter.CreateDateUntil = kvpFilter.Value as DateTime?;
                            if (filter.CreateDateUntil.HasValue)
                            {
                                filter.CreateDateUntil = filter.CreateDateUntil.Value.AddDays(1);
                            }

                            continue;
                        // User filters take a Guid only; any other value type becomes null. The
                        // Owner key writes OwnerID, while Creator and Modifier write members of
                        // the same name.
                        case nameof(Server.DataAccess.Core.Projects.Project.Creator):
                            filter.Creator = kvpFilter.Value as Guid?;
                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.Owner):
                            filter.OwnerID = kvpFilter.Value as Guid?;
                            continue;

                        case nameof(Server.DataAccess.Core.Projects.Project.Modifier):
                            filter.Modifier = kvpFilter.Value as Guid?;
                            continue;
                        // Company1 values fill the supplier members and Company2 values fill the
                        // customer members, chosen by the third segment. A third segment other
                        // than Name1, MatchCode, Town or Country, or no third segment at all, sets
                        // nothing. A string switch on null matches no case.
                        case nameof(Server.DataAccess.Core.Projects.Project.Company1):
                            if (string.IsNullOrEmpty(filterParameterAsString))
                            {
                                continue;
                            }

                            switch (customDefinitionDataType)
                            {
                                case nameof(Server.DataAccess.Core.AddressData.CompanyItem.Name1):
                                    filter.SupplierName = filterParameterAsString;
                                    break;

                                case nameof(Server.DataAccess.Core.AddressData.CompanyItem.MatchCode):
                                    filter.SupplierMatchCode = filterParameterAsString;
                                    break;

                                case nameof(Server.DataAccess.Core.AddressData.CompanyItem.Town):
                                    filter.SupplierTown = filterParameterAsString;
                                    break;

                                case nameof(Server.DataAccess.Core.AddressData.CompanyItem.Country):
                                    filter.SupplierCountry = filterParameterAsString;
                                    break;
                            }

                            continue;
                        case nameof(Server.DataAccess.Core.Projects.Project.Company2):
                            if (string.IsNullOrEmpty(filterParameterAsString))
                            {
                                continue;
                            }

                            switch (customDefinitionDataType)
                            {
                                case nameof(Server.DataAccess.Core.AddressData.CompanyItem.Name1):
                                    filter.CustomerName = filterParameterAsString;
                                    break;

                                case nameof(Server.DataAccess.Core.AddressData.CompanyItem.MatchCode):
                                    filter.CustomerMatchCode = filterParameterAsString;
                                    break;

                                case nameof(Server.DataAccess.Core.AddressData.CompanyItem.Town):
                                    filter.CustomerTown = filterParameterAsString;
                                    break;

                                case nameof(Server.DataAccess.Core.AddressData.CompanyItem.Country):
                                    filter.CustomerCountry = filterParameterAsString;
                                    break;
                            }

                            continue;
                        // Custom definition values are collected under every segment after the
                        // second, joined again with dots, and the raw value is stored rather than
                        // its text. Example: "Project.CustomDefinition.Color.Code" is stored under
                        // "Color.Code". Add throws if two keys that differ only in their first
                        // segment produce the same joined key.
                        case nameof(Server.DataAccess.Core.Projects.Project.CustomDefinition):
                            if (filter.CustomDefinitionValues == null)
                            {
                                // Created the first time a custom definition key appears. It is
                                // created even if that entry is then dropped for lacking a third
                                // segment, so it can be empty.
                                filter.CustomDefinitionValues = new Dictionary<string, object>();
                            }

                            if (customDefinitionDataType != null)
                            {
                                ((Dictionary<string, object>)filter.CustomDefinitionValues).Add(string.Join(".", filterPropertyInfoSplit.Skip(2)), kvpFilter.Value);
                            }

                            break;
                    }
                }
            }

            // Returned even when every entry was skipped, so a non-empty dictionary never yields
            // null.
            return filter;
        }

        /// <summary>
        /// Checks if filter exists from name.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>True, if found, false otherwise.</returns>
        public static bool IsFilterAvailable(string propertyName)
        {
            // Compares the bare property name, without the Project prefix, against a fixed list,
            // and nested user and company names are given as pairs such as "Owner.FullName". The
            // list names ProjectDate and CreateDate, not the From and Until keys that
            // BuildProjectFilter handles.
            return propertyName.EqualsAny(
                nameof(Project.IsFavorite),
                nameof(Project.ProjectID),
                nameof(Project.Description),
                nameof(Project.ProjectCode),
                nameof(Project.Note),
                nameof(Project.ProjectType),
                nameof(Project.BusinessField),
                nameof(Project.InstallationCountry),
                nameof(Project.ProjectDate),
                nameof(Project.Creator),
                nameof(Project.OwnerID),
                nameof(Project.SFPhase),
                nameof(Project.Description2),
                nameof(Project.SFNoReport),
                nameof(Project.SFPriority),
                nameof(Project.CreateDate),
                $"{nameof(Project.Owner)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}",
                $"{nameof(Project.Creator)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}",
                $"{nameof(Project.Modifier)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}",
                $"{nameof(Project.Creator)}.{nameof(Server.DataAccess.Core.System.LBUser.LoginName)}",
                $"{nameof(Project.Modifier)}.{nameof(Server.DataAccess.Core.System.LBUser.LoginName)}",
                $"{nameof(Server.DataAccess.Core.Projects.Project.Company1)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.Name1)}",
                $"{nameof(Server.DataAccess.Core.Projects.Project.Company1)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.MatchCode)}",
                $"{nameof(Server.DataAccess.Core.Projects.Project.Company1)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.Town)}",
                $"{nameof(Server.DataAccess.Core.Projects.Project.Company1)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.Country)}",
                $"{nameof(Server.DataAccess.Core.Projects.Project.Company2)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.Name1)}",
                $"{nameof(Server.DataAccess.Core.Projects.Project.Company2)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.MatchCode)}",
                $"{nameof(Server.DataAccess.Core.Projects.Project.Company2)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.Town)}",
                $"{nameof(Server.DataAccess.Core.Projects.Project.Company2)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.Country)}"
                );
        }

        /// <summary>
        /// Checks if a filter property is a boolean property.
        /// </summary>
        /// <param name="fullPropertyName">The property name.</param>
        /// <returns>True, if it is, false otherwise.</returns>
        public static bool IsBoolProperty(string fullPropertyName)
        {
            // Expects the full dotted name, such as "Project.IsFavorite". The favorites switch key
            // has no prefix and is listed as it stands.
            return fullPropertyName.EqualsAny(
                FullPropertyName(nameof(Project.IsFavorite)),
                FullPropertyName(nameof(Project.SFNoReport)),
                FullPropertyName(nameof(Project.SFPriority)),
                MustShowFavoritesAlwaysControlName);
        }

        /// <summary>
        /// Checks if a control item is a boolean item.
        /// </summary>
        /// <param name="projectControlItem">The project control item.</param>
        /// <returns>True, if it is, false otherwise.</returns>
        public static bool IsBoolProperty(ProjectControlItem projectControlItem)
        {
            // A control counts as boolean either by its name or through a custom definition marked
            // boolean. A missing CustomDefinitionInfo counts as not boolean.
            if (IsBoolProperty(projectControlItem.ControlName))
            {
                return true;
            }
            else if (projectControlItem.CustomDefinitionInfo?.IsBoolean ?? false)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if a filter property is a date property.
        /// </summary>
        /// <param name="fullPropertyName">The property name.</param>
        /// <returns>True, if it is, false otherwise.</returns>
        public static bool IsDateTimeProperty(string fullPropertyName)
        {
            // Passing null as the subclass gives the same result as the default argument, so these
            // become "Project.CreateDateFrom" and "Project.CreateDateUntil".
            return fullPropertyName.EqualsAny(
                FullPropertyName(nameof(Project.ProjectDateFrom)),
                FullPropertyName(nameof(Project.ProjectDateUntil)),
                FullPropertyName("CreateDateFrom", null),
                FullPropertyName("CreateDateUntil", null));
        }

        /// <summary>
        /// Build the full property name.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <param name="subClassName">subClassName to ennable project.company2.XXX.</param>
        /// <returns>The full project property name as string.</returns>
        public static string FullPropertyName(string propertyName, string? subClassName = null)
        {
            // With a subclass name, the subclass goes between the Project prefix and the property:
            // ("Name1", "Company2") gives "Project.Company2.Name1". A null or empty subclass gives
            // "Project.Name1".
            if (!string.IsNullOrEmpty(subClassName))
            {
                return $"{nameof(Project)}.{subClassName}.{propertyName}";
            }

            return nameof(Project) + "." + propertyName;
        }

        /// <summary>
        /// Checks if parameter is a guid property.
        /// </summary>
        /// <param name="fullPropertyName">The property full name.</param>
        /// <returns>True, if property is a guid property, false otherwise.</returns>
        public static bool IsGuidProperty(string fullPropertyName)
        {
            // Lists only the FullName forms of Creator, Owner and Modifier. So
            // "Project.Creator.LoginName" is not a Guid property here, although IsUserIDProperty
            // accepts it.
            return fullPropertyName.EqualsAny(
                FullPropertyName($"{nameof(Project.Creator)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}"),
                FullPropertyName($"{nameof(Project.Owner)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}"),
                FullPropertyName($"{nameof(Project.Modifier)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}")
                );
        }

        /// <summary>
        /// Check property of specific type.
        /// </summary>
        /// <param name="fullPropertyName">Project.Creator.</param>
        /// <param name="typeName">The type name.</param>
        /// <returns>True, if it is, false otherwise.</returns>
        public static bool CheckPropertyType(string fullPropertyName, string typeName)
        {
            // Dispatches on type names as nameof produces them, so it matches "Boolean",
            // "DateTime" and "Guid" but not C# aliases like "bool". Any other name gives false.
            switch (typeName)
            {
                case nameof(Boolean):
                    return IsBoolProperty(fullPropertyName);

                case nameof(DateTime):
                    return IsDateTimeProperty(fullPropertyName);

                case nameof(Guid):
                    return IsGuidProperty(fullPropertyName);
            }

            return false;
        }

        /// <summary>
        /// Loads dictionary of filter values from user setting value.
        /// </summary>
        /// <param name="userSettingValue"></param>
        public static FilterControlItemValues? GetProjectFilterValuesFromUserSettings(string userSettingValue)
        {
            // Delegates to the shared helper, passing the project prefix and CheckPropertyType as
            // the type callback. The result may be null, as the return type allows.
            return FilterWithControlItemsHelper.GetFilterValuesFromUserSettings(userSettingValue, PrefixFilter, CheckPropertyType);
        }

        /// <summary>
        /// Make project filter values to user settings.
        /// </summary>
        /// <param name="projectFilterValues">Project filter values to save.</param>
        public static void SetUserSettingsFromProjectFilterValues(FilterControlItemValues projectFilterValues, StringListUserSettingsHandler stringListUserSettingsHandler)
        {
            // Saving passes only IsDateTimeProperty as the callback, while loading passes the
            // wider CheckPropertyType.
            Helpers.FilterWithControlItemsHelper.SetUserSettingsFromFilterValues(projectFilterValues, stringListUserSettingsHandler, PrefixFilter, IsDateTimeProperty);
        }

        /// <summary>
        /// Gets the SysCode DataGroup for a property.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        /// <returns>The DataGroup name as string.</returns>
        public static string? GetSystemCodesDataGroupNameForProperty(string propertyName, SysCodeProperties sysCodeProperties)
        {
            // Passes the project category and the names of the two company properties to the
            // shared helper, which does the lookup.
            return FilterWithControlItemsHelper.GetSystemCodesDataGroupNameForProperty(propertyName, sysCodeProperties, DataTransferObjects.Enums.SysCodePropertyCategory.ProjectCategory, nameof(Server.DataAccess.Core.Projects.Project.Company1), nameof(Server.DataAccess.Core.Projects.Project.Company2));
        }

        /// <summary>
        /// Determines whether is userID property.
        /// </summary>
        /// <param name="fullPropertyName">Name of the full property.</param>
        public static bool IsUserIDProperty(string fullPropertyName)
        {
            // Wider than IsGuidProperty: it also accepts the OwnerID and Creator names and the
            // LoginName forms. There is no Owner LoginName entry, so "Project.Owner.LoginName"
            // gives false.
            return fullPropertyName.EqualsAny(
                FullPropertyName(nameof(Project.OwnerID)),
                FullPropertyName(nameof(Project.Creator)),
                FullPropertyName($"{nameof(Project.Owner)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}"),
                FullPropertyName($"{nameof(Project.Creator)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}"),
                FullPropertyName($"{nameof(Project.Modifier)}.{nameof(Server.DataAccess.Core.System.LBUser.FullName)}"),
                FullPropertyName($"{nameof(Project.Creator)}.{nameof(Server.DataAccess.Core.System.LBUser.LoginName)}"),
                FullPropertyName($"{nameof(Project.Modifier)}.{nameof(Server.DataAccess.Core.System.LBUser.LoginName)}")
                );
        }

        /// <summary>
        /// Determines whether is customer selection property.
        /// </summary>
        /// <param name="fullPropertyName">Name of the full property.</param>
        public static bool IsCustomerSelectionProperty(string fullPropertyName)
        {
            // Only the Name1 and MatchCode forms of Company2 count, so Town and Country are not
            // customer selection properties.
            return fullPropertyName.EqualsAny(
                FullPropertyName($"{nameof(Server.DataAccess.Core.Projects.Project.Company2)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.Name1)}"),
                FullPropertyName($"{nameof(Server.DataAccess.Core.Projects.Project.Company2)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.MatchCode)}"));
        }

        /// <summary>
        /// Determines whether is supplier selection property.
        /// </summary>
        /// <param name="fullPropertyName">Name of the full property.</param>
        public static bool IsSupplierSelectionProperty(string fullPropertyName)
        {
            // Mirrors IsCustomerSelectionProperty for Company1, again limited to Name1 and
            // MatchCode.
            return fullPropertyName.EqualsAny(
                FullPropertyName($"{nameof(Server.DataAccess.Core.Projects.Project.Company1)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.Name1)}"),
                FullPropertyName($"{nameof(Server.DataAccess.Core.Projects.Project.Company1)}.{nameof(Server.DataAccess.Core.AddressData.CompanyItem.MatchCode)}"));
        }

        /// <summary>
        /// Checks whether a filter value is a set boolean.
        /// </summary>
        /// <param name="filterValue">The filter value.</param>
        /// <returns>True, if the value is a boolean and true, false otherwise.</returns>
        internal static bool CheckBoolFilterValue(object filterValue)
        {
            // A pattern match, so null, a string "true" or a boxed false all give false.
            return filterValue is bool boolValue && boolValue;
        }
    }
}
