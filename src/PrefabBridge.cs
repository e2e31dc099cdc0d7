/// <summary>
/// Lays a bridge across its box, with supports and rigidity switched on by those property keys.
/// </summary>
public class PrefabBridge : PrefabBase {

	public override void create ()
	{
		bool hasSupport = lobj.properties.ContainsKey("supports");
		bool rigid = lobj.properties.ContainsKey ("rigid");
		this.createBridge (x - 0.25f, y + height - 0.5f, x + width - 1, y - 0.5f, hasSupport, rigid);
	}
}
