/*
 * overrideLevel creates and inits a RandomIsland on its first call, whatever the id. For the mod
 * with id "random" it maps every level to "base"; other ids pass the level through. update counts
 * ticks only for that mod.
 */
using UnityEngine;

public class Mod
{
    public string name;
    public string id;
    public RandomIsland island;
    public int ticks;

    public string overrideLevel(string inputLevel)
    {
        if (island == null)
        {
            island = new RandomIsland();
            island.init();
        }

        if (id == "random")
        {
            if (island.screens.ContainsKey(inputLevel))
            {
            }

            return "base";
        }

        return inputLevel;
    }

    public virtual void update()
    {
        if (id != "random")
        {
            return;
        }
        ticks++;

        if (ticks == 20)
        {
            return;
        }
    }
}
