using UnityEngine;

/// <summary>
/// A banner sprite: shows SpriteName at Depth, comes in from InYOffsetPos below its place while it
/// grows to full size over InTime, stays LastTime, then fades out over InTime and destroys itself.
/// </summary>
public class SpriteUpInDownOut1 : MonoBehaviour
{
	public string SpriteName;
	public int Depth;
	public float InYOffsetPos;
	public float InTime;
	public float LastTime;

	private UISprite _sprite;
	private Vector3 _place;
	private float _time;

	void Start()
	{
		_sprite = GetComponent(typeof(UISprite)) as UISprite;
		_sprite.spriteName = SpriteName;
		_sprite.depth = Depth;
		_place = transform.localPosition;
	}

	void Update()
	{
		_time += Time.deltaTime;
		if (_time < InTime)
		{
			float t = _time / InTime;
			transform.localScale = new Vector3(t, t, 1);
			transform.localPosition = new Vector3(_place.x, _place.y - InYOffsetPos * (1 - t), _place.z);
		}
		else if (_time < InTime + LastTime)
		{
			transform.localScale = new Vector3(1, 1, 1);
			transform.localPosition = _place;
		}
		else if (_time < InTime + LastTime + InTime)
		{
			_sprite.alpha = 1 - (_time - InTime - LastTime) / InTime;
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
