namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents a special expression for the configurator.
    /// </summary>
    public class ConfiguratorSpecialExpression
    {
        /// <summary>
        /// Gets or sets the name of the function.
        /// </summary>
        /// <value>
        /// The name of the function.
        /// </value>
        public string FunctionName { get; set; }

        /// <summary>
        /// Gets or sets the parameter assignment.
        /// </summary>
        /// <value>
        /// The parameter assignment.
        /// </value>
        public string ParameterAssignment { get; set; }
    }
}
