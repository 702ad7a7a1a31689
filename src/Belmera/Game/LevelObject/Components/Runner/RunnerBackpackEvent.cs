/*
 * The event RunnerComponent.AttachBackpack dispatches, with the runner as target and the resources
 * it picked up. The sequence is stored as passed, so listeners see whatever it yields when they
 * enumerate it.
 */
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Resources;

namespace Belmera.Game.LevelObject.Components.Runner
{
    public enum RunnerBackpackEventType
    {
        BackpackAttach
    }

    /// <summary>
    /// A runner picked up a backpack of resources.
    /// </summary>
    public class RunnerBackpackEvent : BaseEvent<RunnerBackpackEventType, RunnerComponent>
    {
        public RunnerBackpackEvent(RunnerBackpackEventType subtype, RunnerComponent runner,
            IEnumerable<ResourceValue> resources)
        {
            EventSubtype = subtype;
            Target = runner;
            Resources = resources;
        }

        public IEnumerable<ResourceValue> Resources { get; }
    }
}
