/*
 * On start, gives every listed texture the same mipmap bias.
 */
using UnityEngine;

public class SetMipmaps : MonoBehaviour {
	
	public Texture[] TexturesToChange;
	public float MipmapBias;
	
	void Start ()
	{
		foreach (Texture texture in TexturesToChange)
		{
			texture.mipMapBias = MipmapBias;
		}
	}
	
}
