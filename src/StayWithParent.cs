/*
 * Detaches itself from its parent on Start, then copies that former parent's position every
 * LateUpdate. It destroys itself once the parent is gone.
 */
using UnityEngine;

public class StayWithParent : MonoBehaviour {

	private Transform MyParent;
	
	void Start () {
		MyParent = transform.parent;
		transform.parent = null;
	}
	
	void LateUpdate () {
		if(MyParent){
			transform.position = MyParent.transform.position;
		}else{
			Destroy(this.gameObject);
		}
	}
}
