/*
 * Each frame copies the pivot's local rotation and places this object on an ellipse around origin
 * at the pivot's Z angle, with semi-axes axis.x and axis.y.
 */
using System;  
using UnityEngine;

public class TorchPos : MonoBehaviour {  

    public GameObject pivot;  

    public Vector3 pos; 
    [Range(0,360)]  
    public float theta;  
    public Vector2 origin;  
    public Vector2 axis = new Vector2(1,2);  


	// Use this for initialization
	void Start () {  
		
	}  

	// Update is called once per frame
	void Update () { 
        ChangeAngle();
        Position();  
	}  

    void ChangeAngle()  
    {  
        Vector3 angle = pivot.transform.localRotation.eulerAngles;
        transform.localRotation = Quaternion.Euler(angle);
        // eulerAngles.z lies in 0–360, matching the Range on theta.
        theta = angle.z;
    }

    void Position()  
    {  
        // With the default axis (1,2), theta 0 gives origin plus (1,0) and theta 90 gives origin
        // plus (0,2).
        float x = (origin.x + (axis.x * Mathf.Cos( Mathf.Deg2Rad * theta)));  
        float y = (origin.y + (axis.y * Mathf.Sin( Mathf.Deg2Rad * theta)));  

        transform.localPosition = new Vector3(x , y, 0);  
    }  
}
