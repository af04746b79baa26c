/*
 * Fixed pool of background threads that take tasks from one lock-guarded queue and run the given
 * action on each. A null task makes one worker exit, so Dispose enqueues one null per worker and
 * then joins them all.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnifyTool.Module.BasicSetting.ViewModels
{
	/// <summary>
	/// T must be a reference type, because null is the stop signal.
	/// </summary>
	public class SuperQueue<T>: IDisposable where T : class
	{
		private readonly object _locker = new object();
		private readonly List<Thread> _workers;
		private readonly Action<T> _dequeueAction;
		private readonly Queue<T> _taskQueue = new Queue<T>();
	   
		public SuperQueue(int workerCount, Action<T> dequeueAction)
		{
			_dequeueAction = dequeueAction;
			_workers = new List<Thread>(workerCount);
			
			for (int i = 0; i < workerCount; i++)
			{
				var worker = new Thread(Consume) { IsBackground = true, Name = string.Format("SuperQueue worker {0}", i) };
				_workers.Add(worker);
				worker.Start();
			}
		}

		public void EnqueueTask(T task)
		{
			lock (_locker)
			{
				_taskQueue.Enqueue(task);
				Monitor.PulseAll(_locker); // 加入队列，抢夺锁，不该阻塞的都得去工作
			}
		}

		private void Consume()
		{
			while (true)
			{
				T task;

				lock (_locker)
				{
					while (_taskQueue.Count == 0)
					{
						Monitor.Wait(_locker); // 无任务，该线程阻塞
					}

					task = _taskQueue.Dequeue();
				}

				if (task == null)
					return;

				_dequeueAction(task);
			}
		}

		public void Dispose()
		{
			_workers.ForEach(thread => EnqueueTask(null));
			_workers.ForEach(thread => thread.Join());
		}

	}
}
