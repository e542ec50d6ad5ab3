/*
 * Confirmation dialog for discarding a storage item. Configure fills the title, the amount and a
 * thumbnail sprite that is loaded asynchronously, all from the controller, and the close and
 * discard buttons forward to that controller.
 */
using UnityEngine;
using UnityEngine.UI;

using Belsavel.JalneLio;
using Belsavel.Core;
using Belsavel.Safety;
using Belsavel.UI;
using Belsavel.InputHandling;
using Belsavel.CellBoard;
using Belsavel.Actions;
using Belsavel.UI.Animation;

namespace Belsavel.Game {
	public class StorageDiscardView : MonoBehaviour, IConfigurable<StorageDiscardViewController> {
		StorageDiscardViewController _controller;

		[SerializeField]
		Image _itemImage;

		[SerializeField]
		FontController _titeLabel;

		[SerializeField]
		FontController _amountLabel;

		public void Configure(StorageDiscardViewController controller) {
			_controller = controller;
			_titeLabel.text = string.Format("{0}", _controller.ItemName);

			_itemImage.AsyncLoadSprite(_controller.Thumbnail);

			_amountLabel.text = string.Format("{0}", _controller.Amount);
		}

		/// <summary>
		/// Both tap handlers depend on Configure having run, since _controller is set only there.
		/// </summary>
		public void OnClosedTapped() {
			_controller.OnClosedTapped();
		}

		public void OnDiscardTapped() {
			_controller.OnDiscardTapped();
		}
	}
}
