// The drone reads the same control type under the name Controls.
global using Controls = GameControlType;

public enum GameControlType
{
	Accelerometer,
	TouchJoystick
}
