/// <summary>
/// Builds a new array holding a's elements followed by b's.
/// </summary>
public class ArrayTools{
public ArrayTools(){}
public static T[] concat <T>(T[] a,T[] b){
var c = new T[a.Length + b.Length];
a.CopyTo(c,0);
b.CopyTo(c,a.Length);
return c;
}
}
