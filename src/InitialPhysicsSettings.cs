/*
 * On start, sets the rigidbody's solver iteration count and can add a random spin and push. Each
 * axis is drawn independently from 0 up to its maximum.
 */
using UnityEngine;

public class InitialPhysicsSettings : MonoBehaviour {
	

	public bool HasInitialTorque;
	public float InitialTorqueMaximum;
	
	public bool HasInitialVelocity;
	public float InitialVelocityMaximum;
	public bool RandomizeVelocity;
	public float VelocityRandomness;
	
	public int SolverIterations;
	
	// Use this for initialization
	void Start () {
		rigidbody.solverIterationCount = SolverIterations;
		if(HasInitialTorque)
		{
			// VelocityChange ignores mass. The push below uses Impulse, so heavier bodies gain
			// less speed from it.
			rigidbody.AddTorque(new Vector3(Random.Range(0, InitialTorqueMaximum), Random.Range(0, InitialTorqueMaximum), Random.Range(0, InitialTorqueMaximum)), ForceMode.VelocityChange);
		}
		
		if(HasInitialVelocity)
		{
			rigidbody.AddForce(new Vector3(Random.Range(0, InitialVelocityMaximum), Random.Range(0, InitialVelocityMaximum), Random.Range(0, InitialVelocityMaximum)), ForceMode.Impulse);
		}
	}
}
