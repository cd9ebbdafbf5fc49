using UnityEngine;

public class Lookat : MonoBehaviour
{
    public Transform target;

	// Use this for initialization
	private void Start ()
	{
		
	}
	
	// Update is called once per frame
	private void Update ()
	{
        transform.LookAt(target);
	}
}
