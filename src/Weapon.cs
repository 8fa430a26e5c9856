/*
 * Abstract base for a car's weapon child, whose trigger decides what a hit does. A weapon touching
 * a car body deals the owner's damage, knocks both cars back and credits a kill when life runs
 * out. Weapon on weapon only knocks both back, and touching a bound calls collisionWall.
 */
using UnityEngine;

public abstract class Weapon : MonoBehaviour {

   

    protected virtual void Start()
    {
        // Contacts are matched by the name CarWeapon, so this rename must happen before any
        // contact.
        name = "CarWeapon";
    }

    protected virtual void Update ()
    {
	
	}


    //武器碰撞

    void OnTriggerEnter2D(Collider2D other)
    {
        // Skips contacts with objects tagged like the owning car.
        if (transform.parent.tag == other.gameObject.tag)
        {
            return;
        }
        Vector3 v3 = transform.parent.localPosition;
        CarModel curModel = transform.parent.GetComponent<CarModel>();

        float  weaponDamageValue=transform.parent.GetComponent<CarModel>().damageValue;
        if (name == "CarWeapon" && other.name == "CarBody")
        {

            
            CarModel otherModel = other.transform.GetComponent<CarModel>();
            other.transform.parent.GetComponent<MainBoard>().showPsEffect(3, v3);

            curModel.setCollisonBack();
            otherModel.setCollisonBack(curModel.rot);

            
            // Damage is passed as a negative life change; true means the hit was fatal, so the
            // kill is credited before the target dies.
            if (otherModel.consumeLifeProgress(-weaponDamageValue))
            {
                curModel.addHitDeadPlayerNum(1);
               otherModel.deaded();
            }
        }
        else if (name == "CarWeapon" && other.name == "CarWeapon")//武器与武器
        {

            curModel.setCollisonBack();
            other.transform.parent.GetComponent<CarModel>().setCollisonBack();


        }
        else if (other.name == "TopBound" || other.name == "BottomBound" || other.name == "LeftBound" || other.name == "RightBound")
        {

            curModel.collisionWall();
        }
        else
        {
            return;
        }
       
    }
}
