using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GameEngine : MonoBehaviour
{
    // Revert speed in panel units per second, and the share of the remaining way taken each frame
    // (below 1, so a reverting cube slows as it nears home).
    private const float CUBE_DRAG_REVERT_MAX_SPEED = 600f;
    private const float SPEED_FACTOR_ACC = 0.3f;
    private const float MAX_DRAG_OFF = 40f;
    // Power cube codes made by DoElimination.
    private const int BLOCKS_POWER_BOMB3 = GameCube.POWER_BOMB3;
    private const int BLOCKS_POWER_COLUM = GameCube.POWER_COLUM;
    private const int GAME_STATE_INIT = 0;
    private const int GAME_STATE_PLAYING = 1;
    // Frames before a pending check runs, and idle seconds before the hint shows.
    private const int PENDING_CHECK_FRAMES = 10;
    private const float HINT_IDLE_SECONDS = 5f;
    private const float VIEW_WINDOW_MOVE_TIME = 0.5f;
    // The alpha of a cube covered during a training step.
    private const float COVERED_ALPHA = 0.3f;

    private static GameEngine _instance;

    public int row = 9;
    public int colum = 7;
    public float tileWidth = 80f;
    public float tileHeight = 80f;
    public GameObject cubePrefab;
    public GameObject victorySpritePrefab;
    public GameObject bossBulletPrefab;
    public GameObject cubePowerGenBulletPrefab;
    public GameObject _gamePanel;
    public GameObject _powerPanel;
    public UISprite hintDragSprite;

    private int _currentWindowStartRow = 0;
    private int[,] _data;
    private GameObject[,] _cubeData;
    private GameCube[,] cubesScriptReflection;
    private int[,] cubesTypeReflection;
    private List<GameObject> allCubes = new List<GameObject>();
    private bool[,] _backgroundBlockFlags;
    private List<GameCube> _storeTrappedTargets = new List<GameCube>();

    // the drag
    private int _pressedCubeX;
    private int _pressedCubeY;
    private GameCube _pressedCubeScript;
    private int _cubeDraggingDirection;
    private float _cubeDraggingOffsetAmt;
    private int _cubeDraggingOffsetBlocks;
    private int _lastDragBlockNum;
    private bool _mousePress;
    private Vector3 _touchStartPosition;
    private Vector3 _lastTouchPosition;
    public bool CubeDragging;
    public bool CubeReverting;

    // the play
    private int _gameState = GAME_STATE_INIT;
    private bool _gamePlaying;
    private bool gameInitFinished;
    private bool _gameReiniting;
    private bool _pendingGameLose;
    private bool _pendingGameVictory;
    private bool _gamePendingV;
    private bool victoryAnimingFlag;
    private bool _victoryDialogAniming;
    private bool _loseAnimingFlag;
    private bool _switching;
    private bool _viewWindowMoving;
    private bool _trainingPending;
    private bool _pendingStageTargetBanner;
    public bool DestroyingCubes;
    private bool destroyingCubesFlag;
    private DateTime destroyingTime;
    public bool Splashing;
    public bool BugDestroyed;
    private bool _userDragMatched;
    private bool _checkFruitsMovingFlag;
    private bool _bossAttackingFlag;
    private int _powerFlyNum;
    private int flyingBossBullet;
    private int matchCombo;
    private int scoreFactor = 1;
    private DateTime lastMatchTime = DateTime.Now;

    // the pending checks
    private bool _pendingCheckIfCanSwitch;
    private int _pendingCheckFrameIndex;
    private bool _pendingCheckEmpty;
    private int _pendingCheckEmptyFrameIndex;

    // the hint
    private int hintX;
    private int hintY;
    private int hintDirection;
    private int hintX1;
    private int hintY1;
    private int hintX2;
    private int hintY2;
    private int hintCubeType;
    private bool _hintValid;

    public static GameEngine GetInstance()
    {
        return _instance;
    }

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Makes the board playable: the stage of UserManager is loaded, and every cell that is not a
    /// wall gets a cube of a random base fruit that makes no run of three with the two cubes below
    /// it or the two to its left. The stage's banner shows on the first frame.
    /// </summary>
    void Start()
    {
        _gameReiniting = true;
        StageManager.GetInstance().LoadStage(UserManager.GetInstance().Stage);
        _data = new int[row, colum];
        _cubeData = new GameObject[row, colum];
        cubesScriptReflection = new GameCube[row, colum];
        cubesTypeReflection = new int[row, colum];
        _backgroundBlockFlags = new bool[row, colum];
        for (int x = 0; x < row; x++)
        {
            for (int y = 0; y < colum; y++)
            {
                if (StageManager.GetInstance().BackgroundBlockWall(x, y))
                {
                    continue;
                }
                GameObject cube = (GameObject)Instantiate(cubePrefab);
                cube.transform.parent = _gamePanel.transform;
                cube.transform.localScale = new Vector3(1, 1, 1);
                int type;
                do
                {
                    type = UnityEngine.Random.Range(1, GameCube.FRUIT_TYPES + 1);
                }
                while ((IsCubeOfType(x - 1, y, type) && IsCubeOfType(x - 2, y, type)) || (IsCubeOfType(x, y - 1, type) && IsCubeOfType(x, y - 2, type)));
                CubeAtPosition(x, y, type, cube);
            }
        }
        _gameReiniting = false;
        _gameState = GAME_STATE_PLAYING;
        gameInitFinished = true;
        _gamePlaying = true;
        lastMatchTime = DateTime.Now;
        _pendingCheckIfCanSwitch = true;
        _pendingCheckFrameIndex = 0;
        _pendingStageTargetBanner = true;
    }

    void Update()
    {
        if (_pendingStageTargetBanner)
        {
            _pendingStageTargetBanner = false;
            MessageWindow.GetInstance().ShowStageTargetBanner();
        }
        if (CubeReverting)
        {
            UpdateCubeReverting();
        }
        // The cascade of a commit: once the cubes have stopped and the empty cells are filled, the
        // runs are eliminated and the boss takes its turn; when no run is left, the move check runs
        // again.
        if (_checkFruitsMovingFlag && !_pendingCheckEmpty && !HaveMovingCubes())
        {
            _checkFruitsMovingFlag = false;
            bool eliminated = EliminateRuns();
            BossManager.GetInstance().CheckPendingAttack();
            if (!eliminated)
            {
                _pendingCheckIfCanSwitch = true;
                _pendingCheckFrameIndex = 0;
            }
        }
        if (_pendingGameLose && !_loseAnimingFlag && !_checkFruitsMovingFlag && !HaveMovingCubes())
        {
            _loseAnimingFlag = true;
            MessageWindow.GetInstance().ShowOutMovesWindow();
        }
        if (_pendingCheckEmpty && ++_pendingCheckEmptyFrameIndex > PENDING_CHECK_FRAMES)
        {
            _pendingCheckEmpty = false;
            CheckEmptyCubeSlide();
        }
        if (_pendingCheckIfCanSwitch && ++_pendingCheckFrameIndex > PENDING_CHECK_FRAMES)
        {
            _pendingCheckIfCanSwitch = false;
            _hintValid = false;
            // A busy board answers true without looking; the check is then tried again later.
            if (CheckIfCanSwitch() && !_hintValid)
            {
                _pendingCheckIfCanSwitch = true;
                _pendingCheckFrameIndex = 0;
            }
        }
        if (_hintValid && (DateTime.Now - lastMatchTime).TotalSeconds > HINT_IDLE_SECONDS)
        {
            ShowHintDrag();
        }
    }

    /// <summary>
    /// Eliminates the connected group of each run of three or more in the window, each a step of
    /// the chain. A group big enough leaves the pressed cube, or else the run's first cube, to
    /// become a power cube. Returns false when there was no run.
    /// </summary>
    private bool EliminateRuns()
    {
        bool eliminated = false;
        for (int x = _currentWindowStartRow; x < _currentWindowStartRow + 9; x++)
        {
            for (int y = 0; y < colum; y++)
            {
                GameCube cubeScript = cubesScriptReflection[x, y];
                int type = _data[x, y];
                // Cubes of a group eliminated in this pass are still in their cells.
                if (!IsMatchableCubeOfType(x, y, type) || cubeScript.IsDestroying() || cubeScript.PowerToBeFlag || !CheckIfCanSwitchSingle(x, y, type))
                {
                    continue;
                }
                ClearSelection();
                int blocksNum = CheckCanEliminate(x, y, type);
                DestroyingCubes = true;
                destroyingCubesFlag = true;
                DoElimination(blocksNum, _pressedCubeScript != null && _pressedCubeScript.Focus ? _pressedCubeScript : cubeScript);
                matchCombo++;
                ShowComboText();
                eliminated = true;
            }
        }
        return eliminated;
    }

    /// <summary>
    /// Started by DoElimination and by a boss attack's last bullet: once the destroyed cubes are
    /// gone the board is released, the cubes above fall into the empty cells and the runs are
    /// looked for again.
    /// </summary>
    private IEnumerator DestroyingCubesStopCo()
    {
        while (allCubes.Exists(cube => (cube.GetComponent(typeof(GameCube)) as GameCube).IsDestroying()))
        {
            yield return null;
        }
        DestroyingCubes = false;
        destroyingCubesFlag = false;
        _pendingCheckEmpty = true;
        _pendingCheckEmptyFrameIndex = 0;
        _checkFruitsMovingFlag = true;
    }

    private void PrintDebugMessage(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// The centre of cell (x, y) in the game panel.
    /// </summary>
    public Vector3 GetCubePosition(int x, int y)
    {
        return new Vector3(y * tileWidth + tileWidth / 2, x * tileHeight + tileHeight / 2, 0);
    }

    /// <summary>
    /// Puts a cube object into a cell with a type code.
    /// </summary>
    public void CubeAtPosition(int x, int y, int type, GameObject cube)
    {
        GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
        SetCubeCell(x, y, type, cube);
        if (!allCubes.Contains(cube))
        {
            allCubes.Add(cube);
        }
        cubeScript.CubeType = type;
        cubeScript.SetGameCoordinate(x, y);
        cube.transform.localPosition = GetCubePosition(x, y);
    }

    /// <summary>
    /// Writes a cube into cell (x, y) of the board arrays, the cell it stands in or moves to.
    /// </summary>
    public void SetCubeCell(int x, int y, int type, GameObject cube)
    {
        _data[x, y] = type;
        _cubeData[x, y] = cube;
        cubesScriptReflection[x, y] = cube.GetComponent(typeof(GameCube)) as GameCube;
        cubesTypeReflection[x, y] = type;
    }

    /// <summary>
    /// Takes a cube out of the board arrays, where it still stands in its cell.
    /// </summary>
    public void RemoveCube(GameCube cubeScript)
    {
        int x = cubeScript.GetCOX();
        int y = cubeScript.GetCOY();
        if (GetCubeScriptWithTarget(x, y) == cubeScript)
        {
            _data[x, y] = 0;
            _cubeData[x, y] = null;
            cubesScriptReflection[x, y] = null;
            cubesTypeReflection[x, y] = 0;
        }
        allCubes.Remove(cubeScript.gameObject);
    }

    private void MoveCube(int fromX, int fromY, int toX, int toY)
    {
        GameCube cubeScript = cubesScriptReflection[fromX, fromY];
        int type = cubesTypeReflection[fromX, fromY];
        GameObject cube = _cubeData[fromX, fromY];
        _data[fromX, fromY] = 0;
        _cubeData[fromX, fromY] = null;
        cubesScriptReflection[fromX, fromY] = null;
        cubesTypeReflection[fromX, fromY] = 0;
        SetCubeCell(toX, toY, type, cube);
        cubeScript.SetGameCoordinate(toX, toY);
    }

    /// <summary>
    /// The cube above cell (x, y) falls into it.
    /// </summary>
    public void FallOneLevel(int x, int y)
    {
        if (!HaveCubeWithTarget(x + 1, y))
        {
            return;
        }
        MoveCube(x + 1, y, x, y);
        cubesScriptReflection[x, y].StartFall();
    }

    /// <summary>
    /// Slides the cubes of rows sRow to eRow in line c over to line toC.
    /// </summary>
    private void MoveColumSecToLeft(int c, int sRow, int eRow, int toC)
    {
        for (int i = sRow; i <= eRow; i++)
        {
            MoveCube(i, c, i, toC);
            cubesScriptReflection[i, toC].StartMove(1f);
        }
    }

    /// <summary>
    /// Every cube that can fall falls into the empty cells below it, then runs slide into empty
    /// space; the move check follows when anything moved.
    /// </summary>
    private void CheckEmptyCubeSlide()
    {
        bool moved = false;
        for (int y = 0; y < colum; y++)
        {
            for (int x = _currentWindowStartRow; x < _currentWindowStartRow + 9; x++)
            {
                if (!IsEmptyCube(x, y))
                {
                    continue;
                }
                for (int k = x + 1; k < _currentWindowStartRow + 9; k++)
                {
                    if (StageManager.GetInstance().BackgroundBlockWall(k, y) || IsCubeFixed(k, y))
                    {
                        break;
                    }
                    if (IsFallableCube(k, y))
                    {
                        for (int r = k - 1; r >= x; r--)
                        {
                            FallOneLevel(r, y);
                        }
                        moved = true;
                        break;
                    }
                }
            }
        }
        if (CheckMoveLeft() || moved)
        {
            _pendingCheckIfCanSwitch = true;
            _pendingCheckFrameIndex = 0;
        }
    }

    private bool IsValidStar(int x, int y)
    {
        return x >= _currentWindowStartRow && x < _currentWindowStartRow + 9 && IsFallableCube(x, y) && _data[x, y] > 0;
    }

    private bool IsEmyptColum(int c, int sRow, int eRow)
    {
        if (c < 0)
        {
            return false;
        }
        for (int i = sRow; i <= eRow; i++)
        {
            if (!IsEmptyCube(i, c))
            {
                return false;
            }
        }
        return true;
    }

    public GameCube GetCubeScriptWithTarget(int x, int y)
    {
        if (x < 0 || x >= row || y < 0 || y >= colum)
        {
            return null;
        }
        return cubesScriptReflection[x, y];
    }

    public bool HaveCubeWithTarget(int x, int y)
    {
        return GetCubeScriptWithTarget(x, y) != null;
    }

    public bool IsCubeFixed(int x, int y)
    {
        GameCube cubeScript = GetCubeScriptWithTarget(x, y);
        return cubeScript != null && cubeScript.IsFixedCube();
    }

    public bool ISDestroying(int x, int y)
    {
        GameCube cubeScript = GetCubeScriptWithTarget(x, y);
        return cubeScript != null && cubeScript.IsDestroying();
    }

    public bool IsCubeChained(int x, int y)
    {
        return StageManager.GetInstance().BackgroundBlockChain(x, y);
    }

    /// <summary>
    /// The cells of the view window that hold a base fruit neither on its way out nor becoming a
    /// power cube, as x * colum + y.
    /// </summary>
    private List<int> GetFruitCellsForBoss()
    {
        List<int> cells = new List<int>();
        for (int i = _currentWindowStartRow; i < _currentWindowStartRow + 9; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                GameCube cubeScript = GetCubeScriptWithTarget(i, j);
                if (_data[i, j] >= 1 && _data[i, j] <= GameCube.FRUIT_TYPES && (cubeScript == null || (!cubeScript.IsDestroying() && !cubeScript.PowerToBeFlag)))
                {
                    cells.Add(i * colum + j);
                }
            }
        }
        return cells;
    }

    public int GetFruitNumForBoss()
    {
        return GetFruitCellsForBoss().Count;
    }

    /// <summary>
    /// A random cell of the view window that holds a base fruit.
    /// </summary>
    public void GetARandomFruitForBoss(out int x, out int y)
    {
        List<int> cells = GetFruitCellsForBoss();
        int cell = cells[UnityEngine.Random.Range(0, cells.Count)];
        x = cell / colum;
        y = cell % colum;
    }

    /// <summary>
    /// Cubes that are on their way out leave the board now.
    /// </summary>
    public void CheckDisappearAfterBossAttack()
    {
        foreach (GameObject cube in allCubes.ToArray())
        {
            GameCube cubeScript = cube.GetComponent(typeof(GameCube)) as GameCube;
            if (cubeScript.IsDestroying())
            {
                RemoveCube(cubeScript);
            }
        }
    }

    public void GameLosePending()
    {
        Debug.Log("GameEngine GameLosePending");
        _pendingGameLose = true;
    }

    public bool IsViewWindowMoving()
    {
        return _viewWindowMoving;
    }

    public bool IsGameReiniting()
    {
        return _gameReiniting;
    }

    private bool InState(int state)
    {
        return _gameState == state;
    }

    public bool GameTimePlaying()
    {
        return _gamePlaying;
    }

    private void ResetBackgroundBlockFlags()
    {
        Array.Clear(_backgroundBlockFlags, 0, _backgroundBlockFlags.Length);
    }

    private void ResetStoreTrappedTargetsEx()
    {
        _storeTrappedTargets.Clear();
    }

    public void GamePause()
    {
        _gamePlaying = false;
    }

    public void GameResume()
    {
        _gamePlaying = true;
    }

    public void NotifySplashTimeStart()
    {
        Debug.Log("GameEngine splash time start");
        Splashing = true;
    }

    /// <summary>
    /// Moves the game panel so that the view window, from _currentWindowStartRow, is in sight.
    /// </summary>
    public void StartupViewWindowMove()
    {
        _viewWindowMoving = true;
        Vector3 p = _gamePanel.transform.localPosition;
        iTween.MoveTo(_gamePanel, iTween.Hash("position", new Vector3(p.x, -_currentWindowStartRow * tileHeight, p.z), "time", VIEW_WINDOW_MOVE_TIME,
            "islocal", true, "onComplete", "OnViewWindowMoveComplete", "onCompleteTarget", gameObject));
    }

    private void OnViewWindowMoveComplete()
    {
        _viewWindowMoving = false;
    }

    /// <summary>
    /// Covers every cube but those of the given cells, {x1, y1, x2, y2, ...}: a training step starts.
    /// </summary>
    public void CoverCubesExceptPos(int[] cells)
    {
        foreach (GameObject cube in allCubes)
        {
            (cube.GetComponent(typeof(UISprite)) as UISprite).alpha = COVERED_ALPHA;
        }
        for (int i = 0; i + 1 < cells.Length; i += 2)
        {
            GameCube cubeScript = GetCubeScriptWithTarget(cells[i], cells[i + 1]);
            if (cubeScript != null)
            {
                (cubeScript.GetComponent(typeof(UISprite)) as UISprite).alpha = 1f;
            }
        }
        _trainingPending = true;
    }

    public void UnCoverAllCubes()
    {
        foreach (GameObject cube in allCubes)
        {
            (cube.GetComponent(typeof(UISprite)) as UISprite).alpha = 1f;
        }
    }

    /// <summary>
    /// Runs the next training step when one waits.
    /// </summary>
    public void CheckTrainingPending()
    {
        if (_trainingPending)
        {
            _trainingPending = false;
            MessageWindow.GetInstance().CheckNextTrainingStep();
        }
    }
}
