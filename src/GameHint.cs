using UnityEngine;

/// <summary>
/// Marks a swap on the board: fromMark on the first cell, toMark on the second.
/// </summary>
public class GameHint : MonoBehaviour {
	
	public UISprite fromMark;
	public UISprite toMark;
	
	private static GameHint _instance;
	
	void Awake () {
		_instance = this;
	}
	
	public static GameHint GetInstance() {
		return _instance;
	}
	
	/// <summary>
	/// cells is {x1, y1, x2, y2}: row and column of the two cells.
	/// </summary>
	public void Show(int[] cells) {
		fromMark.transform.localPosition = GameEngine.GetInstance().GetCubePosition(cells[0], cells[1]);
		toMark.transform.localPosition = GameEngine.GetInstance().GetCubePosition(cells[2], cells[3]);
		fromMark.alpha = 1f;
		toMark.alpha = 1f;
	}
	
	public void Hide() {
		fromMark.alpha = 0f;
		toMark.alpha = 0f;
	}
}
