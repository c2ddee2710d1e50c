/*
 * Shows one ball count from ProfileData on this object's TextMesh, refreshed every 0.03 seconds
 * from Start. The Tracks flags set on the component choose which count appears.
 */
using UnityEngine;

public class InventoryCount : MonoBehaviour
{
	
	private TextMesh mytextmesh;
	public bool TracksCannonball;
	public bool TracksClusterball;
	public bool TracksExplodingBall;
	public bool TracksMagmaBall;
	public bool TracksFinalBall;
	public bool TracksMagnetBall;
	
	// Use this for initialization
	void Start ()
	{
		this.mytextmesh = this.GetComponent<TextMesh>();
		InvokeRepeating( "UpdateText", 0.03f, 0.03f );
	}
	
	/// <summary>
	/// Each true flag overwrites the text in turn, so when several are set the last one wins.
	/// TracksExplodingBall shows SpikeBalls and TracksFinalBall shows AcidSludgeBalls, and with no
	/// flag set the text is never changed.
	/// </summary>
	private void UpdateText()
	{
		if( this.TracksCannonball == true )
		{
			this.mytextmesh.text = string.Empty + ProfileData.CannonBalls;
		}
		
		if( this.TracksClusterball == true )
		{
			this.mytextmesh.text = string.Empty + ProfileData.ClusterBalls;
		}
		
		if( this.TracksExplodingBall == true )
		{
			this.mytextmesh.text = string.Empty + ProfileData.SpikeBalls;
		}
		
		if( this.TracksMagmaBall == true )
		{
			this.mytextmesh.text = string.Empty + ProfileData.MagmaBalls;
		}
		
		if( this.TracksFinalBall == true )
		{
			this.mytextmesh.text = string.Empty + ProfileData.AcidSludgeBalls;
		}
		
		if( this.TracksMagnetBall == true )
		{
			this.mytextmesh.text = string.Empty + ProfileData.MagnetBalls;
		}
	}
}
