/*
 * Describes one scripted step as up to five optional delegates: a start condition, a start action,
 * a repeating run action, an end condition and an end action, plus a started flag. The static
 * WaitFor, Do and Repeat create an event, and the instance methods fill in more delegates and
 * return the same object so calls chain, as in WaitFor(cond).ThenDo(act).Until(done).Finally(end).
 * Nothing here invokes the delegates; the code that consumes the events decides when each one
 * runs.
 */
using System;
using UnityEngine;

public class ScriptEvent
{
    public Func<bool> StartCondition;
    public Action StartAction;
    public Func<bool> EndCondition;
    public Action RunAction;
    public Action EndAction;

    public bool started;

    public static ScriptEvent WaitFor(Func<bool> startCondition)
    {
        ScriptEvent ret = new ScriptEvent();
        ret.StartCondition = startCondition;
        return ret;
    }

    public ScriptEvent ThenDo(Action startAction)
    {
        // Each setter replaces any earlier delegate of the same kind rather than adding to it.
        StartAction = startAction;
        return this;
    }

    public ScriptEvent ThenDo(Action<string> startAction, string value)
    {
        // The argument is bound into a parameterless closure, so the stored action has the same
        // shape as the plain overload and needs nothing at call time.
        StartAction = () => startAction(value);
        return this;
    }

    public ScriptEvent ThenDo<T>(Action<T> startAction, T value)
    {
        StartAction = () => startAction(value);
        return this;
    }

    public static ScriptEvent Do(Action startAction)
    {
        ScriptEvent ret = new ScriptEvent();
        ret.StartAction = startAction;
        return ret;
    }

    public static ScriptEvent Do(Action<string> startAction, string value)
    {
        ScriptEvent ret = new ScriptEvent();
        ret.StartAction = () => startAction(value);
        return ret;
    }

    public static ScriptEvent Do<T>(Action<T> startAction, T value)
    {
        ScriptEvent ret = new ScriptEvent();
        ret.StartAction = () => startAction(value);
        return ret;
    }

    public ScriptEvent ThenRepeat(Action runAction)
    {
        RunAction = runAction;
        return this;
    }

    public static ScriptEvent Repeat(Action runAction)
    {
        ScriptEvent ret = new ScriptEvent();
        ret.RunAction = runAction;
        return ret;
    }

    public ScriptEvent Until(Func<bool> endCondition)
    {
        EndCondition = endCondition;
        return this;
    }

    public ScriptEvent Finally(Action endAction)
    {        
        EndAction = endAction;
        return this;
    }

    public ScriptEvent Finally(Action<string> endAction, string value)
    {
        EndAction = () => endAction(value);
        return this;
    }

    public ScriptEvent Finally<T>(Action<T> endAction, T value)
    {
        EndAction = () => endAction(value);
        return this;
    }
}
