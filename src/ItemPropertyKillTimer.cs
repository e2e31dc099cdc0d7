/// <summary>
/// Destroys its item once the property's tick count exceeds time.
/// </summary>
public class ItemPropertyKillTimer : ItemProperty
{
	public int time;

	public override void update()
	{
		if (base.ticks > this.time)
		{
			base.item.destroy();
		}
	}
}
