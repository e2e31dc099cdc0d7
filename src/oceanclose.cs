/// <summary>
/// Fast-forwards both waterfall emitters by three seconds of simulation.
/// </summary>
public class OceanClose{
public OceanClose(){}
public static void Build (){
UnityEngine.GameObject.Find("waterfall").particleEmitter.Simulate(3);
UnityEngine.GameObject.Find("waterfallbase").particleEmitter.Simulate(3);
}
}
