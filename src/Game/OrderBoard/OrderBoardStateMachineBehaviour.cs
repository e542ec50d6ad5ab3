/*
 * Ties an order board cell's tap handling, and an optional tappable call-to-action marker, to the
 * time one animator state is active. On entering the state it subscribes to the cell's tap event.
 * If a CTA state name is set, it also finds or creates a "CTA" child, attaches a tappable
 * component to it and positions it by the offset. On exit it unsubscribes and hides the CTA. A tap
 * on the cell and a tap on the CTA both end in HandleOrderBoardWasTapped, which lets the order
 * board tutorial take precedence and otherwise opens the order board view. OrderBoardCell must be
 * assigned before the state is entered, because every callback dereferences it.
 */
using UnityEngine;
using Belsavel.CellBoard;
using Belsavel.Core;
using Belsavel.Audio;
using Belsavel.InputHandling;
using Belsavel.Tutorials;
using Belsavel.UI;

namespace Belsavel.Game.OrderBoard
{
    public class OrderBoardStateMachineBehaviour : StateMachineBehaviour, ICTATap
    {
        public string AudioFilename;
        public Vector3 ctaOffset;
        public string ctaStateName = string.Empty;
        /// <summary>
        /// Set only when a CTA was shown on enter and cleared on exit, so exit hides only a marker
        /// this behaviour showed.
        /// </summary>
        CTATappableBehaviour _cta;

        public OrderBoardBehaviour OrderBoardCell { get; set; }

        public AppItemMessage ItemMessage { get { return OrderBoardCell.ItemMessage; } }

        /// <summary>
        /// Removing a handler that is not subscribed is a no-op in C#, so this is harmless after a
        /// normal exit, and it stops the cell's event from calling a destroyed behaviour if the
        /// state never exited.
        /// </summary>
        void OnDestroy()
        {
            OrderBoardCell.OrderBoardWasTapped -= HandleOrderBoardWasTapped;
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Paired with the unsubscribe in OnStateExit, so entering the state again after an
            // exit does not stack a second handler.
            OrderBoardCell.OrderBoardWasTapped += HandleOrderBoardWasTapped;

            if (!string.IsNullOrEmpty(ctaStateName))
            {
                // An existing "CTA" child is reused, so repeated entries do not add duplicate
                // children.
                var ctaTransform = OrderBoardCell.transform.FindChild("CTA");
                if (ctaTransform == null)
                {
                    ctaTransform = OrderBoardCell.transform.AddChild("CTA").transform;
                }
                _cta = ctaTransform.gameObject.GetOrAddComponent<CTATappableBehaviour>();
                _cta.ShowTappableCTAForState(ctaStateName, this);
                _cta.transform.localPosition = ctaOffset;
            }
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            OrderBoardCell.OrderBoardWasTapped -= HandleOrderBoardWasTapped;

            if (_cta != null)
            {
                _cta.HideCTA();
                _cta = null;
            }
        }

        /// <summary>
        /// Virtual so derived state behaviours can replace the tap response. When PlayTutorial
        /// returns true, the order board view is not presented on that tap.
        /// </summary>
        public virtual void HandleOrderBoardWasTapped()
        {
            if (TutorialManager.Instance.PlayTutorial(AppConstants.Instance.OrderboardTutorialId))
            {
                return;
            }

            var orderBoardViewController = new OrderBoardViewController();
            OrderBoardViewController.Present(orderBoardViewController, ViewPresentation.Immediate);
        }

        /// <summary>
        /// Called by the CTA component. It plays the configured sound, runs the same tap handling
        /// as a direct cell tap, and then selects the cell's GameObject.
        /// </summary>
        public void OnCTATap()
        {
            AudioController.Instance.PlaySFX(AudioFilename);
            HandleOrderBoardWasTapped();
            SelectionManager.Instance.SelectObject(OrderBoardCell.gameObject);
        }
    }
}
