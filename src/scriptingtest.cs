/// <summary>
/// Holds an empty static init hook with no behavior.
/// </summary>
public class ScriptingTest{
public ScriptingTest(){}
public static void init (){}
}
