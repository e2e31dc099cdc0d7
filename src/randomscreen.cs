/// <summary>
/// Picks one of two override names, each with even odds.
/// </summary>
public class RandomScreen{
public string overrideName;
public RandomScreen(){}
public void init (){
overrideName = "base";
if (UnityEngine.Random.Range(0,10) < 5){
overrideName = "housing-050-005";
}
}
}
