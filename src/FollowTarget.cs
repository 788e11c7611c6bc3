/*
 * Each LateUpdate, moves this object to the target's x and y plus the offset, keeping its own z.
 */
using UnityEngine;
public class FollowTarget : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 0, 0);

    private void LateUpdate()
    {
        var pos = new Vector3(target.position.x, target.position.y, transform.position.z);
        pos += offset;
        if (transform.position == pos)
            return;
        transform.position = pos;
    }
}
