/*
 * Handles the feedback around moves: combo banners, boss-attack bullets, drag and arrow hints, and
 * the checks for whether any move is left or any cube is still moving. Positions are (x, y) pairs
 * in which x runs along the board's first index and is limited to a nine-line window starting at
 * _currentWindowStartRow, and y runs from 0 to colum-1. _data, _cubeData, cubesTypeReflection and
 * cubesScriptReflection are read at these positions. StoreHint and StoreHint2 fill the hint fields
 * that ShowHint, ShowHint2 and ShowHintDrag read later, so a store must come before its show. The
 * Notify methods respond when a cube finishes an arrow move, is unmasked or is unchained, by
 * raising pending-check flags or by dropping the piece.
 */
using System.Collections;
using UnityEngine;


public partial class GameEngine : MonoBehaviour
{
    /// <summary>
    /// Picks a sound and a two-sprite banner from matchCombo. Each value from 2 through 6 has its
    /// own sound and text sprite, and any value above 6 reuses the sound and text of case 6. Each
    /// banner that is shown resets matchCombo to 0. A value of 1, 0 or below shows nothing and
    /// leaves the counter as it is, so the count carries into the next call. Nothing at all happens
    /// while _gamePlaying is false.
    /// </summary>
    public void ShowComboText()
    {
        if (!_gamePlaying)
        {
            return;
        }
        if (matchCombo > 6)
        {
            MusicManager.GetInstance().PlaySE(36, 100, 2);

            // Both sprites are cloned from victorySpritePrefab, parented to the power panel and
            // start at zero scale. Subtracting the panel's local position from 320 and 420 cancels
            // the panel's own offset, and z is set to -10.
            GameObject go = Instantiate(victorySpritePrefab) as GameObject;
            go.transform.parent = _powerPanel.transform;
            go.transform.localScale = new Vector3(0, 0, 0);
            go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                420 - _powerPanel.transform.localPosition.y, -10);

            // The background sprite gets depth 34 and the text sprite gets depth 35, one above it.
            // The text also uses a larger InYOffsetPos (80 against 1) and a longer LastTime (0.55
            // s against 0.40 s), with the same 0.4 s InTime.
            SpriteUpInDownOut1 ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
            ss.SpriteName = "ComboTextBg";
            ss.Depth = 34;
            ss.InYOffsetPos = 1;
            ss.InTime = 0.4f;
            ss.LastTime = 0.40f;

            go = Instantiate(victorySpritePrefab) as GameObject;
            go.transform.parent = _powerPanel.transform;
            go.transform.localScale = new Vector3(0, 0, 0);
            go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                420 - _powerPanel.transform.localPosition.y, -10);

            ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
            ss.SpriteName = "ComboTextUnblievable";
            ss.Depth = 35;
            ss.InYOffsetPos = 80;
            ss.InTime = 0.4f;
            ss.LastTime = 0.55f;
            // Resetting here means a combo above 6 is shown once, and counting starts again from
            // zero.
            matchCombo = 0;
        }
        else
        {
            switch (matchCombo)
            {
                // A combo of 1 gets no sound or banner and is not reset, so the next call sees the
                // count as it stands.
                case 1:
                    {
                        break;
                    }
                case 2:
                    {
                        MusicManager.GetInstance().PlaySE(32, 100, 2);

                        GameObject go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);

                        SpriteUpInDownOut1 ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
                        ss.SpriteName = "ComboTextBg";
                        ss.Depth = 34;
                        ss.InYOffsetPos = 1;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.40f;

                        go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);
                        ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;

                        ss.SpriteName = "ComboTextGood";
                        ss.Depth = 35;
                        ss.InYOffsetPos = 80;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.55f;
                        matchCombo = 0;
                        break;
                    }
                case 3:
                    {
                        MusicManager.GetInstance().PlaySE(33, 100, 2);

                        GameObject go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);

                        SpriteUpInDownOut1 ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
                        ss.SpriteName = "ComboTextBg";
                        ss.Depth = 34;
                        ss.InYOffsetPos = 1;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.40f;

                        go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);
                        ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;

                        ss.SpriteName = "ComboTextGreat";
                        ss.Depth = 35;
                        ss.InYOffsetPos = 80;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.55f;
                        matchCombo = 0;
                        break;
                    }
                case 4:
                    {
                        MusicManager.GetInstance().PlaySE(34, 100, 2);

                        GameObject go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);

                        SpriteUpInDownOut1 ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
                        ss.SpriteName = "ComboTextBg";
                        ss.Depth = 34;
                        ss.InYOffsetPos = 1;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.40f;

                        go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);
                        ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;

                        ss.SpriteName = "ComboTextExcellent";
                        ss.Depth = 35;
                        ss.InYOffsetPos = 80;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.55f;
                        matchCombo = 0;
                        break;
                    }
                case 5:
                    {
                        MusicManager.GetInstance().PlaySE(35, 100, 2);

                        GameObject go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);

                        SpriteUpInDownOut1 ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
                        ss.SpriteName = "ComboTextBg";
                        ss.Depth = 34;
                        ss.InYOffsetPos = 1;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.40f;

                        go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);
                        ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;

                        ss.SpriteName = "ComboTextAmazing";
                        ss.Depth = 35;
                        ss.InYOffsetPos = 80;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.55f;
                        matchCombo = 0;
                        break;
                    }
                case 6:
                    {
                        MusicManager.GetInstance().PlaySE(36, 100, 2);

                        GameObject go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);

                        SpriteUpInDownOut1 ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;
                        ss.SpriteName = "ComboTextBg";
                        ss.Depth = 34;
                        ss.InYOffsetPos = 1;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.40f;

                        go = Instantiate(victorySpritePrefab) as GameObject;
                        go.transform.parent = _powerPanel.transform;
                        go.transform.localScale = new Vector3(0, 0, 0);
                        go.transform.localPosition = new Vector3(320 - _powerPanel.transform.localPosition.x,
                            420 - _powerPanel.transform.localPosition.y, -10);
                        ss = go.GetComponent(typeof(SpriteUpInDownOut1)) as SpriteUpInDownOut1;

                        ss.SpriteName = "ComboTextUnblievable";
                        ss.Depth = 35;
                        ss.InYOffsetPos = 80;
                        ss.InTime = 0.4f;
                        ss.LastTime = 0.55f;
                        matchCombo = 0;
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Calls TrappedRefill on every cube in allCubes whose Trapped flag is set. Untrapped cubes are
    /// left alone. Each element is expected to carry a GameCube component.
    /// </summary>
    public void ResetCubesOutputNums()
    {
        GameCube cs;
        foreach (GameObject _cube in allCubes)
        {
            cs = _cube.GetComponent(typeof(GameCube)) as GameCube;
            if (cs.Trapped)
            {
                cs.TrappedRefill();
            }
        }
    }

    /// <summary>
    /// Count of boss bullets in flight. BossAtttacking reads it as true for any value above 0, so
    /// the attack counts as over only once this returns to 0 or below.
    /// </summary>
    public int FlyingBossBullet
    {
        get
        {
            return flyingBossBullet;
        }
        set
        {
            flyingBossBullet = value;
        }
    }

    public bool BossAtttacking { get { return (flyingBossBullet > 0); } }

    /// <summary>
    /// Raises _bossAttackingFlag for 0.75 seconds after an attack starts, then clears it. The
    /// method is started by name, so renaming it breaks the StartCoroutine call below.
    /// </summary>
    private IEnumerator InvokeBossAttackCo()
    {
        _bossAttackingFlag = true;
        Debug.Log("InvokeBossAttackCo  enter  ");
        yield return new WaitForSeconds(0.75f);
        _bossAttackingFlag = false;
        Debug.Log("InvokeBossAttackCo  leave  ");
    }

    /// <summary>
    /// Fires targetNum bullets from the boss anchor at random fruit cells. Each bullet gets a
    /// random type from 1 to targetTypeNum. After any request with a positive targetNum, it raises
    /// _bossAttackingFlag for a short time through InvokeBossAttackCo.
    /// </summary>
    public void InvokeBossAttack(int targetNum, int targetTypeNum)
    {
        Debug.Log("InvokeBossAttack  enter  " + "targetnum=" + targetNum + ", targetTyepNum=" + targetTypeNum);
        // Runs before any target is chosen, so its effect is in place when the random picks are
        // made.
        CheckDisappearAfterBossAttack();
        GameObject bullet;
        BossAttackBulletScript bulletScript;
        int x, y;
        // -1 marks "no pick yet". No real cell can equal it, because a pick is used to index
        // cubesScriptReflection, so the repeat check below always passes for the first pick.
        const int NO_TARGET = -1;
        int firstX = NO_TARGET;
        int firstY = NO_TARGET;
        int secondX = NO_TARGET;
        int secondY = NO_TARGET;
        for (int j = 0; j < targetNum; ++j)
        {
            GetARandomFruitForBoss(out x, out y);
            // Draws again until the cell differs from both the first and the second pick. Only
            // those two picks are remembered, so with three or more targets a later pick may land
            // on the third or any later cell already chosen.
            while ((x == firstX && y == firstY) || (x == secondX && y == secondY))
            {
                GetARandomFruitForBoss(out x, out y);
            }
            if (j == 0)
            {
                firstX = x;
                firstY = y;
            }
            else if (j == 1)
            {
                secondX = x;
                secondY = y;
            }

            // A pick with no cube script still counts toward targetNum and toward the remembered
            // picks. In that case fewer bullets than targetNum are fired.
            if (cubesScriptReflection[x, y] == null)
            {
                continue;
            }
            bullet = Instantiate(bossBulletPrefab) as GameObject;
            bullet.transform.parent = _powerPanel.transform;
            // The bullet first takes the boss anchor's world position. It is then moved down by
            // MAX_DRAG_OFF, and its z is lowered by 30, in the panel's local space.
            bullet.transform.position = GameTopBannerView.GetInstance().bossCubeTargetAnchor.transform.position;
            bullet.transform.localPosition = new Vector3(bullet.transform.localPosition.x,
                bullet.transform.localPosition.y - MAX_DRAG_OFF, bullet.transform.localPosition.z - 30);
            bulletScript = bullet.GetComponent(typeof(BossAttackBulletScript)) as BossAttackBulletScript;
            // Random.Range with int arguments excludes the upper bound, so the type falls from 1
            // to targetTypeNum. For example, targetTypeNum 3 gives 1, 2 or 3.
            bulletScript.SetBulletType(Random.Range(1, targetTypeNum + 1));
            bulletScript.SetTargetCube(cubesScriptReflection[x, y]);
        }
        // The flag coroutine starts even if every pick was skipped. A targetNum of 0 or less fires
        // nothing and leaves the flag untouched.
        if (targetNum > 0)
            StartCoroutine("InvokeBossAttackCo");
    }

    /// <summary>
    /// Tests whether a piece of the given type at (xCo, yCo) would sit in a run of three or more,
    /// horizontally within the window or vertically. If it would, each run neighbour loses its drag
    /// focus and is highlighted, and the pivot only loses its drag focus. The pivot's own cube type
    /// is never compared; only the neighbours are tested against the type passed in.
    /// </summary>
    private bool CheckIfCanSwitchSingleShowHighLight(int xCo, int yCo, int type)
    {
        bool debug = false;
        if (debug)
        {
            Debug.Log("CheckIfCanSwitchSingleShowHighLight  [" + xCo + "," + yCo + "] type=" + type);
        }

        // Type codes 111, 136, 161 and 186 are folded to 1, 2, 3 and 5 before any comparison, and
        // neighbours are matched against the folded value.
        if (type == 111)
        {
            type = 1;
        }
        if (type == 136)
        {
            type = 2;
        }
        if (type == 161)
        {
            type = 3;
        }
        if (type == 186)
        {
            type = 5;
        }

        bool re = false;
        // x must lie in the nine-line window and y in 0..colum-1. Outside either range, or on an
        // empty or non-draggable cell, the result is false and nothing is highlighted.
        if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + 9)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitchSingleShowHighLight  [" + xCo + "," + yCo + "]  x out window");
            }
            return re;
        }

        if (yCo < 0 || yCo >= colum)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitchSingleShowHighLight  [" + xCo + "," + yCo + "]  y out window");
            }
            return re;
        }

        if (_cubeData[xCo, yCo] == null)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitchSingleShowHighLight  [" + xCo + "," + yCo + "]  cubeData null");
            }
            return re;
        }
        GameCube pivotScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        if (pivotScript.IsNonDraggableCube())
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitchSingleShowHighLight  [" + xCo + "," + yCo + "]  Non-Draggable");
            }
            return re;
        }
        if (debug)
        {
            Debug.Log("CheckIfCanSwitchSingleShowHighLight  [" + xCo + "," + yCo + "]  goon");
        }

        // 横向搜索
        int runLength = 1;
        int countBefore = 0;
        int countAfter = 0;
        // countBefore and countAfter record how far the run reaches on each side, so the highlight
        // loops below touch exactly those cells.
        int x = xCo - 1;

        //左右有3个以上的相连
        for (; x >= _currentWindowStartRow; x--)
        {
            if (IsCubeOfType(x, yCo, type))
            {
                runLength++;
                countBefore++;
            }
            else
            {
                // Setting x to -1 ends the scan at the first mismatch for any window start of 0 or
                // more, because the next decrement leaves x below the window start.
                x = -1;
            }
        }
        x = xCo + 1;
        for (; x < _currentWindowStartRow + 9; x++)
        {
            if (IsCubeOfType(x, yCo, type))
            {
                runLength++;
                countAfter++;
            }
            else
            {
                // Setting x to 100 ends the forward scan in the same way, as long as the window
                // end is at most 101.
                x = 100;
            }
        }
        GameCube cubeScript;

        // Worked example: the pivot is at x=5, cells 3 and 4 are of the type and cell 6 is not.
        // This gives countBefore 2, countAfter 0 and runLength 3, so cells 3 and 4 are highlighted
        // and the pivot only loses its drag focus.
        if (runLength >= 3)
        {
            re = true;
            for (int mins = 1; mins <= countBefore; ++mins)
            {
                cubeScript = GetCubeScriptWithTarget(xCo - mins, yCo);
                if (cubeScript == null)
                {
                    continue;
                }
                cubeScript.HideDragFocus();
                cubeScript.ShowHightlight();
            }
            // The pivot is not highlighted, even though it sits in the run.
            cubeScript = GetCubeScriptWithTarget(xCo, yCo);
            cubeScript.HideDragFocus();
            for (int plus = 1; plus <= countAfter; ++plus)
            {
                cubeScript = GetCubeScriptWithTarget(xCo + plus, yCo);
                if (cubeScript == null)
                {
                    continue;
                }
                cubeScript.HideDragFocus();
                cubeScript.ShowHightlight();
            }
        }

        // The vertical pass restarts all three counts. Both passes may succeed and highlight their
        // cells, and either pass alone makes the result true.
        runLength = 1;
        countBefore = 0;
        countAfter = 0;
        int y = yCo - 1;

        for (; y >= 0; y--)
        {
            if (IsCubeOfType(xCo, y, type))
            {
                runLength++;
                countBefore++;
            }
            else
            {
                y = -1;
            }
        }
        y = yCo + 1;
        for (; y < colum; y++)
        {
            if (IsCubeOfType(xCo, y, type))
            {
                runLength++;
                countAfter++;
            }
            else
            {
                y = 100;
            }
        }
        if (runLength >= 3)
        {
            re = true;
            for (int mins = 1; mins <= countBefore; ++mins)
            {
                cubeScript = GetCubeScriptWithTarget(xCo, yCo - mins);
                if (cubeScript == null)
                {
                    continue;
                }
                cubeScript.HideDragFocus();
                cubeScript.ShowHightlight();
            }
            cubeScript = GetCubeScriptWithTarget(xCo, yCo);
            cubeScript.HideDragFocus();
            for (int plus = 1; plus <= countAfter; ++plus)
            {
                cubeScript = GetCubeScriptWithTarget(xCo, yCo + plus);
                if (cubeScript == null)
                {
                    continue;
                }
                cubeScript.HideDragFocus();
                cubeScript.ShowHightlight();
            }
        }
        return re;
    }

    /// <summary>
    /// Slides runs of valid stars toward lower second-index lines when the lines there are empty.
    /// For each line from 1 to colum-1, it finds runs along x inside the window and moves each run
    /// as a block with MoveColumSecToLeft. Returns true if at least one run moved in this pass.
    /// </summary>
    public bool CheckMoveLeft()
    {
        bool reValue = false;
        int sColum = 0;
        int eColum = 0;
        int eLeftColum = 0;
        bool debugCheckMoveLeft = false;
        if (debugCheckMoveLeft)
        {
            Debug.Log("CheckMoveLeft  enter=====================");
        }
        for (int rowCo = 1; rowCo < colum; ++rowCo)
        {
            // columCo steps across the window's nine x positions. The inner while pushes it past a
            // whole run of valid stars, and the for's own increment then skips the cell that ended
            // the run.
            for (int columCo = _currentWindowStartRow; columCo < _currentWindowStartRow + 9; ++columCo)
            {
                if (!IsValidStar(columCo, rowCo))
                {
                    continue;
                }

                //记录初始列
                sColum = columCo;
                //找出等列的终止列
                while (IsValidStar(columCo, rowCo))
                {
                    columCo++;
                }
                // sColum..eColum is the run's x span. eLeftColum starts at the line just before
                // rowCo along the second index.
                eColum = columCo - 1;
                eLeftColum = rowCo - 1;
                if (sColum == _currentWindowStartRow)
                {
                    while (IsEmyptColum(eLeftColum, sColum, eColum))
                    {
                        eLeftColum--;
                    }
                    if (eLeftColum + 1 < rowCo)
                    {
                        //对中间的第2列+的列进行整体向左平移
                        MoveColumSecToLeft(rowCo, sColum, eColum, eLeftColum + 1);
                        reValue = true;
                    }
                }
                else if (IsEmyptColum(eLeftColum, sColum, eColum))
                {
                    //对中间的第2列+的列进行整体向左平移
                    MoveColumSecToLeft(rowCo, sColum, eColum, eLeftColum);
                    reValue = true;
                }
            }
        }
        // True when any run moved during this call.
        return reValue;
    }


    //不显示动画
    private bool CheckIfCanSwitchSingle(int xCo, int yCo, int type)
    {
        // Applies the same type folding, range checks and run counting as
        // CheckIfCanSwitchSingleShowHighLight, but returns only whether the type would complete a
        // run of three or more through the cell. No cube's focus or highlight is changed.
        bool debug = false;
        if (debug)
        {
            Debug.Log("CheckIfCanSwitchSingle  [" + xCo + "," + yCo + "] type=" + type);
        }

        if (type == 111)
        {
            type = 1;
        }
        if (type == 136)
        {
            type = 2;
        }
        if (type == 161)
        {
            type = 3;
        }
        if (type == 186)
        {
            type = 5;
        }

        bool re = false;
        if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + 9)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitchSingle  [" + xCo + "," + yCo + "]  x out window");
            }
            return re;
        }

        if (yCo < 0 || yCo >= colum)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitchSingle  [" + xCo + "," + yCo + "]  y out window");
            }
            return re;
        }

        if (_cubeData[xCo, yCo] == null)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitchSingle  [" + xCo + "," + yCo + "]  cubeData null");
            }
            return re;
        }
        GameCube pivotScript = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;
        if (pivotScript.IsNonDraggableCube())
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitchSingle  [" + xCo + "," + yCo + "]  Non-Draggable");
            }
            return re;
        }
        if (debug)
        {
            Debug.Log("CheckIfCanSwitchSingle  [" + xCo + "," + yCo + "]  goon");
        }

        // 横向搜索
        int runLength = 1;
        int x = xCo - 1;

        //左右有3个以上的相连
        for (; x >= _currentWindowStartRow; x--)
        {
            if (IsCubeOfType(x, yCo, type))
            {
                runLength++;
            }
            else
            {
                x = -1;
            }
        }
        x = xCo + 1;
        for (; x < _currentWindowStartRow + 9; x++)
        {
            if (IsCubeOfType(x, yCo, type))
            {
                runLength++;
            }
            else
            {
                x = 100;
            }
        }

        // Example: the type matches at x-1 and x+1 but not beyond, which gives runLength 3 and a
        // result of true.
        if (runLength >= 3)
        {
            re = true;
        }

        // The vertical count starts again at 1 for the pivot. A horizontal success already stored
        // in re is kept, whatever this pass finds.
        runLength = 1;
        int y = yCo - 1;

        // 纵向搜索
        for (; y >= 0; y--)
        {
            if (IsCubeOfType(xCo, y, type))
            {
                runLength++;
            }
            else
            {
                y = -1;
            }
        }
        y = yCo + 1;
        for (; y < colum; y++)
        {
            if (IsCubeOfType(xCo, y, type))
            {
                runLength++;
            }
            else
            {
                y = 100;
            }
        }
        if (runLength >= 3)
        {
            re = true;
        }
        return re;
    }

    private bool HavePowerSplashing()
    {
        // True while _powerFlyNum is above 0.
        return _powerFlyNum > 0;
    }

    /// <summary>
    /// Reports whether the board is busy: cubes are being destroyed, the game is re-initialising,
    /// or a cube is moving, destroying itself or falling. Bug cubes are left out of the per-cell
    /// test.
    /// </summary>
    public bool HaveMovingCubesExBug()
    {
        if (DestroyingCubes)
        {
            return true;
        }

        if (IsGameReiniting())
        {
            return true;
        }

        // Scans from the window start to the last line of the board, not only the nine-line
        // window. Cells with type 0 or below, and cells without a script, are skipped.
        for (int i = _currentWindowStartRow; i < row; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                if (cubesTypeReflection[i, j] > 0)
                {
                    if (cubesScriptReflection[i, j] != null)
                    {
                        if (cubesScriptReflection[i, j].IsMoving() || cubesScriptReflection[i, j].IsDestroying() ||
                            cubesScriptReflection[i, j].IsFalling())
                        {
                            // A bug cube that is moving, destroying or falling is ignored. Any
                            // other such cube ends the scan with true.
                            if (!cubesScriptReflection[i, j].IsBugCube())
                            {
                                return true;
                            }
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as HaveMovingCubesExBug, except that bug cubes are not excluded, so any moving,
    /// destroying or falling cube counts.
    /// </summary>
    public bool HaveMovingCubesEx()
    {
        if (DestroyingCubes)
        {
            return true;
        }

        if (IsGameReiniting())
        {
            return true;
        }

        for (int i = _currentWindowStartRow; i < row; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                if (cubesTypeReflection[i, j] > 0)
                {
                    if (cubesScriptReflection[i, j] != null)
                    {
                        if (cubesScriptReflection[i, j].IsMoving() || cubesScriptReflection[i, j].IsDestroying() ||
                            cubesScriptReflection[i, j].IsFalling())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Returns true while cubes are being destroyed or the game is re-initialising. It also returns
    /// true when any typed cell from the window start to the board's last line holds a cube that is
    /// moving, destroying itself or falling.
    /// </summary>
    public bool HaveMovingCubes()
    {
        if (DestroyingCubes)
        {
            return true;
        }

        if (IsGameReiniting())
        {
            return true;
        }

        for (int i = _currentWindowStartRow; i < row; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                if (cubesTypeReflection[i, j] > 0)
                {
                    if (cubesScriptReflection[i, j] != null)
                    {
                        if (cubesScriptReflection[i, j].IsMoving() || cubesScriptReflection[i, j].IsDestroying() ||
                            cubesScriptReflection[i, j].IsFalling())
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }

    public void ShowHintDrag()
    {
        // lastMatchTime is updated before the early returns, so even a call that shows nothing
        // refreshes it.
        lastMatchTime = System.DateTime.Now;
        if (HaveMovingCubes())
        {
            return;
        }
        if (CubeDragging)
        {
            return;
        }
        hintDragSprite.alpha = 0.8f;
        // The sprite name is built from hintCubeType; for example, type 7 gives Cube7Gather. Types
        // 32 to 35 replace that name with cubeEgg1 to cubeEgg4.
        hintDragSprite.spriteName = "Cube" + hintCubeType + "Gather";
        if (hintCubeType == 32)
        {
            hintDragSprite.spriteName = "cubeEgg1";
        }
        if (hintCubeType == 33)
        {
            hintDragSprite.spriteName = "cubeEgg2";
        }
        if (hintCubeType == 34)
        {
            hintDragSprite.spriteName = "cubeEgg3";
        }
        if (hintCubeType == 35)
        {
            hintDragSprite.spriteName = "cubeEgg4";
        }

        // The sprite starts at cell (hintX1, hintY1) and slides linearly in local space to
        // (hintX2, hintY2) over 1.8 seconds, using the cells StoreHint2 last saved.
        hintDragSprite.transform.localPosition = GetCubePosition(hintX1, hintY1);
        iTween.MoveTo(hintDragSprite.gameObject, iTween.Hash("position", GetCubePosition(hintX2, hintY2), "time", 1.8f,
            "islocal",
            true, "easetype", iTween.EaseType.linear, "onComplete", "HintComplete", "onCompleteTarget",
            gameObject));
    }

    /// <summary>
    /// iTween calls this by name on this GameObject through Unity messaging when the slide ends.
    /// Renaming it or moving it to another object breaks the onComplete call.
    /// </summary>
    private void HintComplete()
    {
    }

    public void HideHintDrag()
    {
        // Hides the hint only through alpha. The sprite's position and any running slide are left
        // as they are.
        hintDragSprite.alpha = 0;
    }

    /// <summary>
    /// Works out the same neighbour cell as ShowHint from hintX, hintY and hintDirection, then
    /// looks up the cube scripts of the stored cell and the neighbour.
    /// </summary>
    public void ShowHint2()
    {
        GameCube cs;
        int x = hintX;
        int y = hintY + 1;
        switch (hintDirection)
        {
            case 4:
                {
                    x = hintX - 1;
                    y = hintY;
                }
                break;
            case 3:
                {
                    x = hintX + 1;
                    y = hintY;
                }
                break;
            case 1:
                {
                    x = hintX;
                    y = hintY - 1;
                }
                break;
            case 2:
                {
                    x = hintX;
                    y = hintY + 1;
                }
                break;
            default:
                break;
        }

        cs = GetCubeScriptWithTarget(hintX, hintY);
        if (cs != null)
        {
        }

        cs = GetCubeScriptWithTarget(x, y);
        if (cs != null)
        {
        }
    }

    /// <summary>
    /// Sends GameHint the stored cell and its neighbour in hintDirection as {x1, y1, x2, y2}.
    /// Direction 4 steps x down, 3 steps x up, 1 steps y down, and 2 or any other value steps y up.
    /// Example: hintX 2, hintY 5 and direction 3 give {2, 5, 3, 5}.
    /// </summary>
    public void ShowHint()
    {
        int x = hintX;
        int y = hintY + 1;
        switch (hintDirection)
        {
            case 4:
                {
                    x = hintX - 1;
                    y = hintY;
                }
                break;
            case 3:
                {
                    x = hintX + 1;
                    y = hintY;
                }
                break;
            case 1:
                {
                    x = hintX;
                    y = hintY - 1;
                }
                break;
            case 2:
                {
                    x = hintX;
                    y = hintY + 1;
                }
                break;
            default:
                break;
        }
        GameHint.GetInstance().Show(new int[] { hintX, hintY, x, y });
    }

    /// <summary>
    /// Saves the two cells and the cube type that ShowHintDrag animates between, so it must run
    /// before ShowHintDrag.
    /// </summary>
    private void StoreHint2(int x1, int y1, int x2, int y2, int cType)
    {
        hintX1 = x1;
        hintY1 = y1;
        hintX2 = x2;
        hintY2 = y2;
        hintCubeType = cType;
    }

    private void StoreHint1(int x1, int y1, int x2, int y2, int x3, int y3)
    {
    }

    /// <summary>
    /// Saves the cell and the direction code that ShowHint and ShowHint2 read.
    /// </summary>
    private void StoreHint(int x, int y, int direction)
    {
        hintX = x;
        hintY = y;
        hintDirection = direction;
    }

    /// <summary>
    /// Both bounds are tested before any array is indexed. After that, a cell counts as movable
    /// only if it has positive _data, a cube object, an untrapped cube and no chain.
    /// </summary>
    private bool CanMovingCube(int xCo, int yCo)
    {
        // 行越界 
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }

        // 列越界
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        // 空位置
        if (_data[xCo, yCo] <= 0)
        {
            return false;
        }

        // 响应数据为空
        if (_cubeData[xCo, yCo] == null)
        {
            return false;
        }

        // 响应对象
        GameCube temp = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;

        // 被困住无法交换
        if (temp.Trapped)
        {
            return false;
        }

        // 被链锁住
        if (IsCubeChained(xCo, yCo))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 是否存在可交换的配对使其能消除
    /// </summary>
    /// <returns></returns>
    private bool CheckIfCanSwitch()
    {
        // Delegates to CheckIfCanSwitch2, so a board that is still busy also reads as true.
        return CheckIfCanSwitch2();
    }

    /// <summary>
    /// Returns true whenever the board is not settled: a splash is running, initialisation is
    /// unfinished, the game is in the init state, the view window is moving, game time is stopped,
    /// cubes are being destroyed, a drag is in progress or cubes are moving. A busy board is
    /// therefore never judged stuck. Only a settled board is searched, with trial drags that each
    /// test for a match.
    /// </summary>
    private bool CheckIfCanSwitch2()
    {
        bool debug = false;
        if (debug)
        {
            Debug.Log("CheckIfCanSwitch2  enter");
        }
        if (Splashing)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitch2  splashing");
            }
            return true;
        }

        if (!gameInitFinished)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitch2  !gameInitFinished");
            }
            return true;
        }

        if (InState(GAME_STATE_INIT))
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitch2  in state GAME_STATE_INIT");
            }
            return true;
        }

        if (IsViewWindowMoving())
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitch2  IsViewWindowMoving");
            }
            return true;
        }

        if (!GameTimePlaying())
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitch2  !GameTimePlaying");
            }
            return true;
        }

        // 下面必须考虑方块消除的情况
        if (destroyingCubesFlag)
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitch2  DestroyingCubes");
            }
            return true;
        }

        if (IsViewWindowMoving())
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitch2  IsViewWindowMoving");
            }
            return true;
        }

        if (CubeDragging)
        {
            return true;
        }

        if (HaveMovingCubes())
        {
            if (debug)
            {
                Debug.Log("CheckIfCanSwitch2  have moving cubes");
            }
            return true;
        }

        if (debug)
        {
            Debug.Log("CheckIfCanSwitch2  enter--------------------------");
        }
        // 尝试进行改变
        int shift;

        // The pressed cell is saved here and written back before every return below, so the trial
        // drags leave _pressedCubeX and _pressedCubeY as they found them.
        int xCoBack = _pressedCubeX;
        int yCoBack = _pressedCubeY;
        // Each x line in the window that has a movable cube and no frame border is tried with mode
        // 1 at every shift from 1 to colum-1. The first shift that CheckDragMatchEx(1) accepts
        // ends the search. Example: with colum 7, each line gets six trials.
        for (int x = _currentWindowStartRow; x < _currentWindowStartRow + 9; ++x)
        {
            if (!HaveMovableCubeRow(x))
            {
                continue;
            }
            if (CheckFrameBorderRow(x))
            {
                continue;
            }

            for (shift = 1; shift < colum; ++shift)
            {
                UpdateDraggingCubesExMove(1, shift, x);
                if (CheckDragMatchEx(1))
                {
                    _pressedCubeX = xCoBack;
                    _pressedCubeY = yCoBack;
                    return true;
                }
            }
        }

        // The y lines are then tried with mode 2 at shifts 1 to row-1. This pass covers every y
        // from 0 to colum-1, and the shift range uses the full row count rather than the window.
        for (int y = 0; y < colum; y++)
        {
            if (!HaveMovableCubeColum(y))
            {
                continue;
            }
            if (CheckFrameBorderColum(y))
            {
                continue;
            }
            for (int i = 1; i < row; ++i)
            {
                UpdateDraggingCubesExMove(2, i, y);
                if (CheckDragMatchEx(2))
                {
                    _pressedCubeX = xCoBack;
                    _pressedCubeY = yCoBack;
                    return true;
                }
            }
        }
        _pressedCubeX = xCoBack;
        _pressedCubeY = yCoBack;
        // No trial drag produced a match, so the board is reported as having no move.
        return false;
    }

    /// <summary>
    /// Logs _data and _cubeData for every first index, at second index c.
    /// </summary>
    private void DebugColum(int c)
    {
        for (int i = 0; i < row; i++)
        {
            Debug.Log("_data[" + i + "," + c + "]=" + _data[i, c]);
            Debug.Log("_cubeData[" + i + "," + c + "]=" + _cubeData[i, c]);
        }
    }

    /// <summary>
    /// Asks for an empty-cell check by raising _pendingCheckEmpty and restarting its frame counter
    /// at 0.
    /// </summary>
    public void NotifyCubeArrowMoveFinish(int xCo, int yCo, GameCube cubeScript)
    {
        _pendingCheckEmpty = true;
        _pendingCheckEmptyFrameIndex = 0;
    }

    /// <summary>
    /// A fixed cube only schedules a move check, by raising _pendingCheckIfCanSwitch with its frame
    /// counter reset to 0. Any other cube either drops through the open cells below it or hands off
    /// to CheckEmptyCubeSlide.
    /// </summary>
    public void NotifyCubeNMusked(int xCo, int yCo, GameCube cubeScript)
    {
        if (cubeScript.IsFixedCube())
        {
            _pendingCheckIfCanSwitch = true;
            _pendingCheckFrameIndex = 0;
        }
        else
        {
            // The piece falls only when the cell toward the window start is empty, not a wall, not
            // fixed and holding no cube. Otherwise the empty-slide pass decides what moves.
            if (xCo > _currentWindowStartRow && !StageManager
                    .GetInstance()
                    .BackgroundBlockWall(xCo - 1, yCo) && !IsCubeFixed(xCo - 1, yCo)
                && !HaveCubeWithTarget(xCo - 1, yCo) && _data[xCo - 1, yCo] == 0)
            {
                // The start cell's _data is set to 0 before the fall loop runs. Example: xCo 6,
                // window start 2, rows 5 and 4 open and row 3 occupied, as tested at each step.
                // FallOneLevel runs for row 5, then row 4, and the loop stops at row 3.
                _data[xCo, yCo] = 0;
                // The piece falls one level at a time until it reaches a wall, a fixed cell, a cell
                // holding a cube, an occupied cell or the window start.
                for (int fallRow = xCo - 1;
                     fallRow >= _currentWindowStartRow && _data[fallRow, yCo] == 0 &&
                     !StageManager.GetInstance().BackgroundBlockWall(fallRow, yCo)
                     && !IsCubeFixed(fallRow, yCo) && !HaveCubeWithTarget(fallRow, yCo);
                     fallRow--)
                {
                    FallOneLevel(fallRow, yCo);
                }
            }
            else
            {
                CheckEmptyCubeSlide();
            }
        }
    }

    /// <summary>
    /// Follows the same rules as NotifyCubeNMusked, but receives the GameObject and reads its
    /// GameCube itself. The difference lies in the blocked case, which is handled below instead of
    /// by CheckEmptyCubeSlide.
    /// </summary>
    public void NotifyCubeNChained(int xCo, int yCo, int type, GameObject cube)
    {
        GameCube _gameCube = cube.GetComponent(typeof(GameCube)) as GameCube;
        if (_gameCube.IsFixedCube())
        {
            _pendingCheckIfCanSwitch = true;
            _pendingCheckFrameIndex = 0;
        }
        else
        {
            if (xCo > _currentWindowStartRow && !StageManager
                    .GetInstance()
                    .BackgroundBlockWall(xCo - 1, yCo) && !IsCubeFixed(xCo - 1, yCo)
                && !HaveCubeWithTarget(xCo - 1, yCo) && _data[xCo - 1, yCo] == 0)
            {
                // The fall loop repeats the guard's open-cell tests for each lower line. Since
                // xCo-1 has just passed them, the loop always runs at least once here.
                _data[xCo, yCo] = 0;
                for (int fallRow = xCo - 1;
                     fallRow >= _currentWindowStartRow && _data[fallRow, yCo] == 0 &&
                     !StageManager.GetInstance().BackgroundBlockWall(fallRow, yCo)
                     && !IsCubeFixed(fallRow, yCo) && !HaveCubeWithTarget(fallRow, yCo);
                     fallRow--)
                {
                    FallOneLevel(fallRow, yCo);
                }
            }
            else
            {
                // When the piece cannot fall, a diamond piece is re-placed as a diamond; other
                // piece types are left where they are.
                if (_gameCube.IsDiamondCube())
                {
                    CubeAtPosition(xCo, yCo, GameCube.DIAMOND, cube);
                }
            }
        }
    }
}
