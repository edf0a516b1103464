/*
 * Runs queued actions on Unity's main thread. AddJob can be called from any thread, and Update
 * drains the concurrent queue each frame, skipping null jobs.
 */
using System;
using System.Collections.Concurrent;
using BaseComponents.Singleton;

namespace BaseComponents
{
    public class UnityMainThread : MonoSingleton<UnityMainThread>
    {
        ConcurrentQueue<Action> jobs = new ConcurrentQueue<Action>();

        private void Update()
        {
            while (jobs.TryDequeue(out Action job))
            {
                job?.Invoke();
            }
        }
        internal void AddJob(Action newJob)
        {
            jobs.Enqueue(newJob);
        }
    }
}
