/*
 * Finds which game object the mouse is over and keeps screen-anchored objects in place.
 * detectMouseOver casts from the mouse through four depth bands and keeps the nearest filtered hit
 * in each band. The first non-empty band in priority order becomes lastHit and the only entry in
 * mouseHits, while every hit that passes the filters goes into anyMouseHits. mouseOver and
 * anyMouseOver just look these up, so they reflect the latest detectMouseOver call. As a
 * component, Update pins the object to viewport coordinates and lets draggable objects follow the
 * mouse.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITools : MonoBehaviour{	
	/// <summary>
	/// Viewport position, 0..1 across the screen, where Update places the object. Dropping a
	/// dragged object writes its new position back here.
	/// </summary>
	public float x;
	public float y;
	public bool draggable;
	public float depth = 10;
	public bool setPosition = true;
	public bool setRotation = true;
	public bool dragging=false;
	public bool hasBeenDragged;
	
	public int ticks;

    public static Dictionary<int, GameObject> mouseHits = new Dictionary<int, GameObject>();
    public static Dictionary<int, GameObject> anyMouseHits = new Dictionary<int, GameObject>();

    public static GameObject lastHit = null;

    void Start() {

    }

    public static void detectMouseOver()
    {

        if (KeyboardTools.GetDeveloperKey(KeyCode.LeftShift))
        {
            Debug.Log("***********************************************************");
        }

        mouseHits = new Dictionary<int, GameObject>();
        anyMouseHits = new Dictionary<int, GameObject>();

        // The arguments are sphere radius, mouse point, minimum z, maximum z and camera. The top
        // band uses the second camera with a very thin cast, and the other bands use the first
        // camera with wider ones.
        GameObject toplayer = _detectMouseOver(0.001f, mouseUIScreenCoordinates(), -99999, 100, Camera.allCameras[1]);
        GameObject weaponslayer = _detectMouseOver(0.01f, mouseUIScreenCoordinates(), -99999, -10, Camera.allCameras[0]);

        GameObject invlayer = null;

        GameObject baselayer = _detectMouseOver(0.1f, mouseGameScreenCoordinates(), -10, 1000, Camera.allCameras[0]);
        GameObject terrainlayer = _detectMouseOver(0.2f, mouseGameScreenCoordinates(), -10, 1000, Camera.allCameras[0]);

        // While a crafting screen is open, world objects cannot be hovered.
        if(CraftingScreen.current != null) {
            baselayer = null;
            terrainlayer = null;
        }
       
        GameObject final;

        // The order is top UI, weapons, base, then terrain, so a UI hit wins over a world hit at
        // any distance.
        if (toplayer != null)
        {
            final = toplayer;
        } else if (weaponslayer != null) {
            final = weaponslayer;
		} else if( invlayer != null )
		{
			final = invlayer;
        }
		else if( baselayer != null )
		{
			final = baselayer;
		} else {
			final = terrainlayer;
		}

        if (final != null)
        {
            mouseHits[final.GetInstanceID()] = final;
        }

		// Holding the developer shift key logs each band's result. Adding left control also pauses
		// the editor.
		if( KeyboardTools.GetDeveloperKey( KeyCode.LeftShift ) )
		{
            Debug.Log(toplayer + "," + weaponslayer +"," + invlayer + "," + baselayer + "," + terrainlayer);

            if (final != null)
            {
                Debug.Log(final.name);
            }
            else
            {
                Debug.Log("final object null");
            }

            if (Input.GetKey(KeyCode.LeftControl))
            {
                Debug.Break();
            }
		}

        lastHit = final;
    }

    public static GameObject _detectMouseOver(float width, Vector3 mouseCoordinates, float minZ, float maxZ, Camera cur) {

        bool developerMode = KeyboardTools.GetDeveloperKey(KeyCode.LeftShift);

        Camera camera = Camera.allCameras[0];

        Ray ray = cur.ScreenPointToRay(Input.mousePosition);

        Debug.DrawLine(ray.origin, ray.origin + ray.direction * 10);

        RaycastHit[] hits = Physics.SphereCastAll(ray, width);
        RaycastHit[] hits2 = Physics.RaycastAll(ray);

        hits = ArrayTools.concat(hits, hits2);

        float shortest = 99999;
        GameObject lowest = null;

        if (developerMode)
        {
            Debug.Log("**");
        }

        for (int i = 0; i < hits.Length; i++) 
		{
			// Distance is measured from the first camera to the hit point, even when the ray comes
			// from another camera.
			float t = Vector3.Distance( hits[i].point, camera.transform.position );

            if (KeyboardTools.GetDeveloperKey(KeyCode.LeftShift))
            {
                Debug.Log(hits[i].collider.gameObject.name + "," + t);
            }

            if (hits[i].collider.transform.position.z > maxZ)
            {
                continue;
            }

            if (hits[i].collider.transform.position.z < minZ)
            {
                continue;
            }

            if(hits[i].collider.gameObject.GetComponent("Block") != null) //HACK!
            {
                continue;
            }

            if (hits[i].collider.gameObject.name == "UI Component") //HACK!
            {
                continue;
            }

            //layer 26 UIHIDE
            if ((hits[i].collider.gameObject.layer == GameConfig.layerSpecialUI) != (cur == Camera.allCameras[1]) )
            {
                continue;
            }

            if(!validGameObject(hits[i].collider.gameObject)) { //HACK!
                continue;
            }

            anyMouseHits[hits[i].collider.gameObject.GetInstanceID()] = hits[i].collider.gameObject;

            if (developerMode) {
                Debug.Log("Got through: "+ hits[i].collider.gameObject.name + "," + t);
            }

            // Keeps the nearest surviving hit. On a tie, the earlier one stays.
            if (lowest == null || t < shortest )
            {
				shortest = t;
                lowest = hits[i].collider.gameObject;
            }

        }      

        return lowest;
    }

    public static bool validGameObject( GameObject go ) {

		while( go.transform.parent != null )
		{
			go = go.transform.parent.gameObject;
		}


        if(go.GetComponent("Item") != null) { //HACK!

			Item item = go.GetComponent("Item") as Item;
		
			if( item.layerHelper.ignoreMouseHits())
			{
				return false;
			}
		
        }

        return true;
    }

    public static Vector3 mouseUIScreenCoordinates() {

        Camera camera = Camera.allCameras[0];

        Vector3 pos = Input.mousePosition;
        pos = camera.ScreenToViewportPoint(pos);

        // Through viewportCoordinatesToGame, this lands on world z = -42, whatever the camera's z.
        // mouseGameScreenCoordinates, with +10, lands on world z = 10.
        return viewportCoordinatesToGame( pos, -camera.transform.position.z - 42 );
    }

    public static Vector3 mouseGameScreenCoordinates()
    {

        Camera camera = Camera.allCameras[0];

        Vector3 pos = Input.mousePosition;
        pos = camera.ScreenToViewportPoint(pos);

        return viewportCoordinatesToGame(pos, -camera.transform.position.z+10);
    }

    public static Vector3 viewportCoordinatesToGame(Vector3 pos, float camz)
	{
        Camera camera = Camera.allCameras[0];
		
		pos.z = camz;
		
		
		// ViewportToWorldPoint treats z as distance along the camera's view. Rescaling the offset
		// by camz / fix.z puts the result exactly camz from the camera in world z.
		Vector3 w =  camera.ViewportToWorldPoint( pos );
		Vector3 fix = w - camera.transform.position; 
		return camera.transform.position + fix * (camz/fix.z);
	}

	void Update()
	{
		ticks += 1;

		Camera camera = Camera.allCameras[0];

		// Any physics velocity is cancelled every frame, so only this script moves the object.
		if( rigidbody != null && !rigidbody.isKinematic )
		{
			rigidbody.velocity = Vector3.zero;
		}

		Vector3 pos = transform.position;

		bool place = true;

		if( draggable )
		{
			if( !dragging )
			{
				// Dragging starts only if this object was the final hit of the latest
				// detectMouseOver and the left button is held.
				if( mouseOver( gameObject ) && Input.GetMouseButton( 0 ) )
				{
					dragging = true;
				}
			}
			else
			{
				place = false;
				if( !Input.GetMouseButton( 0 ) )
				{
					hasBeenDragged = true;
					dragging = false;
					// On release, the world position is converted back to viewport x, y, so the
					// object stays where it was dropped instead of snapping back.
					Vector3 vp = Camera.allCameras[0].WorldToViewportPoint( pos );
					x = vp.x;
					y = vp.y;
					place = true;
				}
				else
				{
					// While the button is held, the object follows the cursor at depth units from
					// the camera, and normal placement below is skipped.
					Vector3 v = new Vector3( Input.mousePosition.x, Input.mousePosition.y, depth );
					Vector3 v2 = Camera.allCameras[0].ScreenToWorldPoint(v); 
					transform.position = v2;

				}
			}
		}

        //x and y move the item - it's not just for rendering
		if( place && setPosition )
		{
			transform.position = camera.ViewportToWorldPoint( new Vector3( x, y, depth ) );
			
			
			if( setRotation )
			{
				transform.eulerAngles = new Vector3( 0, 0, 0 );
			}
		}
    }

    public static bool mouseRayOver(GameObject obj)
    {

        // A BoxCollider is added to objects that lack one, so they can be raycast. The method
        // returns false if there is still no collider.
        if (obj.collider == null)
        {
            obj.AddComponent("BoxCollider");
        }

        if (obj.collider == null)
        {
            return false;
        }

        Camera camera = Camera.allCameras[0];

        Ray ray = camera.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit = new RaycastHit();

        // Only the nearest hit along the ray counts, so anything in front of obj blocks it, with
        // none of detectMouseOver's filtering.
        bool hitAnything = Physics.Raycast(ray, out hit);


        if (!hitAnything)
        {
            return false;
        }

        return hit.collider.gameObject == obj;
    }

    public static bool anyMouseOver(GameObject obj)
    {
        return anyMouseHits.ContainsKey(obj.GetInstanceID());
    }

    public static bool mouseOver(GameObject obj)
    {
        return mouseHits.ContainsKey(obj.GetInstanceID());
    }
	
}
