// Stand-in for EasyTouch, the game's touch controls: a stick and buttons that the host pushes and
// presses in place of a finger.
using UnityEngine;

public class MovingJoystick
{
	public string joystickName;
	public Vector2 joystickAxis;
	public Vector2 joystickValue;
}

/// <summary>
/// While pushed it raises On_JoystickMove every frame; the value is the axis (-1..1) times speed.
/// </summary>
public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickMoveHandler(MovingJoystick move);

	public static event JoystickMoveHandler On_JoystickMove;
	public static event JoystickMoveHandler On_JoystickMoveEnd;

	public Transform XAxisTransform;
	public Transform YAxisTransform;
	public Vector2 speed = new Vector2(1, 1);

	private bool pushed;
	private Vector2 axis;

	public void Push(Vector2 axis)
	{
		this.axis = new Vector2(Mathf.Clamp(axis.x, -1, 1), Mathf.Clamp(axis.y, -1, 1));
		pushed = true;
	}

	public void Release()
	{
		pushed = false;
		axis = Vector2.zero;
		if (On_JoystickMoveEnd != null)
			On_JoystickMoveEnd(Move());
	}

	private MovingJoystick Move()
	{
		return new MovingJoystick { joystickName = name, joystickAxis = axis, joystickValue = new Vector2(axis.x * speed.x, axis.y * speed.y) };
	}

	void Update()
	{
		if (pushed && On_JoystickMove != null)
			On_JoystickMove(Move());
	}
}

public class EasyButton : MonoBehaviour
{
	public delegate void ButtonHandler(string buttonName);

	public static event ButtonHandler On_ButtonDown;
	public static event ButtonHandler On_ButtonUp;

	public void Press()
	{
		if (On_ButtonDown != null)
			On_ButtonDown(name);
	}

	public void Release()
	{
		if (On_ButtonUp != null)
			On_ButtonUp(name);
	}
}
