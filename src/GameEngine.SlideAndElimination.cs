/*
 * Runs a sliding-tile grid game in which whole rows or columns of cubes are dragged with
 * wrap-around and groups of same-type cubes are found and eliminated. CheckDirection and
 * GetDraggedOffsetAmt turn pointer movement into a direction code (1 for a row, 2 for a column)
 * and a signed offset. NotifyClickCube records the pressed cell, StartDragHightlight flags the
 * cubes in its row or column, UpdateDraggingCubes repositions them on each drag update, and
 * StopDragHightlight resets them. CheckCanEliminate flood-fills a group by setting each cube's
 * Focus flag, and DoElimination consumes those flags one cube at a time, so Focus must be cleared
 * with ClearSelection before a new search. Many checks use a nine-row window that starts at
 * _currentWindowStartRow.
 */
using System;
using UnityEngine;
public partial class GameEngine : MonoBehaviour
{
    // Judge if is the most bottom cube
    private bool IsMostBottomCube(GameCube cubeScript)
    {
        // Scans only the nine window rows of the cube's column and compares rendered local y
        // positions rather than grid rows, so the answer reflects where cubes sit during a drag.
        // Empty cells, the cube itself and cubes whose IsNonDraggingCube is true are skipped. If
        // the tested cube is a diamond, every remaining cube is skipped too, so a diamond is
        // always reported as bottom.
        for(int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i ++)
        {
            GameCube tmpGameCube = GetCubeScriptWithTarget(i, cubeScript.GetCOY());
            if(tmpGameCube == null)
            {
                continue;
            }
            if(tmpGameCube.Equals(cubeScript))
            {
                continue;
            }
            if(tmpGameCube.IsNonDraggingCube())
            {
                continue;
            }
            if(cubeScript.IsDiamondCube())
            {
                continue;
            }
            // The comparison is strict, so another cube at exactly the same y does not stop this
            // one from counting as bottom; only a cube strictly lower returns false.
            if(tmpGameCube.transform.localPosition.y < cubeScript.transform.localPosition.y)
            {
                return false;
            }
        }
        return true;
    }

