/// <summary>
/// Lists the two input kinds a player can use: a touch screen or a keyboard.
/// </summary>
public enum ControllerType
{
    TouchScreen,
    Keyboard
}
