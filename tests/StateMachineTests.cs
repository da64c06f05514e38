/*
 * Checks the order in which StateMachineManager calls the lifecycle methods of stacked states, by
 * having three probe states record each call in a shared log and comparing it with the expected
 * sequence. Each test gets its machine from Machine(), which resets the engine loop and clears the
 * log, so the log holds only the current test's calls. That shared log depends on the
 * assembly-wide setting that runs tests one at a time.
 */
using System.Collections.Generic;
using Common.Managers;
using Common.Managers.States;
using UnityEngine;
using Xunit;

public class StateMachineTests
{
    /// <summary>
    /// Static because the probe instances are created as engine components and cannot be handed a
    /// reference to the test.
    /// </summary>
    private static readonly List<string> log = new List<string>();

    public class Probe : State
    {
        /// <summary>
        /// GetType().Name gives the concrete subclass, so this one body writes, for example,
        /// "ProbeB start" for ProbeB.
        /// </summary>
        public override void StartState(StartParameter parameter) { log.Add(GetType().Name + " start"); }
        public override void FinishState() { log.Add(GetType().Name + " finish"); }
        public override void UpdateState() { log.Add(GetType().Name + " update"); }
        public override void FreezeState() { log.Add(GetType().Name + " freeze"); }
        public override void UnfreezeState() { log.Add(GetType().Name + " unfreeze"); }
    }

    /// <summary>
    /// Three separate types are needed because the tests address states only by type, through
    /// SetState&lt;T&gt;, PushState&lt;T&gt; and GetStateInstance&lt;T&gt;.
    /// </summary>
    public class ProbeA : Probe { }
    public class ProbeB : Probe { }
    public class ProbeC : Probe { }

    private static StateMachineManager Machine()
    {
        EngineLoop.Reset();
        log.Clear();
        StateMachineManager machine = new GameObject("Managers").AddComponent<StateMachineManager>();
        // One instance of each probe is created as a component of a second object; the tests then
        // reach them only through the machine.
        new GameObject("States", typeof(ProbeA), typeof(ProbeB), typeof(ProbeC));
        return machine;
    }

    [Fact]
    public void PushFreezesTheStateBelowAndPopUnfreezesIt()
    {
        StateMachineManager machine = Machine();
        machine.SetState<ProbeA>();
        machine.PushState<ProbeB>();
        // ProbeB, the top state, is the only one that logs an update, since ProbeA is frozen below
        // it.
        EngineLoop.Frame();
        machine.PopState();

        Assert.Equal(new[] { "ProbeA start", "ProbeA freeze", "ProbeB start", "ProbeB update", "ProbeB finish", "ProbeA unfreeze" }, log);
        Assert.IsType<ProbeA>(machine.currentState);
    }

    [Fact]
    public void SetStateReplacesOnlyTheTopState()
    {
        StateMachineManager machine = Machine();
        machine.SetState<ProbeA>();
        machine.PushState(typeof(ProbeB), null);
        machine.SetState<ProbeC>();
        // Clearing here leaves only the pop's calls, showing that ProbeC took ProbeB's place above
        // ProbeA.
        log.Clear();
        machine.PopState();

        Assert.Equal(new[] { "ProbeC finish", "ProbeA unfreeze" }, log);
    }

    [Fact]
    public void PopStatesUntilFinishesEveryStateAboveAndUnfreezesTheTarget()
    {
        StateMachineManager machine = Machine();
        machine.SetState<ProbeA>();
        machine.PushState<ProbeB>();
        machine.PushState<ProbeC>();
        log.Clear();
        machine.PopStatesUntil<ProbeA>();

        Assert.Equal(new[] { "ProbeC finish", "ProbeB finish", "ProbeA unfreeze" }, log);
        Assert.Same(machine.GetStateInstance<ProbeA>(), machine.currentState);
    }
}
