// using ZENSANIA.DataTransfer.DataAccess.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.FilterBase
{
    /// <summary>
    /// An abstract filter base. FilterQueryClause properties map straight to a column and a
    /// comparison. CustomFilterQueryClause properties name a public method below that builds a
    /// parameterized CustomWhereClause, or returns null when the property sets no condition.
    /// Subclasses must supply the custom-definition SQL and may mark currency properties through
    /// IsCurrencyProperty.
    /// </summary>
    [DataContract]
    public abstract class FilterProjectAndProposalBase : FilterQuery
    {
        /// <summary>
        /// A direct column filter: the attribute names the column (BUSIFIELD here), joins it with
        /// AND and tests it with equality. DbTable is left empty in each of these.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "BUSIFIELD", DbTable = "", LogicalOperator = LogicalOperatorType.And, EqualityOperator = EqualityOperatorType.Equal)]
        public int? BusinessField { get; set; }
        [DataMember]
        [FilterQueryClause(DbField = "INSTALLCTRY", DbTable = "", LogicalOperator = LogicalOperatorType.And, EqualityOperator = EqualityOperatorType.Equal)]
        public int? InstallationCountry { get; set; }

        [DataMember]
        [FilterQueryClause(DbField = "REC_USER", DbTable = "", LogicalOperator = LogicalOperatorType.And, EqualityOperator = EqualityOperatorType.Equal)]
        public Guid? Creator { get; set; }
        [DataMember]
        [FilterQueryClause(DbField = "CHG_USER", DbTable = "", LogicalOperator = LogicalOperatorType.And, EqualityOperator = EqualityOperatorType.Equal)]
        public Guid? Modifier { get; set; }
        /// <summary>
        /// CreateDateFrom and CreateDateUntil both target REC_DATE, one with GreaterOrEqual and one
        /// with LessOrEqual, so setting both bounds the date on both sides, inclusive at each end.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "REC_DATE", DbTable = "", LogicalOperator = LogicalOperatorType.And, EqualityOperator = EqualityOperatorType.GreaterOrEqual)]
        public DateTime? CreateDateFrom { get; set; }
        [DataMember]
        [FilterQueryClause(DbField = "REC_DATE", DbTable = "", LogicalOperator = LogicalOperatorType.And, EqualityOperator = EqualityOperatorType.LessOrEqual)]
        public DateTime? CreateDateUntil { get; set; }

        /// <summary>
        /// MethodGetWhere names the builder method below as a string, so renaming that method means
        /// changing this string too.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetCustomerNameWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public string CustomerName { get; set; }
        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetSupplierNameWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public string SupplierName { get; set; }

        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetCustomerMatchCodeWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public string CustomerMatchCode { get; set; }
        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetSupplierMatchCodeWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public string SupplierMatchCode { get; set; }

        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetCustomerTownWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public string CustomerTown { get; set; }
        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetSupplierTownWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public string SupplierTown { get; set; }

        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetCustomerCountryWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public string CustomerCountry { get; set; }
        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetSupplierCountryWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public string SupplierCountry { get; set; }

        /// <summary>
        /// The whole dictionary becomes one AND-joined clause, built entry by entry through the
        /// subclass in GetCustomDefinitionWhereClause.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetCustomDefinitionWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public Dictionary<string, object> CustomDefinitionValues { get; set; }

        /// <summary>
        /// Supplier getters pass company type 1 and customer getters pass 2 to the shared builder,
        /// together with the STAMM_FIRMA column to test. A null or empty property gives a null
        /// clause.
        /// </summary>
        public CustomWhereClause GetSupplierNameWhereClause()
        {
            return BuildCompanyFieldWhereClause(1, "NAME1", SupplierName);
        }
        public CustomWhereClause GetCustomerNameWhereClause()
        {
            return BuildCompanyFieldWhereClause(2, "NAME1", CustomerName);
        }

        public CustomWhereClause GetSupplierMatchCodeWhereClause()
        {
            return BuildCompanyFieldWhereClause(1, "MATCHCODE", SupplierMatchCode);
        }
        public CustomWhereClause GetCustomerMatchCodeWhereClause()
        {
            return BuildCompanyFieldWhereClause(2, "MATCHCODE", CustomerMatchCode);
        }

        public CustomWhereClause GetCustomerTownWhereClause()
        {
            return BuildCompanyFieldWhereClause(2, "ORT", CustomerTown);
        }
        public CustomWhereClause GetSupplierTownWhereClause()
        {
            return BuildCompanyFieldWhereClause(1, "ORT", SupplierTown);
        }

        /// <summary>
        /// The country getters pass Equal, so the value is compared exactly and is not wrapped in %
        /// wildcards the way the name, match code and town filters are.
        /// </summary>
        public CustomWhereClause GetCustomerCountryWhereClause()
        {
            return BuildCompanyFieldWhereClause(2, "LAND", CustomerCountry, EqualityOperatorType.Equal);
        }
        public CustomWhereClause GetSupplierCountryWhereClause()
        {
            return BuildCompanyFieldWhereClause(1, "LAND", SupplierCountry, EqualityOperatorType.Equal);
        }

        /// <summary>
        /// Builds a subquery that limits STAMM_FIRMA_ID&lt;companyType&gt; to firms whose FIRMAART
        /// matches and whose given column matches the value; both values are bound as parameters.
        /// Example: companyType 1, NAME1 and "Berg" with the default Like give parameters
        /// COMPANYTYPE1NAME1 = 1 and COMPANYFIELD1NAME1 = "%Berg%", and the clause (STAMM_FIRMA_ID1
        /// in (select STAMM_FIRMA_ID from STAMM_FIRMA where FIRMAART = …COMPANYTYPE1NAME1 and NAME1
        /// LIKE …COMPANYFIELD1NAME1)), where each … is DataProvider.SqlParameterSymbol.
        /// </summary>
        protected CustomWhereClause BuildCompanyFieldWhereClause(int companyType, string companyFieldName, string companyFieldValue, EqualityOperatorType operatorType = EqualityOperatorType.Like)
        {
            // If either argument is null or empty the method returns null, so an unset filter
            // property adds no clause object.
            if (string.IsNullOrEmpty(companyFieldName) || string.IsNullOrEmpty(companyFieldValue))
            {
                return null;
            }

            // The parameter names embed both the company type and the column, so two company
            // clauses in one query get distinct names unless they share both.
            string companyTypeField = string.Format("COMPANYTYPE{0}{1}", companyType, companyFieldName);
            string companyTypeEqualSign = "=";
            int companyValueId = companyType;

            string companyValueField = string.Format("COMPANYFIELD{0}{1}", companyType, companyFieldName);
            string equalSign = "=";

            // Like wraps the value in % on both sides to give a contains-match, so "Berg" becomes
            // "%Berg%". Any other operator keeps "=" and the raw value.
            if (operatorType == EqualityOperatorType.Like)
            {
                companyFieldValue = "%" + companyFieldValue + "%";
                equalSign = "LIKE";
            }

            // For company types 3 and 4 the FIRMAART test becomes <> 1, while the parameter and
            // column prefixes still use 3 or 4. No getter in this class passes either of those
            // types.
            if (companyType == 3 || companyType == 4)
            {
                companyTypeEqualSign = "<>";
                companyValueId = 1;
            }

            CustomWhereClause whereClause = new CustomWhereClause();
            whereClause.WhereClause = string.Format("(STAMM_FIRMA_ID{0} in (select STAMM_FIRMA_ID from STAMM_FIRMA ", companyType)
                + "where FIRMAART " + companyTypeEqualSign + " " + DataProvider.SqlParameterSymbol + companyTypeField
                + " and " + companyFieldName + " " + equalSign + " " + DataProvider.SqlParameterSymbol + companyValueField + "))";
            whereClause.ParamsName = new string[] { companyTypeField, companyValueField };
            whereClause.ParamsValue = new object[] { companyValueId, companyFieldValue };
            return whereClause;
        }

        /// <summary>
        /// The subclass returns the clause for one custom-definition entry. index is the entry's
        /// 1-based position, supplied by GetCustomDefinitionWhereClause.
        /// </summary>
        protected abstract CustomWhereClause GetCustomDefinitionSingleWhereClause(string fieldName, object fieldValue, int index);
        /// <summary>
        /// Build subquery for custom definition including two fields such as BOOL and TRUE_VALUE
        /// </summary>
        /// <param name="customPropertyNameParameter">Custom definition name parameter</param>
        /// <param name="customValueParameter">Custom definition value parameter</param>
        /// <returns>Where clause for the subquery</returns>
        protected abstract string BuildCustomDefinitionSubQueryWhereClause(string customPropertyNameParameter, string customValueParameter);

        /// <summary>
        /// Joins one subclass-built clause per dictionary entry with AND, in dictionary enumeration
        /// order. A null or empty dictionary returns null.
        /// </summary>
        public CustomWhereClause GetCustomDefinitionWhereClause()
        {
            if (CustomDefinitionValues == null || !CustomDefinitionValues.Any())
            {
                return null;
            }

            int index = 1;
            CustomWhereClause whereClause = new CustomWhereClause();
            foreach (var customValue in CustomDefinitionValues)
            {
                CustomWhereClause currentWhereClause = GetCustomDefinitionSingleWhereClause(customValue.Key, customValue.Value, index);
                // The first entry's clause object becomes the result itself. Each later entry
                // appends its SQL with " and " and concatenates its parameter names and values
                // onto it, which keeps names and values aligned by position.
                if (index == 1)
                {
                    whereClause = currentWhereClause;
                }
                else
                {
                    whereClause.WhereClause += " and " + currentWhereClause.WhereClause;
                    whereClause.ParamsName = whereClause.ParamsName.Concat(currentWhereClause.ParamsName).ToArray();
                    whereClause.ParamsValue = whereClause.ParamsValue.Concat(currentWhereClause.ParamsValue).ToArray();
                }
                index++;
            }
            return whereClause;
        }

        /// <summary>
        /// Returns false here, so no property takes the currency branch of
        /// GetMultiSelectValuesWhereClause unless a subclass overrides this method.
        /// </summary>
        protected virtual bool IsCurrencyProperty(string propertyName)
        {
            // Override this method in child class if it is require
            return false;
        }

        /// <summary>
        /// Each entry names a property (for some kinds also a sub-property) and a list of integer
        /// values. Each entry becomes one OR group, and the groups are joined with AND.
        /// </summary>
        [DataMember]
        [CustomFilterQueryClause(MethodGetWhere = "GetMultiSelectValuesWhereClause", LogicalOperator = LogicalOperatorType.And, UseNullValue = true)]
        public List<MultiSelectIntegerValueList> MultiSelectValues { get; set; }

        /// <summary>
        /// Resolves each entry to a column, builds one parameterized condition per value, joins
        /// those conditions with OR, wraps the group in parentheses and joins the groups with AND.
        /// Parameters are gathered in shared lists and assigned once at the end. If no entry
        /// resolves, or every resolved entry has an empty Values list, the result is a clause with
        /// no WhereClause text and empty parameter arrays, not null.
        /// </summary>
        public CustomWhereClause GetMultiSelectValuesWhereClause()
        {
            if (MultiSelectValues == null || !MultiSelectValues.Any())
            {
                return null;
            }

            // index counts values across all entries, not per entry, so every generated parameter
            // name (MULTI1…, MULTI2…) is distinct within the clause.
            int index = 1;
            CustomWhereClause whereClause = new CustomWhereClause();
            List<string> paramsName = new List<string>();
            List<object> paramsValue = new List<object>();
            foreach (var item in MultiSelectValues)
            {
                string propertyName = item.PropertyName;
                string subPropertyName = item.SubPropertyName;

                string fieldName = null;
                int? addressType = null;
                bool isCustomDefinition = false;
                bool isProjectCommonFields = false;
                // The two country names lead to a STAMM_FIRMA subquery with address type 1 or 2.
                // CustomDefinitionValues uses the sub-property as the definition name. Project
                // takes the DbField of the named FilterProject property. Any other name takes the
                // DbField of that property on the runtime filter type; for example, BusinessField
                // gives BUSIFIELD.
                switch (propertyName)
                {
                    case "SupplierCountry":
                        fieldName = "LAND";
                        addressType = 1;
                        break;
                    case "CustomerCountry":
                        fieldName = "LAND";
                        addressType = 2;
                        break;
                    case "CustomDefinitionValues":
                        isCustomDefinition = true;
                        fieldName = subPropertyName;
                        break;
                    case "Project":
                        isProjectCommonFields = true;
                        var projectProperty = typeof(Projects.FilterProject).GetProperty(subPropertyName);
                        // SingleOrDefault throws if the property has more than one
                        // FilterQueryClause attribute. An unknown property, or one without the
                        // attribute, leaves fieldName null, and the entry is then skipped.
                        fieldName = projectProperty != null ? projectProperty.GetCustomAttributes(true).OfType<FilterQueryClauseAttribute>().SingleOrDefault()?.DbField : null;
                        break;
                    default:
                        var currentProperty = GetType().GetProperty(propertyName);
                        // GetType() reflects over the concrete subclass, so properties declared
                        // there can be used by name as well.
                        fieldName = currentProperty != null ? currentProperty.GetCustomAttributes(true).OfType<FilterQueryClauseAttribute>().SingleOrDefault()?.DbField : null;
                        break;
                }

                // Only generate where clause if fieldName is found
                if (!string.IsNullOrEmpty(fieldName))
                {
                    string fieldWhereClause = string.Empty;
                    // An item with an empty Values list adds no clause; a null list throws.
                    foreach (int value in item.Values)
                    {
                        // The default parameter name is MULTI<index><propertyName>; for example,
                        // the third value overall for BusinessField gives MULTI3BusinessField. The
                        // custom-definition branch replaces this name.
                        string fieldParamName = string.Format("MULTI{0}{1}", index, propertyName);
                        if (!string.IsNullOrEmpty(fieldWhereClause))
                        {
                            fieldWhereClause += " or ";
                        }
                        // The branches are tested in this order, so an address type takes
                        // priority, and the currency check runs only for properties that are
                        // neither a country nor a custom definition.
                        if (addressType != null)
                        {
                            // Example: CustomerCountry value 7 at index 1 gives (STAMM_FIRMA_ID2
                            // in (select STAMM_FIRMA_ID from STAMM_FIRMA where LAND =
                            // …MULTI1CustomerCountry)) with the parameter value 7.
                            fieldWhereClause += string.Format("(STAMM_FIRMA_ID{0} in (select STAMM_FIRMA_ID from STAMM_FIRMA where {1} = {2}{3}))",
                                addressType.Value, fieldName, DataProvider.SqlParameterSymbol, fieldParamName);
                            paramsName.Add(fieldParamName);
                            paramsValue.Add(value);
                        }
                        else if (isCustomDefinition)
                        {
                            // Keeps only letters and digits so the sub-property can go into
                            // parameter names: "Cost Type" gives MULTI1CostType and
                            // MULTI1CostTypeVALUE. The name parameter carries the unstripped
                            // sub-property, and the value parameter carries the integer as a
                            // string, such as "5".
                            string safeSubPropertyName = new string(subPropertyName.Where(char.IsLetterOrDigit).ToArray());
                            fieldParamName = string.Format("MULTI{0}{1}", index, safeSubPropertyName);
                            string customValueParameter = string.Format("MULTI{0}{1}VALUE", index, safeSubPropertyName);

                            fieldWhereClause += BuildCustomDefinitionSubQueryWhereClause(fieldParamName, customValueParameter);

                            paramsName.Add(fieldParamName);
                            paramsValue.Add(subPropertyName);

                            paramsName.Add(customValueParameter);
                            paramsValue.Add(string.Format("{0}", value));

                        }
                        else if (IsCurrencyProperty(propertyName))
                        {
                            // Currency properties match fieldName against the DEVS column of the
                            // SYS_CODES rows whose LFD equals the value.
                            fieldWhereClause += "(" + fieldName + " in (select DEVS from SYS_CODES where LFD = " + DataProvider.SqlParameterSymbol + fieldParamName + "))";
                            paramsName.Add(fieldParamName);
                            paramsValue.Add(value);
                        }
                        else if (isProjectCommonFields)
                        {
                            // Project fields filter through KONFIG_PROJEKT_ID, matching the
                            // looked-up column in KONFIG_PROJEKT.
                            fieldWhereClause += "(KONFIG_PROJEKT_ID in (select KONFIG_PROJEKT_ID from KONFIG_PROJEKT where " + fieldName
                                + " = " + DataProvider.SqlParameterSymbol + fieldParamName + "))";
                            paramsName.Add(fieldParamName);
                            paramsValue.Add(value);
                        }
                        else
                        {
                            fieldWhereClause += "(" + fieldName + " = " + DataProvider.SqlParameterSymbol + fieldParamName + ")";
                            paramsName.Add(fieldParamName);
                            paramsValue.Add(value);
                        }
                        index++;
                    }

                    // Skips entries whose Values list is empty, so they leave no empty parentheses
                    // in the SQL.
                    if (string.IsNullOrEmpty(fieldWhereClause))
                    {
                        continue;
                    }
                    // The outer parentheses keep each OR group together when it is joined by AND;
                    // for example, CustomerCountry values 5 and 7 give ((subquery on
                    // MULTI1CustomerCountry) or (subquery on MULTI2CustomerCountry)).
                    string fieldSqlStatement = "(" + fieldWhereClause + ")";
                    // Append field query to where clause
                    if (string.IsNullOrEmpty(whereClause.WhereClause))
                    {

                        whereClause.WhereClause = fieldSqlStatement;
                    }
                    else
                    {
                        whereClause.WhereClause += " and " + fieldSqlStatement;
                    }
                }
            }
            // Assigned once after the loop, so names and values stay aligned by position across
            // all entries.
            whereClause.ParamsName = paramsName.ToArray();
            whereClause.ParamsValue = paramsValue.ToArray();
            return whereClause;
        }
    }
}
