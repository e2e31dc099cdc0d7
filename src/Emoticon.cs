using UnityEngine;

/// <summary>
/// The mood shown over an animal, named after the mood.
/// </summary>
public class Emoticon : MonoBehaviour {

	public static Emoticon create(string name){
		GameObject go = Object.Instantiate(Resources.Load("emoticons/" + name)) as GameObject;
		Emoticon emoticon = go.AddComponent("Emoticon") as Emoticon;
		emoticon.name = name;
		return emoticon;
	}

	public void destroy(){
		Destroy(gameObject);
	}
}
