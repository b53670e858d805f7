/*
 * Copies a target transform's position and rotation each frame. ChangePos sets the target, and a
 * destroyed target compares as null, so following stops.
 */
using UnityEngine;

public class ParticleBullet : MonoBehaviour
{
    [SerializeField]
    public Transform Bullet;

    void Update()
    {
        if (Bullet != null)
        {
            transform.position = Bullet.position;
            transform.rotation = Bullet.rotation;
        }
    }
    public void ChangePos(Transform Pos)
    {
        Bullet = Pos;
    }

}
