/*
 * Hides an object's renderers while NPC navigation is paused and shows them again on resume. Awake
 * subscribes to three static events and gathers the renderers when none were assigned. Start
 * applies a pause that began before the object existed. After a mesh update, renderers are
 * disabled again if they were off.
 */
using UnityEngine;
using Belsavel.Core;
using Belsavel.CellBoard.NPCs;

namespace Belsavel.Game
{
	public class DisableRendererOnNavigationPaused : MonoBehaviour
	{
		[SerializeField]
		private Renderer[] renderers;

		private bool _renderersDisabled;

		private void Awake()
		{
			NPCEventManager.NPCNavigationPaused += HandleNPCNavigationPaused;
			NPCEventManager.NPCNavigationResumed += HandleNPCNavigationResumed;
			MeshBakerManager.MeshUpdated += HandleMeshUpdated;

			// An assigned array is kept; otherwise the renderers on this object and its active
			// children are used.
			if (renderers == null || renderers.Length == 0)
			{
				renderers = gameObject.GetComponentsInChildren<Renderer>();
			}
		}

		private void Start()
		{
			if (NPCEventManager.IsNavigationPaused)
			{
				HandleNPCNavigationPaused();
			}
		}

		private void OnDestroy()
		{
			NPCEventManager.NPCNavigationPaused -= HandleNPCNavigationPaused;
			NPCEventManager.NPCNavigationResumed -= HandleNPCNavigationResumed;
			MeshBakerManager.MeshUpdated -= HandleMeshUpdated;
		}

		private void SetRenderersEnabled(bool enabled)
		{
			_renderersDisabled = !enabled;
			for (var i = 0; i < renderers.Length; ++i)
			{
				renderers[i].enabled = enabled;
			}
		}

		private void HandleNPCNavigationPaused()
		{
			SetRenderersEnabled(false);
		}

		private void HandleNPCNavigationResumed()
		{
			SetRenderersEnabled(true);
		}

		private void HandleMeshUpdated()
		{
			// Only re-disables; renderers that are on are left as they are.
			if (_renderersDisabled)
			{
				SetRenderersEnabled(false);
			}
		}
	}
}
