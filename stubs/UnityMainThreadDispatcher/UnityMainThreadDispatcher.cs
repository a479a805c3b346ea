// Replaces the UnityMainThreadDispatcher script, which no registry serves: actions handed in
// from any thread run on the main thread, in order, in the dispatcher's Update.
using System;
using System.Collections.Concurrent;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
    private static UnityMainThreadDispatcher instance;

    private readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

    /// <summary>
    /// The dispatcher of the scene; throws when the scene holds none.
    /// </summary>
    public static UnityMainThreadDispatcher Instance()
    {
        if (instance == null)
        {
            throw new InvalidOperationException("The scene holds no UnityMainThreadDispatcher.");
        }
        return instance;
    }

    public void Enqueue(Action action)
    {
        actions.Enqueue(action);
    }

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        while (actions.TryDequeue(out Action action))
        {
            action();
        }
    }
}
