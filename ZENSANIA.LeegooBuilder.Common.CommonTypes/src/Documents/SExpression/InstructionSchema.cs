/*
 * Builds and caches, per CLR type, the S-expression grammar of an instruction or embedded object
 * from its public properties that carry a keyword or bare-argument attribute. Describe turns each
 * such property into a Slot with a shape and placement. The Schema constructor then checks names
 * and positions and splits the slots into keywords, ordered bare arguments and an optional
 * trailing instruction list. For and ForObject cache schemas under one lock, Omit reports whether
 * a slot's value counts as empty, and a case-insensitive table maps read heads to types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

/// <summary>
/// An instruction's S-Expression grammar, derived reflectively from its properties.
///
/// A property carries its name and whether it is a keyword or a bare argument. The shape is inferred
/// from the CLR type, and a property that cannot be classified is an error raised where it is found.
/// Each type is described once and instruction objects share that description, so nothing is rebuilt
/// while an instruction tree is serialized.
///
/// Bare arguments come before keywords and are read in the order given by
/// <see cref="SExpressionArgumentAttribute.Position"/>. A list is last.
/// </summary>
internal static class InstructionSchema
{
	/// <summary>How an argument is spelled.</summary>
	internal enum Shape
	{
		String,
		Bool,
		Integer,
		/// <summary>An enum.</summary>
		Enum,
		/// <summary>A child instruction, positional too.</summary>
		Instruction,
		/// <summary>An instruction list; the only list member kind that may be positional.</summary>
		List,
		/// <summary>An embedded object with its own keyword grammar, such as <c>Subfield</c>.</summary>
		Object,
	}

	/// <summary>
	/// Keyword slots are spelled by name, and Positional slots are bare and ordered by Position;
	/// InstructionList is a bare list kept apart from Positionals.
	/// </summary>
	internal enum Placement
	{
		Keyword,
		Positional,
		InstructionList,
	}

	/// <summary>
	/// One argument.
	/// </summary>
	internal sealed class Slot
	{
		public Slot(PropertyInfo property, string name, Shape shape)
		{
			Property = property;
			Name = name;
			Shape = shape;
		}

		public PropertyInfo Property { get; }
		public string Name { get; }
		public Shape Shape { get; }
		public int? Position { get; init; }
		public Placement Placement { get; set; }
	}

	/// <summary>
	/// Construction throws InvalidOperationException for a malformed type, so the error surfaces on
	/// the first For or ForObject call for that type.
	/// </summary>
	internal sealed class Schema
	{
		public Schema(Type type, string head, List<Slot> slots)
		{
			Type = type;
			Head = head;
			Keywords = new List<Slot>();
			Positionals = new List<Slot>();
			ByName = new Dictionary<string, Slot>(StringComparer.OrdinalIgnoreCase);

			var positional = new List<Slot>();

			foreach (var slot in slots)
			{
				// Names must be unique across keywords and bare arguments alike, ignoring case:
				// Label and LABEL on one type throw.
				if (!ByName.TryAdd(slot.Name, slot))
				{
					throw new InvalidOperationException($"Duplicate S-expression name '{slot.Name}' on {type.Name}.");
				}

				if (slot.Placement == Placement.Keyword)
				{
					Keywords.Add(slot);
				}
				else
				{
					positional.Add(slot);
				}
			}

			// Sorting by Position gives the bare-argument order regardless of declaration order;
			// equal neighbours are then rejected.
			positional.Sort((left, right) => left.Position!.Value.CompareTo(right.Position!.Value));

			for (var index = 1; index < positional.Count; index++)
			{
				if (positional[index].Position == positional[index - 1].Position)
				{
					throw new InvalidOperationException(
						$"Duplicate S-expression position {positional[index].Position} on {type.Name}.");
				}
			}

			for (var index = 0; index < positional.Count; index++)
			{
				var slot = positional[index];
				var isLast = index == positional.Count - 1;

				// A list must be the last bare argument, which also allows at most one: with two
				// lists, the earlier one is not last and throws.
				if (slot.Shape == Shape.List && !isLast)
				{
					throw new InvalidOperationException(
						$"Positional list '{slot.Name}' on {type.Name} must be the last bare argument.");
				}

				// Strings must precede every other bare argument: positions 1 string, 2
				// instruction, 3 string throw at the third slot.
				if (slot.Shape == Shape.String && positional.Take(index).Any(earlier => earlier.Shape != Shape.String))
				{
					throw new InvalidOperationException(
						$"Positional string '{slot.Name}' on {type.Name} must come before instruction arguments.");
				}

				if (slot.Placement == Placement.InstructionList)
				{
					InstructionList = slot;
				}
				else
				{
					Positionals.Add(slot);
				}
			}
		}

		public string Head { get; }
		public Type Type { get; }
		public List<Slot> Positionals { get; }
		public Slot? InstructionList { get; }
		public List<Slot> Keywords { get; }
		public Dictionary<string, Slot> ByName { get; }
	}

	/// <summary>
	/// Kept apart because one type gets a different head as an instruction (from its Type value)
	/// than as an embedded object (its upper-cased type name).
	/// </summary>
	private static readonly Dictionary<Type, Schema> InstructionSchemas = new();
	private static readonly Dictionary<Type, Schema> ObjectSchemas = new();
	/// <summary>
	/// Lookup, build and store all happen inside this lock, so concurrent callers never build or
	/// store a schema for the same type twice.
	/// </summary>
	private static readonly Lock SchemaGate = new();

	/// <summary>
	/// Read-side lookup only. Several heads map to one type (SERIAL and SERIALPRINT,
	/// CALCULATIONDATA and VK), while writing uses HeadFor, so an alias is written back under the
	/// derived head.
	/// </summary>
	private static readonly Dictionary<string, Type> HeadTypes = new(StringComparer.OrdinalIgnoreCase)
	{
		["SERIAL"] = typeof(SerialPrintInstruction),
		["PROPERTY"] = typeof(PropertyInstruction),
		["SERIALPRINT"] = typeof(SerialPrintInstruction),
		["LONGTEXT"] = typeof(LongtextInstruction),
		["STATIC"] = typeof(StaticInstruction),
		["QUERY"] = typeof(QueryInstruction),
		["COMPOUND"] = typeof(CompoundInstruction),
		["DELETE"] = typeof(DeleteInstruction),
		["SPECIAL"] = typeof(SpecialInstruction),
		["ATTRIBUTE"] = typeof(AttributeInstruction),
		["DEFINITION"] = typeof(DefineInstruction),
		["CONDITION"] = typeof(ConditionInstruction),
		["FORMAT"] = typeof(FormatInstruction),
		["MULTICONDITION"] = typeof(MultiConditionInstruction),
		["CALCULATIONDATA"] = typeof(CalculationDataInstruction),
		["VK"] = typeof(CalculationDataInstruction),
		["TEXTCHECK"] = typeof(TextCheckInstruction),
		["AOCHECK"] = typeof(AOCheckInstruction),
		["HASPARENT"] = typeof(HasParentInstruction),
		["HASCHILD"] = typeof(HasChildInstruction),
		["SCRIPT"] = typeof(ScriptInstruction),
		["BOOKMARK"] = typeof(BookmarkInstruction),
		["CROSSREFERENCE"] = typeof(CrossReferenceInstruction),
		["SELECTCOMPONENT"] = typeof(SelectComponentInstruction),
		["SELECTLANGUAGE"] = typeof(SelectLanguageInstruction),
		["TEMPLATE"] = typeof(TemplateInstruction),
		["FOREACH"] = typeof(ForEachInstruction),
		["UNKNOWN"] = typeof(UnknownInstruction),
	};

	public static Schema For(Type type)
	{
		using var _ = SchemaGate.EnterScope();

		if (InstructionSchemas.TryGetValue(type, out var existing))
		{
			return existing;
		}

		var schema = new Schema(type, HeadFor(type), Describe(type));
		InstructionSchemas[type] = schema;
		return schema;
	}

	/// <summary>An object whose properties are all keyword arguments, such as <c>Subfield</c>.</summary>
	public static Schema ForObject(Type type)
	{
		using var _ = SchemaGate.EnterScope();

		if (ObjectSchemas.TryGetValue(type, out var existing))
		{
			return existing;
		}

		var schema = new Schema(type, type.Name.ToUpperInvariant(), Describe(type));
		ObjectSchemas[type] = schema;
		return schema;
	}

	public static bool TryGetType(string head, out Type type)
	{
		return HeadTypes.TryGetValue(head, out type!);
	}

	/// <summary>
	/// A null value is always empty. A non-null string never is, even an empty one. A list is empty
	/// with no items, and an object is empty when all of its nested slots are, checked recursively
	/// through ForObject.
	/// </summary>
	public static bool Omit(object owner, Slot slot)
	{
		var value = slot.Property.GetValue(owner);

		if (value == null)
		{
			return true;
		}

		if (slot.Shape == Shape.String)
		{
			return false;
		}

		if (slot.Shape == Shape.List)
		{
			return !((IEnumerable)value).Cast<object>().Any();
		}

		if (slot.Shape == Shape.Object)
		{
			var child = ForObject(slot.Property.PropertyType);

			return child.Keywords.All(nested => Omit(value, nested))
				&& child.Positionals.All(nested => Omit(value, nested))
				&& (child.InstructionList == null || Omit(value, child.InstructionList));
		}

		var propertyType = slot.Property.PropertyType;

		// A nullable with a value is always kept, so an int? holding 0 is written while a plain
		// int 0 is omitted.
		if (Nullable.GetUnderlyingType(propertyType) != null)
		{
			return false;
		}

		if (!propertyType.IsValueType)
		{
			return false;
		}

		// Plain value types are omitted at their default: false, 0, or the enum's zero value.
		return value.Equals(Activator.CreateInstance(propertyType));
	}

	private static List<Slot> Describe(Type type)
	{
		// Only properties carrying one of the two attributes, inherited attributes included,
		// become slots, ordered by metadata token.
		return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
			.OrderBy(property => property.MetadataToken)
			.Select(property => (property, keyword: property.GetCustomAttribute<SExpressionKeywordAttribute>(true),
				argument: property.GetCustomAttribute<SExpressionArgumentAttribute>(true)))
			.Where(pair => pair.keyword != null || pair.argument != null)
			.Select(pair => CreateSlot(type, pair.property, pair.keyword, pair.argument))
			.ToList();
	}

	private static Slot CreateSlot(Type type, PropertyInfo property, SExpressionKeywordAttribute? keyword,
		SExpressionArgumentAttribute? argument)
	{
		// A property may carry only one of the two attributes; its name comes from whichever one
		// is present.
		if (keyword != null && argument != null)
		{
			throw new InvalidOperationException(
				$"Property '{property.Name}' on {type.Name} has both a keyword and a bare-argument attribute.");
		}

		var name = argument?.Name ?? keyword!.Name;
		var shape = ShapeOf(property.PropertyType);

		// Bare arguments are limited to strings, child instructions and instruction lists; a bare
		// bool, number, enum or object throws.
		if (argument != null && shape is not (Shape.String or Shape.List or Shape.Instruction))
		{
			throw new InvalidOperationException(
				$"Positional slot '{name}' on {type.Name} must be a string, an instruction, or a list of instructions.");
		}

		return new Slot(property, name, shape)
		{
			Position = argument?.Position,
			Placement = argument == null
				? Placement.Keyword
				: shape == Shape.List ? Placement.InstructionList : Placement.Positional,
		};
	}

	/// <summary>
	/// Order matters here: Instruction is tested before list, nullable is unwrapped before the
	/// scalar tests, and decimal is rejected before the Object rule, which it would otherwise match
	/// as a non-primitive struct.
	/// </summary>
	private static Shape ShapeOf(Type type)
	{
		if (typeof(Instruction).IsAssignableFrom(type))
		{
			return Shape.Instruction;
		}

		if (IsInstructionList(type))
		{
			return Shape.List;
		}

		var underlying = Nullable.GetUnderlyingType(type) ?? type;

		if (underlying == typeof(string))
		{
			return Shape.String;
		}

		if (underlying == typeof(bool)) return Shape.Bool;
		if (underlying.IsEnum) return Shape.Enum;

		// Only int, long and short count as integers; byte and char are primitive, so they miss
		// the Object rule and reach the final throw.
		if (underlying == typeof(int) || underlying == typeof(long) || underlying == typeof(short))
		{
			return Shape.Integer;
		}

		if (underlying == typeof(double) || underlying == typeof(float) || underlying == typeof(decimal))
		{
			throw new NotSupportedException($"{underlying.Name} is not an S-expression number. S-expression numbers are integers.");
		}

		// Any class or non-primitive struct, such as Guid or TimeSpan, becomes an embedded keyword
		// object.
		if (underlying.IsClass || (underlying.IsValueType && !underlying.IsPrimitive))
		{
			return Shape.Object;
		}

		throw new NotSupportedException($"Cannot encode {type.Name} in an instruction S-expression.");
	}

	private static bool IsInstructionList(Type type)
	{
		if (type == typeof(string) || typeof(Instruction).IsAssignableFrom(type))
		{
			return false;
		}

		// The type itself is included because GetInterfaces on an interface such as
		// IEnumerable<Instruction> does not list that interface; element types derived from
		// Instruction also match.
		foreach (var candidate in type.GetInterfaces().Prepend(type))
		{
			if (candidate.IsGenericType
				&& candidate.GetGenericTypeDefinition() == typeof(IEnumerable<>)
				&& typeof(Instruction).IsAssignableFrom(candidate.GetGenericArguments()[0]))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Needs a public parameterless constructor; the head is the upper-cased text of the new
	/// instance's Type value.
	/// </summary>
	private static string HeadFor(Type type)
	{
		if (Activator.CreateInstance(type) is not Instruction instance)
		{
			throw new InvalidOperationException($"Cannot create {type.Name} to resolve its instruction head.");
		}

		return instance.Type.ToString().ToUpperInvariant();
	}
}
