/// <summary>
/// Lays one plank stretch from x, y along the box's longer side.
/// </summary>
public class PrefabSupport : PrefabBase {

	public override void create ()
	{
		if (this.height > this.width) {
			this.createPlankStretch(x, y, x, this.y + this.height);
		} else {
			this.createPlankStretch(x, y, this.x + this.width, y);
		}
	}
}
