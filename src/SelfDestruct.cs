/*
 * Destroys its object selfdestruct_in seconds after Start; zero keeps it.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
	public float selfdestruct_in = 4.0f;
	
	void Start () 
	{
		if (selfdestruct_in != 0)
			Object.Destroy (gameObject, selfdestruct_in);
	}
}
