using UnityEngine;

public class RotateAround : MonoBehaviour {

	public int rotateSpeed = 50;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// The negative z turns clockwise at rotateSpeed degrees per second, whatever the frame
		// rate.
		transform.Rotate (new Vector3 (0, 0, -Time.deltaTime * rotateSpeed));
	}
}
