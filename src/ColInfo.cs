using UnityEngine;

/// <summary>
/// One entry of CollisionSystem's grid: an eatable, which is static and belongs to no player
/// (playerID -1, read as "nothing here" by the ray checks), or a piece of a worm.
/// </summary>
public class ColInfo
{
	public int playerID;
	public float size;
	public GameObject go;
	public EatableType eateabType;
	public Vector2 Position;
	public bool isStatic;

	public ColInfo (float _size, GameObject _go, EatableType _type, Vector2 _position)
	{
		playerID = -1;
		size = _size;
		go = _go;
		eateabType = _type;
		Position = _position;
		isStatic = true;
	}

	public ColInfo (int _playerID, float _size, Vector2 _position)
	{
		playerID = _playerID;
		size = _size;
		Position = _position;
	}
}
