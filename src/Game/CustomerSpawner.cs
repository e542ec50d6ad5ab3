using System.Linq;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Core.GameContext;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// The door of the restaurant: customers come in at its DoorEntry waypoint and leave by its
    /// DoorExit. One customer comes every spawn interval (the happier the player, the shorter, as
    /// FastSimulationManager reckons it) while a counter holds food and a table with a chair is
    /// free.
    /// </summary>
    public class CustomerSpawner : MonoBehaviour
    {
        private const string kCustomerPrefab = "Customer";

        private NPCWaypoint _entry;
        private float _timeToNextCustomer;

        private void Awake()
        {
            _entry = NPCWaypoint.Create<NPCWaypoint>(transform, NPCWaypointType.DoorEntry, Vector3.zero);
            NPCWaypoint.Create<NPCWaypoint>(transform, NPCWaypointType.DoorExit, Vector3.zero);
        }

        private void Start()
        {
            _timeToNextCustomer = SpawnInterval();
        }

        private void Update()
        {
            _timeToNextCustomer -= Time.deltaTime;
            if (_timeToNextCustomer > 0f)
            {
                return;
            }
            _timeToNextCustomer = SpawnInterval();
            if (Singleton<CookingProductManager>.Instance.CountersWithFood().Count > 0 && FindObjectsOfType<TableCellBehaviour>()
                .Any(table => table.HasChair && table.NPCHoldingReservation == null))
            {
                var customer = (GameObject)Instantiate(Resources.Load(kCustomerPrefab));
                customer.transform.position = _entry.transform.position;
            }
        }

        /// <summary>
        /// Seconds between customers: from BaseNPCSpawnFrequency at the base happiness to
        /// MaxNPCSpawnFrequency at the highest, at least 1.
        /// </summary>
        private static float SpawnInterval()
        {
            AppConstants constants = GameContextModel<AppConstantsMessage, AppConstants>.Instance;
            float happinessRange = Mathf.Max(constants.MaxNPCHappinessRating - constants.BaseNPCHappinessRating, 1f);
            float happiness = GameContextModel<IUserInfoMessage, UserInfo>.Instance.Happiness - constants.BaseNPCHappinessRating;
            float interval = constants.BaseNPCSpawnFrequency - (constants.BaseNPCSpawnFrequency - constants.MaxNPCSpawnFrequency) * happiness / happinessRange;
            return interval <= 0f ? 1f : interval;
        }
    }
}
