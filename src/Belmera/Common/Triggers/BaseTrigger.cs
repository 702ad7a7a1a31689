using UnityEngine;

namespace Belmera.Common.Triggers
{
    /// <summary>
    /// A trigger asset; its handler raises TriggerHandlerEvent Activated once its moment comes.
    /// </summary>
    public abstract class BaseTrigger : ScriptableObject
    {
        public abstract ITriggerHandler GetHandler();
    }
}
