/*
 * Builds level prefabs out of plank, link and rope items. init maps a key to a subclass and stores
 * the LevelObject, and create in each subclass draws on the shared helpers here using x, y, width
 * and height. getPlankLength splits a straight length into planks of at most 4 units.
 * createPlankStretch lays kinematic links and planks along any line at z depth, and createBridge
 * lays planks along x, joining each link to the planks on either side.
 */
using UnityEngine;

public class PrefabBase {

	public float x;
	public float y;
	public float width;
	public float height;
	public LevelObject lobj;

	/// <summary>
	/// Static, so a change here affects every prefab; PrefabPier sets it to 10 and back to 12
	/// around its deck.
	/// </summary>
	public static float depth = 12;

	public virtual void create()
	{
	}

	public static PrefabBase init(string key, LevelObject lobj)
	{
		PrefabBase prefab = null;

		if (key == "support")
			prefab = new PrefabSupport();
		if (key == "bridge")
			prefab = new PrefabBridge();
		if (key == "pier")
			prefab = new PrefabPier();
		if (key == "vines")
			prefab = new PrefabVines();

		// An unknown key gives null rather than a base prefab.
		if (prefab == null)
			return null;

		prefab.lobj = lobj;

		return prefab;
	}

	/// <summary>
	/// Rounds the length to the nearest whole unit and splits it into 4s plus a shorter last plank.
	/// Example: length 9.6 rounds to 10 and gives [4, 4, 2]; 8 gives [4, 4]; under 0.5 gives an
	/// empty array.
	/// </summary>
	public int [] getPlankLength(float startx, float starty, float endx, float endy)
	{
		float xdif = endx - startx;
		float ydif = endy - starty;
		float distance = Mathf.Sqrt(xdif * xdif + ydif * ydif);

		int wholeNumber = (int)(distance + 0.5f);

		int plankCount = wholeNumber / 4;
		int remainder = wholeNumber % 4;

		if (remainder != 0)
			plankCount++;

		int[] result = new int[plankCount];

		for (int i = 0; i < result.Length; i++)
		{
			if (i == result.Length-1 && remainder > 0) {
				result[i] = remainder;
			} else {
				result[i] = 4;
			}
		}

		return result;
	}

	public void createPlankStretch(float startx, float starty, float endx, float endy)
	{
		ConstructionJointDefinition joint = new ConstructionJointDefinition();
		joint.allowMultiple = true;

		Debug.Log("Creating plank stretch");
		
		float xdif = endx - startx;
		float ydif = endy - starty;
		float distance = Mathf.Sqrt(xdif * xdif + ydif * ydif);
		
		int[] planks = getPlankLength(startx, starty, endx, endy);
		
		
		float gap = 4.1f;
		
		// Unit direction of the stretch, used to step positions along the line.
		float xstep = xdif / distance;
		float ystep = ydif / distance;
		
		Item previousLink = null;
		Item previousPlank = null;
		
		float gapTotal = 0;
		
		// Makes one more link than planks. Each step adds the previous plank size plus 0.1, so [4,
		// 4, 2] puts links at 0.1, 4.2, 8.3 and 10.4, and each plank's centre lies half its size
		// past its link.
		for (int i = 0; i <= planks.Length; i++)
		{
			float plankSize = 0;
			
			if (i > 0)
				plankSize = planks[i-1];
			
			gapTotal += plankSize;
			
			gapTotal += 0.1f;
			
			float posx = startx + gapTotal * xstep;
			float posy = starty + gapTotal * ystep;

			Item link = Item.CreateItem("anchor_link", posx, posy);
			link.gameObject.rigidbody.isKinematic = true;
			link.gameObject.transform.eulerAngles = Vector3.zero;
			link.definition.zdepth = depth;

			link.transform.position = new Vector3(posx, posy, depth);

			link.definition.kinematic = true;
			
			Item plank = null;
			
			if (i < planks.Length)
			{
				float plankPosx = startx + (gapTotal + planks[i] / 2.0f) * xstep;
				float plankPosy = starty + (gapTotal + planks[i] / 2.0f) * ystep;
				
				plank = Item.CreateItem("plank_" + planks[i].ToString(), plankPosx, plankPosy);
				plank.gameObject.rigidbody.isKinematic = true;
				plank.transform.eulerAngles = Vector3.zero;
				// Turning toward the next point along the stretch and then 90 degrees about y lays
				// the plank along the line.
				plank.transform.LookAt (new Vector3(plankPosx + xstep, plankPosy + ystep, 10));
				plank.transform.Rotate(new Vector3(0, 90, 0));
				plank.rigidbody.mass = 10;
				
				plank.transform.position = new Vector3(plankPosx, plankPosy, depth);
				plank.definition.zdepth = depth;

				plank.definition.kinematic = true;
			}
			
			previousLink = link;
			previousPlank = plank;
		}
	}

