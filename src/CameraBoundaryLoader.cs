/*
 * Copies the minimum and maximum camera zoom from the AppConstants model onto a
 * CameraBoundaryChecker on the same object, then removes itself.
 */
using UnityEngine;

public class CameraBoundaryLoader : MonoBehaviour {

	void Update () {

		Belsavel.CameraTools.CameraBoundaryChecker cameraBoundaryChecker = GetComponent<Belsavel.CameraTools.CameraBoundaryChecker>();
		if (cameraBoundaryChecker != null)
		{
			cameraBoundaryChecker.cameraMinHeight = Belsavel.Core.GameContextModel<Belsavel.Game.AppConstantsMessage, Belsavel.Game.AppConstants>.Instance.MinCameraZoom;
			cameraBoundaryChecker.cameraMaxHeight = Belsavel.Core.GameContextModel<Belsavel.Game.AppConstantsMessage, Belsavel.Game.AppConstants>.Instance.MaxCameraZoom;
		}
		// Destroying only this component makes Update run for one frame; a missing checker still
		// ends the loader.
		Destroy(this);
	}
}
