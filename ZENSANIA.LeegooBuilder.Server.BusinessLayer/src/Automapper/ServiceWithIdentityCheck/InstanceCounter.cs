/*
 * Keeps one process-wide registry of weak references keyed by Guid, with every read guarded by one
 * lock. It reports on the live objects in that registry. Reports group non-null targets by full
 * type name, largest group first. AddObject and RemoveObject return 0 and do not touch the
 * registry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck
{
	public class InstanceCounter
	{
		public static InstanceCounter Instance { get; set; }

		static InstanceCounter()
		{
			Instance = new InstanceCounter();
		}

		private InstanceCounter()
		{
		}

		private readonly Dictionary<Guid, WeakReference> _list = new Dictionary<Guid, WeakReference>();

		private readonly object _mutex = new object();

		public override string ToString()
		{
			return base.ToString();
		}

		public int AddObject(IServiceBase o)
		{
			return 0;
		}

		public int GetCount(IServiceBase o)
		{
			// Matches on the short type Name, so classes with the same name in different
			// namespaces are counted together.
			lock (_mutex)
			{
				return _list.Values.Count((WeakReference item) => item.IsAlive && item.Target?.GetType().Name == o.GetType().Name);
			}
		}

		public string GetMatchingObjects(Func<IEnumerable<object>, IEnumerable<object>> filter)
		{
			StringBuilder sb = new StringBuilder();
			lock (_mutex)
			{
				// The filter runs on the raw objects before grouping. Each group's line has its
				// rank (i + 1), its size, its type name and the live count that GetCount gives for
				// its first object.
				filter(_list.Values.Select((WeakReference s) => s.Target).Where((object o) => o != null)).GroupBy((object o) => o.GetType().FullName)
					.OrderByDescending((IGrouping<string, object> objects) => objects.Count())
					.ForEach(delegate(IGrouping<string, object> objects, int i)
					{
						sb.AppendLine($"TopObj {i + 1}) {objects.Count()}:{objects.Key}, Current Incidents: {GetCount(objects.First() as IServiceBase)}");
					});
			}
			return sb.ToString();
		}

		public string GetTopLiveObjects(int max = 10)
		{
			string result = string.Empty;
			lock (_mutex)
			{
				// This takes the first max objects and not the first max groups. Re-entering
				// _mutex inside GetMatchingObjects works because Monitor locks are reentrant on
				// the same thread.
				result = GetMatchingObjects((IEnumerable<object> objects) => objects.Take(max));
			}
			return result;
		}

		/// <summary>
		/// Calls are left out entirely when the calling code is compiled without DEBUG.
		/// </summary>
		[Conditional("DEBUG")]
		public void Iterate(Action<IEnumerable<IGrouping<string, object>>> action)
		{
			lock (_mutex)
			{
				action(_list.Values.Select((WeakReference s) => s.Target).Where((object o) => o != null).GroupBy((object o) => o.GetType().FullName)
					.OrderByDescending((IGrouping<string, object> objects) => objects.Count()));
			}
		}

		[Conditional("DEBUG")]
		public void PrintMatchingObjects(Func<IEnumerable<object>, IEnumerable<object>> filter)
		{
		}

		[Conditional("DEBUG")]
		public void PrintTopLiveObjects(int max = 10)
		{
		}

		public int RemoveObject(IServiceBase o)
		{
			return 0;
		}

		[Conditional("DEBUG")]
		private void ClearDeadStuff()
		{
			lock (_mutex)
			{
			}
		}

		/// <summary>
		/// Forces a full collection and waits for finalizers, so weak references to unreachable
		/// objects then report IsAlive as false.
		/// </summary>
		public void CollectAndWait()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
		}
	}
}
