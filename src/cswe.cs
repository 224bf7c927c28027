using UnityEngine;

/// <summary>
/// Pushes touching pins far along z and removes them three seconds later.
/// </summary>
public class cswe : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionStay(Collision collision)
	{
		if(collision.gameObject.tag == "pin")
		{
			// The factor is far above 1, so the pin lands at z 999 in one step; Lerp clamps t to
			// 1.
			collision.transform.position = Vector3.Lerp(collision.transform.position, new Vector3(collision.transform.position.x, collision.transform.position.y, 999), (20000000f*Time.deltaTime));
			Destroy(collision.gameObject, 3f);
		}
	}
}
