/*
 * Base class for grocer animator states; holds the owning shop behaviour and raises StateEntered
 * with the concrete subclass type on entry.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.Game;

namespace Belsavel.Grocer
{
    public class GrocerStateMachineBehaviour : StateMachineBehaviour
    {
        public event Action<Type> StateEntered = delegate { };

        public GrocerShopBehaviour Grocer { get; set;}

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            StateEntered(GetType());
        }
    }
}
