/*
 * Eases this object toward another object's position and rotation each frame, copies its scale
 * once, and destroys itself once that object is gone.
 */
using UnityEngine;

public class NetworkDummyFollower : MonoBehaviour
{
    public GameObject ObjectToFollow;

    private void Start()
    {
        base.transform.localScale = ObjectToFollow.transform.localScale;
    }

    private void LateUpdate()
    {
        if (ObjectToFollow)
        {
            // Each frame closes a quarter of the remaining gap, so a 4-unit gap becomes 3, then
            // 2.25.
            base.transform.position = Vector3.Lerp(base.transform.position, ObjectToFollow.transform.position, 0.25f);
            base.transform.rotation = Quaternion.Lerp(base.transform.rotation, ObjectToFollow.transform.rotation, 0.25f);
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
