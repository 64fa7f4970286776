using System;

namespace App
{
    /// <summary>
    /// Receives notifications about the course of a task.
    /// </summary>
    public interface ITaskObserver
    {
        /// <summary>
        /// Called when the task starts.
        /// </summary>
        void Begin();

        /// <summary>
        /// Called when the task fails.
        /// </summary>
        /// <param name="exception">The error that stopped the task.</param>
        void Fail(Exception exception);

        /// <summary>
        /// Called when the task has finished.
        /// </summary>
        void Finish();
    }
}
