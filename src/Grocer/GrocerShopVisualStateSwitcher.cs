/*
 * Shows one child object per grocer shop state. After GrocerShopBehaviour broadcasts
 * GrocerShopInitialized, it applies the current state and then follows StateChanged. The
 * stateTypes and gameObjectsForState arrays are paired by index.
 */
using System;
using UnityEngine;
using Belsavel.Game;

namespace Belsavel.Grocer
{
	/// <summary>
	/// This class is obsolete.  Please use VisualStateSwitcher instead.
	/// </summary>
	[Obsolete("Please use VisualStateSwitcher instead of this.")]
    public class GrocerShopVisualStateSwitcher : MonoBehaviour
    {

		[HeaderAttribute("Obsolete class.  Please use VisualStateSwitcher instead")]
		[TypeReferences.ClassExtends(typeof(GrocerStateMachineBehaviour))]
		public TypeReferences.ClassTypeReference[] stateTypes;

        public GameObject[] gameObjectsForState = new GameObject[] { };

        private GrocerShopBehaviour _grocerShopBehaviour;

        public void GrocerShopInitialized(GrocerShopBehaviour grocerShop)
        {
            _grocerShopBehaviour = grocerShop;

            SetState(_grocerShopBehaviour.CurrentStateType);

            // Applying the current state first covers any state entered before this subscription.
            _grocerShopBehaviour.StateChanged += HandleStateChanged;
        }

        void OnDestroy()
        {
            if (_grocerShopBehaviour != null)
            {
                _grocerShopBehaviour.StateChanged -= HandleStateChanged;
            }
		}
        
        void HandleStateChanged(Type stateType)
        {
            SetState(stateType);
        }

        public void SetState(Type stateType)
        {
            // Example: stateTypes [A, B] with state B give index 1, so gameObjectsForState[1] is
            // activated and [0] is deactivated. With no match the index stays -1 and every object
            // is deactivated.
            int stateIndex = -1;
            for (int i = 0; i < stateTypes.Length; i++)
			{
                if (stateTypes[i].Type == stateType)
				{
                    stateIndex = i;
                    break;
                }
            }

            for (int i = 0; i < gameObjectsForState.Length; i++)
			{
                bool state = (i == stateIndex);
                gameObjectsForState[i].SetActive(state);
            }
        }
    }   
}
