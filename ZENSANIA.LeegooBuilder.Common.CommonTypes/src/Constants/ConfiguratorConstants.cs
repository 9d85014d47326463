using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
	/// <summary>
	/// Keywords, operators and separators shared by the expression parser and the configurator;
	/// changing any string here changes what stored expressions mean.
	/// </summary>
	public static class ConfiguratorConstants
	{

        /// <summary>
        /// The character that provides splitting a range expression into two strings.
        /// </summary>
        public const char SplitCharacterForRange = '|';

        /// <summary>
        /// The string that provides splitting a range expression into two strings.
        /// </summary>
        public const string SplitStringForRange = "|";

        /// <summary>
        /// Operator '='
        /// </summary>
        public const string OperatorEqual = "=";

        /// <summary>
        /// Operator '<>'
        /// </summary>
        public const string OperatorUnequal = "<>";

        /// <summary>
        /// Operator '>'
        /// </summary>
        public const string OperatorGreatorThan = ">";

        /// <summary>
        /// Operator '>='
        /// </summary>
        public const string OperatorGreatorThanOrEqual = ">=";

        /// <summary>
        /// Operator '<'
        /// </summary>
        public const string OperatorLessThan = "<";

        /// <summary>
        /// Operator '<='
        /// </summary>
        public const string OperatorLessThanOrEqual = "<=";

        /// <summary>
        /// Operator 'I+'
        /// </summary>
        public const string OperatorContained = "I+";

        /// <summary>
        /// Operator 'I-'
        /// </summary>
        public const string OperatorNotContained = "I-";


        #region Constants for scripting extensions

        /// <summary>
        /// A script for dependency expression, input parameter names.
        /// </summary>
        public const string ScriptDependencyInputAttributeNames = "InputAttributeNames";

        /// <summary>
        /// Execute script expression.
        /// </summary>
        public const string ExecuteUserScriptExpression = "Execute";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// TRUE
		/// </summary>
		public const string SystemVariableTrue = "TRUE";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// FALSE
		/// </summary>
		public const string SystemVariableFalse = "FALSE";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// Self.Name
		/// </summary>
		public const string SystemVariableSelfName = "Self.Name";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// Self.Value
		/// </summary>
		public const string SystemVariableSelfValue = "Self.Value";

        /// <summary>
        /// Special Requirement - communication via string with Expression
        /// Self.ID
        /// </summary>
        public const string SystemVariableSelfID = "Self.ID";

        /// <summary>
		/// Special Requirement - communication via string with Expression
		/// Self.ElementID
		/// </summary>
		public const string SystemVariableSelfElementID = "Self.ElementID";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// Self.MasterStructureItemID
		/// </summary>
		public const string SystemVariableSelfMasterStructureItemID = "Self.MasterStructureItemID";

		/// <summary>
		/// Sustem Variable for Login Language in visual configurator mode.
		/// </summary>
		public const string SystemVariableLoginLanguage = "LoginLanguage";

		/// <summary>
		/// Character which splits multiple expressions.
		/// </summary>
		public const char SplitCharacterForExpressions = ';';

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// GetInheritAttr()
		/// </summary>
		public const string SpecialExpressionGetInheritAttr = "GetInheritAttr";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetInvalid()
		/// </summary>
		public const string SpecialExpressionSetInvalid = "SetInvalid";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetInvalid()
		/// </summary>
		public const string SpecialExpressionSetInvalidParameterIncludeManually = "IncludeManually";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetInvalid()
		/// </summary>
		public const string SpecialExpressionSetInvalidParameterClearValue = "ClearValue";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// ClearManual()
		/// </summary>
		public const string SpecialExpressionClearManual = "ClearManual";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// GetAttrTotal()
		/// </summary>
		public const string SpecialExpressionGetAttrTotal = "GetAttrTotal";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// GetAttr()
		/// </summary>
		public const string SpecialExpressionGetAttr = "GetAttr";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetManual()
		/// </summary>
		public const string SpecialExpressionSetManual = "SetManual";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// DisableSpecialReq()
		/// </summary>
		public const string SpecialExpressionDisableSpecialRequirement = "DisableSpecialReq";
		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// ClearScriptValueSource
		/// </summary>
		public const string SpecialExpressionClearScriptValueSource = "ClearScriptValueSource";
        




        /// <summary>
        /// Special Expression SetField
        /// </summary>
        public const string SpecialExpressionSetField = "SetField";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetInheritAttr()
		/// </summary>
		public const string SpecialExpressionSetInheritAttr = "SetInheritAttr";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetAttr()
		/// </summary>
		public const string SpecialExpressionSetAttr = "SetAttr";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetBools()
		/// </summary>
		public const string SpecialExpressionSetBools = "SetBools";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetCalcData()
		/// </summary>
		public const string SpecialExpressionSetCalcData = "SetCalcData";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetAO()
		/// </summary>
		public const string SpecialExpressionSetAO = "SetAO";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// SetQtx()
		/// </summary>
		public const string SpecialExpressionSetQtx = "SetQtx";

		/// <summary>
		/// parameter to indicate null values are replaced with a special expression
		/// </summary>
		public const string SpecialExpressionParameterReplaceNull = "ReplaceNull";

		/// <summary>
		/// Special Requirement - communication via string with Expression
		/// GetAlt()
		/// </summary>
		public const string SpecialExpressionGetAlt = "GetAlt";


		/// <summary>
		/// String for standard boolean expression true.
		/// </summary>
		public const string StandardBooleanTrueAsText = "true";

		/// <summary>
		/// String for standard boolean expression false.
		/// </summary>
		public const string StandardBooleanFalseAsText = "false";

		/// <summary>
		/// Value for null value of an expression
		/// </summary>
		public const string NullValueExpression = "<NULL>";

		/// <summary>
		/// Maximum character count of an attribute value.
		/// </summary>
		public const int MaxLenghtOfAttributeValue = 120;


		/// <summary>
		/// Else rule number, no database entry.
		/// </summary>
		public const int ElseRuleNumber = -1;

		/// <summary>
		/// All attribute values are selectable indicator value (german).
		/// </summary>
		public const string AllAttributeValuesSelectable_German = "alle";

		/// <summary>
		/// All attribute values are selectable indicator value (english).
		/// </summary>
		public const string AllAttributeValuesSelectable_English = "all";

		#region Substitution

		/// <summary>
		/// Prefix at text which should be substitued.
		/// </summary>
		public const string PrefixForAttributeSubstitution = ":";

		/// <summary>
		/// Substitution separators.
		/// </summary>
		public static readonly char[] SubstitutionSeparators = new char[] { '+', '-', '*', '/', ' ', '(', ')', ';', '|', PrefixForAttributeSubstitution[0], '=', '^' };

		/// <summary>
		/// Substitution separators for sql queries.
		/// </summary>
		public static readonly char[] SubstitutionSeparatorsForSQL = new char[] { '+', '-', '*', '/', ' ', '(', ')', ';', '=', ',', '\n', '\r', '\'', '\t' };

		/// <summary>
		/// Substitution separators for numeric ranges
		/// </summary>
		public static readonly string[] SubstitutionSeparatorsForNumericRange = new string[] { OperatorLessThanOrEqual, OperatorGreatorThanOrEqual, OperatorLessThan, OperatorGreatorThan, "+", "-" };

        /// <summary>
        /// Prefixes for names of edited objects and their clones; the clone prefix ends with the
        /// edit prefix, so a check for the shorter prefix with StartsWith will not match clone
        /// names.
        /// </summary>
        public const string PrefixZENSANIAEdit = "ZENSANIAEdit_";
        public const string PrefixCloneZENSANIAEdit = "CloneZENSANIAEdit_";

		#endregion


		/// <summary>
		/// Character for copies of configurator objects.
		/// </summary>
		public const string PostfixForCopiedObjectName = "_";

        /// <summary>
        /// Lower version of Visual configurators and higher on PC.
        /// </summary>
        public const string MinimumConfiguratorVersion = "00.00";

        /// <summary>
        /// Higher version of Visual configurators and lower on PC.
        /// </summary>
        public const string MaximumConfiguratorVersion = "99.99";

        /// <summary>
        /// Start version of new configurators.
        /// </summary>
        public const string DefaultStartConfiguratorVersion = "01.00";


        #endregion
    }
}
