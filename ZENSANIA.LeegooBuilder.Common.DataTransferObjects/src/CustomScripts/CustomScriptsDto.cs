/*
 * Wraps a private list of CustomScriptDto behind one lock object, so each operation runs under the
 * same Monitor lock across threads. Queries that return many items copy them into a new list while
 * locked, so callers can enumerate the result while other threads change the collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts
{
	public class CustomScriptsDto
	{
		private readonly object _lock = new object();

		public CustomScriptsDto()
		{
			Items = new List<CustomScriptDto>();
		}

		private List<CustomScriptDto> Items { get; }

		public void Add(CustomScriptDto script)
		{
			lock (_lock)
			{
				Items.Add(script);
			}
		}

		/// <summary>
		/// The predicate runs while the lock is held, so other threads wait until it returns.
		/// </summary>
		public bool Any(Func<CustomScriptDto, bool> predicate)
		{
			lock (_lock)
			{
				return Items.Any(predicate);
			}
		}

		public void Clear()
		{
			lock (_lock)
			{
				Items.Clear();
			}
		}

		public int Count()
		{
			lock (_lock)
			{
				return Items.Count();
			}
		}

		public CustomScriptDto FirstOrDefault(Func<CustomScriptDto, bool> predicate)
		{
			lock (_lock)
			{
				return Items.FirstOrDefault(predicate);
			}
		}

		public bool Remove(CustomScriptDto script)
		{
			lock (_lock)
			{
				return Items.Remove(script);
			}
		}

		/// <summary>
		/// Both Contains and Remove use the list's equality for CustomScriptDto, and when
		/// duplicates exist only the first occurrence is removed.
		/// </summary>
		public bool RemoveIfContains(CustomScriptDto script)
		{
			lock (_lock)
			{
				return Items.Contains(script) && Items.Remove(script);
			}
		}

		public void RemoveRange(List<CustomScriptDto> scripts)
		{
			lock (_lock)
			{
				scripts.ForEach(item =>
				{
					if (Items.Contains(item))
					{
						Items.Remove(item);
					}
				});
			}
		}

		public bool ScriptExists(string scriptName, out CustomScriptDto script)
		{
			lock (_lock)
			{
				// Matches names ignoring case under the invariant culture; an item with a null
				// Name throws NullReferenceException during the search.
				script = Items.FirstOrDefault(item => item.Name.Equals(scriptName, StringComparison.InvariantCultureIgnoreCase));

				return script != null;
			}
		}

		public CustomScriptDto SingleOrDefault(Func<CustomScriptDto, bool> predicate)
		{
			lock (_lock)
			{
				// Throws InvalidOperationException when more than one item matches.
				return Items.SingleOrDefault(predicate);
			}
		}

		public List<CustomScriptDto> ToList()
		{
			lock (_lock)
			{
				return Items.ToList();
			}
		}

		public IEnumerable<CustomScriptDto> Where(Func<CustomScriptDto, bool> predicate)
		{
			lock (_lock)
			{
				return Items.Where(predicate).ToList();
			}
		}

		public CustomScriptDto this[int i]
		{
			get
			{
				lock (_lock)
				{
					return Items[i];
				}
			}
		}
	}
}
