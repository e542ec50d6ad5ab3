/*
 * Estimates how many NPCs would have been served food while the app was paused, then credits the
 * resulting cash in one step. Board events keep a list of table cells. Pausing stores the current
 * time, and resuming or Initialize measures the time since then and runs the estimate. Happiness
 * becomes a spawn interval. The NPC count is bounded by that interval and by table turnover, and
 * is then served from counters holding food, first in equal shares and then as a remainder.
 * Results go out as a tracking change event and as a dialog that also adds the cash.
 */
using System.Collections.Generic;
using Pathfinding;
using Belsavel.Core;
using Belsavel.Core.ChangeEvents;
using Belsavel.Core.GameContext;
using Belsavel.Currency;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.CellBoard.Pathfinding;
using Belsavel.Game;
using Belsavel.Game.ChangeEvents;
using Belsavel.UI;
using UnityEngine;

public class FastSimulationManager : Singleton<FastSimulationManager>
{
    /// <summary>
    /// Created only by HandleOnInitialCellsAddedToBoard, so the add and remove handlers and
    /// FetchValidTables expect that event to have fired first.
    /// </summary>
    private List<Cell> tableCells;

    /// <summary>
    /// Runtime switch checked by RunFastSimulation alongside the FastSimulationDisabled constant.
    /// When it is true nothing is simulated, though PerformFastSimulation still advances the stored
    /// time.
    /// </summary>
    public static bool disabled = false;
    /// <summary>
    /// Stays false until Initialize, so a resume before then never simulates; pausing still records
    /// the time.
    /// </summary>
    private bool _setup;

    public void Initialize()
    {
        _setup = true;
        PerformFastSimulation();
    }

    /// <summary>
    /// The board events are reached through the type, so they are static; unsubscribing in
    /// OnDestroy stops them from calling into a destroyed manager.
    /// </summary>
    protected void Awake()
    {
        BoardManager.OnCellAddedToBoard += HandleOnCellAddedToBoard;
        BoardManager.OnCellRemovedFromBoard += HandleOnCellRemovedFromBoard;
        BoardManager.OnInitialCellsAddedToBoard += HandleOnInitialCellsAddedToBoard;
    }

    protected override void OnDestroy()
    {
        BoardManager.OnCellAddedToBoard -= HandleOnCellAddedToBoard;
        BoardManager.OnCellRemovedFromBoard -= HandleOnCellRemovedFromBoard;
        BoardManager.OnInitialCellsAddedToBoard -= HandleOnInitialCellsAddedToBoard;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        HandleMultiTask(pauseStatus);
    }

    protected void ReloadData()
    {
        // Check this after we set the fast simulation time elapsed
        if(GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.LastFastSimulationTime > 0)
        {
            PerformFastSimulation();
        }
    }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it returns.
    /// </summary>
    private void HandleMultiTask(bool multiTaskOut)
    {
        // If we just got out from pause, perform fast simulation and update LastRecordedTime
        if (!multiTaskOut)
        {
            PerformFastSimulation();
        }
        else
        {
            // Pausing, update the last recorded time
            long now = TimeUtils.Now;

            GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.LastFastSimulationTime = now;
        }
    }

    private void PerformFastSimulation()
    {
        // If we have not been initialized yet, don't perform fast simulation
        if (!_setup)
        {
            return;
        }

        long now = TimeUtils.Now;
        // Elapsed time in TimeUtils.Now units, narrowed to int. For example, a stored 1000 and a
        // current 4600 give 3600.
        int timeElapsed = (int)(now - GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.LastFastSimulationTime);

        // Absences at or below the minimum, or with no time recorded yet, are ignored and the
        // stored time is left as is.
        if (GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.LastFastSimulationTime > 0 && timeElapsed > GameContextModel<AppConstantsMessage, AppConstants>.Instance.FastSimulationMinTimeElapsed)
        {
            RunFastSimulation(timeElapsed, false);

            // Reset after a run so the next resume measures only the time since this simulation.
            GameContextModel<AppUserInfoMessage, AppUserInfo>.Instance.LastFastSimulationTime = now;
        }
    }

    private void HandleOnCellAddedToBoard(Cell cell)
    {
        if (cell.GetComponent<TableCellBehaviour>())
        {
            tableCells.Add(cell);
        }
    }

    private void HandleOnCellRemovedFromBoard(Cell cell)
    {
        // List.Remove returns false for cells that were never added, so no table check is needed
        // here.
        tableCells.Remove(cell);
    }

    private void HandleOnInitialCellsAddedToBoard(List<Cell> cells)
    {
        // Replaces any previous list, so a fresh initial load discards tables from an earlier
        // board.
        tableCells = new List<Cell>();

        foreach(Cell cell in cells)
        {
            if (cell.GetComponent<TableCellBehaviour>())
            {
                tableCells.Add(cell);
            }
        }
    }

    private void SetupPathfinding()
    {
    }

    private List<CounterCellBehaviour> FetchNonemptyCounters()
    {
        return Singleton<CookingProductManager>.Instance.CountersWithFood();
    }