    public bool CheckFrameBorder(int xCo, int yCo, int direction)
    {
        // Borders are queried only as the right edge and the bottom edge of a cell, so left and
        // top are read from a neighbour. For example, the left edge of cell (3,2) is the right
        // edge of (3,1), and the top edge of (3,2) is the bottom edge of (4,2). A direction
        // outside 1 to 4 matches no case and returns false.
        switch(direction)
        {
            // left
            case 1:
                // An edge counts as a border if any one of the five border queries for that edge
                // reports true; the calls short-circuit on the first hit.
                if( StageManager.GetInstance().BackgroundFrameBorderRight1(xCo, yCo - 1) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight2(xCo, yCo - 1) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight3(xCo, yCo - 1) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight4(xCo, yCo - 1) ||
                    StageManager.GetInstance().BackgroundFrameBorderRightFix(xCo, yCo - 1)
                    )
                {
                    return true;
                }
                break;
            // right
            case 2:
                if( StageManager.GetInstance().BackgroundFrameBorderRight1(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight2(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight3(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderRight4(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderRightFix(xCo, yCo)
                    )
                {
                    return true;
                }
                break;
            // top
            case 3:
                // Top uses row xCo + 1, so rows grow upward here, which matches the vertical drag
                // code where a larger row index means a larger y.
                if( StageManager.GetInstance().BackgroundFrameBorderBottom1(xCo + 1, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom2(xCo + 1, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom3(xCo + 1, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom4(xCo + 1, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottomFix(xCo + 1, yCo)
                    )
                {
                    return true;
                }
                break;
            // bottom
            case 4:
                if( StageManager.GetInstance().BackgroundFrameBorderBottom1(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom2(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom3(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottom4(xCo, yCo) ||
                    StageManager.GetInstance().BackgroundFrameBorderBottomFix(xCo, yCo)
                    )
                {
                    return true;
                }
                break;
        }
        return false;
    }

    // check frame border in row direction
    public bool CheckFrameBorderRow(int r)
    {
        // Reports true as soon as any column of row r has a right-edge border. UpdateDraggingCubes
        // uses this to replace a row drag with a small shake instead of a slide. Unlike the column
        // version, this one looks at every column and not just a window.
        for(int i = 0; i < colum; i ++)
        {
            if( StageManager.GetInstance().BackgroundFrameBorderRight1(r, i) ||
                StageManager.GetInstance().BackgroundFrameBorderRight2(r, i) ||
                StageManager.GetInstance().BackgroundFrameBorderRight3(r, i) ||
                StageManager.GetInstance().BackgroundFrameBorderRight4(r, i) ||
                StageManager.GetInstance().BackgroundFrameBorderRightFix(r, i)
                )
            {
                return true;
            }
        }
        return false;
    }

    // check frame border in colum direction
    public bool CheckFrameBorderColum(int c)
    {
        // Only the nine window rows are checked, and only bottom edges, so a border below the
        // window does not stop a column drag.
        for(int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i ++)
        {
            if( StageManager.GetInstance().BackgroundFrameBorderBottom1(i, c) ||
                StageManager.GetInstance().BackgroundFrameBorderBottom2(i, c) ||
                StageManager.GetInstance().BackgroundFrameBorderBottom3(i, c) ||
                StageManager.GetInstance().BackgroundFrameBorderBottom4(i, c) ||
                StageManager.GetInstance().BackgroundFrameBorderBottomFix(i, c)
                )
            {
                return true;
            }
        }
        return false;
    }

    private void DestroyCubePopStone(int xCo, int yCo, int index, int resPower, GameCube clickedCubeScript)
    {
        // Expects a cube at (xCo, yCo); DoEliminationOneCube checks for null before calling.
        GameCube gameCubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        // A bullet is spawned only when a power cube will be produced, and never for the clicked
        // cube itself, because that cube is kept and becomes the power cube.
        if(resPower > 0 && !gameCubeScript.Equals(clickedCubeScript))
        {
            // The bullet is parented to the game panel so that copying the cube's localPosition
            // places it on the cube in the same panel space. It is scaled to one tile and drawn at
            // 0.7 alpha, and it carries the clicked cube and the power code.
            GameObject cubePowerGenBulletObj = (GameObject)Instantiate(cubePowerGenBulletPrefab);
            cubePowerGenBulletObj.transform.parent = _gamePanel.transform;
            cubePowerGenBulletObj.transform.localPosition = gameCubeScript.transform.localPosition;
            cubePowerGenBulletObj.transform.localScale = new Vector3(tileWidth , tileHeight, 1);
            UISprite uSprite = cubePowerGenBulletObj.GetComponent(typeof(UISprite)) as UISprite;
            uSprite.alpha = 0.7f;
            CubePowerGenBulletScript cubePowerGenBullet = cubePowerGenBulletObj.GetComponent(typeof(CubePowerGenBulletScript)) as CubePowerGenBulletScript;
            cubePowerGenBullet.TargetCubeScript = clickedCubeScript;
            cubePowerGenBullet.PowerType = resPower;
        }
        // The cube is destroyed whether or not a bullet was spawned.
        gameCubeScript.DestroyMeNormal(0);
    }

    // DESTROY ONE FOCUSED CUBE (RETURN_TRUE)
    // OR NO DESTROY TASK (RETURN_FALSE)
    public bool DoEliminationOneCube(int resPower, GameCube clickedCubeScript)
    {
        GameCube gameCubeScript;
        // Rows are scanned in row-major order from the window start up to the last grid row, not
        // only the nine window rows, and each row is scanned across all columns. Only the first
        // focused cube found is handled before returning. Its Focus is cleared first, so the next
        // call moves on to the next one, and a caller looping until false makes one call per
        // focused cube plus a final call that returns false.
        for( int xCo = _currentWindowStartRow; xCo <= row - 1; xCo ++ )
        {
            for( int yCo = 0; yCo < colum; yCo ++ )
            {
                // if marked, make sure there are cube present, then destroy this coordinate cube
                if( _cubeData[xCo, yCo] != null )
                {
                    gameCubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
                    if( gameCubeScript.Focus )
                    {
                        // if resPower > 0, gen a power recover cube
                        if(resPower > 0 && gameCubeScript.Equals(clickedCubeScript))
                        {
                            gameCubeScript.Focus = false;
                            gameCubeScript.PowerToBeFlag = true;
                            return true;
                        }
                        gameCubeScript.Focus = false;
                        DestroyCubePopStone(xCo, yCo, 0, resPower, clickedCubeScript);   //index remain unused for now
                        return true;
                    }
                }
            }
        }
        // loop through the whole (defined region) grid and no destroy task found, return false;
        return false;
    }

    private void DoElimination(int blocksNum, GameCube clickedCubeScript)
    {
        GameCube gameCubeScript;
        int checkPerStepCount = 0;
        for( int xCo = _currentWindowStartRow; xCo < row; xCo ++ )
        {
            for( int yCo = 0; yCo < colum; yCo ++ )
            {
                if( _cubeData[xCo, yCo] != null )
                {
                    gameCubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
                    if( gameCubeScript.Focus )
                    {
                        checkPerStepCount ++;
                    }
                }
            }
        }

        // for gen special cube
        int resPower = 0;
        // Tiers are tried from the largest group down, and each needs both a group size and a
        // minimum Stage, so a large group at a low stage falls to a lower tier. Example: 12 blocks
        // at stage 3 fails the super tier (stage below 5) and the bomb5 tier (stage below 4), then
        // passes the bomb3 tier. Any group under 5 blocks, or any group at stage 1, leaves
        // resPower at 0.
        if(blocksNum >= 11 && UserManager.GetInstance().Stage >= 5)
        {
            resPower = GameCube.POWER_SUPER;
        }
        else if(blocksNum >= 9 && UserManager.GetInstance().Stage >= 4)
        {
            resPower = GameCube.POWER_BOMB5;
        }
        else if(blocksNum >= 7 && UserManager.GetInstance().Stage >= 3)
        {
            resPower = BLOCKS_POWER_BOMB3;
        }
        else if(blocksNum >= 5 && UserManager.GetInstance().Stage >= 2)
        {
            // With int arguments Random.Range excludes the maximum, so it returns 1 or 2, giving
            // row and column powers an even split.
            if(UnityEngine.Random.Range(1, 3) == 1)
            {
                resPower = GameCube.POWER_ROW;
            }
            else
            {
                resPower = BLOCKS_POWER_COLUM;
            }
        }
        else
        {
            // do nothing
        }

        // Drains the Focus marks one cube per call. The loop ends because each call clears the
        // Focus it handles, and the first false means no focused cube is left.
        while(true)
        {
            if(DoEliminationOneCube(resPower, clickedCubeScript))
            {
                continue;
            }
            else
            {
                // The timestamp is taken only after every focused cube has been handled.
                // StartCoroutine with a string finds the coroutine by name, so a method called
                // DestroyingCubesStopCo must exist on this component.
                destroyingTime = DateTime.Now;
                StartCoroutine("DestroyingCubesStopCo");
                break;
            }
        }
    }

    /*
        return the num of blocks in one eliminating round 
        1. can only eliminate same type
        2. power cubes and musked cubes are not counted
     */
    private int CheckCanEliminate(int xCo, int yCo, int type)
    {
        // Returns the size of the connected group of the given type that contains the starting
        // cell, using four-way neighbours, and leaves every cube it counted with Focus set. Focus
        // is the visited mark, so ClearSelection must run before a new search, or cubes still
        // focused from earlier stop the fill. Cells outside the nine-row window or the columns,
        // empty cells, power cubes, musked cubes and cubes of another _data type all count 0.
        int res = 0;
        // boundary check
        // coordinate row
        if(xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + 9)
        {
            return res;
        }
        // coordinate colum
        if(yCo < 0 || yCo >= colum)
        {
            return res;
        }
        // closing check
        if( _cubeData[xCo, yCo] == null )
        {
            return res;
        }
        GameCube gameCubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        //close check with power cube
        if( gameCubeScript.IsPowerCube() )
        {
            return res;
        }
        // muskin cube cannot be eliminated
        if(gameCubeScript.IsMusked())
        {
            return res;
        }
        if(_data[xCo, yCo] != type)
        {
            return res;
        }
        // make sure not focus currently, to locate the first position of eliminated cube
        if(gameCubeScript.Focus)
        {
            // Without this check, two matching neighbours would recurse into each other forever.
            // Example: three matching cubes in columns 2, 3 and 4 of one row, started at column 3,
            // give 1 for column 3, 1 for column 2 (its right neighbour is already focused), and 1
            // for column 4, a total of 3.
            return res;
        }

        // do eliminate

        res ++;
        // Focus is set before recursing so that the neighbours see this cell as visited.
        gameCubeScript.Focus = true;
        // below
        res += CheckCanEliminate(xCo - 1, yCo, type);
        // above
        res += CheckCanEliminate(xCo + 1, yCo, type);
        // left
        res += CheckCanEliminate(xCo, yCo - 1, type);
        // right
        res += CheckCanEliminate(xCo, yCo + 1, type);

        return res;
    }
	/// <summary>
	/// Works like CheckCanEliminate, with three differences: it accepts any grid row instead of
	/// only the window, it does not reject musked cubes, and it calls ShowHint on every cube it
	/// counts. It also leaves Focus set on the whole group, so selection must be cleared before
	/// elimination logic runs again.
	/// </summary>
	private int CheckHintCanEliminate(int xCo, int yCo, int type)
	{
        int res = 0;
        // boundary check
        // coordinate row
        if (xCo < 0 || xCo >= row)
        {
            return res;
        }
        // coordinate colum
        if (yCo < 0 || yCo >= colum)
        {
            return res;
        }
        // closing check
        if (_cubeData[xCo, yCo] == null)
        {
            return res;
        }
        GameCube gameCubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        // power cube can not be eliminated
        if (gameCubeScript.IsPowerCube())
        {
            return res;
        }
        // should be same type cube
        if (_data[xCo, yCo] != type)
        {
            return res;
        }
        // make sure not focus currently, to locate the first position of eliminated cube
        if (gameCubeScript.Focus)
        {
            return res;
        }

        // do eliminate

        res++;
        gameCubeScript.Focus = true;
        // show hint
        gameCubeScript.ShowHint();
        // below
        res += CheckHintCanEliminate(xCo - 1, yCo, type);
        // above
        res += CheckHintCanEliminate(xCo + 1, yCo, type);
        // left
        res += CheckHintCanEliminate(xCo, yCo - 1, type);
        // right
        res += CheckHintCanEliminate(xCo, yCo + 1, type);

        return res;
    }

    /// <summary>
    /// IsCubeOfType covers the whole board and does not exclude power cubes. IsMatchableCubeOfType is limited
    /// to the window and rejects power cubes too.
    /// </summary>
    private bool IsCubeOfType(int xCo, int yCo, int type)
    {
        // A pure check. It does not read or set Focus, so it can be called on any cell, inside or
        // outside the grid, without side effects. Out-of-range coordinates, empty cells and musked
        // cubes give false; otherwise the result is whether _data holds the given type.
        if( xCo < 0 || xCo >= row )
        {
            return false;
        }
        if( yCo < 0 || yCo >= colum )
        {
            return false;
        }
        if( _cubeData[xCo, yCo] == null )
        {
            return false;
        }
        GameCube gameCubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        // muskin cube can not be eliminated
        if( gameCubeScript.IsMusked() )
        {
            return false;
        }
        return _data[xCo, yCo] == type;
    }

    private bool IsMatchableCubeOfType(int xCo, int yCo, int type)
    {
        // The row range is the nine-row window, so a matching cube just above or below the window
        // is reported as not matchable.
        if( xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + 9 )
        {
            return false;
        }
        if( yCo < 0 || yCo >= colum )
        {
            return false;
        }
        if( _cubeData[xCo, yCo] == null )
        {
            return false;
        }
        GameCube gameCubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        // muskin cube can not be eliminated
        if( gameCubeScript.IsMusked() )
        {
            return false;
        }
        if( gameCubeScript.IsPowerCube() )
        {
            return false;
        }
        return _data[xCo, yCo] == type;
    }



    public bool NotifyClickCube( int xCo, int yCo, GameObject cube)
    {
        // Each guard rejects the press without recording anything, so the pressed coordinates keep
        // their previous values.
        if( _switching )
        {
            return false;
        }

        // Before initialisation finishes, presses are accepted only while the training banner is
        // showing.
        if(!gameInitFinished && !MessageWindow.GetInstance().IsShowTrainingBanner())
        {
            return false;
        }

        // no moves left
        if(StageManager.GetInstance().StageMoves <= 0)
        {
            return false;
        }

        if(_pendingGameLose || _pendingGameVictory)
        {
            return false;
        }

        if(victoryAnimingFlag || _gamePendingV)
        {
            return false;
        }


        if( !_gamePlaying ) 
        {
            return false;
        }

        // A cell whose cube is being destroyed cannot be pressed.
        if(ISDestroying(xCo, yCo))
        {
            return false;
        }
        // mark the pressed cube X and Y
        _pressedCubeX = xCo;
        _pressedCubeY = yCo;

        // Every path returns false, so the only effect of passing all the guards is the two
        // coordinates recorded above.
        return false;
    }


    // clear all cubes select sign
    public void ClearSelection(){
        // Covers every grid row, not only the window, which also removes Focus marks left by
        // CheckHintCanEliminate outside the window.
        GameCube gameCubeScript;
        for( int xCo = 0; xCo < row; xCo ++ )
        {
            for( int yCo = 0; yCo < colum; yCo ++ )
            {
                if( _cubeData[xCo, yCo] != null ) 
                {
                    gameCubeScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
                    gameCubeScript.Focus = false;
                }
            }
        }
    }



// cube check method, cube just can be drag in some conditions
    public void UpdateDragFocus(int moveBlocks)
    {
        // explanation: if cube just move in one colum, no logic needed, return
        if(_lastDragBlockNum == moveBlocks)
        {
            // Redraws only when the rounded block count changes, so a drag that stays within the
            // same whole-block step does no focus or highlight work. _lastDragBlockNum is updated
            // only after the redraw, so the next call compares against the count that was just
            // shown.
            return;
        }

        // gen drag focus
        ShowDragFocusAll();

        // check logic for hightlight
        CheckDragMatchShowHighlight();

        // after done above, updte dragblockNum
        _lastDragBlockNum = moveBlocks;
    }

    // generate all drag focus
    public void ShowDragFocusAll()
    {
        // Iterates allCubes rather than _cubeData, so every cube object gets the call, including
        // any not referenced from the grid.
        GameCube gameCubeScript;
        foreach( GameObject cubeObj in allCubes )
        {
            gameCubeScript = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
            gameCubeScript.ShowDragFocus();
        }
    }

    // clear all drag focus & drag highlight
    public void ClearDragFocus()
    {
        // Hides both the drag focus and the highlight, the two visuals that UpdateDragFocus turns
        // on.
        GameCube gameCubeScript;
        foreach( GameObject cubeObj in allCubes )
        {
            gameCubeScript = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
            gameCubeScript.HideDragFocus();
            gameCubeScript.HideHighlight();
        }
    }

    // start cubes drag focus sign & highlight, invoke after press cube
    public void StartDragHightlight()
    {
        // Resetting to 0 makes the first UpdateDragFocus with a non-zero block count redraw. A
        // first call with 0 blocks is skipped.
        _lastDragBlockNum = 0;
        GameCube gameCubeScript;
        // focus of horizontal
        if(_cubeDraggingDirection == 1)
        {
            // Every movable cube in the pressed row is marked, across all columns.
            for( int c = 0; c < colum; c ++ )
            {
                if(IsMovableCube(_pressedCubeX, c))
                {
                    gameCubeScript = _cubeData[_pressedCubeX, c].GetComponent(typeof(GameCube)) as GameCube;
                    gameCubeScript.CubeDragging = true;
                }
            }
        }
        // focus of vertical
        else
        {
            // The column case marks movable cubes in every grid row, while UpdateDraggingCubes
            // moves only window rows, so cubes outside the window can be marked but never moved.
            for( int r = 0; r < row; r ++ )
            {
                if(IsMovableCube(r, _pressedCubeY))
                {
                    gameCubeScript = _cubeData[r, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    gameCubeScript.CubeDragging = true;
                }
            }
        }
        // Shown after CubeDragging is set, so the focus visuals see the current dragging flags.
        ShowDragFocusAll();
    }

    // stop cubes drag focus sign & highlight, invoke after drag end
    public void StopDragHightlight()
    {
        GameCube gameCubeScript;
        foreach( GameObject cubeObj in allCubes )
        {
            gameCubeScript = cubeObj.GetComponent(typeof(GameCube)) as GameCube;
            // Clears CubeDragging on every cube and not only the dragged line, so no cube stays
            // marked whatever the direction was.
            gameCubeScript.CubeDragging = false;
        }
        ClearDragFocus();
    }




    // update amount from ondrag()
    public void UpdateDraggingCubes(float offsetAmt)
    {
        // end position (alignment)
        float endPos;
        // temp gamecube
        GameCube tempGameCube;
        // the drag rounded to whole blocks
        int moveBlocks = 0;
        // block check data in dragging direction
        // in a row drag, the movable cells of the row
        int[] checkColum = new int[colum];
        // in a colum drag, the movable cells of the colum
        int[] checkRow = new int[row];

        float draggingCurrentPosition;
        // no movable cube before the current position
        bool noMovableBefore;
        // no movable cube after the current position
        bool noMovableAfter;
        // count of blank blocks next to the border
        int blankCount;

        // Dividing by the panel scale and multiplying by the camera size turns the raw pointer
        // delta into game panel local units, which can then be compared with tileWidth, tileHeight
        // and the cubes' localPositions.
        offsetAmt /= MyUIRoot.GAME_PANEL_SCALE;
        offsetAmt *= MyUIRoot.GetInstance().UICameraSize();
        _cubeDraggingOffsetAmt = offsetAmt;
        // shaking shaking
        if(_cubeDraggingDirection == 1)
        {
            // A row with any frame border cannot slide. Its offset is replaced by a small random
            // value with the same sign, so the row only jitters.
            if(CheckFrameBorderRow(_pressedCubeX))
            {
                if(_cubeDraggingOffsetAmt > 0)
                {
                    // With int arguments Random.Range excludes the maximum, so this gives 10 to 14
                    // and the negative case gives -15 to -11. While half a tile is larger than 15,
                    // moveBlocks rounds to 0 and no cube changes slot. An offset of exactly 0
                    // takes the negative branch.
                    _cubeDraggingOffsetAmt = offsetAmt = UnityEngine.Random.Range(10, 15);
                }
                else
                {
                    _cubeDraggingOffsetAmt = offsetAmt = UnityEngine.Random.Range(-15, -10);
                }
            }
        }
        else
        {
            if(CheckFrameBorderColum(_pressedCubeY))
            {
                if(_cubeDraggingOffsetAmt > 0)
                {
                    _cubeDraggingOffsetAmt = offsetAmt = UnityEngine.Random.Range(10, 15);
                }
                else
                {
                    _cubeDraggingOffsetAmt = offsetAmt = UnityEngine.Random.Range(-15, -10);
                }
            }
        }
        // forecast amt horizontal
        if(_cubeDraggingDirection == 1)
        {
            // checkColum marks each movable slot of the pressed row with 1 and each empty or fixed
            // cell with 0. Cubes cycle only through the 1 slots.
            for(int i = 0; i < colum; i ++)
            {
                checkColum[i] = 0;
                if(IsMovableCube(_pressedCubeX, i))
                {
                    checkColum[i] = 1;
                }
            }
            for(int i = 0; i < colum; i ++)
            {
                if(IsMovableCube(_pressedCubeX, i))
                {
                    // moveBlocks rounds half up. With tileWidth 100, an offset of 140 gives (140 +
                    // 50) / 100 = 1 and an offset of 160 gives 2. It depends only on the offset,
                    // so every cube in the row gets the same value.
                    tempGameCube = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    // round the offset amt to whole blocks with the 1/2 tilewidth
                    moveBlocks = (int)((Mathf.Abs(offsetAmt) + tileWidth / 2) / tileWidth);
                    // use the offset blocks for the animation flag
                    _cubeDraggingOffsetBlocks = moveBlocks;

                    if(offsetAmt > 0)
                    {
                        draggingCurrentPosition = tempGameCube.GetCOY();
                        // Each block of movement steps right to the next movable slot, skipping
                        // cells marked 0 and wrapping from the last column to column 0. Example
                        // with colum 5 and checkColum [1,0,1,1,0]: a cube at column 3 moved by 1
                        // passes column 4 (0), wraps to column 0 (1) and stops, so DragCurrentY is
                        // 0. The inner limit of colum steps is enough, because the cube's own slot
                        // is movable.
                        for(int j = 0; j < moveBlocks; j ++)
                        {
                            for(int index = 0; index < colum; index ++)
                            {
                                draggingCurrentPosition ++;
                                if(draggingCurrentPosition >= colum)
                                {
                                    draggingCurrentPosition = 0;
                                }
                                // is head empty or sticked
                                if(checkColum[(int)draggingCurrentPosition] == 1)
                                {
                                    break;
                                }
                            }

                        }

                        // set current position for cube gamescript
                        tempGameCube.DragCurrentY = (int)draggingCurrentPosition;

                        // stick to the frame border check
                        noMovableBefore = true;
                        noMovableAfter = true;
                        // These two flags tell whether the target is the first or the last movable
                        // slot in the row. In the example above, target 0 gives noMovableBefore
                        // true and noMovableAfter false, because column 2 is movable.
                        for(int j = 0; j < tempGameCube.DragCurrentY; j ++)
                        {
                            if(checkColum[j] == 1)
                            {
                                noMovableBefore = false;
                                break;
                            }
                        }
                        for(int j = tempGameCube.DragCurrentY + 1; j < colum; j ++)
                        {
                            if(checkColum[j] == 1)
                            {
                                noMovableAfter = false;
                                break;
                            }
                        }

                        // endPos is DragCurrentY * tileWidth + tileWidth / 2, shifted by the
                        // remainder's signed distance from the nearest whole block. With tileWidth
                        // 100 and DragCurrentY 2: offset 130 has remainder 30, below half, so
                        // endPos is 200 + 50 + 30 = 280; offset 170 has remainder 70, so endPos is
                        // 200 - 50 + 70 = 220, which is 30 short of the rounded-up slot.
                        if(offsetAmt % tileWidth < tileWidth / 2)
                        {
                            endPos = tempGameCube.DragCurrentY * tileWidth + tileWidth / 2 + offsetAmt % tileWidth;
                        }
                        else
                        {
                            endPos = tempGameCube.DragCurrentY * tileWidth - tileWidth / 2 + offsetAmt % tileWidth;
                        }

                        // cur pos of row and endpos is the pos of screen
                        // so if endpos is less than row pos, means left
                        if(endPos < tempGameCube.transform.localPosition.x && noMovableBefore)
                        {
                            // A jump of more than 120 units toward the first movable slot means
                            // the cube wrapped from the far right end. If IsMostRightCube accepts
                            // it, the cube is placed at the first movable slot at once instead of
                            // gliding back across the row.
                            if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.x) > 120f)
                            {
                                if(IsMostRightCube(tempGameCube))
                                {
                                    // Counts the empty or fixed cells before the first movable
                                    // slot. For [0,0,1,1,1,0,0] the count is 2, so x becomes 2 *
                                    // tileWidth.
                                    blankCount = 0;
                                    for(int findBlankCount = 0; findBlankCount < colum; findBlankCount++)
                                    {
                                        if(checkColum[findBlankCount] == 0)
                                        {
                                            blankCount ++;
                                        }
                                        else
                                            break;
                                    }
                                    //fix end pos again
                                    tempGameCube.transform.localPosition = new Vector3(blankCount * tileWidth, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                                    // Skips the gradual step below for this cube, so the jump is
                                    // applied in one update.
                                    continue;
                                }
                            }
                        }
                        else if(endPos > tempGameCube.transform.localPosition.x && noMovableAfter)
                        {
                            // OFFEST CHECK!!!
                            if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.x) > 120f)
                            {
                                if(IsMostLeftCube(tempGameCube))
                                {
                                    // Counts the empty or fixed cells after the last movable slot.
                                    // For [0,0,1,1,1,0,0] with colum 7 the count is 2, so x
                                    // becomes (7 - 2) * tileWidth = 5 * tileWidth.
                                    blankCount = 0;
                                    for(int findBlankCount = colum - 1; findBlankCount >=0 ; findBlankCount--)
                                    {
                                        if(checkColum[findBlankCount] == 0)
                                        {
                                            blankCount ++;
                                        }
                                        else
                                            break;
                                    }
                                    //fix end pos again
                                    tempGameCube.transform.localPosition = new Vector3((colum - blankCount) * tileWidth, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                                    continue;
                                }
                            }

                        }
                        // OFF SET SCOPE!!!
                        if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.x) <= 6f)
                        {
                            // Within 6 units the cube moves onto endPos; otherwise it moves 6
                            // units toward it, so one update never moves a cube more than 6 units.
                            // Example: x 200 and endPos 230 give 206; x 200 and endPos 203 give
                            // 203.
                            tempGameCube.transform.localPosition = new Vector3(endPos, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                        }
                        else if(endPos > tempGameCube.transform.localPosition.x)
                        {
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x + 6f, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                        }
                        else
                        {
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x - 6f, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                        }
                    }
                    // drag in left direction
                    else
                    {
                        //go to base line first
                        draggingCurrentPosition = tempGameCube.GetCOY();

                        // angle current position
                        for(int j = 0; j < moveBlocks; j ++)
                        {
                            // reduce blocks
                            for(int index = 0; index < colum; index ++)
                            {
                                // Mirror of the rightward stepping. It moves to the previous
                                // movable slot and wraps from column 0 to colum - 1. With
                                // [1,0,1,1,0], a cube at column 2 moved by 1 passes column 1 (0)
                                // and stops at column 0.
                                draggingCurrentPosition --;
                                // touch edge
                                if(draggingCurrentPosition < 0)
                                {
                                    draggingCurrentPosition = colum - 1;
                                }
                                // is head empty or sticked
                                if(checkColum[(int)draggingCurrentPosition] == 1)
                                {
                                    break;
                                }
                            }
                        }

                        // set current position for cube gamescript
                        tempGameCube.DragCurrentY = (int)draggingCurrentPosition;

                        // stick to the frame border check
                        noMovableBefore = true;
                        noMovableAfter = true;
                        // left side check null block to movable cube
                        for(int j = 0; j < tempGameCube.DragCurrentY; j ++)
                        {
                            if(checkColum[j] == 1)
                            {
                                noMovableBefore = false;
                                break;
                            }
                        }
                        // right side check null block to movable cube
                        for(int j = tempGameCube.DragCurrentY + 1; j < colum; j ++)
                        {
                            if(checkColum[j] == 1)
                            {
                                noMovableAfter = false;
                                break;
                            }
                        }

                        // go into core logic and do offer amt
                        if(offsetAmt % tileWidth > -tileWidth / 2)
                        {
                            // In C# the remainder keeps the dividend's sign, so for a leftward
                            // drag it lies between -tileWidth and 0. With tileWidth 100 and
                            // DragCurrentY 2: offset -130 has remainder -30, above minus half, so
                            // endPos is 200 + 50 - 30 = 220; offset -170 has remainder -70, so
                            // endPos is 200 + 150 - 70 = 280. Both are tileWidth / 2 plus the
                            // signed distance from the nearest whole block.
                            endPos = tempGameCube.DragCurrentY * tileWidth + tileWidth / 2 + offsetAmt % tileWidth;
                        }
                        else
                        {
                            endPos = (tempGameCube.DragCurrentY) * tileWidth + tileWidth * 3 / 2 + offsetAmt % tileWidth;
                        }

                        // The same wrap checks as the rightward drag, tested in the opposite order
                        // because a leftward drag wraps from the left end to the last movable
                        // slot.
                        if(endPos > tempGameCube.transform.localPosition.x && noMovableAfter)
                        {
                            // OFFEST CHECK!!!
                            if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.x) > 120f)
                            {
                                if(IsMostLeftCube(tempGameCube))
                                {
                                    blankCount = 0;
                                    for(int findBlankCount = colum - 1; findBlankCount >=0 ; findBlankCount--)
                                    {
                                        if(checkColum[findBlankCount] == 0)
                                        {
                                            blankCount ++;
                                        }
                                        else
                                            break;
                                    }
                                    //fix end pos again
                                    tempGameCube.transform.localPosition = new Vector3((colum - blankCount) * tileWidth, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                                    continue;
                                }
                            }
                        }
                        else if(endPos < tempGameCube.transform.localPosition.x && noMovableBefore)
                        {
                            // OFFEST CHECK!!!
                            if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.x) > 120f)
                            {
                                if(IsMostRightCube(tempGameCube))
                                {
                                    blankCount = 0;
                                    for(int findBlankCount = 0; findBlankCount < colum; findBlankCount++)
                                    {
                                        if(checkColum[findBlankCount] == 0)
                                        {
                                            blankCount ++;
                                        }
                                        else
                                            break;
                                    }
                                    //fix end pos again
                                    tempGameCube.transform.localPosition = new Vector3(blankCount * tileWidth, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                                    continue;
                                }
                            }
                        }
                        // OFF SET SCOPE!!!
                        if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.x) <= 6f)
                        {
                             tempGameCube.transform.localPosition = new Vector3(endPos, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                        }
                        else if(endPos > tempGameCube.transform.localPosition.x)
                        {
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x + 6f, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                        }
                        else
                        {
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x - 6f, tempGameCube.transform.localPosition.y, tempGameCube.transform.localPosition.z);
                        }
                    }
                }

            }
        }
        // forecast amt vertical
        else if(_cubeDraggingDirection == 2)
        {
            // checkRow is indexed by absolute row and only the nine window rows are filled, so
            // this assumes _currentWindowStartRow + 9 <= row. Rows outside the window stay 0 and
            // are never reached by the stepping below.
            for(int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i ++)
            {
                checkRow[i] = 0;
                if(IsMovableCube(i, _pressedCubeY))
                {
                    checkRow[i] = 1;
                }
            }
            for(int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i ++)
            {
                // handle itself 
                if(IsMovableCube(i, _pressedCubeY))
                {
                    tempGameCube = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    // round the offset amt to whole blocks with the 1/2 tileheight
                    moveBlocks = (int)((Mathf.Abs(offsetAmt) + tileHeight / 2) / tileHeight);
                    // use the offset blocks for the animation flag
                    _cubeDraggingOffsetBlocks = moveBlocks;

                    if(offsetAmt > 0)
                    {
                        draggingCurrentPosition = tempGameCube.GetCOX();
                        for(int j = 0; j < moveBlocks; j ++)
                        {
                            // Stepping wraps inside the window and not the grid. With a window
                            // starting at 4 (rows 4 to 12), stepping up from 12 goes back to 4,
                            // and the downward case steps from 4 to 12.
                            for(int index = _currentWindowStartRow; index < _currentWindowStartRow + 9; index++ )
                            {
                                draggingCurrentPosition ++;
                                if(draggingCurrentPosition >= _currentWindowStartRow + 9)
                                {
                                    draggingCurrentPosition = _currentWindowStartRow;
                                }
                                // is head empty or sticked
                                if(checkRow[(int)draggingCurrentPosition] == 1)
                                {
                                    break;
                                }
                            }
                        }

                        // set current position for cube gamescript
                        tempGameCube.DragCurrentX = (int)draggingCurrentPosition;

                        // stick to the frame border check
                        noMovableBefore = true;
                        noMovableAfter = true;

                        // top side check null block to movable cube
                        for(int j = _currentWindowStartRow; j < tempGameCube.DragCurrentX; j ++)
                        {
                            if(checkRow[j] == 1)
                            {
                                noMovableBefore = false;
                                break;
                            }
                        }
                        // bottom side check null block to movable cube
                        for(int j = tempGameCube.DragCurrentX + 1; j < _currentWindowStartRow + 9; j ++)
                        {
                            if(checkRow[j] == 1)
                            {
                                noMovableAfter = false;
                                break;
                            }
                        }

                        // go into core logic and do offer amt
                        if(offsetAmt % tileHeight < tileHeight / 2)
                        {
                            // Same formula as the horizontal case, using tileHeight and the target
                            // row DragCurrentX. With tileHeight 100 and DragCurrentX 6: offset 130
                            // gives 600 + 50 + 30 = 680, and offset 170 gives 600 - 50 + 70 = 620.
                            endPos = tempGameCube.DragCurrentX * tileHeight + tileHeight / 2 + offsetAmt % tileHeight;
                        }
                        // overage caluse
                        else
                        {
                            endPos = tempGameCube.DragCurrentX * tileHeight - tileHeight / 2 + offsetAmt % tileHeight;
                        }

                        // cur and endpos is the y pos of screen
                        if(endPos < tempGameCube.transform.localPosition.y && noMovableBefore)
                        {
                            // OFFEST CHECK!!!
                            if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.y) > 120f)
                            {
                                // An upward drag that wraps the top cube to the lowest movable
                                // slot of the window shows up as a drop of more than 120 units. If
                                // IsMostTopCube accepts the cube, it is placed there at once.
                                if(IsMostTopCube(tempGameCube))
                                {
                                    // y becomes the window start plus the empty or fixed rows
                                    // below the first movable slot. Example: window start 4 with
                                    // one such row gives 5 * tileHeight.
                                    blankCount = 0;
                                    for(int findBlankCount = _currentWindowStartRow; findBlankCount < _currentWindowStartRow + 9; findBlankCount++)
                                    {
                                        if(checkRow[findBlankCount] == 0)
                                        {
                                            blankCount ++;
                                        }
                                        else
                                            break;
                                    }
                                    //fix end pos again
                                    tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, (_currentWindowStartRow + blankCount) * tileHeight, tempGameCube.transform.localPosition.z);
                                    continue;
                                }
                            }
                        }
                        // check if bounce to the bottom 
                        else if(endPos > tempGameCube.transform.localPosition.y && noMovableAfter)
                        {
                            // OFFEST CHECK!!!
                            if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.y) > 120f)
                            {
                                // The wrap in the other direction, checked with IsMostBottomCube,
                                // which compares the cube's rendered y with the other dragging
                                // cubes in its column.
                                if(IsMostBottomCube(tempGameCube))
                                {
                                    // Counts empty or fixed rows down from the top of the window.
                                    // Example: window start 4 with two such rows gives y = (13 -
                                    // 2) * tileHeight = 11 * tileHeight.
                                    blankCount = 0;
                                    for(int findBlankCount = _currentWindowStartRow + 9 - 1; findBlankCount >=_currentWindowStartRow ; findBlankCount--)
                                    {
                                        if(checkRow[findBlankCount] == 0)
                                        {
                                            blankCount ++;
                                        }
                                        else
                                            break;
                                    }
                                    //fix end pos again
                                    tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, (_currentWindowStartRow + 9 - blankCount) * tileHeight, tempGameCube.transform.localPosition.z);
                                    continue;
                                }
                            }
                        }

                        // OFFSET SCOPE!!!
                        if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.y) <= 6f)
                        {
                            // The same 6-unit easing as the horizontal drag, applied to y.
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, endPos, tempGameCube.transform.localPosition.z);
                        }
                        else if(endPos > tempGameCube.transform.localPosition.y)
                        {
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, tempGameCube.transform.localPosition.y + 6f, tempGameCube.transform.localPosition.z);
                        }
                        else
                        {
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, tempGameCube.transform.localPosition.y - 6f, tempGameCube.transform.localPosition.z);
                        }
                    }
                    // drag in other direction
                    else
                    {
                        //go to base line first
                        draggingCurrentPosition = tempGameCube.GetCOX();

                        // angle current position
                        for(int j = 0; j < moveBlocks; j ++)
                        {
                            for(int index = _currentWindowStartRow; index < _currentWindowStartRow + 9; index ++)
                            {
                                // The downward drag steps to the previous movable row and wraps
                                // from the window start back to its top row.
                                draggingCurrentPosition --;
                                // touch buttom edge
                                if(draggingCurrentPosition < _currentWindowStartRow)
                                {
                                    draggingCurrentPosition = _currentWindowStartRow + 9 - 1;
                                }
                                // is head empty or sticked
                                if(checkRow[(int)draggingCurrentPosition] == 1)
                                {
                                    break;
                                }
                            }
                        }

                        // set current position for cube gamescript
                        tempGameCube.DragCurrentX = (int)draggingCurrentPosition;

                        // stick to the frame border check
                        noMovableBefore = true;
                        noMovableAfter = true;
                        // top side check null block to movable cube
                        for(int j = _currentWindowStartRow; j < tempGameCube.DragCurrentX; j ++)
                        {
                            if(checkRow[j] == 1)
                            {
                                noMovableBefore = false;
                                break;
                            }
                        }
                        // bottom side check null block to movable cube
                        for(int j = tempGameCube.DragCurrentX + 1; j < _currentWindowStartRow + 9; j ++)
                        {
                            if(checkRow[j] == 1)
                            {
                                noMovableAfter = false;
                                break;
                            }
                        }

                        // go into core logic and do offer amt
                        if(offsetAmt % tileHeight > -tileHeight / 2)
                        {
                            endPos = tempGameCube.DragCurrentX * tileHeight + tileHeight / 2 + offsetAmt % tileHeight;
                        }
                        else
                        {
                            // With tileHeight 100 and DragCurrentX 6: offset -130 gives 600 + 50 -
                            // 30 = 620, and offset -170 gives 600 + 150 - 70 = 680.
                            endPos = tempGameCube.DragCurrentX * tileHeight + tileHeight * 3 / 2 + offsetAmt % tileHeight;
                        }

                        // Mirror of the upward case: a downward drag wraps the bottom cube to the
                        // top movable slot, so the large-jump check on the bottom side comes
                        // first.
                        if(endPos > tempGameCube.transform.localPosition.y && noMovableAfter)
                        {
                            // OFFEST CHECK!!!
                            if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.y) > 120f)
                            {
                                // touch the bottom border, we will let it bounce back
                                if(IsMostBottomCube(tempGameCube))
                                {
                                    blankCount = 0;
                                    for(int findBlankCount = _currentWindowStartRow + 9 - 1; findBlankCount >=_currentWindowStartRow ; findBlankCount--)
                                    {
                                        if(checkRow[findBlankCount] == 0)
                                        {
                                            blankCount ++;
                                        }
                                        else
                                            break;
                                    }
                                    //fix end pos again
                                    tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, (_currentWindowStartRow + 9 - blankCount) * tileHeight, tempGameCube.transform.localPosition.z);
                                    continue;
                                }
                            }
                        }
                        else if(endPos < tempGameCube.transform.localPosition.y && noMovableBefore)
                        {
                            // OFFEST CHECK!!!
                            if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.y) > 120f)
                            {
                                // touch the top border, we will let it bounce back
                                if(IsMostTopCube(tempGameCube))
                                {
                                    blankCount = 0;
                                    for(int findBlankCount = _currentWindowStartRow; findBlankCount < _currentWindowStartRow + 9; findBlankCount++)
                                    {
                                        if(checkRow[findBlankCount] == 0)
                                        {
                                            blankCount ++;
                                        }
                                        else
                                            break;
                                    }
                                    //fix end pos again
                                    tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, (_currentWindowStartRow + blankCount) * tileHeight, tempGameCube.transform.localPosition.z);
                                    continue;
                                }
                            }
                        }
                        // OFF SET SCOPE!!!
                        if(Mathf.Abs(endPos - tempGameCube.transform.localPosition.y) <= 6f)
                        {
                             tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, endPos, tempGameCube.transform.localPosition.z);
                        }
                        else if(endPos > tempGameCube.transform.localPosition.y)
                        {
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, tempGameCube.transform.localPosition.y + 6f, tempGameCube.transform.localPosition.z);
                        }
                        else
                        {
                            tempGameCube.transform.localPosition = new Vector3(tempGameCube.transform.localPosition.x, tempGameCube.transform.localPosition.y - 6f, tempGameCube.transform.localPosition.z);
                        }
                    }
                }
            }

        }
        // All movable cubes share one moveBlocks, so the last value computed is the value for the
        // whole line. It stays 0 when no cube is movable or the direction is neither 1 nor 2; in
        // that case UpdateDragFocus redraws only if the previous count was not 0.
        UpdateDragFocus(moveBlocks);
    }


    /*
        get whole offset amt, positive or negative, depends on the drag direction
    */
    private float GetDraggedOffsetAmt(Vector3 start, Vector3 end)
    {
        // Only the axis of the current drag direction counts, so sideways movement during a row
        // drag is ignored. The sign gives the direction: positive means right or up.
        if(_cubeDraggingDirection == 1)
        {
            // dest_x - src_x
            return end.x - start.x;
        }
        else if(_cubeDraggingDirection == 2)
        {
            return end.y - start.y;
        }
        // With no direction chosen, the offset is 0, which keeps the cubes in their slots.
        return 0;
    }

    /*
        Check the drag direction with the projection of the mouse movement vector
        projection of vector x (horizontal) is larger so drag cube left & right (row direction)
        projection of vector y (vertical) is larger so drag cube up & down (colum direction)
    */
    private int CheckDirection(Vector3 start, Vector3 end)
    {
        // Returns 0 while the pointer is still within the dead zone, 1 when the movement is mostly
        // horizontal, and 2 when it is mostly vertical.
        Vector3 v = end - start;
        // explanation: calc for the drag floor
        if( v.magnitude < 6f)
        {
            // Movement shorter than 6 units is treated as a press with no drag yet, so small
            // jitter does not commit the drag to an axis.
            return 0;
        }
        if(Mathf.Abs(v.x) > Mathf.Abs(v.y))
        {
            return 1;
        }
        // Equal components fall through to vertical. Example: a movement of (10, 10) has magnitude
        // about 14.1, passes the dead zone, and returns 2.
        return 2;
    }
}
