using UnityEngine;

/// <summary>
/// Removes pins that touch this object six seconds after contact.
/// </summary>
public class destroyPin : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "pin")
		Destroy(collision.gameObject, 6f);

	}
}
