/*
 * Handles a press, drag and release on the board. A press passes a set of guards and arms the
 * drag. A move picks direction 1 (along row _pressedCubeX) or 2 (along column _pressedCubeY) and
 * slides that line. A release either commits the shifted line or starts a revert that Update
 * drives frame by frame. Only cubes passing IsMovableCube shift: each one's destination
 * (DragCurrentY or DragCurrentX) is its cell moved forward over movable cells with wraparound,
 * while the other cubes hold their cells. The match checks write that layout into _data and
 * cubesScriptReflection from a snapshot of the line, test each moved cube with
 * CheckIfCanSwitchSingle, and put the snapshot back before returning, so only hint state survives.
 * A successful commit spends a move and sets _checkFruitsMovingFlag, which lets Update's
 * elimination cascade run once the cubes stop.
 */
using UnityEngine;
using System;

public partial class GameEngine : MonoBehaviour
{
    /// <summary>
    /// Called each frame by Update while CubeReverting is set, after a release that made no match.
    /// Every movable cube of the dragged line eases back to the centre of its own cell: GetCOY for
    /// a row, GetCOX for a column. A cube within one minimum step of its centre snaps there and
    /// does not count as moved. The revert ends on the first frame in which no cube moved. With a
    /// direction code other than 1 or 2 nothing moves, so it ends at once.
    /// </summary>
    public void UpdateCubeReverting()
    {
        float speed = CUBE_DRAG_REVERT_MAX_SPEED;
        bool bCubeMoved = false;
        // Direction 1 is a drag of row _pressedCubeX, so cubes travel along x across colum cells.
        if (_cubeDraggingDirection == 1)
        {
            for (int i = 0; i < colum; i++)
            {
                if (IsMovableCube(_pressedCubeX, i))
                {
                    GameCube cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    // The same centre that GetCubePosition gives: with tileWidth 80, column 2 sits
                    // at x = 200.
                    float targetX = cubeScript.GetCOY() * tileWidth + tileWidth / 2;
                    // With a positive _cubeDraggingOffsetAmt the cubes go home by decreasing x,
                    // otherwise by increasing x. Each keeps that one direction even when its
                    // centre lies the other way, and reaches it by wrapping around the line.
                    if (_cubeDraggingOffsetAmt > 0f)
                    {
                        if (cubeScript.transform.localPosition.x >= targetX)
                        {
                            // Snap when the cube is at its centre, or still on the incoming side,
                            // and no more than one minimum step away. The step is
                            // CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime, 10 units at 60 frames
                            // per second, so the cube never overshoots.
                            if ((cubeScript.transform.localPosition.x - targetX) <= CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime)
                            {
                                cubeScript.transform.localPosition = new Vector3(targetX, cubeScript.transform.localPosition.y, cubeScript.transform.localPosition.z);
                                continue;
                            }
                        }
                        // This is the distance still to cover in the travel direction. A negative
                        // value means the centre lies behind the cube, so the full line width is
                        // added to go round. Example with colum 7 and tileWidth 80: x 40 and
                        // target 520 give -480 + 560 = 80.
                        speed = cubeScript.transform.localPosition.x - targetX;
                        if (speed < 0f)
                        {
                            speed += colum * tileWidth;
                        }
                        // Each frame covers 30% of what is left, so the cube eases in, but never
                        // less than the minimum step, so it keeps progressing into the snap
                        // window. From 160 units away at 60 frames per second the steps are 48,
                        // 33.6, 23.5 and so on until the 10-unit floor takes over.
                        speed *= SPEED_FACTOR_ACC;
                        if (speed < CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime)
                        {
                            speed = CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime;
                        }
                        cubeScript.transform.localPosition = new Vector3(cubeScript.transform.localPosition.x - speed, cubeScript.transform.localPosition.y, cubeScript.transform.localPosition.z);
                        // Leaving the left edge wraps to x = colum * tileWidth, the right end of
                        // the line. Continuing the example, x 40 steps by 24 to 16, then by 16.8
                        // to -0.8, is moved to 560, and eases down to 520.
                        if (cubeScript.transform.localPosition.x < 0)
                        {
                            cubeScript.transform.localPosition = new Vector3((colum - 1) * tileWidth + tileWidth, cubeScript.transform.localPosition.y, cubeScript.transform.localPosition.z);
                        }

                        bCubeMoved = true;
                    }
                    else
                    {
                        // Mirror of the branch above for travel towards higher x, snapping when
                        // the cube is at or below its centre within one step.
                        if (cubeScript.transform.localPosition.x <= targetX)
                        {
                            if ((targetX - cubeScript.transform.localPosition.x) <= CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime)
                            {
                                cubeScript.transform.localPosition = new Vector3(targetX, cubeScript.transform.localPosition.y, cubeScript.transform.localPosition.z);
                                continue;
                            }
                        }
                        speed = targetX - cubeScript.transform.localPosition.x;
                        if (speed < 0f)
                        {
                            speed += colum * tileWidth;
                        }
                        speed *= SPEED_FACTOR_ACC;
                        if (speed < CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime)
                        {
                            speed = CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime;
                        }
                        cubeScript.transform.localPosition = new Vector3(cubeScript.transform.localPosition.x + speed, cubeScript.transform.localPosition.y, cubeScript.transform.localPosition.z);
                        // Passing the right end of the line wraps the cube to x = 0.
                        if (cubeScript.transform.localPosition.x > (colum - 1) * tileWidth + tileWidth)
                        {
                            cubeScript.transform.localPosition = new Vector3(0, cubeScript.transform.localPosition.y, cubeScript.transform.localPosition.z);
                        }
                        bCubeMoved = true;
                    }
                }
            }
        }
        else if (_cubeDraggingDirection == 2)
        {
            // Direction 2 drags column _pressedCubeY. The same easing runs on the y axis over all
            // row cells, wrapping at 0 and at row * tileHeight.
            for (int i = 0; i < row; i++)
            {
                if (IsMovableCube(i, _pressedCubeY))
                {
                    GameCube cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    float targetY = cubeScript.GetCOX() * tileHeight + tileHeight / 2;
                    if (_cubeDraggingOffsetAmt > 0f)
                    {
                        if (cubeScript.transform.localPosition.y >= targetY)
                        {
                            if ((cubeScript.transform.localPosition.y - targetY) <= CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime)
                            {
                                cubeScript.transform.localPosition = new Vector3(cubeScript.transform.localPosition.x, targetY, cubeScript.transform.localPosition.z);
                                continue;
                            }
                        }
                        speed = cubeScript.transform.localPosition.y - targetY;
                        if (speed < 0f)
                        {
                            speed += row * tileHeight;
                        }
                        speed *= SPEED_FACTOR_ACC;
                        if (speed < CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime)
                        {
                            speed = CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime;
                        }
                        cubeScript.transform.localPosition = new Vector3(cubeScript.transform.localPosition.x, cubeScript.transform.localPosition.y - speed, cubeScript.transform.localPosition.z);
                        if (cubeScript.transform.localPosition.y < 0)
                        {
                            cubeScript.transform.localPosition = new Vector3(cubeScript.transform.localPosition.x, (row - 1) * tileHeight + tileHeight, cubeScript.transform.localPosition.z);
                        }
                        bCubeMoved = true;
                    }
                    else
                    {
                        if (cubeScript.transform.localPosition.y <= targetY)
                        {
                            if ((targetY - cubeScript.transform.localPosition.y) <= CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime)
                            {
                                cubeScript.transform.localPosition = new Vector3(cubeScript.transform.localPosition.x, targetY, cubeScript.transform.localPosition.z);
                                continue;
                            }
                        }
                        speed = targetY - cubeScript.transform.localPosition.y;
                        if (speed < 0f)
                        {
                            speed += row * tileHeight;
                        }
                        speed *= SPEED_FACTOR_ACC;
                        if (speed < CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime)
                        {
                            speed = CUBE_DRAG_REVERT_MAX_SPEED * Time.deltaTime;
                        }
                        cubeScript.transform.localPosition = new Vector3(cubeScript.transform.localPosition.x, cubeScript.transform.localPosition.y + speed, cubeScript.transform.localPosition.z);
                        if (cubeScript.transform.localPosition.y > (row - 1) * tileHeight + tileHeight)
                        {
                            cubeScript.transform.localPosition = new Vector3(cubeScript.transform.localPosition.x, 0, cubeScript.transform.localPosition.z);
                        }
                        bCubeMoved = true;
                    }
                }
            }

        }

        // The revert stops only once every cube of the line snapped or was already home this
        // frame.
        if (!bCubeMoved)
        {
            CubeReverting = false;
        }
    }

