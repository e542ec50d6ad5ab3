using Belsavel.CellBoard;
using Belsavel.Core.GameContext;
using Belsavel.Game;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class WallDecoTests : ServerTest
{
    [Fact]
    public void TheAssociatedApplianceIsTheOvenThatBakesTheRecipe()
    {
        new GameObject("Board").AddComponent<BoardManager>();
        LoadGameData();
        Engine.Step(0.1f);

        // The cupcake is baked in an oven: the board's first oven.
        Assert.Equal("Oven_1", GameActionCenterAndHighlightAssociatedAppliance.FindApplianceCell(9000001).name);
        Assert.Equal("Oven_1", GameActionCenterAndHighlightAssociatedAppliance.FindApplianceCell(2000001).name);
        // No espresso machine on the board, and flour is no recipe.
        Assert.Null(GameActionCenterAndHighlightAssociatedAppliance.FindApplianceCell(2000002));
        Assert.Null(GameActionCenterAndHighlightAssociatedAppliance.FindApplianceCell(8000001));
    }
}
