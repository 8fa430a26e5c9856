/*
 * Bullet subclass that only forwards Start and Update to Bullet.
 */
using UnityEngine;

public class RoleBullet : Bullet
{
   

    protected override void Start()
    {
        base.Start();
        
    }
    protected override void Update()
    {
        base.Update();
    }
}