    /// <summary>
    /// Ends a touch on the board. With no drag under way it only drops the press. A release on a
    /// cell that shares neither row nor column with the pressed cube returns at once, leaving the
    /// drag and press as they are. Otherwise the dragged layout is tested: a match is committed and
    /// spends one move, and no match starts the revert. In both cases the drag state is cleared and
    /// lastMatchTime restarts Update's hint idle timer.
    /// </summary>
    public void NotifyCubeRelease(int xCo , int yCo)
    {
        // Set to true to trace the release in the log.
        bool bLog = false;
        if (bLog)
        {
            Debug.Log("NotifyCubeRelease  enter ==========================");
            Debug.Log("NotifyCubeRelease  pressed xy=[" + _pressedCubeX + "," + _pressedCubeY + "]");
        }
        if (false == CubeDragging)
        {
            if (bLog)
            {
                Debug.Log("NotifyCubeRelease  !CubeDragging");
            }
            _mousePress = false;
            return;
        }

        if (xCo != _pressedCubeX && yCo != _pressedCubeY)
        {
            if (bLog)
            {
                Debug.Log("NotifyCubeRelease  xCo != _pressedCubeX && yCo != _pressedCubeY");
            }
            return;
        }

        // CheckDragMatch leaves _data and cubesScriptReflection as they were; only its answer and
        // the hint state come out of it.
        if (CheckDragMatch())
        {
            // A new move starts its own chain: the combo count and score factor start again and
            // the per-move records are cleared.
            matchCombo = 0;
            ResetBackgroundBlockFlags();
            lastMatchTime = System.DateTime.Now;
            scoreFactor = 1;
            ResetCubesOutputNums();
            StageManager.GetInstance().StageMoves--;
            BossManager.GetInstance().UpdateAttackCounter();
            // Arms Update's cascade, which eliminates runs only once HaveMovingCubes reports
            // nothing moving; the cubes are started towards their new cells below.
            _checkFruitsMovingFlag = true;
            _userDragMatched = false;
            BugDestroyed = false;

            ResetStoreTrappedTargetsEx();

            // Each movable cube takes its drag destination as its game cell, and StartMove(1f)
            // sends it there.
            if (_cubeDraggingDirection == 1)
            {
                for (int i = 0; i < colum; i++)
                {
                    if (IsMovableCube(_pressedCubeX, i))
                    {
                        GameCube cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                        cubeScript.SetGameCoordinate(cubeScript.GetCOX(), cubeScript.DragCurrentY);
                        cubeScript.StartMove(1f);
                    }
                }
            }
            else if (_cubeDraggingDirection == 2)
            {
                // A vertical commit walks only the nine rows of the view window.
                for(int i=_currentWindowStartRow;i<_currentWindowStartRow+9;i++)
                {
                    if (IsMovableCube(i, _pressedCubeY))
                    {
                        GameCube cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                        cubeScript.SetGameCoordinate(cubeScript.DragCurrentX, cubeScript.GetCOY());
                        cubeScript.StartMove(1f);
                    }
                }
            }
            MessageWindow.GetInstance().CloseTrainingBanner();
            GameHint.GetInstance().Hide();
            HideHintDrag();
        }
        else
        {
            // Always true here, since a release with no drag returned above; a failed drag hands
            // the line to UpdateCubeReverting.
            if (CubeDragging)
            {
                if (bLog)
                {
                    Debug.Log("NotifyCubeRelease  set CubeReverting = TRUE");
                }
                CubeReverting = true;
            }
        }
        if (bLog)
        {
            Debug.Log("NotifyCubeRelease  leave");
        }
        // Both outcomes end the drag; a revert, if started, runs on its own flag.
        _mousePress = false;
        CubeDragging = false;
        StopDragHightlight();
        lastMatchTime = System.DateTime.Now;
    }

