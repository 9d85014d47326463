/*
 * Finds, by reflection over the public methods of ScriptEngineBase, the hook method whose
 * attribute carries a given ProgramEventTypes value, telling apart hooks marked as supporting new
 * entity classes from those that are not. EnsureExistanceOfProgramEventMethods walks every enum
 * value that has a hook without that marker. For each one it either creates and saves a released
 * script through the scripting service or fills in an empty or non-specific category on the cached
 * script. GetEntryMethodSignature turns a matched hook into override signature text and reads its
 * description, parameter, no-operation code and category attributes into out values.
 */
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine
{
	/// <summary>
	/// Holds no state; every lookup reflects over ScriptEngineBase again.
	/// </summary>
	internal static class ProgramEvents
	{
		/// <summary>
		/// Makes sure that there are programm event methods added for all ProgramEvent enums.
		/// </summary>
		public static bool EnsureExistanceOfProgramEventMethods(
			ScriptCache scriptCache,
			IScriptingService scriptingService,
			Func<Guid, bool> isScriptInTestMode,
			IIdentityService identityService)
		{
			// Set as soon as any script is saved, so the return value tells whether anything was
			// written.
			var changed = false;

			var loginUserId = identityService.LoginUserID;

			// Checked before the loop, so no script is saved at all without a user; the id is used
			// as creator and modifier of new scripts.
			if (loginUserId == null || loginUserId == Guid.Empty)
			{
				throw new InvalidOperationException("Scripts cannot be created without a valid user ID.");
			}

			foreach (var programEventType in Enum.GetValues<ProgramEventTypes>())
			{
				var name = Enum.GetName(programEventType);

				// Enum members whose name starts with "OldImplementationOf" never get a script of
				// their own, nor do events that no hook of ScriptEngineBase carries.
				if (name != null && !name.StartsWith("OldImplementationOf", StringComparison.InvariantCultureIgnoreCase)
					&& GetProgramEventMethodInfo(programEventType, false) != null)
				{
					// Scripts are matched to events by script type and the enum member name; the
					// test mode callback is passed through to the cache.
					var programEvent = scriptCache.GetByName(CustomScriptType.ProgramEvent, name, isScriptInTestMode);

					if (programEvent == null)
					{
						var dto = new CustomScriptDto
						{
							Type = CustomScriptType.ProgramEvent,
							CreatorId = loginUserId.Value,
							CreationDate = DateTime.UtcNow,
							ModifierId = loginUserId.Value,
							ModificationDate = DateTime.UtcNow
						};

						// The initializer gets the DTO with its audit fields already set and
						// returns the DTO that is saved.
						dto = scriptingService.InitializeProgramEvent(dto, programEventType);
						dto.Name = name;
						// New default scripts are saved as already released, with the name set after
						// initialisation so the initialiser cannot overwrite it.
						dto.Status = CustomScriptStatus.Release;

						scriptingService.SaveScript(dto);

						changed = true;
					}
					else
					{
						// An existing script is only changed when its category is empty or equals
						// the non-specific category text, compared case-insensitively; any other
						// category is left as it is.
						if (string.IsNullOrEmpty(programEvent.Category) ||
							programEvent.Category.Equals(ProgramEventCategoryAttribute.ProgramEventCategory(ProgramEventCategory.NonSpecific), StringComparison.InvariantCultureIgnoreCase))
						{
							// A throwaway DTO is initialised only to learn the event's category;
							// no other field of the existing script is replaced.
							var dto = new CustomScriptDto();

							dto = scriptingService.InitializeProgramEvent(dto, programEventType);
							programEvent.Category = dto.Category;

							scriptingService.SaveScript(programEvent);
							changed = true;
						}
					}
				}
			}

			return changed;
		}

		/// <summary>
		/// Get program function source code ready to be inserted into program event source code template.
		/// </summary>
		public static string GetEntryMethodSignature(
			ProgramEventTypes programEventType,
			bool useImplementationOfNewEntityClasses,
			out string functionDescription,
			out List<string> inputParameterDescriptions,
			out List<string> outputParameterDescriptions,
			out List<string> noOperationSourceCodesLines,
			out string category)
		{
			// When no hook matches, control falls through to the end and returns an empty string
			// with empty out values.
			var methodInfo = GetProgramEventMethodInfo(programEventType, useImplementationOfNewEntityClasses);

			if (methodInfo != null)
			{
				var arguments = methodInfo.GetParameters();
				var functionName = Enum.GetName(typeof(ProgramEventTypes), programEventType);

				if (functionName != null)
				{
					// Hooks marked for new entity classes return Result, the others void.
					var returnType = useImplementationOfNewEntityClasses ? "Result" : "void";
					// The override takes the name of the hook it overrides.
					var methodSignature = "public override " + returnType + " " + methodInfo.Name + "(";

					// Builds "Type name" pairs from the reflected parameters. For example, a hook
					// Foo(int a, out string b) gives "public override void Foo(Int32 a, out String
					// b)", since reflection names the types Int32 and String&.
					for (var i = 0; i < arguments.Count(); i++)
					{
						var argumentType = arguments[i].ParameterType.UnderlyingSystemType.Name;

						// Reflection names generic types with a backtick and the arity, for
						// example "Dictionary`2". All type arguments are written into the
						// signature in order, separated by commas.
						if (argumentType.Contains('`'))
						{
							var temp = argumentType.Split('`');
							var genericTypeArguments = arguments[i].ParameterType.GetGenericArguments();

							var containsAmpersand = temp[1].Contains('&');

							// A by-ref parameter type name ends in '&'. It is stripped here and
							// put back afterwards, so the out handling below can remove it again.
							if (containsAmpersand)
							{
								temp[1] = temp[1].Remove(temp[1].Length - 1);
							}

							// Example: an out parameter of type Dictionary<Guid, string> has the
							// name "Dictionary`2&" and becomes "Dictionary<Guid, String>&". Only
							// simple type argument names are used, without namespaces.
							argumentType = temp[0] + "<" + string.Join(", ", genericTypeArguments.Select(t => t.Name)) + ">";

							if (containsAmpersand)
							{
								argumentType += '&';
							}
						}

						var argumentName = arguments[i].Name;

						// For an out parameter the type name ends in '&', which is dropped as the
						// last character; a ref parameter that is not out keeps its '&'.
						if (arguments[i].IsOut)
						{
							methodSignature += "out ";
							argumentType = argumentType.Remove(argumentType.Length - 1, 1);
						}

						if (argumentType.Contains("List`"))
						{
							var argumentTypeUnderlingSystemType = arguments[i].ParameterType.UnderlyingSystemType.FullName;
							var indexOfBacktick = argumentTypeUnderlingSystemType?.IndexOf('`') ?? -1;

							if (indexOfBacktick >= 0)
							{
								var listArgumentString = argumentTypeUnderlingSystemType!.Substring(indexOfBacktick);
								var indexOfOpeningBrackets = listArgumentString.IndexOf("[[", StringComparison.Ordinal);

								if (indexOfOpeningBrackets >= 0)
								{
									listArgumentString = listArgumentString.Substring(indexOfOpeningBrackets + 2);

									var indexOfComma = listArgumentString.IndexOf(',');

									if (indexOfComma >= 0)
									{
										listArgumentString = listArgumentString.Substring(0, indexOfComma);

										var temp = listArgumentString.Split('.');

										argumentType = "List<" + temp.Last() + ">";
									}
								}
							}
						}

						methodSignature += argumentType + " ";
						methodSignature += argumentName;

						// The separator goes only between arguments, so a hook without parameters
						// yields "Name()".
						if (i < arguments.Count() - 1)
						{
							methodSignature += ", ";
						}
					}

					methodSignature += ")";

					// The out values start empty, so a hook lacking any of the attributes below
					// still returns empty strings and lists rather than null.
					functionDescription = string.Empty;
					inputParameterDescriptions = new List<string>();
					outputParameterDescriptions = new List<string>();
					noOperationSourceCodesLines = new List<string>();
					category = string.Empty;

					var customAttributes = methodInfo.CustomAttributes;

					// Each attribute type is handled on its own; if one appeared more than once,
					// description and category would take the last value while the lists would
					// append.
					foreach (var customAttribute in customAttributes)
					{
						if (customAttribute.AttributeType == typeof(ProgramEventFunctionDescriptionAttribute))
						{
							// The first constructor argument is read without checking the count,
							// so the description attribute must be built with an argument.
							var constructorArgument = customAttribute.ConstructorArguments[0];
							functionDescription = constructorArgument.Value?.ToString() ?? string.Empty;
						}

						if (customAttribute.AttributeType == typeof(ProgramEventInputparameterDescriptionsAttribute))
						{
							if (customAttribute.ConstructorArguments.Count > 0)
							{
								var constructorArgument = customAttribute.ConstructorArguments[0];

								// Reflection exposes an array constructor argument as a read-only
								// collection of typed arguments; each element's value becomes a
								// string, with null turned into an empty string.
								foreach (var description in (System.Collections.ObjectModel.ReadOnlyCollection<CustomAttributeTypedArgument>)constructorArgument.Value!)
								{
									inputParameterDescriptions.Add(description.Value?.ToString() ?? string.Empty);
								}
							}
						}

						if (customAttribute.AttributeType == typeof(ProgramEventOutputparameterDescriptionsAttribute))
						{
							if (customAttribute.ConstructorArguments.Count > 0)
							{
								var constructorArgument = customAttribute.ConstructorArguments[0];

								foreach (var description in (System.Collections.ObjectModel.ReadOnlyCollection<CustomAttributeTypedArgument>)constructorArgument.Value!)
								{
									outputParameterDescriptions.Add(description.Value?.ToString() ?? string.Empty);
								}
							}
						}

						if (customAttribute.AttributeType == typeof(ProgramEventFunctionNoOperationSourceCodeAttribute))
						{
							if (customAttribute.ConstructorArguments.Count > 0)
							{
								var constructorArgument = customAttribute.ConstructorArguments[0];

								foreach (var line in (System.Collections.ObjectModel.ReadOnlyCollection<CustomAttributeTypedArgument>)constructorArgument.Value!)
								{
									noOperationSourceCodesLines.Add(line.Value?.ToString() ?? string.Empty);
								}
							}
						}

						if (customAttribute.AttributeType == typeof(ProgramEventCategoryAttribute))
						{
							if (customAttribute.ConstructorArguments.Count > 0)
							{
								var constructorArgument = customAttribute.ConstructorArguments[0];

								// The category enum is turned into text with the same helper used
								// for the non-specific check in
								// EnsureExistanceOfProgramEventMethods, so both compare the same
								// form.
								category = ProgramEventCategoryAttribute.ProgramEventCategory((ProgramEventCategory)constructorArgument.Value!);
							}
						}
					}

					return methodSignature;
				}
			}

			// Reached when no hook matches or the enum value has no name.
			functionDescription = string.Empty;
			inputParameterDescriptions = new List<string>();
			outputParameterDescriptions = new List<string>();
			noOperationSourceCodesLines = new List<string>();
			category = string.Empty;

			return string.Empty;
		}

		/// <summary>
		/// Get MethodInfo of program event.
		/// </summary>
		public static MethodInfo? GetProgramEventMethodInfo(ProgramEventTypes programEventType, bool useImplementationOfNewEntityClasses)
		{
			// Both branches pass the flag through unchanged.
			if (useImplementationOfNewEntityClasses)
			{
				return InternalGetProgramEventMethodInfo(programEventType, true);
			}
			else
			{
				return InternalGetProgramEventMethodInfo(programEventType, false);
			}
		}

		/// <summary>
		/// Get MethodInfo of program event.
		/// </summary>
		private static MethodInfo? InternalGetProgramEventMethodInfo(ProgramEventTypes programEventType, bool useImplementationOfNewEntityClasses)
		{
			var methodInfoFound = false;
			MethodInfo? methodInfo = null;

			// GetMethods with no binding flags returns the public instance and static methods,
			// inherited ones included.
			var methodInfos = typeof(ScriptEngineBase).GetMethods();

			foreach (var scriptEngineBaseMethod in methodInfos)
			{
				var customAttributes = scriptEngineBaseMethod.CustomAttributes;

				foreach (var customAttribute in customAttributes)
				{
					foreach (var ca in customAttribute.ConstructorArguments)
					{
						// Any attribute with a ProgramEventTypes constructor argument marks the
						// method as a hook for that value; the attribute's own type is not
						// checked.
						if (ca.ArgumentType == typeof(ProgramEventTypes))
						{
							var supportsNewEntityClasses = scriptEngineBaseMethod.GetCustomAttributes(typeof(ProgramEventSupportsNewEntityClassesAttribute), false).HasItems();

							// Both the event value and the new entity marker must agree, so one
							// event can have two hooks, one for each setting of the flag. The
							// first match in the order GetMethods returns them is kept.
							if (programEventType == (ProgramEventTypes)ca.Value! && useImplementationOfNewEntityClasses == supportsNewEntityClasses)
							{
								methodInfoFound = true;
								methodInfo = scriptEngineBaseMethod;
								break;
							}
						}
					}

					// The flag carries the match out of the nested loops so the search stops at
					// the first hit.
					if (methodInfoFound)
					{
						break;
					}
				}

				if (methodInfoFound)
				{
					break;
				}
			}

			// Null when no public method carries the event with the requested marker.
			return methodInfo;
		}
	}
}
