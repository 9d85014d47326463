using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities {
	/// <summary>Prefix constants for the encrypted start-parameter command-line arguments.</summary>
	public static class CryptedStartParameterArguments {
		/// <summary>Legacy format: <c>/CryptedStartParameters:&lt;payload&gt;</c>.</summary>
		public const string LegacyDictionaryPrefix = "/CryptedStartParameters:";

		/// <summary>JSON format: <c>/CryptedJsonStartParameters:&lt;payload&gt;</c>.</summary>
		public const string JsonPrefix = "/CryptedJsonStartParameters:";

		/// <summary>True when the argument starts with either known prefix (case-insensitive).</summary>
		public static bool IsKnownPrefix(string argument) {
			// Null or empty is reported as not prefixed rather than throwing, so callers can pass
			// raw arguments straight in.
			if(String.IsNullOrEmpty(argument)) {
				return false;
			}
			return argument.StartsWith(LegacyDictionaryPrefix, StringComparison.OrdinalIgnoreCase) || argument.StartsWith(JsonPrefix, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>True when the argument carries the JSON format prefix (case-insensitive).</summary>
		public static bool IsJsonFormat(string argument) {
			return !String.IsNullOrEmpty(argument) && argument.StartsWith(JsonPrefix, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>Returns the encrypted payload of a known-prefixed argument, stripped of the prefix. Throws <see cref="ArgumentException"/> if the prefix is unknown — callers should always check <see cref="IsKnownPrefix"/> first.</summary>
		public static string ExtractEncryptedPayload(string argument) {
			// No null check here, unlike the two predicates, so a null argument fails before any
			// prefix is tested. The order of the two checks does not matter, because neither
			// prefix is a prefix of the other.
			if(argument.StartsWith(JsonPrefix, StringComparison.OrdinalIgnoreCase)) {
				// Matching ignores case, but the cut uses the constant's length, so
				// "/cryptedjsonstartparameters:abc" still yields "abc". An argument that is just
				// the prefix yields an empty payload.
				return argument.Substring(JsonPrefix.Length);
			}
			if(argument.StartsWith(LegacyDictionaryPrefix, StringComparison.OrdinalIgnoreCase)) {
				return argument.Substring(LegacyDictionaryPrefix.Length);
			}
			throw new ArgumentException("Unknown crypted start parameter prefix.", nameof(argument));
		}

		/// <summary>16-byte key used for the encrypted start parameters.</summary>
		public static readonly byte[] ParameterEncryptionKeyBytes = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
	}
}
