/*
 * Builds a task that finishes when every given task has finished. The first fault or cancellation
 * settles it immediately, without waiting for the rest. An empty list throws, since nothing would
 * ever complete it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;




namespace App
{
    public static partial class CommonExtensions
    {
        public static Task WhenAllTasks(this IEnumerable<Task> source)
        {
            var tasks = source.ToList();

            if (tasks.Count == 0)
                throw new ArgumentException("The collection of tasks cannot be empty.");

            var completion = new TaskCompletionSource<object>();
            var remainingCount = 0;

            Action<Task> completionHandler = task =>
            {
                if (task.IsFaulted)
                    completion.TrySetException(task.Exception);
                else if (task.IsCanceled)
                    completion.TrySetCanceled();
                else if (Interlocked.Increment(ref remainingCount) == tasks.Count)
                    completion.TrySetResult(new object());
            };

            tasks.ForEach(task => task.ContinueWith(completionHandler));

            return completion.Task;
        }
    }
}
