using UnityEngine;
using System.Collections;

//===============================
//   The script on each cube
//===============================
public class GameCube : MonoBehaviour
{
	// The type codes of the board (GameEngine._data). Base fruits run from 1 to FRUIT_TYPES; the
	// coloured bombs 111, 136, 161 and 186 match as the fruits 1, 2, 3 and 5 (GameEngine folds them).
	public const int FRUIT_TYPES = 5;
	public const int POWER_ROW = 11;
	public const int POWER_COLUM = 12;
	public const int POWER_BOMB3 = 13;
	public const int POWER_SUPER = 14;
	public const int POWER_BOMB5 = 15;
	public const int EGG_FIRST = 32;
	public const int EGG_LAST = 35;
	public const int DIAMOND = 64;
	public const int FIXED = 70;
	public const int ENEMY = 71;
	public const int PIGGY = 72;
	public const int EGGY = 73;
	public const int UFO = 74;
	public const int BALL = 75;
	public const int BUG = 76;

	// Units per second at speed 1.
	private const float MOVE_SPEED = 800.0f;

	public UISprite hintMark;
	public UISprite dragFocusMark;
	public UISprite highlightMark;

	public int DragCurrentX;
	public int DragCurrentY;
	public bool Focus;
	public bool PowerToBeFlag;
	public bool CubeDragging;
	public bool Musked;
	public bool Trapped;
	public int TrappedNum;
	public int TrappedMax;

	private int _x;
	private int _y;
	private int _type;
	private float _speed;
	private bool _moving;
	private bool _falling;
	private bool _destroying;

	public int GetCOX() { return _x; }
	public int GetCOY() { return _y; }

	public void SetGameCoordinate(int x, int y)
	{
		_x = x;
		_y = y;
		DragCurrentX = x;
		DragCurrentY = y;
	}

	/// <summary>
	/// The cube's type code; its sprite is named after it.
	/// </summary>
	public int CubeType
	{
		get { return _type; }
		set
		{
			_type = value;
			UISprite sprite = GetComponent(typeof(UISprite)) as UISprite;
			sprite.spriteName = "Cube" + value;
		}
	}

	public bool IsFixedCube() { return _type == FIXED; }
	public bool IsDiamondCube() { return _type == DIAMOND; }
	public bool IsEnemyCube() { return _type == ENEMY; }
	public bool IsPiggyCube() { return _type == PIGGY; }
	public bool IsEggyCube() { return _type == EGGY; }
	public bool IsUFOCube() { return _type == UFO; }
	public bool IsBallCube() { return _type == BALL; }
	public bool IsBugCube() { return _type == BUG; }
	public bool IsPowerCube() { return _type >= POWER_ROW && _type <= POWER_BOMB5; }
	public bool IsMusked() { return Musked; }

	/// <summary>
	/// The kinds that stay put while their row or column slides.
	/// </summary>
	public bool IsNonDraggingCube()
	{
		return IsFixedCube() || IsDiamondCube() || IsEnemyCube() || IsPiggyCube() || IsEggyCube() || IsUFOCube() || IsBallCube();
	}

	/// <summary>
	/// The cubes that can't be the one a drag matches with: those that stay put, bugs and trapped ones.
	/// </summary>
	public bool IsNonDraggableCube()
	{
		return IsNonDraggingCube() || IsBugCube() || Trapped;
	}

	public void TrappedRefill()
	{
		TrappedNum = TrappedMax;
	}

	public void ShowHint() { hintMark.alpha = 1.0f; }
	public void ShowDragFocus() { dragFocusMark.alpha = 1.0f; }
	public void HideDragFocus() { dragFocusMark.alpha = 0.0f; }
	public void ShowHightlight() { highlightMark.alpha = 1.0f; }
	public void HideHighlight() { highlightMark.alpha = 0.0f; }

	/// <summary>
	/// Moves the cube to the centre of its cell over the next frames. The cubes of a committed line
	/// arrive at different frames, so from its first frame on its way a cube holds its new cell in
	/// the board arrays, and on arrival it takes its place there.
	/// </summary>
	public void StartMove(float speed)
	{
		_speed = MOVE_SPEED * speed;
		_moving = true;
	}

	/// <summary>
	/// The same move, for a cube falling into an empty cell.
	/// </summary>
	public void StartFall()
	{
		StartMove(1.0f);
		_falling = true;
	}

	public bool IsMoving() { return _moving; }
	public bool IsFalling() { return _falling; }
	public bool IsDestroying() { return _destroying; }

	void Update()
	{
		if (!_moving)
		{
			return;
		}
		GameEngine.GetInstance().SetCubeCell(_x, _y, _type, gameObject);
		Vector3 target = GameEngine.GetInstance().GetCubePosition(_x, _y);
		Vector3 way = target - transform.localPosition;
		float step = _speed * Time.deltaTime;
		if (way.magnitude > step)
		{
			transform.localPosition = transform.localPosition + way.normalized * step;
			return;
		}
		_moving = false;
		_falling = false;
		GameEngine.GetInstance().CubeAtPosition(_x, _y, _type, gameObject);
	}

	/// <summary>
	/// After the delay the cube leaves the board and is destroyed.
	/// </summary>
	public void DestroyMeNormal(float delay)
	{
		_destroying = true;
		StartCoroutine(DestroyMeCo(delay));
	}

	private IEnumerator DestroyMeCo(float delay)
	{
		yield return new WaitForSeconds(delay);
		GameEngine.GetInstance().RemoveCube(this);
		Destroy(gameObject);
	}
}
