/*
 * Runs queued actions as long-running tasks and caps how many run at once, deriving the cap from
 * the processor count and a load percentage. AddToQueue returns unstarted tasks, and
 * StartProcessing then blocks until the queued and running lists are both empty. Its polling loop
 * moves completed tasks to the finished list and starts queued tasks in insertion order while
 * fewer than MaxRunningThreads are running.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
	public class TravelModeThreadManager
	{
		#region Eigenschaften

		private int ProcessorCount { get; set; }

		public int MaxRunningThreads { get; set; }

		private List<Task> QueueTasks { get; set; }

		private List<Task> RunningTasks { get; set; }

		private List<Task> FinishedTasks { get; set; }

		#endregion

		#region Locking

		/// <summary>
		/// The locks are static, so all instances share them even though each instance has its own
		/// lists.
		/// </summary>
		private static object _lockQueueTasks = new object();
		private static object _lockRunningTasks = new object();
		private static object _lockFinishedTasks = new object();

		#endregion

		#region Konstruktor

		public TravelModeThreadManager(int maxLoadInPercent)
		{
			ProcessorCount = Environment.ProcessorCount;
			// Two processors are held back and the rest are scaled by maxLoadInPercent with
			// integer division, never below one. For example, 8 processors at 50 percent give
			// (8-2)*50/100 = 3, while 3 processors at 30 percent give 0, which is raised to 1.
			MaxRunningThreads = ProcessorCount > 2 ? Math.Max(1, ((ProcessorCount - 2) * maxLoadInPercent) / 100) : 1;

			if (StaticData.AppSettings.DebugSettings.TravelModeMaxThreadCount.HasValue)
				MaxRunningThreads = StaticData.AppSettings.DebugSettings.TravelModeMaxThreadCount.Value;

			QueueTasks = new List<Task>();
			RunningTasks = new List<Task>();
			FinishedTasks = new List<Task>();
		}

		#endregion

		#region öffentliche Methoden

		public Task AddToQueue(Action action)
		{
			lock (_lockQueueTasks)
			{
				// The task is not started here; it runs only when StartProcessing picks it up, and
				// the caller can watch the returned handle for completion or a fault.
				var task = new Task(action, TaskCreationOptions.LongRunning);

				QueueTasks.Add(task);
				return task;
			}
		}

		private void RemoveFromQueue(Task task)
		{
			lock (_lockQueueTasks)
				QueueTasks.Remove(task);
		}

		private int QueueTasksCount
		{
			get
			{
				lock (_lockQueueTasks)
					return QueueTasks.Count;
			}
		}

		private int RunningTasksCount
		{
			get
			{
				lock (_lockRunningTasks)
					return RunningTasks.Count;
			}
		}

		private void MoveRunningTaskToCompletedTasksList(Task task)
		{
			lock (_lockRunningTasks)
				RunningTasks.Remove(task);

			lock (_lockFinishedTasks)
				FinishedTasks.Add(task);
		}

		private void MoveRunningTaskToRunninTasksList(Task task)
		{
			lock (_lockQueueTasks)
				QueueTasks.Remove(task);

			lock (_lockRunningTasks)
				RunningTasks.Add(task);
		}

		private void StartNextTask()
		{
			Task task = null;

			lock (_lockQueueTasks)
				task = QueueTasks.FirstOrDefault();

			if (task != null)
			{
				MoveRunningTaskToRunninTasksList(task);
				task.Start();
			}
		}

		public void StartProcessing()
		{
			Task.Factory.StartNew(() =>
			{
				while (QueueTasksCount + RunningTasksCount > 0)
				{
					//Fertige Tasks sammeln
					RunningTasks.Where(item => item.IsCompleted).ForEach(item => MoveRunningTaskToCompletedTasksList(item));

					//neue Tasks starten wenn Platz ist
					while (QueueTasksCount > 0 && RunningTasksCount < MaxRunningThreads)
						StartNextTask();

					//Kurz warten
					Thread.Sleep(15);
				}
			}).Wait();
		}
		#endregion
	}
}