	public void createBridge(float startx, float starty, float endx, float endy, bool hasSupport, bool rigid)
	{
		ConstructionJointDefinition joint = new ConstructionJointDefinition();
		joint.allowMultiple = true;

		
		Debug.Log("Creating bridge");
		
		float xdif = endx - startx;
		float ydif = endy - starty;
		float distance = Mathf.Sqrt(xdif * xdif + ydif * ydif);
		
		int[] planks = getPlankLength(startx, starty, endx, endy);
		
		
		float gap = 4;
		
		int gapPosition = 0;
		
		Item previousLink = null;
		Item previousPlank = null;

		// Combined with PrefabBridge passing x - 0.25, this puts the first link at the box's x.
		startx += 0.25f;
		
		// Links sit at whole-unit offsets given by the running plank total, with no 0.1 gap, and y
		// comes from the straight line between the end points; the first and last links are anchor
		// points, the last turned 180 degrees.
		for (int i = 0; i < planks.Length+1; i++)
		{
			float posx = startx + gapPosition;
			float posy = yforx(posx, startx, starty, endx, endy);
			
			string type = "anchor_link_right";
			
			if (i == 0 || i == planks.Length)
				type = "anchor_point_right";
			
			Item link = Item.CreateItem(type, posx, posy);

			link.gameObject.rigidbody.isKinematic = true;
			link.definition.kinematic = true;
			link.gameObject.transform.eulerAngles = Vector3.zero;

			if (i == planks.Length)
				link.gameObject.transform.Rotate(new Vector3(0, 0, 180));
			// A non-rigid bridge frees its inner links while the end anchors stay kinematic, and
			// its planks are non-kinematic as well.
			if (rigid == false && i != 0 && i != planks.Length) {
				link.definition.kinematic = false;
			}

			Item supportPost = null;
			
			// One post sits 3 units below the middle link, index planks.Length / 2, e.g. link 2 of
			// 6 for five planks.
			if (hasSupport && i == planks.Length / 2)
			{
				supportPost = Item.CreateItem ("plank", posx, posy - 3);
				supportPost.gameObject.rigidbody.isKinematic = true;
				supportPost.definition.kinematic = true;
				supportPost.transform.eulerAngles = Vector3.zero;
				
				link.getConstructionJoint().setAttachedTo(supportPost, true, null);
			}
			
			Item plank = null;
			
			if (i < planks.Length)
			{
				float plankPosx = startx + gapPosition + planks[i] / 2.0f;
				
				float plankPosy = yforx(plankPosx, startx, starty, endx, endy);
				
				float lookPosy = yforx(plankPosx + gap / 2, startx, starty, endx, endy);
				
				plank = Item.CreateItem ("plank_" + planks[i], plankPosx, plankPosy);
				plank.gameObject.rigidbody.isKinematic = true;
				plank.transform.eulerAngles = Vector3.zero;
				plank.transform.LookAt (new Vector3(plankPosx + gap / 2, lookPosy, 10));
				plank.transform.Rotate(new Vector3(0, 90, 0));
				plank.rigidbody.mass = 10;
				plank.definition.kinematic = rigid;

				// Each link joins the plank after it here and the plank before it below, chaining
				// the deck through its links.
				link.getConstructionJoint().setAttachedTo(plank, true, joint);
				
			}

			if (previousPlank != null)
			{
				link.getConstructionJoint().setAttachedTo(previousPlank, true, joint);
			}
			
			previousLink = link;
			previousPlank = plank;
			
			if (i < planks.Length)
				gapPosition += planks[i];
		}
	}
	
	
	/// <summary>
	/// Straight-line interpolation: an x halfway between startx and endx gives the y halfway
	/// between starty and endy.
	/// </summary>
	public float yforx(float x, float startx, float starty, float endx, float endy)
	{
		float percentile = (x - startx) / (endx - startx);
		return starty + (endy - starty) * percentile;
	}

}
