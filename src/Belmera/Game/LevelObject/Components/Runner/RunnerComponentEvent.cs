/*
 * The event RunnerComponent dispatches with itself as target; StateFinished means the run it was
 * given has ended.
 */
using Belmera.Common.Events;

namespace Belmera.Game.LevelObject.Components.Runner
{
    public enum RunnerComponentEventType
    {
        StateFinished
    }

    public class RunnerComponentEvent : BaseEvent<RunnerComponentEventType, RunnerComponent>
    {
        public RunnerComponentEvent(RunnerComponentEventType subtype, RunnerComponent runner)
        {
            EventSubtype = subtype;
            Target = runner;
        }
    }
}