    /// <summary>
    /// A table counts only if its cell still has a TableCellBehaviour with a chair. The count of
    /// these sets the totalTables used to bound turnover.
    /// </summary>
    private List<Cell> FetchValidTables()
    {
        List<Cell> validTableCells = new List<Cell>();

        foreach (Cell cell in tableCells)
        {
            TableCellBehaviour table = cell.GetComponent<TableCellBehaviour>();

            if (table && table.HasChair)
            {
                validTableCells.Add(cell);
            }
        }

        return validTableCells;
    }

    /// <summary>
    /// Averages the straight-line distance from one door-entry waypoint to each table. It returns 0
    /// when there are no tables or no such waypoint, which makes travel time 0. For example, tables
    /// 4 and 6 units away give 5.
    /// </summary>
    private float FetchAverageDistanceToValidTables(List<Cell> validTableCells)
    {
        if (validTableCells.Count <= 0)
        {
            return 0;
        }

        NPCWaypoint node = NPCWaypointManager.GetAnyWaypointOfType(NPCWaypointType.DoorEntry);

        if (!node)
        {
            return 0;
        }

        Vector3 entryPosition = node.transform.position;
        float totalDistance = 0;

        foreach (Cell cell in validTableCells)
        {
            TableCellBehaviour table = cell.GetComponent<TableCellBehaviour>();

            if (table && table.HasChair)
            {
                totalDistance += Vector3.Distance(entryPosition, table.transform.position);
            }
        }

        return totalDistance / validTableCells.Count;
    }

    /// <summary>
    /// Only a positive TotalOrderQuantity is served, which also excludes a negative quantity that
    /// got past the zero checks in the serving loops.
    /// </summary>
    private bool SecondaryItemIsValidFoodForCounterCell(CounterCellBehaviour counter)
    {
        return counter.TotalOrderQuantity > 0;
    }

    private void SendTrackingChangeEvent(int timeElapsed, int peopleServed, int cashEarned, bool fromLogin)
    {
        FastSimulationChangeEventMessage message = new FastSimulationChangeEventMessage(cashEarned, peopleServed, timeElapsed, fromLogin);
        ChangeEventController.Instance.AddChangeEvent(message);
    }

    /// <summary>
    /// Cash is credited only here and only when positive, so a run that earns nothing shows no
    /// dialog and adds no currency.
    /// </summary>
    private void ShowCashEarnedDialog(int cashEarned)
    {
        if (cashEarned <= 0)
        {
            return;
        }

        string header = GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey("FAST_SIMULATION:EARNED:HEADER");
        string body = GameContextModel<AppStringsMessage, AppStrings>.Instance.StringForKey("FAST_SIMULATION:EARNED:BODY", cashEarned);

        MessageViewController earned = new MessageViewController(header, body);
        MessageViewController.Present(earned, ViewPresentation.Immediate);

        // Add cash to game.
        CurrencyManager.Instance.AddCurrency(cashEarned, CurrencyType.Cash);
    }

