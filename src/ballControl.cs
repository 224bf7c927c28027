using UnityEngine;
using System.Collections;

/// <summary>
/// Reads a mouse or touch drag across a raycast surface, aims and throws the ball, then curves it
/// while it rolls.
/// </summary>
public class ballControl : MonoBehaviour {

	/// <summary>
	/// Screen Touches.
	/// </summary>
	public System.Collections.Generic.List<Vector3> touchPoints = new System.Collections.Generic.List<Vector3>();

	public LayerMask touchLayers;
	public Vector3 highestX;
	public Vector3 lowestX;


	/// <summary>
	/// Ball Information
	/// </summary>
	//modifed by highest or lowest of screen touches
	public float pNumber;
	public Vector3 targetDir;
	//speed of the ball when releasing
	public float ballSpeed=5000f;
	public float spinSpeed= 3000f;
	//angle between highestX and last point of touches for bending
	public float angleRight;
	//angle between lowestX and last point of touches for bending
	public float angleLeft;
	public AnimationCurve curve;
	bool moving;
	float time;
	float ballRotation = 0;

	public GameObject subMesh;

	public GameObject manager;

	bool collidedOnce;
	bool positioninBool;
	float tempX;

	public AudioClip clap1;
	public AudioClip largeClap;
	public AudioClip highScoreSound;
	public AudioClip particleSound;
	// Use this for initialization
	void Start () {
		manager = GameObject.FindGameObjectWithTag("manager");
	}
	
	// Update is called once per frame
	void Update () {
		// The camera follows the ball 55 units behind until the ball passes z 90.
		if(transform.position.z<90)
		Camera.main.transform.position=Vector3.Lerp(Camera.main.transform.position,new Vector3(Camera.main.transform.position.x,Camera.main.transform.position.y,transform.position.z -55f),2*Time.deltaTime);
		//Input to get touch points, only before the throw
		if(!manager.GetComponent<SinglePlayerManager>().finished && !moving)
		{
		if(Input.GetMouseButtonDown(0))
		{
			clearTouches();
		}
		if(Input.GetMouseButton(0))
		{
			getTouches();

		}
		}

		if(moving)
		{
			addSpin();
		}
		if(!manager.GetComponent<SinglePlayerManager>().finished)
		if(Input.GetMouseButtonUp(0) && !moving)
		{ 
			// More than five samples are needed, and the last must lie beyond z -80, before a
			// release throws.
			if(touchPoints.Count > 5)
			{
				if(touchPoints[touchPoints.Count-1].z > -80)
				{
					releaseBall(targetDir);
				}
			}
			else{clearTouches();}
		}
	}
	void FixedUpdate()
	{

	}
	//getTouches
	public void getTouches()
	{
		
		/// Clears 
		highestX = Vector3.zero;
		lowestX = Vector3.zero;
		
		Ray screenRay ;
		screenRay =	Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		if(Physics.Raycast(screenRay,out hit))
		{
			// Hits behind z -127.1 are the start strip: they reposition the ball sideways instead
			// of recording a swipe.
			if(hit.point.z < -127.1f){
					
				
				clearTouches();

				if(Vector3.Distance(transform.position,hit.point) > 1f)
				{
					clearTouches();
					transform.position = new Vector3 (hit.point.x,transform.position.y,transform.position.z);
					// Euler is given the quaternion's raw x, y, z components, not angles, offset
					// by 35 per unit of hit x.
					transform.rotation = Quaternion.Euler(transform.rotation.x,transform.rotation.y,transform.rotation.z - hit.point.x*35);
				}
			}
			else
				//Add Points only if they are in a certain distance from last added point.
			if(touchPoints.Count > 0)
			{
			
				// Samples closer than 5 units to the previous one are skipped so slow drags do not
				// flood the list.
				if(Vector3.Distance(hit.point, touchPoints[touchPoints.Count-1]) > 5f)
				{
					touchPoints.Add(hit.point);
                    
                }
			}
			else{
				touchPoints.Add(hit.point);
                
            }
		}
		
		//If there is more than a number of points, calculate everything to bend the ball.
		calculateAngles();
	}
	//calculateAngles
	public void calculateAngles()
	{
		// The last two points are left out of the count; pNumber keeps adding across calls until
		// clearTouches resets it.
		if(touchPoints.Count>3)
		{
		for(int i =0 ; i <  touchPoints.Count-1-1; i++)
		{
			
			if(touchPoints[i].x  > touchPoints[0].x )
			{
				
				pNumber ++;
			}
			else
			{
				
				pNumber--;
			}
		}
		//finds highest or lowest x position of screen touches
		foreach(Vector3 p in touchPoints)
		{
			
			// Zero marks "unset", so a point exactly at x 0 is replaced by the next one.
			if(lowestX.x == 0)
			{
				lowestX = p;
			}
			else if(p.x<lowestX.x)
				lowestX = p;
		}
		foreach(Vector3 p in touchPoints)
		{
			
			if(highestX.x == 0)
			{
				highestX = p;
			}
			else if(p.x>highestX.x)
				highestX = p;
		}
		//calculate angle between highestX or lowestX and last number in touchPoints
		angleRight = Vector3.Angle(touchPoints[touchPoints.Count-1] - transform.position , highestX - transform.position );
		 
		angleLeft = Vector3.Angle(lowestX - transform.position, touchPoints[touchPoints.Count-1] - transform.position);
		//create a target direction modified by bent. from lowestX or highestX 
		if(pNumber > 0 )
		targetDir = Vector3.Normalize(highestX - transform.position);
		else 
		targetDir = Vector3.Normalize(lowestX - transform.position);
		}
	}

