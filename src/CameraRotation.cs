using UnityEngine;

public class CameraRotation : MonoBehaviour {
	bool isRightSideCamera = false;
	public Camera cameraToMove;
	public int speed = 1;
	// Use this for initialization
	void Start () {
		// Toggles isRightSideCamera at once, then every 3 seconds.
		InvokeRepeating ("callRotateLeft",0,3);
	}
	
	// Update is called once per frame
	void Update () {

		cameraToMove.camera.transform.Rotate(Vector3.right, Time.deltaTime*10000);
		cameraToMove.camera.transform.Rotate(20,0, 0);
	
	}


	void callRotateLeft()
	{

		isRightSideCamera = !isRightSideCamera;
	}
}
