/*
 * Declares method attributes that mark a method as a program event and attach metadata: event
 * type, category, a function description, input and output parameter descriptions, no-operation
 * source code lines, support for new entity classes, and whether the script context must be
 * disposed manually. Two static helpers turn an event type or a category value into its enum
 * member name.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using System;
using System.ComponentModel;


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ProgramEventAttribute : Attribute
    {
        /// <summary>
        /// Private, like the stored values of every attribute here except
        /// ScriptContextMustBeDisposedManually, so outside code can read it only through reflection
        /// on non-public members.
        /// </summary>
        private ProgramEventTypes ProgramEvent { get; set; }

        public ProgramEventAttribute(ProgramEventTypes programEventType)
        {
            ProgramEvent = programEventType;
        }

        /// <summary>
        /// Enum.GetName returns the declared name of the member equal to programEventType, or null
        /// when the value is not a defined member, for example an arbitrary number cast to the
        /// enum.
        /// </summary>
        public static string ProgramEventMethodName(ProgramEventTypes programEventType)
        {
            return Enum.GetName(typeof(ProgramEventTypes), programEventType);
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ProgramEventCategoryAttribute : Attribute
    {
        private ProgramEventCategory Category { get; set; }

        public ProgramEventCategoryAttribute(ProgramEventCategory programEventCategory)
        {
            Category = programEventCategory;
        }

        /// <summary>
        /// Same lookup as ProgramEventMethodName, applied to the category enum.
        /// </summary>
        public static string ProgramEventCategory(ProgramEventCategory programEventCategory)
        {
            return Enum.GetName(typeof(ProgramEventCategory), programEventCategory);
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ProgramEventFunctionDescriptionAttribute : Attribute
    {
        public ProgramEventFunctionDescriptionAttribute(string functionDescription)
        {
            FunctionDescription = functionDescription;
        }

        private string FunctionDescription { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ProgramEventInputparameterDescriptionsAttribute : Attribute
    {
        /// <summary>
        /// With params, each description is a separate attribute argument; giving none yields an
        /// empty array, not null.
        /// </summary>
        public ProgramEventInputparameterDescriptionsAttribute(params string[] inputParameterDescription)
        {
            InputParameterDescription = inputParameterDescription;
        }

        private string[] InputParameterDescription { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ProgramEventOutputparameterDescriptionsAttribute : Attribute
    {
        public ProgramEventOutputparameterDescriptionsAttribute(params string[] outputParameterDescription)
        {
            OutputParameterDescription = outputParameterDescription;
        }

        private string[] OutputParameterDescription { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ProgramEventFunctionNoOperationSourceCodeAttribute : Attribute
    {
        /// <summary>
        /// Each source code line is passed as its own argument and kept in order in CodeLines.
        /// </summary>
        public ProgramEventFunctionNoOperationSourceCodeAttribute(params string[] codeLines)
        {
            CodeLines = codeLines;
        }

        private string[] CodeLines { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ProgramEventSupportsNewEntityClassesAttribute : Attribute
    {
        private bool SupportsNewEntityClasses { get; set; }

        public ProgramEventSupportsNewEntityClassesAttribute(bool supportsNewEntityClasses)
        {
            SupportsNewEntityClasses = supportsNewEntityClasses;
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ProgramEventScriptContextMustBeDisposedManuallyAttribute : Attribute
    {
        public ProgramEventScriptContextMustBeDisposedManuallyAttribute(bool scriptContextMustBeDisposedManually)
        {
            ScriptContextMustBeDisposedManually = scriptContextMustBeDisposedManually;
        }

        /// <summary>
        /// The only property in these attributes that is public with a setter, so reflection code
        /// can read the flag directly and a named attribute argument can also set it.
        /// </summary>
        public bool ScriptContextMustBeDisposedManually { get; set; }
    }
}