    /// <summary>
    /// Each guard returns before anything is served or reported: no elapsed time, either disable
    /// switch, no counter with food, or no table with a chair.
    /// </summary>
    private void RunFastSimulation(int timeElapsed, bool fromLogin)
    {
        if (timeElapsed <= 0)
        {
            return;
        }

        if (GameContextModel<AppConstantsMessage, AppConstants>.Instance.FastSimulationDisabled)
        {
            return;
        }

        if (disabled)
        {
            return;
        }

        SetupPathfinding();
        List<CounterCellBehaviour> nonemptyCounters = FetchNonemptyCounters();

        if (nonemptyCounters.Count <= 0)
        {
            return;
        }

        List<Cell> validTableCells = FetchValidTables();
        int totalTables = validTableCells.Count;

        if (totalTables <= 0)
        {
            return;
        }

        float averageDistanceToTables = FetchAverageDistanceToValidTables(validTableCells);

        float maxHappiness = GameContextModel<AppConstantsMessage, AppConstants>.Instance.MaxNPCHappinessRating;

        // Keeps maxHappiness above the base rating so the divisor in the spawn formula is never
        // zero or negative.
        if (maxHappiness <= GameContextModel<AppConstantsMessage, AppConstants>.Instance.BaseNPCHappinessRating)
        {
            maxHappiness = GameContextModel<AppConstantsMessage, AppConstants>.Instance.BaseNPCHappinessRating + 1;
        }

        float baseSpawnFreq = GameContextModel<AppConstantsMessage, AppConstants>.Instance.BaseNPCSpawnFrequency;
        float maxSpawnFreq = GameContextModel<AppConstantsMessage, AppConstants>.Instance.MaxNPCSpawnFrequency;
        float currentHappiness = GameContextModel<IUserInfoMessage, UserInfo>.Instance.Happiness;
        float BaseHappinessForNPC = GameContextModel<AppConstantsMessage, AppConstants>.Instance.BaseNPCHappinessRating;
        // Moves the spawn interval from the base toward the max frequency as happiness rises from
        // the base rating to the max rating. For example, base 20, max 10, ratings 0 to 100 and
        // happiness 50 give 20 - 10 * 0.5 = 15.
        float NPCSpawnRate = baseSpawnFreq - ((baseSpawnFreq - maxSpawnFreq) * (currentHappiness - BaseHappinessForNPC) / (maxHappiness - BaseHappinessForNPC));

        // Happiness far above the max rating can push the interval to zero or below, and 1 keeps
        // the division below finite.
        if (NPCSpawnRate <= 0)
        {
            NPCSpawnRate = 1;
        }

        int eatingTime = GameContextModel<AppConstantsMessage, AppConstants>.Instance.EatingTimeSchedule.GetCurrentValue(GameContextModel<IUserInfoMessage, UserInfo>.Instance.Level);
        float maxIdleTime = GameContextModel<AppConstantsMessage, AppConstants>.Instance.MaxAvatarWaitTime;
        float averageSpeed = GameContextModel<AppConstantsMessage, AppConstants>.Instance.AvatarStepSize * GameContextModel<AppConstantsMessage, AppConstants>.Instance.AvatarStepFrequency;
        float travelTime = averageDistanceToTables / averageSpeed;
        // The time one NPC holds a table: walking in at the average speed, the longest wait, then
        // eating.
        float averageWorstNPCTime = travelTime + maxIdleTime + eatingTime;

        if (averageWorstNPCTime <= 0)
        {
            averageWorstNPCTime = 1;
        }

        float averageBestNPCTime = (travelTime * 2) + maxIdleTime + eatingTime;

        if (averageBestNPCTime <= 0)
        {
            averageBestNPCTime = 1;
        }

        // Takes the smaller of how many NPCs could spawn in the time and how many the tables could
        // seat in turn. For example, 3600 elapsed with interval 15 gives 240, and worst time 120
        // with 4 tables gives 120, so the result is 120.
        int worstCaseScenarioNPCs = (int)System.Math.Min(timeElapsed / NPCSpawnRate, (timeElapsed / averageWorstNPCTime) * totalTables);

        // A positive multiplier scales the estimate, truncated to int; zero or negative leaves it
        // unchanged.
        if (GameContextModel<AppConstantsMessage, AppConstants>.Instance.FastSimulationMultiplier > 0)
        {
            worstCaseScenarioNPCs = (int)(worstCaseScenarioNPCs * GameContextModel<AppConstantsMessage, AppConstants>.Instance.FastSimulationMultiplier);
        }

        // Integer division, so with 120 NPCs and 3 counters each counter first gets up to 40.
        // Fewer NPCs than counters gives 0, which ends the run without serving, tracking or a
        // dialog, though the caller still resets the stored time.
        int amountPerCounter = worstCaseScenarioNPCs / nonemptyCounters.Count;

        // This means there we don't have enough NPCs
        if (amountPerCounter <= 0)
        {
            return;
        }

        int NPCToServe = worstCaseScenarioNPCs;
        int cashEarned = 0;

        // First pass: each counter serves its equal share, or its whole order quantity if that is
        // smaller. For example, share 40 with quantities 10, 50 and 100 serves 10, 40 and 40,
        // leaving 30 for the second pass.
        foreach (CounterCellBehaviour counter in nonemptyCounters)
        {
            int servingQuantity = System.Math.Min(amountPerCounter, counter.TotalOrderQuantity);

            if (servingQuantity == 0)
            {
                continue;
            }

            if (SecondaryItemIsValidFoodForCounterCell(counter))
            {
                // Income is read before ServeFood, and it counts, along with the served amount,
                // only when ServeFood reports success.
                int counterIncome = counter.IncomeFromServingQuantity(servingQuantity);
                bool success = counter.ServeFood(servingQuantity);

                if (success)
                {
                    NPCToServe -= servingQuantity;
                    cashEarned += counterIncome;
                }
                else
                {
                    S8Log.Error("Failed to serve food on: " + counter.name);
                }
            }
        }

        // Second pass: the leftover NPCs go through the same counters in order, each serving as
        // much as its current TotalOrderQuantity allows, until none remain.
        foreach (CounterCellBehaviour counter in nonemptyCounters)
        {
            if (NPCToServe <= 0)
            {
                break;
            }

            int servingQuantity = System.Math.Min(NPCToServe, counter.TotalOrderQuantity);

            if (servingQuantity == 0)
            {
                continue;
            }

            if (SecondaryItemIsValidFoodForCounterCell(counter))
            {
                int counterIncome = counter.IncomeFromServingQuantity(servingQuantity);
                bool success = counter.ServeFood(servingQuantity);

                if (success)
                {
                    cashEarned += counterIncome;
                    NPCToServe -= servingQuantity;
                }
                else
                {
                    S8Log.Error("Failed to serve food on: " + counter.name);
                }
            }
        }

        // peopleServed receives the estimated NPC count, not the number actually served in the two
        // passes.
        SendTrackingChangeEvent(timeElapsed, worstCaseScenarioNPCs, cashEarned, fromLogin);
        ShowCashEarnedDialog(cashEarned);
    }
}
