/*
 * Weapon subclass that forwards its Start and Update to Weapon.
 */
using UnityEngine;

public class RoleWeapon : Weapon
{

    protected override void Start()
    {
        base.Start();
        

    }

    void Update()
    {
        base.Update();
    }
    
}
