/*
 * Abstract base for condition nodes; JSON for this declared type goes through PredicateConverter.
 */
using System.Text.Json.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

[JsonConverter(typeof(PredicateConverter))]
public abstract class PredicateInstruction : NodeInstruction;
