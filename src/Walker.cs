/*
 * Slides the object along world X at Speed per second, wrapping it to the opposite end of the
 * -Bounds..Bounds range at each edge, starting after a random delay under half a second.
 */
using UnityEngine;

public class Walker : MonoBehaviour
{
	public int Bounds;
	public float Speed;

	// Use this for initialization
	void Start()
	{
		Invoke("StartWalking", Random.Range(0f, 0.5f));
	}

	void StartWalking()
	{
		float SpedUp;
		// One random factor scales both speed and animation rate, so 0.9 slows each by 10%.
		SpedUp = Random.Range(0.9f, 1.1f);
		Speed *= SpedUp;
		if (Speed < 0)
		{
			transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		}

		GetComponent<Animator>().SetBool("Walk", true);
		GetComponent<Animator>().speed = SpedUp;
	}

	// Update is called once per frame
	void Update()
	{
		if (Speed > 0)
		{
			if (transform.position.x < Bounds)
			{
				transform.Translate(new Vector3(Speed * Time.deltaTime, 0, 0), Space.World);
			}
			else
			{
				transform.position = new Vector3(-Bounds, transform.position.y, transform.position.z);
			}
		}

		if (Speed < 0)
		{
			if (transform.position.x > -Bounds)
			{
				transform.Translate(new Vector3(Speed * Time.deltaTime, 0, 0), Space.World);
			}
			else
			{
				transform.position = new Vector3(Bounds, transform.position.y, transform.position.z);
			}
		}
	}
}
