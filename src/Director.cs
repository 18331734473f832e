using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs scripted steps one after another. The queue is static, so it survives scene loads; each
/// Update finishes at most one step, so a step queued after a scene change runs in the new scene.
/// </summary>
public static class Director
{
    static List<object> queue = new List<object>();
    static float waited;

    /// <summary>
    /// True while anything is queued, waits included.
    /// </summary>
    public static bool BlockControl { get { return queue.Count > 0; } }

    /// <summary>
    /// Appends steps: a ScriptEvent, or a number of seconds to wait; null entries are skipped.
    /// Nothing runs until the next Update.
    /// </summary>
    public static void Enqueue(params object[] items)
    {
        foreach (object item in items)
        {
            if (item == null) continue;
            queue.Add(item is ScriptEvent ? item : (object)Convert.ToSingle(item));
        }
    }

    /// <summary>
    /// Empties the queue without running anything.
    /// </summary>
    public static void Cancel()
    {
        queue.Clear();
        waited = 0;
    }

    /// <summary>
    /// Works on the first queued step; does nothing while a scene load is pending.
    /// </summary>
    public static void Update()
    {
        if (queue.Count == 0 || Application.isLoadingLevel) return;

        object head = queue[0];
        ScriptEvent e = head as ScriptEvent;
        if (e == null)
        {
            waited += Time.deltaTime;
            if (waited >= (float)head) Finish(head);
            return;
        }

        if (!e.started)
        {
            if (e.StartCondition != null && !e.StartCondition()) return;
            e.started = true;
            if (e.StartAction != null) e.StartAction();
            // A cancel from inside the event drops the rest of it.
            if (!IsHead(head)) return;
        }

        if (e.RunAction != null)
        {
            e.RunAction();
            if (!IsHead(head)) return;
        }

        if (e.EndCondition == null || e.EndCondition())
        {
            if (e.EndAction != null) e.EndAction();
            Finish(head);
        }
    }

    static bool IsHead(object item)
    {
        return queue.Count > 0 && queue[0] == item;
    }

    static void Finish(object item)
    {
        if (IsHead(item))
        {
            queue.RemoveAt(0);
            waited = 0;
        }
    }
}
