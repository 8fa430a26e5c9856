/*
 * Projectile fired by a car that reacts to trigger overlaps. It ignores colliders that share the
 * shooter's tag and fades away at a bound. It damages a car body, possibly killing it, and is
 * destroyed when it touches a weapon.
 */
using UnityEngine;
using DG.Tweening;

public abstract class Bullet : MonoBehaviour {

    [HideInInspector]
    public GameObject carObj;

    protected virtual void Start()
    {
        name = "Bullet";
    }

    protected virtual void Update() {

    }
    
    public void disappear()
    {
        // Collider and physics body go first so the bullet cannot trigger again during its 0.2 s
        // fade.
        Destroy(GetComponent<CircleCollider2D>());
        Destroy(GetComponent<Rigidbody2D>());
        // Stops any running tween on the transform, such as the flight move started in
        // CarNpc.shoot, before the scale-up starts.
        transform.DOKill();
        transform.DOScale(2, 0.2f);
        GetComponent<SpriteRenderer>().DOFade(0, 0.2f).onComplete = () =>
         {
             Destroy(gameObject);
         };
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // A car, its weapon and its bullets all carry the same tag (setSameTag), so friendly
        // contacts are skipped.
        if (carObj.GetComponent<CarModel>().gameObject.tag == other.gameObject.tag)
        {
            return;
        }
        float damageValue = carObj.GetComponent<CarModel>().damageValue;
        Vector3 psV3 = transform.localPosition;
        if (other.name == "TopBound" || other.name == "BottomBound" || other.name == "LeftBound" || other.name == "RightBound")
        {
            disappear();
        }
        else if (other.name == "CarBody")
        {

            other.transform.parent.GetComponent<MainBoard>().showPsEffect(4, psV3);
            // Damage is passed as a negative amount. A true result means life hit zero, so the
            // shooter gets a kill and the target dies.
            if (other.GetComponent<CarModel>().consumeLifeProgress(-damageValue))
            {
                carObj.GetComponent<CarModel>().addHitDeadPlayerNum(1);
                other.GetComponent<CarModel>().deaded();
            }
            Destroy(this.gameObject);
        }
        else if (other.name == "CarWeapon")
        {
            Destroy(this.gameObject);
        }

    }
}
