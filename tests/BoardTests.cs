/*
 * Drives GameEngine on a built 640x1136 scene through the same press, drag and release calls the
 * cube input uses, then pumps 0.05 s frames and reads the cube type in each cell. The constructor
 * gives every cell its own type, 200 + x * colum + y, so no run exists until a test plants equal
 * types with Put, and any type from 200 up tells which cell a cube started in. The first index
 * runs over row, the second over colum, and cubes fall toward lower first indices. The tests cover
 * committed and reverted shifts, cascades, power cubes from a group of five, refused presses, the
 * move hint, combo banners, boss bullets, falling into holes and arrow moves.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class BoardTests : SceneTest
{
    readonly GameEngine engine;

    public BoardTests()
    {
        Screen.SetResolution(640, 1136, true);
        engine = BuildGame();
        // Every cell a type of its own, so nothing matches until a test says so.
        for (int x = 0; x < engine.row; x++)
        {
            for (int y = 0; y < engine.colum; y++)
            {
                Put(x, y, 200 + x * engine.colum + y);
            }
        }
    }

    void Put(int x, int y, int type)
    {
        // Reuses the cell's existing cube object, so only its type changes and the board keeps
        // exactly one cube per cell.
        engine.CubeAtPosition(x, y, type, engine.GetCubeScriptWithTarget(x, y).gameObject);
    }

    int Type(int x, int y)
    {
        GameCube cube = engine.GetCubeScriptWithTarget(x, y);
        // Returns 0 for an empty cell, a value no planted or start type uses in these tests.
        return cube == null ? 0 : cube.CubeType;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.RunFrame(0.05f);
        }
    }

    void Drag(int x, int y, float dx)
    {
        Vector3 start = engine.GetCubePosition(x, y);
        // Presses at the cube's own cell position and drags along the first axis only, which
        // shifts the whole row that holds the cube.
        engine.NotifyCubePress(x, y, engine.GetCubeScriptWithTarget(x, y), start);
        engine.NotifyCubeDrag(start + new Vector3(dx, 0, 0));
    }

    void Empty(int x, int y)
    {
        engine.GetCubeScriptWithTarget(x, y).DestroyMeNormal(0);
    }

    void MatchOnShiftOfRow4()
    {
        // Type 1 above and below column 4 and at (4,3); a one-cell shift of row 4 moves (4,3) to
        // (4,4) and completes a run in column 4 over rows 3 to 5.
        Put(3, 4, 1);
        Put(5, 4, 1);
        Put(4, 3, 1);
    }

    [Fact]
    public void ADragThatMatchesCommitsTheShiftSpendsAMoveAndTheRunGoesUnderTheCubesAbove()
    {
        GameCube trapped = engine.GetCubeScriptWithTarget(0, 0);
        trapped.Trapped = true;
        trapped.TrappedMax = 2;
        // A hint is shown before the move so the last assert can show that committing a move hides
        // it.
        GameHint.GetInstance().Show(new int[] { 0, 1, 0, 2 });
        // A cube that wraps round to the row's start, and arrives after the others, makes the run.
        int pressed = Type(4, 3);
        int wrapping = Type(4, 5);
        Put(3, 0, wrapping);
        Put(5, 0, wrapping);

        // Two tile widths shift row 4 by two cells: the pressed cube goes from column 3 to 5, and
        // the cube at column 5 passes the last column 6 and wraps to column 0.
        Drag(4, 3, engine.tileWidth * 2);
        // While dragging, the cell that would join the run is highlighted; the release clears it.
        Assert.Equal(1f, engine.GetCubeScriptWithTarget(3, 0).highlightMark.alpha);
        engine.NotifyCubeRelease(4, 3);
        Assert.Equal(0f, engine.GetCubeScriptWithTarget(3, 0).highlightMark.alpha);
        Frames(40);

        Assert.Equal(pressed, Type(4, 5));
        for (int x = 3; x <= 5; x++)
        {
            // The run in column 0 is refilled by the cubes falling from rows 6 to 8, e.g. row 3
            // gets 200 + 6 * 7 = 242, and no new cube enters the top three cells.
            Assert.Equal(200 + (x + 3) * engine.colum, Type(x, 0));
            Assert.False(engine.HaveCubeWithTarget(x + 3, 0));
        }
        // The pressed cube's transform sits exactly on its cell, so its slide has finished within
        // the 40 frames.
        Assert.Equal(engine.GetCubePosition(4, 5), engine.GetCubeScriptWithTarget(4, 5).transform.localPosition);
        Assert.Equal(StageManager.DEFAULT_STAGE_MOVES - 1, StageManager.GetInstance().StageMoves);
        // The trapped cube at (0,0) ends with TrappedNum 2, equal to the TrappedMax set above.
        Assert.Equal(2, trapped.TrappedNum);
        Assert.Equal(0f, GameHint.GetInstance().fromMark.alpha);
    }

    [Fact]
    public void TheStartBoardHoldsNoRunOfThree()
    {
        // Reset drops the constructor's planted board so BuildGame makes a fresh start board; each
        // cell is compared with the two before it along both axes.
        Host.Reset();
        GameEngine start = BuildGame();
        for (int x = 0; x < start.row; x++)
        {
            for (int y = 0; y < start.colum; y++)
            {
                int type = start.GetCubeScriptWithTarget(x, y).CubeType;
                Assert.False(x >= 2 && start.GetCubeScriptWithTarget(x - 1, y).CubeType == type && start.GetCubeScriptWithTarget(x - 2, y).CubeType == type);
                Assert.False(y >= 2 && start.GetCubeScriptWithTarget(x, y - 1).CubeType == type && start.GetCubeScriptWithTarget(x, y - 2).CubeType == type);
            }
        }
    }

    [Fact]
    public void CubesFallingIntoARunMakeASecondEliminationAndItsComboBanner()
    {
        // After the first run leaves column 4, the type-2 cube from (6,4) falls to (3,4) between
        // the type-2 cubes at (3,3) and (3,5), which makes a second run and a combo.
        MatchOnShiftOfRow4();
        Put(6, 4, 2);
        Put(3, 3, 2);
        Put(3, 5, 2);
        Drag(4, 3, engine.tileWidth);
        engine.NotifyCubeRelease(4, 3);
        Frames(40);

        Assert.Equal("ComboTextGood", engine._powerPanel.transform.GetChild(1).GetComponent<SpriteUpInDownOut1>().SpriteName);
        foreach (int y in new int[] { 3, 4, 5 })
        {
            Assert.NotEqual(2, Type(3, y));
        }
        // Clearing (3,3) lets column 3 fall one cell, so (4,3) holds the cube that started at
        // (5,3): 200 + 5 * 7 + 3 = 238.
        Assert.Equal(200 + 5 * engine.colum + 3, Type(4, 3));
    }

    /// <summary>
    /// From stage 2 on, the shift of row 4 makes a group of five in column 4; returns the pressed cube.
    /// </summary>
    GameCube GroupOfFiveOnShiftOfRow4()
    {
        UserManager.GetInstance().Stage = 2;
        MatchOnShiftOfRow4();
        // With the two extra cubes, column 4 gets type 1 in rows 2 to 6 once (4,3) moves to (4,4).
        Put(2, 4, 1);
        Put(6, 4, 1);
        return engine.GetCubeScriptWithTarget(4, 3);
    }

    void AssertPowerCubeAt(GameCube pressed, int x, int y)
    {
        Assert.Same(pressed, engine.GetCubeScriptWithTarget(x, y));
        Assert.Contains(pressed.CubeType, new int[] { GameCube.POWER_ROW, GameCube.POWER_COLUM });
    }

    [Fact]
    public void AGroupOfFiveFromStageTwoLeavesThePressedCubeAsAPowerCube()
    {
        GameCube pressed = GroupOfFiveOnShiftOfRow4();
        Drag(4, 3, engine.tileWidth);
        engine.NotifyCubeRelease(4, 3);
        Frames(40);

        // The pressed cube is kept at the lowest cell of the group, and the two cubes from rows 7
        // and 8 fall onto rows 3 and 4: 200 + 7 * 7 + 4 = 253 lands at (3,4), leaving (5,4) empty.
        AssertPowerCubeAt(pressed, 2, 4);
        Assert.Equal(200 + 7 * engine.colum + 4, Type(3, 4));
        Assert.False(engine.HaveCubeWithTarget(5, 4));
    }

    [Fact]
    public void ADragThatMakesNoMatchSlidesBackAndCostsNoMove()
    {
        int pressed = Type(4, 3);
        Drag(4, 3, engine.tileWidth);
        engine.NotifyCubeRelease(4, 3);
        // A release that makes no match starts the revert at once; 40 frames later the cube is
        // back on its own cell and the move count is unchanged.
        Assert.True(engine.CubeReverting);
        Frames(40);

        Assert.False(engine.CubeReverting);
        Assert.Equal(pressed, Type(4, 3));
        Assert.Equal(engine.GetCubePosition(4, 3), engine.GetCubeScriptWithTarget(4, 3).transform.localPosition);
        Assert.Equal(StageManager.DEFAULT_STAGE_MOVES, StageManager.GetInstance().StageMoves);
    }

    [Fact]
    public void ARowWithAFrameBorderOnlyShakes()
    {
        MatchOnShiftOfRow4();
        int[,] border = StageData.GetInstance().DataBorder;
        // StageData is one shared object, so the changed border is put back in finally even when
        // the drag throws.
        border[4, 2] = StageManager.BORDER_RIGHT_1;
        try
        {
            Drag(4, 3, engine.tileWidth);
            engine.NotifyCubeRelease(4, 3);
            Frames(40);
        }
        finally
        {
            border[4, 2] = 0;
        }
        // The type-1 cube is still at (4,3): the row did not shift, no run was made and no move
        // was spent.
        Assert.Equal(1, Type(4, 3));
        Assert.Equal(StageManager.DEFAULT_STAGE_MOVES, StageManager.GetInstance().StageMoves);
    }

    [Fact]
    public void APressIsRefusedWhileRevertingWithNoMovesOrOutsideTheWindowAndTheLoseShowsTheOutOfMovesOfferOnce()
    {
        Drag(4, 3, engine.tileWidth);
        engine.NotifyCubeRelease(4, 3);
        // Refused because the first drag's revert is still running.
        Drag(2, 2, engine.tileWidth);
        Assert.False(engine.CubeDragging);
        Frames(40);

        // A first index equal to row lies outside the board, so this press and drag are refused
        // too.
        engine.NotifyCubePress(engine.row, 2, null, Vector3.zero);
        engine.NotifyCubeDrag(new Vector3(engine.tileWidth, 0, 0));
        Assert.False(engine.CubeDragging);

        StageManager.GetInstance().StageMoves = 0;
        Drag(2, 2, engine.tileWidth);
        Assert.False(engine.CubeDragging);
        // With no moves left the press also marks a pending lose check, which opens the
        // out-of-moves window on the next frame and does not reopen it after closing.
        Assert.True(StageManager.GetInstance().IsPendingCheckLose());
        Frames(1);
        Assert.True(MessageWindow.GetInstance().IsShowOutMovesWindow());
        MessageWindow.GetInstance().CloseOutMovesWindow();
        Frames(1);
        Assert.False(MessageWindow.GetInstance().IsShowOutMovesWindow());
    }

    [Fact]
    public void TheMoveCheckFindsTheOneShiftThatMatchesAndTheHintGlidesAlongIt()
    {
        // Shifting row 4 right by three moves (4,1) to (4,4) between the type-1 cubes; the 12
        // frames give the move check time to find that shift.
        Put(3, 4, 1);
        Put(5, 4, 1);
        Put(4, 1, 1);
        Frames(12);

        engine.ShowHintDrag();
        Assert.Equal("Cube1Gather", engine.hintDragSprite.spriteName);
        Assert.Equal(engine.GetCubePosition(4, 1), engine.hintDragSprite.transform.localPosition);
        Frames(40);
        Assert.Equal(engine.GetCubePosition(4, 4), engine.hintDragSprite.transform.localPosition);
        engine.HideHintDrag();
        Assert.Equal(0f, engine.hintDragSprite.alpha);
    }

    [Fact]
    public void AComboShowsItsBannerWhilePlayingAndTheBannerGoes()
    {
        // matchCombo is private, so reflection sets it to 3 and reads it back.
        FieldInfo combo = typeof(GameEngine).GetField("matchCombo", BindingFlags.NonPublic | BindingFlags.Instance);
        combo.SetValue(engine, 3);
        engine.GamePause();
        // While paused nothing is added; after GameResume the same call resets the combo to 0 and
        // adds the banner as the panel's second child.
        engine.ShowComboText();
        Assert.Equal(0, engine._powerPanel.transform.childCount);

        engine.GameResume();
        engine.ShowComboText();
        Assert.Equal(0, combo.GetValue(engine));
        Assert.Equal(2, engine._powerPanel.transform.childCount);
        Assert.Equal("ComboTextGreat", engine._powerPanel.transform.GetChild(1).GetComponent<SpriteUpInDownOut1>().SpriteName);
        Frames(10);
        Assert.Equal("ComboTextGreat", engine._powerPanel.transform.GetChild(1).GetComponent<UISprite>().spriteName);
        // Within 40 more frames the banner removes itself and the panel is left with no children.
        Frames(40);
        Assert.Equal(0, engine._powerPanel.transform.childCount);
    }

    void AssertNoCubeOverAnEmptyCell()
    {
        for (int y = 0; y < engine.colum; y++)
        {
            for (int x = 1; x < engine.row; x++)
            {
                // A cube is only allowed at a first index above 0 when the cell just below it
                // holds a cube too.
                Assert.False(engine.HaveCubeWithTarget(x, y) && !engine.HaveCubeWithTarget(x - 1, y), "cube over a hole at " + x + "," + y);
            }
        }
    }

    void BossTurnOnTheCommitOfRow4()
    {
        // Two counter updates before the committed third move make this move's run end in a boss
        // attack; no bullet is out yet at release time.
        StageManager.GetInstance().StageMode = StageManager.STAGE_MODE_BOSS;
        BossManager.GetInstance().UpdateAttackCounter();
        BossManager.GetInstance().UpdateAttackCounter();
        Drag(4, 3, engine.tileWidth);
        engine.NotifyCubeRelease(4, 3);
        Assert.Equal(0, engine.FlyingBossBullet);
    }

    [Fact]
    public void TheBossFiresAfterTheThirdMovesRunAndTheCubesAboveItsHolesFall()
    {
        MatchOnShiftOfRow4();
        // Besides the run these are the only fruits, so the two bullets aim at (1,0) and (1,6).
        Put(1, 0, 2);
        Put(1, 6, 3);
        BossTurnOnTheCommitOfRow4();
        Frames(3);
        Assert.Equal(2, engine.FlyingBossBullet);
        Assert.True(BossManager.GetInstance().Attacking);

        Frames(60);
        Assert.False(BossManager.GetInstance().Attacking);
        int cubes = 0;
        for (int x = 0; x < engine.row; x++)
        {
            for (int y = 0; y < engine.colum; y++)
            {
                Assert.False(Type(x, y) >= 1 && Type(x, y) <= GameCube.FRUIT_TYPES);
                cubes += engine.HaveCubeWithTarget(x, y) ? 1 : 0;
            }
        }
        // Five cubes are gone for good: the three of the run and the two hit by bullets, with the
        // cubes above them fallen down.
        Assert.Equal(engine.row * engine.colum - 5, cubes);
        AssertNoCubeOverAnEmptyCell();
    }

    [Fact]
    public void TheBossFiresAtNoMoreFruitsThanTheBoardHolds()
    {
        // The run's cubes are the only fruits; once they are on their way out, none is left.
        MatchOnShiftOfRow4();
        BossTurnOnTheCommitOfRow4();
        Frames(40);
        // The top cell of column 4 stays empty after the run, and no bullet is fired.
        Assert.False(engine.HaveCubeWithTarget(8, 4));
        Assert.Equal(0, engine.FlyingBossBullet);
    }

    [Fact]
    public void TheBossLeavesTheThirdMovesPowerCubeAlone()
    {
        // The group's kept cube is the only fruit not on its way out.
        GameCube pressed = GroupOfFiveOnShiftOfRow4();
        BossTurnOnTheCommitOfRow4();
        Frames(40);
        AssertPowerCubeAt(pressed, 2, 4);
    }

    [Fact]
    public void ABossBulletWhoseTargetIsEliminatedFirstIsSpentAndTheHolesFill()
    {
        Put(2, 0, 1);
        Put(2, 6, 2);
        // Two bullets fly at the fruits in row 2; the target at (2,0) is removed before its bullet
        // arrives, which still spends it.
        engine.InvokeBossAttack(2, 3);
        Assert.Equal(2, engine.FlyingBossBullet);
        Empty(2, 0);

        Frames(40);
        Assert.Equal(0, engine.FlyingBossBullet);
        Assert.False(engine.HaveCubeWithTarget(8, 0));
        AssertNoCubeOverAnEmptyCell();
    }

    [Fact]
    public void AnUnmaskedCubeFallsUntilAFilledCellAFixedCubeOrAWall()
    {
        // A fixed cube at (2,3) and a wall at (3,5) stop falls in columns 3 and 5; in column 1
        // only the filled cell at row 1 stops it.
        Put(2, 3, GameCube.FIXED);
        StageData.GetInstance().DataBorder[3, 5] = StageManager.BLOCK_WALL;
        try
        {
            foreach (int y in new int[] { 1, 3, 5 })
            {
                for (int x = y == 3 ? 3 : 2; x <= 4; x++)
                {
                    Empty(x, y);
                }
            }
            Frames(2);
            foreach (int y in new int[] { 1, 3, 5 })
            {
                // Unmasking the cube at row 5 of each column lets it fall through the cells
                // emptied above.
                engine.NotifyCubeNMusked(5, y, engine.GetCubeScriptWithTarget(5, y));
            }
            Frames(20);
        }
        finally
        {
            StageData.GetInstance().DataBorder[3, 5] = 0;
        }
        // 200 + 5 * 7 + 1 = 236, the cube from (5,1), now on row 2; column 3 stops on top of the
        // fixed cube, column 5 stops above the wall.
        Assert.Equal(200 + 5 * 7 + 1, Type(2, 1));
        Assert.Equal(200 + 5 * 7 + 3, Type(3, 3));
        Assert.Equal(200 + 5 * 7 + 5, Type(4, 5));
        Assert.False(engine.HaveCubeWithTarget(5, 1));
        Assert.Equal(engine.GetCubePosition(2, 1), engine.GetCubeScriptWithTarget(2, 1).transform.localPosition);
    }

    [Fact]
    public void AnArrowMoveLetsCubesFallAndRunsSlideIntoAnEmptyLine()
    {
        for (int x = 2; x <= 4; x++)
        {
            Empty(x, 1);
        }
        Frames(2);
        // Finishing an arrow move lets column 1 fall: (5,1) drops to (2,1) and (8,1) to (5,1), 200
        // + 8 * 7 + 1 = 257, leaving (6,1) empty.
        engine.NotifyCubeArrowMoveFinish(2, 1, null);
        Frames(30);
        Assert.Equal(200 + 5 * 7 + 1, Type(2, 1));
        Assert.Equal(200 + 8 * 7 + 1, Type(5, 1));
        Assert.False(engine.HaveCubeWithTarget(6, 1));

        for (int x = 0; x < engine.row; x++)
        {
            Empty(x, 0);
        }
        Frames(2);
        // With column 0 empty along every row, the move-left check slides the rows one cell: (0,1)
        // gets 202, the cube from (0,2), and the last column is left empty.
        Assert.True(engine.CheckMoveLeft());
        Assert.Equal(200 + 2, Type(0, 1));
        Assert.False(engine.HaveCubeWithTarget(0, engine.colum - 1));
    }

    [Fact]
    public void EliminationRemovesFocusedCubesOneACallAndTheirBulletsMakeThePower()
    {
        GameCube clicked = engine.GetCubeScriptWithTarget(2, 3);
        engine.GetCubeScriptWithTarget(2, 2).Focus = true;
        clicked.Focus = true;
        engine.GetCubeScriptWithTarget(2, 4).Focus = true;

        int calls = 0;
        // Each call removes one focused cube and returns true while one was removed, so three
        // focused cubes give three true calls.
        while (engine.DoEliminationOneCube(GameCube.POWER_ROW, clicked))
        {
            calls++;
        }
        Assert.Equal(3, calls);
        // The clicked cube is only flagged at first; it turns into POWER_ROW once its bullets
        // finish during the frames below.
        Assert.True(clicked.PowerToBeFlag);
        Frames(20);
        Assert.Equal(GameCube.POWER_ROW, Type(2, 3));
        Assert.False(clicked.PowerToBeFlag);
        Assert.False(engine.HaveCubeWithTarget(2, 2));
        Assert.False(engine.HaveCubeWithTarget(2, 4));
    }
}
