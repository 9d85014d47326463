/*
 * Turns a column's property path into a bare property name for project columns (mode 1) or
 * proposal columns (any other mode). The marker prefixes NEWCOLUMN and EMPTYFIELD return fixed
 * names, and TITLELINE returns the path unchanged. A path without the entity prefix is first
 * resolved to a full path through CheckPropertyName's template lookup. The entity prefix, or the
 * longer custom definition prefix, is then cut off.
 */
using System;
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public class FormatAndCheckPropertyName
    {
        /// <summary>
        /// Example: mode 1 and "Project.Name" contains "Project.", so the lookup is skipped.
        /// "P".Length + "ROJECT.".Length is 1 + 7 = 8, the length of "Project.", and Substring(8)
        /// gives "Name". "Project.CustomDefinition.Colour" gives "Colour". For proposals the cut is
        /// 1 + 8 = 9 characters, the length of "Proposal.".
        /// </summary>
        public static string GetProperty(string propertyPath, int mode,
            Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemViewColumnTemplates)
        {
            // The markers are matched case-insensitively at the start of the path and are returned
            // in their canonical spelling.
            if (propertyPath.StartsWith("NEWCOLUMN", StringComparison.OrdinalIgnoreCase))
            {
                return "NewColumn";
            }

            if (propertyPath.StartsWith("EMPTYFIELD", StringComparison.OrdinalIgnoreCase))
            {
                return "EmptyField";
            }

            if (propertyPath.StartsWith("TITLELINE", StringComparison.OrdinalIgnoreCase))
            {
                return propertyPath;
            }

            var property = string.Empty;
            if (mode == 1)
            {
                //Project
                var tmppropertyPath= propertyPath;
                if (!string.IsNullOrEmpty(tmppropertyPath))
                {
                    // Contains is case-sensitive and matches anywhere in the string, not only at
                    // the start.
                    if (!tmppropertyPath.Contains("Project."))
                    {
                        // When the name has no template, or its template has no path, the result
                        // is empty and the method returns an empty string.
                        tmppropertyPath = CheckPropertyName(propertyPath, dictionarySystemViewColumnTemplates);
                    }

                    if (!string.IsNullOrEmpty(tmppropertyPath) && tmppropertyPath.Contains("Project.CustomDefinition."))
                    {
                        property = tmppropertyPath.Substring("Project.CustomDefinition.".Length);
                    }
                    else if (!string.IsNullOrEmpty(tmppropertyPath))
                    {
                        // The first eight characters are cut however the path begins. A resolved
                        // path shorter than eight characters throws ArgumentOutOfRangeException.
                        property = tmppropertyPath.Substring("P".Length + "ROJECT.".Length);
                    }
                }
            }
            else
            {
                // Proposal
                var  tmppropertyPath = propertyPath;
                if (!string.IsNullOrEmpty(tmppropertyPath))
                {
                    if (!tmppropertyPath.Contains("Proposal."))
                    {
                        tmppropertyPath = CheckPropertyName(propertyPath, dictionarySystemViewColumnTemplates);
                    }
                    
                    if (tmppropertyPath.Contains("Proposal.CustomDefinition."))
                    {
                        property = tmppropertyPath.Substring("Proposal.CustomDefinition.".Length);
                    }
                    else if (!string.IsNullOrEmpty(tmppropertyPath))
                    {
                        property = tmppropertyPath.Substring("P".Length + "ROPOSAL.".Length);
                    }
                }
            }

            return property;
        }

        /// <summary>
        /// Looks up the name in the template dictionary and returns that template's PropertyPath,
        /// or an empty string when there is no match or the path is empty. The marker names are
        /// never looked up.
        /// </summary>
        public static string CheckPropertyName(string propertyname, 
            Dictionary<string, SystemViewColumnTemplateItem> dictionarySystemViewColumnTemplates)
        {
            var rv = string.Empty;
            var propertyName = propertyname;
            var systemViewColumnTemplate = new SystemViewColumnTemplateItem();

            if (!propertyName.Contains("EmptyField")
                && !propertyName.Contains("NewColumn")
                && !propertyName.StartsWith("TITLELINE", StringComparison.OrdinalIgnoreCase)
                && dictionarySystemViewColumnTemplates.ContainsKey(propertyName))
            {
                systemViewColumnTemplate = dictionarySystemViewColumnTemplates[propertyName];
            }

            // The null check covers a dictionary entry that is stored as null.
            if (systemViewColumnTemplate != null && !string.IsNullOrEmpty(systemViewColumnTemplate.PropertyPath))
            {
                rv = systemViewColumnTemplate.PropertyPath;
            }
            else
            {
                rv = string.Empty;
            }

            return rv;
        }
    }
}
