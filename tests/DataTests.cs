/*
 * Checks ExpManager's level curve and how StageData hands out layer arrays between stages, without
 * building a scene.
 */
using Xunit;

public class DataTests
{
    [Fact]
    public void ExpToLevelFollowsTheThresholdsUpToTheCap()
    {
        Assert.Equal(1, ExpManager.ExpToLevel(99));
        Assert.Equal(2, ExpManager.ExpToLevel(100));
        Assert.Equal(2, ExpManager.ExpToLevel(299));
        Assert.Equal(3, ExpManager.ExpToLevel(300));
        Assert.Equal(100, ExpManager.ExpToLevel(10000000));
    }

    [Fact]
    public void LevelToExpStaysWithinTenPercentOfTheBase()
    {
        // Level 30: factor 0.9, base 0.2 * 0.9 * 3000 * 31 / 2 = 8370.
        for (int i = 0; i < 50; i++)
        {
            // Repeated because the result varies from call to call; every call must stay in the
            // range.
            Assert.InRange(ExpManager.LevelToExp(0, 30), 7533, 9206);
        }
        Assert.Equal(301, ExpManager.LevelToExpEx(0, 2));
    }

    [Fact]
    public void ExpToPercentIsAFractionBelowTheCapAndOneAtIt()
    {
        // Level 2 runs from 100 to 300 experience, so 200 gives (200 - 100) / 200 = 0.5 and 299
        // gives 199 / 200 = 0.995.
        Assert.Equal(0.5f, ExpManager.ExpToPercent(200), 3);
        Assert.Equal(0.995f, ExpManager.ExpToPercent(299), 3);
        Assert.Equal(1f, ExpManager.ExpToPercent(10000000));
    }

    [Fact]
    public void AStageGetsItsOwnLayersAndTheNextStageStartsFromTheDefaults()
    {
        StageData data = StageData.GetInstance();
        data.LoadStage(1);
        // Stage 1 exposes the default layer arrays; stage 78 gets 9 by 7 arrays of its own, and
        // stage 16 gets back the very same default objects, so writes made in a default stage
        // reach later ones.
        int[,] defaultBorder = data.DataBorder;
        int[,] defaultColor = data.DataColor;

        data.LoadStage(78);
        Assert.NotSame(defaultBorder, data.DataBorder);
        Assert.NotSame(defaultColor, data.DataColor);
        Assert.Equal(9, data.DataBorder.GetLength(0));
        Assert.Equal(7, data.DataBorder.GetLength(1));

        data.LoadStage(16);
        Assert.Same(defaultBorder, data.DataBorder);
        Assert.Same(defaultColor, data.DataColor);
        Assert.Same(StageData.GetInstance(), data);
    }
}
