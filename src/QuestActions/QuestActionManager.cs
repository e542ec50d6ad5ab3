using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Belsavel.QuestActions
{
    /// <summary>
    /// Performs quest commands ("highLightItem 6100001"): the actions are the program's classes
    /// that implement IQuestAction.
    /// </summary>
    public class QuestActionManager : Singleton<QuestActionManager>
    {
        private List<IQuestAction> _actions;

        /// <summary>
        /// The actions named by the command's first word, game-specific ones first, are tried until
        /// one performs it.
        /// </summary>
        public void PerformAction(string command)
        {
            if (_actions == null)
            {
                _actions = typeof(IQuestAction).Assembly.GetTypes()
                    .Where(type => typeof(IQuestAction).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                    .Select(type => (IQuestAction)Activator.CreateInstance(type))
                    .ToList();
            }
            string[] components = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (components.Length == 0)
            {
                return;
            }
            foreach (IQuestAction action in _actions.Where(candidate => candidate.GetCommand() == components[0]).OrderBy(candidate => candidate.GetPriority()))
            {
                if (action.Perform(components))
                {
                    return;
                }
            }
            Debug.LogWarning("QuestActionManager: nothing performed " + command);
        }
    }
}
