using UnityEngine;

//===============================
//   The stage being played
//===============================
public class StageManager
{
	// The codes of the border layer (StageData.DataBorder), one bit each, so that a cell can hold
	// a wall, a right border and a bottom border at once. A border is stored on the cell to its
	// left (right borders) or above it (bottom borders).
	public const int BLOCK_WALL = 1;
	public const int BORDER_RIGHT_1 = 2;
	public const int BORDER_RIGHT_2 = 4;
	public const int BORDER_RIGHT_3 = 8;
	public const int BORDER_RIGHT_4 = 16;
	public const int BORDER_RIGHT_FIX = 32;
	public const int BORDER_BOTTOM_1 = 64;
	public const int BORDER_BOTTOM_2 = 128;
	public const int BORDER_BOTTOM_3 = 256;
	public const int BORDER_BOTTOM_4 = 512;
	public const int BORDER_BOTTOM_FIX = 1024;

	public const int STAGE_MODE_GATHER = 3;
	public const int STAGE_MODE_BOSS = 13;
	// The levels' contents are not part of this code: every stage starts with these moves.
	public const int DEFAULT_STAGE_MOVES = 30;

	private const string HIGHEST_STAGE_RECORD = "HighestStageRecord";

	private static StageManager _instance;
	private bool _pendingCheckLose;

	public static StageManager GetInstance()
	{
		if (_instance == null)
		{
			_instance = new StageManager();
		}
		return _instance;
	}

	/// <summary>
	/// The highest stage the player has reached, kept in PlayerPrefs.
	/// </summary>
	public static int HighestStage
	{
		get { return PlayerPrefs.GetInt(HIGHEST_STAGE_RECORD, 1); }
		set
		{
			PlayerPrefs.SetInt(HIGHEST_STAGE_RECORD, value);
			PlayerPrefs.Save();
		}
	}

	public int StageMoves { get; set; }

	public int StageMode { get; set; }

	/// <summary>
	/// The mode that LoadStage gives a stage, gather unless the start sets another.
	/// </summary>
	public int LoadedStageMode { get; set; } = STAGE_MODE_GATHER;

	/// <summary>
	/// The moves that LoadStage gives a stage, DEFAULT_STAGE_MOVES unless the start sets others.
	/// </summary>
	public int LoadedStageMoves { get; set; } = DEFAULT_STAGE_MOVES;

	/// <summary>
	/// Loads the stage's layers through StageData and gives it its moves and mode.
	/// </summary>
	public void LoadStage(int stage)
	{
		StageData.GetInstance().LoadStage(stage);
		StageMoves = LoadedStageMoves;
		StageMode = LoadedStageMode;
		_pendingCheckLose = false;
	}

	/// <summary>
	/// True once the moves are spent; the lose check is then pending.
	/// </summary>
	public bool CheckLose()
	{
		if (StageMoves > 0)
		{
			return false;
		}
		_pendingCheckLose = true;
		return true;
	}

	public bool IsPendingCheckLose()
	{
		return _pendingCheckLose;
	}

	private static bool HasCode(int[,] layer, int x, int y, int code)
	{
		if (layer == null || x < 0 || x >= layer.GetLength(0) || y < 0 || y >= layer.GetLength(1))
		{
			return false;
		}
		return (layer[x, y] & code) != 0;
	}

	private static bool Border(int x, int y, int code)
	{
		return HasCode(StageData.GetInstance().DataBorder, x, y, code);
	}

	public bool BackgroundBlockWall(int x, int y) { return Border(x, y, BLOCK_WALL); }
	public bool BackgroundFrameBorderRight1(int x, int y) { return Border(x, y, BORDER_RIGHT_1); }
	public bool BackgroundFrameBorderRight2(int x, int y) { return Border(x, y, BORDER_RIGHT_2); }
	public bool BackgroundFrameBorderRight3(int x, int y) { return Border(x, y, BORDER_RIGHT_3); }
	public bool BackgroundFrameBorderRight4(int x, int y) { return Border(x, y, BORDER_RIGHT_4); }
	public bool BackgroundFrameBorderRightFix(int x, int y) { return Border(x, y, BORDER_RIGHT_FIX); }
	public bool BackgroundFrameBorderBottom1(int x, int y) { return Border(x, y, BORDER_BOTTOM_1); }
	public bool BackgroundFrameBorderBottom2(int x, int y) { return Border(x, y, BORDER_BOTTOM_2); }
	public bool BackgroundFrameBorderBottom3(int x, int y) { return Border(x, y, BORDER_BOTTOM_3); }
	public bool BackgroundFrameBorderBottom4(int x, int y) { return Border(x, y, BORDER_BOTTOM_4); }
	public bool BackgroundFrameBorderBottomFix(int x, int y) { return Border(x, y, BORDER_BOTTOM_FIX); }

	/// <summary>
	/// A cell of the chain layer that holds a chain.
	/// </summary>
	public bool BackgroundBlockChain(int x, int y)
	{
		return HasCode(StageData.GetInstance().DataChain, x, y, ~0);
	}
}
