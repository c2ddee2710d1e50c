using UnityEngine;

public class ApplyForceOnStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		rigidbody.AddForce(Random.Range(-1.5f,1.5f),Random.Range(-1.0f,2.0f),Random.Range(-1.5f,1.5f),ForceMode.Impulse);
		rigidbody.AddTorque(Random.Range(10,50),Random.Range(10,50),Random.Range(10,50),ForceMode.Impulse);
		// After 3 seconds, checks once a second whether the body has come to rest.
		InvokeRepeating("CheckForSleeping",3,1);
	}
	
	void CheckForSleeping()
	{
		if(rigidbody.IsSleeping())
		{
			//Destroy these components to avoid double physics lag.
			Destroy(GetComponent<Rigidbody>());
			Destroy(GetComponent<ApplyForceOnStart>());
		}
	}
}
