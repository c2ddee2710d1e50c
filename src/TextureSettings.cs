/*
 * Applies optional one-time settings to the renderer's shared material at start (a mipmap bias on
 * its main texture and a render queue), then scrolls the texture offset each frame while panning
 * is enabled.
 */
using UnityEngine;

public class TextureSettings : MonoBehaviour {
	
	Texture MyTexture;
	public bool AssignNewTextureBias;
	public float NewTextureBias;
	
	public bool AssignNewQueue;
	public int NewQueue;

	public float TexturePanSpeedX;
	public float TexturePanSpeedY;
	public bool PanTexture;
	
	
	
	
	// Use this for initialization
	void Start () {
		Debug.Log("Name: " + gameObject.name);
		MyTexture = renderer.sharedMaterial.mainTexture;
		
		if(AssignNewTextureBias)
		{
			MyTexture.mipMapBias = NewTextureBias;
		}
		
		if(AssignNewQueue)
		{
			renderer.sharedMaterial.renderQueue = NewQueue;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(PanTexture)
		{
			// The offset moves by speed times frame time, in UV units per second, and since the
			// material is shared the scroll shows on every object using it.
			renderer.sharedMaterial.mainTextureOffset += new Vector2(TexturePanSpeedX * Time.deltaTime, TexturePanSpeedY * Time.deltaTime);
		}
	}
}