	//release ball
	public void releaseBall(Vector3 targetDir)
	{
		//if length if screentouces is high enough.
		if(touchPoints[touchPoints.Count -1].z - touchPoints[0].z > 10)
		{
		//add force forward and in the direction calculted
		GetComponent<Rigidbody>().AddForce(targetDir  * ballSpeed );
		moving = true;
			GetComponent<AudioSource>().Play();
		}
		else
		{
		//if length is too short than clear the values
			clearTouches();
		}
	}

	public void addSpin()
	{

		//add spin according to the bend
		if(pNumber > 0 )
		{
		// Sideways force opposes the bend side and scales with the angle, e.g. 20 degrees × 3000 ×
		// 0.016 s ≈ 960 per frame.
		GetComponent<Rigidbody>().AddForce(new Vector3( -angleRight ,0,0) *spinSpeed *Time.deltaTime);
			ballRotation = angleRight *2;
		}
		else
		{
			ballRotation = angleLeft *2;
			GetComponent<Rigidbody>().AddForce(new Vector3( angleLeft ,0,0)*spinSpeed *Time.deltaTime);

		}

		time += Time.deltaTime;
		
		subMesh.transform.Rotate(ballRotation,ballRotation,ballRotation);
	}
	IEnumerator startPinEvent()
	{
		// Gives the pins two seconds to settle before the manager counts what is still standing.
		yield return new WaitForSeconds(2f);


		manager.GetComponent<SinglePlayerManager>().addScores();
        


    }
	//clearTouches
	public void clearTouches()
	{
		//clear everything   
		touchPoints.Clear();
		 highestX = Vector3.zero;
		 lowestX = Vector3.zero ;
		 targetDir = Vector3.zero;
		 pNumber = 0;
		 angleLeft = 0;
		 angleRight = 0;
	}

	public void PositionBall(Vector3 hit)
	{



	}



	void OnCollisionEnter(Collision collision)
	{
		// Only the first pin hit starts scoring, so one throw is scored once.
		if(!collidedOnce)
		if(collision.gameObject.tag == "pin")
		{
			   StartCoroutine("startPinEvent");
			   Destroy(this.gameObject, 2.5f);

                collidedOnce = true;

                GetComponent<AudioSource>().Stop();
            
        }
	}
	void OnCollisionStay(Collision collision)
	{
		// A gutter ball is pushed on to the pins and still scores the throw once.
		if(collision.gameObject.tag == "gutter")
		{
			GetComponent<Rigidbody>().AddForce(Vector3.forward*2000);
			if(!collidedOnce)
			{
				StartCoroutine("startPinEvent");
				Destroy(this.gameObject, 2.5f);

                collidedOnce = true;
            }
        }
	}
}
