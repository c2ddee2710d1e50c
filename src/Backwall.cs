/*
 * Between 0.21 and 0.31 seconds after spawning, each backwall destroys other Backwall-named bodies
 * within 0.1 units and cancels their pending checks, so the wall whose timer fires first survives;
 * it then removes its own Rigidbody2D and BoxCollider so it stays in place.
 */
using UnityEngine;

public class Backwall : MonoBehaviour {

	void Start () {
		//backwall falls into position.
		Invoke("DestroyDuplicates",Random.Range(0.2111f,0.3111f));
	}
	
	void DestroyDuplicates(){
		Collider2D[] hitcolliders = Physics2D.OverlapCircleAll(transform.position, 0.1f);
		foreach(var hitcollider in hitcolliders)
		{
			//detroy all extra backwalls..
			if(hitcollider.rigidbody2D)
			{
				if(hitcollider.rigidbody2D.gameObject != gameObject)
				{
					if(hitcollider.gameObject.name.Contains("Backwall"))
					{
						hitcollider.gameObject.GetComponent<Backwall>().CancelInvoke("DestroyDuplicates");
						Destroy(hitcollider.gameObject);
					}
				}
			}
		}
		
		Destroy(gameObject.GetComponent<Rigidbody2D>());
		Destroy(gameObject.GetComponent<BoxCollider>());
	}
}
