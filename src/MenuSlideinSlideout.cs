/*
 * Slides this object toward Position1 at Speed units per second from the start. ToggleTarget
 * switches the target, and any target other than Position1 switches back to Position1.
 */
using UnityEngine;

public class MenuSlideinSlideout : MonoBehaviour
{
	public Vector3 Position1;
	public Vector3 Position2;
	public float Speed;
	private Vector3 CurrentTarget;
	private float Counter;
	
	// Use this for initialization
	void Start ()
	{
		CurrentTarget = this.Position1;
	}
	
	// Update is called once per frame
	void Update ()
	{
		this.transform.position = Vector3.MoveTowards(this.transform.position, CurrentTarget, Speed * Time.deltaTime);
	}
	
	public void ToggleTarget()
	{
		if(this.CurrentTarget != this.Position1)
		{
			CurrentTarget = this.Position1;
		} else {
			CurrentTarget = this.Position2;
		}
	}
}
