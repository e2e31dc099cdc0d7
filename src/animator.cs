/// <summary>
/// Drives a game object's Animation component once per setAnimation call. Each call picks a
/// per-animation or default cross-fade time and counts consecutive calls for the same animation.
/// Composite entries switch to a follow-up clip once that count exceeds their time. lastAnim holds
/// the clip actually played, so a clip is rewound only when it changes.
/// </summary>
public class Animator{
public UnityEngine.GameObject go;
public float defaultCrossFade = 0.2f;
public System.Collections.Generic.Dictionary<string,float> crossFades = new System.Collections.Generic.Dictionary<string,float>();
public System.Collections.Generic.Dictionary<string,CompositeInformation> composites = new System.Collections.Generic.Dictionary<string,CompositeInformation>();
public string lastAnim = string.Empty;
public string currentAnim = string.Empty;
public int playingTime;
public Animator(){}
public void setCrossFade (string anim,float crossFade){
crossFades[anim] = crossFade;
}
public void setComposite (string anim,string loop,float time){
var composite = new CompositeInformation();
composite.targetAnim = loop;
composite.time = time;
composites[anim] = composite;
}
public void setAnimation (string anim){
var crossFade = defaultCrossFade;
if ( crossFades.ContainsKey(anim)){
crossFade = crossFades[anim];
}
if (currentAnim == anim){
playingTime++;
} else {
playingTime = 0;
}
currentAnim = anim;
if ( composites.ContainsKey(anim)){
var c = composites[anim];
// playingTime counts calls, not seconds: with time 10, the first call sets 0 and the switch
// happens on the twelfth consecutive call (count 11).
if (playingTime > c.time){
anim = c.targetAnim;
}
}
if (lastAnim != anim){
go.animation[anim].time = 0;
}
// A zero cross-fade plays the clip at once instead of blending.
if ( crossFade != 0){
go.animation.CrossFade(anim,crossFade);
} else {
go.animation.Play(anim);
}
lastAnim = anim;
}
}
/// <summary>
/// Pairs a call-count threshold with the clip that replaces the requested one after it.
/// </summary>
public class CompositeInformation{
public float time;
public string targetAnim = string.Empty;
public CompositeInformation(){}
}
