/*
 * Bullet subclass that only forwards Start and Update to Bullet.
 */
using UnityEngine;
using DG.Tweening;
public class NpcBullet : Bullet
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
