/*
 * These tests run the full start scene and step the engine to watch the chef (Baker) and customer
 * NPCs act on the board. Run advances time in quarter-second steps, and StepUntil steps until a
 * condition holds. The results are checked on both sides: servings and coins on the server through
 * ServerBoard and ServerUser, and the client balance through CurrencyManager. Some tests change
 * the server's AppConstants content before the scene starts, so the client loads the changed
 * values.
 */
using System.Linq;
using Belsavel.CellBoard;
using Belsavel.CellBoard.NPCs;
using Belsavel.Core;
using Belsavel.Currency;
using Belsavel.Game;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class ChefAndCustomerTests : ServerTest
{
    private static void Run(float seconds)
    {
        // Takes ceil(seconds / 0.25) steps; for example Run(13f) takes 52 steps. Since 0.25 is
        // exact in binary, the sum never drifts.
        for (float t = 0f; t < seconds; t += 0.25f)
        {
            Engine.Step(0.25f);
        }
    }

    private static Baker TheChef()
    {
        Baker[] chefs = Object.FindObjectsOfType<Baker>();
        // Assert.Single fails the test when there are zero chefs or more than one, so every call
        // also checks there is exactly one chef.
        Assert.Single(chefs);
        return chefs[0];
    }

    [Fact]
    public void J1_J2_OneChefStandsByAnApplianceAlsoAfterABoardUpdate_MovingItStopsTheChefsWork()
    {
        StartScene();
        Vector3 spawn = TheChef().transform.position;
        // The chef must spawn between 0.5 and 1.5 units from the nearest cell of category 20.
        Assert.InRange(Cell.GetCellsWithCategory(20).Min(oven => Vector3.Distance(oven.transform.position, spawn)), 0.5f, 1.5f);

        // A served serving brings a board update from the server: the chef is made again.
        Baker first = TheChef();
        Assert.True(GameObject.Find("Counter_2").GetComponent<CounterCellBehaviour>().ServeFood(1));
        // The board update from the server destroys the old chef (Unity's == null). One more step
        // is needed before the new chef exists.
        StepUntil(() => first == null);
        Engine.Step(0.1f);
        Baker chef = TheChef();

        StepUntil(() => chef.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("UseAppliance"));
        // The cast throws if the chef's current waypoint is not an appliance waypoint.
        Cell oven = ((ApplianceNPCWaypoint)chef.CurrentWaypoint).Appliance.GetComponent<Cell>();
        // The server is out of reach, so its board update does not make the chef again meanwhile.
        UseServerPort(FreePort());
        // The oven is moved while the client can't reach the server, so no board update replaces
        // the chef; the animator change below comes from the move alone.
        oven.transform.localPosition = new Vector3(8f, 0f, 8f);
        Assert.True(oven.CommitPosition());
        Engine.Step(0.1f);
        Assert.True(chef.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("WalkToCounter"));
    }

    [Fact]
    public void J3_ACustomerTakesAServingEatsAndTipsItsIncome_NobodyComesWithoutAChair()
    {
        ((Belsavel.Game.AppConstantsMessage)_server.Content["AppConstants"]).EatingTimeSchedule[1] = -1;
        StartScene();
        Run(13f);
        Assert.Equal(3, ServerBoard.cells[2].BaseCell.servings);
        // One serving is taken, so servings drop from 4 to 3, and the server credits 5 coins: 500
        // becomes 505.
        Assert.Equal(505, ServerUser.Coins);
        Customer customer = Object.FindObjectOfType<Customer>();
        Assert.True(customer.HasFood);
        // Allows at most 80 quarter-second steps, 20 seconds, for the customer to finish and
        // leave.
        for (int i = 0; i < 80 && customer != null; i++)
        {
            Engine.Step(0.25f);
        }
        Assert.True(customer == null);
        // The client balance also shows 505, so the tip is counted once and not again when the
        // customer leaves.
        Assert.Equal(505, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));
        Assert.Null(Object.FindObjectOfType<TableCellBehaviour>().NPCHoldingReservation);

        // Without the chair, no customer comes for 30 seconds and no serving is taken.
        Assert.True(GameObject.Find("Chair_4").GetComponent<Cell>().StoreEditableItem());
        Run(30f);
        Assert.Null(Object.FindObjectOfType<Customer>());
        Assert.Equal(3, ServerBoard.cells[2].BaseCell.servings);
    }

    [Fact]
    public void ATipCountsOnceWhenAnAnswerComesDuringTheMeal()
    {
        ((Belsavel.Game.AppConstantsMessage)_server.Content["AppConstants"]).EatingTimeSchedule[1] = -1;
        StartScene();
        Run(13f);
        Customer customer = Object.FindObjectOfType<Customer>();
        // The discovery costs 50 coins and is started while the customer is still eating.
        Assert.True(DiscoveryManager.Instance.StartDiscovery(AppCraftList.Instance.LoadById(2)));
        StepUntil(() => customer == null);
        // 500 − 50 + 5 = 455, so the tip is counted once, even though the discovery's answer
        // arrives during the meal.
        Assert.Equal(455, ServerUser.Coins);
        Assert.Equal(455, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));
    }

    [Fact]
    public void ACustomerTakesNoFoodFromACounterThatCantServeIt()
    {
        StartScene();
        var counter = GameObject.Find("Counter_2").GetComponent<CounterCellBehaviour>();
        counter.PlaceFood(1, 0);
        // The customer is made straight from the "Customer" resource, not spawned by the scene, so
        // the check runs against this counter alone.
        var customer = ((GameObject)Object.Instantiate(Resources.Load("Customer"))).GetComponent<Customer>();
        Assert.False(customer.GrabFoodFromCounter(counter));
        Assert.False(customer.HasFood);
    }

    [Fact]
    public void AChairStoredUnderADinerSendsItAway()
    {
        StartScene();
        Run(20f);
        Customer customer = Object.FindObjectOfType<Customer>();
        Assert.True(customer.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Eat"));
        Assert.True(GameObject.Find("Chair_4").GetComponent<Cell>().StoreEditableItem());
        // CaptureLog collects the log output while stepping until the customer is gone; no
        // exception may appear in it.
        Assert.DoesNotContain("Exception", CaptureLog(() => StepUntil(() => customer == null)));
    }

    [Fact]
    public void J4_AnAbsenceSellsTheFormulasServings_NotAtTheStartNorUnderTheMinimum()
    {
        StartScene();
        // At the start, the counters hold 4 servings in total.
        Assert.Equal(4, Object.FindObjectsOfType<CounterCellBehaviour>().Sum(counter => counter.TotalOrderQuantity));

        FastSimulationManager.Instance.SendMessage("OnApplicationPause", true);
        // A pause and resume with no time away shows no dialog and sells nothing.
        FastSimulationManager.Instance.SendMessage("OnApplicationPause", false);
        Engine.Step(0.1f);
        Assert.Null(GameObject.Find("MessageDialog"));

        // Thirty seconds away: a customer every 12.5 s, a visit of 4.5 s walk + 10 s wait + 10 s meal at one table: one.
        AppUserInfo.Instance.LastFastSimulationTime = TimeUtils.Now - 30;
        FastSimulationManager.Instance.SendMessage("OnApplicationPause", false);
        // Waits until both the dialog is shown and the server has recorded the simulation time.
        StepUntil(() => GameObject.Find("MessageDialog") != null && ServerUser.lastFastSimulationTime > 0);
        Assert.Equal("Your customers paid 5 coins while you were away.", Text("MessageDialog/messageLabel"));
        Assert.Equal(505, CurrencyManager.Instance.GetBalance(CurrencyType.Coins));
        Assert.Equal(505, ServerUser.Coins);
        // The one customer leaves 5 coins (500 to 505) and takes one serving (4 to 3).
        Assert.Equal(3, ServerBoard.cells[2].BaseCell.servings);
    }
}
