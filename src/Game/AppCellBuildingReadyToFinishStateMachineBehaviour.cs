/*
 * Animator state behaviour for a building that is ready to be finished. Entering the state listens
 * for selections, attaches tap audio to the building and places a tappable call-to-action under
 * the animator's object. Either tapping that call-to-action or selecting the building finishes the
 * building, after first deselecting, removing the call-to-action and spawning the completion
 * effect. Leaving the state removes the audio component and the selection subscription.
 */
using UnityEngine;

using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Audio;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
	public class AppCellBuildingReadyToFinishStateMachineBehaviour : AppCellBuildingStateMachineBehaviour, ICTATap, ISelectionSubscriber
	{
		public string AudioFilename;
		public GameObject buildingCompleteEffect;

		GameObject _ctaContainer;
		CTATappableBehaviour _cta;

		[SerializeField]
		Vector3 ctaOffset;

		[SerializeField]
		string ctaStateName = string.Empty;
		
		public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
		{
			SelectionManager.Instance.AddSubscriber(this);

			AudioOnObjectTapEnded audioOnTap = BuildingBehaviour.gameObject.GetOrAddComponent<AudioOnObjectTapEnded>();
			audioOnTap.AudioFilename = AudioFilename;

			// With no name set in the inspector, the class name is used as the call-to-action
			// state key, e.g. AppCellBuildingReadyToFinishStateMachineBehaviour.
			if(string.IsNullOrEmpty(ctaStateName))
			{
				ctaStateName = GetType().Name;
			}

			_ctaContainer = animator.transform.AddChild("CTA");
			_cta = _ctaContainer.gameObject.GetOrAddComponent<CTATappableBehaviour>();
			_cta.ShowTappableCTAForState(ctaStateName, this);
			_cta.transform.localPosition = ctaOffset;
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
		{
			BuildingBehaviour.gameObject.RemoveComponent<AudioOnObjectTapEnded>();
			SelectionManager.Instance.RemoveSubscriber(this);
		}

		void OnDestroy()
		{
			// Also unsubscribes here, which covers destruction without a state exit.
			SelectionManager.Instance.RemoveSubscriber(this);
		}

		void OnBuildingCellSelected()
		{
			SelectionManager.Instance.Deselect();

			if(_cta != null)
			{
				_cta.HideCTA();
				Destroy(_ctaContainer);
			}

			if(buildingCompleteEffect != null)
			{
				GameObject effect = Instantiate<GameObject>(buildingCompleteEffect);
				effect.transform.position = BuildingBehaviour.transform.position;
			}

			AppBuildingBehaviour.TapToFinishBuilding();
		}

		public void OnCTATap()
		{
			AudioController.Instance.PlaySFX(AudioFilename, 1f, 0f);
			OnBuildingCellSelected();
		}

		public void OnManagedSelection()
		{
			// Selection events are shared, so this reacts only when the selected object is this
			// building.
			if(SelectionManager.Instance.IsSelected(BuildingBehaviour.gameObject))
			{
				OnBuildingCellSelected();
			}
		}

		public void OnManagedDeselection()
		{
		}

		public bool IsActive()
		{
			return true;
		}
	}
}