    /// <summary>
    /// Tests whether the destinations already stored in the cubes' DragCurrentY or DragCurrentX
    /// would make a run. The direction is passed in and CubeDragging is not needed, so it can judge
    /// a shift laid out by UpdateDraggingCubesExMove. It answers false when
    /// _cubeDraggingOffsetBlocks is zero or less. On a hit it stores the move as a hint with
    /// StoreHint2 and sets _hintValid; the board arrays are restored before every return.
    /// </summary>
    public bool CheckDragMatchEx(int direction)
    {
        if (_cubeDraggingOffsetBlocks <= 0)
        {
            return false;
        }
        // Snapshots of the line are needed because the shift is written in place: without them a
        // cell could be overwritten before its old value is read.
        int[] tempRowData = new int[colum];
        int[] tempColumData = new int[row];
        GameCube[] tempRowCubeScripts = new GameCube[colum];
        GameCube[] tempColumCubeScripts = new GameCube[row];

        if (direction == 1)
        {
            for (int i = 0; i < colum; i++)
            {
                tempRowData[i] = _data[_pressedCubeX, i];
                tempRowCubeScripts[i] = cubesScriptReflection[_pressedCubeX, i];
            }
            // Cubes that cannot move are not written, so they keep their cells; the movable ones
            // fill the movable cells in their shifted order.
            for (int i = 0; i < colum; i++)
            {
                if (IsMovableCube(_pressedCubeX, i))
                {
                    GameCube cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    _data[_pressedCubeX, cubeScript.DragCurrentY] = tempRowData[i];
                    cubesScriptReflection[_pressedCubeX, cubeScript.DragCurrentY] = tempRowCubeScripts[i];
                }
            }
            for (int i = 0; i < colum; i++)
            {
                if (IsMovableCube(_pressedCubeX, i))
                {
                    GameCube cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    // A cube for which IsMusked holds is not tested as the source of a run.
                    if (true == cubeScript.IsMusked())
                    {
                        continue;
                    }
                    // The first moved cube whose destination completes a run wins. The hint
                    // records its old cell (pressed row, i), its new cell and its type.
                    if (CheckIfCanSwitchSingle(_pressedCubeX, cubeScript.DragCurrentY, _data[_pressedCubeX, cubeScript.DragCurrentY]))
                    {
                        StoreHint2(_pressedCubeX, i, _pressedCubeX, cubeScript.DragCurrentY, _data[_pressedCubeX, cubeScript.DragCurrentY]);
                        for (int j = 0; j < colum; j++)
                        {
                            _data[_pressedCubeX, j] = tempRowData[j];
                            cubesScriptReflection[_pressedCubeX, j] = tempRowCubeScripts[j];
                        }
                        _hintValid = true;
                        return true;
                    }
                }
            }
            // With no run, the line is put back unchanged.
            for (int i = 0; i < colum; i++)
            {
                _data[_pressedCubeX, i] = tempRowData[i];
                cubesScriptReflection[_pressedCubeX, i] = tempRowCubeScripts[i];
            }
        }
        else if (direction == 2)
        {
            // Vertically, only the nine window rows are copied, shifted and restored, and the
            // snapshots are indexed by board row.
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow+9; i++)
            {
                tempColumData[i] = _data[i, _pressedCubeY];
                tempColumCubeScripts[i] = cubesScriptReflection[i, _pressedCubeY];
            }
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                if (IsMovableCube(i, _pressedCubeY))
                {
                    GameCube cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    _data[cubeScript.DragCurrentX, _pressedCubeY] = tempColumData[i];
                    cubesScriptReflection[cubeScript.DragCurrentX, _pressedCubeY] = tempColumCubeScripts[i];
                }
            }
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                if (IsMovableCube(i, _pressedCubeY))
                {
                    GameCube cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    if (true == cubeScript.IsMusked())
                    {
                        continue;
                    }
                    if (CheckIfCanSwitchSingle(cubeScript.DragCurrentX, _pressedCubeY, _data[cubeScript.DragCurrentX, _pressedCubeY]))
                    {
                        StoreHint2(i, _pressedCubeY, cubeScript.DragCurrentX, _pressedCubeY, _data[cubeScript.DragCurrentX, _pressedCubeY]);
                        for (int j = _currentWindowStartRow; j < _currentWindowStartRow + 9; j++)
                        {
                            _data[j, _pressedCubeY] = tempColumData[j];
                            cubesScriptReflection[j, _pressedCubeY] = tempColumCubeScripts[j];
                        }
                        _hintValid = true;
                        return true;
                    }
                }
            }
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                _data[i, _pressedCubeY] = tempColumData[i];
                cubesScriptReflection[i, _pressedCubeY] = tempColumCubeScripts[i];
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the same test as CheckDragMatchEx, but on the live drag. It needs CubeDragging, takes
    /// the direction from _cubeDraggingDirection, and walks every row of a dragged column rather
    /// than the view window. Example: a cube of row 3 at column 1 whose DragCurrentY is 4 has its
    /// type and script written into cell (3, 4). If CheckIfCanSwitchSingle finds a run there, the
    /// answer is true and NotifyCubeRelease commits.
    /// </summary>
    public bool CheckDragMatch()
    {
        if (!CubeDragging)
        {
            return false;
        }
        if (_cubeDraggingOffsetBlocks <= 0)
        {
            return false;
        }
        int[] tempRowData = new int[colum];
        int[] tempColumData = new int[row];
        GameCube[] tempRowCubeScripts = new GameCube[colum];
        GameCube[] tempColumCubeScripts = new GameCube[row];
        bool bLog = false;
        if (bLog)
        {
            Debug.Log("CheckDragMatch enter ===========");
        }
        if (_cubeDraggingDirection == 1)
        {
            for (int i = 0; i < colum; i++)
            {
                tempRowData[i] = _data[_pressedCubeX, i];
                tempRowCubeScripts[i] = cubesScriptReflection[_pressedCubeX, i];
                if (bLog)
                {
                    Debug.Log("tempRowData[" + i + "] = " + tempRowData[i]);
                }
            }
            // Only movable cubes are written, so fixed cells keep their own type during the test.
            for (int i = 0; i < colum; i++)
            {
                if (IsMovableCube(_pressedCubeX, i))
                {
                    GameCube cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    _data[_pressedCubeX, cubeScript.DragCurrentY] = tempRowData[i];
                    cubesScriptReflection[_pressedCubeX, cubeScript.DragCurrentY] = tempRowCubeScripts[i];
                    if (bLog)
                    {
                        Debug.Log("data[" + cubeScript.DragCurrentY + "] = " + _data[_pressedCubeX, cubeScript.DragCurrentY]);
                    }
                }
            }
            for (int i = 0; i < colum; i++)
            {
                if (IsMovableCube(_pressedCubeX, i))
                {
                    GameCube cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    if (true == cubeScript.IsMusked())
                    {
                        continue;
                    }
                    // The line is restored before returning true, so the commit works from the
                    // unchanged arrays.
                    if (CheckIfCanSwitchSingle(_pressedCubeX, cubeScript.DragCurrentY, _data[_pressedCubeX, cubeScript.DragCurrentY]))
                    {
                        StoreHint2(_pressedCubeX, i, _pressedCubeX, cubeScript.DragCurrentY, _data[_pressedCubeX, cubeScript.DragCurrentY]);
                        for (int j = 0; j < colum; j++)
                        {
                            _data[_pressedCubeX, j] = tempRowData[j];
                            cubesScriptReflection[_pressedCubeX, j] = tempRowCubeScripts[j];
                        }
                        _hintValid = true;
                        return true;
                    }
                }
            }
            for (int i = 0; i < colum; i++)
            {
                _data[_pressedCubeX, i] = tempRowData[i];
                cubesScriptReflection[_pressedCubeX, i] = tempRowCubeScripts[i];
            }
        }
        else if (_cubeDraggingDirection == 2)
        {
            // Every row of the column is snapshot, shifted and restored here, not only the window
            // rows.
            for (int i = 0; i < row; i++)
            {
                tempColumData[i] = _data[i, _pressedCubeY];
                tempColumCubeScripts[i] = cubesScriptReflection[i, _pressedCubeY];
            }
            for (int i = 0; i < row; i++)
            {
                if (IsMovableCube(i, _pressedCubeY))
                {
                    GameCube cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    _data[cubeScript.DragCurrentX, _pressedCubeY] = tempColumData[i];
                    cubesScriptReflection[cubeScript.DragCurrentX, _pressedCubeY] = tempColumCubeScripts[i];
                }
            }
            for (int i = 0; i < row; i++)
            {
                if (IsMovableCube(i, _pressedCubeY))
                {
                    GameCube cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    if (true == cubeScript.IsMusked())
                    {
                        continue;
                    }
                    if (CheckIfCanSwitchSingle(cubeScript.DragCurrentX, _pressedCubeY, _data[cubeScript.DragCurrentX, _pressedCubeY]))
                    {
                        StoreHint2(i, _pressedCubeY, cubeScript.DragCurrentX, _pressedCubeY, _data[cubeScript.DragCurrentX, _pressedCubeY]);
                        for (int j = 0; j < row; j++)
                        {
                            _data[j, _pressedCubeY] = tempColumData[j];
                            cubesScriptReflection[j, _pressedCubeY] = tempColumCubeScripts[j];
                        }
                        _hintValid = true;
                        return true;
                    }
                }
            }
            for (int i = 0; i < row; i++)
            {
                _data[i, _pressedCubeY] = tempColumData[i];
                cubesScriptReflection[i, _pressedCubeY] = tempColumCubeScripts[i];
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the same trial shift as CheckDragMatch during a drag and returns nothing. It calls
    /// CheckIfCanSwitchSingleShowHighLight for every moved cube for which IsMusked does not hold,
    /// rather than stopping at the first. The line is restored at the end, so the board arrays come
    /// out unchanged. A vertical drag is checked only over the view window.
    /// </summary>
    public void CheckDragMatchShowHighlight()
    {
        if (!CubeDragging)
        {
            return;
        }
        if (_cubeDraggingOffsetBlocks <= 0)
        {
            return;
        }
        int[] tempRowData = new int[colum];
        int[] tempColumData = new int[row];
        GameCube[] tempRowCubeScripts = new GameCube[colum];
        GameCube[] tempColumCubeScripts = new GameCube[row];
        bool bLog = false;
        if (bLog)
        {
            Debug.Log("CheckDragMatchShowHighlight enter ===========");
        }
        if (_cubeDraggingDirection == 1)
        {
            for (int i = 0; i < colum; i++)
            {
                tempRowData[i] = _data[_pressedCubeX, i];
                tempRowCubeScripts[i] = cubesScriptReflection[_pressedCubeX, i];
                if (bLog)
                {
                    Debug.Log("tempRowData[" + i + "] = " + tempRowData[i]);
                }
            }
            for (int i = 0; i < colum; i++)
            {
                if (IsMovableCube(_pressedCubeX, i))
                {
                    GameCube cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    _data[_pressedCubeX, cubeScript.DragCurrentY] = tempRowData[i];
                    cubesScriptReflection[_pressedCubeX, cubeScript.DragCurrentY] = tempRowCubeScripts[i];
                    if (bLog)
                    {
                        Debug.Log("data[" + cubeScript.DragCurrentY + "] = " + _data[_pressedCubeX, cubeScript.DragCurrentY]);
                    }
                }
            }
            for (int i = 0; i < colum; i++)
            {
                if (IsMovableCube(_pressedCubeX, i))
                {
                    GameCube cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    if (true == cubeScript.IsMusked())
                    {
                        continue;
                    }
                    if (CheckIfCanSwitchSingleShowHighLight(_pressedCubeX, cubeScript.DragCurrentY, _data[_pressedCubeX, cubeScript.DragCurrentY]))
                    {

                    }
                }
            }
            for (int i = 0; i < colum; i++)
            {
                _data[_pressedCubeX, i] = tempRowData[i];
                cubesScriptReflection[_pressedCubeX, i] = tempRowCubeScripts[i];
            }
        }
        else if (_cubeDraggingDirection == 2)
        {
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                tempColumData[i] = _data[i, _pressedCubeY];
                tempColumCubeScripts[i] = cubesScriptReflection[i, _pressedCubeY];
            }
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                if (IsMovableCube(i, _pressedCubeY))
                {
                    GameCube cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    _data[cubeScript.DragCurrentX, _pressedCubeY] = tempColumData[i];
                    cubesScriptReflection[cubeScript.DragCurrentX, _pressedCubeY] = tempColumCubeScripts[i];
                }
            }
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                if (IsMovableCube(i, _pressedCubeY))
                {
                    GameCube cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    if (true == cubeScript.IsMusked())
                    {
                        continue;
                    }
                    if (CheckIfCanSwitchSingleShowHighLight(cubeScript.DragCurrentX, _pressedCubeY, _data[cubeScript.DragCurrentX, _pressedCubeY]))
                    {

                    }
                }
            }
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                _data[i, _pressedCubeY] = tempColumData[i];
                cubesScriptReflection[i, _pressedCubeY] = tempColumCubeScripts[i];
            }
        }

    }

    /// <summary>
    /// Starts a touch on the cube at (xCo, yCo) and arms the drag by setting _mousePress, which
    /// NotifyCubeDrag needs. The pressed cell and script are recorded before any check, so even a
    /// refused press replaces them; EliminateRuns reads _pressedCubeScript. The press is refused
    /// while the game is paused or losing, during a revert or drag, out of moves, outside the
    /// window rows, during victory or boss attacks, while the window scrolls, with a result
    /// pending, while cubes move or are destroyed, or on a chained cell.
    /// </summary>
    public void NotifyCubePress(int xCo ,int yCo, GameCube cubeS, Vector3 startP)
    {
        bool bLog = false;
        if (bLog)
        {
            Debug.Log("NotifyCubePress  [" + xCo + "," + yCo + "]");
        }

        _pressedCubeX = xCo;
        _pressedCubeY = yCo;
        _pressedCubeScript = cubeS;

        if (false == _gamePlaying || _loseAnimingFlag)
        {
            return;
        }

        if (CubeReverting)
        {
            return;
        }
        if (CubeDragging)
        {
            return;
        }
        // Out of moves, the press is always refused. It also runs CheckLose, unless a lose check
        // is already pending, and marks the loss when CheckLose agrees.
        if (StageManager.GetInstance().StageMoves <= 0)
        {
            if (StageManager.GetInstance().IsPendingCheckLose() == false)
            {
                if (StageManager.GetInstance().CheckLose())
                {
                    GameLosePending();
                    return;
                }
            }
            return;
        }
        // xCo is the board row; only the nine rows from _currentWindowStartRow are in view and can
        // be pressed.
        if (!(xCo >= _currentWindowStartRow && xCo < _currentWindowStartRow + 9))
        {
            return;
        }
        if (victoryAnimingFlag || _victoryDialogAniming)
        {
            return;
        }
        if (BossAtttacking)
        {
            return;
        }
        if (BossManager.GetInstance().Attacking)
        {
            return;
        }
        if (IsViewWindowMoving())
        {
            PrintDebugMessage("GameEngine NotifyCubePress ViewWindow moving");
            return;
        }

        if (_pendingGameLose || _pendingGameVictory || _gamePendingV)
        {
            PrintDebugMessage("GameEngine NotifyCubePress _pendingGameVictory");
            return;
        }

        if (HaveMovingCubesEx())
        {
            PrintDebugMessage("GameEngine NotifyCubePress HaveMovingCubes");
            return;
        }

        if (DestroyingCubes)
        {
            PrintDebugMessage("GameEngine NotifyCubePress DestroyingCubes");
            return;
        }

        if (ISDestroying(xCo, yCo))
        {
            PrintDebugMessage("GameEngine NotifyCubePress ISDestroying(xCo,yCo)");
            return;
        }

        if (IsCubeChained(xCo, yCo))
        {
            PrintDebugMessage("GameEngine NotifyCubePress BackgroundBlockDChain");
            return;
        }
        
        // Checked again with moves left, so a board that CheckLose judges lost ends here too.
        if (StageManager.GetInstance().CheckLose())
        {
            GameLosePending();
            return;
        }

        if (true)
        {
            if (bLog)
            {
                Debug.Log("NotifyCubePressed  pressed xy=[" + _pressedCubeX + "," + _pressedCubeY + "]");
            }
            // Restarts Update's idle timer so the hint stays hidden while the player acts; the
            // press point becomes the origin of every drag offset.
            lastMatchTime = System.DateTime.Now;
            _touchStartPosition = startP;
            _lastTouchPosition = startP;
            _mousePress = true;
        }
    }

    /// <summary>
    /// The touch moves while a press is held: the first move that shows a direction starts the drag
    /// of the pressed row or column, and every move slides it by the offset from the press.
    /// </summary>
    public void NotifyCubeDrag(Vector3 position)
    {
        if (!_mousePress)
        {
            return;
        }
        _lastTouchPosition = position;
        if (!CubeDragging)
        {
            // Until CheckDirection returns a non-zero direction the drag does not start, and the
            // press stays armed so a later move can try again.
            _cubeDraggingDirection = CheckDirection(_touchStartPosition, position);
            if (_cubeDraggingDirection == 0)
            {
                return;
            }
            CubeDragging = true;
            StartDragHightlight();
        }
        // The offset is taken from the press point, not from the previous move, so each call
        // places the line from the same origin.
        UpdateDraggingCubes(GetDraggedOffsetAmt(_touchStartPosition, position));
    }

    /// <summary>
    /// True when row r has at least one cube a drag could shift; all colum cells are scanned.
    /// </summary>
    public bool HaveMovableCubeRow(int r)
    {
        for (int i=0;i<colum;i++)
        {
            if(IsMovableCube(r , i))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// The same test for column c, over every row rather than only the view window.
    /// </summary>
    public bool HaveMovableCubeColum(int c)
    {
        for (int i=0;i<row;i++)
        {
            if (IsMovableCube(i, c))
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// A cube can fall into an empty cell when it is in bounds, present in both _cubeData and
    /// cubesScriptReflection, and not fixed. Unlike IsMovableCube, this lets diamonds, enemies and
    /// the other non-draggable kinds fall.
    /// </summary>
    public bool IsFallableCube(int xCo , int yCo)
    {
        if (xCo < 0 || xCo >= row) {
            return false;
        }
        if (yCo < 0 || yCo >= colum) {
            return false;
        }
        if(_cubeData[xCo,yCo] == null){
            return false;
        }
        
        if (cubesScriptReflection[xCo, yCo] == null)
        {
            return false;
        }
        GameCube tScript  = _cubeData[xCo,yCo].GetComponent(typeof(GameCube)) as GameCube;
        if(true == tScript.IsFixedCube()){
            return false;
        }
        return true;
    }
    
    /// <summary>
    /// A cell is empty when it is no wall and no cube script is registered there;
    /// CheckEmptyCubeSlide fills such cells from above. Negative coordinates answer false.
    /// </summary>
    public bool IsEmptyCube(int xCo , int yCo)
    {
        if (xCo < 0 || xCo > row)
        {
            return false;
        }
        if (yCo < 0 || yCo > colum)
        {
            return false;
        }
        if (StageManager.GetInstance().BackgroundBlockWall(xCo, yCo))
        {
            return false;
        }
        if (HaveCubeWithTarget(xCo, yCo))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// A cube shifts with a drag only when it is in bounds, present, and not fixed, diamond, enemy,
    /// piggy, eggy, UFO or ball. The others hold their cells while the rest of the line moves past
    /// them.
    /// </summary>
    public bool IsMovableCube(int xCo , int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return false;
        }
        GameCube tScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        if (true == tScript.IsFixedCube())
        {
            return false;
        }
        if (true == tScript.IsDiamondCube())
        {
            return false;
        }
        if (true == tScript.IsEnemyCube())
        {
            return false;
        }
        if (true == tScript.IsPiggyCube())
        {
            return false;
        }
        if (true == tScript.IsEggyCube())
        {
            return false;
        }
        if (true == tScript.IsUFOCube())
        {
            return false;
        }
        if (true == tScript.IsBallCube())
        {
            return false;
        }
        return true;

    }

    /// <summary>
    /// Lays out a shift of moveBlocks steps for line rc without a touch. rc becomes the pressed row
    /// (direction 1) or column (direction 2). Each movable cube's destination is its current cell
    /// advanced moveBlocks times, each advance jumping to the next movable cell towards a higher
    /// index, with wraparound. Example with colum 7, column 2 fixed and moveBlocks 2: column 1 goes
    /// to 3 then 4, and column 6 goes to 0 then 1. The result is a cyclic shift over the movable
    /// cells, ready for CheckDragMatchEx.
    /// </summary>
    public void UpdateDraggingCubesExMove(int direction, int moveBlocks, int rc)
    {
        GameCube cubeScript;
        int[] tempRowData = new int[colum];
        int[] tempColumData = new int[row];

        int lookCurrCell;

        if (direction == 1)
        {
            _pressedCubeX = rc;
            for (int i = 0; i < colum; i++)
            {
                // A 1 marks a movable cell; only these can receive a cube.
                tempRowData[i] = 0;
                if (IsMovableCube(_pressedCubeX,i))
                {
                    tempRowData[i] = 1;
                }
            }

            for (int i = 0; i < colum; i++)
            {
                if (IsMovableCube(_pressedCubeX, i))
                {
                    cubeScript = _cubeData[_pressedCubeX, i].GetComponent(typeof(GameCube)) as GameCube;
                    // Set inside the loop, so it changes only when the line has at least one
                    // movable cube.
                    _cubeDraggingOffsetBlocks = moveBlocks;
                    lookCurrCell = cubeScript.GetCOY();
                    for (int j = 0; j < moveBlocks; j++)
                    {
                        // One advance takes at most colum tries. Because the cube's own cell is
                        // movable, the search always stops, at worst back where it began. A
                        // moveBlocks of zero or less leaves the destination at the cube's own
                        // cell.
                        for (int k = 0; k < colum; k++)
                        {
                            lookCurrCell++;
                            if (lookCurrCell >= colum)
                            {
                                lookCurrCell = 0;
                            }
                            if (tempRowData[lookCurrCell] == 1)
                            {
                                break;
                            }
                        }
                    }
                    cubeScript.DragCurrentY = lookCurrCell;
                }
            }
        }
        else if (direction == 2)
        {
            _pressedCubeY = rc;
            // Vertically, only the window rows are marked, and advances wrap from
            // _currentWindowStartRow + 9 back to _currentWindowStartRow.
            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                tempColumData[i] = 0;
                if (IsMovableCube(i, _pressedCubeY))
                {
                    tempColumData[i] = 1;
                }
            }

            for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
            {
                if (IsMovableCube(i, _pressedCubeY))
                {
                    cubeScript = _cubeData[i, _pressedCubeY].GetComponent(typeof(GameCube)) as GameCube;
                    _cubeDraggingOffsetBlocks = moveBlocks;
                    lookCurrCell = cubeScript.GetCOX();
                    for (int j = 0; j < moveBlocks; j++)
                    {
                        for (int k = _currentWindowStartRow; k < _currentWindowStartRow+9; k++)
                        {
                            lookCurrCell++;
                            if (lookCurrCell >= _currentWindowStartRow + 9)
                            {
                                lookCurrCell = _currentWindowStartRow;
                            }
                            if (tempColumData[lookCurrCell] == 1)
                            {
                                break;
                            }
                        }
                    }
                    cubeScript.DragCurrentX = lookCurrCell;
                }
            }
        }
    }

    /// <summary>
    /// True when no other registered cube in the given cube's row, skipping those for which
    /// IsNonDraggingCube holds, lies at a smaller local x. A cube alone in its row counts as most
    /// left. When the given cube is a diamond, every other cube is passed over and the answer is
    /// true.
    /// </summary>
    private bool IsMostLeftCube(GameCube cubeScript)
    {
        GameCube script;
        for (int i = 0; i < colum; i++)
        {
            script = GetCubeScriptWithTarget(cubeScript.GetCOX(), i );
            if (script == null)
            {
                continue;
            }
            if (script.Equals(cubeScript))
            {
                continue;
            }
            if (true == script.IsNonDraggingCube())
            {
                continue;
            }
            if (true == cubeScript.IsDiamondCube())
            {
                continue;
            }
            if (script.transform.localPosition.x < cubeScript.transform.localPosition.x)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Mirror of IsMostLeftCube: false when another such cube in the row lies at a greater local x.
    /// </summary>
    private bool IsMostRightCube(GameCube cubeScript)
    {
        GameCube script;
        for (int i = 0; i < colum; i++)
        {
            script = GetCubeScriptWithTarget(cubeScript.GetCOX(), i );
            if (script == null)
            {
                continue;
            }
            if (script.Equals(cubeScript))
            {
                continue;
            }
            if (true == script.IsNonDraggingCube())
            {
                continue;
            }
            if (true == cubeScript.IsDiamondCube())
            {
                continue;
            }
            if (script.transform.localPosition.x > cubeScript.transform.localPosition.x)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Scans the window rows of the cube's column and answers false when another cube, not one for
    /// which IsNonDraggingCube holds, has a greater local y. A greater y is a higher board row,
    /// since GetCubePosition places row x at y = x * tileHeight + tileHeight / 2.
    /// </summary>
    private bool IsMostTopCube(GameCube cubeScript)
    {
        GameCube script;
        for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
        {
            script = GetCubeScriptWithTarget(i, cubeScript.GetCOY());
            if (script == null)
            {
                continue;
            }
            if (script.Equals(cubeScript))
            {
                continue;
            }
            if (true == script.IsNonDraggingCube())
            {
                continue;
            }
            if (true == cubeScript.IsDiamondCube())
            {
                continue;
            }
            if (script.transform.localPosition.y > cubeScript.transform.localPosition.y)
            {
                return false;
            }
        }
        return true;
    }
}
