/// <summary>
/// Holds a plant name on an item; its update does nothing.
/// </summary>
public class ItemPropertySeed : ItemProperty
{
	public string plantName;

	public override void update()
	{
		
	}
}
