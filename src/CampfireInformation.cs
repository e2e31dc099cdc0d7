/// <summary>
/// Data holder: existence flag, level string, position, optional player position.
/// </summary>
public class CampfireInformation
{
	public bool exists;

	public string level;

	public float x;

	public float y;

	public bool gotPlayerLocation;

	public float playerLocationX;

	public float playerLocationY;
}
