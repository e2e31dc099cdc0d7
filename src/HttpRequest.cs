/*
 * Wraps a Unity WWW fetch so callers can poll for completion and read its text, which is empty on
 * error.
 */
using UnityEngine;

public class HttpRequest {
	public WWW www;
	public bool finished(){
		return this.www.isDone;
	}
	
	public string data(){
		if(this.www.isDone && www.error == null){
			return this.www.text;
		}
		return string.Empty;
	}
	
	public static HttpRequest request (string url){
		HttpRequest request = new HttpRequest();
		request.www = new WWW(url);
		return request;
	}
}
